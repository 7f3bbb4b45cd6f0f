/*
 * Holds a handler delegate with a weak reference to its recipient, so the messenger can tell when
 * the recipient is gone or unregistered.
 */
using System;

namespace telviRo.Framework.Messaging
{
    class WeakAction<T> : IWeakAction
    {
        private readonly Action<T> _action;

        public Action<T> Action { get { return _action; } }

        public bool IsAlive
        {
            get
            {
                // After MarkForDeletion the reference is null, so the action counts as dead even
                // if the recipient still exists.
                if (_reference == null)
                {
                    return false;
                }
                return _reference.IsAlive;
            }
        }

        public object Target
        {
            get
            {
                if (_reference == null)
                    return null;
                return _reference.Target;
            }
        }

        object IWeakAction.Action { get { return _action; } }

        private WeakReference _reference;

        public WeakAction(object target, Action<T> action)
        {
            _reference = new WeakReference(target);
            _action = action;
        }

        public void Execute()
        {
            if (_action != null
                && IsAlive)
            {
                // Passes default(T), e.g. null for reference types or 0 for int.
                _action(default(T));
            }
        }


        public void Execute(T parameter)
        {
            if (_action != null
                && IsAlive)
            {
                _action(parameter);
            }
        }

        public void MarkForDeletion()
        {
            _reference = null;
        }
    }
}
