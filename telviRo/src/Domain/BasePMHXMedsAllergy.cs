/*
 * Holds the fields shared by history, medication and allergy entries; Allergy derives from it.
 * Each setter stores the new value, then calls RaisePropertyChanged with the exact property name
 * as a literal. Subclasses use the same pattern.
 */
using System;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// Common part of a medical history, medication or allergy entry: its code and name.
    /// </summary>
    public class BasePMHXMedsAllergy : Model
    {
        #region Fields

        /// <summary>
        /// Decimal, unlike Allergy's own integer AllergyId.
        /// </summary>
        private decimal id;
        private string name;
        /// <summary>
        /// Typed object, so any value or null is accepted; readers must cast it.
        /// </summary>
        private object emergencyInfo;
        /// <summary>
        /// Nullable, so no intake time is distinct from a real time; null until set.
        /// </summary>
        private DateTime? lastoralintake;

        #endregion

        #region Properties

        public decimal Id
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

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        public object EmergencyInfo
        {
            get
            {
                return this.emergencyInfo;
            }
            set
            {
                this.emergencyInfo = value;
                this.RaisePropertyChanged("EmergencyInfo");
            }
        }

        public DateTime? LASTORALINTAKE
        {
            get
            {
                return this.lastoralintake;
            }
            set
            {
                this.lastoralintake = value;
                this.RaisePropertyChanged("LASTORALINTAKE");
            }
        }

        #endregion
    }
}
