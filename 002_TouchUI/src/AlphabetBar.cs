using System;
using System.Drawing;
using TouchUI.System.Mobile.Mvc;

namespace TouchUI
{
	/// <summary>
	/// The A-Z jump bar: a strip at the right edge of its rectangle, above the action bar, cut in
	/// 26 equal bands; a tap raises Selected with the band's letter.
	/// </summary>
	public class AlphabetBar : Control
	{
		public Bitmap Image { get; set; }
		public bool BarIsVisible { get; set; }

		public event EventHandler<SelectedEventArgs> Selected;

		/// <summary>The strip; empty while the bar is hidden.</summary>
		public Rectangle Bounds
		{
			get
			{
				if (!BarIsVisible)
					return Rectangle.Empty;
				int width = Image.Width*ScreenFactor;
				return new Rectangle (Rectangle.Right - width, Rectangle.Top, width, Rectangle.Height - Common.Instance.AdjustBottomHeigth);
			}
		}

		public override void Paint (Graphics g)
		{
			if (BarIsVisible)
				g.DrawImage (Image, Bounds);
		}

		public override void MouseUp (Point p)
		{
			Rectangle bounds = Bounds;
			int band = Math.Min (Math.Max ((p.Y - bounds.Top)*26/bounds.Height, 0), 25);
			if (Selected != null)
				Selected (this, new SelectedEventArgs ((char)('A' + band)));
		}

		public override void Resize (Rectangle r)
		{
			Rectangle = r;
		}
	}

	public class SelectedEventArgs : EventArgs
	{
		public SelectedEventArgs (char c)
		{
			Char = c;
		}

		public char Char { get; private set; }
	}
}
