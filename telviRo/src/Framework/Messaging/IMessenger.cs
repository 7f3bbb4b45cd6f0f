/*
 * Contract for type-keyed messaging: a recipient registers an action per message type, optionally
 * with a predicate filter or a flag to also receive derived message types. Send delivers a message
 * by its type, and Unregister removes a recipient's handlers entirely, for one message type, or
 * for one action.
 */
using System;

namespace telviRo.Framework.Messaging
{
    public interface IMessenger
    {
        void Register<TMessage>(object recipient, Action<TMessage> action);
        void Register<TMessage>(object recipient, Action<TMessage> action, bool receiveDerivedMessage);
        void Register<TMessage>(object recipient, Action<TMessage> action, Predicate<TMessage> filter);
        void Register<TMessage>(object recipient, Action<TMessage> action, Predicate<TMessage> filter, bool receiveDerivedMessage);
        void Send<TMessage>(TMessage message);
        void Send<TMessage, TTarget>(TMessage message);
        void Unregister(object recipient);
        void Unregister<TMessage>(object recipient);
        void Unregister<TMessage>(object recipient, Action<TMessage> action);
    }
}
