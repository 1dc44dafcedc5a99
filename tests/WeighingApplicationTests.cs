/*
 * Runs the weighing program's main form on its own UI thread inside the test process and drives it
 * from outside. Load replaces the weight file, Touch calls key-picture handlers, Rd40 writes key
 * bytes into the pty peers of COM2 and COM3, and Signal sets named events. Reader threads gather
 * each port's output, message boxes are recorded as title and prompt, and unhandled UI exceptions
 * are collected for each test's final check. PortOpen inspects this process's descriptors, and
 * PowerOffMonitorTests shares its countdown helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using M3060.Controls;
using M3060.Drivers;
using M3060.Hardware;
using M3060StandardApplication;
using Xunit;

namespace M3060.Tests
{
    /// <summary>
    /// The weighing program (003 MainForm) on its own UI thread, on the stand-in scale (load in the
    /// weight file), with COM1..COM3 on socat pty pairs whose far ends stand for the printer and the
    /// two RD40 units; other programs are played by signalling their named events.
    /// </summary>
    public class WeighingApplicationTests : IDisposable
    {
        /// <summary>
        /// The folder holding the weight file that sets the load; M3060_STUBS overrides the default
        /// path.
        /// </summary>
        static readonly string StubState = Environment.GetEnvironmentVariable("M3060_STUBS") ?? "/tmp/m3060-stubs";
        readonly string dir = Path.Combine(Path.GetTempPath(), "m3060-weigh-" + Guid.NewGuid().ToString("N"));
        readonly List<Process> socats = new List<Process>();
        /// <summary>
        /// One buffer per COM port, filled by the reader threads and locked on itself for every
        /// access.
        /// </summary>
        readonly StringBuilder[] received = { new StringBuilder(), new StringBuilder(), new StringBuilder() };
        /// <summary>
        /// The write ends of the three pty peers, which Rd40 uses to send bytes to the program.
        /// </summary>
        readonly FileStream[] peers = new FileStream[3];
        /// <summary>
        /// Touched only on the UI thread: entries are added from VisibleChanged and read through
        /// OnUi, so no lock is needed.
        /// </summary>
        readonly List<string> messages = new List<string>();
        readonly List<Exception> errors = new List<Exception>();
        MainForm form;
        Thread ui;

        public WeighingApplicationTests()
        {
            Directory.CreateDirectory(dir);
            // Removes any scale file that a previous run left in the shared folder.
            File.Delete(Path.Combine(StubState, "scale"));
            // Every test starts at a load of 12.5.
            Load("12.5");
            for (int n = 1; n <= 3; n++)
            {
                string com = dir + "/com" + n, peer = dir + "/peer" + n;
                // socat links two ptys: the com path is given to the program, and the peer path is
                // the far end that the test reads and writes.
                socats.Add(Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + com + " pty,raw,echo=0,link=" + peer) { UseShellExecute = false }));
                // socat creates the links asynchronously, so the test waits up to 5 s for both
                // before opening them.
                Wait(() => File.Exists(com) && File.Exists(peer), 5000, "socat");
                Environment.SetEnvironmentVariable("M3060_COM" + n, com);
                // 9600 baud, 8 data bits, no handshake, no parity, 1 stop bit, power on
                using (BinaryWriter w = new BinaryWriter(File.Create("/ALNEREX_DRV1/SerialCOM" + n + ".dat")))
                    foreach (int v in new int[] { 42410, 8, 1, 2, 0, 0, 1 })
                        w.Write(v);
                // Declared inside the loop body, so each reader thread captures its own buffer and
                // stream rather than those of the last iteration.
                StringBuilder text = received[n - 1];
                FileStream reader = new FileStream(peer, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                peers[n - 1] = new FileStream(peer, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                // Reads until end of stream or an IOException. The thread is a background thread,
                // so it does not hold the test process open.
                new Thread(() =>
                {
                    byte[] buffer = new byte[256];
                    int count;
                    try
                    {
                        while ((count = reader.Read(buffer, 0, buffer.Length)) > 0)
                            lock (text)
                                text.Append(Encoding.ASCII.GetString(buffer, 0, count));
                    }
                    catch (IOException)
                    {
                    }
                }) { IsBackground = true }.Start();
            }

            // Set from the form's Load handler, so the constructor returns only after the form and
            // its message-box hook exist.
            ManualResetEvent loaded = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                // Unhandled exceptions on the UI thread are collected instead of shown, and each
                // test asserts the list is empty.
                Application.ThreadException += (s, e) => errors.Add(e.Exception);
                form = new MainForm();
                form.Load += delegate
                {
                    // Each message box the program shows, as "title|prompt".
                    MsgBox box = Field<MsgBox>("msgBox");
                    // VisibleChanged fires on both show and hide; only a change to visible records
                    // the text.
                    box.VisibleChanged += delegate
                    {
                        if (box.Visible)
                            messages.Add(Get<Control>(box, "lblTitle").Text + "|" + Get<Control>(box, "txtPrompt").Text);
                    };
                    loaded.Set();
                };
                Application.Run(form);
            });
            ui.Start();
            // Setup fails if the form has not loaded within 20 s.
            Assert.True(loaded.WaitOne(20000), "MainForm did not load");
        }

        public void Dispose()
        {
            if (ui.IsAlive)
            {
                // Close has to run on the UI thread. Any failure to invoke it is ignored so the
                // rest of the cleanup still runs.
                try { form.Invoke((MethodInvoker)form.Close); } catch (Exception) { }
                ui.Join(10000);
            }
            foreach (FileStream peer in peers)
                if (peer != null)
                    peer.Dispose();
            // The pty pairs are torn down only after the write ends have been closed.
            foreach (Process socat in socats)
            {
                socat.Kill();
                socat.WaitForExit(5000);
            }
            Directory.Delete(dir, true);
        }

        static void Load(string load)
        {
            Directory.CreateDirectory(StubState);
            File.WriteAllText(Path.Combine(StubState, "weight.new"), load);
            // The value is written to a side file and renamed over the real one. POSIX rename
            // replaces the file atomically, so a reader never sees a partly written value.
            rename(Path.Combine(StubState, "weight.new"), Path.Combine(StubState, "weight"));
        }

        static void Wait(Func<bool> condition, int ms, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Fails as soon as the limit passes; until then it polls every 50 ms.
                Assert.True(watch.ElapsedMilliseconds < ms, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        static T Get<T>(object owner, string name)
        {
            // Reads a private instance field by name; a wrong name makes GetField return null and
            // the cast or call fail.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        T Field<T>(string name)
        {
            return Get<T>(form, name);
        }

        T OnUi<T>(Func<T> f)
        {
            // Invoke runs the delegate on the UI thread and blocks until it returns, so controls
            // are read on the thread that owns them.
            return (T)form.Invoke(f);
        }

        bool Shown(string name)
        {
            return OnUi(() => Field<Control>(name).Visible);
        }

        string Weight()
        {
            return OnUi(() => Field<Label>("lblWeight").Text);
        }

        void WaitWeight(string text)
        {
            Wait(() => Weight() == text, 5000, "weight " + text + " (shows " + Weight() + ")");
        }

        /// <summary>
        /// A touch on one of the key pictures (its Click handler).
        /// </summary>
        void Touch(string handler)
        {
            // Calls the private Click handler by name on the UI thread, with a null sender and
            // empty event arguments.
            form.Invoke((MethodInvoker)(() => typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty })));
        }

        /// <summary>
        /// A key or input byte from the RD40 on COM2 or COM3.
        /// </summary>
        void Rd40(int com, char key)
        {
            // One byte per key; Flush pushes it through the pty at once.
            peers[com - 1].WriteByte((byte)key);
            peers[com - 1].Flush();
        }

        string Received(int com)
        {
            lock (received[com - 1])
                return received[com - 1].ToString();
        }

        void Clear(int com)
        {
            lock (received[com - 1])
                received[com - 1].Clear();
        }

        void WaitMessage(string message)
        {
            // The list is read on the UI thread, the same thread that fills it.
            Wait(() => OnUi(() => messages.Contains(message)), 5000, "message " + message);
        }

        /// <summary>
        /// Signals a named event as another program does (create, set, close).
        /// </summary>
        static void Signal(string name)
        {
            DriverInterface driver = new DriverInterface();
            IntPtr handle = driver.ALNEREX_CreateEvent(name);
            driver.ALNEREX_SetEvent(handle);
            driver.ALNEREX_CloseHandle(handle);
        }

        /// <summary>
        /// Whether this process has the pty of the program's COMn open.
        /// </summary>
        bool PortOpen(int com)
        {
            // The com path is a symlink to the pty device. Its target is compared with every
            // descriptor link of this process, which is where the form runs and holds its ports.
            string pty = ReadLink(dir + "/com" + com);
            foreach (string fd in Directory.GetFiles("/proc/self/fd"))
                if (ReadLink(fd) == pty)
                    return true;
            return false;
        }

        [DllImport("libc")]
        static extern int readlink(string path, byte[] buffer, int size);

        [DllImport("libc")]
        static extern int rename(string oldPath, string newPath);

        static string ReadLink(string path)
        {
            byte[] buffer = new byte[512];
            // readlink returns the target's length without a terminator, or -1 on failure, which
            // becomes null here.
            int length = readlink(path, buffer, buffer.Length);
            return length < 0 ? null : Encoding.UTF8.GetString(buffer, 0, length);
        }

        [Fact]
        public void LiveWeightShowsWithAnnunciatorsAndRangeDashes()
        {
            // The word motion after the value turns on the motion annunciator along with the
            // reading.
            Load("12.5 motion");
            WaitWeight("12.5");
            Assert.True(Shown("pbGrossAnna") && Shown("pbMotionAnna") && Shown("pbLbAnna"));
            Assert.False(Shown("pbNetAnna") || Shown("pbCenterZeroAnna") || Shown("pbKgAnna"));

            Load("0");
            // A load of 0 shows centre of zero, and without the motion word the motion annunciator
            // clears.
            Wait(() => Shown("pbCenterZeroAnna") && !Shown("pbMotionAnna"), 5000, "centre of zero");
            Load("20000");
            // At 20000 the upper dashes show and the weight label is emptied.
            Wait(() => Shown("pbUpperDashes") && Weight() == "", 5000, "overload dashes");
            Load("-5");
            // At -5 the lower dashes replace the upper ones.
            Wait(() => Shown("pbLowerDashes") && !Shown("pbUpperDashes"), 5000, "underload dashes");
            Assert.Empty(errors);
        }

        [Fact]
        public void TareFromTouchKeyRd40AndInputsAndItsRefusal()
        {
            WaitWeight("12.5");
            // A tare at 12.5 leaves a net weight of 0.0.
            Touch("pBoxTare_Click");
            WaitWeight("0.0");
            Assert.True(Shown("pbNetAnna") && !Shown("pbGrossAnna"));

            Load("20");
            // 20 minus the 12.5 tare gives 7.5, and 'T' from COM2 then tares at 20.
            WaitWeight("7.5");
            Rd40(2, 'T');
            WaitWeight("0.0");
            Load("25");
            // 25 minus the tare of 20 gives 5.0, and '2' from COM3 then tares at 25.
            WaitWeight("5.0");
            Rd40(3, '2');
            WaitWeight("0.0");
            // input 2 held: the tare is cleared
            Rd40(2, 'L');
            // With the tare cleared, the gross weight of 25.0 shows.
            WaitWeight("25.0");
            Assert.True(Shown("pbGrossAnna"));

            Load("0");
            WaitWeight("0.0");
            // A tare at a reading of 0.0 is refused with the message below.
            Touch("pBoxTare_Click");
            WaitMessage("Can't Tare|Cannot Tare a negative weight.");
            Assert.Empty(errors);
        }

        [Fact]
        public void GrossNetToggleHoldAndZeroOnlyInGross()
        {
            Load("10");
            WaitWeight("10.0");
            Touch("pBoxTare_Click");
            WaitWeight("0.0");

            // In net mode with a tare of 10, a zero is refused.
            Touch("pBoxZero_Click");
            WaitMessage("Can't Zero|Must switch to Gross Mode before Zeroing.");

            // Each G/N touch switches mode: gross 10.0, then net 0.0, then gross 10.0 again.
            Touch("pBoxGN_Click");
            WaitWeight("10.0");
            Assert.True(Shown("pbGrossAnna"));
            Touch("pBoxGN_Click");
            Wait(() => Weight() == "0.0" && Shown("pbNetAnna"), 5000, "net");
            Touch("pBoxGN_Click");
            WaitWeight("10.0");

            Touch("pBoxHold_Click");
            WaitWeight("HOLD");
            // While held, the label stays HOLD even after 500 ms at a load of 11.
            Load("11");
            Thread.Sleep(500);
            Assert.Equal("HOLD", Weight());
            Touch("pBoxHold_Click");
            // Releasing the hold shows the current gross, 11.0.
            WaitWeight("11.0");

            Touch("pBoxZero_Click");
            // A zero in gross at 11 brings 0.0 and the centre-of-zero annunciator.
            Wait(() => Weight() == "0.0" && Shown("pbCenterZeroAnna"), 5000, "zeroed");
            Assert.Empty(errors);
        }

        [Fact]
        public void PrintSendsTheTicketOnCom1AndShowsPrintOnBothRd40For5Seconds()
        {
            WaitWeight("12.5");
            Rd40(3, 'P');
            // The ticket is complete once the output contains CR LF followed by LF.
            Wait(() => Received(1).Contains("\r\n\n"), 5000, "ticket");
            // Splitting on CR LF gives the date, gross, tare and net lines, then a trailing "\n".
            string[] lines = Received(1).Split(new string[] { "\r\n" }, StringSplitOptions.None);
            Assert.True(DateTime.TryParse(lines[0], out DateTime printed), lines[0]);
            // The date line must be within 2 minutes of the current time.
            Assert.True(Math.Abs((DateTime.Now - printed).TotalMinutes) < 2);
            Assert.Equal(new string[] { "G: 12.5 lb", "T: 0.0 lb", "N: 12.5 lb", "\n" }, new string[] { lines[1], lines[2], lines[3], lines[4] });
            WaitMessage("Print|Print Success.");

            // Both RD40s show Print padded to their frame width: COM2 frames are six characters
            // before the CR and COM3 frames are eight, as in "  12.5" and "    12.5".
            Wait(() => Received(2).Contains(" Print\r") && Received(3).Contains("   Print\r"), 2000, "Print on the RD40s");
            Stopwatch watch = Stopwatch.StartNew();
            // After clearing COM2, the test times how long the weight frame takes to return. The
            // window of 3.5 to 6.5 s allows for polling around the 5 s that Print stays shown.
            Clear(2);
            Wait(() => Received(2).EndsWith("  12.5\r"), 8000, "weight back on the RD40");
            Assert.InRange(watch.ElapsedMilliseconds, 3500, 6500);
            Assert.Empty(errors);
        }

        [Fact]
        public void Rd40UnitsGetWeightFramesAndTheirKeysDoTheirJobs()
        {
            // Weight frames are sent continually, and each port's latest frame ends with the
            // current weight.
            Wait(() => Received(2).EndsWith("  12.5\r") && Received(3).EndsWith("    12.5\r"), 5000, "weight frames");

            Rd40(2, 'H');
            WaitWeight("HOLD");
            // '1' from COM3 releases the hold that 'H' from COM2 started.
            Rd40(3, '1');
            WaitWeight("12.5");
            // 'G' from COM2 switches to net, and '3' from COM3 switches back to gross.
            Rd40(2, 'G');
            Wait(() => Shown("pbNetAnna"), 5000, "net");
            Rd40(3, '3');
            Wait(() => Shown("pbGrossAnna"), 5000, "gross");
            Load("0.5");
            WaitWeight("0.5");
            // 'Z' from COM2 zeroes the 0.5 load.
            Rd40(2, 'Z');
            WaitWeight("0.0");
            Assert.Empty(errors);
        }

        [Fact]
        public void MenusEnteredAndLeftReleaseAndReopenThePorts()
        {
            // A port counts as open while this process holds a descriptor for its pty.
            Wait(() => PortOpen(1) && PortOpen(2) && PortOpen(3), 5000, "ports open");
            // a print just before: its 5 s message timer ticks while the menus have the ports
            WaitWeight("12.5");
            Touch("pBoxPrint_Click");
            WaitMessage("Print|Print Success.");
            // Entering the menus must release all three ports.
            Signal("NOTIFY_ENTER_MENUS_EVENT");
            Wait(() => !PortOpen(1) && !PortOpen(2) && !PortOpen(3), 5000, "ports released");
            // The 5 s message timer started by the print must still stop while the ports are
            // released.
            Wait(() => !OnUi(() => Field<System.Windows.Forms.Timer>("displayMessageTimer").Enabled), 8000, "the message timer");

            Signal("NOTIFY_EXIT_MENUS_EVENT");
            // Leaving the menus reopens the ports, after which weight frames and key bytes work
            // again.
            Wait(() => PortOpen(1) && PortOpen(2) && PortOpen(3), 5000, "ports reopened");
            // COM3's buffer is cleared first, so the wait sees a fresh frame sent after reopening.
            Clear(3);
            Wait(() => Received(3).EndsWith("    12.5\r"), 5000, "weight frames again");
            Rd40(3, 'H');
            WaitWeight("HOLD");
            Assert.Empty(errors);
        }

        [Fact]
        public void ExitRequestClosesTheProgramAlsoWhileTheMenusHaveThePorts()
        {
            WaitWeight("12.5");
            Signal("NOTIFY_ENTER_MENUS_EVENT");
            Wait(() => !PortOpen(2), 5000, "ports released");
            // a print completing while the menus are open
            Touch("pBoxPrint_Click");
            WaitMessage("Print|Print Success.");

            // EXIT_APPLICATION must end the UI thread even though the ports are released and a
            // print message is showing.
            Signal("EXIT_APPLICATION");
            Assert.True(ui.Join(10000), "the program did not close");
            Assert.Empty(errors);
        }

        [Fact]
        public void PowerKeyHeldShutsDownAndReleasedEarlyGoesOn()
        {
            DriverInterface driver = new DriverInterface();
            IntPtr pullPower = driver.ALNEREX_CreateEvent("PULL_POWER");
            try
            {
                // Countdown forms that are already open are excluded, so only one opened during
                // this test counts.
                List<Form> before = PowerOffMonitorTests.Countdowns();
                Func<Form> countdown = () => PowerOffMonitorTests.Countdowns().Find(f => !before.Contains(f) && !f.IsDisposed);

                Signal("POWER_OFF_REQUEST");
                Wait(() => countdown() != null, 5000, "the countdown");
                // Cancelling before the countdown ends closes it and leaves the program running
                // with PULL_POWER unset (258).
                Signal("POWER_OFF_CANCEL");
                Wait(() => countdown() == null, 5000, "the countdown closed");
                Thread.Sleep(500);
                Assert.True(ui.IsAlive);
                Assert.Equal(258u, driver.ALNEREX_WaitForSingleObject(pullPower, 0));

                Signal("POWER_OFF_REQUEST");
                Wait(() => countdown() != null, 5000, "the countdown");
                Form shown = countdown();
                // Waits for the countdown to reach its end text before the key is released.
                Wait(() => PowerOffMonitorTests.Ended(shown), 10000, "the countdown's end");
                Signal("POWER_OFF_CANCEL");
                // The release sets PULL_POWER within 5 s (0 means signalled), and the program then
                // closes.
                Assert.Equal(0u, driver.ALNEREX_WaitForSingleObject(pullPower, 5000));
                Assert.True(ui.Join(10000), "the program did not close");
                Assert.Empty(errors);
            }
            finally
            {
                driver.ALNEREX_CloseHandle(pullPower);
            }
        }
    }

    /// <summary>
    /// PowerOffMonitor, PowerControl's older twin with an application-exit event.
    /// </summary>
    public class PowerOffMonitorTests
    {
        [Fact]
        public void PowerKeyHeldRaisesShutdownAndExitPowerRaisesExitApplication()
        {
            ManualResetEvent shutdown = new ManualResetEvent(false), exit = new ManualResetEvent(false);
            PowerOffMonitor monitor = new PowerOffMonitor(), second = null;
            // Only the first monitor has ShutdownAllowed set; the second is used just for
            // EXIT_POWER.
            monitor.ShutdownAllowed = true;
            monitor.ShutdownEvent += delegate { shutdown.Set(); };
            monitor.ExitApplicationEvent += delegate { exit.Set(); };
            DriverInterface driver = new DriverInterface();
            IntPtr request = driver.ALNEREX_CreateEvent("POWER_OFF_REQUEST"), cancel = driver.ALNEREX_CreateEvent("POWER_OFF_CANCEL");
            try
            {
                // released early: no shutdown
                driver.ALNEREX_SetEvent(request);
                // The request is set, then cancelled after 300 ms; this short press must raise no
                // ShutdownEvent within 1 s.
                Thread.Sleep(300);
                driver.ALNEREX_SetEvent(cancel);
                Assert.False(shutdown.WaitOne(1000));

                List<Form> before = Countdowns();
                driver.ALNEREX_SetEvent(request);
                // Held until the new countdown shows its end text and then released, the monitor
                // must raise ShutdownEvent but not ExitApplicationEvent.
                Wait(() => Countdowns().Exists(f => !before.Contains(f) && Ended(f)), 10000, "the countdown's end");
                driver.ALNEREX_SetEvent(cancel);
                Assert.True(shutdown.WaitOne(5000), "no ShutdownEvent");
                Assert.False(exit.WaitOne(0));

                // Both monitors set the same exit event, so the assert passes whichever of them
                // raises ExitApplicationEvent on EXIT_POWER.
                second = new PowerOffMonitor();
                second.ExitApplicationEvent += delegate { exit.Set(); };
                IntPtr exitPower = driver.ALNEREX_CreateEvent("EXIT_POWER");
                driver.ALNEREX_SetEvent(exitPower);
                driver.ALNEREX_CloseHandle(exitPower);
                Assert.True(exit.WaitOne(5000), "no ExitApplicationEvent");
            }
            finally
            {
                driver.ALNEREX_CloseHandle(request);
                driver.ALNEREX_CloseHandle(cancel);
                // PowerOffMonitor has no Dispose: end its thread and let go of its events here.
                foreach (PowerOffMonitor m in new PowerOffMonitor[] { monitor, second })
                    if (m != null)
                    {
                        // Waits 1 s for each monitor's thread and aborts it otherwise, then closes
                        // the four event handles read from its private fields.
                        Thread thread = Get<Thread>(m, "powerThread");
                        if (!thread.Join(1000))
                            thread.Abort();
                        foreach (string handle in new string[] { "powerKeyDownHandle", "powerKeyUpHandle", "pullPowerHandle", "exitApplicationHandle" })
                            driver.ALNEREX_CloseHandle(Get<IntPtr>(m, handle));
                    }
            }
        }

        static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        // The countdown forms open (they are shown from the monitor's thread).
        internal static List<Form> Countdowns()
        {
            List<Form> forms = new List<Form>();
            try
            {
                // Application.OpenForms can change while the monitor's thread opens or closes a
                // countdown, which throws during enumeration. The partial list is returned, and
                // callers in the wait loops poll again.
                foreach (Form f in Application.OpenForms)
                    if (f.GetType().Name == "frmPowerOff")
                        forms.Add(f);
            }
            catch (InvalidOperationException)
            {
            }
            return forms;
        }

        // At the end of the bar the countdown asks for the key to be released.
        internal static bool Ended(Form countdown)
        {
            // GetField is given no binding flags here, so lblShutDown1 is looked up as a public
            // instance field.
            return ((Label)countdown.GetType().GetField("lblShutDown1").GetValue(countdown)).Text == "Release Power Key to Shutdown.";
        }

        static void Wait(Func<bool> condition, int ms, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < ms, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }
    }
}
