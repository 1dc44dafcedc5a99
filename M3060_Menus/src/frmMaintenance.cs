/*
 * Shows the rows of the Maintenance table in a read-only grid, newest RecordID first. The user can
 * page through them, clear them or close the form. Load fills a DataSet through a SqlCe adapter,
 * styles four columns and moves to the saved row. Keys caught in KeyUp and picture-box buttons
 * call the same handlers, and each button is a pair of boxes at one spot: MouseDown shows the
 * pressed image, MouseUp restores it and runs the action. Buttons respond only while
 * m_ButtonsAlive is set; Paint sets it and Deactivate clears it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using M3060_Menus;

namespace M3060_Menus
{
	/// <summary>
	/// Summary description for frmMaintenance.
	/// </summary>
	public class frmMaintenance : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid dgMaintenance;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private M3060.Controls.ClickableLabel.Label lblTitle;
		private System.Windows.Forms.PictureBox pbPrint;
		private System.Windows.Forms.PictureBox pbDown;
		private System.Windows.Forms.PictureBox pbUp;
		private System.Windows.Forms.PictureBox pbEsc;
		/// <summary>
		/// Each Clicked box sits exactly over its partner and holds the pressed image; the handlers
		/// keep only one box of a pair visible at a time.
		/// </summary>
		private System.Windows.Forms.PictureBox pbEscClicked;
		private System.Windows.Forms.PictureBox pbPrintClicked;
		private System.Windows.Forms.PictureBox pbUpClicked;
		private System.Windows.Forms.PictureBox pbDownClicked;

		/// <summary>
		/// Makes Load set up the button images once, while the query and grid binding still run on
		/// every Load.
		/// </summary>
		private bool	m_Loaded		= false;
		/// <summary>
		/// Stays false until the form paints and again after it loses activation, so a press that
		/// arrives before the form is drawn or while another window is active is ignored.
		/// </summary>
		private bool	m_ButtonsAlive	= false;

		/// <summary>
		/// Row index the grid is moved to; the paging handlers keep it between 0 and the last row,
		/// and Load restores it.
		/// </summary>
		int					m_Selected							= 0;
		private System.Windows.Forms.Label lblNoRecords;
		private System.Windows.Forms.PictureBox pbClear;
		private System.Windows.Forms.PictureBox pbClearClicked;

		System.Data.SqlServerCe.SqlCeCommand			cmd;
		System.Data.SqlServerCe.SqlCeDataAdapter	da;
		System.Data.DataSet								ds;

		/// <summary>
		/// Row count from Fill; zero makes both paging handlers do nothing.
		/// </summary>
		int	numberRecords;
		private System.Windows.Forms.Panel panel1;

		public frmMaintenance()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Runs on both the disposing and the finalizer path.
			base.Dispose( disposing );
		}

		private void HandleEscape()
		{
			// Setting DialogResult before Close lets the caller tell Escape (Cancel) from Enter
			// (OK).
			DialogResult			= DialogResult.Cancel;
			this.Close();
		}

		private void HandleEnter()
		{
			DialogResult			= DialogResult.OK;
			this.Close();
		}

		#region Move Up and Down thru the grid

		private void HandleUp()
		{
			// Load binds the grid only when it reads rows, so paging is skipped when there are
			// none.
			if (numberRecords > 0)
			{
				// Moves back one screen: from row 12 with 10 visible rows the target is row 2;
				// from row 5 it would be -5, which is clamped to 0.
				m_Selected = m_Selected - dgMaintenance.VisibleRowCount;
				if (m_Selected < 0)
				{
					m_Selected = 0;
				}
				dgMaintenance.CurrentRowIndex = m_Selected;
			}
		}

		private void HandleDown()
		{
			if (numberRecords > 0)
			{
				// Index of the last row; with 25 rows it is 24.
				int iMaxRecords = ds.Tables["Maintenance"].Rows.Count - 1;

				// From row 20 with 10 visible rows the target would be 30, which is clamped to 24.
				m_Selected = m_Selected + dgMaintenance.VisibleRowCount;
				if (m_Selected > iMaxRecords)
				{
					m_Selected = iMaxRecords;
				}
				dgMaintenance.CurrentRowIndex = m_Selected;
			}
		}

		private void pbPrint_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbPrint.Visible = false;
				pbPrintClicked.Visible = true;
				// Repaints now so the pressed image shows while the button is held.
				Refresh();
			}
		}

		private void pbPrint_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbPrint.Visible = true;
				pbPrintClicked.Visible = false;
				// Repaints before the action so the released image is drawn even if the action
				// closes the form.
				Refresh();
				HandlePrint();
			}
		}

		private void pbDown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbDown.Visible = false;
				pbDownClicked.Visible = true;
				Refresh();
			}
		}

		private void pbDown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbDown.Visible = true;
				pbDownClicked.Visible = false;
				Refresh();
				HandleDown();
			}
		}

		private void pbUp_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbUp.Visible = false;
				pbUpClicked.Visible = true;
				Refresh();
			}
		}

		private void pbUp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbUp.Visible = true;
				pbUpClicked.Visible = false;
				Refresh();
				HandleUp();
			}
		}
		#endregion

		#region Print Functions

		private void HandlePrint()
		{
		}

		private void pbEsc_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbEsc.Visible = false;
				pbEscClicked.Visible = true;
				Refresh();
			}
		}

		private void pbEsc_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbEsc.Visible = true;
				pbEscClicked.Visible = false;
				Refresh();
				HandleEscape();
			}
		}

		#endregion

		private void frmMaintenance_Load(object sender, System.EventArgs e)
		{
			if (!m_Loaded)
			{
				Assembly			myAssembly		= Assembly.GetExecutingAssembly();

				// The print pair stays hidden, so only the P key reaches HandlePrint.
				pbPrint.Visible = false;
				pbPrintClicked.Visible = false;

				// Images are read from resources embedded in this assembly. Each a image is the
				// normal one and each b image is the pressed one.
				pbEsc.Image = new Bitmap(myAssembly.GetManifestResourceStream("M3060_Menus.exita.jpg"));
				pbEscClicked.Image = new Bitmap(myAssembly.GetManifestResourceStream("M3060_Menus.exitb.jpg"));

				pbUp.Image = new Bitmap(myAssembly.GetManifestResourceStream("M3060_Menus.pageupa.jpg"));
				pbUpClicked.Image = new Bitmap(myAssembly.GetManifestResourceStream("M3060_Menus.pageupb.jpg"));

				pbDown.Image = new Bitmap(myAssembly.GetManifestResourceStream("M3060_Menus.pagedowna.jpg"));
				pbDownClicked.Image = new Bitmap(myAssembly.GetManifestResourceStream("M3060_Menus.pagedownb.jpg"));

				pbClear.Image = new Bitmap(myAssembly.GetManifestResourceStream("M3060_Menus.clearalla.jpg"));
				pbClearClicked.Image = new Bitmap(myAssembly.GetManifestResourceStream("M3060_Menus.clearallb.jpg"));

				m_Loaded= true;
			}


			// Layout is suspended while the source and style change. It resumes after the
			// try/catch, so it resumes even if the query throws.
			dgMaintenance.SuspendLayout();

			try
			{
				// Retrieve the data records into the dataset object
				cmd				= new System.Data.SqlServerCe.SqlCeCommand("Select * from Maintenance ORDER BY RecordID DESC", M3060Database.m_DatabaseConnection);
				da				= new System.Data.SqlServerCe.SqlCeDataAdapter();
				da.SelectCommand= cmd;
			           
				ds				= new System.Data.DataSet();
				// Fill returns the number of rows added to the table named Maintenance. The table
				// style's MappingName must match that name or the column styles are ignored.
				numberRecords	= da.Fill(ds, "Maintenance");

				// Display the records in a table

				if (numberRecords == 0)
				{
					// With no rows the grid is left unbound and unstyled, and only the label
					// shows.
					lblNoRecords.Visible = true;
				}
				else
				{
					// A clear or an empty table on an earlier load may have left the label in place.
					lblNoRecords.Visible = false;
					dgMaintenance.Visible = true;
					dgMaintenance.DataSource = ds.Tables["Maintenance"];

					// Each MappingName must match a column of the Maintenance table; only these
					// four columns are shown, in this order.
					DataGridTextBoxColumn	colRecordID	= new DataGridTextBoxColumn();
					colRecordID.MappingName				= "RecordID";
					colRecordID.HeaderText				= "Record ID";
					colRecordID.Width					= 100;

					DataGridTextBoxColumn	colDateTime	= new DataGridTextBoxColumn();
					colDateTime.MappingName				= "DateAndTime";
					colDateTime.HeaderText				= "Date";
					colDateTime.Width					= 214;

					DataGridTextBoxColumn	colDescription	= new DataGridTextBoxColumn();
					colDescription.MappingName				= "Description";
					colDescription.HeaderText				= "Description";
					colDescription.Width					= 200;

					DataGridTextBoxColumn	colInfo		= new DataGridTextBoxColumn();
					colInfo.MappingName					= "Info";
					colInfo.HeaderText					= "Information";
					colInfo.Width						= 440;

					DataGridTableStyle		myGridStyle	= new DataGridTableStyle();
					myGridStyle.MappingName				= "Maintenance";
					myGridStyle.GridColumnStyles.Add(colRecordID);
					myGridStyle.GridColumnStyles.Add(colDateTime);
					myGridStyle.GridColumnStyles.Add(colDescription);
					myGridStyle.GridColumnStyles.Add(colInfo);

					// Assigning styles to the dgMaintenance object; a repeated Load replaces the
					// style added by the previous one.

					dgMaintenance.TableStyles.Clear();
					dgMaintenance.TableStyles.Add(myGridStyle);

					// Returns the cursor to the row reached by earlier paging.
					dgMaintenance.CurrentRowIndex = m_Selected;
				}
			}
			catch(Exception ex)
			{
				// A failure in the query or the grid setup is written to the error log with the
				// exception text instead of being thrown, so Load still finishes.
				M3060Database.AddErrorLogRecord(20010,M3060Database.ERROR_SEVERITY.ERROR,"MaintenanceLoad - " + ex.ToString());
			}

			dgMaintenance.ResumeLayout();
		}

		#region Keystroke handling

		/// <summary>
		/// KeyPreview sends keys here before the focused control. Each recognised key is marked
		/// handled and calls the handler its button uses, and keys, unlike buttons, are not gated
		/// by m_ButtonsAlive.
		/// </summary>
		private void frmMaintenance_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			/* KEYSTROKES
				Esc = Cancel
				Enter = Continue
				Arrow Up = Up One Screen
				Page Up = Up One Screen
				Arrow Down = Down One Screen
				Page Down = Down One Screen
				P = Print
				C = Clear
			*/
			if (e.KeyCode == Keys.Escape)
			{
				e.Handled							= true;
				HandleEscape();
			}
			else
			{
				if (e.KeyCode == Keys.Enter)
				{
					e.Handled							= true;
					HandleEnter();
				}
				else
				{
					if ((e.KeyCode == Keys.Up) || (e.KeyCode == Keys.PageUp))
					{
						e.Handled							= true;
						HandleUp();
					}
					else
					{
						if ((e.KeyCode == Keys.Down) || (e.KeyCode == Keys.PageDown))
						{
							e.Handled							= true;
							HandleDown();
						}
						else
						{
							if (e.KeyCode == Keys.P)
							{
								e.Handled							= true;
								HandlePrint();
							}
							else
							{
								if (e.KeyCode == Keys.C)
								{
									e.Handled							= true;
									HandleClear();
								}
							}
						}
					}
				}
			}
		}
		#endregion

		private void frmMaintenance_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Each paint, including the first and the one after reactivation, turns the buttons
			// back on.
			m_ButtonsAlive = true;
		}

		private void frmMaintenance_Deactivate(object sender, System.EventArgs e)
		{
			// While another window is active, presses on the buttons are ignored until the next
			// paint.
			m_ButtonsAlive = false;
		}

		/// <summary>
		/// Releases the DataSet, adapter and command created by the most recent Load. Each is
		/// null-checked because Load can throw before creating them.
		/// </summary>
		private void frmMaintenance_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (ds != null)
			{
				ds.Clear();
				ds.Dispose();
			}
			if (da != null)
			{
				da.Dispose();
			}
			if (cmd != null)
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Calls M3060Database.ResetMaintenance, then swaps the grid for the label without querying
		/// again. A later Load shows the grid again if rows come back.
		/// </summary>
		private void HandleClear()
		{
			M3060Database.ResetMaintenance();

			dgMaintenance.Visible = false;
			lblNoRecords.Visible= true;
		}

		private void pbClear_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbClear.Visible = false;
				pbClearClicked.Visible = true;
				Refresh();
			}
		}

		private void pbClear_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ButtonsAlive)
			{
				pbClear.Visible = true;
				pbClearClicked.Visible = false;
				Refresh();
				// As with the other buttons, the action runs on release, not on press.
				HandleClear();
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dgMaintenance = new System.Windows.Forms.DataGrid();
			this.pbPrint = new System.Windows.Forms.PictureBox();
			this.pbDown = new System.Windows.Forms.PictureBox();
			this.pbUp = new System.Windows.Forms.PictureBox();
			this.pbEsc = new System.Windows.Forms.PictureBox();
			this.pbEscClicked = new System.Windows.Forms.PictureBox();
			this.pbPrintClicked = new System.Windows.Forms.PictureBox();
			this.pbUpClicked = new System.Windows.Forms.PictureBox();
			this.pbDownClicked = new System.Windows.Forms.PictureBox();
			this.lblNoRecords = new System.Windows.Forms.Label();
			this.pbClear = new System.Windows.Forms.PictureBox();
			this.pbClearClicked = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblTitle = new M3060.Controls.ClickableLabel.Label();
			this.SuspendLayout();
			// 
			// dgMaintenance
			// 
			this.dgMaintenance.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dgMaintenance.BackColor = System.Drawing.Color.LightSteelBlue;
			this.dgMaintenance.BackgroundColor = System.Drawing.Color.LightSteelBlue;
			this.dgMaintenance.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.dgMaintenance.GridLineColor = System.Drawing.Color.Black;
			this.dgMaintenance.HeaderBackColor = System.Drawing.Color.SteelBlue;
			this.dgMaintenance.Location = new System.Drawing.Point(0, 45);
			this.dgMaintenance.Name = "dgMaintenance";
			// Read-only as on the device: keys reach the form, not a cell editor.
			this.dgMaintenance.ReadOnly = true;
			this.dgMaintenance.RowHeadersVisible = false;
			this.dgMaintenance.Size = new System.Drawing.Size(800, 304);
			this.dgMaintenance.TabIndex = 82;
			// 
			// pbPrint
			// 
			this.pbPrint.Location = new System.Drawing.Point(182, 364);
			this.pbPrint.Name = "pbPrint";
			this.pbPrint.Size = new System.Drawing.Size(98, 105);
			this.pbPrint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbPrint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbPrint_MouseDown);
			this.pbPrint.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbPrint_MouseUp);
			// 
			// pbDown
			// 
			this.pbDown.Location = new System.Drawing.Point(685, 364);
			this.pbDown.Name = "pbDown";
			this.pbDown.Size = new System.Drawing.Size(98, 105);
			this.pbDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseDown);
			this.pbDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseUp);
			// 
			// pbUp
			// 
			this.pbUp.Location = new System.Drawing.Point(517, 364);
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
			// pbPrintClicked
			// 
			this.pbPrintClicked.Location = new System.Drawing.Point(182, 364);
			this.pbPrintClicked.Name = "pbPrintClicked";
			this.pbPrintClicked.Size = new System.Drawing.Size(98, 105);
			this.pbPrintClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// pbUpClicked
			// 
			this.pbUpClicked.Location = new System.Drawing.Point(517, 364);
			this.pbUpClicked.Name = "pbUpClicked";
			this.pbUpClicked.Size = new System.Drawing.Size(98, 105);
			this.pbUpClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// pbDownClicked
			// 
			this.pbDownClicked.Location = new System.Drawing.Point(685, 364);
			this.pbDownClicked.Name = "pbDownClicked";
			this.pbDownClicked.Size = new System.Drawing.Size(98, 105);
			this.pbDownClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// lblNoRecords
			// 
			this.lblNoRecords.BackColor = System.Drawing.Color.LightSteelBlue;
			this.lblNoRecords.Font = new System.Drawing.Font("Tahoma", 48F, System.Drawing.FontStyle.Regular);
			this.lblNoRecords.Location = new System.Drawing.Point(244, 134);
			this.lblNoRecords.Name = "lblNoRecords";
			this.lblNoRecords.Size = new System.Drawing.Size(312, 83);
			this.lblNoRecords.Text = "No Errors";
			this.lblNoRecords.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblNoRecords.Visible = false;
			// 
			// pbClear
			// 
			this.pbClear.Location = new System.Drawing.Point(349, 364);
			this.pbClear.Name = "pbClear";
			this.pbClear.Size = new System.Drawing.Size(98, 105);
			this.pbClear.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbClear.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbClear_MouseDown);
			this.pbClear.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbClear_MouseUp);
			// 
			// pbClearClicked
			// 
			this.pbClearClicked.Location = new System.Drawing.Point(349, 364);
			this.pbClearClicked.Name = "pbClearClicked";
			this.pbClearClicked.Size = new System.Drawing.Size(98, 105);
			this.pbClearClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.LightSteelBlue;
			this.panel1.Location = new System.Drawing.Point(0, 45);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(800, 308);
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
			this.lblTitle.TabIndex = 81;
			this.lblTitle.Text = "CARRIAGE VIEWER";
			this.lblTitle.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
			// 
			// frmMaintenance
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblNoRecords,
																		  this.dgMaintenance,
																		  this.lblTitle,
																		  this.pbPrint,
																		  this.pbDown,
																		  this.pbUp,
																		  this.pbEsc,
																		  this.pbEscClicked,
																		  this.pbPrintClicked,
																		  this.pbUpClicked,
																		  this.pbDownClicked,
																		  this.pbClear,
																		  this.pbClearClicked,
																		  this.panel1});
			this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMaintenance";
			this.Deactivate += new System.EventHandler(this.frmMaintenance_Deactivate);
			this.Load += new System.EventHandler(this.frmMaintenance_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmMaintenance_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMaintenance_Closing);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmMaintenance_KeyUp);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
