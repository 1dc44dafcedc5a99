/*
 * Exposes FPGA and other hardware registers as simple static calls: the version and contrast
 * reads, supply enable and status bits, the speaker bit, serial mode and direction bits, three
 * digital outputs, three inputs and a seal bit. Every call goes through ReadFromPhysicalAddress or
 * WriteToPhysicalAddress. These open the "PAD1:" driver through DriverInterface, make one
 * DeviceIoControl call per access, close the handle again and retry up to three times. Setters do
 * a read-modify-write of a whole 2- or 4-byte register so that only one bit changes. Two static
 * lock objects serialise access: read-only calls take the read lock, and each read-modify-write
 * takes the read lock and then the write lock.
 */
using System;
using M3060.Drivers;
using System.Runtime.InteropServices;


namespace M3060.Hardware
{
    public static class GPIO
    {
        //FPGA Addresses
        private const UInt32 FPGA_CONTRAST_ADDRESS      = 0x0A002400;
        /// <summary>
        /// Byte 0 of the shift-out register holds the P2 to P7 enable bits and the three output
        /// bits; callers read and write two bytes here but change only byte 0.
        /// </summary>
        private const UInt32 FPGA_SHIFT_OUT_ADDRESS     = 0x0A003000;
        /// <summary>
        /// Nothing in this class writes the shift-in register; its low byte carries the supply
        /// status bits and the three input bits.
        /// </summary>
        private const UInt32 FPGA_SHIFT_IN_ADDRESS      = 0x0A003002;
        /// <summary>
        /// Read as two bytes and turned into a decimal string by GetFPGAConfigVersion.
        /// </summary>
        private const UInt32 FPGA_VERSION_ADDRESS       = 0x0A00000A;
 
        /// <summary>
        /// Number of times to attempt to read or write
        /// </summary>
        private const int NUM_READ_WRITE_ATTEMPTS = 3;

        //Shift Out 0
        private const byte P2_SHIFT_OUT_MASK = 0x01;    //1
        private const byte P3_SHIFT_OUT_MASK = 0x02;    //2
        private const byte P7_SHIFT_OUT_MASK = 0x04;    //4
        private const byte P4_SHIFT_OUT_MASK = 0x08;    //8
        private const byte P5_SHIFT_OUT_MASK = 0x10;    //16
        private const byte OUTPUT1_SHIFT_OUT_MASK = 0x20;   //32
        private const byte OUTPUT2_SHIFT_OUT_MASK = 0x40;   //64
        private const byte OUTPUT3_SHIFT_OUT_MASK = 0x80;   //128

        //Shift In 0
        private const byte P2_SHIFT_IN_MASK = 0x01;    //1
        private const byte P3_SHIFT_IN_MASK = 0x02;    //2
        /// <summary>
        /// The shift-in byte has a different layout from the shift-out byte: P7 status is bit 4
        /// (0x10) while its enable is bit 2 (0x04), and P4 and P5 each sit one bit lower.
        /// </summary>
        private const byte P7_SHIFT_IN_MASK = 0x10;    //16
        private const byte P4_SHIFT_IN_MASK = 0x04;    //4
        private const byte P5_SHIFT_IN_MASK = 0x08;    //8
        /// <summary>
        /// An input bit reads as set when the input is not active, so GetInput_0, GetInput_1 and
        /// GetInput_2 invert it.
        /// </summary>
        private const byte INPUT1_SHIFT_IN_MASK = 0x20;   //32
        private const byte INPUT2_SHIFT_IN_MASK = 0x40;   //64
        private const byte INPUT3_SHIFT_IN_MASK = 0x80;   //128

        /// <summary>
        /// Handles for synchronization
        /// </summary>
        static private object ReadLockObject = new object();
        /// <summary>
        /// Methods that hold both locks take ReadLockObject first and WriteLockObject second, and
        /// new methods must keep that order so that two threads cannot deadlock on each other's
        /// lock. Holding the read lock during a read-modify-write also makes plain readers wait
        /// until the new value has been written.
        /// </summary>
        static private object WriteLockObject = new object();

