/*
 * Routes typed messages to registered handlers without keeping recipients alive. Register wraps
 * each handler in a WeakActionAndToken and files it by message type in one of two dictionaries:
 * one matched only by the exact sent type, one also matched by subclasses and implementing types.
 * Send, under a shared lock, snapshots the matching lists, builds closures for live handlers whose
 * filter passes, then runs them. Unregister marks entries dead, and each Register, Send and
 * Unregister ends with Cleanup, which drops dead entries and empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using telviRo.Application;


namespace telviRo.Framework.Messaging
{
    public class Messenger : IMessenger
    {
        /// <summary>
        /// Backing field for Default: created on first read, replaced by OverrideDefault, and
        /// cleared by Reset so the next read builds a new Messenger.
        /// </summary>
        private static Messenger _defaultInstance;
        public static void OverrideDefault(Messenger newMessenger)
        {
            _defaultInstance = newMessenger;
        }

        public static void Reset()
        {
            _defaultInstance = null;
        }

        public static Messenger Default
        {
            get
            {
                return _defaultInstance ?? (_defaultInstance = new Messenger());
            }
        }

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            Register(recipient, action, m => true);
        }


        public void Register<TMessage>(object recipient, Action<TMessage> action, bool receiveDerivedMessage)
        {
            Register(recipient, action, m => true, receiveDerivedMessage);
        }


        public void Register<TMessage>(object recipient, Action<TMessage> action, Predicate<TMessage> filter)
        {
            Register(recipient, action, filter, false);
        }

        public void Register<TMessage>(object recipient, Action<TMessage> action, Predicate<TMessage> filter, bool receiveDerivedMessage)
        {
            lock (synObject)
            {
                var messageType = typeof(TMessage);

                // True stores the handler where Send also matches message types that derive from
                // or implement TMessage; false needs an exact type match. The filter-only overload
                // passes false.
                var recipients = receiveDerivedMessage ? _recipientsOfSubclassesAction : _recipientsStrictAction;

                if (!recipients.Keys.Contains(messageType))
                    recipients.Add(messageType, new List<object>());

                // Token is always null here; the filter is stored beside the weak action and
                // checked for each message in Deliverable.
                recipients[messageType].Add
                    (new WeakActionAndToken<TMessage>
                         {
                         CanExecute = filter, WeakAction = new WeakAction<TMessage>(recipient, action), Token = null
                    });

                Cleanup();
            }
        }

        private readonly Dictionary<Type, List<object>> _recipientsOfSubclassesAction = new Dictionary<Type, List<object>>();
        private readonly Dictionary<Type, List<object>> _recipientsStrictAction = new Dictionary<Type, List<object>>();

        #region "   cleanup  "

        private void Cleanup()
        {
            CleanupList(_recipientsOfSubclassesAction);
            CleanupList(_recipientsStrictAction);
        }

        private static void CleanupList(IDictionary<Type, List<object>> lists)
        {
            if (lists == null)
                return;

            // Keys are copied first so empty lists can be removed from the dictionary inside the
            // loop.
            var listsToRemove = lists.Keys.ToArray();

            for (int i = 0; i < listsToRemove.Length; i++)
            {
                // Dead entries are collected into a separate list before removal, since removing
                // from a list while enumerating it would throw.
                lists[listsToRemove[i]]
                    .Cast<IWeakActionAndToken>()
                    .Where(r => r != null)
                    .ToList()
                    .Where(r => !r.IsAlive)
                    .ToList()
                    .ForEach(r => lists[listsToRemove[i]].Remove(r));

                if (lists[listsToRemove[i]].Count == 0)
                    lists.Remove(listsToRemove[i]);
            }
        }

        #endregion

        #region "   Send  "
        private object synObject = new object();

        public void Send<TMessage>(TMessage message)
        {
            Send(message, null);
        }

        public void Send<TMessage, TTarget>(TMessage message)
        {
            Send(message, typeof(TTarget));
        }

        private void Send<TMessage>(TMessage message, Type targetType)
        {
            // While FenveVoContext.Current.IsChartUploading is true, messages are dropped, not
            // queued.
            if (FenveVoContext.Current.IsChartUploading)
            {
                return;
            }

            lock (synObject)
            {
                var messageType = typeof(TMessage);

                // The list is copied so handlers that register or unregister during delivery do
                // not change the list being read.
                List<object> list = _recipientsStrictAction.Keys.Contains(messageType)
                                        ? _recipientsStrictAction[messageType].ToList()
                                        : new List<object>();

                // Example: a handler for BaseMsg registered with derived delivery on matches a
                // sent DerivedMsg through IsSubclassOf; an interface key matches through
                // Implements.
                var listClone = _recipientsOfSubclassesAction.
                    Where(k => k.Key == messageType || messageType.IsSubclassOf(k.Key) || Implements(messageType, k.Key))
                    .ToArray();

                var deliveries = Deliverable(list, message, targetType);

                // Deliverable is called by reflection with the key as its type argument, because
                // entries under BaseMsg are WeakActionAndToken<BaseMsg> and its cast needs that
                // exact type.
                foreach (var entry in listClone)
                    deliveries.AddRange((IEnumerable<Action>)typeof(Messenger)
                        .GetMethod("Deliverable", BindingFlags.NonPublic | BindingFlags.Static)
                        .MakeGenericMethod(entry.Key)
                        .Invoke(null, new object[] { entry.Value.ToList(), message, targetType }));

                // Handlers run only after all lists are built, still inside the lock; the lock is
                // reentrant, so a handler may call Send or Register on the same thread.
                deliveries.ForEach(a => a());

                Cleanup();
            }
        }

        /// <summary>
        /// Keeps entries whose filter accepts the message and whose recipient is alive; with a
        /// targetType, the recipient's runtime type must equal it exactly, so a subclass of that
        /// type is skipped.
        /// </summary>
        private static List<Action> Deliverable<T>(List<object> list, T message, Type targetType)
        {
            return list.
                Cast<WeakActionAndToken<T>>()
                .Where(wa => wa.CanExecute(message))
                .Where(wa => wa.IsAlive)
                .Where(wa => targetType == null || wa.WeakAction.Target.GetType() == targetType)
                .Select(wa => (Action)(() => wa.WeakAction.Action(message)))
                .ToList();
        }
        #endregion

        private static bool Implements(Type instanceType, Type interfaceType)
        {
            if (instanceType == null || interfaceType == null)
                return false;

            return instanceType.GetInterfaces().Where(i => i == interfaceType).Count() > 0;
        }

        #region "   unregister  "
        public void Unregister(object recipient)
        {
            Unregister(recipient, null, null);
        }

        public void Unregister<TMessage>(object recipient)
        {
            Unregister(recipient, typeof(TMessage), null);
        }

        public void Unregister<TMessage>(object recipient, Action<TMessage> action)
        {
            Unregister(recipient, typeof(TMessage), action);
        }

        /// <summary>
        /// A null messageType covers every message type; a null action covers every handler of the
        /// recipient.
        /// </summary>
        private void Unregister(object recipient, Type messageType, object action)
        {
            lock (synObject)
            {
                var recipientsFiltering = _recipientsStrictAction
                    .Where(k => messageType == null || k.Key == messageType)
                    .SelectMany(k => k.Value.Cast<IWeakActionAndToken>()).ToList();


                // Base types and interfaces of messageType also match here, so
                // Unregister<DerivedMsg> also removes the recipient's derived-delivery handlers
                // for BaseMsg.
                _recipientsOfSubclassesAction
                    .Where(k => messageType == null || k.Key == messageType || messageType.IsSubclassOf(k.Key) || Implements(messageType, k.Key))
                    .SelectMany(k => k.Value.Cast<IWeakActionAndToken>())
                    .ToList()
                    .ForEach(p => recipientsFiltering.Add(p));


                // The recipient is matched by reference, and a given action by delegate Equals,
                // meaning the same target and method.
                var recipients = recipientsFiltering
                                    .Where(a => a.IsAlive)
                                    .Where(a => a.Action.Target == recipient);

                if (action != null)
                    recipients = recipients.Where(a => Equals(a.Action.Action, action));


                // Marking nulls the entry's weak reference so it reads as dead; Cleanup then
                // removes it.
                recipients.ToList().ForEach(a => a.Action.MarkForDeletion());
                Cleanup();
            }
        }
        #endregion
    }
}
