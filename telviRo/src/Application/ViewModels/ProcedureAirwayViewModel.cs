/*
 * Loads one airway procedure entry for the chart's selected event and PRID, exposes it for
 * binding, and saves it back through the vital service. The constructor fills TablesRequired with
 * editable rows and reads three DataTables of stored records. Those tables give the first
 * multi-select values and, at save time, the old set that the current selection is compared with.
 * Lookups, combo-box bindings and listeners on the S and FIELD3 columns then drive the visibility
 * flags. SaveProcedure writes the procedure row and its complications and failure reasons, and
 * adds a second vitals and procedure record for "Bag Valve Mask" when IsCheckedOral is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;
using System.Collections.ObjectModel;
namespace telviRo.Application.ViewModels
{
    public class ProcedureAirwayViewModel : ProcedureBaseViewModel
    {
        #region --Fields--
        /// <summary>
        /// Visibility flags for action-specific controls; OnActionChanged clears them all and then
        /// sets only those that belong to the current FIELD3 action.
        /// </summary>
        Boolean isVisibleOral;
        Boolean isVisibleInspiratory;
        Boolean isVisibleExpiratory;
        Boolean isVisiblePressure;
        Boolean isVisibleVia;
        /// <summary>
        /// Backs IsCheckedOral; together with the "Bag Valve Mask" action it makes SaveProcedure
        /// store an extra "Oral Pharyngeal Airway" procedure.
        /// </summary>
        Boolean isCheckedOral;
        Boolean isVisibleFlow;
        /// <summary>
        /// Set once by ShowHideControls during construction and not recalculated afterwards.
        /// </summary>
        Boolean isAirwayCodeVisible;
        /// <summary>
        /// Complication rows stored for this event and PRID, read once in RegisterTables; only rows
        /// whose MEDFIELD is "p" are used, both for the first selection and as the old set when
        /// saving.
        /// </summary>
        DataTable allProcComplicationsTable;
        private ILookupService lookupService;
        private IVitalService vitalService;
        private ChartDetails chartDetails;
        /// <summary>
        /// Airway intubation complication rows stored at construction; their joined IDs are the
        /// first selection and the old set passed on by SaveProcedure.
        /// </summary>
        DataTable allComplicationsTable;
        /// <summary>
        /// Failure reason rows stored at construction; their IDs are the old set that
        /// SaveReasonFailDetails compares with the current selection.
        /// </summary>
        DataTable allReasonsTable;
        /// <summary>
        /// Shared buffer: GetFilteredProcComplication and GetFilteredComplication both reset and
        /// refill it, so it holds only the result of whichever ran last.
        /// </summary>
        string filterComplications = string.Empty;
        string filterReasonFail = string.Empty;
        /// <summary>
        /// Written as text into the COMPLICATION column when no "p" complications are stored and
        /// the services flag PR_COMPLICATION_DEFAULT is 1.
        /// </summary>
        const int COMPVALUE = 4500;
        #endregion

        /// <summary>
        /// Key and value are the same name; RegisterLookups upper-cases both and loads each list
        /// from lookupService under that name.
        /// </summary>
        Dictionary<string, string> lookupsRequired = new Dictionary<string, string>
        {
            {LookupStringDeclarations.COMPLICATIONS,LookupStringDeclarations.COMPLICATIONS},
            {LookupStringDeclarations.SUCCESSFUL,LookupStringDeclarations.SUCCESSFUL},
            {LookupStringDeclarations.COMPLICATIONAIRWAYINTUBATION,LookupStringDeclarations.COMPLICATIONAIRWAYINTUBATION},
            {LookupStringDeclarations.RESPONSE,LookupStringDeclarations.RESPONSE},
            {LookupStringDeclarations.VIA,LookupStringDeclarations.VIA},
            {LookupStringDeclarations.AIRWAYPROCODE,LookupStringDeclarations.AIRWAYPROCODE},
            {LookupStringDeclarations.REASONFAIL,LookupStringDeclarations.REASONFAIL}
        };

        #region --Constructor--
        /// <summary>
        /// The three dependencies are stored before any Register call, because every step below
        /// reads them.
        /// </summary>
        public ProcedureAirwayViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            // Order matters: RegisterTables fills the rows that RegisterLookups reads
            // (PR_PROCEDURES, TB_DATAPOINTS). RegisterAttachedLookup needs both rows and lookups,
            // and ShowHideControls reads the SERVICES row.
            RegisterTables();
            RegisterLookups();
            RegisterProperties();
            RegisterAttachedLookup();
            ShowHideControls();
            AddEventListener();
            // Runs the action handler once by hand so the visibility flags match the loaded FIELD3
            // value; the FIELD3 listener only reacts to later changes.
            OnActionChanged(null, null);
        }
        #endregion

        #region --Properties--
        /// <summary>
        /// Each property here raises PropertyChanged with its own name on every set, even when the
        /// value is unchanged.
        /// </summary>
        public Boolean IsAirwayCodeVisible
        {
            get
            {
                return isAirwayCodeVisible;
            }
            set
            {
                isAirwayCodeVisible = value;
                RaisePropertyChanged("IsAirwayCodeVisible");
            }
        }

        public Boolean IsVisibleOral
        {
            get
            {
                return isVisibleOral;
            }
            set
            {
                isVisibleOral = value;
                RaisePropertyChanged("IsVisibleOral");
            }
        }

        public Boolean IsVisibleVia
        {
            get
            {
                return isVisibleVia;
            }
            set
            {
                isVisibleVia = value;
                RaisePropertyChanged("IsVisibleVia");
            }
        }

        public Boolean IsVisibleInspiratory
        {
            get
            {
                return isVisibleInspiratory;
            }
            set
            {
                isVisibleInspiratory = value;
                RaisePropertyChanged("IsVisibleInspiratory");
            }
        }

        public Boolean IsVisibleExpiratory
        {
            get
            {
                return isVisibleExpiratory;
            }
            set
            {
                isVisibleExpiratory = value;
                RaisePropertyChanged("IsVisibleExpiratory");
            }
        }

        public Boolean IsVisiblePressure
        {
            get
            {
                return isVisiblePressure;
            }
            set
            {
                isVisiblePressure = value;
                RaisePropertyChanged("IsVisiblePressure");
            }
        }

        /// <summary>
        /// OnActionChanged hides the oral control but never resets this value, so SaveProcedure
        /// also checks FIELD3 before acting on it.
        /// </summary>
        public Boolean IsCheckedOral
        {
            get
            {
                return isCheckedOral;
            }
            set
            {
                isCheckedOral = value;
                RaisePropertyChanged("IsCheckedOral");
            }
        }

        public Boolean IsVisibleFlow
        {
            get
            {
                return isVisibleFlow;
            }
            set
            {
                isVisibleFlow = value;
                RaisePropertyChanged("IsVisibleFlow");
            }
        }
        #endregion
        #region --Events--
        /// <summary>
        /// The handler is removed before it is added, so that a matching handler is left with a
        /// single subscription to column S.
        /// </summary>
        private void AddEventListener()
        {
            RemoveWeakEventListener((INotifyPropertyChanged)TablesRequired[TableStringDeclarations.PR_PROCEDURES], new PropertyChangedEventHandler(ONSUCCESSFULLCHANGED), ColumnStringDeclarations.S);
            AddWeakEventListener((INotifyPropertyChanged)TablesRequired[TableStringDeclarations.PR_PROCEDURES], new PropertyChangedEventHandler(ONSUCCESSFULLCHANGED), ColumnStringDeclarations.S);
        }

        /// <summary>
        /// Runs when column S changes. Example: S goes from 0 to 1, IsReasonFailVisible turns
        /// false, the selected reasons are cleared and AIRREASONFAILVALUE is raised so the
        /// multi-select empties. IsReasonFailVisible is raised in every case so the view re-reads
        /// the computed property.
        /// </summary>
        private void ONSUCCESSFULLCHANGED(object sender, PropertyChangedEventArgs e)
        {
            if (IsReasonFailVisible() == false)
            {
                TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.ID] = string.Empty;
                Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROC_AIRWAY_FAIL).RaisePropertyChangedEvent("AIRREASONFAILVALUE");
            }
            Properties.RaisePropertyChangedEvent("IsReasonFailVisible");
        }


        /// <summary>
        /// Joins the ID of every stored reason row, each followed by the delimiter: IDs 3 and 7
        /// give "3", delimiter, "7", delimiter. A null or empty table gives an empty string. The
        /// result is also left in filterReasonFail.
        /// </summary>
        string GetFilteredReasonFails()
        {
            filterReasonFail = string.Empty;

            if (allReasonsTable != null)
            {
                foreach (DataRow dr in allReasonsTable.Rows)
                {
                    filterReasonFail += dr[ColumnStringDeclarations.ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }

            return filterReasonFail;
        }
        #endregion
        #region --Methods--
        public override void SaveProcedure(Object vitalsTable)
        {
            // The airway complication selection is captured first so the oral-airway branch can
            // write it back at its end.
            var oldComplicationId = TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][ColumnStringDeclarations.ID].ToSafeString();

            // The argument must be a TableRow; for any other type "as" yields null, and the reads
            // below then have no vitals row.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;

            // The procedure takes the event id and time of the vitals row, so both records belong
            // to the same event.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];

            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Airway;
            // The copies are taken before COMMENTS is composed below, so oldTableRow serves as a
            // template for the oral-airway record without the generated comment.
            var oldTableRow = TablesRequired[TableStringDeclarations.PR_PROCEDURES].Copy();
            var airwayTableRow = TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY].Copy();

            // COMMENTS becomes the user comments, a space, and text generated from the procedure,
            // the airway complications and the failure reasons; empty user comments leave a
            // leading space.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString()+" "+ CommentGenerator.GetAirwayComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY],TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL]);

            // The procedure table and its key column are passed so the service can write this row.
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

            // Splits the IDs stored at load time; RemoveEmptyEntries drops the blank item that the
            // trailing delimiter would otherwise produce. They are passed with the stored table as
            // the old set.
            var compNew = GetFilteredComplication().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            SaveAirwayIntubationComplicationsDetails(compNew, allComplicationsTable, vitalService);

            // The same old-set split for the procedure complications, limited to MEDFIELD "p".
            string[] finalComplication = GetFilteredProcComplication("p").Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            SaveComplicationsDetails(finalComplication, allProcComplicationsTable, vitalService);

            // The extra oral-airway record is written only when both the action text and the check
            // box agree.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString() == "Bag Valve Mask" && IsCheckedOral)
            {
                // The copied vitals row gets a null key, so the first save creates a new row. The
                // key then read back becomes its EVENTID, and the second save stores that value,
                // which relies on SaveVitals filling SQL_PR_VITALS_ID.
                var vital = TablesRequired[TableStringDeclarations.PR_VITALS].Copy();
                vital[ColumnStringDeclarations.SQL_PR_VITALS_ID] = null;
                vitalService.SaveVitals(vital, TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.SQL_PR_VITALS_ID, ColumnStringDeclarations.SQL_PR_VITALS_ID);
                vital[ColumnStringDeclarations.EVENTID] = vital[ColumnStringDeclarations.SQL_PR_VITALS_ID];
                vitalService.SaveVitals(vital, TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.SQL_PR_VITALS_ID);

                // The template procedure is turned into a new row linked to the new vitals event,
                // with the action changed and a comment generated without complications or
                // reasons.
                oldTableRow[ColumnStringDeclarations.SQL_PR_PROCEDURES_ID] = null;
                oldTableRow[ColumnStringDeclarations.EVENTID] = vital[ColumnStringDeclarations.EVENTID];
                oldTableRow[ColumnStringDeclarations.FIELD3] = "Oral Pharyngeal Airway";
                oldTableRow[ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString()+" " + CommentGenerator.GetAirwayComment(oldTableRow,null,null);

                // Updates the in-memory main procedure row to the new event id; the main row was
                // already saved above and is not saved again here.
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = oldTableRow[ColumnStringDeclarations.EVENTID];
                vitalService.SaveVitals(oldTableRow, TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

                // Restores the airway complication selection captured at the start of
                // SaveProcedure.
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][ColumnStringDeclarations.ID] = oldComplicationId;
            }

            // Old set of failure reason IDs as loaded at construction, split the same way as the
            // complications.
            var rNew = GetFilteredReasonFails().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            
            // When S is 1, the reason selection is emptied. Example: stored reasons 3 and 7 with S
            // = 1 leave no new IDs, so both are deleted and none are inserted.
            if(!string.IsNullOrEmpty(Convert.ToString(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S]))
                && Convert.ToInt32(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S])==1)
            {
                TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.ID] = string.Empty;
            }

            SaveReasonFailDetails(rNew, allReasonsTable, vitalService);
            
        }

        /// <summary>
        /// Diffs the current selection against the stored reasons. Example: stored {3, 7} and
        /// selection 7 and 9 delete 3, insert 9 and leave 7. Deletes reuse the working row with
        /// each stored row's key; afterwards that row still holds the last key deleted.
        /// </summary>
        private void SaveReasonFailDetails(string[] oldReasons, DataTable allReasonTable, IVitalService vitalService)
        {
            var newCompliations = new string[] { };

            // PRID and the vitals event id are stamped on the working row so every delete and
            // insert carries them.
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            

            
                // Current selection, split on the delimiter with blanks dropped; an empty
                // selection gives an empty array.
                newCompliations = TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            

            // When the stored table or the fail row is missing, nothing is deleted or inserted.
            if (newCompliations != null && allReasonTable != null && Tables[TableStringDeclarations.PR_PROC_AIRWAY_FAIL] != null && oldReasons != null)
            {
                foreach (DataRow dr in allReasonTable.Rows)
                {
                    if (!newCompliations.Contains(dr[ColumnStringDeclarations.ID].ToSafeString()))
                    {
                        TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.SQL_PR_PROC_AIRWAY_FAIL_ID] = dr[ColumnStringDeclarations.SQL_PR_PROC_AIRWAY_FAIL_ID];
                        vitalService.DeleteReasons(TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL]);
                    }
                }
                foreach (String value in newCompliations)
                {
                    if (!oldReasons.Contains(value))
                    {
                        TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.ID] = value;
                        vitalService.InsertReasons(TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL]);
                    }
                }
            }
        }

        /// <summary>
        /// Reverts only the procedure and airway complication rows to their accepted values and
        /// deletes nothing from storage; the complication and reason rows keep their edits.
        /// </summary>
        public override Boolean RemoveProcedure()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY].RejectChanges();
            return true;
        }

        /// <summary>
        /// Example: SHOW_PG8_V3_PROCEDURES "1" with two or more AIRWAYPROCODE entries shows the
        /// code; the flag "1" with a single entry hides it.
        /// </summary>
        void ShowHideControls()
        {
            if (TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1"
                && lookupService.GetLookupFor(LookupStringDeclarations.AIRWAYPROCODE).Count() > 1)
            {
                IsAirwayCodeVisible = true;
            }
            else
            {
                IsAirwayCodeVisible = false;
            }
        }

        /// <summary>
        /// Collects the COMPLICATION value of each row whose MEDFIELD equals medField, each
        /// followed by the delimiter; a null table or medField gives an empty string.
        /// </summary>
        string GetFilteredProcComplication(string medField)
        {
            filterComplications = string.Empty;

            if (allProcComplicationsTable != null && medField != null)
            {
                foreach (DataRow dr in allProcComplicationsTable.Rows)
                {
                    if (dr[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        filterComplications += dr[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }

            return filterComplications;
        }

        /// <summary>
        /// Returns "4500" only when PR_COMPLICATION_DEFAULT converts to 1; a null, empty or other
        /// numeric value gives an empty string, and non-numeric text makes Convert.ToInt32 throw.
        /// </summary>
        string GetProcComplicationDefaultValue()
        {
            var result = string.Empty;
            var complicationStatus = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];

            if (!string.IsNullOrEmpty(complicationStatus.ToSafeString()) && Convert.ToInt32(complicationStatus) == 1)
            {
                result = COMPVALUE.ToSafeString();
            }
            return result;
        }


        /// <summary>
        /// Each editable row gets its PRID and then AcceptChanges, so these loaded values become
        /// the baseline that RemoveProcedure's RejectChanges returns to.
        /// </summary>
        protected override void RegisterTables()
        {
            var prId = (Decimal)chartDetails.PRID;
            var eventId = (Decimal)chartDetails.SelectedEventId;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(eventId, chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;
            // An event id of zero means no stored event, so a new entry is stamped with the
            // current time.
            if (eventId == decimal.Zero)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            TablesRequired[TableStringDeclarations.TB_DATAPOINTS] = vitalService.DataPoints;
            TablesRequired[TableStringDeclarations.TB_DATAPOINTS].AcceptChanges();

            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = vitalService.GetEditableComplications(eventId, prId, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();

            // Read after the editable row so that its filtered values can seed the selection
            // below.
            allProcComplicationsTable = vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);

            string procComplication = GetFilteredProcComplication("p");

            // Set after AcceptChanges, so the first selection (stored "p" complications or the
            // default) differs from the accepted baseline.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = string.IsNullOrEmpty(procComplication) ? GetProcComplicationDefaultValue() : procComplication;

            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY] = vitalService.GetEditableAirwayIntubationComplications(eventId, prId);
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY].AcceptChanges();

            allComplicationsTable = vitalService.GetAirwayIntubationComplications(chartDetails.SelectedEventId, chartDetails.PRID);

            // The same joined string is rebuilt in SaveProcedure as the old set, so both start out
            // equal.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][ColumnStringDeclarations.ID] = GetFilteredComplication();

            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL] = vitalService.GetEditableReasonFails(eventId, prId);
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.PRID] = prId;
            // Unlike the other rows, the fail row also gets the event id here;
            // SaveReasonFailDetails later overwrites it with the vitals event id.
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.EVENTID] = eventId;
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL].AcceptChanges();

            allReasonsTable = vitalService.GetReasonFails(chartDetails.SelectedEventId, chartDetails.PRID);

            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.ID] = GetFilteredReasonFails();

            // Runs last so that every row above is published to Tables under its key for binding.
            TablesRequired.ForEach(t => Tables.AddTableProperty(t.Key, t.Value));
        }

        protected override void RegisterLookups()
        {
            // Keys and lookup names are upper-cased before use, so the key casing in
            // lookupsRequired does not matter.
            lookupsRequired.ForEach(l => LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<Object>(lookupService.GetLookupFor(l.Value.ToUpper()))));

            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                if (TablesRequired[TableStringDeclarations.TB_DATAPOINTS] != null)
                {
                    // The unboxing cast needs an Int32 value; when DP_HIDE_FIELDS_BY_STAFF is 1, a
                    // blank entry comes first, followed by the action list filtered by the
                    // procedure's PRID.
                    if ((Int32)TablesRequired[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_HIDE_FIELDS_BY_STAFF] == 1)
                    {
                        LookupsRequired.Add(LookupStringDeclarations.AIRWAYACTION, new ObservableCollection<Object> { new LookupValue { Display = "", Value = "" } });
                        LookupsRequired[LookupStringDeclarations.AIRWAYACTION].AddRange(new ObservableCollection<Object>(lookupService.GetFilteredLookupFor("AIRWAYACTIONONE", TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                    }
                    else
                    {
                        LookupsRequired.Add(LookupStringDeclarations.AIRWAYACTION, new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.AIRWAYACTION)));
                    }
                }
                // The crew list is read per PRID from the vital service rather than from
                // lookupService.
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
                // The authorization list starts with a blank entry whose value is null, then the
                // PRID-filtered entries, then the TB_PRPROCEDURE_AUTH rows sorted by NAME.
                LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object> { new LookupValue { Display = "", Value = null } });
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<Object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<Object>(lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));
            }

            // Publishes every lookup, the fixed ones and those added above, under its key.
            LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
        }

        protected override void RegisterCommands()
        {
        }

        /// <summary>
        /// The getter recomputes the value on every read and the setter does nothing;
        /// ONSUCCESSFULLCHANGED raises the change.
        /// </summary>
        protected override void RegisterProperties()
        {
            Properties.Property("IsReasonFailVisible", () => IsReasonFailVisible(), (s) => { });
        }

        /// <summary>
        /// True only when S is non-empty and equals 0 and DP_AIRWAY_FAILURE is 1; S empty or 1
        /// gives false.
        /// </summary>
        private bool IsReasonFailVisible()
        {
            var isVisible = false;
            if (!string.IsNullOrEmpty(Convert.ToString(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S])))
            {
                if (Convert.ToInt32(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S]) == 0
                    && Convert.ToInt32(TablesRequired[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_AIRWAY_FAILURE]) == 1)
                {
                    isVisible = true;
                }
            }
            return isVisible;
        }

        /// <summary>
        /// Each combo binds a named value property on a row's column to a lookup list. The
        /// multi-selections bind delimiter-joined ID strings in the ID or COMPLICATION columns.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "SUCCESSFULVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.S);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AIRWAYACTIONVALUE", LookupStringDeclarations.AIRWAYACTION, ColumnStringDeclarations.FIELD3);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);

            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "VIAVALUE", LookupStringDeclarations.VIA, ColumnStringDeclarations.FIELD7);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AIRWAYCODEVALUE", LookupStringDeclarations.AIRWAYPROCODE, ColumnStringDeclarations.NEMSIS3);


            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY, "COMPLICATIONSAIRWAYVALUE", LookupStringDeclarations.COMPLICATIONAIRWAYINTUBATION, ColumnStringDeclarations.ID);
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_AIRWAY_FAIL, "AIRREASONFAILVALUE", LookupStringDeclarations.REASONFAIL, ColumnStringDeclarations.ID);

            // Listens to FIELD3 changes only, so OnActionChanged runs again whenever the action
            // changes.
            AddWeakEventListener((INotifyPropertyChanged)TablesRequired[TableStringDeclarations.PR_PROCEDURES], new PropertyChangedEventHandler(OnActionChanged), ColumnStringDeclarations.FIELD3);
        }


        /// <summary>
        /// Example: FIELD3 "CPAP" shows only pressure. Text with no matching AIRWAYACTION display,
        /// or an action outside the four cases, leaves every control hidden.
        /// </summary>
        void OnActionChanged(object source, PropertyChangedEventArgs args)
        {
            IsVisibleOral = false;
            IsVisibleInspiratory = false;
            IsVisibleExpiratory = false;
            IsVisiblePressure = false;
            IsVisibleVia = false;
            IsVisibleFlow = false;

            var action = LookupsRequired[LookupStringDeclarations.AIRWAYACTION].Cast<LookupValue>().FirstOrDefault(l => l.Display == TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString());
            if (action != null)
            {
                switch (TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString())
                {
                    case ("Bag Valve Mask"):
                        IsVisibleOral = true;
                        break;
                    case ("BiPAP"):
                        IsVisibleInspiratory = true;
                        IsVisibleExpiratory = true;
                        break;
                    case ("CPAP"):
                        IsVisiblePressure = true;
                        break;
                    case ("Oxygen"):
                        IsVisibleVia = true;
                        IsVisibleFlow = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Joins every stored airway complication ID, each followed by the delimiter; a null table
        /// yields an empty string, and the result is also left in filterComplications.
        /// </summary>
        string GetFilteredComplication()
        {
            filterComplications = string.Empty;

            if (allComplicationsTable != null)
            {
                foreach (DataRow dr in allComplicationsTable.Rows)
                {
                    filterComplications += dr[ColumnStringDeclarations.ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }

            return filterComplications;
        }
        #endregion
    }
}
