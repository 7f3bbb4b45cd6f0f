/*
 * Holds a dispatch unit as a bindable record of its decimal UnitId and its UnitName, each setter
 * storing the value and then raising a notification named by a string literal.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A unit a call is dispatched to.
    /// </summary>
    public class Unit : Model
    {
        #region Fields

        private decimal unitId;
        private string unitName;

        #endregion

        #region Properties

        /// <summary>
        /// Held as decimal, like User.UserId, so the two compare without a cast.
        /// </summary>
        public decimal UnitId
        {
            get
            {
                return this.unitId;
            }
            set
            {
                this.unitId = value;
                this.RaisePropertyChanged("UnitId");
            }
        }

        public string UnitName
        {
            get
            {
                return this.unitName;
            }
            set
            {
                this.unitName = value;
                this.RaisePropertyChanged("UnitName");
            }
        }

        #endregion
    }
}
