/*
 * Loads four editable rows through the vital service when built: the procedure, its complications,
 * the blood product unit and the services settings. It registers them, and the lookups and combo
 * bindings over them, with the base view model. TablesRequired is the shared state: RegisterTables
 * fills it, and every later step reads it, so RegisterTables must run first. SaveProcedure takes
 * the event id and time from the vitals row passed in. It saves the procedure first, then its
 * complications, then the unit under the procedure's event. RemoveProcedure returns the three
 * editable rows to their loaded state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Records one blood administration on the open chart: a PR_PROCEDURES row (crew, success,
    /// attempts, response), its complications and the PR_BLOOD_PRODUCTS row of the unit given
    /// (verification and witnesses, consent, cross match, blood type and product, site, times,
    /// volume). The blood product row is tied to the procedure by its event (ACTION_SEQ) and is not
    /// a prior-to-arrival one (PTA 0).
    /// </summary>
    public class ProcedureBloodAdministrationViewModel : ProcedureBaseViewModel
    {
        /// <summary>
        /// Complication code used as the default, written as the text "4500" by
        /// GetComplicationDefaultValue only when the services row's PR_COMPLICATION_DEFAULT is "1".
        /// </summary>
        private const int COMPVALUE = 4500;
        /// <summary>
        /// Column of PR_BLOOD_PRODUCTS that SaveProcedure fills with the procedure's event id.
        /// </summary>
        private const string ActionSeqColumn = "ACTION_SEQ";
        private ILookupService lookupService;
        private IVitalService vitalService;
        private ChartDetails chartDetails;
        /// <summary>
        /// Complication rows of the selected event and PRID, loaded in RegisterTables and filtered
        /// by MEDFIELD both to prefill the field and to choose what SaveProcedure saves.
        /// </summary>
        private DataTable allComplicationsTable;
        /// <summary>
        /// Scratch buffer that GetFilteredComplication rebuilds from empty on each call.
        /// </summary>
        private string filterComplications = string.Empty;
        private bool isWitnessVisible;
        private bool isUnitCompleted;

        /// <summary>
        /// Key and value are the same name; RegisterLookups upper-cases the key as the lookup's
        /// name and the value as what it asks the lookup service for.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string> {
            { LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS },
            { LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE },
            { LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.SUCCESSFUL },
            { LookupStringDeclarations.YESNO, LookupStringDeclarations.YESNO },
            { LookupStringDeclarations.BLOODTYPE, LookupStringDeclarations.BLOODTYPE },
            { LookupStringDeclarations.BLOODPRODUCT, LookupStringDeclarations.BLOODPRODUCT },
            { LookupStringDeclarations.CLINICALINDICATOR, LookupStringDeclarations.CLINICALINDICATOR },
            { LookupStringDeclarations.TRANSFUSIONBY, LookupStringDeclarations.TRANSFUSIONBY },
            { LookupStringDeclarations.TRANSFUSIONORDER, LookupStringDeclarations.TRANSFUSIONORDER }
        };

        /// <summary>
        /// The order is required: RegisterLookups checks the procedure row, and ShowHideWitness and
        /// the unit flag read the blood product row, so RegisterTables must come first.
        /// </summary>
        public ProcedureBloodAdministrationViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            RegisterTables();
            RegisterLookups();
            RegisterAttachedLookup();
            // When PT_VERIFIED of the loaded unit is not "1", this also nulls both witness columns
            // after the row was accepted.
            ShowHideWitness();
            // Sets the field, not IsUnitCompleted, so the loaded UNIT_COMPLETE is not written
            // back; only "1" reads as true, and null or any other value reads as false.
            this.isUnitCompleted = TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.UNIT_COMPLETE].ToSafeString() == "1";
            // The witness fields follow whether the patient was verified.
            AddWeakEventListener(TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS], (s, e) => ShowHideWitness(), ColumnStringDeclarations.PT_VERIFIED);
        }

        /// <summary>
        /// Gets or sets whether the witness fields are shown (the patient was verified).
        /// </summary>
        public bool IsWitnessVisible
        {
            get { return isWitnessVisible; }
            set
            {
                isWitnessVisible = value;
                RaisePropertyChanged("IsWitnessVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the unit was given in full; kept in UNIT_COMPLETE as 1 or 0.
        /// </summary>
        public bool IsUnitCompleted
        {
            get { return isUnitCompleted; }
            set
            {
                isUnitCompleted = value;
                // The flag reaches the row only through this setter, stored as 1 or 0.
                TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.UNIT_COMPLETE] = value ? 1 : 0;
                RaisePropertyChanged("IsUnitCompleted");
            }
        }

        /// <summary>
        /// Fills and saves the procedure row, then its complications, then the unit; the unit's
        /// PRID and ACTION_SEQ are copied from the procedure row, so the procedure must be complete
        /// before the unit is written.
        /// </summary>
        public override void SaveProcedure(object vitalsTable)
        {
            // Fills the default complication only when the user left the field empty.
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                // If the services flag is not "1", the default is empty and the field stays empty.
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetComplicationDefaultValue();
            }

            // The vitals row passed in supplies the event id and time.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            // The event id copied here becomes the unit's ACTION_SEQ further down.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.BloodAdministration;
            // The saved comment is the user's text, one space, then the generated blood product
            // summary.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " "
                                                                                                + CommentGenerator.GetBloodProductComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS], TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS], StringDeclarations.BloodAdministration);
            // The procedure row is saved with its SQL id column given as both key arguments.
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

            // For rows with MEDFIELD "p" and COMPLICATION 12 and 15, the filter returns "12",
            // delimiter, "15", delimiter; RemoveEmptyEntries drops the empty piece after the last
            // delimiter, leaving 12 and 15.
            var filteredComplications = GetFilteredComplication("p").Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            SaveComplicationsDetails(filteredComplications, allComplicationsTable, vitalService);

            // The unit given is kept under the procedure's event.
            TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.PRID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID];
            TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.PTA] = 0;
            // RegisterTables finds the unit again by this same event id when a chart is reopened
            // without a Seq.
            TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS][ActionSeqColumn] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS], TableStringDeclarations.PR_BLOOD_PRODUCTS, ColumnStringDeclarations.SQL_PR_BLOOD_PRODUCTS_ID, ColumnStringDeclarations.SQL_PR_BLOOD_PRODUCTS_ID);
        }

        /// <summary>
        /// Rolls the editable rows back to the state accepted in RegisterTables and always reports
        /// success.
        /// </summary>
        public override bool RemoveProcedure()
        {
            // Only these three rows are rolled back; the services row and the vitals row are left
            // as they are.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS].RejectChanges();
            return true;
        }

        /// <summary>
        /// Every row is loaded, given the chart's PRID, then accepted, so the values set here form
        /// the state RemoveProcedure returns to.
        /// </summary>
        protected override void RegisterTables()
        {
            var prId = chartDetails.PRID;
            var eventId = chartDetails.SelectedEventId;

            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(eventId, chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;
            // An event id of 0 means a new procedure, which starts at the current time.
            if (eventId == 0)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            // The services row supplies PR_COMPLICATION_DEFAULT to GetComplicationDefaultValue.
            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = vitalService.GetEditableComplications(eventId, prId, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();

            // An entry opened from the activity log carries its unit's sequence; otherwise the
            // unit is found by the procedure's event, and a new procedure has none.
            decimal? seq = eventId == 0 ? (decimal?)null : (chartDetails.Seq != 0 ? chartDetails.Seq : eventId);
            // The last argument 0 asks for the unit with PTA 0, matching what SaveProcedure
            // writes.
            TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS] = vitalService.GetEditableBloodProducts(seq, prId, 0);
            TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS].AcceptChanges();

            // Must be loaded before GetFilteredComplication, which returns empty while this table
            // is null.
            allComplicationsTable = vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);
            var complicationValue = GetFilteredComplication("p");
            // This is written after AcceptChanges, so the prefilled value counts as a change that
            // RemoveProcedure rolls back; the joined list keeps its trailing delimiter.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] =
                                                        string.IsNullOrEmpty(complicationValue) ? GetComplicationDefaultValue() : complicationValue;
            // Publishes every entry, including SERVICES, only after all rows have been set.
            TablesRequired.ForEach(t => Tables.AddTableProperty(t.Key, t.Value));
        }

        protected override void RegisterLookups()
        {
            // Each lookup's name and query are upper-cased, so the names registered here match the
            // upper-case constants used in RegisterAttachedLookup.
            lookupsRequired.ForEach(l => LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper()))));

            // The consent answers are fixed: blank, Yes (1) and Implied/Emergent (-1).
            LookupsRequired.Add(LookupStringDeclarations.TRANSFUSIONCONSENT, new ObservableCollection<object>
            {
                new LookupValue { Display = "", Value = null },
                new LookupValue { Display = "Yes", Value = 1 },
                new LookupValue { Display = "Implied/Emergent", Value = -1 }
            });

            // The crew lookup is added only when a procedure row was loaded.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                // Crew choices come from the chart's PRID, not from the loaded procedure row.
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
            }
            // Publishes all lookups at once, after the consent and crew lookups were added.
            LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
        }

        protected override void RegisterCommands()
        {
        }

        protected override void RegisterProperties()
        {
        }

        protected override void RegisterAttachedLookup()
        {
            // Each binding pairs a column of a row with a lookup; the name in quotes is the
            // property the view binds to, and the last argument names the column that the chosen
            // value is written to.
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "SUCCESSFULVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.S);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "PTVERIFIEDVALUE", LookupStringDeclarations.YESNO, ColumnStringDeclarations.PT_VERIFIED);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "CROSSMATCHEDVALUE", LookupStringDeclarations.YESNO, ColumnStringDeclarations.CROSS_MATCHED);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "TRANSFUSIONCONSENTVALUE", LookupStringDeclarations.TRANSFUSIONCONSENT, ColumnStringDeclarations.TRANSFUSION_CONSENT);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "BLOODTYPEVALUE", LookupStringDeclarations.BLOODTYPE, ColumnStringDeclarations.BLOOD_TYPE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "BLOODPRODUCTVALUE", LookupStringDeclarations.BLOODPRODUCT, ColumnStringDeclarations.BLOOD_PRODUCT);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "CLINICALINDICATORVALUE", LookupStringDeclarations.CLINICALINDICATOR, ColumnStringDeclarations.CLINICAL_INDICATOR);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "TRANSFUSIONBYVALUE", LookupStringDeclarations.TRANSFUSIONBY, ColumnStringDeclarations.TRANSFUSION_BY);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "TRANSFUSIONORDERVALUE", LookupStringDeclarations.TRANSFUSIONORDER, ColumnStringDeclarations.TRANSFUSION_ORDER);
            // Complications are a multiple selection over the single COMPLICATION column, which
            // holds the delimited list.
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);
        }

        /// <summary>
        /// Joins the COMPLICATION values of rows whose MEDFIELD equals medField, each followed by
        /// the delimiter.
        /// </summary>
        private string GetFilteredComplication(string medField)
        {
            // Reset first, so repeated calls do not append to the previous result.
            filterComplications = string.Empty;
            // A null table or null medField gives an empty string, which callers treat as no
            // complications.
            if (allComplicationsTable != null && medField != null)
            {
                foreach (DataRow complication in allComplicationsTable.Rows)
                {
                    if (complication[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        // Every match is followed by the delimiter, so a result that is not empty
                        // always ends with it.
                        filterComplications += complication[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }
            return filterComplications;
        }

        /// <summary>
        /// Shows the witness fields when the patient was verified; otherwise they are cleared.
        /// </summary>
        private void ShowHideWitness()
        {
            // Only "1" shows the witnesses; null, 0 or any other value hides them.
            IsWitnessVisible = TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.PT_VERIFIED].ToSafeString() == "1";
            if (!IsWitnessVisible)
            {
                // Hidden witness values are cleared, so a unit that is not verified is saved
                // without witnesses.
                TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.WITNESS1] = null;
                TablesRequired[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.WITNESS2] = null;
            }
        }

        private string GetComplicationDefaultValue()
        {
            // Reads the setting from the services row loaded in RegisterTables, so this method
            // needs that row in place.
            var compDefault = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            return compDefault.ToSafeString() == "1" ? COMPVALUE.ToSafeString() : string.Empty;
        }
    }
}
