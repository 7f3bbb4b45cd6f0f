/*
 * Holds one dose or size row of a Broselow colour zone. It links a section, a colour and a unit by
 * decimal ids, and keeps the name, value, unit and combined value-unit as separate strings. Each
 * setter writes its backing field and then calls RaisePropertyChanged with the property's own name
 * as a literal, whether or not the value changed. Renaming a property needs its literal updated as
 * well.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A dose or size of a Broselow colour zone.
    /// </summary>
    public class BroselowToolModel : Model
    {
        #region Fields

        /// <summary>
        /// A string, while the other ids here are decimals, so it can hold any text or null.
        /// </summary>
        private string procedureId;
        private string medEnergy;
        private decimal sectionId;
        private string sectionName;
        /// <summary>
        /// These ids read 0 until assigned, because decimal is a value type.
        /// </summary>
        private decimal colorId;
        private decimal unitId;
        private string name;
        private string value;
        private string unit;
        /// <summary>
        /// Stored apart from Value and Unit; setting either of them does not update ValueUnit, so a
        /// caller must set all three to keep them in step.
        /// </summary>
        private string valueUnit;

        #endregion

        #region Properties

        public string ProcedureId
        {
            get
            {
                return this.procedureId;
            }
            set
            {
                this.procedureId = value;
                this.RaisePropertyChanged("ProcedureId");
            }
        }

        public string MedEnergy
        {
            get
            {
                return this.medEnergy;
            }
            set
            {
                this.medEnergy = value;
                this.RaisePropertyChanged("MedEnergy");
            }
        }

        public decimal SectionId
        {
            get
            {
                return this.sectionId;
            }
            set
            {
                this.sectionId = value;
                this.RaisePropertyChanged("SectionId");
            }
        }

        public string SectionName
        {
            get
            {
                return this.sectionName;
            }
            set
            {
                this.sectionName = value;
                this.RaisePropertyChanged("SectionName");
            }
        }

        public decimal ColorId
        {
            get
            {
                return this.colorId;
            }
            set
            {
                this.colorId = value;
                this.RaisePropertyChanged("ColorId");
            }
        }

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

        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // The field shares its name with the setter's implicit value parameter; without
                // "this." the line would assign the parameter to itself and leave the field
                // unchanged.
                this.value = value;
                this.RaisePropertyChanged("Value");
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

        public string ValueUnit
        {
            get
            {
                return this.valueUnit;
            }
            set
            {
                this.valueUnit = value;
                this.RaisePropertyChanged("ValueUnit");
            }
        }

        #endregion
    }
}
