namespace telviRo.Application.Services
{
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
        /// To Get Editable MVI Details: the chart's PR_MVI row, or an empty one for a new entry
        /// </summary>
        /// <returns>Table Row</returns>
        public TableRow GetEditableMVIDetails(decimal? prid)
        {
            return TableRowStore.GetEditableRow(TableStringDeclarations.PR_MVI, ColumnStringDeclarations.SQL_PRID, prid);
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
            return TableRowStore.SaveTableRow(mviDetails, tableName, criteriaColumn, columnToBeUpdatedWithIdentity);
        }
    }
}
