namespace M3060_Menus
{
    public partial class frmSelectUpdate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectUpdate));
            this.pbUpClicked = new System.Windows.Forms.PictureBox();
            this.pbUp = new System.Windows.Forms.PictureBox();
            this.pbDownClicked = new System.Windows.Forms.PictureBox();
            this.pbDown = new System.Windows.Forms.PictureBox();
            this.pbEnterClicked = new System.Windows.Forms.PictureBox();
            this.pbMoreDown = new System.Windows.Forms.PictureBox();
            this.pbMoreUp = new System.Windows.Forms.PictureBox();
            this.lstUpdateFiles = new OpenNETCF.Windows.Forms.ListBox2();
            this.lblCaption = new System.Windows.Forms.Label();
            this.pbEnter = new System.Windows.Forms.PictureBox();
            this.tmrUpdate = new System.Windows.Forms.Timer();
            this.lblStartupApp = new System.Windows.Forms.Label();
            this.lblStartupAppName = new System.Windows.Forms.Label();
            this.pbEscapeClicked = new System.Windows.Forms.PictureBox();
            this.pbEscape = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pbUpClicked
            // 
            this.pbUpClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbUpClicked.Image")));
            this.pbUpClicked.Location = new System.Drawing.Point(242, 364);
            this.pbUpClicked.Name = "pbUpClicked";
            this.pbUpClicked.Size = new System.Drawing.Size(98, 105);
            this.pbUpClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // pbUp
            // 
            this.pbUp.Image = ((System.Drawing.Image)(resources.GetObject("pbUp.Image")));
            this.pbUp.Location = new System.Drawing.Point(242, 364);
            this.pbUp.Name = "pbUp";
            this.pbUp.Size = new System.Drawing.Size(98, 105);
            this.pbUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseDown);
            this.pbUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseUp);
            // 
            // pbDownClicked
            // 
            this.pbDownClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbDownClicked.Image")));
            this.pbDownClicked.Location = new System.Drawing.Point(452, 364);
            this.pbDownClicked.Name = "pbDownClicked";
            this.pbDownClicked.Size = new System.Drawing.Size(98, 105);
            this.pbDownClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // pbDown
            // 
            this.pbDown.Image = ((System.Drawing.Image)(resources.GetObject("pbDown.Image")));
            this.pbDown.Location = new System.Drawing.Point(452, 364);
            this.pbDown.Name = "pbDown";
            this.pbDown.Size = new System.Drawing.Size(98, 105);
            this.pbDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseDown);
            this.pbDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseUp);
            // 
            // pbEnterClicked
            // 
            this.pbEnterClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbEnterClicked.Image")));
            this.pbEnterClicked.Location = new System.Drawing.Point(689, 364);
            this.pbEnterClicked.Name = "pbEnterClicked";
            this.pbEnterClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEnterClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // pbMoreDown
            // 
            this.pbMoreDown.Image = ((System.Drawing.Image)(resources.GetObject("pbMoreDown.Image")));
            this.pbMoreDown.Location = new System.Drawing.Point(766, 277);
            this.pbMoreDown.Name = "pbMoreDown";
            this.pbMoreDown.Size = new System.Drawing.Size(34, 32);
            // 
            // pbMoreUp
            // 
            this.pbMoreUp.Image = ((System.Drawing.Image)(resources.GetObject("pbMoreUp.Image")));
            this.pbMoreUp.Location = new System.Drawing.Point(766, 45);
            this.pbMoreUp.Name = "pbMoreUp";
            this.pbMoreUp.Size = new System.Drawing.Size(34, 32);
            // 
            // lstUpdateFiles
            // 
            this.lstUpdateFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstUpdateFiles.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lstUpdateFiles.DataSource = null;
            this.lstUpdateFiles.DisplayMember = null;
            this.lstUpdateFiles.DrawMode = OpenNETCF.Windows.Forms.DrawMode.Normal;
            this.lstUpdateFiles.EvenItemColor = System.Drawing.Color.LightSteelBlue;
            this.lstUpdateFiles.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lstUpdateFiles.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lstUpdateFiles.ImageList = null;
            this.lstUpdateFiles.ItemHeight = 44;
            this.lstUpdateFiles.LineColor = System.Drawing.SystemColors.ControlText;
            this.lstUpdateFiles.Location = new System.Drawing.Point(0, 45);
            this.lstUpdateFiles.Name = "lstUpdateFiles";
            this.lstUpdateFiles.SelectedIndex = -1;
            this.lstUpdateFiles.ShowLines = false;
            this.lstUpdateFiles.ShowScrollbar = false;
            this.lstUpdateFiles.Size = new System.Drawing.Size(800, 264);
            this.lstUpdateFiles.TabIndex = 27;
            this.lstUpdateFiles.WrapText = false;
            this.lstUpdateFiles.Click += new System.EventHandler(this.lstUpdateFiles_Clicked);
            this.lstUpdateFiles.SelectedIndexChanged += new System.EventHandler(this.lstUpdateFiles_SelectedIndexChanged);
            // 
            // lblCaption
            // 
            this.lblCaption.BackColor = System.Drawing.Color.LimeGreen;
            this.lblCaption.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(800, 45);
            this.lblCaption.Text = "Application Selection: ALNEREX_DRV2";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pbEnter
            // 
            this.pbEnter.Image = ((System.Drawing.Image)(resources.GetObject("pbEnter.Image")));
            this.pbEnter.Location = new System.Drawing.Point(689, 364);
            this.pbEnter.Name = "pbEnter";
            this.pbEnter.Size = new System.Drawing.Size(98, 105);
            this.pbEnter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbEnter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseDown);
            this.pbEnter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseUp);
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 50;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // lblStartupApp
            // 
            this.lblStartupApp.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblStartupApp.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblStartupApp.ForeColor = System.Drawing.Color.Red;
            this.lblStartupApp.Location = new System.Drawing.Point(0, 309);
            this.lblStartupApp.Name = "lblStartupApp";
            this.lblStartupApp.Size = new System.Drawing.Size(300, 44);
            this.lblStartupApp.Text = "Startup Application: ";
            // 
            // lblStartupAppName
            // 
            this.lblStartupAppName.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblStartupAppName.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblStartupAppName.ForeColor = System.Drawing.Color.Red;
            this.lblStartupAppName.Location = new System.Drawing.Point(300, 309);
            this.lblStartupAppName.Name = "lblStartupAppName";
            this.lblStartupAppName.Size = new System.Drawing.Size(500, 44);
            // 
            // pbEscapeClicked
            // 
            this.pbEscapeClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbEscapeClicked.Image")));
            this.pbEscapeClicked.Location = new System.Drawing.Point(13, 364);
            this.pbEscapeClicked.Name = "pbEscapeClicked";
            this.pbEscapeClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEscapeClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // pbEscape
            // 
            this.pbEscape.Image = ((System.Drawing.Image)(resources.GetObject("pbEscape.Image")));
            this.pbEscape.Location = new System.Drawing.Point(13, 364);
            this.pbEscape.Name = "pbEscape";
            this.pbEscape.Size = new System.Drawing.Size(98, 105);
            this.pbEscape.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbEscape.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEscape_MouseDown);
            this.pbEscape.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEscape_MouseUp);
            // 
            // frmSelectUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pbEscape);
            this.Controls.Add(this.pbEscapeClicked);
            this.Controls.Add(this.lblStartupAppName);
            this.Controls.Add(this.lblStartupApp);
            this.Controls.Add(this.pbEnter);
            this.Controls.Add(this.pbEnterClicked);
            this.Controls.Add(this.pbDown);
            this.Controls.Add(this.pbDownClicked);
            this.Controls.Add(this.pbUp);
            this.Controls.Add(this.pbUpClicked);
            this.Controls.Add(this.pbMoreDown);
            this.Controls.Add(this.pbMoreUp);
            this.Controls.Add(this.lstUpdateFiles);
            this.Controls.Add(this.lblCaption);
            this.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectUpdate";
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.frmSelectUpdate_Deactivate);
            this.Load += new System.EventHandler(this.frmSelectUpdate_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmSelectUpdate_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSelectUpdate_KeyUp);
            this.ResumeLayout(false);
        }

        private OpenNETCF.Windows.Forms.ListBox2 lstUpdateFiles;
        private System.Windows.Forms.PictureBox pbUpClicked;
        private System.Windows.Forms.PictureBox pbUp;
        private System.Windows.Forms.PictureBox pbDownClicked;
        private System.Windows.Forms.PictureBox pbDown;
        private System.Windows.Forms.PictureBox pbEnterClicked;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.PictureBox pbEnter;
        private System.Windows.Forms.Timer tmrUpdate;
        private System.Windows.Forms.PictureBox pbMoreDown;
        private System.Windows.Forms.PictureBox pbMoreUp;
        private System.Windows.Forms.Label lblStartupApp;
        private System.Windows.Forms.Label lblStartupAppName;
        private System.Windows.Forms.PictureBox pbEscapeClicked;
        private System.Windows.Forms.PictureBox pbEscape;
    }
}
