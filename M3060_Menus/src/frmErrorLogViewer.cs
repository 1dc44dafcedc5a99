/*
 * Shows the ErrorLog table from the shared SQL Server Compact connection in a read-only grid, and
 * writes out the selected row's fields in a label beside it. Load fills a DataSet through a data
 * adapter, styles four grid columns, selects row 0 and records the row count. Paging, grid clicks
 * and Clear All then move the `selected` index, re-select that grid row, update the more-up and
 * more-down markers and redraw the label. Each image button is a pair of PictureBoxes at the same
 * spot: mouse down swaps in the pressed image, and mouse up swaps it back and runs the action.
 * Keys reach the form first through KeyPreview, and Closing disposes the DataSet, adapter and
 * command.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using System.Reflection;

namespace M3060_Menus
{
    public class frmErrorLogViewer : Form
        {
            #region varaibles

            private const int MAX_DATAGRID_ROWS = 12; // number of visible rows in the datagrid

            private System.ComponentModel.IContainer components;
            private M3060.Controls.ClickableLabel.Label lblTitle;
            private PictureBox pbMoreUp;
            private PictureBox pbMoreDown;
            private DataGrid dgErrorLog;
            private PictureBox pbEsc;
            private PictureBox pbEscClicked;
            private PictureBox pbClearAll;
            private PictureBox pbClearAllClicked;
            private PictureBox pbFind;
            private PictureBox pbFindClicked;
            private PictureBox pbPrint;
            private PictureBox pbPrintClicked;
            private PictureBox pbGoTo;
            private PictureBox pbDown;
            private PictureBox pbUp;
            private PictureBox pbGoToClicked;
            private PictureBox pbUpClicked;
            private PictureBox pbDownClicked;
            private Label lblErrorInfo;

            /// <summary>
            /// Guards the one-time work in Load (loading button images, hiding Find, GoTo and
            /// Print), so a later Load only re-runs the query and grid setup.
            /// </summary>
            private bool m_Loaded = false;
            /// <summary>
            /// Set by Paint and cleared by Deactivate. Every mouse handler and the grid click do
            /// nothing while it is false, so clicks before the form is drawn or while another
            /// window is active are ignored. Key presses do not check it.
            /// </summary>
            private bool m_ButtonsAlive = false;

            private int selected = -1; // index of the currently selected (first column) cell in a table
            /// <summary>
            /// Row count of the ErrorLog table, set after each fill. ShowScrollButtons and
            /// HandleDown use it as the upper bound for row indexes.
            /// </summary>
            private int record_count;
            private SqlCeCommand cmd;
            private SqlCeDataAdapter da;
            private DataSet ds;

            /// <summary>
            /// Bottom-right corner of cell (0,0), taken once in Load and passed to the
            /// DataGridUtils helpers that return the first and last visible row indexes.
            /// </summary>
            private Point m_dgZeroZeroCoordinates;

            private clsMenu.MENU_ACCESS_LEVEL m_AccessLevel;
            #endregion

            public frmErrorLogViewer()
            {
                InitializeComponent();
            }

            public clsMenu.MENU_ACCESS_LEVEL AccessLevel
            {
                get { return m_AccessLevel; }
                // DIAGNOSTIC and USER hide both Clear All images; any other level shows both. The
                // C key handler applies the same rule.
                set
                {
                    m_AccessLevel = value;

                    if ((value == clsMenu.MENU_ACCESS_LEVEL.DIAGNOSTIC) || (value == clsMenu.MENU_ACCESS_LEVEL.USER))
                    {
                        pbClearAll.Visible = false;
                        pbClearAllClicked.Visible = false;
                    }
                    else
                    {
                        pbClearAll.Visible = true;
                        pbClearAllClicked.Visible = true;
                    }
                }
            }

            /// <summary>
            /// Unselects the tracked row. If UnSelect throws, `selected` is reset to -1; otherwise
            /// it keeps its value, and callers overwrite it straight after.
            /// </summary>
            private void DeselectRow()
            {
                try
                {
                    if (selected != -1) // was a row selected?, if so, deselect it
                    {
                        dgErrorLog.UnSelect(selected);
                    }
                }
                catch (Exception)
                {
                    selected = -1;
                }
            }

            /// <summary>
            /// Shrinks the grid's first child control whose type name is VScrollBar to zero size,
            /// which leaves paging to the Up/Down buttons and the more markers. If no such child
            /// exists, nothing changes.
            /// </summary>
            private void RemoveVScroll()
            {
                foreach (Control c in dgErrorLog.Controls)
                {
                    if (c.GetType().Name == "VScrollBar")
                    {
                        c.Height = 0;
                        c.Width = 0;
                        break;
                    }
                }

            }


            private void ShowScrollButtons()
            {
                // The scroll bar is hidden again before each visibility check.
                RemoveVScroll();

                int firstRowIndex = DataGridUtils.GetFirstVisibleRow(dgErrorLog, m_dgZeroZeroCoordinates);
                int lastRowIndex = DataGridUtils.GetLastVisibleRow(dgErrorLog, m_dgZeroZeroCoordinates);

                // More-up shows whenever any row lies above the view. More-down shows when rows
                // remain past the last visible one: with 30 records and last visible row 11, 29 >
                // 11 shows it; with last visible row 29 it is hidden.
                if (firstRowIndex > 0)
                    pbMoreUp.Visible = true;
                else
                    pbMoreUp.Visible = false;

                if (record_count - 1 > lastRowIndex)
                    pbMoreDown.Visible = true;
                else
                    pbMoreDown.Visible = false;
            }

            private void HandleEscape()
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }

            private void HandleDown()
            {
                DeselectRow();

                // Jumps one page past the last visible row, clamped to the last record. Example:
                // last visible 11 plus 12 gives 23, and with 20 records Min gives 19. With no
                // records, record_count - 1 is -1, so Min yields -1 (given the helper returns -1
                // or more) and the block below is skipped.
                selected = DataGridUtils.GetLastVisibleRow(dgErrorLog, m_dgZeroZeroCoordinates) + MAX_DATAGRID_ROWS;
                selected = Math.Min(record_count - 1, selected);

                if (-1 != selected) // something was visible and now selected
                {
                    dgErrorLog.Select(selected);
                    // Making the row current moves the grid onto it, so ShowScrollButtons runs
                    // afterwards and reads the new visible range.
                    dgErrorLog.CurrentRowIndex = selected;
                    ShowScrollButtons();
                    UpdateErrorLogDisplay();
                }

            }

            private void HandleUp()
            {
                DeselectRow();

                // Pages back from the first visible row, clamped at 0. Example: first visible 20
                // gives 8, and first visible 5 gives 0. A -1 result leaves nothing selected.
                selected = DataGridUtils.GetFirstVisibleRow(dgErrorLog, m_dgZeroZeroCoordinates);

                if (-1 != selected) // something was visible and now selected
                {
                    selected -= MAX_DATAGRID_ROWS;
                    selected = Math.Max(0, selected);
                    dgErrorLog.Select(selected);
                    dgErrorLog.CurrentRowIndex = selected;
                    ShowScrollButtons();
                    UpdateErrorLogDisplay();
                }
            }

            private void HandleGoTo()
            {
            }

            private void HandleFind()
            {
            }

            /// <summary>
            /// Asks yes/no with no timeout. On Yes it empties the database table, then clears and
            /// refills the same DataSet through the existing adapter, so the grid stays bound to
            /// the same DataTable. The dialog is disposed in either case, and focus returns to the
            /// form so keys reach its KeyUp handler again.
            /// </summary>
            private void HandleClearAll()
            {
                M3060.Controls.MsgBox msg = new M3060.Controls.MsgBox();
                msg.Init("CLEAR ALL?", M3060.Controls.MsgBox.MsgBoxButtons.YesNo,
                    M3060.Controls.MsgBox.MsgBoxIconEnumerations.Question,
                    "Are you sure you want to clear ALL Error Log Messages?", M3060.Controls.MsgBox.MSG_DISPLAY_NO_TIMEOUT);

                if (msg.ShowDialog() == DialogResult.Yes)
                {
                    // The index is cleared before the rows it pointed at are removed.
                    selected = -1;
                    M3060Database.ResetErrorLogDatabase();

                    ds.Clear();
                    // Re-runs the adapter's SELECT, so the grid shows whatever the reset left in
                    // the table.
                    da.Fill(ds, "ErrorLog");
                    dgErrorLog.Refresh();
                    record_count = ds.Tables["ErrorLog"].Rows.Count;

                    ShowScrollButtons();
                    UpdateErrorLogDisplay();
                }

                msg.Dispose();
                msg = null;
                this.Focus();
            }

            /// <summary>
            /// The pressed image replaces the normal one, and Refresh paints the change at once,
            /// before the matching MouseUp. The other MouseDown handlers follow the same pattern.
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
            /// The normal image is restored and painted before the action runs, so the button looks
            /// released while the form closes. The other MouseUp handlers follow the same order.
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

            private void pbPrint_MouseDown(object sender, MouseEventArgs e)
            {
                if (m_ButtonsAlive)
                {
                    pbPrint.Visible = false;
                    pbPrintClicked.Visible = true;

                    this.Refresh();
                }
            }

            /// <summary>
            /// Only the images are swapped here; no action follows.
            /// </summary>
            private void pbPrint_MouseUp(object sender, MouseEventArgs e)
            {
                if (m_ButtonsAlive)
                {
                    pbPrint.Visible = true;
                    pbPrintClicked.Visible = false;

                    this.Refresh();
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

            private void pbGoTo_MouseDown(object sender, MouseEventArgs e)
            {
                if (m_ButtonsAlive)
                {
                    pbGoTo.Visible = false;
                    pbGoToClicked.Visible = true;

                    this.Refresh();
                }
            }

            private void pbGoTo_MouseUp(object sender, MouseEventArgs e)
            {
                if (m_ButtonsAlive)
                {
                    pbGoTo.Visible = true;
                    pbGoToClicked.Visible = false;

                    this.Refresh();
                    HandleGoTo();
                }
            }

            private void pbFind_MouseDown(object sender, MouseEventArgs e)
            {
                if (m_ButtonsAlive)
                {
                    pbFind.Visible = false;
                    pbFindClicked.Visible = true;

                    this.Refresh();
                }
            }

            private void pbFind_MouseUp(object sender, MouseEventArgs e)
            {
                if (m_ButtonsAlive)
                {
                    pbFind.Visible = true;
                    pbFindClicked.Visible = false;

                    this.Refresh();
                    HandleFind();
                }
            }

            private void pbClearAll_MouseDown(object sender, MouseEventArgs e)
            {
                if (m_ButtonsAlive)
                {
                    pbClearAll.Visible = false;
                    pbClearAllClicked.Visible = true;

                    this.Refresh();
                }
            }

            private void pbClearAll_MouseUp(object sender, MouseEventArgs e)
            {
                if (m_ButtonsAlive)
                {
                    pbClearAll.Visible = true;
                    pbClearAllClicked.Visible = false;

                    this.Refresh();
                    HandleClearAll();
                }
            }

            /// <summary>
            /// With KeyPreview set, these keys arrive even while the grid has focus. Arrow keys
            /// page a full screen, just as PageUp and PageDown do. P is marked handled and nothing
            /// else happens.
            /// </summary>
            private void frmErrorLogViewer_KeyUp(object sender, KeyEventArgs e)
            {
                if (Keys.Escape == e.KeyCode)
                {
                    e.Handled = true;
                    HandleEscape();
                }
                else if ((Keys.PageUp == e.KeyCode) || (Keys.Up == e.KeyCode))
                {
                    e.Handled = true;
                    HandleUp();
                }
                else if ((Keys.PageDown == e.KeyCode) || (Keys.Down == e.KeyCode))
                {
                    e.Handled = true;
                    HandleDown();
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.P)
                {
                    e.Handled = true;
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.C)
                {
                    e.Handled = true;
                    // DIAGNOSTIC and USER levels have no Clear All, by key as by image.
                    if ((m_AccessLevel != clsMenu.MENU_ACCESS_LEVEL.DIAGNOSTIC) && (m_AccessLevel != clsMenu.MENU_ACCESS_LEVEL.USER))
                        HandleClearAll();
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.F)
                {
                    e.Handled = true;
                    HandleFind();
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.G)
                {
                    e.Handled = true;
                    HandleGoTo();
                }
            }

            /// <summary>
            /// Uses the row of the current cell that the click set, moves the selection there and
            /// redraws. Any exception is swallowed, leaving state as it stood when the exception
            /// was thrown.
            /// </summary>
            private void dgErrorLog_Click(object sender, EventArgs e)
            {
                if (m_ButtonsAlive)
                {
                    try
                    {
                        int RowNumber = dgErrorLog.CurrentCell.RowNumber;

                        DeselectRow();

                        dgErrorLog.Select(RowNumber);
                        selected = RowNumber;

                        ShowScrollButtons();
                        UpdateErrorLogDisplay();
                    }
                    catch (Exception) { }
                }
            }

            /// <summary>
            /// Builds five lines from the row at `selected`: date and time in short formats, code,
            /// severity, module and message. Callers must set `selected` to a valid index whenever
            /// rows exist. Severity is converted to int and cast to ERROR_SEVERITY, so the label
            /// shows the member name, or the bare number if no member matches.
            /// </summary>
            private void UpdateErrorLogDisplay()
            {
                if (ds.Tables["ErrorLog"].Rows.Count > 0)
                {
                    DataRow row = ds.Tables["ErrorLog"].Rows[selected];

                    System.Text.StringBuilder t = new StringBuilder(80);
                    t.Append("Date: " + ((DateTime)row["DateAndTime"]).ToShortDateString() + " " + ((DateTime)row["DateAndTime"]).ToShortTimeString());
                    lblErrorInfo.Text = t.ToString();

                    // One StringBuilder is reused; it is emptied before each part.
                    t.Remove(0, t.Length);
                    t.Append("Code: " + ((int)row["Code"]).ToString());
                    lblErrorInfo.Text = lblErrorInfo.Text + "\r\n" + t.ToString();

                    t.Remove(0, t.Length);
                    t.Append("Severity: " + ((M3060Database.ERROR_SEVERITY)Convert.ToInt32(row["Severity"])).ToString());
                    lblErrorInfo.Text = lblErrorInfo.Text + "\r\n" + t.ToString();

                    t.Remove(0, t.Length);
                    t.Append("Module: " + (String)row["Module"]);
                    lblErrorInfo.Text = lblErrorInfo.Text + "\r\n" + t.ToString();

                    t.Remove(0, t.Length);
                    t.Append((String)row["Message"]);
                    lblErrorInfo.Text = lblErrorInfo.Text + "\r\n" + t.ToString();

                    // Emptied after the last part as well.
                    t.Remove(0, t.Length);
                }
                else
                    lblErrorInfo.Text = "No Error Logs Available";
            }

            /// <summary>
            /// The once-only block loads eight button images from embedded resources and hides
            /// Find, GoTo and Print. The query, grid styling and initial selection run on every
            /// Load, inside SuspendLayout/ResumeLayout.
            /// </summary>
            private void frmErrorLogViewer_Load(object sender, EventArgs e)
            {
                if (!m_Loaded)
                {
                    Assembly a = Assembly.GetExecutingAssembly();

                    pbUp.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.pageupa.jpg"));
                    pbUpClicked.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.pageupb.jpg"));
                    pbDown.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.pagedowna.jpg"));
                    pbDownClicked.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.pagedownb.jpg"));
                    pbEsc.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.esca.jpg"));
                    pbEscClicked.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.escb.jpg"));
                    pbClearAll.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.clearalla.jpg"));
                    pbClearAllClicked.Image = new Bitmap(a.GetManifestResourceStream("M3060_Menus.clearallb.jpg"));

                    pbFind.Visible = false;
                    pbGoTo.Visible = false;
                    pbPrint.Visible = false;

                    m_Loaded = true;
                }

                dgErrorLog.SuspendLayout();

                try
                {
                    //open the connection to the datasource
                    cmd = new SqlCeCommand("SELECT * FROM ErrorLog", M3060Database.m_DatabaseConnection);
                    da = new SqlCeDataAdapter(cmd);
                    ds = new DataSet();

                    //fill the dataset with info from the errorlog
                    da.Fill(ds, "ErrorLog");
                    dgErrorLog.DataSource = ds.Tables["ErrorLog"];

                    //configure the grid table styles
                    DataGridTextBoxColumn col0 = new DataGridTextBoxColumn();
                    col0.MappingName = "DateAndTime";
                    col0.HeaderText = "Timestamp";
                    System.Globalization.CultureInfo dateInfo = System.Globalization.CultureInfo.CurrentCulture;
                    // Current culture's short date plus long time, for example "M/d/yyyy h:mm:ss
                    // tt" under en-US.
                    col0.Format = dateInfo.DateTimeFormat.ShortDatePattern + " " + dateInfo.DateTimeFormat.LongTimePattern;
                    col0.Width = 140;

                    DataGridTextBoxColumn col1 = new DataGridTextBoxColumn();
                    col1.MappingName = "Code";
                    col1.HeaderText = "Code";
                    col1.Width = 60;

                    DataGridTextBoxColumn col2 = new DataGridTextBoxColumn();
                    col2.MappingName = "Severity";
                    col2.HeaderText = "Severity";
                    col2.Width = 80;

                    DataGridTextBoxColumn col3 = new DataGridTextBoxColumn();
                    col3.MappingName = "Module";
                    col3.HeaderText = "Module";
                    col3.Width = 140;

                    //configure the grid style
                    DataGridTableStyle dgs = new DataGridTableStyle();

                    // Must equal the table name given to Fill, or the grid ignores this style. The
                    // Message column has no style, so the message appears only in the label.
                    dgs.MappingName = "ErrorLog";
                    dgs.GridColumnStyles.Add(col0);
                    dgs.GridColumnStyles.Add(col1);
                    dgs.GridColumnStyles.Add(col2);
                    dgs.GridColumnStyles.Add(col3);

                    // A repeated Load replaces the style added by the previous one.
                    dgErrorLog.TableStyles.Clear();
                    dgErrorLog.TableStyles.Add(dgs);

                    // Measured after the table style is applied, so the recorded corner reflects
                    // the styled column widths.
                    Rectangle bounds = dgErrorLog.GetCellBounds(0, 0);
                    m_dgZeroZeroCoordinates = new Point(bounds.Right, bounds.Bottom);


                    //initialize the grid to have the first row visible and selected
                    if (dgErrorLog.VisibleRowCount > 0)
                    {
                        dgErrorLog.CurrentRowIndex = 0;
                        selected = dgErrorLog.CurrentRowIndex;
                        dgErrorLog.Select(selected);
                    }

                    record_count = ds.Tables["ErrorLog"].Rows.Count;
                }
                catch (Exception ex)
                {
                    // The failure is written, with code 20027 and the full exception text, to the
                    // same error log this form displays.
                    M3060Database.AddErrorLogRecord(20027, M3060Database.ERROR_SEVERITY.ERROR, "ErrorLogViewerLoad - " + ex.ToString());
                    // A failed query leaves no table; an empty one lets the display below show
                    // that no logs are available.
                    if (null == ds.Tables["ErrorLog"])
                        ds.Tables.Add("ErrorLog");
                }// try/catch

                dgErrorLog.ResumeLayout();

                // Runs whether or not the query succeeded.
                ShowScrollButtons();
                UpdateErrorLogDisplay();
            }

            private void frmErrorLogViewer_Paint(object sender, PaintEventArgs e)
            {
                // The first paint arms the image buttons.
                m_ButtonsAlive = true;
            }

            private void frmErrorLogViewer_Deactivate(object sender, EventArgs e)
            {
                // Disarms the buttons while another window is active, for example the Clear All
                // dialog. The next Paint re-arms them.
                m_ButtonsAlive = false;
            }

            private void frmErrorLogViewer_Closing(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // Each object is checked for null before it is disposed.
                if (null != ds) { ds.Clear(); ds.Dispose(); }
                if (null != da) { da.Dispose(); }
                if (null != cmd) { cmd.Dispose(); }
            }


            protected override void Dispose(bool disposing)
            {
                // Disposes designer components only when called from Dispose(), not from a
                // finalizer.
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// Lays out an 800x480 borderless form: the title across the top, the detail label on
            /// the left (271 wide), the grid on the right (529 wide), and button slots along the
            /// bottom in steps of 116 pixels. Each pressed image shares its button's location and
            /// size. Mouse handlers are attached only to the normal images, and form events are
            /// wired at the end.
            /// </summary>
            private void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmErrorLogViewer));
                this.lblTitle = new M3060.Controls.ClickableLabel.Label();
                this.pbMoreUp = new System.Windows.Forms.PictureBox();
                this.pbMoreDown = new System.Windows.Forms.PictureBox();
                this.dgErrorLog = new System.Windows.Forms.DataGrid();
                this.pbEsc = new System.Windows.Forms.PictureBox();
                this.pbEscClicked = new System.Windows.Forms.PictureBox();
                this.pbClearAll = new System.Windows.Forms.PictureBox();
                this.pbClearAllClicked = new System.Windows.Forms.PictureBox();
                this.pbFind = new System.Windows.Forms.PictureBox();
                this.pbFindClicked = new System.Windows.Forms.PictureBox();
                this.pbPrint = new System.Windows.Forms.PictureBox();
                this.pbPrintClicked = new System.Windows.Forms.PictureBox();
                this.pbGoTo = new System.Windows.Forms.PictureBox();
                this.pbDown = new System.Windows.Forms.PictureBox();
                this.pbUp = new System.Windows.Forms.PictureBox();
                this.pbGoToClicked = new System.Windows.Forms.PictureBox();
                this.pbUpClicked = new System.Windows.Forms.PictureBox();
                this.pbDownClicked = new System.Windows.Forms.PictureBox();
                this.lblErrorInfo = new System.Windows.Forms.Label();
                this.SuspendLayout();

                //// lblTitle
                this.lblTitle.BackColor = System.Drawing.Color.LimeGreen;
                this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.lblTitle.Editable = false;
                this.lblTitle.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
                this.lblTitle.Location = new System.Drawing.Point(0, 0);
                this.lblTitle.Name = "lblTitle";
                this.lblTitle.Size = new System.Drawing.Size(800, 45);
                this.lblTitle.TabIndex = 62;
                this.lblTitle.Text = "ERROR LOG VIEWER";
                this.lblTitle.TextAlignment = System.Drawing.ContentAlignment.TopCenter;

                this.pbMoreUp.BackColor = System.Drawing.Color.White;
                this.pbMoreUp.Image = ((System.Drawing.Image)(resources.GetObject("pbMoreUp.Image")));
                this.pbMoreUp.Location = new System.Drawing.Point(766, 45);
                this.pbMoreUp.Name = "pbMoreUp";
                this.pbMoreUp.Size = new System.Drawing.Size(33, 33);
                this.pbMoreUp.Visible = false;

                // pbMoreDown
                this.pbMoreDown.Image = ((System.Drawing.Image)(resources.GetObject("pbMoreDown.Image")));
                this.pbMoreDown.Location = new System.Drawing.Point(766, 318);
                this.pbMoreDown.Name = "pbMoreDown";
                this.pbMoreDown.Size = new System.Drawing.Size(33, 33);
                this.pbMoreDown.Visible = false;

                //// dgErrorLog
                this.dgErrorLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top
                            | System.Windows.Forms.AnchorStyles.Bottom)
                            | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
                this.dgErrorLog.BackColor = System.Drawing.Color.LightSteelBlue;
                this.dgErrorLog.BackgroundColor = System.Drawing.Color.LightSteelBlue;
                this.dgErrorLog.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
                this.dgErrorLog.GridLineColor = System.Drawing.Color.Black;
                this.dgErrorLog.HeaderBackColor = System.Drawing.Color.SteelBlue;
                this.dgErrorLog.Location = new System.Drawing.Point(271, 45);
                this.dgErrorLog.Name = "dgErrorLog";
                // Read-only as on the device: keys reach the form, not a cell editor.
                this.dgErrorLog.ReadOnly = true;
                this.dgErrorLog.RowHeadersVisible = false;
                this.dgErrorLog.Size = new System.Drawing.Size(529, 308);
                this.dgErrorLog.TabIndex = 75;
                this.dgErrorLog.Click += new System.EventHandler(this.dgErrorLog_Click);

                //// pbEsc 
                this.pbEsc.Location = new System.Drawing.Point(3, 365);
                this.pbEsc.Name = "pbEsc";
                this.pbEsc.Size = new System.Drawing.Size(98, 105);
                this.pbEsc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.pbEsc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseDown);
                this.pbEsc.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseUp);

                // pbEscClicked
                this.pbEscClicked.Location = new System.Drawing.Point(3, 365);
                this.pbEscClicked.Name = "pbEscClicked";
                this.pbEscClicked.Size = new System.Drawing.Size(98, 105);
                this.pbEscClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;

                // pbClearAll 
                this.pbClearAll.Location = new System.Drawing.Point(119, 365);
                this.pbClearAll.Name = "pbClearAll";
                this.pbClearAll.Size = new System.Drawing.Size(98, 105);
                this.pbClearAll.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.pbClearAll.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbClearAll_MouseDown);
                this.pbClearAll.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbClearAll_MouseUp);

                // pbClearAllClicked
                this.pbClearAllClicked.Location = new System.Drawing.Point(119, 365);
                this.pbClearAllClicked.Name = "pbClearAllClicked";
                this.pbClearAllClicked.Size = new System.Drawing.Size(98, 105);
                this.pbClearAllClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;

                // pbFind
                this.pbFind.Location = new System.Drawing.Point(235, 365);
                this.pbFind.Name = "pbFind";
                this.pbFind.Size = new System.Drawing.Size(98, 105);
                this.pbFind.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.pbFind.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbFind_MouseDown);
                this.pbFind.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbFind_MouseUp);

                // pbFindClicked
                this.pbFindClicked.Location = new System.Drawing.Point(235, 365);
                this.pbFindClicked.Name = "pbFindClicked";
                this.pbFindClicked.Size = new System.Drawing.Size(98, 105);
                this.pbFindClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;

                // pbPrint
                this.pbPrint.Location = new System.Drawing.Point(351, 365);
                this.pbPrint.Name = "pbPrint";
                this.pbPrint.Size = new System.Drawing.Size(98, 105);
                this.pbPrint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.pbPrint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbPrint_MouseDown);
                this.pbPrint.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbPrint_MouseUp);

                // pbPrintClicked
                this.pbPrintClicked.Location = new System.Drawing.Point(351, 365);
                this.pbPrintClicked.Name = "pbPrintClicked";
                this.pbPrintClicked.Size = new System.Drawing.Size(98, 105);
                this.pbPrintClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;

                // pbGoTo
                this.pbGoTo.Location = new System.Drawing.Point(583, 365);
                this.pbGoTo.Name = "pbGoTo";
                this.pbGoTo.Size = new System.Drawing.Size(98, 105);
                this.pbGoTo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.pbGoTo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbGoTo_MouseDown);
                this.pbGoTo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbGoTo_MouseUp);

                // pbDown
                this.pbDown.Location = new System.Drawing.Point(699, 365);
                this.pbDown.Name = "pbDown";
                this.pbDown.Size = new System.Drawing.Size(98, 105);
                this.pbDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.pbDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseDown);
                this.pbDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseUp);

                // pbUp
                this.pbUp.Location = new System.Drawing.Point(467, 365);
                this.pbUp.Name = "pbUp";
                this.pbUp.Size = new System.Drawing.Size(98, 105);
                this.pbUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.pbUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseDown);
                this.pbUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseUp);

                // pbGoToClicked
                this.pbGoToClicked.Location = new System.Drawing.Point(583, 365);
                this.pbGoToClicked.Name = "pbGoToClicked";
                this.pbGoToClicked.Size = new System.Drawing.Size(98, 105);
                this.pbGoToClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;

                // pbUpClicked
                this.pbUpClicked.Location = new System.Drawing.Point(467, 365);
                this.pbUpClicked.Name = "pbUpClicked";
                this.pbUpClicked.Size = new System.Drawing.Size(98, 105);
                this.pbUpClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;

                // pbDownClicked 
                this.pbDownClicked.Location = new System.Drawing.Point(699, 365);
                this.pbDownClicked.Name = "pbDownClicked";
                this.pbDownClicked.Size = new System.Drawing.Size(98, 105);
                this.pbDownClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;

                //lblErrorInfo
                this.lblErrorInfo.BackColor = System.Drawing.Color.LightSteelBlue;
                this.lblErrorInfo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
                this.lblErrorInfo.Location = new System.Drawing.Point(0, 45);
                this.lblErrorInfo.Name = "lblErrorInfo";
                this.lblErrorInfo.Size = new System.Drawing.Size(271, 308);

                //// frmErrorLogViewer
                this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                this.AutoScroll = true;
                this.BackColor = System.Drawing.Color.White;
                this.ClientSize = new System.Drawing.Size(800, 480);
                this.ControlBox = false;
                this.Controls.Add(this.lblErrorInfo);
                this.Controls.Add(this.pbEsc);
                this.Controls.Add(this.pbEscClicked);
                this.Controls.Add(this.pbClearAll);
                this.Controls.Add(this.pbClearAllClicked);
                this.Controls.Add(this.pbFind);
                this.Controls.Add(this.pbFindClicked);
                this.Controls.Add(this.pbPrint);
                this.Controls.Add(this.pbPrintClicked);
                this.Controls.Add(this.pbGoTo);
                this.Controls.Add(this.pbDown);
                this.Controls.Add(this.pbUp);
                this.Controls.Add(this.pbGoToClicked);
                this.Controls.Add(this.pbUpClicked);
                this.Controls.Add(this.pbDownClicked);
                this.Controls.Add(this.pbMoreUp);
                this.Controls.Add(this.pbMoreDown);
                this.Controls.Add(this.dgErrorLog);
                this.Controls.Add(this.lblTitle);
                this.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.KeyPreview = true;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "frmErrorLogViewer";
                this.Text = "Error Log Viewer";
                this.Deactivate += new System.EventHandler(this.frmErrorLogViewer_Deactivate);
                this.Load += new System.EventHandler(this.frmErrorLogViewer_Load);
                this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmErrorLogViewer_Paint);
                this.Closing += new System.ComponentModel.CancelEventHandler(this.frmErrorLogViewer_Closing);
                this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmErrorLogViewer_KeyUp);
                this.ResumeLayout(false);
            }
        }
}
