/*
 * Backs the form for a drain procedure on the chart given by ChartDetails. It loads the procedure,
 * complications and services rows through the vital service, fills the lookup lists, and binds
 * combo boxes and a multi-select to row columns. The constructor's order matters, because each
 * Register step reads what the one before it stored in TablesRequired and LookupsRequired. The
 * drain type in FIELD3 decides which detail controls are visible and which lookup the shared
 * LOOKUPVALUE column is resolved against. On save the chosen detail becomes a lower-case display
 * string in FIELD2; on load the reverse mapping rebuilds LOOKUPVALUE from FIELD2.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using telviRo.Application.Services.Interfaces;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.ViewModels
{
    public class ProcedureDrainViewModel : ProcedureBaseViewModel
    {
        private bool isVisibleSide;
        private bool isVisibleDepth;
        private bool isVisibleNGOG;
        private bool isVisibleFoleyColor;
        private bool isVisibleChestTube;
        private bool isVisibleCapped;
        private bool isCappedCheck;
        private bool isVisibleCSFColor;
        /// <summary>
        /// Returned as the string "4500" by GetComplicationDefaultValue when the services row turns
        /// the complication default on.
        /// </summary>
        private const int COMPVALUE = 4500;
        private bool isDrainCodeVisible;
        private ILookupService lookupService;
        private IVitalService vitalService;
        private ChartDetails chartDetails;
        /// <summary>
        /// Complications for the selected event and PRID across all MEDFIELD values;
        /// GetFilteredComplication picks out the "p" rows for both load and save.
        /// </summary>
        private DataTable allComplicationsTable;
        /// <summary>
        /// Scratch result that each GetFilteredComplication call clears and rebuilds, so it only
        /// holds the last call's output.
        /// </summary>
        private string filterComplications = string.Empty;
        /// <summary>
        /// Keys and values are identical; RegisterLookups upper-cases both, fetches each list and
        /// stores it in LookupsRequired under the upper-cased key.
        /// </summary>
        Dictionary<string, string> lookupsRequired = new Dictionary<string, string>()
        {
            {LookupStringDeclarations.SUCCESSFUL,LookupStringDeclarations.SUCCESSFUL},
            {LookupStringDeclarations.COMPLICATIONS,LookupStringDeclarations.COMPLICATIONS},
            {LookupStringDeclarations.RESPONSE,LookupStringDeclarations.RESPONSE},
            {LookupStringDeclarations.DRAINACTION,LookupStringDeclarations.DRAINACTION},
            {LookupStringDeclarations.DRAINSIDE,LookupStringDeclarations.DRAINSIDE},
            {LookupStringDeclarations.SUCTION,LookupStringDeclarations.SUCTION},
            {LookupStringDeclarations.FOLEYCOLOR,LookupStringDeclarations.FOLEYCOLOR},
            {LookupStringDeclarations.SUCTIONCHESTTUBE,LookupStringDeclarations.SUCTIONCHESTTUBE},
            {LookupStringDeclarations.CSFCOLOR,LookupStringDeclarations.CSFCOLOR},
            {LookupStringDeclarations.DRAINSIZEUNITS,LookupStringDeclarations.DRAINSIZEUNITS},
            {LookupStringDeclarations.DRAINPROCODE,LookupStringDeclarations.DRAINPROCODE}
        };
        /// <summary>
        /// RegisterTables runs first because ShowHideControls reads the SERVICES row and
        /// RegisterLookups needs the PR_PROCEDURES row with its added LOOKUPVALUE column.
        /// RegisterAttachedLookup needs both the tables and the lookups registered. The final
        /// OnActionChanged(null, null) sets the initial visibility from the loaded FIELD3 without
        /// clearing the loaded detail selections.
        /// </summary>
        public ProcedureDrainViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            RegisterTables();
            ShowHideControls();
            RegisterLookups();
            RegisterAttachedLookup();
            OnActionChanged(null, null);
        }

        /// <summary>
        /// True only when ShowHideControls finds the services flag set and more than one drain
        /// procedure code.
        /// </summary>
        public bool IsDrainCodeVisible
        {
            get { return isDrainCodeVisible; }
            set
            {
                isDrainCodeVisible = value;
                RaisePropertyChanged("IsDrainCodeVisible");
            }
        }

        /// <summary>
        /// Each visibility setter raises PropertyChanged on every assignment, even when the value
        /// is unchanged; OnActionChanged resets them all and then turns on the ones the drain type
        /// needs.
        /// </summary>
        public bool IsVisibleSide
        {
            get { return isVisibleSide; }

            set
            {
                isVisibleSide = value;
                RaisePropertyChanged("IsVisibleSide");
            }
        }

        /// <summary>
        /// Drives the PEG Tube action. RegisterTables loads it as true when FIELD2 is "capped", and
        /// GetLowerCaseAction writes "capped" back when it is set.
        /// </summary>
        public bool IsCappedCheck
        {
            get { return isCappedCheck; }
            set
            {
                isCappedCheck = value;
                RaisePropertyChanged("IsCappedCheck");
            }
        }

        public bool IsVisibleCSFColor
        {
            get { return isVisibleCSFColor; }
            set
            {
                isVisibleCSFColor = value;
                RaisePropertyChanged("IsVisibleCSFColor");
            }
        }

        public bool IsVisibleCapped
        {
            get { return isVisibleCapped; }

            set
            {
                isVisibleCapped = value;
                RaisePropertyChanged("IsVisibleCapped");
            }
        }

        public bool IsVisibleNGOG
        {
            get { return isVisibleNGOG; }

            set
            {
                isVisibleNGOG = value;
                RaisePropertyChanged("IsVisibleNGOG");
            }
        }

        public bool IsVisibleFoleyColor
        {
            get { return isVisibleFoleyColor; }

            set
            {
                isVisibleFoleyColor = value;
                RaisePropertyChanged("IsVisibleFoleyColor");
            }
        }

        public bool IsVisibleChestTube
        {
            get { return isVisibleChestTube; }

            set
            {
                isVisibleChestTube = value;
                RaisePropertyChanged("IsVisibleChestTube");
            }
        }

        public bool IsVisibleDepth
        {
            get { return isVisibleDepth; }
            set
            {
                isVisibleDepth = value;
                RaisePropertyChanged("IsVisibleDepth");
            }
        }

        /// <summary>
        /// The order of steps matters. A default complication is filled in first, because
        /// GetDrainComment reads the complications row. EVENTID and DT are then copied from the
        /// vitals row, so the procedure joins the same event. FIELD2 is derived from LOOKUPVALUE
        /// before the row is saved. COMMENTS is the user's text, a space, then the generated drain
        /// comment. Complications are saved afterwards from the "p" rows of allComplicationsTable,
        /// not from the edited complications row.
        /// </summary>
        public override void SaveProcedure(object vitalsTable)
        {
            if (String.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetComplicationDefaultValue();
            }
            // Any argument that is not a TableRow is stored as null, and the EVENTID copy that
            // follows then reads from a null row.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as telviRo.Data.Repositories.TableRow;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Drain;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " "+ CommentGenerator.GetDrainComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS], StringDeclarations.Drain);
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = GetLowerCaseAction();
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES],TableStringDeclarations.PR_PROCEDURES,ColumnStringDeclarations.SQL_PR_PROCEDURES_ID,ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
            // The filtered string ends with a delimiter, so RemoveEmptyEntries drops the empty
            // piece after the last one. For example, "12<d>15<d>" splits into "12" and "15".
            string[] filteredComplicationList = this.GetFilteredComplication("p").Split(new string[] {StringDeclarations.StringDelimiter},StringSplitOptions.RemoveEmptyEntries);
            SaveComplicationsDetails(filteredComplicationList, allComplicationsTable, vitalService);
        }

        /// <summary>
        /// Turns the selected detail value in LOOKUPVALUE into the lower-case Display text of its
        /// entry in the lookup for the current drain type, and the caller stores it in FIELD2. For
        /// example, with FIELD3 "Foley" and LOOKUPVALUE "3", a FOLEYCOLOR entry with Value 3 and
        /// Display "Clear" gives "clear". It returns null rather than an empty string when nothing
        /// matches or FIELD3 is empty.
        /// </summary>
        private string GetLowerCaseAction()
        {
            string action = string.Empty;
            object lookupField = null;
            if (!String.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()))
            {
                string lookupField1 = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.LOOKUPVALUE].ToSafeString();
                switch (TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString())
                {

                    case "NG Tube":
                    case "OG Tube":
                        // Values are compared as strings through ToSafeString, so a numeric lookup
                        // Value still matches the string kept in LOOKUPVALUE.
                        lookupField = LookupsRequired[LookupStringDeclarations.SUCTION].Where(l => (l as LookupValue).Value.ToSafeString() == lookupField1).FirstOrDefault();
                        break;
                    case "Foley":
                        lookupField = LookupsRequired[LookupStringDeclarations.FOLEYCOLOR].Where(l => (l as LookupValue).Value.ToSafeString() == lookupField1).FirstOrDefault();
                        break;
                    case "Chest Tube":
                        lookupField = LookupsRequired[LookupStringDeclarations.SUCTIONCHESTTUBE].Where(l => (l as LookupValue).Value.ToSafeString() == lookupField1).FirstOrDefault();
                        break;
                    case "PEG Tube":
                        // PEG Tube has no lookup: the action is the literal "capped" or null,
                        // taken from IsCappedCheck.
                        action = IsCappedCheck ? "capped" : null;
                        lookupField = null;
                        break;
                    case "Ileostomy":
                    case "Colostomy":
                        action = null;
                        lookupField = null;
                        break;
                    case "Ventriculostomy":
                        lookupField = LookupsRequired[LookupStringDeclarations.CSFCOLOR].Where(l => (l as LookupValue).Value.ToSafeString() == lookupField1).FirstOrDefault();
                        break;
                }
            }
            if(lookupField!=null)
            {
                action = (lookupField as LookupValue).Display.ToLower();
            }
            if(!string.IsNullOrEmpty(action))
            {
                return action;
            }
            return null;
        }
        /// <summary>
        /// Inverse of GetLowerCaseAction, used while loading. It finds the entry whose lower-cased
        /// Display equals FIELD2 and returns that entry's Value as a string, which RegisterLookups
        /// puts into LOOKUPVALUE. PEG Tube matches no case here, so its LOOKUPVALUE stays null and
        /// the capped state comes from IsCappedCheck instead.
        /// </summary>
        private string GetActionValue()
        {
            string action = string.Empty;
            object lookupField = null;
            if (!String.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()))
            {
                string lookupField1 = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2].ToSafeString();
                switch (TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString())
                {
                    case "NG Tube":
                    case "OG Tube":
                        // FIELD2 was saved already lower-cased, so only the Display side is
                        // lowered here for the comparison to match.
                        lookupField = LookupsRequired[LookupStringDeclarations.SUCTION].Where(l => (l as LookupValue).Display.ToSafeString().ToLower() == lookupField1).FirstOrDefault();
                        break;
                    case "Foley":
                        lookupField = LookupsRequired[LookupStringDeclarations.FOLEYCOLOR].Where(l => (l as LookupValue).Display.ToSafeString().ToLower() == lookupField1).FirstOrDefault();
                        break;
                    case "Chest Tube":
                        lookupField = LookupsRequired[LookupStringDeclarations.SUCTIONCHESTTUBE].Where(l => (l as LookupValue).Display.ToSafeString().ToLower() == lookupField1).FirstOrDefault();
                        break;
                    case "Ileostomy":
                    case "Colostomy":
                        action = null;
                        lookupField = null;
                        break;
                    case "Ventriculostomy":
                        lookupField = LookupsRequired[LookupStringDeclarations.CSFCOLOR].Where(l => (l as LookupValue).Display.ToSafeString().ToLower() == lookupField1).FirstOrDefault();
                        break;
                }
            }
            if (lookupField != null)
            {
                action = (lookupField as LookupValue).Value.ToString();
            }
            if (!string.IsNullOrEmpty(action))
            {
                return action;
            }
            return null;
        }
        /// <summary>
        /// Nothing is written to the service. Both rows go back to the state they had at their last
        /// AcceptChanges in RegisterTables, and the method always reports success.
        /// </summary>
        public override bool RemoveProcedure()
        {

            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            return true;
        }

        /// <summary>
        /// PR_PROCEDURES gets PRID, and a current timestamp for a new event (SelectedEventId 0),
        /// before AcceptChanges. That makes those values the baseline RemoveProcedure returns to.
        /// LOOKUPVALUE is added after the baseline as an extra column that holds the selected
        /// detail, and SaveProcedure turns it into FIELD2.
        /// </summary>
        protected override void RegisterTables()
        {
            decimal prId = chartDetails.PRID;
            decimal selectedEventId = chartDetails.SelectedEventId;
            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(selectedEventId, chartDetails.SelectedProcedure.ToSafeString());
            // The SERVICES row ends up as vitalService.Services, replacing the row fetched two
            // lines above, and its accepted state is what ShowHideControls and
            // GetComplicationDefaultValue read.
            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;
            if (selectedEventId == 0)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].Add<string>("LOOKUPVALUE", null);

            // Only complications with MEDFIELD "p" are loaded for editing, matching the filter
            // used when listing and saving them.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = vitalService.GetEditableComplications(selectedEventId, prId, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();
            allComplicationsTable = vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);
            string fillteredCompt = GetFilteredComplication("p");
            // The complication is assigned after AcceptChanges, so it counts as a pending change
            // that RemoveProcedure can undo. With no existing "p" complications it falls back to
            // the configured default, which may be empty.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = (String.IsNullOrEmpty(fillteredCompt) ? GetComplicationDefaultValue() : fillteredCompt);
  
            // Exposes every row through Tables so bindings and AddPropertyForComboBox can find
            // them by table name.
            TablesRequired.ForEach(t => Tables.AddTableProperty(t.Key, t.Value));
            IsCappedCheck = Convert.ToString(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2]) == "capped" ? true : false;
            
        }

        /// <summary>
        /// If PR_PROCEDURES is null, only the lookups from the static list are loaded into
        /// LookupsRequired, and none of them are published to Lookups.
        /// </summary>
        protected override void RegisterLookups()
        {
            lookupsRequired.ForEach(l =>
            LookupsRequired.Add(l.Key.ToUpper(), new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper()))));
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
                // The authorization list starts with a blank entry whose Value is null, so no
                // authorization can be chosen. Entries filtered by the procedure's PRID follow,
                // then all authorizations from the query, ordered by name.
                LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new System.Collections.ObjectModel.ObservableCollection<object>()
                {
                    new LookupValue { Display = "", Value = null }
                });
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));
                LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
                // This has to run after the lookups are loaded because GetActionValue searches
                // them. The explicit change event makes the detail combos bound to LOOKUPVALUE
                // show the restored selection.
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.LOOKUPVALUE] = GetActionValue();
                Tables.GetValue<Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_PROCEDURES).RaisePropertyChangedEvent(ColumnStringDeclarations.LOOKUPVALUE);
            }
        }

        protected override void RegisterCommands()
        {
        }

        protected override void RegisterProperties()
        {
        }

        /// <summary>
        /// Each call ties a named combo property on a row to a lookup and the column that receives
        /// the chosen value. Complications use a multi-selection that writes into the COMPLICATION
        /// column.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "SUCCESSFULVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.S);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "DRAINCODEVALUE", LookupStringDeclarations.DRAINPROCODE, ColumnStringDeclarations.NEMSIS3);
            
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "DRAINACTIONVALUE", LookupStringDeclarations.DRAINACTION, ColumnStringDeclarations.FIELD3);

             // The suction, Foley color, chest tube suction and CSF color combos all write the
             // same LOOKUPVALUE column. Only the one made visible by the drain type is shown, and
             // GetLowerCaseAction reads LOOKUPVALUE against the matching lookup.
             AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "DRAINSUCTIONVALUE", LookupStringDeclarations.SUCTION, ColumnStringDeclarations.LOOKUPVALUE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "DRAINSIDEVALUE", LookupStringDeclarations.DRAINSIDE, ColumnStringDeclarations.FIELD4);
            // The size units are stored in FIELD5, where the drain comment reads them.
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "DRAINSIZEUNITSVALUE", LookupStringDeclarations.DRAINSIZEUNITS, ColumnStringDeclarations.FIELD5);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "FOLEYCOLORVALUE", LookupStringDeclarations.FOLEYCOLOR, ColumnStringDeclarations.LOOKUPVALUE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "SUCTIONCHESTVALUE", LookupStringDeclarations.SUCTIONCHESTTUBE, ColumnStringDeclarations.LOOKUPVALUE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "VENTRICULOSTOMYVALUE", LookupStringDeclarations.CSFCOLOR, ColumnStringDeclarations.LOOKUPVALUE);

            // A change to FIELD3, the drain type, calls OnActionChanged so that visibility and the
            // detail selections follow the new type.
            AddWeakEventListener(TablesRequired[TableStringDeclarations.PR_PROCEDURES], OnActionChanged, ColumnStringDeclarations.FIELD3);
        }

        private void ShowHideControls()
        {
            // The drain code field is shown only when the services flag is "1" and the drain
            // procedure code lookup has more than one entry, so an empty or single-entry list
            // keeps it hidden.
            if (TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" && lookupService.GetLookupFor(LookupStringDeclarations.DRAINPROCODE).Count() > 1)
                IsDrainCodeVisible = true;
            else
                IsDrainCodeVisible = false;
        }

        /// <summary>
        /// Every visibility flag is cleared first, so a type left out of the switch, or an empty
        /// FIELD3, shows no detail controls.
        /// </summary>
        private void OnActionChanged(object source, PropertyChangedEventArgs args)
        {
            IsVisibleSide = false;
            IsVisibleDepth = false;
            IsVisibleCapped = false;
            IsVisibleFoleyColor = false;
            IsVisibleNGOG = false;
            IsVisibleChestTube = false;
            IsVisibleCapped = false;
            IsVisibleCSFColor = false;
            // The detail combos are cleared only when the call comes from a FIELD3 change. This
            // keeps a value picked for one drain type from being saved under another, while the
            // constructor's null, null call keeps the loaded selection.
            if (source != null || args != null)
            {
                Tables.GetValue<Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<LookupValue>("DRAINSUCTIONVALUE", null);
                Tables.GetValue<Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<LookupValue>("FOLEYCOLORVALUE", null);
                Tables.GetValue<Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<LookupValue>("SUCTIONCHESTVALUE", null);
                Tables.GetValue<Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<LookupValue>("VENTRICULOSTOMYVALUE", null);
            }
            string mechanism = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString();
            switch (mechanism)
            {
                // NG Tube shows side and suction, OG Tube shows suction only, Chest Tube shows
                // side, depth and chest suction, PEG Tube shows capped, and Ventriculostomy shows
                // CSF color.
                case "NG Tube":
                    IsVisibleSide = true;
                    IsVisibleNGOG = true;
                    break;
                case "OG Tube":
                    IsVisibleNGOG = true;
                    break;
                case "Foley":
                    IsVisibleFoleyColor = true;
                    break;
                case "Chest Tube":
                    IsVisibleSide = true;
                    IsVisibleDepth = true;
                    IsVisibleChestTube = true;
                    break;
                case "PEG Tube":
                    IsVisibleCapped = true;
                    break;
                case "Ileostomy":
                case "Colostomy":
                    break;
                case "Ventriculostomy":
                    IsVisibleCSFColor = true;
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Joins the COMPLICATION of each row whose MEDFIELD equals medField, each one followed by
        /// the delimiter. Rows "12" and "15" give "12&lt;d&gt;15&lt;d&gt;". A null table or null
        /// medField gives an empty string.
        /// </summary>
        private string GetFilteredComplication(string medField)
        {
            filterComplications = string.Empty;
            if (allComplicationsTable != null && medField != null)
            {
                foreach (DataRow filtercompRow in allComplicationsTable.Rows)
                {
                    if (filtercompRow[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        filterComplications = filterComplications + filtercompRow[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }
            return filterComplications;
        }

        /// <summary>
        /// PR_COMPLICATION_DEFAULT must be empty or an integer for Convert.ToInt32. Only the value
        /// 1 gives "4500"; an empty value or any other number gives an empty string.
        /// </summary>
        private string GetComplicationDefaultValue()
        {
            string defualtComplication = String.Empty;
            object prComplicationDefault = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            if ((String.IsNullOrEmpty(prComplicationDefault.ToSafeString()) ? false : Convert.ToInt32(prComplicationDefault) == 1 ? true : false))
            {
                defualtComplication = COMPVALUE.ToSafeString();
            }
            return defualtComplication;
        }
    }
}
