/*
 * Shows a keypad diagnostic screen that swaps each key's normal picture for its pressed picture
 * while that key is held. F1, F2 and F3 are tracked through the form's KeyDown and KeyUp events.
 * The power key is tracked by a background thread that waits on two driver event handles and sets
 * a shared flag, which a form timer reads to swap the on/off pictures. Activated enables the timer
 * and restarts monitoring if Deactivate stopped it, while Deactivate disables the timer, closes
 * the handles and aborts the thread.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using M3060.Drivers;

namespace M3060_Menus
{
    public partial class frmKeypadDiag : Form
    {
        #region Constants and Variables

        DriverInterface awtx_driver = new DriverInterface();

        bool m_Loaded;
        /// <summary>
        /// Set on the first Paint and cleared on Deactivate; the exit picture ignores mouse events
        /// while this is false.
        /// </summary>
        bool m_ButtonsAlive;
        /// <summary>
        /// Controls the monitor thread's loop; when false, it also tells Activated that monitoring
        /// must be restarted.
        /// </summary>
        bool runThread = true;

        /// <summary>
        /// Written by the monitor thread and read by the timer on the UI thread; this is the only
        /// state the two share.
        /// </summary>
        bool m_PowerKeyPressed;
        IntPtr powerKeyDownHandle;
        IntPtr powerKeyUpHandle;
        Thread powerThread;

        #endregion

        public frmKeypadDiag()
        {
            InitializeComponent();
            // Monitoring starts at construction, so the first Activated finds runThread true and
            // does not start a second thread.
            StartMonitoring();
        }

        private void StartMonitoring()
        {
            this.powerKeyDownHandle = this.awtx_driver.ALNEREX_CreateEvent("POWER_KEY_DOWN");
            this.powerKeyUpHandle = this.awtx_driver.ALNEREX_CreateEvent("POWER_KEY_UP");

            this.powerThread = new Thread(this.WaitForPowerEvent);
            this.powerThread.Name = "PowerMonitor";
            this.powerThread.IsBackground = true;
            this.powerThread.Priority = ThreadPriority.Normal;
            this.powerThread.Start();
        }

        private void WaitForPowerEvent()
        {
            // The down handle must stay first, because only a wait result of 0 sets the pressed
            // flag.
            IntPtr[] waitHandles = new IntPtr[]
            {
				powerKeyDownHandle,
				powerKeyUpHandle
			};
            while (this.runThread)
            {
                // Waits with waitAll false and the largest uint timeout; each return updates the
                // flag before the loop waits again.
                uint waitResult = this.awtx_driver.ALNEREX_WaitForMultipleObjects(waitHandles, false, 4294967295u);
                if (waitResult == 0u)
                {
                    this.m_PowerKeyPressed = true;
                }
                else
                {
                    this.m_PowerKeyPressed = false;
                }
            }
        }

        private void frmKeypadDiag_Load(object sender, EventArgs e)
        {
            // Loads the exit images only once, even if Load fires again.
            if (!m_Loaded)
            {
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                this.pbOk.Image = new Bitmap(assembly.GetManifestResourceStream("M3060_Menus.exita.jpg"));
                this.pbOkClicked.Image = new Bitmap(assembly.GetManifestResourceStream("M3060_Menus.exitb.jpg"));
                m_Loaded = true;
            }
        }

        void frmKeypadDiag_Paint(object sender, PaintEventArgs e)
        {
            // Buttons go live only after the form has painted, so mouse events that arrive before
            // it is shown are ignored.
            m_ButtonsAlive = true;
        }

        private void frmKeypadDiag_Activated(object sender, EventArgs e)
        {
            this.tmrPowerTimer.Enabled = true;           
            FLI425Globals.m_InKeypadDiagnostics = true;

            // Deactivate closed the handles and stopped the monitor thread, so they are opened
            // and started again here.
            if (!this.runThread)
            {
                this.runThread = true;
                StartMonitoring();
            }
        }

        private void frmKeypadDiag_Deactivate(object sender, EventArgs e)
        {
            this.m_ButtonsAlive = false;
            this.tmrPowerTimer.Enabled = false;

            this.awtx_driver.ALNEREX_CloseHandle(this.powerKeyDownHandle);
            this.awtx_driver.ALNEREX_CloseHandle(this.powerKeyUpHandle);

            this.runThread = false;
            // Clearing runThread only stops the loop after its current wait returns; Abort ends
            // the thread without waiting for that.
            this.powerThread.Abort();
        }

        void HandleEscape()
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Button Event Handlers ...

        #region Ok Button...

        private void pbOk_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                // The normal and pressed pictures share one location, so toggling their visibility
                // swaps the image, and Refresh repaints at once.
                this.pbOk.Visible = false;
                this.pbOkClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbOk_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                this.pbOk.Visible = true;
                this.pbOkClicked.Visible = false;
                this.Refresh();
                // Closes with DialogResult.OK only after the normal picture has been restored and
                // repainted.
                HandleEscape();
            }
        }

        #endregion

        #endregion

        void frmKeypadDiag_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape is handled on key-up, and because KeyPreview is set, the form sees it before
            // any child control does.
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                HandleEscape();
            }
            else if (e.KeyCode == Keys.F1)
            {
                e.Handled = true;
                // Restores the normal picture that KeyDown hid, so each key looks pressed only
                // while it is held.
                pbF1.Visible = true;
                pbF1Clicked.Visible = false;
                this.Refresh();
            }
            else if (e.KeyCode == Keys.F2)
            {
                e.Handled = true;
                this.pbStore.Visible = true;
                this.pbStoreClicked.Visible = false;
            }
            else if (e.KeyCode == Keys.F3)
            {
                e.Handled = true;
                this.pbZero.Visible = true;
                this.pbZeroClicked.Visible = false;
            }
        }

        private void frmKeypadDiag_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                e.Handled = true;
                pbF1Clicked.Visible = true;
                pbF1.Visible = false;
            }
            else if (e.KeyCode == Keys.F2)
            {
                e.Handled = true;
                this.pbStoreClicked.Visible = true;
                this.pbStore.Visible = false;
            }
            else if (e.KeyCode == Keys.F3)
            {
                e.Handled = true;
                this.pbZeroClicked.Visible = true;
                this.pbZero.Visible = false;
            }
        }

        private void tmrPowerTimer_Tick(object sender, EventArgs e)
        {
            // The timer polls the flag on the UI thread, so the monitor thread never touches the
            // controls itself.
            if (this.m_PowerKeyPressed)
            {
                this.pbOnOffClicked.Visible = true;
                this.pbOnOff.Visible = false;
            }
            else
            {
                this.pbOnOff.Visible = true;
                this.pbOnOffClicked.Visible = false;
            }
        }
    }
}
