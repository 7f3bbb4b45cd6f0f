/*
 * Adapts a collection-changed handler to WPF's weak event pattern. The event manager holds this
 * listener weakly and calls ReceiveWeakEvent, which forwards the event to the stored delegate.
 */
using System;
using System.Collections.Specialized;
using System.Windows;

namespace telviRo.Framework
{
    internal class CollectionChangedEventListener : IWeakEventListener
    {  
        /// <summary>
        /// Source and Handler are kept so that a caller can find this listener again by matching
        /// both when removing it.
        /// </summary>
        private readonly INotifyCollectionChanged source;

        private readonly NotifyCollectionChangedEventHandler handler;

        public CollectionChangedEventListener(INotifyCollectionChanged source, NotifyCollectionChangedEventHandler handler)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            this.source = source;
            this.handler = handler;
        }

        public INotifyCollectionChanged Source
        {
            get
            {
                return this.source;
            }
        }
 
        public NotifyCollectionChangedEventHandler Handler
        {
            get
            {
                return this.handler;
            }
        }
 
        /// <summary>
        /// The arguments are cast without a check, so the manager must deliver only
        /// collection-changed events. Returning true reports the event as handled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            this.handler(sender, (NotifyCollectionChangedEventArgs)e);
            return true;
        }
    }
}
