using System.Collections.Generic;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    /// <summary>
    /// Service contract for the default page settings of the chart builder.
    /// </summary>
    public interface ICBDefaultService
    {
        /// <summary>
        /// Gets the id of the page with the given display name.
        /// </summary>
        decimal GetSelectedPageId(string pageDisplayName);

        TableRow GetTableRow(string tableName, Dictionary<string, object> criteria);

        bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);

        CBDefault[] GetValuesForSelectedId(int selectedPageId);

        string GetPreviousSelectedPageName(int selectedPageId);
    }
}
