using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Application;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using Xunit;

namespace telviRo.Tests.ViewModels
{
    /// <summary>
    /// The referring/receiving page fills state, county and city of an address from the FIPS row
    /// of the zip the crew types. The rule sits in the view model and uses no WPF type.
    /// </summary>
    public class ReferringReceivingViewModelTests
    {
        [Fact]
        public void ZipOfOneFipsRowFillsStateCountyAndCityOfTheReferringAddress()
        {
            var fips = new DataTable();
            foreach (string column in new[] { ColumnStringDeclarations.ZIP_CODE, ColumnStringDeclarations.ZIP_CODE_RANGE, ColumnStringDeclarations.NAME, ColumnStringDeclarations.STATE_ABBR, ColumnStringDeclarations.FIPS_CO })
            {
                fips.Columns.Add(column);
            }

            DataRow houston = fips.Rows.Add("77001", "99", "Houston", "TX", "201");

            var counties = new DataTable();
            foreach (string column in new[] { ColumnStringDeclarations.STATE, ColumnStringDeclarations.FIPS_CO, ColumnStringDeclarations.ID, ColumnStringDeclarations.NAME })
            {
                counties.Columns.Add(column);
            }

            counties.Rows.Add("TX", "201", "48201", "Harris");
            counties.Rows.Add("TX", "113", "48113", "Dallas");
            counties.Rows.Add("OK", "201", "40201", "Elsewhere");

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

            new ReferringReceivingViewModel().SetCityCountyStatefromRefOtherZipBasedOnfipRow(houston, lookups, tables, fips, counties);

            TableRow address = tables[TableStringDeclarations.PR_ADDRESSREF];
            Assert.Equal("TX", address[ColumnStringDeclarations.STATE]);
            Assert.Equal("48201", address[ColumnStringDeclarations.COUNTY]);
            Assert.Equal("48201", tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY]);
            Assert.Equal("Houston", address[ColumnStringDeclarations.CITY]);
            Assert.Equal(2, lookups[LookupStringDeclarations.COUNTYWITHSTATE].Count);
        }
    }
}
