/*
 * Backs the scene section of a patient record chart: AttachModel loads the record's rows and
 * lookup lists through the chart, scene and lookup services, publishes them on the SceneViewModel,
 * adds derived combo-box and multi-select properties, wires change listeners and commands, and
 * sets the initial field visibility. From then on each edit of a watched row is written straight
 * back: PR_MAIN, PR_RSQ911 and PR_REFREC through ChartService.SaveTableRow, and the other-agency
 * and disaster selections by diffing the chosen IDs against the stored rows and deleting or
 * inserting the difference. The Other EMS list is edited in a separate window run by an
 * OtherEmsController over one reusable template row, and the list is reloaded after each new, open
 * or delete. AttachModel must run before any other member, since every handler reads the
 * dictionaries and fields it fills.
 */
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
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
using System.Data;

namespace telviRo.Application.Controllers
{
    public class SceneController : Framework.Controller
    {
        /// <summary>
        /// Re-entry counter for SaveOtherAgencies and SaveDisaster; being static, one count is
        /// shared by every SceneController instance.
        /// </summary>
        private static int threadCount;

        /// <summary>
        /// Working rows keyed by table name; the handlers read and write these same instances, so
        /// the model's bound properties and the saves see one copy.
        /// </summary>
        private readonly Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// Lookup lists keyed by lookup name; the same ObservableCollection instances are handed to
        /// the model, so refilling one in place updates what the view shows.
        /// </summary>
        private readonly Dictionary<string, ObservableCollection<object>> lookups =
            new Dictionary<string, ObservableCollection<object>>();

        /// <summary>
        /// Passed to the ChartModel highlight and update calls in OnChangedPR_MAIN; nothing in this
        /// class adds to it.
        /// </summary>
        private readonly List<string> properties = new List<string>();

        private SceneViewModel model;
        private ISceneService sceneService;
        private ILookupService lookupService;
        private IChartService chartService;
        /// <summary>
        /// Nullable, and null until AttachModel runs; it is stamped into every row before a save or
        /// insert.
        /// </summary>
        private decimal? patientId;
        private decimal? patientRecordId;
        private IView parentWindow;
        private IMessageBoxService messageBoxService;
        private Func<ChartDetails, ChartController> lazyChartControllerChartDetails;
        private DataTable allOtherAgencieValueTable;
        private DataTable allDisastersValueTable;
        private string filterOtherAgencies = string.Empty;
        private string filterDisasters = string.Empty;
        private ChartDetails chartDetails;
        private IMessenger messenger;
        private Func<TableRow, OtherEmsController> lazyOtherEmsController;
        private OtherEmsController OtherEmsController;
        /// <summary>
        /// Template PR_OTHER_EMS row, fetched once with a null key; New and Open clear it, refill
        /// it and hand it to a fresh OtherEmsController.
        /// </summary>
        private TableRow blankRowPrOtherEms;
        private OtherEmsDetail[] copyOfCollectionOtherEms;

        /// <summary>
        /// Only stores its dependencies; rows, lookups, commands and listeners exist only after
        /// AttachModel.
        /// </summary>
        internal SceneController(IChartService chartService,
            ISceneService sceneService,
            ILookupService lookupService,
            IView parentWindow,
            IMessageBoxService messageBoxService,
            Func<TableRow, OtherEmsController> lazyOtherEmsController,
            IMessenger messenger)
        {
            this.chartService = chartService;
            this.sceneService = sceneService;
            this.lookupService = lookupService;
            this.parentWindow = parentWindow;
            this.messageBoxService = messageBoxService;
            this.lazyOtherEmsController = lazyOtherEmsController;
            this.messenger = messenger;
        }

