/*
 * Backs an editing screen for a hospital-notification procedure row and the potential-registry
 * candidates linked to it. The constructor loads the rows, builds lookup lists, binds combo-box
 * and multi-select properties to them, subscribes to alert-type changes and sets hospital-code
 * visibility. The order matters because each step reads what the one before stored in
 * TablesRequired, Tables or LookupsRequired. Picking an alert type looks up its linked registry
 * and preselects it. Saving writes the procedure with a generated comment, then diffs the selected
 * candidate IDs against those loaded at start, deleting dropped ones and inserting new ones.
 */
using System;
using System.Collections.Generic;
using telviRo.Application.Services.Interfaces;
using System.Data;
using System.Globalization;
using System.Linq;
using telviRo.Framework.Dynamic.Models;
using System.ComponentModel;
using telviRo.Domain;
using System.Collections.ObjectModel;

namespace telviRo.Application.ViewModels
{
    public class ProcedureHospitalNotificationViewModel : ProcedureBaseViewModel
    {
        #region Create Required Variables
        
        private ILookupService lookupService;
        private IVitalService vitalService;
        private ChartDetails chartDetails;
        /// <summary>
        /// Candidate rows already stored for this event and PRID when the view model was built;
        /// SaveProcedure compares the current selection against this snapshot.
        /// </summary>
        private DataTable allRegistryCandidateTable;
        private bool isHospCodeVisible;
        /// <summary>
        /// Key and value are the same name; RegisterLookups upper-cases the key for the list's name
        /// and the value for the lookup query.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>()
        {
            {LookupStringDeclarations.ALERTTYPE, LookupStringDeclarations.ALERTTYPE},
            {LookupStringDeclarations.POTENTIALREG, LookupStringDeclarations.POTENTIALREG},
            {LookupStringDeclarations.HOSPNOTIPROCODE, LookupStringDeclarations.HOSPNOTIPROCODE}
        };

        #endregion

        #region Constructor

        public ProcedureHospitalNotificationViewModel(ILookupService lookupService,
            IVitalService vitalService,
            ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            // Tables must exist before lookups and attached properties are registered, and the
            // procedure model must be in Tables before RegisterEvents casts it to DynamicModel.
            RegisterTables();
            RegisterLookups();
            RegisterAttachedLookup();
            RegisterEvents();
            ShowHideControls();
        }

        #endregion

        #region public Properties

        public bool IsHospCodeVisible
        {
            get
            {
                return isHospCodeVisible;
            }
            set
            {
                isHospCodeVisible = value;
                RaisePropertyChanged("IsHospCodeVisible");
            }
        }
       
        #endregion 

        #region public Methods

