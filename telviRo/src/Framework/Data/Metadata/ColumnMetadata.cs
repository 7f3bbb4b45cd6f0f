using System;
using System.Collections.Generic;
using System.Data;

namespace telviRo.Framework.Data.Metadata
{
    /// <summary>
    /// Encapsulate column metadata.
    /// </summary>
    public class ColumnMetadata
    {
        /// <summary>
        /// Stores a mapping between db type and SqlDbType.
        /// </summary>
        private Dictionary<string, SqlDbType> dbTypeMapping = new Dictionary<string, SqlDbType>() 
        { 
            {"datetime",SqlDbType.DateTime}, 
            {"image",SqlDbType.Image},
            {"int", SqlDbType.Int},
            {"nchar", SqlDbType.NChar},
            {"ntext", SqlDbType.NText} ,
            {"numeric", SqlDbType.Decimal},
            {"nvarchar", SqlDbType.NVarChar},
            {"real", SqlDbType.Real},
            {"varbinary", SqlDbType.VarBinary},
        };

        /// <summary>
        /// Returns the SqlDbType for the specified ColumnMetadata based on its DataType property.
        /// </summary>
        public SqlDbType SqlDbType
        {
            // The lookup is exact and case-sensitive, so DataType must be one of the lowercase
            // keys above. Any other value, such as "bit" or "DateTime", throws
            // KeyNotFoundException, and a null DataType throws ArgumentNullException.
            get { return dbTypeMapping[this.DataType]; }
        }

        /// <summary>
        /// Stores a mapping between Db Metadata type for non nullable datatypes and their 
        /// cs equivalents.
        /// </summary> 
        Dictionary<string, Type> typeMappings = new Dictionary<string, Type>() 
        {
            {"datetime",typeof(DateTime)}, 
            {"image",typeof(byte[])},
            {"int", typeof(int)},
            {"nchar", typeof(string)},
            {"ntext", typeof(string)} ,
            {"numeric", typeof(decimal)},
            {"nvarchar", typeof(string)},
            {"real", typeof(double)},
            {"varbinary", typeof(byte[])},
        };

        /// <summary>
        /// Stores a mapping between Db Metadata type for nullable data types and their 
        /// cs equivalents.
        /// </summary> 
        Dictionary<string, Type> nullableTypeMappings = new Dictionary<string, Type>() 
        {
            {"datetime",typeof(DateTime?)}, 
            {"image",typeof(byte[])},
            {"int", typeof(int?)},
            {"nchar", typeof(string)},
            {"ntext", typeof(string)} ,
            {"numeric", typeof(decimal?)},
            {"nvarchar", typeof(string)},
            {"real", typeof(double?)},
            {"varbinary", typeof(byte[])}
        
        };

        /// <summary>
        /// Returns the type for the current column metadata
        /// </summary>
        public Type MetadataType
        {
            // This is evaluated on every read and never cached, so changing DataType or IsNullable
            // after construction changes the returned type.
            get
            {
                // IsNullable picks the table, so a nullable "int" column yields int? and a
                // non-nullable one yields int. String and byte[] types are the same in both tables
                // because reference types already accept null. Unknown or null DataType values
                // throw, the same as in SqlDbType.
                return IsNullable ? nullableTypeMappings[this.DataType] : typeMappings[this.DataType];
            }
        }

        /// <summary>
        /// Gets or sets the column name.
        /// </summary>
        public string ColumnName { get; set; }
        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        public string DataType{ get; set; }
        /// <summary>
        /// Gets or sets the size of a field of a given type 
        /// i.e. if the type is a varchar(30) then the size is 30
        /// </summary>
        public int? Size { get; set; }
        /// <summary>
        /// Gets or sets the ordinal position.
        /// </summary>
        public int OrdinalPosition { get; set; }
        /// <summary>
        /// Gets or sets whether this metadata can contain nulls on the database.
        /// </summary>
        public bool IsNullable { get; set; }
        /// <summary>
        /// Determines whether this column is part of the table's primary key.
        /// </summary>
        public bool IsPrimaryKeyColumn { get; set; }
        /// <summary>
        /// Determines whether this column represents a row guid.
        /// </summary>
        public bool IsRowGuid { get; set; }
        /// <summary>
        /// Determines whether this column represents a sql server identity column.
        /// </summary>
        public bool IsIdentity { get;  set;}

    }
}
