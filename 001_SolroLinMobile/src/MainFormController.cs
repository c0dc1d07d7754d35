/*
 * Routes main-screen actions to other screens. The view reports a changed "Action" key,
 * OnViewStateChanged reads the action name from ViewData, and PerformAction maps it to a
 * navigation or to the authentication or permission checks. Authentication state is shared through
 * the application configuration. The "AuthenticationPending" flag is set whenever the service
 * throws a not-authorized exception, and it sends later Authenticate calls straight to the login
 * screen. "CurrentUser" caches the user id after the first successful lookup.
 */
using System;
using SolroLin.Mobile.Properties;
using System.Mobile.Mvc;
using LinkedService.Mobile;
using LinkedService.Mobile.ServiceEntities;
using Microsoft.Practices.Mobile.ContainerModel;
using TouchUI.System.Mobile.Mvc;

namespace SolroLin.Mobile
{
    public class MainFormController : Controller
    {
        public MainFormController(IView view) : base(view)
        {
        }

        public Container Container { get; set; }

        protected override void OnInitialize(params object[] parameters)
        {
            // Any parameter turns initialization into a not-implemented status built from its
            // first value; only a null or empty parameter list shows the authentication view.
            if (parameters != null && parameters.Length > 0)
            {
                view.ViewData["Status"] = string.Format(Strings.NotImplemented, parameters[0]);
                view.UpdateView("Status");
                return;
            }

            view.UpdateView("Authentication");
        }

        private void OnPropagateEvent(object sender, PropagateEventArgs e)
        {
            // Forwards the propagated event unchanged to the navigator service.
            NavigatorService.PropagateEvent(e);
        }

        protected override void OnViewStateChanged(string key)
        {
            string action;
            
            // Only the "Action" key is handled; changes to any other key are ignored without
            // error.
            switch (key)
            {
                case "Action":
                    action = view.ViewData["Action"].ToString();
                    try
                    {
                        PerformAction(action);
                    } catch (SolroLinNotAuthorizedException e)
                    {
                        // Setting the pending flag before navigating makes the next Authenticate
                        // call skip the service and go straight to the login screen.
                        ApplicationManager.Configuration.SetItem<bool>("AuthenticationPending", true);                       
                        view.UpdateView("Authentication");
                        NavigatorService.Navigator.Navigate<LoginController>(new ErrorEventArgs { AuthenticationUrl = e.AuthorizationUri.ToString(), Message = e.Message, Exception = e });
                    }
                    break;
            }
        }

        /// <summary>
        /// When the "NetworkPermission" setting is true the view is updated under the "Permission"
        /// key; otherwise the network permission screen is opened to ask.
        /// </summary>
        private void CheckPermission()
        {
            if (ApplicationManager.Configuration.GetItem<bool>("NetworkPermission"))
            {
                base.View.UpdateView("Permission");
            }
            else
            {
                NavigatorService.Navigator.Navigate<NetworkPermissionController>();
            }

        }
        
        /// <summary>
        /// Verifies the session before opening the configured main screen. While a login is pending
        /// it goes to the login screen with an empty URL and a new exception, so no service call is
        /// made.
        /// </summary>
        private void Authenticate()
        {
            if (ApplicationManager.Configuration.GetItem<bool>("AuthenticationPending"))
            {
                view.UpdateView("Authentication");
                NavigatorService.Navigator.Navigate<LoginController>(new ErrorEventArgs { AuthenticationUrl = string.Empty, Message = "retry", Exception = new SolroLinNotAuthorizedException() });
            }
            else
            {
                try
                {
                    
                    Person user = null;
                    {
                        user = ApplicationManager.Service.GetCurrentUser();
                    }
                    // A failed call goes to error handling and returns before the cached user id
                    // or the main screen are touched.
                    if(!ApplicationManager.Service.Succesfull)
                    {
                        ApplicationManager.NavigateToErrorHandling();
                        return;
                    }
                    
                    // The user id is fetched and stored only while no "CurrentUser" value is
                    // cached; later runs reuse the stored value.
                    if(string.IsNullOrEmpty(ApplicationManager.Configuration.GetItem<string>("CurrentUser")))
                    {
                        user = ApplicationManager.Service.GetCurrentUserF();
                        ApplicationManager.Configuration.SetItem<string>("CurrentUser", user.Id);
                    }
                    
                    // Falls back to "Updates" when no "MainScreen" is configured, so with no
                    // setting the updates screen opens.
                    PerformAction(ApplicationManager.Configuration.GetItem<string>("MainScreen", "Updates"));
                }
                catch (SolroLinNotAuthorizedException e)
                {
                    ApplicationManager.Configuration.SetItem<bool>("AuthenticationPending", true);
                    view.UpdateView("Authentication");
                    NavigatorService.Navigator.Navigate<LoginController>(new ErrorEventArgs { AuthenticationUrl = e.AuthorizationUri.ToString(), Message = e.Message, Exception = e });
                }
            }
        }

        private void ReAuthenticate()
        {
            NavigatorService.Navigator.Navigate<LoginController>();
        }


        private void ShowConnections()
        {
            NavigatorService.Navigator.Navigate<ConnectionsController>();
        }

        private void ShowProfile()
        {
            NavigatorService.Navigator.Navigate<ProfileController>();
        }

        private void ShowUpdates()
        {
            NavigatorService.Navigator.Navigate<UpdatesController>();
        }

        private void ChangeStatus()
        {
            NavigatorService.Navigator.Navigate<StatusController>();
        }

        private void Search()
        {
            NavigatorService.Navigator.Navigate<SearchController>();
        }

        private void Invite()
        {
            NavigatorService.Navigator.Navigate<InviteController>();
        }

        /// <summary>
        /// Matching is exact and case-sensitive. An empty name does nothing, and any unlisted name
        /// shows a not-implemented status rather than throwing.
        /// </summary>
        private void PerformAction(string action)
        {
            switch (action)
            {
                case "Search":
                    Search();
                    break;
                case "Status":
                    ChangeStatus();
                    break;
                case "Connections":
                    ShowConnections();
                    break;
                case "Profile":
                    ShowProfile();
                    break;
                case "Updates":
                    ShowUpdates();
                    break;
                case "Authenticate":
                    Authenticate();
                    break;
                case "Permission":
                    CheckPermission();
                    break;
                case "Invite":
                    Invite();
                    break;
                case "ReAuthenticate":
                    ReAuthenticate();
                    break;
                case "":
                    break;
                default:
                    view.ViewData["Status"] = string.Format(Strings.NotImplemented, action);
                    view.UpdateView("Status");
                    break;
            }
        }
    }
}
