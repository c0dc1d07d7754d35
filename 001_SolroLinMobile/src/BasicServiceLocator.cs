using System;
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;

namespace SolroLin.Mobile
{
    /// <summary>
    /// Service locator over the components added by key; a lookup without a key uses the service
    /// type's name as the key.
    /// </summary>
    public class BasicServiceLocator : ServiceLocatorImplBase
    {
        private readonly Dictionary<string, object> components = new Dictionary<string, object>();

        public void AddComponent<TService, TImpl>(string key, TImpl instance) where TImpl : TService
        {
            components[key] = instance;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return components[key ?? serviceType.ToString()];
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return components.Values.Where(serviceType.IsInstanceOfType);
        }
    }
}
