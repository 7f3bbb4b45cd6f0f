using System;
using System.Collections.Generic;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Fluids screen: the intake and output lists come from IFluidGateway, the chart's rows from
    /// DataContext.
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
            TableRow row = null;
            if (prid.HasValue)
            {
                row = DataContext.Current.Query(TableStringDeclarations.PR_FLUIDS).SelectAllColumns()
                    .Where(new Dictionary<string, object> { { ColumnStringDeclarations.PRID, prid.Value } })
                    .AsRows().FirstOrDefault();
            }

            return row ?? DataContext.Current.Query(TableStringDeclarations.PR_FLUIDS).SelectAllColumns().EmptyRow();
        }

        /// <summary>
        /// The patient's PT_MAIN row, or an empty row when ptid is null or nothing is stored.
        /// </summary>
        public TableRow GetEditablePTMain(Decimal? ptid)
        {
            TableRow row = null;
            if (ptid.HasValue)
            {
                row = DataContext.Current.Query(TableStringDeclarations.PT_MAIN).SelectAllColumns()
                    .Where(new Dictionary<string, object> { { ColumnStringDeclarations.PTID, ptid.Value } })
                    .AsRows().FirstOrDefault();
            }

            return row ?? DataContext.Current.Query(TableStringDeclarations.PT_MAIN).SelectAllColumns().EmptyRow();
        }

        /// <summary>
        /// A null key inserts and any other value updates the row with that key; true only when a
        /// row was affected.
        /// </summary>
        public bool SaveFluids(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            int count;
            if (row.Value(criteriaColumn.ToUpper()) == null)
            {
                count = string.IsNullOrEmpty(columnToBeUpdatedWithIdentity)
                    ? DataContext.Current.Query(tableName).Insert(row).AsNonQuery()
                    : DataContext.Current.Query(tableName).Insert(row).AsNonQuery(columnToBeUpdatedWithIdentity);
            }
            else
            {
                count = DataContext.Current.Query(tableName).Update(row)
                    .Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), row.Value(criteriaColumn.ToUpper()) } })
                    .AsNonQuery();
            }

            return count > 0;
        }

        /// <summary>
        /// Never returns null: empty criteria reads the table's first row, and no match gives an
        /// empty row with the table's columns.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, dynamic> criteria)
        {
            TableRow row = criteria.Keys.Count > 0
                ? DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows().FirstOrDefault()
                : DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();

            return row ?? DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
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
