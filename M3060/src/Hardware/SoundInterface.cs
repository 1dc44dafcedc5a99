/*
 * Wraps Windows CE coredll.dll calls for sound. PlaySound plays a wave file, and the waveOut
 * functions read or set the output volume. GetVolume and SetVolume each open wave device 0 with an
 * empty WaveFormat2, make one volume call on that handle and close it again, so no handle is kept
 * between calls. SetVolume also writes the value to volume.dat on the SRAM path.
 */
using System;
using System.Runtime.InteropServices;
using M3060.Utilities;

namespace M3060.Hardware
{
    public static class SoundInterface
    {
        /// <summary>
        /// The values match the flags of the Win32 PlaySound call. SND_SYNC is zero, so leaving out
        /// SND_ASYNC makes the call wait until the sound ends.
        /// </summary>
        public enum PlaySoundFlags : int
        {
            SND_SYNC = 0,
            SND_ASYNC = 0x01,
            SND_NODEFAULT = 0x02,
            SND_MEMORY = 0x04,
            SND_LOOP = 0x08,
            SND_NOSTOP = 0x010,
            SND_NOWAIT = 0x2000,
            SND_ALIAS = 0x10000,
            SND_ALIAS_ID = 0x110000,
            SND_FILENAME = 0x20000,
            SND_RESOURCE = 0x40004
        }

        [DllImport("coredll.dll")]
        public static extern int PlaySound(string szSound, IntPtr hModule, int flags);

        // call waveOutOpen to get a HANDLE to the wave output device
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern Int32 waveOutOpen(out IntPtr t, Int32 id,
            WaveFormat2 pwfx, IntPtr dwCallback, Int32 dwInstance, Int32 fdwOpen);


			[DllImport("coredll.dll", SetLastError = true)]
        private static extern Int32 waveOutGetVolume(IntPtr hwo, ref UInt32 pdwVolume);

			[DllImport("coredll.dll", SetLastError = true)]
		private static extern Int32 waveOutSetVolume(IntPtr hwo, UInt32 dwVolume);

			[DllImport("coredll.dll", SetLastError = true)]
        private static extern Int32 waveOutClose(IntPtr hwo);


        /// <summary>
        /// Read the System Speaker Volume
        /// </summary> 
        public static UInt32 GetVolume()
        {
            WaveFormat2 wf = new WaveFormat2();

            IntPtr h = new IntPtr();

            UInt32 dwVolume = 0;


            // Passes flags 0 and no callback. The result codes of these calls are not read, so the
            // method returns whatever dwVolume holds afterwards, which starts at 0.
            waveOutOpen(out h, 0, wf, System.IntPtr.Zero, 0, 0x00000000);
            waveOutGetVolume(h, ref dwVolume);

            waveOutClose(h);

            // In the waveOut volume format the low word is the left channel and the high word is
            // the right, each running from 0 (silent) to 0xFFFF (full).
            return dwVolume;
        }

        public static void SetVolume(UInt32 Volume)
        {
            WaveFormat2 wf = new WaveFormat2();

            IntPtr h = new IntPtr();

            waveOutOpen(out h, 0, wf, System.IntPtr.Zero, 0, 0x00000000);

            // Takes the same packed format that GetVolume returns; for example, 0xFFFF0000 would
            // mute the left channel and set the right channel to full.
            waveOutSetVolume(h, Volume);
            waveOutClose(h);
            // The value is saved after the device handle is closed, through FileIO with a final
            // argument of 0.
            FileIO.WriteUInt32File("\\ALNEREX_SRAM\\volume.dat", Volume, 0);
        }


        /// <summary>
        /// Play the startup sound.
        /// </summary>
        public static void GoBoing()
        {
            string filename = "\\Windows\\startup.wav";
            // Only SND_FILENAME is passed, so szSound is taken as a file path and the sound plays
            // synchronously.
            PlaySound(filename, System.IntPtr.Zero, (int)PlaySoundFlags.SND_FILENAME);
        }

        /// <summary>
        /// Sequential layout keeps the fields in declaration order, the same order as the fields of
        /// a WAVEFORMATEX header, so an instance can be handed to waveOutOpen.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public sealed class WaveFormat2
        {
            public Int16 FormatTag;
            public Int16 Channels;
            public Int32 SamplesPerSec;
            public Int32 AvgBytesPerSec;
            public Int16 BlockAlign;
            public Int16 BitsPerSample;
            public Int16 Size;

            /// <summary>
            /// All fields stay zero; GetVolume and SetVolume pass a format built this way.
            /// </summary>
            public WaveFormat2() { }

            public WaveFormat2(byte[] data)
            {
                // 18 bytes hold the seven fields back to back. Longer arrays are accepted, and any
                // bytes past offset 17 are ignored.
                if (data.Length < 18)
                    throw new InvalidOperationException("Not enough data");

                // BitConverter reads in the machine's byte order, and the offsets 0, 2, 4, 8, 12,
                // 14 and 16 follow each field's width of 2 or 4 bytes.
                FormatTag = BitConverter.ToInt16(data, 0);
                Channels = BitConverter.ToInt16(data, 2);
                SamplesPerSec = BitConverter.ToInt32(data, 4);
                AvgBytesPerSec = BitConverter.ToInt32(data, 8);
                BlockAlign = BitConverter.ToInt16(data, 12);
                BitsPerSample = BitConverter.ToInt16(data, 14);
                Size = BitConverter.ToInt16(data, 16);
            }

            public byte[] GetBytes()
            {
                // Inverse of the byte-array constructor: each field is written at the same offset
                // it is read from, so new WaveFormat2(w.GetBytes()) gives back equal fields.
                byte[] t = new byte[18];
                BitConverter.GetBytes(FormatTag).CopyTo(t, 0);
                BitConverter.GetBytes(Channels).CopyTo(t, 2);
                BitConverter.GetBytes(SamplesPerSec).CopyTo(t, 4);
                BitConverter.GetBytes(AvgBytesPerSec).CopyTo(t, 8);
                BitConverter.GetBytes(BlockAlign).CopyTo(t, 12);
                BitConverter.GetBytes(BitsPerSample).CopyTo(t, 14);
                BitConverter.GetBytes(Size).CopyTo(t, 16);
                return t;
            }
        }
    }
}
