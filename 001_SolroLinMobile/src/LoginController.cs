/*
 * Drives the sign-in view. On initialization it reads an optional ErrorEventArgs from the
 * parameters into the model, hands the model to the view and raises ModelUpdated. When the view
 * becomes visible it opens the authorization URL through the shell. When the user confirms a
 * verifier code, it verifies the request token and moves to the main form.
 */
using System;
using System.Mobile.Mvc;
using LinkedService.Mobile;
using Microsoft.Practices.Mobile.ContainerModel;
using TouchUI.System.Mobile.Mvc;
using Controller = System.Mobile.Mvc.Controller<SolroLin.Mobile.LoginModel>;

namespace SolroLin.Mobile
{
    public class LoginController : Controller
    {
        private LoginModel model;
        public Container Container { get; set; }

        [PublishEvent("OnModelUpdated")]
        public event EventHandler ModelUpdated;

        public LoginController(IView<LoginModel> view)
            : base(view)
        {
            this.model = new LoginModel();
        }
      
        private bool CheckException(object[] parameters)
        {
            var ex = this.GetFirstParameter<ErrorEventArgs>(parameters);
            if (ex != null)
            {
                model.ExceptionOccured = true;
                if (ex.Exception != null)
                {
                    model.ExceptionMessage = ex.Exception.Message;
                }
                else
                {                    
                    model.ExceptionMessage = ex.Message;                    
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// This check runs before CheckException, so an error that carries an authentication URL or
        /// the message "retry" counts as a sign-in step rather than a failure. "retry" clears the
        /// URL, so no browser is opened.
        /// </summary>
        private bool CheckAuthorizationIssue(object[] parameters)
        {
            var ex = this.GetFirstParameter<ErrorEventArgs>(parameters);
            if (ex != null)
            {
                if (!string.IsNullOrEmpty(ex.AuthenticationUrl))
                {
                    model.ExceptionOccured = false;
                    model.AuthorizationURL = ex.AuthenticationUrl;
                    return true;
                }
                if (ex.Message == "retry")
                {
                    model.ExceptionOccured = false;
                    model.AuthorizationURL = string.Empty;
                    return true;
                }
            }
            return false;
        }

        private void NotifyView()
        {
            if (ModelUpdated != null)
                ModelUpdated(this, EventArgs.Empty);
        }

        protected override void OnInitialize(params object[] parameters)
        {
            // Refresh is set only when the parameters held neither an authorization step nor an
            // error. The short-circuit skips CheckException once an authorization step is found.
            if (!CheckAuthorizationIssue(parameters) && !CheckException(parameters))
                this.model.Refresh = true;
            view.Model = model;
            NotifyView();
        }
        
        protected override void OnViewStateChanged(string key)
        {
            switch (key)
            {
                case "Ok":
                    string code = view.ViewData["VerifierCode"].ToString();
                    // An empty code leaves the view where it is.
                    if (!string.IsNullOrEmpty(code))
                    {
                        // The pending flag is cleared before the token is verified, so it stays
                        // false even if VerifyRequestToken throws.
                        ApplicationManager.Configuration.SetItem("AuthenticationPending", false);

                        ApplicationManager.Service.Security.VerifyRequestToken(code);                            NavigatorService.Navigator.Navigate<MainFormController>();                              
                        return;
                    }
                    break;
                case "Visible":
                    // The browser opens only for a pending authorization: a URL is set, no error
                    // was recorded, and this is not a refresh start.
                    if (!string.IsNullOrEmpty(this.model.AuthorizationURL) & !this.model.ExceptionOccured && !this.model.Refresh)
                        System.Diagnostics.Process.Start(
                            new System.Diagnostics.ProcessStartInfo()
                            {
                                UseShellExecute = true,
                                FileName = this.model.AuthorizationURL
                            });                    
                    break;
            }
        }        
    }
}
