/*
 * Loads the two XML files copied beside the test assembly and runs each query or table they list
 * through LookupGateway on a new database built by SchemaDatabase. One test executes every lookup
 * not marked constant, plus every pertinent-table query, and passes if none throws. The other
 * reads each page table with its column filters and checks that its Field column exists. The
 * DataContext collection keeps these tests apart from others that set DataContext.Current.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using telviRo.Data.Gateways;
using telviRo.Data.Repositories;
using telviRo.Framework.Data.SqlCE;
using Xunit;

namespace telviRo.Tests.Framework
{
    /// <summary>
    /// The chart's data files, shipped beside the program, against a database the program's own
    /// schema creates: every lookup of DynamicLookupResource.xml runs through the lookup gateway as
    /// the start and the chart run it, and every table a page of PageMetadata.xml edits is read
    /// with its filter columns as the chart reads it, with the column its selections are kept in.
    /// </summary>
    [Collection("DataContext")]
    public class ChartDataFilesTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test builds, and later deletes, its own
        /// database folder.
        /// </summary>
        private readonly SchemaDatabase schema = new SchemaDatabase();
        private readonly Database database;

        public ChartDataFilesTests()
        {
            this.database = this.schema.Database;
        }

        public void Dispose()
        {
            this.schema.Dispose();
        }

        [Fact]
        public void EveryChartLookupRunsOnTheLocalDatabase()
        {
            XElement root = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DynamicLookupResource.xml")).Root;
            var gateway = new LookupGateway(this.database);

            var lookups = root.Elements("Lookups").Elements("PageGroup").Elements("Page").Elements("Lookup").ToList();
            Assert.NotEmpty(lookups);
            // Constant lookups are skipped; only the rest are executed.
            foreach (XElement lookup in lookups.Where(l => l.Attribute("IsConstantLookup") == null))
            {
                string query = lookup.Attribute("Query").Value;
                if (lookup.Attribute("HasInputParameters") != null)
                {
                    // Every input parameter is bound to the string "1"; the test checks only that
                    // the query runs, not what it returns.
                    gateway.GetLookupFromQuery(query, lookup.Elements("InputParameters").Elements("InputParameter").ToDictionary(p => p.Attribute("ParameterName").Value, p => (object)"1"));
                }
                else
                {
                    gateway.GetLookupFromQuery(query);
                }
            }

            foreach (XElement table in root.Elements("Tables").Elements("PageGroup").Elements("Page").Elements("Table"))
            {
                gateway.GetPertinentTableFromQuery(table.Attribute("Query").Value);
            }
        }

        [Fact]
        public void EveryTableOfTheChartPagesIsReadWithItsFilter()
        {
            XElement root = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PageMetadata.xml")).Root;
            var gateway = new LookupGateway(this.database);

            var tables = root.Elements("PageGroup").Elements("Page").Elements("Tables").Elements("Table").ToList();
            // A misread or emptied file fails here, since PR_MAIN must be among the tables.
            Assert.Contains(tables, t => t.Attribute("Name").Value == "PR_MAIN");
            foreach (XElement table in tables)
            {
                // Each TableColumn becomes an equality criterion on its Value text; a repeated
                // column name makes ToDictionary throw.
                Dictionary<string, object> criteria = table.Elements("TableColumns").Elements("TableColumn")
                    .ToDictionary(c => c.Attribute("Name").Value, c => (object)c.Attribute("Value").Value);
                DataTable rows = gateway.GetDataTable(table.Attribute("Name").Value, criteria);
                if (table.Attribute("Field") != null)
                {
                    // Field is optional; when present, the message on failure names the table and
                    // column as Table.Field.
                    Assert.True(rows.Columns.Contains(table.Attribute("Field").Value), table.Attribute("Name").Value + "." + table.Attribute("Field").Value);
                }
            }
        }
    }
}
