/*
 * Shows a list of strings as a touch chooser: the caller passes the list and starting index to
 * Init, then calls InitGraphics, which loads the button images, fills the list box, selects the
 * starting item and turns on the picture buttons. Escape or Enter, from the keys, a tap on an item
 * or the picture buttons, sets ReturnValue and EditEnumResult and then raises EditEnumComplete.
 * DeInitGraphics turns the buttons off again. A one-shot timer re-checks the "more above/below"
 * markers shortly after the list moves.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms;

namespace M3060.Controls
{
	public class EditEnumControl : System.Windows.Forms.UserControl
	{
        public delegate void EditEnumCompleteEventHandler();
        /// <summary>
        /// Raised with no arguments, so handlers read ReturnValue and EditEnumResult to learn the
        /// outcome.
        /// </summary>
        public event EditEnumCompleteEventHandler EditEnumComplete;

        private void OnEditEnumComplete()
        {
            // With no subscribers the delegate is null and invoking it would throw
            // NullReferenceException.
            if (EditEnumComplete != null)
            {
                EditEnumComplete();
            }
        }

        /// <summary>
        /// Gates every picture-button handler; it is true only between InitGraphics and
        /// DeInitGraphics, so presses outside that span do nothing.
        /// </summary>
        private bool m_ButtonsAlive = false;

        private System.Windows.Forms.PictureBox pbMoreUp;
        private System.Windows.Forms.PictureBox pbMoreDown;
        private OpenNETCF.Windows.Forms.ListBox2 lstItems;
        private System.Windows.Forms.PictureBox pbEnter;
        private System.Windows.Forms.PictureBox pbDown;
        private System.Windows.Forms.PictureBox pbUp;
        private System.Windows.Forms.PictureBox pbEsc;
        /// <summary>
        /// Each "Clicked" box sits at the same location as its normal twin; the pressed look comes
        /// from swapping which of the two is visible.
        /// </summary>
        private System.Windows.Forms.PictureBox pbUpClicked;
        private System.Windows.Forms.PictureBox pbDownClicked;
        private System.Windows.Forms.PictureBox pbEnterClicked;
        private System.Windows.Forms.PictureBox pbEscClicked;
        private System.Windows.Forms.Timer tmrUpdate;
        private System.Reflection.Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Read only by InitGraphics, so a new list reaches the list box only when InitGraphics
        /// runs again.
        /// </summary>
        private string[] m_EnumList = null; //represents the enumerated items
        public string[] EnumList
        {
            get 
            {
                return m_EnumList;
            }
            set 
            {
                m_EnumList = value;
            }
        }

        /// <summary>
        /// The fallback result for Escape, and for Enter with no valid selection; -1 means nothing
        /// is selected.
        /// </summary>
        private int m_CurrentValue = -1; //represents the index of the current selection
        public int CurrentValue
        {
            get 
            {
                return m_CurrentValue;
            }
            set 
            {
                m_CurrentValue = value;
            }
        }

        /// <summary>
        /// The setters shown only assign fields and cannot throw, so this returns true; it must run
        /// before InitGraphics for the list to appear.
        /// </summary>
        public bool Init(string[] enumList, int currentValue)
        { //make initial settings
            try
            {
                this.EnumList = enumList;
                this.CurrentValue = currentValue;
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Meaningful once EditEnumComplete fires: an index into EnumList, or CurrentValue, which
        /// may be -1.
        /// </summary>
        private int m_ReturnValue = 0;
        public int ReturnValue
        {
            get //get the return value from an enumerated list selection
            {
                return m_ReturnValue;
            }
            set
            {
                m_ReturnValue = value;
            }
        }

        /// <summary>
        /// Stays OK until the first completion sets it.
        /// </summary>
        private System.Windows.Forms.DialogResult m_EditEnumResult = System.Windows.Forms.DialogResult.OK;
        public System.Windows.Forms.DialogResult EditEnumResult
        {
            get
            {
                return m_EditEnumResult;
            }
            set
            {
                m_EditEnumResult = value;
            }
        }

        public EditEnumControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        private void HandleEscape()
        {
            // Escape drops any movement in the list and hands back the starting index with Cancel.
            m_ReturnValue = m_CurrentValue;
            m_EditEnumResult = DialogResult.Cancel;
            OnEditEnumComplete();        
        }

        private void HandleEnter()
        {
            // With 3 items and index 1 selected the result is 1; with no selection (-1) it falls
            // back to CurrentValue.
            if ((lstItems.SelectedIndex != -1) && (lstItems.SelectedIndex < lstItems.Items.Count))
            {
                m_ReturnValue = lstItems.SelectedIndex;
            }
            else
            {
                m_ReturnValue = m_CurrentValue;
            }
            m_EditEnumResult = DialogResult.OK;
            OnEditEnumComplete();

        }

        private void frmEditEnum_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // The key is marked handled before completing, so it is not processed further.
                e.Handled = true;
                HandleEscape();
            }
            else if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                HandleEnter();

            }
        }

        /// <summary>
        /// A tap commits whatever SelectedIndex holds when Click fires, exactly as Enter does.
        /// </summary>
        private void lstItems_Click(object sender, System.EventArgs e)
        {
            HandleEnter();
        }

        private void pbEsc_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                // Refresh repaints at once so the pressed image shows while the finger is still
                // down.
                pbEsc.Visible = false;
                pbEscClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbEsc_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                // The normal image is restored before completing, so the button does not stay
                // drawn pressed if a handler hides this control.
                pbEsc.Visible = true;
                pbEscClicked.Visible = false;
                this.Refresh();
                this.HandleEscape();
            }

        }

        private void pbEnter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEnter.Visible = false;
                pbEnterClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbEnter_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEnter.Visible = true;
                pbEnterClicked.Visible = false;
                this.Refresh();
                this.HandleEnter();
            }

        }

        private void pbDown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbDown.Visible = false;
                pbDownClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbDown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbDown.Visible = true;
                pbDownClicked.Visible = false;
                this.Refresh();
                // This stops at the last item. With 5 items, index 4 fails 4 < 4 and nothing
                // moves; from -1 it moves to 0.
                if (lstItems.SelectedIndex < lstItems.Items.Count - 1)
                {
                    lstItems.SelectedIndex++;
                    // Lets the timer update the scroll markers after the list has scrolled.
                    this.tmrUpdate.Enabled = true;
                }
            }

        }

        private void pbUp_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbUp.Visible = false;
                pbUpClicked.Visible = true;
                this.Refresh();
            }

        }

        private void pbUp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbUp.Visible = true;
                pbUpClicked.Visible = false;
                this.Refresh();

                // At index 0, or with no selection (-1), Up selects the first item instead of
                // going negative.
                if (lstItems.SelectedIndex > 0)
                {
                    lstItems.SelectedIndex--;
                }
                else lstItems.SelectedIndex = 0;
                this.tmrUpdate.Enabled = true;
            }

        }

        private void ShowScrollButtons()
        {
            int topItem = lstItems.TopIndex;
            // Despite its name, this holds the number of whole visible rows. With a height of 308
            // and ItemHeight 44 it is 7; integer division drops a partial row.
            int bottomItem = ((lstItems.ClientSize.Height) / lstItems.ItemHeight);

            if (topItem > 0)
                pbMoreUp.Visible = true;
            else pbMoreUp.Visible = false;

            // With 10 items: when TopIndex is 0, 10 > 7 and the down marker shows; when TopIndex
            // is 3, 3 + 7 = 10 and it hides.
            if (lstItems.Items.Count > (topItem + bottomItem))
                pbMoreDown.Visible = true;
            else pbMoreDown.Visible = false;
        }

        public void InitGraphics()
        {
            //load button images, disposing those of an earlier InitGraphics first
            foreach (PictureBox pb in new PictureBox[] { pbUp, pbUpClicked, pbDown, pbDownClicked, pbEsc, pbEscClicked, pbEnter, pbEnterClicked, pbMoreDown, pbMoreUp })
            {
                // Disposing the bitmaps from an earlier call stops repeated InitGraphics calls
                // from piling up image handles.
                if (pb.Image != null)
                    pb.Image.Dispose();
            }
            // These resources must be embedded in this assembly under exactly these names.
            pbUp.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.uparrowa.jpg"));
            pbUpClicked.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.uparrowb.jpg"));
            pbDown.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.downarrowa.jpg"));
            pbDownClicked.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.downarrowb.jpg"));
            pbEsc.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.esca.jpg"));
            pbEscClicked.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.escb.jpg"));
            pbEnter.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.entera.jpg"));
            pbEnterClicked.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.enterb.jpg"));
            pbMoreDown.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.moredown.jpg"));
            pbMoreUp.Image = new Bitmap(_assembly.GetManifestResourceStream("M3060.Graphics.moreup.jpg"));

            if (this.m_EnumList != null)
            {
                // The list is cleared first so that calling InitGraphics again does not add the
                // items twice.
                lstItems.Items.Clear();
                foreach (string s in m_EnumList)
                {
                    lstItems.Items.Add(s);
                }
                // Setting the index raises SelectedIndexChanged, which scrolls the item into view
                // and starts the timer.
                lstItems.SelectedIndex = this.m_CurrentValue;
            }

            // Sets the markers now for the starting position; later moves update them through the
            // timer.
            ShowScrollButtons();

            // The buttons are enabled last, once the images and list items are in place.
            m_ButtonsAlive = true;

        }

        public void DeInitGraphics()
        {
            // Only the normal images are made visible; they were added to Controls before their
            // pressed twins, so they draw on top even if a button was held down.
            pbUp.Visible = true;
            pbDown.Visible = true;
            pbEsc.Visible = true;
            pbEnter.Visible = true;
            this.Refresh();            

            // From here on, a late MouseUp no longer completes the edit.
            m_ButtonsAlive = false;
        }

        private void lstItems_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // EnsureVisible is called only for an index inside the list.
            if ((lstItems.SelectedIndex != -1) && (lstItems.SelectedIndex < lstItems.Items.Count))
            {
                lstItems.EnsureVisible(lstItems.SelectedIndex);
            }

            // Defers ShowScrollButtons by the timer's 50 ms interval instead of reading TopIndex
            // inside this handler.
            this.tmrUpdate.Enabled = true;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }


        private void tmrUpdate_Tick(object sender, System.EventArgs e)
        {
            // Disabling first makes each tick a single shot; every re-enable elsewhere restarts
            // the wait.
            this.tmrUpdate.Enabled = false;
            this.ShowScrollButtons();
        }

		#region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbMoreUp = new System.Windows.Forms.PictureBox();
            this.pbMoreDown = new System.Windows.Forms.PictureBox();
            this.lstItems = new OpenNETCF.Windows.Forms.ListBox2();
            this.pbEnter = new System.Windows.Forms.PictureBox();
            this.pbDown = new System.Windows.Forms.PictureBox();
            this.pbUp = new System.Windows.Forms.PictureBox();
            this.pbEsc = new System.Windows.Forms.PictureBox();
            this.pbUpClicked = new System.Windows.Forms.PictureBox();
            this.pbDownClicked = new System.Windows.Forms.PictureBox();
            this.pbEnterClicked = new System.Windows.Forms.PictureBox();
            this.pbEscClicked = new System.Windows.Forms.PictureBox();
            this.tmrUpdate = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // pbMoreUp
            // 
            this.pbMoreUp.BackColor = System.Drawing.Color.White;
            this.pbMoreUp.Location = new System.Drawing.Point(766, 1);
            this.pbMoreUp.Name = "pbMoreUp";
            this.pbMoreUp.Size = new System.Drawing.Size(33, 33);
            this.pbMoreUp.Visible = false;
            // 
            // pbMoreDown
            // 
            this.pbMoreDown.Location = new System.Drawing.Point(766, 274);
            this.pbMoreDown.Name = "pbMoreDown";
            this.pbMoreDown.Size = new System.Drawing.Size(33, 33);
            this.pbMoreDown.Visible = false;
            // 
            // lstItems
            // 
            this.lstItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstItems.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lstItems.DataSource = null;
            this.lstItems.DisplayMember = null;
            this.lstItems.DrawMode = OpenNETCF.Windows.Forms.DrawMode.Normal;
            this.lstItems.EvenItemColor = System.Drawing.Color.LightSteelBlue;
            this.lstItems.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lstItems.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lstItems.ImageList = null;
            this.lstItems.ItemHeight = 44;
            this.lstItems.LineColor = System.Drawing.SystemColors.ControlText;
            this.lstItems.Location = new System.Drawing.Point(0, 0);
            this.lstItems.Name = "lstItems";
            this.lstItems.SelectedIndex = -1;
            this.lstItems.ShowLines = false;
            this.lstItems.ShowScrollbar = false;
            this.lstItems.Size = new System.Drawing.Size(800, 308);
            this.lstItems.TabIndex = 70;
            this.lstItems.WrapText = false;
            this.lstItems.Click += new System.EventHandler(this.lstItems_Click);
            this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
            // 
            // pbEnter
            // 
            this.pbEnter.Location = new System.Drawing.Point(689, 319);
            this.pbEnter.Name = "pbEnter";
            this.pbEnter.Size = new System.Drawing.Size(98, 105);
            this.pbEnter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbEnter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseDown);
            this.pbEnter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseUp);
            // 
            // pbDown
            // 
            this.pbDown.Location = new System.Drawing.Point(447, 319);
            this.pbDown.Name = "pbDown";
            this.pbDown.Size = new System.Drawing.Size(98, 105);
            this.pbDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseDown);
            this.pbDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseUp);
            // 
            // pbUp
            // 
            this.pbUp.Location = new System.Drawing.Point(255, 319);
            this.pbUp.Name = "pbUp";
            this.pbUp.Size = new System.Drawing.Size(98, 105);
            this.pbUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseDown);
            this.pbUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseUp);
            // 
            // pbEsc
            // 
            this.pbEsc.Location = new System.Drawing.Point(13, 319);
            this.pbEsc.Name = "pbEsc";
            this.pbEsc.Size = new System.Drawing.Size(98, 105);
            this.pbEsc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbEsc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseDown);
            this.pbEsc.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseUp);
            // 
            // pbUpClicked
            // 
            this.pbUpClicked.Location = new System.Drawing.Point(255, 319);
            this.pbUpClicked.Name = "pbUpClicked";
            this.pbUpClicked.Size = new System.Drawing.Size(98, 105);
            this.pbUpClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbDownClicked
            // 
            this.pbDownClicked.Location = new System.Drawing.Point(447, 319);
            this.pbDownClicked.Name = "pbDownClicked";
            this.pbDownClicked.Size = new System.Drawing.Size(98, 105);
            this.pbDownClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbEnterClicked
            // 
            this.pbEnterClicked.Location = new System.Drawing.Point(689, 319);
            this.pbEnterClicked.Name = "pbEnterClicked";
            this.pbEnterClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEnterClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbEscClicked
            // 
            this.pbEscClicked.Location = new System.Drawing.Point(13, 319);
            this.pbEscClicked.Name = "pbEscClicked";
            this.pbEscClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEscClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 50;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // EditEnumControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pbMoreUp);
            this.Controls.Add(this.pbMoreDown);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.pbEnter);
            this.Controls.Add(this.pbDown);
            this.Controls.Add(this.pbUp);
            this.Controls.Add(this.pbEsc);
            this.Controls.Add(this.pbUpClicked);
            this.Controls.Add(this.pbDownClicked);
            this.Controls.Add(this.pbEnterClicked);
            this.Controls.Add(this.pbEscClicked);
            this.Name = "EditEnumControl";
            this.Size = new System.Drawing.Size(800, 430);
            this.ResumeLayout(false);

        }
		#endregion

    }
}
