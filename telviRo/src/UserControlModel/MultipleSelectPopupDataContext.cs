#region References

using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using telviRo.Domain;
using System.Windows;

#endregion

namespace telviRo.UserControlModel
{
    /// <summary>
    /// Defines the <see cref="MultipleSelectPopupDataContext" />
    /// </summary>
    public class MultipleSelectPopupDataContext : UserControlModelBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the List
        /// </summary>
        public IEnumerable List { get; set; }

        /// <summary>
        /// Gets or sets the DisplayMember
        /// </summary>
        public string DisplayMember { get; set; }

        /// <summary>
        /// Gets or sets the ValueMember
        /// </summary>
        public string ValueMember { get; set; }

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the Values
        /// </summary>
        public object Values { get; set; }

        /// <summary>
        /// Gets or sets the SelectionType
        /// </summary>
        public SelectionMode SelectionType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsEditable
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsMultiline
        /// </summary>
        public bool IsMultiline { get; set; }

        /// <summary>
        /// Gets or sets the Title
        /// </summary>
        public object Title { get; set; }

        /// <summary>
        /// These are plain auto-properties, so they raise no change notification, and any binding
        /// sees only the values set before the popup binds.
        /// </summary>
        public IEnumerable<MultiSelectionTable> Table { get; set; }

        /// <summary>
        /// These Visibility values default to Visible, the enum's zero value, unless they are set.
        /// </summary>
        public Visibility IsOtherVisible { get; set; }

        public Visibility IsSecondaryVisible { get; set; }

        public Visibility IsPrimaryVisible { get; set; }


        #endregion
    }
}
