/*
 * Couples a weak action with a liveness check for that registration.
 */
namespace telviRo.Framework.Messaging
{
    internal interface IWeakActionAndToken
    {
        bool IsAlive { get; }

        IWeakAction Action { get; }
    }
}
