namespace M3060_Menus
{
    partial class frmAbout
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblProduct = new System.Windows.Forms.Label();
            this.pbExit = new System.Windows.Forms.PictureBox();
            this.pbExitClicked = new System.Windows.Forms.PictureBox();
            this.lblOsVersion = new System.Windows.Forms.Label();
            this.lblFpgaVersion = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lblOSPartNumber = new System.Windows.Forms.Label();
            this.listBoxLicenses = new System.Windows.Forms.ListBox();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.Image = ((System.Drawing.Image)(resources.GetObject("pbLogo.Image")));
            this.pbLogo.Location = new System.Drawing.Point(153, 3);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(484, 111);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblProduct
            // 
            this.lblProduct.Font = new System.Drawing.Font("Tahoma", 36F, System.Drawing.FontStyle.Regular);
            this.lblProduct.Location = new System.Drawing.Point(-10, 117);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(797, 58);
            this.lblProduct.Text = "M3060";
            this.lblProduct.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pbExit
            // 
            this.pbExit.BackColor = System.Drawing.Color.White;
            this.pbExit.Image = ((System.Drawing.Image)(resources.GetObject("pbExit.Image")));
            this.pbExit.Location = new System.Drawing.Point(695, 368);
            this.pbExit.Name = "pbExit";
            this.pbExit.Size = new System.Drawing.Size(98, 105);
            this.pbExit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbExit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbExit_MouseDown);
            this.pbExit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbExit_MouseUp);
            // 
            // pbExitClicked
            // 
            this.pbExitClicked.BackColor = System.Drawing.Color.White;
            this.pbExitClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbExitClicked.Image")));
            this.pbExitClicked.Location = new System.Drawing.Point(695, 368);
            this.pbExitClicked.Name = "pbExitClicked";
            this.pbExitClicked.Size = new System.Drawing.Size(98, 105);
            this.pbExitClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // lblOsVersion
            // 
            this.lblOsVersion.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblOsVersion.Location = new System.Drawing.Point(149, 384);
            this.lblOsVersion.Name = "lblOsVersion";
            this.lblOsVersion.Size = new System.Drawing.Size(503, 21);
            this.lblOsVersion.Text = "O/S Version: unavailable";
            this.lblOsVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblFpgaVersion
            // 
            this.lblFpgaVersion.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblFpgaVersion.Location = new System.Drawing.Point(149, 432);
            this.lblFpgaVersion.Name = "lblFpgaVersion";
            this.lblFpgaVersion.Size = new System.Drawing.Size(503, 21);
            this.lblFpgaVersion.Text = "FPGA Version: unavailable";
            this.lblFpgaVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // textBox1
            // 
            this.textBox1.Enabled = false;
            this.textBox1.Location = new System.Drawing.Point(68, 176);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(665, 115);
            this.textBox1.TabIndex = 11;
            this.textBox1.Text = resources.GetString("textBox1.Text");
            // 
            // lblOSPartNumber
            // 
            this.lblOSPartNumber.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblOSPartNumber.Location = new System.Drawing.Point(149, 408);
            this.lblOSPartNumber.Name = "lblOSPartNumber";
            this.lblOSPartNumber.Size = new System.Drawing.Size(503, 21);
            this.lblOSPartNumber.Text = "OS/ Part Number: unavailable";
            this.lblOSPartNumber.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // listBoxLicenses
            // 
            this.listBoxLicenses.Items.Add("");
            this.listBoxLicenses.Items.Add("                                                                       Loading...");
            this.listBoxLicenses.Items.Add("                                                                     Please Wait...");
            this.listBoxLicenses.Location = new System.Drawing.Point(68, 297);
            this.listBoxLicenses.Name = "listBoxLicenses";
            this.listBoxLicenses.Size = new System.Drawing.Size(665, 66);
            this.listBoxLicenses.TabIndex = 20;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.listBoxLicenses);
            this.Controls.Add(this.lblOSPartNumber);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.lblFpgaVersion);
            this.Controls.Add(this.lblOsVersion);
            this.Controls.Add(this.pbExit);
            this.Controls.Add(this.pbExitClicked);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.lblProduct);
            this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.Text = "About";
            this.Deactivate += new System.EventHandler(this.frmAbout_Deactivate);
            this.Load += new System.EventHandler(this.frmAbout_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmAbout_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmAbout_KeyUp);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.PictureBox pbExit;
        private System.Windows.Forms.PictureBox pbExitClicked;
        private System.Windows.Forms.Label lblOsVersion;
        private System.Windows.Forms.Label lblFpgaVersion;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label lblOSPartNumber;
        private System.Windows.Forms.ListBox listBoxLicenses;
        private System.Windows.Forms.Timer timer1;
    }
}
