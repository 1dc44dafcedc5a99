/*
 * Builds a borderless, topmost 548 by 303 form with a green panel holding two fixed messages and a
 * progress bar. The bar and labels are public, since the form itself never updates them.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace M3060.Controls
{
	/// <summary>
	/// Screen shown while the power key is held down.
	/// </summary>
	internal class frmPowerOff : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ProgressBar pbShutDown;
		public System.Windows.Forms.Label lblShutDown1;
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.Label lblShutDown2;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
            this.pbShutDown = new System.Windows.Forms.ProgressBar();
            this.lblShutDown1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblShutDown2 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbShutDown
            // 
            this.pbShutDown.Location = new System.Drawing.Point(62, 122);
            this.pbShutDown.Name = "pbShutDown";
            this.pbShutDown.Size = new System.Drawing.Size(423, 40);
            // 
            // lblShutDown1
            // 
            this.lblShutDown1.Font = new System.Drawing.Font("Arial", 22F, System.Drawing.FontStyle.Bold);
            this.lblShutDown1.Location = new System.Drawing.Point(24, 49);
            this.lblShutDown1.Name = "lblShutDown1";
            this.lblShutDown1.Size = new System.Drawing.Size(504, 40);
            this.lblShutDown1.Text = "Power key is being held down";
            this.lblShutDown1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LimeGreen;
            this.panel1.Controls.Add(this.lblShutDown2);
            this.panel1.Controls.Add(this.lblShutDown1);
            this.panel1.Controls.Add(this.pbShutDown);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(542, 297);
            // 
            // lblShutDown2
            // 
            this.lblShutDown2.Font = new System.Drawing.Font("Arial", 22F, System.Drawing.FontStyle.Bold);
            this.lblShutDown2.Location = new System.Drawing.Point(18, 200);
            this.lblShutDown2.Name = "lblShutDown2";
            this.lblShutDown2.Size = new System.Drawing.Size(510, 33);
            this.lblShutDown2.Text = "Release key to avoid shutdown";
            this.lblShutDown2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // frmPowerOff
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ControlText;
            this.ClientSize = new System.Drawing.Size(548, 303);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(126, 90);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPowerOff";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		public frmPowerOff()
		{
			InitializeComponent();
		}
	}
}
