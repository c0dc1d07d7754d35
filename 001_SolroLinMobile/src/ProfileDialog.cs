/*
 * Shows one person's profile full-screen by handing painting, mouse, key and resize input to one
 * detail scroll panel. The model lives in ViewData, and a positive horizontal gesture on mouse
 * release raises the back event.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Mobile.Mvc;
using TouchUI.System.Mobile.Mvc;
using LinkedService.Mobile.ServiceEntities;

using TouchUI;

namespace SolroLin.Mobile
{
    public class ProfileDialog : ViewDialog, IView<Person>
    {
        private ProfileDetailScrollPanel detailScrollPanel;

        public ViewDataDictionary<Person> ViewData { get; set; }
        /// <summary>
        /// Model reads and writes through ViewData, so ViewData must be assigned first or either
        /// accessor throws a NullReferenceException.
        /// </summary>
        public Person Model { get { return ViewData.Model; } set { ViewData.Model = value; } }

        [PublishEvent("OnBack")]
        public event EventHandler OnBackEvent;

        public ProfileDialog()
            : base()
        {
            // Scale and bounds come from the shared Common instance, so the dialog starts out
            // covering the client area.
            this.ScreenFactor = TouchUI.System.Mobile.Mvc.Common.Instance.ScreenFactor;
            this.Rectangle = TouchUI.System.Mobile.Mvc.Common.Instance.ClientRectangle;

            detailScrollPanel = new ProfileDetailScrollPanel();
        }

        public override void Paint(Graphics g)
        {
            // Clearing first keeps earlier frames from showing wherever the panel draws nothing.
            g.Clear(this.BackColor);
            
            detailScrollPanel.Paint(g);
        }

        public override void MouseDown(System.Drawing.Point p)
        {
            detailScrollPanel.MouseDown(new System.Drawing.Point(p.X, p.Y));
        }

        public override void MouseMove(System.Drawing.Point p)
        {
            detailScrollPanel.MouseMove(new System.Drawing.Point(p.X, p.Y));            
        }

        public override void MouseUp(System.Drawing.Point p)
        {
            detailScrollPanel.MouseUp(new System.Drawing.Point(p.X, p.Y));

            // The panel handles the release first so the gesture reflects it; a zero or negative
            // gesture keeps the dialog open.
            if (detailScrollPanel.HorizontalGesture > 0 && this.OnBackEvent != null)
            {
                OnBackEvent(this, EventArgs.Empty);
            }            
        }

        public override void KeyDown(KeyEventArgs e)
        {
            detailScrollPanel.KeyDown(e);
        }

        public override void KeyUp(KeyEventArgs e)
        {
            detailScrollPanel.KeyUp(e);
        }

        public override void Resize(Rectangle r)
        {
            this.Rectangle = r;

            detailScrollPanel.Resize(r);
		}

        private void OnProfileLoaded(object sender, EventArgs e)
        {
            // Gives the panel the current model to display.
            detailScrollPanel.User = Model;            
        }
    }
}
