/*
 * Sends single control codes to the keypad driver opened as KPD1: through DriverInterface. Every
 * public method follows the same sequence: create a new DriverInterface, open KPD1:, issue one
 * ALNEREX_DeviceIoControl with the code for the action, then close the handle. Repeat enable and
 * disable send a one-byte buffer, while delay and rate send a four-byte buffer that holds a
 * UInt32. Any exception is caught and dropped, so callers get no sign of failure.
 */
using System;
using static M3060.Utilities.Unions;
using M3060.Drivers;

namespace M3060.Utilities
{
    public class Keypad
    {
        /// <summary>
        /// Control codes handed to ALNEREX_DeviceIoControl for the keypad; each F key has its own
        /// enable, delay and rate code, three apart.
        /// </summary>
        public const int IOCTL_KEYPD_ENABLE = 1;
        public const int IOCTL_KEYPD_DISABLE = 2;
        public const int IOCTL_SET_F1_REPEAT_ENABLE = 3;
        public const int IOCTL_SET_F1_REPEAT_DELAY = 4;
        public const int IOCTL_SET_F1_REPEAT_RATE = 5;
        public const int IOCTL_SET_F2_REPEAT_ENABLE = 6;
        public const int IOCTL_SET_F2_REPEAT_DELAY = 7;
        public const int IOCTL_SET_F2_REPEAT_RATE = 8;
        public const int IOCTL_SET_F3_REPEAT_ENABLE = 9;
        public const int IOCTL_SET_F3_REPEAT_DELAY = 10;
        public const int IOCTL_SET_F3_REPEAT_RATE = 11;

        /// <summary>
        /// DeviceIoControl and CloseHandle take no handle, so they must be called on the same
        /// DriverInterface that ran ALNEREX_CreateFile.
        /// </summary>
        public static void EnableKeypad()
        {
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                // Sends no input or output buffer: both buffers are null and both lengths are 0.
                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_KEYPD_ENABLE, null, 0, null, 0);

                // If an earlier call throws, this line is skipped and the empty catch below
                // ignores the exception.
                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// Same open, send and close sequence as EnableKeypad, but with the disable code.
        /// </summary>
        public static void DisableKeypad()
        {
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_KEYPD_DISABLE, null, 0, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        public static void EnableKeyRepeat_F1()
        {
            // IO_ARRAY from Unions supplies the typed arrays. The flag is set through boolArray,
            // while the call passes byteArray, which has length 1.
            IO_ARRAY temp;

            temp.boolArray = new bool[1];
            temp.byteArray = new byte[1];

            temp.boolArray[0] = true;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                // The input length of 1 matches the one-byte array, and no output buffer is read.
                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F1_REPEAT_ENABLE, temp.byteArray, 1, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// Disabling sends the same ENABLE code as EnableKeyRepeat_F1; the only difference is the
        /// stored flag, false instead of true.
        /// </summary>
        public static void DisableKeyRepeat_F1()
        {
            IO_ARRAY temp;

            temp.boolArray = new bool[1];
            temp.byteArray = new byte[1];
            temp.boolArray[0] = false;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F1_REPEAT_ENABLE, temp.byteArray, 1, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// The delay is stored through ulongArray, which is typed uint[], and the four-byte
        /// byteArray is passed with length 4, the size of one UInt32.
        /// </summary>
        public static void SetRepeatDelay_F1(UInt32 delay)
        {
            IO_ARRAY temp;
            temp.ulongArray = new uint[1];
            temp.byteArray = new byte[4];

            temp.ulongArray[0] = delay;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F1_REPEAT_DELAY, temp.byteArray, 4, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// Same as SetRepeatDelay_F1 but with the rate code. The value is not range-checked here,
        /// so any UInt32 is sent.
        /// </summary>
        public static void SetRepeatRate_F1(UInt32 rate)
        {
            IO_ARRAY temp;
            temp.ulongArray = new uint[1];
            temp.byteArray = new byte[4];

            temp.ulongArray[0] = rate;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F1_REPEAT_RATE, temp.byteArray, 4, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// The F2 methods repeat the F1 methods exactly and differ only in the control code: 6, 7
        /// and 8 instead of 3, 4 and 5.
        /// </summary>
        public static void EnableKeyRepeat_F2()
        {
            IO_ARRAY temp;

            temp.boolArray = new bool[1];
            temp.byteArray = new byte[1];

            temp.boolArray[0] = true;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F2_REPEAT_ENABLE, temp.byteArray, 1, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// Shares code 6 with EnableKeyRepeat_F2; the one-byte flag set to false is the only
        /// difference.
        /// </summary>
        public static void DisableKeyRepeat_F2()
        {
            IO_ARRAY temp;

            temp.boolArray = new bool[1];
            temp.byteArray = new byte[1];
            temp.boolArray[0] = false;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F2_REPEAT_ENABLE, temp.byteArray, 1, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// Uses a four-byte UInt32 buffer, as in SetRepeatDelay_F1.
        /// </summary>
        public static void SetRepeatDelay_F2(UInt32 delay)
        {
            IO_ARRAY temp;
            temp.ulongArray = new uint[1];
            temp.byteArray = new byte[4];

            temp.ulongArray[0] = delay;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F2_REPEAT_DELAY, temp.byteArray, 4, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// The rate is passed unchecked, as in the F1 version.
        /// </summary>
        public static void SetRepeatRate_F2(UInt32 rate)
        {
            IO_ARRAY temp;
            temp.ulongArray = new uint[1];
            temp.byteArray = new byte[4];

            temp.ulongArray[0] = rate;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F2_REPEAT_RATE, temp.byteArray, 4, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// The F3 methods use codes 9, 10 and 11 in the same pattern.
        /// </summary>
        public static void EnableKeyRepeat_F3()
        {
            IO_ARRAY temp;

            temp.boolArray = new bool[1];
            temp.byteArray = new byte[1];

            temp.boolArray[0] = true;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F3_REPEAT_ENABLE, temp.byteArray, 1, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// Sends a false flag with the F3 enable code 9.
        /// </summary>
        public static void DisableKeyRepeat_F3()
        {
            IO_ARRAY temp;

            temp.boolArray = new bool[1];
            temp.byteArray = new byte[1];
            temp.boolArray[0] = false;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F3_REPEAT_ENABLE, temp.byteArray, 1, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// Sends a four-byte delay buffer with code 10.
        /// </summary>
        public static void SetRepeatDelay_F3(UInt32 delay)
        {
            IO_ARRAY temp;
            temp.ulongArray = new uint[1];
            temp.byteArray = new byte[4];

            temp.ulongArray[0] = delay;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F3_REPEAT_DELAY, temp.byteArray, 4, null, 0);

                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

        /// <summary>
        /// Sends a four-byte rate buffer with code 11.
        /// </summary>
        public static void SetRepeatRate_F3(UInt32 rate)
        {
            IO_ARRAY temp;
            temp.ulongArray = new uint[1];
            temp.byteArray = new byte[4];

            temp.ulongArray[0] = rate;
            try
            {
                DriverInterface alnerex = new DriverInterface();

                alnerex.ALNEREX_CreateFile("KPD1:");

                alnerex.ALNEREX_DeviceIoControl(Keypad.IOCTL_SET_F3_REPEAT_RATE, temp.byteArray, 4, null, 0);

                // As in every method here, an exception from any step ends the method quietly.
                alnerex.ALNEREX_CloseHandle();
            }
            catch
            { }
        }

    }
}
