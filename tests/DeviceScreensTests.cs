using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using M3060.Communications;
using M3060.Drivers;
using M3060_Menus;
using Xunit;

namespace M3060.Tests
{
    /// <summary>
    /// The menus' device screens (004): each form is shown as Form1 shows it, against the stand-in
    /// scale, registers, serial ports and network, and driven through its own handlers.
    /// </summary>
    public class DeviceScreensTests : IDisposable
    {
        /// <summary>
        /// Files under this directory feed the weight and the PAD1: registers that the screens
        /// read. M3060_STUBS overrides the default path.
        /// </summary>
        static readonly string StubDir = Environment.GetEnvironmentVariable("M3060_STUBS") ?? "/tmp/m3060-stubs";
        /// <summary>
        /// Register addresses on the PAD1: device. Dispose removes the file kept for each one.
        /// </summary>
        const uint SHIFT_OUT = 0x0A003000, SHIFT_IN = 0x0A003002, SEAL = 0x40E00000;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with the scale file
        /// removed and a weight of 0.
        /// </summary>
        public DeviceScreensTests()
        {
            Directory.CreateDirectory(StubDir);
            File.Delete(Path.Combine(StubDir, "scale"));
            Load("0");
        }

        /// <summary>
        /// Removes the weight and register files a test left behind, so the next test's forms do
        /// not read them.
        /// </summary>
        public void Dispose()
        {
            File.Delete(Path.Combine(StubDir, "weight"));
            foreach (uint address in new[] { SHIFT_OUT, SHIFT_IN, SEAL })
            {
                File.Delete(Path.Combine(StubDir, "pad1", address.ToString("X8")));
            }
        }

        /// <summary>
        /// Sets the weight the scale screens read next. The text may carry a word after the number,
        /// as in "5000 motion", which the calibration screen treats as a moving load.
        /// </summary>
        static void Load(string text)
        {
            File.WriteAllText(Path.Combine(StubDir, "weight"), text);
        }

        /// <summary>
        /// A name that matches no non-public instance method leaves GetMethod with null, so the
        /// Invoke throws and fails the test.
        /// </summary>
        static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Reads a field, public or not, and casts it to T. The cast throws if the field holds
        /// another type.
        /// </summary>
        static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        static string Text(Form form, string label)
        {
            return Field<Control>(form, label).Text;
        }

        /// <summary>
        /// A key released on the form, raised as the window system raises it.
        /// </summary>
        static void Key(Form form, Keys key)
        {
            // Only KeyUp is raised, so handlers bound to KeyDown never see these keys.
            Call(form, "OnKeyUp", new KeyEventArgs(key));
        }

