/*
 * Adapts a property-changed handler to WPF's weak event pattern, letting a
 * PropertyChangedEventManager hold this listener weakly and forward each event to the stored
 * delegate.
 */
using System;
using System.Runtime;
using System.Windows;
using System.ComponentModel;

namespace telviRo.Framework {
    internal class PropertyChangedEventListener : IWeakEventListener
    {
        private readonly INotifyPropertyChanged source;

        private readonly PropertyChangedEventHandler handler;

        public PropertyChangedEventListener(INotifyPropertyChanged source, PropertyChangedEventHandler handler)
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

        /// <summary>
        /// Source and Handler together identify the listener, so a caller holding the same source
        /// and delegate can find it for removal.
        /// </summary>
        public INotifyPropertyChanged Source
        {
            get
            {
                return this.source;
            }
        }
 
        public PropertyChangedEventHandler Handler
        {
            get
            {
                return this.handler;
            }
        }
 
        /// <summary>
        /// The cast assumes the manager delivers only property-changed arguments. Returning true
        /// tells the manager the event was handled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            this.Handler(sender, (PropertyChangedEventArgs)e);
            return true;
        }
    }
}
