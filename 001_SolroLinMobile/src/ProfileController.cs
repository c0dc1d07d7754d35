/*
 * Loads the profile for a person passed at initialization into the view's model, or the current
 * user's profile when none is passed, then raises ProfileLoaded. Which service call is used
 * depends on the person's distance and on whether the person is the current user. Each path stops
 * and navigates to error handling when the service reports failure.
 */
using System;
using LinkedService.Mobile.ServiceEntities;
using System.Mobile.Mvc;
using TouchUI.System.Mobile.Mvc;
using Microsoft.Practices.Mobile.ContainerModel;

namespace SolroLin.Mobile
{
    public class ProfileController : Controller<Person>
    {
        #region Event Handlers

        [PublishEvent("OnProfileLoaded")]
        public event EventHandler ProfileLoaded;

        #endregion

        #region IPartPlacement Members

        public Container Container { get; set; }        

        #endregion

        private Person _person;
 
        #region CTor

        public ProfileController(IView<Person> view)
            : base(view)
        {                
        }
        #endregion

        protected override void OnViewStateChanged(string key)
        {
        }

        #region Navigation Events

        private void OnBack(object sender, EventArgs e)
        {
            NavigatorService.Navigator.GoBack();
        }
        #endregion

        #region event handlers

        #region UserControl

        protected override void OnInitialize(params object[] parameters)
        {           
            _person = this.GetFirstParameter<Person>(parameters);

            if (_person != null)
            {
                // A positive distance or the current user's own id goes straight to
                // GetProfileByMemberIdF; anyone else is first looked up with
                // GetProfileByMemberIdM.
                if (_person.Distance > 0 || ApplicationManager.Configuration.GetItem<string>("CurrentUser") == _person.Id)
                {
                    view.ViewData.Model = ApplicationManager.Service.GetProfileByMemberIdF(_person.Id);                    
                }
                else
                {
                    view.ViewData.Model = ApplicationManager.Service.GetProfileByMemberIdM(_person.Id);
                    if (!ApplicationManager.Service.Succesfull)
                    {
                        ApplicationManager.NavigateToErrorHandling();
                        return;
                    }
                    else if (view.ViewData.Model.Distance>0)
                        view.ViewData.Model = ApplicationManager.Service.GetProfileByMemberIdF(_person.Id);
                    else 
                        view.ViewData.Model = ApplicationManager.Service.GetProfileByMemberId(_person.Id);
                }
            }
            else
            {
                view.ViewData.Model = ApplicationManager.Service.GetCurrentUserF();
            }
            if (!ApplicationManager.Service.Succesfull)
            {
                ApplicationManager.NavigateToErrorHandling();
                return;
            }
            // Keeps the incoming person's ApiStandardProfileRequest when the loaded profile lacks
            // one.
            if (_person != null && _person.ApiStandardProfileRequest != null && view.ViewData.Model.ApiStandardProfileRequest == null)
                view.ViewData.Model.ApiStandardProfileRequest = _person.ApiStandardProfileRequest;

            // Set before the event fires, so it is already current when ProfileLoaded handlers
            // run.
            ApplicationManager.LastPerson = view.ViewData.Model;
            
            if (ProfileLoaded != null) ProfileLoaded(this, EventArgs.Empty);            
        }
        #endregion   
       
        #endregion
    }
}
