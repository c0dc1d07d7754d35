using System;
using System.Drawing;
using System.Windows.Forms;

namespace TouchUI.System.Mobile.Mvc
{
    /// <summary>
    /// What every screen shares: the screen's size and scale, the bitmaps the main window paints
    /// from, and the fonts, brushes and pens, rebuilt by UpdateZoom.
    /// </summary>
    public class Common
    {
        private static Common instance;
        private Rectangle clientRectangle;

        private Common()
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                ScreenFactor = Math.Max(1, (int)Math.Round(g.DpiX / 96f));
            ClientRectangle = Screen.PrimaryScreen.WorkingArea;
            FontBrush = new SolidBrush(Color.Black);
            HighTextBrush = new SolidBrush(SystemColors.HighlightText);
            HighBrush = new SolidBrush(SystemColors.Highlight);
            GrayBrush = new SolidBrush(Color.Silver);
            BlueBrush = new SolidBrush(Color.FromArgb(0, 102, 153));
            HeadBrush = new SolidBrush(Color.DimGray);
            Pen2 = new Pen(Color.Black, 2);
            HighTextPen2 = new Pen(SystemColors.HighlightText, 2);
            UpdateZoom();
        }

        public static Common Instance
        {
            get { return instance ?? (instance = new Common()); }
        }

        /// <summary>1 at 96 dpi, 2 at 192 dpi.</summary>
        public int ScreenFactor { get; private set; }

        /// <summary>Each step lower makes the fonts one point larger, once UpdateZoom runs.</summary>
        public int ZoomFactor { get; set; }

        /// <summary>The height of the action bar at the bottom of the main window.</summary>
        public int AdjustBottomHeigth { get; set; }

        /// <summary>The smallest list row: one that fits the 40 x 40 photo.</summary>
        public int MinimumItemHeight
        {
            get { return 40; }
        }

        /// <summary>Setting it sizes the paint bitmaps to it.</summary>
        public Rectangle ClientRectangle
        {
            get { return clientRectangle; }
            set
            {
                clientRectangle = value;
                PaintBitmap = new Bitmap(Math.Max(1, value.Width), Math.Max(1, value.Height));
                PaintCopyBitmap = new Bitmap(Math.Max(1, value.Width), Math.Max(1, value.Height));
            }
        }

        public Bitmap PaintBitmap { get; private set; }
        public Bitmap PaintCopyBitmap { get; private set; }

        public Font Font { get; private set; }
        public Font SubFont { get; private set; }
        public Font SmallFont { get; private set; }
        public Font SmallBoldFont { get; private set; }

        public Brush FontBrush { get; private set; }
        public Brush HighTextBrush { get; private set; }
        public Brush HighBrush { get; private set; }
        public Brush GrayBrush { get; private set; }
        public Brush BlueBrush { get; private set; }
        public Brush HeadBrush { get; private set; }
        public Pen Pen2 { get; private set; }
        public Pen HighTextPen2 { get; private set; }

        public void UpdateZoom()
        {
            Font = ZoomedFont(9, FontStyle.Regular);
            SubFont = ZoomedFont(9, FontStyle.Bold);
            SmallFont = ZoomedFont(8, FontStyle.Regular);
            SmallBoldFont = ZoomedFont(8, FontStyle.Bold);
        }

        private Font ZoomedFont(float size, FontStyle style)
        {
            return new Font(FontFamily.GenericSansSerif, Math.Max(1, size - ZoomFactor), style);
        }

        /// <summary>The text where it fits the width on one line, else cut and ended with "...".</summary>
        public string TruncateOneLine(Graphics g, string text, Font font, int width)
        {
            if (text == null)
                return string.Empty;
            if (g.MeasureString(text, font).Width <= width)
                return text;
            string cut = text;
            while (cut.Length > 0 && g.MeasureString(cut + "...", font).Width > width)
                cut = cut.Substring(0, cut.Length - 1);
            return cut + "...";
        }
    }

    public enum PropagateAction
    {
        None,
        ZoomChosen,
        ZoomIn,
        ZoomOut,
        Paint,
        MouseDown,
        MouseMove,
        MouseUp,
        KeyDown,
        KeyUp,
        Resize
    }

    public class PropagateEventArgs : EventArgs
    {
        public PropagateEventArgs(PropagateAction action)
            : this(action, EventArgs.Empty)
        {
        }

        public PropagateEventArgs(PropagateAction action, EventArgs args)
        {
            Action = action;
            Args = args;
        }

        public PropagateAction Action { get; private set; }
        public EventArgs Args { get; private set; }
    }

    public delegate void PropagateEventHandler(object sender, PropagateEventArgs e);
}