        /// <summary>
        /// Pumps the form's messages until condition holds; fails after 10 s.
        /// </summary>
        static void Until(Func<bool> condition, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Fails with the awaited thing named once 10 s have passed.
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out waiting for " + what);
                // DoEvents lets the forms' timers and posted updates run on this thread, and the
                // condition depends on them.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        static T Show<T>(T form) where T : Form
        {
            form.Show();
            // Lets the load and first paint handlers run before the caller reads any label.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Writes write when it is not null, using its own length (four bytes for the seal, two for
        /// the shift registers). It then reads two bytes back and returns the first.
        /// </summary>
        static byte Register(uint address, byte[] write)
        {
            DriverInterface pad = new DriverInterface();
            byte[] value = new byte[4];
            pad.ALNEREX_CreateFile("PAD1:");
            if (write != null)
                pad.ALNEREX_DeviceIoControl(address, write, (uint)write.Length, null, 0);
            pad.ALNEREX_DeviceIoControl(address, null, 0, value, 2);
            pad.ALNEREX_CloseHandle();
            return value[0];
        }

        /// <summary>
        /// Sets the members the form reads when shown, the way the menu sets them, then shows it.
        /// </summary>
        static frmCalibration Calibration(frmCalibration.ACTION action, clsMenu.MENU_ACCESS_LEVEL level)
        {
            frmCalibration form = new frmCalibration();
            form.Action = action;
            form.Caption = action.ToString();
            form.Config = new ConfigSettings();
            form.AccessLevel = level;
            return Show(form);
        }

        [Fact]
        public void CalibrationZeroAndSpanSucceedAndAFailedSpanShowsItsFault()
        {
            frmCalibration zero = Calibration(frmCalibration.ACTION.ZERO, clsMenu.MENU_ACCESS_LEVEL.NONE);
            Until(() => Text(zero, "lblWeight") == "0.0", "the zero screen's weight");
            Assert.Equal("Remove the load from the scale and press Enter.", Text(zero, "lblPrompt"));
            // The first Enter starts the zero. The second, after success, accepts it and closes
            // with OK.
            Key(zero, Keys.Enter);
            Until(() => Text(zero, "lblPrompt") == "Success - Press Enter When Finished", "the zero's success");
            Key(zero, Keys.Enter);
            Assert.Equal(DialogResult.OK, zero.DialogResult);

            // The span screen asks for 5000 lb and is given that weight, so the span succeeds.
            Load("5000");
            frmCalibration span = Calibration(frmCalibration.ACTION.SPAN, clsMenu.MENU_ACCESS_LEVEL.NONE);
            Assert.Equal("Add 5000 lb to the scale and press Enter.", Text(span, "lblPrompt"));
            Key(span, Keys.Enter);
            Until(() => Text(span, "lblPrompt") == "Success - Press Enter When Finished", "the span's success");

            // A new span fails on a moving load.
            span.Dispose();
            // The trailing word marks the reading as moving. This fails the calibration with the
            // motion prompt and FAIL in place of the weight.
            Load("5000 motion");
            span = Calibration(frmCalibration.ACTION.SPAN, clsMenu.MENU_ACCESS_LEVEL.NONE);
            Assert.Equal("Add 5000 lb to the scale and press Enter.", Text(span, "lblPrompt"));
            Key(span, Keys.Enter);
            Until(() => Text(span, "lblPrompt") == "Too Much Motion on the Scale.", "the span's fault");
            Assert.Equal("FAIL", Text(span, "lblWeight"));
            Key(span, Keys.Escape);
            Assert.Equal(DialogResult.Abort, span.DialogResult);

            // A zero fails on a moving load too, and Enter does not accept it.
            zero = Calibration(frmCalibration.ACTION.ZERO, clsMenu.MENU_ACCESS_LEVEL.NONE);
            // The weight file still reads "5000 motion" here.
            Key(zero, Keys.Enter);
            Until(() => Text(zero, "lblPrompt") == "Too Much Motion on the Scale.", "the zero's fault");
            // Enter after a fault must not accept it. Only Escape leaves, and it gives Abort.
            Key(zero, Keys.Enter);
            Assert.NotEqual(DialogResult.OK, zero.DialogResult);
            Key(zero, Keys.Escape);
            Assert.Equal(DialogResult.Abort, zero.DialogResult);
        }

        [Fact]
        public void CalibrationViewZeroesOnF3AndSpanAdjustStepsTheSpan()
        {
            Load("12.5");
            frmCalibration view = Calibration(frmCalibration.ACTION.VIEW, clsMenu.MENU_ACCESS_LEVEL.NONE);
            Until(() => Text(view, "lblWeight") == "12.5", "the live weight");
            Assert.Equal("lb", Text(view, "lblUnit"));
            // F3 zeroes the live weight of 12.5, so the screen then reads 0.0.
            Key(view, Keys.F3);
            Until(() => Text(view, "lblWeight") == "0.0", "the zeroed weight");
            Key(view, Keys.Enter);
            Assert.Equal(DialogResult.OK, view.DialogResult);

            Load("1000");
            frmCalibration adjust = Calibration(frmCalibration.ACTION.SPAN_ADJUST, clsMenu.MENU_ACCESS_LEVEL.NONE);
            // A load of 1000 shows as 987.5 on this screen. The up handler steps the span and the
            // down handler must bring the reading back to exactly 987.5.
            Until(() => Text(adjust, "lblWeight") == "987.5", "the weight to adjust");
            Call(adjust, "HandleUp");
            Until(() => double.Parse(Text(adjust, "lblWeight")) > 987.5, "the span stepped up");
            Call(adjust, "HandleDown");
            Until(() => Text(adjust, "lblWeight") == "987.5", "the span stepped back down");
            adjust.Close();
        }

        /// <summary>
        /// Selects the menu entry whose text starts with caption and presses Enter.
        /// </summary>
        static void Choose(Form1 menu, string caption)
        {
            OpenNETCF.Windows.Forms.ListBox2 list = Field<OpenNETCF.Windows.Forms.ListBox2>(menu, "lstItems");
            int i = 0;
            // If no entry starts with caption, the index runs past the list and throws, failing
            // the test.
            while (!list.Items[i].Text.StartsWith(caption))
            {
                i++;
            }
            list.SelectedIndex = i;
            Key(menu, Keys.Enter);
        }

        [Fact]
        public void FactoryZeroShowsTheCountsAndCalibratesAgainstTheCalibratorBox()
        {
            Load("10");
            // Stays a timeout unless the tick handler finds the screen and replaces this with the
            // outcome of its checks, which is null on success.
            Exception failure = new TimeoutException("the factory zero was not shown");
            // The menus' own files in place, and the files they write removed after.
            using (new MenusTests())
            {
                Form1 menu = Show(new Form1());
                Choose(menu, "CALIBRATION");
                // Choose blocks while the calibration screen runs modally, so its checks run from
                // this timer's ticks inside that modal loop.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    frmCalibration zero = Application.OpenForms.OfType<frmCalibration>().LastOrDefault(form => form.Visible);
                    if (zero == null)
                        return;
                    // Disposed first so that the pumping inside Until does not tick this handler
                    // again.
                    timer.Dispose();
                    // Record.Exception keeps an assertion failure from escaping through the modal
                    // loop. The failure is checked once the menu returns.
                    failure = Record.Exception(() =>
                    {
                        Assert.Equal("Set the Calibrater Box to 0 mV/V and press Enter.", Text(zero, "lblPrompt"));
                        // In factory zero the label shows A/D counts with the unit hidden. A
                        // weight of 10 reads as 101000 counts.
                        Until(() => Text(zero, "lblWeight") == "101000", "the A/D counts");
                        Assert.False(Field<Label>(zero, "lblUnit").Visible);
                        Key(zero, Keys.Enter);
                        Until(() => Text(zero, "lblPrompt") == "Success - Press Enter When Finished", "the factory zero's success");
                        Key(zero, Keys.Enter);
                        Assert.Equal(DialogResult.OK, zero.DialogResult);
                    });
                    // Closes the screen whatever the checks found, so that Choose returns.
                    zero.DialogResult = DialogResult.OK;
                };
                timer.Start();
                Choose(menu, "Factory Zero");
                // Disposed again in case the screen never showed and the timer is still running.
                timer.Dispose();
                menu.Close();
            }
            Assert.Null(failure);
        }

        [Fact]
        public void ScaleDiagnosticsShowTheCountsAndF3ZeroesThem()
        {
            Load("10");
            frmAnalogCardDiag diag = Show(new frmAnalogCardDiag());
            Until(() => Text(diag, "lblADCCounts") == "101000", "the A/D counts");
            // F3 zeroes at the reading for 10, so the reading for 20 then shows as 1000 counts.
            Key(diag, Keys.F3);
            Load("20");
            Until(() => Text(diag, "lblADCCounts") == "1000", "the zeroed counts");
            // mV/V is counts divided by 671000. Here 1000 / 671000 ≈ 0.0015, which shows as 0.00.
            Assert.Equal((1000 / 671000.0).ToString("F2"), Text(diag, "lblmvVCounts"));
            Key(diag, Keys.Escape);
            Assert.Equal(DialogResult.OK, diag.DialogResult);
        }

        /// <summary>
        /// A pseudo terminal whose input socat's cat sends back; kill the process to end it.
        /// </summary>
        static Process LoopBack(out string device)
        {
            // With -d -d, socat logs the new pty's path as the last word of its first stderr line.
            // cat writes back whatever it receives, which gives the loop.
            ProcessStartInfo info = new ProcessStartInfo("socat", "-d -d pty,raw,echo=0 EXEC:cat");
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            Process socat = Process.Start(info);
            device = socat.StandardError.ReadLine().Split(' ').Last();
            return socat;
        }

        static frmComDiagnostics ComDiagnostics(string port, ConfigSettings config)
        {
            frmComDiagnostics form = new frmComDiagnostics();
            form.Config = config;
            form.CaptionString = port + " DIAGNOSTICS";
            return Show(form);
        }

        [Fact]
        public void ComDiagnosticsShowLoopAndTheLinesOfThePort()
        {
            string looped, plain, other;
            Process loop = LoopBack(out looped);
            Process pair = MenusTests.PtyPair(out plain, out other);
            try
            {
                // COM1 gets the looped pty. COM2 gets one end of a plain pair, where nothing is
                // echoed. Both variables are cleared in finally.
                Environment.SetEnvironmentVariable("M3060_COM1", looped);
                Environment.SetEnvironmentVariable("M3060_COM2", plain);
                ConfigSettings config = new ConfigSettings();
                // COM1 is powered and COM2 is not, so COM2 reports its 5 V line as DISABLED.
                config.m_ComPort1Configuration.Power = M3060.Configuration.ON_OFF.On;
                config.m_ComPort2Configuration.Power = M3060.Configuration.ON_OFF.Off;

                frmComDiagnostics com1 = ComDiagnostics("COM1", config);
                Until(() => Text(com1, "lblLoopStatus") == "LOOP", "the loop-back");
                Assert.Equal("GOOD", Text(com1, "lbl5v"));
                Assert.Equal("LOW", Text(com1, "lblCTSStatus"));
                // RTS is compared with the port's own state, since the screen may leave it either
                // way.
                Assert.Equal(Field<SerialComm>(com1, "m_diag_printer").Rts ? "HIGH" : "LOW", Text(com1, "lblRTSStatus"));
                Key(com1, Keys.Escape);
                Assert.Equal(DialogResult.OK, com1.DialogResult);

                frmComDiagnostics com2 = ComDiagnostics("COM2", config);
                Stopwatch ticks = Stopwatch.StartNew();
                // Waits 1.2 s so the screen has had several chances to see a loop on COM2 before
                // NO LOOP is checked.
                Until(() => ticks.ElapsedMilliseconds > 1200, "a few ticks");
                Assert.Equal("NO LOOP", Text(com2, "lblLoopStatus"));
                Assert.Equal("DISABLED", Text(com2, "lbl5v"));
                Key(com2, Keys.Enter);
            }
            finally
            {
                // Killing the processes closes the ptys. This runs even when an assertion failed.
                loop.Kill();
                pair.Kill();
                Environment.SetEnvironmentVariable("M3060_COM1", null);
                Environment.SetEnvironmentVariable("M3060_COM2", null);
            }
        }

        [Fact]
        public void EthernetDiagnosticsShowTheAdapterTheConnectionAndTheLog()
        {
            // Port 0 lets the system pick a free port. The chosen port is read from LocalEndpoint
            // after Start.
            System.Net.Sockets.TcpListener host = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            host.Start();
            frmEthernetDiagnostics diag = new frmEthernetDiagnostics();
            try
            {
                M3060.Configuration.EthernetConfiguration config = new M3060.Configuration.EthernetConfiguration();
                config.Enable = M3060.Configuration.ENABLE_SELECT.Enabled;
                config.IP = new M3060.Configuration.IpAddress("127.0.0.1");
                config.HostAddress = new M3060.Configuration.IpAddress("127.0.0.1");
                config.HostPort = (ushort)((System.Net.IPEndPoint)host.LocalEndpoint).Port;
                config.SocketMode = M3060.Configuration.SOCKET_MODE.Client;
                // The printer is set up before the form is shown, since the screen reports its
                // adapter and connection.
                diag.printer = new M3060.Communications.PrintEthernet();
                Assert.True(diag.printer.Init(config));
                Show(diag);
                Until(() => Text(diag, "lblCurrentSockStatus") == "Connected", "the connection");
                Assert.Equal("127.0.0.1", Text(diag, "lblCurrentIP"));
                Assert.Equal("127.0.0.1", Text(diag, "lblCurrentHostAddress"));
                Assert.Contains("Binding Successful", Text(diag, "lblMessageLog"));
                Key(diag, Keys.Escape);
                Assert.Equal(DialogResult.OK, diag.DialogResult);
                // Leaving the screen disables the printer it was given.
                Assert.False(diag.printer.enabled);
            }
            finally
            {
                host.Stop();
            }
        }

        static bool Shown(Form form, string picture)
        {
            return Field<PictureBox>(form, picture).Visible;
        }

        [Fact]
        public void KeypadDiagnosticsShowTheKeysAndThePowerKey()
        {
            frmKeypadDiag diag = Show(new frmKeypadDiag());
            // Activated as the window system does when the screen comes to the front.
            Call(diag, "frmKeypadDiag_Activated", diag, EventArgs.Empty);
            // The activated handler sets this flag.
            Assert.True(FLI425Globals.m_InKeypadDiagnostics);
            // KeyDown shows the pressed picture, and the KeyUp sent by Key restores the idle one.
            Call(diag, "OnKeyDown", new KeyEventArgs(Keys.F1));
            Assert.True(Shown(diag, "pbF1Clicked"));
            Key(diag, Keys.F1);
            Assert.True(Shown(diag, "pbF1"));
            Call(diag, "OnKeyDown", new KeyEventArgs(Keys.F3));
            // F3 maps to the zero key's pictures.
            Assert.True(Shown(diag, "pbZeroClicked"));
            Assert.False(Shown(diag, "pbZero"));

            DriverInterface driver = new DriverInterface();
            // The power key arrives through these named events, set here by name. Both handles are
            // closed in finally.
            IntPtr down = driver.ALNEREX_CreateEvent("POWER_KEY_DOWN");
            IntPtr up = driver.ALNEREX_CreateEvent("POWER_KEY_UP");
            try
            {
                driver.ALNEREX_SetEvent(down);
                Until(() => !Shown(diag, "pbOnOff"), "the power key pressed");
                Assert.True(Shown(diag, "pbOnOffClicked"));
                driver.ALNEREX_SetEvent(up);
                Until(() => !Shown(diag, "pbOnOffClicked"), "the power key released");
                Assert.True(Shown(diag, "pbOnOff"));

                // Another window takes the focus for a moment; the power key is followed again after.
                Call(diag, "OnDeactivate", EventArgs.Empty);
                Call(diag, "OnActivated", EventArgs.Empty);
                driver.ALNEREX_SetEvent(down);
                Until(() => Shown(diag, "pbOnOffClicked"), "the power key pressed after reactivation");
                driver.ALNEREX_SetEvent(up);
                Until(() => Shown(diag, "pbOnOff"), "the power key released after reactivation");
            }
            finally
            {
                driver.ALNEREX_CloseHandle(down);
                driver.ALNEREX_CloseHandle(up);
            }
            Key(diag, Keys.Escape);
            Assert.Equal(DialogResult.OK, diag.DialogResult);
        }

        [Fact]
        public void SealTouchAndTripsDiagnosticsFollowTheHardware()
        {
            // Bit 0x10 of the first byte reads as SEALED, and its absence as UNSEALED.
            Register(SEAL, new byte[] { 0x00, 0, 0, 0 });
            frmSealSwitchDiag seal = Show(new frmSealSwitchDiag());
            Until(() => Text(seal, "lblSwitchPosition") == "UNSEALED", "the broken seal");
            Register(SEAL, new byte[] { 0x10, 0, 0, 0 });
            Until(() => Text(seal, "lblSwitchPosition") == "SEALED", "the seal");
            // Another window takes the focus for a moment; the switch is followed again after.
            Call(seal, "OnDeactivate", EventArgs.Empty);
            Call(seal, "OnActivated", EventArgs.Empty);
            Register(SEAL, new byte[] { 0x00, 0, 0, 0 });
            Until(() => Text(seal, "lblSwitchPosition") == "UNSEALED", "the seal broken after reactivation");
            seal.Close();

            frmTouchDiag touch = Show(new frmTouchDiag());
            Call(touch, "frmTouchDiag_MouseDown", touch, new MouseEventArgs(MouseButtons.Left, 1, 300, 200, 0));
            PictureBox target = Field<PictureBox>(touch, "pbTarget");
            // The target is centred on the touch point: its location is the point less half its
            // width and height.
            Assert.Equal(new System.Drawing.Point(300 - target.Width / 2, 200 - target.Height / 2), target.Location);
            Assert.Equal("(300,200)", Text(touch, "lblPosition"));
            touch.Close();

            // Lines are active low. Clearing 0x40 in the input register makes input 2 active, and
            // output 3 on clears 0x80 in the output register. All bits high means everything is
            // off.
            Register(SHIFT_IN, new byte[] { 0xFF & ~0x40, 0xFF });
            Register(SHIFT_OUT, new byte[] { 0xFF, 0xFF });
            frmTripsDiag trips = Show(new frmTripsDiag());
            Call(trips, "lblOutput3_Click", trips, EventArgs.Empty);
            Until(() => Text(trips, "lblInput2Value") == "Active", "input 2");
            // Register with null only reads, so this wait polls the output register.
            Until(() => Register(SHIFT_OUT, null) == (0xFF & ~0x80), "output 3 on");
            Assert.Equal("Inactive", Text(trips, "lblInput1Value"));
            Call(trips, "lblOutput3Value_Click", trips, EventArgs.Empty);
            Until(() => Register(SHIFT_OUT, null) == 0xFF, "output 3 off");
            // Another window comes in front for a moment; inputs and outputs are followed again after.
            Call(trips, "OnDeactivate", EventArgs.Empty);
            Call(trips, "OnActivated", EventArgs.Empty);
            // Input 2 is released after reactivation, and the screen must follow it to Inactive.
            Register(SHIFT_IN, new byte[] { 0xFF, 0xFF });
            Call(trips, "lblOutput3_Click", trips, EventArgs.Empty);
            Until(() => Register(SHIFT_OUT, null) == (0xFF & ~0x80), "output 3 on after reactivation");
            Until(() => Text(trips, "lblInput2Value") == "Inactive", "input 2 after reactivation");
            trips.Close();
        }

        [Fact]
        public void DateAndTimeChosenReachTheClockAndEscLeavesIt()
        {
            // The date and time set end up in this file, whose path M3060_LOCALTIME may override.
            string recorded = Environment.GetEnvironmentVariable("M3060_LOCALTIME") ?? Path.Combine(StubDir, "localtime");
            File.Delete(recorded);
            frmDateTime cancelled = new frmDateTime();
            cancelled.Caption = "SET DATE AND TIME";
            Show(cancelled);
            // Stepping a field and then leaving with Escape must write nothing.
            Call(cancelled, "button2_Click", cancelled, EventArgs.Empty);
            Key(cancelled, Keys.Escape);
            Assert.Equal(DialogResult.Cancel, cancelled.DialogResult);
            Assert.False(File.Exists(recorded));

            frmDateTime form = new frmDateTime();
            form.Caption = "SET DATE AND TIME";
            Show(form);
            // button2 steps the selected field by one. Hour 23 wraps to 00; after lblMinute_Click
            // selects the minutes, 58 becomes 59. The date stays 2031-03-14.
            Field<MonthCalendar>(form, "dtpDate").SelectionStart = new DateTime(2031, 3, 14);
            Field<Control>(form, "lblHour").Text = "23";
            Call(form, "button2_Click", form, EventArgs.Empty);
            Call(form, "lblMinute_Click", form, EventArgs.Empty);
            Field<Control>(form, "lblMinute").Text = "58";
            Call(form, "button2_Click", form, EventArgs.Empty);
            Key(form, Keys.Enter);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.StartsWith("2031-03-14 00:59:00", File.ReadAllText(recorded));
        }

        [Fact]
        public void SpeakerVolumeSetsAndReadsBackTheVolume()
        {
            // Removed first, so the value read back can only come from this Enter.
            File.Delete("/ALNEREX_SRAM/volume.dat");
            frmSpeakerVolume form = Show(new frmSpeakerVolume());
            TrackBar slider = Field<TrackBar>(form, "tbVolume");
            // Adding 3 modulo 6 always moves to a different one of the six positions, e.g. 4
            // becomes 1, so the read-back cannot pass on the old value.
            slider.Value = (slider.Value + 3) % 6;
            int chosen = slider.Value;
            Key(form, Keys.Enter);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            // The file holds the volume as a four-byte unsigned integer at offset 0.
            Assert.Equal(form.Volume, BitConverter.ToUInt32(File.ReadAllBytes("/ALNEREX_SRAM/volume.dat"), 0));

            frmSpeakerVolume again = Show(new frmSpeakerVolume());
            // A new screen starts at the stored position.
            Assert.Equal(chosen, Field<TrackBar>(again, "tbVolume").Value);
            Key(again, Keys.Escape);
            Assert.Equal(DialogResult.Cancel, again.DialogResult);
        }

        [Fact]
        public void AboutShowsTheVersionsAndReportsEachSdkCopy()
        {
            Directory.CreateDirectory("/ALNEREX_DRV2/Sdk");
            // Neither file holds a readable licence record, so each copy is reported with the same
            // problem line.
            File.WriteAllText("/ALNEREX_DRV2/M3060SDK.dll", new string('x', 2000));
            File.WriteAllText("/ALNEREX_DRV2/Sdk/M3060SDK.dll", "no licence record here");
            try
            {
                frmAbout about = Show(new frmAbout());
                Assert.Equal("O/S Version: " + Environment.OSVersion.Version, Text(about, "lblOsVersion"));
                Assert.Equal("FPGA Version: " + M3060.Hardware.GPIO.GetFPGAConfigVersion(), Text(about, "lblFpgaVersion"));
                ListBox licences = Field<ListBox>(about, "listBoxLicenses");
                // The scan may finish after the screen is shown, so the count is awaited.
                Until(() => licences.Items.Count == 2, "the licence scan");
                foreach (object line in licences.Items)
                {
                    Assert.EndsWith("M3060SDK.dll Problems reading the dll.", line.ToString());
                }
                Key(about, Keys.Escape);
                // Escape disposes this screen, not only sets a result.
                Assert.True(about.IsDisposed);
            }
            finally
            {
                File.Delete("/ALNEREX_DRV2/M3060SDK.dll");
                Directory.Delete("/ALNEREX_DRV2/Sdk", true);
            }
        }

        [Fact]
        public void StartupApplicationListsTheProgramsAndStoresTheChoice()
        {
            Directory.CreateDirectory("/ALNEREX_DRV2/Apps");
            File.WriteAllText("/ALNEREX_DRV2/Apps/Weigh.exe", "");
            // The current startup entry, which the list shows last and selects.
            File.WriteAllText("/ALNEREX_DRV1/startup.dat", "explorer.exe\r\n");
            try
            {
                frmSelectUpdate form = Show(new frmSelectUpdate());
                ListBox list = Field<ListBox>(form, "lstUpdateFiles");
                string[] items = list.Items.Cast<object>().Select(item => item.ToString()).ToArray();
                Assert.Contains("Apps\\Weigh.exe", items);
                Assert.Equal("explorer.exe", items[items.Length - 1]);
                Assert.Equal(items.Length - 1, list.SelectedIndex);
                Call(form, "HandleDown");
                // Down from the last entry wraps to the first.
                Assert.Equal(0, list.SelectedIndex);

                list.SelectedIndex = Array.IndexOf(items, "Apps\\Weigh.exe");
                M3060.Controls.MsgBox question = null;
                // Enter asks for confirmation in a modal box and blocks. This timer answers Yes
                // from inside that box's loop.
                System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer();
                answer.Interval = 100;
                answer.Tick += delegate
                {
                    question = Application.OpenForms.OfType<M3060.Controls.MsgBox>().LastOrDefault(box => box.Visible);
                    if (question != null)
                    {
                        // Disposed before answering, so no further tick looks for a box.
                        answer.Dispose();
                        question.DialogResult = DialogResult.Yes;
                    }
                };
                answer.Start();
                Key(form, Keys.Enter);
                Assert.NotNull(question);
                // The choice is stored as the first line, with the drive name and backslashes.
                Assert.Equal("ALNEREX_DRV2\\Apps\\Weigh.exe", File.ReadAllLines("/ALNEREX_DRV1/startup.dat")[0]);
                Key(form, Keys.Escape);
                // After a stored choice, Escape closes the screen with Yes.
                Assert.Equal(DialogResult.Yes, form.DialogResult);
            }
            finally
            {
                Directory.Delete("/ALNEREX_DRV2/Apps", true);
                File.Delete("/ALNEREX_DRV1/startup.dat");
            }
        }
    }
}
