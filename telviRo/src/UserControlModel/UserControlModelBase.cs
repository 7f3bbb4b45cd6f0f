#region References

using System.ComponentModel;

#endregion

namespace telviRo.UserControlModel
{
    /// <summary>
    /// Defines the <see cref="UserControlModelBase" />: the data context of a user control, which
    /// tells the control when one of its properties changes.
    /// </summary>
    public abstract class UserControlModelBase : INotifyPropertyChanged
    {
        #region Events

        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
