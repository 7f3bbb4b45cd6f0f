/*
 * Holds an action and its target weakly, so liveness can be checked and the entry marked for
 * deletion.
 */
namespace telviRo.Framework.Messaging
{
    internal interface IWeakAction
    {
        object Action { get; }

        bool IsAlive { get; }

        void MarkForDeletion();

        object Target { get; }
    }
}
