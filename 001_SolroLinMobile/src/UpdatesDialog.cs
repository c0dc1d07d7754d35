/*
 * Shows the Updates model as a scroll list with one row per update, each row built by
 * UpdateItemFactory from the update's index and data. The main window's paint, touch, keys and
 * resize reach the overrides, which pass them on to the scroll list. A tapped row raises
 * OnProfileSelected with that row's person, id, distance and people. A horizontal swipe raises
 * OnBackEvent when the touch is released. OnUpdatesLoaded rebuilds the rows from Model and needs
 * ViewData to be set first.
 */
using TouchUI;
using System.Mobile.Mvc;
using TouchUI.System.Mobile.Mvc;
using LinkedService.Mobile.ServiceEntities;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace SolroLin.Mobile
{
    /// <summary>
    /// The network updates, one row each, drawn by the item of the update's type.
    /// </summary>
    public class UpdatesDialog : ViewDialog, IView<Updates>
    {
        #region Events

        [PublishEvent("OnBack")]
        public event EventHandler                   OnBackEvent;
        [PublishEvent("OnProfileSelected")]
        public event PersonEventHandler             OnProfileSelected;

        #endregion

        #region Members

        ScrollList scrollList;
        #endregion

        #region CTor
        public UpdatesDialog()
        {
            // These are read from Common before the list is built, because the list copies the
            // dialog's size and scale.
            ScreenFactor = Common.Instance.ScreenFactor;
            Rectangle    = Common.Instance.ClientRectangle;

            // The list fills the whole dialog from its own origin 0,0, with every row
            // UpdateListItem.ItemHeight tall.
            scrollList = new ScrollList { Rectangle      = new Rectangle(0, 0, Rectangle.Width, Rectangle.Height),
                                          ListItemHeight = UpdateListItem.ItemHeight,
                                          ScreenFactor   = ScreenFactor,
                                          HighBrush      = Common.Instance.HighBrush,
                                          GrayBrush      = Common.Instance.GrayBrush
            };
            HasScrollControl             = true;
            // The scroll height stays zero until OnUpdatesLoaded adds rows and sets it.
            scrollList.ScrollHeight      = 0;

            scrollList.Selected         += new EventHandler(scrollList_Selected);
        }

        /// <summary>
        /// A row that stands for several people (connections, recommendations) passes them on
        /// too, so the people list opens in place of the profile.
        /// </summary>
        private void scrollList_Selected(object sender, EventArgs e)
        {
            // A row that is not an UpdateListItem gives null here, and then no event is raised.
            UpdateListItem uli = scrollList.ListItems[scrollList.SelectedLine] as UpdateListItem;

            if (uli != null && OnProfileSelected != null)
            {
                // Person is null when the row's item is not a Person, but Id, Distance and People
                // still go out.
                OnProfileSelected(this, new PersonEventArgs()
                {
                    Person   = uli.ContainedItem as Person,
                    Id       = uli.Id,
                    Distance = uli.Distance,
                    People   = uli.People
                });
            }
        }
        #endregion

        private void OnUpdatesLoaded(object sender, EventArgs e)
        {
            // The old rows are cleared first so that a reload does not append to them.
            scrollList.ListItems.Clear();

            for (int i = 0; i < Model.Items.Count; i++)
                scrollList.ListItems.Add(UpdateItemFactory.Create(i, Model.Items[i]));

            // The scroll height is the full height of all rows. For example, 10 rows of height 60
            // give 600.
            scrollList.ScrollHeight = (scrollList.ListItemHeight * scrollList.ListItems.Count);

            Cursor.Current = Cursors.Default;
        }
        #region Overrides
        public override void Paint(Graphics g)
        {
            // The whole surface is cleared with BackColor before the list draws over it.
            g.Clear(BackColor);
            scrollList.Paint(g);
        }
        public override void MouseDown(Point p)
        {
            scrollList.MouseDown(p);
        }
        public override void MouseMove(Point p)
        {
            scrollList.MouseMove(p);
        }
        public override void MouseUp(Point p)
        {
            // The list handles the release first, so HorizontalGesture describes this touch. Only
            // a positive value goes back.
            scrollList.MouseUp(p);

            if (scrollList.HorizontalGesture > 0 && this.OnBackEvent != null)
            {
                OnBackEvent(this, EventArgs.Empty);
            }
        }
        public override void KeyDown(KeyEventArgs e)
        {
            scrollList.KeyDown(e);
        }

        public override void KeyUp(KeyEventArgs e)
        {
            this.scrollList.KeyUp(e);
        }
        public override void Resize(System.Drawing.Rectangle r)
        {
            // The dialog and the list take the same rectangle, so the list keeps filling the
            // dialog.
            this.Rectangle = r;
            this.scrollList.Resize(r);
        }
        #endregion
        #region IView<Updates> Members

        /// <summary>
        /// This hides ViewDialog's ViewData and is null until set, so Model cannot be read or
        /// written before it.
        /// </summary>
        public new ViewDataDictionary<Updates> ViewData
        {
            get;
            set;
        }

        public Updates Model
        {
            get { return this.ViewData.Model; }
            set { this.ViewData.Model = value; }
        }
        #endregion
    }
}
