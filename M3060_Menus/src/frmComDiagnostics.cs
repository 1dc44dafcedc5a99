/*
 * Opens the serial port named by the first four characters of CaptionString, using that port's
 * settings from Config, then polls it on a timer to show loopback, supply-voltage, CTS and RTS
 * state. Load picks the settings and calls Init; on success it starts the timer, and on failure it
 * shows only the cannot-open message. Each tick flips DTR and RTS, sends "OK", compares the reply
 * and refreshes the labels. The OK button, Enter and Escape all go through HandleOk, which
 * releases the port and closes; Closing stops the timer and calls DeInit again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

using OpenNETCF.Windows.Forms;
using OpenNETCF.Win32;

namespace M3060_Menus
{
    public partial class frmComDiagnostics : Form
    {
        /// <summary>
        /// Serial link under test: opened by Init in Load, released by DeInit in both HandleOk and
        /// Closing.
        /// </summary>
        M3060.Communications.SerialComm m_diag_printer = new M3060.Communications.SerialComm();

        public frmComDiagnostics()
        {
            InitializeComponent();
        }

        #region Variables

        /// <summary>
        /// Guards the bitmap loading so a repeated Load event does not load the button images
        /// again.
        /// </summary>
        private bool m_Loaded = false;
        /// <summary>
        /// Set on the first Paint and cleared on Deactivate; the mouse handlers ignore presses
        /// while it is false.
        /// </summary>
        private bool m_ButtonsAlive = false;
        /// <summary>
        /// First four characters of the caption, e.g. "COM2 DIAGNOSTICS" gives "COM2"; Load and
        /// every tick branch on it.
        /// </summary>
        private string com_string;
        private ConfigSettings m_Config;
        private string m_CaptionString;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Must be set before the form loads, since Load reads the per-port settings from it.
        /// </summary>
        public ConfigSettings Config
        {
            get { return m_Config; }
            set { m_Config = value; }
        }

        /// <summary>
        /// Must be set before Load and hold at least four characters, or Substring(0, 4) throws.
        /// </summary>
        public string CaptionString
        {
            get { return m_CaptionString; }
            set { m_CaptionString = value; }
        }
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Close raises Closing, which disables the timer and calls DeInit a second time.
        /// </summary>
        private void HandleOk()
        {
            DialogResult = DialogResult.OK;
            m_diag_printer.DeInit();
            Close();
        }
        #endregion Public Methods
        #region Events

        private void pbOk_MouseDown(
                        object sender,
                        MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                // Both picture boxes sit at the same location, so swapping visibility shows the
                // pressed image in place.
                pbOK.Visible = false;
                pbOKClicked.Visible = true;
                Refresh();
            }
        }

        private void pbOk_MouseUp(
                        object sender,
                        MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbOK.Visible = true;
                pbOKClicked.Visible = false;
                // Refresh redraws the released image before HandleOk closes the form.
                Refresh();
                HandleOk();
            }
        }

        private void frmServiceContact_KeyUp(
            object sender,
            KeyEventArgs e)
        {
            // KeyPreview is set on the form, so these keys reach it whichever control has focus;
            // Enter and Escape both close with OK.
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                HandleOk();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                HandleOk();
            }
        }

        private void frmComDiagnostics_Load(
                        object sender,
                        EventArgs e)
        {
            if (!m_Loaded)
            {
                System.Reflection.Assembly assembly;
                assembly = System.Reflection.Assembly.GetExecutingAssembly();

                pbOK.Image = new Bitmap(assembly.GetManifestResourceStream("M3060_Menus.exita.jpg"));
                pbOKClicked.Image = new Bitmap(assembly.GetManifestResourceStream("M3060_Menus.exitb.jpg"));

                m_Loaded = true;
            }

            //Initalize "m_diag_printer" to port chosen from menu.
            com_string = m_CaptionString.Substring(0, 4);
            M3060.Configuration.ComPortConfiguration Settings = new M3060.Configuration.ComPortConfiguration();
            ConfigSettings.ComPortConfiguration Option;
            // Any prefix other than COM1 or COM2, e.g. "COM4", takes the third port's settings.
            if (com_string == "COM1")
            {
                Option = m_Config.m_ComPort1Configuration;
            }
            else if (com_string == "COM2")
            {
                Option = m_Config.m_ComPort2Configuration;
            }
            else //COM 3
            {
                Option = m_Config.m_ComPort3Configuration;
            }

            Settings.Baud = Option.Baud;
            Settings.DataBits = Option.DataBits;
            Settings.StopBits = Option.StopBits;
            Settings.Parity = Option.Parity;
            Settings.Handshake = Option.Handshake;
            Settings.Power = Option.Power;

            if (m_diag_printer.Init(com_string, Settings))
            {
                // An interval of 1 makes the first tick fire almost at once; the tick itself
                // resets it to 500 ms.
                tmrUpdateTimer.Interval = 1; //Arbitrary;
                tmrUpdateTimer.Enabled = true;
            }
            else
            {
                // The timer stays off on this path, so the labels hidden below are never updated.
                this.lblCannotOpen.Visible = true;

                this.lbl5v.Visible = false;
                this.lbl5vLabel.Visible = false;
                this.lblCD.Visible = false;
                this.lblCDStatus.Visible = false;
                this.lblCTS.Visible = false;
                this.lblCTSStatus.Visible = false;
                this.lblDSR.Visible = false;
                this.lblDSRStatus.Visible = false;
                this.lblDTR.Visible = false;
                this.lblDTRStatus.Visible = false;
                this.lblLoopBack.Visible = false;
                this.lblLoopStatus.Visible = false;
                this.lblRing.Visible = false;
                this.lblRingStatus.Visible = false;
                this.lblRTS.Visible = false;
                this.lblRTSStatus.Visible = false;
            }
            lblCaption.Text = m_CaptionString;
        }

        private void frmComDiagnostics_Paint(
                        object sender,
                        PaintEventArgs e)
        {
            m_ButtonsAlive = true;
        }

        private void frmComDiagnostics_Deactivate(
                        object sender,
                        EventArgs e)
        {
            m_ButtonsAlive = false;
        }
        #endregion Events

        private void tmrUpdateTimer_Tick(
                        object sender,
                        EventArgs e)
        {
            string recvBuffer = "";

            // From the second tick on the form polls twice a second.
            tmrUpdateTimer.Interval = 500;

            ////Toggle RTS/DTR and verify again.
            bool dtr, rts;
            // Each tick inverts both output lines, so at 500 ms the RTS reading shown below
            // alternates every half second.
            dtr = m_diag_printer.Dtr;
            m_diag_printer.Dtr = !dtr;
            rts = m_diag_printer.Rts;
            m_diag_printer.Rts = !rts;

            // Only an exact "OK" echo counts as a loopback; an empty or partial reply shows NO
            // LOOP.
            m_diag_printer.Send("OK");
            m_diag_printer.Receive(out recvBuffer);
            if (recvBuffer == "OK") //loopback worked
            {
                lblLoopStatus.Text = "LOOP";
            }
            else
            {
                lblLoopStatus.Text = "NO LOOP";
            }

            bool Voltage_On, Voltage_OK;
            // These defaults leave an unmatched prefix showing DISABLED, since Voltage_On stays
            // false.
            Voltage_On = false;
            Voltage_OK = true;
            // Maps each COM name to its GPIO voltage pair: COM1 to P2, COM2 to P3, COM3 to P7,
            // COM4 to P4, COM5 to P5.
            if (com_string == "COM1")
            {
                Voltage_On = M3060.Hardware.GPIO.Voltage_P2_Enabled();
                Voltage_OK = M3060.Hardware.GPIO.Voltage_P2_OK();
            }
            else if (com_string == "COM2")
            {
                Voltage_On = M3060.Hardware.GPIO.Voltage_P3_Enabled();
                Voltage_OK = M3060.Hardware.GPIO.Voltage_P3_OK();
            }
            else if (com_string == "COM3")
            {
                Voltage_On = M3060.Hardware.GPIO.Voltage_P7_Enabled();
                Voltage_OK = M3060.Hardware.GPIO.Voltage_P7_OK();
            }
            else if (com_string == "COM4")
            {
                Voltage_On = M3060.Hardware.GPIO.Voltage_P4_Enabled();
                Voltage_OK = M3060.Hardware.GPIO.Voltage_P4_OK();
            }
            else if (com_string == "COM5")
            {
                Voltage_On = M3060.Hardware.GPIO.Voltage_P5_Enabled();
                Voltage_OK = M3060.Hardware.GPIO.Voltage_P5_OK();
            }
            if (Voltage_On)
            {
                if (Voltage_OK)
                {
                    lbl5v.Text = "GOOD";
                }
                else
                {
                    lbl5v.Text = "BAD";
                }
            }
            else
            {
                lbl5v.Text = "DISABLED";
            }

            bool sigCTS = m_diag_printer.Cts;
            if (sigCTS)
            {
                lblCTSStatus.Text = "HIGH";
            }
            else
            {
                lblCTSStatus.Text = "LOW";
            }

            // Reads RTS back after the toggle above, so it shows the level just written.
            bool sigRTS = m_diag_printer.Rts;
            if (sigRTS)
            {
                lblRTSStatus.Text = "HIGH";
            }
            else
            {
                lblRTSStatus.Text = "LOW";
            }
        }

        private void frmComDiagnostics_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Disabling the timer first keeps any further tick from using the port after DeInit
            // releases it.
            tmrUpdateTimer.Enabled = false;
            m_diag_printer.DeInit(); //Just in case back button was pressed.
        }
    }
}
