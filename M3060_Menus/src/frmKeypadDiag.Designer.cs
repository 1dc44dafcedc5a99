namespace M3060_Menus
{
    partial class frmKeypadDiag
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmKeypadDiag));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.pbZero = new System.Windows.Forms.PictureBox();
            this.pbOnOff = new System.Windows.Forms.PictureBox();
            this.pbZeroClicked = new System.Windows.Forms.PictureBox();
            this.pbStore = new System.Windows.Forms.PictureBox();
            this.pbF1 = new System.Windows.Forms.PictureBox();
            this.pbStoreClicked = new System.Windows.Forms.PictureBox();
            this.pbOnOffClicked = new System.Windows.Forms.PictureBox();
            this.pbF1Clicked = new System.Windows.Forms.PictureBox();
            this.tmrPowerTimer = new System.Windows.Forms.Timer();
            this.lblTitle = new M3060.Controls.ClickableLabel.Label();
            this.pbOk = new System.Windows.Forms.PictureBox();
            this.pbOkClicked = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panel1.Controls.Add(this.lblInstructions);
            this.panel1.Controls.Add(this.pbZero);
            this.panel1.Controls.Add(this.pbOnOff);
            this.panel1.Controls.Add(this.pbZeroClicked);
            this.panel1.Controls.Add(this.pbStore);
            this.panel1.Controls.Add(this.pbF1);
            this.panel1.Controls.Add(this.pbStoreClicked);
            this.panel1.Controls.Add(this.pbOnOffClicked);
            this.panel1.Controls.Add(this.pbF1Clicked);
            this.panel1.Location = new System.Drawing.Point(0, 45);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 308);
            // 
            // lblInstructions
            // 
            this.lblInstructions.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblInstructions.Location = new System.Drawing.Point(45, 215);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(706, 55);
            this.lblInstructions.Text = "Press Any Keypad Key";
            this.lblInstructions.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pbZero
            // 
            this.pbZero.Image = ((System.Drawing.Image)(resources.GetObject("pbZero.Image")));
            this.pbZero.Location = new System.Drawing.Point(611, 42);
            this.pbZero.Name = "pbZero";
            this.pbZero.Size = new System.Drawing.Size(140, 140);
            this.pbZero.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbOnOff
            // 
            this.pbOnOff.Image = ((System.Drawing.Image)(resources.GetObject("pbOnOff.Image")));
            this.pbOnOff.Location = new System.Drawing.Point(45, 42);
            this.pbOnOff.Name = "pbOnOff";
            this.pbOnOff.Size = new System.Drawing.Size(140, 140);
            this.pbOnOff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbZeroClicked
            // 
            this.pbZeroClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbZeroClicked.Image")));
            this.pbZeroClicked.Location = new System.Drawing.Point(611, 42);
            this.pbZeroClicked.Name = "pbZeroClicked";
            this.pbZeroClicked.Size = new System.Drawing.Size(140, 140);
            this.pbZeroClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbStore
            // 
            this.pbStore.Image = ((System.Drawing.Image)(resources.GetObject("pbStore.Image")));
            this.pbStore.Location = new System.Drawing.Point(422, 42);
            this.pbStore.Name = "pbStore";
            this.pbStore.Size = new System.Drawing.Size(140, 140);
            this.pbStore.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbF1
            // 
            this.pbF1.Image = ((System.Drawing.Image)(resources.GetObject("pbF1.Image")));
            this.pbF1.Location = new System.Drawing.Point(237, 42);
            this.pbF1.Name = "pbF1";
            this.pbF1.Size = new System.Drawing.Size(140, 140);
            this.pbF1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbStoreClicked
            // 
            this.pbStoreClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbStoreClicked.Image")));
            this.pbStoreClicked.Location = new System.Drawing.Point(422, 42);
            this.pbStoreClicked.Name = "pbStoreClicked";
            this.pbStoreClicked.Size = new System.Drawing.Size(140, 140);
            this.pbStoreClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbOnOffClicked
            // 
            this.pbOnOffClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbOnOffClicked.Image")));
            this.pbOnOffClicked.Location = new System.Drawing.Point(45, 42);
            this.pbOnOffClicked.Name = "pbOnOffClicked";
            this.pbOnOffClicked.Size = new System.Drawing.Size(140, 140);
            this.pbOnOffClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbF1Clicked
            // 
            this.pbF1Clicked.Image = ((System.Drawing.Image)(resources.GetObject("pbF1Clicked.Image")));
            this.pbF1Clicked.Location = new System.Drawing.Point(237, 42);
            this.pbF1Clicked.Name = "pbF1Clicked";
            this.pbF1Clicked.Size = new System.Drawing.Size(140, 140);
            this.pbF1Clicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // tmrPowerTimer
            // 
            this.tmrPowerTimer.Tick += new System.EventHandler(this.tmrPowerTimer_Tick);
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
            this.lblTitle.TabIndex = 62;
            this.lblTitle.Text = "KEYPAD DIAGNOSTICS";
            this.lblTitle.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pbOk
            // 
            this.pbOk.Location = new System.Drawing.Point(349, 365);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(98, 105);
            this.pbOk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbOk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseDown);
            this.pbOk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseUp);
            // 
            // pbOkClicked
            // 
            this.pbOkClicked.Location = new System.Drawing.Point(349, 365);
            this.pbOkClicked.Name = "pbOkClicked";
            this.pbOkClicked.Size = new System.Drawing.Size(98, 105);
            this.pbOkClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // frmKeypadDiag
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pbOkClicked);
            this.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmKeypadDiag";
            this.Text = "frmKeypadDiag";
            this.Deactivate += new System.EventHandler(this.frmKeypadDiag_Deactivate);
            this.Load += new System.EventHandler(this.frmKeypadDiag_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmKeypadDiag_Paint);
            this.Activated += new System.EventHandler(this.frmKeypadDiag_Activated);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmKeypadDiag_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmKeypadDiag_KeyDown);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox pbOnOff;
        private System.Windows.Forms.PictureBox pbOnOffClicked;
        private System.Windows.Forms.PictureBox pbF1Clicked;
        private System.Windows.Forms.PictureBox pbF1;
        private System.Windows.Forms.PictureBox pbStoreClicked;
        private System.Windows.Forms.PictureBox pbStore;
        private System.Windows.Forms.PictureBox pbZeroClicked;
        private System.Windows.Forms.PictureBox pbZero;
        private M3060.Controls.ClickableLabel.Label lblTitle;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.PictureBox pbOkClicked;
        private System.Windows.Forms.PictureBox pbOk;
        private System.Windows.Forms.Timer tmrPowerTimer;
    }
}
