/*
 * Describes one column of a report definition as a bindable record: Id and Name identify it,
 * TableName, ColumnName and DataType name where it sits and its type, and CodeTable, CustomWhere
 * and CodeTableDriver are carried beside them as plain strings. Each setter stores the value and
 * then raises a notification under the property's name as a string literal, with no equality or
 * validity check.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A column of a report definition, with the code table its values are looked up in.
    /// </summary>
    public class ReportData : Model
    {
        #region Fields

        /// <summary>
        /// Every string field starts as null until set, so a column never given a code table reads
        /// null here rather than an empty string.
        /// </summary>
        private int id;
        private string name;
        private string tableName;
        private string columnName;
        private string dataType;
        private string codeTable;
        private string customWhere;
        private string codeTableDriver;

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
                // The string passed must equal the property name; renaming Id without changing it
                // would leave listeners told of a name that no longer exists.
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

        public string TableName
        {
            get
            {
                return this.tableName;
            }
            set
            {
                this.tableName = value;
                this.RaisePropertyChanged("TableName");
            }
        }

        public string ColumnName
        {
            get
            {
                return this.columnName;
            }
            set
            {
                this.columnName = value;
                this.RaisePropertyChanged("ColumnName");
            }
        }

        public string DataType
        {
            get
            {
                return this.dataType;
            }
            set
            {
                this.dataType = value;
                this.RaisePropertyChanged("DataType");
            }
        }

        public string CodeTable
        {
            get
            {
                return this.codeTable;
            }
            set
            {
                this.codeTable = value;
                this.RaisePropertyChanged("CodeTable");
            }
        }

        public string CustomWhere
        {
            get
            {
                return this.customWhere;
            }
            set
            {
                this.customWhere = value;
                this.RaisePropertyChanged("CustomWhere");
            }
        }

        public string CodeTableDriver
        {
            get
            {
                return this.codeTableDriver;
            }
            // Stored exactly as given; nothing here checks it against CodeTable or CustomWhere.
            set
            {
                this.codeTableDriver = value;
                this.RaisePropertyChanged("CodeTableDriver");
            }
        }

        #endregion
    }
}
