using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace telviRo.Framework
{
    /// <summary>
    /// ViewModels inherit this class.
    /// </summary>
    public abstract class ViewModel : Model
    {
        #region Data members
        /// <summary>
        /// Public field that any caller can invoke or reassign. By default it calls Close.
        /// </summary>
        public Action OnClosed;
        /// <summary>
        /// These lists hold the only strong references shown to the listeners. Because the WPF weak
        /// event managers hold listeners weakly, removing one here lets it be collected and its
        /// handler stop firing.
        /// </summary>
        private readonly List<PropertyChangedEventListener> propertyChangedListeners = new List<PropertyChangedEventListener>();
        private readonly List<CollectionChangedEventListener> collectionChangedListeners = new List<CollectionChangedEventListener>();
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of ViewModel class.
        /// </summary>
        protected ViewModel()
        {
            this.OnClosed = () =>
            {
                this.Close();
            };
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a event handler as weak event listener for events which do not
        /// expose an event handler.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="handler">The method which will be invoked when the event is fired.</param>
        protected void AddWeakEventListener(INotifyPropertyChanged source, PropertyChangedEventHandler handler)
        {
            // An empty property name subscribes to changes of every property.
            AddWeakEventListener(source, handler, string.Empty);
        }
        /// <summary>
        /// Adds a event handler as weak event listener.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="handler">The method which will be invoked when the event is fired.</param>
        protected void AddWeakEventListener(INotifyPropertyChanged source, PropertyChangedEventHandler handler, string propertyName)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (handler == null)throw new ArgumentNullException("handler");

            // Adding the same source and handler twice creates two listeners, so the handler runs
            // twice per event.
            PropertyChangedEventListener listener = new PropertyChangedEventListener(source, handler);
            this.propertyChangedListeners.Add(listener);

            System.ComponentModel.PropertyChangedEventManager.AddListener(source, listener, propertyName);
        }

        /// <summary>
        /// Removes a event handler as weak event listener for events which do not
        /// expose an event handler.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="handler">The method which will be invoked when the event is fired.</param>
        protected void RemoveWeakEventListener(INotifyPropertyChanged source, PropertyChangedEventHandler handler)
        {
            RemoveWeakEventListener(source, handler, string.Empty);
        }


        /// <summary>
        /// Removes the event handler as weak event listener.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="handler">The method which will be invoked when the event is fired.</param>
        protected void RemoveWeakEventListener(INotifyPropertyChanged source, PropertyChangedEventHandler handler, string propertyName)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (handler == null) throw new ArgumentNullException("handler");

            // Matching uses source and handler only, not propertyName, and the most recently added
            // match is taken. The propertyName passed should be the one used when adding, so the
            // manager drops the right subscription. An unknown pair is a no-op.
            var listener = this.propertyChangedListeners.LastOrDefault(l => (l.Source == source) && (l.Handler == handler));
            if (listener != null)
            {
                this.propertyChangedListeners.Remove(listener);
                System.ComponentModel.PropertyChangedEventManager.RemoveListener(source, listener, propertyName);
            }
        }


        /// <summary>
		/// Adds a event handler as weak event listener.
		/// </summary>
		/// <param name="source">The event source.</param>
		/// <param name="handler">The method which will be invoked when the event is fired.</param>
		protected void AddWeakEventListener(INotifyCollectionChanged source, NotifyCollectionChangedEventHandler handler)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (handler == null) throw new ArgumentNullException("handler");

            CollectionChangedEventListener listener = new CollectionChangedEventListener(source, handler);
            this.collectionChangedListeners.Add(listener);

            // Collection listeners have no property filter. Every change of the collection is
            // delivered.
            System.Collections.Specialized.CollectionChangedEventManager.AddListener(source, listener);
        }

        /// <summary>
		/// Removes the event handler as weak event listener.
		/// </summary>
		/// <param name="source">The event source.</param>
		/// <param name="handler">The method which will be invoked when the event is fired.</param>
		protected void RemoveWeakEventListener(INotifyCollectionChanged source, NotifyCollectionChangedEventHandler handler)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (handler == null) throw new ArgumentNullException("handler");

            // As with property listeners, only the most recently added match for this source and
            // handler is removed.
            var listener = this.collectionChangedListeners.LastOrDefault(l => (l.Source == source) && (l.Handler == handler));
            if (listener != null)
            {
                this.collectionChangedListeners.Remove(listener);
                System.Collections.Specialized.CollectionChangedEventManager.RemoveListener(source, listener);
            }
        }

        /// <summary>
        /// Clearing the list releases the collection listeners so they can be collected, after
        /// which their handlers stop firing. The managers are not called here, and property-change
        /// listeners are kept.
        /// </summary>
        public void Close()
        {
            if (this.collectionChangedListeners != null)
            {
                this.collectionChangedListeners.Clear();
            }
        }
        #endregion
    }
}