        /// <summary>
        /// Lookup the current FPGA Config Version
        /// </summary>
        /// <returns>String containing the FPGA config version</returns>
        public static string GetFPGAConfigVersion()
        {
            byte[] Data;

            // Only the read lock is held, so this can run at the same time as SetDisplayContrast,
            // which holds only the write lock.
            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_VERSION_ADDRESS, out Data, 2);
            }
            // BitConverter uses the machine's byte order. On a little-endian CPU, bytes 0x34 and
            // 0x12 give 0x1234, which is returned as "4660".
            UInt16 Version = BitConverter.ToUInt16(Data, 0);

            return Version.ToString();
        }

        /// <summary>
        /// Read the display contrast setting
        /// </summary>
        /// <returns>Display Contrast Level (0-255)</returns>
        public static byte GetDisplayContrast()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                // This is a single-byte read, and the whole byte is the contrast level, with no
                // masking.
                ReadFromPhysicalAddress(FPGA_CONTRAST_ADDRESS, out Data, 1);
            }

            return Data[0];
        }

        /// <summary>
        /// Sets the display contrast setting to the specified value
        /// </summary>
        /// <param name="display_contrast">Display Contrast (0=min to 255=max)</param>
        public static void SetDisplayContrast(byte display_contrast)
        {
            byte[] Data = new byte[1];

            Data[0] = display_contrast;

            // Only the write lock is taken because the byte is written whole, without reading the
            // old value first.
            lock (WriteLockObject)
            {
                // WriteToPhysicalAddress reads the byte back and tries again on a mismatch, making
                // up to three attempts.
                WriteToPhysicalAddress(FPGA_CONTRAST_ADDRESS, Data, 1);
            }
            return;
        }

        /// <summary>
        /// Check to see if P2 is enabled
        /// </summary>
        public static bool Voltage_P2_Enabled()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                // Both bytes of the shift-out register are read, but only byte 0 is tested.
                ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
            }

            // This tests bit 0 (0x01) of the low byte. For example, a low byte of 0x05 reports P2
            // enabled and 0x04 reports it disabled.
            if ((Data[0] & P2_SHIFT_OUT_MASK) != 0)
            {
                //Enabled
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Check to see if P2 is OK
        /// </summary>
        public static bool Voltage_P2_OK()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                // This reads the shift-in register, not the shift-out register used by
                // Voltage_P2_Enabled, so the two results can disagree.
                ReadFromPhysicalAddress(FPGA_SHIFT_IN_ADDRESS, out Data, 2);
            }

            // P2 status uses bit 0, the same bit position that P2 enable uses in the other
            // register.
            if ((Data[0] & P2_SHIFT_IN_MASK) != 0)
            {
                //Enabled
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Check to see if P3 is enabled
        /// </summary>
        public static bool Voltage_P3_Enabled()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
            }

            if ((Data[0] & P3_SHIFT_OUT_MASK) != 0)
            {
                //Enabled
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check to see if P3 is OK
        /// </summary>
        public static bool Voltage_P3_OK()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_SHIFT_IN_ADDRESS, out Data, 2);
            }

            // P3 status uses 0x02, the same position as its enable bit.
            if ((Data[0] & P3_SHIFT_IN_MASK) != 0)
            {
                //Enabled
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Makes P2 On
        /// </summary>
        /// <remarks>Must be disabled before shutting down</remarks>
        public static void EnableVoltage_P2()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                // The lock is nested inside the read lock, so the read, the OR and the write form
                // one step that no other caller of this class can interleave with.
                lock (WriteLockObject)
                {
                    // Two bytes are read and both are written back, so byte 1 is rewritten with
                    // its current value.
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // The OR sets only bit 0. For example, 0xE4 becomes 0xE5, and the output bits
                    // 5 to 7 keep their values.
                    Data[0] |= P2_SHIFT_OUT_MASK;
                    // The write is verified by reading the two bytes back, with up to three
                    // attempts.
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Makes P3 On
        /// </summary>
        /// <remarks>Must be disabled before shutting down</remarks>
        public static void EnableVoltage_P3()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    Data[0] |= P3_SHIFT_OUT_MASK;
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Makes P2 OFF
        /// </summary>
        public static void DisableVoltage_P2()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // ~P2_SHIFT_OUT_MASK is the int -2 (0xFFFFFFFE). unchecked lets that constant
                    // be narrowed to the byte 0xFE, and the AND clears bit 0 alone; for example,
                    // 0x0F becomes 0x0E.
                    Data[0] &= unchecked((byte)~P2_SHIFT_OUT_MASK);
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Makes P3 OFF
        /// </summary>
        public static void DisableVoltage_P3()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // This follows the same pattern with mask 0xFD, clearing bit 1 only.
                    Data[0] &= unchecked((byte)~P3_SHIFT_OUT_MASK);
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Check to see if P4 is enabled
        /// </summary>
        public static bool Voltage_P4_Enabled()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
            }

            // P4 enable is bit 3 (0x08) of the low byte.
            if ((Data[0] & P4_SHIFT_OUT_MASK) != 0)
            {
                //Enabled
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check to see if P5 is enabled
        /// </summary>
        public static bool Voltage_P5_Enabled()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
            }

            // P5 enable is bit 4 (0x10) of the low byte.
            if ((Data[0] & P5_SHIFT_OUT_MASK) != 0)
            {
                //Enabled
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check to see if P4 is OK
        /// </summary>
        public static bool Voltage_P4_OK()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_SHIFT_IN_ADDRESS, out Data, 2);
            }

            // P4 status is bit 2 (0x04), one bit lower than its enable bit.
            if ((Data[0] & P4_SHIFT_IN_MASK) != 0)
            {
                //Enabled
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check to see if P5 is OK
        /// </summary>
        public static bool Voltage_P5_OK()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_SHIFT_IN_ADDRESS, out Data, 2);
            }

            // P5 status is bit 3 (0x08), one bit lower than its enable bit.
            if ((Data[0] & P5_SHIFT_IN_MASK) != 0)
            {
                //Enabled
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Makes P4 On
        /// </summary>
        /// <remarks>Must be disabled before shutting down</remarks>
        public static void EnableVoltage_P4()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    Data[0] |= P4_SHIFT_OUT_MASK;
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Makes P5 On
        /// </summary>
        /// <remarks>Must be disabled before shutting down</remarks>
        public static void EnableVoltage_P5()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    Data[0] |= P5_SHIFT_OUT_MASK;
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Makes P4 OFF
        /// </summary>
        public static void DisableVoltage_P4()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // This clears bit 3 with mask 0xF7.
                    Data[0] &= unchecked((byte)~P4_SHIFT_OUT_MASK);
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Makes P5 OFF
        /// </summary>
        public static void DisableVoltage_P5()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // This clears bit 4 with mask 0xEF.
                    Data[0] &= unchecked((byte)~P5_SHIFT_OUT_MASK);
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Check to see if P7 is enabled
        /// </summary>
        public static bool Voltage_P7_Enabled()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
            }

            // P7 enable is bit 2 (0x04) of the low byte.
            if ((Data[0] & P7_SHIFT_OUT_MASK) != 0)
            {
                //Enabled
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check to see if P7 is OK
        /// </summary>
        public static bool Voltage_P7_OK()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_SHIFT_IN_ADDRESS, out Data, 2);
            }

            // P7 status is bit 4 (0x10), unlike its enable bit, which is bit 2.
            if ((Data[0] & P7_SHIFT_IN_MASK) != 0)
            {
                //Enabled
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Makes P7 On
        /// </summary>
        /// <remarks>Must be disabled before shutting down</remarks>
        public static void EnableVoltage_P7()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    Data[0] |= P7_SHIFT_OUT_MASK;
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Enables P7 Spkr_en Bit 5 of Backlight register
        /// </summary>
        public static void EnableSpeaker()
        {
            byte[] Data;
            // This register lies outside the two shift registers and is given by a literal
            // address; two bytes are read and written back.
            UInt32 Address = 0x0A002C00;
            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(Address, out Data, 2);
                    // This sets 0x10 in the low byte, and DisableSpeaker clears the same bit with
                    // 0xEF.
                    Data[0] |= 0x10;
                    WriteToPhysicalAddress(Address, Data, 2);
                }
            }
        }

        /// <summary>
        /// Disables P7 Spkr_en Bit 5 of Backlight register
        /// </summary>
        public static void DisableSpeaker()
        {
            byte[] Data;
            UInt32 Address = 0x0A002C00;
            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(Address, out Data, 2);
                    // 0xEF is ~0x10 as a byte, so only the bit that EnableSpeaker sets is cleared.
                    // For example, 0x3F becomes 0x2F.
                    Data[0] &= 0xEF;
                    WriteToPhysicalAddress(Address, Data, 2);
                }
            }
        }
              
        /// <summary>
        /// Makes P7 OFF
        /// </summary>
        public static void DisableVoltage_P7()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // Mask 0xFB clears bit 2 only.
                    Data[0] &= unchecked((byte)~P7_SHIFT_OUT_MASK);
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Makes P7 on UART for RS485
        /// </summary>
        public static void EnableRS485_P7()
        {
            byte[] Data;
            // This method and EnableRS232_P7 use 4-byte accesses, where the FPGA registers above
            // use 2-byte accesses.
            UInt32 Address = 0x40E00018;

            //Set UART to RS485
            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(Address, out Data, 4);
                    // Data[2] is the third of the four bytes read. Only its bit 0 is set, and the
                    // other three bytes are written back unchanged.
                    Data[2] |= 0x01;
                    WriteToPhysicalAddress(Address, Data, 4);
                }
            }
        }

        /// <summary>
        /// Makes P7 on UART for RS232
        /// </summary>
        public static void EnableRS232_P7()
        {
            byte[] Data;
            // This sets the same byte and bit as EnableRS485_P7, but at a different address.
            UInt32 Address = 0x40E00024;

            //Set UART to RS232
            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(Address, out Data, 4);
                    Data[2] |= 0x01;
                    WriteToPhysicalAddress(Address, Data, 4);
                }
            }
        }

        /// <summary>
        /// Enables Rx
        /// </summary>
        public static void EnableReceive_P7()
        {
            byte[] Data;
            // All four receive and transmit methods share this register: receive is bit 1 (0x02)
            // and transmit is bit 0 (0x01) of the low byte.
            UInt32 Address = 0x0A000800;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(Address, out Data, 2);
                    // Only 0x02 is set. For example, a low byte of 0x01 becomes 0x03, and transmit
                    // stays enabled.
                    Data[0] |= 0x02;
                    WriteToPhysicalAddress(Address, Data, 2);
                }
            }
        }

        /// <summary>
        /// Disables Rx
        /// </summary>
        public static void DisableReceive_P7()
        {
            byte[] Data;
            UInt32 Address = 0x0A000800;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(Address, out Data, 2);
                    // Only the receive bit is cleared; transmit and the other bits stay as they are.
                    Data[0] &= unchecked((byte)~0x02);
                    WriteToPhysicalAddress(Address, Data, 2);
                }
            }
        }

        /// <summary>
        /// Enables Tx
        /// </summary>
        public static void EnableTransmit_P7()
        {
            byte[] Data;
            UInt32 Address = 0x0A000800;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(Address, out Data, 2);
                    // Only 0x01 is set, so the receive bit keeps its value.
                    Data[0] |= 0x01;
                    WriteToPhysicalAddress(Address, Data, 2);
                }
            }
        }

        /// <summary>
        /// Disables Tx
        /// </summary>
        public static void DisableTransmit_P7()
        {
            byte[] Data;
            UInt32 Address = 0x0A000800;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(Address, out Data, 2);
                    // Like DisableReceive_P7, only the transmit bit is cleared.
                    Data[0] &= unchecked((byte)~0x01);
                    WriteToPhysicalAddress(Address, Data, 2);
                }
            }
        }

        /// <summary>
        /// Sets Output_0 to on
        /// </summary>
        public static void Output_0_On()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // An output is driven by clearing its bit: On ANDs with 0xDF so that bit 5
                    // becomes 0, and Off sets it back to 1. The OUTPUT1 mask serves Output_0,
                    // OUTPUT2 serves Output_1 and OUTPUT3 serves Output_2.
                    Data[0] &= unchecked((byte)~OUTPUT1_SHIFT_OUT_MASK);
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Sets Output_0 to off
        /// </summary>
        public static void Output_0_Off()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // Setting bit 5 back to 1 is the off state for Output_0.
                    Data[0] |= OUTPUT1_SHIFT_OUT_MASK;;
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Sets Output_1 to on
        /// </summary>
        public static void Output_1_On()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // This clears bit 6 with 0xBF.
                    Data[0] &= unchecked((byte)~OUTPUT2_SHIFT_OUT_MASK);
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Sets Output_1 to off
        /// </summary>
        public static void Output_1_Off()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // Setting bit 6 back to 1 is the off state for Output_1.
                    Data[0] |= OUTPUT2_SHIFT_OUT_MASK;;
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Sets Output_2 to on
        /// </summary>
        public static void Output_2_On()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // This clears bit 7 with 0x7F; for example, 0xFF becomes 0x7F.
                    Data[0] &= unchecked((byte)~OUTPUT3_SHIFT_OUT_MASK);
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Sets Output_2 to off
        /// </summary>
        public static void Output_2_Off()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                lock (WriteLockObject)
                {
                    ReadFromPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, out Data, 2);
                    // Setting bit 7 back to 1 is the off state for Output_2.
                    Data[0] |= OUTPUT3_SHIFT_OUT_MASK;;
                    WriteToPhysicalAddress(FPGA_SHIFT_OUT_ADDRESS, Data, 2);
                }
            }
        }

        /// <summary>
        /// Gets state of Input #0
        /// </summary>
        /// <returns>False:NotActive, True:Active</returns>
        public static bool GetInput_0()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_SHIFT_IN_ADDRESS, out Data, 2);
            }

            // An input is active when its bit is clear: a set bit 5 (0x20) returns false and a
            // clear one returns true. For example, a low byte of 0x20 reports Input 0 as not
            // active.
            if ((Data[0] & INPUT1_SHIFT_IN_MASK)!=0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets state of Input #1
        /// </summary>
        /// <returns>False:NotActive, True:Active</returns>
        public static bool GetInput_1()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_SHIFT_IN_ADDRESS, out Data, 2);
            }

            // Input 1 is bit 6 (0x40) and uses the same inverted sense.
            if ((Data[0] & INPUT2_SHIFT_IN_MASK) != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets state of Input #2
        /// </summary>
        /// <returns>False:NotActive, True:Active</returns>
        public static bool GetInput_2()
        {
            byte[] Data;

            lock (ReadLockObject)
            {
                ReadFromPhysicalAddress(FPGA_SHIFT_IN_ADDRESS, out Data, 2);
            }

            // Input 2 is bit 7 (0x80) and uses the same inverted sense.
            if ((Data[0] & INPUT3_SHIFT_IN_MASK) != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Gets Physical Seal Status  0=Broken !1=Intact
        /// </summary>
        /// <returns>False:Broken, True:Intact</returns>
        public static bool GetPhysicalSealState()
        {
            byte[] Data;
            // Result starts false, so a clear bit gives the false result.
            bool Result = false;
            UInt32 Address = 0x40E00000;
            lock (ReadLockObject)
            {
                // This is a 4-byte read, but only the 0x10 bit of the low byte is examined.
                ReadFromPhysicalAddress(Address, out Data, 4);
            }

            // For example, a low byte of 0x13 gives true and 0x03 gives false.
            if ((Data[0] & 0x10) != 0)
            {
                Result = true;
            }
            return Result;
        }
       
        /// <summary>
        /// Verifies two byte arrays are the same
        /// </summary>
        /// <param name="Array1">Byte array to compare</param>
        /// <param name="Array2">Byte array to compare to Array1</param>
        /// <param name="size">Size of both arrays</param>
        /// <returns>True - if byte arrays are the same
        ///          False - Arrays are not the same</returns>
        private static bool CompareByteArrays(byte[] Array1, byte[] Array2, UInt32 size)
        {
            //Verify the arrays are the same
            try
            {
                // Only the first size elements are compared, and a size of 0 returns true without
                // touching either array.
                for (int x = 0; x < size; x++)
                {
                    if (Array1[x] != Array2[x])
                    {
                        return false;
                    }
                }
            }
            catch
            {
                // A null array, or one shorter than size, throws inside the loop and is reported
                // as a mismatch instead of an exception.
                return false;
            }

            //Return - arrays are the same
            return true;
        }


        /// <summary>
        /// Writes Data to Address and confirms it by reading the same number of bytes back. It
        /// returns true only when one attempt's write and read both succeed and the read-back
        /// matches. If Data.Length differs from WriteSize, nothing is sent and false is returned.
        /// Each attempt opens and closes its own driver handle, so no handle is kept between calls.
        /// </summary>
        private static bool WriteToPhysicalAddress(UInt32 Address, byte[] Data, UInt32 WriteSize)
        {
            DriverInterface di = new DriverInterface();
            bool Result = false;
            int WriteResult=-1;
            int ReadResult=-1;
            bool Verified=false;

            byte[] ReadData = new byte[WriteSize];

            // With a value of 3, NumTries-- > 0 passes for 3, 2 and 1, giving at most three
            // attempts.
            int NumTries = NUM_READ_WRITE_ATTEMPTS;      //Number of times to try to write

            if (Data.Length == WriteSize)
            {                
                // The loop stops at the first verified write.
                while (!Result && (NumTries-- > 0))
                {
                    // A failed open leaves Result false, so the loop tries again without calling
                    // DeviceIoControl.
                    Result = di.ALNEREX_CreateFile("PAD1:");

                    if (Result)
                    {
                        // The same DeviceIoControl call is used in both directions. Here Data is
                        // the input buffer and there is no output buffer, and the next line swaps
                        // the two to read back.
                        WriteResult = di.ALNEREX_DeviceIoControl(Address, Data, WriteSize, null, 0);
                        // Reading back the same address right after the write is how the write is
                        // confirmed. A register that does not return what was written counts as a
                        // failed attempt.
                        ReadResult = di.ALNEREX_DeviceIoControl(Address, null, 0, ReadData, WriteSize);

                        //Check and see if the Write Function call failed or the bytes read back don't match the bytes written
                        if ((WriteResult == -1)
                            || (ReadResult == -1) 
                            || !CompareByteArrays(Data, ReadData, WriteSize))
                        { 
                            //Keep Trying to write
                            Result = false;
                        }
                    }
                    // The handle is closed on every pass, including passes where the open failed.
                    di.ALNEREX_CloseHandle();
                }
                Verified = Result;
            }

            return Verified;
        }


        /// <summary>
        /// Reads ReadSize bytes at Address into a fresh array, trying up to three times, and
        /// returns true on the first successful read. Data is always assigned. On success it is the
        /// buffer the driver filled; when every attempt fails it is a zero-filled array of ReadSize
        /// bytes, so callers that index Data[0] never get a null array.
        /// </summary>
        private static bool ReadFromPhysicalAddress(UInt32 Address, out byte[] Data, UInt32 ReadSize)
        {
            DriverInterface di = new DriverInterface();
            bool Result = false;
            bool OpenResult = false;
            int ReadResult;

            byte[] ReadData = new byte[ReadSize];
            
            int NumTries = NUM_READ_WRITE_ATTEMPTS;      //Number of times to try to read

            // Data is assigned first so that the out parameter is set even if every attempt fails.
            Data = new byte[ReadSize];

            if (Data.Length == ReadSize)
            {
                // OpenResult does double duty: it is cleared after a failed read so that the loop
                // continues, and left true after a good read so that the loop ends.
                while (!OpenResult && (NumTries-- > 0))
                {   
                    OpenResult = di.ALNEREX_CreateFile("PAD1:");
                    if (OpenResult)
                    {
                        // No input buffer is given and ReadData is the output buffer, the same
                        // shape as the read-back in WriteToPhysicalAddress.
                        ReadResult = di.ALNEREX_DeviceIoControl(Address, null, 0, ReadData, ReadSize);
                        
                        if (ReadResult == -1)
                        { 
                           OpenResult = false;
                        }
                        else
                        {   
                            // Data takes the driver's filled buffer itself, replacing the zeroed
                            // array.
                            Data = ReadData;
                        }
                    }
                    // As in WriteToPhysicalAddress, the handle is closed on every pass, whether or
                    // not the open or the read succeeded.
                    di.ALNEREX_CloseHandle();
                }
                //Return Successful
                Result = OpenResult;
            }

            return Result;
        }
    }
}