        /// <summary>
        /// The vitals row passed in supplies the EVENTID and DT copied onto the procedure, so it is
        /// expected to carry both before this runs.
        /// </summary>
        public override void SaveProcedure(object vitalsTable)
        {
            #region Save Record

            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as telviRo.Data.Repositories.TableRow;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.HospitalNotify;

            #region GenerateComment

            // User comments come first, then one space, then the generated text, so the space is
            // present even when the user wrote nothing.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] =
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString()
                + " " + CommentGenerator.GetHospitalNotifyComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES],
                TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE]);

            #endregion 

            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES,
                ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
            #endregion

            #region Cleanup potentialRegistry table

            // The current multi-selection, held as IDs joined by the delimiter; RemoveEmptyEntries
            // drops the empty piece after the trailing delimiter that GetAllRegCandidate adds.
            var regCandidate = TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE][ColumnStringDeclarations.ID].ToSafeString()
                .Split(new string[]{StringDeclarations.StringDelimiter}, StringSplitOptions.RemoveEmptyEntries);
            // PRID and EVENTID are copied onto the shared registry row after the procedure save,
            // so every delete and insert below carries the same event.
            TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE][ColumnStringDeclarations.PRID] =
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID];
            TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE][ColumnStringDeclarations.EVENTID] =
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];
            // Delete pass: each originally loaded row whose ID is no longer selected and that has
            // a registry-candidate key is removed. The single editable row is reused as the
            // carrier, with its key and ID overwritten before each call.
            allRegistryCandidateTable.Rows.Cast<DataRow>().ForEach(r =>
            {
                if(regCandidate.Where(n=>n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 &&
                    r[ColumnStringDeclarations.SQL_PR_REGISTRY_CANDIDATE_ID] != null)
                {
                    TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE][ColumnStringDeclarations.SQL_PR_REGISTRY_CANDIDATE_ID] =
                        r[ColumnStringDeclarations.SQL_PR_REGISTRY_CANDIDATE_ID];
                    TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE][ColumnStringDeclarations.ID] =
                        r[ColumnStringDeclarations.ID];
                    vitalService.DeletePotentialRegistry(TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE]);
                }
            });
            // Insert pass: each selected ID not found among the loaded rows is inserted with the
            // key cleared. Example: loaded {3,5}, selected {3,7}, so 5 is deleted, 7 inserted and
            // 3 left as is.
            regCandidate.ForEach(v =>
            {
                if(allRegistryCandidateTable.Rows.Cast<DataRow>().Where(r=>r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                {
                    TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE][ColumnStringDeclarations.ID] = v;
                    TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE][ColumnStringDeclarations.SQL_PR_REGISTRY_CANDIDATE_ID] = null;
                    vitalService.InsertPotentialRegistry(TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE]);
                }
            });

            #endregion

        }

        /// <summary>
        /// Discards edits on both editable rows and reports success unconditionally.
        /// </summary>
        public override bool RemoveProcedure()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE].RejectChanges();
            return true;
        }
        #endregion

        #region protected Methods

        /// <summary>
        /// Builds every table the screen binds to, keyed by table name. An eventid of 0 marks a new
        /// procedure, which is stamped with the current time.
        /// </summary>
        protected override void RegisterTables()
        {
            var prid = chartDetails.PRID;
            var eventid = chartDetails.SelectedEventId;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(eventid, chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prid;
            if (eventid == 0)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            // Accepted after PRID and DT are set, so those values are the row's accepted state.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();
            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();
            TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE] = vitalService.GetEditableRegistryCandidate(eventid, prid);
            TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE][ColumnStringDeclarations.PRID] = prid;
            TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE].AcceptChanges();
            allRegistryCandidateTable = vitalService.GetRegistryCandidate(eventid,prid);
            // Fills the multi-select ID column from the loaded candidates after the row was
            // accepted.
            TablesRequired[TableStringDeclarations.PR_REGISTRY_CANDIDATE][ColumnStringDeclarations.ID] = GetAllRegCandidate();
            // Runs last so every table registered above is exposed for binding.
            TablesRequired.ForEach(t =>
                {
                    Tables.AddTableProperty(t.Key, t.Value);
                });          
        }

        protected override void RegisterLookups()
        {
            lookupsRequired.ForEach(l =>
            {
                LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper())));
            });

            // Fixed list of notify methods; the blank first entry lets the user leave the method
            // unset.
            LookupsRequired.Add("HOSPNOTIFYMETHOD", new ObservableCollection<object>()
            {
                new LookupValue()
                {
                    Display = "",
                    Value = ""
                },
                new LookupValue(){
                    Display = "Radio",
                    Value = "Radio"
                },
                new LookupValue()
                {
                    Display = "Cellular",
                    Value = "Cellular"
                },
                new LookupValue()
                {
                    Display = "Phone",
                    Value = "Phone"
                }
            });

            // Crew IDs are added and the lookups published to Lookups only when a procedure row
            // was loaded; otherwise no lookup reaches Lookups.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
                LookupsRequired.ForEach(l =>
                {
                    Lookups.AddLookupsProperty(l.Key, l.Value);
                });
            }
        }      

        protected override void RegisterCommands()
        {
        }

        protected override void RegisterProperties()
        {
        }

        /// <summary>
        /// Each call ties a bound property to a lookup list and a column, e.g. ALERTTYPEVALUE pairs
        /// the ALERTTYPE list with FIELD1. RegisterEvents and OnAlertTypeValueChanged use the same
        /// property names, so they must stay in step.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            AddPropertyForComboBox(Tables,TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE",LookupStringDeclarations.CREWID,ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables,TableStringDeclarations.PR_PROCEDURES, "ALERTTYPEVALUE",LookupStringDeclarations.ALERTTYPE,ColumnStringDeclarations.FIELD1);
            AddPropertyForComboBox(Tables,TableStringDeclarations.PR_PROCEDURES, "HOSPNOTICODEVALUE",LookupStringDeclarations.HOSPNOTIPROCODE,ColumnStringDeclarations.NEMSIS3);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "HOSPNOTIFYMETHODVALUE", "HOSPNOTIFYMETHOD", ColumnStringDeclarations.FIELD3);
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_REGISTRY_CANDIDATE, "IDVALUE", LookupStringDeclarations.POTENTIALREG, ColumnStringDeclarations.ID);
        }

        #endregion
        
        #region private methods

        /// <summary>
        /// Removing before adding keeps one subscription if this runs more than once.
        /// </summary>
        protected void RegisterEvents()
        {
            RemoveWeakEventListener((DynamicModel)Tables[TableStringDeclarations.PR_PROCEDURES],
                new PropertyChangedEventHandler(OnAlertTypeValueChanged), "ALERTTYPEVALUE");
            AddWeakEventListener((DynamicModel)Tables[TableStringDeclarations.PR_PROCEDURES],
                new PropertyChangedEventHandler(OnAlertTypeValueChanged), "ALERTTYPEVALUE");
        }

        /// <summary>
        /// When the alert type changes, reads its potential_registry id from tb_hosp_alert, then
        /// that registry's name from tb_nhtsa_regcand. It returns early on a DBNull alert value or
        /// an id that is not numeric.
        /// </summary>
        private void OnAlertTypeValueChanged(object source, PropertyChangedEventArgs args)
        {
            var value = (LookupValue)((DynamicModel)Tables[TableStringDeclarations.PR_PROCEDURES])["ALERTTYPEVALUE"];
            if (value.Value.Equals(DBNull.Value)) { return; }
            string alertId;
            if (!TryGetNumericId(value.Value, out alertId)) { return; }
            // alertId is the normalized text from TryGetNumericId, not the raw lookup value.
            var potentialRegistry = lookupService.GetLookupFromQuery("select NAME as DISPLAY, potential_registry as VALUE from tb_hosp_alert where id=" + alertId)
                .FirstOrDefault();
            var registryModel = (DynamicModel)Tables[TableStringDeclarations.PR_REGISTRY_CANDIDATE];
            if (potentialRegistry.Value != null && !potentialRegistry.Value.Equals(DBNull.Value))
            {
                string registryId;
                if (!TryGetNumericId(potentialRegistry.Value, out registryId)) { return; }
                var regValue = lookupService.GetLookupFromQuery("select NAME as DISPLAY, id as VALUE from tb_nhtsa_regcand where id="+ registryId).FirstOrDefault();
                if (regValue != null && !regValue.Equals(DBNull.Value))
                {
                    // Replaces the whole candidate selection with the one registry, discarding any
                    // other IDs chosen before.
                    registryModel["IDVALUE"] = new object[] { regValue };
                }
            }
        }

        /// <summary>
        /// Accepts only an optional sign, digits and a decimal point under the invariant culture,
        /// and returns the parsed decimal as text. "12" gives "12", "-4" gives "-4" and "12.0"
        /// gives "12.0". "1,000", "1e3" and " 5" fail because thousands separators, exponents and
        /// leading spaces are not allowed.
        /// </summary>
        private static bool TryGetNumericId(object id, out string numericId)
        {
            decimal parsed;
            if (decimal.TryParse(Convert.ToString(id, CultureInfo.InvariantCulture),
                NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out parsed))
            {
                numericId = parsed.ToString(CultureInfo.InvariantCulture);
                return true;
            }
            numericId = null;
            return false;
        }

        /// <summary>
        /// Appends each row's ID followed by the delimiter, so a non-empty result always ends with
        /// the delimiter and an empty table yields an empty string.
        /// </summary>
        private string GetAllRegCandidate()
        {
            string regCandidate = string.Empty;
            foreach (DataRow r in allRegistryCandidateTable.Rows)
            {
                regCandidate += r[ColumnStringDeclarations.ID].ToSafeString() + StringDeclarations.StringDelimiter;
            }
            return regCandidate;
        }

        /// <summary>
        /// Shows the hospital-code control only when the services flag is exactly "1" and the code
        /// lookup holds more than one entry; a list with a single entry hides it.
        /// </summary>
        private void ShowHideControls()
        {
            if (TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" &&
                lookupService.GetLookupFor(LookupStringDeclarations.HOSPNOTIPROCODE).Count() > 1)
            {
                IsHospCodeVisible = true;
            }
            else
            {
                IsHospCodeVisible = false;
            }
        }

        #endregion   
    }
}
