using System;
using System.Drawing;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms;

namespace M3060_Menus {
    public class frmEditEnum : Form
    {
        private System.ComponentModel.IContainer components = null;
        private M3060.Controls.ClickableLabel.Label lblMenuTitle;
        private OpenNETCF.Windows.Forms.ListBox2 lstItems;
        private PictureBox pbEnter;
        private PictureBox pbDown;
        private PictureBox pbUp;
        private PictureBox pbEsc;
        private PictureBox pbEscClicked;
        private PictureBox pbUpClicked;
        private PictureBox pbDownClicked;
        private PictureBox pbEnterClicked;
        private PictureBox pbMoreUp;
        private PictureBox pbMoreDown;
        private Timer tmrUpdate;
        private System.Reflection.Assembly m_Assembly = System.Reflection.Assembly.GetExecutingAssembly();

        private bool m_ButtonsAlive = false;

        #region Destructor
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lstItems = new OpenNETCF.Windows.Forms.ListBox2();
            this.pbEnter = new System.Windows.Forms.PictureBox();
            this.pbDown = new System.Windows.Forms.PictureBox();
            this.pbUp = new System.Windows.Forms.PictureBox();
            this.pbEsc = new System.Windows.Forms.PictureBox();
            this.pbEscClicked = new System.Windows.Forms.PictureBox();
            this.pbUpClicked = new System.Windows.Forms.PictureBox();
            this.pbDownClicked = new System.Windows.Forms.PictureBox();
            this.pbEnterClicked = new System.Windows.Forms.PictureBox();
            this.lblMenuTitle = new M3060.Controls.ClickableLabel.Label();
            this.pbMoreUp = new System.Windows.Forms.PictureBox();
            this.pbMoreDown = new System.Windows.Forms.PictureBox();
            this.tmrUpdate = new System.Windows.Forms.Timer();
            this.SuspendLayout();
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
            this.lstItems.Location = new System.Drawing.Point(0, 45);
            this.lstItems.Name = "lstItems";
            this.lstItems.SelectedIndex = -1;
            this.lstItems.ShowLines = false;
            this.lstItems.ShowScrollbar = false;
            this.lstItems.Size = new System.Drawing.Size(800, 308);
            this.lstItems.TabIndex = 59;
            this.lstItems.WrapText = false;
            this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);

