/*
 * Windows Forms pieces and drawing helpers for the views. ViewTextBox wraps a borderless multiline
 * TextBox in a 4-pixel frame of its own BackColor. It forwards that box's text, colours and focus
 * events, and turns Enter into EnterPressed when something listens. GraphicsExtensions measures
 * wrapped text, draws filled rounded rectangles and hit-tests points.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TouchUI.System.Mobile.Mvc
{
    /// <summary>A plain clickable area of the forms.</summary>
    public class ImageButton : global::System.Windows.Forms.Control
    {
    }

    /// <summary>
    /// A text box in a frame of its BackColor. Its focus events are the inner box's, and Enter
    /// raises EnterPressed, in place of a line break, where something listens to it.
    /// </summary>
    public class ViewTextBox : global::System.Windows.Forms.Control
    {
        /// <summary>
        /// The inner box has no border, so the outer control's BackColor shows as the frame around
        /// it.
        /// </summary>
        private readonly TextBox textBox = new TextBox { Multiline = true, AcceptsReturn = true, BorderStyle = BorderStyle.None };

        public ViewTextBox()
        {
            // The outer control does not take focus itself; focus goes to the inner box, whose
            // focus events are raised again as this control's.
            SetStyle(ControlStyles.Selectable, false);
            Controls.Add(textBox);
            textBox.GotFocus += (sender, e) => OnGotFocus(e);
            textBox.LostFocus += (sender, e) => OnLostFocus(e);
            textBox.KeyPress += textBox_KeyPress;
        }

        public event EventHandler EnterPressed;

        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        public Color TextBackColor
        {
            get { return textBox.BackColor; }
            set { textBox.BackColor = value; }
        }

        public Color TextForeColor
        {
            get { return textBox.ForeColor; }
            set { textBox.ForeColor = value; }
        }

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // With no EnterPressed handler, Enter is left unhandled and the box keeps the line
            // break.
            if (e.KeyChar == '\r' && EnterPressed != null)
            {
                // Marking the key handled stops the '\r' from reaching the text.
                e.Handled = true;
                EnterPressed(this, EventArgs.Empty);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // There is a 4-pixel margin on each side. For example, a 100 x 30 control puts the box
            // at 4,4 with a size of 92 x 22. Max keeps a control smaller than 8 pixels from giving
            // a negative size.
            textBox.Bounds = new Rectangle(4, 4, Math.Max(0, Width - 8), Math.Max(0, Height - 8));
        }
    }

    public static class GraphicsExtensions
    {
        /// <summary>The size of the text wrapped to the rectangle's width.</summary>
        public static Size MeasureString(this Graphics g, string text, Font font, RectangleF layout)
        {
            // Text wraps at the layout width cut to an int, so 120.7 gives 120. Ceiling rounds the
            // measured size up to whole pixels.
            return Size.Ceiling(g.MeasureString(text, font, (int)layout.Width));
        }

        /// <summary>
        /// Corner is the size of each corner arc's ellipse, not a radius. The arcs run clockwise
        /// from top-left, and CloseFigure joins them with the straight edges. The shape is filled
        /// before the outline is drawn, so the fill does not cover the pen.
        /// </summary>
        public static void DrawRoundedRectangle(Graphics g, Pen pen, Color fill, Rectangle r, Size corner)
        {
            using (var path = new GraphicsPath())
            using (var brush = new SolidBrush(fill))
            {
                path.AddArc(r.Left, r.Top, corner.Width, corner.Height, 180, 90);
                path.AddArc(r.Right - corner.Width, r.Top, corner.Width, corner.Height, 270, 90);
                path.AddArc(r.Right - corner.Width, r.Bottom - corner.Height, corner.Width, corner.Height, 0, 90);
                path.AddArc(r.Left, r.Bottom - corner.Height, corner.Width, corner.Height, 90, 90);
                path.CloseFigure();
                g.FillPath(brush, path);
                g.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Left and top edges count as inside; right and bottom edges do not.
        /// </summary>
        public static bool Inside(this Rectangle r, Point p)
        {
            return r.Contains(p);
        }
    }
}
