/*
 * Names one base by a decimal id. Each setter stores its value and raises RaisePropertyChanged
 * with the property name.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A base a unit is dispatched from.
    /// </summary>
    public class Base : Model
    {
        #region Fields

        /// <summary>
        /// Reads 0 until assigned.
        /// </summary>
        private decimal baseId;
        private string baseName;

        #endregion

        #region Properties

        public decimal BaseId
        {
            get
            {
                return this.baseId;
            }
            set
            {
                this.baseId = value;
                this.RaisePropertyChanged("BaseId");
            }
        }

        public string BaseName
        {
            get
            {
                return this.baseName;
            }
            set
            {
                this.baseName = value;
                this.RaisePropertyChanged("BaseName");
            }
        }

        #endregion
    }
}
