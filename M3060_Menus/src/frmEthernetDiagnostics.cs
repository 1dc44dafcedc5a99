/*
 * A full-screen form that polls a PrintEthernet object every 500 ms and shows its adapter
 * settings, its socket state and entries from its data log. The caller must set the public printer
 * field before the form runs, because the timer tick, HandleOk and Closing all use it. Load builds
 * the two exit-button bitmaps from embedded resources, and Paint or Deactivate arms the button.
 * Releasing the button, Enter or Escape stops the timer, calls DeInit on the printer and closes
 * with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using M3060.Communications;

namespace M3060_Menus
{
	public class frmEthernetDiagnostics : Form
	{
		private System.ComponentModel.IContainer components;
		private M3060.Controls.ClickableLabel.Label lblCaption;
		private Panel panel1;
		private Label lblCurrentHostAddress;
		private Label lblCurrentMAC;
		private Label lblCurrentDHCPStatus;
		private Label lblHostAddress;
		private Label lblMACAddress;
		private Label lblDHCPStatus;
		private Label lblSocketStatus;
		private Label lblCurrentSubnet;
		private Label lblCurrentGateWay;
		private Label lblSubNet;
		private Label lblCurrentIP;
		private Label lblGateWay;
		private Label lblIPAddress;
		private Label lblCurrentSockStatus;
		private Timer tmrUpdateTimer;
		private PictureBox pbOkClicked;
		private PictureBox pbOk;
		private Label lblMessageLog;

		/// <summary>
		/// Caps how many log entries the message panel shows on each tick.
		/// </summary>
		private const int MAXNUMMESSAGES = 18;
		public PrintEthernet printer;
		/// <summary>
		/// m_Loaded stops a repeated Load from building the bitmaps again. m_ButtonsAlive stays
		/// false until the first Paint or Deactivate, so a press on the exit button before then
		/// does nothing.
		/// </summary>
		private bool m_Loaded, m_ButtonsAlive;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// The exit bitmaps made in Load are not disposed with their picture boxes.
			if (disposing && (pbOk.Image != null))
			{
				pbOk.Image.Dispose();
				pbOkClicked.Image.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// If in doubt, generate a new form or class by right clicking in 
		/// solution explorer.
		/// </summary>
		private void InitializeComponent() {
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblMessageLog = new System.Windows.Forms.Label();
			this.lblCurrentSockStatus = new System.Windows.Forms.Label();
			this.lblCurrentHostAddress = new System.Windows.Forms.Label();
			this.lblCurrentMAC = new System.Windows.Forms.Label();
			this.lblCurrentDHCPStatus = new System.Windows.Forms.Label();
			this.lblHostAddress = new System.Windows.Forms.Label();
			this.lblMACAddress = new System.Windows.Forms.Label();
			this.lblDHCPStatus = new System.Windows.Forms.Label();
			this.lblSocketStatus = new System.Windows.Forms.Label();
			this.lblCurrentSubnet = new System.Windows.Forms.Label();
			this.lblCurrentGateWay = new System.Windows.Forms.Label();
			this.lblSubNet = new System.Windows.Forms.Label();
			this.lblCurrentIP = new System.Windows.Forms.Label();
			this.lblGateWay = new System.Windows.Forms.Label();
			this.lblIPAddress = new System.Windows.Forms.Label();
			this.tmrUpdateTimer = new System.Windows.Forms.Timer();
			this.pbOkClicked = new System.Windows.Forms.PictureBox();
			this.pbOk = new System.Windows.Forms.PictureBox();
			this.lblCaption = new M3060.Controls.ClickableLabel.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();

			// 
			// panel1
			// 
			
			this.panel1.BackColor = System.Drawing.Color.LightSteelBlue;
			
			this.panel1.Controls.Add(this.lblMessageLog);
			this.panel1.Controls.Add(this.lblCurrentSockStatus);
			this.panel1.Controls.Add(this.lblCurrentHostAddress);
			this.panel1.Controls.Add(this.lblCurrentMAC);
			this.panel1.Controls.Add(this.lblCurrentDHCPStatus);
			this.panel1.Controls.Add(this.lblHostAddress);
			this.panel1.Controls.Add(this.lblMACAddress);
			this.panel1.Controls.Add(this.lblDHCPStatus);
			this.panel1.Controls.Add(this.lblSocketStatus);
			this.panel1.Controls.Add(this.lblCurrentSubnet);
			this.panel1.Controls.Add(this.lblCurrentGateWay);
			this.panel1.Controls.Add(this.lblSubNet);
			this.panel1.Controls.Add(this.lblCurrentIP);
			this.panel1.Controls.Add(this.lblGateWay);
			this.panel1.Controls.Add(this.lblIPAddress);
			this.panel1.Location = new System.Drawing.Point(0, 45);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(800, 308);
			// 
			// lblMessageLog
			// 
			this.lblMessageLog.Location = new System.Drawing.Point(360, 0);
			this.lblMessageLog.Name = "lblMessageLog";
			this.lblMessageLog.Size = new System.Drawing.Size(440, 308);
			// 
			// lblCurrentSockStatus
			// 
			this.lblCurrentSockStatus.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblCurrentSockStatus.Location = new System.Drawing.Point(130, 231);
			this.lblCurrentSockStatus.Name = "lblCurrentSockStatus";
			this.lblCurrentSockStatus.Size = new System.Drawing.Size(224, 25);
			// 
			// lblCurrentHostAddress
			// 
			this.lblCurrentHostAddress.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblCurrentHostAddress.Location = new System.Drawing.Point(130, 164);
			this.lblCurrentHostAddress.Name = "lblCurrentHostAddress";
			this.lblCurrentHostAddress.Size = new System.Drawing.Size(224, 25);
			// 
			// lblCurrentMAC
			// 
			this.lblCurrentMAC.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblCurrentMAC.Location = new System.Drawing.Point(130, 102);
			this.lblCurrentMAC.Name = "lblCurrentMAC";
			this.lblCurrentMAC.Size = new System.Drawing.Size(224, 25);
			// 
			// lblCurrentDHCPStatus
			// 
			this.lblCurrentDHCPStatus.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblCurrentDHCPStatus.Location = new System.Drawing.Point(130, 78);
			this.lblCurrentDHCPStatus.Name = "lblCurrentDHCPStatus";
			this.lblCurrentDHCPStatus.Size = new System.Drawing.Size(224, 25);
			// 
			// lblHostAddress
			// 
			this.lblHostAddress.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblHostAddress.Location = new System.Drawing.Point(4, 164);
			this.lblHostAddress.Name = "lblHostAddress";
			this.lblHostAddress.Size = new System.Drawing.Size(129, 25);
			this.lblHostAddress.Text = "Host Address:";
			// 
			// lblMACAddress
			// 
			this.lblMACAddress.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblMACAddress.Location = new System.Drawing.Point(4, 103);
			this.lblMACAddress.Name = "lblMACAddress";
			this.lblMACAddress.Size = new System.Drawing.Size(129, 25);
			this.lblMACAddress.Text = "MAC Address:";
			// 
			// lblDHCPStatus
			// 
			this.lblDHCPStatus.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblDHCPStatus.Location = new System.Drawing.Point(4, 78);
			this.lblDHCPStatus.Name = "lblDHCPStatus";
			this.lblDHCPStatus.Size = new System.Drawing.Size(129, 25);
			this.lblDHCPStatus.Text = "DHCP:";
			// 
			// lblSocketStatus
			// 
			this.lblSocketStatus.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblSocketStatus.Location = new System.Drawing.Point(4, 231);
			this.lblSocketStatus.Name = "lblSocketStatus";
			this.lblSocketStatus.Size = new System.Drawing.Size(129, 25);
			this.lblSocketStatus.Text = "Socket Status:";
			// 
			// lblCurrentSubnet
			// 
			this.lblCurrentSubnet.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblCurrentSubnet.Location = new System.Drawing.Point(130, 28);
			this.lblCurrentSubnet.Name = "lblCurrentSubnet";
			this.lblCurrentSubnet.Size = new System.Drawing.Size(224, 25);
			// 
			// lblCurrentGateWay
			// 
			this.lblCurrentGateWay.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblCurrentGateWay.Location = new System.Drawing.Point(130, 53);
			this.lblCurrentGateWay.Name = "lblCurrentGateWay";
			this.lblCurrentGateWay.Size = new System.Drawing.Size(224, 25);
			// 
			// lblSubNet
			// 
			this.lblSubNet.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblSubNet.Location = new System.Drawing.Point(4, 28);
			this.lblSubNet.Name = "lblSubNet";
			this.lblSubNet.Size = new System.Drawing.Size(129, 25);
			this.lblSubNet.Text = "SubNet Mask:";
			// 
			// lblCurrentIP
			// 
			this.lblCurrentIP.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblCurrentIP.Location = new System.Drawing.Point(130, 3);
			this.lblCurrentIP.Name = "lblCurrentIP";
			this.lblCurrentIP.Size = new System.Drawing.Size(224, 25);
			// 
			// lblGateWay
			// 
			this.lblGateWay.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblGateWay.Location = new System.Drawing.Point(4, 53);
			this.lblGateWay.Name = "lblGateWay";
			this.lblGateWay.Size = new System.Drawing.Size(129, 25);
			this.lblGateWay.Text = "GateWay:";
			// 
			// lblIPAddress
			// 
			this.lblIPAddress.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lblIPAddress.Location = new System.Drawing.Point(3, 3);
			this.lblIPAddress.Name = "lblIPAddress";
			this.lblIPAddress.Size = new System.Drawing.Size(130, 26);
			this.lblIPAddress.Text = "IP Address:";
			// 
			// tmrUpdateTimer
			// 
			this.tmrUpdateTimer.Enabled = true;
			this.tmrUpdateTimer.Interval = 500;
			this.tmrUpdateTimer.Tick += new System.EventHandler(this.tmrUpdateTimer_Tick);
			// 
			// pbOkClicked
			// 
			this.pbOkClicked.Location = new System.Drawing.Point(351, 364);
			this.pbOkClicked.Name = "pbOkClicked";
			this.pbOkClicked.Size = new System.Drawing.Size(98, 105);
			this.pbOkClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// pbOk
			// 
			this.pbOk.Location = new System.Drawing.Point(351, 364);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(98, 105);
			this.pbOk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbOk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseDown);
			this.pbOk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseUp);
			// 
			// lblCaption
			// 
			this.lblCaption.BackColor = System.Drawing.Color.LimeGreen;
			this.lblCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblCaption.Editable = false;
			this.lblCaption.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
			this.lblCaption.Location = new System.Drawing.Point(0, 0);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(800, 45);
			this.lblCaption.TabIndex = 58;
			this.lblCaption.Text = "ETHERNET DIAGNOSTICS";
			this.lblCaption.TextAlignment = System.Drawing.ContentAlignment.TopRight;
			// 
			// frmEthernetDiagnostics
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.pbOkClicked);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.lblCaption);
			this.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEthernetDiagnostics";
			this.Text = "frmEthernetDiagnostics";
			this.Deactivate += new System.EventHandler(this.frmEthernetDiagnostics_Deactivate);
			this.Load += new System.EventHandler(this.frmEthernetDiagnostics_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmEthernetDiagnostics_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEthernetDiagnostics_Closing);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmEthernetDiagnostics_KeyUp);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion 
		
		/// <summary>
		/// The timer is stopped before DeInit so that no later tick reads the printer. Close then
		/// raises Closing, which calls DeInit a second time.
		/// </summary>
		private void HandleOk()
		{
			this.DialogResult = DialogResult.OK;
			tmrUpdateTimer.Enabled = false;
			printer.DeInit();						// kill this guy
			this.Close();
		}
		
		/// <summary>
		/// pbOk and pbOkClicked sit at the same location, so swapping their visibility shows the
		/// pressed image. Refresh repaints it at once.
		/// </summary>
		private void pbOk_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbOk.Visible = false;
				pbOkClicked.Visible = true;
				this.Refresh();			
			}
		}
		
		/// <summary>
		/// The normal image is restored and repainted before HandleOk, so exit happens on release
		/// rather than on press.
		/// </summary>
		private void pbOk_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbOk.Visible = true;
				pbOkClicked.Visible = false;
				this.Refresh();
				HandleOk();
			}
		}

		/// <summary>
		/// With KeyPreview set, the form gets these keys even when a child control has focus.
		/// </summary>
		private void frmEthernetDiagnostics_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ((e.KeyCode == Keys.Enter) || (e.KeyCode == Keys.Escape))
			{
				e.Handled = true;
				HandleOk();
			}
		}

		public frmEthernetDiagnostics()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

	    #region Form Events
		private void frmEthernetDiagnostics_Load(object sender, System.EventArgs e)
		{
			if (!m_Loaded)
			{
				System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();

				pbOk.Image = new System.Drawing.Bitmap(thisExe.GetManifestResourceStream("M3060_Menus.exita.jpg"));
				pbOkClicked.Image = new System.Drawing.Bitmap(thisExe.GetManifestResourceStream("M3060_Menus.exitb.jpg"));
				m_Loaded = true;
			}
		}

		private void frmEthernetDiagnostics_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			m_ButtonsAlive = true;
		}

		private void frmEthernetDiagnostics_Deactivate(object sender, System.EventArgs e)
		{
			m_ButtonsAlive = true;
		}

		private void frmEthernetDiagnostics_Closing(object sender, System.EventArgs e)
		{
			printer.DeInit();		// kill this guy
		}
	    #endregion

	    private void tmrUpdateTimer_Tick(object sender, System.EventArgs e)
		{
			string[] log = null;
			int[] iplow = null, iphigh = null;
			// When the printer is disabled, only this message is shown and the address labels keep
			// their last values.
			if (!printer.enabled)
			{
			    lblMessageLog.Text = "Wired Ethernet Network Disabled";
			    return;
			}
			// Refreshes the adapter data before the properties below are read.
			printer.getAdapterInfo();
			lblCurrentIP.Text = printer.CurrentIPAddress;
			lblCurrentSubnet.Text = printer.CurrentSubnetMask;
			lblCurrentGateWay.Text = printer.CurrentGateway;
			lblCurrentDHCPStatus.Text = printer.CurrentDHCPSetting;
			lblCurrentMAC.Text = printer.AdapterMACAddress;
			lblCurrentHostAddress.Text = printer.host_address;
			switch(printer.socketstatus)
			{
			case ComDevice.SOCKET_STATUS.OPEN:
				lblCurrentSockStatus.Text = "Open";
				break;
			case ComDevice.SOCKET_STATUS.LISTENING:
				lblCurrentSockStatus.Text = "Listening";
				break;
			case ComDevice.SOCKET_STATUS.CONNECTED:
				lblCurrentSockStatus.Text = "Connected";
				break;
			case ComDevice.SOCKET_STATUS.CLOSED:
			// Any status not listed above is shown as Closed.
			default:
				lblCurrentSockStatus.Text = "Closed";
				break;
			}
			printer.EthernetDataLog.ReadAll(out log, out iplow, out iphigh);
			// Up to MAXNUMMESSAGES entries are shown, taken from the start of the log and listed
			// in reverse. With 25 entries, nummsg is 18 and the panel lists log[17] down to
			// log[0]. With 5 entries, it lists log[4] down to log[0].
			int lgth = log.GetLength(0);
			int nummsg ;
			if (lgth> MAXNUMMESSAGES)
				nummsg=MAXNUMMESSAGES;
			else
				nummsg = lgth;

			// The panel is cleared and rebuilt on each tick, with every line ending in "\r".
			lblMessageLog.Text = "";
			
			for (int cnt=0;cnt<nummsg;cnt++)
			{
				lblMessageLog.Text += log[nummsg-cnt-1] + "\r";
			}
		}
	}
}
