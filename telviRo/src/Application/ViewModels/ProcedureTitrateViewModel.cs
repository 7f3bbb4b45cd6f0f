/*
 * Edits and saves a titrate procedure for the chart's selected event. The constructor loads the
 * procedure, complication and services rows into TablesRequired, then builds lookup lists, the
 * infusion command and combo-box bindings, and finally decides whether the titrate code is
 * visible. This order matters because each step reads what the previous one stored. SaveProcedure
 * copies the event id and time from the vitals row and fills the derived procedure fields. It then
 * saves the procedure row and the complications whose med field is "p". RemoveProcedure undoes
 * pending edits back to the state accepted at load.
 */
namespace telviRo.Application.ViewModels
{
    using telviRo.Application.Services.Interfaces;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;

    public class ProcedureTitrateViewModel : ProcedureBaseViewModel
    {
        #region Constructor(s)
        private ILookupService lookupService;

        private IVitalService vitalService;

        private ChartDetails chartDetails;

        private DataTable allComplicationsTable;

        private bool isTitrateCodeVisible;

        private string filterComplications = string.Empty;

        /// <summary>
        /// Each key maps to the same lookup name; RegisterLookups upper-cases both the key it
        /// stores and the name it requests.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>
            {{ LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.SUCCESSFUL },
             { LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS },
             { LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE },
              { LookupStringDeclarations.MEDICATION, LookupStringDeclarations.MEDICATION },
             { LookupStringDeclarations.MEDICATIONUNIT, LookupStringDeclarations.MEDICATIONUNIT },
              { LookupStringDeclarations.TITRATEROUTE, LookupStringDeclarations.TITRATEROUTE },                  
              { LookupStringDeclarations.TITRATEPROCODE, LookupStringDeclarations.TITRATEPROCODE }};
        /// <summary>
        /// Complication value used as the default when the services row has PR_COMPLICATION_DEFAULT
        /// set to 1; it is stored as the text "4500".
        /// </summary>
        private const int COMPVALUE = 4500;

        /// <summary>
        /// The registration order is required: lookups check the procedure row and read its PRID,
        /// bindings need both tables and lookups, and ShowHideControls reads the services row.
        /// </summary>
        public ProcedureTitrateViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            this.RegisterTables();
            this.RegisterLookups();
            this.RegisterCommands();
            this.RegisterAttachedLookup();
            this.ShowHideControls();
        }
        #endregion Constructor(s)

        public delegate void ToolboxEventHandler(object sender);

        #region Public Properties
        /// <summary>
        /// Raised with the text "Titrate" each time the medical infusion command runs, when a
        /// handler is attached.
        /// </summary>
        public event ToolboxEventHandler ToolboxOpenEvent;

        /// <summary>
        /// Gets or sets IsTitrateCodeVisible.
        /// </summary>
        public bool IsTitrateCodeVisible
        {
            get
            {
                return this.isTitrateCodeVisible;
            }

            set
            {
                this.isTitrateCodeVisible = value;
                this.RaisePropertyChanged("IsTitrateCodeVisible");
            }
        }

        #endregion Public Properties

        #region Public Methods
        public override void SaveProcedure(object vitalsTable)
        {
            // An empty complication gets the service default; with the default switched off it
            // stays empty.
            if (string.IsNullOrEmpty(this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = this.GetComplicationDefaultValue();
            }

            // The vitals row supplies the event id and date, so the procedure is saved against the
            // same event as the vitals.
            this.TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = this.TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = this.TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Titrate;
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S] = 1;
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.U] = 1;
            // FIELD4 holds the chosen medication value and FIELD1 gets its display text; an empty
            // or unmatched value gives an empty FIELD1.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = this.GetDisplayValue(LookupStringDeclarations.MEDICATION, this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4].ToSafeString());
            // User comments come first, then a space, then the generated titrate text, so empty
            // user comments leave a leading space.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " " + CommentGenerator.GetTitrateComment(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES], this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
            
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

