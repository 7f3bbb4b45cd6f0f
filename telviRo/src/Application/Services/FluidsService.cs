using System;
using System.Collections.Generic;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Fluids screen: the intake and output lists come from IFluidGateway, the chart's rows from
    /// TableRowStore.
    /// </summary>
    internal class FluidsService : IFluidsService
    {
        private readonly IFluidGateway fluidGateway;

        public FluidsService(IFluidGateway fluidGateway)
        {
            this.fluidGateway = fluidGateway;
        }

        /// <summary>
        /// The chart's PR_FLUIDS row, or an empty row when prid is null or nothing is stored.
        /// </summary>
        public TableRow GetEditableFluids(Decimal? prid)
        {
            return TableRowStore.GetEditableRow(TableStringDeclarations.PR_FLUIDS, ColumnStringDeclarations.PRID, prid);
        }

        /// <summary>
        /// The patient's PT_MAIN row, or an empty row when ptid is null or nothing is stored.
        /// </summary>
        public TableRow GetEditablePTMain(Decimal? ptid)
        {
            return TableRowStore.GetEditableRow(TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID, ptid);
        }

        public bool SaveFluids(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            return TableRowStore.SaveTableRow(row, tableName, criteriaColumn, columnToBeUpdatedWithIdentity);
        }

        public TableRow GetTableRow(string tableName, Dictionary<string, dynamic> criteria)
        {
            return TableRowStore.GetTableRow(tableName, criteria);
        }

        public IEnumerable<Fluid> GetFluidsIntakeCollection(Decimal? cmdfacId)
        {
            return this.fluidGateway.GetFluidsIntakeCollection(cmdfacId);
        }

        public IEnumerable<Fluid> GetFluidsOutputCollection(Decimal? cmdfacId)
        {
            return this.fluidGateway.GetFluidsOutputCollection(cmdfacId);
        }
    }
}
