/*
 * Tests ScrollControl motion and ScrollList selection by calling their mouse, key and motion
 * methods directly, without the app.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TouchUI;
using Xunit;

public class TouchUITests
{
    [Fact]
    public void FlingSpeedIsClampedAndTheContentSnapsBackToItsEdges()
    {
        // A 100-high view over 1000 of content gives a ScrollTop range of -900 to 0.
        var control = new ScrollControl { Rectangle = new Rectangle(0, 0, 100, 100), ScrollHeight = 1000 };
        control.MouseDown(new Point(0, 500));
        control.MouseMove(new Point(0, 470));
        control.MouseUp(new Point(0, 470));
        control.DoAutomaticMotion();
        // -30 dragged, then 0.32 x 0.9 x -500 (25 x -30 = -750 clamped to -500) in the next frame.
        Assert.Equal(-174, control.ScrollTop);
        // A press and release without movement gives no speed, so the next frame leaves ScrollTop
        // unchanged.
        control.MouseDown(new Point(0, 300));
        control.MouseUp(new Point(0, 300));
        control.DoAutomaticMotion();
        Assert.Equal(-174, control.ScrollTop);

        // Starts 100 past the top edge; one frame pulls it to 60 and later frames settle it at 0.
        control = new ScrollControl { Rectangle = new Rectangle(0, 0, 100, 100), ScrollHeight = 1000, ScrollTop = 100 };
        control.DoAutomaticMotion();
        Assert.Equal(60, control.ScrollTop);
        for (int i = 0; i < 50; i++)
            control.DoAutomaticMotion();
        Assert.Equal(0, control.ScrollTop);

        // -950 is 50 past the bottom edge of -900.
        control.ScrollTop = -950;
        for (int i = 0; i < 50; i++)
            control.DoAutomaticMotion();
        Assert.Equal(-900, control.ScrollTop);
    }

    [Fact]
    public void ListSelectsByTapAndArrowKeysAndRaisesSelected()
    {
        // Ten rows of 20 in a 100-high view, so the lowest ScrollTop is -100.
        var list = new ScrollList { Rectangle = new Rectangle(0, 0, 100, 100), ListItemHeight = 20 };
        list.ListItems.AddRange(Enumerable.Range(0, 10).Select(i => new ScrollListItem()));
        int selected = 0;
        list.Selected += (sender, e) => selected++;

        // y 45 falls in row 2 (45 / 20), and the tap raises Selected once.
        list.MouseDown(new Point(5, 45));
        list.MouseUp(new Point(5, 45));
        Assert.Equal(2, list.SelectedLine);
        Assert.Equal(1, selected);

        // A 20-pixel move between press and release counts as a drag, so neither the selection nor
        // the count changes.
        list.MouseDown(new Point(5, 45));
        list.MouseMove(new Point(5, 65));
        list.MouseUp(new Point(5, 65));
        Assert.Equal(2, list.SelectedLine);
        Assert.Equal(1, selected);

        list.ScrollTop = 0;
        for (int i = 0; i < 9; i++)
            list.KeyUp(new KeyEventArgs(Keys.Down));
        // Nine Down presses from row 2 stop at the last row, 9, and scroll it into view at the
        // bottom edge.
        Assert.Equal(9, list.SelectedLine);
        Assert.Equal(-100, list.ScrollTop);
        list.KeyUp(new KeyEventArgs(Keys.Enter));
        Assert.Equal(2, selected);
        for (int i = 0; i < 12; i++)
            list.KeyUp(new KeyEventArgs(Keys.Up));
        // Twelve Up presses stop at row 0 and scroll back to the top.
        Assert.Equal(0, list.SelectedLine);
        Assert.Equal(0, list.ScrollTop);

        // Hit testing is relative to the rectangle's top, so y 45 is now 25 into the list, row 1.
        list.Rectangle = new Rectangle(0, 20, 100, 100);
        list.MouseDown(new Point(5, 45));
        list.MouseUp(new Point(5, 45));
        Assert.Equal(1, list.SelectedLine);
    }
}
