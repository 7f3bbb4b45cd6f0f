using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace telviRo.Framework
{
    /// <summary>
    /// Controllers inherit this class. It keeps the weak event listeners a controller adds to its
    /// models and rows, and releases them when the controller is disposed.
    /// </summary>
    public abstract class Controller : IDisposable
    {
        #region Data members
        /// <summary>
        /// The only strong references to the listeners; the WPF weak event managers hold them
        /// weakly.
        /// </summary>
        private readonly List<PropertyChangedEventListener> propertyChangedListeners = new List<PropertyChangedEventListener>();
        private readonly List<CollectionChangedEventListener> collectionChangedListeners = new List<CollectionChangedEventListener>();
        private bool disposed;
        #endregion

        #region Methods
        /// <summary>
        /// Adds an event handler as weak event listener for changes of every property.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="handler">The method which will be invoked when the event is fired.</param>
        protected void AddWeakEventListener(INotifyPropertyChanged source, PropertyChangedEventHandler handler)
        {
            this.AddWeakEventListener(source, handler, string.Empty);
        }

        /// <summary>
        /// Adds an event handler as weak event listener for changes of one property.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="handler">The method which will be invoked when the event is fired.</param>
        /// <param name="propertyName">The property to listen to; empty for every property.</param>
        protected void AddWeakEventListener(INotifyPropertyChanged source, PropertyChangedEventHandler handler, string propertyName)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (handler == null) throw new ArgumentNullException("handler");

            PropertyChangedEventListener listener = new PropertyChangedEventListener(source, handler);
            this.propertyChangedListeners.Add(listener);
            PropertyChangedEventManager.AddListener(source, listener, propertyName);
        }

        /// <summary>
        /// Removes an event handler added for changes of every property.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="handler">The method which was added.</param>
        protected void RemoveWeakEventListener(INotifyPropertyChanged source, PropertyChangedEventHandler handler)
        {
            this.RemoveWeakEventListener(source, handler, string.Empty);
        }

        /// <summary>
        /// Removes an event handler added for changes of one property. An unknown pair is a no-op.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="handler">The method which was added.</param>
        /// <param name="propertyName">The property name used when adding.</param>
        protected void RemoveWeakEventListener(INotifyPropertyChanged source, PropertyChangedEventHandler handler, string propertyName)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (handler == null) throw new ArgumentNullException("handler");

            var listener = this.propertyChangedListeners.LastOrDefault(l => (l.Source == source) && (l.Handler == handler));
            if (listener != null)
            {
                this.propertyChangedListeners.Remove(listener);
                PropertyChangedEventManager.RemoveListener(source, listener, propertyName);
            }
        }

        /// <summary>
        /// Adds an event handler as weak event listener for changes of a collection.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="handler">The method which will be invoked when the event is fired.</param>
        protected void AddWeakEventListener(INotifyCollectionChanged source, NotifyCollectionChangedEventHandler handler)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (handler == null) throw new ArgumentNullException("handler");

            CollectionChangedEventListener listener = new CollectionChangedEventListener(source, handler);
            this.collectionChangedListeners.Add(listener);
            CollectionChangedEventManager.AddListener(source, listener);
        }

        /// <summary>
        /// Removes an event handler added for changes of a collection. An unknown pair is a no-op.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="handler">The method which was added.</param>
        protected void RemoveWeakEventListener(INotifyCollectionChanged source, NotifyCollectionChangedEventHandler handler)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (handler == null) throw new ArgumentNullException("handler");

            var listener = this.collectionChangedListeners.LastOrDefault(l => (l.Source == source) && (l.Handler == handler));
            if (listener != null)
            {
                this.collectionChangedListeners.Remove(listener);
                CollectionChangedEventManager.RemoveListener(source, listener);
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Disposes the controller once; a second call, also one made from inside an override of
        /// Dispose(bool), does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }
            this.disposed = true;
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overrides release their own resources and call the base, which drops the strong
        /// references to the weak event listeners, so they can be collected and stop firing.
        /// </summary>
        /// <param name="disposing">True when called from Dispose.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.propertyChangedListeners.Clear();
                this.collectionChangedListeners.Clear();
            }
        }
        #endregion
    }
}
