// Stand-in for the mobile dependency container (Microsoft.Practices.Mobile.ContainerModel),
// which no registry serves: one instance per registration, built on its first Resolve.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Mobile.ContainerModel
{
    public class Container
    {
        private readonly Dictionary<Type, object> registrations = new Dictionary<Type, object>();

        public Registration<T> Register<T>(Func<Container, T> factory)
        {
            var registration = new Registration<T>(factory);
            registrations[typeof(T)] = registration;
            return registration;
        }

        public T Resolve<T>()
        {
            object registration;
            if (!registrations.TryGetValue(typeof(T), out registration))
                throw new InvalidOperationException("No registration for " + typeof(T));
            return ((Registration<T>)registration).Get(this);
        }
    }

    public class Registration<T>
    {
        private readonly Func<Container, T> factory;
        private Action<Container, T> initializer;
        private bool built;
        private T instance;

        internal Registration(Func<Container, T> factory)
        {
            this.factory = factory;
        }

        public void InitializedBy(Action<Container, T> initializer)
        {
            this.initializer = initializer;
        }

        internal T Get(Container container)
        {
            if (!built)
            {
                instance = factory(container);
                built = true;
                if (initializer != null)
                    initializer(container, instance);
            }
            return instance;
        }
    }
}
