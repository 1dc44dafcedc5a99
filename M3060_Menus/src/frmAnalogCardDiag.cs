/*
 * A full-screen diagnostics form that shows the scale's raw analog-to-digital counts and a mV/V
 * figure derived from them. Load creates the Scale object and subscribes to its display update
 * event. The handler stores each reading as a string in a shared field, and the timer tick turns
 * that string into numbers and updates the labels. F3 records the current reading as an offset
 * that the tick subtracts. Escape, or releasing the OK image, stops the timer and closes the form
 * with OK, while Deactivate and Activated detach and reattach the reading handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using OpenNETCF.Windows.Forms;
using M3060;

namespace M3060_Menus
{
    public class frmAnalogCardDiag : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlInstructions;
        /// <summary>
        /// pbOk and pbOkClicked share one location and size, and pbOk is added to Controls first,
        /// so it is drawn on top until a press swaps their Visible flags.
        /// </summary>
        private System.Windows.Forms.PictureBox pbOk;
        private System.Windows.Forms.PictureBox pbOkClicked;
        /// <summary>
        /// No Interval is set here, so the timer ticks at its default rate once Load enables it.
        /// </summary>
        private System.Windows.Forms.Timer tmrReadTimer;
        private System.Windows.Forms.Label lblmvVCounts;
        private System.Windows.Forms.Label lblADCCounts;
        private System.Windows.Forms.Label lblMvV;
        private System.Windows.Forms.Label lblADC;
        private System.Windows.Forms.Label lblOptionCard_Status;
        private System.Windows.Forms.Label lblFactoryCalFactor;
        private System.Windows.Forms.Label lblFactoryCalZero;
        private System.Windows.Forms.Label lblFactoryCalFactorLabel;
        private System.Windows.Forms.Label lblFactoryCalZeroLabel;
        private System.Windows.Forms.Label lblFactoryCalFactorCounts;
        private System.Windows.Forms.Label lblFactoryCalZeroCounts;
        private System.Windows.Forms.Label lblFactoryCalFactorCountsLabel;
        private System.Windows.Forms.Label lblFactoryCalZeroCountsLabel;

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Ends the scale's monitor thread, which would otherwise go on taking the driver's
            // events (display updates, zero and print results) after the screen has closed.
            if (disposing && (m_ScaleObject != null))
            {
                m_ScaleObject.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyPreview is set true so the form's KeyUp sees Escape and F3 before any focused control
        /// does.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAnalogCardDiag));
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlInstructions = new System.Windows.Forms.Panel();
            this.lblmvVCounts = new System.Windows.Forms.Label();
            this.lblFactoryCalFactorCounts = new System.Windows.Forms.Label();
            this.lblFactoryCalZeroCounts = new System.Windows.Forms.Label();
            this.lblFactoryCalFactor = new System.Windows.Forms.Label();
            this.lblFactoryCalZero = new System.Windows.Forms.Label();
            this.lblFactoryCalFactorCountsLabel = new System.Windows.Forms.Label();
            this.lblADCCounts = new System.Windows.Forms.Label();
            this.lblFactoryCalFactorLabel = new System.Windows.Forms.Label();
            this.lblFactoryCalZeroCountsLabel = new System.Windows.Forms.Label();
            this.lblMvV = new System.Windows.Forms.Label();
            this.lblFactoryCalZeroLabel = new System.Windows.Forms.Label();
            this.lblADC = new System.Windows.Forms.Label();
            this.lblOptionCard_Status = new System.Windows.Forms.Label();
            this.pbOk = new System.Windows.Forms.PictureBox();
            this.pbOkClicked = new System.Windows.Forms.PictureBox();
            this.tmrReadTimer = new System.Windows.Forms.Timer();
            this.pnlInstructions.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.LimeGreen;
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(800, 45);
            this.lblTitle.Text = "SCALE DIAGNOSTICS";
            // 
            // pnlInstructions
            // 
            this.pnlInstructions.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pnlInstructions.Controls.Add(this.lblmvVCounts);
            this.pnlInstructions.Controls.Add(this.lblFactoryCalFactorCounts);
            this.pnlInstructions.Controls.Add(this.lblFactoryCalZeroCounts);
            this.pnlInstructions.Controls.Add(this.lblFactoryCalFactor);
            this.pnlInstructions.Controls.Add(this.lblFactoryCalZero);
            this.pnlInstructions.Controls.Add(this.lblFactoryCalFactorCountsLabel);
            this.pnlInstructions.Controls.Add(this.lblADCCounts);
            this.pnlInstructions.Controls.Add(this.lblFactoryCalFactorLabel);
            this.pnlInstructions.Controls.Add(this.lblFactoryCalZeroCountsLabel);
            this.pnlInstructions.Controls.Add(this.lblMvV);
            this.pnlInstructions.Controls.Add(this.lblFactoryCalZeroLabel);
            this.pnlInstructions.Controls.Add(this.lblADC);
            this.pnlInstructions.Controls.Add(this.lblOptionCard_Status);
            this.pnlInstructions.Location = new System.Drawing.Point(0, 45);
            this.pnlInstructions.Name = "pnlInstructions";
            this.pnlInstructions.Size = new System.Drawing.Size(800, 308);
            // 
            // lblmvVCounts
            // 
            this.lblmvVCounts.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblmvVCounts.Location = new System.Drawing.Point(408, 85);
            this.lblmvVCounts.Name = "lblmvVCounts";
            this.lblmvVCounts.Size = new System.Drawing.Size(131, 50);
            // 
            // lblFactoryCalFactorCounts
            // 
            this.lblFactoryCalFactorCounts.Location = new System.Drawing.Point(408, 199);
            this.lblFactoryCalFactorCounts.Name = "lblFactoryCalFactorCounts";
            this.lblFactoryCalFactorCounts.Size = new System.Drawing.Size(131, 18);
            this.lblFactoryCalFactorCounts.Visible = false;
            // 
            // lblFactoryCalZeroCounts
            // 
            this.lblFactoryCalZeroCounts.Location = new System.Drawing.Point(408, 181);
            this.lblFactoryCalZeroCounts.Name = "lblFactoryCalZeroCounts";
            this.lblFactoryCalZeroCounts.Size = new System.Drawing.Size(131, 18);
            this.lblFactoryCalZeroCounts.Visible = false;
            // 
            // lblFactoryCalFactor
            // 
            this.lblFactoryCalFactor.Location = new System.Drawing.Point(408, 163);
            this.lblFactoryCalFactor.Name = "lblFactoryCalFactor";
            this.lblFactoryCalFactor.Size = new System.Drawing.Size(131, 18);
            this.lblFactoryCalFactor.Visible = false;
            // 
            // lblFactoryCalZero
            // 
            this.lblFactoryCalZero.Location = new System.Drawing.Point(408, 145);
            this.lblFactoryCalZero.Name = "lblFactoryCalZero";
            this.lblFactoryCalZero.Size = new System.Drawing.Size(131, 18);
            this.lblFactoryCalZero.Visible = false;
            // 
            // lblFactoryCalFactorCountsLabel
            // 
            this.lblFactoryCalFactorCountsLabel.Location = new System.Drawing.Point(224, 199);
            this.lblFactoryCalFactorCountsLabel.Name = "lblFactoryCalFactorCountsLabel";
            this.lblFactoryCalFactorCountsLabel.Size = new System.Drawing.Size(178, 18);
            this.lblFactoryCalFactorCountsLabel.Text = "Factory Cal Factor Counts:";
            this.lblFactoryCalFactorCountsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFactoryCalFactorCountsLabel.Visible = false;
            // 
            // lblADCCounts
            // 
            this.lblADCCounts.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblADCCounts.Location = new System.Drawing.Point(408, 37);
            this.lblADCCounts.Name = "lblADCCounts";
            this.lblADCCounts.Size = new System.Drawing.Size(200, 48);
            // 
            // lblFactoryCalFactorLabel
            // 
            this.lblFactoryCalFactorLabel.Location = new System.Drawing.Point(224, 163);
            this.lblFactoryCalFactorLabel.Name = "lblFactoryCalFactorLabel";
            this.lblFactoryCalFactorLabel.Size = new System.Drawing.Size(178, 18);
            this.lblFactoryCalFactorLabel.Text = "Factory Cal Factor: ";
            this.lblFactoryCalFactorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFactoryCalFactorLabel.Visible = false;
            // 
            // lblFactoryCalZeroCountsLabel
            // 
            this.lblFactoryCalZeroCountsLabel.Location = new System.Drawing.Point(224, 181);
            this.lblFactoryCalZeroCountsLabel.Name = "lblFactoryCalZeroCountsLabel";
            this.lblFactoryCalZeroCountsLabel.Size = new System.Drawing.Size(178, 18);
            this.lblFactoryCalZeroCountsLabel.Text = "Factory Cal Zero Counts: ";
            this.lblFactoryCalZeroCountsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFactoryCalZeroCountsLabel.Visible = false;
            // 
            // lblMvV
            // 
            this.lblMvV.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblMvV.Location = new System.Drawing.Point(261, 85);
            this.lblMvV.Name = "lblMvV";
            this.lblMvV.Size = new System.Drawing.Size(141, 50);
            this.lblMvV.Text = "mV/V:";
            this.lblMvV.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFactoryCalZeroLabel
            // 
            this.lblFactoryCalZeroLabel.Location = new System.Drawing.Point(224, 145);
            this.lblFactoryCalZeroLabel.Name = "lblFactoryCalZeroLabel";
            this.lblFactoryCalZeroLabel.Size = new System.Drawing.Size(178, 18);
            this.lblFactoryCalZeroLabel.Text = "Factory Cal Zero: ";
            this.lblFactoryCalZeroLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFactoryCalZeroLabel.Visible = false;
            // 
            // lblADC
            // 
            this.lblADC.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblADC.Location = new System.Drawing.Point(261, 37);
            this.lblADC.Name = "lblADC";
            this.lblADC.Size = new System.Drawing.Size(141, 48);
            this.lblADC.Text = "Counts: ";
            this.lblADC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblOptionCard_Status
            // 
            this.lblOptionCard_Status.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblOptionCard_Status.Location = new System.Drawing.Point(0, 230);
            this.lblOptionCard_Status.Name = "lblOptionCard_Status";
            this.lblOptionCard_Status.Size = new System.Drawing.Size(800, 44);
            this.lblOptionCard_Status.Text = "Press F3 to Zero the Counts.";
            this.lblOptionCard_Status.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pbOk
            // 
            this.pbOk.Image = ((System.Drawing.Image)(resources.GetObject("pbOk.Image")));
            this.pbOk.Location = new System.Drawing.Point(349, 365);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(98, 105);
            this.pbOk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbOk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseDown);
            this.pbOk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseUp);
            // 
            // pbOkClicked
            // 
            this.pbOkClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbOkClicked.Image")));
            this.pbOkClicked.Location = new System.Drawing.Point(349, 365);
            this.pbOkClicked.Name = "pbOkClicked";
            this.pbOkClicked.Size = new System.Drawing.Size(98, 105);
            this.pbOkClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // tmrReadTimer
            // 
            this.tmrReadTimer.Tick += new System.EventHandler(this.tmrReadTimer_Tick);
            // 
            // frmAnalogCardDiag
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
            this.Name = "frmAnalogCardDiag";
            this.Text = "frmAnalogCardDiag";
            this.Deactivate += new System.EventHandler(this.frmAnalogCardDiag_Deactivate);
            this.Activated += new System.EventHandler(this.frmAnalogCardDiag_Activated);
            this.Load += new System.EventHandler(this.frmAnalogCardDiag_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmAnalogCardDiag_Paint);
            this.KeyUp += new KeyEventHandler(this.frmAnalogCardDiag_KeyUp);
            this.pnlInstructions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Paint sets m_ButtonsAlive true and Deactivate sets it false, while only Load sets
        /// m_Loaded.
        /// </summary>
        private bool m_ButtonsAlive, m_Loaded; 

        /// <summary>
        /// Created in Load; Activated and Deactivate dereference it with no null check, so they
        /// rely on Load having run first.
        /// </summary>
        private M3060.Weighing.Scale m_ScaleObject = null;

        public frmAnalogCardDiag()
        {
            InitializeComponent();
        }

        private void pbOk_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbOk.Visible = false;
                pbOkClicked.Visible = true;
                // Refresh repaints at once so the pressed image shows while the finger is still
                // down.
                this.Refresh();
            }
        }

        private void pbOk_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbOk.Visible = true;
                pbOkClicked.Visible = false;
                this.Refresh();
                // Closing happens on release, after the normal image is restored.
                HandleEscape();
            }
        }

        private void frmAnalogCardDiag_Load(object sender, System.EventArgs e)
        {
            // Guards against a second Load so the scale handler is attached and the timer started
            // only once.
            if (m_Loaded == false)
            {
                m_ScaleObject = new M3060.Weighing.Scale();
                m_ScaleObject.DisplayUpdateEvent += new M3060.Weighing.Scale.DisplayUpdateDelegate(this.scaleDisplayUpdate);
                // Enabled only here and disabled only in HandleEscape.
                this.tmrReadTimer.Enabled = true;
                this.m_Loaded = true;
            }
        }

        private void frmAnalogCardDiag_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // OK presses are ignored until the form has painted at least once.
            m_ButtonsAlive = true;
        }

        /// <summary>
        /// Holds the latest raw reading as text, written by scaleDisplayUpdate and read by the tick
        /// and by F3; it stays empty until the first reading arrives.
        /// </summary>
        string counts = "";

        private void scaleDisplayUpdate(object sender, M3060.Weighing.DisplayUpdateEventArgs e)
        {
            // Only stores the string; the labels are refreshed on the timer tick, not here.
            counts = e.RequestData.ADCounts;
        }

        private void frmAnalogCardDiag_Deactivate(object sender, System.EventArgs e)
        {
            // Detaching here stops further readings until Activated attaches the handler again, and
            // m_ButtonsAlive stays false until the next Paint.
            m_ScaleObject.DisplayUpdateEvent -= new M3060.Weighing.Scale.DisplayUpdateDelegate(this.scaleDisplayUpdate);
            m_ButtonsAlive = false;
        }

        private void frmAnalogCardDiag_Activated(object sender, System.EventArgs e)
        {
            // Load attached the handler for the first activation, so it is taken off first to be
            // attached only once.
            m_ScaleObject.DisplayUpdateEvent -= new M3060.Weighing.Scale.DisplayUpdateDelegate(this.scaleDisplayUpdate);
            m_ScaleObject.DisplayUpdateEvent += new M3060.Weighing.Scale.DisplayUpdateDelegate(this.scaleDisplayUpdate);
        }

        private void HandleEscape()
        {
            // The timer is stopped before closing so no further tick updates the labels.
            tmrReadTimer.Enabled = false;
            // The caller sees OK whether the form was left by Escape or by the OK image.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Starts at 0, so raw readings are shown unchanged until F3 is first pressed.
        /// </summary>
        int zeroCounts = 0;
        private void frmAnalogCardDiag_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                // Marks Escape as consumed before the form closes.
                e.Handled = true;
                HandleEscape();
            }

            // Not an else branch, but Escape and F3 are different keys, so only one of these can
            // act per key press.
            if (e.KeyCode == System.Windows.Forms.Keys.F3 && counts != "")
            {
                // Captures the current raw reading as the zero point; F3 is ignored until the
                // scale has sent at least one reading.
                zeroCounts = System.Convert.ToInt32(counts);
            }
         }

        /// <summary>
        /// For example, with counts "5000" and zeroCounts 3000, the counts label shows 2000 and the
        /// mV/V label shows 2000 / 671000 ≈ 0.003, formatted as 0.00.
        /// </summary>
        private void tmrReadTimer_Tick(object sender, EventArgs e)
        {
            // An empty string means no reading has arrived yet, so the labels stay blank.
            if (counts != "")
            {
                // The displayed counts are the latest raw reading minus the reading captured at
                // the last F3 press, so they start unzeroed until F3 is pressed.
                lblADCCounts.Text = (System.Convert.ToInt32(counts) - zeroCounts).ToString();
                // Divides the zeroed counts by 671000 and shows two decimals, for example 1342000
                // zeroed counts show as 2.00.
                lblmvVCounts.Text = ((System.Convert.ToDouble(counts) - zeroCounts) / 671000).ToString("F2");
            }
        }

    }
}
