/*
 * Keeps a list of pertinent-negative medication entries for one procedure. The list is edited
 * through a single PR_NEGATIVE table row and written to the database only when SaveProcedure runs.
 * The constructor registers tables, then lookups, commands and combo bindings, and loads the list
 * last, because later steps read the tables and lookups that earlier steps registered. Selecting
 * an item copies its display text into the editor row. The save command copies the editor back as
 * display text or adds a new item, changing only its row state. SaveProcedure then maps the
 * display text back to lookup ids and inserts, updates or deletes each item according to that
 * state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Windows.Input;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.ViewModels
{
    public class ProcedurePertinentMedicationsViewModel: ProcedureBaseViewModel
    {
        #region VARIABLES
        /// <summary>
        /// Backing list bound through the Medications property. Items hold display text, not ids,
        /// and carry their pending database action in Record.
        /// </summary>
        ObservableCollection<Medications> medications;
        Medications selectedMedications;
        bool isEnabledDelete;
        const int COMPVALUE = 4390;
        readonly ILookupService lookupService;
        readonly IVitalService vitalService;
        readonly ChartDetails chartDetails;
        readonly IMessageBoxService messageBoxService;
        decimal? maxSequence = default(decimal);
        int maxMedfield = 96;
        ICollectionView filteredMedications;
        DataTable allComplicationsTable;
        string filterComplications = string.Empty;
        /// <summary>
        /// Set when a list item is selected and reset by the New command.
        /// </summary>
        Medications lastSelectedMedication;
        /// <summary>
        /// Set by OnMedicationChanged: true when the editor holds values that differ from the
        /// selected item, or holds values while nothing is selected.
        /// </summary>
        bool dirtyRow;
        /// <summary>
        /// Set by the Clear command and consumed by OnMedicationChanged. The selected item is then
        /// compared with the editor even when every editor field is empty.
        /// </summary>
        bool cleared;
        bool isRecordSaved;
        /// <summary>
        /// Each lookup's registration key equals its lookup name. RegisterLookups upper-cases both
        /// before copying them into the base LookupsRequired map.
        /// </summary>
        Dictionary<string, string> lookupsRequired = new Dictionary<string, string>
                                                                {
                                                                    { LookupStringDeclarations.MEDICATION , LookupStringDeclarations.MEDICATION },
                                                                    { LookupStringDeclarations.MEDICATIONUNIT , LookupStringDeclarations.MEDICATIONUNIT},
                                                                    { LookupStringDeclarations.MEDICATIONROUTE , LookupStringDeclarations.MEDICATIONROUTE}
                                                                };
        
        #endregion
        #region CONSTRUCTORS
        public ProcedurePertinentMedicationsViewModel(ILookupService lookupService,IVitalService vitalService,ChartDetails chartDetails, IMessageBoxService messageBoxService)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            this.messageBoxService = messageBoxService;

            // RegisterLookups tests PR_PROCEDURES and RegisterAttachedLookup binds combos to
            // PR_NEGATIVE. Both therefore need RegisterTables to have run first.
            RegisterTables();
            RegisterLookups();
            RegisterCommands();
            RegisterAttachedLookup();

            IsEnabledDelete = false;
            // Runs last because it reads EVENTID and PRID from the PR_PROCEDURES row and clears
            // editor properties that RegisterAttachedLookup created.
            GetMedicationDetails();
        }
        #endregion
        #region PROPERTY
        public ObservableCollection<Medications> Medications
        {
            get
            {
                return medications;
            }
            set
            {
                medications = value;
                RaisePropertyChanged("Medications");
            }
        }
        /// <summary>
        /// Changing this raises PropertyChanged, which the weak listener added in
        /// RegisterAttachedLookup routes to OnMedicationSelected.
        /// </summary>
        public Medications SelectedMedication
        {
            get
            {
                return selectedMedications;
            }
            set
            {
                selectedMedications = value;
                RaisePropertyChanged("SelectedMedication");
            }
        }
        public bool IsEnabledDelete
        {
            get
            {
                return isEnabledDelete;
            }
            set
            {
                isEnabledDelete = value;
                RaisePropertyChanged("IsEnabledDelete");
            }
        }
        #endregion
        #region PUBLIC METHODS
        /// <summary>
        /// The procedure row is saved before any medication row. Each medication row then takes the
        /// EVENTID from the vitals row passed in. Items are written one after another through the
        /// single PR_NEGATIVE row, so that row is left holding the last processed item's values.
        /// </summary>
        public override void SaveProcedure(object vitalsTable)
        {
            var comments = new StringBuilder();
            // Builds "Medication:Value," pairs from items not marked deleted. For two items A/X
            // and B/Y the text is "A:X,B:Y,".
            foreach (var medication in Medications)
            {
                if (medication.Record != DataRowState.Deleted)
                {
                    comments.Append(medication.Medication + ":" + medication.MedicationValue + ",");
                }
            }
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            // Drops the trailing comma, so "A:X,B:Y," becomes "A:X,B:Y". With no live items the
            // builder is empty and the comment becomes an empty string, which keeps Substring from
            // getting a length of -1.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = string.IsNullOrEmpty(comments.ToSafeString()) ? string.Empty:(comments.ToSafeString().Substring(0, comments.Length - 1));          
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.PertinentNegativeMedication;
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
            if (Medications != null && Medications.Count > 0)
            {
                foreach (var item in Medications)
                {
                    // Converts the item's display text back to lookup ids in the shared row before
                    // the switch decides what to do with it. A Deleted item therefore also leaves
                    // its Id in the row for the delete call.
                    FillMedicationRowDetails(item);
                    switch (item.Record)
                    {
                        case DataRowState.Added:
                            // Clearing the key makes this row be saved as a new record instead of
                            // overwriting the id that FillMedicationRowDetails copied in.
                            TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.SQL_PR_NEGATIVE_ID] = null;
                            TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
                            TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_NEGATIVE], TableStringDeclarations.PR_NEGATIVE, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID);
                            break;
                        case DataRowState.Modified:
                            TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
                            TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                            // Keeps the item's Id from FillMedicationRowDetails so the existing
                            // record is the one written.
                            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_NEGATIVE], TableStringDeclarations.PR_NEGATIVE, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID);
                            break;
                        case DataRowState.Deleted:
                            vitalService.DeletePertinentMedications(TablesRequired[TableStringDeclarations.PR_NEGATIVE]);
                            break;
                        // Unchanged items are skipped, so an untouched list causes no medication
                        // writes.
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reverts the procedure row to the state accepted in RegisterTables and leaves the
        /// medication list untouched.
        /// </summary>
        public override bool RemoveProcedure()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            return true;
        }
        #endregion
        #region overrides from base viewmodel
        /// <summary>
        /// PR_NEGATIVE is fetched with a null PRID filter, giving an empty row to serve as the
        /// editor. PR_PROCEDURES is the editable row for the chart's selected event and procedure.
        /// </summary>
        protected override void RegisterTables()
        {
            decimal prid = chartDetails.PRID;
            decimal eventId = chartDetails.SelectedEventId;
            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
            TablesRequired[TableStringDeclarations.PR_NEGATIVE] = vitalService.GetTableRow(TableStringDeclarations.PR_NEGATIVE, new Dictionary<string, object>
                                                                                                               {
                                                                                                                   {"PRID", null}
                                                                                                               });

            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(eventId, chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prid;
            
            // An event id of zero marks a new event, so the procedure time defaults to the current
            // clock.
            if (eventId == 0.0M)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            // Accepting here makes the PRID and default time part of the baseline that
            // RemoveProcedure's RejectChanges rolls back to.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();
            TablesRequired.ForEach(t => { Tables.AddTableProperty(t.Key, t.Value); });
        }
        protected override void RegisterLookups()
        {
            // The initial MEDICATION list holds every medication. SetMedicationLookup later swaps
            // it for a filtered list, while MEDICATIONCOLLECTION keeps the full list for
            // name-to-id mapping.
            lookupsRequired.ForEach(l => LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper()))));
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                // The extra lookups, and publishing every lookup to the bindable Lookups object,
                // happen only when a procedure row was found.
                LookupsRequired.Add(LookupStringDeclarations.NEGATIVEMEDICATION, new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.NEGATIVEMEDICATION)));
                LookupsRequired.Add(LookupStringDeclarations.NEGATIVEMEDICATIONROUTE, new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.NEGATIVEMEDICATIONROUTE)));
                LookupsRequired.Add("MEDICATIONCOLLECTION", new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.MEDICATION)));
                LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
            }
        }
        protected override void RegisterCommands()
        {
            // Each command ignores its parameter and passes the same resource text to its handler.
            CommandsRequired = new Dictionary<string, ICommand>
                               {
                                   {
                                       "MedicationNewCommand", new RelayCommand<Object>(o=>NewMedicationCommand(ViewModelsResource.Medication))
                                   },
                                   {
                                       "MedicationDeleteCommand", new RelayCommand<Object>(o=>DeleteMedicationCommand(ViewModelsResource.Medication))
                                   },
                                   {
                                       "MedicationSaveCommand", new RelayCommand<Object>(o=>SaveMedicationCommand(ViewModelsResource.Medication))
                                   },
                                   {
                                       "MedicationClearCommand", new RelayCommand<Object>(o=>ClearMedicationCommand(ViewModelsResource.Medication))
                                   }
                               };
            if (CommandsRequired != null)
            {
                               // Exposes each command as a bindable property whose getter and
                               // setter go through CommandsRequired by key.
                               CommandsRequired.Keys.ForEach(
                                k => Commands.Property(k, () => CommandsRequired[k], c => CommandsRequired[k] = c));
            }
        }
        protected override void RegisterProperties()
        {
        }

        /// <summary>
        /// Binds each editor combo to a PR_NEGATIVE column through a lookup: result code to CODE,
        /// medication to MED_ID, unit to MED_DOSEUNIT, route to MED_ROUTE. The listener reacts to
        /// SelectedMedication changes.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID] = null;
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_NEGATIVE, "NEGATIVEMEDICATIONVALUE", LookupStringDeclarations.NEGATIVEMEDICATION, ColumnStringDeclarations.CODE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_NEGATIVE, "MEDICATIONVALUE", LookupStringDeclarations.MEDICATION, ColumnStringDeclarations.MED_ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_NEGATIVE, "MEDICATIONUNITVALUE", LookupStringDeclarations.MEDICATIONUNIT, ColumnStringDeclarations.MED_DOSEUNIT);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_NEGATIVE, "MEDICATIONROUTEVALUE", LookupStringDeclarations.NEGATIVEMEDICATIONROUTE, ColumnStringDeclarations.MED_ROUTE);
            AddWeakEventListener(this, OnMedicationSelected, "SelectedMedication");
        }
        #endregion
        #region COMMANDS
        /// <summary>
        /// Resets the editor for a new entry. With no exclusion, every medication already in the
        /// list is removed from the choice list.
        /// </summary>
        void NewMedicationCommand(string procedure)
        {
            ClearMedicationDetails();
            SelectedMedication = null;
            lastSelectedMedication = null;
            IsEnabledDelete = false;
            SetMedicationLookup(null);

        }
        /// <summary>
        /// Rebuilds the MEDICATION choice list so that medications already in the list cannot be
        /// picked again. The one whose id equals excludeID stays available, so the selected item
        /// can keep its own medication. Items marked deleted are still iterated, so their
        /// medications also stay out of the list.
        /// </summary>
        void SetMedicationLookup(string excludeID)
        {
            var idToExclude = excludeID;
            string medicationsFromMedicationCollection = string.Empty;
            var displayMedications = new List<string>();            
            foreach (var item in medications)
            {
                // Maps each item's display name to its id through the full MEDICATIONCOLLECTION
                // list. A name with no match gives null, which becomes an empty string.
                displayMedications.Add(GetNullOrValueUsingLookup(item.Medication, "MEDICATIONCOLLECTION").ToSafeString());
            }
            // Only ids that parse as plain decimals are kept. For ids "12", "7" and "" with
            // excludeID "7" the result is "12", giving NOT IN (12).
            medicationsFromMedicationCollection = displayMedications.Where(l=>l != idToExclude && IsNumericId(l)).ToArray().Join(",");
            var query = @"SELECT '' AS DISPLAY, NULL AS [VALUE] 
                                    UNION 
                                    SELECT NAME AS DISPLAY, ID AS [VALUE] 
                                    FROM TB_MEDS WHERE ID NOT IN (" + medicationsFromMedicationCollection + ") ORDER BY DISPLAY";
            var queryForAll = @"SELECT '' AS DISPLAY, NULL AS [VALUE] 
                                    UNION 
                                    SELECT NAME AS DISPLAY, ID AS [VALUE] 
                                    FROM TB_MEDS ORDER BY DISPLAY";
            // An empty id list would give an empty NOT IN clause, so the unfiltered query is used
            // instead. Both queries start with a blank row whose value is NULL.
            var values = new ObservableCollection<object>(lookupService.GetLookupFromQuery(string.IsNullOrEmpty(medicationsFromMedicationCollection) ? queryForAll : query));
            Lookups.SetValue(LookupStringDeclarations.MEDICATION,values);
            // Replaces the entry in the local map as well, because display and id lookups read
            // LookupsRequired, not the bindable Lookups.
            LookupsRequired.Remove(LookupStringDeclarations.MEDICATION);
            LookupsRequired.Add(LookupStringDeclarations.MEDICATION, values);
        }

        /// <summary>
        /// Accepts digits with an optional decimal point in invariant culture: "12" and "12.0"
        /// pass. Signs, spaces and empty strings fail.
        /// </summary>
        static bool IsNumericId(string id)
        {
            decimal parsed;
            return decimal.TryParse(id, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out parsed);
        }

        /// <summary>
        /// Only flags the item. The filter hides it after Refresh, and the database delete waits
        /// for SaveProcedure.
        /// </summary>
        void DeleteMedicationCommand(string procedure)
        {
            if (SelectedMedication != null)
            {
                SelectedMedication.Record = DataRowState.Deleted;
                // The view does not re-run its filter when Record changes, so without this the
                // deleted item stays visible.
                filteredMedications.Refresh();
                IsEnabledDelete = false;
            }
            ClearMedicationDetails();       
        }
        /// <summary>
        /// Added items keep their state so they are still inserted. Other selected items become
        /// Modified even when nothing else changes.
        /// </summary>
        void ClearMedicationCommand(string procedure)
        {
            cleared = true;
            ClearMedicationDetails();
            if (SelectedMedication != null && SelectedMedication.Record != DataRowState.Added)
            {
                SelectedMedication.Record = DataRowState.Modified;
            }
        }

        /// <summary>
        /// Both a result code and a medication are required before SetMedicationForSave adds or
        /// updates the item.
        /// </summary>
        void SaveMedicationCommand(string procedure)
        {
            {
                var tempCode = TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.CODE].ToSafeString();
                var tempMedID = TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ID].ToSafeString();
                
                if (string.IsNullOrEmpty(tempCode))
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, "Please select a value", CustomDialogIcon.Information);
                    return;
                }
                if (string.IsNullOrEmpty(tempMedID))
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, "Please select a medication", CustomDialogIcon.Information);
                    return;
                }

                if (SetMedicationForSave(SelectedMedication))
                {
                    // After a successful save the editor is emptied and the selection cleared. The
                    // choice list is then rebuilt so the saved medication no longer appears.
                    ClearMedicationDetails();
                    SelectedMedication = null;
                    SetMedicationLookup(null);
                }
            }
           
        }

        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Loads the stored entries for the procedure row's event and PRID. It then wraps them in
        /// the default collection view, whose filter hides items flagged Deleted.
        /// </summary>
        void GetMedicationDetails()
        {

            Medications = vitalService.GetPertinentMedications(Convert.ToDecimal(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID]),
                                                              Convert.ToDecimal(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID]));
            filteredMedications = CollectionViewSource.GetDefaultView(Medications);
            filteredMedications.Filter = o => (o as Domain.Medications).Record != DataRowState.Deleted;
            ClearMedicationDetails();
        }
        /// <summary>
        /// Resets the four combo properties and the dose on the editor model. The combo properties
        /// write through to the bound PR_NEGATIVE columns.
        /// </summary>
        void ClearMedicationDetails()
        {
            var medications = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE);
            if (medications != null)
            {
                medications.SetValue<LookupValue>("NEGATIVEMEDICATIONVALUE", null);
                medications.SetValue<LookupValue>("MEDICATIONROUTEVALUE", null);
                medications.SetValue<LookupValue>("MEDICATIONVALUE", null);
                medications.SetValue<LookupValue>("MEDICATIONUNITVALUE", null);
                medications.SetValue<decimal?>("MED_DOSE", null);
            }
        }
        /// <summary>
        /// The choice list is rebuilt first, excluding the selected medication's id, so that
        /// medication stays available. The editor is then cleared and filled. Each combo value is
        /// found by matching the item's display text against the lookup's Display, and a text with
        /// no match leaves the combo empty.
        /// </summary>
        void OnMedicationSelected(object source, PropertyChangedEventArgs e)
        {
            var procedureMedication = source as ProcedurePertinentMedicationsViewModel;
            var medications = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE);
            if (medications != null && procedureMedication.SelectedMedication != null)
            {
                SetMedicationLookup(GetNullOrValueUsingLookup(procedureMedication.SelectedMedication.Medication,"MEDICATIONCOLLECTION").ToSafeString());
                decimal? empty = new decimal?();
                ClearMedicationDetails();
                lastSelectedMedication = procedureMedication.SelectedMedication;
                
                // An empty dose gives a null decimal instead of a conversion of an empty string.
                medications.SetValue(ColumnStringDeclarations.MED_DOSE, string.IsNullOrEmpty(procedureMedication.SelectedMedication.Dose.ToSafeString()) ? empty : Convert.ToDecimal(procedureMedication.SelectedMedication.Dose));
                medications.SetValue("NEGATIVEMEDICATIONVALUE", (LookupsRequired[LookupStringDeclarations.NEGATIVEMEDICATION]).Cast<LookupValue>().FirstOrDefault(l => l.Display == procedureMedication.SelectedMedication.MedicationValue));
                medications.SetValue("MEDICATIONROUTEVALUE", (LookupsRequired[LookupStringDeclarations.MEDICATIONROUTE]).Cast<LookupValue>().FirstOrDefault(l => l.Display == procedureMedication.SelectedMedication.Route));
                medications.SetValue("MEDICATIONVALUE", (LookupsRequired["MEDICATIONCOLLECTION"]).Cast<LookupValue>().FirstOrDefault(l => l.Display == procedureMedication.SelectedMedication.Medication));
                medications.SetValue("MEDICATIONUNITVALUE", (LookupsRequired[LookupStringDeclarations.MEDICATIONUNIT]).Cast<LookupValue>().FirstOrDefault(l => l.Display == procedureMedication.SelectedMedication.Unit));
                procedureMedication.IsEnabledDelete = true;
            }
        }
       
        /// <summary>
        /// Works out dirtyRow. With a selection, the flag is set only if the Clear command ran or
        /// an editor field is filled, and the editor differs from the item. With no selection, any
        /// filled field counts as unsaved input.
        /// </summary>
        void OnMedicationChanged(Medications selectedMedication)
        {
            if (selectedMedication != null)
            {
                if (cleared || IsNotEmptyMedicationField())
                {
                    // The Clear flag is consumed here so that it applies to one check only.
                    cleared = false;
                    if (IsDataChanged(selectedMedication))
                    {
                        dirtyRow = true;
                        return;
                    }
                }
            }
            else if (IsNotEmptyMedicationField())
            {
                dirtyRow = true;
                return;
            }
            dirtyRow = false;
        }

        /// <summary>
        /// Compares the item's text with the editor row, mapping each stored code back to its
        /// display text. With CODE 3 and a lookup entry 3/"Given", an item value "Given" counts as
        /// unchanged. Any one differing field returns true.
        /// </summary>
        bool IsDataChanged(Medications selectedMedication)
        {
            return selectedMedication.Dose.ToSafeString() != TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSE].ToSafeString()
                   || selectedMedication.MedicationValue.ToSafeString() != (LookupsRequired[LookupStringDeclarations.NEGATIVEMEDICATION].Where(l => (l as LookupValue).Value.ToSafeString() == TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.CODE].ToSafeString()).FirstOrDefault() as LookupValue).Display
                   || selectedMedication.Medication.ToSafeString() != (LookupsRequired["MEDICATIONCOLLECTION"].Where(l => (l as LookupValue).Value.ToSafeString() == TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ID].ToSafeString()).FirstOrDefault() as LookupValue).Display
                   || selectedMedication.Unit.ToSafeString() != (LookupsRequired[LookupStringDeclarations.MEDICATIONUNIT].Where(l => (l as LookupValue).Value.ToSafeString() == TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSEUNIT].ToSafeString()).FirstOrDefault() as LookupValue).Display
                   || selectedMedication.Route.ToSafeString() != (LookupsRequired[LookupStringDeclarations.MEDICATIONROUTE].Where(l=>(l as LookupValue).Value.ToSafeString() == TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ROUTE].ToSafeString()).FirstOrDefault()as LookupValue).Display;
        }

        /// <summary>
        /// True when any of the five editable columns holds a non-empty value.
        /// </summary>
        bool IsNotEmptyMedicationField()
        {
            if (!string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.CODE].ToSafeString()) ||
                !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSE].ToSafeString()) ||
                !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSEUNIT].ToSafeString()) ||
                !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ROUTE].ToSafeString()) ||
                !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ID].ToSafeString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks the user first. Answering No returns false without changing the list.
        /// </summary>
        bool PromptAndSaveMedication(Medications selectedMedication)
        {
            var ret = false;
            if (messageBoxService.ShowYesNo(StringDeclarations.SaveMedicationConfirmation, MessageDeclarations.SaveMedication, CustomDialogIcon.Question) == CustomDialogResult.Yes)
            {
                ret = SetMedicationForSave(selectedMedication);
            }
            return ret;
        }

        /// <summary>
        /// With no selection a new item marked Added is appended. Otherwise the selected item is
        /// overwritten. The editor's ids are stored as display text through the lookups, and ids
        /// missing from a lookup become null.
        /// </summary>
        bool SetMedicationForSave(Medications selectedMedication)
        {
            var tempCode = TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.CODE].ToSafeString();
            var tempMedID = TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ID].ToSafeString();
            if (selectedMedication == null)
            {
                if (string.IsNullOrEmpty(tempCode))
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, "Please select a value", CustomDialogIcon.Information);
                    return false;
                }
                if (string.IsNullOrEmpty(tempMedID))
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, "Please select a medication", CustomDialogIcon.Information);
                    return false;
                }
                Medications.Add(new Medications
                {
                    Dose = TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSE].ToSafeString(),
                    MedicationValue = GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.CODE], LookupStringDeclarations.NEGATIVEMEDICATION),
                    Route = GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ROUTE], LookupStringDeclarations.MEDICATIONROUTE),
                    Medication = GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ID], LookupStringDeclarations.MEDICATION),
                    Unit = GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSEUNIT], LookupStringDeclarations.MEDICATIONUNIT),
                    Record = DataRowState.Added
                });
            }
            else
            {
                {
                    if (string.IsNullOrEmpty(tempCode))
                    {
                        messageBoxService.ShowOk(StringDeclarations.Information, "Please select a value", CustomDialogIcon.Information);
                        return false;
                    }
                    if (string.IsNullOrEmpty(tempMedID))
                    {
                        messageBoxService.ShowOk(StringDeclarations.Information, "Please select a medication", CustomDialogIcon.Information);
                        return false;
                    }

                    selectedMedication.Dose = TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSE].ToSafeString();
                    selectedMedication.MedicationValue = GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.CODE], LookupStringDeclarations.NEGATIVEMEDICATION);
                    selectedMedication.Route = GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ROUTE], LookupStringDeclarations.MEDICATIONROUTE);
                    selectedMedication.Medication = GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ID], LookupStringDeclarations.MEDICATION);
                    selectedMedication.Unit = GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSEUNIT], LookupStringDeclarations.MEDICATIONUNIT);

                // A never-saved item stays Added so SaveProcedure inserts it instead of updating
                // it.
                if (selectedMedication.Record != DataRowState.Added)
                    {
                        selectedMedication.Record = DataRowState.Modified;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies one item into the shared PR_NEGATIVE row, turning display text back into ids. The
        /// medication uses the full MEDICATIONCOLLECTION list, because the filtered MEDICATION list
        /// can lack it. The element column is set to a fixed string on every row.
        /// </summary>
        void FillMedicationRowDetails(Medications medication)
        {
            if (medication != null)
            {
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.SQL_PR_NEGATIVE_ID] = medication.Id;
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSE] = GetNullOrValue(medication.Dose);
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.CODE] = GetNullOrValueUsingLookup(medication.MedicationValue, LookupStringDeclarations.NEGATIVEMEDICATION);
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ID] = GetNullOrValueUsingLookup(medication.Medication, "MEDICATIONCOLLECTION");
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ROUTE] = GetNullOrValueUsingLookup(medication.Route, LookupStringDeclarations.MEDICATIONROUTE);
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSEUNIT] = GetNullOrValueUsingLookup(medication.Unit, LookupStringDeclarations.MEDICATIONUNIT);
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.ELEMENT] = "eMedications.03";
            }
            else
            {
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.SQL_PR_PROCEDURES_ID] = null;
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSE] = GetNullOrValue(medication.Dose);
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.CODE] = GetNullOrValueUsingLookup(medication.MedicationValue, LookupStringDeclarations.NEGATIVEMEDICATION);
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ID] = GetNullOrValueUsingLookup(medication.Medication, "MEDICATIONCOLLECTION");
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_ROUTE] = GetNullOrValueUsingLookup(medication.Route, LookupStringDeclarations.MEDICATIONROUTE);
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.MED_DOSEUNIT] = GetNullOrValueUsingLookup(medication.Unit, LookupStringDeclarations.MEDICATIONUNIT);
                TablesRequired[TableStringDeclarations.PR_NEGATIVE][ColumnStringDeclarations.ELEMENT] = "eMedications.03";

            }
        }

        /// <summary>
        /// Turns empty text into null, so a dose of "" is stored as null.
        /// </summary>
        static object GetNullOrValue(object obj)
        {
            if (string.IsNullOrEmpty(obj.ToSafeString()))
            {
                return null;
            }
            return obj;
        }
        /// <summary>
        /// Finds the lookup entry whose Display equals the text and returns its Value. Empty text
        /// or no match returns null. The first match wins when Display values repeat.
        /// </summary>
        object GetNullOrValueUsingLookup(string obj, string lookupName)
        {
            if (string.IsNullOrEmpty((obj)))
            {
                return null;
            }
            if ((LookupsRequired[lookupName]).Cast<LookupValue>().FirstOrDefault(l => l.Display == obj) == null)
            {
                return null;
            }
            return (LookupsRequired[lookupName]).Cast<LookupValue>().FirstOrDefault(l => l.Display == obj).Value;                
        }

        /// <summary>
        /// Same as the string overload but matches by Value through Compare. It returns the matched
        /// entry's Value, or null for empty input or no match.
        /// </summary>
        object GetNullOrValueUsingLookup(object tableColumn, string lookupName)
        {
            if (string.IsNullOrEmpty(tableColumn.ToSafeString()))
            {
                return null;
            }
            if ((LookupsRequired[lookupName]).Cast<LookupValue>().FirstOrDefault(l => l.Value.Compare(tableColumn)) == null)
            {
                return null;
            }
            return (LookupsRequired[lookupName]).Cast<LookupValue>().FirstOrDefault(l => l.Value.Compare(tableColumn)).Value;
        }

        /// <summary>
        /// Inverse mapping: finds the entry whose Value matches the column and returns its Display.
        /// For column 3 and entry 3/"Given" it returns "Given", and empty input or no match gives
        /// null.
        /// </summary>
        string GetNullOrDisplayUsingLookup(object tableColumn, string lookupName)
        {
            if (string.IsNullOrEmpty(tableColumn.ToSafeString()))
            {
                return null;
            }
            if ((LookupsRequired[lookupName]).Cast<LookupValue>().FirstOrDefault(l => l.Value.Compare(tableColumn)) == null)
            {
                return null;
            }
            return (LookupsRequired[lookupName]).Cast<LookupValue>().FirstOrDefault(l => l.Value.Compare(tableColumn)).Display;
        }
        #endregion
    }
}
