namespace M3060_Menus
{
    partial class frmKeypad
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
            this.keypadControl1 = new M3060.Controls.KeypadControl();
            this.SuspendLayout();
            // 
            // keypadControl1
            // 
            this.keypadControl1.Location = new System.Drawing.Point(-2, -2);
            this.keypadControl1.Name = "keypadControl1";
            this.keypadControl1.Size = new System.Drawing.Size(800, 440);
            this.keypadControl1.TabIndex = 0;
            // 
            // frmKeypad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(798, 455);
            this.ControlBox = false;
            this.Controls.Add(this.keypadControl1);
            this.Name = "frmKeypad";
            this.Text = "Enter Data";
            this.Load += new System.EventHandler(this.frmKeypad_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmKeypad_Closing);
            this.ResumeLayout(false);

        }

        #endregion

        public M3060.Controls.KeypadControl keypadControl1;
    }
}
