using System;
using System.ComponentModel;
using System.Diagnostics;
using telviRo.Properties;

namespace telviRo.Framework {
    using Resources = telviRo.Properties.Resources;

    /// <summary>
    /// Base class for model objects.
    /// </summary>
    public abstract class Model : INotifyPropertyChanged, IDataErrorInfo
    {
        #region Data members
        /// <summary>
        /// Each model gets its own instance. If it is replaced through the setter, IDataErrorInfo
        /// answers from the new instance, and setting null makes those lookups throw.
        /// </summary>
        private DataErrorSupport dataErrorSupport = new DataErrorSupport();
        #endregion

        #region Events
        private WeakEvent<PropertyChangedEventHandler, PropertyChangedEventArgs> propertyChanged = new WeakEvent<PropertyChangedEventHandler, PropertyChangedEventArgs>();
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this.propertyChanged.Add(value);
            }
            remove
            {
                this.propertyChanged.Remove(value);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the dataerror support instance for this model.
        /// </summary>
        public DataErrorSupport DataErrorSupport
        {
            get { return dataErrorSupport; }
            set { dataErrorSupport = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Raises property changed event for specified property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The model is always the sender. The property name is passed through without checking
            // it against the type.
            propertyChanged.Raise(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
		/// Checks if a property is valid public property against its string name.
		/// </summary>
		/// <param name="propertyName">Name of the property. The validity of the property is checked only in Debug mode.</param>
		[System.Diagnostics.Conditional("Debug")]
        private void ValidatePropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
                throw new InvalidOperationException(string.Format(Resources.InvalidPropertyExceptionMessage, propertyName));
        }
        #endregion

        #region IDataErrorInfo Members
        /// <summary>
        /// Explicit implementations expose the errors only through IDataErrorInfo, which WPF
        /// bindings query when ValidatesOnDataErrors is set.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get { return this.dataErrorSupport.Error; }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get { return this.dataErrorSupport[columnName]; }
        }
        #endregion
    }
}
