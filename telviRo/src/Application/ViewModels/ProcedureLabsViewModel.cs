/*
 * Edits a labs procedure for the chart's current PRID and selected event. The constructor first
 * loads the procedure, complications and services rows into TablesRequired. It then builds
 * lookups, commands and combo-box bindings, decides whether the lab code is visible, and loads the
 * lab list. This order matters because each later step reads rows or lookups filled by an earlier
 * one. The procedure row's FIELD5 column holds the SEQ of the first lab row, and the delete,
 * reload and save paths all use it. Add and Edit open a standard layout window for the procedure
 * row and then reload the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;
using telviRo.Application.Controllers;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    ///     Procedure labs view model
    /// </summary>
    public class ProcedureLabsViewModel : ProcedureBaseViewModel
    {
        #region Fields

        /// <summary>
        ///     Stores the CollectionLabs data
        /// </summary>
        private DataView collectionLabs;

        /// <summary>
        ///     Enzymes of selected patient.
        /// </summary>
        private DataRowView selectedPatientChartEnzymes;

        /// <summary>
        ///     Value of complications.
        /// </summary>
        private const int COMPVALUE = 4500;

        /// <summary>
        /// Is Lab code visible
        /// </summary>
        private bool isLabCodeVisible;

        /// <summary>
        /// Hold parent view
        /// </summary>
        private IView parentView;

        /// <summary>
        /// Hold standard layout controller factory
        /// </summary>
        private Func<TableRow, StandardLayoutController> lazyStandardLayoutController;

        /// <summary>
        ///     The standard layout service.
        /// </summary>
        private IStandardLayoutService standardLayoutService;

        /// <summary>
        /// The lookup service.
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// The vital service.
        /// </summary>
        private IVitalService vitalService;

        /// <summary>
        /// The chart details.
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// The messageBoxService
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// The complications table.
        /// </summary>
        private DataTable allComplicationsTable;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether IsLabCodeVisible
        /// </summary>
        /// <value>
        ///   <c>true</c> if IsLabCodeVisible; otherwise, <c>false</c>.
        /// </value>
        public bool IsLabCodeVisible
        {
            get
            {
                return this.isLabCodeVisible;
            }

            set
            {
                this.isLabCodeVisible = value;
                // Raised so bindings on the lab code control refresh after ShowHideControls sets
                // the flag.
                this.RaisePropertyChanged("IsLabCodeVisible");
            }
        }

        /// <summary>
        ///     Gets or sets CollectionLabs
        /// </summary>
        /// <value>CollectionLabs</value>
        public DataView CollectionLabs
        {
            get
            {
                return this.collectionLabs;
            }

            set
            {
                this.collectionLabs = value;
                // Raised on every reload, because GetLabsData replaces the whole DataView instead
                // of editing it.
                this.RaisePropertyChanged("CollectionLabs");
            }
        }

        /// <summary>
        ///     Gets or sets the selected patient chart enzymes.
        /// </summary>
        /// <value>
        ///     The selected patient chart enzymes.
        /// </value>
        public DataRowView SelectedPatientChartEnzymes
        {
            get
            {
                return this.selectedPatientChartEnzymes;
            }

            set
            {
                this.selectedPatientChartEnzymes = value;
                this.RaisePropertyChanged("SelectedPatientChartEnzymes");
            }
        }

        /// <summary>
        /// The temp filter complications
        /// </summary>
        private string filterComplications = string.Empty;

        /// <summary>
        /// Lookups required.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>()
                                                      {
                                                          { LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.SUCCESSFUL },
                                                          { LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS },
                                                          { LookupStringDeclarations.LABPRCODE, LookupStringDeclarations.LABPRCODE }
                                                      };
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcedureLabsViewModel" /> class.
        /// </summary>
        /// <param name="lookupService">The lookup service.</param>
        /// <param name="vitalService">The vital Service.</param>
        /// <param name="chartDetails">The chart details.</param>
        /// <param name="messageBoxService">The message Box Service.</param>
        /// <param name="standardLayoutService">The standard layout service.</param>
        /// <param name="lazyStandardLayoutController">The standard layout controller factory.</param>
        /// <param name="parentView">The parent view.</param>
        public ProcedureLabsViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails, IMessageBoxService messageBoxService, IStandardLayoutService standardLayoutService, Func<TableRow, StandardLayoutController> lazyStandardLayoutController, IView parentView)
        {
            // Only stores the dependencies, since the Register calls below read chartDetails,
            // vitalService and lookupService.
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            this.messageBoxService = messageBoxService;
            this.lazyStandardLayoutController = lazyStandardLayoutController;
            this.standardLayoutService = standardLayoutService;
            this.parentView = parentView;

            // RegisterTables must run first: RegisterLookups, RegisterAttachedLookup,
            // ShowHideControls and GetLabsData all read the procedure or services rows it stores.
            this.RegisterTables();
            this.RegisterLookups();
            this.RegisterCommands();
            this.RegisterAttachedLookup();
            this.ShowHideControls();
            // Runs last because it reads FIELD5 from the procedure row and may write the first lab
            // SEQ back into it.
            this.GetLabsData(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Save procedure
        /// </summary>
        /// <param name="vitalsTable">The vitals table.</param>
        public override void SaveProcedure(object vitalsTable)
        {
            // An empty complication column gets the default from GetComplicationDefaultValue,
            // which is itself empty unless the services flag equals 1.
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = this.GetComplicationDefaultValue();
            }

            // The caller must pass a TableRow here, since the next two lines read EVENTID and DT
            // from this vitals entry.
            this.TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = this.TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = this.TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            // The procedure row takes its event id and date from the vitals row, so the lab
            // procedure is stored under that vitals event.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Labs;
            // Comments are the user's comments, a space, then text generated from the procedure
            // row, the complications row and the current lab list; empty user comments leave a
            // leading space.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " " + CommentGenerator.GetLabComment(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES], this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS], this.CollectionLabs);

            // The procedure row is saved before the complications, using the PR_PROCEDURES table
            // name and its id column.
            this.vitalService.SaveVitals(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

            // Rebuilds the delimited list of complications with med field "p" from the table
            // loaded in RegisterTables; RemoveEmptyEntries drops the empty item after the trailing
            // delimiter, e.g. "X", d, "Y", d gives just X and Y.
            string[] removedComplications = this.GetFilteredComplication("p").Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            this.SaveComplicationsDetails(removedComplications, this.allComplicationsTable, this.vitalService);
        }

        /// <summary>
        /// Remove procedure.
        /// </summary>
        /// <returns>Returns operation is success or not.</returns>
        public override bool RemoveProcedure()
        {
            // Drops unsaved edits to both editable rows. Values set before their AcceptChanges in
            // RegisterTables survive, such as PRID and a new procedure's date.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges(); 

            // No failure path exists here, so the result is always true.
            return true;
        }

        /// <summary>
        ///     The register tables.
        /// </summary>
        protected override void RegisterTables()
        {
            // Both identifiers come from chart details; an event id of zero is the case treated
            // below as a procedure not yet saved.
            decimal prId = this.chartDetails.PRID;
            decimal eventId = this.chartDetails.SelectedEventId;
            TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
            // Loads the editable procedure row for the selected event and selected procedure name,
            // then stamps the chart's PRID onto it.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES] = this.vitalService.GetEditableProcedures(eventId, this.chartDetails.SelectedProcedure.ToSafeString());
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;
            if (eventId == decimal.Zero)
            {
               // Only a new procedure gets the current time as its date; an existing one keeps its
               // stored date.
               this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            
            // Accepting here makes the PRID and date assignments part of the baseline, so
            // RemoveProcedure's RejectChanges does not undo them.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            // The services row used from here on, by ShowHideControls and
            // GetComplicationDefaultValue, is vitalService.Services.
            TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            // Complications are fetched for med field "p", the same filter used by
            // GetFilteredComplication and SaveProcedure.
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = this.vitalService.GetEditableComplications(eventId, prId, "p");
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prId;
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();

            // The full complications table is kept in a field so that SaveProcedure can rebuild
            // the delimited list and pass the table on.
            this.allComplicationsTable = this.vitalService.GetComplications(this.chartDetails.SelectedEventId, this.chartDetails.PRID);
            string tempComplication = this.GetFilteredComplication("p");
            // This assignment comes after AcceptChanges, so it stays a pending change. Stored
            // complications win; the default is used only when none match "p".
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = string.IsNullOrEmpty(tempComplication) ? this.GetComplicationDefaultValue() : tempComplication;

            // Every registered table becomes a property on Tables; this must come after all rows
            // are assigned, because later replacements are not re-registered here.
            this.TablesRequired.ForEach(t => this.Tables.AddTableProperty(t.Key, t.Value));
        }

        /// <summary>
        ///     The register lookups.
        /// </summary>
        protected override void RegisterLookups()
        {
            // Each local lookup name is uppercased both as the key and as the query name, so
            // SUCCESSFUL, COMPLICATIONS and LABPRCODE are stored under uppercase keys.
            this.lookupsRequired.ForEach(l => this.LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(this.lookupService.GetLookupFor(l.Value.ToUpper()))));
            // The crew and authorization lookups are added only when a procedure row exists, and
            // only then is any entry of LookupsRequired published to Lookups.
            if (this.TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                this.LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(this.vitalService.GetProcedureCrewId(this.chartDetails.PRID)));
                // The authorization list starts with an empty entry whose value is null, so the
                // user can choose no authorization.
                this.LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object>() { new LookupValue() { Display = string.Empty, Value = null } });
                // Authorizations filtered by this procedure's PRID come next, followed by every
                // row of TB_PRPROCEDURE_AUTH sorted by name.
                this.LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                this.LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));
                this.LookupsRequired.ForEach(l => this.Lookups.AddLookupsProperty(l.Key, l.Value));
            }
        }

        /// <summary>
        ///     The register commands.
        /// </summary>
        protected override void RegisterCommands()
        {
            // Each command receives the view model as its parameter. The double-click command
            // reuses the edit action but has no can-execute predicate, unlike the edit button.
            this.CommandsRequired = new Dictionary<string, ICommand>()
                                        {
                                            { "AddLabsCommand", new RelayCommand<ProcedureLabsViewModel>(o => this.AddLabsCommand(o), m => CanAddLabsCommand(m)) },
                                            { "EditLabsCommand", new RelayCommand<ProcedureLabsViewModel>(o => this.EditLabsCommand(o), m => CanEditLabsCommand(m)) },
                                            { "DeleteLabsCommand", new RelayCommand<ProcedureLabsViewModel>(o => this.DeleteLabsCommand(o), m => CanDeleteLabsCommand(m)) },
                                            { "DoubleClickLabsCommand", new RelayCommand<ProcedureLabsViewModel>(o => this.EditLabsCommand(o)) },
                                        };

            if (this.CommandsRequired != null)
            {
                // Each key becomes a Commands property whose getter and setter read and write the
                // same dictionary entry, so assigning a command through the property replaces it
                // in the dictionary.
                this.CommandsRequired.Keys.ForEach(k => this.Commands.Property(k, () => { return this.CommandsRequired[k]; }, c => { this.CommandsRequired[k] = c; }));
            }
        }

        /// <summary>
        /// Register Properties.
        /// </summary>
        protected override void RegisterProperties()
        {
        }

        /// <summary>
        /// Register Attach Lookup.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            // Each binding links a lookup to a column of the procedure row: crew to ID,
            // authorization to CONSULT_EVENTID, lab code to NEMSIS3.
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "SUCCESSFULVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.S);
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "LABCODEVALUE", LookupStringDeclarations.LABPRCODE, ColumnStringDeclarations.NEMSIS3);
            // Complications use multiple selection because the column holds the delimiter-joined
            // values built in RegisterTables.
            this.AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);
        }

        /// <summary>
        /// The get labs data.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        private void GetLabsData(object model)
        {
            // Labs are fetched for the chart's PRID and the sequence currently held in the
            // procedure row's FIELD5.
            this.CollectionLabs = this.standardLayoutService.GetLabsDataASDataView(this.chartDetails.PRID, this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5].SafeConvert<decimal>());

            // The ACCESS column is added to each freshly loaded table before the FIELD5 update, so
            // the grid always has access names.
            this.AddAccessColumn();
            if (this.CollectionLabs.Count > 0)
            {
                // With at least one lab row, FIELD5 takes the first row's SEQ; with none, FIELD5
                // keeps its previous value.
                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = this.CollectionLabs[0][ColumnStringDeclarations.SEQ];
            }
        }

        /// <summary>
        /// The add access column.
        /// </summary>
        private void AddAccessColumn()
        {
            // Add access names to collection
            this.CollectionLabs.Table.Columns.Add("ACCESS", Type.GetType("System.String"));
            // For each lab row, the access row is looked up by the row's ABG_ACCESS id and its
            // NAME is copied; when no access row is found, the name is an empty string.
            for (int i = 0; i < this.collectionLabs.Table.Rows.Count; i++)
            {
                TableRow dr = this.standardLayoutService.GetTableRow(TableStringDeclarations.TB_LABS_ABG_ACCESS, new Dictionary<string, object>() { { ColumnStringDeclarations.ID, this.CollectionLabs[i][ColumnStringDeclarations.ABG_ACCESS] } });
                this.CollectionLabs[i]["ACCESS"] = dr != null ? dr["NAME"].ToSafeString() : string.Empty;
            }
        }

        /// <summary>
        /// The get filtered complication.
        /// </summary>
        /// <param name="medField">
        /// The med field.
        /// </param>
        /// <returns>
        /// Returns filtered complication.
        /// </returns>
        private string GetFilteredComplication(string medField)
        {
            // The shared field is reset on every call, so the result holds only this call's
            // matches.
            this.filterComplications = string.Empty;
            if (this.allComplicationsTable != null && medField != null)
            {
                foreach (DataRow dr in this.allComplicationsTable.Rows)
                {
                    // Matching is an exact string comparison on MEDFIELD, so "p" and "P" differ.
                    if (dr[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        // Every match is followed by the delimiter, so any non-empty result ends
                        // with one. A null table or no matches returns an empty string.
                        this.filterComplications += dr[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }

            return this.filterComplications;
        }

        /// <summary>
        /// Gets the complication default value.
        /// </summary>
        /// <returns>Returns complication default value.</returns>
        private string GetComplicationDefaultValue()
        {
            string defaultComplication = string.Empty;
            // Reads the default complication flag from the services row.
            object complicationDefaultShow = this.TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            // The nested conditional maps an empty flag to 0, the value 1 to 1, and any other
            // integer to 0. For example, "1" selects the default and "2" does not; non-numeric
            // text makes Convert.ToInt32 throw.
            if ((string.IsNullOrEmpty(complicationDefaultShow.ToSafeString()) ? 0 : Convert.ToInt32(complicationDefaultShow) == 1 ? 1 : 0) != 0)
            {
                // The default is the constant 4500 as a string, stored like any selected
                // complication value.
                defaultComplication = COMPVALUE.ToSafeString();
            }

            // Empty when the flag is not exactly 1, which leaves the complication column empty.
            return defaultComplication;
        }

        /// <summary>
        /// The show hide controls.
        /// </summary>
        private void ShowHideControls()
        {
            // The lab code control is shown only when the services flag SHOW_PG8_V3_PROCEDURES is
            // "1" and the lab code lookup, queried again here, has more than one entry.
            if (this.TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" && this.lookupService.GetLookupFor(LookupStringDeclarations.LABPRCODE).Count() > 1)
            {
                this.IsLabCodeVisible = true;
            }
            else
            {
                this.IsLabCodeVisible = false;
            }
        }

        /// <summary>
        /// The delete labs command.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        private void DeleteLabsCommand(ProcedureLabsViewModel model)
        {
            // Nothing is deleted unless the user answers Yes.
            if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.PatientChartDeleteMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
            {
                // Deletion uses the sequence in FIELD5, which GetLabsData set to the first lab
                // row's SEQ.
                this.standardLayoutService.DeleteTableRowBySeq(this.chartDetails.PRID, this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5].SafeConvert<decimal>());

                // Reloading refreshes the list and the can-execute checks; if no rows remain,
                // FIELD5 still holds the deleted sequence.
                this.GetLabsData(model);
            }
        }

        /// <summary>
        /// The edit labs command.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        private void EditLabsCommand(ProcedureLabsViewModel model)
        {
            // The factory builds a controller for the procedure row, and the window opens with an
            // Open/Edit title.
            this.lazyStandardLayoutController(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES]).ShowNewWindow(this.parentView, StringDeclarations.Labs + " - Open/Edit");
            // The list is reloaded after ShowNewWindow returns, so FIELD5 and the grid match what
            // was saved there.
            this.GetLabsData(model); // Refresh Data
        }

        /// <summary>
        /// The add labs command.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        private void AddLabsCommand(ProcedureLabsViewModel model)
        {
            // Follows the same path as editing, with a New title.
            this.lazyStandardLayoutController(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES]).ShowNewWindow(this.parentView, StringDeclarations.Labs + " - New");

            // Reloading here lets GetLabsData copy the new row's SEQ into FIELD5 when a lab row
            // was created.
            this.GetLabsData(model); // Refresh Data
        }

        /// <summary>
        /// The can add labs command.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <returns>
        /// Returns true if we can execute else false
        /// </returns>
        private static bool CanAddLabsCommand(ProcedureLabsViewModel model)
        {
            // Adding is allowed only while the list is empty or no model is given, so this screen
            // keeps at most one lab record per procedure.
            if (model != null && model.CollectionLabs.Count > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The can edit labs command.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <returns>
        /// Returns true if we can execute else false
        /// </returns>
        private static bool CanEditLabsCommand(ProcedureLabsViewModel model)
        {
            // Editing needs a model with at least one lab row; a null model returns false.
            if (model != null && model.CollectionLabs.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The can delete labs command.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <returns>
        /// Returns true if we can execute else false
        /// </returns>
        private static bool CanDeleteLabsCommand(ProcedureLabsViewModel model)
        {
            // Deletion uses the same rule as editing, since it acts on the sequence of the first
            // lab row.
            if (model != null && model.CollectionLabs.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
