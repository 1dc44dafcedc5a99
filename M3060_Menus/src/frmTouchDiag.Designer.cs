namespace M3060_Menus
{
    partial class frmTouchDiag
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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTouchDiag));
            this.pbTarget = new System.Windows.Forms.PictureBox();
            this.pbOk = new System.Windows.Forms.PictureBox();
            this.pbOkClicked = new System.Windows.Forms.PictureBox();
            this.lblTitle = new M3060.Controls.ClickableLabel.Label();
            this.pnlInstructions = new System.Windows.Forms.Panel();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.lblPosition = new System.Windows.Forms.Label();
            this.pnlInstructions.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbTarget
            // 
            this.pbTarget.Image = ((System.Drawing.Image)(resources.GetObject("pbTarget.Image")));
            this.pbTarget.Location = new System.Drawing.Point(388, 228);
            this.pbTarget.Name = "pbTarget";
            this.pbTarget.Size = new System.Drawing.Size(24, 24);
            // 
            // pbOk
            // 
            this.pbOk.Location = new System.Drawing.Point(351, 365);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(98, 105);
            this.pbOk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbOk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseDown);
            this.pbOk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseUp);
            // 
            // pbOkClicked
            // 
            this.pbOkClicked.Location = new System.Drawing.Point(351, 365);
            this.pbOkClicked.Name = "pbOkClicked";
            this.pbOkClicked.Size = new System.Drawing.Size(98, 105);
            this.pbOkClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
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
            this.lblTitle.TabIndex = 63;
            this.lblTitle.Text = "TOUCHSCREEN DIAGNOSTICS";
            this.lblTitle.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseDown);
            // 
            // pnlInstructions
            // 
            this.pnlInstructions.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pnlInstructions.Controls.Add(this.lblInstructions);
            this.pnlInstructions.Location = new System.Drawing.Point(0, 45);
            this.pnlInstructions.Name = "pnlInstructions";
            this.pnlInstructions.Size = new System.Drawing.Size(800, 308);
            this.pnlInstructions.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlInstructions_MouseDown);
            // 
            // lblInstructions
            // 
            this.lblInstructions.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
            this.lblInstructions.Location = new System.Drawing.Point(0, 113);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(800, 42);
            this.lblInstructions.Text = "Touch the Display";
            this.lblInstructions.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblPosition
            // 
            this.lblPosition.BackColor = System.Drawing.Color.White;
            this.lblPosition.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblPosition.Location = new System.Drawing.Point(412, 228);
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Size = new System.Drawing.Size(83, 20);
            this.lblPosition.Text = "(388, 228)";
            // 
            // frmTouchDiag
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.lblPosition);
            this.Controls.Add(this.pbTarget);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.pbOkClicked);
            this.Controls.Add(this.pnlInstructions);
            this.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTouchDiag";
            this.Deactivate += new System.EventHandler(this.frmTouchDiag_Deactivate);
            this.Load += new System.EventHandler(this.frmTouchDiag_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmTouchDiag_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmTouchDiag_MouseDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmTouchDiag_KeyUp);
            this.pnlInstructions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pbTarget;
        private System.Windows.Forms.PictureBox pbOk;
        private System.Windows.Forms.PictureBox pbOkClicked;
        private M3060.Controls.ClickableLabel.Label lblTitle;
        private System.Windows.Forms.Panel pnlInstructions;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.Label lblPosition;
    }
}
