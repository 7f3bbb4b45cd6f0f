/*
 * Checks the FIPS data loader: a known file yields one named table with the columns its readers
 * need, and an unknown file name yields an empty DataSet.
 */
using System.Data;
using Xunit;

namespace telviRo.Tests.obsaNix
{
    public class ObsaNixTests
    {
        [Fact]
        public void LoadsTheFipsTableWithTheColumnsItsReadersUse()
        {
            // The test depends on tb_fips.xml being where LoadData looks for it.
            DataSet ds = global::obsaNix.obsaNix.LoadData("tb_fips.xml");

            DataTable fips = ds.Tables[0];
            Assert.Equal("tb_fips", fips.TableName);
            Assert.NotEmpty(fips.Rows);
            foreach (string column in new[] { "NAME", "STATE_ABBR", "CO_NAME", "FIPS_CO", "ZIP_CODE", "ZIP_CODE_RANGE" })
                Assert.True(fips.Columns.Contains(column), column);
        }

        [Fact]
        public void AMissingDataSetGivesAnEmptyDataSet()
        {
            // A missing file produces no tables instead of an exception.
            Assert.Empty(global::obsaNix.obsaNix.LoadData("no_such_file.xml").Tables);
        }
    }
}
