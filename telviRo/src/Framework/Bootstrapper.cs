/*
 * Collects registrars and lets each add its registrations to one shared Funq container, then
 * resolves the application controller and starts it. AddRegistrar calls must happen before Run,
 * since Run registers everything first and resolves only afterwards.
 */
using System.Collections.Generic;
using Funq;
using telviRo.Application.Controllers;

namespace telviRo.Framework
{
    public class Bootstrapper
    {
        public Container Container
        {
            get { return container; }
        }

        private Container container;

        private List<IRegistrar> registrars = new List<IRegistrar>();

        public Bootstrapper()
        {
            // With ReuseScope.None as the default, each Resolve builds a new instance unless a
            // registration sets its own reuse.
            container = new Container()
            {
                DefaultReuse = ReuseScope.None
            };
        }

        public void AddRegistrar(IRegistrar registrar)
        {
            registrars.Add(registrar);
        }

        public void Run()
        {
            registrars.ForEach(r =>
            {
                r.RegisterDependencies(container);
            });
            container.Resolve<ApplicationController>().Run();
        }
    }
}
