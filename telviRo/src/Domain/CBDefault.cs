/*
 * Holds a list-box text, the DateTime it was added and two object-typed values, Id and Category.
 * Each setter stores its field and then calls RaisePropertyChanged with the property's name. No
 * old and new values are compared, so assigning the same value again still raises the notice.
 */
using System;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A default comment box text of a category.
    /// </summary>
    public class CBDefault : Model
    {
        #region Fields

        private string listBoxText;
        /// <summary>
        /// Added_DT is a non-nullable DateTime, so an entry that was never given a time holds
        /// default(DateTime) rather than null.
        /// </summary>
        private DateTime added_DT;
        /// <summary>
        /// Id and Category are typed object and accept any value, so readers must check or convert
        /// the runtime type before using it.
        /// </summary>
        private object id;
        private object category;

        #endregion

        #region Properties

        public string ListBoxText
        {
            get
            {
                return this.listBoxText;
            }
            set
            {
                this.listBoxText = value;
                this.RaisePropertyChanged("ListBoxText");
            }
        }

        public DateTime Added_DT
        {
            get
            {
                return this.added_DT;
            }
            set
            {
                this.added_DT = value;
                this.RaisePropertyChanged("Added_DT");
            }
        }

        public object Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        public object Category
        {
            get
            {
                return this.category;
            }
            set
            {
                this.category = value;
                this.RaisePropertyChanged("Category");
            }
        }

        #endregion
    }
}
