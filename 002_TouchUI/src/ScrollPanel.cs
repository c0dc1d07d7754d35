/*
 * ScrollPanel only advances scroll motion once per paint and draws nothing.
 */
using System.Drawing;

namespace TouchUI
{
	public class ScrollPanel : ScrollControl
	{
		public ScrollPanel ()
		{
		}
		
		public override void Paint (Graphics g)
		{
			this.DoAutomaticMotion ();
		}
	}
}
