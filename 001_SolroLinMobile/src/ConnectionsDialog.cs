/*
 * Fills a touch-scrolled list with people from the model's connections or its people, with an
 * alphabet bar drawn over it. The load handler clears and refills the list, adds a letter header
 * whenever the last-name initial changes (only for long enough lists), and sets the scroll height.
 * Selecting a person row raises OnProfileSelected, tapping the bar scrolls to a letter, and a
 * horizontal gesture on the list raises OnBackEvent. Model reads and writes ViewData.Model, so
 * ViewData must be assigned first.
 */
using TouchUI;
using System.Mobile.Mvc;
using SolroLin.Mobile.Properties;
using TouchUI.System.Mobile.Mvc;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Collections.ObjectModel;

namespace SolroLin.Mobile
{
    public class ConnectionsDialog : ViewDialog, IView<ConnectionsModel>
    {
        #region Events

        [PublishEvent("OnBack")]
        public event EventHandler                   OnBackEvent;
        [PublishEvent("OnProfileSelected")]
        public event PersonEventHandler             OnProfileSelected;

        #endregion

        #region Members

        ScrollList scrollList;
        AlphabetBar alphabetBar;
        #endregion
            
        #region CTor
        public ConnectionsDialog()
        {
            ScreenFactor = Common.Instance.ScreenFactor;
            Rectangle    = Common.Instance.ClientRectangle;

            // Both children cover the whole client area; the bar is painted after the list, so it
            // lies on top.
            scrollList = new ScrollList { Rectangle      = new Rectangle(0, 0, Rectangle.Width, Rectangle.Height),
                                          ListItemHeight = ConnectionListItem.ItemHeight, 
                                          ScreenFactor   = ScreenFactor,
                                          HighBrush      = Common.Instance.HighBrush,
                                          GrayBrush      = Common.Instance.GrayBrush
            };
   
            alphabetBar                  = new AlphabetBar() { Rectangle = new Rectangle(0, 0, 
                                                                                          Rectangle.Width, 
                                                                                          Rectangle.Height),
                                                               ScreenFactor = ScreenFactor,
                                                               Image        = Resources.bar
            };
            HasScrollControl             = true;
            // Nothing scrolls until the load handler sets the real height.
            scrollList.ScrollHeight      = 0;
            
            scrollList.Selected         += new EventHandler(scrollList_Selected);
            alphabetBar.Selected += new EventHandler<SelectedEventArgs>(alphabetBar_Selected);
        }
        private void alphabetBar_Selected(object sender, SelectedEventArgs e)
        {
            scrollList.MoveToItem(e.Char.ToString());
        }
        
        private void scrollList_Selected(object sender, EventArgs e)
        {           
            // Any line that is not a ConnectionListItem casts to null, so selecting it raises
            // nothing; neither does any selection with no subscriber.
            ConnectionListItem cli = scrollList.ListItems[scrollList.SelectedLine] as ConnectionListItem;

            if (cli!=null && OnProfileSelected!=null)
            {
                OnProfileSelected(this , new PersonEventArgs() 
                { 
                    Person = cli.ContainedItem  as LinkedService.Mobile.ServiceEntities.Person,
                    Id     = cli.Id,
                    Distance =cli.Distance
                });
                
            }
        }
        #endregion
        
        /// <summary>
        /// Starting as a space makes the first person's initial differ, so the first row gets a
        /// header unless the last name starts with a space.
        /// </summary>
        string lastheader = " ";

        private void AddHeader(LinkedService.Mobile.ServiceEntities.Person p)
        {
            // LastName must be non-empty. A header is added only when the initial changes, so
            // Adams, Allen, Baker yields A, Adams, Allen, B, Baker.
            string header = p.LastName[0].ToString().ToUpper();
            if (header.CompareTo(lastheader)!=0)                
                scrollList.ListItems.Add(new HeaderListItem(header.ToUpper()));
            lastheader = header;
        }

        private void OnConnectionsLoaded(object sender, EventArgs e)
        {
            Collection<LinkedService.Mobile.ServiceEntities.Person> l = null;

            scrollList.ListItems.Clear();

            if (Model.ShowConnections)
            {
                l = Model.Connections.Items;           
            }
            else
            {
                l = Model.People.Items;
            }


            // Headers and the alphabet bar are used only when the list is longer than the
            // configured number; if that is 10, eleven people get headers and ten do not.
            bool addHeader = l.Count > ApplicationManager.Configuration.GetItem<int>("",10);

            for (int i = 0; i < l.Count; i++)
            {
                if (addHeader) AddHeader(l[i]);
                                  

                // In connections mode each person object in the model is set to distance 1;
                // otherwise its stored distance is kept.
                l[i].Distance = Model.ShowConnections ? 1 : l[i].Distance;

                // i is the index in the person collection, which falls behind the list line index
                // once headers are inserted.
                scrollList.ListItems.Add(new ConnectionListItem(i, l[i]));
            }
            alphabetBar.BarIsVisible = addHeader;
            // Header rows count at the same height as person rows.
            scrollList.ScrollHeight = (scrollList.ListItemHeight * scrollList.ListItems.Count);

            Cursor.Current = Cursors.Default;
        }
        #region Overrides
        public override void Paint(Graphics g)
        {
            g.Clear(BackColor);
            scrollList.Paint(g);
            alphabetBar.Paint(g);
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
            // A release inside the bar goes only to the bar, so it neither selects a row nor
            // counts as a back gesture.
            if (alphabetBar.Bounds.Inside(p))
            {
                alphabetBar.MouseUp(p);
                return;
            }
            scrollList.MouseUp(p);
            // A positive horizontal gesture found by the list on release raises the back event.
            if (scrollList.HorizontalGesture > 0 && OnBackEvent != null)
                OnBackEvent(this, EventArgs.Empty);
        }
        #endregion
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
            this.Rectangle = r;
            this.scrollList.Resize(r);
            this.alphabetBar.Resize(r);
        }
        #region IView<ConnectionsModel> Members

        public System.Mobile.Mvc.ViewDataDictionary<ConnectionsModel> ViewData
        {
            get;
            set;
        }


        public ConnectionsModel Model
        {
            get { return this.ViewData.Model; }
            set { this.ViewData.Model = value; }
        }
        #endregion
    }
}
