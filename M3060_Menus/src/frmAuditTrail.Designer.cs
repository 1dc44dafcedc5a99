namespace M3060_Menus
{
    partial class frmAuditTrail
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            printa_Bitmap.Dispose();
            printb_Bitmap.Dispose();
            esca_Bitmap.Dispose();
            escb_Bitmap.Dispose();
            entera_Bitmap.Dispose();
            enterb_Bitmap.Dispose();
            pageupa_Bitmap.Dispose();
            pageupb_Bitmap.Dispose();
            pagedowna_Bitmap.Dispose();
            pagedownb_Bitmap.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbEnter = new System.Windows.Forms.PictureBox();
            this.pbDown = new System.Windows.Forms.PictureBox();
            this.pbUp = new System.Windows.Forms.PictureBox();
            this.pbEsc = new System.Windows.Forms.PictureBox();
            this.pbEscClicked = new System.Windows.Forms.PictureBox();
            this.pbUpClicked = new System.Windows.Forms.PictureBox();
            this.pbDownClicked = new System.Windows.Forms.PictureBox();
            this.pbEnterClicked = new System.Windows.Forms.PictureBox();
            this.dgAudit = new System.Windows.Forms.DataGrid();
            this.pbPrintClicked = new System.Windows.Forms.PictureBox();
            this.pbPrint = new System.Windows.Forms.PictureBox();
            this.lblTitle = new M3060.Controls.ClickableLabel.Label();
            this.SuspendLayout();
            // 
            // pbEnter
            // 
            this.pbEnter.Location = new System.Drawing.Point(689, 364);
            this.pbEnter.Name = "pbEnter";
            this.pbEnter.Size = new System.Drawing.Size(98, 105);
            this.pbEnter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbEnter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseDown);
            this.pbEnter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseUp);
            // 
            // pbDown
            // 
            this.pbDown.Location = new System.Drawing.Point(520, 364);
            this.pbDown.Name = "pbDown";
            this.pbDown.Size = new System.Drawing.Size(98, 105);
            this.pbDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseDown);
            this.pbDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseUp);
            // 
            // pbUp
            // 
            this.pbUp.Location = new System.Drawing.Point(182, 364);
            this.pbUp.Name = "pbUp";
            this.pbUp.Size = new System.Drawing.Size(98, 105);
            this.pbUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseDown);
            this.pbUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseUp);
            // 
            // pbEsc
            // 
            this.pbEsc.Location = new System.Drawing.Point(13, 364);
            this.pbEsc.Name = "pbEsc";
            this.pbEsc.Size = new System.Drawing.Size(98, 105);
            this.pbEsc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbEsc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseDown);
            this.pbEsc.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseUp);
            // 
            // pbEscClicked
            // 
            this.pbEscClicked.Location = new System.Drawing.Point(13, 364);
            this.pbEscClicked.Name = "pbEscClicked";
            this.pbEscClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEscClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // pbUpClicked
            // 
            this.pbUpClicked.Location = new System.Drawing.Point(182, 364);
            this.pbUpClicked.Name = "pbUpClicked";
            this.pbUpClicked.Size = new System.Drawing.Size(98, 105);
            this.pbUpClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // pbDownClicked
            // 
            this.pbDownClicked.Location = new System.Drawing.Point(520, 364);
            this.pbDownClicked.Name = "pbDownClicked";
            this.pbDownClicked.Size = new System.Drawing.Size(98, 105);
            this.pbDownClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // pbEnterClicked
            // 
            this.pbEnterClicked.Location = new System.Drawing.Point(689, 364);
            this.pbEnterClicked.Name = "pbEnterClicked";
            this.pbEnterClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEnterClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // dgAudit
            // 
            this.dgAudit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgAudit.BackColor = System.Drawing.Color.LightSteelBlue;
            this.dgAudit.BackgroundColor = System.Drawing.Color.LightSteelBlue;
            this.dgAudit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.dgAudit.GridLineColor = System.Drawing.Color.Black;
            this.dgAudit.HeaderBackColor = System.Drawing.Color.SteelBlue;
            this.dgAudit.Location = new System.Drawing.Point(0, 45);
            this.dgAudit.Name = "dgAudit";
            // Read-only as on the device: keys reach the form, not a cell editor.
            this.dgAudit.ReadOnly = true;
            this.dgAudit.RowHeadersVisible = false;
            this.dgAudit.Size = new System.Drawing.Size(800, 304);
            this.dgAudit.TabIndex = 70;
            // 
            // pbPrintClicked
            // 
            this.pbPrintClicked.Location = new System.Drawing.Point(351, 364);
            this.pbPrintClicked.Name = "pbPrintClicked";
            this.pbPrintClicked.Size = new System.Drawing.Size(98, 105);
            this.pbPrintClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // pbPrint
            // 
            this.pbPrint.Location = new System.Drawing.Point(351, 364);
            this.pbPrint.Name = "pbPrint";
            this.pbPrint.Size = new System.Drawing.Size(98, 105);
            this.pbPrint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbPrint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbPrint_MouseDown);
            this.pbPrint.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbPrint_MouseUp);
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
            this.lblTitle.TabIndex = 60;
            this.lblTitle.Text = "AUDIT TRAIL";
            this.lblTitle.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            // 
            // frmDisplayAuditTrail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.dgAudit);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pbEnter);
            this.Controls.Add(this.pbPrint);
            this.Controls.Add(this.pbDown);
            this.Controls.Add(this.pbUp);
            this.Controls.Add(this.pbEsc);
            this.Controls.Add(this.pbEscClicked);
            this.Controls.Add(this.pbPrintClicked);
            this.Controls.Add(this.pbUpClicked);
            this.Controls.Add(this.pbDownClicked);
            this.Controls.Add(this.pbEnterClicked);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAuditTrail";
            this.Text = "frmDisplayAuditTrail";
            this.Deactivate += new System.EventHandler(this.frmAuditTrail_Deactivate);
            this.Load += new System.EventHandler(this.frmAuditTrail_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmAuditTrail_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDisplayAuditTrail_Closing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmDisplayAuditTrail_KeyUp);
            this.ResumeLayout(false);

        }

        #endregion

        private M3060.Controls.ClickableLabel.Label lblTitle;
        private System.Windows.Forms.PictureBox pbEnter;
        private System.Windows.Forms.PictureBox pbDown;
        private System.Windows.Forms.PictureBox pbUp;
        private System.Windows.Forms.PictureBox pbEsc;
        private System.Windows.Forms.PictureBox pbEscClicked;
        private System.Windows.Forms.PictureBox pbUpClicked;
        private System.Windows.Forms.PictureBox pbDownClicked;
        private System.Windows.Forms.PictureBox pbEnterClicked;
        private System.Windows.Forms.DataGrid dgAudit;
        private System.Windows.Forms.PictureBox pbPrintClicked;
        private System.Windows.Forms.PictureBox pbPrint;
    }
}
