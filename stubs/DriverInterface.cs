// Stand-in for M3060.Drivers.DriverInterface, the device's managed layer over the Windows CE kernel
// (named events) and its stream drivers SCL1: (scale, in ScaleDriver.cs), PAD1: (FPGA and CPU registers),
// KPD1: (keypad), CFR1: (network adapter notifications), DNT1: (removable media) and MEE1: (option-card
// EEPROM). Only the members the programs call are here.
//
// Named events are auto-reset, carry a DWORD of event data and are shared by name across processes: each
// event is a folder <state>/events/<NAME> holding one file "holder.<pid>" per process with a handle open and,
// while signalled, a file "signal" with the data. A wait takes the signal by renaming it (only one waiter
// wins) and polls every 10 ms. As on the device, an event lives while some process holds a handle to it:
// a signal set when no other live process holds the event is dropped when the setter closes its handle.
// The events the driver itself signals are held by the driver for the life of the process.
//
// Settings (environment variables):
//   M3060_STUBS        state folder of the stand-ins (events, devices' state); default /tmp/m3060-stubs
//   M3060_WEIGHT_FILE  the load on the scale (see ScaleDriver.cs); default <M3060_STUBS>/weight
//   M3060_MEDIA        folder where removable media is mounted, named by DNT1:; default /media/usb
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace M3060.Drivers
{
    public class DriverInterface
    {
        const uint WAIT_TIMEOUT = 258;
        const uint WAIT_FAILED = 0xFFFFFFFF;
        const uint INFINITE = 0xFFFFFFFF;

        // Notification codes CFR1: hands out (the NDISUIO notification bits PrintWifi tests for).
        internal const uint NOTIFY_MEDIA_CONNECT = 0x04;
        internal const uint NOTIFY_BIND = 0x10;

        internal static readonly string StateDir = Environment.GetEnvironmentVariable("M3060_STUBS") ?? "/tmp/m3060-stubs";
        static readonly string EventDir = Path.Combine(StateDir, "events");
        static readonly string NotifyFile = Path.Combine(StateDir, "cfr1");
        static readonly string EepromFile = Path.Combine(StateDir, "mee1");
        static readonly int Pid = System.Diagnostics.Process.GetCurrentProcess().Id;
        static readonly string[] Devices = { "SCL1:", "PAD1:", "KPD1:", "CFR1:", "DNT1:", "MEE1:" };

        static readonly object Sync = new object();
        static readonly Dictionary<IntPtr, string> Handles = new Dictionary<IntPtr, string>();
        static readonly Dictionary<IntPtr, uint> HandleData = new Dictionary<IntPtr, uint>();
        static readonly Dictionary<string, int> Holds = new Dictionary<string, int>();
        static readonly HashSet<string> DriverHeld = new HashSet<string>();
        static int lastHandle = 0x100;
        static int lastFile;
        static Timer updateTimer;

        [DllImport("libc", SetLastError = true)]
        static extern int rename(string oldPath, string newPath);

        string device;      // the open stream device, or null
        int position;       // MEE1: file pointer
        int notifyIndex;    // CFR1: notifications already handed to this handle

        static DriverInterface()
        {
            // A process that ends lets go of its events.
            AppDomain.CurrentDomain.ProcessExit += delegate
            {
                lock (Sync)
                    foreach (string name in Holds.Keys)
                        try
                        {
                            File.Delete(Path.Combine(EventDir, name, "holder." + Pid));
                        }
                        catch (IOException)
                        {
                        }
            };
        }

        #region named events
        public IntPtr ALNEREX_CreateEvent(string name)
        {
            lock (Sync)
            {
                Hold(name);
                IntPtr handle = (IntPtr)(++lastHandle);
                Handles[handle] = name;
                // The scale signals UPDATE_DISPLAY_EVENT at its update rate while a program watches it.
                if (name == "UPDATE_DISPLAY_EVENT" && updateTimer == null)
                    updateTimer = new Timer(Update, null, 100, 100);
                return handle;
            }
        }

        static void Update(object state)
        {
            try
            {
                ScaleDriver.Watch();
                if (!File.Exists(Path.Combine(EventDir, "UPDATE_DISPLAY_EVENT", "signal")))
                    Signal("UPDATE_DISPLAY_EVENT", 0, false);
            }
            catch (IOException)
            {
            }
        }

        public void ALNEREX_SetEvent(IntPtr handle)
        {
            string name;
            lock (Sync)
            {
                if (!Handles.TryGetValue(handle, out name))
                    return;
            }
            // Events the scale driver acts on are taken by it at once; the others wait for a waiter.
            if (!ScaleDriver.OnEvent(name))
                Signal(name, 0, false);
        }

        public void ALNEREX_CloseHandle(IntPtr handle)
        {
            lock (Sync)
            {
                string name;
                if (!Handles.TryGetValue(handle, out name))
                    return;
                Handles.Remove(handle);
                HandleData.Remove(handle);
                Release(name);
            }
        }

        public uint ALNEREX_WaitForSingleObject(IntPtr handle, uint milliseconds)
        {
            return ALNEREX_WaitForMultipleObjects(new IntPtr[] { handle }, false, milliseconds);
        }

        /// <summary>
        /// Returns the index of the handle whose signal it took, 258 on timeout, or 0xFFFFFFFF when a
        /// handle is not open. waitAll is always false in the programs.
        /// </summary>
        public uint ALNEREX_WaitForMultipleObjects(IntPtr[] handles, bool waitAll, uint milliseconds)
        {
            int start = Environment.TickCount;
            while (true)
            {
                for (int i = 0; i < handles.Length; i++)
                {
                    string name;
                    uint data;
                    lock (Sync)
                    {
                        if (!Handles.TryGetValue(handles[i], out name))
                            return WAIT_FAILED;
                    }
                    if (Take(name, out data))
                    {
                        lock (Sync)
                            HandleData[handles[i]] = data;
                        return (uint)i;
                    }
                }
                if (milliseconds != INFINITE && (uint)(Environment.TickCount - start) >= milliseconds)
                    return WAIT_TIMEOUT;
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The data that came with the last signal this handle took.
        /// </summary>
        public uint ALNEREX_GetEventData(IntPtr handle)
        {
            lock (Sync)
            {
                uint data;
                return HandleData.TryGetValue(handle, out data) ? data : 0;
            }
        }

        /// <summary>
        /// Signals a named event with its data, as the driver does. With hold the driver keeps the
        /// event for the life of the process, so the signal waits for a program that opens it later;
        /// without, the signal is dropped when no live process holds the event.
        /// </summary>
        internal static void Signal(string name, uint data, bool hold)
        {
            string dir = Path.Combine(EventDir, name);
            lock (Sync)
            {
                if (hold && DriverHeld.Add(name))
                    Hold(name);
            }
            if (!AnyHolder(dir))
                return;
            string temp = Path.Combine(dir, "set." + Pid + "." + Interlocked.Increment(ref lastFile));
            File.WriteAllText(temp, data.ToString());
            rename(temp, Path.Combine(dir, "signal"));
        }

        static bool Take(string name, out uint data)
        {
            string dir = Path.Combine(EventDir, name);
            string taken = Path.Combine(dir, "taken." + Pid + "." + Interlocked.Increment(ref lastFile));
            data = 0;
            if (rename(Path.Combine(dir, "signal"), taken) != 0)
                return false;
            uint.TryParse(File.ReadAllText(taken), out data);
            File.Delete(taken);
            return true;
        }

        // Called under Sync. The first handle of a process on an event nobody else holds finds it new,
        // so a signal left by processes that have ended is dropped.
        static void Hold(string name)
        {
            int count;
            Holds.TryGetValue(name, out count);
            if (count == 0)
            {
                string dir = Path.Combine(EventDir, name);
                Directory.CreateDirectory(dir);
                if (!AnyHolder(dir))
                    File.Delete(Path.Combine(dir, "signal"));
                File.WriteAllText(Path.Combine(dir, "holder." + Pid), "");
            }
            Holds[name] = count + 1;
        }

        static void Release(string name)
        {
            if (--Holds[name] > 0)
                return;
            string dir = Path.Combine(EventDir, name);
            File.Delete(Path.Combine(dir, "holder." + Pid));
            if (!AnyHolder(dir))
                File.Delete(Path.Combine(dir, "signal"));
            if (name == "UPDATE_DISPLAY_EVENT" && updateTimer != null)
            {
                updateTimer.Dispose();
                updateTimer = null;
            }
        }

        // True when a live process holds the event; holder files of ended processes are removed.
        static bool AnyHolder(string dir)
        {
            bool any = false;
            if (!Directory.Exists(dir))
                return false;
            foreach (string file in Directory.GetFiles(dir, "holder.*"))
            {
                if (Directory.Exists("/proc/" + Path.GetExtension(file).Substring(1)))
                    any = true;
                else
                    File.Delete(file);
            }
            return any;
        }
        #endregion

        #region stream devices
        public bool ALNEREX_CreateFile(string deviceName)
        {
            if (Array.IndexOf(Devices, deviceName) < 0)
                return false;
            device = deviceName;
            position = 0;
            if (device == "CFR1:")
                notifyIndex = Notifications().Length;
            return true;
        }

        public void ALNEREX_CloseHandle()
        {
            device = null;
        }

        /// <summary>
        /// Returns -1 on failure, else the number of bytes returned. The buffers' real sizes count,
        /// not the size arguments (the programs pass sizes that do not match their buffers).
        /// </summary>
        public int ALNEREX_DeviceIoControl(uint code, byte[] inBuf, uint inSize, byte[] outBuf, uint outSize)
        {
            byte[] input = new byte[inBuf == null ? 0 : Buffer.ByteLength(inBuf)];
            byte[] output = new byte[outBuf == null ? 0 : Buffer.ByteLength(outBuf)];
            int returned;

            if (input.Length > 0)
                Buffer.BlockCopy(inBuf, 0, input, 0, input.Length);
            try
            {
                switch (device)
                {
                    case "SCL1:": returned = ScaleDriver.IoControl(code, input, output); break;
                    case "PAD1:": returned = Register(code, input, output); break;
                    case "CFR1:": returned = Notification(code, input, output); break;
                    case "DNT1:": returned = code == 3 ? DeviceName(output) : 0; break;
                    case null: returned = -1; break;
                    default: returned = 0; break;
                }
            }
            catch (IOException)
            {
                returned = -1;
            }
            if (returned > 0)
                Buffer.BlockCopy(output, 0, outBuf, 0, returned);
            return returned;
        }

        // PAD1: the ioctl code is the register's address; writing stores the bytes, reading gives them
        // back. An address never written reads as all ones (inputs and outputs off, seal intact).
        static int Register(uint address, byte[] input, byte[] output)
        {
            string file = Path.Combine(StateDir, "pad1", address.ToString("X8"));
            lock (Sync)
            {
                byte[] value = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                if (input.Length > 0)
                {
                    if (value.Length < input.Length)
                        Array.Resize(ref value, input.Length);
                    input.CopyTo(value, 0);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    WriteFileAtomic(file, value);
                }
                for (int i = 0; i < output.Length; i++)
                    output[i] = i < value.Length ? value[i] : (byte)0xFF;
            }
            return output.Length;
        }

        // CFR1: 1 gives the count of notifications this handle has not had yet, 2 the next one (code at
        // 0, adapter name in UTF-16 from byte 4), 3 takes a Wi-Fi connect request (adapter name at 540)
        // and reports the adapter's media connected.
        int Notification(uint code, byte[] input, byte[] output)
        {
            string[] list = Notifications();
            if (code == 1 && output.Length >= 4)
            {
                BitConverter.GetBytes((uint)(list.Length - notifyIndex)).CopyTo(output, 0);
                return 4;
            }
            if (code == 2 && output.Length >= 4 && notifyIndex < list.Length)
            {
                string[] words = list[notifyIndex++].Split(new char[] { ' ' }, 2);
                byte[] name = Encoding.Unicode.GetBytes(words[1]);
                int length = Math.Min(name.Length, (output.Length - 4) & ~1);
                BitConverter.GetBytes(uint.Parse(words[0])).CopyTo(output, 0);
                Array.Copy(name, 0, output, 4, length);
                return Math.Min(output.Length, length + 6);
            }
            if (code == 3 && input.Length >= 1060)
            {
                AdapterNotification(NOTIFY_MEDIA_CONNECT, Encoding.Unicode.GetString(input, 540, 520).Split('\0')[0]);
                return 0;
            }
            return code > 3 ? 0 : -1;
        }

        static string[] Notifications()
        {
            lock (Sync)
                return File.Exists(NotifyFile) ? File.ReadAllLines(NotifyFile) : new string[0];
        }

        /// <summary>
        /// Hands a network adapter's notification to every open CFR1: handle and wakes the programs
        /// that wait for them (NdisNotify0: wired, NdisNotify1: Wi-Fi).
        /// </summary>
        internal static void AdapterNotification(uint code, string adapterName)
        {
            lock (Sync)
            {
                Directory.CreateDirectory(StateDir);
                File.AppendAllText(NotifyFile, code + " " + adapterName + "\n");
            }
            Signal("NdisNotify0", 0, false);
            Signal("NdisNotify1", 0, false);
        }

        /// <summary>
        /// Hook for the OpenNETCF Adapter stand-in: RebindAdapter reports the bind complete.
        /// </summary>
        internal static void AdapterBound(string adapterName)
        {
            AdapterNotification(NOTIFY_BIND, adapterName);
        }

        // DNT1: GET_DEVICENAME, the media folder as UTF-16.
        static int DeviceName(byte[] output)
        {
            byte[] name = Encoding.Unicode.GetBytes(Environment.GetEnvironmentVariable("M3060_MEDIA") ?? "/media/usb");
            int length = Math.Min(name.Length, output.Length & ~1);
            Array.Copy(name, output, length);
            return length;
        }

        // MEE1: the option card's EEPROM as a stream; only FILE_BEGIN (0) is used.
        public void ALNEREX_SetFilePointer(int offset, int moveMethod)
        {
            position = offset;
        }

        public void ALNEREX_ReadFile(byte[] buffer, int count)
        {
            if (device != "MEE1:")
                return;
            byte[] image = File.Exists(EepromFile) ? File.ReadAllBytes(EepromFile) : new byte[0];
            byte[] data = new byte[count];
            for (int i = 0; i < count; i++)
                data[i] = position + i < image.Length ? image[position + i] : (byte)0xFF;
            Buffer.BlockCopy(data, 0, buffer, 0, count);
            position += count;
        }

        public void ALNEREX_WriteFile(byte[] buffer, int count)
        {
            if (device != "MEE1:")
                return;
            lock (Sync)
            {
                byte[] image = File.Exists(EepromFile) ? File.ReadAllBytes(EepromFile) : new byte[0];
                if (image.Length < position + count)
                {
                    int old = image.Length;
                    Array.Resize(ref image, position + count);
                    for (int i = old; i < position; i++)
                        image[i] = 0xFF;
                }
                Buffer.BlockCopy(buffer, 0, image, position, count);
                Directory.CreateDirectory(StateDir);
                WriteFileAtomic(EepromFile, image);
            }
            position += count;
        }

        internal static void WriteFileAtomic(string path, byte[] bytes)
        {
            string temp = path + "." + Pid + "." + Interlocked.Increment(ref lastFile);
            File.WriteAllBytes(temp, bytes);
            rename(temp, path);
        }
        #endregion
    }
}
