/*
 * Shows a slider for picking one of six speaker volume steps, sets each step on the hardware as
 * soon as it is chosen, and plays a sample sound. Load reads the current hardware volume, stores
 * it as the starting value and moves the slider to the matching step. Moving the slider turns the
 * position back into a level word, sets it and plays the sample. The exit picture, Enter and
 * Escape all go through HandleOk, which returns OK only when the volume differs from the starting
 * value; the caller then reads Volume.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using M3060;               // Hardware
using M3060.Controls;            // Buttons and MessageBox
using M3060.Hardware;

namespace M3060_Menus
{
    public class frmSpeakerVolume : System.Windows.Forms.Form
    {
        // Standard Constants
        public enum VolumeLevels : uint
        {
            VOLUME_OFF = 0x00000000,        // Mute all channels
            /// <summary>
            /// Slider position n maps to VOLUME_LEVELn in both directions; Load matches these exact
            /// words, so a hardware value that differs in any bit falls to the default case.
            /// </summary>
            VOLUME_LEVEL1 = 0xBFFFBFFF,
            VOLUME_LEVEL2 = 0xCFFFCFFF,
            VOLUME_LEVEL3 = 0xDFFFDFFF,
            VOLUME_LEVEL4 = 0xEFFFEFFF,
            VOLUME_LEVEL5 = 0xFFFFFFFF,
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pbOK;
        /// <summary>
        /// Sits at the same place and size as pbOK; swapping their Visible flags shows the pressed
        /// image.
        /// </summary>
        private System.Windows.Forms.PictureBox pbOKClicked;
        private M3060.Controls.ClickableLabel.Label lblCaption;
        private System.Windows.Forms.Panel pnlVolumeControl;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.Label lblOff;
        private System.Windows.Forms.TrackBar tbVolume;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The exit bitmaps made in Load are not disposed with their picture boxes.
            if (disposing && (pbOK.Image != null))
            {
                pbOK.Image.Dispose();
                pbOKClicked.Image.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pbOK = new System.Windows.Forms.PictureBox();
            this.pbOKClicked = new System.Windows.Forms.PictureBox();
            this.lblCaption = new M3060.Controls.ClickableLabel.Label();
            this.pnlVolumeControl = new System.Windows.Forms.Panel();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblOff = new System.Windows.Forms.Label();
            this.tbVolume = new System.Windows.Forms.TrackBar();
            this.pnlVolumeControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbOK
            // 
            this.pbOK.Location = new System.Drawing.Point(351, 364);
            this.pbOK.Name = "pbOK";
            this.pbOK.Size = new System.Drawing.Size(98, 105);
            this.pbOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbOK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseDown);
            this.pbOK.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbOk_MouseUp);
            // 
            // pbOKClicked
            // 
            this.pbOKClicked.Location = new System.Drawing.Point(351, 364);
            this.pbOKClicked.Name = "pbOKClicked";
            this.pbOKClicked.Size = new System.Drawing.Size(98, 105);
            this.pbOKClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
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
            this.lblCaption.TabIndex = 50;
            this.lblCaption.Text = "SPEAKER VOLUME";
            this.lblCaption.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlVolumeControl
            // 
            this.pnlVolumeControl.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pnlVolumeControl.Controls.Add(this.lblMax);
            this.pnlVolumeControl.Controls.Add(this.lblOff);
            this.pnlVolumeControl.Controls.Add(this.tbVolume);
            this.pnlVolumeControl.Location = new System.Drawing.Point(0, 45);
            this.pnlVolumeControl.Name = "pnlVolumeControl";
            this.pnlVolumeControl.Size = new System.Drawing.Size(800, 308);
            // 
            // lblMax
            // 
            this.lblMax.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lblMax.Location = new System.Drawing.Point(675, 136);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(46, 28);
            this.lblMax.Text = "MAX";
            // 
            // lblOff
            // 
            this.lblOff.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lblOff.Location = new System.Drawing.Point(80, 136);
            this.lblOff.Name = "lblOff";
            this.lblOff.Size = new System.Drawing.Size(46, 28);
            this.lblOff.Text = "OFF";
            // 
            // tbVolume
            // 
            this.tbVolume.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbVolume.LargeChange = 1;
            this.tbVolume.Location = new System.Drawing.Point(132, 136);
            this.tbVolume.Maximum = 5;
            this.tbVolume.Name = "tbVolume";
            this.tbVolume.Size = new System.Drawing.Size(537, 36);
            this.tbVolume.TabIndex = 53;
            this.tbVolume.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbVolume.Value = 5;
            this.tbVolume.ValueChanged += new System.EventHandler(this.tbVolume_ValueChanged);
            // 
            // frmSpeakerVolume
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pnlVolumeControl);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.pbOK);
            this.Controls.Add(this.pbOKClicked);
            this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSpeakerVolume";
            this.Text = "frmVolumeControl";
            this.Deactivate += new System.EventHandler(this.frmVolumeControl_Deactivate);
            this.Load += new System.EventHandler(this.frmVolumeControl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmVolumeControl_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSpeakerVolume_KeyUp);
            this.pnlVolumeControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        // Member Variables
        private bool m_Loaded = false;
        /// <summary>
        /// Becomes true on the first Paint and false on Deactivate, so presses on the exit picture
        /// are ignored until the form has been drawn and after it loses focus.
        /// </summary>
        private bool m_ButtonsAlive = false;
        /// <summary>
        /// The hardware volume read in Load, kept only for comparison in WasVolumeChanged.
        /// </summary>
        private uint m_OldVolume;
        private uint m_Volume;

        // Public Access
        public uint Volume
        {
            get
            {
                return (m_Volume);
            }
            set
            {
                m_Volume = value;
            }
        }

        // Helper Functions
        private bool WasVolumeChanged()
        {
            // Compares against the Load value, so moving the slider away and back to the same step
            // counts as unchanged.
            return (m_Volume == m_OldVolume) ? false : true;
        }

        // Constructor
        public frmSpeakerVolume()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The slider has already set the hardware volume, so Cancel does not restore m_OldVolume;
        /// it only reports that there is no net change.
        /// </summary>
        private void HandleOk()
        {
            if (WasVolumeChanged())
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
            Close();
        }

        // Event Handlers
        #region Windows Layout Event Handlers
        // Event handler override for "pbOK_MouseDown"
        private void pbOk_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbOK.Visible = false;
                pbOKClicked.Visible = true;
                // Refresh redraws at once, so the pressed image shows while the button is held.
                this.Refresh();
            }
        }

        // Event handler override for "pbOK_MouseUp"
        private void pbOk_MouseUp(object sender, MouseEventArgs e)
        {	
            if (m_ButtonsAlive == true)
            {
                pbOK.Visible = true;
                pbOKClicked.Visible = false;
                // Redraws the normal image before HandleOk closes the form.
                this.Refresh();
                HandleOk();
            }
        }

        // Event handler override for "Load"
        private void frmVolumeControl_Load(object sender, System.EventArgs e)
        {

            // Load can run again if the form is shown again, so the bitmaps are created only once.
            if (!m_Loaded)
            {
                Assembly ResourceAssembly = Assembly.GetExecutingAssembly();
                this.pbOK.Image = new Bitmap(ResourceAssembly.GetManifestResourceStream("M3060_Menus.exita.jpg"));
                this.pbOKClicked.Image = new Bitmap(ResourceAssembly.GetManifestResourceStream("M3060_Menus.exitb.jpg"));

                m_Loaded = true;
            }

            // Set initial slider position
            m_Volume = SoundInterface.GetVolume();
            m_OldVolume = m_Volume;
            // When the slider position changes, for example from 5 to 2 for VOLUME_LEVEL2,
            // ValueChanged fires, sets LEVEL2 again and plays the sample. If the slider is already
            // at that step, no event fires.
            switch (m_Volume)
            {
                case (uint)VolumeLevels.VOLUME_OFF:
                    tbVolume.Value = 0;
                    break;
                case (uint)VolumeLevels.VOLUME_LEVEL1:
                    tbVolume.Value = 1;
                    break;
                case (uint)VolumeLevels.VOLUME_LEVEL2:
                    tbVolume.Value = 2;
                    break;
                case (uint)VolumeLevels.VOLUME_LEVEL3:
                    tbVolume.Value = 3;
                    break;
                case (uint)VolumeLevels.VOLUME_LEVEL4:
                    tbVolume.Value = 4;
                    break;
                case (uint)VolumeLevels.VOLUME_LEVEL5:
                    tbVolume.Value = 5;
                    break;
                default:
                    // For an unknown word such as 0x80008000, m_Volume becomes LEVEL5 while
                    // m_OldVolume keeps the raw word, so closing returns OK even if the slider was
                    // never touched.
                    tbVolume.Value = 5;        // Default as the Full Volume
                    m_Volume = (uint)VolumeLevels.VOLUME_LEVEL5;
                    break;
            }
        }

        private void frmVolumeControl_Paint(object sender, PaintEventArgs e)
        {
            m_ButtonsAlive = true;
        }

        private void frmVolumeControl_Deactivate(object sender, EventArgs e)
        {
            m_ButtonsAlive = false;
        }
        #endregion

        private void tbVolume_ValueChanged(object sender, EventArgs e)
        {
            // Pre-Setup a Volume.  This is what's given back to the main control panel.
            switch (tbVolume.Value)
            {
                // The slider range is 0 to 5, so every position has a case; the sample plays after
                // SetVolume so it is heard at the new level.
                case 0:
                    m_Volume = (uint)VolumeLevels.VOLUME_OFF;
                    break;
                case 1:
                    m_Volume = (uint)VolumeLevels.VOLUME_LEVEL1;
                    break;
                case 2:
                    m_Volume = (uint)VolumeLevels.VOLUME_LEVEL2;
                    break;
                case 3:
                    m_Volume = (uint)VolumeLevels.VOLUME_LEVEL3;
                    break;
                case 4:
                    m_Volume = (uint)VolumeLevels.VOLUME_LEVEL4;
                    break;
                case 5:
                    m_Volume = (uint)VolumeLevels.VOLUME_LEVEL5;
                    break;
            }

            SoundInterface.SetVolume(m_Volume);

            // Play a sample sound so the person can hear the sound levels
            SoundInterface.PlaySound(@"\Windows\startup.wav", IntPtr.Zero, (int)SoundInterface.PlaySoundFlags.SND_FILENAME);
        }

        /// <summary>
        /// KeyPreview is on, so the form receives these keys even while the slider has focus.
        /// </summary>
        private void frmSpeakerVolume_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Ok
                e.Handled = true;
                HandleOk();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Cancel
                e.Handled = true;
                // Escape uses the same path as Enter, so its result also depends only on whether
                // the volume changed.
                HandleOk();
            }
        }

    }
}
