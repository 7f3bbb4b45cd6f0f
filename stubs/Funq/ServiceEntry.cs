// Stand-in for the Funq dependency-injection container (no registry serves it): one registration
// and the instance it keeps.
using System;

namespace Funq
{
    /// <summary>
    /// A factory or a fixed instance, with its reuse scope and the instance kept for that scope.
    /// </summary>
    internal sealed class ServiceEntry
    {
        public ServiceEntry(Delegate factory, ReuseScope reuse)
        {
            this.Factory = factory;
            this.Reuse = reuse;
        }

        public Delegate Factory { get; private set; }

        public ReuseScope Reuse { get; private set; }

        public bool HasInstance { get; private set; }

        public object Instance { get; private set; }

        public static ServiceEntry ForInstance(object instance)
        {
            var entry = new ServiceEntry(null, ReuseScope.Container);
            entry.Keep(instance);
            return entry;
        }

        /// <summary>
        /// Builds an instance with the factory, or hands back the one kept for the scope.
        /// </summary>
        public object GetInstance(Func<Delegate, object> build)
        {
            if (this.Reuse == ReuseScope.None && !this.HasInstance)
            {
                return build(this.Factory);
            }
            lock (this)
            {
                if (!this.HasInstance)
                {
                    this.Keep(build(this.Factory));
                }
                return this.Instance;
            }
        }

        private void Keep(object instance)
        {
            this.Instance = instance;
            this.HasInstance = true;
        }
    }
}
