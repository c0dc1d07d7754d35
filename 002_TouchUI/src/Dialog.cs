/*
 * Adds a text and a scroll-control flag to Control, with no behavior of its own.
 */
namespace TouchUI
{
	public class Dialog : Control
	{
		public string Text { get; set; }
		public bool HasScrollControl { get; set; }
		
		public Dialog ()
		{
		}
	}
}
