using System;
using System.Windows.Forms;
using System.Drawing;
using OpenNETCF.Windows.Forms;

namespace Startup_Application
{
  partial class frmSelectUpdate
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private ListBox2 lstUpdateFiles;
    private PictureBox pbUpClicked;
    private PictureBox pbUp;
    private PictureBox pbDownClicked;
    private PictureBox pbDown;
    private PictureBox pbEnterClicked;
    private Label lblCaption;
    private CheckBox ckbShowForm;
    private PictureBox pbEnter;
    private Timer tmrUpdate;
    private PictureBox pbMoreDown;
    private PictureBox pbMoreUp;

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
      this.ckbShowForm = new System.Windows.Forms.CheckBox();
      this.pbEnter = new System.Windows.Forms.PictureBox();
      this.tmrUpdate = new System.Windows.Forms.Timer();
      this.SuspendLayout();
      // 
      // pbUpClicked
      // 
      this.pbUpClicked.Image = (System.Drawing.Image)(resources.GetObject("pbUpClicked.Image"));
      this.pbUpClicked.Location = new System.Drawing.Point(242, 364);
      this.pbUpClicked.Name = "pbUpClicked";
      this.pbUpClicked.Size = new System.Drawing.Size(98, 105);
      this.pbUpClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      // 
      // pbUp
      // 
      this.pbUp.Image = (System.Drawing.Image)(resources.GetObject("pbUp.Image"));
      this.pbUp.Location = new System.Drawing.Point(242, 364);
      this.pbUp.Name = "pbUp";
      this.pbUp.Size = new System.Drawing.Size(98, 105);
      this.pbUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pbUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseDown);
      this.pbUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseUp);
      // 
      // pbDownClicked
      // 
      this.pbDownClicked.Image = (System.Drawing.Image)(resources.GetObject("pbDownClicked.Image"));
      this.pbDownClicked.Location = new System.Drawing.Point(452, 364);
      this.pbDownClicked.Name = "pbDownClicked";
      this.pbDownClicked.Size = new System.Drawing.Size(98, 105);
      this.pbDownClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      // 
      // pbDown
      // 
      this.pbDown.Image = (System.Drawing.Image)(resources.GetObject("pbDown.Image"));
      this.pbDown.Location = new System.Drawing.Point(452, 364);
      this.pbDown.Name = "pbDown";
      this.pbDown.Size = new System.Drawing.Size(98, 105);
      this.pbDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pbDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseDown);
      this.pbDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseUp);
      // 
      // pbEnterClicked
      // 
      this.pbEnterClicked.Image = (System.Drawing.Image)(resources.GetObject("pbEnterClicked.Image"));
      this.pbEnterClicked.Location = new System.Drawing.Point(689, 364);
      this.pbEnterClicked.Name = "pbEnterClicked";
      this.pbEnterClicked.Size = new System.Drawing.Size(98, 105);
      this.pbEnterClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      // 
      // pbMoreDown
      // 
      this.pbMoreDown.Image = (System.Drawing.Image)(resources.GetObject("pbMoreDown.Image"));
      this.pbMoreDown.Location = new System.Drawing.Point(766, 232);
      this.pbMoreDown.Name = "pbMoreDown";
      this.pbMoreDown.Size = new System.Drawing.Size(34, 32);
      // 
      // pbMoreUp
      // 
      this.pbMoreUp.Image = (System.Drawing.Image)(resources.GetObject("pbMoreUp.Image"));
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
      this.lstUpdateFiles.Size = new System.Drawing.Size(800, 196);
      this.lstUpdateFiles.TabIndex = 27;
      this.lstUpdateFiles.WrapText = false;
      this.lstUpdateFiles.SelectedIndexChanged += new System.EventHandler(this.lstUpdateFiles_SelectedIndexChanged);
      // 
      // lblCaption
      // 
      this.lblCaption.BackColor = System.Drawing.Color.LimeGreen;
      this.lblCaption.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
      this.lblCaption.Location = new System.Drawing.Point(0, 0);
      this.lblCaption.Name = "lblCaption";
      this.lblCaption.Size = new System.Drawing.Size(800, 45);
      this.lblCaption.Text = "Run Program";
      this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // ckbShowForm
      // 
      this.ckbShowForm.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.ckbShowForm.Location = new System.Drawing.Point(245, 286);
      this.ckbShowForm.Name = "ckbShowForm";
      this.ckbShowForm.Size = new System.Drawing.Size(305, 72);
      this.ckbShowForm.TabIndex = 12;
      this.ckbShowForm.Text = "Don\'t show this form again.";
      // 
      // pbEnter
      // 
      this.pbEnter.Image = (System.Drawing.Image)(resources.GetObject("pbEnter.Image"));
      this.pbEnter.Location = new System.Drawing.Point(689, 364);
      this.pbEnter.Name = "pbEnter";
      this.pbEnter.Size = new System.Drawing.Size(98, 105);
      this.pbEnter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pbEnter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseDown);
      this.pbEnter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseUp);
      // 
      // tmrUpdate
      // 
      this.tmrUpdate.Interval = 50;
      this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
      // 
      // frmSelectUpdate
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(800, 480);
      this.ControlBox = false;
      this.Controls.Add(this.ckbShowForm);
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
        #endregion
  }
}
