/*
 * Base for procedure screens that keep one current data row per table in TablesRequired and option
 * lists in LookupsRequired, both keyed by upper-case name, filled by subclasses through the
 * abstract Register methods. The AddPropertyFor helpers attach computed properties to a dynamic
 * model, so a combo box or multi-select binds to LookupValue objects while the row stores only the
 * raw value or a delimited string of values. The two Save...ComplicationsDetails helpers compare
 * old and new complication lists and call the vital service to delete dropped entries and insert
 * new ones, reusing one shared row as the argument to every call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.ViewModels
{
    public abstract class ProcedureBaseViewModel : BaseViewModel
    {

        #region Private variable

        /// <summary>
        /// Maps an upper-cased table name to the current row of that table; the helpers below read
        /// and write columns on these rows by name.
        /// </summary>
        private Dictionary<string, TableRow> tablesRequired = new Dictionary<string, TableRow>();
        /// <summary>
        /// Maps an upper-cased lookup type to its options; items are cast to LookupValue when
        /// matched, so every item must be one.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> lookupsRequired = new Dictionary<string, ObservableCollection<object>>();
        /// <summary>
        /// Unlike the other two dictionaries this one starts null and exists only once a subclass
        /// assigns CommandsRequired.
        /// </summary>
        private Dictionary<string, ICommand> commandsRequired ;

        #endregion

        #region Properties



        internal Dictionary<string, TableRow> TablesRequired
        {
            get { return this.tablesRequired; }
            set { this.tablesRequired = value; }
        }

        public Dictionary<string, ObservableCollection<object>> LookupsRequired
        {
            get { return this.lookupsRequired; }
            set { this.lookupsRequired = value; }
        }

        protected Dictionary<string, ICommand> CommandsRequired
        {
            get { return this.commandsRequired; }
            set { this.commandsRequired = value; }
        }
        #endregion

        #region Public Methods...

        /// <summary>
        /// True only when the ID column of the PR_PROCEDURES row is non-null and renders to at
        /// least one character; a missing PR_PROCEDURES entry makes the dictionary indexer throw
        /// rather than return false.
        /// </summary>
        public virtual bool IsCrewIdValid()
        {

            return this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID] != null && this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID].ToSafeString().Length > 0;
        }

        #endregion

        #region Abstarct Methods...

        public abstract void SaveProcedure(Object vitalsTable);
        public abstract bool RemoveProcedure();

        #endregion

        #region Protected Methods

        /// <summary>
        /// Subclasses fill the dictionaries and add dynamic properties in these. The helpers'
        /// getters and setters read the dictionaries only when a bound property is used, so a table
        /// or lookup entry need only exist by then, whereas the table model itself is fetched from
        /// tables when the property is added.
        /// </summary>
        protected abstract void RegisterTables();

        protected abstract void RegisterLookups();

        protected abstract void RegisterCommands();

        protected abstract void RegisterProperties();

        protected abstract void RegisterAttachedLookup();

        /// <summary>
        /// The overloads all funnel into the seven-argument version, defaulting dependentProperties
        /// and nullValue to null, so clearing the selection stores null unless a nullValue is
        /// given.
        /// </summary>
        protected void AddPropertyForComboBox(DynamicModelBase tables,
                                              string tableName,
                                              string propertyName,
                                              string lookupType,
                                              string lookupForProperty)
        {
            // The cast makes the null argument pick the string[] overload rather than the one
            // taking object nullValue.
            this.AddPropertyForComboBox(tables, tableName, propertyName, lookupType, lookupForProperty,
                                        (string[]) null);
        }

        protected void AddPropertyForComboBox(DynamicModelBase tables,
                                              string tableName,
                                              string propertyName,
                                              string lookupType,
                                              string lookupForProperty,
                                              string[] dependentProperties)
        {
            this.AddPropertyForComboBox(tables, tableName, propertyName, lookupType, lookupForProperty,
                                        dependentProperties, null);
        }

        protected void AddPropertyForComboBox(DynamicModelBase tables,
                                              string tableName,
                                              string propertyName,
                                              string lookupType,
                                              string lookupForProperty,
                                              object nullValue)
        {
            // Here the cast puts nullValue in the last position, so the seven-argument version is
            // called directly.
            this.AddPropertyForComboBox(tables, tableName, propertyName, lookupType, lookupForProperty,
                                        (string[]) null, nullValue);
        }
        /// <summary>
        /// Adds propertyName to the table's dynamic model as a LookupValue property: reading it
        /// finds the lookup matching the row's raw column value, and writing it stores the chosen
        /// lookup's Value back into that column.
        /// </summary>
        protected void AddPropertyForComboBox(DynamicModelBase tables,
                                              string tableName,
                                              string propertyName,
                                              string lookupType,
                                              string lookupForProperty,
                                              string[] dependentProperties,
                                              object nullValue)
        {
            // Both names are upper-cased, so TablesRequired, LookupsRequired and the property
            // names on tables must use upper-case keys; a mixed-case key would not be found.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            // Takes the first property on tables whose name equals the upper-cased table name; the
            // dynamic table model is read from it once, now, not on each access.
            var prop = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            
            var table = prop.Getter(tables) as DynamicModel;
            // The getter scans the lookup list for the first entry whose Value Compare()s true
            // with the row's column and returns null when none matches, so a value absent from the
            // list shows as no selection.
            table.Property(propertyName, typeof(LookupValue), () =>
                                                                  {
                                                                      return
                                                                          LookupsRequired[lookupType].Where(
                                                                              l =>
                                                                              (l as LookupValue).Value.Compare(
                                                                                  TablesRequired[tableName][lookupForProperty])).
                                                                              FirstOrDefault();
                                                                  },
                           s =>
                               {
                                   // Clearing the selection writes nullValue rather than leaving
                                   // the old value, so a caller can choose what an empty combo box
                                   // saves.
                                   TablesRequired[tableName][lookupForProperty] = s != null
                                                                                      ? (s as LookupValue).Value
                                                                                      : nullValue;
                                   // The row is updated before any event, so handlers that re-read
                                   // the lookup property or the raw column already see the new
                                   // value; dependent properties are notified last.
                                   table.RaisePropertyChangedEvent(propertyName);
                                   table.RaisePropertyChangedEvent(lookupForProperty);
                                   if (dependentProperties != null &&
                                       dependentProperties.Count() > 0)
                                   {
                                       dependentProperties.ForEach(dp => table.RaisePropertyChangedEvent(dp));
                                   }
                               });
        }

        protected void AddPropertyForMultipleSelection(DynamicModelBase tables,
                                                       string tableName,
                                                       string propertyName,
                                                       string lookupType,
                                                       string lookupForProperty)
        {
            this.AddPropertyForMultipleSelection(tables, tableName, propertyName, lookupType, lookupForProperty,
                                                 (string[]) null);
        }

        protected void AddPropertyForMultipleSelection(DynamicModelBase tables,
                                                       string tableName,
                                                       string propertyName,
                                                       string lookupType,
                                                       string lookupForProperty,
                                                       string[] dependentProperties)
        {
            this.AddPropertyForMultipleSelection(tables, tableName, propertyName, lookupType, lookupForProperty,
                                                 dependentProperties, null);
        }


        protected void AddPropertyForMultipleSelection(DynamicModelBase tables,
                                                       string tableName,
                                                       string propertyName,
                                                       string lookupType,
                                                       string lookupForProperty,
                                                       object nullValue)
        {
            this.AddPropertyForMultipleSelection(tables, tableName, propertyName, lookupType, lookupForProperty,
                                                 (string[]) null, nullValue);
        }

        /// <summary>
        /// Adds propertyName as an IEnumerable of LookupValue, backed by one column that holds the
        /// selected values joined by StringDeclarations.StringDelimiter.
        /// </summary>
        protected void AddPropertyForMultipleSelection(
            DynamicModelBase tables,
            string tableName,
            string propertyName,
            string lookupType,
            string lookupForProperty,
            string[] dependentProperties,
            object nullValue)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            var table = tables.GetValue<DynamicModel>(tableName);
            table.Property(propertyName, typeof(System.Collections.IEnumerable),
                           () =>
                               {
                                   // A null or empty column reads as an empty list, so a bound
                                   // multi-select starts with nothing chosen.
                                   var value = TablesRequired[tableName].Value<object>(lookupForProperty).ToSafeString();
                                   if (string.IsNullOrEmpty(value))
                                       return new List<LookupValue>();
                                   // Example: if the column holds X, the delimiter, a space and Y,
                                   // then the delimiter again, splitting drops the empty last
                                   // entry, trimming gives X and Y, and each is mapped to the
                                   // first lookup whose Value Compare()s true; an entry with no
                                   // matching lookup becomes null and is filtered out, so it
                                   // vanishes from the selection.
                                   return
                                       value.Split(new[] { StringDeclarations.StringDelimiter },
                                                   StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).
                                           Select(
                                               v =>
                                              LookupsRequired[lookupType].FirstOrDefault(l => (l as LookupValue).Value.Compare(v))).Where(
                                                   l => l != null).ToArray();
                               },
                           s =>
                               {
                                   // Setting null stores nullValue, or an empty string when no
                                   // nullValue is given; the column and any dependent properties
                                   // are notified too.
                                   TablesRequired[tableName][lookupForProperty] = s != null ?
                                                                                      (s as System.Collections.IEnumerable).Cast<LookupValue>().Select(
                                                                                          l => l.Value)
                                                                                          .Where(
                                                                                              v => v != null)
                                                                                          .Select(v => v.ToString()).
                                                                                          Join(
                                                                                              StringDeclarations.
                                                                                                  StringDelimiter) :
                                                                                                      nullValue ?? string.Empty;
                                   // What the setter stores round-trips through the getter:
                                   // choosing lookups with values X and Y writes X, the delimiter
                                   // and Y, and reading it back yields those same two lookups.
                                   table.RaisePropertyChangedEvent(propertyName);
                                   table.RaisePropertyChangedEvent(lookupForProperty);
                                   if (dependentProperties != null &&
                                       dependentProperties.Count() > 0)
                                   {
                                       dependentProperties.ForEach(dp => table.RaisePropertyChangedEvent(dp));
                                   }
                               });
        }

        /// <summary>
        /// Brings the stored complications in line with the delimited list in the
        /// PR_PROC_COMPLICATIONS row. Example: with oldComplications A and B, allComplicationsTable
        /// rows for A and B with matching MEDFIELD, and the column holding B and C, the row for A
        /// is deleted, C is inserted, B is left alone and the column ends as B and C joined.
        /// </summary>
        protected void SaveComplicationsDetails(string[] oldComplications, DataTable allComplicationsTable,
                                                IVitalService vitalService)
        {
            string[] updatedComplications = null;
            // The parent keys are copied first so every delete and insert made with this row
            // carries the procedure's PRID and EVENTID.
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] =
               this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID];
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.EVENTID] =
                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];

            // Empty entries are dropped but entries are not trimmed, so each must match the stored
            // values exactly to count as unchanged.
            updatedComplications =
                this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION]
                    .ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter },
                                          StringSplitOptions.RemoveEmptyEntries);

            // The delete loop compares each table row's MEDFIELD with this value, so only rows
            // carrying the same value can be deleted.
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.MEDFIELD] =
                "p";

            // When allComplicationsTable or oldComplications is null nothing is deleted or
            // inserted, though the keys and MEDFIELD above are already written.
            if (updatedComplications != null
                && allComplicationsTable != null
                && this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] != null
                && oldComplications != null)
            {
                // Deletions are decided from allComplicationsTable and insertions from
                // oldComplications, so each input governs only its own half of the update.
                foreach (DataRow row in allComplicationsTable.Rows)
                {
                    if (row[ColumnStringDeclarations.MEDFIELD].ToSafeString() ==
                        this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][
                            ColumnStringDeclarations.MEDFIELD].ToSafeString()
                        &&
                        !updatedComplications.Contains(row[ColumnStringDeclarations.COMPLICATION].ToSafeString()))
                    {
                        // The row's id is copied onto the shared row before the call so the
                        // service receives that row's key along with the parent keys.
                        this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][
                            ColumnStringDeclarations.SQL_PR_PROC_COMPLICATIONS_ID] =
                            row[ColumnStringDeclarations.SQL_PR_PROC_COMPLICATIONS_ID];
                        vitalService.DeleteComplications(this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                    }
                }

                // Each insert overwrites COMPLICATION on the shared row; after the loop the column
                // is set back to the delimited list.
                foreach (string row in updatedComplications)
                {
                    // Contains uses exact, case-sensitive string equality.
                    if (!oldComplications.Contains(row))
                    {
                        this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][
                            ColumnStringDeclarations.COMPLICATION] = row;
                        vitalService.InsertComplications(this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                    }
                }
                // If the new list is empty the column ends as an empty string.
                this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][
                    ColumnStringDeclarations.COMPLICATION] =
                    string.Join(StringDeclarations.StringDelimiter, updatedComplications);
            }
        }

        /// <summary>
        /// Follows the same pattern as SaveComplicationsDetails for the
        /// PR_PROC_COMPLICATIONS_AIRWAY row, with two differences: the selected list lives in its
        /// ID column, and no MEDFIELD filter applies, so every row of allComplicationsTable whose
        /// ID is missing from the new list is deleted.
        /// </summary>
        protected void SaveAirwayIntubationComplicationsDetails(string[] oldComplications, DataTable allComplicationsTable,
                                                IVitalService vitalService)
        {
            string[] updatedComplications = null;
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][ColumnStringDeclarations.PRID] =
                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID];
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][ColumnStringDeclarations.EVENTID] =
                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];

            updatedComplications =
                this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][ColumnStringDeclarations.ID]
                    .ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter },
                                          StringSplitOptions.RemoveEmptyEntries);

            // A null allComplicationsTable or oldComplications skips both loops.
            if (updatedComplications != null
                && allComplicationsTable != null
                && this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY] != null
                && oldComplications != null)
            {
                foreach (DataRow row in allComplicationsTable.Rows)
                {
                    if (!updatedComplications.Contains(row[ColumnStringDeclarations.ID].ToSafeString()))
                    {
                        // The row's own id column is copied onto the shared row so the delete call
                        // targets it.
                        this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][
                            ColumnStringDeclarations.SQL_PR_PROC_COMPLICATIONS_AIRWAY_ID] =
                            row[ColumnStringDeclarations.SQL_PR_PROC_COMPLICATIONS_AIRWAY_ID];
                        vitalService.DeleteAirwwayIntubationComplications(this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY]);
                    }
                }

                // As above, ID on the shared row is overwritten by each insert, so it is set back
                // to the delimited list after the loop.
                foreach (string row in updatedComplications)
                {
                    // Only values absent from oldComplications are inserted; the comparison is
                    // exact string equality on untrimmed split entries.
                    if (!oldComplications.Contains(row))
                    {
                        this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][
                            ColumnStringDeclarations.ID] = row;
                        vitalService.InsertAirwayIntubationComplications(this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY]);
                    }
                }
                // With nothing selected the column ends as an empty string.
                this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][
                    ColumnStringDeclarations.ID] =
                    string.Join(StringDeclarations.StringDelimiter, updatedComplications);
            }
        }

        #endregion
    }
}
