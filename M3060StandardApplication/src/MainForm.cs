/*
 * Runs the operator screen of a weighing terminal: it shows the scale's readout and indicator
 * icons and turns operator actions into scale requests. Commands come from five on-screen picture
 * buttons and from the key and input events of two RD40 objects on COM2 and COM3. All of them
 * funnel into DoTare, DoZero, DoPrint, DoHold and DoGN. Scale events for display update, tare
 * complete and print complete are moved onto the UI thread. Display updates cache holdEnabled and
 * GrossActive, which the command methods read. A successful print writes a ticket to COM1, and
 * entering the menus tears down the ports and RD40s until leaving the menus rebuilds them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using M3060.Communications;
using M3060.Communications.Protocols;
using M3060.Weighing;
using M3060.Controls;
using M3060.Hardware;

namespace M3060StandardApplication
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// pBoxMain is the 800x480 background image at 0,0. It is added to Controls last, so it
		/// lies beneath every other control on the form.
		/// </summary>
		private System.Windows.Forms.PictureBox pBoxMain;
		private System.Windows.Forms.PictureBox pBoxGN;
		private System.Windows.Forms.PictureBox pBoxHold;
		private System.Windows.Forms.PictureBox pBoxZero;
		private System.Windows.Forms.PictureBox pBoxTare;
		private System.Windows.Forms.PictureBox pBoxPrint;
		/// <summary>
		/// scale_UpdateEvent overwrites the designer text on each update. The label shows the
		/// active value or "HOLD", or it is empty while the overload or underload dashes are shown.
		/// </summary>
		private System.Windows.Forms.Label lblWeight;

		/// <summary>
		/// These icons all start hidden. scale_UpdateEvent sets the visibility of the net, gross,
		/// kg, lb, center-zero and motion icons.
		/// </summary>
		private PictureBox pbNetAnna;
		private PictureBox pbGrossAnna;
		private PictureBox pbKgAnna;
		private PictureBox pbAutoAnna;
		private PictureBox pbLbAnna;
		private PictureBox pbProgressBar1;
		private PictureBox pbProgressBar2;
		private PictureBox pbProgressBar3;
		private PictureBox pbProgressBar4;
		private PictureBox pbProgressBar5;
		private PictureBox pbRecipeAnna;
		private PictureBox pbCenterZeroAnna;
		private PictureBox pbAlarmAnna;
		private PictureBox pbUsageAnna;
		private PictureBox pbHandAddAnna;
		private PictureBox pbMotionAnna;
		/// <summary>
		/// The upper dashes are shown on overload and the lower dashes on underload. Both are
		/// hidden when the display is held or in normal range.
		/// </summary>
		private PictureBox pbUpperDashes;
		private PictureBox pbLowerDashes;

		/// <summary>
		/// One Scale instance is shared by the whole form. It is passed to both RD40 constructors
		/// and raises the display, tare and print events handled here.
		/// </summary>
		private Scale scale = new Scale();
		/// <summary>
		/// Every warning and result box uses this one MsgBox, which is re-initialised with Init
		/// before each Show.
		/// </summary>
		private MsgBox msgBox = new MsgBox();

		/// <summary>
		/// The timer is enabled only after a successful print and turns itself off on its first
		/// tick.
		/// </summary>
		private Timer displayMessageTimer;

		/// <summary>
		/// COM1 carries the print ticket, and COM2 and COM3 carry the RD40 objects. All three are
		/// opened with Init on load and on menu exit, and closed with DeInit on menu entry and on
		/// closing.
		/// </summary>
		private M3060.Communications.SerialComm serialPort1 = new SerialComm();
		private M3060.Communications.SerialComm serialPort2 = new SerialComm();
		private M3060.Communications.SerialComm serialPort3 = new SerialComm();

		/// <summary>
		/// These are null after entering the menus and after closing. Code that touches them tests
		/// rd40Com2 for null before use.
		/// </summary>
		private RD40 rd40Com2;
		private RD40 rd40Com3;

		private M3060.Notification notify = new M3060.Notification();

		/// <summary>
		/// The power control is created in MainForm_Load, not here, so it exists only after the
		/// form has loaded.
		/// </summary>
		private M3060.Hardware.PowerControl powerControl;

		/// <summary>
		/// This starts false, so tare, print, zero and gross/net are accepted before the first
		/// display update arrives.
		/// </summary>
		private bool holdEnabled = false;
		/// <summary>
		/// This starts true, so Zero is accepted before any display update has reported the active
		/// value type.
		/// </summary>
		private bool GrossActive = true;

		/// <summary>
		/// The constructor only builds the controls. Ports, RD40 objects and all event wiring wait
		/// for the Load event.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Dispose releases only the designer components. The ports, RD40s, scale, notify and power
		/// control are released in MainForm_Closing.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.pBoxMain = new System.Windows.Forms.PictureBox();
            this.pBoxGN = new System.Windows.Forms.PictureBox();
            this.pBoxHold = new System.Windows.Forms.PictureBox();
            this.pBoxZero = new System.Windows.Forms.PictureBox();
            this.pBoxTare = new System.Windows.Forms.PictureBox();
            this.pBoxPrint = new System.Windows.Forms.PictureBox();
            this.lblWeight = new System.Windows.Forms.Label();
            this.pbNetAnna = new System.Windows.Forms.PictureBox();
            this.pbGrossAnna = new System.Windows.Forms.PictureBox();
            this.pbKgAnna = new System.Windows.Forms.PictureBox();
            this.pbAutoAnna = new System.Windows.Forms.PictureBox();
            this.pbLbAnna = new System.Windows.Forms.PictureBox();
            this.pbProgressBar1 = new System.Windows.Forms.PictureBox();
            this.pbProgressBar2 = new System.Windows.Forms.PictureBox();
            this.pbProgressBar3 = new System.Windows.Forms.PictureBox();
            this.pbProgressBar4 = new System.Windows.Forms.PictureBox();
            this.pbProgressBar5 = new System.Windows.Forms.PictureBox();
            this.pbRecipeAnna = new System.Windows.Forms.PictureBox();
            this.pbCenterZeroAnna = new System.Windows.Forms.PictureBox();
            this.pbAlarmAnna = new System.Windows.Forms.PictureBox();
            this.pbUsageAnna = new System.Windows.Forms.PictureBox();
            this.pbHandAddAnna = new System.Windows.Forms.PictureBox();
            this.pbMotionAnna = new System.Windows.Forms.PictureBox();
            this.pbUpperDashes = new System.Windows.Forms.PictureBox();
            this.pbLowerDashes = new System.Windows.Forms.PictureBox();
            this.displayMessageTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // pBoxMain
            // 
            this.pBoxMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(156)))), ((int)(((byte)(1)))));
            this.pBoxMain.Image = ((System.Drawing.Image)(resources.GetObject("pBoxMain.Image")));
            this.pBoxMain.Location = new System.Drawing.Point(0, 0);
            this.pBoxMain.Name = "pBoxMain";
            this.pBoxMain.Size = new System.Drawing.Size(800, 480);
            // 
            // pBoxGN
            // 
            this.pBoxGN.Image = ((System.Drawing.Image)(resources.GetObject("pBoxGN.Image")));
            this.pBoxGN.Location = new System.Drawing.Point(234, 307);
            this.pBoxGN.Name = "pBoxGN";
            this.pBoxGN.Size = new System.Drawing.Size(91, 91);
            this.pBoxGN.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pBoxGN.Click += new System.EventHandler(this.pBoxGN_Click);
            this.pBoxGN.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pBox_MouseDown);
            this.pBoxGN.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pBox_MouseUp);
            // 
            // pBoxHold
            // 
            this.pBoxHold.Image = ((System.Drawing.Image)(resources.GetObject("pBoxHold.Image")));
            this.pBoxHold.Location = new System.Drawing.Point(356, 307);
            this.pBoxHold.Name = "pBoxHold";
            this.pBoxHold.Size = new System.Drawing.Size(91, 91);
            this.pBoxHold.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pBoxHold.Click += new System.EventHandler(this.pBoxHold_Click);
            this.pBoxHold.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pBox_MouseDown);
            this.pBoxHold.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pBox_MouseUp);
            // 
            // pBoxZero
            // 
            this.pBoxZero.Image = ((System.Drawing.Image)(resources.GetObject("pBoxZero.Image")));
            this.pBoxZero.Location = new System.Drawing.Point(600, 307);
            this.pBoxZero.Name = "pBoxZero";
            this.pBoxZero.Size = new System.Drawing.Size(91, 91);
            this.pBoxZero.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pBoxZero.Click += new System.EventHandler(this.pBoxZero_Click);
            this.pBoxZero.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pBox_MouseDown);
            this.pBoxZero.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pBox_MouseUp);
            // 
            // pBoxTare
            // 
            this.pBoxTare.Image = ((System.Drawing.Image)(resources.GetObject("pBoxTare.Image")));
            this.pBoxTare.Location = new System.Drawing.Point(112, 307);
            this.pBoxTare.Name = "pBoxTare";
            this.pBoxTare.Size = new System.Drawing.Size(91, 91);
            this.pBoxTare.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pBoxTare.Click += new System.EventHandler(this.pBoxTare_Click);
            this.pBoxTare.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pBox_MouseDown);
            this.pBoxTare.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pBox_MouseUp);
            // 
            // pBoxPrint
            // 
            this.pBoxPrint.Image = ((System.Drawing.Image)(resources.GetObject("pBoxPrint.Image")));
            this.pBoxPrint.Location = new System.Drawing.Point(478, 307);
            this.pBoxPrint.Name = "pBoxPrint";
            this.pBoxPrint.Size = new System.Drawing.Size(91, 91);
            this.pBoxPrint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pBoxPrint.Click += new System.EventHandler(this.pBoxPrint_Click);
            this.pBoxPrint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pBox_MouseDown);
            this.pBoxPrint.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pBox_MouseUp);
            // 
            // lblWeight
            // 
            this.lblWeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(156)))), ((int)(((byte)(1)))));
            this.lblWeight.Font = new System.Drawing.Font("Arial", 110F, System.Drawing.FontStyle.Regular);
            this.lblWeight.Location = new System.Drawing.Point(143, 95);
            this.lblWeight.Name = "lblWeight";
            this.lblWeight.Size = new System.Drawing.Size(527, 175);
            this.lblWeight.Text = "ABCDE.FG";
            this.lblWeight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbNetAnna
            // 
            this.pbNetAnna.BackColor = System.Drawing.Color.Transparent;
            this.pbNetAnna.Image = ((System.Drawing.Image)(resources.GetObject("pbNetAnna.Image")));
            this.pbNetAnna.Location = new System.Drawing.Point(112, 238);
            this.pbNetAnna.Name = "pbNetAnna";
            this.pbNetAnna.Size = new System.Drawing.Size(20, 17);
            this.pbNetAnna.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbNetAnna.Visible = false;
            // 
            // pbGrossAnna
            // 
            this.pbGrossAnna.BackColor = System.Drawing.Color.Transparent;
            this.pbGrossAnna.Image = ((System.Drawing.Image)(resources.GetObject("pbGrossAnna.Image")));
            this.pbGrossAnna.Location = new System.Drawing.Point(112, 112);
            this.pbGrossAnna.Name = "pbGrossAnna";
            this.pbGrossAnna.Size = new System.Drawing.Size(20, 17);
            this.pbGrossAnna.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbGrossAnna.Visible = false;
            // 
            // pbKgAnna
            // 
            this.pbKgAnna.BackColor = System.Drawing.Color.Transparent;
            this.pbKgAnna.Image = ((System.Drawing.Image)(resources.GetObject("pbKgAnna.Image")));
            this.pbKgAnna.Location = new System.Drawing.Point(674, 236);
            this.pbKgAnna.Name = "pbKgAnna";
            this.pbKgAnna.Size = new System.Drawing.Size(20, 17);
            this.pbKgAnna.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbKgAnna.Visible = false;
            // 
            // pbAutoAnna
            // 
            this.pbAutoAnna.BackColor = System.Drawing.Color.Transparent;
            this.pbAutoAnna.Image = ((System.Drawing.Image)(resources.GetObject("pbAutoAnna.Image")));
            this.pbAutoAnna.Location = new System.Drawing.Point(674, 176);
            this.pbAutoAnna.Name = "pbAutoAnna";
            this.pbAutoAnna.Size = new System.Drawing.Size(20, 17);
            this.pbAutoAnna.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbAutoAnna.Visible = false;
            // 
            // pbLbAnna
            // 
            this.pbLbAnna.BackColor = System.Drawing.Color.Transparent;
            this.pbLbAnna.Image = ((System.Drawing.Image)(resources.GetObject("pbLbAnna.Image")));
            this.pbLbAnna.Location = new System.Drawing.Point(674, 112);
            this.pbLbAnna.Name = "pbLbAnna";
            this.pbLbAnna.Size = new System.Drawing.Size(20, 17);
            this.pbLbAnna.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbLbAnna.Visible = false;
            // 
            // pbProgressBar1
            // 
            this.pbProgressBar1.BackColor = System.Drawing.Color.Transparent;
            this.pbProgressBar1.Image = ((System.Drawing.Image)(resources.GetObject("pbProgressBar1.Image")));
            this.pbProgressBar1.Location = new System.Drawing.Point(179, 95);
            this.pbProgressBar1.Name = "pbProgressBar1";
            this.pbProgressBar1.Size = new System.Drawing.Size(65, 17);
            this.pbProgressBar1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbProgressBar1.Visible = false;
            // 
            // pbProgressBar2
            // 
            this.pbProgressBar2.BackColor = System.Drawing.Color.Transparent;
            this.pbProgressBar2.Image = ((System.Drawing.Image)(resources.GetObject("pbProgressBar2.Image")));
            this.pbProgressBar2.Location = new System.Drawing.Point(270, 95);
            this.pbProgressBar2.Name = "pbProgressBar2";
            this.pbProgressBar2.Size = new System.Drawing.Size(65, 17);
            this.pbProgressBar2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbProgressBar2.Visible = false;
            // 
            // pbProgressBar3
            // 
            this.pbProgressBar3.BackColor = System.Drawing.Color.Transparent;
            this.pbProgressBar3.Image = ((System.Drawing.Image)(resources.GetObject("pbProgressBar3.Image")));
            this.pbProgressBar3.Location = new System.Drawing.Point(361, 95);
            this.pbProgressBar3.Name = "pbProgressBar3";
            this.pbProgressBar3.Size = new System.Drawing.Size(65, 17);
            this.pbProgressBar3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbProgressBar3.Visible = false;
            // 
            // pbProgressBar4
            // 
            this.pbProgressBar4.BackColor = System.Drawing.Color.Transparent;
            this.pbProgressBar4.Image = ((System.Drawing.Image)(resources.GetObject("pbProgressBar4.Image")));
            this.pbProgressBar4.Location = new System.Drawing.Point(452, 95);
            this.pbProgressBar4.Name = "pbProgressBar4";
            this.pbProgressBar4.Size = new System.Drawing.Size(65, 17);
            this.pbProgressBar4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbProgressBar4.Visible = false;
            // 
            // pbProgressBar5
            // 
            this.pbProgressBar5.BackColor = System.Drawing.Color.Transparent;
            this.pbProgressBar5.Image = ((System.Drawing.Image)(resources.GetObject("pbProgressBar5.Image")));
            this.pbProgressBar5.Location = new System.Drawing.Point(543, 95);
            this.pbProgressBar5.Name = "pbProgressBar5";
            this.pbProgressBar5.Size = new System.Drawing.Size(65, 17);
            this.pbProgressBar5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbProgressBar5.Visible = false;
            // 
            // pbRecipeAnna
            // 
            this.pbRecipeAnna.BackColor = System.Drawing.Color.Transparent;
            this.pbRecipeAnna.Image = ((System.Drawing.Image)(resources.GetObject("pbRecipeAnna.Image")));
            this.pbRecipeAnna.Location = new System.Drawing.Point(158, 95);
            this.pbRecipeAnna.Name = "pbRecipeAnna";
            this.pbRecipeAnna.Size = new System.Drawing.Size(16, 17);
            this.pbRecipeAnna.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbRecipeAnna.Visible = false;
            // 
            // pbCenterZeroAnna
            // 
            this.pbCenterZeroAnna.BackColor = System.Drawing.Color.Transparent;
            this.pbCenterZeroAnna.Image = ((System.Drawing.Image)(resources.GetObject("pbCenterZeroAnna.Image")));
            this.pbCenterZeroAnna.Location = new System.Drawing.Point(249, 95);
            this.pbCenterZeroAnna.Name = "pbCenterZeroAnna";
            this.pbCenterZeroAnna.Size = new System.Drawing.Size(16, 17);
            this.pbCenterZeroAnna.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbCenterZeroAnna.Visible = false;
            // 
            // pbAlarmAnna
            // 
            this.pbAlarmAnna.BackColor = System.Drawing.Color.Transparent;
            this.pbAlarmAnna.Image = ((System.Drawing.Image)(resources.GetObject("pbAlarmAnna.Image")));
            this.pbAlarmAnna.Location = new System.Drawing.Point(340, 95);
            this.pbAlarmAnna.Name = "pbAlarmAnna";
            this.pbAlarmAnna.Size = new System.Drawing.Size(16, 17);
            this.pbAlarmAnna.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbAlarmAnna.Visible = false;
            // 
            // pbUsageAnna
            // 
            this.pbUsageAnna.BackColor = System.Drawing.Color.Transparent;
            this.pbUsageAnna.Image = ((System.Drawing.Image)(resources.GetObject("pbUsageAnna.Image")));
            this.pbUsageAnna.Location = new System.Drawing.Point(431, 95);
            this.pbUsageAnna.Name = "pbUsageAnna";
            this.pbUsageAnna.Size = new System.Drawing.Size(16, 17);
            this.pbUsageAnna.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbUsageAnna.Visible = false;
            // 
            // pbHandAddAnna
            // 
            this.pbHandAddAnna.BackColor = System.Drawing.Color.Transparent;
            this.pbHandAddAnna.Image = ((System.Drawing.Image)(resources.GetObject("pbHandAddAnna.Image")));
            this.pbHandAddAnna.Location = new System.Drawing.Point(613, 95);
            this.pbHandAddAnna.Name = "pbHandAddAnna";
            this.pbHandAddAnna.Size = new System.Drawing.Size(16, 17);
            this.pbHandAddAnna.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbHandAddAnna.Visible = false;
            // 
            // pbMotionAnna
            // 
            this.pbMotionAnna.BackColor = System.Drawing.Color.Transparent;
            this.pbMotionAnna.Image = ((System.Drawing.Image)(resources.GetObject("pbMotionAnna.Image")));
            this.pbMotionAnna.Location = new System.Drawing.Point(522, 95);
            this.pbMotionAnna.Name = "pbMotionAnna";
            this.pbMotionAnna.Size = new System.Drawing.Size(16, 17);
            this.pbMotionAnna.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbMotionAnna.Visible = false;
            // 
            // pbUpperDashes
            // 
            this.pbUpperDashes.Image = ((System.Drawing.Image)(resources.GetObject("pbUpperDashes.Image")));
            this.pbUpperDashes.Location = new System.Drawing.Point(143, 118);
            this.pbUpperDashes.Name = "pbUpperDashes";
            this.pbUpperDashes.Size = new System.Drawing.Size(518, 30);
            this.pbUpperDashes.Visible = false;
            // 
            // pbLowerDashes
            // 
            this.pbLowerDashes.Image = ((System.Drawing.Image)(resources.GetObject("pbLowerDashes.Image")));
            this.pbLowerDashes.Location = new System.Drawing.Point(141, 225);
            this.pbLowerDashes.Name = "pbLowerDashes";
            this.pbLowerDashes.Size = new System.Drawing.Size(518, 30);
            this.pbLowerDashes.Visible = false;
            // 
            // displayMessageTimer
            // 
            this.displayMessageTimer.Interval = 5000;
            this.displayMessageTimer.Tick += new System.EventHandler(this.displayMessageTimer_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(156)))), ((int)(((byte)(1)))));
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pbLowerDashes);
            this.Controls.Add(this.pbUpperDashes);
            this.Controls.Add(this.pbProgressBar1);
            this.Controls.Add(this.pbProgressBar2);
            this.Controls.Add(this.pbProgressBar3);
            this.Controls.Add(this.pbProgressBar4);
            this.Controls.Add(this.pbProgressBar5);
            this.Controls.Add(this.pbRecipeAnna);
            this.Controls.Add(this.pbCenterZeroAnna);
            this.Controls.Add(this.pbAlarmAnna);
            this.Controls.Add(this.pbUsageAnna);
            this.Controls.Add(this.pbHandAddAnna);
            this.Controls.Add(this.pbMotionAnna);
            this.Controls.Add(this.pbAutoAnna);
            this.Controls.Add(this.pbLbAnna);
            this.Controls.Add(this.pbKgAnna);
            this.Controls.Add(this.pbGrossAnna);
            this.Controls.Add(this.pbNetAnna);
            this.Controls.Add(this.lblWeight);
            this.Controls.Add(this.pBoxPrint);
            this.Controls.Add(this.pBoxTare);
            this.Controls.Add(this.pBoxZero);
            this.Controls.Add(this.pBoxHold);
            this.Controls.Add(this.pBoxGN);
            this.Controls.Add(this.pBoxMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The ports must be opened before the RD40 objects are built on them. The scale events are
		/// subscribed only after both RD40s exist.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			serialPort1.Init("COM1");
			serialPort2.Init("COM2");
			serialPort3.Init("COM3");

			// COM2 and COM3 each drive a remote display that shares this scale. Both feed the same
			// handlers as the on-screen buttons, so a key press on either one acts exactly like a
			// touch.
			rd40Com2 = new RD40( serialPort2, scale, RD40.MODE.NORMAL, RD40.MESSAGE_LENGTH.SHORT );
			rd40Com2.HoldKey_ShortPressEvent += new System.EventHandler(this.rd40_HoldKey_ShortPressEvent);
			rd40Com2.GrossKey_ShortPressEvent += new System.EventHandler(this.rd40_GrossKey_ShortPressEvent);
			rd40Com2.PrintKey_ShortPressEvent += new System.EventHandler(this.rd40_PrintKey_ShortPressEvent);
			rd40Com2.TareKey_ShortPressEvent += new System.EventHandler(this.rd40_TareKey_ShortPressEvent);
			rd40Com2.ZeroKey_ShortPressEvent += new System.EventHandler(this.rd40_ZeroKey_ShortPressEvent);
			rd40Com2.Input1_Event += new System.EventHandler(this.rd40_Input1_Event);
			rd40Com2.Input2_Event += new System.EventHandler(this.rd40_Input2_Event);
			rd40Com2.Input3_Event += new System.EventHandler(this.rd40_Input3_Event);
			rd40Com2.Input2_LongPressEvent += new System.EventHandler(this.rd40_Input2_LongPressEvent);

			rd40Com3 = new RD40( serialPort3, scale, RD40.MODE.NORMAL, RD40.MESSAGE_LENGTH.LONG );
			rd40Com3.HoldKey_ShortPressEvent += new System.EventHandler(this.rd40_HoldKey_ShortPressEvent);
			rd40Com3.GrossKey_ShortPressEvent += new System.EventHandler(this.rd40_GrossKey_ShortPressEvent);
			rd40Com3.PrintKey_ShortPressEvent += new System.EventHandler(this.rd40_PrintKey_ShortPressEvent);
			rd40Com3.TareKey_ShortPressEvent += new System.EventHandler(this.rd40_TareKey_ShortPressEvent);
			rd40Com3.ZeroKey_ShortPressEvent += new System.EventHandler(this.rd40_ZeroKey_ShortPressEvent);
			rd40Com3.Input1_Event += new System.EventHandler(this.rd40_Input1_Event);
			rd40Com3.Input2_Event += new System.EventHandler(this.rd40_Input2_Event);
			rd40Com3.Input3_Event += new System.EventHandler(this.rd40_Input3_Event);
			rd40Com3.Input2_LongPressEvent += new System.EventHandler(this.rd40_Input2_LongPressEvent);

			// Display updates are the only source of the on-screen weight, the icons, holdEnabled
			// and GrossActive.
			scale.DisplayUpdateEvent += new Scale.DisplayUpdateDelegate(this.scale_UpdateEvent);
			scale.TareCompleteEvent += new Scale.TareCompleteDelegate(this.scale_TareCompleteEvent);
			scale.PrintCompleteEvent += new Scale.PrintCompleteDelegate(this.scale_PrintCompleteEvent);

			notify.EnterMenusEvent += new System.EventHandler(this.notify_EnterMenusEvent);
			notify.ExitMenusEvent += new System.EventHandler(this.notify_ExitMenusEvent);
			notify.RequestApplicationExitEvent += new System.EventHandler(this.notify_RequestApplicationExitEvent);

			// Shutdown is set up last, after the ports, remote displays and scale events are in
			// place.
			powerControl = new PowerControl();
			// With shutdown allowed, a power-off request raises ShutdownEvent, which closes this
			// form.
			powerControl.ShutdownAllowed = true;
			powerControl.ShutdownEvent += new System.EventHandler(this.powerControl_ShutdownEvent);

		}

		/// <summary>
		/// Tears down in a fixed order: notify, power control, scale, then the RD40s and last the
		/// ports. The ports are closed last because the RD40s were built on serialPort2 and
		/// serialPort3.
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{

			// notify is unhooked first, so no enter-menus or exit-menus event can rebuild or tear
			// down the RD40s while the form closes.
			notify.EnterMenusEvent		-= new System.EventHandler(this.notify_EnterMenusEvent);
			notify.ExitMenusEvent		-= new System.EventHandler(this.notify_ExitMenusEvent);
			notify.RequestApplicationExitEvent -= new System.EventHandler(this.notify_RequestApplicationExitEvent);
			notify.Dispose();
			notify = null;

			// After this step, a shutdown request no longer reaches this form and cannot call
			// Close a second time during teardown.
			powerControl.ShutdownEvent -= new System.EventHandler(this.powerControl_ShutdownEvent);
			powerControl.Dispose();
			powerControl = null;

			scale.DisplayUpdateEvent -= new Scale.DisplayUpdateDelegate(this.scale_UpdateEvent);
			scale.TareCompleteEvent -= new Scale.TareCompleteDelegate(this.scale_TareCompleteEvent);
			scale.PrintCompleteEvent -= new Scale.PrintCompleteDelegate(this.scale_PrintCompleteEvent);
			// The scale is disposed before the RD40 objects that were given it in their
			// constructors.
			scale.Dispose();
			scale = null;

			// The null test matters when the form closes while the menus are open, because
			// notify_EnterMenusEvent has already disposed both RD40s and set them to null.
			if (rd40Com2 != null)
			{
				rd40Com2.HoldKey_ShortPressEvent -= new System.EventHandler(this.rd40_HoldKey_ShortPressEvent);
				rd40Com2.GrossKey_ShortPressEvent -= new System.EventHandler(this.rd40_GrossKey_ShortPressEvent);
				rd40Com2.PrintKey_ShortPressEvent -= new System.EventHandler(this.rd40_PrintKey_ShortPressEvent);
				rd40Com2.TareKey_ShortPressEvent -= new System.EventHandler(this.rd40_TareKey_ShortPressEvent);
				rd40Com2.ZeroKey_ShortPressEvent -= new System.EventHandler(this.rd40_ZeroKey_ShortPressEvent);
				rd40Com2.Input1_Event -= new System.EventHandler(this.rd40_Input1_Event);
				rd40Com2.Input2_Event -= new System.EventHandler(this.rd40_Input2_Event);
				rd40Com2.Input3_Event -= new System.EventHandler(this.rd40_Input3_Event);
				rd40Com2.Input2_LongPressEvent -= new System.EventHandler(this.rd40_Input2_LongPressEvent);
				rd40Com2.Dispose();
				rd40Com2 = null;
			}

			if (rd40Com3 != null)
			{
				rd40Com3.HoldKey_ShortPressEvent -= new System.EventHandler(this.rd40_HoldKey_ShortPressEvent);
				rd40Com3.GrossKey_ShortPressEvent -= new System.EventHandler(this.rd40_GrossKey_ShortPressEvent);
				rd40Com3.PrintKey_ShortPressEvent -= new System.EventHandler(this.rd40_PrintKey_ShortPressEvent);
				rd40Com3.TareKey_ShortPressEvent -= new System.EventHandler(this.rd40_TareKey_ShortPressEvent);
				rd40Com3.ZeroKey_ShortPressEvent -= new System.EventHandler(this.rd40_ZeroKey_ShortPressEvent);
				rd40Com3.Input1_Event -= new System.EventHandler(this.rd40_Input1_Event);
				rd40Com3.Input2_Event -= new System.EventHandler(this.rd40_Input2_Event);
				rd40Com3.Input3_Event -= new System.EventHandler(this.rd40_Input3_Event);
				rd40Com3.Input2_LongPressEvent -= new System.EventHandler(this.rd40_Input2_LongPressEvent);
				rd40Com3.Dispose();
				rd40Com3 = null;
			}

			// DeInit runs here even if notify_EnterMenusEvent already closed the ports.
			serialPort1.DeInit();
			serialPort2.DeInit();
			serialPort3.DeInit();
		}

		/// <summary>
		/// Repeats MainForm_Load's port and RD40 setup. Keep the two in step, including which port
		/// gets the SHORT and which the LONG message length.
		/// </summary>
		private void notify_ExitMenusEvent(object sender, System.EventArgs e)
		{
			// The ports are reopened before the new RD40 objects are constructed on them, in the
			// same order as MainForm_Load.
			serialPort1.Init("COM1");
			serialPort2.Init("COM2");
			serialPort3.Init("COM3");

			// These are new RD40 instances, because notify_EnterMenusEvent disposed the previous
			// ones.
			rd40Com2 = new RD40( serialPort2, scale, RD40.MODE.NORMAL, RD40.MESSAGE_LENGTH.SHORT );
			rd40Com2.HoldKey_ShortPressEvent += new System.EventHandler(this.rd40_HoldKey_ShortPressEvent);
			rd40Com2.GrossKey_ShortPressEvent += new System.EventHandler(this.rd40_GrossKey_ShortPressEvent);
			rd40Com2.PrintKey_ShortPressEvent += new System.EventHandler(this.rd40_PrintKey_ShortPressEvent);
			rd40Com2.TareKey_ShortPressEvent += new System.EventHandler(this.rd40_TareKey_ShortPressEvent);
			rd40Com2.ZeroKey_ShortPressEvent += new System.EventHandler(this.rd40_ZeroKey_ShortPressEvent);
			rd40Com2.Input1_Event += new System.EventHandler(this.rd40_Input1_Event);
			rd40Com2.Input2_Event += new System.EventHandler(this.rd40_Input2_Event);
			rd40Com2.Input3_Event += new System.EventHandler(this.rd40_Input3_Event);
			rd40Com2.Input2_LongPressEvent += new System.EventHandler(this.rd40_Input2_LongPressEvent);

			rd40Com3 = new RD40( serialPort3, scale, RD40.MODE.NORMAL, RD40.MESSAGE_LENGTH.LONG );
			rd40Com3.HoldKey_ShortPressEvent += new System.EventHandler(this.rd40_HoldKey_ShortPressEvent);
			rd40Com3.GrossKey_ShortPressEvent += new System.EventHandler(this.rd40_GrossKey_ShortPressEvent);
			rd40Com3.PrintKey_ShortPressEvent += new System.EventHandler(this.rd40_PrintKey_ShortPressEvent);
			rd40Com3.TareKey_ShortPressEvent += new System.EventHandler(this.rd40_TareKey_ShortPressEvent);
			rd40Com3.ZeroKey_ShortPressEvent += new System.EventHandler(this.rd40_ZeroKey_ShortPressEvent);
			rd40Com3.Input1_Event += new System.EventHandler(this.rd40_Input1_Event);
			rd40Com3.Input2_Event += new System.EventHandler(this.rd40_Input2_Event);
			rd40Com3.Input3_Event += new System.EventHandler(this.rd40_Input3_Event);
			rd40Com3.Input2_LongPressEvent += new System.EventHandler(this.rd40_Input2_LongPressEvent);
		}

		/// <summary>
		/// Entering the menus disposes both RD40 objects and closes all three ports.
		/// notify_ExitMenusEvent must redo every step of MainForm_Load's port and RD40 setup, or
		/// the remote keys stop working.
		/// </summary>
		private void notify_EnterMenusEvent(object sender, System.EventArgs e)
		{
			// Handlers are removed before Dispose so that no key event can reach this form through
			// an object being torn down.
			rd40Com2.HoldKey_ShortPressEvent -= new System.EventHandler(this.rd40_HoldKey_ShortPressEvent);
			rd40Com2.GrossKey_ShortPressEvent -= new System.EventHandler(this.rd40_GrossKey_ShortPressEvent);
			rd40Com2.PrintKey_ShortPressEvent -= new System.EventHandler(this.rd40_PrintKey_ShortPressEvent);
			rd40Com2.TareKey_ShortPressEvent -= new System.EventHandler(this.rd40_TareKey_ShortPressEvent);
			rd40Com2.ZeroKey_ShortPressEvent -= new System.EventHandler(this.rd40_ZeroKey_ShortPressEvent);
			rd40Com2.Input1_Event -= new System.EventHandler(this.rd40_Input1_Event);
			rd40Com2.Input2_Event -= new System.EventHandler(this.rd40_Input2_Event);
			rd40Com2.Input3_Event -= new System.EventHandler(this.rd40_Input3_Event);
			rd40Com2.Input2_LongPressEvent -= new System.EventHandler(this.rd40_Input2_LongPressEvent);
			// Setting the fields to null makes the print handler and displayMessageTimer_Tick skip
			// the remote displays while the menus are open.
			rd40Com2.Dispose();
			rd40Com2 = null;

			rd40Com3.HoldKey_ShortPressEvent -= new System.EventHandler(this.rd40_HoldKey_ShortPressEvent);
			rd40Com3.GrossKey_ShortPressEvent -= new System.EventHandler(this.rd40_GrossKey_ShortPressEvent);
			rd40Com3.PrintKey_ShortPressEvent -= new System.EventHandler(this.rd40_PrintKey_ShortPressEvent);
			rd40Com3.TareKey_ShortPressEvent -= new System.EventHandler(this.rd40_TareKey_ShortPressEvent);
			rd40Com3.ZeroKey_ShortPressEvent -= new System.EventHandler(this.rd40_ZeroKey_ShortPressEvent);
			rd40Com3.Input1_Event -= new System.EventHandler(this.rd40_Input1_Event);
			rd40Com3.Input2_Event -= new System.EventHandler(this.rd40_Input2_Event);
			rd40Com3.Input3_Event -= new System.EventHandler(this.rd40_Input3_Event);
			rd40Com3.Input2_LongPressEvent -= new System.EventHandler(this.rd40_Input2_LongPressEvent);
			rd40Com3.Dispose();
			rd40Com3 = null;

			// The ports are closed only after both RD40 objects built on them are disposed.
			serialPort1.DeInit();
			serialPort2.DeInit();
			serialPort3.DeInit();
		}

		/// <summary>
		/// This can be raised off the UI thread. The queued call re-enters this method on the UI
		/// thread, where InvokeRequired is false and Close runs.
		/// </summary>
		private void notify_RequestApplicationExitEvent(object sender, System.EventArgs e)
		{

			// BeginInvoke queues Close on the UI thread without blocking the notifying thread.
			if( this.InvokeRequired )
			{
				this.BeginInvoke( new System.EventHandler( this.notify_RequestApplicationExitEvent ) );
				return;
			}

			this.Close();
		}

		/// <summary>
		/// Invoke blocks the power-control thread until ShutdownIndicator has run and Close has
		/// been called.
		/// </summary>
		private void powerControl_ShutdownEvent(object sender, System.EventArgs e)
		{
			// Invoke re-enters this same method on the UI thread, where InvokeRequired is false,
			// so the code below runs exactly once.
			if (this.InvokeRequired)
			{
				this.Invoke(new System.EventHandler(this.powerControl_ShutdownEvent), new object[] {sender, e});
				return;
			}

			// ShutdownIndicator runs before Close, so it happens before MainForm_Closing disposes
			// powerControl and sets it to null.
			this.powerControl.ShutdownIndicator();
			this.Close();
		}

		/// <summary>
		/// Maps each print result to a message box. Only NO_ERROR also updates the remote displays,
		/// starts the timer and sends the ticket.
		/// </summary>
		private void scale_PrintCompleteEvent(object sender, ScalePrintRequestEventArgs eventArgs)
		{
			if (this.InvokeRequired)
			{
				// Invoke keeps the message box, timer and serial writes on the UI thread.
				this.Invoke(new Scale.PrintCompleteDelegate(this.scale_PrintCompleteEvent), new object[] {sender, eventArgs});
				return;
			}

			// Any result not listed here shows no message.
			switch (eventArgs.Result)
			{
				case PRINT_REQUEST_RESULTS.DRIVER_ERROR:
					msgBox.Init("Can't Print", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Warning, "There was a problem with the Scale Driver.", 2);
					msgBox.Show();
					break;
				case PRINT_REQUEST_RESULTS.MOTION_ERROR:
					msgBox.Init("Can't Print", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Warning, "Cannot Print while in Motion.", 2);
					msgBox.Show();
					break;
				case PRINT_REQUEST_RESULTS.NO_ERROR:
					msgBox.Init("Print", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Warning, "Print Success.", 2);
					msgBox.Show();

					// Both remote displays switch to message mode showing "Print";
					// displayMessageTimer puts them back to normal after its 5000 ms interval.
					// The RD40 objects are null while the menus hold the ports.
					if (rd40Com2 != null)
					{
						rd40Com2.Mode = RD40.MODE.MESSAGE;
						rd40Com3.Mode = RD40.MODE.MESSAGE;
						rd40Com2.Message = "Print";
						rd40Com3.Message = "Print";
					}
					// The timer is enabled even while the RD40s are null. Its tick then only
					// disables itself.
					displayMessageTimer.Enabled = true;

					// The ticket goes out on COM1 as four CRLF lines: date and time, then gross,
					// tare and net, each in the unit current at the moment of the print request.
					// The extra "\n" after net spaces out the next ticket.
					serialPort1.Send(System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString() + "\r\n");
					// Each line joins a label, the value's text and the unit name. For example, a
					// gross that renders as 12.5 with unit name "lb" sends "G: 12.5 lb" followed
					// by CRLF.
					serialPort1.Send("G: " + eventArgs.RequestData.Gross + " " + scale.GetUnitName(eventArgs.RequestData.CurrentUnitOfMeasure) + "\r\n");
					serialPort1.Send("T: " + eventArgs.RequestData.Tare + " " + scale.GetUnitName(eventArgs.RequestData.CurrentUnitOfMeasure) + "\r\n");
					serialPort1.Send("N: " + eventArgs.RequestData.Net + " " + scale.GetUnitName(eventArgs.RequestData.CurrentUnitOfMeasure) + "\r\n\n");
					break;
				case PRINT_REQUEST_RESULTS.OVERLOAD_ERROR:
					msgBox.Init("Can't Print", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Warning, "Cannot Print while in Overload.", 2);
					msgBox.Show();
					break;
				case PRINT_REQUEST_RESULTS.RETURN_TO_ZERO_ERROR:
					msgBox.Init("Can't Print", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Warning, "Must return to zero before printing again.", 2);
					msgBox.Show();
					break;
				case PRINT_REQUEST_RESULTS.UNDERLOAD_ERROR:
					msgBox.Init("Can't Print", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Warning, "Cannot Print while in Underload.", 2);
					msgBox.Show();
					break;
			}
		}

		/// <summary>
		/// Turns a failed tare result into a "Can't Tare" box. Success shows nothing.
		/// </summary>
		private void scale_TareCompleteEvent(object sender, ScaleTareRequestEventArgs eventArgs)
		{
			string msg;

			if (this.InvokeRequired)
			{
				this.Invoke(new Scale.TareCompleteDelegate(this.scale_TareCompleteEvent), new object[] {sender, eventArgs});
				return;
			}

			// msg is set after the Invoke check, because the off-thread call returns early without
			// using it.
			msg = "";

			switch (eventArgs.Result)
			{
				case TARE_REQUEST_RESULTS.DRIVER_ERROR:
					msg = "There was a problem with the Scale Driver.";
					break;

				case TARE_REQUEST_RESULTS.MOTION_ERROR:
					msg = "Cannot Tare while in Motion.";
					break;

				case TARE_REQUEST_RESULTS.NEGATIVE_WEIGHT_ERROR:
					msg = "Cannot Tare a negative weight.";
					break;

				case TARE_REQUEST_RESULTS.OVERLOAD_ERROR:
					msg = "Cannot Tare while in Overload.";
					break;

				case TARE_REQUEST_RESULTS.OVER_CAPACITY_ERROR:
					msg = "Cannot Tare while over capacity.";
					break;

				case TARE_REQUEST_RESULTS.UNDERLOAD_ERROR:
					msg = "Cannot Tare while in Underload.";
					break;

				case TARE_REQUEST_RESULTS.NO_ERROR:
					break;

			}

			// An empty msg means success or a result not listed above, and no box is shown.
			if (msg != "")
			{
				msgBox.Init("Can't Tare", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Warning, msg, 2);
				msgBox.Show();
			}
		}

		/// <summary>
		/// Refreshes the weight text, dashes and icons from each scale update. It also stores the
		/// hold flag and the gross/net state that the command methods check.
		/// </summary>
		private void scale_UpdateEvent(object sender, DisplayUpdateEventArgs eventArgs)
		{

			if (this.InvokeRequired)
			{
				// Scale updates can arrive off the UI thread; Invoke blocks the caller until the
				// controls are updated here.
				this.Invoke(new Scale.DisplayUpdateDelegate(this.scale_UpdateEvent), new object[] {sender, eventArgs});
				return;
			}

			// Cached here because the button and remote-key handlers run without event args and
			// use this flag to refuse tare, zero, print and gross/net while the display is held.
			holdEnabled = eventArgs.RequestData.HoldEnabled;

			// Every exception thrown while refreshing the display is swallowed, so a bad update
			// leaves the previous readout on screen instead of closing the form.
			try
			{
				// The order of checks sets priority: HOLD wins over overload, and overload wins
				// over underload. Only the last branch updates the gross/net annunciators and
				// GrossActive.
				if (eventArgs.RequestData.HoldEnabled == true)
				{
					// Both dashes are hidden so that only the word HOLD occupies the readout.
					pbUpperDashes.Visible = false;
					pbLowerDashes.Visible = false;
					this.lblWeight.Text = "HOLD";
				}
				else if (eventArgs.RequestData.OverLoad == true)
				{
					pbUpperDashes.Visible = true;
					pbLowerDashes.Visible = false;
					this.lblWeight.Text = "";
				}
				else if (eventArgs.RequestData.UnderLoad == true)
				{
					pbUpperDashes.Visible = false;
					pbLowerDashes.Visible = true;
					this.lblWeight.Text = "";
				}
				else
				{
					pbUpperDashes.Visible = false;
					pbLowerDashes.Visible = false;
					// A value type that is neither GROSS nor NET hides both icons and clears
					// GrossActive, so DoZero then refuses to zero.
					if (eventArgs.RequestData.ActiveValueType == VALUE_TYPE.GROSS)
					{
						GrossActive = true;
						pbGrossAnna.Visible = true;
						pbNetAnna.Visible = false;
					}
					else if (eventArgs.RequestData.ActiveValueType == VALUE_TYPE.NET)
					{
						GrossActive = false;
						pbGrossAnna.Visible = false;
						pbNetAnna.Visible = true;
					}
					else
					{
						GrossActive = false;
						pbGrossAnna.Visible = false;
						pbNetAnna.Visible = false;
					}
					// ActiveValue is shown exactly as the scale formatted it. No rounding or unit
					// text is added here.
					this.lblWeight.Text = eventArgs.RequestData.ActiveValue;
				}

				// These annunciators are refreshed on every update, including while held or out of
				// range.
				pbCenterZeroAnna.Visible = eventArgs.RequestData.CenterZero;
				pbMotionAnna.Visible = eventArgs.RequestData.Motion;
				// Each of these compares against one unit, so any unit other than LB or KG hides
				// both icons.
				pbLbAnna.Visible = (eventArgs.RequestData.CurrentUnitOfMeasure == UNITS.LB);
				pbKgAnna.Visible = (eventArgs.RequestData.CurrentUnitOfMeasure == UNITS.KG);

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Shifts the image 2 px down and right to look pressed. pBox_MouseUp must undo exactly the
		/// same offset, or the buttons drift on every press.
		/// </summary>
		private void pBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			((PictureBox)sender).Top += 2;
			((PictureBox)sender).Left += 2;
		}

		/// <summary>
		/// Moves the button back by the same 2 px that pBox_MouseDown added.
		/// </summary>
		private void pBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			((PictureBox)sender).Top -= 2;
			((PictureBox)sender).Left -= 2;
		}

		/// <summary>
		/// Each on-screen button calls the same Do method as the matching RD40 key, so screen and
		/// remote presses share one set of checks.
		/// </summary>
		private void pBoxZero_Click(object sender, System.EventArgs e)
		{
			DoZero();
		}

		private void pBoxPrint_Click(object sender, System.EventArgs e)
		{
			DoPrint();
		}

		private void pBoxHold_Click(object sender, System.EventArgs e)
		{
			DoHold();
		}

		private void pBoxGN_Click(object sender, System.EventArgs e)
		{
			DoGN();
		}

		private void pBoxTare_Click(object sender, System.EventArgs e)
		{
			DoTare();
		}

		/// <summary>
		/// The RD40 short-press keys map one-to-one onto the on-screen buttons: zero, tare, print,
		/// gross/net and hold.
		/// </summary>
		private void rd40_ZeroKey_ShortPressEvent(object sender, System.EventArgs e)
		{
			DoZero();
		}

		private void rd40_TareKey_ShortPressEvent(object sender, System.EventArgs e)
		{
			DoTare();
		}

		private void rd40_PrintKey_ShortPressEvent(object sender, System.EventArgs e)
		{
			DoPrint();
		}

		private void rd40_GrossKey_ShortPressEvent(object sender, System.EventArgs e)
		{
			DoGN();
		}

		private void rd40_HoldKey_ShortPressEvent(object sender, System.EventArgs e)
		{
			DoHold();
		}

		/// <summary>
		/// The RD40 inputs reuse the key actions: Input1 acts as hold, Input2 as tare and Input3 as
		/// gross/net.
		/// </summary>
		private void rd40_Input1_Event(object sender, System.EventArgs e)
		{
			DoHold();
		}

		private void rd40_Input2_Event(object sender, System.EventArgs e)
		{
			DoTare();
		}

		private void rd40_Input3_Event(object sender, System.EventArgs e)
		{
			DoGN();
		}

		private void rd40_Input2_LongPressEvent(object sender, System.EventArgs e)
		{

			// Passes an explicit tare of 0.0 to RequestTare, in contrast to the short press, which
			// calls the overload with no argument. Ignored while hold is on.
			if (holdEnabled == false)
			{
				 this.scale.RequestTare(0.0);
				}

		}

		/// <summary>
		/// Tare is refused without any message while held. This method shows nothing itself; tare
		/// messages appear only from scale_TareCompleteEvent.
		/// </summary>
		private void DoTare()
		{
			if (holdEnabled == false)
			{
				this.scale.RequestTare();
			}

		}

		/// <summary>
		/// Print is refused without any message while held. Otherwise the outcome, including the
		/// ticket, is handled in scale_PrintCompleteEvent.
		/// </summary>
		private void DoPrint()
		{
			if (holdEnabled == false)
			{
				this.scale.RequestPrint();
			}

		}

		/// <summary>
		/// Hold is never blocked by holdEnabled, so this request is always passed on to the scale.
		/// </summary>
		private void DoHold()
		{
			this.scale.RequestHold();
		}

		/// <summary>
		/// Zero is only sent while Gross is showing; in any other mode the operator is told to
		/// switch first.
		/// </summary>
		private void DoZero()
		{

			// While held, zero is refused without any message, unlike the non-Gross case below.
			if (holdEnabled == false)
			{
				// GrossActive is only refreshed by an update that is not in hold, overload or
				// underload, so after those states it keeps the last value seen.
				if (GrossActive == true)
				{
					this.scale.RequestZero();
				}
				else
				{
					msgBox.Init("Can't Zero", MsgBox.MsgBoxButtons.OK, MsgBox.MsgBoxIconEnumerations.Warning, "Must switch to Gross Mode before Zeroing.", 2);
					msgBox.Show();
				}

			}

		}

		/// <summary>
		/// Refused without any message while held. Trace: with GrossActive true there is one
		/// CycleActiveType call, and with GrossActive false there are two.
		/// </summary>
		private void DoGN()
		{
			if (holdEnabled == false)
			{
				if (GrossActive == false)
				{
					this.scale.CycleActiveType();
				}
				// Always cycles at least once. When Net is showing it cycles twice, so from Net
				// (or any type other than Gross) the result depends on the cycle order inside
				// the scale, not on a fixed Gross/Net swap. Shown from Gross, one cycle moves to
				// the next type.
				this.scale.CycleActiveType();
			}

		}

		/// <summary>
		/// Fires once after a print, then disables itself so the displays stay in normal mode until
		/// the next print.
		/// </summary>
		private void displayMessageTimer_Tick(object sender, System.EventArgs e)
		{
			// Both displays are returned to normal mode only if the RD40 objects still exist.
			// After a menu entry, the new objects start in NORMAL mode anyway.
			if (rd40Com2 != null)
			{
				rd40Com2.Mode = RD40.MODE.NORMAL;
				rd40Com3.Mode = RD40.MODE.NORMAL;
			}

			// Disabling the timer here makes the message on the remote displays last one interval
			// per print.
			displayMessageTimer.Enabled = false;
		}

	}
}
