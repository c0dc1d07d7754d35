// Stand-in for the mobile MVC framework (System.Mobile.Mvc), which no registry serves:
// written from its callers in 001_SolroLinMobile, with only the members they use.
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

namespace System.Mobile.Mvc
{
    public delegate void ViewStateChangedEventHandler(string key);

    public interface IView
    {
        ViewDataDictionary ViewData { get; }
        void UpdateView(string key);
        /// <summary>Tells the controller of a state change of the view ("Ok", "Cancel", ...).</summary>
        event ViewStateChangedEventHandler ViewStateChanged;
        void Show();
        void Hide();
    }

    public interface IView<T> : IView
    {
        new ViewDataDictionary<T> ViewData { get; set; }
        T Model { get; set; }
    }

    public class ViewDataDictionary
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>Gives null for a key that was never set.</summary>
        public object this[string key]
        {
            get { object value; values.TryGetValue(key, out value); return value; }
            set { values[key] = value; }
        }

        public object Model { get; set; }
    }

    public class ViewDataDictionary<T> : ViewDataDictionary
    {
        public new T Model
        {
            get { return (T)base.Model; }
            set { base.Model = value; }
        }
    }

    /// <summary>
    /// Marks an event to be joined, when a controller is made, to the method of that name on the
    /// other side (controller event to view method, view event to controller method).
    /// </summary>
    [AttributeUsage(AttributeTargets.Event)]
    public class PublishEventAttribute : Attribute
    {
        public PublishEventAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public abstract class Controller
    {
        protected IView view;

        protected Controller(IView view)
        {
            this.view = view;
            view.ViewStateChanged += OnViewStateChanged;
            Publish(this, view);
            Publish(view, this);
        }

        public IView View
        {
            get { return view; }
        }

        public void Initialize(params object[] parameters)
        {
            OnInitialize(parameters);
        }

        protected virtual void OnInitialize(params object[] parameters)
        {
        }

        protected virtual void OnViewStateChanged(string key)
        {
        }

        protected T GetFirstParameter<T>(object[] parameters) where T : class
        {
            return parameters == null ? null : parameters.OfType<T>().FirstOrDefault();
        }

        private static void Publish(object source, object target)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (EventInfo e in source.GetType().GetEvents(flags))
            {
                foreach (PublishEventAttribute attribute in e.GetCustomAttributes(typeof(PublishEventAttribute), true))
                {
                    MethodInfo handler = target.GetType().GetMethod(attribute.Name, flags);
                    if (handler != null)
                        e.GetAddMethod(true).Invoke(source, new object[] { Delegate.CreateDelegate(e.EventHandlerType, target, handler) });
                }
            }
        }
    }

    public abstract class Controller<T> : Controller
    {
        protected new IView<T> view;

        protected Controller(IView<T> view)
            : base(view)
        {
            this.view = view;
            if (view.ViewData == null)
                view.ViewData = new ViewDataDictionary<T>();
        }
    }

    public class ViewForm : Form, IView
    {
        private readonly ViewDataDictionary viewData = new ViewDataDictionary();

        /// <summary>Views open at the top left of the working area, as on the device.</summary>
        public ViewForm()
        {
            StartPosition = FormStartPosition.Manual;
            Location = Screen.PrimaryScreen.WorkingArea.Location;
        }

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
    }
}
