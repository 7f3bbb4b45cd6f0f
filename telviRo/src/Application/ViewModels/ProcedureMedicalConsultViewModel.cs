/*
 * Loads one medical-consult procedure row plus the services settings row, builds its lookup lists
 * and exposes both as dynamic properties for the view to bind to. The constructor's order matters:
 * tables first, then lookups, then restoring the "other MD" selection from FIELD4, then
 * properties, combo bindings, commands and control visibility, since each step reads what the
 * earlier ones filled in. Choosing an MD writes its id to FIELD4 and a display text built from the
 * MD table to FIELD1. SaveProcedure copies time and event from the vitals row, builds the comment
 * and saves the row; RemoveProcedure reverts unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.ViewModels
{
    public class ProcedureMedicalConsultViewModel : ProcedureBaseViewModel
    {
        ILookupService lookupService;
        IVitalService vitalService;
        ChartDetails chartDetails;
        bool isOtherMdVisible;
        bool isMedConsultCodeVisible;
        LookupValue mdComboValue;

        /// <summary>
        /// Each key maps to the same lookup name; RegisterLookups upper-cases both the key and the
        /// name before use.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>()
                                                                    {
                                                                    { LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.SUCCESSFUL },
                                                                    { LookupStringDeclarations.MDCONSULTMETHOD,LookupStringDeclarations.MDCONSULTMETHOD},
                                                                    { LookupStringDeclarations.MD,LookupStringDeclarations.MD},
                                                                    { LookupStringDeclarations.FACILITY, LookupStringDeclarations.FACILITY},
                                                                    { LookupStringDeclarations.MEDPRCODE, LookupStringDeclarations.MEDPRCODE },
                                                                    };
    
        public ProcedureMedicalConsultViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;

            RegisterTables();
            RegisterLookups();
           
            // The other-MD section starts visible only when the loaded procedure already has a
            // FIELD4 value, so this must run after RegisterTables has loaded the row.
            isOtherMdVisible = string.IsNullOrEmpty(Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).GetValue<string>(ColumnStringDeclarations.FIELD4).ToSafeString()) ? false : true;
            if (isOtherMdVisible)
            {
                // Needs RegisterLookups to have run first, because the MD list is read from
                // LookupsRequired under the literal key "MD".
                SetMdComboSelectedItemIfExist(LookupsRequired["MD"]);
            }

            // RegisterProperties reads the FACILITY lookup, which RegisterLookups only publishes
            // when the procedure row exists.
            RegisterProperties();
            RegisterAttachedLookup();
            RegisterCommands();
            ShowHideControls();

        }

        public bool IsMedConsultCodeVisible
        {
            get { return isMedConsultCodeVisible; }
            set
            {
                isMedConsultCodeVisible = value;
                RaisePropertyChanged("IsMedConsultCodeVisible");
            }
        }

        public LookupValue MDComboValue
        {
            get
            {
                return mdComboValue;
            }
            set
            {
                mdComboValue = value;
                RaisePropertyChanged("MDComboValue");
                // FIELD4 gets the selected id, or null when the selection's string form is empty.
                // FIELD1 is then rebuilt from the new selection so the id and the display text
                // stay in step.
                Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<string>(ColumnStringDeclarations.FIELD4, !string.IsNullOrEmpty(MDComboValue.ToSafeString()) ? MDComboValue.Value.ToSafeString() : null);
                Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).SetValue<string>(ColumnStringDeclarations.FIELD1, SetMDValue());
            }
        }

        /// <summary>
        /// Builds the MD display text from the name and number of the chosen MD. For example, name
        /// X and number 42 give "X, MD 42", no name with 42 gives "MD 42", and a name alone stays
        /// as it is. Null is returned when both are empty or nothing is selected.
        /// </summary>
        private string SetMDValue()
        {

            var dynamicValue = this.MDComboValue != null ? this.MDComboValue.Value.ToSafeString() : string.Empty;
            var mdnumber = string.Empty;
            var mdname = string.Empty;
            if (!string.IsNullOrEmpty(dynamicValue))
            {
                // Reads the MD's row from TB_COMMAND_MDS by matching its ID column to the selected
                // lookup value.
                var selectedMDId = vitalService.GetTableRow(TableStringDeclarations.TB_COMMAND_MDS, new Dictionary<string, object> { { "ID", this.MDComboValue.Value } });
                mdnumber = selectedMDId["MD_NUMBER"].ToSafeString();
                mdname = selectedMDId["NAME"].ToSafeString();
            }
            bool isMDNumberEmpty = string.IsNullOrEmpty(mdnumber);
            dynamicValue = !string.IsNullOrEmpty(mdname) ? mdname + (!isMDNumberEmpty ? ", MD " + mdnumber : string.Empty) : (!isMDNumberEmpty ? "MD " + mdnumber : string.Empty);
            
            return !string.IsNullOrEmpty(dynamicValue) ? dynamicValue : null;
         }

        public override void SaveProcedure(object vitalsTable)
        {
            // The vitals row comes in as an object and is stored as a TableRow. Its DT and EVENTID
            // are copied so the procedure is saved against the same time and event.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Medical_Consult;
            // When the other-doctor section is hidden, the doctor id and text are cleared so a doctor picked
            // earlier is not saved.
            if (!IsOtherMdVisible)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = null;
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = null;
            }
            // Runs after the FIELD4/FIELD1 clearing above, so the generated consult text reflects
            // what is actually saved. It is appended to the user's comments after a single space.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString()+" "+ CommentGenerator.GetMDConsultComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES]);
            // The SQL procedures id column is passed for both id arguments of SaveVitals.
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
        }

        public override bool RemoveProcedure()
        {
            // Reverts the row to the state accepted at the end of RegisterTables, so PRID and a
            // default DT set there are kept.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            return true;
        }

        protected override void RegisterTables()
        {
            decimal prid = chartDetails.PRID;
            decimal eventid = chartDetails.SelectedEventId;
            // An event id of zero marks a new entry, which gets the current time as its DT.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(eventid, chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prid;
            if (eventid == decimal.Zero)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            // Accepting here makes the PRID and DT defaults the baseline, so RemoveProcedure does
            // not undo them.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();
            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();
            // Every required table is published on Tables so the view and the helpers below can
            // reach it by name.
            TablesRequired.ForEach(t => Tables.AddTableProperty(t.Key, t.Value));
        }

        protected override void RegisterLookups()
        {
            // Each lookup is fetched by name and wrapped in an ObservableCollection so bound combo
            // boxes can see changes.
            lookupsRequired.ForEach(l => LookupsRequired.Add (l.Key.ToUpper(),new ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper()))));
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                // The crew lookup, and the publishing of all lookups onto Lookups, only happen
                // when a procedure row was loaded.
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
                LookupsRequired.ForEach(l => (Lookups as IDynamicModel).AddLookupsProperty(l.Key, l.Value));
            }
        }
        protected override void RegisterCommands()
        {
            // The command's parameter is the view model itself, which the toggle handler flips.
            CommandsRequired = new Dictionary<string, ICommand>
            {
                { 
                 "ToggleMedicalConsultCommand",new RelayCommand<ProcedureMedicalConsultViewModel>((o) => { ToggleMedicalConsultCommand(o); }) 
                }
            };
            if (CommandsRequired != null)
            {
                CommandsRequired.Keys.ForEach(k =>
                {
                    // Exposes each command as a dynamic property whose getter and setter read and
                    // write this dictionary.
                    Commands.Property(k, () => CommandsRequired[k], (c) => CommandsRequired[k] = c);
                });
            }
        }
        private void ToggleMedicalConsultCommand(ProcedureMedicalConsultViewModel model)
        {
            // Hiding the section does not clear FIELD4 or FIELD1 here; SaveProcedure clears them
            // when saving while hidden. Showing it again re-selects the MD stored in FIELD4.
            model.IsOtherMdVisible = !model.IsOtherMdVisible;
            if (model.IsOtherMdVisible)
            {
                SetMdComboSelectedItemIfExist(LookupsRequired["MD"]);
            }
        }
        protected override void RegisterProperties()
        {
            // The facility control is shown only when the FACILITY lookup was published and has at
            // least one entry. The check runs on every read of the property.
            Func<bool> isControlVisble = () => (Lookups[LookupStringDeclarations.FACILITY] != null && LookupsRequired[LookupStringDeclarations.FACILITY].Count > 0 );
            this.Properties.Property("IsFacilityVisible", () => isControlVisble.Invoke(), null);
        }
        protected override void RegisterAttachedLookup()
        { 
            // Binds each combo to a procedure column through a lookup: crew to ID, success to S,
            // code to NEMSIS3, consult method to FIELD3 and facility to FIELD2.
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "SUCCESSFULVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.S);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "MEDCODEVALUE", LookupStringDeclarations.MEDPRCODE, ColumnStringDeclarations.NEMSIS3);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "MDCONSULTMETHODVALUE", LookupStringDeclarations.MDCONSULTMETHOD, ColumnStringDeclarations.FIELD3);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "FACILITYVALUE", LookupStringDeclarations.FACILITY, ColumnStringDeclarations.FIELD2);
        }

        public bool IsOtherMdVisible
        {
            get
            {
                return isOtherMdVisible;
            }
            set
            {
                isOtherMdVisible = value;
                RaisePropertyChanged("IsOtherMdVisible");
            }
        }

        internal void SetMdComboSelectedItemIfExist(ObservableCollection<object> lookupValues)
        {
            var procFIELD4Val = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).GetValue<string>(ColumnStringDeclarations.FIELD4).ToSafeString();
            // Matches on the string form of each lookup Value against FIELD4, and the first match
            // wins if there are duplicates. No match yields null, which clears FIELD4 through the
            // MDComboValue setter. The cast throws if an item is not a LookupValue.
            var selectedMDComboValue = lookupValues.Cast<LookupValue>().Where((f) => f.Value.ToSafeString().Equals(procFIELD4Val)).FirstOrDefault();
            MDComboValue = selectedMDComboValue;
        }
        private void ShowHideControls()
        {
            var showPG8Procedures = TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString();

            // The code field is shown only when the services flag is exactly "1" and the MEDPRCODE
            // lookup has more than one entry. The lookup is fetched again here rather than read
            // from LookupsRequired.
            if (showPG8Procedures == "1" && lookupService.GetLookupFor(LookupStringDeclarations.MEDPRCODE).Count() > 1)
            { IsMedConsultCodeVisible = true; }
            else
            { IsMedConsultCodeVisible = false; }
        }
    }
}
