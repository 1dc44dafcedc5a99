using System.Windows.Forms;
using System.Drawing;

namespace M3060_Menus
{
    partial class frmComDiagnostics
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbOK = new System.Windows.Forms.PictureBox();
            this.pbOKClicked = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDTRStatus = new System.Windows.Forms.Label();
            this.lblDSRStatus = new System.Windows.Forms.Label();
            this.lblDTR = new System.Windows.Forms.Label();
            this.lblDSR = new System.Windows.Forms.Label();
            this.lblRingStatus = new System.Windows.Forms.Label();
            this.lblCTSStatus = new System.Windows.Forms.Label();
            this.lblRTSStatus = new System.Windows.Forms.Label();
            this.lbl5v = new System.Windows.Forms.Label();
            this.lblCDStatus = new System.Windows.Forms.Label();
            this.lblRing = new System.Windows.Forms.Label();
            this.lblCTS = new System.Windows.Forms.Label();
            this.lblRTS = new System.Windows.Forms.Label();
            this.lblCD = new System.Windows.Forms.Label();
            this.lblLoopStatus = new System.Windows.Forms.Label();
            this.lbl5vLabel = new System.Windows.Forms.Label();
            this.lblLoopBack = new System.Windows.Forms.Label();
            this.tmrUpdateTimer = new System.Windows.Forms.Timer();
            this.lblCaption = new M3060.Controls.ClickableLabel.Label();
            this.lblCannotOpen = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbOK
            // 
            this.pbOK.Location = new System.Drawing.Point(351, 364);
            this.pbOK.Name = "pbOK";
            this.pbOK.Size = new System.Drawing.Size(98, 105);
            this.pbOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbOK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseDown);
            this.pbOK.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseUp);
            // 
            // pbOKClicked
            // 
            this.pbOKClicked.Location = new System.Drawing.Point(351, 364);
            this.pbOKClicked.Name = "pbOKClicked";
            this.pbOKClicked.Size = new System.Drawing.Size(98, 105);
            this.pbOKClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panel1.Controls.Add(this.lblCannotOpen);
            this.panel1.Controls.Add(this.lblDTRStatus);
            this.panel1.Controls.Add(this.lblDSRStatus);
            this.panel1.Controls.Add(this.lblDTR);
            this.panel1.Controls.Add(this.lblDSR);
            this.panel1.Controls.Add(this.lblRingStatus);
            this.panel1.Controls.Add(this.lblCTSStatus);
            this.panel1.Controls.Add(this.lblRTSStatus);
            this.panel1.Controls.Add(this.lbl5v);
            this.panel1.Controls.Add(this.lblCDStatus);
            this.panel1.Controls.Add(this.lblRing);
            this.panel1.Controls.Add(this.lblCTS);
            this.panel1.Controls.Add(this.lblRTS);
            this.panel1.Controls.Add(this.lblCD);
            this.panel1.Controls.Add(this.lblLoopStatus);
            this.panel1.Controls.Add(this.lbl5vLabel);
            this.panel1.Controls.Add(this.lblLoopBack);
            this.panel1.Location = new System.Drawing.Point(0, 45);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 308);
            // 
            // lblDTRStatus
            // 
            this.lblDTRStatus.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblDTRStatus.Location = new System.Drawing.Point(260, 181);
            this.lblDTRStatus.Name = "lblDTRStatus";
            this.lblDTRStatus.Size = new System.Drawing.Size(129, 39);
            this.lblDTRStatus.Text = "LOW";
            this.lblDTRStatus.Visible = false;
            // 
            // lblDSRStatus
            // 
            this.lblDSRStatus.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblDSRStatus.Location = new System.Drawing.Point(608, 181);
            this.lblDSRStatus.Name = "lblDSRStatus";
            this.lblDSRStatus.Size = new System.Drawing.Size(129, 39);
            this.lblDSRStatus.Text = "LOW";
            this.lblDSRStatus.Visible = false;
            // 
            // lblDTR
            // 
            this.lblDTR.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblDTR.Location = new System.Drawing.Point(149, 181);
            this.lblDTR.Name = "lblDTR";
            this.lblDTR.Size = new System.Drawing.Size(105, 39);
            this.lblDTR.Text = "DTR:";
            this.lblDTR.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblDTR.Visible = false;
            // 
            // lblDSR
            // 
            this.lblDSR.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblDSR.Location = new System.Drawing.Point(497, 181);
            this.lblDSR.Name = "lblDSR";
            this.lblDSR.Size = new System.Drawing.Size(105, 39);
            this.lblDSR.Text = "DSR:";
            this.lblDSR.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblDSR.Visible = false;
            // 
            // lblRingStatus
            // 
            this.lblRingStatus.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblRingStatus.Location = new System.Drawing.Point(608, 142);
            this.lblRingStatus.Name = "lblRingStatus";
            this.lblRingStatus.Size = new System.Drawing.Size(129, 39);
            this.lblRingStatus.Text = "LOW";
            this.lblRingStatus.Visible = false;
            // 
            // lblCTSStatus
            // 
            this.lblCTSStatus.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblCTSStatus.Location = new System.Drawing.Point(608, 103);
            this.lblCTSStatus.Name = "lblCTSStatus";
            this.lblCTSStatus.Size = new System.Drawing.Size(129, 39);
            this.lblCTSStatus.Text = "LOW";
            // 
            // lblRTSStatus
            // 
            this.lblRTSStatus.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblRTSStatus.Location = new System.Drawing.Point(260, 103);
            this.lblRTSStatus.Name = "lblRTSStatus";
            this.lblRTSStatus.Size = new System.Drawing.Size(129, 39);
            this.lblRTSStatus.Text = "LOW";
            // 
            // lbl5v
            // 
            this.lbl5v.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lbl5v.Location = new System.Drawing.Point(608, 38);
            this.lbl5v.Name = "lbl5v";
            this.lbl5v.Size = new System.Drawing.Size(162, 39);
            this.lbl5v.Text = "DISABLED";
            // 
            // lblCDStatus
            // 
            this.lblCDStatus.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblCDStatus.Location = new System.Drawing.Point(260, 142);
            this.lblCDStatus.Name = "lblCDStatus";
            this.lblCDStatus.Size = new System.Drawing.Size(129, 39);
            this.lblCDStatus.Text = "LOW";
            this.lblCDStatus.Visible = false;
            // 
            // lblRing
            // 
            this.lblRing.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblRing.Location = new System.Drawing.Point(497, 142);
            this.lblRing.Name = "lblRing";
            this.lblRing.Size = new System.Drawing.Size(105, 39);
            this.lblRing.Text = "RING:";
            this.lblRing.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblRing.Visible = false;
            // 
            // lblCTS
            // 
            this.lblCTS.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblCTS.Location = new System.Drawing.Point(497, 103);
            this.lblCTS.Name = "lblCTS";
            this.lblCTS.Size = new System.Drawing.Size(105, 39);
            this.lblCTS.Text = "CTS:";
            this.lblCTS.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblRTS
            // 
            this.lblRTS.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblRTS.Location = new System.Drawing.Point(149, 103);
            this.lblRTS.Name = "lblRTS";
            this.lblRTS.Size = new System.Drawing.Size(105, 39);
            this.lblRTS.Text = "RTS:";
            this.lblRTS.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCD
            // 
            this.lblCD.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblCD.Location = new System.Drawing.Point(149, 142);
            this.lblCD.Name = "lblCD";
            this.lblCD.Size = new System.Drawing.Size(105, 39);
            this.lblCD.Text = "CD:";
            this.lblCD.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblCD.Visible = false;
            // 
            // lblLoopStatus
            // 
            this.lblLoopStatus.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblLoopStatus.Location = new System.Drawing.Point(260, 38);
            this.lblLoopStatus.Name = "lblLoopStatus";
            this.lblLoopStatus.Size = new System.Drawing.Size(156, 39);
            this.lblLoopStatus.Text = "NO LOOP";
            // 
            // lbl5vLabel
            // 
            this.lbl5vLabel.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lbl5vLabel.Location = new System.Drawing.Point(454, 38);
            this.lbl5vLabel.Name = "lbl5vLabel";
            this.lbl5vLabel.Size = new System.Drawing.Size(148, 39);
            this.lbl5vLabel.Text = "+5 Volts:";
            this.lbl5vLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLoopBack
            // 
            this.lblLoopBack.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblLoopBack.Location = new System.Drawing.Point(9, 38);
            this.lblLoopBack.Name = "lblLoopBack";
            this.lblLoopBack.Size = new System.Drawing.Size(245, 39);
            this.lblLoopBack.Text = "Loop Back Test:";
            this.lblLoopBack.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tmrUpdateTimer
            // 
            this.tmrUpdateTimer.Interval = 1000;
            this.tmrUpdateTimer.Tick += new System.EventHandler(this.tmrUpdateTimer_Tick);
            // 
            // lblCaption
            // 
            this.lblCaption.BackColor = System.Drawing.Color.LimeGreen;
            this.lblCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCaption.Editable = false;
            this.lblCaption.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(800, 45);
            this.lblCaption.TabIndex = 57;
            this.lblCaption.Text = "COM X DIAGNOSTICS";
            this.lblCaption.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblCannotOpen
            // 
            this.lblCannotOpen.BackColor = System.Drawing.Color.Transparent;
            this.lblCannotOpen.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblCannotOpen.Location = new System.Drawing.Point(209, 119);
            this.lblCannotOpen.Name = "lblCannotOpen";
            this.lblCannotOpen.Size = new System.Drawing.Size(382, 39);
            this.lblCannotOpen.Text = "Cannot Open Serial Port.";
            this.lblCannotOpen.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblCannotOpen.Visible = false;
            // 
            // frmComDiagnostics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.pbOK);
            this.Controls.Add(this.pbOKClicked);
            this.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmComDiagnostics";
            this.Text = "frmComDiagnostics";
            this.Deactivate += new System.EventHandler(this.frmComDiagnostics_Deactivate);
            this.Load += new System.EventHandler(this.frmComDiagnostics_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmComDiagnostics_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmComDiagnostics_Closing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmServiceContact_KeyUp);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private M3060.Controls.ClickableLabel.Label lblCaption;
        private PictureBox pbOK;
        private PictureBox pbOKClicked;
        private Panel panel1;
        private Label lblLoopBack;
        private Label lblLoopStatus;

        private Label lblCTSStatus;
        private Label lblRTSStatus;
        private Label lblCDStatus;
        private Label lblCTS;
        private Label lblRTS;
        private Label lblCD;
        private Timer tmrUpdateTimer;
        private Label lblRingStatus;
        private Label lblRing;
        private Label lbl5vLabel;
        private Label lbl5v;
        private Label lblDTRStatus;
        private Label lblDSRStatus;
        private Label lblDTR;
        private Label lblDSR;
        private Label lblCannotOpen;
    }
}
