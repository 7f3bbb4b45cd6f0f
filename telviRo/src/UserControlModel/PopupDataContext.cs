/*
 * Holds what a popup selection control binds to: the item list, display and value member names,
 * selection mode, editing and multiline flags, a title and the chosen value.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;

namespace telviRo.UserControlModel
{
    public class PopupDataContext : UserControlModelBase
    {
        #region Fields

        private object selectedValue;

        #endregion

        #region Properties

        public IEnumerable List { get; set; }

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        public object Value
        {
            get
            {
                return selectedValue;
            }

            set
            {
                // This is a reference comparison on object, so assigning the same instance again
                // raises nothing, while a newly boxed but equal value still counts as a change.
                if (selectedValue != value)
                {
                    selectedValue = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public SelectionMode SelectionType { get; set; }

        public bool IsEditable { get; set; }

        public bool IsMultiline { get; set; }

        public object Title { get; set; }

        #endregion
    }
}
