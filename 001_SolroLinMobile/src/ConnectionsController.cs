using System;
using Microsoft.Practices.Mobile.ContainerModel;
using System.Mobile.Mvc;
using TouchUI.System.Mobile.Mvc;
using LinkedService.Mobile.ServiceEntities;

namespace SolroLin.Mobile
{
    /// <summary>
    /// This controller managed the list of connections.
    /// </summary>
    public class ConnectionsController : Controller<ConnectionsModel>
    {
        #region Fields

        ConnectionsModel _model;

        #endregion

        #region Events

        /// <summary>
        /// Event after the connections are loaded.
        /// </summary>
        [PublishEvent("OnConnectionsLoaded")]
        public event EventHandler ConnectionsLoaded;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="view">View this controller should managed.</param>
        public ConnectionsController(IView<ConnectionsModel> view)
            : base(view)
        {
            this._model = new ConnectionsModel();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Container provided for instantiating sub-contollers.
        /// </summary>
        public Container Container { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// View state changed.
        /// </summary>
        /// <param name="key">Key send by the view.</param>
        protected override void OnViewStateChanged(string key)
        {
        }

        #endregion

        #region Eventhandling

        /// <summary>
        /// Start the profile controller when a profile is selected.
        /// </summary>
        /// <param name="sender">Parameter ignored.</param>
        /// <param name="e">Profile selected.</param>
        void OnProfileSelected(object sender, PersonEventArgs e)
        {
            // The selected person is passed as the navigation parameter to the profile controller.
            NavigatorService.Navigator.Navigate<ProfileController>(e.Person);
        }

        /// <summary>
        /// Processes a request to go back.
        /// </summary>
        /// <param name="sender">Parameter ignored.</param>
        /// <param name="e">Parameter ignored.</param>
        void OnBack(object sender, EventArgs e)
        {
            NavigatorService.Navigator.GoBack();
        }

        #endregion


        /// <summary>
        /// Perform controller initialization.
        /// </summary>
        /// <param name="parameters">Zero or more constructor initialization parameters provided.</param>
        protected override void OnInitialize(params object[] parameters)
        {
            bool loaded = false;
            // A People parameter means the view shows search results; without one, the current
            // user's connections are shown.
            People view = this.GetFirstParameter<People>(parameters);
            if (view != null)
            {
                _model.ShowConnections = false;
                _model.People = view;
                loaded = true;
            }
            else
            {
                _model.ShowConnections = true;

                // Connections are fetched only once per controller instance; later initializations
                // reuse the cached list.
                if (_model.Connections == null)
                    _model.Connections = ApplicationManager.Service.GetConnectionsForCurrentUser();
                // A failed service call diverts to error handling and leaves loaded false, so the
                // model is not assigned and no event fires.
                if (!ApplicationManager.Service.Succesfull)
                    ApplicationManager.NavigateToErrorHandling();
                else
                    loaded = _model.Connections != null && ApplicationManager.Service.Succesfull;
            }
            // The model is attached and ConnectionsLoaded raised only on success; a null
            // connections list also counts as not loaded.
            if (loaded)
            {
                this.view.ViewData.Model = _model;
                if (this.ConnectionsLoaded != null)
                {
                    this.ConnectionsLoaded(this, EventArgs.Empty);
                }
            }

        }
    }
}
