/*
 * Drives an ACN editing screen for one patient record. AttachModel loads the PR_MVI row, four
 * combo-box lookups and three child lists (callback phones, delta V force rows, seat groups) into
 * an AcnUsedViewModel, and wires relay commands to them. New and Open commands build a keyed
 * TableRow, pass it to a child controller made by a factory so it can show a dialog, and reload
 * the list after the dialog returns. Delete commands ask for confirmation, delete the row and
 * reload the list. The PR_MVI row is shared state: combo-box properties and the vehicle text
 * helpers write into it, and each change the row raises starts a background save that a static
 * counter gates.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;

using System;
using telviRo.Data.Repositories;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Every command and helper reads the model, patientRecordId and tables that AttachModel sets,
    /// so an instance can't be used before that call.
    /// </summary>
    public class AcnUsedController : Controller
    {
        /// <summary>
        /// Zero when no MVI save is running. Otherwise it is one plus the number of row changes
        /// that arrived while the current save ran.
        /// </summary>
        private static int threadCount;
        private AcnUsedViewModel model;
        private readonly IAcnUsedService automatedCollisionService;
        private readonly ILookupService lookupService;
        private decimal? patientId;
        private decimal? patientRecordId;
        private readonly IView parentWindow;
        private readonly IMessageBoxService messageBoxService;
        /// <summary>
        /// Factory that takes the full lookup list and the preselected entries. The second
        /// collection is the one read back after the search dialog closes.
        /// </summary>
        private readonly System.Func<ObservableCollection<object>, ObservableCollection<object>, SearchController> lazySearchController;
        private readonly IMessenger messenger;
        /// <summary>
        /// Each factory builds a child controller for one row. A new controller is made on every
        /// New or Open, and it replaces the one held in the matching field.
        /// </summary>
        private readonly System.Func<TableRow, AcnPhoneCallbackController> lazyAcnPhoneCallbackController;
        private readonly System.Func<TableRow, AcnDeltaForceController> lazyAcnDeltaForceController;
        private readonly System.Func<TableRow, AcnSeatLocationController> lazyAcnSeatLocationController;
        /// <summary>
        /// Holds only the PR_MVI row, keyed by table name. The save thread, the combo-box
        /// properties and the vehicle text helpers all read and write this entry.
        /// </summary>
        private Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();
        /// <summary>
        /// Lookup lists keyed by lookup name. AddPropertyForComboBox reads them by the upper-cased
        /// name, so the keys must already be upper case.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> lookups = new Dictionary<string, ObservableCollection<object>>();
        private List<string> properties = new List<string>();
        private AcnPhoneCallbackController acnPhoneCallbackController;
        private AcnDeltaForceController acnDeltaForceController;
        private AcnSeatLocationController acnSeatLocationController;
        private AcnPhoneDetail selectedAcnPhoneDetail;
        private AcnDeltaDetail selectedAcnDelatForceDetail;
        private AcnSeatLocation selectedAcnSeatLocationDetail;

        internal AcnUsedController(IAcnUsedService automatedCollisionService, ILookupService lookupService, IView parentWindow, IMessageBoxService messageBoxService, System.Func<ObservableCollection<object>, ObservableCollection<object>, SearchController> lazySearchController, System.Func<TableRow, AcnPhoneCallbackController> lazyAcnPhoneCallbackController, System.Func<TableRow, AcnDeltaForceController> lazyAcnDeltaForceController, System.Func<TableRow, AcnSeatLocationController> lazyAcnSeatLocationController, IMessenger messenger)
        {
            this.automatedCollisionService = automatedCollisionService;
            this.lookupService = lookupService;
            this.lazySearchController = lazySearchController;
            this.lazyAcnPhoneCallbackController = lazyAcnPhoneCallbackController;
            this.lazyAcnDeltaForceController = lazyAcnDeltaForceController;
            this.lazyAcnSeatLocationController = lazyAcnSeatLocationController;
            this.parentWindow = parentWindow;
            this.messageBoxService = messageBoxService;
            this.messenger = messenger;
        }

        /// <summary>
        /// Builds a new callback row whose key is the record's current highest phone sequence plus
        /// one, so a max of 4 gives 5. The same number goes into the key dictionary and, converted
        /// to decimal, into the row's ID column. patientRecordId.Value throws if AttachModel has
        /// not run.
        /// </summary>
        private void NewAcnPhoneCommand(object model)
        {
            TableRow row = automatedCollisionService.GetTableRow(TableStringDeclarations.PR_MVI_ACN_CALLBACK, new Dictionary<string, object> { {ColumnStringDeclarations.PRID, patientRecordId}, {ColumnStringDeclarations.ID, automatedCollisionService.GetMaxSeq(patientRecordId.Value)+1} });
            // PRID and ID are written onto the row as well as passed in the key dictionary.
            row[ColumnStringDeclarations.PRID] = patientRecordId;
            row[ColumnStringDeclarations.ID] = ((automatedCollisionService.GetMaxSeq(patientRecordId.Value) + 1).SafeConvert<decimal>());
            acnPhoneCallbackController = lazyAcnPhoneCallbackController(row);
            acnPhoneCallbackController.ShowNewWindow(parentWindow, "Call Back Phone Details - New");
            // Reloading after the dialog returns lets the list show what the child controller
            // saved. The collection object is replaced, not updated in place.
            this.model.CollectionPhone = automatedCollisionService.GetAcnPhoneDataView(patientRecordId);
        }

        /// <summary>
        /// Open is enabled only when exactly one row is selected. A selection of two or more rows
        /// disables it, even when SelectedAcnPhoneDetail is set.
        /// </summary>
        private bool CanOpenAcnPhoneCommand(object model)
        { 
            return this.model.SelectedAcnPhoneDetail != null && this.model.SelectedAcnPhoneEnumerable.Count()==1;
        }

        /// <summary>
        /// Deletes by record id and the selected PhoneSeq after a Yes/No prompt. A No answer, or no
        /// selection, leaves everything unchanged.
        /// </summary>
        private void DeleteIVPatientChartCommand(object model)
        {
            if (this.model.SelectedAcnPhoneDetail != null)
            {
                if (messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    automatedCollisionService.DeleteTableRowBySqlPhoneId(patientRecordId.Value, this.model.SelectedAcnPhoneDetail.PhoneSeq);
                    // Reloads first and then clears the selection, so both Can predicates return
                    // false until a row of the new list is picked.
                    this.model.CollectionPhone = automatedCollisionService.GetAcnPhoneDataView(patientRecordId);
                    this.model.SelectedAcnPhoneDetail = null;
                }
            }
        }

        private bool CanDeleteAcnPhoneCommand(Object model)
        {
            return (this.model.SelectedAcnPhoneDetail != null && this.model.SelectedAcnPhoneEnumerable.Count()==1);
        }

        private void OpenIVPatientChartCommand(object model)
        {
            if (this.model.SelectedAcnPhoneDetail != null)
            {
                // Opens the selected row using its PhoneSeq as the ID key, where New instead
                // derives the next sequence.
                TableRow row = automatedCollisionService.GetTableRow(TableStringDeclarations.PR_MVI_ACN_CALLBACK, new Dictionary<string, object> {{ColumnStringDeclarations.PRID, patientRecordId }, {ColumnStringDeclarations.ID, this.model.SelectedAcnPhoneDetail.PhoneSeq} });
                row[ColumnStringDeclarations.PRID] = patientRecordId;
                acnPhoneCallbackController = lazyAcnPhoneCallbackController(row);
                acnPhoneCallbackController.ShowNewWindow(parentWindow, "Call Back Phone Details - Open/Edit");
                this.model.CollectionPhone = automatedCollisionService.GetAcnPhoneDataView(patientRecordId);
            }
        }

        /// <summary>
        /// AttachModel reads this property once to seed the model's selection. The commands use the
        /// model's own selection, not this one.
        /// </summary>
        public AcnPhoneDetail SelectedAcnPhoneDetail
        {
            get
            {
                return selectedAcnPhoneDetail;
            }
            set
            {
                selectedAcnPhoneDetail = value;
            }
        }

        /// <summary>
        /// Follows the phone New command but for delta V rows, keyed by SEQ through GetMaxDeltaSeq.
        /// A max of 0 gives SEQ 1.
        /// </summary>
        private void NewAcnDeltaCommand(object model)
        {
            TableRow row = automatedCollisionService.GetTableRow(TableStringDeclarations.PR_MVI_ACN_DELTAV, new Dictionary<string, object> { {ColumnStringDeclarations.PRID, patientRecordId}, {ColumnStringDeclarations.SEQ, automatedCollisionService.GetMaxDeltaSeq(patientRecordId.Value)+1} });
            row[ColumnStringDeclarations.PRID] = patientRecordId;
            row[ColumnStringDeclarations.SEQ] = ((automatedCollisionService.GetMaxDeltaSeq(patientRecordId.Value) + 1).SafeConvert<decimal>());
            acnDeltaForceController = lazyAcnDeltaForceController(row);
            acnDeltaForceController.ShowNewWindow(parentWindow, "Delta V Force Details - New");
            this.model.CollectionDeltaForce = automatedCollisionService.GetAcnDeltaDataView(patientRecordId);
        }

        /// <summary>
        /// Same single-selection rule as the phone list, applied to the delta V selection.
        /// </summary>
        private bool CanOpenAcnDeltaCommand(object model)
        { 
            return this.model.SelectedDeltaVForceDetail != null && this.model.SelectedAcnDeltaEnumerable.Count()==1;
        }

        /// <summary>
        /// Deletes by the model's SelectedDeltaVForceDetail.Seq. Clearing the selection afterwards
        /// disables Open and Delete.
        /// </summary>
        private void DeleteAcnDeltaCommand(object model)
        {
            if (this.model.SelectedDeltaVForceDetail != null)
            {
                if (messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    automatedCollisionService.DeleteTableRowBySqlDeltaId(patientRecordId.Value, this.model.SelectedDeltaVForceDetail.Seq);
                    this.model.CollectionDeltaForce = automatedCollisionService.GetAcnDeltaDataView(patientRecordId);
                    this.model.SelectedDeltaVForceDetail = null;
                }
            }
        }

        private bool CanDeleteAcnDeltaCommand(Object model)
        {
            return (this.model.SelectedDeltaVForceDetail != null && this.model.SelectedAcnDeltaEnumerable.Count()==1);
        }

        /// <summary>
        /// Uses the selected row's Seq as the SEQ key and reloads the delta list once the child
        /// window returns.
        /// </summary>
        private void OpenAcnDeltaCommand(object model)
        {
            if (this.model.SelectedDeltaVForceDetail != null)
            {
                TableRow row = automatedCollisionService.GetTableRow(TableStringDeclarations.PR_MVI_ACN_DELTAV, new Dictionary<string, object> {{ColumnStringDeclarations.PRID, patientRecordId }, {ColumnStringDeclarations.SEQ, this.model.SelectedDeltaVForceDetail.Seq} });
                row[ColumnStringDeclarations.PRID] = patientRecordId;
                acnDeltaForceController = lazyAcnDeltaForceController(row);
                acnDeltaForceController.ShowNewWindow(parentWindow, "Delta V Force Details - Open/Edit");
                this.model.CollectionDeltaForce = automatedCollisionService.GetAcnDeltaDataView(patientRecordId);
            }
        }

        public AcnDeltaDetail SelectedAcnDelatForceDetail
        {
            get
            {
                return selectedAcnDelatForceDetail;
            }
            set
            {
                selectedAcnDelatForceDetail = value;
            }
        }

        /// <summary>
        /// Seat groups follow the same New/Open/Delete scheme, using the SEQ column and
        /// GetMaxSeatGroupSeq. All three lists share the record id and the parent window.
        /// </summary>
        private void NewAcnSeatLocationCommand(object model)
        {
            TableRow row = automatedCollisionService.GetTableRow(TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP, new Dictionary<string, object> { {ColumnStringDeclarations.PRID, patientRecordId}, {ColumnStringDeclarations.SEQ, automatedCollisionService.GetMaxSeatGroupSeq(patientRecordId.Value)+1} });
            row[ColumnStringDeclarations.PRID] = patientRecordId;
            row[ColumnStringDeclarations.SEQ] = ((automatedCollisionService.GetMaxSeatGroupSeq(patientRecordId.Value) + 1).SafeConvert<decimal>());
            acnSeatLocationController = lazyAcnSeatLocationController(row);
            acnSeatLocationController.ShowNewWindow(parentWindow, "ACN Seat Details - New");
            this.model.CollectionSeatGroup = automatedCollisionService.GetAcnSeatGroupDataView(patientRecordId);
        }

        private bool CanOpenAcnSeatLocationCommand(object model)
        { 
            return this.model.SelectedAcnSeatLocationDetail != null && this.model.SelectedAcnSeatLocationEnumerable.Count()==1;
        }

        /// <summary>
        /// Deletes the selected seat group by its Seq after confirmation, then reloads the list and
        /// clears the selection.
        /// </summary>
        private void DeleteAcnSeatLocationCommand(object model)
        {
            if (this.model.SelectedAcnSeatLocationDetail != null)
            {
                if (messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    automatedCollisionService.DeleteTableRowBySqlSeatGroupId(patientRecordId.Value, this.model.SelectedAcnSeatLocationDetail.Seq);
                    this.model.CollectionSeatGroup = automatedCollisionService.GetAcnSeatGroupDataView(patientRecordId);
                    this.model.SelectedAcnSeatLocationDetail = null;
                }
            }
        }

        private bool CanDeleteAcnSeatLocationCommand(Object model)
        {
            return (this.model.SelectedAcnSeatLocationDetail != null && this.model.SelectedAcnSeatLocationEnumerable.Count()==1);
        }

        /// <summary>
        /// Opens the selected seat group with its Seq as the key and reloads the seat list after
        /// the window returns.
        /// </summary>
        private void OpenAcnSeatLocationCommand(object model)
        {
            if (this.model.SelectedAcnSeatLocationDetail != null)
            {
                TableRow row = automatedCollisionService.GetTableRow(TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP, new Dictionary<string, object> {{ColumnStringDeclarations.PRID, patientRecordId}, {ColumnStringDeclarations.SEQ, this.model.SelectedAcnSeatLocationDetail.Seq} });
                row[ColumnStringDeclarations.PRID] = patientRecordId;
                acnSeatLocationController = lazyAcnSeatLocationController(row);
                acnSeatLocationController.ShowNewWindow(parentWindow, "ACN Seat Details - Open/Edit");
                this.model.CollectionSeatGroup = automatedCollisionService.GetAcnSeatGroupDataView(patientRecordId);
            }
        }

        public AcnSeatLocation SelectedAcnSeatLocationDetail
        {
            get
            {
                return selectedAcnSeatLocationDetail;
            }
            set
            {
                selectedAcnSeatLocationDetail = value;
            }
        }

        /// <summary>
        /// Must be called before any command runs, because it sets the model, the ids, the lookups
        /// and the PR_MVI row that every other method reads. Order matters: lookups and the row go
        /// into the dictionaries, then into model.Tables and model.Lookups, and only after that
        /// does AddComboBoxProperty look the PR_MVI table up in model.Tables.
        /// </summary>
        public void AttachModel(AcnUsedViewModel model, decimal patientId, decimal prid)
        {
            using (new Tracer("AcnUsedController-AttachModel"))
            {
                this.model = model;
                this.model.ChartModel = FenveVoContext.Current.GetChartModel(prid);
                this.patientId = patientId;
                this.patientRecordId = prid;
                // Two lookups come from the lookup service. The principal force and rollover lists
                // are built locally.
                lookups[LookupStringDeclarations.MULTIPLEIMPACT] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.MULTIPLEIMPACT));
                lookups[LookupStringDeclarations.HIGHPROBINJ] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.HIGHPROBINJ));
                lookups[LookupStringDeclarations.PRINCFORCE] = CreatelookupforPricipleForce();
                lookups[LookupStringDeclarations.ACNROLL] = CreatelookupforRollOver();
                // The editable PR_MVI row is kept here and is later published to the model, bound
                // to combo boxes and watched for changes.
                tables[TableStringDeclarations.PR_MVI] = automatedCollisionService.GetEditableMVIDetails(this.patientRecordId);
                this.model.CollectionPhone = automatedCollisionService.GetAcnPhoneDataView(patientRecordId);
                // Seeds each model selection from the controller's backing field, which stays null
                // unless its setter was called.
                this.model.SelectedAcnPhoneDetail = SelectedAcnPhoneDetail;
                this.model.CollectionDeltaForce = automatedCollisionService.GetAcnDeltaDataView(patientRecordId);
                this.model.SelectedDeltaVForceDetail = SelectedAcnDelatForceDetail;
                this.model.CollectionSeatGroup = automatedCollisionService.GetAcnSeatGroupDataView(patientRecordId);
                this.model.SelectedAcnSeatLocationDetail = SelectedAcnSeatLocationDetail;
                // Publishes each table row and each lookup list to the dynamic model under the
                // same key it has in the dictionary.
                tables.ForEach(t => this.model.Tables.AddTableProperty(t.Key, t.Value));
                lookups.ForEach(t => this.model.Lookups.AddLookupsProperty(t.Key, t.Value));
                AddComboBoxProperty();
                // Open and Delete get a Can predicate that needs one selected row. New and
                // double-click commands have none; the double-click handlers check for a selection
                // themselves.
                this.model.NewAcnPhoneCommand = new RelayCommand<object>(NewAcnPhoneCommand);
                this.model.OpenAcnPhoneCommand = new RelayCommand<object>(OpenIVPatientChartCommand, CanOpenAcnPhoneCommand);
                this.model.MouseDoubleClickCommand = new RelayCommand<PatientChartMedsIVViewModel>(OpenIVPatientChartCommand);
                this.model.DeleteAcnPhoneCommand = new RelayCommand<object>(DeleteIVPatientChartCommand, CanDeleteAcnPhoneCommand);
                this.model.NewAcnDeltaCommand = new RelayCommand<object>(NewAcnDeltaCommand);
                this.model.OpenAcnDeltaCommand = new RelayCommand<object>(OpenAcnDeltaCommand, CanOpenAcnDeltaCommand);
                this.model.MouseDoubleClickDeltaCommand = new RelayCommand<PatientChartMedsIVViewModel>(OpenAcnDeltaCommand);
                this.model.DeleteAcnDeltaCommand = new RelayCommand<object>(DeleteAcnDeltaCommand, CanDeleteAcnDeltaCommand);
                this.model.NewAcnSeatLocationCommand = new RelayCommand<object>(NewAcnSeatLocationCommand);
                this.model.OpenAcnSeatLocationCommand = new RelayCommand<object>(OpenAcnSeatLocationCommand, CanOpenAcnSeatLocationCommand);
                this.model.MouseDoubleClickAcnSeatLocationCommand = new RelayCommand<PatientChartMedsIVViewModel>(OpenAcnSeatLocationCommand);
                this.model.DeleteAcnSeatLocationCommand = new RelayCommand<object>(DeleteAcnSeatLocationCommand, CanDeleteAcnSeatLocationCommand);
                // The change listener is attached last, after the row is registered. From then on,
                // each property change on the row starts a save thread.
                AddWeakEventListener(tables[TableStringDeclarations.PR_MVI], OnChangedPR_MVI);
            }
        }

        /// <summary>
        /// Turns the comma-separated text into preselected lookup entries. Each piece is matched to
        /// a lookup Display ignoring case, an unknown non-empty piece becomes a new entry with
        /// Value 0, and empty pieces are dropped. Pieces are not trimmed, so "Ford, Honda" gives a
        /// match for "Ford" and a new entry " Honda" with its leading space.
        /// </summary>
        private void SearchCommandMfg()
        {
            ObservableCollection<object> lookupForSearch = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.VEHICALMFG));
            ObservableCollection<object> lookupToSave = new ObservableCollection<object>();
            // A null text opens the dialog with nothing preselected.
            if (model.VehicalMfgText != null)
            {
                model.VehicalMfgText.Split(',').ForEach(
                    s =>
                    {
                        LookupValue lookupValue = lookupForSearch.FirstOrDefault(p => p.SafeConvert<LookupValue>().Display.Equals(s, StringComparison.InvariantCultureIgnoreCase)) as LookupValue;
                        if (lookupValue == null && !string.IsNullOrEmpty(s))
                        {
                            lookupValue = new LookupValue {Value = 0, Display = s};
                        }
                        if (lookupValue != null)
                        {
                            lookupToSave.Add(lookupValue);
                        }
                    });
            }
            // The same lookupToSave object goes to the dialog and then to SaveVehicalMfg, so a
            // true result saves the collection as the dialog left it. A false or null result
            // discards it.
            bool? dialogResult = lazySearchController(lookupForSearch, lookupToSave).ShowWindow(parentWindow, "Vehical Mfg. - Search");
            if (dialogResult.HasValue && dialogResult.Value)
            {
                SaveVehicalMfg(lookupToSave);
            }
        }

        /// <summary>
        /// Same flow as SearchCommandMfg, using the make text and the VEHICALMAKE lookup.
        /// </summary>
        private void SearchCommandMake()
        {
            ObservableCollection<object> lookupForSearch = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.VEHICALMAKE));
            ObservableCollection<object> lookupToSave = new ObservableCollection<object>();
            if (model.VehicalMakeText != null)
            {
                model.VehicalMakeText.Split(',').ForEach(
                    s =>
                    {
                        LookupValue lookupValue = lookupForSearch.FirstOrDefault(p => p.SafeConvert<LookupValue>().Display.Equals(s, StringComparison.InvariantCultureIgnoreCase)) as LookupValue;
                        if (lookupValue == null && !string.IsNullOrEmpty(s))
                        {
                            lookupValue = new LookupValue {Value = 0, Display = s};
                        }
                        if (lookupValue != null)
                        {
                            lookupToSave.Add(lookupValue);
                        }
                    });
            }
            bool? dialogResult = lazySearchController(lookupForSearch, lookupToSave).ShowWindow(parentWindow, "Vehicle Make - Search");
            if (dialogResult.HasValue && dialogResult.Value)
            {
                SaveVehicalMake(lookupToSave);
            }
        }

        /// <summary>
        /// Same flow as SearchCommandMfg, using the model text and the VEHICALMODEL lookup.
        /// </summary>
        private void SearchCommandModel()
        {
            ObservableCollection<object> lookupForSearch = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.VEHICALMODEL));
            ObservableCollection<object> lookupToSave = new ObservableCollection<object>();
            if (model.VehicalModelText != null)
            {
                model.VehicalModelText.Split(',').ForEach(
                    s =>
                    {
                        LookupValue lookupValue = lookupForSearch.FirstOrDefault(p => p.SafeConvert<LookupValue>().Display.Equals(s, StringComparison.InvariantCultureIgnoreCase)) as LookupValue;
                        if (lookupValue == null && !string.IsNullOrEmpty(s))
                        {
                            lookupValue = new LookupValue {Value = 0, Display = s};
                        }
                        if (lookupValue != null)
                        {
                            lookupToSave.Add(lookupValue);
                        }
                    });
            }
            bool? dialogResult = lazySearchController(lookupForSearch, lookupToSave).ShowWindow(parentWindow, "Vehicle Model - Search");
            if (dialogResult.HasValue && dialogResult.Value)
            {
                SaveVehicalModel(lookupToSave);
            }
        }

        /// <summary>
        /// Joins the Display values with commas, so "Ford" and "Honda" give "Ford,Honda" and an
        /// empty collection gives an empty string. An item with an empty Display adds nothing while
        /// the value is still empty. Every item must be a LookupValue or the cast throws.
        /// </summary>
        private void SaveVehicalMfg(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("AutomatedCollisionController-SaveVehicalMfg"))
            {
                var value = string.Empty;
                foreach (var item in modifiedRecord)
                {
                    var itemString = ((LookupValue)item).Display;
                    if (string.IsNullOrEmpty(value))
                    {
                        value = itemString;
                    }
                    else
                    {
                        value = value + "," + itemString;
                    }
                }
                // Sets the model text and then writes the row column. The row write is what the
                // PR_MVI listener sees, so it leads to a background save.
                model.VehicalMfgText = value;
                tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MFG"] = model.VehicalMfgText;
            }
        }

        /// <summary>
        /// Same join as SaveVehicalMfg; the result goes to VehicalMakeText and the ACN_VEHICLE_MAKE
        /// column.
        /// </summary>
        private void SaveVehicalMake(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("AutomatedCollisionController-SaveVehicalMake"))
            {
                var value = string.Empty;
                foreach (var item in modifiedRecord)
                {
                    var itemString = ((LookupValue)item).Display;
                    if (string.IsNullOrEmpty(value))
                    {
                        value = itemString;
                    }
                    else
                    {
                        value = value + "," + itemString;
                    }
                }
                model.VehicalMakeText = value;
                tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MAKE"] = model.VehicalMakeText;
            }
        }

        /// <summary>
        /// Same join as SaveVehicalMfg; the result goes to VehicalModelText and the
        /// ACN_VEHICLE_MODEL column.
        /// </summary>
        private void SaveVehicalModel(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("AutomatedCollisionController-SaveVehicalModel"))
            {
                var value = string.Empty;
                foreach (var item in modifiedRecord)
                {
                    var itemString = ((LookupValue)item).Display;
                    if (string.IsNullOrEmpty(value))
                    {
                        value = itemString;
                    }
                    else
                    {
                        value = value + "," + itemString;
                    }
                }
                model.VehicalModelText = value;
                tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MODEL"] = model.VehicalModelText;
            }
        }

        /// <summary>
        /// Returns 13 entries. The first is blank with a null Value, so a null column shows as
        /// empty; the rest are 1 to 12, with the number as both Display and Value.
        /// </summary>
        private static ObservableCollection<object> CreatelookupforPricipleForce()
        {
            ObservableCollection<object> returnLookupValue = new ObservableCollection<object>();
            returnLookupValue.Add(new LookupValue() {Display = "", Value = null});
            for (int i = 1; i <= 12; i++)
            {
                returnLookupValue.Add(new LookupValue() {Display = i.ToSafeString(), Value = i});
            }

            return returnLookupValue;
        }

        /// <summary>
        /// Blank, No and Yes entries, so the bound column holds null, "N" or "Y".
        /// </summary>
        private static ObservableCollection<object> CreatelookupforRollOver()
        {
            return new ObservableCollection<object>
                       {
                           new LookupValue {Display = "", Value = null},
                           new LookupValue {Display = "No", Value = "N"},
                           new LookupValue {Display = "Yes", Value = "Y"},
                       };
        }

        /// <summary>
        /// Starts one thread per change. The counter in SaveMVIRecordTableRowThread folds a burst
        /// of changes into repeat passes of the single running thread. Start() passes null as the
        /// thread argument.
        /// </summary>
        private void OnChangedPR_MVI(object sender, PropertyChangedEventArgs args)
        {
            new Thread(SaveMVIRecordTableRowThread).Start();
        }

        /// <summary>
        /// Copies the three vehicle text properties of the model into their PR_MVI columns. Any
        /// other property name is ignored.
        /// </summary>
        private void OnChangedModel_Properties(object sender, PropertyChangedEventArgs args)
        {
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
        /// Runs on a worker thread started for each change to the PR_MVI row. threadCount is
        /// static, so it counts across every instance of this controller. Only a thread that finds
        /// the count at 1 saves. Any thread that starts while a save is running increments the
        /// count and skips the save. The saving thread then saves again until no change is
        /// pending, and only then resets the count to zero.
        /// </summary>
        private void SaveMVIRecordTableRowThread(object obj)
        {
            // Trace: thread A finds 1 and saves. B and C arrive during the save, raise the count
            // to 3 and return. A's check then sees 3, so A sets the count to 1 and saves again
            // with their changes. If nothing more arrives, the next check sees 1, sets 0 and A
            // exits.
            if (Interlocked.Increment(ref threadCount) != 1)
            {
                return;
            }
            while (true)
            {
                // The flag is set around the PRID write so that this write does not raise a change
                // that would come back through OnChangedPR_MVI and start another save.
                tables[TableStringDeclarations.PR_MVI].IsStopRaiseChange = true;
                tables[TableStringDeclarations.PR_MVI][ColumnStringDeclarations.PRID] = patientRecordId;
                tables[TableStringDeclarations.PR_MVI].IsStopRaiseChange = false;
                // Captured before the save: true when IS_ACN now differs from the row's original
                // value. In that case a SetPageVisibility message goes to ChartController once the
                // save is done.
                var value = tables[TableStringDeclarations.PR_MVI].GetOriginalValue(ColumnStringDeclarations.IS_ACN) != tables[TableStringDeclarations.PR_MVI][ColumnStringDeclarations.IS_ACN];
                automatedCollisionService.SaveMVIDetails(tables[TableStringDeclarations.PR_MVI], ColumnStringDeclarations.SQL_PR_MVI_ID, TableStringDeclarations.PR_MVI, ColumnStringDeclarations.SQL_PR_MVI_ID);
                if (value)
                {
                    messenger.Send<object, ChartController>(StringDeclarations.SetPageVisibility);
                }
                // A count of exactly 1 means nothing arrived during this pass, so the count goes
                // to 0 and the loop ends. Any higher count means changes are pending.
                if (Interlocked.CompareExchange(ref threadCount, 0, 1) == 1)
                {
                    break;
                }
                // Resets the count to 1 rather than 0 so that new arrivals still see a running
                // save and return. This thread then saves once more with the row's latest values.
                Interlocked.Exchange(ref threadCount, 1);
            }
        }

        /// <summary>
        /// Adds one LookupValue property per combo box on the PR_MVI table model. Each property is
        /// bound to one lookup list and one column.
        /// </summary>
        private void AddComboBoxProperty()
        {
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI, PropertyStringDeclarations.MULTIIMPACTVALUE, LookupStringDeclarations.MULTIPLEIMPACT, ColumnStringDeclarations.ACN_MULTIPLE_IMPACT);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI, PropertyStringDeclarations.HIGHPROBVALUE, LookupStringDeclarations.HIGHPROBINJ, ColumnStringDeclarations.ACN_INJURY_PROBABILITY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI, PropertyStringDeclarations.PRINCFORCEVALUE, LookupStringDeclarations.PRINCFORCE, ColumnStringDeclarations.ACN_PRINCIPAL_FORCE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI, PropertyStringDeclarations.ACNROLLVALUE, LookupStringDeclarations.ACNROLL, ColumnStringDeclarations.ACN_ROLLOVER);
        }

        /// <summary>
        /// Defines a computed property on the table's dynamic model. Its getter returns the lookup
        /// entry whose Value compares equal to the current column value, so a principal force
        /// column holding 3 yields the entry with Display "3". Its setter writes the chosen entry's
        /// Value, or null, back into the row.
        /// </summary>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            using (new Tracer("AutomatedCollisionController-AddPropertyForComboBox"))
            {
                // tableName and lookupType are upper-cased before use, so the tables and lookups
                // dictionary keys must be upper case.
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();
                // The table must already be in model.Tables under this name. Otherwise
                // propertyDefination is null and the next line throws.
                IPropertyDefinition propertyDefination = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
                DynamicModel table = propertyDefination.Getter(tables) as DynamicModel;
                table.Property(propertyName, typeof (LookupValue), () => lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(this.tables[tableName][lookupForProperty])).FirstOrDefault(), s =>
                                                                                                                                                                                 {
                                                                                                                                                                                     // Choosing the blank entry writes null into the
                                                                                                                                                                                     // column, because that entry's Value is null.
                                                                                                                                                                                     this.tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                                                                                                                                                                                     // Raises both names so the combo box and any control
                                                                                                                                                                                     // bound to the raw column update together.
                                                                                                                                                                                     table.RaisePropertyChangedEvent(propertyName);
                                                                                                                                                                                     table.RaisePropertyChangedEvent(lookupForProperty);
                                                                                                                                                                                 });
            }
        }

        /// <summary>
        /// Unregisters from the messenger, runs the base dispose, and then disposes the phone
        /// callback controller if one was created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                messenger.Unregister<object>(this);
                base.Dispose(disposing);
                if (acnPhoneCallbackController != null)
                {
                    acnPhoneCallbackController.Dispose();
                }
            }
        }
    }
}
