/*
 * Serves the quick action screen. Button definitions, the action history and the latest vitals
 * event id come from the gateway given at construction. Single rows are read and saved through the
 * static TableRowStore, which needs no gateway.
 */
using System.Collections.Generic;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Quick action buttons and their history come from IQuickActionGateway; the vitals and
    /// procedure rows the buttons write go through TableRowStore.
    /// </summary>
    internal class QuickActionService : IQuickActionService
    {
        private readonly IQuickActionGateway quickActionGateway;

        public QuickActionService(IQuickActionGateway quickActionGateway)
        {
            this.quickActionGateway = quickActionGateway;
        }

        /// <summary>
        /// Never returns null: empty criteria returns the table's first row, so callers must pass
        /// the key they mean.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            return TableRowStore.GetTableRow(tableName, criteria);
        }

        /// <summary>
        /// If the identity column name is empty, the row is inserted without the new id being
        /// written back into it.
        /// </summary>
        public bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            return TableRowStore.SaveTableRow(tableRow, tableName, criteriaColumn, columnToBeUpdatedWithIdentity);
        }

        public QuickActionButton[] GetQuickActionDetails(decimal actionId, decimal prid)
        {
            return this.quickActionGateway.GetQuickActionDetails(actionId, prid);
        }

        /// <summary>
        /// Looks buttons up by their own id instead of the action id; both lookups are scoped to
        /// the chart's prid.
        /// </summary>
        public QuickActionButton[] GetQuickActionDetailsByID(decimal Id, decimal prid)
        {
            return this.quickActionGateway.GetQuickActionDetailsByID(Id, prid);
        }

        public decimal GetMaxEventIdPrVitals(decimal prid)
        {
            return this.quickActionGateway.GetMaxEventIdPrVitals(prid);
        }

        /// <summary>
        /// All four arguments are passed unchanged; the gateway does any filtering by them.
        /// </summary>
        public IEnumerable<QuickActionHistoryButton> GetQuickActionHistory(decimal prid, string procedureName, string procedureAction, string comments)
        {
            return this.quickActionGateway.GetQuickActionHistory(prid, procedureName, procedureAction, comments);
        }
    }
}
