/*
 * Draws a label-like control itself instead of using a stock label. Each property setter stores
 * its value and calls Invalidate, so the next OnPaint redraws the border, edit marker and text
 * from the stored fields. OnPaint creates its pen, brushes and font copy on every paint and
 * disposes them at the end.
 */
using System.Drawing;
using System.Windows.Forms;

namespace M3060.Controls.ClickableLabel
{
    /// <summary>
    /// Summary description for Label.
    /// </summary>
    public class Label : Control
    {
        /// <summary>
        /// Defaults to BorderStyle.None, the enum's zero value, so no border is drawn until the
        /// property is set.
        /// </summary>
        private BorderStyle borderStyle;
        private ContentAlignment textAlignment = ContentAlignment.TopLeft;
        private Color backgroundColor = Color.LightSteelBlue;
        private Color foregroundColor = Color.Blue;
        /// <summary>
        /// Defaults to false; when true, OnPaint adds a red triangle in the top-left corner.
        /// </summary>
        private bool editable;

        public Label() { }

        public BorderStyle BorderStyle
        {
            get 
            {
                return this.borderStyle;
            }
            set
            {
                this.borderStyle = value;
                Invalidate();
            }
        }

        public ContentAlignment TextAlignment
        {
            get 
            {
                return this.textAlignment;
            }
            set
            {
                this.textAlignment = value;
                Invalidate();
            }
        }

        public bool Editable
        {
            get
            {
                return this.editable;
            }
            set
            {
                this.editable = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics draw = pe.Graphics;

            Pen renderborder = new Pen(Color.Black);
            SolidBrush drawbrush = new SolidBrush(this.ForeColor);
            SolidBrush draweditbrush = new SolidBrush(Color.Red);  // this color is hard-coded as red  
            Point[] corners = new Point[3];
            // A separate copy of the control's font, so disposing it at the end of the paint
            // leaves the control's own Font untouched.
            Font f = new Font(Font.Name, Font.Size, Font.Style);

            // draw the border
            if (this.BorderStyle == BorderStyle.FixedSingle) 
            { 
                // Width - 1 and Height - 1 are needed because DrawRectangle covers width + 1
                // pixels; a 100-wide control gets its frame on pixels 0 through 99.
                draw.DrawRectangle(renderborder, 0, 0, Width - 1, Height - 1); 
            }

            else if (this.BorderStyle == BorderStyle.Fixed3D)
            {
                draw.DrawRectangle(renderborder, 0, 0, Width - 1, Height - 1);
            }

            // draw a 5 pixel red corner if the field is editable
            if (this.editable == true)
            {
                // The points (0,0), (5,0) and (0,5) form a right triangle that fills the top-left
                // 5-by-5 pixels.
                corners[0] = new Point(0, 0);
                corners[1] = new Point(5, 0);
                corners[2] = new Point(0, 5);
                draw.FillPolygon(draweditbrush, corners);
            }

            // measure the string based on graphics, font
            SizeF textsize = draw.MeasureString(Text, f);

            // draw the string based on the alignment
            switch (this.textAlignment)
            {
                // Only the three Top alignments draw text, so any other ContentAlignment value
                // leaves the text undrawn. All three centre the text vertically: Height 30 with
                // text 14 high gives y = 8.
                case ContentAlignment.TopCenter:
                    // x = (Width - text width) / 2, so Width 100 with text 40 wide gives x = 30.
                    draw.DrawString(this.Text, f, drawbrush, (Width - textsize.Width) / 2, (Height - textsize.Height)/2);
                    break;
                case ContentAlignment.TopLeft:
                    // A 2-pixel inset from the left edge keeps the text off the border line.
                    draw.DrawString(this.Text, f, drawbrush, 2, (Height - textsize.Height) / 2);
                    break;
                case ContentAlignment.TopRight:
                    // The right edge minus the text width minus the same 2-pixel inset: Width 100
                    // with text 40 wide gives x = 58.
                    draw.DrawString(this.Text, f, drawbrush, Width - textsize.Width - 2, (Height - textsize.Height) / 2);
                    break;
            }

            renderborder.Dispose();
            drawbrush.Dispose();
            draweditbrush.Dispose();
            f.Dispose();
        }
    }
}
