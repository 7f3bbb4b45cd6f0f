/*
 * Registry entry pairing a WeakAction with a token and a filter; Action returns the WeakAction
 * only while it is alive, else null.
 */
using System;

namespace telviRo.Framework.Messaging
{
    class WeakActionAndToken<TMessage>:IWeakActionAndToken
    {
         public WeakAction<TMessage> WeakAction{get;set;}

        public object Token{get;set;}

         public Predicate<TMessage> CanExecute { get; set; }

        public bool IsAlive { get { return WeakAction == null ? false : WeakAction.IsAlive; } }

        public IWeakAction Action { get { return IsAlive ? WeakAction : null; } }
    }
}
