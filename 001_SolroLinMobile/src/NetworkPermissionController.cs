using System;
using System.Mobile.Mvc;
using TouchUI.System.Mobile.Mvc;
using Microsoft.Practices.Mobile.ContainerModel;
using System.Windows.Forms;
namespace SolroLin.Mobile
{
	/// <summary>
	/// Network permission controller.
	/// </summary>
	public class NetworkPermissionController : Controller
	{
		#region Container
		/// <summary>
		/// Gets or sets the container.
		/// </summary>
		/// <value>The container.</value>
		public Container Container { get; set; }
		#endregion

		#region Constructorator
		/// <summary>
		/// Initializes a new instance of the <see cref="SolroLin.Mobile.NetworkPermissionController"/> class.
		/// </summary>
		/// <param name="view">View.</param>
		public NetworkPermissionController(IView view) : base (view) {

		}
		#endregion

		#region Private Methods
		private void UpdatePermission(Boolean val) {
			// The answer is written first and then read back, so the exit decision rests on what
			// the configuration actually holds.
			ApplicationManager.Configuration.SetItem<Boolean>("NetworkPermission", val);
			if (!ApplicationManager.Configuration.GetItem<Boolean>("NetworkPermission")) {
				// Application.Exit does not return early here, so the navigation below still runs
				// after a refusal.
				Application.Exit ();
			}
			NavigatorService.Navigator.Navigate<MainFormController>();
		}

		#endregion
		#region Override

		protected override void OnViewStateChanged(string key) 
		{
			// Keys other than "No" and "Yes" are ignored.
			switch (key) {
			case "No":
					UpdatePermission(false);
					break;
			case "Yes":
					UpdatePermission(true);
					break;
			}
		}
		protected override void OnInitialize (params object[] parameters)
		{
			
		}
		#endregion
	}
}