            // Splits the stored complications for med field "p" on the delimiter and drops empty
            // pieces; for example "A", delimiter, "B", delimiter gives {"A","B"}. These come from
            // allComplicationsTable as it was read at load time.
            string[] chkComplications = GetFilteredComplication("p").Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            
            this.SaveComplicationsDetails(chkComplications,allComplicationsTable,vitalService);
        }

        /// <summary>
        /// RejectChanges returns both rows to their last accepted state; the method reports success
        /// in every case.
        /// </summary>
        public override bool RemoveProcedure()
        {
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            return true;
        }
        #endregion Public Methods

        #region helper methods

        /// <summary>
        /// Loads every row the view binds to and stores it in TablesRequired, then exposes each one
        /// on Tables.
        /// </summary>
        protected override void RegisterTables()
        {
            decimal prid = chartDetails.PRID;
            decimal eventId = chartDetails.SelectedEventId;
          
            this.TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES] = this.vitalService.GetEditableProcedures(eventId, this.chartDetails.SelectedProcedure.ToSafeString());
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prid;
            // A zero event id means a new entry, so the date defaults to the current time.
            if (eventId == decimal.Zero)
            {
                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }

            // Accepting here makes PRID and the default date part of the baseline, so
            // RemoveProcedure does not undo them.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();
            this.TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.Services;
            this.TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();
            // Only complications for med field "p" are loaded as the editable row.
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = this.vitalService.GetEditableComplications(eventId, prid, "p");
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prid;
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();
            this.allComplicationsTable = this.vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);
            var Complications = GetFilteredComplication("p");
            // This assignment comes after AcceptChanges, so it stays a pending change that
            // RemoveProcedure's RejectChanges reverts.
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = string.IsNullOrEmpty(Complications) ? this.GetComplicationDefaultValue() : Complications;
           
            this.TablesRequired.ForEach(t => this.Tables.AddTableProperty(t.Key, t.Value));
        }

        protected override void RegisterLookups()
        {
            // Each lookup from lookupsRequired becomes an observable list under its upper-cased
            // key.
            this.lookupsRequired.ForEach(l => this.LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(this.lookupService.GetLookupFor(l.Value.ToUpper()))));

            // With no procedure row, no crew or authorization lookups are added, and no lookup at
            // all is exposed on Lookups, because the loop at the end of this block is the only
            // place that does so.
            if (this.TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                this.LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(this.vitalService.GetProcedureCrewId(this.chartDetails.PRID)));
                // The authorization list starts with an empty entry whose value is null. Filtered
                // entries for the row's PRID follow, and then every row of the authorization table
                // sorted by name.
                this.LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object> { new LookupValue() { Display = string.Empty, Value = null } });
                this.LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                this.LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));
                this.LookupsRequired.ForEach(l => this.Lookups.AddLookupsProperty(l.Key, l.Value));
            }
        }

        /// <summary>
        /// Defines the one command and exposes it on Commands under its dictionary key.
        /// </summary>
        protected override void RegisterCommands()
        {
            this.CommandsRequired = new Dictionary<string, System.Windows.Input.ICommand>
                                        {
                                             { "MedicalInfusionCommand", new telviRo.Framework.RelayCommand<object>(o => this.MedicalInfusionCommand(ViewModelsResource.Titrate)) },
                                        };

            if (this.CommandsRequired != null)
            {
                // Each key becomes a Commands property whose getter and setter read and write the
                // dictionary entry.
                this.CommandsRequired.Keys.ForEach(k => this.Commands.Property<System.Windows.Input.ICommand>(k, () => this.CommandsRequired[k], c => { this.CommandsRequired[k] = c; }));
            }
        }

        protected override void RegisterProperties()
        {
        }

        /// <summary>
        /// Each call ties a view property to a lookup list and the table column that stores the
        /// chosen value. Complications allow several selections and are stored in one COMPLICATION
        /// column.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "TITRATECODEVALUE", LookupStringDeclarations.TITRATEPROCODE, ColumnStringDeclarations.NEMSIS3);
            this.AddPropertyForMultipleSelection(this.Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "MEDICATIONTITRATEVALUE", LookupStringDeclarations.MEDICATION, ColumnStringDeclarations.FIELD4);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "MEDICATIONUNITVALUE", LookupStringDeclarations.MEDICATIONUNIT, ColumnStringDeclarations.FIELD6);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "TITRATEROUTEVALUE", LookupStringDeclarations.TITRATEROUTE, ColumnStringDeclarations.FIELD3);
        }

        /// <summary>
        /// Returns the display text of the lookup entry whose value, as a string, equals value. The
        /// lookup must already be registered under lookUpTableName, and every entry must be a
        /// LookupValue.
        /// </summary>
        private string GetDisplayValue(string lookUpTableName, string value)
        {
            if (!string.IsNullOrEmpty(value.ToSafeString()))
            {
                // Uses the first entry matching the value; with no match the display is empty.
                var match = this.LookupsRequired[lookUpTableName].FirstOrDefault(l => (l as LookupValue).Value.ToSafeString() == value) as LookupValue;
                return match != null ? match.Display : string.Empty;
            }
        return string.Empty;           
    }
        /// <summary>
        /// Joins the complication of each row whose MEDFIELD equals medField, each followed by the
        /// delimiter. Rows (p,A), (x,B), (p,C) give "A", delimiter, "C", delimiter. A null table or
        /// medField gives an empty string. The result is also left in filterComplications.
        /// </summary>
        private string GetFilteredComplication(string medField)
        {
            filterComplications = string.Empty;
                  

            if (allComplicationsTable != null && medField != null)
            {
                foreach (DataRow item in this.allComplicationsTable.Rows)
                {
                    if (item[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        filterComplications = filterComplications + item[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }
            return filterComplications;
        }

        /// <summary>
        /// Returns "4500" only when PR_COMPLICATION_DEFAULT converts to 1. An empty value or any
        /// other number, such as 0, gives an empty string, and text that Convert.ToInt32 cannot
        /// parse throws.
        /// </summary>
        private string GetComplicationDefaultValue()
        {
            string complicationdefaultValue = string.Empty;
            object showDefComplications = this.TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            bool shouldShowDefaultValue = string.IsNullOrEmpty(showDefComplications.ToSafeString()) ? false : Convert.ToInt32(showDefComplications) == 1 ? true : false;
            if (shouldShowDefaultValue)
            {
                complicationdefaultValue = COMPVALUE.ToSafeString();
            }

            return complicationdefaultValue;
        }

        /// <summary>
        /// The event always carries "Titrate", whatever procedure is passed in.
        /// </summary>
        private void MedicalInfusionCommand(string procedure)
        {
            if (ToolboxOpenEvent != null)
            {
                ToolboxOpenEvent("Titrate");
            }
            // A pending chart dose is copied into FIELD2 of the bound procedure model and then
            // cleared, so it is applied only once.
            if(this.chartDetails.Dose!=null)
            {
                var proceduretable=Tables.GetValue<telviRo.Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_PROCEDURES);
                if (proceduretable != null)
                {
                    proceduretable.SetValue<string>("FIELD2", this.chartDetails.Dose);
                    this.chartDetails.Dose = null;
                }
            }        
        }

        private void ShowHideControls()
        {
            // The code shows only when the services flag is "1" and the titrate code lookup,
            // fetched again here, has more than one entry.
            if (this.TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" && this.lookupService.GetLookupFor(LookupStringDeclarations.TITRATEPROCODE).Count() > 1)
            {
                this.IsTitrateCodeVisible = true;
            }
            else
            {
                this.IsTitrateCodeVisible = false;
            }
        }
        #endregion
    }
}
