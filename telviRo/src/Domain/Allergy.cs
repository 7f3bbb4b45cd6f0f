
/*
 * Adds an integer AllergyId to the decimal Id, Name, EmergencyInfo and LASTORALINTAKE inherited
 * from BasePMHXMedsAllergy; its setter raises with the literal "AllergyId".
 */
namespace telviRo.Domain
{
    /// <summary>
    /// An allergy of the patient.
    /// </summary>
    public class Allergy : BasePMHXMedsAllergy
    {
        #region Fields

        private int allergyId;

        #endregion

        #region Properties

        public int AllergyId
        {
            get
            {
                return this.allergyId;
            }
            set
            {
                this.allergyId = value;
                this.RaisePropertyChanged("AllergyId");
            }
        }

        #endregion
    }
}
