/*
 * Supplies the protocol screens with protocol tables, lookup lists and generic row access.
 * Protocol and button tables come from the injected protocol gateway, and lookups come from the
 * injected lookup service. Row reads, saves, deletes and table queries are built directly on
 * DataContext.Current. SaveTableRow inserts when the key column is empty and updates otherwise,
 * and GetTableRow falls back to an empty row when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using telviRo.Domain;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using System.Data;
using System.Windows;

namespace telviRo.Application.Services
{
    class ProtocolService : IProtocolService
    {
         public ProtocolService(IProtocolGateway protocol, ILookupService lookupService)
        {
            this.protocol = protocol;
            this.lookupService = lookupService;
        }


        public System.Data.DataTable ProtocolButtons
        {
            get { return this.protocol.ProtocolButtons; }
        }

        public System.Data.DataTable Protocols
        {
            get { return this.protocol.Protocols; }
        }
        public IEnumerable<FilteredLookupValue> GetFilteredLookupFor(string query)
        {
            // Cast is lazy, so it throws InvalidCastException only when enumeration reaches a
            // lookup value that is not a FilteredLookupValue.
            return this.lookupService.GetFilteredLookupFor(query).Cast<FilteredLookupValue>();
        }

        public Data.Repositories.TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            Data.Repositories.TableRow row;
            // Empty criteria return the first row of the table; a null dictionary throws.
            if (criteria.Keys.Count > 0)
            {
                row = Data.Repositories.DataContext.Current.Query(tableName)
                        .SelectAllColumns()
                        .Where(criteria)
                        .AsRows().FirstOrDefault();
            }
            else
            {
                row = Data.Repositories.DataContext.Current.Query(tableName)
                         .SelectAllColumns()
                         .AsRows().FirstOrDefault();
            }
            if (row != null)
                return row;
            return Data.Repositories.DataContext.Current.Query(tableName)
                        .SelectAllColumns()
                        .EmptyRow();
        }
        /// <summary>
        /// Takes tableName before criteriaColumn, unlike SavePatientDetails in the other services.
        /// A null key value inserts, and any other value updates the rows whose key column equals
        /// it; the result is true when a row is affected.
        /// </summary>
        public bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            int value;
            if (tableRow.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    value = Data.Repositories.DataContext.Current.Query(tableName)
                    .Insert(tableRow)
                    .AsNonQuery();
                }
                else
                {
                    // A named identity column is handed to the AsNonQuery overload that takes it.
                    value = Data.Repositories.DataContext.Current.Query(tableName)
                    .Insert(tableRow)
                    .AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                var criteria = new Dictionary<string, object>
                {
                    {
                       criteriaColumn.ToUpper(), 
                       tableRow.Value(criteriaColumn.ToUpper())
                    }
                };
                value = Data.Repositories.DataContext.Current.Query(tableName)
                .Update(tableRow)
                .Where(criteria)
                .AsNonQuery();
            }
            return (value > 0);

        }
        public DataTable GetDataTable(string tableName, Dictionary<string, object> criteria)
        {
            // Criteria go straight to Where without the empty-dictionary branch that GetTableRow
            // uses, and all matching rows come back as a DataTable.
            return DataContext.Current.Query(tableName)
                        .SelectAllColumns()
                        .Where(criteria)
                        .AsTable();

            
        }
        public bool DeleteRow(Data.Repositories.TableRow tableRow, string tableName)
        {
             int value;
                // The query layer decides from the given row which rows are removed; the result is
                // true when at least one row is deleted.
                value = Data.Repositories.DataContext.Current.Query(tableName)
                .Delete(tableRow)
                .AsNonQuery();
            
            return (value > 0);
        }
        public IEnumerable<LookupValue> ProtocolButtonTypes(string lookupName)
        {
            return this.lookupService.GetLookupFor(lookupName);
        }
        #region Fields

        private IProtocolGateway protocol;
        private ILookupService lookupService;

        #endregion
    }
}
