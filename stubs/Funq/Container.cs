// Stand-in for the Funq dependency-injection container (no registry serves it). Written from what
// the registrars, the Bootstrapper and the controllers call: factories with none to three or six arguments,
// fixed and named instances, Resolve, ResolveNamed and LazyResolve, and the reuse scopes.
using System;
using System.Collections.Generic;

namespace Funq
{
    /// <summary>
    /// Holds registrations keyed by service type, factory argument types and name. A later
    /// registration under the same key replaces the earlier one. Resolving a key that has no
    /// registration throws <see cref="ResolutionException"/>.
    /// </summary>
    public sealed class Container
    {
        private readonly Dictionary<Tuple<Type, string>, ServiceEntry> services = new Dictionary<Tuple<Type, string>, ServiceEntry>();

        public Container()
        {
            this.DefaultReuse = ReuseScope.Container;
        }

        /// <summary>
        /// Reuse scope given to factory registrations when they are made.
        /// </summary>
        public ReuseScope DefaultReuse { get; set; }

        #region Register

        /// <summary>
        /// Registers a fixed instance: every resolve of TService hands back this object.
        /// </summary>
        public void Register<TService>(TService instance)
        {
            this.Register<TService>(null, instance);
        }

        /// <summary>
        /// Registers a fixed instance under a name, resolved with ResolveNamed.
        /// </summary>
        public void Register<TService>(string name, TService instance)
        {
            var entry = ServiceEntry.ForInstance(instance);
            this.Add(typeof(Func<Container, TService>), name, entry);
        }

        public void Register<TService>(Func<Container, TService> factory)
        {
            this.Add(typeof(Func<Container, TService>), null, new ServiceEntry(factory, this.DefaultReuse));
        }

        public void Register<TService, TArg1>(Func<Container, TArg1, TService> factory)
        {
            this.Add(typeof(Func<Container, TArg1, TService>), null, new ServiceEntry(factory, this.DefaultReuse));
        }

        public void Register<TService, TArg1, TArg2>(Func<Container, TArg1, TArg2, TService> factory)
        {
            this.Add(typeof(Func<Container, TArg1, TArg2, TService>), null, new ServiceEntry(factory, this.DefaultReuse));
        }

        public void Register<TService, TArg1, TArg2, TArg3>(Func<Container, TArg1, TArg2, TArg3, TService> factory)
        {
            this.Add(typeof(Func<Container, TArg1, TArg2, TArg3, TService>), null, new ServiceEntry(factory, this.DefaultReuse));
        }

        public void Register<TService, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6>(Func<Container, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TService> factory)
        {
            this.Add(typeof(Func<Container, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TService>), null, new ServiceEntry(factory, this.DefaultReuse));
        }

        #endregion

        #region Resolve

        /// <summary>
        /// Resolves the instance registered under a name.
        /// </summary>
        public TService ResolveNamed<TService>(string name)
        {
            return (TService)this.Find(typeof(Func<Container, TService>), typeof(TService), name)
                .GetInstance(f => ((Func<Container, TService>)f)(this));
        }

        public TService Resolve<TService>()
        {
            return (TService)this.Find(typeof(Func<Container, TService>), typeof(TService), null)
                .GetInstance(f => ((Func<Container, TService>)f)(this));
        }

        public TService Resolve<TService, TArg1>(TArg1 arg1)
        {
            return (TService)this.Find(typeof(Func<Container, TArg1, TService>), typeof(TService), null)
                .GetInstance(f => ((Func<Container, TArg1, TService>)f)(this, arg1));
        }

        public TService Resolve<TService, TArg1, TArg2>(TArg1 arg1, TArg2 arg2)
        {
            return (TService)this.Find(typeof(Func<Container, TArg1, TArg2, TService>), typeof(TService), null)
                .GetInstance(f => ((Func<Container, TArg1, TArg2, TService>)f)(this, arg1, arg2));
        }

        public TService Resolve<TService, TArg1, TArg2, TArg3>(TArg1 arg1, TArg2 arg2, TArg3 arg3)
        {
            return (TService)this.Find(typeof(Func<Container, TArg1, TArg2, TArg3, TService>), typeof(TService), null)
                .GetInstance(f => ((Func<Container, TArg1, TArg2, TArg3, TService>)f)(this, arg1, arg2, arg3));
        }

        public TService Resolve<TService, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6>(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5, TArg6 arg6)
        {
            return (TService)this.Find(typeof(Func<Container, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TService>), typeof(TService), null)
                .GetInstance(f => ((Func<Container, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TService>)f)(this, arg1, arg2, arg3, arg4, arg5, arg6));
        }

        #endregion

        #region LazyResolve

        /// <summary>
        /// The LazyResolve forms hand back a factory that resolves the service each time it is
        /// called, with the arguments given then.
        /// </summary>
        public Func<TService> LazyResolve<TService>()
        {
            return () => this.Resolve<TService>();
        }

        public Func<TArg1, TService> LazyResolve<TService, TArg1>()
        {
            return (arg1) => this.Resolve<TService, TArg1>(arg1);
        }

        public Func<TArg1, TArg2, TService> LazyResolve<TService, TArg1, TArg2>()
        {
            return (arg1, arg2) => this.Resolve<TService, TArg1, TArg2>(arg1, arg2);
        }

        public Func<TArg1, TArg2, TArg3, TService> LazyResolve<TService, TArg1, TArg2, TArg3>()
        {
            return (arg1, arg2, arg3) => this.Resolve<TService, TArg1, TArg2, TArg3>(arg1, arg2, arg3);
        }

        public Func<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TService> LazyResolve<TService, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6>()
        {
            return (arg1, arg2, arg3, arg4, arg5, arg6) => this.Resolve<TService, TArg1, TArg2, TArg3, TArg4, TArg5, TArg6>(arg1, arg2, arg3, arg4, arg5, arg6);
        }

        #endregion

        private void Add(Type factoryType, string name, ServiceEntry entry)
        {
            lock (this.services)
            {
                this.services[Tuple.Create(factoryType, name)] = entry;
            }
        }

        private ServiceEntry Find(Type factoryType, Type serviceType, string name)
        {
            ServiceEntry entry;
            lock (this.services)
            {
                if (this.services.TryGetValue(Tuple.Create(factoryType, name), out entry))
                {
                    return entry;
                }
            }
            throw new ResolutionException(serviceType, name);
        }
    }
}
