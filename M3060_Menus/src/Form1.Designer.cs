namespace M3060_Menus
{
    partial class Form1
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
            this.components = new System.ComponentModel.Container();
            this.lblMenuTitle = new M3060.Controls.ClickableLabel.Label();
            this.lstItems = new OpenNETCF.Windows.Forms.ListBox2();
            this.pbEsc = new System.Windows.Forms.PictureBox();
            this.pbEscClicked = new System.Windows.Forms.PictureBox();
            this.pbUp = new System.Windows.Forms.PictureBox();
            this.pbUpClicked = new System.Windows.Forms.PictureBox();
            this.pbDown = new System.Windows.Forms.PictureBox();
            this.pbDownClicked = new System.Windows.Forms.PictureBox();
            this.pbEnter = new System.Windows.Forms.PictureBox();
            this.pbEnterClicked = new System.Windows.Forms.PictureBox();
            this.pbMoreUp = new System.Windows.Forms.PictureBox();
            this.pbMoreDown = new System.Windows.Forms.PictureBox();
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblMenuTitle
            // 
            this.lblMenuTitle.BackColor = System.Drawing.Color.LimeGreen;
            this.lblMenuTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblMenuTitle.Editable = false;
            this.lblMenuTitle.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblMenuTitle.Location = new System.Drawing.Point(0, 0);
            this.lblMenuTitle.Name = "lblMenuTitle";
            this.lblMenuTitle.Size = new System.Drawing.Size(800, 45);
            this.lblMenuTitle.TabIndex = 1;
            this.lblMenuTitle.Text = "MAIN MENU";
            this.lblMenuTitle.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            // 
            // lstItems
            // 
            this.lstItems.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lstItems.DrawMode = OpenNETCF.Windows.Forms.DrawMode.Normal;
            this.lstItems.EvenItemColor = System.Drawing.Color.LightSteelBlue;
            this.lstItems.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lstItems.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lstItems.ItemHeight = 44;
            this.lstItems.LineColor = System.Drawing.SystemColors.ControlText;
            this.lstItems.Location = new System.Drawing.Point(0, 45);
            this.lstItems.Name = "lstItems";
            this.lstItems.ShowLines = false;
            this.lstItems.ShowScrollbar = false;
            this.lstItems.Size = new System.Drawing.Size(800, 308);
            this.lstItems.TabIndex = 0;
            this.lstItems.WrapText = false;
            this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
            // 
            // pbEsc, pbUp, pbDown, pbEnter and their pressed images at the same spots
            // 
            this.pbEsc.Location = new System.Drawing.Point(13, 364);
            this.pbEsc.Size = new System.Drawing.Size(98, 105);
            this.pbEsc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbEsc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbButton_MouseDown);
            this.pbEsc.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbButton_MouseUp);
            this.pbEscClicked.Location = new System.Drawing.Point(13, 364);
            this.pbEscClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEscClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbUp.Location = new System.Drawing.Point(255, 364);
            this.pbUp.Size = new System.Drawing.Size(98, 105);
            this.pbUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbButton_MouseDown);
            this.pbUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbButton_MouseUp);
            this.pbUpClicked.Location = new System.Drawing.Point(255, 364);
            this.pbUpClicked.Size = new System.Drawing.Size(98, 105);
            this.pbUpClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbDown.Location = new System.Drawing.Point(447, 364);
            this.pbDown.Size = new System.Drawing.Size(98, 105);
            this.pbDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbButton_MouseDown);
            this.pbDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbButton_MouseUp);
            this.pbDownClicked.Location = new System.Drawing.Point(447, 364);
            this.pbDownClicked.Size = new System.Drawing.Size(98, 105);
            this.pbDownClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbEnter.Location = new System.Drawing.Point(689, 364);
            this.pbEnter.Size = new System.Drawing.Size(98, 105);
            this.pbEnter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbEnter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbButton_MouseDown);
            this.pbEnter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbButton_MouseUp);
            this.pbEnterClicked.Location = new System.Drawing.Point(689, 364);
            this.pbEnterClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEnterClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbMoreUp, pbMoreDown
            // 
            this.pbMoreUp.Location = new System.Drawing.Point(766, 46);
            this.pbMoreUp.Size = new System.Drawing.Size(33, 33);
            this.pbMoreUp.Visible = false;
            this.pbMoreDown.Location = new System.Drawing.Point(766, 319);
            this.pbMoreDown.Size = new System.Drawing.Size(33, 33);
            this.pbMoreDown.Visible = false;
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 50;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pbMoreUp);
            this.Controls.Add(this.pbMoreDown);
            this.Controls.Add(this.lblMenuTitle);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.pbEsc);
            this.Controls.Add(this.pbUp);
            this.Controls.Add(this.pbDown);
            this.Controls.Add(this.pbEnter);
            this.Controls.Add(this.pbEscClicked);
            this.Controls.Add(this.pbUpClicked);
            this.Controls.Add(this.pbDownClicked);
            this.Controls.Add(this.pbEnterClicked);
            this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "M3060 Menus";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
            this.Deactivate += new System.EventHandler(this.Form1_Deactivate);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyUp);
            this.ResumeLayout(false);
        }

        #endregion

        private M3060.Controls.ClickableLabel.Label lblMenuTitle;
        private OpenNETCF.Windows.Forms.ListBox2 lstItems;
        private System.Windows.Forms.PictureBox pbEsc;
        private System.Windows.Forms.PictureBox pbEscClicked;
        private System.Windows.Forms.PictureBox pbUp;
        private System.Windows.Forms.PictureBox pbUpClicked;
        private System.Windows.Forms.PictureBox pbDown;
        private System.Windows.Forms.PictureBox pbDownClicked;
        private System.Windows.Forms.PictureBox pbEnter;
        private System.Windows.Forms.PictureBox pbEnterClicked;
        private System.Windows.Forms.PictureBox pbMoreUp;
        private System.Windows.Forms.PictureBox pbMoreDown;
        private System.Windows.Forms.Timer tmrUpdate;
    }
}
