/*
 * Builds DynamicModel instances directly, from a TableRow made by Row, from computed properties
 * with getter and setter delegates, and from a lookups collection. It then reads and writes them
 * through TypeDescriptor and GetValue/SetValue as bindings do. The checks cover writes reaching
 * the row with change notices, replacement of same-named properties, refused writes to read-only
 * or unknown properties, and swapping a lookup list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using telviRo.Data.Repositories;
using telviRo.Framework.Dynamic.Models;
using Xunit;

namespace telviRo.Tests.Framework
{
    /// <summary>
    /// What the chart screens bind to: a view model's Tables holds one model per table row
    /// (TableDynamicModel), and bindings such as "Tables.PR_MAIN.LNAME" reach the row's columns
    /// through the type descriptor.
    /// </summary>
    public class DynamicModelTests
    {
        private static TableRow Row()
        {
            var row = new TableRow("PR_MAIN");
            // Typed adds give the columns the types the descriptors report, such as string for
            // LNAME.
            row.Add<decimal?>("PRID", 7m);
            row.Add<string>("LNAME", "Doe");
            return row;
        }

        [Fact]
        public void BindingPathReadsAndWritesTheRowAndNotifies()
        {
            var row = Row();
            var tables = new DynamicModel();
            // AddTableProperty exposes the row as a nested model under the property PR_MAIN.
            tables.AddTableProperty("PR_MAIN", row);

            // "Tables.PR_MAIN" then ".LNAME", as a binding walks the path.
            object table = TypeDescriptor.GetProperties(tables)["PR_MAIN"].GetValue(tables);
            Assert.Same(table, tables.GetValue<DynamicModel>("PR_MAIN"));
            PropertyDescriptor lname = TypeDescriptor.GetProperties(table)["LNAME"];
            Assert.Equal(typeof(string), lname.PropertyType);
            Assert.Equal("Doe", lname.GetValue(table));

            var changed = new List<string>();
            ((INotifyPropertyChanged)table).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Setting through the descriptor writes into the TableRow itself and raises one notice
            // named after the column.
            lname.SetValue(table, "Roe");

            Assert.Equal("Roe", row["LNAME"]);
            Assert.Equal(new[] { "LNAME" }, changed);
        }

        [Fact]
        public void AddedPropertiesReplaceOnesOfTheSameNameAndReadOnlyOnesRefuseWrites()
        {
            var properties = new DynamicModel();
            int max = 40;
            properties.Property<decimal>("TEMPMAXVALUE", () => max, s => { });
            properties.Property<bool>("IsVisible", () => true);
            // The second IsVisible replaces the first, leaving one property whose getter gives
            // false.
            properties.Property<bool>("IsVisible", () => false);

            Assert.False(properties.GetValue<bool>("IsVisible"));
            Assert.Single(properties.Properties, p => p.Name == "IsVisible");
            // A setter that does nothing still refreshes the computed value through the notice.
            var changed = new List<string>();
            properties.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            max = 42;
            // The setter ignores 0, yet the notice still fires and the getter then reads max as
            // 42.
            properties.SetValue("TEMPMAXVALUE", 0m);
            Assert.Equal(new[] { "TEMPMAXVALUE" }, changed);
            Assert.Equal(42m, properties["TEMPMAXVALUE"]);
            // A property defined with only a getter throws InvalidOperationException on SetValue.
            // An unknown name gives null from GetValue but KeyNotFoundException from SetValue.
            Assert.Throws<System.InvalidOperationException>(() => properties.SetValue("IsVisible", true));
            Assert.Null(properties.GetValue<DynamicModel>("Unknown"));
            Assert.Throws<KeyNotFoundException>(() => properties.SetValue("Unknown", 1));
        }

        [Fact]
        public void LookupsCanBeReplacedByAFilteredList()
        {
            var lookups = new DynamicModel();
            var all = new ObservableCollection<object> { "ALS 1", "BLS 1" };
            ((IDynamicModel)lookups).AddLookupsProperty("CMS_CONDITION_CODE", all);
            var filtered = new ObservableCollection<object> { "BLS 1" };

            // SetValue on a lookups property puts the given collection instance in place of the
            // old one.
            lookups.SetValue("CMS_CONDITION_CODE", filtered);

            Assert.Same(filtered, lookups.GetValue<ObservableCollection<object>>("CMS_CONDITION_CODE"));
        }
    }
}
