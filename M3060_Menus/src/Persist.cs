/*
 * Serializes scale, identification, serial, Ethernet and WiFi settings into fixed-size byte
 * records on flash files, reads calibration records from the option card stream and from the
 * driver's calibration file, and signals the scale driver through named events and DeviceIoControl
 * calls on "SCL1:". Each save builds its record in a zeroed buffer with a check value in the first
 * four bytes, then reads the file back and compares, writing only when the contents differ and
 * asking the driver to reload its scale configuration once they match. SaveCalFile calls
 * RecallCalib first so the shared cal* statics hold the old values it compares the driver's new
 * file against. Load and save methods catch their own exceptions and report failure only through
 * the database error log, while the driver-call methods have no try block, so their exceptions
 * reach the caller.
 */
using System;
using System.Resources;
using System.Data.SqlServerCe;
using System.Runtime.InteropServices;
using M3060.Weighing;
using M3060.Drivers;
using M3060.Utilities;

namespace M3060_Menus
{
	/// <summary>
	/// This class handles loading and saving files to CF global memory and the option card.
	/// </summary>
	public static class Persist
	{

		#region constants
		/// <summary>
		/// The factory record starts at byte 0 of the option card stream, so its check value is the
		/// first UInt32 on the card.
		/// </summary>
		const int OPTION_CARD_FACTORY_CAL_OFFSET = 0;
		/// <summary>
		/// Bytes read from the card for the factory record; the fields decoded end at byte 24
		/// (UInt32 at offset 20), the rest is read but unused.
		/// </summary>
		const int FACTORYCAL_MAXSIZE = 64;
		const int OPTION_CARD_EE_SIZE = 8192;
		/// <summary>
		/// LoadFactoryCal_OptionCard decodes the card only when its first UInt32 equals this value,
		/// so a blank card or a foreign layout is logged and not parsed.
		/// </summary>
		const UInt32 FACTORY_CAL_CHECK = 0xA5A6;
		const int SAVECAL_MAXSIZE = 64;
		const int SAVESCALECONFIG_MAXSIZE = 512;
		const int SAVE_IDENT_CONFIG_MAXSIZE = 512;
		/// <summary>
		/// With the loop test num_attempts++ &lt;= NUM_WRITE_ATTEMPTS the counter is checked at 0,
		/// 1, 2 and 3, giving four read-compare passes per save.
		/// </summary>
		const int NUM_WRITE_ATTEMPTS = 3;
		const int MAX_SAVE_LENGTH = 20;
		/// <summary>
		/// Expected first Int32 of the calibration file; RecallCalib and SaveCalFile parse the rest
		/// only when it matches.
		/// </summary>
		const UInt16 SAVECAL_CHECKVALUE = 0x5A5A;
		/// <summary>
		/// Written as the first UInt32 of the scale, serial, Ethernet and WiFi records, all of
		/// which share the 512-byte size.
		/// </summary>
		const UInt16 SAVESCALECONFIG_CHECKVALUE = 0xA5AA;
		/// <summary>
		/// Same numeric value as SAVESCALECONFIG_CHECKVALUE; only the identification record uses
		/// this name.
		/// </summary>
		const UInt16 SAVE_CONFIG_CHECKVALUE = 0xA5AA;
		#endregion

		#region IO Control Code Constants
		/// <summary>
		/// Control codes passed to DeviceIoControl on the "SCL1:" driver handle; each code is used
		/// by exactly one method below.
		/// </summary>
		const UInt32 IOCTL_LOAD_SCALE_CONFIG = 3;
		const UInt32 IOCTL_SET_CALIBRATION_SETTINGS = 4;
		const UInt32 IOCTL_SET_CALIBRATION_CONFIG_CODE = 5;
		const UInt32 IOCTL_ADJUST_SPAN_UP = 6;
		const UInt32 IOCTL_ADJUST_SPAN_DOWN = 7;
		const UInt32 IOCTL_GET_COUNTERS = 13;
		const UInt32 IOCTL_RESET_COUNTERS = 14;
		const UInt32 IOCTL_RESET_CALIBRATION = 17;
		#endregion

		#region file constants
		/// <summary>
		/// Stream name handed to StreamIO when the factory record is read from the option card.
		/// </summary>
		const String OPTION_CARD_STREAM = "MEE1:"; 
		/// <summary>
		/// The calibration file is written by the driver when STORE_CALIB_EVENT is set; this code
		/// only reads it.
		/// </summary>
		const String SAVECAL_FILENAME = "\\ALNEREX_DRV1\\calib.dat";

		const String SAVESCALECONFIG_FILENAME = "\\ALNEREX_DRV1\\ScaleConfig.dat";
		const String SAVE_IDENT_CONFIG_FILENAME = "\\ALNEREX_DRV1\\IdentConfig.dat";
		#endregion

		#region structures
		/// <summary>
		/// This structure contains the factory cal values.
		/// </summary>
		public struct FactoryScaleCalibration
		{
			/// <summary>
			/// LoadFactoryCal_OptionCard fills the other four fields and never assigns this one.
			/// </summary>
			public UInt32 checkDigit;
			/// <summary>
			/// Taken from card offset 4.
			/// </summary>
			public UInt32 factoryCalZeroCounts;
			public UInt32 factoryCalFactorCounts;
			/// <summary>
			/// Double taken from card offset 12, occupying bytes 12 to 19.
			/// </summary>
			public double factoryCalFactor;
			public UInt32 factoryCalZero;
		}

