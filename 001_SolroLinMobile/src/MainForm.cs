/*
 * Hosts the application's main touch screen. It forwards pointer, key, resize and paint activity
 * to subscribers of OnPropagateEvent, and turns menu and action-menu choices into named actions
 * written to ViewData["Action"] and announced through OnViewStateChanged. A 40 ms timer repaints
 * the form and keeps requesting "Permission" until OnUpdateView reports it, then requests
 * "Authenticate" once. Painting draws shared bitmaps from Common.Instance, sliding the previous
 * frame out while animationLeft is non-zero, then draws the action menu on top. Taps inside the
 * action menu stay with it, and an Up or Down press followed by F20 forms a zoom chord that
 * changes Common.Instance.ZoomFactor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Mobile.Mvc;
using LinkedService.Mobile;
using TouchUI.System.Mobile.Mvc;

namespace SolroLin.Mobile
{
    public class MainForm : ViewForm, IView
    {

        #region Event handlers

        /// <summary>
        /// Backing delegate for OnPropagateEvent; Propagate invokes it only when at least one
        /// handler is attached.
        /// </summary>
        event PropagateEventHandler propagateEvent;
        [PublishEvent("OnPropagateEvent")]
        public event PropagateEventHandler OnPropagateEvent
        {
            add { propagateEvent += value; }
            remove { propagateEvent -= value; }
        }

        #endregion

        #region Variables

        /// <summary>
        /// Created in MainForm_Load, so the Activated and Deactivate handlers touch it only once
        /// loaded is true.
        /// </summary>
        System.Windows.Forms.Timer timer;
        /// <summary>
        /// animationLeft is the current horizontal position of the new frame during a slide, and
        /// animationOffset is how far it moves on each paint.
        /// </summary>
        int animationLeft = 0, animationOffset;
        /// <summary>
        /// loaded gates painting, resize propagation and timer toggling; permissionOk and
        /// authenticated drive the timer's request sequence; the two key flags record whether the
        /// last KeyDown was Down or Up.
        /// </summary>
        bool loaded = false,
        authenticated = false,
        permissionOk = false,
        downKeyPressed = false,
        upKeyPressed = false;
        /// <summary>
        /// Zoom chord state: None, then ZoomChosen after F20 follows Up or Down, then ZoomIn or
        /// ZoomOut when Up or Down is released, applied when F20 is released.
        /// </summary>
        PropagateAction zoomAction = PropagateAction.None;

        private System.ComponentModel.IContainer components;
        private ActionMenu actionMenu;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem MenuMenu;
        private System.Windows.Forms.MenuItem SearchMenu;
        private System.Windows.Forms.MenuItem ProfileMenu;
        private System.Windows.Forms.MenuItem StatusMenu;
        private System.Windows.Forms.MenuItem ConnectionsMenu;
        private System.Windows.Forms.MenuItem UpdatesMenu;
        private System.Windows.Forms.MenuItem exitBtn;
        private System.Windows.Forms.MenuItem InviteMenu;
        private System.Windows.Forms.MenuItem AuthenticateMenu;
        #endregion

        #region Contructors

        public MainForm()
        {

            InitializeComponent();

            // These command texts reach SendAction unchanged, so they must match the action names
            // the listening controller handles, the same names the menu click handlers send.
            actionMenu.Commands = new string[] { "Status", "Connections", "Profile", "Updates" };
            actionMenu.Execute += new EventHandler<ExecuteCommandEventArgs>(bottomMenu_Execute);

            // Localized strings from Properties.Strings replace any text applied from resources in
            // InitializeComponent.
            MenuMenu.Text = SolroLin.Mobile.Properties.Strings.Menu;
            exitBtn.Text = SolroLin.Mobile.Properties.Strings.Exit;
            ProfileMenu.Text = SolroLin.Mobile.Properties.Strings.MyProfile;
            ConnectionsMenu.Text = SolroLin.Mobile.Properties.Strings.MyConnections;
            StatusMenu.Text = SolroLin.Mobile.Properties.Strings.MyStatus;
            UpdatesMenu.Text = SolroLin.Mobile.Properties.Strings.Updates;
            SearchMenu.Text = SolroLin.Mobile.Properties.Strings.Search;
            InviteMenu.Text = SolroLin.Mobile.Properties.Strings.InviteMenu;
            Text = SolroLin.Mobile.Properties.Strings.ProgramName;
            AuthenticateMenu.Text = SolroLin.Mobile.Properties.Strings.Authenticate;
        }

        private void bottomMenu_Execute(object sender, ExecuteCommandEventArgs e)
        {
            SendAction(e.CommandText);
        }

        /// <summary>
        /// Invalidate queues a repaint before the action is handled; the wait cursor is shown while
        /// OnViewStateChanged runs and is reset afterwards.
        /// </summary>
        private void SendAction(string action)
        {
            Invalidate();
            ViewData["Action"] = action;
            Cursor.Current = Cursors.WaitCursor;
            OnViewStateChanged("Action");
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// "Status" shows the string stored in ViewData["Status"]; "Permission" marks permission
        /// granted and clears authenticated, so the next timer tick sends "Authenticate" again.
        /// Every key resets the cursor to the default.
        /// </summary>
        protected override void OnUpdateView(string key)
        {
            if (key == "Status")
            {
                MessageBox.Show((string)ViewData["Status"]);
            }
            else
                if (key == "Permission")
                {
                    permissionOk = true;
                    authenticated = false;
                }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Runs about 25 times a second. Refresh paints first, so the slide animation advances on
        /// each tick, and "Permission" is re-sent on every tick until OnUpdateView sets
        /// permissionOk.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            Refresh();
            if (!permissionOk)
            {
                SendAction("Permission");
                return;
            }
            if (!authenticated)
            {
                // Set before sending so the request goes out once rather than on every later tick.
                authenticated = true;
                SendAction("Authenticate");
            }
        }
        #endregion

        private void MainForm_Load(object sender, EventArgs e)
        {
            // A 40 ms interval gives roughly 25 ticks a second, each stepping the slide animation
            // in OnPaint.
            timer = new Timer() { Interval = 40 };
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;

            // Set last, so the paint, resize and activation handlers ignore events raised before
            // the timer exists.
            loaded = true;
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            if (loaded)
                timer.Enabled = true;
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            if (loaded)
                timer.Enabled = false;
        }

        private void Propagate(PropagateEventArgs e)
        {
            if (propagateEvent != null)
                propagateEvent(this, e);
        }

        private void MainForm_MouseDown(object sender, MouseEventArgs e)
        {
            // A point within the action menu's bounds is handled by the menu alone and is not
            // propagated; the move and up handlers follow the same rule.
            if (actionMenu.Bounds.Inside(new Point(e.X, e.Y)))
            {
                actionMenu.MouseDown(new Point(e.X, e.Y));
                return;
            }
            Propagate(new PropagateEventArgs(PropagateAction.MouseDown, e));
        }

        private void MainForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (actionMenu.Bounds.Inside(new Point(e.X, e.Y)))
            {
                actionMenu.MouseMove(new Point(e.X, e.Y));
                return;
            }

            Propagate(new PropagateEventArgs(PropagateAction.MouseMove, e));
        }

        private void MainForm_MouseUp(object sender, MouseEventArgs e)
        {
            if (actionMenu.Bounds.Inside(new Point(e.X, e.Y)))
            {
                actionMenu.MouseUp(new Point(e.X, e.Y));
                return;
            }
            Propagate(new PropagateEventArgs(PropagateAction.MouseUp, e));
        }

        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            // A KeyUp that completes a zoom chord (the F20 release) is not propagated; other
            // releases, including Up or Down during the chord, are.
            if (!Zooming(e))
                Propagate(new PropagateEventArgs(PropagateAction.KeyUp, e));
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Chord state is updated before propagating, and every KeyDown is propagated, even
            // within a chord.
            UpdateZoom(e);
            Propagate(new PropagateEventArgs(PropagateAction.KeyDown, e));
        }

        /// <summary>
        /// Called on KeyUp. Up or Down released in ZoomChosen picks ZoomIn or ZoomOut, F20 released
        /// then applies it, and any other key resets zoomAction. Up lowers ZoomFactor by 1 and Down
        /// raises it by 1, e.g. factor 3 becomes 2 on zoom in.
        /// </summary>
        private bool Zooming(KeyEventArgs key)
        {
            // Trace: Down pressed, then F20 pressed, gives ZoomChosen; releasing Down gives
            // ZoomOut; releasing F20 raises ZoomFactor from 3 to 4, calls UpdateZoom, propagates
            // ZoomOut and returns true.
            bool zooming = false;
            if (zoomAction != PropagateAction.None)
            {
                if (key.KeyCode == Keys.Down)// zoom out
                    zoomAction = PropagateAction.ZoomOut;
                else if (key.KeyCode == Keys.Up)// zoom in
                    zoomAction = PropagateAction.ZoomIn;
                else if (key.KeyCode != Keys.F20)
                    zoomAction = PropagateAction.None;

                if (key.KeyCode == Keys.F20)
                {
                    if (zoomAction == PropagateAction.ZoomIn || zoomAction == PropagateAction.ZoomOut)
                    {
                        Common.Instance.ZoomFactor += zoomAction == PropagateAction.ZoomIn ? -1 : 
                            1;
                        Common.Instance.UpdateZoom();
                        Propagate(new PropagateEventArgs(zoomAction, key));
                        zooming = true;
                    }
                    // Releasing F20 always ends the chord, whether or not a zoom was applied.
                    zoomAction = PropagateAction.None;
                }
            }

            return zooming;
        }

        private void UpdateZoom(KeyEventArgs key)
        {
            // ZoomChosen results only when the KeyDown just before F20 was Up or Down; both flags
            // are then cleared, because F20 is neither key.
            if (key.KeyCode == Keys.F20)
                zoomAction = downKeyPressed || upKeyPressed ? PropagateAction.ZoomChosen : PropagateAction.None;

            downKeyPressed = key.KeyCode == Keys.Down;
            upKeyPressed = key.KeyCode == Keys.Up;
        }

        /// <summary>
        /// Occurs when the size of the control is modified; handles the resizing of the animations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            // The height comes from the form rather than the working area, so the drawing area
            // follows the form's own height.
            Common.Instance.ClientRectangle =
                Screen.PrimaryScreen.WorkingArea;

            // Try to compensate for hidden task bar
            Common.Instance.ClientRectangle = new Rectangle(Screen.PrimaryScreen.WorkingArea.X,
                Screen.PrimaryScreen.WorkingArea.Y,
                Screen.PrimaryScreen.WorkingArea.Width, this.Height);

            // Resize events raised before loading completes are not propagated.
            if (loaded)
                Propagate(new PropagateEventArgs(PropagateAction.Resize));
            Refresh();
        }

        /// <summary>
        /// Background erasing is skipped; OnPaint covers the client rectangle with the bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Overridden. Do nothing.
        }

        public void Hide()
        {
            // Empty implementation.
        }

        /// <summary>
        /// Two states: with AuthenticationPending true and no CurrentUser, every item is disabled
        /// and Authenticate is added and enabled; otherwise all items are enabled and Authenticate
        /// is removed and disabled.
        /// </summary>
        private void SetMenuItems()
        {
            if (ApplicationManager.Configuration.GetItem<bool>("AuthenticationPending", false)
                && string.IsNullOrEmpty(ApplicationManager.Configuration.GetItem<string>("CurrentUser")))
            {
                // Disabling happens before Authenticate is re-enabled, so Authenticate ends as the
                // only enabled item.
                foreach (MenuItem item in MenuMenu.MenuItems)
                    item.Enabled = false;

                if (!MenuMenu.MenuItems.Contains(AuthenticateMenu))
                    MenuMenu.MenuItems.Add(AuthenticateMenu);
                AuthenticateMenu.Enabled = true;
            }
            else
            {
                foreach (MenuItem item in MenuMenu.MenuItems)
                    item.Enabled = true;
                if (MenuMenu.MenuItems.Contains(AuthenticateMenu))
                    MenuMenu.MenuItems.Remove(AuthenticateMenu);
                AuthenticateMenu.Enabled = false;
            }

            // Invite is allowed only for a last viewed person who is not a first-degree connection
            // (Distance 1) and is not the current user, and never while only Authenticate is enabled.
            InviteMenu.Enabled = false;
            if (!AuthenticateMenu.Enabled && ApplicationManager.LastPerson != null
                && ApplicationManager.LastPerson.Distance != 1
                && ApplicationManager.LastPerson.Id != ApplicationManager.Configuration.GetItem<string>("CurrentUser"))
                InviteMenu.Enabled = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Prevents first paint
            if (!loaded)
                return;
            // Menu state is recomputed on every paint, so it follows the configuration and the
            // last viewed person.
            SetMenuItems();

            Rectangle clientRectangle = Common.Instance.ClientRectangle;
            // Paint is propagated before the shared bitmaps are drawn to the screen.
            Propagate(new PropagateEventArgs(PropagateAction.Paint));
            if (animationLeft != 0)
            {
                // The previous frame sits one client width beyond the new one, on the side it
                // leaves: with animationLeft 100 and width 240 it is drawn at x -140 and the new
                // frame at x 100.
                e.Graphics.DrawImage(Common.Instance.PaintCopyBitmap,
                    new Rectangle(animationLeft - clientRectangle.Width * animationLeft.CompareTo(0), 0,
                        clientRectangle.Width, clientRectangle.Height), clientRectangle, GraphicsUnit.Pixel);
                e.Graphics.DrawImage(Common.Instance.PaintBitmap, new Rectangle(animationLeft, 0,
                    clientRectangle.Width, clientRectangle.Height), clientRectangle, GraphicsUnit.Pixel);
                // With animationOffset 40, animationLeft goes 100, 60, 20, then 0 because 20 is
                // smaller than 40, which ends the slide.
                animationLeft -= animationOffset;
                if (Math.Abs(animationLeft) < Math.Abs(animationOffset))
                    animationLeft = 0;
            }
            else
                e.Graphics.DrawImage(Common.Instance.PaintBitmap, clientRectangle, clientRectangle, GraphicsUnit.Pixel);
            // Drawn last so the action menu stays on top of the frame.
            actionMenu.Paint(e.Graphics);
        }

        private void exitBtn_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void UpdatesMenu_Click(object sender, EventArgs e)
        {
            SendAction("Updates");
        }

        private void ConnectionsMenu_Click(object sender, EventArgs e)
        {
            SendAction("Connections");
        }

        private void StatusMenu_Click(object sender, EventArgs e)
        {
            SendAction("Status");
        }

        private void ProfileMenu_Click(object sender, EventArgs e)
        {
            SendAction("Profile");
        }

        private void SearchMenu_Click(object sender, EventArgs e)
        {
            SendAction("Search");
        }

        private void InviteMenu_Click(object sender, EventArgs e)
        {
            SendAction("Invite");
        }

        private void AuthenticateMenu_Click(object sender, EventArgs e)
        {
            // Sent as "ReAuthenticate", distinct from the "Authenticate" the timer sends.
            SendAction("ReAuthenticate");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Forms Designer
        //It can be modified using the Windows Forms Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        	this.mainMenu1 = new System.Windows.Forms.MainMenu();
        	this.MenuMenu = new System.Windows.Forms.MenuItem();
        	this.SearchMenu = new System.Windows.Forms.MenuItem();
        	this.ProfileMenu = new System.Windows.Forms.MenuItem();
        	this.StatusMenu = new System.Windows.Forms.MenuItem();
        	this.ConnectionsMenu = new System.Windows.Forms.MenuItem();
        	this.UpdatesMenu = new System.Windows.Forms.MenuItem();
        	this.InviteMenu = new System.Windows.Forms.MenuItem();
        	this.exitBtn = new System.Windows.Forms.MenuItem();
        	this.AuthenticateMenu = new System.Windows.Forms.MenuItem();
        	this.actionMenu = new ActionMenu();
        	((System.ComponentModel.ISupportInitialize)(this.actionMenu)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// mainMenu1
        	// 
        	this.mainMenu1.MenuItems.Add(this.MenuMenu);
        	this.mainMenu1.MenuItems.Add(this.exitBtn);
        	// 
        	// MenuMenu
        	// 
        	this.MenuMenu.MenuItems.Add(this.SearchMenu);
        	this.MenuMenu.MenuItems.Add(this.ProfileMenu);
        	this.MenuMenu.MenuItems.Add(this.StatusMenu);
        	this.MenuMenu.MenuItems.Add(this.ConnectionsMenu);
        	this.MenuMenu.MenuItems.Add(this.UpdatesMenu);
        	this.MenuMenu.MenuItems.Add(this.InviteMenu);
        	this.MenuMenu.MenuItems.Add(this.AuthenticateMenu);
        	resources.ApplyResources(this.MenuMenu, "MenuMenu");
        	// 
        	// SearchMenu
        	// 
        	resources.ApplyResources(this.SearchMenu, "SearchMenu");
        	this.SearchMenu.Click += new System.EventHandler(this.SearchMenu_Click);
        	// 
        	// ProfileMenu
        	// 
        	resources.ApplyResources(this.ProfileMenu, "ProfileMenu");
        	this.ProfileMenu.Click += new System.EventHandler(this.ProfileMenu_Click);
        	// 
        	// StatusMenu
        	// 
        	resources.ApplyResources(this.StatusMenu, "StatusMenu");
        	this.StatusMenu.Click += new System.EventHandler(this.StatusMenu_Click);
        	// 
        	// ConnectionsMenu
        	// 
        	resources.ApplyResources(this.ConnectionsMenu, "ConnectionsMenu");
        	this.ConnectionsMenu.Click += new System.EventHandler(this.ConnectionsMenu_Click);
        	// 
        	// UpdatesMenu
        	// 
        	resources.ApplyResources(this.UpdatesMenu, "UpdatesMenu");
        	this.UpdatesMenu.Click += new System.EventHandler(this.UpdatesMenu_Click);
        	// 
        	// InviteMenu
        	// 
        	resources.ApplyResources(this.InviteMenu, "InviteMenu");
        	this.InviteMenu.Click += new System.EventHandler(this.InviteMenu_Click);
        	// 
        	// exitBtn
        	// 
        	resources.ApplyResources(this.exitBtn, "exitBtn");
        	this.exitBtn.Click += new System.EventHandler(this.exitBtn_Click);
        	// 
        	// AuthenticateMenu
        	// 
        	resources.ApplyResources(this.AuthenticateMenu, "AuthenticateMenu");
        	this.AuthenticateMenu.Click += new System.EventHandler(this.AuthenticateMenu_Click);
        	// 
        	// MainForm
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        	resources.ApplyResources(this, "$this");
        	this.Menu = this.mainMenu1;
        	this.Name = "MainForm";
        	this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
        	this.Load += new System.EventHandler(this.MainForm_Load);
        	this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseUp);
        	this.Activated += new System.EventHandler(this.MainForm_Activated);
        	this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseDown);
        	this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
        	this.Resize += new System.EventHandler(this.MainForm_Resize);
        	this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
        	this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
        	((System.ComponentModel.ISupportInitialize)(this.actionMenu)).EndInit();
        	this.ResumeLayout(false);
        }
    }
}
