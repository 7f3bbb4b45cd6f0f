// Stand-in for the Funq dependency-injection container (no registry serves it): the error a
// resolve of an unregistered service raises.
using System;

namespace Funq
{
    /// <summary>
    /// Thrown when a service is resolved that has no registration for its type, name and
    /// factory argument types.
    /// </summary>
    public class ResolutionException : Exception
    {
        public ResolutionException(Type serviceType, string name)
            : base(string.Format("Required dependency of type {0}{1} could not be resolved.",
                serviceType.FullName, name == null ? string.Empty : " named '" + name + "'"))
        {
        }
    }
}
