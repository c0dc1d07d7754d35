/*
 * Drives the search screen. On initialization, and again when a search finds nothing, it raises
 * ModelUpdated so the view refreshes. On "Ok" it searches by name and company, collecting results
 * page by page. It sorts them by last name, then first name, and hands them to the connections
 * screen as one People set. "Cancel" returns to the main screen, and any other view key throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using SolroLin.Mobile.Properties;
using LinkedService.Mobile;
using LinkedService.Mobile.ServiceEntities;
using Microsoft.Practices.Mobile.ContainerModel;
using System.Mobile.Mvc;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Container = Microsoft.Practices.Mobile.ContainerModel.Container;
using TouchUI.System.Mobile.Mvc;

namespace SolroLin.Mobile
{
    public class SearchController : Controller
    {
        /// <summary>
        /// The synchronized accessors lock the controller instance while a handler is combined into
        /// or removed from the backing delegate.
        /// </summary>
        [PublishEvent("OnModelUpdated")]
        public event EventHandler ModelUpdated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { modelUpdated += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { modelUpdated -= value; }
        }
        public SearchController(IView view)
            : base(view)
        {
        }

        public Container Container { get; set; }

        protected override void OnInitialize(params object[] parameters)
        {
            NotifyView();
        }

        private void NotifyView()
        {
            if (modelUpdated != null)
            {
                modelUpdated(this, EventArgs.Empty);
            }

        }

        private void SearchByNameCompany(string name, string company)
        {
            var result = new List<Person>();
            var maxResults = ApplicationManager.Configuration.GetItem<int>("MaxNrOfSearchResults", 50);
            // Pages are fetched ten at a time while the offset is below the limit. With 50 it asks
            // for offsets 0, 10, 20, 30, 40 and stops.
            for (var i = 0; i < maxResults; i = i + 10)
            {
                var search = ApplicationManager.Service.SearchByNameAndCompany(name, company, i, 10);

                // A failed call or a page with no items ends paging early, keeping whatever
                // earlier pages returned.
                if (!(ApplicationManager.Service.Succesfull && search.Items != null))
                    break;

                result.AddRange(search.Items);
            }
            
            // With at least one result the service status is not checked again, so results
            // gathered before a later failed page are still shown.
            if(result.Count != 0)
            {                
                // Sorted by last name, then first name; e.g. Smith Bob, Adams Cy and Smith Ann
                // come out as Adams Cy, Smith Ann, Smith Bob.
                var orderedResult = result.OrderBy(p => p.LastName).ThenBy(p => p.FirstName);
                var people = new People
                {
                    NumberOfResults = result.Count,
                    Start = 0,
                    Total = result.Count,
                    Items = new Collection<Person>()
                };

                foreach (var person in orderedResult)
                {
                    people.Items.Add(person);
                }
                NavigatorService.Navigator.Navigate<ConnectionsController>(new object[] {people});
            }
            else
            {
                // An empty result separates failure from no match: failure goes to error handling,
                // while no match puts the no-results text into the Name field and refreshes the
                // view.
                if(!ApplicationManager.Service.Succesfull)
                {
                    ApplicationManager.NavigateToErrorHandling();
                    return;
                }

                view.ViewData["Name"] = Strings.NoResults;
                NotifyView();
            }
        }

        protected override void OnViewStateChanged(string key)
        {
            switch (key)
            {
                case "Ok":
                    var name = view.ViewData["Name"].ToString();
                    var company = view.ViewData["Company"].ToString();

                    SearchByNameCompany(name, company);
                    break;
                case "Cancel":
                    NavigatorService.Navigator.Navigate<MainFormController>();
                    break;
                default:
                    throw new NotSupportedException(String.Format(Strings.NotImplemented, key));
            };
        }

        private EventHandler modelUpdated;
    }
}
