/*
 * Shows the AuditTrail table, newest record first, in a read-only grid, with keys and on-screen
 * picture buttons to page through it, print it to a chosen serial port, and close with OK or
 * Cancel. Load fills a DataSet through a SqlCe adapter, binds its "AuditTrail" table to the grid
 * with a fixed column style, and puts the grid on m_Selected. HandleUp and HandleDown move
 * m_Selected one visible page at a time. HandlePrint asks through the shared frmEditEnum for a
 * port, builds that port's settings and streams every row as a comma-separated line. Each picture
 * button swaps with its "Clicked" twin while held and acts only while m_ButtonsAlive is set: Paint
 * sets it and Deactivate clears it.
 */
using System;
using M3060;
using M3060.Controls;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Data;
using M3060.Configuration;

namespace M3060_Menus
{
    public partial class frmAuditTrail : Form
    {
        #region Global Variables
        //Object Handles
        private frmEditEnum m_FrmEditEnum;
        /// <summary>
        /// One message box instance, set up again with Init each time HandlePrint reports a port
        /// failure.
        /// </summary>
        private M3060.Controls.MsgBox m_FrmMsgBox = new M3060.Controls.MsgBox();
        /// <summary>
        /// Kept for the form's whole life. HandlePrint calls DeInit and Init on it for each print,
        /// and Closing calls DeInit once more.
        /// </summary>
        M3060.Communications.SerialComm printer = new M3060.Communications.SerialComm();
        /// <summary>
        /// Holds the stored settings of the port last picked in HandlePrint.
        /// </summary>
        ConfigSettings.ComPortConfiguration mSerialSettings;
        /// <summary>
        /// Supplied by the constructor. HandlePrint reads its three per-port configurations.
        /// </summary>
        ConfigSettings mConfigSettings;
        //Booleans
        private bool m_Loaded = false;

        //Prevent buttons from accidentally being pressed
        private bool m_ButtonsAlive = false;

        //Util
        private int m_Selected;

        //DataGrid
        SqlCeCommand cmd;
        /// <summary>
        /// Kept as fields so that Closing can dispose them and HandleDown and PrintCommaDelimited
        /// can read the filled table.
        /// </summary>
        SqlCeDataAdapter da;
        DataSet ds;
        #endregion

        #region Images
        /// <summary>
        /// Each "a" bitmap goes in a normal button and its "b" partner in the pressed twin, as Load
        /// assigns them. The form's Dispose releases all ten.
        /// </summary>
        private Bitmap printa_Bitmap;
        private Bitmap printb_Bitmap;
        private Bitmap esca_Bitmap;
        private Bitmap escb_Bitmap;
        private Bitmap entera_Bitmap;
        private Bitmap enterb_Bitmap;
        private Bitmap pageupa_Bitmap;
        private Bitmap pageupb_Bitmap;
        private Bitmap pagedowna_Bitmap;
        private Bitmap pagedownb_Bitmap;

        #endregion

        #region Util

        /// <summary>
        /// Constructor
        /// </summary>
        public frmAuditTrail(frmEditEnum frm, ConfigSettings settings)
        {
            // Reused by HandlePrint as the port-choice dialog, which overwrites its caption, list
            // and value on each print.
            m_FrmEditEnum = frm;
            mConfigSettings = settings;
            InitializeComponent();
        }

