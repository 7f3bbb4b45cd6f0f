/*
 * Pairs a numeric Id with a name for one contact choice. Both setters store the value and then
 * call RaisePropertyChanged from Model with the property's name. Id starts at 0 and the name at
 * null until set.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A way the support desk may contact the user.
    /// </summary>
    public class PreferredContactOption : Model
    {
        #region Fields

        private int id;
        private string preferredContactOptionName;

        #endregion

        #region Properties

        public int Id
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

        public string PreferredContactOptionName
        {
            get
            {
                return this.preferredContactOptionName;
            }
            set
            {
                this.preferredContactOptionName = value;
                this.RaisePropertyChanged("PreferredContactOptionName");
            }
        }

        #endregion
    }
}
