/*
 * Binds a drains-and-tubes view model to one PR_TUBES table row, fetched by the chart's PRID, and
 * saves that row after edits. AttachModel loads the chart model and lookup lists, then fetches the
 * row and publishes the tables and lookups on the view model. It then adds combo-box properties
 * that map lookup entries to row column values, and subscribes to row changes and the capped
 * checkbox. Each change starts a thread that saves the row under a static lock and logs failures
 * to a file. Row changes also run a highlight check on a task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using telviRo.Framework;
using telviRo.Data.Repositories;
using System.Collections.ObjectModel;
using telviRo.Application.ViewModels;
using telviRo.Application.Services.Interfaces;
using telviRo.Domain;
using System.Threading;
using System.ComponentModel;
using System.Threading.Tasks;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.Controllers
{
    public class DrainsTubesController :telviRo.Framework.Controller
    {
        private ISecondarySurveyService secondarySurveyService;
        private ChartDetails chartDetails;
        private DrainsTubesViewModel drainsTubesViewModel;
        private static readonly object saveLock = new object();
        /// <summary>
        /// Keyed by table name and read back by the combo-box accessors after the name is
        /// uppercased, so each key must already equal its uppercase form or the lookup there fails;
        /// the same holds for Lookups keys.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        /// <summary>
        /// Passed both to the highlight check and to the highlight update for PR_TUBES changes.
        /// </summary>
        private List<string> properties = new List<string>();
        public DrainsTubesController(ISecondarySurveyService secondarySurveyService, ChartDetails chartDetails, telviRo.Application.Services.Interfaces.ILookupService lookupService)
        {
            this.secondarySurveyService = secondarySurveyService;
            this.chartDetails = chartDetails;
            this.lookupService = lookupService;
        }
        ILookupService lookupService;
        /// <summary>
        /// The order matters: lookups and the row must exist before the combo-box properties are
        /// added, and the table must be published on the view model first, since
        /// AddPropertyForComboBox finds it there by name.
        /// </summary>
        public void AttachModel(DrainsTubesViewModel model)
        {
            using (new Tracer("DrainsTubesController-AttachModel"))
            {
                drainsTubesViewModel = model;
                drainsTubesViewModel.ChartModel = FenveVoContext.Current.GetChartModel(chartDetails.PRID);
            
            CreateConstantLookups();
            // Each call fetches the lists again and replaces any earlier entries under the same
            // keys.
            Lookups[LookupStringDeclarations.SUCTION] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.SUCTION));
            Lookups[LookupStringDeclarations.SUCTIONCHESTTUBE] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.SUCTIONCHESTTUBE));
            Lookups[LookupStringDeclarations.ILEOSTOMY] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.ILEOSTOMY));
            Lookups[LookupStringDeclarations.COLOSTOMY] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.COLOSTOMY));
            Lookups[LookupStringDeclarations.CSFCOLOR] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.CSFCOLOR));
            Lookups[LookupStringDeclarations.HEMATURIA] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.HEMATURIA));

            Tables[TableStringDeclarations.PR_TUBES] = secondarySurveyService.GetTableRow(TableStringDeclarations.PR_TUBES, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, chartDetails.PRID } });
            // Sets PRID on the row explicitly so the saved row carries this chart's key whatever
            // the fetch returned.
            Tables[TableStringDeclarations.PR_TUBES][ColumnStringDeclarations.PRID] = chartDetails.PRID;
            Tables.ForEach(t => drainsTubesViewModel.Tables.AddTableProperty(t.Key,t.Value));
            Lookups.ForEach(t => drainsTubesViewModel.Lookups.AddLookupsProperty(t.Key, t.Value));
            AddComboBoxProperty(drainsTubesViewModel);
            // Removing before adding keeps a repeated AttachModel call from subscribing the same
            // handler twice.
            RemoveWeakEventListener(Tables[TableStringDeclarations.PR_TUBES], this.OnChangedPR_TUBES);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_TUBES], this.OnChangedPR_TUBES);
            // Saves once on the calling thread; unlike the background path, an exception here is
            // not caught.
            SaveTableRowThread(null);
            // Only a stored value of 1 checks the box; 0, 2 or a null column (Convert.ToDecimal
            // gives 0 for null) leave it unchecked. Setting it before the listener below is
            // attached keeps this first assignment from triggering a save.
            drainsTubesViewModel.IsCappedCheck = Convert.ToDecimal(Tables[TableStringDeclarations.PR_TUBES][ColumnStringDeclarations.PEG_CAPPED]) == 1 ? true : false;
            RemoveWeakEventListener(drainsTubesViewModel, OnChangeCappedCheck,"IsCappedCheck");
            AddWeakEventListener(drainsTubesViewModel, OnChangeCappedCheck, "IsCappedCheck");
        }
        }
        
        private void OnChangeCappedCheck(object sender, PropertyChangedEventArgs args)
        {
            Tables[TableStringDeclarations.PR_TUBES]["PEG_CAPPED"] = drainsTubesViewModel.IsCappedCheck ? 1 : 0;
            // A new thread per toggle; concurrent saves queue on the static lock.
            new Thread(SaveTableRowInBackground).Start();
        }

        private void CreateConstantLookups()
        {
            using (new Tracer("DrainsTubesController-CreateConstantLookups")) { 
              

            }
        }
        private void OnChangedPR_TUBES(object sender, PropertyChangedEventArgs args)
        {
            // The save thread and the highlight task run independently, so the highlight may be
            // evaluated before or after the save completes.
            new Thread(SaveTableRowInBackground).Start();
            Task.Factory.StartNew(() =>
            {
                if (drainsTubesViewModel.ChartModel.CanInvokeHighlight(sender, args, properties))
                {
                    drainsTubesViewModel.ChartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_TUBES]);
                }
            });
        }
        private void AddComboBoxProperty(DrainsTubesViewModel model)
        {
            using (new Tracer("DrainsTubesController-AddComboBoxProperty"))
            {
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_TUBES, PropertyStringDeclarations.NG_SUCTIONVALUE, LookupStringDeclarations.SUCTION, TableStringDeclarations.NG_SUCTION);
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_TUBES, PropertyStringDeclarations.OG_SUCTIONVALUE, LookupStringDeclarations.SUCTION, TableStringDeclarations.OG_SUCTION);
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_TUBES, PropertyStringDeclarations.CHEST_SUCTION_LVALUE, LookupStringDeclarations.SUCTIONCHESTTUBE, TableStringDeclarations.CHEST_SUCTION_L);
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_TUBES, PropertyStringDeclarations.CHEST_SUCTION_RVALUE, LookupStringDeclarations.SUCTIONCHESTTUBE, TableStringDeclarations.CHEST_SUCTION_R);
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_TUBES, PropertyStringDeclarations.HEMATURIAVALUE, LookupStringDeclarations.HEMATURIA, TableStringDeclarations.HEMATURIA);
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_TUBES, PropertyStringDeclarations.ILEOSTOMYVALUE, LookupStringDeclarations.ILEOSTOMY, ColumnStringDeclarations.ILEOSTOMY);
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_TUBES, PropertyStringDeclarations.COLOSTOMYVALUE, LookupStringDeclarations.COLOSTOMY, ColumnStringDeclarations.COLOSTOMY);
                AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_TUBES, PropertyStringDeclarations.CSFCOLORVALUE, LookupStringDeclarations.CSFCOLOR, ColumnStringDeclarations.VENTRICULOSTOMY_COLOR);
            }
        }
        /// <summary>
        /// Finds the property named tableName on the tables model, which must exist or the getter
        /// call fails, and adds a LookupValue property to that table. The getter maps the row's
        /// stored value back to its lookup entry, and the setter stores the entry's Value.
        /// </summary>
        protected void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            using (new Tracer("DrainsTubesController-AddPropertyForComboBox"))
            {
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();
                var d = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
                var table = d.Getter(tables) as DynamicModel;
                table.Property(propertyName, typeof(LookupValue), () =>
                {
                    // Evaluated on every read, so it follows the row's current value; for example,
                    // if the column holds a value matching no entry's Value, the combo shows null.
                    return Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault();
                },
                    (s) =>
                    {
                        // A null selection clears the column rather than leaving the old value.
                        Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                        // Both names are raised so bindings to the combo property and to the raw
                        // column both refresh.
                        table.RaisePropertyChangedEvent(propertyName);
                        table.RaisePropertyChangedEvent(lookupForProperty);
                        
                    });
            }
        }

        private void SaveTableRowThread(object obj)
        {
            using (new Tracer("DrainsTubesController-SaveTableRowThread"))
            {
                // Only one save runs at a time across all instances, since the lock is static.
                // A call that arrives while another save is in progress waits for it and then
                // writes the current row.
                lock (saveLock)
                {
                    secondarySurveyService.SaveTableRow(Tables[TableStringDeclarations.PR_TUBES], TableStringDeclarations.PR_TUBES, TableStringDeclarations.SQL_PR_TUBES_ID, string.Empty);
                }
            }
        }

        /// <summary>
        /// Thread entry point whose signature fits ParameterizedThreadStart; Start() without an
        /// argument passes null. Catching here matters because an unhandled exception on a worker
        /// thread would end the process.
        /// </summary>
        private void SaveTableRowInBackground(object obj)
        {
            try
            {
                SaveTableRowThread(obj);
            }
            catch (Exception ex)
            {
                new FileLogger().LogApplicationError(ex);
            }
        }

    }
}