            // 
            // pbEnter
            // 
            this.pbEnter.Location = new System.Drawing.Point(689, 364);
            this.pbEnter.Name = "pbEnter";
            this.pbEnter.Size = new System.Drawing.Size(98, 105);
            this.pbEnter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbEnter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseDown);
            this.pbEnter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseUp);
            // 
            // pbDown
            // 
            this.pbDown.Location = new System.Drawing.Point(447, 364);
            this.pbDown.Name = "pbDown";
            this.pbDown.Size = new System.Drawing.Size(98, 105);
            this.pbDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseDown);
            this.pbDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseUp);
            // 
            // pbUp
            // 
            this.pbUp.Location = new System.Drawing.Point(255, 364);
            this.pbUp.Name = "pbUp";
            this.pbUp.Size = new System.Drawing.Size(98, 105);
            this.pbUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseDown);
            this.pbUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseUp);
            // 
            // pbEsc
            // 
            this.pbEsc.Location = new System.Drawing.Point(13, 364);
            this.pbEsc.Name = "pbEsc";
            this.pbEsc.Size = new System.Drawing.Size(98, 105);
            this.pbEsc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbEsc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseDown);
            this.pbEsc.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseUp);
            // 
            // pbEscClicked
            // 
            this.pbEscClicked.Location = new System.Drawing.Point(13, 364);
            this.pbEscClicked.Name = "pbEscClicked";
            this.pbEscClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEscClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbUpClicked
            // 
            this.pbUpClicked.Location = new System.Drawing.Point(255, 364);
            this.pbUpClicked.Name = "pbUpClicked";
            this.pbUpClicked.Size = new System.Drawing.Size(98, 105);
            this.pbUpClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbDownClicked
            // 
            this.pbDownClicked.Location = new System.Drawing.Point(447, 364);
            this.pbDownClicked.Name = "pbDownClicked";
            this.pbDownClicked.Size = new System.Drawing.Size(98, 105);
            this.pbDownClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pbEnterClicked
            // 
            this.pbEnterClicked.Location = new System.Drawing.Point(689, 364);
            this.pbEnterClicked.Name = "pbEnterClicked";
            this.pbEnterClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEnterClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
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
            this.lblMenuTitle.TabIndex = 60;
            this.lblMenuTitle.Text = "CAPTION";
            this.lblMenuTitle.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            // 
            // pbMoreUp
            // 
            this.pbMoreUp.BackColor = System.Drawing.Color.White;
            this.pbMoreUp.Location = new System.Drawing.Point(766, 46);
            this.pbMoreUp.Name = "pbMoreUp";
            this.pbMoreUp.Size = new System.Drawing.Size(33, 33);
            this.pbMoreUp.Visible = false;
            // 
            // pbMoreDown
            // 
            this.pbMoreDown.Location = new System.Drawing.Point(766, 319);
            this.pbMoreDown.Name = "pbMoreDown";
            this.pbMoreDown.Size = new System.Drawing.Size(33, 33);
            this.pbMoreDown.Visible = false;
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 50;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // frmEditEnum
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pbMoreUp);
            this.Controls.Add(this.pbMoreDown);
            this.Controls.Add(this.lblMenuTitle);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.pbEnter);
            this.Controls.Add(this.pbDown);
            this.Controls.Add(this.pbUp);
            this.Controls.Add(this.pbEsc);
            this.Controls.Add(this.pbUpClicked);
            this.Controls.Add(this.pbDownClicked);
            this.Controls.Add(this.pbEnterClicked);
            this.Controls.Add(this.pbEscClicked);
            this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditEnum";
            this.Text = "frmEditEnum";
            this.Deactivate += new System.EventHandler(this.frmEditEnum_Deactivate);
            this.Load += new System.EventHandler(this.frmEditEnum_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmEditEnum_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmEditEnum_KeyUp);
            this.ResumeLayout(false);

        }
        #endregion

        #region Properties Accessors

        public string[] EnumList
        {
            get { return m_EnumList; }
            set { m_EnumList = value; }
        }

        public Int32 CurrentValue
        {
            get { return m_CurrentValue; }
            set { m_CurrentValue = value; }
        }

        public Int32 ReturnValue
        {
            get { return m_ReturnValue; }
            set { m_ReturnValue = value; }
        }

        public string Caption
        {
            get { return m_Caption; }
            set { m_Caption = value; }
        }

        #endregion

        #region Class Members
 
        private string[] m_EnumList;
        private Int32 m_CurrentValue;
        private Int32 m_ReturnValue;
        private String m_Caption;

        #endregion

        #region Constructor
        public frmEditEnum()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #endregion

        #region Key Event Handlers

        private void HandleEscape()
        {
            m_ReturnValue = m_CurrentValue;
            DialogResult = DialogResult.Cancel;
            Visible = true;
        }

        private void HandleEnter()
        {
            int index = lstItems.SelectedIndex;

            if (index != -1 && index < lstItems.Items.Count)
            {
                m_ReturnValue = lstItems.SelectedIndex;
            }
            else
            {
                m_ReturnValue = m_CurrentValue;
            }

            DialogResult = DialogResult.OK;
            Visible = true;
        }

        private void frmEditEnum_KeyUp(object sender, KeyEventArgs e)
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
        }
        #endregion

        #region Control Event Handlers
        
        private void lstMenuItems_Click(object sender, EventArgs e)
        {
            HandleEnter();
        }
        
        #endregion

        #region Move Time Control Methods
        private void pbEsc_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEsc.Visible = false;
                pbEscClicked.Visible = true;
                Refresh();
            }
        }

        private void pbEsc_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEsc.Visible = true;
                pbEscClicked.Visible = false;
                Refresh();
                HandleEscape();
            }
        }

        private void pbEnter_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEnter.Visible = false;
                pbEnterClicked.Visible = true;
                Refresh();
            }
        }

        private void pbEnter_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbEnter.Visible = true;
                pbEnterClicked.Visible = false;
                Refresh();
                HandleEnter();
            }
        }

        private void pbDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbDown.Visible = false;
                pbDownClicked.Visible = true;
                Refresh();
            }
        }

        private void pbDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbDown.Visible = true;
                pbDownClicked.Visible = false;
                Refresh();

                if (lstItems.SelectedIndex < lstItems.Items.Count - 1)
                {
                    lstItems.SelectedIndex = lstItems.SelectedIndex + 1;
                    tmrUpdate.Enabled = true;
                }
            }
        }

        private void pbUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbUp.Visible = false;
                pbUpClicked.Visible = true;
                Refresh();
            }
        }

        private void pbUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbUp.Visible = true;
                pbUpClicked.Visible = false;
                Refresh();

                if (lstItems.SelectedIndex > 0)
                {
                    lstItems.SelectedIndex = lstItems.SelectedIndex - 1;
                }
                else
                {
                    lstItems.SelectedIndex = 0;
                }

                tmrUpdate.Enabled = true;
            }
        }
        #endregion

        #region Public Method
        private void ShowScrollButtons()
        {
            int i = lstItems.TopIndex;
            int ListBoxMaxVisibleItems = lstItems.ClientSize.Height / lstItems.ItemHeight;

            if (i > 0)
            {
                pbMoreUp.Visible = true;
            }
            else
            {
                pbMoreUp.Visible = false;
            }

            if (lstItems.Items.Count > i + ListBoxMaxVisibleItems)
            {
                pbMoreDown.Visible = true;
            }
            else
            {
                pbMoreDown.Visible = false;
            }
        }
        public void InitGraphics()
        {

            pbUp.Image = new Bitmap(m_Assembly.GetManifestResourceStream("M3060_Menus.uparrowa.jpg"));
            pbUpClicked.Image = new Bitmap(m_Assembly.GetManifestResourceStream("M3060_Menus.uparrowb.jpg"));
            pbDown.Image = new Bitmap(m_Assembly.GetManifestResourceStream("M3060_Menus.downarrowa.jpg"));
            pbDownClicked.Image = new Bitmap(m_Assembly.GetManifestResourceStream("M3060_Menus.downarrowb.jpg"));
            pbEsc.Image = new Bitmap(m_Assembly.GetManifestResourceStream("M3060_Menus.esca.jpg"));
            pbEscClicked.Image = new Bitmap(m_Assembly.GetManifestResourceStream("M3060_Menus.escb.jpg"));
            pbEnter.Image = new Bitmap(m_Assembly.GetManifestResourceStream("M3060_Menus.entera.jpg"));
            pbEnterClicked.Image = new Bitmap(m_Assembly.GetManifestResourceStream("M3060_Menus.enterb.jpg"));
            pbMoreDown.Image = new Bitmap(m_Assembly.GetManifestResourceStream("M3060_Menus.moredown.jpg"));
            pbMoreUp.Image = new Bitmap(m_Assembly.GetManifestResourceStream("M3060_Menus.moreup.jpg"));
        }

        #endregion

        private void frmEditEnum_Load(object sender, EventArgs e)
        {
            lblMenuTitle.Text = m_Caption;

            if (m_EnumList != null)
            {
                lstItems.Items.Clear();

                foreach (String item in m_EnumList)
                {
                    lstItems.Items.Add(item);
                }

                lstItems.SelectedIndex = m_CurrentValue;
            }

            ShowScrollButtons();
        }

        private void frmEditEnum_Paint(object sender, PaintEventArgs e)
        {
            m_ButtonsAlive = true;
        }

        private void frmEditEnum_Deactivate(object sender, EventArgs e)
        {
            m_ButtonsAlive = false;
        }

        private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = lstItems.SelectedIndex;

            if (index != -1 && index < lstItems.Items.Count)
            {
                lstItems.EnsureVisible(lstItems.SelectedIndex);
            }

            tmrUpdate.Enabled = true;
        }
       
        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            tmrUpdate.Enabled = false;
            ShowScrollButtons();
        }
    }
}
