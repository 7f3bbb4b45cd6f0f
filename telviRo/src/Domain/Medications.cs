/*
 * Carries one medication entry of a chart as a plain bindable record. Each property reads its
 * private field, and each setter stores the new value and passes the property's name to
 * RaisePropertyChanged from the Model base class. That name string must match the property name
 * exactly, so renaming a property means renaming its string too. No setter checks the value or
 * compares it with the old one, and no property is computed from another, so callers decide the
 * order and consistency of what they set. The System.Data import serves only the DataRowState type
 * of Record.
 */
using System.Data;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A medication given during a chart, as the medication grid shows it.
    /// </summary>
    public class Medications : Model
    {
        #region Fields

        /// <summary>
        /// Nullable, so an entry holds null here until an Id is assigned, and code that reads it
        /// must allow for null.
        /// </summary>
        private int? id;
        private string medication;
        /// <summary>
        /// MedicationValue is a separate field from Medication, as CrewIdValue is from CrewId;
        /// setting one of a pair never updates the other, so both must be assigned to stay in step.
        /// </summary>
        private string medicationValue;
        /// <summary>
        /// Dose, Concentration and Wasted are strings that hold whatever text is assigned, and
        /// nothing here makes sure they parse as numbers.
        /// </summary>
        private string dose;
        private string unit;
        private string route;
        private string medField;
        private string concentration;
        private string lot;
        /// <summary>
        /// Witness1 and Witness2 are two independent text slots, and nothing here requires either
        /// to be set or keeps them distinct.
        /// </summary>
        private string witness1;
        private string witness2;
        private string comments;
        /// <summary>
        /// Response, Authorization and Sequence are nullable decimals that default to null, so an
        /// unset value stays distinct from zero.
        /// </summary>
        private decimal? response;
        private decimal? authorization;
        private string wasted;
        private string selectedComplications;
        private decimal? sequence;
        private string crewId;
        private string crewIdValue;
        /// <summary>
        /// Until Record is assigned it holds default(DataRowState), which is 0 and matches none of
        /// the named states (Detached is 1, Unchanged 2, Added 4, Deleted 8, Modified 16), so a
        /// check such as Record == DataRowState.Unchanged is false for a fresh entry.
        /// </summary>
        private DataRowState record;

        #endregion

        #region Properties

        public int? Id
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

        public string Medication
        {
            get
            {
                return this.medication;
            }
            set
            {
                this.medication = value;
                this.RaisePropertyChanged("Medication");
            }
        }

        public string MedicationValue
        {
            get
            {
                return this.medicationValue;
            }
            set
            {
                this.medicationValue = value;
                this.RaisePropertyChanged("MedicationValue");
            }
        }

        public string Dose
        {
            get
            {
                return this.dose;
            }
            set
            {
                this.dose = value;
                this.RaisePropertyChanged("Dose");
            }
        }

        public string Unit
        {
            get
            {
                return this.unit;
            }
            set
            {
                this.unit = value;
                this.RaisePropertyChanged("Unit");
            }
        }

        public string Route
        {
            get
            {
                return this.route;
            }
            set
            {
                this.route = value;
                this.RaisePropertyChanged("Route");
            }
        }

        public string MedField
        {
            get
            {
                return this.medField;
            }
            set
            {
                this.medField = value;
                this.RaisePropertyChanged("MedField");
            }
        }

        public string Concentration
        {
            get
            {
                return this.concentration;
            }
            set
            {
                this.concentration = value;
                this.RaisePropertyChanged("Concentration");
            }
        }

        public string Lot
        {
            get
            {
                return this.lot;
            }
            set
            {
                this.lot = value;
                this.RaisePropertyChanged("Lot");
            }
        }

        public string Witness1
        {
            get
            {
                return this.witness1;
            }
            set
            {
                this.witness1 = value;
                this.RaisePropertyChanged("Witness1");
            }
        }

        public string Witness2
        {
            get
            {
                return this.witness2;
            }
            set
            {
                this.witness2 = value;
                this.RaisePropertyChanged("Witness2");
            }
        }

        public string Comments
        {
            get
            {
                return this.comments;
            }
            set
            {
                this.comments = value;
                this.RaisePropertyChanged("Comments");
            }
        }

        public decimal? Response
        {
            get
            {
                return this.response;
            }
            set
            {
                this.response = value;
                this.RaisePropertyChanged("Response");
            }
        }

        public decimal? Authorization
        {
            get
            {
                return this.authorization;
            }
            set
            {
                this.authorization = value;
                this.RaisePropertyChanged("Authorization");
            }
        }

        public string Wasted
        {
            get
            {
                return this.wasted;
            }
            set
            {
                this.wasted = value;
                this.RaisePropertyChanged("Wasted");
            }
        }

        /// <summary>
        /// Kept as a single string, and nothing in this class splits it into separate
        /// complications.
        /// </summary>
        public string SelectedComplications
        {
            get
            {
                return this.selectedComplications;
            }
            set
            {
                this.selectedComplications = value;
                this.RaisePropertyChanged("SelectedComplications");
            }
        }

        public decimal? Sequence
        {
            get
            {
                return this.sequence;
            }
            set
            {
                this.sequence = value;
                this.RaisePropertyChanged("Sequence");
            }
        }

        public string CrewId
        {
            get
            {
                return this.crewId;
            }
            set
            {
                this.crewId = value;
                this.RaisePropertyChanged("CrewId");
            }
        }

        public string CrewIdValue
        {
            get
            {
                return this.crewIdValue;
            }
            set
            {
                this.crewIdValue = value;
                this.RaisePropertyChanged("CrewIdValue");
            }
        }

        /// <summary>
        /// Whether the entry was added, changed or deleted since it was loaded.
        /// </summary>
        public DataRowState Record
        {
            get
            {
                return this.record;
            }
            // Every assignment raises the Record notification even when the state is the same, so
            // listeners may see repeated notifications for one state.
            set
            {
                this.record = value;
                this.RaisePropertyChanged("Record");
            }
        }

        #endregion
    }
}
