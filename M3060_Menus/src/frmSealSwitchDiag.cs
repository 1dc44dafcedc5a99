/*
 * Shows a full-screen seal switch diagnostic that reads the physical seal state from the GPIO
 * layer every 250 ms and displays SEALED or UNSEALED. Polling runs only while the form is active:
 * Load and Activated enable the timer, and Deactivate stops it. The on-screen exit button ignores
 * touches until the form has painted, and is disarmed again on Deactivate. Releasing that button
 * or pressing Escape closes the form with DialogResult.OK.
 */
#region Using Directives

using System;

using OpenNETCF.Windows.Forms;
using System.Reflection;
using M3060.Hardware;

using System.Diagnostics;

#endregion

namespace M3060_Menus
{
    public class frmSealSwitchDiag : System.Windows.Forms.Form
    {
        /// <summary>
        /// Stays false until the first Paint and after each Deactivate; both mouse handlers do
        /// nothing while it is false, so a press before the form is drawn or while it is inactive
        /// is ignored.
        /// </summary>
        bool m_ButtonsAlive = false;
        /// <summary>
        /// Ensures the button images are read from embedded resources only on the first Load, even
        /// if Load runs again.
        /// </summary>
        bool m_Loaded = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbOk = new System.Windows.Forms.PictureBox();
            this.pbOkClicked = new System.Windows.Forms.PictureBox();
            this.pnlInstructions = new System.Windows.Forms.Panel();
            this.lblSwitchPosition = new System.Windows.Forms.Label();
            this.lblSealSwitch = new System.Windows.Forms.Label();
            this.lblTitle = new M3060.Controls.ClickableLabel.Label();
            this.tmrUpdate = new System.Windows.Forms.Timer();
            this.pnlInstructions.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbOk
            // 
            this.pbOk.Location = new System.Drawing.Point(349, 365);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(98, 105);
            this.pbOk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbOk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseDown);
            this.pbOk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseUp);
            // 
            // pbOkClicked
            // 
            this.pbOkClicked.Location = new System.Drawing.Point(349, 365);
            this.pbOkClicked.Name = "pbOkClicked";
            this.pbOkClicked.Size = new System.Drawing.Size(98, 105);
            this.pbOkClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pnlInstructions
            // 
            this.pnlInstructions.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pnlInstructions.Controls.Add(this.lblSwitchPosition);
            this.pnlInstructions.Controls.Add(this.lblSealSwitch);
            this.pnlInstructions.Location = new System.Drawing.Point(0, 45);
            this.pnlInstructions.Name = "pnlInstructions";
            this.pnlInstructions.Size = new System.Drawing.Size(800, 308);
            // 
            // lblSwitchPosition
            // 
            this.lblSwitchPosition.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblSwitchPosition.Location = new System.Drawing.Point(398, 110);
            this.lblSwitchPosition.Name = "lblSwitchPosition";
            this.lblSwitchPosition.Size = new System.Drawing.Size(173, 42);
            // 
            // lblSealSwitch
            // 
            this.lblSealSwitch.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblSealSwitch.Location = new System.Drawing.Point(166, 110);
            this.lblSealSwitch.Name = "lblSealSwitch";
            this.lblSealSwitch.Size = new System.Drawing.Size(226, 42);
            this.lblSealSwitch.Text = "Seal Switch:";
            this.lblSealSwitch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.LimeGreen;
            this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTitle.Editable = false;
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(800, 45);
            this.lblTitle.TabIndex = 65;
            this.lblTitle.Text = "SEAL SWITCH DIAGNOSTICS";
            this.lblTitle.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 250;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // frmSealSwitchDiag
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlInstructions);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.pbOkClicked);
            this.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSealSwitchDiag";
            this.Text = "frmSealDiag";
            this.Deactivate += new System.EventHandler(this.frmSealDiag_Deactivate);
            this.Activated += new System.EventHandler(this.frmSealDiag_Activated);
            this.Load += new System.EventHandler(this.frmSealDiag_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmSealDiag_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSealDiag_KeyUp);
            this.pnlInstructions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pbOk;
        private System.Windows.Forms.PictureBox pbOkClicked;
        private M3060.Controls.ClickableLabel.Label lblTitle;
        private System.Windows.Forms.Panel pnlInstructions;
        private System.Windows.Forms.Label lblSealSwitch;
        private System.Windows.Forms.Label lblSwitchPosition;
        private System.Windows.Forms.Timer tmrUpdate;

        #region Methods

        #region Public Methods

        public frmSealSwitchDiag()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        #region Event Handlers

        #region Back Button Handlers

        /// <summary>
        /// Both picture boxes share the same location and size, so hiding one and showing the other
        /// swaps in the pressed image; Refresh redraws it at once rather than waiting for the next
        /// paint.
        /// </summary>
        private void pbOk_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive == true)
            {
                this.pbOk.Visible = false;
                this.pbOkClicked.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// The release, not the press, acts as the click: it restores the normal image and then
        /// closes the form.
        /// </summary>
        private void pbOk_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive == true)
            {
                this.pbOk.Visible = true;
                this.pbOkClicked.Visible = false;
                this.Refresh();

                //Handle the escape, needs m_ButtonsAlive to be true
                HandleEscape();
            }
        }

        #endregion // End of Back Button Handlers

        #region Form Handlers

        private void frmSealDiag_Load(object sender, System.EventArgs e)
        {
            if (m_Loaded == false)
            {
                Assembly asm = Assembly.GetExecutingAssembly();

                this.pbOk.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("M3060_Menus.exita.jpg"));
                this.pbOkClicked.Image = new System.Drawing.Bitmap(asm.GetManifestResourceStream("M3060_Menus.exitb.jpg"));
                m_Loaded = true;
            }
            // This sits outside the m_Loaded guard, so polling restarts on every Load, not just
            // the first.
            tmrUpdate.Enabled = true;
        }

        private void frmSealDiag_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            m_ButtonsAlive = true;
        }

        private void frmSealDiag_Deactivate(object sender, System.EventArgs e)
        {
            // Deactivate stops polling and disarms the buttons. Activated re-enables the timer, and
            // the next Paint re-arms the buttons.
            m_ButtonsAlive = false;
            tmrUpdate.Enabled = false;
        }

        private void frmSealDiag_Activated(object sender, System.EventArgs e)
        {
            tmrUpdate.Enabled = true;
        }

        #endregion // End of Form Handlers

        #region Key Handlers

        /// <summary>
        /// DialogResult is set before Close so a ShowDialog caller gets OK whether the exit came
        /// from the button or Escape.
        /// </summary>
        private void HandleEscape()
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void frmSealDiag_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Reset the key down thru escape, the 'normal' way to die
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                // Marks the key as consumed so it is not processed further after the form closes.
                e.Handled = true;
                HandleEscape();
            }
        }

        #endregion // End of Key Handlers

        /// <summary>
        /// The designer gives lblSwitchPosition no text, so it stays blank until the first tick, up
        /// to 250 ms after the timer starts.
        /// </summary>
        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            bool sealState = M3060.Hardware.GPIO.GetPhysicalSealState();
            if (sealState)
            {
                this.lblSwitchPosition.Text = "SEALED";
            }
            else
            {
                this.lblSwitchPosition.Text = "UNSEALED";
            }
        }

        #endregion // End of Event Handlers

        #endregion // End of Private Methods

        #endregion
    }
}
