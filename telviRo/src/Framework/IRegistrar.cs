/*
 * Registers dependencies into a Funq Container supplied by the caller.
 */
using Funq;

namespace telviRo.Framework
{
    public interface IRegistrar
    {
        void RegisterDependencies(Container container);
    }
}