        /// <summary>
        /// Order matters here: rows and lookups are filled first, then registered on the model,
        /// then the derived properties are added, and only then are listeners attached, so the
        /// setup writes below do not trigger saves.
        /// </summary>
        public void AttachModel(SceneViewModel model, decimal patientId, decimal prid)
        {
            using (new Tracer("SceneController-AttachModel"))
            {
                this.model = model;
                // The prid argument doubles as the key for every row loaded below.
                this.model.ChartModel = FenveVoContext.Current.GetChartModel(prid);
                
                this.patientId = patientId;
                patientRecordId = prid;
                
                // Setting up table rows
                tables[TableStringDeclarations.PR_REFREC] =
                    chartService.GetTableRow(TableStringDeclarations.PR_REFREC, new Dictionary<string, object>
                    {
                        {ColumnStringDeclarations.PRID, prid}
                    });
                tables[TableStringDeclarations.PR_MAIN] =
                    chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>
                    {
                        {ColumnStringDeclarations.PRID, prid}
                    });
                tables[TableStringDeclarations.PR_RSQ911] =
                    chartService.GetTableRow(TableStringDeclarations.PR_RSQ911, new Dictionary<string, object>
                    {
                        {ColumnStringDeclarations.PRID, prid}
                    });

                // Setting up lookups
                lookups[LookupStringDeclarations.FIRSTAGENCY] =
                    new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.FIRSTAGENCY));
                // Each lookup is copied into a new ObservableCollection, so later Clear or
                // AddRange calls touch only this controller's copy.
                lookups[LookupStringDeclarations.TB_NHTSA_OTHERSVC] =
                    new ObservableCollection<object>(
                        lookupService.GetLookupFor(LookupStringDeclarations.TB_NHTSA_OTHERSVC));
                lookups[LookupStringDeclarations.TB_NHTSA_DISASTER] =
                    new ObservableCollection<object>(
                        lookupService.GetLookupFor(LookupStringDeclarations.TB_NHTSA_DISASTER));
                // This first NYLOCCODE fill is replaced by SetNyLocationCodeVisibility at the end
                // of this method, which clears the same collection and refills it from a different
                // query.
                lookups[LookupStringDeclarations.NYLOCCODE] =
                    new ObservableCollection<object>(sceneService.GetLookupForNYcode(patientRecordId.GetDecimal()));

                // The editable row holds the whole multi-selection as one delimited string in its
                // ID column rather than one row per agency.
                tables[TableStringDeclarations.PR_OTHER_AGENCIES] =
                    sceneService.GetEditableOtherAgenciesDetails(patientRecordId);
                tables[TableStringDeclarations.PR_OTHER_AGENCIES][ColumnStringDeclarations.PRID] = patientRecordId;
                // PRID is accepted as part of the row's baseline so it does not count as a pending
                // edit.
                tables[TableStringDeclarations.PR_OTHER_AGENCIES].AcceptChanges();
                // Snapshot of the stored agency rows; GetFilteredOtherAgencies reads this field,
                // so it must be assigned before the call on the next line.
                allOtherAgencieValueTable = sceneService.GetOtherAgencies(patientRecordId);
                // Runs before the listeners are attached, so loading the stored IDs into the row
                // does not start a save.
                tables[TableStringDeclarations.PR_OTHER_AGENCIES][ColumnStringDeclarations.ID] =
                    GetFilteredOtherAgencies();

                tables[TableStringDeclarations.PR_DISASTER] = sceneService
                    .GetEditableDisastersDetails(patientRecordId);
                tables[TableStringDeclarations.PR_DISASTER][ColumnStringDeclarations.PRID] = patientRecordId;
                tables[TableStringDeclarations.PR_DISASTER].AcceptChanges();
                allDisastersValueTable = sceneService.GetDisasters(patientRecordId);
                tables[TableStringDeclarations.PR_DISASTER][ColumnStringDeclarations.ID] = GetFilteredDisasters();

                // The second argument is the same 1 that the command handlers pass as validFlag
                // when they reload the list.
                model.CollectionOtherEms =
                    new ObservableCollection<OtherEmsDetail>(
                        sceneService.GetOtherEmsCollectionDetails(patientRecordId, 1));

                copyOfCollectionOtherEms = new OtherEmsDetail[model.CollectionOtherEms.Count];
                model.CollectionOtherEms.CopyTo(copyOfCollectionOtherEms, 0);
                model.SelectedOtherEmsDetail = null;
                // A null key yields a row with the PR_OTHER_EMS columns, used later purely as a
                // form for new and edited entries.
                blankRowPrOtherEms =
                    sceneService.GetTableRow(TableStringDeclarations.PR_OTHER_EMS,
                        new Dictionary<string, object> {{ColumnStringDeclarations.SQL_PR_OTHER_EMS_ID, null}});

                // Only rows present at this point become model table properties; rows added later
                // by SetSceneVisibility and SetNyLocationCodeVisibility stay in the controller's
                // dictionary alone.
                tables.ForEach(t => model.Tables.AddTableProperty(t.Key, t.Value));
                lookups.ForEach(t => this.model.Lookups.AddLookupsProperty(t.Key, t.Value));
                // Must follow the registration above, because both helpers look up the registered
                // table properties by name.
                AddComboBoxProperty(this.model);
                AddMultipleSelectionProperty(this.model);

                // The same PR_OTHER_AGENCIES row gets a second listener, added last at line 148,
                // so every change both saves and recomputes field visibility.
                AddWeakEventListener(tables[TableStringDeclarations.PR_OTHER_AGENCIES], OnChangedPR_OTHER_AGENCIES);
                // Each handler saves only its own row; PR_REFREC is also written through the
                // NYLOCCODEVALUE combo-box property.
                AddWeakEventListener(tables[TableStringDeclarations.PR_DISASTER], OnChangedPR_DISASTER);
                AddWeakEventListener(tables[TableStringDeclarations.PR_MAIN], OnChangedPR_MAIN);
                AddWeakEventListener(tables[TableStringDeclarations.PR_RSQ911], OnChangedPR_RSQ911);
                AddWeakEventListener(tables[TableStringDeclarations.PR_REFREC], OnChangedPR_REFREC);
                AddWeakEventListener(tables[TableStringDeclarations.PR_OTHER_AGENCIES],
                    ChangeVisibility_PR_OTHER_AGENCIES);

