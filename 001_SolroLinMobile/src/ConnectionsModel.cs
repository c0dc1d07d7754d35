/*
 * Plain data holder for the connections screen: connection and people data plus a flag for showing
 * connections, with no logic.
 */
using LinkedService.Mobile.ServiceEntities;

namespace SolroLin.Mobile
{
    public class ConnectionsModel
    {
        public Connections Connections { get; set; }

        public People People { get; set; }

        public bool ShowConnections { get; set; }

        public ConnectionsModel()
        {
        }
    }
}
