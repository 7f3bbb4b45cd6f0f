using System;
using System.Collections.Generic;
using System.Linq;

namespace telviRo.Framework.Data.Metadata
{
    /// <summary>
    ///  Encapsulate the TableMetadata definition, that is the columns, types and primary keys.
    /// </summary>
    public class TableMetadata
    {

        /// <summary>
        /// Gets or sets the table name.
        /// </summary>
        public string TableName { get; set; }
        /// <summary>
        /// Gets or sets the schema.
        /// </summary>
        public string Schema { get; set; }
        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        public List<ColumnMetadata> Columns { get; set; }

        /// <summary>
        /// Returns the column with the specified column name, ignoring case.
        /// </summary>
        public ColumnMetadata GetColumn(string columnName)
        {
            // Both names are lowered with the current culture before comparing, so results can
            // differ under cultures with special casing rules. A null column name in the list, or
            // a null argument, throws NullReferenceException. When several columns match, the
            // first in list order wins, and no match returns null.
            return Columns.Where(c => c.ColumnName.ToLower() == columnName.ToLower()).FirstOrDefault();
        }

        /// <summary>
        /// Returns all columns that represent the primary key of the table.
        /// </summary>
        public IEnumerable<ColumnMetadata> PrimaryColumns
        {
            get
            {
                // The query is deferred, so it re-filters Columns on each enumeration and reflects
                // later changes to the list. A composite key yields several columns in list order.
                return Columns.Where(c => c.IsPrimaryKeyColumn);
            }
        }

        /// <summary>
        /// Gets all columns that are not part of the primary key.
        /// </summary>
        public IEnumerable<ColumnMetadata> NonPrimaryColumns
        {
            get
            {
                return Columns.Where(c => !c.IsPrimaryKeyColumn);
            }
        }

        /// <summary>
        /// Gets the identity column.
        /// </summary>
        /// <value>
        /// The identity column.
        /// </value>
        public ColumnMetadata IdentityColumn
        {
            get
            {
                // Only the first identity column in list order is returned, and null is returned
                // when there is none.
                return Columns.Where(c => c.IsIdentity).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has identity.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has identity; otherwise, <c>false</c>.
        /// </value>
        public bool HasIdentity
        {
            get
            {
                // Columns must be set before this is read, otherwise it throws
                // ArgumentNullException. The same applies to every other member here.
                return Columns.Where(c => c.IsIdentity).Count() > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has primary key.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has primary key; otherwise, <c>false</c>.
        /// </value>
        public bool HasPrimaryKey
        {
            get
            {
                // This is true when at least one column is flagged as a key, and it agrees with
                // PrimaryColumns being non-empty.
                return Columns.Where(c => c.IsPrimaryKeyColumn).Count() > 0;
            }
        }
    }
 }
