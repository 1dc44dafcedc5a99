/*
 * A touch-screen form that polls three GPIO inputs and drives three GPIO outputs through a Windows
 * Forms timer that ticks every 250 ms. Each tick writes "Active" or "Inactive" into the input
 * value labels, then sets each output pin from the text of its output value label. Touching an
 * output caption or its value label only flips that text. Load creates the exit button images and
 * starts the timer. Deactivate stops the timer and disarms the exit button, and the next Paint
 * re-arms it. Releasing the exit button or pressing Escape closes the form with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using OpenNETCF.Windows.Forms;
using M3060.Hardware;
using Keys = System.Windows.Forms.Keys;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace M3060_Menus
{
	/// <summary>
	/// Diagnostics screen for the trip inputs and outputs.
	/// </summary>
	public class frmTripsDiag : Form
	{
        #region !!! Designer generated code !!!
        #region Vriables for designer generated code
        /// <summary>
        /// Stays false until the first Paint, so touches that arrive before the form is drawn, or
        /// after it is deactivated, do not press or release the exit button.
        /// </summary>
        private bool m_ButtonsAlive = false;
		/// <summary>
		/// Set to true in Load once both exit images exist, and never reset to false.
		/// </summary>
		private bool m_Loaded = false;
		private System.ComponentModel.IContainer components;
        private Panel pnlInstructions;
        private Label lblInput1Value;
        private Label lblInput1;
		/// <summary>
		/// Only pbOk has MouseDown and MouseUp handlers; pbOkClicked just shows the pressed image.
		/// </summary>
		private PictureBox pbOk;
        private PictureBox pbOkClicked;
        /// <summary>
        /// Its Interval is 250 ms. It is enabled in Load and Activated and disabled in Deactivate.
        /// </summary>
        private Timer tmrUpdate;
        private Label lblInput3Value;
        private Label lblInput2Value;
        private Label lblInput3;
        private Label lblInput2;
        private Label lblInstructions;
        /// <summary>
        /// Each output caption and value label has Editable set to false and its own Click handler,
        /// which toggles the matching value label.
        /// </summary>
        private M3060.Controls.ClickableLabel.Label lblOutput1Value;
        private M3060.Controls.ClickableLabel.Label lblOutput1;
        private M3060.Controls.ClickableLabel.Label lblOutput3Value;
        private M3060.Controls.ClickableLabel.Label lblOutput2Value;
        private M3060.Controls.ClickableLabel.Label lblOutput3;
        private M3060.Controls.ClickableLabel.Label lblOutput2;
        #endregion

		/// <summary>
		/// InitializeComponent wires every handler but leaves the timer disabled, so no GPIO call
		/// happens before Load.
		/// </summary>
		public frmTripsDiag()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows.Forms methods and event handlers

        /// <summary>
        /// A touch before the first Paint, or after Deactivate, changes nothing.
        /// </summary>
        private void pbOk_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                // pbOk and pbOkClicked lie on top of each other at the same location and size.
                // Swapping which one is visible gives the pressed look, and Refresh paints it at
                // once.
                pbOk.Visible = false;
                pbOkClicked.Visible = true;
                Refresh();
            }
        }

        private void pbOk_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbOk.Visible = true;
                pbOkClicked.Visible = false;
                Refresh();

                // Closes only on release, after the normal image has been restored.
                HandleEscape();
            }
        }

        /// <summary>
        /// Output pins are driven from the text of the value labels, so the label text is the only
        /// record of output state. Any rename of "Active" turns that output off on the next tick,
        /// which comes every 250 ms.
        /// </summary>
        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            // Handle inputs
            bool bActive = GPIO.GetInput_0();
            if (bActive)
                lblInput1Value.Text = "Active";
            else
                lblInput1Value.Text = "Inactive";
            // Each input is read again on every tick. A label shows "Inactive" whenever its read
            // returns false.
            bActive = GPIO.GetInput_1();
            if (bActive)
                lblInput2Value.Text = "Active";
            else
                lblInput2Value.Text = "Inactive";
            bActive = GPIO.GetInput_2();
            if (bActive)
                lblInput3Value.Text = "Active";
            else
                lblInput3Value.Text = "Inactive";

            // Handle outputs
            if ("Active" == lblOutput1Value.Text)
                GPIO.Output_0_On();
            else
                GPIO.Output_0_Off();
            // The comparison is exact and case-sensitive. All three value labels start as
            // "Inactive", so the first tick after Load switches every output off until a label is
            // touched.
            if ("Active" == lblOutput2Value.Text)
                GPIO.Output_1_On();
            else
                GPIO.Output_1_Off();
            if ("Active" == lblOutput3Value.Text)
                GPIO.Output_2_On();
            else
                GPIO.Output_2_Off();
        }

        private void frmTripsDiag_Load(object sender, EventArgs e)
        {
            // Load can run more than once, so the bitmaps are only created the first time. The
            // timer below is still restarted on every load.
            if (false == m_Loaded)
            {
                // The resource names must match the embedded names exactly.
                // GetManifestResourceStream returns null for a name it does not find.
                Assembly vAssembly;
                vAssembly = Assembly.GetExecutingAssembly();

                // Set up button bitmaps
                pbOk.Image = new Bitmap(vAssembly.GetManifestResourceStream("M3060_Menus.exita.jpg"));
                this.pbOkClicked.Image = new Bitmap(vAssembly.GetManifestResourceStream("M3060_Menus.exitb.jpg"));

                // Set only after both images are assigned.
                m_Loaded = true;
            }

            // Start updating I/O
            tmrUpdate.Enabled = true;
        }

        private void frmTripsDiag_Paint(object sender, PaintEventArgs e)
        {
            // Re-arms the exit button on every repaint, including the repaint after the form is
            // activated again.
            m_ButtonsAlive = true;
        }

        private void frmTripsDiag_Deactivate(object sender, EventArgs e)
        {
            m_ButtonsAlive = false;
            // Stops the polling while another window is in front. Outputs keep whatever state was
            // last written, and Activated starts the timer again.
            tmrUpdate.Enabled = false;
        }

        private void frmTripsDiag_Activated(object sender, EventArgs e)
        {
            tmrUpdate.Enabled = true;
        }
        #endregion

        #region Events
        /// <summary>
        /// Both the exit button and Escape close the form with OK, so the caller cannot tell which
        /// one was used.
        /// </summary>
        private void HandleEscape()
        {
            // DialogResult is set before Close, so a caller using ShowDialog receives OK.
            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion

        #region Form Events
        private void frmTripsDiag_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Marked handled so the Escape key is not passed on to other handlers.
                e.Handled = true;
                HandleEscape();
            }
        }

        #endregion

        /// <summary>
        /// The caption and the value label toggle the same output, so touching anywhere on the row
        /// works. The pin itself only changes on the next timer tick.
        /// </summary>
        private void lblOutput1_Click(object sender, EventArgs e)
        {
           // Any text other than exactly "Active" becomes "Active". Refresh repaints the label
           // now, even though the pin waits for the next tick.
           if ("Active" == lblOutput1Value.Text)
               lblOutput1Value.Text = "Inactive";
           else
               lblOutput1Value.Text = "Active";

           lblOutput1Value.Refresh();
        }

        /// <summary>
        /// Same toggle as lblOutput1_Click, so change both handlers together.
        /// </summary>
        private void lblOutput1Value_Click(object sender, EventArgs e)
        {
           if ("Active" == lblOutput1Value.Text)
               lblOutput1Value.Text = "Inactive";
           else
               lblOutput1Value.Text = "Active";

            lblOutput1Value.Refresh(); 	
        }

        /// <summary>
        /// Same toggle as Output 1, applied to the Output 2 value label.
        /// </summary>
        private void lblOutput2_Click(object sender, EventArgs e)
        {
            if ("Active" == lblOutput2Value.Text)
                lblOutput2Value.Text = "Inactive";
            else
                lblOutput2Value.Text = "Active";

            lblOutput2Value.Refresh(); 
        }

        /// <summary>
        /// Same toggle as lblOutput2_Click, so change both handlers together.
        /// </summary>
        private void lblOutput2Value_Click(object sender, EventArgs e)
        {
            if ("Active" == lblOutput2Value.Text)
                lblOutput2Value.Text = "Inactive";
            else
                lblOutput2Value.Text = "Active";

            lblOutput2Value.Refresh(); 	
        }

        /// <summary>
        /// Same toggle as Output 1, applied to the Output 3 value label.
        /// </summary>
        private void lblOutput3_Click(object sender, EventArgs e)
        {
            if ("Active" == lblOutput3Value.Text)
                lblOutput3Value.Text = "Inactive";
            else
                lblOutput3Value.Text = "Active";

            lblOutput3Value.Refresh(); 
        }

        /// <summary>
        /// Same toggle as lblOutput3_Click, so change both handlers together.
        /// </summary>
        private void lblOutput3Value_Click(object sender, EventArgs e)
        {
            if ("Active" == lblOutput3Value.Text)
                lblOutput3Value.Text = "Inactive";
            else
                lblOutput3Value.Text = "Active";

            lblOutput3Value.Refresh(); 	
        }

        #region Windows Form Designer generated code
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only when disposing is true. base.Dispose runs in both
			// cases.
			if( disposing )
			{
				if ( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer created Variables
        /// <summary>
        /// A title bar 800 by 45 pixels across the top, above the panel that starts at y = 45.
        /// </summary>
        private M3060.Controls.ClickableLabel.Label lblTitle;
		#endregion

		/// <summary>
		/// Lays out an 800 by 480 form with no border. In the panel, inputs sit in a left column
		/// and outputs in a right column, with rows at y = 62, 129 and 192. pbOk and pbOkClicked
		/// share location (351, 365) and size 98 by 105. The timer gets its 250 ms interval and
		/// Tick handler here. Load, Paint, Activated, Deactivate and KeyUp are hooked to the form.
		/// </summary>
		private void InitializeComponent()
        {
            this.pnlInstructions = new System.Windows.Forms.Panel();
            this.lblOutput3Value = new M3060.Controls.ClickableLabel.Label();
            this.lblOutput2Value = new M3060.Controls.ClickableLabel.Label();
            this.lblOutput3 = new M3060.Controls.ClickableLabel.Label();
            this.lblOutput2 = new M3060.Controls.ClickableLabel.Label();
            this.lblOutput1Value = new M3060.Controls.ClickableLabel.Label();
            this.lblOutput1 = new M3060.Controls.ClickableLabel.Label();
            this.lblInput3Value = new System.Windows.Forms.Label();
            this.lblInput2Value = new System.Windows.Forms.Label();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.lblInput1Value = new System.Windows.Forms.Label();
            this.lblInput3 = new System.Windows.Forms.Label();
            this.lblInput2 = new System.Windows.Forms.Label();
            this.lblInput1 = new System.Windows.Forms.Label();
            this.pbOk = new System.Windows.Forms.PictureBox();
            this.pbOkClicked = new System.Windows.Forms.PictureBox();
            this.tmrUpdate = new System.Windows.Forms.Timer();
            this.lblTitle = new M3060.Controls.ClickableLabel.Label();
            this.pnlInstructions.SuspendLayout();
            this.SuspendLayout();
            this.pnlInstructions.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pnlInstructions.Controls.Add(this.lblOutput3Value);
            this.pnlInstructions.Controls.Add(this.lblOutput2Value);
            this.pnlInstructions.Controls.Add(this.lblOutput3);
            this.pnlInstructions.Controls.Add(this.lblOutput2);
            this.pnlInstructions.Controls.Add(this.lblOutput1Value);
            this.pnlInstructions.Controls.Add(this.lblOutput1);
            this.pnlInstructions.Controls.Add(this.lblInput3Value);
            this.pnlInstructions.Controls.Add(this.lblInput2Value);
            this.pnlInstructions.Controls.Add(this.lblInstructions);
            this.pnlInstructions.Controls.Add(this.lblInput1Value);
            this.pnlInstructions.Controls.Add(this.lblInput3);
            this.pnlInstructions.Controls.Add(this.lblInput2);
            this.pnlInstructions.Controls.Add(this.lblInput1);
            this.pnlInstructions.Location = new System.Drawing.Point(0, 45);
            this.pnlInstructions.Name = "pnlInstructions";
            this.pnlInstructions.Size = new System.Drawing.Size(800, 308);
            this.lblOutput3Value.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblOutput3Value.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblOutput3Value.Editable = false;
            this.lblOutput3Value.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblOutput3Value.Location = new System.Drawing.Point(593, 192);
            this.lblOutput3Value.Name = "lblOutput3Value";
            this.lblOutput3Value.Size = new System.Drawing.Size(165, 40);
            this.lblOutput3Value.TabIndex = 13;
            this.lblOutput3Value.Text = "Inactive";
            this.lblOutput3Value.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblOutput3Value.Click += new System.EventHandler(this.lblOutput3Value_Click);
            this.lblOutput2Value.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblOutput2Value.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblOutput2Value.Editable = false;
            this.lblOutput2Value.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblOutput2Value.Location = new System.Drawing.Point(593, 129);
            this.lblOutput2Value.Name = "lblOutput2Value";
            this.lblOutput2Value.Size = new System.Drawing.Size(165, 40);
            this.lblOutput2Value.TabIndex = 13;
            this.lblOutput2Value.Text = "Inactive";
            this.lblOutput2Value.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblOutput2Value.Click += new System.EventHandler(this.lblOutput2Value_Click);
            this.lblOutput3.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblOutput3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblOutput3.Editable = false;
            this.lblOutput3.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblOutput3.Location = new System.Drawing.Point(422, 192);
            this.lblOutput3.Name = "lblOutput3";
            this.lblOutput3.Size = new System.Drawing.Size(165, 40);
            this.lblOutput3.TabIndex = 13;
            this.lblOutput3.Text = "Output 3:";
            this.lblOutput3.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblOutput3.Click += new System.EventHandler(this.lblOutput3_Click);
            this.lblOutput2.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblOutput2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblOutput2.Editable = false;
            this.lblOutput2.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblOutput2.Location = new System.Drawing.Point(422, 129);
            this.lblOutput2.Name = "lblOutput2";
            this.lblOutput2.Size = new System.Drawing.Size(165, 40);
            this.lblOutput2.TabIndex = 13;
            this.lblOutput2.Text = "Output 2:";
            this.lblOutput2.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblOutput2.Click += new System.EventHandler(this.lblOutput2_Click);
            this.lblOutput1Value.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblOutput1Value.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblOutput1Value.Editable = false;
            this.lblOutput1Value.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblOutput1Value.Location = new System.Drawing.Point(593, 62);
            this.lblOutput1Value.Name = "lblOutput1Value";
            this.lblOutput1Value.Size = new System.Drawing.Size(165, 40);
            this.lblOutput1Value.TabIndex = 13;
            this.lblOutput1Value.Text = "Inactive";
            this.lblOutput1Value.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblOutput1Value.Click += new System.EventHandler(this.lblOutput1Value_Click);
            this.lblOutput1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblOutput1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblOutput1.Editable = false;
            this.lblOutput1.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblOutput1.Location = new System.Drawing.Point(422, 62);
            this.lblOutput1.Name = "lblOutput1";
            this.lblOutput1.Size = new System.Drawing.Size(165, 40);
            this.lblOutput1.TabIndex = 13;
            this.lblOutput1.Text = "Output 1:";
            this.lblOutput1.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblOutput1.Click += new System.EventHandler(this.lblOutput1_Click);
            this.lblInput3Value.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblInput3Value.Location = new System.Drawing.Point(203, 192);
            this.lblInput3Value.Name = "lblInput3Value";
            this.lblInput3Value.Size = new System.Drawing.Size(143, 42);
            this.lblInput3Value.Text = "Inactive";
            this.lblInput2Value.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblInput2Value.Location = new System.Drawing.Point(203, 129);
            this.lblInput2Value.Name = "lblInput2Value";
            this.lblInput2Value.Size = new System.Drawing.Size(143, 42);
            this.lblInput2Value.Text = "Inactive";
            this.lblInstructions.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Regular);
            this.lblInstructions.ForeColor = System.Drawing.Color.Red;
            this.lblInstructions.Location = new System.Drawing.Point(422, 22);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(314, 40);
            this.lblInstructions.Text = "Touch output to change";
            this.lblInstructions.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblInput1Value.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblInput1Value.Location = new System.Drawing.Point(203, 62);
            this.lblInput1Value.Name = "lblInput1Value";
            this.lblInput1Value.Size = new System.Drawing.Size(143, 42);
            this.lblInput1Value.Text = "Inactive";
            this.lblInput3.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblInput3.Location = new System.Drawing.Point(45, 192);
            this.lblInput3.Name = "lblInput3";
            this.lblInput3.Size = new System.Drawing.Size(152, 42);
            this.lblInput3.Text = "Input 3:";
            this.lblInput3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblInput2.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblInput2.Location = new System.Drawing.Point(45, 129);
            this.lblInput2.Name = "lblInput2";
            this.lblInput2.Size = new System.Drawing.Size(152, 42);
            this.lblInput2.Text = "Input 2:";
            this.lblInput2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblInput1.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblInput1.Location = new System.Drawing.Point(45, 62);
            this.lblInput1.Name = "lblInput1";
            this.lblInput1.Size = new System.Drawing.Size(152, 42);
            this.lblInput1.Text = "Input 1:";
            this.lblInput1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.pbOk.Location = new System.Drawing.Point(351, 365);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(98, 105);
            this.pbOk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbOk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseDown);
            this.pbOk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseUp);
            this.pbOkClicked.Location = new System.Drawing.Point(351, 365);
            this.pbOkClicked.Name = "pbOkClicked";
            this.pbOkClicked.Size = new System.Drawing.Size(98, 105);
            this.pbOkClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.tmrUpdate.Interval = 250;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            this.lblTitle.BackColor = System.Drawing.Color.LimeGreen;
            this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTitle.Editable = false;
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(800, 45);
            this.lblTitle.TabIndex = 69;
            this.lblTitle.Text = "TRIPS DIAGNOSTICS";
            this.lblTitle.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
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
            this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTripsDiag";
            this.Text = "frmTripsDiag";
            this.Deactivate += new System.EventHandler(this.frmTripsDiag_Deactivate);
            this.Activated += new System.EventHandler(this.frmTripsDiag_Activated);
            this.Load += new System.EventHandler(this.frmTripsDiag_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmTripsDiag_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmTripsDiag_KeyUp);
            this.pnlInstructions.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
