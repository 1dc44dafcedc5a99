/*
 * A full-screen dialog lets the user pick a date on a month calendar and an hour and minute on two
 * large labels, then sets the system clock to them when OK is pressed. Tapping the hour or minute
 * label chooses which field the "<" and ">" buttons step. Each step, and any touch or change on
 * the calendar, sets a shared changed flag. OK builds a DateTime and applies it only when that
 * flag is set, and otherwise reports Cancel. The OK and Cancel images are armed by the form's
 * first Paint and disarmed on Deactivate, while Enter and Escape reach the same handlers without
 * that gate.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using M3060.Controls;
using M3060;

namespace M3060_Menus
{
    public class frmDateTime : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Limited to one selected day between 2007 and 2107. HandleOK reads only the date part of
        /// SelectionStart and takes the time from the two labels.
        /// </summary>
        private OpenNETCF.Windows.Forms.MonthCalendar2 dtpDate;
        private M3060.Controls.ClickableLabel.Label lblMenuTitle;
        private Panel panel1;
        private PictureBox pbOK;
        private PictureBox pbOKClicked;
        private PictureBox pbCancel;
        private PictureBox pbCancelClicked;
        private CheckBox chkDisplayable;
        private M3060.Controls.ClickableLabel.Label lblDisplayOnWeightScreenEnable;

        /// <summary>
        /// Set at the end of the first Load, so later Load events leave the images and the edited
        /// time alone.
        /// </summary>
        private bool m_Loaded = false;
        /// <summary>
        /// Gates only the four image-button mouse handlers. Enter and Escape ignore it.
        /// </summary>
        private bool m_ButtonsAlive = false;
        /// <summary>
        /// Read only by HandleOK. The step buttons and the three calendar handlers set it, but the
        /// display checkbox does not, so toggling only that checkbox and pressing OK still reports
        /// Cancel.
        /// </summary>
        private bool m_Changed = false;
        /// <summary>
        /// Starts at Hour (enum value 0), so the arrow buttons step the hour until a label is
        /// tapped.
        /// </summary>
        private ControlSelected m_selectedControl;

        /// <summary>
        /// Hour is 0 so that a field left at its default selects the hour. HandleUp and HandleDown
        /// compare against both values and do nothing for any other value.
        /// </summary>
        enum ControlSelected : int
        {
            Hour = 0,
            Minute = 1,
        }

        /// <summary>
        /// Copied into the title label on the first Load. Setting it later has no visible effect.
        /// </summary>
        private string m_Caption;
        /// <summary>
        /// Updated by the checkbox handler and by the Displayable setter, so it follows the
        /// checkbox once the user toggles it.
        /// </summary>
        private bool m_Displayable;
        private Panel panel2;
        private M3060.Controls.ClickableLabel.Label lblMinute;
        private M3060.Controls.ClickableLabel.Label lblHour;
        private M3060.Controls.ClickableLabel.Label label2;
        private Button button1;
        private Button button2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out an 800x480 borderless form with a 45-pixel title bar and a blue panel holding
        /// the calendar, the display toggle and the time editor. The OK and Cancel pairs share
        /// position and size at the bottom corners. KeyPreview lets the form's KeyUp handler see
        /// Enter and Escape whatever control has focus. The "24" and "00" label texts are
        /// placeholders that the first Load replaces with the current time.
        /// </summary>
        private void InitializeComponent()
        {
            this.dtpDate = new OpenNETCF.Windows.Forms.MonthCalendar2();
            panel1 = new Panel();
            panel2 = new Panel();
            lblMinute = new M3060.Controls.ClickableLabel.Label();
            lblHour = new M3060.Controls.ClickableLabel.Label();
            label2 = new M3060.Controls.ClickableLabel.Label();
            lblDisplayOnWeightScreenEnable = new M3060.Controls.ClickableLabel.Label();
            chkDisplayable = new CheckBox();
            button1 = new Button();
            button2 = new Button();
            pbOK = new PictureBox();
            pbOKClicked = new PictureBox();
            pbCancel = new PictureBox();
            pbCancelClicked = new PictureBox();
            lblMenuTitle = new M3060.Controls.ClickableLabel.Label();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();

            //
            // dtpDate
            //
            this.dtpDate.BackColor = System.Drawing.SystemColors.Window;
            this.dtpDate.Font = new System.Drawing.Font("Tahoma", 17.25F, System.Drawing.FontStyle.Regular);
            this.dtpDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.dtpDate.Location = new System.Drawing.Point(7, 2);
            this.dtpDate.MaxDate = new System.DateTime(2107, 12, 31, 0, 0, 0, 0);
            this.dtpDate.MaxSelectionCount = 1;
            this.dtpDate.MinDate = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.TabIndex = 0;
            this.dtpDate.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.dtpDate_DateSelected);
            this.dtpDate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dtpDate_MouseDown);
            this.dtpDate.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.dtpDate_DateChanged);

            //
            // panel1
            //
            panel1.BackColor = Color.LightSteelBlue;
            panel1.Controls.Add(this.panel2);
            panel1.Controls.Add(this.lblDisplayOnWeightScreenEnable);
            panel1.Controls.Add(this.chkDisplayable);
            panel1.Controls.Add(this.dtpDate);
            panel1.Controls.Add(this.button1);
            panel1.Controls.Add(this.button2);
            panel1.Location = new Point(0, 45);
            panel1.Name = "panel1";
            panel1.Size = new Size(800, 308);
            // 
            // panel2
            // 
            panel2.BackColor = System.Drawing.Color.Black;
            panel2.Controls.Add(lblMinute);
            panel2.Controls.Add(lblHour);
            panel2.Controls.Add(label2);
            panel2.Location = new System.Drawing.Point(258, 139);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(296, 136);
            // 
            // lblMinute
            // 
            lblMinute.BackColor = System.Drawing.Color.White;
            lblMinute.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lblMinute.Editable = false;
            lblMinute.Font = new System.Drawing.Font("Tahoma", 72F, System.Drawing.FontStyle.Bold);
            lblMinute.Location = new System.Drawing.Point(177, 3);
            lblMinute.Name = "lblMinute";
            lblMinute.Size = new System.Drawing.Size(116, 130);
            lblMinute.TabIndex = 88;
            lblMinute.Text = "00";
            lblMinute.TextAlignment = ContentAlignment.TopCenter;
            lblMinute.Click += new System.EventHandler(this.lblMinute_Click);
            // 
            // lblHour
            // 
            lblHour.BackColor = System.Drawing.Color.White;
            lblHour.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lblHour.Editable = false;
            lblHour.Font = new System.Drawing.Font("Tahoma", 72F, System.Drawing.FontStyle.Bold);
            lblHour.Location = new System.Drawing.Point(15, 3);
            lblHour.Name = "lblHour";
            lblHour.Size = new System.Drawing.Size(114, 130);
            lblHour.TabIndex = 87;
            lblHour.Text = "24";
            lblHour.TextAlignment = ContentAlignment.TopCenter;
            lblHour.Click += new System.EventHandler(this.lblHour_Click);
            // 
            // label2
            // 
            label2.BackColor = System.Drawing.Color.White;
            label2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            label2.Editable = false;
            label2.Font = new System.Drawing.Font("Tahoma", 48F, System.Drawing.FontStyle.Bold);
            label2.Location = new System.Drawing.Point(141, 3);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(58, 130);
            label2.TabIndex = 89;
            label2.Text = ":";
            label2.TextAlignment = ContentAlignment.TopLeft;


            //
            // lblDisplayOnWeightScreenEnable
            //
            this.lblDisplayOnWeightScreenEnable.BackColor = System.Drawing.Color.White;
            this.lblDisplayOnWeightScreenEnable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDisplayOnWeightScreenEnable.Editable = false;
            this.lblDisplayOnWeightScreenEnable.Font = new System.Drawing.Font("Tahoma", 40F, System.Drawing.FontStyle.Bold);
            this.lblDisplayOnWeightScreenEnable.Location = new System.Drawing.Point(339, 22);
            this.lblDisplayOnWeightScreenEnable.Name = "lblDisplayOnWeightScreenEnable";
            this.lblDisplayOnWeightScreenEnable.Size = new System.Drawing.Size(69, 71);
            this.lblDisplayOnWeightScreenEnable.TabIndex = 83;
            this.lblDisplayOnWeightScreenEnable.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblDisplayOnWeightScreenEnable.Click += new System.EventHandler(this.lblDisplayOnWeightScreenEnable_Click);
            //
            // chkDisplayable
            //
            this.chkDisplayable.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Regular);
            this.chkDisplayable.Location = new System.Drawing.Point(387, 38);
            this.chkDisplayable.Name = "chkDisplayable";
            this.chkDisplayable.Size = new System.Drawing.Size(360, 43);
            this.chkDisplayable.TabIndex = 63;
            this.chkDisplayable.Text = "Display on Weight Screen";
            this.chkDisplayable.CheckStateChanged += new System.EventHandler(this.chkDisplayable_CheckStateChanged);
            this.chkDisplayable.Click += new System.EventHandler(this.chkDisplayable_Click);
            //
            // button1
            //
            button1.Font = new System.Drawing.Font("Tahoma", 48F, System.Drawing.FontStyle.Regular);
            button1.Location = new System.Drawing.Point(554, 139);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(113, 136);
            button1.TabIndex = 96;
            button1.Text = "<";
            button1.Click += new System.EventHandler(this.button1_Click);
            //
            // button2
            //
            button2.Font = new System.Drawing.Font("Tahoma", 48F, System.Drawing.FontStyle.Regular);
            button2.Location = new System.Drawing.Point(667, 139);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(113, 136);
            button2.TabIndex = 97;
            button2.Text = ">";
            button2.Click += new System.EventHandler(this.button2_Click);

            //
            // pbOK
            //
            this.pbOK.Location = new System.Drawing.Point(689, 364);
            this.pbOK.Name = "pbOK";
            this.pbOK.Size = new System.Drawing.Size(98, 105);
            this.pbOK.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pbOK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbOK_MouseDown);
            this.pbOK.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbOK_MouseUp);
            //
            // pbOKClicked
            //
            this.pbOKClicked.Location = new System.Drawing.Point(689, 364);
            this.pbOKClicked.Name = "pbOKClicked";
            this.pbOKClicked.Size = new System.Drawing.Size(98, 105);
            this.pbOKClicked.SizeMode = PictureBoxSizeMode.CenterImage;
            //
            // pbCancel
            //
            this.pbCancel.Location = new System.Drawing.Point(13, 364);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(98, 105);
            this.pbCancel.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pbCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbCancel_MouseDown);
            this.pbCancel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbCancel_MouseUp);
            //
            // pbCancelClicked
            //
            this.pbCancelClicked.Location = new System.Drawing.Point(13, 364);
            this.pbCancelClicked.Name = "pbCancelClicked";
            this.pbCancelClicked.Size = new System.Drawing.Size(98, 105);
            this.pbCancelClicked.SizeMode = PictureBoxSizeMode.CenterImage;
            //
            // lblMenuTitle
            //
            this.lblMenuTitle.BackColor = System.Drawing.Color.LimeGreen;
            this.lblMenuTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblMenuTitle.Editable = false;
            this.lblMenuTitle.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblMenuTitle.Location = new System.Drawing.Point(0, 0);
            this.lblMenuTitle.Name = "lblMenuTitle";
            this.lblMenuTitle.Size = new System.Drawing.Size(800, 45);
            this.lblMenuTitle.TabIndex = 62;
            this.lblMenuTitle.Text = "SET DATE AND TIME";
            this.lblMenuTitle.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            //
            // frmDateTime
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbCancelClicked);
            this.Controls.Add(this.pbOK);
            this.Controls.Add(this.pbOKClicked);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblMenuTitle);
            this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDateTime";
            this.Text = "frmDateTime";
            this.Deactivate += new System.EventHandler(this.frmDateTime_Deactivate);
            this.Load += new System.EventHandler(this.frmDateTime_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmDateTime_Paint);
            this.Activated += new System.EventHandler(this.frmDateTime_Activated);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmDateTime_KeyUp);

            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);


        }

        /// <summary>
        /// Caption and Displayable are meant to be set after construction and before the form is
        /// shown, because Load consumes the caption.
        /// </summary>
        public frmDateTime()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Plain field access. The value is shown only if it is set before the first Load.
        /// </summary>
        public string Caption
        {
            get { return m_Caption; }
            set { m_Caption = value; }
        }

        /// <summary>
        /// Setting true on an unchecked box raises CheckStateChanged, which writes the field again
        /// and shows the "X" mark. Reading the property after the dialog returns the last state of
        /// the checkbox or of the setter, whichever came last.
        /// </summary>
        public bool Displayable
        {
            get { return m_Displayable; }
            set
            {
                // Only a true value touches the checkbox. Setting false updates the field but
                // leaves the checkbox in its current state.
                m_Displayable = value;
                if (value == true)
                {
                    chkDisplayable.Checked = true;
                }
            }
        }
        /// <summary>
        /// Leaves the system clock untouched and reports Cancel whether or not anything was edited.
        /// </summary>
        private void HandleCancel()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Builds a 12-hour time string from the labels, joins it with the calendar's short date,
        /// and parses the result back into a DateTime for SetTime. Every path closes the form, and
        /// only a successful SetTime reports OK.
        /// </summary>
        private void HandleOK()
        {
            if (this.m_Changed)
            {
                // Date and time have been changed. Call the change routine
                try
                {
                    string Time;
                    // The hour label holds 0 to 23 and is turned into a 12-hour string with an
                    // AM/PM suffix. For example, 15 and "07" give "3:07:00PM", 12 gives "12:..PM"
                    // and 0 gives "12:..AM".
                    if (Convert.ToInt32(lblHour.Text.ToString()) > 12)
                    {
                        Time = (Convert.ToInt32(lblHour.Text.ToString()) - 12).ToString() + ":" + lblMinute.Text.ToString()  + ":00PM";
                    }
                    else if (Convert.ToInt32(lblHour.Text.ToString()) == 12)
                    {
                        Time = "12:" + lblMinute.Text.ToString() + ":00PM";
                    }
                    else if (Convert.ToInt32(lblHour.Text.ToString()) == 0)
                    {
                        Time = "12:" + lblMinute.Text.ToString() + ":00AM";
                    }
                    else
                    {
                        Time = lblHour.Text.ToString() + ":" + lblMinute.Text.ToString() + ":00AM";
                    }
                    // Both the date text and its parsing follow the current culture, so the short
                    // date written here is read back in the same format. A parse or set failure is
                    // caught and logged below, and the dialog then reports Cancel.
                    DateTime newtime = Convert.ToDateTime(dtpDate.SelectionStart.Date.ToShortDateString() + " " + Time);
                    // The clock is changed only here. The result is set to OK only after this call
                    // returns without throwing.
                    M3060.Controls.DateTimeControl.SetTime(newtime);
                    this.DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    // The full exception text, including the parse failure or the SetTime failure,
                    // is logged under code 20001.
                    M3060Database.AddErrorLogRecord(20001, M3060Database.ERROR_SEVERITY.ERROR, "Date Time Form - " + ex.ToString());
                    this.DialogResult = DialogResult.Cancel;
                }

            }
            else
            {
                // With no date or time interaction the dialog reports Cancel, even when the user
                // pressed OK.
                this.DialogResult = DialogResult.Cancel;
            }
            // Runs on the changed, unchanged and failed paths alike, so OK always dismisses the
            // dialog.
            this.Close();
        }

        /// <summary>
        /// Handles keys on release and marks them handled so that focused controls do not act on
        /// them as well.
        /// </summary>
        private void frmDateTime_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                HandleOK();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                HandleCancel();
            }
        }

        /// <summary>
        /// Each pressed-state image sits at the same position as its normal image, so swapping
        /// Visible shows the button as pressed.
        /// </summary>
        private void pbOK_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Taps are ignored until the form has painted once, and again after it loses
            // activation.
            if (this.m_ButtonsAlive)
            {
                this.pbOK.Visible = false;
                this.pbOKClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbOK_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.m_ButtonsAlive)
            {
                this.pbOK.Visible = true;
                this.pbOKClicked.Visible = false;
                this.Refresh();
                // The normal image is restored and repainted before the dialog closes.
                HandleOK();
            }
        }


        /// <summary>
        /// Shows the pressed Cancel image while the finger is down, with the same arming rule as
        /// the OK button.
        /// </summary>
        private void pbCancel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.m_ButtonsAlive)
            {
                this.pbCancel.Visible = false;
                this.pbCancelClicked.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Restores the normal image and repaints before HandleCancel closes the form.
        /// </summary>
        private void pbCancel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.m_ButtonsAlive)
            {
                this.pbCancel.Visible = true;
                this.pbCancelClicked.Visible = false;
                this.Refresh();
                HandleCancel();
            }
        }

        /// <summary>
        /// Runs once per form instance because of m_Loaded. The caption, all four button images and
        /// the starting time are set together.
        /// </summary>
        private void frmDateTime_Load(object sender, EventArgs e)
        {
            // Images and the starting time are loaded only on the first Load.
            if (!m_Loaded)
            {
                Assembly thisExe;
                thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                // The caption replaces the designer title, so it must be set before the form
                // loads.
                this.lblMenuTitle.Text = m_Caption;

                System.IO.Stream file;
                // Each resource name is the assembly's namespace plus the file name. The "a" image
                // is the normal state and the "b" image is the pressed state.
                file = thisExe.GetManifestResourceStream("M3060_Menus.exita.jpg");
                pbCancel.Image = new Bitmap(file);
                file = thisExe.GetManifestResourceStream("M3060_Menus.exitb.jpg");
                pbCancelClicked.Image = new Bitmap(file);

                file = thisExe.GetManifestResourceStream("M3060_Menus.entera.jpg");
                pbOK.Image = new Bitmap(file);
                file = thisExe.GetManifestResourceStream("M3060_Menus.enterb.jpg");
                pbOKClicked.Image = new Bitmap(file);
                // The flag is set before the clock is read, so the time shown is the moment the
                // form first loaded. It is not refreshed on later activations.
                m_Loaded = true;
                // The hour is shown without padding (for example "9"), while the minute always has
                // two digits (for example "05").
                this.lblHour.Text = DateTime.Now.TimeOfDay.Hours.ToString();
                this.lblMinute.Text = DateTime.Now.Minute.ToString("d2");
            }
        }

        private void frmDateTime_Paint(object sender, PaintEventArgs e)
        {
            // Arms the OK and Cancel buttons once the form is on screen.
            this.m_ButtonsAlive = true;
        }

        private void frmDateTime_Deactivate(object sender, EventArgs e)
        {
            // Disarms the buttons while another window is active, so a press that started
            // elsewhere cannot trigger them.
            this.m_ButtonsAlive = false;
        }

        private void chkDisplayable_CheckStateChanged(object sender, EventArgs e)
        {
            // Both the checkbox and the large label toggle go through this handler, which keeps
            // m_Displayable and the "X" mark in step.
            m_Displayable = chkDisplayable.Checked;
            if (m_Displayable)
            { // on
                this.lblDisplayOnWeightScreenEnable.Text = "X";
            }
            else
            { // off
                this.lblDisplayOnWeightScreenEnable.Text = " ";
            }
            this.lblDisplayOnWeightScreenEnable.Refresh();
        }

        private void lblDisplayOnWeightScreenEnable_Click(object sender, EventArgs e)
        {
            // The large label acts as a touch-sized proxy for the checkbox.
            this.chkDisplayable.Checked = !this.chkDisplayable.Checked;
        }

        /// <summary>
        /// Neither label is highlighted when the form opens, even though Hour is already the
        /// stepped field. The highlight appears only after a tap.
        /// </summary>
        private void lblHour_Click(object sender, EventArgs e)
        {
            m_selectedControl = ControlSelected.Hour;
            this.lblHour.BackColor = Color.SteelBlue;
            this.lblHour.ForeColor = Color.White;
            this.lblMinute.ForeColor = Color.Black;
            this.lblMinute.BackColor = Color.White;
        }

        /// <summary>
        /// Swaps the highlight colours so that only the minute label shows SteelBlue.
        /// </summary>
        private void lblMinute_Click(object sender, EventArgs e)
        {
            m_selectedControl = ControlSelected.Minute;
            this.lblHour.BackColor = Color.White;
            this.lblHour.ForeColor = Color.Black;
            this.lblMinute.ForeColor = Color.White;
            this.lblMinute.BackColor = Color.SteelBlue;
        }

        /// <summary>
        /// Parses the current label text, adds one and writes the result back. For example, hour 9
        /// gives "10" and 23 gives "0", and minute "08" gives "09".
        /// </summary>
        private void HandleUp()
        {
            if (m_selectedControl == ControlSelected.Hour)
            {
                // Wraps from 23 back to 0.
                int hour = Convert.ToInt32(this.lblHour.Text.ToString()) + 1;
                if (hour > 23) hour = 0;
                this.lblHour.Text = hour.ToString();
                this.lblHour.Refresh();
            }
            else if (m_selectedControl == ControlSelected.Minute)
            {
                int minute = Convert.ToInt32(this.lblMinute.Text.ToString()) + 1;
                // Wraps from 59 back to "00". The hour is not carried over.
                if (minute > 59)
                {
                    this.lblMinute.Text = "00";
                }
                else
                {
                    this.lblMinute.Text = minute.ToString("d2");
                }
                this.lblMinute.Refresh(); 
            }
        }

        /// <summary>
        /// The reverse of HandleUp and also parses the label text. For example, hour 1 gives "0"
        /// and 0 gives "23", and minute "10" gives "09".
        /// </summary>
        private void HandleDown()
        {
            if (m_selectedControl == ControlSelected.Hour)
            {
                int hour = Convert.ToInt32(this.lblHour.Text.ToString()) - 1;
                // Wraps from 0 back to 23.
                if (hour < 0) hour = 23;
                this.lblHour.Text = hour.ToString();
                this.lblHour.Refresh();
            }
            else if (m_selectedControl == ControlSelected.Minute)
            {
                int minute = Convert.ToInt32(this.lblMinute.Text.ToString()) - 1;
                // Stepping down from 01 gives "00", and stepping down from 00 wraps to 59. The
                // hour is not borrowed from.
                if (minute == 0)
                {
                    this.lblMinute.Text = "00";
                }
                else
                {
                    if (minute < 0) minute = 59;
                    this.lblMinute.Text = minute.ToString("d2");
                }
                this.lblMinute.Refresh();
            }
        }
        /// <summary>
        /// The "&lt;" button steps the selected field down.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Down
            this.m_Changed = true;
            // The flag is set before stepping, so a field stepped away and back still counts as
            // changed.
            HandleDown();
        }

        /// <summary>
        /// The "&gt;" button steps the selected field up.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.m_Changed = true;
            // One press adds one to the hour or minute chosen by the last label tap.
            HandleUp();
        }

        /// <summary>
        /// One of three calendar events that set the flag, along with DateSelected and MouseDown.
        /// </summary>
        private void dtpDate_DateChanged(object sender, DateRangeEventArgs e)
        {
            this.m_Changed = true;
        }

        private void frmDateTime_Activated(object sender, EventArgs e)
        {
        }

        private void dtpDate_DateSelected(object sender, DateRangeEventArgs e)
        {
            // Setting the flag again when it is already set has no further effect.
            this.m_Changed = true;
        }

        private void chkDisplayable_Click(object sender, EventArgs e)
        {
        }

        private void dtpDate_MouseDown(object sender, MouseEventArgs e)
        {
            // Any touch on the calendar counts as a change, even if the same date is picked again.
            this.m_Changed = true;
        }
    }
}
