/*
 * Backs an operations procedure form: the constructor loads editable rows for the procedure, its
 * complications, the safety brief and the time-out items from the vital service, then registers
 * lookups, check-box properties and combo bindings. Each check box stores its state in a
 * PR_PROCEDURES column, and the column counts as checked when it is non-empty. The constructor
 * then derives the visibility and checked flags from the loaded data. SaveProcedure packs the
 * check-box columns into FIELD3 and copies the event id and date from the vitals row. It then
 * saves the procedure, complications and safety brief, and replaces the stored time-out rows with
 * the items currently checked.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;

#endregion

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Fills the shared TablesRequired, Tables, LookupsRequired, Lookups and Properties collections
    /// through the Register overrides. It supplies the operations-specific save and discard
    /// behaviour.
    /// </summary>
    public class ProcedureOperationViewModel : ProcedureBaseViewModel
    {
        #region Constructor(s)

        /// <summary>
        /// The call order matters. RegisterTables fills TablesRequired, which RegisterLookups reads
        /// for PRID and the hide-fields flag. ShowHideControls needs the OPERATIONACTION and
        /// OPERATIONWEIGHTTYPE lookups and the loaded time-out rows. The services must be stored
        /// first because RegisterTables already uses vitalService and chartDetails.
        /// </summary>
        public ProcedureOperationViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            RegisterTables();
            RegisterLookups();
            RegisterProperties();
            RegisterAttachedLookup();
            ShowHideControls();
        }

        #endregion

        /// <summary>
        /// Visibility flags for the twelve operation actions, reset and then set only by
        /// GetOperationActionVisibility from the OPERATIONACTION lookup.
        /// </summary>
        private bool isTimeOutVisible;
        private bool isSafetyBriefVisible;
        private bool isHearingPrecautionsVisible;
        private bool isEnvironmentalVisible;
        private bool isPediStretcherVisible;
        private bool isSafetyRestraintsVisible;
        private bool isSeizurePrecautionsVisible;
        private bool isLoadedColdVisible;
        private bool isLoadHotVisible;
        private bool isOffloadColdVisible;
        private bool isOffloadHotVisible;
        private bool isPatientMonitoringVisible;
        /// <summary>
        /// Mirrors whether the PR_PROCEDURES TimeOut column is non-empty; SaveProcedure reads it to
        /// decide whether time-out rows are written again.
        /// </summary>
        private bool isJointCommissionTimeOutChecked;
        private bool isSafetyBriefChecked;
        /// <summary>
        /// This flag and the four after it, plus isCompleteChecked, stand for time-out item ids 1
        /// to 6 in the same order. GetOperationTimeOutVisibility loads them and
        /// SaveOperationsJCTimeOut writes them back.
        /// </summary>
        private bool isRightPatientChecked;
        private bool isRightProcedureChecked;
        private bool isRightConsentChecked;
        private bool isRightSiteChecked;
        private bool isRightPositionChecked;
        private bool isCompleteChecked;
        private bool isOperationCodeVisible;
        private ILookupService lookupService;
        private IVitalService vitalService;
        private ChartDetails chartDetails;
        private readonly Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();
        /// <summary>
        /// All complication rows for the selected event and PRID; GetFilteredComplication filters
        /// it by MEDFIELD, and SaveProcedure also passes it to SaveComplicationsDetails.
        /// </summary>
        private DataTable allComplicationsTable;
        /// <summary>
        /// Scratch buffer that GetFilteredComplication clears and rebuilds on every call.
        /// </summary>
        string filterComplications = string.Empty;
        /// <summary>
        /// Time-out rows as they stood at load time; they drive the initial item check states and
        /// are the rows deleted before each save re-inserts the checked items.
        /// </summary>
        private DataTable allOperationTimeOutTable;
        /// <summary>
        /// Key and value are the same lookup name; RegisterLookups upper-cases both, using the key
        /// for LookupsRequired and the value for the lookup service request.
        /// </summary>
        private readonly Dictionary<string, string> lookupsRequired = new Dictionary<string, string>
            {
                {LookupStringDeclarations.OPERATIONTIMEOUT, LookupStringDeclarations.OPERATIONTIMEOUT},
                {LookupStringDeclarations.OPERATIONWEIGHTTYPE, LookupStringDeclarations.OPERATIONWEIGHTTYPE},
                {LookupStringDeclarations.OPERATIONPROCODE, LookupStringDeclarations.OPERATIONPROCODE}
            };

        #region Databinding Properties

        /// <summary>
        /// Each bindable property below raises RaisePropertyChanged on every set, even when the
        /// value does not change, using a literal name that must stay equal to the property name.
        /// </summary>
        public bool IsTimeOutVisible
        {
            get => isTimeOutVisible;
            set
            {
                isTimeOutVisible = value;
                RaisePropertyChanged("IsTimeOutVisible");
            }
        }

        public bool IsSafetyBriefVisible
        {
            get => isSafetyBriefVisible;
            set
            {
                isSafetyBriefVisible = value;
                RaisePropertyChanged("IsSafetyBriefVisible");
            }
        }

        public bool IsHearingPrecautionsVisible
        {
            get => isHearingPrecautionsVisible;
            set
            {
                isHearingPrecautionsVisible = value;
                RaisePropertyChanged("IsHearingPrecautionsVisible");
            }
        }

        public bool IsEnvironmentalVisible
        {
            get => isEnvironmentalVisible;
            set
            {
                isEnvironmentalVisible = value;
                RaisePropertyChanged("IsEnvironmentalVisible");
            }
        }

        public bool IsPediStretcherVisible
        {
            get => isPediStretcherVisible;
            set
            {
                isPediStretcherVisible = value;
                RaisePropertyChanged("IsPediStretcherVisible");
            }
        }

        public bool IsSafetyRestraintsVisible
        {
            get => isSafetyRestraintsVisible;
            set
            {
                isSafetyRestraintsVisible = value;
                RaisePropertyChanged("IsSafetyRestraintsVisible");
            }
        }

        public bool IsSeizurePrecautionsVisible
        {
            get => isSeizurePrecautionsVisible;
            set
            {
                isSeizurePrecautionsVisible = value;
                RaisePropertyChanged("IsSeizurePrecautionsVisible");
            }
        }

        public bool IsLoadedColdVisible
        {
            get => isLoadedColdVisible;
            set
            {
                isLoadedColdVisible = value;
                RaisePropertyChanged("IsLoadedColdVisible");
            }
        }

        public bool IsLoadHotVisible
        {
            get => isLoadHotVisible;
            set
            {
                isLoadHotVisible = value;
                RaisePropertyChanged("IsLoadHotVisible");
            }
        }

        public bool IsOffloadColdVisible
        {
            get => isOffloadColdVisible;
            set
            {
                isOffloadColdVisible = value;
                RaisePropertyChanged("IsOffloadColdVisible");
            }
        }

        public bool IsOffloadHotVisible
        {
            get => isOffloadHotVisible;
            set
            {
                isOffloadHotVisible = value;
                RaisePropertyChanged("IsOffloadHotVisible");
            }
        }

        public bool IsPatientMonitoringVisible
        {
            get => isPatientMonitoringVisible;
            set
            {
                isPatientMonitoringVisible = value;
                RaisePropertyChanged("IsPatientMonitoringVisible");
            }
        }
        /// <summary>
        /// Set both by ShowHideControls from the stored column and by the TimeOut check-box
        /// callback in RegisterProperties, so it follows the user's toggling.
        /// </summary>
        public bool IsJointCommissionTimeOutChecked
        {
            get => isJointCommissionTimeOutChecked;
            set
            {
                isJointCommissionTimeOutChecked = value;
                RaisePropertyChanged("IsJointCommissionTimeOutChecked");
            }
        }
        /// <summary>
        /// Kept in step with the SafetyBrief column in the same way; SaveProcedure saves the safety
        /// brief when it is true and deletes it when it is false.
        /// </summary>
        public bool IsSafetyBriefChecked
        {
            get => isSafetyBriefChecked;
            set
            {
                isSafetyBriefChecked = value;
                RaisePropertyChanged("IsSafetyBriefChecked");
            }
        }

        /// <summary>
        /// Time-out item id 1; saved as a row with ID 1 when checked.
        /// </summary>
        public bool IsRightPatientChecked
        {
            get => isRightPatientChecked;
            set
            {
                isRightPatientChecked = value;
                RaisePropertyChanged("IsRightPatientChecked");
            }
        }
        public bool IsRightProcedureChecked
        {
            get => isRightProcedureChecked;
            set
            {
                isRightProcedureChecked = value;
                RaisePropertyChanged("IsRightProcedureChecked");
            }
        }
        public bool IsRightConsentChecked
        {
            get => isRightConsentChecked;
            set
            {
                isRightConsentChecked = value;
                RaisePropertyChanged("IsRightConsentChecked");
            }
        }
        public bool IsRightSiteChecked
        {
            get => isRightSiteChecked;
            set
            {
                isRightSiteChecked = value;
                RaisePropertyChanged("IsRightSiteChecked");
            }
        }
        public bool IsRightPositionChecked
        {
            get => isRightPositionChecked;
            set
            {
                isRightPositionChecked = value;
                RaisePropertyChanged("IsRightPositionChecked");
            }
        }
        public bool IsCompleteChecked
        {
            get => isCompleteChecked;
            set
            {
                isCompleteChecked = value;
                RaisePropertyChanged("IsCompleteChecked");
            }
        }
        /// <summary>
        /// Computed once in ShowHideControls from the services flag and the size of the operation
        /// code lookup.
        /// </summary>
        public bool IsOperationCodeVisible
        {
            get => isOperationCodeVisible;
            set
            {
                isOperationCodeVisible = value;
                RaisePropertyChanged("IsOperationCodeVisible");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Steps run in a fixed order: pack the action columns, take the event id and date from the
        /// vitals row, save the procedure row, then complications, safety brief and time-out items.
        /// </summary>
        public override void SaveProcedure(object vitalsTable)
        {
            // Runs before the procedure row is saved so that FIELD3 reflects the current check-box
            // columns.
            SetOperationsActionValue();

            // The caller must pass the vitals TableRow; the next lines read its EVENTID and DT.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;

            // The procedure row takes the vitals row's event id and date, so both records share
            // one event.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Operations;
            // Generated text is appended after the user's text with one space. For example, user
            // comments "calm" plus generated text "X" give "calm X"; with no user comments the
            // value starts with a space.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " " + CommentGenerator.GetOperationsComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES]);
            // The table name and the id column are passed for the procedure row; the id column
            // argument appears twice.
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

            // Save Complications
            var insertedComplications1 = (GetFilteredComplication("p")).Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            // The delimited list is rebuilt from allComplicationsTable for MEDFIELD "p".
            // RemoveEmptyEntries drops the empty piece after the trailing delimiter, so "A{d}B{d}"
            // splits into just A and B.
            SaveComplicationsDetails(insertedComplications1, allComplicationsTable, vitalService);

            // The safety brief row is stamped with the chart's selected event and PRID rather than
            // the vitals row's event id.
            if (IsSafetyBriefChecked)
            {
                TablesRequired[TableStringDeclarations.PR_SAFETYBRIEF][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                TablesRequired[TableStringDeclarations.PR_SAFETYBRIEF][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_SAFETYBRIEF], TableStringDeclarations.PR_SAFETYBRIEF, ColumnStringDeclarations.SQL_PR_SAFETYBRIEF_ID, ColumnStringDeclarations.SQL_PR_SAFETYBRIEF_ID);
            }
            else if (Tables[TableStringDeclarations.PR_SAFETYBRIEF] != null)
            {
                vitalService.DeleteSafetyBrief(TablesRequired[TableStringDeclarations.PR_SAFETYBRIEF]);
            }
            // Delete Existing JC Time Out
            DeleteOperationJCTimeOut();
            // Save Operations JC Time Out
            if (IsJointCommissionTimeOutChecked)
            {
                // The loaded time-out rows were all deleted just above. As a result, unchecking
                // time-out leaves none stored, and checking it stores only the items that are
                // currently checked.
                SaveOperationsJCTimeOut();
            }
        }

        /// <summary>
        /// Rolls back unsaved edits on the four editable tables. TB_DATAPOINTS and SERVICES are
        /// left as they are, and the method always reports true.
        /// </summary>
        public override bool RemoveProcedure()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_SAFETYBRIEF].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT].RejectChanges();
            return true;
        }

        #endregion

        #region Register

        /// <summary>
        /// Every table is keyed by a TableStringDeclarations name, and the last step exposes each
        /// one to binding under the same key.
        /// </summary>
        protected override void RegisterTables()
        {
            var prId = chartDetails.PRID;

            var eventId = chartDetails.SelectedEventId;

            // Loads the row for the selected event and procedure, then stamps the chart's PRID
            // onto it.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(eventId, chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;

            // Event id 0 is treated as a new entry, so its date defaults to the current time.
            if (eventId == 0)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }

            // Accepting here makes the stamped PRID and default date part of the baseline that
            // RemoveProcedure's RejectChanges returns to.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            // Shared settings rows: RegisterLookups reads TB_DATAPOINTS for the hide-fields flag,
            // and ShowHideControls reads SERVICES for the operation code switch.
            TablesRequired[TableStringDeclarations.TB_DATAPOINTS] = vitalService.DataPoints;
            TablesRequired[TableStringDeclarations.TB_DATAPOINTS].AcceptChanges();

            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            // The "p" argument matches the MEDFIELD value used when filtering complications for
            // display and save.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = vitalService.GetEditableComplications(eventId, prId, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();

            allComplicationsTable = vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);
            // Must follow the load of allComplicationsTable; if that table is null,
            // GetFilteredComplication returns an empty string. The value is written after
            // AcceptChanges on the complication row.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetFilteredComplication("p");

            TablesRequired[TableStringDeclarations.PR_SAFETYBRIEF] = vitalService.GetEditableSafetyBrief(eventId, prId);

            // A schema row used as a reusable template: SaveOperationsJCTimeOut fills it per item,
            // and DeleteOperationJCTimeOut points it at each stored row in turn.
            TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT] = vitalService.GetJCTimeOutSchema(eventId, prId);
            allOperationTimeOutTable = vitalService.GetEditableJCTimeOut(eventId, prId);

            TablesRequired.ForEach(t => Tables.AddTableProperty(t.Key, t.Value));
        }

        protected override void RegisterLookups()
        {
            // Registers the three fixed lookups under upper-cased names before the conditional
            // lookups below are added.
            lookupsRequired.ForEach(l => LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper()))));
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                if (TablesRequired[TableStringDeclarations.TB_DATAPOINTS] != null)
                {
                    // The hide-fields flag must hold an int. When it is 1, the action list is
                    // filtered by the procedure row's PRID. Otherwise it holds only a blank
                    // LookupValue, which is not a FilteredLookupValue, so
                    // GetOperationActionVisibility leaves every action hidden.
                    if ((int)TablesRequired[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_HIDE_FIELDS_BY_STAFF] == 1)
                    {
                        LookupsRequired.Add(LookupStringDeclarations.OPERATIONACTION, new ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.OPERATIONACTION, TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                    }
                    else
                    {
                        LookupsRequired.Add(LookupStringDeclarations.OPERATIONACTION, new ObservableCollection<object> { new LookupValue { Display = "", Value = "" } });
                    }
                }

                // Crew choices for this PRID; RegisterAttachedLookup binds them to the CREWIDVALUE
                // combo.
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
            }

            // Publishes every lookup, including the conditional ones just added, so bindings can
            // reach them.
            LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
        }

        protected override void RegisterCommands()
        {
        }

        protected override void RegisterProperties()
        {
            // A check box reads as checked whenever its PR_PROCEDURES column is non-empty,
            // whatever text the column holds.
            var getCheckState = new Func<string, bool>(c1 => !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][c1].ToSafeString()));
            // Checking stores the column's own name as its value, for example the
            // HearingPrecautions name in the HearingPrecautions column, and unchecking stores
            // null. Writing through the DynamicModel lets bound views see the change. The bool
            // result is always true.
            var setActionValueCB = new Func<bool, string, bool>((s1, s2) =>
            {
                if (s1)
                {
                    Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<string>(s2, s2);
                    if (s2 == ColumnStringDeclarations.SafetyBrief)
                    {
                        IsSafetyBriefChecked = true;
                        // On checking the safety brief with no weight type yet, the combo defaults
                        // to the lookup entry whose Value is "k". FirstOrDefault leaves it null if
                        // no such entry exists.
                        if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_SAFETYBRIEF][ColumnStringDeclarations.WEIGHT_TYPE].ToSafeString()))
                        {
                            Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_SAFETYBRIEF)
                                .SetValue("WEIGHT_TYPEVALUE",
                                          LookupsRequired[LookupStringDeclarations.OPERATIONWEIGHTTYPE].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString() == "k"));
                        }
                    }
                    else if (s2 == ColumnStringDeclarations.TimeOut)
                    {
                        IsJointCommissionTimeOutChecked = true;
                    }
                }
                else
                {
                    Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<string>(s2, null);
                    if (s2 == ColumnStringDeclarations.SafetyBrief)
                    {
                        IsSafetyBriefChecked = false;
                    }
                    else if (s2 == ColumnStringDeclarations.TimeOut)
                    {
                        IsJointCommissionTimeOutChecked = false;
                    }
                }
                return true;
            });

            // Twelve check-box properties follow. Each pairs the shared getter and setter with one
            // PR_PROCEDURES column, and these are the same twelve columns that
            // SetOperationsActionValue packs.
            Properties.Property(PropertyStringDeclarations.IsHearingPrecautionsChecked,
                                () => { return getCheckState(ColumnStringDeclarations.HearingPrecautions); },
                                s => setActionValueCB(s, ColumnStringDeclarations.HearingPrecautions));

            Properties.Property(PropertyStringDeclarations.IsSafetyRestraintsChecked,
                                () => { return getCheckState(ColumnStringDeclarations.SafetyRestraints); },
                                s => setActionValueCB(s, ColumnStringDeclarations.SafetyRestraints));

            Properties.Property(PropertyStringDeclarations.IsPatientLoadedColdChecked,
                                () => { return getCheckState(ColumnStringDeclarations.LoadedCold); },
                                s => setActionValueCB(s, ColumnStringDeclarations.LoadedCold));

            Properties.Property(PropertyStringDeclarations.IsPatientOffLoadColdChecked,
                                () => { return getCheckState(ColumnStringDeclarations.OffloadCold); },
                                s => setActionValueCB(s, ColumnStringDeclarations.OffloadCold));

            Properties.Property(PropertyStringDeclarations.IsPatientMonitoringChecked,
                                () => { return getCheckState(ColumnStringDeclarations.PatientMonitoring); },
                                s => setActionValueCB(s, ColumnStringDeclarations.PatientMonitoring));

            Properties.Property(PropertyStringDeclarations.IsEnvironmentControlsChecked,
                                () => { return getCheckState(ColumnStringDeclarations.Environmental); },
                                s => setActionValueCB(s, ColumnStringDeclarations.Environmental));

            Properties.Property(PropertyStringDeclarations.IsSeizurePrecautionsChecked,
                                () => { return getCheckState(ColumnStringDeclarations.SeizurePrecautions); },
                                s => setActionValueCB(s, ColumnStringDeclarations.SeizurePrecautions));

            Properties.Property(PropertyStringDeclarations.IsPatientLoadedHotChecked,
                                () => { return getCheckState(ColumnStringDeclarations.LoadHot); },
                                s => setActionValueCB(s, ColumnStringDeclarations.LoadHot));

            Properties.Property(PropertyStringDeclarations.IsPatientOffLoadHotChecked,
                                () => { return getCheckState(ColumnStringDeclarations.OffloadHot); },
                                s => setActionValueCB(s, ColumnStringDeclarations.OffloadHot));

            Properties.Property(PropertyStringDeclarations.IsPediatricStretcherOrChairChecked,
                                () => { return getCheckState(ColumnStringDeclarations.PediStretcher); },
                                s => setActionValueCB(s, ColumnStringDeclarations.PediStretcher));

            // Unlike the other ten, this property and the SafetyBrief one also switch view-model
            // flags inside the callback, and SaveProcedure depends on those flags.
            Properties.Property(PropertyStringDeclarations.IsJointCommissionTimeOutChecked,
                    () => { return getCheckState(ColumnStringDeclarations.TimeOut); },
                    s => setActionValueCB(s, ColumnStringDeclarations.TimeOut));

            Properties.Property(PropertyStringDeclarations.IsSafetyBriefChecked,
                                () => { return getCheckState(ColumnStringDeclarations.SafetyBrief); },
                                s => setActionValueCB(s, ColumnStringDeclarations.SafetyBrief));
        }

        /// <summary>
        /// Adds three combo properties. Each is given a table, a property name, a lookup key and a
        /// column: crew with ID, weight type with WEIGHT_TYPE, and operation code with NEMSIS3.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_SAFETYBRIEF, PropertyStringDeclarations.WEIGHT_TYPEVALUE, LookupStringDeclarations.OPERATIONWEIGHTTYPE, ColumnStringDeclarations.WEIGHT_TYPE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "OPERATIONCODEVALUE", LookupStringDeclarations.OPERATIONPROCODE, ColumnStringDeclarations.NEMSIS3);
        }

        /// <summary>
        /// Every match is followed by the delimiter. For rows (p, "A"), (m, "B"), (p, "C") and
        /// medField "p", the result is "A{d}C{d}". A null table or null medField gives an empty
        /// string.
        /// </summary>
        private string GetFilteredComplication(string medField)
        {
            filterComplications = string.Empty;
            if (allComplicationsTable != null && medField != null)
            {
                foreach (DataRow r in allComplicationsTable.Rows)
                {
                    if (r[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        filterComplications = filterComplications + r[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }

            return filterComplications;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs once from the constructor after all Register calls, deriving display state from the
        /// loaded rows and lookups.
        /// </summary>
        private void ShowHideControls()
        {
            GetOperationActionVisibility();
            var getCheckState = new Func<string, bool>(c1 => !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][c1].ToSafeString()));
            IsJointCommissionTimeOutChecked = getCheckState(ColumnStringDeclarations.TimeOut);
            if (IsJointCommissionTimeOutChecked)
            {
                // Item check states are loaded only when time-out is checked; otherwise all six
                // keep their default of false.
                GetOperationTimeOutVisibility();
            }
            
            IsSafetyBriefChecked = getCheckState(ColumnStringDeclarations.SafetyBrief);
            if (IsSafetyBriefChecked && string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_SAFETYBRIEF][ColumnStringDeclarations.WEIGHT_TYPE].ToSafeString()))
            {
                // The default weight type is written straight into the row value, and "?." leaves
                // it null when the lookup has no "k" entry.
                TablesRequired[TableStringDeclarations.PR_SAFETYBRIEF][ColumnStringDeclarations.WEIGHT_TYPE] = LookupsRequired[LookupStringDeclarations.OPERATIONWEIGHTTYPE].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString() == "k")?.Value;
            }
            // Shown only when the services flag is "1" and the operation code lookup has more than
            // one entry; with exactly one entry, the code field stays hidden.
            if (TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" && lookupService.GetLookupFor(LookupStringDeclarations.OPERATIONPROCODE).Count() > 1)
            { 
                IsOperationCodeVisible = true; 
            }
            else 
            { 
                IsOperationCodeVisible = false; 
            }
        }

        /// <summary>
        /// Hides all twelve actions, then shows each one named by a FilteredLookupValue in the
        /// OPERATIONACTION lookup. Other entries and unknown names are ignored, and repeated names
        /// have no extra effect.
        /// </summary>
        private void GetOperationActionVisibility()
        {
            IsTimeOutVisible = false;
            IsSafetyBriefVisible = false;
            IsHearingPrecautionsVisible = false;
            IsEnvironmentalVisible = false;
            IsPediStretcherVisible = false;
            IsSafetyRestraintsVisible = false;
            IsSeizurePrecautionsVisible = false;
            IsLoadedColdVisible = false;
            IsLoadHotVisible = false;
            IsOffloadColdVisible = false;
            IsOffloadHotVisible = false;
            IsPatientMonitoringVisible = false;

            var lookupCollection = LookupsRequired[LookupStringDeclarations.OPERATIONACTION];
            if (lookupCollection.Count > 0)
            {
                for (var i = 0; i < lookupCollection.Count; i++)
                {
                    if (lookupCollection[i] is FilteredLookupValue column)
                    {
                        switch (column.Value.ToSafeString())
                        {
                            case "TimeOut":
                                IsTimeOutVisible = true;
                                break;
                            case "SafetyBrief":
                                IsSafetyBriefVisible = true;
                                break;
                            case "HearingPrecautions":
                                IsHearingPrecautionsVisible = true;
                                break;
                            case "Environmental":
                                IsEnvironmentalVisible = true;
                                break;
                            case "PediStretcher":
                                IsPediStretcherVisible = true;
                                break;
                            case "SafetyRestraints":
                                IsSafetyRestraintsVisible = true;
                                break;
                            case "SeizurePrecautions":
                                IsSeizurePrecautionsVisible = true;
                                break;
                            case "LoadedCold":
                                IsLoadedColdVisible = true;
                                break;
                            case "LoadHot":
                                IsLoadHotVisible = true;
                                break;
                            case "OffloadCold":
                                IsOffloadColdVisible = true;
                                break;
                            case "OffloadHot":
                                IsOffloadHotVisible = true;
                                break;
                            case "PatientMonitoring":
                                IsPatientMonitoringVisible = true;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears all six item flags, then sets the flag for each stored row whose ID is 1 to 6.
        /// For example, rows with ID 2 and 6 check the procedure and complete items, and other ids
        /// are ignored.
        /// </summary>
        private void GetOperationTimeOutVisibility()
        {
            IsRightPatientChecked = false;
            IsRightProcedureChecked = false;
            IsRightConsentChecked = false;
            IsRightSiteChecked = false;
            IsRightPositionChecked = false;
            IsCompleteChecked = false;

            if (allOperationTimeOutTable.Rows.Count > 0)
            {
                for (var j = 0; j < allOperationTimeOutTable.Rows.Count; j++)
                {
                    var dr = allOperationTimeOutTable.Rows[j];
                    if (dr[ColumnStringDeclarations.ID] != null)
                    {
                        switch (dr[ColumnStringDeclarations.ID].ToSafeString())
                        {
                            case "1":
                                IsRightPatientChecked = true;
                                break;
                            case "2":
                                IsRightProcedureChecked = true;
                                break;
                            case "3":
                                IsRightConsentChecked = true;
                                break;
                            case "4":
                                IsRightSiteChecked = true;
                                break;
                            case "5":
                                IsRightPositionChecked = true;
                                break;
                            case "6":
                                IsCompleteChecked = true;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packs the twelve action columns, in this fixed order, into FIELD3 with a comma between
        /// each. An unchecked column leaves an empty slot, so only the first and last checked gives
        /// "H,,,,,,,,,,,S" with eleven commas. Reordering these lines changes the stored layout.
        /// </summary>
        private void SetOperationsActionValue()
        {
            var r = new StringBuilder();
            var pr_procedures = TablesRequired[TableStringDeclarations.PR_PROCEDURES];
            r.Append(pr_procedures[ColumnStringDeclarations.HearingPrecautions].ToSafeString());
            r.Append(",");
            r.Append(pr_procedures[ColumnStringDeclarations.SafetyRestraints].ToSafeString());
            r.Append(",");
            r.Append(pr_procedures[ColumnStringDeclarations.LoadedCold].ToSafeString());
            r.Append(",");
            r.Append(pr_procedures[ColumnStringDeclarations.OffloadCold].ToSafeString());
            r.Append(",");
            r.Append(pr_procedures[ColumnStringDeclarations.PatientMonitoring].ToSafeString());
            r.Append(",");
            r.Append(pr_procedures[ColumnStringDeclarations.Environmental].ToSafeString());
            r.Append(",");
            r.Append(pr_procedures[ColumnStringDeclarations.SeizurePrecautions].ToSafeString());
            r.Append(",");
            r.Append(pr_procedures[ColumnStringDeclarations.LoadHot].ToSafeString());
            r.Append(",");
            r.Append(pr_procedures[ColumnStringDeclarations.OffloadHot].ToSafeString());
            r.Append(",");
            r.Append(pr_procedures[ColumnStringDeclarations.PediStretcher].ToSafeString());
            r.Append(",");
            r.Append(pr_procedures[ColumnStringDeclarations.TimeOut].ToSafeString());
            r.Append(",");
            r.Append(pr_procedures[ColumnStringDeclarations.SafetyBrief].ToSafeString());
            pr_procedures[ColumnStringDeclarations.FIELD3] = r.ToString();
        }

        /// <summary>
        /// One template row is reused for every checked item, and SaveVitals runs once per item, so
        /// up to six rows are saved. The id is cleared before each save because
        /// DeleteOperationJCTimeOut leaves the last deleted row's id in it, and each earlier save
        /// in this method may also leave one.
        /// </summary>
        private void SaveOperationsJCTimeOut()
        {
            TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
            TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.PRID] = chartDetails.PRID;

            if (IsRightPatientChecked)
            {
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID] = null;
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.ID] = 1;
                vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT], TableStringDeclarations.PR_JC_TIMEOUT, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID);
            }
            if (IsRightProcedureChecked)
            {
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID] = null;
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.ID] = 2;
                vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT], TableStringDeclarations.PR_JC_TIMEOUT, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID);
            }
            if (IsRightConsentChecked)
            {
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID] = null;
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.ID] = 3;
                vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT], TableStringDeclarations.PR_JC_TIMEOUT, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID);
            }
            if (IsRightSiteChecked)
            {
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID] = null;
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.ID] = 4;
                vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT], TableStringDeclarations.PR_JC_TIMEOUT, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID);
            }
            if (IsRightPositionChecked)
            {
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID] = null;
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.ID] = 5;
                vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT], TableStringDeclarations.PR_JC_TIMEOUT, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID);
            }
            if (IsCompleteChecked)
            {
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID] = null;
                TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.ID] = 6;
                vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT], TableStringDeclarations.PR_JC_TIMEOUT, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID, ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID);
            }
        }

        /// <summary>
        /// Deletes each row present at load time by copying its id into the template row and
        /// calling DeleteJCTimeOut once per row; an empty or null table deletes nothing.
        /// </summary>
        private void DeleteOperationJCTimeOut()
        {
            if (allOperationTimeOutTable != null && allOperationTimeOutTable.Rows.Count > 0)
            {
                foreach (DataRow r in allOperationTimeOutTable.Rows)
                {
                    TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT][ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID] = r[ColumnStringDeclarations.SQL_PR_JC_TIMEOUT_ID];
                    vitalService.DeleteJCTimeOut(TablesRequired[TableStringDeclarations.PR_JC_TIMEOUT]);
                }
            }
        }
        #endregion
    }
}
