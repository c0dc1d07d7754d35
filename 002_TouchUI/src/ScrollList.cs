/*
 * ScrollList draws ListItems in fixed-height rows offset by ScrollTop, and turns taps and the Up,
 * Down and Enter keys into SelectedLine and a Selected event. Each painted row gets its Rectangle
 * and Selected flag set just before its own Paint, which HeaderListItem uses to draw a centered
 * letter header.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using TouchUI.System.Mobile.Mvc;

namespace TouchUI
{
	public class ScrollList : ScrollControl
	{
		public List<ScrollListItem> ListItems { get; set; }
		public int ListItemHeight { get; set; }
		public Brush HighBrush { get; set; }
		public Brush GrayBrush { get; set; }
		public int SelectedLine { get; set; }
		
		public ScrollList ()
		{
			this.ListItems = new List<ScrollListItem> ();
			SelectedLine = -1;
		}

		public event EventHandler Selected;

		protected virtual void OnSelected (EventArgs e)
		{
			if (this.Selected != null)
			   this.Selected (this, e);
		}
		
		public override void Paint (Graphics g)
		{
			DoAutomaticMotion();
			
			// ListItemHeight must be nonzero. With ScrollTop -130 and rows of 40, drawing starts
			// at row 3 and spans the rows that fit plus two, capped by the count.
			int firstLine = Math.Max (-(this.ScrollTop/ListItemHeight), 0);
			int lastLine = Math.Min (firstLine+(this.Rectangle.Height/ListItemHeight + 2), this.ListItems.Count) ;
						
			for (int i=firstLine; i<lastLine; i++)
			{
				if (i == SelectedLine)
				{
					this.ListItems[i].Selected = true;	
				   g.FillRectangle (this.HighBrush, new Rectangle (0, 
       	                                   this.Rectangle.Top + this.ListItemHeight*i + this.ScrollTop, 
				                               this.Rectangle.Width, 
				                               this.ListItemHeight));
				}
				else
				{
					this.ListItems[i].Selected = false;
					// Unselected odd rows get a gray band; even rows keep the background.
					if (i%2 == 1)
			         g.FillRectangle (this.GrayBrush, new Rectangle (0, 
			                                   this.Rectangle.Top + this.ListItemHeight*i + this.ScrollTop, 
					                             this.Rectangle.Width, 
			                                   this.ListItemHeight));
				}
					
            this.ListItems[i].Rectangle = new Rectangle (0, 
           	                                   this.Rectangle.Top + this.ListItemHeight*i + this.ScrollTop, 
			                                     this.Rectangle.Width, 
	                                             this.ListItemHeight);
			   this.ListItems[i].Paint (g);
		   }
		}
		
		public override void MouseUp (Point p)
		{
			base.MouseUp(p);
			if (PointSelected)
			{
				// The list's own top offset is subtracted, as in Paint.
				int line = p.Y - this.Rectangle.Top - this.ScrollTop;
				// A tap exactly at the first row's top gives 0 and is ignored. With Top 20,
				// ScrollTop -100 and a tap at y 70, line is 150 and row 3 is chosen.
				if (line > 0 && line < this.ListItemHeight*this.ListItems.Count)
				{
					int selectedLine = line/this.ListItemHeight;
				   this.SelectedLine = selectedLine;
					this.OnSelected (EventArgs.Empty);
				}
			}
		}
			
			
		
		public override void KeyUp (KeyEventArgs e)
		{
			base.KeyUp(e);
			
			bool selected = false;
			if (e.KeyCode == Keys.Up && SelectedLine > 0)
			{
				SelectedLine--;
				selected = true;
			}
			if (e.KeyCode == Keys.Down && SelectedLine < this.ListItems.Count-1)
			{
				SelectedLine++;
				selected = true;
			}
			
			if (selected)
			{
				// Scrolls just enough to bring the new row into view, first against the top, then
				// against the bottom edge.
				int onScreenTop = ListItemHeight*SelectedLine + ScrollTop;
				if (onScreenTop < 0)
				{
					ScrollTop -= onScreenTop;
				}
				
				int onScreenBottom = ListItemHeight*SelectedLine + ListItemHeight + ScrollTop;
				if (onScreenBottom > (this.Rectangle.Height - this.Rectangle.Top))
					ScrollTop += (this.Rectangle.Height - this.Rectangle.Top - onScreenBottom);
			}
			
			if (e.KeyCode == Keys.Enter && SelectedLine > -1)
				OnSelected (EventArgs.Empty);

			// The key counts as handled whatever it was.
			e.Handled = true;
		}

		/// <summary>
		/// Scrolls so that the header row with that text is at the top, as far as the list's end
		/// allows; nothing when there is none.
		/// </summary>
		public void MoveToItem (string text)
		{
			int line = ListItems.FindIndex (item => item is HeaderListItem && ((HeaderListItem)item).Text == text);
			if (line < 0)
				return;
			// Row 5 of 40 px wants -200, but with height 300 and ScrollHeight 400 the limit is
			// -100, so the list stops at its end.
			ScrollTop = Math.Max (-ListItemHeight*line, Math.Min (0, Rectangle.Height - ScrollHeight));
		}
	}
	
	public class ScrollListItem : Control
	{
		public bool Selected { get; set; }
		/// <summary>The person or update that the row shows.</summary>
		public object ContainedItem { get; set; }
		public int Height { get; set; }
		
		public ScrollListItem ()
		{
		}
	}

	/// <summary>A letter header row.</summary>
	public class HeaderListItem : ScrollListItem
	{
		public string Text { get; private set; }

		public HeaderListItem (string text)
		{
			Text = text;
		}

		public override void Paint (Graphics g)
		{
			g.FillRectangle (Common.Instance.BlueBrush, Rectangle);
			// The text sits 10 px, scaled by ScreenFactor, from the left and is centered
			// vertically in the row.
			g.DrawString (Text, Common.Instance.SubFont, Brushes.White, Rectangle.Left + 10*Common.Instance.ScreenFactor,
			              Rectangle.Top + (Rectangle.Height - Common.Instance.SubFont.Height)/2);
		}
	}
}
