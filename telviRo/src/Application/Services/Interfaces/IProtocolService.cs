/*
 * Declares protocol data access: two parameterless DataTable properties, lookups by a query string
 * and a lookup name, and generic TableRow and DataTable read, save and delete by table name.
 */
using System.Collections.Generic;
using telviRo.Domain;
using System.Data;
using telviRo.Data.Repositories;


namespace telviRo.Application.Services.Interfaces
{
    public interface IProtocolService
    {

        /// <summary>
        /// Properties with no arguments, so neither takes a filter.
        /// </summary>
        System.Data.DataTable ProtocolButtons { get; }

        System.Data.DataTable Protocols { get; }


        IEnumerable<FilteredLookupValue> GetFilteredLookupFor(string query);


        TableRow GetTableRow(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);


        bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);

        DataTable GetDataTable(string tableName, Dictionary<string, object> criteria);


        /// <summary>
        /// Takes the row and table name only, with no criteria column.
        /// </summary>
        bool DeleteRow(TableRow tableRow, string tableName);

        IEnumerable<LookupValue> ProtocolButtonTypes(string lookupName);


    }
}
