/*
 * Main menu of the settings program. Each level of the menu tree is shown in lstItems.
 * m_ListedItems holds the visible items in the same order as the list, so a list index leads
 * straight to its clsMenu. Enter either descends into a submenu (pushing the current one onto
 * m_ParentMenus), runs the item's Command, or edits a setting in m_Config. Escape pops back up a
 * level, or closes the form at the top. A one-shot 50 ms timer refreshes the more-up and more-down
 * arrows after the list changes. Picture-key presses are acted on only between a Paint and the
 * next Deactivate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using M3060.Communications;
using M3060.Controls;
using M3060.Drivers;
using M3060.Security;

namespace M3060_Menus
{
    /// <summary>
    /// Main menu. On Load it tells the weighing program, opens the database and the configuration
    /// and builds the menu tree: a submenu per setting group with an item per setting, and the
    /// calibration, diagnostics and log screens. On Closing it logs the changes, saves config.xml
    /// and the driver files and tells the weighing program again; when the Startup Application
    /// form was answered Yes, it then switches to the chosen program.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// A folder at the file-system root; Load joins it with M3060Database.DATABASE_NAME to get
        /// the database path.
        /// </summary>
        private const string DATABASE_FOLDER = "\\ALNEREX_DRV1\\";

        /// <summary>
        /// The working copy: every edit, command and new-configuration load in this session writes
        /// here. It is saved when the form closes.
        /// </summary>
        private ConfigSettings m_Config = new ConfigSettings();
        /// <summary>
        /// The settings as loaded, compared with m_Config on exit for the audit trail.
        /// </summary>
        private ConfigSettings m_OldConfig = new ConfigSettings();
        /// <summary>
        /// Loaded once in Load. It is applied to the whole tree after bulk changes, and updated by
        /// setting tag after each single edit.
        /// </summary>
        private MenuDependencies m_MenuDependencies = new MenuDependencies();
        /// <summary>
        /// A single enum editor, reused for every enum setting and handed to the audit trail
        /// screen. It is disposed only in Form1_Closing.
        /// </summary>
        private frmEditEnum m_FrmEditEnum = new frmEditEnum();

        /// <summary>
        /// m_ParentMenus is empty exactly when m_CurrentMenu is the root: a push happens only on
        /// descent and a pop only on escape.
        /// </summary>
        private clsMenu m_RootMenu;
        private clsMenu m_CurrentMenu;
        private Stack<clsMenu> m_ParentMenus = new Stack<clsMenu>();
        /// <summary>
        /// The visible items of m_CurrentMenu, in list order.
        /// </summary>
        private List<clsMenu> m_ListedItems = new List<clsMenu>();

        /// <summary>
        /// Set by Form1_Paint and cleared by Form1_Deactivate. While it is false, the picture keys
        /// neither change image nor act.
        /// </summary>
        private bool m_ButtonsAlive = false;
        /// <summary>
        /// The Startup Application form's answer: Yes switches to the chosen program on exit.
        /// </summary>
        private DialogResult m_SwitchApplication = DialogResult.Cancel;

        public Form1()
        {
            InitializeComponent();
        }

        #region Start and exit

        private void Form1_Load(object sender, EventArgs e)
        {
            Persist.NotifyUserApplicationEnteringMenus();
            M3060Database.OpenDB(DATABASE_FOLDER + M3060Database.DATABASE_NAME);
            // The same file is loaded twice into separate objects. m_OldConfig is never edited, so
            // the comparison on exit covers everything changed during the session, including a
            // loaded new configuration.
            m_Config.LoadConfig();
            m_OldConfig.LoadConfig();

            Assembly a = Assembly.GetExecutingAssembly();
            // Each resource name is the default namespace followed by the embedded file name, and
            // it must match exactly.
            pbUp.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.uparrowa.jpg"));
            pbUpClicked.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.uparrowb.jpg"));
            pbDown.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.downarrowa.jpg"));
            pbDownClicked.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.downarrowb.jpg"));
            pbEsc.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.esca.jpg"));
            pbEscClicked.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.escb.jpg"));
            pbEnter.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.entera.jpg"));
            pbEnterClicked.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.enterb.jpg"));
            pbMoreDown.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.moredown.jpg"));
            pbMoreUp.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.moreup.jpg"));
            m_FrmEditEnum.InitGraphics();

            // The tree must exist before dependencies can be applied to it. ShowMenu(null) then
            // selects the root's first visible item.
            m_RootMenu = BuildMenu();
            m_MenuDependencies.LoadMenuDependencies();
            m_MenuDependencies.ApplyDependencies(m_Config, m_RootMenu);
            m_CurrentMenu = m_RootMenu;
            ShowMenu(null);
        }

        private void Form1_Closing(object sender, CancelEventArgs e)
        {
            // This and the pruning below both run while the database is still open, before
            // CloseDB.
            ConfigSettings.LogConfigChanges(m_Config, m_OldConfig);
            m_Config.SaveConfig();
            // Every driver file is rewritten on each exit, whether or not its settings changed.
            Persist.SaveScaleConfigFile(m_Config);
            Persist.SaveIdentificationConfigFile(m_Config);
            // The weighing program reads these back by the port names COM1 to COM3.
            Persist.SaveSerialConfigFile("COM1", m_Config.m_ComPort1Configuration);
            Persist.SaveSerialConfigFile("COM2", m_Config.m_ComPort2Configuration);
            Persist.SaveSerialConfigFile("COM3", m_Config.m_ComPort3Configuration);
            Persist.SaveEthernetConfigFile(m_Config.m_EthernetConfiguration);
            Persist.SaveWifiConfigFile(m_Config.m_WiFiConfiguration);
            M3060Database.PruneAuditTrailRecords();
            M3060Database.CloseDB();
            // This notice is sent only after every file above is written and the database is
            // closed.
            Persist.NotifyUserApplicationExitingMenus();
            m_FrmEditEnum.Dispose();
            // The program switch is the last step, after the menus' own shutdown work is done.
            if (m_SwitchApplication == DialogResult.Yes)
            {
                SwitchApplication();
            }
        }

        /// <summary>
        /// Asks the running program to exit, as the updater does, then starts the one that
        /// startup.dat names (a full path, or "ALNEREX_DRV2\x.exe" from the root).
        /// </summary>
        private static void SwitchApplication()
        {
            DriverInterface driver_inf = new DriverInterface();
            // Signals the named event and releases the handle straight away. It does not wait for
            // the other program to exit before starting the next one.
            IntPtr hEvent = driver_inf.ALNEREX_CreateEvent("EXIT_APPLICATION");
            driver_inf.ALNEREX_SetEvent(hEvent);
            driver_inf.ALNEREX_CloseHandle(hEvent);
            // Any failure here is swallowed, so the menus close without starting anything.
            // Examples are a missing startup.dat, or an empty one, where ReadLine gives null and
            // Process.Start fails.
            try
            {
                using (StreamReader sr = new StreamReader("\\ALNEREX_DRV1\\startup.dat"))
                {
                    Process.Start(sr.ReadLine());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Settings are tagged "group.setting", e.g. "Ethernet.DHCP", as MenuDependencies.xml
        /// names them.
        /// </summary>
        private clsMenu BuildMenu()
        {
            clsMenu configuration = new clsMenu("CONFIGURATION");

            // Each public instance field of ConfigSettings becomes one submenu of CONFIGURATION.
            foreach (FieldInfo group in typeof(ConfigSettings).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // For example, "m_EthernetConfiguration" becomes "Ethernet". Both Replace calls
                // remove every occurrence, not only a prefix or suffix.
                string group_name = group.Name.Replace("m_", "").Replace("Configuration", "");
                clsMenu group_menu = new clsMenu(group_name);
                // The settings of a group are the non-public instance fields of its class.
                FieldInfo[] members = group.FieldType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

                // As in ConfigSettings, a settings class with no fields of its own is read
                // through its base type.
                if (members.Length == 0)
                {
                    // Only one level of base type is searched. If that level has no fields either,
                    // the group shows as an empty submenu.
                    members = group.FieldType.BaseType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                }
                foreach (FieldInfo member in members)
                {
                    string name = member.Name.Replace("m_", "");
                    // For example, field m_DHCP of m_EthernetConfiguration gives caption "DHCP",
                    // tag "Ethernet.DHCP", object "m_EthernetConfiguration" and member "m_DHCP".
                    // With no Command, HandleEnter sends it to EditSetting.
                    group_menu.Items.Add(new clsMenu(name, group_name + "." + name, group.Name, member.Name));
                }
                configuration.Items.Add(group_menu);
            }

            // The fixed branches run their actions through HandleEnter. Factory Zero and Factory
            // Span reuse the ZERO and SPAN actions at FACTORY access level. Startup Application
            // stores its dialog result for Form1_Closing to act on.
            return new clsMenu("MAIN MENU",
                configuration,
                new clsMenu("CALIBRATION",
                    new clsMenu("Zero", () => Calibrate(frmCalibration.ACTION.ZERO, "ZERO CALIBRATION")),
                    new clsMenu("Span", () => Calibrate(frmCalibration.ACTION.SPAN, "SPAN CALIBRATION")),
                    new clsMenu("View", () => Calibrate(frmCalibration.ACTION.VIEW, "VIEW WEIGHT")),
                    new clsMenu("Span Adjust", () => Calibrate(frmCalibration.ACTION.SPAN_ADJUST, "SPAN ADJUST")),
                    new clsMenu("Factory Zero", () => Calibrate(frmCalibration.ACTION.ZERO, "FACTORY ZERO", clsMenu.MENU_ACCESS_LEVEL.FACTORY)),
                    new clsMenu("Factory Span", () => Calibrate(frmCalibration.ACTION.SPAN, "FACTORY SPAN", clsMenu.MENU_ACCESS_LEVEL.FACTORY)),
                    new clsMenu("Factory Calibration", ShowFactoryCalibration),
                    new clsMenu("Restore Calibration", Persist.RestoreCalibrationInOS)),
                new clsMenu("DIAGNOSTICS",
                    new clsMenu("Scale", () => ShowForm(new frmAnalogCardDiag())),
                    new clsMenu("COM1", () => DiagnoseComPort("COM1")),
                    new clsMenu("COM2", () => DiagnoseComPort("COM2")),
                    new clsMenu("COM3", () => DiagnoseComPort("COM3")),
                    new clsMenu("Ethernet", DiagnoseEthernet),
                    new clsMenu("Keypad", () => ShowForm(new frmKeypadDiag())),
                    new clsMenu("Seal Switch", () => ShowForm(new frmSealSwitchDiag())),
                    new clsMenu("Touchscreen", () => ShowForm(new frmTouchDiag())),
                    new clsMenu("Trips", () => ShowForm(new frmTripsDiag())),
                    new clsMenu("Over/Under Counters", ShowOverUnderCounters),
                    new clsMenu("Reset Over/Under Counters", ResetOverUnderCounters)),
                new clsMenu("LOGS",
                    new clsMenu("Audit Trail", () => ShowForm(new frmAuditTrail(m_FrmEditEnum, m_Config))),
                    new clsMenu("Error Log", ShowErrorLog),
                    new clsMenu("Maintenance Log", () => ShowForm(new frmMaintenance())),
                    new clsMenu("Reset Audit Trail", ResetAuditTrail)),
                new clsMenu("Date and Time", SetDateTime),
                new clsMenu("Speaker Volume", SetSpeakerVolume),
                new clsMenu("Startup Application", () => m_SwitchApplication = ShowForm(new frmSelectUpdate())),
                new clsMenu("Load New Configuration", LoadNewConfiguration),
                new clsMenu("About", () => ShowForm(new frmAbout())));
        }

        #endregion

        #region Menu list

        /// <summary>
        /// Lists the visible items of m_CurrentMenu with selected (or else the first) selected.
        /// </summary>
        private void ShowMenu(clsMenu selected)
        {
            lblMenuTitle.Text = m_CurrentMenu.Caption;
            lblMenuTitle.Invalidate();
            // Both lists are rebuilt together and hidden items are skipped in both, so lstItems
            // index i always means m_ListedItems[i].
            m_ListedItems.Clear();
            lstItems.Items.Clear();

            foreach (clsMenu item in m_CurrentMenu.Items)
            {
                if (item.IsVisible)
                {
                    m_ListedItems.Add(item);
                    if (item.ConfigObject != null)
                    {
                        // The value is read fresh from m_Config, so a setting shows its latest
                        // value each time the menu is redrawn.
                        lstItems.Items.Add(item.Caption + ": " + m_Config.LookupValue(item.ConfigObject, item.ConfigMember));
                    }
                    else
                    {
                        lstItems.Items.Add(item.Caption);
                    }
                }
            }

            if (m_ListedItems.Count > 0)
            {
                // IndexOf gives -1 when selected is null or is now hidden. Max turns that into 0,
                // the first item.
                lstItems.SelectedIndex = Math.Max(0, m_ListedItems.IndexOf(selected));
            }
            // The arrow images are refreshed on the timer's next tick, once the list has settled.
            tmrUpdate.Enabled = true;
        }

        private void HandleEnter()
        {
            int index = lstItems.SelectedIndex;

            // SelectedIndex is -1 when the list is empty, so Enter does nothing there.
            if (index < 0 || index >= m_ListedItems.Count)
            {
                return;
            }

            clsMenu item = m_ListedItems[index];
            // An item counts as a submenu whenever its Items is non-null.
            if (item.Items != null)
            {
                m_ParentMenus.Push(m_CurrentMenu);
                m_CurrentMenu = item;
                ShowMenu(null);
                return;
            }

            if (item.Command != null)
            {
                item.Command();
            }
            else
            {
                EditSetting(item);
            }
            // Keys come back here once the screen opened for the item is closed.
            this.Focus();
            // The list is rebuilt because a command or an edit can change values and visibility.
            // The same item is selected again, or the first item if it is now hidden.
            ShowMenu(item);
        }

        /// <summary>
        /// Goes up one level; at the top, closes the menus.
        /// </summary>
        private void HandleEscape()
        {
            if (m_ParentMenus.Count == 0)
            {
                Close();
                return;
            }

            // Remembering the submenu lets the parent list reselect the entry the user came from.
            clsMenu item = m_CurrentMenu;
            m_CurrentMenu = m_ParentMenus.Pop();
            ShowMenu(item);
        }

        private void HandleUp()
        {
            // Up and Down stop at the ends of the list; they do not wrap around.
            if (lstItems.SelectedIndex > 0)
            {
                lstItems.SelectedIndex = lstItems.SelectedIndex - 1;
            }
            tmrUpdate.Enabled = true;
        }

        private void HandleDown()
        {
            if (lstItems.SelectedIndex < lstItems.Items.Count - 1)
            {
                lstItems.SelectedIndex = lstItems.SelectedIndex + 1;
            }
            tmrUpdate.Enabled = true;
        }

        private void ShowScrollButtons()
        {
            int i = lstItems.TopIndex;
            // The number of whole rows that fit. For example, a 308-pixel client area with
            // 44-pixel items gives 7.
            int ListBoxMaxVisibleItems = lstItems.ClientSize.Height / lstItems.ItemHeight;

            pbMoreUp.Visible = (i > 0);
            // With 10 items and 7 rows: a top index of 0 gives 10 > 7, so the down arrow shows; a
            // top index of 3 gives 10 > 10, so it hides.
            pbMoreDown.Visible = (lstItems.Items.Count > i + ListBoxMaxVisibleItems);
        }

        #endregion

        #region Settings

        /// <summary>
        /// Edits one setting by its type: enums from a list, Booleans toggled, the rest on the
        /// keypad. Then applies the menu dependencies of the new value.
        /// </summary>
        private void EditSetting(clsMenu item)
        {
            // The setting's type name, such as "Enum", "Boolean" or "IpAddress", chooses the
            // editor.
            string type = m_Config.LookupObject(item.ConfigObject, item.ConfigMember);
            // The value before the edit, used to detect a country code change.
            string old_value = m_Config.LookupValue(item.ConfigObject, item.ConfigMember);

            if (type == "Enum")
            {
                m_FrmEditEnum.Caption = item.Caption;
                m_FrmEditEnum.EnumList = m_Config.LookupEnumList(item.ConfigObject, item.ConfigMember);
                m_FrmEditEnum.CurrentValue = m_Config.LookupEnumValue(item.ConfigObject, item.ConfigMember);
                if (m_FrmEditEnum.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // ReturnValue is an index into EnumList; the chosen entry at that index is what
                // gets saved.
                m_Config.SaveEnumValue(item.ConfigObject, item.ConfigMember, m_FrmEditEnum.EnumList[m_FrmEditEnum.ReturnValue]);
            }
            else if (type == "Boolean")
            {
                // Booleans are flipped with no dialog. Every Enter on one therefore counts as a
                // change and goes on to the dependency update.
                m_Config.SaveValue(item.ConfigObject, item.ConfigMember, (!m_Config.LookupBooleanValue(item.ConfigObject, item.ConfigMember)).ToString());
            }
            else if (!EditValue(item, type))
            {
                // A cancelled keypad leaves the setting and its dependencies untouched.
                return;
            }

            string value = m_Config.LookupValue(item.ConfigObject, item.ConfigMember);
            // The value is read back after saving, so dependencies see the stored text rather than
            // what was typed.
            m_MenuDependencies.UpdateDependencies(m_Config, m_RootMenu, item.Tag, value);

            if (item.ConfigMember == "m_CountryCode" && value != old_value)
            {
                // A changed country code reloads the country settings, which can alter many
                // fields, so dependencies are re-applied across the whole tree.
                m_Config.LoadCountryCodeConfig(m_Config.m_CountryCodeConfiguration.CountryCode);
                m_MenuDependencies.ApplyDependencies(m_Config, m_RootMenu);
            }
            else if (item.ConfigMember == "m_CustomNumber")
            {
                // Runs on every save of this member, even when the value is unchanged.
                Persist.setCalibrationConfigCode(m_Config.m_ScaleConfiguration.CustomNumber);
            }
        }

        /// <summary>
        /// Enters a value on the keypad, which refuses values outside the type's range. Passwords
        /// and keys are stored encrypted, as the configuration holds them.
        /// </summary>
        private bool EditValue(clsMenu item, string type)
        {
            // These defaults mean a plain string entry limited to the database's string length.
            // Unsigned types keep min at 0.
            M3060.Configuration.DATA_TYPE data_type = M3060.Configuration.DATA_TYPE.STRING;
            M3060.Configuration.FIELD_TYPE field_type = M3060.Configuration.FIELD_TYPE.String;
            double max = 0;
            double min = 0;
            int max_length = M3060Database.DATABASE_STRING_LENGTH;
            int min_length = 0;
            string units = "";
            // Every setting in the password group is encrypted, whatever its type.
            bool encrypted = (type == "WepKey" || type == "EncryptedString" || item.ConfigObject == "m_PasswordConfiguration");

            switch (type)
            {
                case "Byte":
                    field_type = M3060.Configuration.FIELD_TYPE.Byte;
                    max = byte.MaxValue;
                    break;
                case "UInt16":
                    field_type = M3060.Configuration.FIELD_TYPE.UInt16;
                    max = ushort.MaxValue;
                    break;
                case "UInt32":
                    field_type = M3060.Configuration.FIELD_TYPE.UInt32;
                    max = uint.MaxValue;
                    break;
                case "Int32":
                    field_type = M3060.Configuration.FIELD_TYPE.Int32;
                    max = int.MaxValue;
                    min = int.MinValue;
                    break;
                case "Single":
                case "Double":
                    field_type = (type == "Single") ? M3060.Configuration.FIELD_TYPE.Single : M3060.Configuration.FIELD_TYPE.Double;
                    // Single and Double share the float range, so a Double setting cannot be
                    // entered beyond about ±3.4e38.
                    max = float.MaxValue;
                    min = -float.MaxValue;
                    break;
                case "IpAddress":
                    data_type = M3060.Configuration.DATA_TYPE.NUMERIC;
                    max_length = 15;
                    min_length = 7;
                    break;
                case "WepKey":
                    data_type = M3060.Configuration.DATA_TYPE.WEP;
                    break;
                case "EncryptedString":
                    data_type = M3060.Configuration.DATA_TYPE.ENCRYPTEDSTRING;
                    break;
            }
            if (item.ConfigObject == "m_PasswordConfiguration")
            {
                // Set after the switch, so the password data type overrides whatever the type case
                // chose.
                data_type = M3060.Configuration.DATA_TYPE.PASSWORD;
            }
            if (item.ConfigMember == "m_Capacity" || item.ConfigMember == "m_CalibrationWeight")
            {
                units = m_Config.LookupUnits();
            }

            frmKeypad keypad = new frmKeypad();
            // The prompt timeout is multiplied by 1000, so 30 becomes 30000. Encrypted settings
            // start blank instead of showing their stored text.
            keypad.keypadControl1.Init(data_type, field_type, max, min, max_length, min_length,
                m_Config.m_TimeoutConfiguration.PromptTimeout * 1000, units, null,
                encrypted ? "" : m_Config.LookupValue(item.ConfigObject, item.ConfigMember));
            bool entered = (keypad.ShowDialog() == DialogResult.OK);
            // Read before Dispose releases the keypad.
            string value = keypad.keypadControl1.ReturnValue;
            keypad.Dispose();

            if (entered)
            {
                m_Config.SaveValue(item.ConfigObject, item.ConfigMember, encrypted ? Encryption.Encrypt(value) : value);
            }
            return entered;
        }

        private void LoadNewConfiguration()
        {
            if (m_Config.LoadNewConfig())
            {
                // Only a successful load re-applies dependencies. On failure m_Config is left as
                // LoadNewConfig leaves it.
                m_MenuDependencies.ApplyDependencies(m_Config, m_RootMenu);
            }
            else
            {
                ShowMessage("LOAD CONFIGURATION", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Error, "new_config.xml could not be loaded.");
            }
        }

        private void SetDateTime()
        {
            frmDateTime frm = new frmDateTime();
            frm.Caption = "SET DATE AND TIME";
            frm.Displayable = m_Config.m_MiscellaneousConfiguration.DateTimeDisplayable;
            frm.ShowDialog();
            // Copied back however the dialog was closed, unlike the volume below, which is kept
            // only on OK.
            m_Config.m_MiscellaneousConfiguration.DateTimeDisplayable = frm.Displayable;
            frm.Dispose();
        }

        private void SetSpeakerVolume()
        {
            frmSpeakerVolume frm = new frmSpeakerVolume();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                m_Config.m_MiscellaneousConfiguration.SpeakerVolume = frm.Volume;
            }
            frm.Dispose();
        }

        #endregion

        #region Calibration, diagnostics and logs

        private DialogResult ShowForm(Form form)
        {
            // The form is disposed after it closes, so callers must not touch it afterwards; its
            // result is passed back.
            DialogResult result = form.ShowDialog();
            form.Dispose();
            return result;
        }

        private DialogResult ShowMessage(string title, MsgBox.MsgBoxButtons buttons, MsgBox.MsgBoxIconEnumerations icon, string prompt)
        {
            MsgBox msg = new MsgBox();
            msg.Init(title, buttons, icon, prompt, MsgBox.MSG_DISPLAY_NO_TIMEOUT);
            DialogResult result = msg.ShowDialog();
            msg.Dispose();
            return result;
        }

        /// <summary>
        /// A finished zero or span calibration is stored by the driver (its changes go to the
        /// audit trail) and noted in the maintenance log; an aborted one is recalled.
        /// </summary>
        private void Calibrate(frmCalibration.ACTION action, string caption, clsMenu.MENU_ACCESS_LEVEL level = clsMenu.MENU_ACCESS_LEVEL.NONE)
        {
            frmCalibration frm = new frmCalibration();
            frm.Action = action;
            frm.Caption = caption;
            frm.Config = m_Config;
            frm.AccessLevel = level;
            DialogResult result = ShowForm(frm);

            // VIEW and SPAN_ADJUST results are not acted on here. The factory entries use ZERO and
            // SPAN, so they follow this same save-or-recall path.
            if (action == frmCalibration.ACTION.ZERO || action == frmCalibration.ACTION.SPAN)
            {
                if (result == DialogResult.OK)
                {
                    // SaveCalFile does not use its scale argument.
                    Persist.SaveCalFile(null);
                    // The caption in the maintenance record tells factory calibrations apart from
                    // normal ones.
                    M3060Database.AddMaintenanceRecord("Calibration", caption);
                }
                else
                {
                    Persist.recallCalibration();
                }
            }
        }

        private void ShowFactoryCalibration()
        {
            Persist.FactoryScaleCalibration factory_cal = new Persist.FactoryScaleCalibration();
            // The structure is filled in through ref; the message shows the values exactly as read
            // from the option card.
            Persist.LoadFactoryCal_OptionCard(ref factory_cal);
            ShowMessage("FACTORY CALIBRATION", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Info,
                "Zero Counts: " + factory_cal.factoryCalZeroCounts + "\r\nFactor Counts: " + factory_cal.factoryCalFactorCounts +
                "\r\nFactor: " + factory_cal.factoryCalFactor + "\r\nZero: " + factory_cal.factoryCalZero);
        }

        private void DiagnoseComPort(string port)
        {
            frmComDiagnostics frm = new frmComDiagnostics();
            frm.Config = m_Config;
            frm.CaptionString = port + " DIAGNOSTICS";
            ShowForm(frm);
        }

        private void DiagnoseEthernet()
        {
            frmEthernetDiagnostics frm = new frmEthernetDiagnostics();
            // The printer link is initialised before the diagnostics form opens.
            frm.printer = new PrintEthernet();
            frm.printer.Init();
            ShowForm(frm);
        }

        private void ShowOverUnderCounters()
        {
            int over = 0;
            int under = 0;

            // A false return shows an error instead of the zeros the counters start at.
            if (Persist.GetOverUnderCounters(ref over, ref under))
            {
                ShowMessage("OVER/UNDER COUNTERS", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Info,
                    "Overloads: " + over + "\r\nUnderloads: " + under);
            }
            else
            {
                ShowMessage("OVER/UNDER COUNTERS", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Error, "The counters cannot be read.");
            }
        }

        private void ResetOverUnderCounters()
        {
            if (ShowMessage("RESET COUNTERS?", MsgBox.MsgBoxButtons.YesNo, MsgBox.MsgBoxIconEnumerations.Question,
                "Reset the overload and underload counters and logs?") == DialogResult.Yes)
            {
                // Only a Yes answer clears both the stored counters and the database's overload
                // and underload logs.
                Persist.ResetOverUnderCounters();
                M3060Database.ResetOverLoad();
                M3060Database.ResetUnderLoad();
            }
        }

        private void ResetAuditTrail()
        {
            if (ShowMessage("RESET AUDIT TRAIL?", MsgBox.MsgBoxButtons.YesNo, MsgBox.MsgBoxIconEnumerations.Question,
                "Are you sure you want to clear the Audit Trail?") == DialogResult.Yes)
            {
                M3060Database.ResetAuditTrail();
            }
        }

        private void ShowErrorLog()
        {
            frmErrorLogViewer frm = new frmErrorLogViewer();
            frm.AccessLevel = clsMenu.MENU_ACCESS_LEVEL.NONE;
            ShowForm(frm);
        }

        #endregion

        #region Control events

        private void Form1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Handled stops further processing of the key once the menu has acted on it.
                e.Handled = true;
                HandleEscape();
            }
            else if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                HandleEnter();
            }
        }

        /// <summary>
        /// The pressed image shows while a picture key is held.
        /// </summary>
        private void pbButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                ((PictureBox)sender).Visible = false;
                // The redraw is forced now, because the handler runs before the next paint.
                Refresh();
            }
        }

        private void pbButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                ((PictureBox)sender).Visible = true;
                Refresh();

                if (sender == pbEsc)
                {
                    HandleEscape();
                }
                else if (sender == pbUp)
                {
                    HandleUp();
                }
                else if (sender == pbDown)
                {
                    HandleDown();
                }
                else
                {
                    // Only the four keys are wired to this handler, so anything else here is
                    // pbEnter.
                    HandleEnter();
                }
            }
        }

        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            m_ButtonsAlive = true;
        }

        private void Form1_Deactivate(object sender, EventArgs e)
        {
            // Presses are ignored from now until the form paints again, for example while a dialog
            // opened by an item is showing.
            m_ButtonsAlive = false;
        }

        private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = lstItems.SelectedIndex;

            if (index != -1 && index < lstItems.Items.Count)
            {
                // The selected row is scrolled into view, since the list shows no scrollbar.
                lstItems.EnsureVisible(index);
            }
            tmrUpdate.Enabled = true;
        }

        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            // The timer disables itself, so each time it is enabled it gives exactly one arrow
            // refresh.
            tmrUpdate.Enabled = false;
            ShowScrollButtons();
        }

        #endregion
    }
}
