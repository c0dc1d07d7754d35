using System;
using LinkedService.Mobile.ServiceEntities;

namespace SolroLin.Mobile
{
    /// <summary>
    /// Carries the person chosen in a list, and the people to list instead where the row stands
    /// for several.
    /// </summary>
    public class PersonEventArgs : EventArgs
    {
        public Person Person { get; set; }

        public string Id { get; set; }

        public int Distance { get; set; }

        public People People { get; set; }
    }

    public delegate void PersonEventHandler(object sender, PersonEventArgs e);
}
