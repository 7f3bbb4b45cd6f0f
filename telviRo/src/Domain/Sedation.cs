/*
 * Holds one row of a sedation scale as a bindable record, so the same type carries either a scale,
 * by Id and Name, or one of its fields, by FieldName, FieldValue and FieldNumeric with ScaleId
 * beside them. Each setter stores the value and then raises a notification under the property's
 * name as a string literal.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A sedation scale, or one of its fields and values.
    /// </summary>
    public class Sedation : Model
    {
        #region Fields

        private int id;
        private string name;
        private string fieldName;
        private string fieldValue;
        /// <summary>
        /// FieldNumeric and ScaleId are ints, so a row that never had them set reads 0 rather than
        /// null, and that 0 cannot be told apart from a real zero.
        /// </summary>
        private int fieldNumeric;
        private int scaleId;
        /// <summary>
        /// RamseyText is a separate string held beside the field values; nothing here fills it from
        /// them.
        /// </summary>
        private string ramseyText;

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

        public string FieldName
        {
            get
            {
                return this.fieldName;
            }
            set
            {
                this.fieldName = value;
                this.RaisePropertyChanged("FieldName");
            }
        }

        public string FieldValue
        {
            get
            {
                return this.fieldValue;
            }
            set
            {
                this.fieldValue = value;
                this.RaisePropertyChanged("FieldValue");
            }
        }

        public int FieldNumeric
        {
            get
            {
                return this.fieldNumeric;
            }
            set
            {
                // No range check: any int, negative included, is stored as given.
                this.fieldNumeric = value;
                this.RaisePropertyChanged("FieldNumeric");
            }
        }

        public int ScaleId
        {
            get
            {
                return this.scaleId;
            }
            set
            {
                this.scaleId = value;
                this.RaisePropertyChanged("ScaleId");
            }
        }

        public string RamseyText
        {
            get
            {
                return this.ramseyText;
            }
            set
            {
                this.ramseyText = value;
                this.RaisePropertyChanged("RamseyText");
            }
        }

        #endregion
    }
}
