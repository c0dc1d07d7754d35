/*
 * Control holds bounds, a scale factor and a back color, with empty virtual paint and input hooks
 * for subclasses to override. ScrollControl turns vertical drags into changes of ScrollTop, and
 * each DoAutomaticMotion call moves it on by a decaying fling or pulls it back toward the edges.
 * renderLockFlag links the two, so at most one drag step applies between motion steps, and motion
 * only advances while something keeps calling DoAutomaticMotion, as the subclasses' Paint does.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TouchUI
{
	public class Control
	{
		public Rectangle Rectangle { get; set; }
		public int ScreenFactor { get; set; }
		public Color BackColor { get; set; }
		
		public Control ()
		{
			this.BackColor = SystemColors.Window;
		}
		
		public virtual void Paint (Graphics g)
		{
		}
		
		public virtual void MouseDown (Point p)
		{
		}

		public virtual void MouseMove (Point p)
		{
		}
		
		public virtual void MouseUp (Point p)
		{
		}
		
		public virtual void Resize (Rectangle r)
		{
		}
		
		public virtual void KeyDown (KeyEventArgs e)
		{
		}
		
		public virtual void KeyUp (KeyEventArgs e)
		{
		}
	}

	public class ScrollControl : Control
	{
		public int ScrollTop { get; set; }
		public int ScrollHeight { get; set; }
		public bool PointSelected { get; set; }
		public int HorizontalGesture { get; set; }
		
		private Point mouseDownPoint;
		private bool mouseIsDown;
		private Point previousPoint = Point.Empty;
		private int draggedDistance;
	
		// adjustable
		private bool renderLockFlag;
		private float snapBackFactor = 0.4f;
		private float dragDistanceFactor = 25f;
		private float maxVelocity = 500f;
		private float deaccelerationFactor = 0.9f;
		private float borderDeaccelerationFactor = 0.5f;
		/// <summary>
		/// Turns velocity into a pixel step per motion call: a velocity of 450 moves 144 px.
		/// </summary>
		private float elapsedTime = 0.32f;

		private float velocity;

		public ScrollControl ()
		{
			this.ScrollTop = 0;
			this.ScrollHeight = 0;
			this.PointSelected = false;
		}
		
		public override void MouseDown (Point p)
		{
			this.mouseIsDown = true;
			// A touch stops the fling under way.
			this.velocity = 0;
			this.mouseDownPoint = p;
			this.previousPoint = this.mouseDownPoint;		
		}
		
		public override void MouseMove (Point p)
		{ 
			if (!this.mouseIsDown)
				return;
				
			if (!renderLockFlag)
			{
				renderLockFlag = true;	
				int distance = p.Y - previousPoint.Y;
				// Only the latest step is kept, so the fling speed comes from the last move, not
				// the whole drag.
				draggedDistance = distance;
				this.scroll (distance);				
				previousPoint = p;
			}
		}

		public override void MouseUp (Point p)
		{
			if (!this.mouseIsDown)
				return;
		
			if (renderLockFlag)
			{
				// The last step times 25, clamped to ±500: a 30 px step gives 750, cut to 500.
				this.velocity = Math.Min ((Math.Max (this.dragDistanceFactor*this.draggedDistance, -this.maxVelocity)), this.maxVelocity);	
				this.draggedDistance = 0;
				this.DoAutomaticMotion ();
			}
			
			// A release within 5 px vertically of the press, and not a swipe, counts as a tap.
			PointSelected = Math.Abs (p.Y - mouseDownPoint.Y) < 5 && Math.Abs (this.mouseDownPoint.X - p.X) <= 50;
			// More than 50 px sideways is reported as a signed distance, positive when the finger
			// moved left.
			if (Math.Abs (this.mouseDownPoint.X - p.X) > 50)
				HorizontalGesture = this.mouseDownPoint.X - p.X;
			else
				HorizontalGesture = 0;
				
			mouseIsDown = false;
		}
		
		public virtual void DoAutomaticMotion ()
		{
			this.renderLockFlag = false;
			
			if (!this.mouseIsDown)
			{
				this.velocity*=deaccelerationFactor;
				// Past either edge, with the content top below the top or its bottom above the
				// height, the fling is halved again.
				if (this.ScrollTop > 0 || (this.ScrollTop + this.ScrollHeight) < this.Rectangle.Height)
					this.velocity*=borderDeaccelerationFactor;
					
				float position = this.elapsedTime*this.velocity;

				// Below one pixel the fling is spent and snap-back takes over: ScrollTop 10 moves
				// by -4 to 6, then by -2, at least 1 px per call.
				if (Math.Abs (position) >= 1.0f)
               {
               	this.scroll ((int)position);
	               return;
                }
             	else
             	{
						// snap back to border
						if (ScrollTop != 0)
						{
							if (ScrollTop > 0)
							{
						   	this.scroll (-Math.Max (1, (int)(this.snapBackFactor*this.ScrollTop)));
						   	return;
							}
							else
							{
								// Taller content has its bottom pulled down to the bottom edge;
								// shorter content has its top pulled back to zero.
								if (ScrollHeight > this.Rectangle.Height)
								{
									int onscreenBottom = this.ScrollTop + this.ScrollHeight + this.Rectangle.Top;
									if (onscreenBottom < this.Rectangle.Height)
									{
										this.scroll (Math.Max (1, (int)(this.snapBackFactor*(this.Rectangle.Height - onscreenBottom))));
										return;
									}
								}
								else
									this.scroll (Math.Max (1, -(int)(this.snapBackFactor*this.ScrollTop)));
							}
						}
             	}
            }
		}
		
		void scroll (int offset)
		{
			if (offset == 0)
				return;
						
			ScrollTop += offset;
		}
	}
}
