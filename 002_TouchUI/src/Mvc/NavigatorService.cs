using System;
using System.Collections.Generic;
using System.Drawing;
using System.Mobile.Mvc;
using System.Windows.Forms;
using Microsoft.Practices.Mobile.ContainerModel;

namespace TouchUI.System.Mobile.Mvc
{
    /// <summary>
    /// Opens the screens: gives each view its controller's data and shows it, keeps the dialogs
    /// drawn inside the main window in the order they were shown, and passes the main window's
    /// paint, touch, keys and size to the dialog on top.
    /// </summary>
    public static class NavigatorService
    {
        private static readonly List<ViewDialog> dialogs = new List<ViewDialog>();
        private static ViewDialog top;

        public static Navigator Navigator { get; private set; }

        /// <summary>The form on top.</summary>
        public static Form TopMost { get; set; }

        public static void SetControllerProvider(ControllerProvider provider)
        {
            Navigator = new Navigator(provider);
        }

        internal static void ShowDialog(ViewDialog dialog)
        {
            dialogs.Remove(dialog);
            dialogs.Add(dialog);
            top = dialog;
        }

        internal static void HideDialog(ViewDialog dialog)
        {
            if (top == dialog)
                top = null;
        }

        /// <summary>The dialog shown before the current one, taken off the current; null when there is none.</summary>
        internal static ViewDialog Previous()
        {
            if (dialogs.Count < 2)
                return null;
            dialogs[dialogs.Count - 1].Hide();
            dialogs.RemoveAt(dialogs.Count - 1);
            return dialogs[dialogs.Count - 1];
        }

        public static void PropagateEvent(PropagateEventArgs e)
        {
            ViewDialog dialog = top;
            if (e.Action == PropagateAction.Paint)
            {
                using (Graphics g = Graphics.FromImage(Common.Instance.PaintBitmap))
                {
                    g.Clear(Color.White);
                    if (dialog != null)
                        dialog.Paint(g);
                }
                return;
            }
            if (dialog == null)
                return;
            switch (e.Action)
            {
                case PropagateAction.MouseDown:
                    dialog.MouseDown(Location(e));
                    break;
                case PropagateAction.MouseMove:
                    dialog.MouseMove(Location(e));
                    break;
                case PropagateAction.MouseUp:
                    dialog.MouseUp(Location(e));
                    break;
                case PropagateAction.KeyDown:
                    dialog.KeyDown((KeyEventArgs)e.Args);
                    break;
                case PropagateAction.KeyUp:
                    dialog.KeyUp((KeyEventArgs)e.Args);
                    break;
                case PropagateAction.Resize:
                case PropagateAction.ZoomIn:
                case PropagateAction.ZoomOut:
                    dialog.Resize(Common.Instance.ClientRectangle);
                    break;
            }
        }

        private static Point Location(PropagateEventArgs e)
        {
            var mouse = (MouseEventArgs)e.Args;
            return new Point(mouse.X, mouse.Y);
        }
    }

    public class Navigator
    {
        private readonly ControllerProvider provider;
        private IView current;

        internal Navigator(ControllerProvider provider)
        {
            this.provider = provider;
        }

        /// <summary>
        /// Hides the view on top when it is another one, unless a form opens over a dialog, which
        /// stays under it; initializes controller T with the parameters and shows its view.
        /// </summary>
        public void Navigate<T>(params object[] parameters) where T : Controller
        {
            T controller = provider.GetController<T>();
            IView view = controller.View;
            if (current != null && current != view && !(current is ViewDialog && view is Form))
                current.Hide();
            current = view;
            controller.Initialize(parameters);
            view.Show();
        }

        /// <summary>Back to the dialog shown before the current one, as it was left.</summary>
        public void GoBack()
        {
            ViewDialog previous = NavigatorService.Previous();
            if (previous == null)
                return;
            current = previous;
            previous.Show();
        }
    }

    /// <summary>Gives the controllers from the application container.</summary>
    public class ControllerProvider
    {
        private readonly Container container;

        public ControllerProvider(Container container)
        {
            this.container = container;
        }

        public T GetController<T>() where T : Controller
        {
            return container.Resolve<T>();
        }
    }

    /// <summary>A screen drawn inside the main window.</summary>
    public class ViewDialog : Dialog, IView
    {
        private readonly ViewDataDictionary viewData = new ViewDataDictionary();

        public ViewDataDictionary ViewData
        {
            get { return viewData; }
        }

        public event ViewStateChangedEventHandler ViewStateChanged;

        public void UpdateView(string key)
        {
            OnUpdateView(key);
        }

        protected virtual void OnUpdateView(string key)
        {
        }

        protected void OnViewStateChanged(string key)
        {
            if (ViewStateChanged != null)
                ViewStateChanged(key);
        }

        /// <summary>Makes it the dialog on top, sized to the main window.</summary>
        public void Show()
        {
            NavigatorService.ShowDialog(this);
            Resize(Common.Instance.ClientRectangle);
        }

        public void Hide()
        {
            NavigatorService.HideDialog(this);
        }
    }
}
