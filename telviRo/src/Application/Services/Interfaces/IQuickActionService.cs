/*
 * Declares quick-action operations keyed by prid: button arrays fetched by action id or by id, the
 * highest vital-event id, a filtered history list, and generic TableRow read and save.
 */
using System.Collections.Generic;
using telviRo.Domain;
using telviRo.Data.Repositories;

namespace telviRo.Application.Services.Interfaces
{
    public interface IQuickActionService
    {
        TableRow GetTableRow(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);

        bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);
        QuickActionButton[] GetQuickActionDetails(decimal actionId, decimal prid);
        /// <summary>
        /// Same return type and argument shape as GetQuickActionDetails, keyed by Id instead of
        /// actionId.
        /// </summary>
        QuickActionButton[] GetQuickActionDetailsByID(decimal Id, decimal prid);
        decimal GetMaxEventIdPrVitals(decimal prid);
        /// <summary>
        /// Narrows the history by procedure name, action and comments strings.
        /// </summary>
        IEnumerable<QuickActionHistoryButton> GetQuickActionHistory(decimal prid, string procedureName, string procedureAction, string comments);
    }
}
