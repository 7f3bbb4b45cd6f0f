using System.Collections.Generic;
using System.Collections.ObjectModel;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    /// <summary>
    /// Service contract for the patients that share one dispatch.
    /// </summary>
    public interface IAssociatedPatientsService
    {
        /// <summary>
        /// The patients whose charts have the given parent prid.
        /// </summary>
        ObservableCollection<LookupValue> GetPatientsBasedOnDispatchedId(decimal parentPrid, decimal prid);

        /// <summary>
        /// The first matching row, or an empty row with the table's columns.
        /// </summary>
        TableRow GetTableRow(string tableName, Dictionary<string, object> criteria);

        /// <summary>
        /// Deletes the rows of the table that the where clause selects.
        /// </summary>
        bool DeleteRow(string tableName, string whereClause);
    }
}
