namespace telviRo.Application.Services
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Domain;
    using telviRo.Data.Repositories;

    /// <summary>
    /// This Class handles all the Defaul Page settings
    /// </summary>
    public class CBDefaultService : ICBDefaultService
    {
        private ICBDefaultGateway defaultGateway;

        public CBDefaultService(ICBDefaultGateway gateway)
        {
            this.defaultGateway = gateway;
        }

        public CBDefault[] GetCBDefaultRole()
        {
            return this.defaultGateway.GetCBDefaultRole();
        }

        /// <summary>
        /// Gets the id of the page with the given display name.
        /// </summary>
        public decimal GetSelectedPageId(string pageDisplayName)
        {
            return this.defaultGateway.GetSelectedPageId(pageDisplayName);
        }

        /// <summary>
        /// For fetching the table row based on TableName and Criteria
        /// </summary>
        /// <returns>Returns table row</returns>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            // Shared lookup for any table by column-value pairs.
            TableRow tableRow;
            // An empty criteria dictionary returns the table's first row with no filter at all,
            // not an empty result. A null dictionary throws here.
            if (criteria.Keys.Count > 0)
            {
                tableRow = DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows().FirstOrDefault();
            }
            else
            {
                tableRow = DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();
            }

            // As in the other lookups, a missing row comes back as an empty row, never as null.
            return tableRow == null
                ? DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow()
                : tableRow;
        }

        /// <summary>
        /// To Save table Row and Returns Boolean Value to represent Success/Failure
        /// </summary>
        /// <returns>Returns Boolean Value to represent Success/Failure</returns>
        public bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            int rowAffected;

            // Upper-cased with the invariant culture so the key column name stays the same
            // whatever the device culture is. A null key means insert, any other value means
            // update.
            if (tableRow.Value(criteriaColumn.ToUpper(CultureInfo.InvariantCulture)) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    rowAffected = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery();
                }
                else
                {
                    rowAffected = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                // Only the row whose key column equals this row's key value is updated.
                rowAffected = DataContext.Current.Query(tableName).Update(tableRow).Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(CultureInfo.InvariantCulture), tableRow.Value(criteriaColumn.ToUpper(CultureInfo.InvariantCulture)) } }).AsNonQuery();
            }

            return rowAffected > 0 ? true : false;
        }

        /// <summary>
        /// UseCase : To get the other pageIds that are unselected.
        /// </summary>
        /// <param name="selectedPageId">Selected page id</param>
        /// <returns>Default entries for the given page id</returns>
        public CBDefault[] GetValuesForSelectedId(int selectedPageId)
        {
            return this.defaultGateway.GetValuesForSelectedId(selectedPageId);
        }

        /// <summary>
        /// UseCase : To Gets the Name of the Selected Page.
        /// </summary>
        /// <param name="selectedPageId">Selected page id</param>
        /// <returns>Name of the page</returns>
        public string GetPreviousSelectedPageName(int selectedPageId)
        {
            return this.defaultGateway.GetPreviousSelectedPageName(selectedPageId);
        }
    }
}
