/*
 * Shows a borderless, topmost modal prompt with a title, an optional icon and up to three image
 * buttons, and reports the user's choice as a DialogResult. A constructor or Init picks the icon
 * and the button layout, and the layout fills per-slot result and hotkey fields. A mouse release
 * on a button, a matching letter key, Escape or the one-second countdown all end in HandleResult,
 * which stops the timer, sets DialogResult and hides the form. The form is hidden rather than
 * closed, so one instance can be refilled with Init and shown again. Init and invokeShowDialog
 * move themselves onto the form's thread when called from another thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms; // For DialogResult;
using OpenNETCF.Windows.Forms;
using System.Reflection;

namespace M3060.Controls
{
    // LANVENO message box with image buttons, hotkeys and an optional timeout.
    public class MsgBox : System.Windows.Forms.Form
    {
        // Message box enumerations

        /// <summary>
        /// Enumeration for message box buttons
        /// </summary>
        public enum MsgBoxButtons { None, OK, OKCancel, YesNoCancel, YesNo }
        /// <summary>
        /// Enumeration of message box icon types
        /// </summary>
        public enum MsgBoxIconEnumerations { None, Warning, Error, Info, Question }

        // Length of display
        /// <summary>
        /// Timeout to leave the box displayed for a long message (60 Seconds)
        /// </summary>
        public const int MSG_DISPLAY_LONG_TIMEOUT = 60;

        /// <summary>
        /// Timeout to leave the box displayed for a default message (10 Seconds)
        /// </summary>
        public const int MSG_DISPLAY_DEFAULT_TIMEOUT = 10;

        /// <summary>
        /// Timeout to leave the box displayed for a short message (5 Seconds)
        /// </summary>
        public const int MSG_DISPLAY_SHORT_TIMEOUT = 5;

        /// <summary>
        /// No timeout, message box will stay until user presses a button.
        /// </summary>
        public const int MSG_DISPLAY_NO_TIMEOUT = 0;

        // Button values
        private const int BTN_CANCEL = 0;
        private const int BTN_NO = 2;
        private const int BTN_OK = 4;
        private const int BTN_YES = 6;

        // Icon values
        private const int ICO_WARNING = 0;
        private const int ICO_ERROR = 1;
        private const int ICO_INFO = 2;
        private const int ICO_QUESTION = 3;

        // Dummy text to return the focus to the prompt box
        private const string HASFOCUS = "X";

        private System.ComponentModel.IContainer components;
        private OpenNETCF.Windows.Forms.GroupBox grpNone;
        private M3060.Controls.ClickableLabel.Label lblTitle;
        private System.Windows.Forms.PictureBox picIcon;
        private System.Windows.Forms.TextBox txtPrompt;
        private System.Windows.Forms.PictureBox picKey1Down;
        private System.Windows.Forms.PictureBox picKey2Down;
        private System.Windows.Forms.PictureBox picKey3Down;
        private System.Windows.Forms.PictureBox picKey1Up;
        private System.Windows.Forms.PictureBox picKey2Up;
        private System.Windows.Forms.PictureBox picKey3Up;
        private System.Windows.Forms.Timer tmrTimeout;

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

        /// <summary>
        /// Lays out a 400 by 244 form filled by one group box. It holds a title docked at the top,
        /// the icon at the left, the prompt beside it, and three 74-pixel button slots at x 41, 161
        /// and 281. Each slot stacks an up and a down picture box at the same point, so swapping
        /// their visibility swaps the image in place. KeyPreview lets the form's KeyUp see keys
        /// whichever control has focus. The timer ticks once a second but stays off until a nonzero
        /// timeout enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpNone = new OpenNETCF.Windows.Forms.GroupBox();
            this.picKey3Up = new System.Windows.Forms.PictureBox();
            this.picKey2Up = new System.Windows.Forms.PictureBox();
            this.picKey1Up = new System.Windows.Forms.PictureBox();
            this.picKey3Down = new System.Windows.Forms.PictureBox();
            this.picKey2Down = new System.Windows.Forms.PictureBox();
            this.picKey1Down = new System.Windows.Forms.PictureBox();
            this.txtPrompt = new System.Windows.Forms.TextBox();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.tmrTimeout = new System.Windows.Forms.Timer();
            this.lblTitle = new M3060.Controls.ClickableLabel.Label();
            this.grpNone.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpNone
            // 
            this.grpNone.BackColor = System.Drawing.SystemColors.Window;
            this.grpNone.Controls.Add(this.picKey3Up);
            this.grpNone.Controls.Add(this.picKey2Up);
            this.grpNone.Controls.Add(this.picKey1Up);
            this.grpNone.Controls.Add(this.picKey3Down);
            this.grpNone.Controls.Add(this.picKey2Down);
            this.grpNone.Controls.Add(this.picKey1Down);
            this.grpNone.Controls.Add(this.txtPrompt);
            this.grpNone.Controls.Add(this.picIcon);
            this.grpNone.Controls.Add(this.lblTitle);
            this.grpNone.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grpNone.Location = new System.Drawing.Point(0, 0);
            this.grpNone.Name = "grpNone";
            this.grpNone.Size = new System.Drawing.Size(400, 244);
            this.grpNone.TabIndex = 0;
            this.grpNone.Paint += new System.Windows.Forms.PaintEventHandler(this.MsgBox_Paint);
            this.grpNone.Click += new System.EventHandler(this.ForceDefaultKeyFocus);
            // 
            // picKey3Up
            // 
            this.picKey3Up.Location = new System.Drawing.Point(281, 157);
            this.picKey3Up.Name = "picKey3Up";
            this.picKey3Up.Size = new System.Drawing.Size(74, 74);
            this.picKey3Up.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picKey3Up.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picKey3Up_MouseDown);
            this.picKey3Up.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picKey3Up_MouseUp);
            // 
            // picKey2Up
            // 
            this.picKey2Up.Location = new System.Drawing.Point(161, 157);
            this.picKey2Up.Name = "picKey2Up";
            this.picKey2Up.Size = new System.Drawing.Size(74, 74);
            this.picKey2Up.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picKey2Up.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picKey2Up_MouseDown);
            this.picKey2Up.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picKey2Up_MouseUp);
            // 
            // picKey1Up
            // 
            this.picKey1Up.Location = new System.Drawing.Point(41, 157);
            this.picKey1Up.Name = "picKey1Up";
            this.picKey1Up.Size = new System.Drawing.Size(74, 74);
            this.picKey1Up.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picKey1Up.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picKey1Up_MouseDown);
            this.picKey1Up.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picKey1Up_MouseUp);
            // 
            // picKey3Down
            // 
            this.picKey3Down.Location = new System.Drawing.Point(281, 157);
            this.picKey3Down.Name = "picKey3Down";
            this.picKey3Down.Size = new System.Drawing.Size(74, 74);
            this.picKey3Down.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // picKey2Down
            // 
            this.picKey2Down.Location = new System.Drawing.Point(161, 157);
            this.picKey2Down.Name = "picKey2Down";
            this.picKey2Down.Size = new System.Drawing.Size(74, 74);
            this.picKey2Down.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // picKey1Down
            // 
            this.picKey1Down.Location = new System.Drawing.Point(41, 157);
            this.picKey1Down.Name = "picKey1Down";
            this.picKey1Down.Size = new System.Drawing.Size(74, 74);
            this.picKey1Down.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // txtPrompt
            // 
            this.txtPrompt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPrompt.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtPrompt.Location = new System.Drawing.Point(76, 45);
            this.txtPrompt.Multiline = true;
            this.txtPrompt.Name = "txtPrompt";
            this.txtPrompt.Size = new System.Drawing.Size(303, 102);
            this.txtPrompt.TabIndex = 28;
            this.txtPrompt.TabStop = false;
            this.txtPrompt.GotFocus += new System.EventHandler(this.ForceDefaultKeyFocus);
            // 
            // picIcon
            // 
            this.picIcon.BackColor = System.Drawing.SystemColors.Window;
            this.picIcon.Location = new System.Drawing.Point(15, 48);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(50, 50);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picIcon.Click += new System.EventHandler(this.ForceDefaultKeyFocus);
            // 
            // tmrTimeout
            // 
            this.tmrTimeout.Interval = 1000;
            this.tmrTimeout.Tick += new System.EventHandler(this.tmrTimeout_Tick);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.LimeGreen;
            this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Editable = false;
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 31);
            this.lblTitle.TabIndex = 25;
            this.lblTitle.TabStop = false;
            this.lblTitle.Text = "LANVENOMsgBox Title";
            this.lblTitle.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblTitle.Click += new System.EventHandler(this.ForceDefaultKeyFocus);
            // 
            // MsgBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(400, 244);
            this.ControlBox = false;
            this.Controls.Add(this.grpNone);
            this.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsgBox";
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.MsgBox_Deactivate);
            this.Load += new System.EventHandler(this.MsgBox_Load);
            this.VisibleChanged += new System.EventHandler(this.MsgBox_VisibleChanged);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MsgBox_KeyUp);
            this.grpNone.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// LANVENO Message box constructor
        /// </summary>
        /// <param name="Title">The titlebar of the box</param>
        /// <param name="Button">The buttons to be displayed on the box</param>
        /// <param name="Icon">The icon type to be displayed</param>
        /// <param name="Prompt">The message text to be displayed</param>
        /// <param name="Timeout">The number of seconds to display the box</param>
        private System.Reflection.Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();
        public MsgBox(string Title, MsgBoxButtons Button, MsgBoxIconEnumerations Icon, string Prompt, int Timeout)
        {

            InitializeComponent();
            // This must come after InitializeComponent, because DisplayIcon and DisplayButtons
            // write to the controls it creates.
            DisplayIcon(Icon);
            DisplayButtons(Button);
            lblTitle.Text = Title;
            txtPrompt.Text = Prompt;
            // As in Init, only a nonzero Timeout starts the timer.
            m_Timeout = Timeout;
            if (m_Timeout != MSG_DISPLAY_NO_TIMEOUT)
            {
                tmrTimeout.Enabled = true;
            }
        }

        /// <summary>
        /// LANVENO Message box constructor
        /// </summary>
        public MsgBox()
        {
            InitializeComponent();
            // Gives a blank OK-only box with no icon and no timer, which Init can fill in later.
            DisplayIcon(MsgBoxIconEnumerations.None);
            DisplayButtons(MsgBoxButtons.OK);
            lblTitle.Text = "";
            txtPrompt.Text = "";
            m_Timeout = MSG_DISPLAY_NO_TIMEOUT;
        }

        /// <summary>
        /// Signature of Init, used to re-enter it through Invoke on the thread that owns the form.
        /// </summary>
        public delegate void controlInvokeDelegateInit(string Title, MsgBoxButtons Button, MsgBoxIconEnumerations Icon, string Prompt, int Timeout);

        public void Init(string Title, MsgBoxButtons Button, MsgBoxIconEnumerations Icon, string Prompt, int Timeout)
        {
            // From a thread other than the form's own, Init re-posts itself with the same
            // arguments through Invoke. Invoke blocks until the form's thread has run it, and this
            // call then returns without touching the controls.
            if (this.InvokeRequired)
            {
                controlInvokeDelegateInit d = new controlInvokeDelegateInit(Init);
                this.Invoke(d, new object[] { Title, Button, Icon, Prompt, Timeout });
                return;
            }

            DisplayIcon(Icon);
            DisplayButtons(Button);
            lblTitle.Text = Title;
            txtPrompt.Text = Prompt;
            m_Timeout = Timeout;

            if (m_Timeout != MSG_DISPLAY_NO_TIMEOUT)
            {
                tmrTimeout.Enabled = true;
            }
        }

        /// <summary>
        /// Signature of ShowDialog, used to move the modal call onto the form's thread.
        /// </summary>
        public delegate DialogResult controlInvokeDelegateShow();

        /// <summary>
        /// Shows the box modally on the form's own thread and returns the chosen result. From
        /// another thread the call goes through Invoke, which hands back ShowDialog's result as an
        /// object, hence the cast.
        /// </summary>
        public DialogResult invokeShowDialog()
        {
            if (this.InvokeRequired)
            {
                controlInvokeDelegateShow d = new controlInvokeDelegateShow(ShowDialog);
                return (DialogResult)this.Invoke(d);
            }
            return ShowDialog();
        }

        #region Private Variables
        // Maximum seconds to display the message.
        // 0 = Doesn't timeout
        int m_Timeout;

        // Only trigger events if the buttons are alive
        bool m_ButtonsAlive = false;

        // Conditional to indicate the message box is in use
        public bool m_InUse = false;
        #endregion

        #region Load / Keydown
        // Position the MsgBox at load time
        private void MsgBox_Load(object sender, System.EventArgs e)
        {
            // Fixed screen position; the height is taken from the group box so the form matches
            // the 244-pixel panel.
            this.Left = 200;
            this.Top = 120;
            this.Height = grpNone.Height;
            // Marks the box as showing; HandleResult and VisibleChanged clear the flag again.
            m_InUse = true;
        }
        #endregion

        #region Misc. Events
        // Make sure we have the buttons
        private void MsgBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Runs on the group box's paint, not the form's. The first paint arms the mouse
            // handlers, which ignore any press that arrives before the buttons have been drawn.
            m_ButtonsAlive = true;
        }

        private void MsgBox_Deactivate(object sender, System.EventArgs e)
        {
        }

        // Load fires only on the first show, so m_InUse follows each show and hide here.
        private void MsgBox_VisibleChanged(object sender, System.EventArgs e)
        {
            m_InUse = this.Visible;
        }
        #endregion

        #region Buttons Key presses
        // Button Key Routines. We are simulating a 3D button effect.
        // We have 2 buttons, one normal, one pushed and when you press it,
        // we change the visibility of the buttons to show the pushed button
        private void picKey1Up_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A press hides the raised image and shows the pressed one at the same spot. Refresh
            // repaints at once, so the pressed look appears while the press is held.
            if (m_ButtonsAlive == true)
            {
                picKey1Up.Visible = false;
                picKey1Down.Visible = true;
                this.Refresh();
            }
        }

        // When you release it, we change back to the normal button.
        // We also then pass the result to HandleResult to determine
        // how to return the result
        private void picKey1Up_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive == true)
            {
                picKey1Up.Visible = true;
                picKey1Down.Visible = false;
                this.Refresh();
                // The result is reported only on release, after the raised image is restored, so
                // the box is drawn unpressed before it hides.
                HandleResult(key1Result);
            }
        }

        /// <summary>
        /// Same press pattern for the centre slot, which holds OK in the one-button layouts and No
        /// in Yes/No/Cancel.
        /// </summary>
        private void picKey2Up_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive == true)
            {
                picKey2Up.Visible = false;
                picKey2Down.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Release of the centre slot reports key2Result, whose value depends on the current
        /// layout.
        /// </summary>
        private void picKey2Up_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive == true)
            {
                picKey2Up.Visible = true;
                picKey2Down.Visible = false;
                this.Refresh();
                HandleResult(key2Result);
            }
        }

        /// <summary>
        /// Same press pattern for the right slot, which holds Cancel or No depending on the layout.
        /// </summary>
        private void picKey3Up_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive == true)
            {
                picKey3Up.Visible = false;
                picKey3Down.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Release of the right slot reports key3Result.
        /// </summary>
        private void picKey3Up_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive == true)
            {
                picKey3Up.Visible = true;
                picKey3Down.Visible = false;
                this.Refresh();
                HandleResult(key3Result);
            }
        }

        /// <summary>
        /// Acts on key release. Escape returns the layout's escape result. Any other key is
        /// compared with the three hotkeys from slot 1 to slot 3, and the first match wins.
        /// </summary>
        private void MsgBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    HandleEscape();
                    break;

                // Letter key codes equal the upper-case ASCII codes, so the cast turns Keys.O into
                // 'O' (79) and Keys.Y into 'Y' (89). KeyCode carries no Shift or Ctrl bits, so
                // neither case nor modifiers matter.
                default:
                    // Break down as char so we can compare and return results
                    char keyValue = (char)e.KeyCode;
                    // Hotkeys of hidden buttons are '\0', so a hidden button's hotkey cannot
                    // match a real letter key.
                    if (keyValue == key1HotKey)
                        HandleResult(key1Result);

                    else if (keyValue == key2HotKey)
                        HandleResult(key2Result);

                    else if (keyValue == key3HotKey)
                        HandleResult(key3Result);
                    break;
            }
        }
        #endregion

        #region Button Visibility/Locations
        // Hide all the buttons
        private void HideButtons()
        {
            // Both images of every slot are hidden; DisplayButtons then shows only the raised
            // image of each slot it uses.
            picKey1Up.Visible = picKey1Down.Visible = false;
            picKey2Up.Visible = picKey2Down.Visible = false;
            picKey3Up.Visible = picKey3Down.Visible = false;
        }

        // Enumeration Icon Display
        private void DisplayIcon(MsgBoxIconEnumerations icon)
        {
            // Each call loads a new Bitmap from an embedded resource. The names must match the
            // assembly's manifest resource names exactly, since GetManifestResourceStream returns
            // null for a name it does not find.
            switch (icon)
            {
                // No icon is displayed
                case MsgBoxIconEnumerations.None:
                    // Only visibility changes here, so any earlier image stays assigned but
                    // unseen.
                    picIcon.Visible = false;
                    break;

                // Display a warning icon
                case MsgBoxIconEnumerations.Warning:
                    picIcon.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.IconWarning.jpg"));
                    picIcon.Visible = true;
                    break;

                // Display an error icon
                case MsgBoxIconEnumerations.Error:
                    picIcon.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.IconError.jpg"));
                    picIcon.Visible = true;
                    break;

                // Display an information icon
                case MsgBoxIconEnumerations.Info:
                    picIcon.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.IconInfo.jpg"));
                    picIcon.Visible = true;
                    break;

                // Display a question icon
                case MsgBoxIconEnumerations.Question:
                    picIcon.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.IconQuestion.jpg"));
                    picIcon.Visible = true;
                    break;

                // Values outside the enumeration, such as a cast integer, are treated like None.
                default:
                    picIcon.Visible = false;
                    break;
            }
        }

        // Determine what buttons to display
        private void DisplayButtons(MsgBoxButtons buttons)
        {
            // Set all to no buttons
            HideButtons();
            // Hotkeys of buttons this layout does not show are cleared, so they cannot match.
            key1HotKey = key2HotKey = key3HotKey = '\0';

            // Slot 1 is left, slot 2 centre and slot 3 right. A single OK sits in the centre,
            // while two-button layouts use the outer slots and leave the centre empty. Each shown
            // button gets raised and pressed images, a DialogResult and an upper-case hotkey.
            // Escape maps to OK, Cancel, No and Cancel in the OK, OKCancel, YesNo and YesNoCancel
            // layouts.
            switch (buttons)
            {
                // OK Only
                case MsgBoxButtons.OK:
                    picKey2Up.Visible = true;
                    picKey2Up.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.oka.jpg"));
                    picKey2Down.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.okb.jpg"));
                    key2Result = DialogResult.OK;
                    key2HotKey = 'O';
                    // Each case sets only the fields of the buttons it shows. Results for other
                    // buttons keep their values from any earlier Init on the same instance; their
                    // hotkeys were cleared above.
                    keyEscape = DialogResult.OK;
                    break;

                // OK/Cancel
                case MsgBoxButtons.OKCancel:
                    picKey1Up.Visible = true;
                    picKey1Up.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.oka.jpg"));
                    picKey1Down.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.okb.jpg"));
                    key1Result = DialogResult.OK;
                    key1HotKey = 'O';
                    picKey3Up.Visible = true;
                    picKey3Up.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.cancela.jpg"));
                    picKey3Down.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.cancelb.jpg"));
                    key3Result = DialogResult.Cancel;
                    key3HotKey = 'C';
                    keyEscape = DialogResult.Cancel;
                    break;

                // Yes/No Only
                case MsgBoxButtons.YesNo:
                    picKey1Up.Visible = true;
                    picKey1Up.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.yesa.jpg"));
                    picKey1Down.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.yesb.jpg"));
                    key1Result = DialogResult.Yes;
                    key1HotKey = 'Y';
                    picKey3Up.Visible = true;
                    picKey3Up.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.noa.jpg"));
                    picKey3Down.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.nob.jpg"));
                    key3Result = DialogResult.No;
                    key3HotKey = 'N';
                    keyEscape = DialogResult.No;
                    break;

                // Yes/No/Cancel Only
                case MsgBoxButtons.YesNoCancel:
                    picKey1Up.Visible = true;
                    picKey1Up.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.yesa.jpg"));
                    picKey1Down.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.yesb.jpg"));
                    key1Result = DialogResult.Yes;
                    key1HotKey = 'Y';
                    picKey2Up.Visible = true;
                    picKey2Up.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.noa.jpg"));
                    picKey2Down.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.nob.jpg"));
                    key2Result = DialogResult.No;
                    key2HotKey = 'N';
                    picKey3Up.Visible = true;
                    picKey3Up.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.cancela.jpg"));
                    picKey3Down.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.cancelb.jpg"));
                    key3Result = DialogResult.Cancel;
                    key3HotKey = 'C';
                    keyEscape = DialogResult.Cancel;
                    break;
                // No buttons are shown and every hotkey stays cleared, so only Escape or the
                // timeout can close the box. keyEscape is not set here, so it is DialogResult.None
                // on a new instance and the previous layout's value after Init.
                case MsgBoxButtons.None:
                    break;
                // Out-of-range values fall back to the same single centre OK as MsgBoxButtons.OK.
                default:
                    picKey2Up.Visible = true;
                    picKey2Up.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.oka.jpg"));
                    picKey2Down.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.okb.jpg"));
                    key2Result = DialogResult.OK;
                    key2HotKey = 'O';
                    keyEscape = DialogResult.OK;
                    break;
            }
        }
        #endregion

        #region Handle Results
        /// <summary>
        /// Shared by the Escape key and the timer, so a timeout returns the same result as pressing
        /// Escape.
        /// </summary>
        private void HandleEscape()
        {
            HandleResult(keyEscape);
        }

        /// <summary>
        /// Every way of closing the box ends here: button release, hotkey, Escape and timeout.
        /// </summary>
        private void HandleResult(DialogResult key_result)
        {
            // Hide ends the modal ShowDialog loop once DialogResult is set. The form is not
            // disposed here, so one instance can be shown again after Init; the timeout is
            // stopped, so it cannot close the box again once Init reuses it.
            tmrTimeout.Enabled = false;
            m_InUse = false;
            this.DialogResult = key_result;
            this.Hide();
        }

        /// <summary>
        /// Clicks on the group, title and icon, and the prompt gaining focus, all land here. Focus
        /// moves to slot 1 when it is shown, which happens in the two- and three-button layouts,
        /// and otherwise to slot 2. Keys still reach MsgBox_KeyUp through KeyPreview wherever focus
        /// lands.
        /// </summary>
        private void ForceDefaultKeyFocus(object sender, System.EventArgs e)
        {
            if (picKey1Up.Visible)
            {
                picKey1Up.Focus();
            }
            else
            {
                picKey2Up.Focus();
            }
        }
        #endregion

        #region Timeout Event Handler

        /// <summary>
        /// Counts whole seconds down to zero, then closes on the next tick. With Timeout 5, ticks
        /// one to five bring it from 5 to 0 and the sixth calls HandleEscape, about six seconds
        /// after the timer starts. A negative Timeout is nonzero, so it starts the timer and closes
        /// on the first tick.
        /// </summary>
        private void tmrTimeout_Tick(object sender, System.EventArgs e)
        {
            if (m_Timeout > 0)
                m_Timeout--;
            else
            {
                HandleEscape();
                tmrTimeout.Enabled = false;
            }
        }
        #endregion

        #region Local Storage

        // The keypresses that will carry a hotkey
        char key1HotKey; char key2HotKey; char key3HotKey;

        // The results for each button
        DialogResult key1Result; DialogResult key2Result; DialogResult key3Result;

        // How we return from an escape key press
        DialogResult keyEscape;
        #endregion
    }
}
