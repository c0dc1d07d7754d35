using LinkedService.Mobile;
using LinkedService.Mobile.ServiceEntities;
using CommonServiceLocator;
using System.Linq;
using System.Windows.Forms;
using TouchUI.System.Mobile.Mvc;
using SolroLin.Mobile.Properties;

namespace SolroLin.Mobile
{
	/// <summary>
	/// Handles the application container, the navigation and the access to the SolroLin service.
	/// </summary>
	public class ApplicationManager
	{
		// Dependency Injection ContainerModel
		#region ApplicationContainer

		/// <summary>
		/// The application container.
		/// </summary>
        static Microsoft.Practices.Mobile.ContainerModel.Container container;
		/// <summary>
		/// The SolroLin service.
		/// </summary>
        static SolroLinService service;

        /// <summary>
        /// Initialize the ApplicationContainer
        /// </summary>
		static ApplicationManager()
        {
            // The static constructor runs once, before the first use of any member of this class,
            // so the locator and container are ready before Configuration, Service or Start is
            // touched.
            Initialize();
        }
		/// <summary>
		/// Gets the configuration.
		/// </summary>
		/// <value>The configuration.</value>

		public static IConfiguration Configuration {
				// the configuration object from ServiceLocator
				get { return ServiceLocator.Current.GetInstance<IConfiguration>(); }
			}
		
		/// <summary>
		/// Gets the SolroLin service.
		/// </summary>
		/// <value>The SolroLin service.</value>			
		public static SolroLinService Service {
			get { 
				// The service is created lazily on first access and then shared by every caller;
				// this check is not guarded against two threads at once.
				if (service == null) {
					// create a new SolroLin service using the OAuthDataRepository
					service = new SolroLinService(new OAuthDataRepository());
				}
				return service;
			}
			
		}

		/// <summary>
		/// Shows the last error of the service and resets the cursor
		/// </summary>
		public static void NavigateToErrorHandling() {
			// Show error message
			MessageBox.Show(Service.LastError.Message); 
			// Reset the cursor
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Holds the person last shown so later screens, such as the invite controller, can act on
		/// it; it stays null until something sets it.
		/// </summary>
		public static Person LastPerson { get; set; }			

		/// <summary>
		/// Navigates to the login form with the specified message
		/// </summary>
		/// <param name="message">Message.</param>
		public static void NavigateToErrorHandling(string message) {
			// Unlike the parameterless overload, this sends the user to the login form with the
			// message instead of showing a message box.
			NavigatorService.Navigator.Navigate<LoginController>(message);
		}
		/// <summary>
		/// Initialize the application container and the service locator for the framework
		/// </summary>
		private static void Initialize() {
			// initialize the Configuration service;
			BasicServiceLocator locator = new BasicServiceLocator();
			// The configuration is keyed by the interface type name, so a lookup by IConfiguration
			// finds this single instance.
			locator.AddComponent<IConfiguration, Configuration>(typeof(IConfiguration).ToString(), new Configuration());
			// initialize the SolroLin.Mobile service locator
			ServiceLocator.SetLocatorProvider(delegate() { return locator; });
			// initialize the application container
			container = new Microsoft.Practices.Mobile.ContainerModel.Container();
			
			// Initialize the views and controllers
			container.Register<LoginForm>(c => new LoginForm());
			// Each controller is built around its view from the container and then given the
			// container, so it can resolve further views and controllers itself.
			container.Register(c => new LoginController(c.Resolve<LoginForm>())).InitializedBy((c, v) => v.Container = c);
			container.Register<ProfileDialog>(c => new ProfileDialog());
			container.Register(c => new ProfileController(c.Resolve<ProfileDialog>())).InitializedBy((c, v) => v.Container = c);
			container.Register<MainForm>(c => new MainForm());
			// MainFormController must stay registered because Start resolves it directly.
			container.Register(c => new MainFormController(c.Resolve<MainForm>()))
				.InitializedBy((c, v) => v.Container = c);
			container.Register<ConnectionsDialog>(c => new ConnectionsDialog());
			container.Register(c => new ConnectionsController(c.Resolve<ConnectionsDialog>()))
				.InitializedBy((c, v) => v.Container = c);
			container.Register<UpdatesDialog>(c => new UpdatesDialog());
			container.Register(c => new UpdatesController(c.Resolve<UpdatesDialog>()))
			    .InitializedBy((c, v) => v.Container = c);
			container.Register<StatusView>(c => new StatusView());
			container.Register(c => new StatusController(c.Resolve<StatusView>()))
			    .InitializedBy((c, v) => v.Container = c);
			container.Register<NetworkPermissionView>(c => new NetworkPermissionView());
			container.Register(c => new NetworkPermissionController(c.Resolve<NetworkPermissionView>()))
			    .InitializedBy((c, v) => v.Container = c);
			container.Register<SearchView>(c => new SearchView());
			container.Register(c => new SearchController(c.Resolve<SearchView>()))
			    .InitializedBy((c, v) => v.Container = c);
			container.Register<InviteView>(c => new InviteView());
			container.Register(c => new InviteController(c.Resolve<InviteView>()))
			    .InitializedBy((c, v) => v.Container = c);
			// initialize the navigation service
			NavigatorService.SetControllerProvider(new ControllerProvider(container));
		}

		/// <summary>
		/// Starts the application; by resolving the main form controller from the container and running it
		/// </summary>
		public static void Start() {
			// resolve the main form
			var control = container.Resolve<MainFormController>();
			// initialize the main form
			control.Initialize();
			// show the main form
			Application.Run(control.View as Form); 
		}
		#endregion ApplicationContainer

	}
}
