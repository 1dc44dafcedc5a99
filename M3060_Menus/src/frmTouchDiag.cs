/*
 * Touchscreen test screen. Each touch on the form, the title or the instruction panel moves a
 * crosshair image so it is centered on the touch point, and a label beside it shows the point's
 * form coordinates. Touches on the panel and the OK image are converted to form coordinates before
 * LocateTarget places both controls. Pressing the OK image swaps in its pressed picture, and
 * releasing it or pressing Escape closes the form with DialogResult.OK. The swap and the close
 * happen only after the form has painted and while it has not been deactivated.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace M3060_Menus
{
    public partial class frmTouchDiag : Form
    {
        /// <summary>
        /// Set true by each Paint and false on Deactivate. The OK image swaps pictures and closes
        /// the form only while it is true.
        /// </summary>
        private bool m_ButtonsAlive;
        private bool m_Loaded; /// don't reload resources here

        /// <summary>
        /// Half the crosshair size, used to center it on the touch point. Load replaces the default
        /// of 12 with the measured value, which is also 12 for the 24 by 24 image set in the
        /// designer.
        /// </summary>
        private int x_offset = 12;
        private int y_offset = 12;
        
        #region CONSTRUCTOR
        public frmTouchDiag()
        {
            this.InitializeComponent();
        }
        #endregion


        #region FORM EVENTS
        private void frmTouchDiag_Load(object sender, EventArgs e)
        {
            /// To optimize load, only load this form once
            if (m_Loaded == false)
            {
                Assembly _asm = Assembly.GetExecutingAssembly();

                // Resource names are the namespace plus the file name. A name that does not match
                // gives no stream, and building the Bitmap then fails.
                this.pbOk.Image = new Bitmap(_asm.GetManifestResourceStream(
                    "M3060_Menus.exita.jpg"
                    ));
                this.pbOkClicked.Image = new Bitmap(_asm.GetManifestResourceStream(
                    "M3060_Menus.exitb.jpg"
                    ));

                this.x_offset = this.pbTarget.Size.Width / 2;
                this.y_offset = this.pbTarget.Size.Height / 2;

                this.m_Loaded = true;
            }
        }

        private void frmTouchDiag_Paint(object sender, PaintEventArgs e)
        {
            this.m_ButtonsAlive = true;
        }

        private void frmTouchDiag_Deactivate(object sender, EventArgs e)
        {
            this.m_ButtonsAlive = false;
        }
        #endregion

        
        #region UTILS & EVENTS
        private void HandleEscape()
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void pbOk_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.m_ButtonsAlive)
            {
                this.pbOk.Visible = false;
                this.pbOkClicked.Visible = true;
                Refresh();
            }
            // Converts the press from pbOk coordinates to form coordinates. The crosshair moves
            // even while the buttons are inactive.
            this.LocateTarget(
                e.X + this.pbOk.Left,
                e.Y + this.pbOk.Top
                );
        }

        private void pbOk_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.m_ButtonsAlive)
            {
                this.pbOk.Visible = true;
                this.pbOkClicked.Visible = false;

                Refresh();
                HandleEscape();
            }
       }

        void frmTouchDiag_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                HandleEscape();
            }
        }

        private void pnlInstructions_MouseDown(object sender, MouseEventArgs e)
        {
            // The panel sits directly below the title at x 0, so adding the title height converts
            // panel coordinates to form coordinates. The title starts at 0,0 and needs no offset.
            this.LocateTarget(e.X, e.Y + this.lblTitle.Size.Height);
        }

        private void frmTouchDiag_MouseDown(object sender, MouseEventArgs e)
        {
            this.LocateTarget(e.X, e.Y);
        }

        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            this.LocateTarget(e.X, e.Y);
        }

        private void LocateTarget(int x, int y)
        {
            // Centers the crosshair: a touch at (100, 200) with offsets of 12 puts its corner at
            // (88, 188).
            this.pbTarget.Location = new Point(x - this.x_offset, y - this.y_offset);

            this.lblPosition.Text = "(" + x.ToString() + ","
                + y.ToString() + ")";

            Graphics graphics = CreateGraphics();

            Font temp_font = new Font("Tahoma", 12);
            // Measured with the same 12 point Tahoma font the label uses, plus 2 pixels, so the
            // label fits its text.
            int position_display_width = (int)graphics.MeasureString(this.lblPosition.Text, temp_font).Width + 2;

            temp_font.Dispose();
            graphics.Dispose();
            this.lblPosition.Width = position_display_width;

            int place_x;
            int place_y;

            // On the right half of the screen the label goes left of the crosshair; otherwise it
            // goes right of it, keeping it on screen.
            if (x > (Screen.PrimaryScreen.Bounds.Width / 2))
            {
                place_x = x - this.x_offset - position_display_width;

                // The label lines up with the crosshair top, with two exceptions. Within y_offset
                // of the top it moves down by half the offset, 6 for 12. Within one label height
                // of the working area's bottom, it ends at the touch point.
                if (y < this.y_offset)
                {
                    place_y = y + (this.y_offset >> 1);
                }
                else if (y > (Screen.PrimaryScreen.WorkingArea.Height - this.lblPosition.Height))
                {
                    place_y = y - this.lblPosition.Height;
                }
                else
                {
                    place_y = y - this.y_offset;
                }
            }
            else
            {
                place_x = x + this.x_offset;
                if (y < this.y_offset)
                {
                    place_y = y + (this.y_offset >> 1);
                }
                else if (y > (Screen.PrimaryScreen.WorkingArea.Height - this.lblPosition.Height))
                {
                    place_y = y - this.lblPosition.Height;
                }
                else
                {
                    place_y = y - this.y_offset;
                }
            }

            // Both are brought to the front so the panel and the title do not cover them.
            this.pbTarget.BringToFront();
            this.lblPosition.Location = new Point(place_x, place_y);

            this.lblPosition.BringToFront();
        }
        #endregion
    }
}
