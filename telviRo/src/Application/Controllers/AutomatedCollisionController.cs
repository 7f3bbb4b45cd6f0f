using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace telviRo.Application.Controllers
{
    public class AutomatedCollisionController : Controller
    {
        private int threadCount;

        private AutomatedCollisionViewModel model;
        private IAutomatedCollisionService automatedCollisionService;
        private ILookupService lookupService;
        private Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();
        private Dictionary<string, ObservableCollection<object>> lookups = new Dictionary<string, ObservableCollection<object>>();
        private decimal? patientId;
        private decimal? patientRecordId;
        private List<string> properties = new List<string>();
        private IView parentWindow;
        private IMessageBoxService messageBoxService;
        private Func<ObservableCollection<object>, ObservableCollection<object>, SearchController> lazySearchController;
        private IMessenger messenger;

        /// <summary>
        /// Creates the Automated Collision Controller to control all the behaviors with Automated Collision module.
        /// </summary>
        /// <param name="automatedCollisionService">The automated collision service.</param>
        /// <param name="lookupService">The lookup service.</param>
        internal AutomatedCollisionController(IAutomatedCollisionService automatedCollisionService,
           ILookupService lookupService,
            IView parentWindow,
            IMessageBoxService messageBoxService,
            Func<ObservableCollection<object>, ObservableCollection<object>, SearchController> lazySearchController,
            IMessenger messenger)
        {
            this.automatedCollisionService = automatedCollisionService;
            this.lookupService = lookupService;
            this.lazySearchController = lazySearchController;
            this.parentWindow = parentWindow;
            this.messageBoxService = messageBoxService;
            this.messenger = messenger;
        }

        /// <summary>
        /// Attaches the model. For Automated Collision screen and gets all details to load the page.
        /// </summary>
        /// <param name="model">The AutomatedCollisionViewModel.</param>
        /// <param name="patientId">The patient identifier.</param>
        /// <param name="prid">The patient record identifier.</param>
        public void AttachModel(AutomatedCollisionViewModel model, decimal patientId, decimal prid)
        {
            using (new Tracer("AutomatedCollisionController-AttachModel"))
            {
                this.model = model;
                this.model.ChartModel = FenveVoContext.Current.GetChartModel(prid);
                this.patientId = patientId;
                patientRecordId = prid;

                lookups[LookupStringDeclarations.VEHICALBODYTYPE] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.VEHICALBODYTYPE));
                lookups[LookupStringDeclarations.YEAR] = CreatelookupforYear();
                lookups[LookupStringDeclarations.YESNO] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.YESNO));

                tables[TableStringDeclarations.PR_MVI] = automatedCollisionService.GetEditableMVIDetails(patientRecordId);

                tables.ForEach(t => this.model.Tables.AddTableProperty(t.Key, t.Value));
                lookups.ForEach(t => this.model.Lookups.AddLookupsProperty(t.Key, t.Value));

                AddComboBoxProperty();
                this.model.SearchCommandMfg = new RelayCommand<PatientChartPtaIVViewModel>(o => { SearchCommandMfg(); });
                this.model.SearchCommandMake = new RelayCommand<PatientChartPtaIVViewModel>(o => { SearchCommandMake(); });
                this.model.SearchCommandModel = new RelayCommand<PatientChartPtaIVViewModel>(o => { SearchCommandModel(); });

                // The search text fields start from the stored row. The row listener is attached
                // only after this, so filling them here does not start a save on load.
                this.model.VehicalMfgText = tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MFG"].SafeConvert<string>();
                this.model.VehicalMakeText = tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MAKE"].SafeConvert<string>();
                this.model.VehicalModelText = tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MODEL"].SafeConvert<string>();
                
                // The row listener saves every change in the background. The model listener copies
                // the three text fields back into the row, which sets off that save.
                AddWeakEventListener(tables[TableStringDeclarations.PR_MVI], OnChangedPR_MVI);
                AddWeakEventListener(this.model, OnChangedModel_Properties);
            }
        }

        /// <summary>
        /// Search Command to searchVehical Mfg.
        /// </summary>
        private void SearchCommandMfg()
        {
            var lookupForSearch = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.VEHICALMFG));
            var lookupToSave = new ObservableCollection<object>();
            if (model.VehicalMfgText != null)
            {
                // The loop runs once for each comma-separated part and matches each part on its
                // own. For "A,B" the values for A and B are added.
                model.VehicalMfgText.Split(',').ForEach(s =>
                {
                    // Text that matches a lookup display, ignoring case, brings back that lookup
                    // entry as the current pick.
                    var valueToShow = lookupForSearch.FirstOrDefault(p => p.SafeConvert<LookupValue>().Display.Equals(s, StringComparison.InvariantCultureIgnoreCase)) as LookupValue;
                    if (valueToShow == null && !string.IsNullOrEmpty(s))
                    {
                        // Text that matches no lookup entry is still shown as a pick with value 0,
                        // so typed text is kept when the search window opens.
                        valueToShow = new LookupValue { Value = 0, Display = s };
                    }

                    if (valueToShow != null)
                    {
                        lookupToSave.Add(valueToShow);
                    }
                });
            }

            // The search window edits lookupToSave in place. Only a true result writes the picks
            // back; cancel or close leaves the text as it was.
            var result = lazySearchController(lookupForSearch, lookupToSave).ShowWindow(parentWindow, "Vehical Mfg. - Search");
            if (result != null && result.Value)
            {
                SaveVehicalMfg(lookupToSave);
            }
        }

        /// <summary>
        /// Search Command to searchVehical Make.
        /// </summary>
        private void SearchCommandMake()
        {
            var lookupForSearch = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.VEHICALMAKE));
            var lookupToSave = new ObservableCollection<object>();
            // This checks and splits the make text, so each current make is offered as a pick.
            if (model.VehicalMakeText != null)
            {
                model.VehicalMakeText.Split(',').ForEach(s =>
                {
                    var valueToShow = lookupForSearch.FirstOrDefault(p => p.SafeConvert<LookupValue>().Display.Equals(s, StringComparison.InvariantCultureIgnoreCase)) as LookupValue;
                    if (valueToShow == null && !string.IsNullOrEmpty(s))
                    {
                        valueToShow = new LookupValue { Value = 0, Display = s };
                    }

                    if (valueToShow != null)
                    {
                        lookupToSave.Add(valueToShow);
                    }
                });
            }

            var result = lazySearchController(lookupForSearch, lookupToSave).ShowWindow(parentWindow, "Vehicle Make - Search");
            if (result != null && result.Value)
            {
                SaveVehicalMake(lookupToSave);
            }
        }

        /// <summary>
        /// Search Command to searchVehical Model.
        /// </summary>
        private void SearchCommandModel()
        {
            var lookupForSearch = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.VEHICALMODEL));
            var lookupToSave = new ObservableCollection<object>();
            // This checks and splits the model text, so each current model is offered as a pick.
            if (model.VehicalModelText != null)
            {
                model.VehicalModelText.Split(',').ForEach(s =>
                {
                    var valueToShow = lookupForSearch.FirstOrDefault(p => p.SafeConvert<LookupValue>().Display.Equals(s, StringComparison.InvariantCultureIgnoreCase)) as LookupValue;
                    if (valueToShow == null && !string.IsNullOrEmpty(s))
                    {
                        valueToShow = new LookupValue { Value = 0, Display = s };
                    }

                    if (valueToShow != null)
                    {
                        lookupToSave.Add(valueToShow);
                    }
                });
            }

            var result = lazySearchController(lookupForSearch, lookupToSave).ShowWindow(parentWindow, "Vehicle Model - Search");
            if (result != null && result.Value)
            {
                SaveVehicalModel(lookupToSave);
            }
        }
         
        private void SaveVehicalMfg(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("AutomatedCollisionController-SaveVehicalMfg"))
            {
                string saveString = string.Empty;
                // The picks are joined with commas in the order the search window left them; for
                // "Ford" and "Kia" this gives "Ford,Kia". No picks gives an empty string, which
                // the save thread stores as null.
                foreach (object t in modifiedRecord)
                {
                    // Every item must be a LookupValue; any other object makes this line throw.
                    string displayValue = (t as LookupValue).Display;
                    if (string.IsNullOrEmpty(saveString))
                    {
                        saveString = displayValue;
                    }
                    else
                    {
                        saveString = saveString + "," + displayValue;
                    }
                }

                model.VehicalMfgText = saveString;
                // Writing to the row raises the row change, which starts a background save.
                tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MFG"] = model.VehicalMfgText;
            }
        }

        /// <summary>
        /// Used to save Vehical Make to the database.
        /// </summary>
        /// <param name="modifiedRecord">The modified record to be updated.</param>
        private void SaveVehicalMake(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("AutomatedCollisionController-SaveVehicalMake"))
            {
                string saveString = string.Empty;
                foreach (object t in modifiedRecord)
                {
                    string displayValue = (t as LookupValue).Display;
                    if (string.IsNullOrEmpty(saveString))
                    {
                        saveString = displayValue;
                    }
                    else
                    {
                        saveString = saveString + "," + displayValue;
                    }
                }

                model.VehicalMakeText = saveString;
                tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MAKE"] = model.VehicalMakeText;
            }
        }

        /// <summary>
        /// Used to save Vehical Model to the database.
        /// </summary>
        /// <param name="modifiedRecord">The modified record to be updated.</param>
        private void SaveVehicalModel(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("AutomatedCollisionController-SaveVehicalModel"))
            {
                string saveString = string.Empty;
                foreach (object t in modifiedRecord)
                {
                    string displayValue = (t as LookupValue).Display;
                    if (string.IsNullOrEmpty(saveString))
                    {
                        saveString = displayValue;
                    }
                    else
                    {
                        saveString = saveString + "," + displayValue;
                    }
                }

                model.VehicalModelText = saveString;
                tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MODEL"] = model.VehicalModelText;
            }
        }

        /// <summary>
        /// Used to created the lookup for the year.
        /// </summary>
        /// <returns> Collection of year. </returns>
        private static ObservableCollection<object> CreatelookupforYear()
        {
            var yearDataForLookup = new ObservableCollection<object>();
            int currentYear = DateTime.Now.Year;
            // The years run newest first, from next year down to 1900. In 2024 that is 2025 to
            // 1900, 126 entries.
            for (int i = currentYear + 1; i >= 1900; i--)
            {
                yearDataForLookup.Add(new LookupValue { Display = i.ToSafeString(), Value = i });
            }

            return yearDataForLookup;
        }

        /// <summary>
        /// Used to raise an event when any property of the PR_MVI data record is changed.
        /// </summary>
        /// <param name="sender">The control that raised the event.</param>
        /// <param name="args">The parameter to send with the event.</param>
        private void OnChangedPR_MVI(object sender, PropertyChangedEventArgs args)
        {
            //Threading added to avoid break in UI because of non-stop loop for property change.
            new Thread(SaveMVIRecordTableRowThread).Start();
        }

        private void OnChangedModel_Properties(object sender, PropertyChangedEventArgs args)
        {
            // The edited text is copied into the matching row column, which sets off the
            // background save.
            if (args.PropertyName == "VehicalMfgText")
            {
                tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MFG"] = model.VehicalMfgText;
            }
            if (args.PropertyName == "VehicalMakeText")
            {
                tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MAKE"] = model.VehicalMakeText;
            }
            if (args.PropertyName == "VehicalModelText")
            {
                tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MODEL"] = model.VehicalModelText;
            }
        }

        /// <summary>
        /// Used to update modified record to local database in pr_mvi table.
        /// </summary>
        /// <param name="obj">No parameter needed to be passed</param>
        private void SaveMVIRecordTableRowThread(object obj)
        {
            // Only the first save thread to arrive does the write. A change that comes in while a
            // save is running raises the counter and leaves; the saving thread then saves again
            // until no change is pending, and only then resets the counter to zero.
            if (Interlocked.Increment(ref threadCount) != 1)
            {
                return;
            }
            while (true)
            {
                // Change notification is switched off while the row is normalized so these writes
                // do not raise PropertyChanged and start yet another save thread.
                tables[TableStringDeclarations.PR_MVI].IsStopRaiseChange = true;
                // Blank text for maker, make and model is stored as null, so an emptied field and
                // a never-filled field are saved the same way.
                if (string.IsNullOrEmpty(tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MFG"].ToSafeString()))
                {
                    tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MFG"] = null;
                }

                if (string.IsNullOrEmpty(tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MAKE"].ToSafeString()))
                {
                    tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MAKE"] = null;
                }

                if (string.IsNullOrEmpty(tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MODEL"].ToSafeString()))
                {
                    tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MODEL"] = null;
                }
                
                // The record id is stamped onto the row before every save, so the row is always
                // written against the chart that was attached.
                tables[TableStringDeclarations.PR_MVI][ColumnStringDeclarations.PRID] = patientRecordId;
                // Notification is switched back on before the save, so later edits from the screen
                // start new save threads again.
                tables[TableStringDeclarations.PR_MVI].IsStopRaiseChange = false;
                // The flag compares the value as first loaded with the current one. Only a change
                // here makes the chart refresh page visibility after the save.
                bool isACNChanged = !(tables[TableStringDeclarations.PR_MVI].GetOriginalValue(ColumnStringDeclarations.IS_ACN) == tables[TableStringDeclarations.PR_MVI][ColumnStringDeclarations.IS_ACN]);

                automatedCollisionService.SaveMVIDetails(tables[TableStringDeclarations.PR_MVI], ColumnStringDeclarations.SQL_PR_MVI_ID, TableStringDeclarations.PR_MVI, ColumnStringDeclarations.SQL_PR_MVI_ID);
                
                //Page visibility is refreshed only when the ACN value has changed.
                if (isACNChanged)
                {
                    messenger.Send<object, ChartController>(StringDeclarations.SetPageVisibility);
                }
                if (Interlocked.CompareExchange(ref threadCount, 0, 1) == 1)
                {
                    break;
                }
                Interlocked.Exchange(ref threadCount, 1);
            }
        }

        /// <summary>
        /// Used to add combo box properte into the dynamic table.
        /// </summary>
        private void AddComboBoxProperty()
        {
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI, PropertyStringDeclarations.VEHICALBODYVALUE, LookupStringDeclarations.VEHICALBODYTYPE, ColumnStringDeclarations.ACN_VEHICLE_TYPE_ID);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI, PropertyStringDeclarations.YEARVALUE, LookupStringDeclarations.YEAR, ColumnStringDeclarations.ACN_VEHICLE_YEAR);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI, PropertyStringDeclarations.YESNOVALUE, LookupStringDeclarations.YESNO, ColumnStringDeclarations.IS_ACN);
        }
    
        /// <summary>
        /// Used to get the lookup from lookup service and add a property to the dynamic model.
        /// </summary>
        /// <param name="tables">The dynamic model of tables.</param>
        /// <param name="tableName">Table name where the property is to be added.</param>
        /// <param name="propertyName">The property name.</param>
        /// <param name="lookupType">Type of the lookup that is to be binded to the property.</param>
        /// <param name="lookupForProperty">Type of the lookup for property.</param>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            using (new Tracer("AutomatedCollisionController-AddPropertyForComboBox"))
            {
                // Table and lookup keys are upper-cased because the property search and lookups
                // are matched exactly. A table name that finds no property makes the next line
                // throw.
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();
                var table = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
                var tableModel = table.Getter(tables) as DynamicModel;
                // The getter finds the lookup entry whose value equals the stored column value, or
                // null when none matches. The setter writes the entry's value, or null, into the
                // column and raises change for both names so combo box and column bindings
                // refresh.
                tableModel.Property(propertyName, typeof(LookupValue), () => lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(this.tables[tableName][lookupForProperty])).FirstOrDefault(), s => 
                    {
                        this.tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                        tableModel.RaisePropertyChangedEvent(propertyName);
                        tableModel.RaisePropertyChangedEvent(lookupForProperty);
                    });
            }
        }

        /// <summary>
        /// Used to dispose the managed and unmanaged objects if possible.
        /// </summary>
        /// <param name="disposing">True if disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Message handlers are removed before the base dispose, and only when disposing is
                // true.
                messenger.Unregister<object>(this);
                base.Dispose(disposing);
            }
        }
    }
}
