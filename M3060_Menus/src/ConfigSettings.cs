/*
 * Holds the instrument's whole configuration as a set of nested settings objects, each reached
 * through a public m_...Configuration field, and moves it between memory, XML files and menu text
 * by reflection. LoadConfig, LoadNewConfig and LoadCountryCodeConfig parse a file whose root
 * element is Configuration. ProcessNode maps each child element to a public field, and
 * ProcessProperties writes each grandchild's Value attribute into the private field of the same
 * name. SaveConfig writes the same shape back, so element names and field names have to stay in
 * step. The string-keyed Lookup and Save methods let menu code read and write one setting by
 * object and member name, with enum names turned into display text by ProcessEnumName and filtered
 * by the country code. LogConfigChanges compares two instances field by field and records each
 * difference in the audit trail.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using OpenNETCF;


namespace M3060_Menus
{
    /// <summary>
    /// The reflection walks in this class take only public instance fields as top-level settings
    /// objects. A group must therefore be exposed as a public field, not a property, and must be
    /// non-null to be loaded, saved or looked up. Public constants and the enums below are skipped
    /// because they are not instance fields.
    /// </summary>
    public class ConfigSettings
    {
        /// <summary>
        /// Values 0 and 1 match the first two case labels in GetUnitString. That method also maps 2
        /// and 3 to g and oz, which this enum does not name.
        /// </summary>
        public enum CALIBRATION_UNITS
        {
            lb = 0,
            kg = 1
        };
        /// <summary>
        /// Stored by name, so the XML file holds Off or On, and LookupValue returns the same words
        /// unchanged because they contain no underscores.
        /// </summary>
        public enum ON_OFF
        {
            Off = 0,
            On = 1
        };
        public enum CONFIG_CODE
        {
            STANDARD = 0,
            CUSTOM = 1
        };
        /// <summary>
        /// A leading underscore lets a name start with a digit, and a double underscore stands for
        /// the decimal point. ProcessEnumName therefore shows _0__05 as " 0.05", with the leading
        /// underscore turned into a space. Values are positions 0 to 17. Get_Cal_Division and
        /// setCalDivision convert between these positions and the numeric division, so a new member
        /// needs a matching branch in both.
        /// </summary>
        public enum DIVISION_LIST
        {
            _0__001 = 0,
            _0__002 = 1,
            _0__005 = 2,
            _0__01 = 3,
            _0__02 = 4,
            _0__05 = 5,
            _0__1 = 6,
            _0__2 = 7,
            _0__5 = 8,
            _1 = 9,
            _2 = 10,
            _5 = 11,
            _10 = 12,
            _20 = 13,
            _50 = 14,
            _100 = 15,
            _200 = 16,
            _500 = 17
        };
        public enum APPROVALS_TYPE
        {
            None = 0,
            NTEP = 1
        };
        public enum FILTER_TYPE
        {
            None = 0,
            Filter1 = 1,
            Filter2 = 2
        };
        public enum RANGE_BASIS
        {
            Percentage = 0,
            Divisions = 1
        };
        /// <summary>
        /// Follows the same naming rule as DIVISION_LIST, so the two members display as " 0.25" and
        /// " 0.50" through ProcessEnumName.
        /// </summary>
        public enum DIVISION_SELECT
        {
            _0__25 = 0,
            _0__50 = 1
        };
        public enum DECIMAL_COMMA
        {
            Decimal = 0,
            Comma = 1
        };
        /// <summary>
        /// Values are list positions, not rates. _10 is stored in memory as 3, while the XML file,
        /// LookupValue and the audit trail carry the name.
        /// </summary>
        public enum UPDATE_RATE
        {
            _1 = 0,
            _2 = 1,
            _5 = 2,
            _10 = 3,
            _20 = 4
        };
        public enum TIME_FORMAT
        {
            _24 = 0,
            _12 = 1
        };
        public enum DATE_FORMAT
        {
            mmddyy = 0,
            mmddyyyy = 1,
            ddmmyy = 2,
            ddmmyyyy = 3
        };
        /// <summary>
        /// Names carry the offset, with a double underscore before a fractional part.
        /// ProcessEnumName shows GMT_minus_03__5_Newfoundland_Standard_Time as "GMT minus 03.5
        /// Newfoundland Standard Time" and GMT_plus_05__75_Nepal_Standard_Time as "GMT plus 05.75
        /// Nepal Standard Time". The file stores the member name, so renaming a member stops older
        /// files from loading that setting; Enum.Parse then fails and the error is logged.
        /// </summary>
        public enum TIME_ZONES
        {
            GMT_minus_12_Dateline_Standard_Time = 0,
            GMT_minus_11_Samoa_Standard_Time = 1,
            GMT_minus_10_Hawaiian_Standard_Time = 2,
            GMT_minus_09_Alaskan_Standard_Time = 3,
            GMT_minus_08_Pacific_Standard_Time = 4,
            GMT_minus_08_Pacific_Standard_Time_Mexico = 5,
            GMT_minus_07_Mountain_Standard_Time = 6,
            GMT_minus_07_US_Mountain_Standard_Time = 7,
            GMT_minus_07_Mountain_Standard_Time_Mexico = 8,
            GMT_minus_06_Central_Standard_Time = 9,
            GMT_minus_06_Canada_Central_Standard_Time = 10,
            GMT_minus_06_Central_America_Standard_Time = 11,
            GMT_minus_06_Central_Standard_Time_Mexico = 12,
            GMT_minus_05_Eastern_Standard_Time = 13,
            GMT_minus_05_US_Eastern_Standard_Time = 14,
            GMT_minus_05_SA_Pacific_Standard_Time = 15,
            GMT_minus_04__5_Venezuela_Standard_Time = 16,
            GMT_minus_04_Atlantic_Standard_Time = 17,
            GMT_minus_04_SA_Western_Standard_Time = 18,
            GMT_minus_04_Pacific_SA_Standard_Time = 19,
            GMT_minus_04_Central_Brazilian_Standard_Time = 20,
            GMT_minus_04_Paraguay_Standard_Time = 21,
            GMT_minus_03__5_Newfoundland_Standard_Time = 22,
            GMT_minus_03_E_South_America_Standard_Time = 23,
            GMT_minus_03_SA_Eastern_Standard_Time = 24,
            GMT_minus_03_Greenland_Standard_Time = 25,
            GMT_minus_03_Argentina_Standard_Time = 26,
            GMT_minus_03_Montevideo_Standard_Time = 27,
            GMT_minus_02_Mid_Atlantic_Standard_Time = 28,
            GMT_minus_01_Azores_Standard_Time = 29,
            GMT_minus_01_Cape_Verde_Standard_Time = 30,
            GMT_plus_00_GMT_Standard_Time = 31,
            GMT_plus_00_Greenwich_Standard_Time = 32,
            GMT_plus_00_Morocco_Standard_Time = 33,
            GMT_plus_00_UTC = 34,
            GMT_plus_01_Central_Europe_Standard_Time = 35,
            GMT_plus_01_Central_European_Standard_Time = 36,
            GMT_plus_01_Romance_Standard_Time = 37,
            GMT_plus_01_W_Europe_Standard_Time = 38,
            GMT_plus_01_W_Central_Africa_Standard_Time = 39,
            GMT_plus_02_E_Europe_Standard_Time = 40,
            GMT_plus_02_Egypt_Standard_Time = 41,
            GMT_plus_02_FLE_Standard_Time = 42,
            GMT_plus_02_GTB_Standard_Time = 43,
            GMT_plus_02_South_Africa_Standard_Time = 44,
            GMT_plus_02_Israel_Standard_Time = 45,
            GMT_plus_02_Namibia_Standard_Time = 46,
            GMT_plus_02_Jordan_Standard_Time = 47,
            GMT_plus_02_Middle_East_Standard_Time = 48,
            GMT_plus_03_Russian_Standard_Time = 49,
            GMT_plus_03_Arab_Standard_Time = 50,
            GMT_plus_03_E_Africa_Standard_Time = 51,
            GMT_plus_03_Arabic_Standard_Time = 52,
            GMT_plus_03_Georgian_Standard_Time = 53,
            GMT_plus_03_Iran_Standard_Time = 54,
            GMT_plus_04_Arabian_Standard_Time = 55,
            GMT_plus_04_Caucasus_Standard_Time = 56,
            GMT_plus_04_Azerbaijan_Standard_Time = 57,
            GMT_plus_04_Mauritius_Standard_Time = 58,
            GMT_plus_04__5_Afghanistan_Standard_Time = 59,
            GMT_plus_05_Ekaterinburg_Standard_Time = 60,
            GMT_plus_05_West_Asia_Standard_Time = 61,
            GMT_plus_05_Pakistan_Standard_Time = 62,
            GMT_plus_05__5_India_Standard_Time = 63,
            GMT_plus_05__5_Sri_Lanka_Standard_Time = 64,
            GMT_plus_05__75_Nepal_Standard_Time = 65,
            GMT_plus_06_Central_Asia_Standard_Time = 66,
            GMT_plus_06_N_Central_Asia_Standard_Time = 67,
            GMT_plus_06__5_Myanmar_Standard_Time = 68,
            GMT_plus_07_SE_Asia_Standard_Time = 69,
            GMT_plus_07_North_Asia_Standard_Time = 70,
            GMT_plus_08_China_Standard_Time = 71,
            GMT_plus_08_Taipei_Standard_Time = 72,
            GMT_plus_08_W_Australia_Standard_Time = 73,
            GMT_plus_08_North_Asia_East_Standard_Time = 74,
            GMT_plus_08_Singapore_Standard_Time = 75,
            GMT_plus_08_Ulaanbaatar_Standard_Time = 76,
            GMT_plus_09_Korea_Standard_Time = 77,
            GMT_plus_09_Tokyo_Standard_Time = 78,
            GMT_plus_09_Yakutsk_Standard_Time = 79,
            GMT_plus_09__5_AUS_Central_Standard_Time = 80,
            GMT_plus_09__5_Cen_Australia_Standard_Time = 81,
            GMT_plus_10_AUS_Eastern_Standard_Time = 82,
            GMT_plus_10_E_Australia_Standard_Time = 83,
            GMT_plus_10_Tasmania_Standard_Time = 84,
            GMT_plus_10_Vladivostok_Standard_Time = 85,
            GMT_plus_10_West_Pacific_Standard_Time = 86,
            GMT_plus_11_Central_Pacific_Standard_Time = 87,
            GMT_plus_11_Magadan_Standard_Time = 88,
            GMT_plus_12_Fiji_Standard_Time = 89,
            GMT_plus_12_New_Zealand_Standard_Time = 90,
            GMT_plus_12_Kamchatka_Standard_Time = 91,
            GMT_plus_13_Tonga_Standard_Time = 92
        };
        /// <summary>
        /// Drives two things in this class. First, which enum names LookupEnumList and
        /// LookupEnumValue hide: NA hides names containing _EU, and EU hides names containing _NA.
        /// Second, the file name Config_NA.xml or Config_EU.xml that LoadCountryCodeConfig reads.
        /// </summary>
        public enum COUNTRY_CODE
        {
            NA = 0,
            EU = 1
        };
        /// <summary>
        /// As with the other numeric-looking enums here, the value is a list position (_9600 is 8),
        /// so the rate itself appears only in the member name.
        /// </summary>
        public enum BAUD_RATE
        {
            _300 = 0,
            _600 = 1,
            _1200 = 2,
            _1800 = 3,
            _2400 = 4,
            _3600 = 5,
            _4800 = 6,
            _7200 = 7,
            _9600 = 8,
            _14400 = 9,
            _19200 = 10,
            _28800 = 11,
            _38400 = 12,
            _57600 = 13,
            _115200 = 14
        };
        public enum DATA_BITS
        {
            _7 = 0,
            _8 = 1
        };
        public enum PARITY_SELECT
        {
            None = 0,
            Odd = 1,
            Even = 2
        };
        public enum STOP_BITS
        {
            _1 = 0,
            _2 = 1
        };
        public enum HANDSHAKE_SELECT
        {
            Hardware = 0,
            X0nX0ff = 1,
            None = 2
        };
        public enum ENABLE_SELECT
        {
            Disabled = 0,
            Enabled = 1
        };
        public enum INFRASTRUCTURE_SELECT
        {
            Adhoc = 0,
            Infrastructure = 1
        };
        public enum AUTHENTICATION_SELECT
        {
            Open = 0,
            Shared = 1
        };
        public enum PRIVACY_SELECT
        {
            Disabled = 0,
            WEP = 1,
            WPA_PSK = 2
        };
        public enum ENCRYPTION_SELECT
        {
            _64_Bit = 0,
            _128_Bit = 1
        };
        /// <summary>
        /// GetLoginTimeout turns each member into milliseconds. A member added here without a
        /// matching case there yields 0 through the default branch.
        /// </summary>
        public enum LOGIN_TIMEOUT
        {
            OFF = 0,
            _10_MINUTES = 1,
            _20_MINUTES = 2,
            _30_MINUTES = 3,
            _40_MINUTES = 4,
            _50_MINUTES = 5,
            _1_HOUR = 6,
            _2_HOURS = 7,
            _3_HOURS = 8,
            _4_HOURS = 9,
            _5_HOURS = 10,
            _6_HOURS = 11,
            _7_HOURS = 12,
            _8_HOURS = 13,
            _9_HOURS = 14,
            _10_HOURS = 15
        };
        /// <summary>
        /// GetShutdownTimeout converts these to milliseconds. Members without a case there fall to
        /// 0.
        /// </summary>
        public enum SHUTDOWN_TIMEOUT
        {
            OFF = 0,
            _30_MINUTES = 1,
            _1_HOUR = 2,
            _2_HOURS = 3,
            _4_HOURS = 4,
            _10_HOURS = 5
        };
        /// <summary>
        /// GetTimeoutValue converts these to milliseconds. Members without a case there fall to
        /// 300000.
        /// </summary>
        public enum SCREENSAVER_TIMEOUT
        {
            OFF = 0,
            _5 = 1,
            _10 = 2,
            _15 = 3,
            _30 = 4,
            _60 = 5
        };
        /// <summary>
        /// Mixes members with _NA and _EU suffixes, which the country filter uses. Under NA,
        /// LookupEnumList returns seven display names because DATA_MANAGER_EU is dropped. Under EU
        /// it returns four: "STANDARD", "COUNTING", "DATA MANAGER" and "CHECKWEIGHER". The
        /// attributes on some members hold descriptive text; the methods in this class do not read
        /// them.
        /// </summary>
        public enum APP_SELECTION
        {
            [EnglishEnum(FriendlyName = "Standard")]
            [DescriptionEnum(Tag = "Enumerated Standard", Description = "This setting displays the standard Example Scales M3060 menu level with all menu paths expanded.")]            
            STANDARD = 0,
            [PurposeEnum(Need = "The number of operations that can be performed in the standard code need to be restricted.", Benefit = "By only displaying a subset of the functionality available in the Example Scales M3060 the user is less likely to inadvertantly change the setting of one of the menu controls. This has the dual affect of making sure that the indicator is not put in disfavor while it is uninspected and limits changes to the configration of the unit by installers.")]
            [UsageInstructionEnum(Step = "Access the Configuration>Software menu level.", Description = "Select the Application menu level from the Configuration>Software menu level.")]
            [DescriptionEnum(Tag = "Enumerated Application_1_NA", Description = "This setting displays the Application_1 menu level which has been restricted to include the most often used functions. The sub-menus are linked to the existing Example Scales menus and therefore the operations have the same access to the data as the main menu code.")]
            APPLICATION_1_NA = 1,
            APPLICATION_2_NA = 2,
            APPLICATION_3_NA = 3,
            APPLICATION_4_NA = 4,
            [EnglishEnum(FriendlyName = "Counting")]
            [DescriptionEnum(Tag = "Enumerated Counting", Description = "This setting puts the unit in parts counting mode.")]
            [PurposeEnum(Need = "Optional construction file.", Benefit = "When installed this file enables the parts counting mode for those applications that perform parts counting instead of weighing.")]
            [UsageInstructionEnum(Step = "Access the Configuration>Software menu level.", Description = "Select the Counting menu level from the Configuration>Software menu level.")]
            COUNTING = 5,
            [EnglishEnum(FriendlyName = "DataManager")]
            [DescriptionEnum(Tag = "Enumerated DataManager", Description = "This setting puts the unit in DataManager mode.")]
            [PurposeEnum(Need = "Optional construction file.", Benefit = "When installed this file enables the DataManager operating mode for those applications that perform non-standard weighing.")]
            [UsageInstructionEnum(Step = "Access the Configuration>Software menu level.", Description = "Select the DataManager menu level from the Configuration>Software menu level.")]
            DATA_MANAGER_EU = 6,
            [EnglishEnum(FriendlyName = "Checkweigher")]
            [DescriptionEnum(Tag = "Enumerated Checkweigher", Description = "This setting puts the unit in checkweigher mode.")]
            [PurposeEnum(Need = "Optional construction file.", Benefit = "When installed this file enables the checkweigher operating mode for those applications that perform checkweighing.")]
            [UsageInstructionEnum(Step = "Access the Configuration>Software menu level.", Description = "Select the Checkweigher menu level from the Configuration>Software menu level.")]
            CHECKWEIGHER = 7
        };
        public enum OUTPUT_SOUND
        {
            None = 0,
            Sound_1 = 1,
            Sound_2 = 2,
            Sound_3 = 3
        };
        public enum CARRIAGE_TYPE
        {
            FLSC_WIRED = 0,
            FLSC_WIRELESS = 1,
            QTLTSC = 2,
            QTLTS = 3
        };
        public enum MODE_SELECT
        {
            PrintEvent = 0,
            SMA = 1,
            Scanner = 2,
            FLR_100 = 3,
            DCS1000 = 4
        };
        public enum DISPLAY_FORMAT
        {
            NONE = 0
        };
        public enum DB_FIELDS
        {
            BLANK = 0,
            ProNumber = 1,
            ScaleID = 2,
            CarriageID = 3,
            SiteID = 4,
            ForkLiftID = 5,
            EmployeeID = 6,
            AccumPieces = 7,
            AccumWeight = 8,
            Length = 9,
            Width = 10,
            Height = 11,
            Tare = 12,
            User1 = 13,
            User2 = 14,
            User3 = 15,
            User4 = 16,
            User5 = 17,
            User6 = 18,
            DateTime = 19,
            UnitsKey = 20,
            PrintKey = 21,
            SelectKey = 22,
            CompleteKey = 23,
            AbortKey = 24,
            ActualPieces = 25
        };
        public enum OUTPUT_BASIS
        {
            Net_Weight = 0,
            Gross_Weight = 1,
            Total_Net_Weight = 2,
            Total_Gross_Weight = 3
        };
        public enum OUTPUT_SELECT
        {
            None = 0,
            Over = 1,
            Under = 2,
            Accept = 3
        };
        public enum INPUT_SELECT
        {
            None = 0,
            Zero = 1,
            Tare = 2,
            TareCancel = 3,
            F1 = 4,
            Store = 5
        };
        public enum FIELD_TYPE
        {
            Boolean = 0,
            Double = 1,
            Single = 2,
            Int32 = 3,
            UInt32 = 4,
            Int16 = 5,
            UInt16 = 6,
            Byte = 7,
            String = 8,
            Mod10Checksum = 9,
            Mod7Checksum = 10,
        };
        public enum DIMENSION_TYPE
        {
            STANDARD = 0,
            NON_STANDARD = 1
        };
        public enum DATA_TYPE
        {
            ALPHANUM = 0,
            ALPHA = 1,
            STRING = 2,
            UPPERALPHANUM = 3,
            UPPERALPHA = 4,
            UPPERSTRING = 5,
            NUMERIC = 6,
            PASSWORD = 7,
            DATETIME = 8,
            WEP = 9,
            ENCRYPTEDSTRING = 10
        };
        public enum DATAMANAGER_VALIDATION
        {
            Validation = 0,
            No_Validation = 1,
            Select_List = 2
        };
        public const int MAX_PRINT_FORMATS = 20;
        public const int MAX_PRINT_TOKENS = 128;

        /// <summary>
        /// Appended to the storage folder path, which has no trailing separator, so the leading
        /// backslash supplies it. LoadConfig and SaveConfig both use it, which keeps reads and
        /// writes on the same file.
        /// </summary>
        private const string CONFIG_XML = "\\config.xml";

        /// <summary>
        /// All settings objects are created by field initializers, so a new instance already holds
        /// the built-in defaults before any Load call overlays values from a file.
        /// </summary>
        public ConfigSettings()
        {

        }

        /// <summary>
        /// Maps a unit index to its abbreviation. 0 gives lb and 1 gives kg through the
        /// CALIBRATION_UNITS casts, 2 gives g and 3 gives oz. Any other byte returns the text
        /// "Error" instead of throwing, so callers see it on screen rather than as an exception.
        /// </summary>
        public string GetUnitString(byte unit_index)
        {
            string units_string;

            switch (unit_index)
            {
                case (byte)ConfigSettings.CALIBRATION_UNITS.lb:
                    units_string = "lb";
                    break;
                case (byte)ConfigSettings.CALIBRATION_UNITS.kg:
                    units_string = "kg";
                    break;
                case 2:
                    units_string = "g";
                    break;
                case 3:
                    units_string = "oz";
                    break;
                default:
                    units_string = "Error";
                    break;
            }

            return (units_string);
        }


        /// <summary>
        /// Converts the enum to byte so that GetUnitString can be reused. With the default
        /// CalibrationUnits (lb, value 0) the result is "lb". m_ScaleConfiguration must be non-null
        /// here, since it is read directly.
        /// </summary>
        public string LookupUnits()
        {

            return (GetUnitString(Convert.ToByte(m_ScaleConfiguration.CalibrationUnits)));
        }

        /// <summary>
        /// Turns an enum member name into menu text. The order matters: country suffixes go first,
        /// then a double underscore becomes a dot, and only then do single underscores become
        /// spaces; otherwise _0__5 would gain two spaces. For example, DATA_MANAGER_EU gives "DATA
        /// MANAGER", _0__5 gives " 0.5" with a leading space, and
        /// GMT_plus_05__5_India_Standard_Time gives "GMT plus 05.5 India Standard Time". Suffixes
        /// are removed wherever they occur, not only at the end, and letter case is kept.
        /// </summary>
        public static string ProcessEnumName(string name)
        {
            name = name.Replace("_EU", "");
            name = name.Replace("_NA", "");
            name = name.Replace("__", ".");
            name = name.Replace("_", " ");
            return (name);
        }

        /// <summary>
        /// Returns the display names of one enum member for a menu list. object_name is a public
        /// field name such as m_AppsConfiguration, and member_name is a private field name such as
        /// m_AppSelection. Returns null when no field matches, when the settings object is null, or
        /// when the member is not an enum.
        /// </summary>
        public string[] LookupEnumList(string object_name, string member_name)
        {
            string[] enum_list = null;
            ArrayList enum_names = new ArrayList();

            Type t = this.GetType();

            // Only public instance fields are candidates, so object_name must be the exact field
            // name, including the m_ prefix and the Configuration suffix; the comparison is
            // case-sensitive.
            FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo nfi in fi)
            {
                if (object_name == nfi.Name)
                {
                    object sub = nfi.GetValue(this);
                    if (sub != null)
                    {
                        Type ts = sub.GetType();
                        // GetFields does not return a base class's private fields for a derived
                        // type. Classes such as ComPortConfiguration, which declare no fields of
                        // their own, therefore come back empty here.
                        FieldInfo[] sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

                        // GetUpperBound(0) is -1 for an empty array. The fallback then moves one
                        // level up to the base type, where those derived configuration classes
                        // keep their settings; only that one level is searched.
                        if (-1 == sfi.GetUpperBound(0))
                        {
                            ts = ts.BaseType;
                            sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                        }

                        foreach (FieldInfo subfield_info in sfi)
                        {
                            if (member_name == subfield_info.Name)
                            {
                                if (subfield_info.FieldType.IsEnum)
                                {
                                    enum_list = Enum2.GetNames(subfield_info.FieldType);
                                    for (int i = 0; i < enum_list.GetUpperBound(0) + 1; i++)
                                    {
                                        string enum_name = enum_list[i];

                                        // Under NA a name is kept when it has no _EU, and under EU
                                        // when it has no _NA, so names with neither suffix appear
                                        // in both lists. The survivors are converted by
                                        // ProcessEnumName, so the list index a menu shows differs
                                        // from the enum value whenever an earlier name was
                                        // filtered out.
                                        if (((m_CountryCodeConfiguration.CountryCode == COUNTRY_CODE.NA) && (-1 == enum_name.IndexOf("_EU"))) ||
                                           ((m_CountryCodeConfiguration.CountryCode == COUNTRY_CODE.EU) && (-1 == enum_name.IndexOf("_NA"))))
                                        {
                                            enum_name = ProcessEnumName(enum_name);
                                            enum_names.Add(enum_name);
                                        }
                                        else
                                        {
                                            enum_list[i] = "";
                                        }
                                    }
                                    // The returned array is built only from the kept names, in the
                                    // order Enum2.GetNames gave them. Its indexes are the filtered
                                    // positions that LookupEnumValue reports.
                                    enum_list = (string[])enum_names.ToArray(typeof(string));
                                }
                                else
                                {
                                    enum_list = null;
                                }
                            }
                        }
                    }
                }
            }
            return (enum_list);
        }

        /// <summary>
        /// Inverse of LookupEnumList for one member. It compares value with the display text of
        /// each enum name after ProcessEnumName and stores the position of the match. Unlike the
        /// lookup it applies no country filter. The loop does not stop at a match, so if two names
        /// produced the same text the later position would be kept. With no match the field is left
        /// unchanged and nothing is logged.
        /// </summary>
        public void SaveEnumValue(string object_name, string member_name, string value)
        {
            Type t = this.GetType();

            FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo nfi in fi)
            {
                if (object_name == nfi.Name)
                {
                    object sub = nfi.GetValue(this);
                    if (sub != null)
                    {
                        Type ts = sub.GetType();
                        FieldInfo[] sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

                        if (-1 == sfi.GetUpperBound(0))
                        {
                            ts = ts.BaseType;
                            sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                        }

                        foreach (FieldInfo subfield_info in sfi)
                        {
                            if ((member_name == subfield_info.Name) && (subfield_info.FieldType.IsEnum))
                            {
                                string[] enum_list;
                                enum_list = Enum2.GetNames(subfield_info.FieldType);

                                for (int i = 0; i < enum_list.GetUpperBound(0) + 1; i++)
                                {
                                    // Example: value "DATA MANAGER" matches DATA_MANAGER_EU at
                                    // position 6 of APP_SELECTION, so 6 is written into
                                    // m_AppSelection.
                                    string enum_name = ProcessEnumName(enum_list[i]);
                                    if (enum_name == value)
                                    {
                                        subfield_info.SetValue(sub, i);
                                        
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Returns the selected item's index within the filtered list that LookupEnumList builds,
        /// so a menu can highlight it. It reads the stored value and then counts how many names
        /// below that position pass the country filter. Example under EU with AppSelection set to
        /// DATA_MANAGER_EU (6): positions 0 to 5 hold STANDARD, four APPLICATION_n_NA names and
        /// COUNTING, of which two pass, so 2 is returned, the index of "DATA MANAGER" in the EU
        /// list. Returns 0 when nothing matches.
        /// </summary>
        public int LookupEnumValue(string object_name, string member_name)
        {
            int return_value = 0;
            Type t = this.GetType();

            FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo nfi in fi)
            {
                if (object_name == nfi.Name)
                {
                    object sub = nfi.GetValue(this);
                    if (sub != null)
                    {
                        Type ts = sub.GetType();
                        FieldInfo[] sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

                        if (-1 == sfi.GetUpperBound(0))
                        {
                            ts = ts.BaseType;
                            sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                        }

                        foreach (FieldInfo subfield_info in sfi)
                        {
                            if (member_name == subfield_info.Name)
                            {
                                // The boxed value is unboxed as int, which works for int-based
                                // enum members and for Int32 members. Callers must pass only
                                // those; any other member type throws InvalidCastException at this
                                // point. An Int32 member is returned as its raw value.
                                return_value = (int)subfield_info.GetValue(sub);
                                if (subfield_info.FieldType.IsEnum)
                                {
                                    int valid_counter = 0;
                                    string[] enum_list;
                                    enum_list = Enum2.GetNames(subfield_info.FieldType);
                                    // Uses the stored value as a bound on name positions. This
                                    // relies on the enums here being numbered 0, 1, 2 … in
                                    // declaration order, which each enum above keeps.
                                    for (int i = 0; i < return_value; i++)
                                    {
                                        string enum_name = enum_list[i];

                                        if (((m_CountryCodeConfiguration.CountryCode == COUNTRY_CODE.NA) && (-1 == enum_name.IndexOf("_EU"))) ||
                                             ((m_CountryCodeConfiguration.CountryCode == COUNTRY_CODE.EU) && (-1 == enum_name.IndexOf("_NA"))))
                                        {
                                            valid_counter++;
                                        }
                                    }
                                    return_value = valid_counter;
                                }
                            }
                        }

                    }
                }
            }
            return (return_value);
        }

        /// <summary>
        /// Returns the raw value of a bool member, or false when the object or member is not found.
        /// The member must really be a bool, because the value is unboxed as bool.
        /// </summary>
        public bool LookupBooleanValue(string object_name, string member_name)
        {
            bool return_value = false;
            Type t = this.GetType();

            FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo nfi in fi)
            {
                if (object_name == nfi.Name)
                {
                    object sub = nfi.GetValue(this);
                    if (sub != null)
                    {
                        Type ts = sub.GetType();
                        FieldInfo[] sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

                        if (-1 == sfi.GetUpperBound(0))
                        {
                            ts = ts.BaseType;
                            sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                        }

                        foreach (FieldInfo subfield_info in sfi)
                        {
                            if (member_name == subfield_info.Name)
                            {
                                return_value = (bool)subfield_info.GetValue(sub);
                            }
                        }

                    }
                }
            }
            return (return_value);
        }


        /****************************************************************************************/
        /*  Function name   : SaveValue                                                         */
        /*  Description     : Save the specified configuration (only works for immediate        */
        /*                    children of Configuration)                                        */
        /*  Parametes       :                                                                   */
        /*  Return value    :                                                                   */
        /*  Notes           :                                                                   */
        /****************************************************************************************/
        public void SaveValue(string object_name, string member_name, string value)
        {
            // Writes text from a menu into one member. Enum members take the raw member name (for
            // example "_0__5", not the display text " 0.5"). Numeric and bool members are parsed.
            // For the three wrapper types, the private field inside the existing wrapper object is
            // overwritten.
            Type t = this.GetType();

            FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo nfi in fi)
            {
                if (object_name == nfi.Name)
                {
                    object sub = nfi.GetValue(this);
                    if (sub != null)
                    {
                        Type ts = sub.GetType();
                        FieldInfo[] sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

                        if (-1 == sfi.GetUpperBound(0))
                        {
                            ts = ts.BaseType;
                            sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                        }

                        foreach (FieldInfo subfield_info in sfi)
                        {
                            if (member_name == subfield_info.Name)
                            {
                                // Matching here is exact and case-sensitive against unprocessed
                                // names. Display text from LookupEnumList therefore has to go
                                // through SaveEnumValue instead.
                                if (subfield_info.FieldType.IsEnum)
                                {
                                    int conversion = 0;
                                    bool isConverted = false;

                                    string[] enum_list;

                                    enum_list = Enum2.GetNames(subfield_info.FieldType);

                                    for (int i = 0; i < enum_list.GetUpperBound(0) + 1; i++)
                                    {
                                        if (value == enum_list[i])
                                        {
                                            conversion = i;
                                            isConverted = true;
                                            break;
                                        }
                                    }
                                    // An unknown name is logged as ENUM_ITEM_NOT_FOUND, and the
                                    // field keeps its old value.
                                    if (!isConverted)
                                    {
                                        // Specified enumerated value not found
                                        M3060Database.AddErrorLogRecord(
                                        (int)(EVENT_CODE.ENUM_ITEM_NOT_FOUND), M3060Database.ERROR_SEVERITY.ERROR, "Enumerated item not found (" + subfield_info.Name + "." + value + ")");
                                    }
                                    else
                                    {
                                        subfield_info.SetValue(sub, conversion);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // Dispatch is on the short CLR type name. Any type not
                                        // listed, Int16 for example, reaches the default branch
                                        // and is logged as unsupported without changing the field.
                                        switch (subfield_info.FieldType.Name)
                                        {
                                            case "String":
                                                subfield_info.SetValue(sub, value);
                                                break;
                                            case "EncryptedString":
                                                {
                                                    // The wrapper object itself is kept and only its
                                                    // private field is replaced, so a null wrapper means
                                                    // the value is dropped without a log entry. The
                                                    // inner field name must match exactly, including its
                                                    // spelling m_EncyrptedString.
                                                    object sub2 = subfield_info.GetValue(sub);
                                                    if (sub2 != null)
                                                    {
                                                        ts = subfield_info.FieldType;         // class EncryptedString
                                                        sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                                                        foreach (FieldInfo ffi in sfi)
                                                        {
                                                            if ("m_EncyrptedString" == ffi.Name)
                                                            {
                                                                ffi.SetValue(sub2, value);
                                                            }
                                                        }
                                                    }
                                               }
                                                break;
                                            case "IpAddress":
                                                {
                                                    // Same pattern as above: m_Address inside the
                                                    // existing IpAddress object receives the raw text,
                                                    // with no format check made here.
                                                    object sub2 = subfield_info.GetValue(sub);
                                                    if (sub2 != null)
                                                    {
                                                        ts = subfield_info.FieldType;         // class IpAddress
                                                        sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                                                        foreach (FieldInfo ffi in sfi)
                                                        {
                                                            if ("m_Address" == ffi.Name)
                                                            {
                                                                ffi.SetValue(sub2, value);
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            case "WepKey":
                                                {
                                                    // Same pattern again: m_Key inside the existing
                                                    // WepKey object receives the raw text.
                                                    object sub2 = subfield_info.GetValue(sub);
                                                    if (sub2 != null)
                                                    {
                                                        ts = subfield_info.FieldType;         // class WepKey
                                                        sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                                                        foreach (FieldInfo ffi in sfi)
                                                        {
                                                            if ("m_Key" == ffi.Name)
                                                            {
                                                                ffi.SetValue(sub2, value);
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            case "Double":
                                                {
                                                    // Parse follows the current culture. A malformed or
                                                    // out-of-range string, such as "300" for a Byte or
                                                    // "-1" for a UInt32, throws and is logged by the
                                                    // catch below, leaving the field unchanged.
                                                    double conversion = double.Parse(value);
                                                    subfield_info.SetValue(sub, conversion);
                                                }
                                                break;
                                            case "Single":
                                                {
                                                    float conversion = float.Parse(value);
                                                    subfield_info.SetValue(sub, conversion);
                                                }
                                                break;
                                            case "UInt32":
                                                {
                                                    uint conversion = uint.Parse(value);
                                                    subfield_info.SetValue(sub, conversion);
                                                }
                                                break;
                                            case "UInt16":
                                                {
                                                    ushort conversion = ushort.Parse(value);
                                                    subfield_info.SetValue(sub, conversion);
                                                }
                                                break;
                                            case "Int32":
                                                {
                                                    int conversion = int.Parse(value);
                                                    subfield_info.SetValue(sub, conversion);
                                                }
                                                break;
                                            case "Byte":
                                                {
                                                    byte conversion = byte.Parse(value);
                                                    subfield_info.SetValue(sub, conversion);
                                                }
                                                break;
                                            case "Boolean":
                                                {
                                                    bool conversion = bool.Parse(value);
                                                    subfield_info.SetValue(sub, conversion);
                                                }
                                                break;
                                            default:
                                                M3060Database.AddErrorLogRecord(
                                                (int)(EVENT_CODE.XML_PARSING), M3060Database.ERROR_SEVERITY.ERROR, "Conversion error while saving XML configuration value - unsupported type (" + subfield_info.FieldType.Name + ")");
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Every parse failure in the switch ends here. Only the
                                        // field's type name goes into the log message, not the
                                        // exception text or the rejected value.
                                        M3060Database.AddErrorLogRecord(
                                        (int)(EVENT_CODE.XML_PARSING), M3060Database.ERROR_SEVERITY.ERROR, "Conversion exception while saving XML configuration value (" + subfield_info.FieldType.Name + ")");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a member's value as text. Enums go through ProcessEnumName, so
        /// DIVISION_LIST._0__5 gives " 0.5". Other types go through ToString, so wrappers give
        /// whatever their ToString returns and doubles use current-culture formatting. Returns an
        /// empty string when nothing matches. The member value must be non-null, because ToString
        /// is called on it directly.
        /// </summary>
        public string LookupValue(string object_name, string member_name)
        {
            string return_value = "";
            Type t = this.GetType();

            FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo nfi in fi)
            {
                if (object_name == nfi.Name)
                {
                    object sub = nfi.GetValue(this);
                    if (sub != null)
                    {
                        Type ts = sub.GetType();
                        FieldInfo[] sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

                        if (-1 == sfi.GetUpperBound(0))
                        {
                            ts = ts.BaseType;
                            sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                        }

                        foreach (FieldInfo subfield_info in sfi)
                        {
                            if (member_name == subfield_info.Name)
                            {
                                if (subfield_info.FieldType.IsEnum)
                                {
                                    return_value = subfield_info.GetValue(sub).ToString();
                                    return_value = ProcessEnumName(return_value);
                                }
                                else
                                {
                                    return_value = subfield_info.GetValue(sub).ToString();
                                }
                            }
                        }

                    }
                }
            }
            return (return_value);
        }

        /// <summary>
        /// Tells a caller how to edit a member. It returns "Enum" for any enum, or otherwise the
        /// short CLR type name such as "Double", "String" or "IpAddress", which matches the case
        /// labels in SaveValue. Returns an empty string when the object or member is not found.
        /// </summary>
        public string LookupObject(string object_name, string member_name)
        {
            Type t = this.GetType();

            FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
            string obj = "";
            foreach (FieldInfo nfi in fi)
            {
                if (object_name == nfi.Name)
                {
                    object sub = nfi.GetValue(this);
                    if (sub != null)
                    {
                        Type ts = sub.GetType();
                        FieldInfo[] sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

                        if (-1 == sfi.GetUpperBound(0))
                        {
                            ts = ts.BaseType;
                            sfi = ts.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                        }

                        foreach (FieldInfo subfield_info in sfi)
                        {
                            if (member_name == subfield_info.Name)
                            {
                                if (subfield_info.FieldType.IsEnum)
                                {
                                    // Returns at once for an enum. Non-enum matches keep the loop
                                    // going, and the last type name found is returned.
                                    return "Enum";
                                }
                                else
                                {
                                    obj = subfield_info.FieldType.Name;
                                }
                            }
                        }
                    }
                }
            }
            return obj;
        }

        /// <summary>
        /// Compares two configurations and writes one audit record, all sharing one timestamp, for
        /// each private setting whose text differs. Returns true when the display separator, time
        /// format, date format or time zone changed. Any exception, such as a null settings object,
        /// is logged and ends the comparison. Records already written stay in place, and the flag
        /// reflects only the fields seen up to that point.
        /// </summary>
        public static bool LogConfigChanges(ConfigSettings new_config, ConfigSettings old_config)
        {
            DateTime timestamp = DateTime.Now;
            bool langChanged = false;
            bool childClass = false;

            try
            {
                Type t1 = old_config.GetType();
                FieldInfo[] ofi = t1.GetFields(BindingFlags.Public | BindingFlags.Instance);

                Type t2 = new_config.GetType();
                FieldInfo[] nfi = t2.GetFields(BindingFlags.Public | BindingFlags.Instance);

                // Fields are paired by index rather than by name, so both arguments are expected
                // to be ConfigSettings instances of the same type.
                for (int i = 0, class_count = ofi.GetLength(0); i < class_count; i++)
                {
                    FieldInfo oFieldInfo = ofi[i];
                    FieldInfo nFieldInfo = nfi[i];

                    // osub is taken from old_config and nsub from new_config, so old_value holds
                    // the old text and new_value the new. They are passed to the audit trail in
                    // that order.
                    object osub = oFieldInfo.GetValue(old_config);
                    object nsub = nFieldInfo.GetValue(new_config);
                    childClass = false;

                    Type ot = osub.GetType();
                    FieldInfo[] ofi2 = ot.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                    if (-1 == ofi2.GetUpperBound(0))
                    {
                        ot = ot.BaseType;
                        ofi2 = ot.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                        // childClass marks settings objects whose fields live in a base class
                        // (here the ComPort, Ethernet and WiFi wrappers), which changes how the
                        // tag is built below. Only the old object's shape sets it.
                        childClass = true;
                    }

                    Type nt = nsub.GetType();
                    FieldInfo[] nfi2 = nt.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                    if (-1 == nfi2.GetUpperBound(0))
                    {
                        nt = nt.BaseType;
                        nfi2 = nt.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                    }

                    for (int j = 0, count = ofi2.GetLength(0); j < count; j++)
                    {
                        FieldInfo osubfield_info = ofi2[j];
                        // Values are compared as text, so any difference in ToString counts as a
                        // change. A null member would throw here and end the method through the
                        // catch.
                        string old_value = osubfield_info.GetValue(osub).ToString();

                        FieldInfo nsubfield_info = nfi2[j];
                        string new_value = nsubfield_info.GetValue(nsub).ToString();

                        if (old_value != new_value)
                        {
                            // Only the field name is checked, so a field with one of these four
                            // names in any settings object would set the flag, not just the ones
                            // in ScaleConfiguration.
                            if ((string.Compare(nsubfield_info.Name, "m_DisplaySeparator") == 0) ||  // If language-specific settings are changed
                                (string.Compare(nsubfield_info.Name, "m_TimeFormat") == 0) ||
                                (string.Compare(nsubfield_info.Name, "m_DateFormat") == 0) ||
                                (string.Compare(nsubfield_info.Name, "m_TimeZone") == 0))
                            {
                                langChanged = true;
                            }

                            // The tag is the public field name without "m_" and "Configuration"
                            // plus the field name without "m_". Example: "Scale.Division",
                            // "ComPort1.Baud".
                            string tag_name = oFieldInfo.Name.Replace("m_", "").Replace("Configuration", "") + "." + nsubfield_info.Name.Replace("m_", "");
                            if (childClass)
                            {
                                // For base-class settings the nested class name goes in front. For
                                // example, field m_X of m_ComPort2Configuration first gives
                                // "ComPort2.X", and then "ComPort." is prefixed to give
                                // "ComPort.ComPort2.X". Any "DisplayFields." segment is removed
                                // before the prefix is added.
                                tag_name = tag_name.Replace("DisplayFields.", "");
                                string mod_child_class = oFieldInfo.FieldType.Name.Replace("Configuration", "") + ".";
                                tag_name = mod_child_class + tag_name;

                            }
                            // Enum values are recorded as display text, so a division change from
                            // _0__5 to _1 is logged as " 0.5" to " 1".
                            if (nsubfield_info.FieldType.IsEnum)
                            {
                                old_value = ConfigSettings.ProcessEnumName(old_value);
                                new_value = ConfigSettings.ProcessEnumName(new_value);
                            }
                            M3060Database.AddAuditTrailRecord(timestamp, tag_name, old_value, new_value);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_ERROR), M3060Database.ERROR_SEVERITY.ERROR, "LogConfigChanges - " + exception.ToString());
            }

            return langChanged;
        }


        /****************************************************************************************/
        /*  Function name   : ProcessProperties                                                 */
        /*  Description     : Walk the XmlNode, look for properties and assign values to        */
        /*                    configuration member variables                                    */
        /*  Parametes       :                                                                   */
        /*  Return value    :                                                                   */
        /*  Notes           :                                                                   */
        /****************************************************************************************/
        private void ProcessProperties(object source_class, XmlNode node)
        {
            // Called once for each grandchild element of Configuration, with source_class set to
            // the settings object of its parent element. An element with no attributes changes
            // nothing. Each attribute other than Value is logged as unknown, and a Value attribute
            // on the same element is still applied.
            if (node.Attributes.Count > 0)
            {
                foreach (XmlAttribute property in node.Attributes)
                {
                    switch (property.Name)
                    {
                        case "Value":
                            {
                                Type t = source_class.GetType();
                                FieldInfo[] fi = t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

                                // Same one-level base-type fallback as in the lookup methods, so
                                // the wrapper classes that declare no fields are filled through
                                // their base class.
                                if (-1 == fi.GetUpperBound(0))
                                {
                                    t = t.BaseType;
                                    fi = t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                                }

                                bool match_found = false;

                                foreach (FieldInfo subfield_info in fi)
                                {
                                    // The match is case-insensitive: element customunitname and
                                    // field m_CustomUnitName both become M_CUSTOMUNITNAME. An
                                    // element name with no such field is logged as
                                    // XML_NODE_NOT_FOUND and changes nothing.
                                    if (subfield_info.Name.ToUpper() == "M_" + node.Name.ToUpper())
                                    {
                                        match_found = true;
                                        try
                                        {
                                            if (subfield_info.FieldType.IsEnum)
                                            {
                                                // Enum text is parsed by name, ignoring case, which
                                                // reads back what SaveConfig writes through
                                                // ToString. Enum.Parse also accepts a numeric
                                                // string, so Value="3" on a Division element would
                                                // store position 3.
                                                subfield_info.SetValue(source_class, Enum.Parse(subfield_info.FieldType, property.Value, true));
                                            }
                                            else
                                            {
                                                switch (subfield_info.FieldType.Name)
                                                {
                                                    case "String":
                                                        // Strings are taken as they stand, including an
                                                        // empty Value, which sets the field to an empty
                                                        // string.
                                                        subfield_info.SetValue(source_class, property.Value);
                                                        break;
                                                    case "EncryptedString":
                                                        {
                                                            object sub = subfield_info.GetValue(source_class);
                                                            if (sub != null)
                                                            {
                                                                t = subfield_info.FieldType;         // class EncryptedString
                                                                fi = t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                                                                foreach (FieldInfo field_info in fi)
                                                                {
                                                                    // The wrapper object from the field initializer is
                                                                    // reused, and only its private text field is
                                                                    // replaced. If the wrapper is null the value is
                                                                    // skipped without a log entry.
                                                                    if ("m_EncyrptedString" == field_info.Name)
                                                                    {
                                                                        field_info.SetValue(sub, property.Value);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        break;
                                                    case "IpAddress":
                                                        {
                                                            object sub = subfield_info.GetValue(source_class);
                                                            if (sub != null)
                                                            {
                                                                t = subfield_info.FieldType;         // class IpAddress
                                                                fi = t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                                                                foreach (FieldInfo field_info in fi)
                                                                {
                                                                    if ("m_Address" == field_info.Name)
                                                                    {
                                                                        field_info.SetValue(sub, property.Value);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        break;
                                                    case "WepKey":
                                                        {
                                                            object sub = subfield_info.GetValue(source_class);
                                                            if (sub != null)
                                                            {
                                                                t = subfield_info.FieldType;         // class WepKey
                                                                fi = t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                                                                foreach (FieldInfo field_info in fi)
                                                                {
                                                                    if ("m_Key" == field_info.Name)
                                                                    {
                                                                        field_info.SetValue(sub, property.Value);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        break;
                                                    case "Double":
                                                        // Parsing uses the current culture, as SaveConfig's
                                                        // ToString does when writing. A value that fails to
                                                        // parse is caught below and logged, and the field
                                                        // keeps its earlier value.
                                                        subfield_info.SetValue(source_class, double.Parse(property.Value));
                                                        break;
                                                    case "Single":
                                                        subfield_info.SetValue(source_class, float.Parse(property.Value));
                                                        break;
                                                    case "UInt32":
                                                        subfield_info.SetValue(source_class, uint.Parse(property.Value));
                                                        break;
                                                    case "UInt16":
                                                        subfield_info.SetValue(source_class, ushort.Parse(property.Value));
                                                        break;
                                                    case "Int32":
                                                        subfield_info.SetValue(source_class, int.Parse(property.Value));
                                                        break;
                                                    case "Byte":
                                                        subfield_info.SetValue(source_class, byte.Parse(property.Value));
                                                        break;
                                                    case "Boolean":
                                                        subfield_info.SetValue(source_class, bool.Parse(property.Value));
                                                        break;
                                                    default:
                                                        // Reached for field types outside the list, such as
                                                        // Int16; the field keeps its earlier value.
                                                        M3060Database.AddErrorLogRecord(
                                                        (int)(EVENT_CODE.XML_UNKNOWN_TYPE), M3060Database.ERROR_SEVERITY.ERROR, "ProcessProperties - Unknown variable type found parsing XML configuration file");
                                                        break;
                                                }
                                            }
                                            // Stops scanning fields after a successful assignment.
                                            // When an exception is thrown this break is skipped,
                                            // so the scan carries on through the remaining fields.
                                            break;
                                        }
                                        catch (Exception exception)
                                        {
                                            M3060Database.AddErrorLogRecord((int)(EVENT_CODE.XML_PARSING), M3060Database.ERROR_SEVERITY.ERROR, "ProcessProperties -" + exception.ToString());
                                        }
                                    }
                                }

                                if (!match_found)
                                {
                                    // Raised once per unmatched element; later elements of the
                                    // same group are still processed.
                                    M3060Database.AddErrorLogRecord((int)(EVENT_CODE.XML_NODE_NOT_FOUND), M3060Database.ERROR_SEVERITY.ERROR, "ProcessProperties - XML child node not found in configuration class - " + node.Name);
                                }
                            }

                            break;
                        default:
                            M3060Database.AddErrorLogRecord((int)(EVENT_CODE.XML_UNKNOWN_ATTRIBUTE), M3060Database.ERROR_SEVERITY.ERROR, "ProcessProperties - Unknown attribute type found parsing XML configuration file");
                            break;
                    }
                }
            }

        }

        /****************************************************************************************/
        /*  Function name   : ProcessNode                                                       */
        /*  Description     : Process the XmlNode found during an XML configuration file walk   */
        /*                    parse and assign configuration values to the Configuration         */
        /*                    class member variables                                            */
        /*  Parametes       :                                                                   */
        /*  Return value    :                                                                   */
        /*  Notes           :                                                                   */
        /****************************************************************************************/
        private void ProcessNode(XmlNode node, string root_name)
        {
            // Rebuilds the public field name from the element name. With root_name
            // "Configuration", element Scale gives m_ScaleConfiguration and ComPort1 gives
            // m_ComPort1Configuration, the reverse of the naming in SaveConfig. This match is
            // case-sensitive, unlike the one in ProcessProperties.
            string member_variable = "m_" + node.Name + root_name;
            Type t = this.GetType();

            FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
            bool match_found = false;
            foreach (FieldInfo subfield_info in fi)
            {
                if (subfield_info.Name == member_variable)
                {
                    match_found = true;
                    // An element with no children matches but changes nothing, so a file may list
                    // a group without any settings.
                    if (node.HasChildNodes)
                    {
                        object sub = subfield_info.GetValue(this);
                        if (sub != null)
                        {
                            foreach (XmlNode inode in node.ChildNodes)
                            {
                                ProcessProperties(sub, inode);
                            }
                        }
                        else
                        {
                            M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_NODE_NOT_FOUND), M3060Database.ERROR_SEVERITY.ERROR, "ProcessNode - XML configuration node not found in configuration class");
                        }
                    }
                }
            }
            // An unknown group is logged, and its siblings are still applied by the caller's loop.
            if (!match_found)
            {
                M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_NODE_NOT_FOUND), M3060Database.ERROR_SEVERITY.ERROR, "ProcessNode - XML configuration node not found in configuration class");
            }
        }

        /****************************************************************************************/
        /*  Function name   : LoadCountryCodeConfig                                             */
        /*  Description     : Load a new configuration XML file based on the Country Code       */
        /*  Parametes       :                                                                   */
        /*  Return value    :                                                                   */
        /*  Notes           :                                                                   */
        /****************************************************************************************/
        public bool LoadCountryCodeConfig(COUNTRY_CODE country_code)
        {
            // Returns true only when the country file is missing. A load or parse error is logged
            // as CRITICAL but returns false, the same as success. Values in the file overlay the
            // current ones, so settings the file does not list keep whatever they held before the
            // call.
            bool bFile_Not_Found = false;
            XmlDocument doc = new XmlDocument();

            try
            {
                // The file is looked for beside the program's own module, not in the storage
                // folder. For COUNTRY_CODE.EU the path ends in \Config_EU.xml.
                string file_name = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
                string strPath = Path.GetDirectoryName(file_name);
                string full_file_name = strPath + "\\Config_" + Enum2.GetName(typeof(COUNTRY_CODE), country_code) + ".xml";
                if (File.Exists(full_file_name))
                {
                    XmlTextReader xmlReader = new XmlTextReader(full_file_name);
                    // With whitespace dropped, the child lists walked below are not interleaved
                    // with whitespace text nodes, so ProcessNode is not handed blank nodes between
                    // elements.
                    xmlReader.WhitespaceHandling = WhitespaceHandling.None;
                    // A null XmlResolver stops the reader from fetching external resources, such
                    // as DTDs or entities named inside the file.
                    xmlReader.XmlResolver = null;

                    doc.Load(xmlReader);
                    // LastChild skips an XML declaration placed before the root. The root must be
                    // named Configuration and must have children; otherwise nothing is applied and
                    // the file is reported as invalid.
                    XmlNode last_node = doc.LastChild;
                    if ((last_node.Name == "Configuration") && (last_node.HasChildNodes))
                    {
                        foreach (XmlNode node in last_node.ChildNodes)
                        {
                            ProcessNode(node, last_node.Name);
                        }
                    }
                    else
                    {
                        M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_FILE_ERROR), M3060Database.ERROR_SEVERITY.CRITICAL, "LoadCountryCodeConfig - Invalid configuration file");
                    }
                    xmlReader.Close();
                }
                else
                {
                    M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_FILE_ERROR), M3060Database.ERROR_SEVERITY.CRITICAL, full_file_name + " NOT FOUND!");
                    bFile_Not_Found = true;
                }
            }
            catch (Exception exception)
            {
                M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_FILE_ERROR), M3060Database.ERROR_SEVERITY.CRITICAL, "LoadCountryCodeConfig - " + exception.ToString());
            }
            return (bFile_Not_Found);
        }


        /****************************************************************************************/
        /*  Function name   : LoadConfig                                                        */
        /*  Description     : Load and parse the configuration XML file                         */
        /*  Parametes       :                                                                   */
        /*  Return value    :                                                                   */
        /*  Notes           :                                                                   */
        /****************************************************************************************/
        public bool LoadConfig()
        {
            // Returns true when config.xml was missing. In that case SaveConfig writes out
            // whatever this instance currently holds, usually the built-in defaults, so the next
            // start finds a file.
            bool bFile_Not_Found = false;
            XmlDocument doc = new XmlDocument();

            try
            {
                // Point to the configration file - if the filename doesn't exist, then
                // a default configuration file is used
                string path = @"\ALNEREX_DRV1";
                // Both the existence check and the reader use the same storage folder plus
                // CONFIG_XML, the path SaveConfig writes to.
                if (File.Exists(path + CONFIG_XML))
                {
                    XmlTextReader xmlReader = new XmlTextReader(path + CONFIG_XML);
                    xmlReader.WhitespaceHandling = WhitespaceHandling.None;
                    xmlReader.XmlResolver = null;

                    doc.Load(xmlReader);
                    XmlNode last_node = doc.LastChild;
                    // As in LoadCountryCodeConfig, only a Configuration root with children is
                    // applied, one group element at a time.
                    if ((last_node.Name == "Configuration") && (last_node.HasChildNodes))
                    {
                        foreach (XmlNode node in last_node.ChildNodes)
                        {
                            ProcessNode(node, last_node.Name);
                        }
                    }
                    else
                    {
                        M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_FILE_ERROR), M3060Database.ERROR_SEVERITY.CRITICAL, "Invalid configuration file");
                    }
                    xmlReader.Close();
                }
                else
                {
                    M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_FILE_ERROR), M3060Database.ERROR_SEVERITY.ERROR, "CONFIG.XML not found - default configuration loaded");
                    // SaveConfig runs before the flag is returned, so the file exists by the time
                    // the caller sees true.
                    SaveConfig();
                    bFile_Not_Found = true;
                }
           }
            catch (Exception exception)
            {
                M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_ERROR), M3060Database.ERROR_SEVERITY.CRITICAL, "LoadConfig - " + exception.ToString());
            }
            return (bFile_Not_Found);
        }


        public bool LoadNewConfig()
        {
            // Unlike LoadConfig, this returns true on success and false only when an exception
            // occurs. A missing file surfaces as an exception while the document is opened and
            // read, so it returns false. A file with the wrong root is logged but still returns
            // true. Nothing is saved here, so the loaded values reach config.xml only through a
            // later SaveConfig call.
            bool ldNewConfig = true;
            XmlDocument doc = new XmlDocument();

            try
            {
                string path = @"\new_config.xml";
                string storage = @"\ALNEREX_DRV1";

                XmlTextReader xmlReader = new XmlTextReader(storage + path);
                xmlReader.WhitespaceHandling = WhitespaceHandling.None;
                xmlReader.XmlResolver = null;
                
                doc.Load(xmlReader);
                XmlNode last_node = doc.LastChild;
                if ((last_node.Name == "Configuration") && (last_node.HasChildNodes))
                {
                    foreach (XmlNode node in last_node.ChildNodes)
                    {
                        ProcessNode(node, last_node.Name);
                    }
                }
                else
                {
                    M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_FILE_ERROR), M3060Database.ERROR_SEVERITY.CRITICAL, "Invalid configuration file");
                }
                xmlReader.Close();
            }
            catch (Exception exception)
            {
                M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_ERROR), M3060Database.ERROR_SEVERITY.CRITICAL, "LoadNewConfig - " + exception.ToString());
                ldNewConfig = false;
            }

            return (ldNewConfig);
        }

        /****************************************************************************************/
        /*  Function name   : SaveConfig                                                        */
        /*  Description     : Save the current configuration to the configuration XML file,     */
        /*                    preserving the structure of the file                              */
        /*  Parametes       :                                                                   */
        /*  Return value    : None                                                              */
        /*  Notes           :                                                                   */
        /****************************************************************************************/
        public void SaveConfig()
        {
            try
            {
                // Writes every public settings object as one element under Configuration, with one
                // child element per private field carrying its value in a Value attribute, for
                // example <Scale><Division Value="_0__5" /></Scale>. The file is rewritten in full
                // on each call.
                string path = @"\ALNEREX_DRV1";

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.IndentChars = "  ";
                settings.Indent = true;
                // CloseOutput lets the writer close the file stream it opened itself, so the using
                // block releases the file.
                settings.CloseOutput = true;

                using (XmlWriter writer = XmlWriter.Create(path + CONFIG_XML, settings))
                {
                    writer.WriteStartElement("Configuration");

                    Type t = this.GetType();
                    FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
                    foreach (FieldInfo subfield_info in fi)
                    {
                        // Element names drop m_ and Configuration, the reverse of ProcessNode, so
                        // m_ComPort1Configuration becomes ComPort1. Renaming a field changes its
                        // element name, and files written under the old name no longer match it.
                        string node_name = subfield_info.Name.Replace("m_", "");
                        node_name = node_name.Replace("Configuration", "");
                        writer.WriteStartElement(node_name);
                        object sub = subfield_info.GetValue(this);
                        if (sub != null)
                        {
                            // Retreive member variables of child class.
                            Type tp = sub.GetType();
                            FieldInfo[] sfi = tp.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

                            // If no member variables in child class then search base class
                            if (-1 == sfi.GetUpperBound(0))
                            {
                                tp = tp.BaseType;
                                sfi = tp.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                            }

                            for (int i = 0, count = sfi.GetLength(0); i < count; i++)
                            {
                                FieldInfo subfield_info2 = sfi[i];
                                string node_name2 = subfield_info2.Name.Replace("m_", "");
                                writer.WriteStartElement(node_name2);
                                // ToString writes enum names, which Enum.Parse restores on load.
                                // Wrapper types are written as whatever their ToString returns,
                                // and on load that text goes into their inner field. Doubles are
                                // written in the current culture, matching the culture-based parse
                                // on load.
                                writer.WriteAttributeString("Value", subfield_info2.GetValue(sub).ToString());
                                writer.WriteEndElement();
                            }
                        }
                        else
                        {
                            // A null settings object is logged but still produces an empty
                            // element, which ProcessNode accepts without changing anything.
                            M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_CLASS_NOT_FOUND), M3060Database.ERROR_SEVERITY.ERROR, "Configuration class not found");
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception exception)
            {
                M3060Database.AddErrorLogRecord((int)(EVENT_CODE.CONFIG_ERROR), M3060Database.ERROR_SEVERITY.ERROR, "SaveConfig - " + exception.ToString());
            }
        } // SaveConfig

        /// <summary>
        /// Has no initializer, so the country code starts at NA (value 0). Its m_CountryCode is
        /// what the country filter in LookupEnumList and LookupEnumValue reads. It is saved as
        /// element CountryCode with one CountryCode child.
        /// </summary>
        public class CountryCodeConfiguration
        {
            COUNTRY_CODE m_CountryCode;
            public COUNTRY_CODE CountryCode
            {
                get { return m_CountryCode; }
                set { m_CountryCode = value; }
            }
            
            public CountryCodeConfiguration()
            {

            }

        }
        public ConfigSettings.CountryCodeConfiguration m_CountryCodeConfiguration = new ConfigSettings.CountryCodeConfiguration();

        public class VersionConfiguration
        {
            /// <summary>
            /// Saved and loaded like any other group, as element Version with a Version child;
            /// float parsing follows the current culture.
            /// </summary>
            float m_Version = 1.0F;
            public float Version
            {
                get { return m_Version; }
                set { m_Version = value; }
            }

            public VersionConfiguration()
            {

            }

        }
        public ConfigSettings.VersionConfiguration m_VersionConfiguration = new ConfigSettings.VersionConfiguration();

        
        /// <summary>
        /// Calibration / Metrological Settings
        /// </summary>
        public class ScaleConfiguration
        {
            /// <summary>
            /// Each private field here becomes one child element of Scale in the file. Fields
            /// without initializers start at zero or at the first enum member, so CalibrationUnits
            /// starts at lb and KG, G and OZ start Off.
            /// </summary>
            CALIBRATION_UNITS m_CalibrationUnits;
            /// <summary>
            /// lb is the only unit switched On by default, matching the default CalibrationUnits of
            /// lb.
            /// </summary>
            ON_OFF m_LB = ON_OFF.On;
            ON_OFF m_KG;
            ON_OFF m_G;
            ON_OFF m_OZ;
            ON_OFF m_CustomUnit;
            string m_CustomUnitName = "BLANK";
            double m_CustomCalWeight = 1;
            double m_CustomUnitWeight = 1;
            ON_OFF m_Custom2Unit;
            string m_Custom2UnitName = "BLANK";
            double m_Custom2CalWeight = 1;
            double m_Custom2UnitWeight = 1;
            uint m_Capacity = 5000;
            /// <summary>
            /// The default _0__5 makes Get_Cal_Division return 0.5.
            /// </summary>
            DIVISION_LIST m_Division = DIVISION_LIST._0__5;
            APPROVALS_TYPE m_Approvals = APPROVALS_TYPE.NTEP;
            /// <summary>
            /// Starts equal to the default m_Capacity of 5000.
            /// </summary>
            int m_CalibrationWeight = 5000;
            /// <summary>
            /// An empty ConfigCode is saved as Value="" and read back as an empty string.
            /// </summary>
            string m_ConfigCode = "";
            CONFIG_CODE m_CustomCode;
            double m_CustomNumber = 0;
            ushort m_Averages = 80;
            FILTER_TYPE m_FilterType = FILTER_TYPE.Filter2;
            ushort m_Constant = 5;
            ushort m_Threshold = 0;
            double m_MotionWindow = 5;
            double m_MotionTime = 1;
            double m_AZTWindow = 2;
            double m_AZTTime = 2;
            ON_OFF m_MotionBlanking;
            ON_OFF m_PushButtonTare;
            ON_OFF m_KeyboardTare;
            ON_OFF m_AutoTareClear;
            ON_OFF m_PresetTare;
            RANGE_BASIS m_OverRangeBasis;
            /// <summary>
            /// With the default m_OverRangeBasis of Percentage (value 0), this starts at 105.
            /// </summary>
            double m_OverRange = 105;
            RANGE_BASIS m_UnderRangeBasis;
            double m_UnderRange = 20;
            double m_ZeroRange = 100;
            DIVISION_SELECT m_CenterOfZero;
            double m_GrossZeroBand;
            double m_AutoPrint;
            UPDATE_RATE m_DisplayUpdateRate = UPDATE_RATE._10;
            DECIMAL_COMMA m_DisplaySeparator;
            TIME_FORMAT m_TimeFormat = TIME_FORMAT._12;
            DATE_FORMAT m_DateFormat = DATE_FORMAT.mmddyyyy;
            /// <summary>
            /// The default time zone displays through ProcessEnumName as "GMT minus 06 Central
            /// Standard Time".
            /// </summary>
            TIME_ZONES m_TimeZone = TIME_ZONES.GMT_minus_06_Central_Standard_Time;
            ushort m_Drift = 5;
            ON_OFF m_OverloadCounters = ON_OFF.On;
            ON_OFF m_DriftEnable = ON_OFF.On;
            ON_OFF m_UnderloadCounters = ON_OFF.On;

            public CALIBRATION_UNITS CalibrationUnits
            {
                get { return m_CalibrationUnits; }
                set { m_CalibrationUnits = value; }
            }
            public ON_OFF LB
            {
                get { return m_LB; }
                set { m_LB = value; }
            }
            public ON_OFF KG
            {
                get { return m_KG; }
                set { m_KG = value; }
            }
            public ON_OFF G
            {
                get { return m_G; }
                set { m_G = value; }
            }
            public ON_OFF OZ
            {
                get { return m_OZ; }
                set { m_OZ = value; }
            }
            public ON_OFF CustomUnit
            {
                get { return m_CustomUnit; }
                set { m_CustomUnit = value; }
            }
            public string CustomUnitName
            {
                get { return m_CustomUnitName; }
                set { m_CustomUnitName = value; }
            }
            public double CustomCalWeight
            {
                get { return m_CustomCalWeight; }
                set { m_CustomCalWeight = value; }
            }
            public double CustomUnitWeight
            {
                get { return m_CustomUnitWeight; }
                set { m_CustomUnitWeight = value; }
            }
            public ON_OFF Custom2Unit
            {
                get { return m_Custom2Unit; }
                set { m_Custom2Unit = value; }
            }
            public string Custom2UnitName
            {
                get { return m_Custom2UnitName; }
                set { m_Custom2UnitName = value; }
            }
            public double Custom2CalWeight
            {
                get { return m_Custom2CalWeight; }
                set { m_Custom2CalWeight = value; }
            }
            public double Custom2UnitWeight
            {
                get { return m_Custom2UnitWeight; }
                set { m_Custom2UnitWeight = value; }
            }
            public UInt32 Capacity
            {
                get { return m_Capacity; }
                set { m_Capacity = value; }
            }

            public DIVISION_LIST Division
            {
                get { return m_Division; }
                set { m_Division = value; }
            }
            /// <summary>
            /// Returns the numeric division for m_Division; the default _0__5 gives 0.5. A value
            /// outside the 18 members, which Enum.Parse of a number can store, matches no case and
            /// returns the initial 5.0.
            /// </summary>
            public double Get_Cal_Division()
            {
                double calDivision = 5.0;
                switch (m_Division)
                {
                    case DIVISION_LIST._0__001:
                        calDivision = 0.001;
                        break;
                    case DIVISION_LIST._0__002:
                        calDivision = 0.002;
                        break;
                    case DIVISION_LIST._0__005:
                        calDivision = 0.005;
                        break;
                    case DIVISION_LIST._0__01:
                        calDivision = 0.01;
                        break;
                    case DIVISION_LIST._0__02:
                        calDivision =  0.02;
                        break;
                    case DIVISION_LIST._0__05:
                        calDivision =  0.05;
                        break;
                    case DIVISION_LIST._0__1:
                        calDivision =  0.1;
                        break;
                    case DIVISION_LIST._0__2:
                        calDivision =  0.2;
                        break;
                    case DIVISION_LIST._0__5:
                        calDivision =  0.5;
                        break;
                    case DIVISION_LIST._1:
                        calDivision =  1.0;
                        break;
                    case DIVISION_LIST._2:
                        calDivision =  2.0;
                        break;
                    case DIVISION_LIST._5:
                        calDivision =  5.0;
                        break;
                    case DIVISION_LIST._10:
                        calDivision =  10.0;
                        break;
                    case DIVISION_LIST._20:
                        calDivision =  20.0;
                        break;
                    case DIVISION_LIST._50:
                        calDivision =  50.0;
                        break;
                    case DIVISION_LIST._100:
                        calDivision =  100.0;
                        break;
                    case DIVISION_LIST._200:
                        calDivision =  200.0;
                        break;
                    case DIVISION_LIST._500:
                        calDivision =  500.0;
                        break;
                }
                return(calDivision);

            }
            /// <summary>
            /// Rounds a numeric division up to the nearest listed step: 0.3 gives _0__5, 0.5 gives
            /// _0__5, 150 gives _200, 1000 gives _500, and 0 or a negative value gives _0__001. The
            /// thresholds are the same literals Get_Cal_Division returns, so a value taken from
            /// that method maps back to the same member.
            /// </summary>
            internal void setCalDivision(double value)
            {

                if (value <= 0.001)
                {
                    m_Division = DIVISION_LIST._0__001;
                }
                else if (value <= 0.002)
                {
                    m_Division = DIVISION_LIST._0__002;
                }
                else if (value <= 0.005)
                {
                    m_Division = DIVISION_LIST._0__005;
                }
                else if (value <= 0.01)
                {
                    m_Division = DIVISION_LIST._0__01;
                }
                else if (value <= 0.02)
                {
                    m_Division = DIVISION_LIST._0__02;
                }
                else if (value <= 0.05)
                {
                    m_Division = DIVISION_LIST._0__05;
                }
                else if (value <= 0.1)
                {
                    m_Division = DIVISION_LIST._0__1;
                }
                else if (value <= 0.2)
                {
                    m_Division = DIVISION_LIST._0__2;
                }
                else if (value <= 0.5)
                {
                    m_Division = DIVISION_LIST._0__5;
                }
                else if (value <= 1)
                {
                    m_Division = DIVISION_LIST._1;
                }
                else if (value <= 2)
                {
                    m_Division = DIVISION_LIST._2;
                }
                else if (value <= 5)
                {
                    m_Division = DIVISION_LIST._5;
                }
                else if (value <= 10)
                {
                    m_Division = DIVISION_LIST._10;
                }
                else if (value <= 20)
                {
                    m_Division = DIVISION_LIST._20;
                }
                else if (value <= 50)
                {
                    m_Division = DIVISION_LIST._50;
                }
                else if (value <= 100)
                {
                    m_Division = DIVISION_LIST._100;
                }
                else if (value <= 200)
                {
                    m_Division = DIVISION_LIST._200;
                }
                else
                    m_Division = DIVISION_LIST._500;
                

            }

            public APPROVALS_TYPE 
                Approvals
            {
                get { return m_Approvals; }
                set { m_Approvals = value; }
            }
            // (magic number in here set to 5000)
            public int CalibrationWeight
            {
                get { return m_CalibrationWeight; }
                set { m_CalibrationWeight = value; }
            }
            public CONFIG_CODE CustomCode
            {
                get { return m_CustomCode; }
                set { m_CustomCode = value; }
            }
            public string ConfigCode
            {
                get { return m_ConfigCode; }
                set { m_ConfigCode = value; }
            }
            public Double CustomNumber
            {
                get { return m_CustomNumber; }
                set { m_CustomNumber = value; }
            }
            // (magic number in here set to 80)
            public UInt16 Averages
            {
                get { return m_Averages; }
                set { m_Averages = value; }
            }
            public FILTER_TYPE FilterType
            {
                get { return m_FilterType; }
                set { m_FilterType = value; }
            }
            public UInt16 Constant
            {
                get { return m_Constant; }
                set { m_Constant = value; }
            }
            public UInt16 Threshold
            {
                get { return m_Threshold; }
                set { m_Threshold = value; }
            }
            public Double MotionWindow
            {
                get { return m_MotionWindow; }
                set { m_MotionWindow = value; }
            }
            public Double MotionTime
            {
                get { return m_MotionTime; }
                set { m_MotionTime = value; }
            }
            public Double AZTWindow
            {
                get { return m_AZTWindow; }
                set { m_AZTWindow = value; }
            }
            public Double AZTTime
            {
                get { return m_AZTTime; }
                set { m_AZTTime = value; }
            }
            public ON_OFF MotionBlanking
            {
                get { return m_MotionBlanking; }
                set { m_MotionBlanking = value; }
            }
            public ON_OFF PushButtonTare
            {
                get { return m_PushButtonTare; }
                set { m_PushButtonTare = value; }
            }
            public ON_OFF KeyboardTare
            {
                get { return m_KeyboardTare; }
                set { m_KeyboardTare = value; }
            }
            public ON_OFF AutoTareClear
            {
                get { return m_AutoTareClear; }
                set { m_AutoTareClear = value; }
            }
            public ON_OFF PresetTare
            {
                get { return m_PresetTare; }
                set { m_PresetTare = value; }
            }
            public RANGE_BASIS OverRangeBasis
            {
                get { return m_OverRangeBasis; }
                set { m_OverRangeBasis = value; }
            }
            public Double OverRange
            {
                get { return m_OverRange; }
                set { m_OverRange = value; }
            }
            public RANGE_BASIS UnderRangeBasis
            {
                get { return m_UnderRangeBasis; }
                set { m_UnderRangeBasis = value; }
            }
            public Double UnderRange
            {
                get { return m_UnderRange; }
                set { m_UnderRange = value; }
            }
            public Double ZeroRange
            {
                get { return m_ZeroRange; }
                set { m_ZeroRange = value; }
            }
            public DIVISION_SELECT CenterOfZero
            {
                get { return m_CenterOfZero; }
                set { m_CenterOfZero = value; }
            }
            public Double GrossZeroBand
            {
                get { return m_GrossZeroBand; }
                set { m_GrossZeroBand = value; }
            }
            public Double AutoPrint
            {
                get { return m_AutoPrint; }
                set { m_AutoPrint = value; }
            }

            public UPDATE_RATE DisplayUpdateRate
            {
                get { return m_DisplayUpdateRate; }
                set { m_DisplayUpdateRate = value; }
            }
            public DECIMAL_COMMA DisplaySeparator
            {
                get { return m_DisplaySeparator; }
                set { m_DisplaySeparator = value; }
            }
            public TIME_FORMAT TimeFormat
            {
                get { return m_TimeFormat; }
                set { m_TimeFormat = value; }
            }
            public DATE_FORMAT DateFormat
            {
                get { return m_DateFormat; }
                set { m_DateFormat = value; }
            }
            public TIME_ZONES TimeZone
            {
                get { return m_TimeZone; }
                set { m_TimeZone = value; }
            }
            public UInt16 Drift
            {
                get { return m_Drift; }
                set { m_Drift = value; }
            }
            public ON_OFF OverloadCounters
            {
                get { return m_OverloadCounters; }
                set { m_OverloadCounters = value; }
            }
            public ON_OFF DriftEnable
            {
                get { return m_DriftEnable; }
                set { m_DriftEnable = value; }
            }
            public ON_OFF UnderloadCounters
            {
                get { return m_UnderloadCounters; }
                set { m_UnderloadCounters = value; }
            }
        }
        /// <summary>
        /// LookupUnits reads this field directly, so it must stay non-null.
        /// </summary>
        public ConfigSettings.ScaleConfiguration m_ScaleConfiguration = new ConfigSettings.ScaleConfiguration();

        /// <summary>
        /// COM 1-3 Configuration
        /// </summary>
        public class ComPortConfiguration : M3060.Configuration.ComPortConfiguration
        {
        }
        /// <summary>
        /// Three separate instances of one type, saved as ComPort1, ComPort2 and ComPort3. Their
        /// settings are declared in the base class, which is why the reflection code falls back to
        /// BaseType, and LogConfigChanges tags them as ComPort.ComPort1 and so on.
        /// </summary>
        public ConfigSettings.ComPortConfiguration m_ComPort1Configuration = new ConfigSettings.ComPortConfiguration();
        public ConfigSettings.ComPortConfiguration m_ComPort2Configuration = new ConfigSettings.ComPortConfiguration();
        public ConfigSettings.ComPortConfiguration m_ComPort3Configuration = new ConfigSettings.ComPortConfiguration();

        /// <summary>
        /// Ethernet Configuration
        /// </summary>
        public class EthernetConfiguration : M3060.Configuration.EthernetConfiguration
        {
        }
        /// <summary>
        /// Declares no fields of its own, so saving, loading and lookups go through the base
        /// class's private fields under the element name Ethernet.
        /// </summary>
        public ConfigSettings.EthernetConfiguration m_EthernetConfiguration = new ConfigSettings.EthernetConfiguration();

        /// <summary>
        /// WiFi Configuration
        /// </summary>
        public class WiFiConfiguration : M3060.Configuration.WiFiConfiguration
        {
        }
        /// <summary>
        /// Like Ethernet, filled and saved through its base class's private fields under the
        /// element name WiFi.
        /// </summary>
        public ConfigSettings.WiFiConfiguration m_WiFiConfiguration = new ConfigSettings.WiFiConfiguration();

        /// <summary>
        /// Miscellaneous Configuration
        /// </summary>
        public class MiscellaneousConfiguration
        {
            /// <summary>
            /// Public constants are not instance fields, so SaveConfig and the lookups skip them.
            /// The same text is repeated as the initial m_DeviceSerialNumber.
            /// </summary>
            public const string DefaultDeviceSerialNumber = "0000";

            string m_DeviceName = "M3060";
            string m_DeviceSerialNumber = "0000";
            bool m_DateTimeDisplayable = true;
            /// <summary>
            /// 0xffffffff is the largest uint and is written to the file as 4294967295, which
            /// uint.Parse reads back.
            /// </summary>
            uint m_SpeakerVolume = 0xffffffff;
            /// <summary>
            /// A byte field, so SaveValue and ProcessProperties reject text above 255 with an
            /// overflow that is logged and leaves 192 in place.
            /// </summary>
            byte m_DisplayContrast = 192;
            int m_KeyRepeatInitalDelay = 350;
            int m_KeyRepeatRate = 8;
            int m_KeyRepeatDisplayDelay = 8;
            ON_OFF m_SealSwitchEnable = ConfigSettings.ON_OFF.On;

            public string DeviceName
            {
                get { return m_DeviceName; }
                set { m_DeviceName = value; }
            }
            public string DeviceSerialNumber
            {
                get { return m_DeviceSerialNumber; }
                set { m_DeviceSerialNumber = value; }
            }
            public bool DateTimeDisplayable
            {
                get { return m_DateTimeDisplayable; }
                set { m_DateTimeDisplayable = value; }
            }
            public uint SpeakerVolume
            {
                get { return m_SpeakerVolume;}
                set { m_SpeakerVolume = value; }
            }
            public byte DisplayContrast
            {
                get { return m_DisplayContrast; }
                set { m_DisplayContrast = value; }
            }
            public int KeyRepeatInitalDelay
            {
                get { return m_KeyRepeatInitalDelay; }
                set { m_KeyRepeatInitalDelay = value; }
            }
            public int KeyRepeatRate
            {
                get { return m_KeyRepeatRate; }
                set { m_KeyRepeatRate = value; }
            }
            public int KeyRepeatDisplayDelay
            {
                get { return m_KeyRepeatDisplayDelay; }
                set { m_KeyRepeatDisplayDelay = value; }
            }
            public ON_OFF SealSwitchEnable
            {
                get { return m_SealSwitchEnable; }
                set { m_SealSwitchEnable = value; }
            }
        }
        public ConfigSettings.MiscellaneousConfiguration m_MiscellaneousConfiguration = new ConfigSettings.MiscellaneousConfiguration();

        /// <summary>
        /// Apps Configuration
        /// </summary>
        public class AppsConfiguration
        {
            /// <summary>
            /// Has no initializer, so it starts at STANDARD (value 0).
            /// </summary>
            APP_SELECTION m_AppSelection;
            bool m_PromptForHandlingUnits = true;

            public APP_SELECTION AppSelection
            {
                get { return m_AppSelection; }
                set { m_AppSelection = value; }
            }

            public bool PromptForHandlingUnits
            {
                get { return m_PromptForHandlingUnits; }
                set { m_PromptForHandlingUnits = value; }
            }
        }
        public ConfigSettings.AppsConfiguration m_AppsConfiguration = new ConfigSettings.AppsConfiguration();

        /// <summary>
        /// Timeout Configuration
        /// </summary>
        public class TimeoutConfiguration
        {
            /// <summary>
            /// A plain int, saved and parsed through the Int32 branches.
            /// </summary>
            int m_PromptTimeout = 10;
            LOGIN_TIMEOUT m_LoginTimeout;
            SHUTDOWN_TIMEOUT m_ShutdownTimeout = SHUTDOWN_TIMEOUT._4_HOURS;
            bool m_MotionAffectsScreenSaver = true;
            SCREENSAVER_TIMEOUT m_ScreenSaverTimeout = SCREENSAVER_TIMEOUT._15;

            public int PromptTimeout
            {
                get { return m_PromptTimeout; }
                set { m_PromptTimeout = value; }
            }

            /// <summary>
            /// Converts the selection to milliseconds. OFF and any unnamed value give 0, which the
            /// inline notes call infinite. Example: _2_HOURS gives 7200000, that is 2*60*60*1000.
            /// </summary>
            public int GetLoginTimeout()
            {
                int loginTimeout = 0;
                switch (m_LoginTimeout)
                {
                    case LOGIN_TIMEOUT.OFF:
                        loginTimeout = 0;//infinite
                        break;
                    case LOGIN_TIMEOUT._10_MINUTES:
                        loginTimeout = 600000;//10*60*1000
                        break;
                    case LOGIN_TIMEOUT._20_MINUTES:
                        loginTimeout = 1200000;//20*60*1000
                        break;
                    case LOGIN_TIMEOUT._30_MINUTES:
                        loginTimeout = 1800000;//30*60*1000
                        break;
                    case LOGIN_TIMEOUT._40_MINUTES:
                        loginTimeout = 2400000;//40*60*1000
                        break;
                    case LOGIN_TIMEOUT._50_MINUTES:
                        loginTimeout = 3000000;//50*60*1000
                        break;
                    case LOGIN_TIMEOUT._1_HOUR:
                        loginTimeout = 3600000;//60*60*1000
                        break;
                    case LOGIN_TIMEOUT._2_HOURS:
                        loginTimeout = 7200000;//2*60*60*1000
                        break;
                    case LOGIN_TIMEOUT._3_HOURS:
                        loginTimeout = 10800000;//3*60*60*1000
                        break;
                    case LOGIN_TIMEOUT._4_HOURS:
                        loginTimeout = 14400000;//4*60*60*1000
                        break;
                    case LOGIN_TIMEOUT._5_HOURS:
                        loginTimeout = 18000000;//5*60*60*1000
                        break;
                    case LOGIN_TIMEOUT._6_HOURS:
                        loginTimeout = 21600000;//6*60*60*1000
                        break;
                    case LOGIN_TIMEOUT._7_HOURS:
                        loginTimeout = 25200000;//7*60*60*1000
                        break;
                    case LOGIN_TIMEOUT._8_HOURS:
                        loginTimeout = 28800000;//8*60*60*1000
                        break;
                    case LOGIN_TIMEOUT._9_HOURS:
                        loginTimeout = 32400000;//9*60*60*1000
                        break;
                    case LOGIN_TIMEOUT._10_HOURS:
                        loginTimeout = 36000000;//10*60*60*1000
                        break;
                    default:
                        loginTimeout = 0;//infinite
                        break;
                }
                return loginTimeout;
            }

            public LOGIN_TIMEOUT LoginTimeout
            {
                get { return m_LoginTimeout; }
                set { m_LoginTimeout = value; }
            }

            /// <summary>
            /// Same scheme as GetLoginTimeout; the default _4_HOURS gives 14400000.
            /// </summary>
            public int GetShutdownTimeout()
            {
                int shutdownTimeout = 0;
                switch (m_ShutdownTimeout)
                {
                    case SHUTDOWN_TIMEOUT.OFF:
                        shutdownTimeout = 0;//infinite
                        break;
                    case SHUTDOWN_TIMEOUT._30_MINUTES:
                        shutdownTimeout = 1800000;//30*60*1000
                        break;
                    case SHUTDOWN_TIMEOUT._1_HOUR:
                        shutdownTimeout = 3600000;//60*60*1000
                        break;
                    case SHUTDOWN_TIMEOUT._2_HOURS:
                        shutdownTimeout = 7200000;//2*60*60*1000
                        break;
                    case SHUTDOWN_TIMEOUT._4_HOURS:
                        shutdownTimeout = 14400000;//4*60*60*1000
                        break;
                    case SHUTDOWN_TIMEOUT._10_HOURS:
                        shutdownTimeout = 36000000;//10*60*60*1000
                        break;
                    default:
                        shutdownTimeout = 0;//infinite
                        break;
                }
                return shutdownTimeout;
            }

            public SHUTDOWN_TIMEOUT ShutdownTimeout
            {
                get { return m_ShutdownTimeout; }
                set { m_ShutdownTimeout = value; }
            }

            public bool MotionAffectsScreenSaver
            {
                get { return m_MotionAffectsScreenSaver; }
                set { m_MotionAffectsScreenSaver = value; }
            }

            /// <summary>
            /// Screensaver delay in milliseconds; the default _15 gives 900000, that is 15*60*1000.
            /// An unnamed value gives 300000, not the 0 that the two methods above return.
            /// </summary>
            public int GetTimeoutValue()
            {
                switch (m_ScreenSaverTimeout)
                {
                    case SCREENSAVER_TIMEOUT.OFF:
                        return 0;
                    case SCREENSAVER_TIMEOUT._5:
                        return 300000;
                    case SCREENSAVER_TIMEOUT._10:
                        return 600000;
                    case SCREENSAVER_TIMEOUT._15:
                        return 900000;
                    case SCREENSAVER_TIMEOUT._30:
                        return 1800000;
                    case SCREENSAVER_TIMEOUT._60:
                        return 3600000;
                    default:
                        return 300000;
                }
            }
            public SCREENSAVER_TIMEOUT ScreenSaverTimeout
            {
                 get { return m_ScreenSaverTimeout; }
                 set { m_ScreenSaverTimeout = value; }
            }

        }
        public ConfigSettings.TimeoutConfiguration m_TimeoutConfiguration = new ConfigSettings.TimeoutConfiguration();
        
        /// <summary>
        /// Password Control
        /// </summary>
        public class PasswordConfiguration
        {
            /// <summary>
            /// The initial strings are kept exactly as written and saved and loaded unchanged
            /// through the String branches of SaveValue and ProcessProperties; nothing in this
            /// class transforms them.
            /// </summary>
            string m_UserPassword = "skC4+tMJ7ls=";
            string m_SupervisorPassword = "LNPIaGmAijw=";
            string m_AdminPassword = "wxokHMZMx38=";
            string m_DiagnosticPassword = "0KeyI51sDqA=";

            public string UserPassword
            {              
                get { return m_UserPassword; }
                set { m_UserPassword = value; }
            }
            public string SupervisorPassword
            {
                get { return m_SupervisorPassword; }
                set { m_SupervisorPassword = value; }
            }
            public string AdminPassword
            {
                get { return m_AdminPassword; }
                set { m_AdminPassword = value; }
            }
            public string DiagnosticPassword
            {
                get { return m_DiagnosticPassword; }
                set { m_DiagnosticPassword = value; }
            }
        }
        public ConfigSettings.PasswordConfiguration m_PasswordConfiguration = new ConfigSettings.PasswordConfiguration();

        /// <summary>
        /// Identification Control
        /// </summary>
        public class IdentificationConfiguration
        {
            /// <summary>
            /// These constants repeat the initial field values below. As constants they are neither
            /// saved nor loaded, so they keep these values whatever the file holds.
            /// </summary>
            public const string DEFAULT_SCALE_ID = "0000";
            public const string DEFAULT_SITE_ID = "Installation 1";
            public const string DEFAULT_FORKLIFT_ID = "Forklift 1";

            string m_ScaleID = "0000";
            string m_SiteID = "Installation 1";
            string m_ForkliftID = "Forklift 1";

            public string ScaleID
            {
                get { return m_ScaleID; }
                set { m_ScaleID = value; }
            }
            public string SiteID
            {
                get { return m_SiteID; }
                set { m_SiteID = value; }
            }
            public string ForkliftID
            {
                get { return m_ForkliftID; }
                set { m_ForkliftID = value; }
            }
        }
        public ConfigSettings.IdentificationConfiguration m_IdentificationConfiguration = new ConfigSettings.IdentificationConfiguration();

        /// <summary>
        /// Service Contact Information
        /// </summary>
        public class ServiceContactConfiguration
        {
            string m_ContactName = "Gardevan Weigh-Veldemex";
            /// <summary>
            /// Empty strings are saved as Value="" and read back as empty strings.
            /// </summary>
            string m_CompanyName = "";
            string m_PhoneNumber = "";
            string m_EmailAddress = "";

            public string ContactName
            {
                get { return m_ContactName; }
                set { m_ContactName = value; }
            }
            public string CompanyName
            {
                get { return m_CompanyName; }
                set { m_CompanyName = value; }
            }
            public string PhoneNumber
            {
                get { return m_PhoneNumber; }
                set { m_PhoneNumber = value; }
            }
            public string EmailAddress
            {
                get { return m_EmailAddress; }
                set { m_EmailAddress = value; }
            }
        }
        public ConfigSettings.ServiceContactConfiguration m_ServiceContactConfiguration = new ConfigSettings.ServiceContactConfiguration();
    }          
}