        /// <summary>
        /// Handles event when escape key is pressed
        /// </summary>
        private void HandleEscape()
        {
            // The caller of ShowDialog receives Cancel. Close then ends the dialog and raises
            // Closing, which releases the data objects.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Handles event when enter key is pressed
        /// </summary>
        private void HandleEnter()
        {
            // Returns OK and closes. The selected row is not passed back from here.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles event when up key is pressed
        /// </summary>
        private void HandleUp()
        {
            // Moves back one screenful. Example: with 8 visible rows and row 5 selected, 5 - 8 =
            // -3, so the clamp below gives row 0.
            m_Selected -= dgAudit.VisibleRowCount;
            if (m_Selected < 0)
            {
                m_Selected = 0;
            }
            dgAudit.CurrentRowIndex = m_Selected;
        }

        /// <summary>
        /// Handles event when down key is pressed
        /// </summary>
        private void HandleDown()
        {
            // This is the index of the last row. The down step is clamped to it, so paging never
            // runs past the end of the table; an empty table gives row 0, as HandleUp does.
            int higheside = ds.Tables["AuditTrail"].Rows.Count - 1;
            // Example: with 30 rows, the last index is 29. With 8 visible rows, row 24 + 8 = 32
            // exceeds 29, so the selection stops at row 29.
            m_Selected += dgAudit.VisibleRowCount;
            if (m_Selected > higheside)
            {
                m_Selected = Math.Max(higheside, 0);
            }
            dgAudit.CurrentRowIndex = m_Selected;
        }

        /// <summary>
        /// Prints the Datagrid
        /// </summary>
        private void PrintCommaDelimited(M3060.Communications.SerialComm printer)
        {
            // The header line is sent once. Each row then goes out as five separate Send calls and
            // a CRLF, with no comma after the last field.
            printer.Send("RecordID,Date,ParameterID,OldValue,NewValue\r\n");

            // Rows come in table order, which is RecordID descending from Load's query, so the
            // newest record prints first.
            foreach (DataRow row in ds.Tables["AuditTrail"].Rows)
            {
                // Fields are read by position, not by name. Position 2 must hold a DateTime and
                // positions 1, 3 and 4 must hold strings, or the casts throw.
                printer.Send("Record Number: " + row[0].ToString() + ",");
                printer.Send(((DateTime)row[2]).ToString() + ",");
                printer.Send(((string)row[1]).ToString() + ",");
                printer.Send(((string)row[3]).ToString() + ",");
                printer.Send(((string)row[4]).ToString());
                printer.Send("\r\n");
            }
        }

        /// <summary>
        /// Handle Print Button Press
        /// </summary>
        private void HandlePrint()
        {
            // A position in this array is used twice: as the port name and, through the switch
            // below, to pick the matching stored configuration (0 gives COM1 and
            // m_ComPort1Configuration).
            string[] ComPorts = { "COM1", "COM2", "COM3" };
            m_FrmEditEnum.Caption = "Where To Print?";
            m_FrmEditEnum.EnumList = ComPorts;
            // Preselects the first entry, COM1, each time the dialog opens.
            m_FrmEditEnum.CurrentValue = 0;
            if (m_FrmEditEnum.ShowDialog() == DialogResult.OK)
            {
                printer.DeInit();
                //printer does not appear to be closing the port.  Attempt to close it before initializing.

                string portname = ComPorts[m_FrmEditEnum.ReturnValue];

                // A fresh configuration object, filled from the chosen port's stored settings
                // before Init.
                ComPortConfiguration printersettings = new ComPortConfiguration();
                switch (m_FrmEditEnum.ReturnValue)
                {
                    case 0:
                        mSerialSettings = mConfigSettings.m_ComPort1Configuration;
                        break;
                    case 1:
                        mSerialSettings = mConfigSettings.m_ComPort2Configuration;
                        break;
                    case 2:
                        mSerialSettings = mConfigSettings.m_ComPort3Configuration;
                        break;
                    default:
                        mSerialSettings = mConfigSettings.m_ComPort1Configuration;
                        break;
                }
                // Only these six fields are taken from the stored port configuration for the
                // print session; Power keeps the port's supply on where it is set on.
                printersettings.Power = mSerialSettings.Power;
                printersettings.Baud = mSerialSettings.Baud;
                printersettings.DataBits = mSerialSettings.DataBits;
                printersettings.StopBits = mSerialSettings.StopBits;
                printersettings.Parity = mSerialSettings.Parity;
                printersettings.Handshake = mSerialSettings.Handshake;
                // Only a true result from Init starts printing. A false result shows an error box
                // with no timeout, which stays open until OK is pressed.
                if (printer.Init(portname, printersettings))
                {
                    PrintCommaDelimited(printer);
                }
                else
                {
                    m_FrmMsgBox.Init("ERROR", M3060.Controls.MsgBox.MsgBoxButtons.OK,
                    M3060.Controls.MsgBox.MsgBoxIconEnumerations.Error, "The Comport is already Open.", M3060.Controls.MsgBox.MSG_DISPLAY_NO_TIMEOUT);
                    m_FrmMsgBox.ShowDialog();
                }
            }
            // Focus comes back here so key handling continues.
            this.Focus();
        }
        #endregion

        #region Control Events
        /// <summary>
        /// KeyPreview is set on the form, so keys arrive here even while the grid has focus.
        /// Marking each one Handled keeps it from acting further.
        /// </summary>
        private void frmDisplayAuditTrail_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                HandleEscape();
            }
            else if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                HandleEnter();
            }
            else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.PageUp)
            {
                e.Handled = true;
                HandleUp();
            }
            else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.PageDown)
            {
                e.Handled = true;
                HandleDown();
            }
            else if (e.KeyCode == Keys.P)
            {
                e.Handled = true;
                HandlePrint();
            }
        }

        /// <summary>
        /// The normal and pressed picture boxes sit at the same spot. Hiding one and showing the
        /// other, then calling Refresh, draws the pressed look at once, before the mouse is
        /// released.
        /// </summary>
        private void pbEsc_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEsc.Visible = false;
                pbEscClicked.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// The normal image is restored and repainted before HandleEscape closes the form. The
        /// other four MouseUp handlers follow the same order for their own action.
        /// </summary>
        private void pbEsc_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEsc.Visible = true;
                pbEscClicked.Visible = false;
                this.Refresh();
                HandleEscape();
            }
        }

        private void pbEnter_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEnter.Visible = false;
                pbEnterClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbEnter_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEnter.Visible = true;
                pbEnterClicked.Visible = false;
                this.Refresh();
                HandleEnter();
            }
        }

        private void pbDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbDown.Visible = false;
                pbDownClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbDown.Visible = true;
                pbDownClicked.Visible = false;
                this.Refresh();
                HandleDown();
            }
        }

        private void pbUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbUp.Visible = false;
                pbUpClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbUp.Visible = true;
                pbUpClicked.Visible = false;
                this.Refresh();
                HandleUp();
            }
        }

        private void pbPrint_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbPrint.Visible = false;
                pbPrintClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbPrint_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbPrint.Visible = true;
                pbPrintClicked.Visible = false;
                this.Refresh();
                HandlePrint();
            }
        }

        private void frmAuditTrail_Load(object sender, EventArgs e)
        {
            // Bitmaps are loaded from embedded resources only on the first Load of this instance.
            // Later Loads reuse them and only query the table again.
            if (!m_Loaded)
            {
                System.Reflection.Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();
                //image setup
                printa_Bitmap = new Bitmap(_assembly.GetManifestResourceStream("M3060_Menus.printa.jpg"));
                printb_Bitmap = new Bitmap(_assembly.GetManifestResourceStream("M3060_Menus.printb.jpg"));
                esca_Bitmap = new Bitmap(_assembly.GetManifestResourceStream("M3060_Menus.esca.jpg"));
                escb_Bitmap = new Bitmap(_assembly.GetManifestResourceStream("M3060_Menus.escb.jpg"));
                entera_Bitmap = new Bitmap(_assembly.GetManifestResourceStream("M3060_Menus.entera.jpg"));
                enterb_Bitmap = new Bitmap(_assembly.GetManifestResourceStream("M3060_Menus.enterb.jpg"));
                pageupa_Bitmap = new Bitmap(_assembly.GetManifestResourceStream("M3060_Menus.pageupa.jpg"));
                pageupb_Bitmap = new Bitmap(_assembly.GetManifestResourceStream("M3060_Menus.pageupb.jpg"));
                pagedowna_Bitmap = new Bitmap(_assembly.GetManifestResourceStream("M3060_Menus.pagedowna.jpg"));
                pagedownb_Bitmap = new Bitmap(_assembly.GetManifestResourceStream("M3060_Menus.pagedownb.jpg"));

                pbPrint.Image = printa_Bitmap;
                pbPrintClicked.Image = printb_Bitmap;
                pbEsc.Image = esca_Bitmap;
                pbEscClicked.Image = escb_Bitmap;
                pbEnter.Image = entera_Bitmap;
                pbEnterClicked.Image = enterb_Bitmap;
                pbUp.Image = pageupa_Bitmap;
                pbUpClicked.Image = pageupb_Bitmap;
                pbDown.Image = pagedowna_Bitmap;
                pbDownClicked.Image = pagedownb_Bitmap;
                m_Loaded = true;
            }
            dgAudit.SuspendLayout();
            try
            {
                // Descending RecordID puts the newest record in row 0, so paging down moves toward
                // older records.
                cmd = new SqlCeCommand("Select * from AuditTrail ORDER BY RecordID DESC", M3060Database.m_DatabaseConnection);
                da = new SqlCeDataAdapter();
                da.SelectCommand = cmd;
                ds = new System.Data.DataSet();
                // The table name given here is the key that HandleDown, PrintCommaDelimited and
                // the table style's MappingName all rely on.
                da.Fill(ds, "AuditTrail");                

                dgAudit.DataSource = ds.Tables["AuditTrail"];
                DataGridTextBoxColumn RecordColumns = new DataGridTextBoxColumn();
                RecordColumns.MappingName = "RecordID";
                RecordColumns.HeaderText = "Record ID";
                // The five widths add up to 894 pixels (100 + 214 + 240 + 170 + 170), which is
                // wider than the 800-pixel grid, so not every column fits on screen at once.
                RecordColumns.Width = 100;


                DataGridTextBoxColumn DNTColumns = new DataGridTextBoxColumn();
                DNTColumns.MappingName = "DateAndTime";
                DNTColumns.HeaderText = "Date";
                DNTColumns.Width = 214;
                
                DataGridTextBoxColumn PColumns = new DataGridTextBoxColumn();
                PColumns.MappingName = "ParameterID";
                PColumns.HeaderText = "Parameter";
                PColumns.Width = 240;

                DataGridTextBoxColumn OldValueColumns = new DataGridTextBoxColumn();
                OldValueColumns.MappingName = "OldValue";
                OldValueColumns.HeaderText = "Old Value";
                OldValueColumns.Width = 170;

                DataGridTextBoxColumn NewValueColumns = new DataGridTextBoxColumn();
                NewValueColumns.MappingName = "NewValue";
                NewValueColumns.HeaderText = "New Value";
                NewValueColumns.Width = 170;


                DataGridTableStyle myTableStyle = new DataGridTableStyle();
                // A DataGrid uses a table style only when its MappingName equals the bound table's
                // name. Columns then appear in the order they are added below.
                myTableStyle.MappingName = "AuditTrail";

                myTableStyle.GridColumnStyles.Add(RecordColumns);
                myTableStyle.GridColumnStyles.Add(DNTColumns);
                myTableStyle.GridColumnStyles.Add(PColumns);
                myTableStyle.GridColumnStyles.Add(OldValueColumns);
                myTableStyle.GridColumnStyles.Add(NewValueColumns);

                // A repeated Load replaces the style added by the previous one.
                dgAudit.TableStyles.Clear();
                dgAudit.TableStyles.Add(myTableStyle);

                // m_Selected is never reset, so a repeated Load returns to the row the user last
                // paged to.
                dgAudit.CurrentRowIndex = m_Selected;
            }
            catch (Exception ex)
            {
                // A load failure is only logged, under code 20010. The form still opens, with
                // the grid bound to an empty table if the query left none, so paging and
                // printing find one.
                M3060Database.AddErrorLogRecord(20010, M3060Database.ERROR_SEVERITY.ERROR, "AuditTrailLoad - " + ex.ToString());
                dgAudit.DataSource = ds.Tables["AuditTrail"] ?? ds.Tables.Add("AuditTrail");
            }
            dgAudit.ResumeLayout();
        }

        private void frmAuditTrail_Paint(object sender, PaintEventArgs e)
        {
            // Buttons respond only after the form has painted, so a press that lands before the
            // form is shown does nothing.
            m_ButtonsAlive = true;
        }

        private void frmAuditTrail_Deactivate(object sender, EventArgs e)
        {
            // When another window takes over, such as the port dialog or the message box, the
            // buttons go dead until the next paint.
            m_ButtonsAlive = false;
        }

        private void frmDisplayAuditTrail_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each object is checked for null because Load may throw before creating it.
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

            // Releases the port of the last print and ends its send thread.
            printer.DeInit();
        }
        #endregion



    }
}
