using System.Collections.Generic;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Quick action buttons and their history come from IQuickActionGateway; the vitals and
    /// procedure rows the buttons write go through DataContext.
    /// </summary>
    internal class QuickActionService : IQuickActionService
    {
        private readonly IQuickActionGateway quickActionGateway;

        public QuickActionService(IQuickActionGateway quickActionGateway)
        {
            this.quickActionGateway = quickActionGateway;
        }

        /// <summary>
        /// Never returns null: empty criteria reads the table's first row, and no match gives an
        /// empty row with the table's columns.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow row = criteria.Keys.Count > 0
                ? DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows().FirstOrDefault()
                : DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();

            return row ?? DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
        }

        /// <summary>
        /// A null key inserts, writing the new identity into columnToBeUpdatedWithIdentity when one
        /// is named; any other value updates the row with that key. True only when a row was
        /// affected.
        /// </summary>
        public bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            int count;
            if (tableRow.Value(criteriaColumn.ToUpper()) == null)
            {
                count = string.IsNullOrEmpty(columnToBeUpdatedWithIdentity)
                    ? DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery()
                    : DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery(columnToBeUpdatedWithIdentity);
            }
            else
            {
                count = DataContext.Current.Query(tableName).Update(tableRow)
                    .Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), tableRow.Value(criteriaColumn.ToUpper()) } })
                    .AsNonQuery();
            }

            return count > 0;
        }

        public QuickActionButton[] GetQuickActionDetails(decimal actionId, decimal prid)
        {
            return this.quickActionGateway.GetQuickActionDetails(actionId, prid);
        }

        public QuickActionButton[] GetQuickActionDetailsByID(decimal Id, decimal prid)
        {
            return this.quickActionGateway.GetQuickActionDetailsByID(Id, prid);
        }

        public decimal GetMaxEventIdPrVitals(decimal prid)
        {
            return this.quickActionGateway.GetMaxEventIdPrVitals(prid);
        }

        public IEnumerable<QuickActionHistoryButton> GetQuickActionHistory(decimal prid, string procedureName, string procedureAction, string comments)
        {
            return this.quickActionGateway.GetQuickActionHistory(prid, procedureName, procedureAction, comments);
        }
    }
}