                // New needs no selection, so it has no can-execute check.
                this.model.NewOtherEmsCommand = new RelayCommand<object>(NewOtherEMSCommand);
                // Open and Delete are enabled only with exactly one selected entry.
                this.model.OpenOtherEmsCommand = new RelayCommand<object>(OpenOtherEmsCommand, CanOpenEmsDetailsCommand);
                this.model.DeleteOtherEmsCommand = new RelayCommand<object>(DeleteOtherEmsDetailsCommand,
                    CanDeleteEmsDetailsCommand);

                // Double-click has no can-execute check; OpenOtherEmsCommand does nothing when
                // nothing is selected.
                this.model.MouseDoubleClickEmsCommand = new RelayCommand<object>(OpenOtherEmsCommand);
                

                // Runs after the lookups were registered, so refilling NYLOCCODE updates the
                // collection the model already holds.
                SetNyLocationCodeVisibility();
                SetSceneVisibility();
                // Called directly with null arguments to set the initial law-enforcement and
                // fire-incident visibility from the loaded agency IDs.
                ChangeVisibility_PR_OTHER_AGENCIES(null, null);
            }
        }

        /// <summary>
        /// Opens the Other EMS window over the cleared template row and, once ShowNewWindow
        /// returns, reloads the list from the service rather than inserting the entry locally.
        /// </summary>
        private void NewOtherEMSCommand(object model)
        {
            var validFlag = 1;
            ClearRow(blankRowPrOtherEms);
            blankRowPrOtherEms.RowState = TableRowState.New;
            // A new controller is built for each command, over the same template row instance.
            this.OtherEmsController = lazyOtherEmsController(blankRowPrOtherEms);
            // Written after the controller was built; the controller holds the same row instance,
            // so it still sees this PRID.
            blankRowPrOtherEms[ColumnStringDeclarations.PRID] = this.patientRecordId;
            this.OtherEmsController.ShowNewWindow(this.parentWindow, "Other Ems - New");
            this.model.CollectionOtherEms =
                    new ObservableCollection<OtherEmsDetail>(
                        sceneService.GetOtherEmsCollectionDetails(this.patientRecordId, validFlag));
        }
        
        /// <summary>
        /// Requires both a current item and a selection count of exactly one, so a multi-selection
        /// disables Open even when a current item exists.
        /// </summary>
        private bool CanOpenEmsDetailsCommand(object model)
        {
            return this.model.SelectedOtherEmsDetail != null && this.model.SelectedOtherEmsEnumerable.Count() == 1;
        }

        /// <summary>
        /// Loads the selected entry's key fields into the template row and opens the edit window
        /// over it; the other columns stay empty from ClearRow, so the OtherEmsController receives
        /// only these four values.
        /// </summary>
        private void OpenOtherEmsCommand(object model)
        {
            var validFlag = 1;
            if (this.model.SelectedOtherEmsDetail != null)
            {
                ClearRow(blankRowPrOtherEms);
                // Values are copied through Convert.ToInt32, so the row receives integers whatever
                // form the detail object holds them in.
                blankRowPrOtherEms["TYPE_OF_SERVICE"] = Convert.ToInt32(this.model.SelectedOtherEmsDetail.TypeofService);
                blankRowPrOtherEms["AGENCY_NUMBER"] = this.model.SelectedOtherEmsDetail.AgencyNumber;
                blankRowPrOtherEms["PRID"] = Convert.ToInt32(this.model.SelectedOtherEmsDetail.Prid);
                blankRowPrOtherEms["SQL_PR_OTHER_EMS_ID"] = Convert.ToInt32(this.model.SelectedOtherEmsDetail.Id);
                // Accepting makes the copied values the baseline, so the window starts with no
                // pending changes.
                blankRowPrOtherEms.AcceptChanges();
                this.OtherEmsController = lazyOtherEmsController(blankRowPrOtherEms);
                this.OtherEmsController.ShowNewWindow(this.parentWindow, "Other Ems - Opern/Edit");
                this.model.CollectionOtherEms =
                    new ObservableCollection<OtherEmsDetail>(sceneService.GetOtherEmsCollectionDetails(patientRecordId, validFlag));
            }
        }

        
        /// <summary>
        /// Blanks every column to an empty string, key columns included, marks the row New and
        /// accepts that as its baseline, so no value from a previous entry carries over.
        /// </summary>
        private void ClearRow(TableRow tableRow)
        {
            for (var i = 0; i < tableRow.PropertyNames.Count(); i++)
            {
                tableRow[tableRow.PropertyNames[i]] = string.Empty;
            }
            tableRow.RowState = TableRowState.New;
            tableRow.AcceptChanges();
        }
        
        /// <summary>
        /// Asks for confirmation only when an entry is selected, because the null test
        /// short-circuits before the dialog; a No answer leaves everything untouched.
        /// </summary>
        private void DeleteOtherEmsDetailsCommand(object model)
        {
            var validFlag = 1;
            if (this.model.SelectedOtherEmsDetail != null &&
                this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation,
                    MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes,
                    StringDeclarations.No) == CustomDialogResult.Yes)
            {
                // Deletes by PRID and entry ID from the selected detail, then reloads the whole
                // list.
                this.sceneService.DeleteOtherEmsDetails(this.model.SelectedOtherEmsDetail.Prid,
                    this.model.SelectedOtherEmsDetail.Id);
                this.model.CollectionOtherEms =
                    new ObservableCollection<OtherEmsDetail>(
                        sceneService.GetOtherEmsCollectionDetails(patientRecordId, validFlag));
            }
        }
        
        /// <summary>
        /// Same single-selection rule as CanOpenEmsDetailsCommand.
        /// </summary>
        private bool CanDeleteEmsDetailsCommand(object model)
        {
            return this.model.SelectedOtherEmsDetail != null && this.model.SelectedOtherEmsEnumerable.Count() == 1;
        }

        /// <summary>
        /// Listens on PR_OTHER_AGENCIES and recomputes two visibility flags from the selected
        /// agency IDs; when an agency is no longer selected, its related PR_MAIN number field is
        /// cleared. The sender and args are never read, so calling it with nulls works.
        /// </summary>
        private void ChangeVisibility_PR_OTHER_AGENCIES(object sender, PropertyChangedEventArgs args)
        {
            // This split uses a semicolon literal, while the save and multi-select code split on
            // StringDeclarations.StringDelimiter. With IDs "1075;20;" the list is 1075 and 20, so
            // the law-enforcement field shows.
            var otherAgencies =
                tables[TableStringDeclarations.PR_OTHER_AGENCIES][ColumnStringDeclarations.ID].ToSafeString()
                    .Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries);
            var isLawEnforcementVisible = false;
            // Compares whole IDs, not substrings, so an ID that only contains these digits does
            // not match.
            if (otherAgencies.Contains("1075"))
            {
                isLawEnforcementVisible = true;
            }
            else
            {
                // The clear goes through the PR_MAIN dynamic model with IsStopRaiseChange set, the
                // same flag the save handlers set around their own writes.
                tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN)
                    .SetValue(ColumnStringDeclarations.LAWNUM, "");
                tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
            }
            // The flag is assigned on every run, so deselecting the agency hides the field again.
            model.ISLAWENFORCEMENTVISIBLE = isLawEnforcementVisible;

            var isFireIncidentVisible = false;
            if (otherAgencies.Contains("1065"))
            {
                isFireIncidentVisible = true;
            }
            else
            {
                tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN)
                    .SetValue(ColumnStringDeclarations.FIRENUM, "");
                tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
            }
            model.ISFIREINCIDENTVISIBLE = isFireIncidentVisible;
        }

        /// <summary>
        /// Reads the data-point and services rows from the scene service and turns on the matching
        /// sections; these flags are only ever set true here, never reset.
        /// </summary>
        private void SetSceneVisibility()
        {
            // Stored in the controller's dictionary after the model registration in AttachModel,
            // so these rows are not model table properties.
            this.tables[TableStringDeclarations.TB_DATAPOINTS] = sceneService.DataPoints;
            this.tables[TableStringDeclarations.SERVICES] = sceneService.Services;

            // The delegate ignores the dictionary it receives.
            model.ISVISIBLERSQ911MISSIONCODE = iSVISIBLERSQ911MISSIONCODE(this.tables);
            // Any non-zero value shows other agencies, while disasters need exactly 1 and
            // patients-at-scene any value above 0.
            if (this.tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_OTHER_AGENCIES].GetDecimal() != 0)
            {
                model.ISVISIBLEOTHERAGENCIES = true;
            }

            if (this.tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_DISASTER].GetDecimal() == 1)
            {
                model.ISVISIBLEDISASTER = true;
            }

            if (this.tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PTS_ONSCENE].GetDecimal() > 0)
            {
                model.ISVISIBLEPATIENTSATSCENE = true;
            }
        }

        /// <summary>
        /// Field-held delegate that returns the context flag and ignores its argument.
        /// </summary>
        private Func<Dictionary<string, TableRow>, bool> iSVISIBLERSQ911MISSIONCODE = delegate(Dictionary<string, TableRow> alltables)
        {
            return FenveVoContext.Current.IsVisibleRsq911Missioncode;
        };

        /// <summary>
        /// Refills the NY location code lookup for this record, then decides whether the NY
        /// location code field is visible, enabled, or replaced by a message.
        /// </summary>
        private void SetNyLocationCodeVisibility()
        {
            // Clear and AddRange act on the registered collection instance, so the bound combo box
            // sees the new items.
            lookups[LookupStringDeclarations.NYLOCCODE].Clear();
            lookups[LookupStringDeclarations.NYLOCCODE].AddRange(chartService.GetLookupFromQuery(StringDeclarations.NYLOCCODEDETAILS, new Dictionary<string, object>
            {
                { ColumnStringDeclarations.PRID, patientRecordId }
            }));
            // Queried with no parameters, so the result does not depend on this record.
            var serviceExport = chartService.GetDataTable("SERVICES_EXPORT", new Dictionary<string, object>());

            model.ISVISIBLENYLOCATIONCODE = false;
            // The field is shown if any SERVICES_EXPORT row has state "NY"; if none does it stays
            // hidden and the enable and message flags are left as they were.
            foreach (DataRow sExportRow in serviceExport.Rows)
            {
                if (sExportRow[ColumnStringDeclarations.STATE].ToSafeString() == "NY")
                {
                    model.ISVISIBLENYLOCATIONCODE = true;
                    model.ISENABLENYLOCCODE = false;
                    model.ISVISIBLENYLOCMSG = true;
                    // Re-fetched for each NY row, and each pass overwrites the dictionary entry
                    // and recomputes the two flags.
                    tables[TableStringDeclarations.PR_ADDRESS] = chartService.GetTableRow(TableStringDeclarations.PR_ADDRESS, new Dictionary<string, object>
                    {
                        { ColumnStringDeclarations.PRID, patientRecordId }
                    });
                    // Enabled only when the patient address is in NY and REF_COUNTY in PR_MAIN is
                    // not empty; otherwise the field stays disabled and the message stays visible.
                    if (tables[TableStringDeclarations.PR_ADDRESS][ColumnStringDeclarations.STATE].ToSafeString() == "NY"
                        && tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY].ToSafeString() != "")
                    {
                        model.ISENABLENYLOCCODE = true;
                        model.ISVISIBLENYLOCMSG = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Joins the ID of every stored agency row, each followed by the delimiter; IDs 3 and 7
        /// give "3", delimiter, "7", delimiter, and an empty table gives an empty string.
        /// </summary>
        private string GetFilteredOtherAgencies()
        {
            using (new Tracer("SceneController-GetFilteredOtherAgencies"))
            {
                var sb = new StringBuilder();
                // Reads the field, not the service, so the caller must refresh
                // allOtherAgencieValueTable first.
                foreach (DataRow row in allOtherAgencieValueTable.Rows)
                {
                    sb.Append(row[ColumnStringDeclarations.ID].ToSafeString());
                    sb.Append(StringDeclarations.StringDelimiter);
                }
                
                // The trailing delimiter is harmless because every reader splits with
                // RemoveEmptyEntries.
                return sb.ToString();
            }
        }

        /// <summary>
        /// Same as GetFilteredOtherAgencies, over allDisastersValueTable.
        /// </summary>
        private string GetFilteredDisasters()
        {
            using (new Tracer("SceneController-GetFilteredDisasters"))
            {
                var sb = new StringBuilder();
                foreach (DataRow row in allDisastersValueTable.Rows)
                {
                    sb.Append(row[ColumnStringDeclarations.ID].ToSafeString());
                    sb.Append(StringDeclarations.StringDelimiter);
                }
                
                return sb.ToString();
            }
        }

        /// <summary>
        /// The model parameter is not read; both helpers act on this.model.
        /// </summary>
        private void AddComboBoxProperty(SceneViewModel model)
        {
            AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PR_MAIN,
                PropertyStringDeclarations.FIRSTONSCENEVALUE, LookupStringDeclarations.FIRSTAGENCY,
                ColumnStringDeclarations.FIRST_ON_SCENE);
            AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PR_REFREC,
                PropertyStringDeclarations.NYLOCCODEVALUE, LookupStringDeclarations.NYLOCCODE, ColumnStringDeclarations.LOCATION_CODE);
        }
        
        /// <summary>
        /// Binds the agency and disaster multi-selects to the ID column of their rows.
        /// </summary>
        private void AddMultipleSelectionProperty(SceneViewModel model)
        {
            AddPropertyForMultipleSelection(this.model.Tables, TableStringDeclarations.PR_OTHER_AGENCIES,
                PropertyStringDeclarations.OTHERAGENCIESVALUE,
                LookupStringDeclarations.TB_NHTSA_OTHERSVC,
                ColumnStringDeclarations.ID);

            AddPropertyForMultipleSelection(this.model.Tables, TableStringDeclarations.PR_DISASTER,
                PropertyStringDeclarations.DISASTERVALUE,
                LookupStringDeclarations.TB_NHTSA_DISASTER,
                ColumnStringDeclarations.ID);
        }
        
        /// <summary>
        /// Adds to a registered table model a LookupValue property whose getter finds the lookup
        /// item matching the row's column, and whose setter writes the item's Value back to that
        /// column.
        /// </summary>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName,
            string lookupType,
            string lookupForProperty)
        {
            using (new Tracer("AutomatedCollisionController-AddPropertyForComboBox"))
            {
                // Both names are uppercased before being used as dictionary keys, so the keys in
                // tables and lookups must already be uppercase or the lookup fails.
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();
                // The table must already be registered on the model; otherwise pd is null and the
                // getter call fails.
                var pd = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
                var table = pd.Getter(tables) as DynamicModel;
                // The getter returns the first item whose Value compares equal to the column, or
                // null when none matches.
                table.Property(propertyName, typeof(LookupValue), () =>
                    lookups[lookupType]
                        .Where(l => (l as LookupValue).Value.Compare(this.tables[tableName][lookupForProperty]))
                        .FirstOrDefault(), s =>
                        {
                            // Writing the column is what triggers the row listener and its save; a
                            // null selection writes null.
                            this.tables[tableName][lookupForProperty] =
                                s != null ? (s as LookupValue).Value : (string)null;
                            // Both names are raised so views bound to either the combo property or
                            // the raw column refresh.
                            table.RaisePropertyChangedEvent(propertyName);
                            table.RaisePropertyChangedEvent(lookupForProperty);
                        });
            }
        }
        
        /// <summary>
        /// Adds an IEnumerable property that turns a delimited ID string into LookupValue items and
        /// back; items are matched by their Value.
        /// </summary>
        private void AddPropertyForMultipleSelection(DynamicModelBase tables, string tableName, string propertyName,
            string lookupType, string lookupForProperty)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            // Unlike the combo-box helper, this fetches the table through GetValue, so a missing
            // table fails there.
            tables.GetValue<DynamicModel>(tableName)
                .Property(propertyName, typeof(System.Collections.IEnumerable), () =>
                {
                    
                    // An empty or missing column yields an empty list, not null.
                    var data = this.tables[tableName].Value<object>(lookupForProperty).ToSafeString();
                    if (string.IsNullOrEmpty(data))
                    {
                        return new List<LookupValue>();
                    }

                    // Each part is trimmed and matched to a lookup item; IDs with no match are
                    // dropped. With "3", delimiter, " 9" and only 3 in the lookup, the result
                    // holds one item.
                    return
                        data.Split(new[] {StringDeclarations.StringDelimiter}, StringSplitOptions.RemoveEmptyEntries)
                            .Select(v => v.Trim())
                            .Select(
                                v =>
                                    lookups[lookupType].FirstOrDefault(l => (l as LookupValue).Value.Compare(v)))
                            .Where(l => l != null).ToArray();
                }, s => this.tables[tableName][lookupForProperty] = s != null
                    ? (s as System.Collections.IEnumerable).Cast<LookupValue>().Select(l => l.Value)
                        .Where(v => v != null)
                        .Select(v => v.ToString()).Join(StringDeclarations.StringDelimiter)
                    : string.Empty);
        }

        /// <summary>
        /// Stamps the record key so a row that did not yet exist is saved against this record, then
        /// saves with SQL_PR_RSQ_911_ID as the key column.
        /// </summary>
        private void OnChangedPR_RSQ911(object sender, PropertyChangedEventArgs args)
        {
            tables[TableStringDeclarations.PR_RSQ911].IsStopRaiseChange = true;
            tables[TableStringDeclarations.PR_RSQ911][ColumnStringDeclarations.PRID] = patientRecordId;
            chartService.SaveTableRow(tables[TableStringDeclarations.PR_RSQ911],
                TableStringDeclarations.PR_RSQ911,
                ColumnStringDeclarations.SQL_PR_RSQ_911_ID,
                ColumnStringDeclarations.SQL_PR_RSQ_911_ID);
            tables[TableStringDeclarations.PR_RSQ911].IsStopRaiseChange = false;
        }

        /// <summary>
        /// Besides the key, forces LOCATION_TYPE and REFREC to fixed values before every save of
        /// this row.
        /// </summary>
        private void OnChangedPR_REFREC(object sender, PropertyChangedEventArgs args)
        {
            tables[TableStringDeclarations.PR_REFREC].IsStopRaiseChange = true;
            tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.PRID] = patientRecordId;
            tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.LOCATION_TYPE] = 4;
            tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.REFREC] = 1;
            chartService.SaveTableRow(tables[TableStringDeclarations.PR_REFREC],
                TableStringDeclarations.PR_REFREC,
                ColumnStringDeclarations.SQL_PR_REFREC_ID,
                ColumnStringDeclarations.SQL_PR_REFREC_ID);
            tables[TableStringDeclarations.PR_REFREC].IsStopRaiseChange = false;
        }
        
        private void OnChangedPR_OTHER_AGENCIES(object sender, PropertyChangedEventArgs args)
        {
            // Each change is saved inline on the raising thread, so the save does not overlap
            // with edits of the same row or with any other save.
            SaveOtherAgencies(null);
        }

        private void OnChangedPR_DISASTER(object sender, PropertyChangedEventArgs args)
        {
            SaveDisaster(null);
        }
        
        /// <summary>
        /// Saves PR_MAIN first, then hands the highlight or update work to a background task so the
        /// raising thread returns once the save is done.
        /// </summary>
        private void OnChangedPR_MAIN(object sender, PropertyChangedEventArgs args)
        {
            tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
            tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID] = patientRecordId;
            chartService.SaveTableRow(tables[TableStringDeclarations.PR_MAIN],
                TableStringDeclarations.PR_MAIN,
                ColumnStringDeclarations.SQL_PR_MAIN_ID,
                ColumnStringDeclarations.SQL_PR_MAIN_ID);
            tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;

            // The task reads sender, args and the shared row after this method returns, so it sees
            // the row as it is when the task runs.
            Task.Factory.StartNew(() =>
            {
                if (model.ChartModel != null &&
                    model.ChartModel.CanInvokeHighlight(sender, args, properties))
                {
                    model.ChartModel.OnChangeHighlightProperty(properties,
                        tables[TableStringDeclarations.PR_MAIN]);
                }
                else
                {
                    // The background task skips the update when the changed column is
                    // FIRST_ON_SCENE.
                    if (!args.PropertyName.Equals(ColumnStringDeclarations.FIRST_ON_SCENE))
                    {
                        model.ChartModel.OnPR_MAINUpdate(properties, tables[TableStringDeclarations.PR_MAIN]);
                    }
                }
            });
        }

        /// <summary>
        /// Turns the multi-select ID string into stored rows: reloads the stored rows, deletes each
        /// one no longer selected, inserts each selected ID not yet stored, then rebuilds the ID
        /// string from storage. Stored 3 and 5 with "3", delimiter, "7" selected deletes 5 and
        /// inserts 7.
        /// </summary>
        private void SaveOtherAgencies(object obj)
        {
            // Saves run inline on the raising thread, so they do not overlap; the counter is
            // static and shared by both methods and by every SceneController instance, and only
            // stops a save re-entered from within another.
            if (Interlocked.Increment(ref threadCount) == 1)
            {
                // Raising is stopped so the ID and PRID writes below, made while diffing, do not
                // fire OnChangedPR_OTHER_AGENCIES again and start another save.
                tables[TableStringDeclarations.PR_OTHER_AGENCIES].IsStopRaiseChange = true;
                using (new Tracer("SceneController-SaveOtherAgencies"))
                {
                    // Reloaded so the diff compares against storage as it is now, not the snapshot
                    // taken in AttachModel.
                    allOtherAgencieValueTable = sceneService.GetOtherAgencies(patientRecordId);
                    
                    // Taken before the loops, because the loops below reuse the same row as a
                    // scratch record and overwrite its ID column.
                    var Agencies = tables[TableStringDeclarations.PR_OTHER_AGENCIES][ColumnStringDeclarations.ID].ToSafeString()
                        .Split(new[] {StringDeclarations.StringDelimiter},
                            StringSplitOptions.RemoveEmptyEntries);
                    
                    tables[TableStringDeclarations.PR_OTHER_AGENCIES][ColumnStringDeclarations.PRID] = patientRecordId;
                    // For each delete, the stored row's key and ID are copied into the working
                    // row, which is then passed to DeleteRow.
                    allOtherAgencieValueTable.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (Agencies.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 &&
                            r[ColumnStringDeclarations.SQL_PR_OTHER_AGENCIES_ID] != null)
                        {
                            tables[TableStringDeclarations.PR_OTHER_AGENCIES][ColumnStringDeclarations.SQL_PR_OTHER_AGENCIES_ID] =
                                r[ColumnStringDeclarations.SQL_PR_OTHER_AGENCIES_ID];
                            tables[TableStringDeclarations.PR_OTHER_AGENCIES][ColumnStringDeclarations.ID] =
                                r[ColumnStringDeclarations.ID];
                            sceneService.DeleteRow(tables[TableStringDeclarations.PR_OTHER_AGENCIES]);
                        }
                    });
                    
                    // A selected ID already stored is skipped, so repeated saves insert no
                    // duplicates; the key is nulled so each insert is a new record.
                    Agencies.ForEach(v =>
                   {
                       if (allOtherAgencieValueTable.Rows.Cast<DataRow>().Where(r =>
                               r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                       {
                           tables[TableStringDeclarations.PR_OTHER_AGENCIES][ColumnStringDeclarations.ID] = v;
                           tables[TableStringDeclarations.PR_OTHER_AGENCIES][
                                   ColumnStringDeclarations.SQL_PR_OTHER_AGENCIES_ID] =
                               null;
                           sceneService.InsertRow(tables[TableStringDeclarations.PR_OTHER_AGENCIES]);
                       }
                   });
                }
                // Rebuilding the ID string from storage restores the full selection that the loops
                // replaced and drops anything the service did not keep.
                allOtherAgencieValueTable = sceneService.GetOtherAgencies(patientRecordId);
                tables[TableStringDeclarations.PR_OTHER_AGENCIES][ColumnStringDeclarations.ID] =
                    GetFilteredOtherAgencies();
                // Raised explicitly because the change flag is still set at this point, so the
                // multi-select reads the rebuilt value.
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_OTHER_AGENCIES)
                            .RaisePropertyChangedEvent(PropertyStringDeclarations.OTHERAGENCIESVALUE);
                tables[TableStringDeclarations.PR_OTHER_AGENCIES].IsStopRaiseChange = false;
                
            }
            // Outside the if, so the counter is lowered whether or not this call saved, keeping
            // the increments and decrements balanced.
            Interlocked.Decrement(ref threadCount);
        }

        /// <summary>
        /// Same diff-and-sync steps as SaveOtherAgencies, over PR_DISASTER and
        /// allDisastersValueTable, ending with a refresh of DISASTERVALUE.
        /// </summary>
        private void SaveDisaster(object obj)
        {
            // Shares the static threadCount re-entry guard with SaveOtherAgencies.
            if (Interlocked.Increment(ref threadCount) == 1)
            {
                tables[TableStringDeclarations.PR_DISASTER].IsStopRaiseChange = true;
                using (new Tracer("SceneController-SaveDisaster"))
                {
                    // Reloaded so deletions and inserts compare against current storage.
                    allDisastersValueTable = sceneService.GetDisasters(patientRecordId);
                    
                    var Disasters = tables[TableStringDeclarations.PR_DISASTER][ColumnStringDeclarations.ID].ToSafeString()
                        .Split(new[] {StringDeclarations.StringDelimiter},
                            StringSplitOptions.RemoveEmptyEntries);
                    
                    tables[TableStringDeclarations.PR_DISASTER][ColumnStringDeclarations.PRID] = patientRecordId;
                    // Each deleted row's key and ID pass through the shared working row, as in
                    // SaveOtherAgencies.
                    allDisastersValueTable.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (Disasters.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 &&
                            r[ColumnStringDeclarations.SQL_PR_DISASTER_ID] != null)
                        {
                            tables[TableStringDeclarations.PR_DISASTER][ColumnStringDeclarations.SQL_PR_DISASTER_ID] =
                                r[ColumnStringDeclarations.SQL_PR_DISASTER_ID];
                            tables[TableStringDeclarations.PR_DISASTER][ColumnStringDeclarations.ID] =
                                r[ColumnStringDeclarations.ID];
                            sceneService.DeleteRow(tables[TableStringDeclarations.PR_DISASTER]);
                        }
                    });
                    
                    // Only IDs absent from storage are inserted, with the key nulled for a new
                    // record.
                    Disasters.ForEach(v =>
                    {
                        if (allDisastersValueTable.Rows.Cast<DataRow>().Where(r =>
                                r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                        {
                            tables[TableStringDeclarations.PR_DISASTER][ColumnStringDeclarations.ID] = v;
                            tables[TableStringDeclarations.PR_DISASTER][ColumnStringDeclarations.SQL_PR_DISASTER_ID] = null;
                            sceneService.InsertRow(tables[TableStringDeclarations.PR_DISASTER]);
                        }
                    });
                }
                // Restores the row's ID column to the full stored selection after the loops used
                // it as scratch.
                allDisastersValueTable = sceneService.GetDisasters(patientRecordId);
                tables[TableStringDeclarations.PR_DISASTER][ColumnStringDeclarations.ID] =
                    GetFilteredDisasters();
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_DISASTER)
                    .RaisePropertyChangedEvent(PropertyStringDeclarations.DISASTERVALUE);
                tables[TableStringDeclarations.PR_DISASTER].IsStopRaiseChange = false;
            }

            // Lowered on every call, matching the increment above.
            Interlocked.Decrement(ref threadCount);
        }
    }
}
