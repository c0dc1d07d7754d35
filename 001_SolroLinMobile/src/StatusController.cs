/*
 * Controls the status view: initialization raises ModelUpdated, and view state changes are
 * dispatched by key. "Ok" sends the text in the view's ViewData["Status"] through
 * ApplicationManager.Service.UpdateStatus and goes to error handling when the service reports
 * failure. "Cancel" navigates to MainFormController, and any other key is reported as not
 * implemented, with the key name inserted.
 */
using System;
using Microsoft.Practices.Mobile.ContainerModel;
using System.Mobile.Mvc;
using LinkedService.Mobile;
using TouchUI.System.Mobile.Mvc;

namespace SolroLin.Mobile
{
    /// <summary>
    /// Status view controller
    /// </summary>
    public class StatusController : Controller
    {
        #region Events handlers

        /// <summary>
        /// Backing delegate for ModelUpdated, raised by NotifyView only when a handler is attached.
        /// </summary>
        event EventHandler modelUpdated;
        [PublishEvent("OnModelUpdated")]
        public event EventHandler ModelUpdated
        {
            add { modelUpdated += value; }
            remove { modelUpdated -= value; }
        }

        #endregion

        public StatusController(IView view)
            : base(view)
        {
        }

        #region Properties

        /// <summary>
        /// Container accesor.
        /// </summary>
        public Container Container { get; set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Parameters are ignored; initialization only notifies subscribers.
        /// </summary>
        protected override void OnInitialize(params object[] parameters)
        {
            NotifyView();
        }

        #endregion

        #region Private methods

        private void NotifyView()
        {
            if (modelUpdated != null)
                modelUpdated(this, EventArgs.Empty);
        }

        protected override void OnViewStateChanged(string key)
        {
            switch (key)
            {
                case "Ok":
                    string status = view.ViewData["Status"].ToString();
                    ApplicationManager.Service.UpdateStatus(status);
                    // Success is read from the service's Succesfull flag after the call; only a
                    // failure leads to navigation, to error handling.
                    if (!ApplicationManager.Service.Succesfull)
                        ApplicationManager.NavigateToErrorHandling();
                    break;
                case "Cancel":
                    NavigatorService.Navigator.Navigate<MainFormController>();
                    break;
                default:
                    // An unknown key, for instance "Delete", produces the NotImplemented message
                    // with that key formatted in.
                    ApplicationManager.NavigateToErrorHandling(
                        string.Format(Properties.Strings.NotImplemented, key));
                    break;
            }
        }

        #endregion
    }
}
