/*
 * Sends a person an invitation. On initialization it raises ModelUpdated so the view can refresh.
 * Then it reacts to the view's "Ok" and "Cancel" keys, using the shared ApplicationManager.Service
 * and ApplicationManager.LastPerson, which must be set before "Ok" arrives.
 */
using LinkedService.Mobile;
using LinkedService.Mobile.ServiceEntities;
using Microsoft.Practices.Mobile.ContainerModel;
using System;
using System.Mobile.Mvc;
using System.Windows.Forms;
using TouchUI.System.Mobile.Mvc;
using SolroLin.Mobile.Properties;
namespace SolroLin.Mobile
{
	/// <summary>
	/// Invite controller.
	/// </summary>
	public class InviteController : Controller
	{
		#region Container
		/// <summary>
		/// Gets or sets the container.
		/// </summary>
		/// <value>The container.</value>
		public Container Container { get; set; }
		#endregion

		#region View Event Handlers
		/// <summary>
		/// Occurs when model updated.
		/// </summary>
		[PublishEvent("OnModelUpdated")]
		public event EventHandler ModelUpdated;

		#endregion

		#region Constructorator
		/// <summary>
		/// Initializes a new instance of the <see cref="SolroLin.Mobile.InviteController"/> class.
		/// </summary>
		/// <param name="view">View.</param>
		public InviteController(IView view) : base(view) {

		}
		#endregion

		#region Override
		protected override void OnInitialize(params object[] parameters) {
			NotifyView();
		}
		#endregion

		#region Private Methods
		private void NotifyView() {
			// With no subscriber the event is null, so nothing is raised.
			if (ModelUpdated != null) {
				ModelUpdated(this, EventArgs.Empty);
			}
		}
		protected override void OnViewStateChanged(string key) 
		{
			switch (key) {
				case "Ok":
						Boolean success = false;
						string subject;
						string body;
						subject = view.ViewData["subject"].ToString();
						body = view.ViewData["body"].ToString();
						// The invite goes to LastPerson as a colleague, with that person's
						// ApiStandardProfileRequest.
						success = ApplicationManager.
							Service.InvitePerson(ApplicationManager.LastPerson.Id, subject, body, ConnectionType.Colleague, 
						    ApplicationManager.LastPerson.ApiStandardProfileRequest);
						// The service flag and the returned value are both checked, and either
						// failing shows Service.LastError. A successful invite leaves the
						// controller where it is.
						if (!ApplicationManager.Service.Succesfull || !success) ApplicationManager.NavigateToErrorHandling();
						break;
				case "Cancel":
						NavigatorService.Navigator.Navigate<MainFormController>();					
						break;
				default:
					// Any other key sends the user to the login controller with a not-implemented
					// message.
					ApplicationManager.NavigateToErrorHandling(String.Format(Strings.NotImplemented, key));
					break;
			}
		}
		#endregion
	}
}
