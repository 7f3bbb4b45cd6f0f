/*
 * Declares the generic lookup reads: lookup lists by type or from a query string, with or without
 * a dictionary of input parameters; DataTables by table name and criteria or by query; single
 * TableRow records by conditions; and multi-selection tables from a query. LookupQueries exposes a
 * string-to-string map.
 */
using System.Collections.Generic;
using System.Data;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    interface ILookupGateway
    {
        IEnumerable<LookupValue> GetLookupFor(string lookupType);
        IEnumerable<FilteredLookupValue> GetFilteredLookupFor(string lookupType);
        IEnumerable<LookupValue> GetFilteredLookupForOtherRefRec(string lookupType);
        IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery);
        IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery, Dictionary<string, object> inputParameters);
        Dictionary<string, string> LookupQueries { get; }

        DataTable GetDataTable(string tableName, Dictionary<string, object> criteria);

        DataTable GetDataTable(string query);

        TableRow GetTableRow(string tableName, Dictionary<string, object> conditions);
        IEnumerable<MultiSelectionTable> GetTableFromQuery(string lookupQuery);
        IEnumerable<MultiSelectionTable> GetPertinentTableFromQuery(string lookupQuery);
    }
}
