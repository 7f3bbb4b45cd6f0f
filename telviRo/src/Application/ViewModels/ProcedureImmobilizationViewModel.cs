/*
 * Loads and saves one immobilization procedure for the chart's selected event and PRID. The
 * constructor pulls editable rows for the procedure, complications, sites, assessments and
 * services from the vital service, then registers lookups, checkbox properties and combo or
 * multi-select bindings on them, so the steps must run in the order shown. SaveProcedure writes
 * the procedure row first and then compares the selected site and assessment IDs with the rows
 * loaded at construction, deleting dropped ones and inserting new ones. FIELD3 holds
 * semicolon-separated actions while editing and is switched to commas only for the save.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;

namespace telviRo.Application.ViewModels
{
    public class ProcedureImmobilizationViewModel : ProcedureBaseViewModel
    {
        #region Private Constants

        /// <summary>
        /// Complication value returned by GetComplicationDefaultValue when the services setting
        /// PR_COMPLICATION_DEFAULT equals 1.
        /// </summary>
        private const int COMPVALUE = 4500;

        #endregion Private Constants

        #region Private Members

        private ILookupService lookupService;
        private IVitalService vitalService;
        private ChartDetails chartDetails;
        /// <summary>
        /// Scratch buffer that GetFilteredComplication resets and rebuilds on every call.
        /// </summary>
        private string filterComplications = string.Empty;
        /// <summary>
        /// Complication rows as loaded in RegisterTables; GetFilteredComplication reads this same
        /// snapshot both at load and during save.
        /// </summary>
        private DataTable allComplicationsTable;
        /// <summary>
        /// Site rows as stored when the view model was built; SaveProcedure uses them as the
        /// baseline for deciding which sites to delete or insert.
        /// </summary>
        private DataTable allSiteTable;
        private DataTable allAssessmentTable;
        private bool isImmobilizationCodeVisible;
        /// <summary>
        /// Each key maps to the same name; RegisterLookups upper-cases both, so the published
        /// lookup key and the requested lookup name always match.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>()
        {
                { LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS },
                { LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE },
                { LookupStringDeclarations.IMMOBSITE, LookupStringDeclarations.IMMOBSITE },
                { LookupStringDeclarations.IMMOBASSESSMENT, LookupStringDeclarations.IMMOBASSESSMENT },
                { LookupStringDeclarations.IMMOBACTIONS, LookupStringDeclarations.IMMOBACTIONS },
                { LookupStringDeclarations.IMMOBILIZATIONACTION, LookupStringDeclarations.IMMOBILIZATIONACTION },
                { LookupStringDeclarations.IMMOBILIZATIONPROCODE, LookupStringDeclarations.IMMOBILIZATIONPROCODE }
        };

        #endregion Private Members

        #region Constructor

        public ProcedureImmobilizationViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            // Tables must come first: RegisterLookups reads the procedure row's PRID, the attached
            // bindings need both tables and lookups, and ShowHideControls reads the SERVICES row.
            this.RegisterTables();
            this.RegisterLookups();
            this.RegisterProperties();
            this.RegisterAttachedLookup();
            this.ShowHideControls();
            
            // The SelectedAction setter only pushes to ACTIONVALUE while this flag is true; it is
            // lowered around the initial fill so loading the current actions is not treated as a
            // user edit.
            this.isNeedToChangeProperty = false;
            this.SelectedAction.AddRange((Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).GetValue<System.Collections.IEnumerable>("ACTIONVALUE")) as IEnumerable<object>);
            this.isNeedToChangeProperty = true;
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged.
        /// </summary>
        public bool IsImmobilizationCodeVisible
        {
            get
            {
                return isImmobilizationCodeVisible;
            }
            set
            {
                isImmobilizationCodeVisible = value;
                RaisePropertyChanged("IsImmobilizationCodeVisible");
            }
        }
        /// <summary>
        /// Order matters: FIELD3 is switched to commas and an empty complication gets its default
        /// before the procedure row is saved, and PRID and EVENTID are read from the procedure row
        /// only after that save.
        /// </summary>
        public override void SaveProcedure(object vitalsTable)
        {
            this.SetImmobilizationActionValue();
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
                  TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetComplicationDefaultValue();
            

            // vitalsTable must be a TableRow, because the next lines take EVENTID and DT from it.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Immobilization;
            // The stored comment is the user's own text, a space, then text generated from the
            // procedure, complication, site and assessment rows.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " " + CommentGenerator.GetImmobilizationComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS], TablesRequired[TableStringDeclarations.PR_IMMOB_SITE], TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT]);
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
            // Turns the commas written for the save back into semicolons, so the in-memory row
            // keeps its editing format.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString().Replace(",", ";");
            // The complication list comes from allComplicationsTable rows whose MEDFIELD is "p",
            // split on the delimiter with empty pieces dropped.
            string[] compilationArray = GetFilteredComplication("p").Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            base.SaveComplicationsDetails(compilationArray, allComplicationsTable, vitalService);

            // GetAllSite and the multi-select store IDs each followed by the delimiter, so
            // RemoveEmptyEntries drops the trailing empty piece; two IDs give two entries, and an
            // empty string gives none.
            string[] sites = TablesRequired[TableStringDeclarations.PR_IMMOB_SITE][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            TablesRequired[TableStringDeclarations.PR_IMMOB_SITE][ColumnStringDeclarations.PRID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID];
            TablesRequired[TableStringDeclarations.PR_IMMOB_SITE][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];
            // Delete pass: any originally loaded site whose ID is no longer selected and which has
            // a stored key is loaded into the shared edit row and deleted. The single row is
            // overwritten on each iteration, so every call sees only that site's key and ID.
            allSiteTable.Rows.Cast<DataRow>().ForEach(r =>
            {
                if (sites.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0
                              && r[ColumnStringDeclarations.SQL_PR_IMMOB_SITE_ID] != null)
                {
                    TablesRequired[TableStringDeclarations.PR_IMMOB_SITE][ColumnStringDeclarations.SQL_PR_IMMOB_SITE_ID] = r[ColumnStringDeclarations.SQL_PR_IMMOB_SITE_ID];
                    TablesRequired[TableStringDeclarations.PR_IMMOB_SITE][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                    vitalService.DeleteImmobilizationSite(TablesRequired[TableStringDeclarations.PR_IMMOB_SITE]);
                }
            });

            // Insert pass: a selected ID that was not among the loaded rows is inserted with a
            // null key. For example, loaded {A, B} and selected {B, C} deletes A, inserts C and
            // leaves B alone.
            sites.ForEach(v =>
            {
                if (allSiteTable.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                {
                    TablesRequired[TableStringDeclarations.PR_IMMOB_SITE][ColumnStringDeclarations.ID] = v;
                    TablesRequired[TableStringDeclarations.PR_IMMOB_SITE][ColumnStringDeclarations.SQL_PR_IMMOB_SITE_ID] = null;
                    vitalService.InsertImmobilizationSite(TablesRequired[TableStringDeclarations.PR_IMMOB_SITE]);
                }
            });

            // Assessments are reconciled exactly like sites: split the selection, stamp PRID and
            // EVENTID, delete the dropped rows, then insert the new ones.
            string[] assessments = TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT][ColumnStringDeclarations.PRID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID];
            TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];
          
            allAssessmentTable.Rows.Cast<DataRow>().ForEach(r =>
            {
                if (assessments.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0
                              && r[ColumnStringDeclarations.SQL_PR_IMMOB_ASSESSMENT_ID] != null)
                {
                    TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT][ColumnStringDeclarations.SQL_PR_IMMOB_ASSESSMENT_ID] = r[ColumnStringDeclarations.SQL_PR_IMMOB_ASSESSMENT_ID];
                    TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                    vitalService.DeleteImmobilizationAssessment(TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT]);
                }
            });

            assessments.ForEach(v =>
            {
                if (allAssessmentTable.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                {
                    TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT][ColumnStringDeclarations.ID] = v;
                    TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT][ColumnStringDeclarations.SQL_PR_IMMOB_ASSESSMENT_ID] = null;
                    vitalService.InsertImmobilizationAssessment(TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT]);
                }
            });
        }
        /// <summary>
        /// Calls RejectChanges on the four edited rows, leaving SERVICES untouched, and always
        /// reports success.
        /// </summary>
        public override bool RemoveProcedure()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_IMMOB_SITE].RejectChanges();
            return true;
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Each row is assigned PRID and then AcceptChanges is called, so the assigned key is part
        /// of that row's baseline.
        /// </summary>
        protected override void RegisterTables()
        {
            decimal PRID = chartDetails.PRID;
            decimal EventID = chartDetails.SelectedEventId;
            // SERVICES is reassigned from vitalService.Services further down, and the later value
            // is the one that ShowHideControls and GetComplicationDefaultValue read.
            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());

            TablesRequired[TableStringDeclarations.PR_IMMOB_SITE] = vitalService.GetEditableImmobilizationSite(EventID, PRID);
            TablesRequired[TableStringDeclarations.PR_IMMOB_SITE][ColumnStringDeclarations.PRID] = PRID;
            TablesRequired[TableStringDeclarations.PR_IMMOB_SITE].AcceptChanges();

            allSiteTable = vitalService.GetImmobilizationSite(EventID, PRID);
            // allSiteTable must be loaded before this, because GetAllSite joins its ID column;
            // with no rows the selection is an empty string.
            TablesRequired[TableStringDeclarations.PR_IMMOB_SITE][ColumnStringDeclarations.ID] = GetAllSite();

            TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT] = vitalService.GetEditableImmobilizationAssessment(EventID, PRID);
            TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT][ColumnStringDeclarations.PRID] = PRID;
            TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT].AcceptChanges();

            allAssessmentTable = vitalService.GetImmobilizationAssessment(EventID, PRID);
            TablesRequired[TableStringDeclarations.PR_IMMOB_ASSESSMENT][ColumnStringDeclarations.ID] = GetAllAssessment();

            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(EventID, chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = PRID;
            // An EventID of 0 is treated as a new event, so the procedure time defaults to now;
            // otherwise the stored DT is kept.
            if (EventID == 0)
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            // Stored actions use commas; they become semicolons here, before AcceptChanges, so the
            // conversion is not counted as a change.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES]["FIELD3"] = TablesRequired[TableStringDeclarations.PR_PROCEDURES]["FIELD3"].ToSafeString().Replace(",", ";");
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = vitalService.GetEditableComplications(EventID, PRID, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = PRID;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();
            // Must be loaded before GetFilteredComplication runs; while the table is null, that
            // method returns an empty string.
            allComplicationsTable = vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);
            string value = GetFilteredComplication("p");
            // With no stored "p" complications, the default applies: "4500" if the services
            // setting is 1, otherwise an empty value.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = string.IsNullOrEmpty(value) ? GetComplicationDefaultValue() : value;

            // Every row in TablesRequired is published through Tables under its own key, so
            // bindings can reach it.
            TablesRequired.ForEach(t =>
            {
                Tables.AddTableProperty(t.Key, t.Value);
            });
        }
        /// <summary>
        /// Besides the declared lookups, this adds a fixed OPTION list of blank, Applied and
        /// Assessed, which is bound to FIELD1 in RegisterAttachedLookup.
        /// </summary>
        protected override void RegisterLookups()
        {
            lookupsRequired.ForEach(l =>
            {
                LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper())));
            });
            LookupsRequired.Add("OPTION", new ObservableCollection<object>()
                {
                    new LookupValue()
                    {
                        Display = "",
                        Value = null
                    },
                    new LookupValue()
                    {
                        Display = "Applied",
                        Value = "Applied"
                    },
                    new LookupValue()
                    {
                        Display = "Assessed",
                        Value = "Assessed"
                    }
                });
            // The CREWID and AUTHORIZATION lookups are built, and all lookups are published to
            // Lookups, only when a procedure row was loaded.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
                
                // Authorization choices start with a blank entry, then the entries filtered by the
                // procedure's PRID, then every row from TB_PRPROCEDURE_AUTH sorted by name.
                LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object>(){new LookupValue()
                        {
                            Display = "",
                            Value = null
                        }});
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));

                LookupsRequired.ForEach(l =>
                {
                    Lookups.AddLookupsProperty(l.Key, l.Value);
                });
            }
        }

        protected override void RegisterCommands()
        {
        }
        /// <summary>
        /// The setter writes the new collection into the procedure model's ACTIONVALUE only while
        /// isNeedToChangeProperty is true, and it always raises the change.
        /// </summary>
        public ObservableCollection<object> SelectedAction
        {
            get
            {
                return selectedAction;
            }
            set
            {
                selectedAction = value;
                if (isNeedToChangeProperty)
                    Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<System.Collections.IEnumerable>("ACTIONVALUE", selectedAction);
                RaisePropertyChanged("SelectedAction");
            }
        }
        /// <summary>
        /// Each checkbox property is backed by a PR_PROCEDURES column of the same name. A box reads
        /// as checked when that column is not empty. Checking it stores the column name as the
        /// value, and unchecking it stores null. For example, IsKedChecked = true sets column KED
        /// to "KED".
        /// </summary>
        protected override void RegisterProperties()
        {
            Func<string, bool> isControlChecked = c1 => 
            {
                return !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][c1].ToSafeString());
            };
            Func<bool, string, bool> setActionValue = (s1, s2) => 
            {
                if (s1)
                    Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue(s2, s2);
                else Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<string>(s2, null);
                // The result carries no information; the setter lambda always returns true.
                return true;
            };

            Properties.Property<bool>("IsLbbChecked", () => isControlChecked("LBB"), s => setActionValue(s, "LBB"));
            Properties.Property<bool>("IsPidChecked", () => isControlChecked("PID"), s => setActionValue(s, "PID"));
            Properties.Property<bool>("IsCidChecked", () => isControlChecked("CID"), s => setActionValue(s, "CID"));
            Properties.Property<bool>("IsTractionChecked", () => isControlChecked("Traction"), s => setActionValue(s, "Traction"));
            Properties.Property<bool>("IsCollarChecked", () => isControlChecked("Collar"), s => setActionValue(s, "Collar"));
            Properties.Property<bool>("IsSplintChecked", () => isControlChecked("Splint"), s => setActionValue(s, "Splint"));
            Properties.Property<bool>("IsKedChecked", () => isControlChecked("KED"), s => setActionValue(s, "KED"));
            Properties.Property<bool>("IsMastChecked", () => isControlChecked("MAST"), s => setActionValue(s, "MAST"));
            Properties.Property<bool>("IsSbbChecked", () => isControlChecked("SBB"), s => setActionValue(s, "SBB"));
            Properties.Property<bool>("IsMastInfChecked", () => isControlChecked("MAST_I"), s => setActionValue(s, "MAST_I"));
            Properties.Property<bool>("IsSpineChecked", () => isControlChecked("Spine"), s => setActionValue(s, "Spine"));
            Properties.Property<bool>("IsRestraintsChecked", () => isControlChecked("Restraints"), s => setActionValue(s, "Restraints"));
            Properties.Property<bool>("IsPharmalogicalChecked", () => isControlChecked("Pharmalogical"), s => setActionValue(s, "Pharmalogical"));
        }
        /// <summary>
        /// Runs after tables and lookups exist, since every binding names a table in Tables and a
        /// key in LookupsRequired.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            // When FIELD3 changes, OnChangedAction rebuilds SelectedAction so that it follows the
            // ACTIONVALUE selection bound to FIELD3 below.
            AddWeakEventListener(TablesRequired[TableStringDeclarations.PR_PROCEDURES], new System.ComponentModel.PropertyChangedEventHandler(OnChangedAction), "FIELD3");
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "IMMOBILIZATIONCODEVALUE", LookupStringDeclarations.IMMOBILIZATIONPROCODE, ColumnStringDeclarations.NEMSIS3);
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);

            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "OPTIONVALUE", "OPTION", ColumnStringDeclarations.FIELD1);
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_IMMOB_SITE, "SITEVALUE", LookupStringDeclarations.IMMOBSITE, ColumnStringDeclarations.ID);
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_IMMOB_ASSESSMENT, "ASSESSMENTVALUE", LookupStringDeclarations.IMMOBASSESSMENT, ColumnStringDeclarations.ID);
            // ACTIONVALUE is the multi-select view over FIELD3, the column holding the
            // semicolon-separated actions.
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROCEDURES, "ACTIONVALUE", LookupStringDeclarations.IMMOBILIZATIONACTION, ColumnStringDeclarations.FIELD3);
        }

        #endregion Protected Methods

        #region Private Methods
        private ObservableCollection<object> selectedAction = new ObservableCollection<object>();
        private bool isNeedToChangeProperty = true;
        /// <summary>
        /// Replaces the contents of SelectedAction with the current ACTIONVALUE items; the flag is
        /// lowered so this sync does not write the same items back.
        /// </summary>
        private void OnChangedAction(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            this.isNeedToChangeProperty = false;
            SelectedAction.Clear();
            this.SelectedAction.AddRange((Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).GetValue<System.Collections.IEnumerable>("ACTIONVALUE")) as IEnumerable<object>);
            this.isNeedToChangeProperty = true;
        }
        /// <summary>
        /// Converts the editing separator back to the comma form before saving; SaveProcedure
        /// restores semicolons after the save.
        /// </summary>
        private void SetImmobilizationActionValue()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString().Replace(";", ",");
        }
        /// <summary>
        /// The code selector shows only when the services flag SHOW_PG8_V3_PROCEDURES is exactly
        /// "1" and the code lookup has more than one entry; any other value hides it.
        /// </summary>
        private void ShowHideControls()
        {
            if (TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" && lookupService.GetLookupFor(LookupStringDeclarations.IMMOBILIZATIONPROCODE).Count() > 1)
                IsImmobilizationCodeVisible = true;
            else
                IsImmobilizationCodeVisible = false;
        }
        /// <summary>
        /// Appends every loaded site ID followed by the delimiter, so the result always ends with a
        /// delimiter unless there are no rows.
        /// </summary>
        private string GetAllSite()
        {
            StringBuilder Sites = new StringBuilder();
            foreach (DataRow row in allSiteTable.Rows)
            {
                Sites.Append(row[ColumnStringDeclarations.ID].ToSafeString());
                Sites.Append(StringDeclarations.StringDelimiter);
            }
            return Sites.ToString();
        }
        /// <summary>
        /// Builds the assessment string the same way from allAssessmentTable, including the
        /// trailing delimiter.
        /// </summary>
        private string GetAllAssessment()
        {
            StringBuilder Assessments = new StringBuilder();
            foreach (DataRow row in allAssessmentTable.Rows)
            {
                Assessments.Append(row[ColumnStringDeclarations.ID].ToSafeString());
                Assessments.Append(StringDeclarations.StringDelimiter);
            }
            return Assessments.ToString();
        }
        /// <summary>
        /// Keeps only complication rows whose MEDFIELD equals medField exactly and returns them in
        /// the same delimiter-terminated form; a null table or null medField gives an empty string.
        /// </summary>
        private string GetFilteredComplication(string medField)
        {
            filterComplications = string.Empty;
            if (allComplicationsTable != null && medField != null)
            {
                foreach (DataRow row in allComplicationsTable.Rows)
                {
                    if (row[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                        filterComplications += row[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }
            return filterComplications;
        }
        /// <summary>
        /// An empty setting counts as 0, and any other value is converted to an integer, so only 1
        /// returns COMPVALUE as text. For example, "1" gives "4500", while "2" or an empty setting
        /// gives an empty string.
        /// </summary>
        private string GetComplicationDefaultValue()
        {
            string compValue = string.Empty;
            var compDefault = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            if ((string.IsNullOrEmpty(compDefault.ToSafeString()) ? 0 : Convert.ToInt32(compDefault) == 1 ? 1 : 0) > 0)
            {
                compValue = COMPVALUE.ToSafeString();
            }
            return compValue;
        }
        #endregion Private Methods
    }

}
