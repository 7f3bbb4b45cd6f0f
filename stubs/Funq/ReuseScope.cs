// Stand-in for the Funq dependency-injection container (no registry serves it): the reuse scopes
// a registration can have.
namespace Funq
{
    /// <summary>
    /// How long a resolved instance is kept and handed out again.
    /// </summary>
    public enum ReuseScope
    {
        /// <summary>One instance for the container.</summary>
        Container,

        /// <summary>A new instance on every resolve.</summary>
        None,
    }
}