		#endregion

		#region static variables
		/// <summary>
		/// Values from the last successful RecallCalib; calFactor and calZero are the "old" side of
		/// SaveCalFile's audit comparison, and a failed load leaves all of them at their previous
		/// values.
		/// </summary>
		static int calZeroCounts;
		static int calSpanCounts;
		static double calCapacity;
		static double calDivision;
		static double calFactor;
		static int calZero;
		static double calWeight;
		static byte calUnit;	
		/// <summary>
		/// Serializes reads of the option card stream.
		/// </summary>
		static object OptionCardLockObject = new object();
		/// <summary>
		/// Serializes reads of the calibration file; the config file writes below do not take it.
		/// </summary>
		static object FlashFileLockObject = new object();
		#endregion

		#region static globals

		#region factory cal files
		/// <summary>
		/// On success the four decoded fields of factory_cal are overwritten; on a bad check value
		/// or any exception the struct is left as passed in and an error is logged.
		/// </summary>
		public static void LoadFactoryCal_OptionCard(ref FactoryScaleCalibration factory_cal)
		{
			UInt32 checkDigit;
			byte[] cal = new byte[FACTORYCAL_MAXSIZE]; // save cal to byte array   

			try
			{
				lock (OptionCardLockObject)
				{
					// Only the check value is read first, so a card without a valid record costs a
					// single four-byte read.
					checkDigit = StreamIO.ReadUInt32Stream(OPTION_CARD_STREAM, OPTION_CARD_FACTORY_CAL_OFFSET);
				}
				if (checkDigit == FACTORY_CAL_CHECK)   //if correct id, load it
				{
					lock (OptionCardLockObject)
					{
						// The whole record is read again from offset 0, so buffer offsets below
						// equal card offsets and bytes 0 to 3 hold the check value already tested.
						StreamIO.ReadBytesStream(OPTION_CARD_STREAM, ref cal, OPTION_CARD_FACTORY_CAL_OFFSET, FACTORYCAL_MAXSIZE);
					}
					// Layout: zero counts at 4, factor counts at 8, factor as an 8-byte double at
					// 12, zero at 20.
					factory_cal.factoryCalZeroCounts = ByteArrayAccess.GetUInt32FromBuffer(cal, 4);
					factory_cal.factoryCalFactorCounts = ByteArrayAccess.GetUInt32FromBuffer(cal, 8);
					factory_cal.factoryCalFactor = ByteArrayAccess.GetDoubleFromBuffer(cal, 12);
					factory_cal.factoryCalZero = ByteArrayAccess.GetUInt32FromBuffer(cal, 20);
				}
				else
				{
					// A wrong check value takes this path; no exception is raised to the caller.
					M3060Database.AddErrorLogRecord((int)Errors.OPTION_CARD_READ_ERROR, M3060Database.ERROR_SEVERITY.ERROR, "LoadFactoryCal_OptionCard - Load Failed");
				}
			}
			catch
			{
				M3060Database.AddErrorLogRecord((int)Errors.OPTION_CARD_READ_ERROR, M3060Database.ERROR_SEVERITY.ERROR, "LoadFactoryCal_OptionCard - Load Failed");
			}
		}

