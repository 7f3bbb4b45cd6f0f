namespace telviRo.Application.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Data.Repositories;

    /// <summary>
    /// To Save and Get Data Related to the Automated Collision (MVI) details of a chart
    /// </summary>
    internal class AutomatedCollisionService : IAutomatedCollisionService
    {
        private IAutomatedCollisionGateway automatedCollisionGateway;

        /// <summary>
        /// Initializes a new instance of the AutomatedCollisionService class.
        /// </summary>
        /// <param name="automatedCollisionGateway">automatedCollisionGateway passed</param>
        public AutomatedCollisionService(IAutomatedCollisionGateway automatedCollisionGateway)
        {
            this.automatedCollisionGateway = automatedCollisionGateway;
        }

        /// <summary>
        /// To Get Editable MVI Details
        /// </summary>
        /// <returns>Table Row</returns>
        public TableRow GetEditableMVIDetails(decimal? prid)
        {
            TableRow tableRow = null;
            // With no prid the query is skipped and an empty PR_MVI row is returned for a new entry.
            if (prid.HasValue)
            {
                tableRow = DataContext.Current.Query(TableStringDeclarations.PR_MVI).SelectAllColumns()
                    .Where(new Dictionary<string, object> { { ColumnStringDeclarations.SQL_PRID, prid.Value } })
                    .AsRows().FirstOrDefault();
            }

            return tableRow ?? DataContext.Current.Query(TableStringDeclarations.PR_MVI).SelectAllColumns().EmptyRow();
        }

        /// <summary>
        /// For Save MVI Details
        /// </summary>
        /// <param name="mviDetails"> MVI Information</param>
        /// <param name="criteriaColumn">MVI Primary Key ColumnName</param>
        /// <param name="tableName"> MVI TableName</param>
        /// <param name="columnToBeUpdatedWithIdentity"> MVI Identity Column Name</param>
        /// <returns>Returns Boolean Value to represent Success/Failure</returns>
        public bool SaveMVIDetails(TableRow mviDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int rowAffected;
            if (mviDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                rowAffected = string.IsNullOrEmpty(columnToBeUpdatedWithIdentity)
                    ? DataContext.Current.Query(tableName).Insert(mviDetails).AsNonQuery()
                    : DataContext.Current.Query(tableName).Insert(mviDetails).AsNonQuery(columnToBeUpdatedWithIdentity);
            }
            else
            {
                rowAffected = DataContext.Current.Query(tableName).Update(mviDetails)
                    .Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), mviDetails.Value(criteriaColumn.ToUpper()) } })
                    .AsNonQuery();
            }

            return rowAffected > 0;
        }
    }
}
