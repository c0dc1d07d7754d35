/*
 * Loads the connections' network updates once, groups them, hands them to the view and then raises
 * UpdatesLoaded. GroupUpdates walks the updates in service order. Within each run of the same
 * calendar day, it folds together updates with the same person and type, so the view shows one
 * entry per person and kind per day. A failed load sends the user to error handling and leaves
 * nothing cached.
 */
using System;
using System.Collections.Generic;
using System.Mobile.Mvc;
using Microsoft.Practices.Mobile.ContainerModel;
using System.Collections.ObjectModel;
using TouchUI.System.Mobile.Mvc;
using LinkedService.Mobile.ServiceEntities;

using Controller = System.Mobile.Mvc.Controller<LinkedService.Mobile.ServiceEntities.Updates>;


namespace SolroLin.Mobile
{
    public class UpdatesController : Controller
    {
        private Updates _updates;
        public Container Container { get; set; }
        
        [PublishEvent("OnUpdatesLoaded")]
        public event EventHandler UpdatesLoaded;

        public UpdatesController(IView<Updates> view)
            : base(view)
        {            
        }

        private void OnProfileSelected(object sender, PersonEventArgs e)
        {
            // A single person opens that profile; a list of people opens the connections screen.
            if (e.People == null)
                NavigatorService.Navigator.Navigate<ProfileController>(e.Person);
            else
                NavigatorService.Navigator.Navigate<ConnectionsController>(e.People);
        }

        private void OnBack(object sender, EventArgs e)
        {
            NavigatorService.Navigator.GoBack();
        }

        private Network GroupUpdates(Network network)
        {
            var newNetwork = new Network() { Updates = new Updates() { Items = new Collection<Update>(), Start = 0 } };

            // Missing input yields an empty list that starts at 0.
            if (network == null || network.Updates == null || network.Updates.Items == null) return newNetwork;

            var currentPeople = new List<Update>();
            string currentTime = "";            

            foreach (var u in network.Updates.Items)
            {                
                // Timestamps are in milliseconds, hence the division by 1000 before the Unix
                // conversion; only the date part is compared.
                string time = LinkedService.Mobile.UnixTime.FromUnixTime(u.Timestamp / 1000L).Date.ToShortDateString(); 
                // Groups follow runs of equal dates, so a day that comes back after another day
                // starts a new group.
                if (time != currentTime)
                {
                    if (currentPeople.Count != 0)
                        currentPeople.ForEach(item => newNetwork.Updates.Items.Add(item));
                    currentPeople.Clear();
                    currentTime = time;                    
                }
                if (u.UpdateContent.Person != null)
                {
                    // This changes the Person objects of the input network, as do the merges
                    // below.
                    u.UpdateContent.Person.Distance = 1;
                }
                if (u.UpdateContent.Person == null)
                {
                    // A job posting is kept apart per poster.
                    u.UpdateContent.Person = new Person() { Id = u.UpdateContent.Job != null && u.UpdateContent.Job.Poster != null ? u.UpdateContent.Job.Poster.Id : "" };
                }
                // Example: on one day, person A with type CONN and connection X, then A with CONN
                // and connection Y, then B with another type give two entries: A listing X and Y,
                // then B. Total and NumberOfResults both become 2.
                var existing = currentPeople.Find(item => item.UpdateContent.Person.Id == u.UpdateContent.Person.Id && item.UpdateType == u.UpdateType);
                if (existing == null)
                {
                    currentPeople.Add(u);
                }
                else
                {
                    if (existing.UpdateContent.Person.Connections != null)
                    {
                        // The later update adds its first connection, where it has one.
                        if (u.UpdateContent.Person.Connections != null && u.UpdateContent.Person.Connections.Items != null
                            && u.UpdateContent.Person.Connections.Items.Count != 0)
                            existing.UpdateContent.Person.Connections.Items.Add(u.UpdateContent.Person.Connections.Items[0]);
                    }
                    else if (u.Timestamp > existing.Timestamp)
                    {
                        // With no connection list to append to, the newer content replaces the
                        // older, in whatever order the service gives them.
                        existing.UpdateContent = u.UpdateContent;
                        existing.Timestamp = u.Timestamp;
                    }
                }
            }

            if (currentPeople.Count != 0)
                currentPeople.ForEach(item => newNetwork.Updates.Items.Add(item)); 

            newNetwork.Updates.Total = newNetwork.Updates.Items.Count;
            newNetwork.Updates.NumberOfResults = newNetwork.Updates.Items.Count;

            return newNetwork;
        }   

        protected override void OnInitialize(params object[] parameters)
        {                     
            // Loads until a load succeeds; later initializations reuse the grouped updates.
            if (_updates == null)
            {
                // The limit comes from the MaxNrOfUpdates setting; the first read stores the
                // default of 50 in the configuration.
                var network = ApplicationManager.Service.GetNetworkUpdates(NetworkUpdateType.CONN, ApplicationManager.Configuration.GetItem<int>("MaxNrOfUpdates", 50), 0, DateTime.MinValue, DateTime.MinValue);
                _updates = GroupUpdates(network).Updates;
                // The view model is assigned before the success check, so after a failed call the
                // view still holds the grouped result.
                view.ViewData.Model = _updates;

                if (!ApplicationManager.Service.Succesfull)
                {                   
                    ApplicationManager.NavigateToErrorHandling();
                    _updates = null;
                    
                    return;
                }

                if (UpdatesLoaded != null)
                {
                    UpdatesLoaded(this, EventArgs.Empty);
                }
            }
        }
    }
}