		/// <summary>
		/// store scale size parameters
		/// </summary>
		/// <param name="config"></param>
		public static void SaveScaleConfigFile(ConfigSettings config)
		{
			byte[] save_data = new byte[SAVESCALECONFIG_MAXSIZE]; //set aside storage of save_data
			byte[] check_data = new byte[SAVESCALECONFIG_MAXSIZE];
			int index = 0;
			int unitflags = 0;
			int i;
			int num_attempts;
			bool no_errors;

			try
			{
				ByteArrayAccess.AddUInt32ToBuffer(ref save_data, SAVESCALECONFIG_CHECKVALUE, index);
				index += 4;

				// Each enabled unit sets one bit: LB bit 0, KG bit 1, G bit 2, OZ bit 3, custom
				// bit 4, second custom bit 5; LB and G enabled give 1 | 4 = 5.
				unitflags = System.Convert.ToInt32(config.m_ScaleConfiguration.LB);
				unitflags |= System.Convert.ToInt32(config.m_ScaleConfiguration.KG) << 1;
				unitflags |= System.Convert.ToInt32(config.m_ScaleConfiguration.G) << 2;
				unitflags |= System.Convert.ToInt32(config.m_ScaleConfiguration.OZ) << 3;
				unitflags |= System.Convert.ToInt32(config.m_ScaleConfiguration.CustomUnit) << 4;
				unitflags |= System.Convert.ToInt32(config.m_ScaleConfiguration.Custom2Unit) << 5;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, unitflags, index);
				index += 4;
				// Each character goes through Convert.ToByte, which throws for a character above
				// 255; that exception lands in the catch and the save is logged as failed.
				for (i = 0; i < config.m_ScaleConfiguration.CustomUnitName.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.m_ScaleConfiguration.CustomUnitName[i]), index + i);
				}
				// The name slot is 16 bytes and its last byte is set to zero; shorter names are
				// followed by the zeros of the fresh buffer.
				ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(0), index + 15);
				index += 16;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.CustomUnitWeight, index);
				index += 8;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.CustomCalWeight, index);
				index += 8;
				for (i = 0; i < config.m_ScaleConfiguration.Custom2UnitName.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.m_ScaleConfiguration.Custom2UnitName[i]), index + i);
				}
				ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(0), index + 15);
				index += 16;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.Custom2UnitWeight, index);
				index += 8;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.Custom2CalWeight, index);
				index += 8;
				// The four settings are converted with Convert.ToInt32 and stored as 4-byte Int32
				// values.
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.m_ScaleConfiguration.Averages), index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.m_ScaleConfiguration.FilterType), index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.m_ScaleConfiguration.Constant), index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.m_ScaleConfiguration.Threshold), index);
				index += 4;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.ZeroRange, index);
				index += 8;
				
				// Center of zero is stored as a fraction: a zero setting saves 0.25, anything else
				// 0.5, both exact when widened from float to double.
				if (System.Convert.ToInt32(config.m_ScaleConfiguration.CenterOfZero) == 0)
				{
					ByteArrayAccess.AddDoubleToBuffer(ref save_data, 0.25f, index);
				}
				else
				{
					ByteArrayAccess.AddDoubleToBuffer(ref save_data, 0.5f, index);
				}
				index += 8;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.AutoPrint, index);
				index += 8;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.GrossZeroBand, index);
				index += 8;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.m_ScaleConfiguration.UnderRangeBasis), index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.m_ScaleConfiguration.OverRangeBasis), index);
				index += 4;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.OverRange, index);
				index += 8;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.UnderRange, index);
				index += 8;
				// When drift is off, 0.0 is stored instead of the configured drift, so the stored
				// value alone carries the enable state.
				if (config.m_ScaleConfiguration.DriftEnable == ConfigSettings.ON_OFF.On)
				{
					ByteArrayAccess.AddDoubleToBuffer(ref save_data, (double)config.m_ScaleConfiguration.Drift, index);
				}
				else
				{
					ByteArrayAccess.AddDoubleToBuffer(ref save_data, 0.0f, index);
				}
				index += 8;

				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.AZTWindow, index);
				index += 8;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.AZTTime, index);
				index += 8;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.MotionWindow, index);
				index += 8;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.MotionTime, index);
				index += 8; 
				// The byte conversion means a value above 255 throws and the save fails through
				// the catch.
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(System.Convert.ToByte(config.m_ScaleConfiguration.MotionBlanking)), index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(System.Convert.ToByte(config.m_ScaleConfiguration.AutoTareClear)), index);
				index += 4;
				// The update rate enum is saved as its numeric rate (1, 2, 5, 10 or 20); any other
				// enum value is saved as 5.
				switch (config.m_ScaleConfiguration.DisplayUpdateRate)
				{
					case ConfigSettings.UPDATE_RATE._1:
						ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(1), index);
						break;
					case ConfigSettings.UPDATE_RATE._2:
						ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(2), index);
						break;
					case ConfigSettings.UPDATE_RATE._5:
						ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(5), index);
						break;
					case ConfigSettings.UPDATE_RATE._10:
						ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(10), index);
						break;
					case ConfigSettings.UPDATE_RATE._20:
						ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(20), index);
						break;
					default:
						ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(5), index);
						break;
				}
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(System.Convert.ToByte(config.m_ScaleConfiguration.CalibrationUnits)), index);
				index += 4;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, System.Convert.ToDouble(config.m_ScaleConfiguration.Capacity), index);
				index += 8;
				// Division comes from Get_Cal_Division rather than a stored field;
				// setCalibrationSettings sends the same value to the driver.
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, config.m_ScaleConfiguration.Get_Cal_Division(), index);
				index += 8;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, System.Convert.ToDouble(config.m_ScaleConfiguration.CalibrationWeight), index);
				index += 8;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(System.Convert.ToByte(config.m_ScaleConfiguration.Approvals)), index);
				index += 4;
				// An empty config code is saved as 999999; a non-empty one is parsed with
				// Convert.ToInt32, and a value that does not parse throws into the catch.
				if (config.m_ScaleConfiguration.ConfigCode.Length > 0)
				{
					ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.m_ScaleConfiguration.ConfigCode), index);
				}
				else
				{
					ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(999999), index);
				}
				index += 4;
				ByteArrayAccess.AddDoubleToBuffer(ref save_data, System.Convert.ToDouble(config.m_ScaleConfiguration.CustomNumber), index);
				index += 8;

				// Each pass reads the file, writes the buffer when the two differ, and otherwise
				// asks the driver to reload and marks success; the loop does not stop early, so
				// after a match the remaining passes reload the driver again.
				num_attempts = 0;
				no_errors = false;
				while (num_attempts++ <= NUM_WRITE_ATTEMPTS)
				{
					// The whole 512-byte buffer is compared, so unused trailing bytes must also be
					// zero on disk for a match; an unchanged file matches on the first pass and is
					// not rewritten.
					FileIO.ReadBytesFile(SAVESCALECONFIG_FILENAME, ref check_data, 0, SAVESCALECONFIG_MAXSIZE);
					if (!ByteArrayAccess.Compare(check_data, save_data))
					{
						FileIO.WriteBytesFile(SAVESCALECONFIG_FILENAME, save_data, 0, SAVESCALECONFIG_MAXSIZE);
					}
					else
					{
						// The driver is told to reload only after the file on flash is confirmed
						// equal to the buffer.
						recallScaleConfiguration();
						no_errors = true;
					}

				}
			}
			catch
			{
				// An exception during building, reading or writing marks the save failed even if
				// an earlier pass had matched.
				no_errors = false;
			}

			// Four passes without a match, or any exception, produce this single error record.
			if (!no_errors)
			{
				M3060Database.AddErrorLogRecord((int)Errors.GLOBAL_SAVE_FILE_READ_WRITE_ERROR, M3060Database.ERROR_SEVERITY.ERROR, "SaveScaleConfig - Write Failed");
			}
		}

		/// <summary>
		/// store scale identification parameters
		/// </summary>
		/// <param name="config"></param>
		public static void SaveIdentificationConfigFile(ConfigSettings config)
		{
			byte[] save_data = new byte[SAVE_IDENT_CONFIG_MAXSIZE]; //set aside storage of save_data
			byte[] check_data = new byte[SAVE_IDENT_CONFIG_MAXSIZE];
			int index = 0;
			int i;
			int num_attempts;
			bool no_errors;

			try
			{
				ByteArrayAccess.AddUInt32ToBuffer(ref save_data, SAVE_CONFIG_CHECKVALUE, index);
				index += 4;

				// Strings are copied byte by byte with no terminator; the slot's unused bytes stay
				// zero from the fresh buffer, and a character above 255 throws into the catch.
				for (i = 0; i < config.m_IdentificationConfiguration.SiteID.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.m_IdentificationConfiguration.SiteID[i]), index + i);
				}
				index += 32;
				for (i = 0; i < config.m_IdentificationConfiguration.ScaleID.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.m_IdentificationConfiguration.ScaleID[i]), index + i);
				}
				index += 32;
				for (i = 0; i < config.m_MiscellaneousConfiguration.DeviceName.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.m_MiscellaneousConfiguration.DeviceName[i]), index + i);
				}
				index += 32;
				for (i = 0; i < config.m_MiscellaneousConfiguration.DeviceSerialNumber.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.m_MiscellaneousConfiguration.DeviceSerialNumber[i]), index + i);
				}
				index += 32;

				for (i = 0; i < config.m_ServiceContactConfiguration.ContactName.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.m_ServiceContactConfiguration.ContactName[i]), index + i);
				}
				index += 32;
				for (i = 0; i < config.m_ServiceContactConfiguration.CompanyName.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.m_ServiceContactConfiguration.CompanyName[i]), index + i);
				}
				index += 32;
				for (i = 0; i < config.m_ServiceContactConfiguration.PhoneNumber.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.m_ServiceContactConfiguration.PhoneNumber[i]), index + i);
				}
				index += 32;
				for (i = 0; i < config.m_ServiceContactConfiguration.EmailAddress.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.m_ServiceContactConfiguration.EmailAddress[i]), index + i);
				}
				index += 32;

				// Same read-compare-write passes as the scale record, including the driver scale
				// configuration reload on a match.
				num_attempts = 0;
				no_errors = false;
				while (num_attempts++ <= NUM_WRITE_ATTEMPTS)
				{
					FileIO.ReadBytesFile(SAVE_IDENT_CONFIG_FILENAME, ref check_data, 0, SAVE_IDENT_CONFIG_MAXSIZE);
					if (!ByteArrayAccess.Compare(check_data, save_data))
					{
						FileIO.WriteBytesFile(SAVE_IDENT_CONFIG_FILENAME, save_data, 0, SAVE_IDENT_CONFIG_MAXSIZE);
					}
					else
					{
						recallScaleConfiguration();
						no_errors = true;
					}

				}
			}
			catch
			{
				no_errors = false;
			}

			if (!no_errors)
			{
				M3060Database.AddErrorLogRecord((int)Errors.GLOBAL_SAVE_FILE_READ_WRITE_ERROR, M3060Database.ERROR_SEVERITY.ERROR, "SaveScaleConfig - Write Failed");
			}
		}

		/// <summary>
		/// store the serial configuration
		/// </summary>
		/// <param name="name"></param>
		/// <param name="config"></param>
		public static void SaveSerialConfigFile(string name, ConfigSettings.ComPortConfiguration config)
		{
			byte[] save_data = new byte[SAVESCALECONFIG_MAXSIZE]; //set aside storage of save_data
			byte[] check_data = new byte[SAVESCALECONFIG_MAXSIZE];
			int index = 0;
			int num_attempts;
			bool no_errors;

			try
			{
				ByteArrayAccess.AddUInt32ToBuffer(ref save_data, SAVESCALECONFIG_CHECKVALUE, index);
				index += 4;

				// Each setting goes through Convert.ToByte first, so a value above 255 throws into
				// the catch instead of being stored.
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(System.Convert.ToByte(config.Baud)), index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(System.Convert.ToByte(config.DataBits)), index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(System.Convert.ToByte(config.Handshake)), index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(System.Convert.ToByte(config.Parity)), index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(System.Convert.ToByte(config.StopBits)), index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(System.Convert.ToByte(config.Power)), index);
				index += 4;

				num_attempts = 0;
				no_errors = false;
				while (num_attempts++ <= NUM_WRITE_ATTEMPTS)
				{
					// The file name is rebuilt from name on each read and write, so both always
					// target the same file.
					FileIO.ReadBytesFile("\\ALNEREX_DRV1\\Serial" + name + ".dat", ref check_data, 0, SAVESCALECONFIG_MAXSIZE);
					if (!ByteArrayAccess.Compare(check_data, save_data))
					{
						FileIO.WriteBytesFile("\\ALNEREX_DRV1\\Serial" + name + ".dat", save_data, 0, SAVESCALECONFIG_MAXSIZE);
					}
					else
					{
						recallScaleConfiguration();
						no_errors = true;
					}

				}
			}
			catch
			{
				no_errors = false;
			}

			if (!no_errors)
			{
				M3060Database.AddErrorLogRecord((int)Errors.GLOBAL_SAVE_FILE_READ_WRITE_ERROR, M3060Database.ERROR_SEVERITY.ERROR, "SaveScaleConfig - Write Failed");
			}
		}

		/// <summary>
		/// store the Ethernet configuration
		/// </summary>
		/// <param name="config"></param>
		public static void SaveEthernetConfigFile(ConfigSettings.EthernetConfiguration config)
		{
			byte[] save_data = new byte[SAVESCALECONFIG_MAXSIZE]; //set aside storage of save_data
			byte[] check_data = new byte[SAVESCALECONFIG_MAXSIZE];
			int index = 0;
			int i;
			int num_attempts;
			bool no_errors;

			try
			{
				ByteArrayAccess.AddUInt32ToBuffer(ref save_data, SAVESCALECONFIG_CHECKVALUE, index);
				index += 4;

				// Enable is narrowed to a byte and then widened to UInt32, so only 0 to 255 can be
				// stored.
				ByteArrayAccess.AddUInt32ToBuffer(ref save_data, (UInt32)System.Convert.ToByte(config.Enable), index);
				index += 4;
				// The length is stored before the bytes so a reader knows how many of the 16 slot
				// bytes are used.
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.IP.Address.Length), index);
				index += 4;
				for (i = 0; i < config.IP.Address.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.IP.Address[i]), index + i);
				}
				// The index moves by the fixed slot size, not the address length, so later fields
				// keep fixed offsets.
				index += 16;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.SubnetMask.Address.Length), index);
				index += 4;
				for (i = 0; i < config.SubnetMask.Address.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.SubnetMask.Address[i]), index + i);
				}
				index += 16;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.Gateway.Address.Length), index);
				index += 4;
				for (i = 0; i < config.Gateway.Address.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.Gateway.Address[i]), index + i);
				}
				index += 16;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.DNS.Address.Length), index);
				index += 4;
				for (i = 0; i < config.DNS.Address.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.DNS.Address[i]), index + i);
				}
				index += 16;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.HostAddress.Address.Length), index);
				index += 4;
				for (i = 0; i < config.HostAddress.Address.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.HostAddress.Address[i]), index + i);
				}
				index += 16;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)config.Port, index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)config.HostPort, index);
				index += 4;
				// DHCP and socket mode are cast to byte before widening, keeping only their low
				// eight bits.
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)(byte)config.DHCP, index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)(byte)config.SocketMode, index);
				index += 4;

				num_attempts = 0;
				no_errors = false;
				while (num_attempts++ <= NUM_WRITE_ATTEMPTS)
				{
					FileIO.ReadBytesFile("\\ALNEREX_DRV1\\Enet1.dat", ref check_data, 0, SAVESCALECONFIG_MAXSIZE);
					if (!ByteArrayAccess.Compare(check_data, save_data))
					{
						FileIO.WriteBytesFile("\\ALNEREX_DRV1\\Enet1.dat", save_data, 0, SAVESCALECONFIG_MAXSIZE);
					}
					else
					{
						recallScaleConfiguration();
						no_errors = true;
					}

				}
			}
			catch
			{
				no_errors = false;
			}

			if (!no_errors)
			{
				M3060Database.AddErrorLogRecord((int)Errors.GLOBAL_SAVE_FILE_READ_WRITE_ERROR, M3060Database.ERROR_SEVERITY.ERROR, "SaveScaleConfig - Write Failed");
			}
		}

		/// <summary>
		/// save the WiFi configuration
		/// </summary>
		/// <param name="config"></param>
		public static void SaveWifiConfigFile(ConfigSettings.WiFiConfiguration config)
		{
			byte[] save_data = new byte[SAVESCALECONFIG_MAXSIZE]; //set aside storage of save_data
			byte[] check_data = new byte[SAVESCALECONFIG_MAXSIZE];
			int index = 0;
			int i;
			int num_attempts;
			bool no_errors;

			try
			{
				ByteArrayAccess.AddUInt32ToBuffer(ref save_data, SAVESCALECONFIG_CHECKVALUE, index);
				index += 4;

				ByteArrayAccess.AddUInt32ToBuffer(ref save_data, (UInt32)System.Convert.ToByte(config.Enable), index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.IP.Address.Length), index);
				index += 4;
				for (i = 0; i < config.IP.Address.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.IP.Address[i]), index + i);
				}
				index += 16;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.SubnetMask.Address.Length), index);
				index += 4;
				for (i = 0; i < config.SubnetMask.Address.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.SubnetMask.Address[i]), index + i);
				}
				index += 16;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.Gateway.Address.Length), index);
				index += 4;
				for (i = 0; i < config.Gateway.Address.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.Gateway.Address[i]), index + i);
				}
				index += 16;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.DNS.Address.Length), index);
				index += 4;
				for (i = 0; i < config.DNS.Address.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.DNS.Address[i]), index + i);
				}
				index += 16;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.HostAddress.Address.Length), index);
				index += 4;
				for (i = 0; i < config.HostAddress.Address.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.HostAddress.Address[i]), index + i);
				}
				index += 16;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)config.Port, index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)config.HostPort, index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)(byte)config.DHCP, index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)(byte)config.SocketMode, index);
				index += 4;
				// Like the address fields, the SSID is written as a length then its characters in
				// a fixed slot, here 32 bytes.
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.Ssid.Length), index);
				index += 4;
				for (i = 0; i < config.Ssid.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.Ssid[i]), index + i);
				}
				index += 32;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)(byte)config.Infrastructure, index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)(byte)config.Privacy, index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)(byte)config.Authentication, index);
				index += 4;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)config.Keyindex, index);
				index += 4;
				// Key and passphrase each get a 64-byte slot after their Int32 length.
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.Key.Key.Length), index);
				index += 4;
				for (i = 0; i < config.Key.Key.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.Key.Key[i]), index + i);
				}
				index += 64;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, System.Convert.ToInt32(config.WPAPassPhrase.EString.Length), index);
				index += 4;
				for (i = 0; i < config.WPAPassPhrase.EString.Length; i++)
				{
					ByteArrayAccess.AddByteToBuffer(ref save_data, System.Convert.ToByte(config.WPAPassPhrase.EString[i]), index + i);
				}
				index += 64;
				ByteArrayAccess.AddInt32ToBuffer(ref save_data, (int)(byte)config.Encryption, index);
				index += 4;

				num_attempts = 0;
				no_errors = false;
				while (num_attempts++ <= NUM_WRITE_ATTEMPTS)
				{
					// WiFi settings live in their own file but follow the same four read-compare
					// passes as the other records.
					FileIO.ReadBytesFile("\\ALNEREX_DRV1\\WiFi1.dat", ref check_data, 0, SAVESCALECONFIG_MAXSIZE);
					if (!ByteArrayAccess.Compare(check_data, save_data))
					{
						FileIO.WriteBytesFile("\\ALNEREX_DRV1\\WiFi1.dat", save_data, 0, SAVESCALECONFIG_MAXSIZE);
					}
					else
					{
						recallScaleConfiguration();
						no_errors = true;
					}

				}
			}
			catch
			{
				no_errors = false;
			}

			if (!no_errors)
			{
				M3060Database.AddErrorLogRecord((int)Errors.GLOBAL_SAVE_FILE_READ_WRITE_ERROR, M3060Database.ERROR_SEVERITY.ERROR, "SaveScaleConfig - Write Failed");
			}
		}
		#endregion

		#region driver services

		/// <summary>
		/// signals the driver to recall its calibration data
		/// </summary>
		public static void recallCalibration()
		{
			DriverInterface driver_inf = new DriverInterface();
			IntPtr hEvent;

			hEvent = driver_inf.ALNEREX_CreateEvent("RECALL_CALIB_EVENT");
			driver_inf.ALNEREX_SetEvent(hEvent);
			driver_inf.ALNEREX_CloseHandle(hEvent);
		}

		/// <summary>
		/// stores drivers calibration file
		/// </summary>
		static void storeCalibration()
		{
			DriverInterface driver_inf = new DriverInterface();
			IntPtr hEvent;
			
			// Setting this event asks the driver to write its calibration file. The driver does
			// that work itself, so nothing here waits for the write to finish; SaveCalFile does.
			hEvent = driver_inf.ALNEREX_CreateEvent("STORE_CALIB_EVENT");
			driver_inf.ALNEREX_SetEvent(hEvent);
			driver_inf.ALNEREX_CloseHandle(hEvent);
		}

		/// <summary>
		/// reloads drivers scale configuration
		/// </summary>
		public static void recallScaleConfiguration() 
		{
			DriverInterface driver_inf = new DriverInterface();
			int bytes_returned;
			driver_inf.ALNEREX_CreateFile("SCL1:");
			bytes_returned = driver_inf.ALNEREX_DeviceIoControl(IOCTL_LOAD_SCALE_CONFIG, null, 0, null, 0);
			driver_inf.ALNEREX_CloseHandle();
		}

		/// <summary>
		/// sets drivers calibration settings
		/// </summary>
		/// <param name="config"></param>
		public static void setCalibrationSettings(ConfigSettings config)
		{
			Unions.IO_ARRAY ioBuffer=new Unions.IO_ARRAY();
			DriverInterface driver_inf = new DriverInterface();
			int bytes_returned;

			// Four doubles of 8 bytes each give the 32 bytes that DeviceIoControl is told to send.
			ioBuffer.doubleArray = new double[4];
			ioBuffer.byteArray = new byte[4 * Marshal.SizeOf(typeof(double))];

			ioBuffer.doubleArray[0] = config.m_ScaleConfiguration.Capacity;
			ioBuffer.doubleArray[1] = config.m_ScaleConfiguration.Get_Cal_Division();
			ioBuffer.doubleArray[2] = config.m_ScaleConfiguration.CalibrationWeight;
			// Byte 24 is the first byte after three 8-byte doubles, so the unit code sits at the
			// start of the fourth slot.
			ioBuffer.byteArray[24] = (byte)config.m_ScaleConfiguration.CalibrationUnits;
			driver_inf.ALNEREX_CreateFile("SCL1:");
			bytes_returned = driver_inf.ALNEREX_DeviceIoControl(IOCTL_SET_CALIBRATION_SETTINGS, ioBuffer.byteArray, 32, null, 0);
			driver_inf.ALNEREX_CloseHandle();
		}
			
		/// <summary>
		/// stores drivers calibration file
		/// </summary>
		/// <param name="my_scale"></param>
		public static void SaveCalFile(Scale my_scale)
		{
			int offset;
			int Flag;
			byte[] cal = new byte[SAVECAL_MAXSIZE];   //save cal to byte array   

			try
			{
				// Loads the current file into the statics so calFactor and calZero hold the values
				// from before the store.
				RecallCalib(my_scale);
				// The write time is captured before the store event so the wait below can see the
				// driver's update.
				DateTime written = System.IO.File.GetLastWriteTime(SAVECAL_FILENAME);
				storeCalibration();
				// The driver writes the file on its own, so the file is read only once it has been
				// written again (or after 12 s, the time a calibration is given).
				for (int i = 0; (i < 120) && (System.IO.File.GetLastWriteTime(SAVECAL_FILENAME) == written); i++)
				{
					System.Threading.Thread.Sleep(100);
				}
				lock (FlashFileLockObject)
				{
					Flag = FileIO.ReadInt32File(SAVECAL_FILENAME, 0);
				}
				// A wrong check value means the driver's file cannot be parsed; an error is logged
				// and no audit records are written.
				if (Flag == SAVECAL_CHECKVALUE)
				{
					lock (FlashFileLockObject)
					{
						FileIO.ReadBytesFile(SAVECAL_FILENAME, ref cal, 0, SAVECAL_MAXSIZE);
					}
					// Skips check, zero counts, span counts, capacity and division: 4 + 4 + 4 + 8
					// + 8 = 28, the span factor's offset.
					offset = 4;
					offset += 4;
					offset += 4;
					offset += 8;
					offset += 8;
					// Compares exact double values, so any change in the stored factor writes an
					// audit record with old and new values.
					if (calFactor != ByteArrayAccess.GetDoubleFromBuffer(cal, offset))
					{
						M3060Database.AddAuditTrailRecord(DateTime.Now, "Calibration Span Factor", calFactor.ToString(), ByteArrayAccess.GetDoubleFromBuffer(cal, offset).ToString());
					}
					offset += 8;
					// Offset 36 (28 + 8) holds the calibration zero as an Int32.
					if (calZero != ByteArrayAccess.GetInt32FromBuffer(cal, offset))
					{
						M3060Database.AddAuditTrailRecord(DateTime.Now, "Calibration Zero Counts", calZero.ToString(), ByteArrayAccess.GetInt32FromBuffer(cal, offset).ToString());
					}
					// These advances keep the offset in step with the layout but nothing after the
					// zero is read here; the statics are also not updated, so they keep the
					// pre-store values until the next RecallCalib.
					offset += 4;
					offset += 8;
					offset += 1;
				}
				else
				{
					M3060Database.AddErrorLogRecord((int)Errors.CALIBRATION_READ_ERROR, M3060Database.ERROR_SEVERITY.ERROR, "SaveCalFile - Write Failed");
				}
			}
			catch
			{
				M3060Database.AddErrorLogRecord((int)Errors.CALIBRATION_READ_ERROR, M3060Database.ERROR_SEVERITY.ERROR, "SaveCalFile - Write Failed");
			}
		}

		/// <summary>
		/// loads drivers calibration file
		/// </summary>
		/// <param name="my_scale"></param>
		public static void RecallCalib(Scale my_scale)
		{
			int offset;
			int Flag;
			byte[] cal = new byte[SAVECAL_MAXSIZE];   //save cal to byte array   

			try
			{
				lock (FlashFileLockObject)
				{
					Flag = FileIO.ReadInt32File(SAVECAL_FILENAME, 0);
				}
				if (Flag == SAVECAL_CHECKVALUE)
				{
					lock (FlashFileLockObject)
					{
						FileIO.ReadBytesFile(SAVECAL_FILENAME, ref cal, 0, SAVECAL_MAXSIZE);
					}
					// Layout: zero counts 4, span counts 8, capacity 12, division 20, factor 28,
					// zero 36, weight 40, unit byte 48; 49 of the 64 bytes are used.
					offset = 4;
					calZeroCounts = ByteArrayAccess.GetInt32FromBuffer(cal, offset);
					offset += 4;
					calSpanCounts = ByteArrayAccess.GetInt32FromBuffer(cal, offset);
					offset += 4;
					calCapacity = ByteArrayAccess.GetDoubleFromBuffer(cal, offset);
					offset += 8;
					calDivision = ByteArrayAccess.GetDoubleFromBuffer(cal, offset);
					offset += 8;
					calFactor = ByteArrayAccess.GetDoubleFromBuffer(cal, offset);
					offset += 8;
					calZero = ByteArrayAccess.GetInt32FromBuffer(cal, offset);
					offset += 4;
					calWeight = ByteArrayAccess.GetDoubleFromBuffer(cal, offset);
					offset += 8;
					calUnit = ByteArrayAccess.GetByteFromBuffer(cal, offset);
					offset += 1;
				}
				else
				{
					M3060Database.AddErrorLogRecord((int)Errors.CALIBRATION_READ_ERROR, M3060Database.ERROR_SEVERITY.ERROR, "LoadCalFile - Load Failed");
				}
			}
			catch
			{
				M3060Database.AddErrorLogRecord((int)Errors.CALIBRATION_READ_ERROR, M3060Database.ERROR_SEVERITY.ERROR, "LoadCalFile - Load Failed");
			}
		}

		#endregion

		#region i/o control
		// Restore application calibration
		public static void RestoreCalibrationInOS()
		{
			DriverInterface driver_inf = new DriverInterface();
			IntPtr hEvent;

			hEvent = driver_inf.ALNEREX_CreateEvent("RECALL_CALIB_EVENT");
			driver_inf.ALNEREX_SetEvent(hEvent);
			driver_inf.ALNEREX_CloseHandle(hEvent);
		}

		// Notify user application that menus has been entered
		public static void NotifyUserApplicationEnteringMenus()
		{
			DriverInterface driver_inf = new DriverInterface();
			IntPtr hEvent;

			hEvent = driver_inf.ALNEREX_CreateEvent("NOTIFY_ENTER_MENUS_EVENT");
			driver_inf.ALNEREX_SetEvent(hEvent);
			driver_inf.ALNEREX_CloseHandle(hEvent);
		}

		// Notify user application that menus has been exited
		public static void NotifyUserApplicationExitingMenus()
		{
			DriverInterface driver_inf = new DriverInterface();
			IntPtr hEvent;

			hEvent = driver_inf.ALNEREX_CreateEvent("NOTIFY_EXIT_MENUS_EVENT");
			driver_inf.ALNEREX_SetEvent(hEvent);
			driver_inf.ALNEREX_CloseHandle(hEvent);
		}

		/// <summary>
		/// sets the calibration config code in the driver
		/// </summary>
		/// <param name="code"></param>
		public static void setCalibrationConfigCode(double code)
		{
			Unions.IO_ARRAY ioBuffer=new Unions.IO_ARRAY();
			DriverInterface driver_inf = new DriverInterface();
			int bytes_returned;

			ioBuffer.doubleArray = new double[1];
			ioBuffer.byteArray = new byte[1 * Marshal.SizeOf(typeof(double))];
			ioBuffer.doubleArray[0] = code;
			driver_inf.ALNEREX_CreateFile("SCL1:");
			bytes_returned = driver_inf.ALNEREX_DeviceIoControl(IOCTL_SET_CALIBRATION_CONFIG_CODE, ioBuffer.byteArray, 1, null, 0);
			driver_inf.ALNEREX_CloseHandle();
		}

		/// <summary>
		/// adjusts calibration up
		/// </summary>
		public static void adjustSpanUp()
		{
			DriverInterface driver_inf = new DriverInterface();
			int bytes_returned;
			driver_inf.ALNEREX_CreateFile("SCL1:");
			bytes_returned = driver_inf.ALNEREX_DeviceIoControl(IOCTL_ADJUST_SPAN_UP, null, 1, null, 0);
			driver_inf.ALNEREX_CloseHandle();
		}

		/// <summary>
		/// adjusts the calibration down
		/// </summary>
		public static void adjustSpanDown()
		{
			DriverInterface driver_inf;
			int bytes_returned;

			driver_inf = new DriverInterface();
			driver_inf.ALNEREX_CreateFile("SCL1:");
			bytes_returned = driver_inf.ALNEREX_DeviceIoControl(IOCTL_ADJUST_SPAN_DOWN, null, 1, null, 0);
			driver_inf.ALNEREX_CloseHandle();
		}

		/// <summary>
		/// reset the over under counters
		/// </summary>
		public static bool ResetOverUnderCounters()
		{
			DriverInterface driver_inf;
			int bytes_returned;

			driver_inf = new DriverInterface();
			driver_inf.ALNEREX_CreateFile("SCL1:");
			bytes_returned = driver_inf.ALNEREX_DeviceIoControl(IOCTL_RESET_COUNTERS, null, 0, null, 0);
			driver_inf.ALNEREX_CloseHandle();

			if (bytes_returned == -1)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// reset calibration
		/// </summary>
		public static bool ResetCalibration()
		{
			DriverInterface driver_inf;
			int bytes_returned;

			driver_inf = new DriverInterface();
			driver_inf.ALNEREX_CreateFile("SCL1:");
			bytes_returned = driver_inf.ALNEREX_DeviceIoControl(IOCTL_RESET_CALIBRATION, null, 0, null, 0);
			driver_inf.ALNEREX_CloseHandle();

			if (bytes_returned == -1)
			{
				return false;
			}
			return true;
		}


		// gets overunder counters
		public static bool GetOverUnderCounters(ref int overCounter, ref int underCounter)
		{
			DriverInterface driver_inf;
			int bytes_returned;
			Unions.IO_ARRAY ioBuffer=new Unions.IO_ARRAY();

			driver_inf = new DriverInterface();
			ioBuffer.longArray = new int[1];
			ioBuffer.byteArray = new byte[4 * Marshal.SizeOf(typeof(int))];

			driver_inf.ALNEREX_CreateFile("SCL1:");
			// No input buffer; the driver writes into the 16-byte byteArray.
			bytes_returned = driver_inf.ALNEREX_DeviceIoControl(IOCTL_GET_COUNTERS, null, 0, ioBuffer.byteArray, 16);
			driver_inf.ALNEREX_CloseHandle();

			// On -1 the ref arguments keep their incoming values and false is returned.
			if (bytes_returned == -1)
			{
				return false;
			}
			else
			{ 
				overCounter=ioBuffer.longArray[0];
				underCounter=ioBuffer.longArray[1];
				return true;
			}
		}


		#endregion

		#endregion
	}
}
