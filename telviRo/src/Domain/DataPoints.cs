/*
 * Keeps a group of decimal values for one record and reports each assignment through the
 * RaisePropertyChanged method inherited from Model. Setters never compare old and new values, so
 * assigning an unchanged value still raises a notification.
 */
using telviRo.Application;
using telviRo.Framework;
namespace telviRo.Domain
{
    public class DataPoints : Model
    {
        /// <summary>
        /// All eight backing fields are decimals, so each reads as zero until its setter runs.
        /// </summary>
        decimal dpAssessedBy;
        decimal dpBpMethod;
        decimal dpMap;
        decimal dpGCS;
        decimal dpGCSQual;
        decimal dpPain;
        decimal dpGlucose;
        decimal dpHideFieldByStaff;
        
        public DataPoints() { }

        /// <summary>
        /// Assigning AssessedBy announces the name AssessedByUsers, not AssessedBy, so only
        /// listeners keyed on AssessedByUsers refresh.
        /// </summary>
        public decimal AssessedBy { 
            get 
            { return dpAssessedBy; } 
            set 
            { 
                dpAssessedBy = value;
                RaisePropertyChanged("AssessedByUsers");
            } 
        }
        public decimal BPMethod { get { return dpBpMethod; } set { dpBpMethod = value; RaisePropertyChanged("BPMethod"); } }
        /// <summary>
        /// Map through Glucose announce names taken from ColumnStringDeclarations constants, while
        /// the other properties announce string literals.
        /// </summary>
        public decimal Map { get { return dpMap; } set { dpMap = value; RaisePropertyChanged(ColumnStringDeclarations.DP_MAP); } }
        public decimal GCS { get { return dpGCS; } set { dpGCS = value; RaisePropertyChanged(ColumnStringDeclarations.DP_GCS); } }
        public decimal GCSQual { get { return dpGCSQual; } set { dpGCSQual = value; RaisePropertyChanged(ColumnStringDeclarations.DP_GCS_QUAL); } }
        public decimal Pain { get { return dpPain; } set { dpPain = value; RaisePropertyChanged(ColumnStringDeclarations.DP_PAIN); } }
        public decimal Glucose { get { return dpGlucose; } set { dpGlucose = value; RaisePropertyChanged(ColumnStringDeclarations.DP_VS_GLU); } }
        public decimal HideFieldsByStaff { get { return dpHideFieldByStaff; } set { dpHideFieldByStaff = value; RaisePropertyChanged("DP_HIDE_FIELDS_BY_STAFF"); } }
    }
}
