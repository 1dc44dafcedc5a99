/*
 * Runs the menu program's main form and its dialogs in-process against the files under
 * /ALNEREX_DRV1, and checks the results on screen, in config.xml, in the SQL CE database and on
 * pseudo serial ports. Tests select list entries and press keys by invoking private handlers
 * through reflection. Choosing an entry that opens a modal dialog blocks until the dialog closes,
 * so every answer is armed beforehand with OnDialog or PickNext, whose timer then acts from inside
 * the dialog's modal loop. The constructor and Dispose delete the files in Written, so each test
 * starts from the program's defaults.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using M3060.Communications;
using M3060.Drivers;
using M3060_Menus;
using OpenNETCF.Windows.Forms;
using Xunit;

namespace M3060.Tests
{
    /// <summary>
    /// The menus (004): the main menu Form1 with the real settings, database and log screens,
    /// driven through its key handlers; the dialogs it opens are answered from within their modal
    /// loops.
    /// </summary>
    public class MenusTests : IDisposable
    {
        /// <summary>
        /// Files the menus create or change in the driver folder; deleting them makes the next
        /// Form1 start from scratch.
        /// </summary>
        private static readonly string[] Written = { "M3060.sdf", "config.xml", "new_config.xml", "ScaleConfig.dat", "IdentConfig.dat",
            "SerialCOM1.dat", "SerialCOM2.dat", "SerialCOM3.dat", "Enet1.dat", "WiFi1.dat" };

        public MenusTests()
        {
            // Cleans up first as well, so files left by a run that never reached Dispose do not
            // carry over.
            Dispose();
            // The menus read their XML files from the program's folder; the runner may load a copy.
            string built = Path.GetDirectoryName(new Uri(typeof(Form1).Assembly.CodeBase).LocalPath);
            string loaded = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
            foreach (string file in new[] { "MenuDependencies.xml", "Config_NA.xml", "Config_EU.xml" })
            {
                // Copies only when the runner loaded the assembly from another folder than the one
                // it was built to; File.Copy overwrites an earlier copy.
                if (built != loaded)
                {
                    File.Copy(Path.Combine(built, file), Path.Combine(loaded, file), true);
                }
            }
        }

        public void Dispose()
        {
            foreach (string file in Written)
            {
                // File.Delete does nothing for a file that is not there, so the same cleanup works
                // before and after a test.
                File.Delete("/ALNEREX_DRV1/" + file);
            }
        }

        internal static object Call(object target, string name, params object[] args)
        {
            // Looks up a non-public instance method on the runtime type; a wrong name leaves
            // GetMethod null and the call throws.
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        internal static T Field<T>(object target, string name)
        {
            // Unlike Call this also finds public fields; the cast throws if the field holds
            // another type.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        private static Form1 Open()
        {
            Form1 menu = new Form1();
            // Show is not modal, so this returns at once, and DoEvents lets the form finish
            // loading before its list is read.
            menu.Show();
            Application.DoEvents();
            return menu;
        }

        private static void Key(Form form, string handler, Keys key)
        {
            // Passes the form as sender and a KeyEventArgs for the key, the way a key release
            // would arrive.
            Call(form, handler, form, new KeyEventArgs(key));
        }

        /// <summary>
        /// Selects the entry whose text starts with caption and presses Enter.
        /// </summary>
        private static void Choose(Form1 menu, string caption)
        {
            ListBox2 list = Field<ListBox2>(menu, "lstItems");
            int i = 0;
            // Takes the first entry with the prefix; with no match, the index runs past the last
            // item and the lookup throws.
            while (!list.Items[i].Text.StartsWith(caption))
            {
                i++;
            }
            list.SelectedIndex = i;
            // If Enter opens a modal dialog, this call returns only after that dialog closes, so
            // its answer must be armed beforehand.
            Key(menu, "Form1_KeyUp", Keys.Enter);
        }

        /// <summary>
        /// Copies the entry texts in list order, so assertions can match whole entries such as
        /// "Baud:  19200".
        /// </summary>
        private static string[] Listed(Form1 menu)
        {
            ListBox2 list = Field<ListBox2>(menu, "lstItems");
            string[] items = new string[list.Items.Count];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = list.Items[i].Text;
            }
            return items;
        }

        /// <summary>
        /// Runs act on the next shown dialog of type T, from within its modal loop. A dialog still
        /// open after 20 s is closed, and the test fails.
        /// </summary>
        private static void OnDialog<T>(Action<T> act) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread even while a modal dialog runs its own
            // message loop, which lets act run inside ShowDialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            int start = Environment.TickCount;
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // The newest one: a box left open by an earlier test comes first.
                T shown = Application.OpenForms.OfType<T>().LastOrDefault(form => form.Visible);
                if (shown != null)
                {
                    // Disposed before act so it fires only once, because act may block in further
                    // dialogs.
                    timer.Dispose();
                    act(shown);
                    return;
                }
                // Subtracting ints keeps the elapsed time right even when TickCount wraps from
                // int.MaxValue to negative.
                if (Environment.TickCount - start > 20000)
                {
                    timer.Dispose();
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form.Modal)
                        {
                            // Setting DialogResult on a modal form ends its ShowDialog, so a
                            // blocked Choose can return before the exception is thrown.
                            form.DialogResult = DialogResult.Abort;
                        }
                    }
                    throw new TimeoutException(typeof(T).Name + " was not shown");
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Rows of the menus' database, read with its own connection.
        /// </summary>
        private static DataTable Query(string sql)
        {
            DataSet rows = new DataSet();
            // Uses a new connection per query and closes it before returning; the filled DataTable
            // stays usable after that.
            using (SqlCeConnection connection = new SqlCeConnection("Data Source='\\ALNEREX_DRV1\\" + M3060Database.DATABASE_NAME + "'"))
            {
                connection.Open();
                new SqlCeDataAdapter(new SqlCeCommand(sql, connection)).Fill(rows, "Rows");
            }
            return rows.Tables["Rows"];
        }

        /// <summary>
        /// Picks text from the shared list picker and presses Enter.
        /// </summary>
        private static void PickNext(string text)
        {
            OnDialog<frmEditEnum>(picker =>
            {
                ListBox2 list = Field<ListBox2>(picker, "lstItems");
                int i = 0;
                // The text must match exactly, leading spaces included, as in " 19200"; with no
                // match the lookup throws inside the timer tick.
                while (list.Items[i].Text != text)
                {
                    i++;
                }
                list.SelectedIndex = i;
                Key(picker, "frmEditEnum_KeyUp", Keys.Enter);
            });
        }

        /// <summary>
        /// A pair of connected pseudo terminals from socat; kill the process to end it.
        /// </summary>
        internal static Process PtyPair(out string first, out string second)
        {
            ProcessStartInfo info = new ProcessStartInfo("socat", "-d -d pty,raw,echo=0 pty,raw,echo=0");
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            Process socat = Process.Start(info);
            // With -d -d socat reports each pty it opens on standard error; the last
            // space-separated word of each of the first two lines is taken as a device path.
            first = socat.StandardError.ReadLine().Split(' ').Last();
            second = socat.StandardError.ReadLine().Split(' ').Last();
            return socat;
        }

        [Fact]
        public void MenusStartAndExitWithDatabaseConfigAndDriverFiles()
        {
            DriverInterface driver = new DriverInterface();
            // The named events exist before the menus open, so a zero-timeout wait can read their
            // state: 0 is expected once each has been set.
            IntPtr entering = driver.ALNEREX_CreateEvent("NOTIFY_ENTER_MENUS_EVENT");
            IntPtr exiting = driver.ALNEREX_CreateEvent("NOTIFY_EXIT_MENUS_EVENT");
            try
            {
                Form1 menu = Open();
                Assert.Equal(0u, driver.ALNEREX_WaitForSingleObject(entering, 0));
                Assert.True(File.Exists("/ALNEREX_DRV1/M3060.sdf"));
                Assert.True(File.Exists("/ALNEREX_DRV1/config.xml"));
                Assert.Equal("CONFIGURATION", Listed(menu)[0]);

                // Escape at the top level must dispose the main form, set the exit event and leave
                // config.xml with a Timeout element.
                Key(menu, "Form1_KeyUp", Keys.Escape);

                Assert.True(menu.IsDisposed);
                Assert.Equal(0u, driver.ALNEREX_WaitForSingleObject(exiting, 0));
                Assert.Contains("<Timeout>", File.ReadAllText("/ALNEREX_DRV1/config.xml"));
                string device, other;
                Process socat = PtyPair(out device, out other);
                // COM1 is mapped through M3060_COM1 to one end of the pty pair, and the port must
                // open at 9600 baud.
                Environment.SetEnvironmentVariable("M3060_COM1", device);
                SerialComm port = new SerialComm();
                Assert.True(port.Init("COM1"));
                Assert.Equal(9600, port.Baud);
                port.DeInit();
                socat.Kill();
            }
            finally
            {
                driver.ALNEREX_CloseHandle(entering);
                driver.ALNEREX_CloseHandle(exiting);
            }
        }
    
        [Fact]
        public void StartupApplicationAnsweredYesSwitchesProgramsOnExit()
        {
            string ran = Path.Combine(Path.GetTempPath(), "apps-ran-" + Guid.NewGuid().ToString("N"));
            // The built program writes "ran" to a temp file unique to this run, which later shows
            // that it was started.
            StartupApplicationTests.BuildExe("/ALNEREX_DRV2/AppsSwitch.exe",
                "class P { static void Main() { System.IO.File.WriteAllText(@\"" + ran + "\", \"ran\"); } }");
            DriverInterface driver = new DriverInterface();
            IntPtr exitRequest = driver.ALNEREX_CreateEvent("EXIT_APPLICATION");
            string directory = Environment.CurrentDirectory;
            // The menus run from the root, where startup.dat's ALNEREX_DRV2\x.exe starts.
            Environment.CurrentDirectory = "/";
            try
            {
                Form1 menu = Open();
                // Armed before Choose: it selects AppsSwitch.exe, arms the Y answer before Enter
                // opens the confirmation box, then leaves the picker with Escape.
                OnDialog<frmSelectUpdate>(picker =>
                {
                    ListBox list = Field<ListBox>(picker, "lstUpdateFiles");
                    list.SelectedIndex = list.Items.Cast<object>().Select(item => item.ToString()).ToList().IndexOf("AppsSwitch.exe");
                    OnDialog<M3060.Controls.MsgBox>(box => Key(box, "MsgBox_KeyUp", Keys.Y));
                    Key(picker, "frmSelectUpdate_KeyUp", Keys.Enter);
                    Key(picker, "frmSelectUpdate_KeyUp", Keys.Escape);
                });
                Choose(menu, "Startup Application");
                // Choosing alone must not signal the exit request: the wait must give 258 here,
                // not the 0 expected after Escape.
                Assert.Equal(258u, driver.ALNEREX_WaitForSingleObject(exitRequest, 0));
                Key(menu, "Form1_KeyUp", Keys.Escape);

                Assert.True(menu.IsDisposed);
                Assert.Equal(0u, driver.ALNEREX_WaitForSingleObject(exitRequest, 0));
                // Polls up to 100 times 100 ms, 10 s in all, for the started program's file.
                for (int i = 0; i < 100 && !File.Exists(ran); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.True(File.Exists(ran), "the chosen program did not start");
            }
            finally
            {
                // Restores the working directory and removes the exe, startup.dat and marker file
                // even after a failed assertion.
                Environment.CurrentDirectory = directory;
                driver.ALNEREX_CloseHandle(exitRequest);
                File.Delete("/ALNEREX_DRV2/AppsSwitch.exe");
                File.Delete("/ALNEREX_DRV1/startup.dat");
                File.Delete(ran);
            }
        }

        [Fact]
        public void EnumAndKeypadEditsReachConfigAndAuditTrail()
        {
            Form1 menu = Open();
            Choose(menu, "CONFIGURATION");
            Choose(menu, "ComPort1");
            // Armed before choosing Baud, the entry that opens the picker; the value's leading
            // space leads to two spaces after the colon in the list.
            PickNext(" 19200");
            Choose(menu, "Baud");
            Assert.Contains("Baud:  19200", Listed(menu));

            // The keypad refuses a port number above 65535 and takes the next entry.
            bool refused = false;
            // The text is set directly and HandleEnter called: 70000 must leave the keypad open
            // with an error naming 65535, then 10002 closes it.
            OnDialog<frmKeypad>(keypad =>
            {
                TextBox text = Field<TextBox>(keypad.keypadControl1, "txtEditField");
                text.Text = "70000";
                Call(keypad.keypadControl1, "HandleEnter");
                refused = keypad.Visible && Field<Label>(keypad.keypadControl1, "lblError").Text.Contains("65535");
                text.Text = "10002";
                Call(keypad.keypadControl1, "HandleEnter");
            });
            // Escape leaves ComPort1 for the level above, so Ethernet can be chosen; choosing Port
            // then opens the keypad answered above.
            Key(menu, "Form1_KeyUp", Keys.Escape);
            Choose(menu, "Ethernet");
            Choose(menu, "Port");
            Assert.True(refused);
            Assert.Contains("Port: 10002", Listed(menu));
            menu.Close();

            string config = File.ReadAllText("/ALNEREX_DRV1/config.xml");
            // The file stores the baud as _19200, while the audit trail keeps " 9600" and "
            // 19200", so both forms are checked.
            Assert.Contains("<Baud Value=\"_19200\" />", config);
            Assert.Contains("<Port Value=\"10002\" />", config);
            DataTable audit = Query("SELECT ParameterID, OldValue, NewValue FROM AuditTrail");
            Assert.Contains(audit.Rows.Cast<DataRow>(), r => r[0].ToString().EndsWith("Baud") && r[1].ToString() == " 9600" && r[2].ToString() == " 19200");
            Assert.Contains(audit.Rows.Cast<DataRow>(), r => r[0].ToString().EndsWith("Port") && r[1].ToString() == "10001" && r[2].ToString() == "10002");
        }

        [Fact]
        public void DhcpHidesAndShowsTheAddressSettings()
        {
            Form1 menu = Open();
            Choose(menu, "CONFIGURATION");
            Choose(menu, "Ethernet");
            Assert.Contains("Gateway: 0.0.0.0", Listed(menu));

            PickNext("Enabled");
            Choose(menu, "DHCP");
            Assert.DoesNotContain(Listed(menu), item => item.StartsWith("IP:") || item.StartsWith("SubnetMask:") || item.StartsWith("Gateway:"));

            PickNext("Disabled");
            Choose(menu, "DHCP");
            Assert.Contains("IP: 192.168.0.1", Listed(menu));
            menu.Close();
        }

        [Fact]
        public void AuditTrailPagesAndPrintsToTheChosenPort()
        {
            Form1 menu = Open();
            // Thirty added rows plus the AUDIT TRAIL CREATED row give the 31 rows expected in the
            // grid.
            for (int i = 1; i <= 30; i++)
            {
                M3060Database.AddAuditTrailRecord(DateTime.Now, "Test.Setting" + i, "old", "new");
            }
            string device, other;
            Process socat = PtyPair(out device, out other);
            Environment.SetEnvironmentVariable("M3060_COM2", device);
            // The printout is read from the other end of the pair that COM2 is mapped to.
            FileStream far = new FileStream(other, FileMode.Open, FileAccess.Read);
            int rows = 0, down = 0, up = 0;
            OnDialog<frmAuditTrail>(trail =>
            {
                DataGrid grid = Field<DataGrid>(trail, "dgAudit");
                rows = ((DataTable)grid.DataSource).Rows.Count;
                Key(trail, "frmDisplayAuditTrail_KeyUp", Keys.PageDown);
                down = grid.CurrentRowIndex;
                Key(trail, "frmDisplayAuditTrail_KeyUp", Keys.PageUp);
                up = grid.CurrentRowIndex;
                // Armed inside the trail dialog because P opens the port picker from there.
                PickNext("COM2");
                Key(trail, "frmDisplayAuditTrail_KeyUp", Keys.P);
                Key(trail, "frmDisplayAuditTrail_KeyUp", Keys.Escape);
            });
            Choose(menu, "LOGS");
            Choose(menu, "Audit Trail");

            Assert.Equal(31, rows);
            // PageDown must move the current row off the top, and PageUp must bring it back to row
            // 0.
            Assert.True(down > 0);
            Assert.Equal(0, up);
            string printed = "";
            byte[] buffer = new byte[4096];
            // Reads until the creation row has arrived; each Read runs on a thread joined for 5 s
            // because a read on the pty blocks until data comes.
            while (!printed.Contains("AUDIT TRAIL CREATED"))
            {
                Thread reader = null;
                int count = 0;
                reader = new Thread(() => count = far.Read(buffer, 0, buffer.Length));
                reader.Start();
                Assert.True(reader.Join(5000), "nothing printed");
                printed += System.Text.Encoding.ASCII.GetString(buffer, 0, count);
            }
            // The CSV header comes first, then record 31, the newest, so the records are printed
            // newest first.
            Assert.StartsWith("RecordID,Date,ParameterID,OldValue,NewValue\r\nRecord Number: 31,", printed);
            Assert.Contains(",Test.Setting30,old,new\r\n", printed);
            far.Close();
            socat.Kill();
            menu.Close();
        }

        [Fact]
        public void ErrorLogShowsDetailsAndClearAllAsksFirst()
        {
            Form1 menu = Open();
            M3060Database.AddErrorLogRecord(20999, M3060Database.ERROR_SEVERITY.WARNING, "Test error message");
            // At USER level there is no Clear All: C neither asks nor clears.
            frmErrorLogViewer user = new frmErrorLogViewer();
            user.AccessLevel = clsMenu.MENU_ACCESS_LEVEL.USER;
            user.Show();
            int logged = Query("SELECT * FROM ErrorLog").Rows.Count;
            bool asked = false;
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer();
            answer.Interval = 50;
            answer.Tick += delegate
            {
                M3060.Controls.MsgBox box = Application.OpenForms.OfType<M3060.Controls.MsgBox>().LastOrDefault(form => form.Visible);
                if (box != null)
                {
                    asked = true;
                    box.DialogResult = DialogResult.Yes;
                }
            };
            answer.Start();
            Key(user, "frmErrorLogViewer_KeyUp", Keys.C);
            answer.Dispose();
            user.Close();
            Assert.False(asked);
            // At this level C must neither ask nor delete a row.
            Assert.Equal(logged, Query("SELECT * FROM ErrorLog").Rows.Count);
            int before = -1, after = -1;
            string details = "";
            OnDialog<frmErrorLogViewer>(viewer =>
            {
                // Opened from the menu, the viewer holds at least the test error and the creation
                // row, whose text the details label shows; C confirmed with Y must empty the grid.
                before = ((DataTable)Field<DataGrid>(viewer, "dgErrorLog").DataSource).Rows.Count;
                details = Field<Label>(viewer, "lblErrorInfo").Text;
                OnDialog<M3060.Controls.MsgBox>(box => Key(box, "MsgBox_KeyUp", Keys.Y));
                Key(viewer, "frmErrorLogViewer_KeyUp", Keys.C);
                after = ((DataTable)Field<DataGrid>(viewer, "dgErrorLog").DataSource).Rows.Count;
                Key(viewer, "frmErrorLogViewer_KeyUp", Keys.Escape);
            });
            Choose(menu, "LOGS");
            Choose(menu, "Error Log");

            Assert.True(before >= 2);
            Assert.Contains("ERROR LOG CREATED", details);
            Assert.Equal(0, after);
            menu.Close();
        }

        [Fact]
        public void MaintenanceLogShowsRowsAndClears()
        {
            Form1 menu = Open();
            M3060Database.AddMaintenanceRecord("Calibration", "ZERO CALIBRATION");
            M3060Database.AddMaintenanceRecord("Calibration", "SPAN CALIBRATION");
            int shown = -1;
            OnDialog<frmMaintenance>(viewer =>
            {
                shown = ((DataTable)Field<DataGrid>(viewer, "dgMaintenance").DataSource).Rows.Count;
                // No answer is armed, so C is expected to clear without asking.
                Key(viewer, "frmMaintenance_KeyUp", Keys.C);
                Key(viewer, "frmMaintenance_KeyUp", Keys.Escape);
            });
            Choose(menu, "LOGS");
            Choose(menu, "Maintenance Log");

            // Shown again after a clear, once new records exist: the grid, its style and the row
            // paged to come back.
            frmMaintenance again = new frmMaintenance();
            M3060Database.AddMaintenanceRecord("Calibration", "ZERO CALIBRATION");
            M3060Database.AddMaintenanceRecord("Calibration", "SPAN CALIBRATION");
            OnDialog<frmMaintenance>(viewer =>
            {
                // Down in this showing must leave row 1 current at the next one, with the grid
                // visible and the no-records label hidden.
                Key(viewer, "frmMaintenance_KeyUp", Keys.Down);
                Key(viewer, "frmMaintenance_KeyUp", Keys.C);
                Key(viewer, "frmMaintenance_KeyUp", Keys.Escape);
            });
            again.ShowDialog();
            M3060Database.AddMaintenanceRecord("Calibration", "ZERO CALIBRATION");
            M3060Database.AddMaintenanceRecord("Calibration", "SPAN CALIBRATION");
            bool grid = false, label = true;
            int row = -1;
            OnDialog<frmMaintenance>(viewer =>
            {
                grid = Field<DataGrid>(viewer, "dgMaintenance").Visible;
                label = Field<Label>(viewer, "lblNoRecords").Visible;
                row = Field<DataGrid>(viewer, "dgMaintenance").CurrentRowIndex;
                Key(viewer, "frmMaintenance_KeyUp", Keys.C);
                Key(viewer, "frmMaintenance_KeyUp", Keys.Escape);
            });
            again.ShowDialog();
            again.Dispose();
            menu.Close();

            Assert.Equal(2, shown);
            // Every showing ended with C, so the table must be empty at the end.
            Assert.Equal(0, Query("SELECT * FROM Maintenance").Rows.Count);
            Assert.True(grid);
            Assert.False(label);
            Assert.Equal(1, row);
        }
    
        [Fact]
        public void CountryCodeChangeLoadsTheCountrysConfiguration()
        {
            Form1 menu = Open();
            Choose(menu, "CONFIGURATION");
            Choose(menu, "CountryCode");
            // Armed only before the second CountryCode choice, the one that opens the picker; EU
            // must then give kg and a comma separator under Scale.
            PickNext("EU");
            Choose(menu, "CountryCode");
            Key(menu, "Form1_KeyUp", Keys.Escape);
            Choose(menu, "Scale");
            Assert.Contains("CalibrationUnits: kg", Listed(menu));
            Assert.Contains("DisplaySeparator: Comma", Listed(menu));
            menu.Close();
        }

        [Fact]
        public void LoadNewConfigurationAppliesNewConfigXml()
        {
            // A minimal file holding only ScaleID; Load New Configuration must apply it to the
            // Identification entries.
            File.WriteAllText("/ALNEREX_DRV1/new_config.xml",
                "<Configuration><Identification><ScaleID Value=\"Scale 42\" /></Identification></Configuration>");
            Form1 menu = Open();
            Choose(menu, "Load New Configuration");
            Choose(menu, "CONFIGURATION");
            Choose(menu, "Identification");
            Assert.Contains("ScaleID: Scale 42", Listed(menu));
            menu.Close();
        }

        [Fact]
        public void FactoryCalibrationShowsTheOptionCardValues()
        {
            string eeprom = Path.Combine(Environment.GetEnvironmentVariable("M3060_STUBS") ?? "/tmp/m3060-stubs", "mee1");
            byte[] image = new byte[64];
            // A 64-byte image for the stub file: a fixed value at offset 0, counts at 4 and 8, a
            // double at 12, zeros after; the dialog must show all three values.
            BitConverter.GetBytes(0xA5A6u).CopyTo(image, 0);
            BitConverter.GetBytes(123456u).CopyTo(image, 4);
            BitConverter.GetBytes(654321u).CopyTo(image, 8);
            BitConverter.GetBytes(0.25).CopyTo(image, 12);
            File.WriteAllBytes(eeprom, image);
            Form1 menu = Open();
            string shown = "";
            OnDialog<M3060.Controls.MsgBox>(box =>
            {
                shown = Field<TextBox>(box, "txtPrompt").Text;
                Key(box, "MsgBox_KeyUp", Keys.Escape);
            });
            Choose(menu, "CALIBRATION");
            Choose(menu, "Factory Calibration");
            menu.Close();
            File.Delete(eeprom);

            Assert.Contains("Zero Counts: 123456", shown);
            Assert.Contains("Factor Counts: 654321", shown);
            Assert.Contains("Factor: 0.25", shown);
        }

        [Fact]
        public void ResetItemsAskAndClearTheAuditTrailAndLoadLogs()
        {
            // The driver's update loop counts an overload and an underload.
            string stubs = Environment.GetEnvironmentVariable("M3060_STUBS") ?? "/tmp/m3060-stubs";
            // Removed first so that state saved by an earlier test does not carry over.
            File.Delete(Path.Combine(stubs, "scale"));
            DriverInterface driver = new DriverInterface();
            IntPtr update = driver.ALNEREX_CreateEvent("UPDATE_DISPLAY_EVENT");
            int over = 0, under = 0;
            foreach (string load in new[] { "1000000", "-1000" })
            {
                File.WriteAllText(Path.Combine(stubs, "weight"), load);
                // Waits up to 100 times 50 ms per load until the counters reach 1 after the
                // overload and 2 after the underload, or until reading them fails.
                for (int i = 0; i < 100 && Persist.GetOverUnderCounters(ref over, ref under) && over + under < (load == "-1000" ? 2 : 1); i++)
                {
                    Thread.Sleep(50);
                }
            }
            driver.ALNEREX_CloseHandle(update);
            File.Delete(Path.Combine(stubs, "weight"));
            Form1 menu = Open();
            // Database rows for an overload and an underload, which the reset must remove from the
            // OverLoad and UnderLoad tables.
            M3060Database.AddOverLoadRecord(10500, 1);
            M3060Database.AddUnderLoadRecord(-3, 1);
            // Y is armed before each reset entry, because each asks before clearing.
            OnDialog<M3060.Controls.MsgBox>(box => Key(box, "MsgBox_KeyUp", Keys.Y));
            Choose(menu, "LOGS");
            Choose(menu, "Reset Audit Trail");
            Assert.Equal(0, Query("SELECT * FROM AuditTrail").Rows.Count);
            Key(menu, "Form1_KeyUp", Keys.Escape);
            Choose(menu, "DIAGNOSTICS");
            string counted = "";
            OnDialog<M3060.Controls.MsgBox>(box =>
            {
                counted = Field<TextBox>(box, "txtPrompt").Text;
                Key(box, "MsgBox_KeyUp", Keys.Escape);
            });
            Choose(menu, "Over/Under Counters");
            // The prompt lists both counts, joined by CRLF.
            Assert.Equal("Overloads: 1\r\nUnderloads: 1", counted);
            OnDialog<M3060.Controls.MsgBox>(box => Key(box, "MsgBox_KeyUp", Keys.Y));
            Choose(menu, "Reset Over/Under Counters");
            Assert.Equal(0, Query("SELECT * FROM OverLoad").Rows.Count + Query("SELECT * FROM UnderLoad").Rows.Count);
            string counters = "";
            OnDialog<M3060.Controls.MsgBox>(box =>
            {
                counters = Field<TextBox>(box, "txtPrompt").Text;
                Key(box, "MsgBox_KeyUp", Keys.Escape);
            });
            Choose(menu, "Over/Under Counters");
            Assert.Equal("Overloads: 0\r\nUnderloads: 0", counters);
            menu.Close();
        }
    
        [Fact]
        public void FinishedZeroCalibrationIsStoredAndNotedAbortedOneRecalled()
        {
            // Zero taken with 5 on the scale is stored; one taken with 7 and aborted is recalled.
            string stubs = Environment.GetEnvironmentVariable("M3060_STUBS") ?? "/tmp/m3060-stubs";
            File.Delete(Path.Combine(stubs, "scale"));
            File.Delete("/ALNEREX_DRV1/calib.dat");
            File.WriteAllText(Path.Combine(stubs, "weight"), "5");
            Form1 menu = Open();
            Action<frmCalibration> zero = calibration =>
            {
                Key(calibration, "frmCalibration_KeyUp", Keys.Enter);
                // Enter starts the zero; the private m_ZeroState is polled by name up to 500 times
                // 20 ms, with the queue pumped so the form can advance.
                for (int i = 0; i < 500 && Field<object>(calibration, "m_ZeroState").ToString() != "FINISHING"; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
            };
            OnDialog<frmCalibration>(calibration =>
            {
                zero(calibration);
                // Enter at FINISHING stores the zero taken at weight 5; Escape in the second run
                // aborts the one taken at 7.
                Key(calibration, "frmCalibration_KeyUp", Keys.Enter);
            });
            Choose(menu, "CALIBRATION");
            Choose(menu, "Zero");

            File.WriteAllText(Path.Combine(stubs, "weight"), "7");
            OnDialog<frmCalibration>(calibration =>
            {
                zero(calibration);
                Key(calibration, "frmCalibration_KeyUp", Keys.Escape);
            });
            Choose(menu, "Zero");
            menu.Close();
            DriverInterface driver = new DriverInterface();
            byte[] data = new byte[81];
            driver.ALNEREX_CreateFile("SCL1:");
            // Reads 81 bytes from SCL1: with control code 2 after the menus have closed; the first
            // eight bytes must hold 2.0.
            driver.ALNEREX_DeviceIoControl(2, null, 0, data, 81);
            driver.ALNEREX_CloseHandle();
            File.Delete(Path.Combine(stubs, "weight"));
            File.Delete("/ALNEREX_DRV1/calib.dat");

            Assert.Equal(2.0, BitConverter.ToDouble(data, 0));
            DataTable audit = Query("SELECT OldValue, NewValue FROM AuditTrail WHERE ParameterID = 'Calibration Zero Counts'");
            // Only the finished run may leave records: one audit row with differing counts and one
            // ZERO CALIBRATION maintenance row.
            Assert.Equal(1, audit.Rows.Count);
            Assert.NotEqual(audit.Rows[0][0], audit.Rows[0][1]);
            DataTable log = Query("SELECT Description, Info FROM Maintenance");
            Assert.Equal(1, log.Rows.Count);
            Assert.Equal("ZERO CALIBRATION", log.Rows[0][1]);
        }

        [Fact]
        public void DatabaseKeepsTheNewestMaintenanceRowsAndUpgradesAnOlderFile()
        {
            Form1 menu = Open();
            // The bound is inclusive, so MAX_MAINTENANCE_RECORDS + 1 rows are added; the oldest,
            // CALIBRATION 0, must be dropped and the newest kept.
            for (int i = 0; i <= M3060Database.MAX_MAINTENANCE_RECORDS; i++)
            {
                M3060Database.AddMaintenanceRecord("Calibration", "CALIBRATION " + i);
            }
            menu.Close();
            DataTable log = Query("SELECT Info FROM Maintenance");
            Assert.Equal(M3060Database.MAX_MAINTENANCE_RECORDS, log.Rows.Count);
            Assert.Contains(log.Rows.Cast<DataRow>(), r => (string)r[0] == "CALIBRATION " + M3060Database.MAX_MAINTENANCE_RECORDS);
            Assert.DoesNotContain(log.Rows.Cast<DataRow>(), r => (string)r[0] == "CALIBRATION 0");

            // A file of the older layout: no ActualPieces column, narrower text columns.
            string path = "\\ALNEREX_DRV1\\" + M3060Database.DATABASE_NAME;
            // The database is replaced by a file of the older layout before UpgradeDB runs on it.
            File.Delete("/ALNEREX_DRV1/" + M3060Database.DATABASE_NAME);
            new SqlCeEngine("Data Source=" + path).CreateDatabase();
            string[] columns = { "ProNumber", "ScaleID", "CarriageID", "SiteID", "ForkLiftID", "EmployeeID", "Length", "Width", "Height",
                "User1", "User2", "User3", "User4", "User5", "User6", "TareDescription", "UnitOfMeasure" };
            using (SqlCeConnection connection = new SqlCeConnection("Data Source=" + path))
            {
                connection.Open();
                foreach (string sql in new[] {
                    "CREATE TABLE Transactions (ID int IDENTITY (1,1) NOT NULL CONSTRAINT PK_Transactions PRIMARY KEY, " + string.Join(", ", columns.Select(c => c + " nvarchar (20)")) + ")",
                    "CREATE TABLE Accumulator (RecordID int IDENTITY (1,1) NOT NULL CONSTRAINT PK_Accumulator PRIMARY KEY, ProNumber nvarchar (20))",
                    "CREATE TABLE AuditTrail (RecordID int IDENTITY (1,1) NOT NULL CONSTRAINT PK_AuditTrail PRIMARY KEY, ParameterID nvarchar (40), DateAndTime datetime, OldValue nvarchar (20), NewValue nvarchar (20))",
                    "INSERT INTO Transactions (User2) VALUES ('12')" })
                {
                    new SqlCeCommand(sql, connection).ExecuteNonQuery();
                }
            }
            // A failed step shows a message box; it is closed so that the checks below report it.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
            closer.Interval = 500;
            closer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                {
                    box.Close();
                }
            };
            closer.Start();
            M3060Database.UpgradeDB(path);
            closer.Dispose();
            // 32-character values are longer than the older nvarchar (20) columns; the add must
            // still succeed after the upgrade.
            bool wide = M3060Database.AddAuditTrailRecord(DateTime.Now, "Upgrade", new string('o', 32), new string('n', 32));
            M3060Database.CloseDB();

            // The upgrade must carry User2's "12" into ActualPieces, record version 1.0 and log
            // one DATABASE UPGRADED row.
            Assert.Equal("12", Query("SELECT ActualPieces FROM Transactions").Rows[0][0]);
            Assert.Equal(1.0, Query("SELECT DatabaseVersion FROM DatabaseVersion").Rows[0][0]);
            Assert.Equal(1, Query("SELECT * FROM AuditTrail WHERE ParameterID = 'DATABASE UPGRADED'").Rows.Count);
            Assert.True(wide);
        }
    }
}
