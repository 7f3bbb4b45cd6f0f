using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Application;
using telviRo.Application.ViewModels;
using telviRo.Data.Gateways;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Data.SqlCE;
using Xunit;

namespace telviRo.Tests.ViewModels
{
    /// <summary>
    /// The referring/receiving page fills state, county and city of an address from the FIPS row
    /// of the zip the crew types, with the FIPS codes and counties the start loads from a database
    /// the program's own schema creates. The rule sits in the view model and uses no WPF type.
    /// </summary>
    [Collection("DataContext")]
    public class ReferringReceivingViewModelTests : IDisposable
    {
        private readonly SchemaDatabase schema = new SchemaDatabase();
        private readonly Database database;

        public ReferringReceivingViewModelTests()
        {
            this.database = this.schema.Database;
        }

        public void Dispose()
        {
            this.schema.Dispose();
        }

        [Fact]
        public void ZipOfOneFipsRowFillsStateCountyAndCityOfTheReferringAddress()
        {
            this.schema.Execute("INSERT INTO TB_FIPS (ZIP_CODE, ZIP_CODE_RANGE, NAME, STATE_ABBR, FIPS_CO) VALUES (@p0, @p1, @p2, @p3, @p4)", "77001", 99m, "Houston", "TX", "201");
            const string county = "INSERT INTO TB_COUNTY (ID, NAME, STATE, FIPS_CO) VALUES (@p0, @p1, @p2, @p3)";
            this.schema.Execute(county, 48201m, "Harris", "TX", "201");
            this.schema.Execute(county, 48113m, "Dallas", "TX", "113");
            this.schema.Execute(county, 40201m, "Elsewhere", "OK", "201");

            // As ApplicationController loads the FIPS codes and the counties at start.
            var gateway = new LookupGateway(this.database);
            DataTable fips = gateway.GetDataTable(TableStringDeclarations.TB_FIPS, new Dictionary<string, object>());
            DataTable counties = gateway.GetDataTable(TableStringDeclarations.TB_COUNTY, new Dictionary<string, object>());

            var lookups = new Dictionary<string, ObservableCollection<object>>
            {
                { LookupStringDeclarations.ALLSTATE, new ObservableCollection<object> { new LookupValue { Display = "Oklahoma", Value = "OK" }, new LookupValue { Display = "Texas", Value = "TX" } } },
                { LookupStringDeclarations.COUNTYWITHSTATE, new ObservableCollection<object>() }
            };
            var tables = new Dictionary<string, TableRow>
            {
                { TableStringDeclarations.PR_ADDRESSREF, new TableRow(TableStringDeclarations.PR_ADDRESSREF) },
                { TableStringDeclarations.PR_MAIN, new TableRow(TableStringDeclarations.PR_MAIN) }
            };

            new ReferringReceivingViewModel().SetCityCountyStatefromRefOtherZipBasedOnfipRow(fips.Rows[0], lookups, tables, fips, counties);

            TableRow address = tables[TableStringDeclarations.PR_ADDRESSREF];
            Assert.Equal("TX", address[ColumnStringDeclarations.STATE]);
            Assert.Equal(48201m, address[ColumnStringDeclarations.COUNTY]);
            Assert.Equal(48201m, tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY]);
            Assert.Equal("Houston", address[ColumnStringDeclarations.CITY]);
            Assert.Equal(2, lookups[LookupStringDeclarations.COUNTYWITHSTATE].Count);
        }
    }
}
