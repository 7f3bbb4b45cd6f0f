using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Controller responsible for handling the Previous Attempts for IV information.
    /// </summary>
    public class PatientChartPtaIVController : Controller
    {
        /// <summary>
        /// View model for the Previous Attempts for IV dialog.
        /// </summary>
        private PatientChartPtaIVViewModel model;

        /// <summary>
        /// Message service for error handling.
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// Lookup service for setting lookups.
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// Service to handle IV data operations.
        /// </summary>
        private IPatientChartMedsIVService patientChartMedsIVService;

        /// <summary>
        /// The patient chart meds IV table row the previous attempts belong to.
        /// </summary>
        private TableRow patientChartMedsIV;

        /// <summary>
        /// Holds all of the lookups for the application.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();

        /// <summary>
        /// Holds all the tables used.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PatientChartPtaIVController" /> class.
        /// </summary>
        /// <param name="model">The view model linked to the window.</param>
        /// <param name="lookupService">The lookup service.</param>
        /// <param name="patientChartMedsIVService">Patient Meds Service.</param>
        /// <param name="messageBoxService">The output message window service.</param>
        /// <param name="patientChartMedsIV">The patient chart meds iv table row.</param>
        public PatientChartPtaIVController(PatientChartPtaIVViewModel model, ILookupService lookupService, IPatientChartMedsIVService patientChartMedsIVService, IMessageBoxService messageBoxService, TableRow patientChartMedsIV)
        {
            // Set the local model
            this.model = model;
            this.messageBoxService = messageBoxService;
            this.lookupService = lookupService;
            this.patientChartMedsIVService = patientChartMedsIVService;
            this.patientChartMedsIV = patientChartMedsIV;
            this.AttachModel();
        }

        /// <summary>
        /// Attaches the model to the DynamicModel and set's the View commands.
        /// </summary>
        internal void AttachModel()
        {
            // Access the Lookup service an fetch lookups
            // and attach the model properties.

            this.Lookups[LookupStringDeclarations.PERFORMEDBY] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.PERFORMEDBY));
            this.Lookups[LookupStringDeclarations.OUTCOME] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.OUTCOME));

            // The prior-IV row is fetched by the PRID and SEQ of the chart's IV row, so each IV
            // entry has its own prior-attempt row. Both keys go through SafeConvert to decimal
            // before the lookup.
            this.Tables[TableStringDeclarations.PR_PRIOR_IVS] = this.patientChartMedsIVService.GetTableRow(TableStringDeclarations.PR_PRIOR_IVS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.patientChartMedsIV[ColumnStringDeclarations.PRID].SafeConvert<decimal>() }, {  ColumnStringDeclarations.SEQ, this.patientChartMedsIV[ColumnStringDeclarations.SEQ].SafeConvert<decimal>() } });
            // PRID is copied onto the loaded row so it carries the chart's PRID even when the
            // fetch returns a row without one.
            this.Tables[TableStringDeclarations.PR_PRIOR_IVS][ColumnStringDeclarations.PRID] = this.patientChartMedsIV[ColumnStringDeclarations.PRID].SafeConvert<decimal>();
            this.Tables[TableStringDeclarations.SERVICES] = this.patientChartMedsIVService.ServiceDetails;

            this.Tables.ForEach((t) =>
            {
                this.model.Tables.AddTableProperty(t.Key, t.Value);
            });

            this.Lookups.ForEach((t) =>
            {
                this.model.Lookups.AddLookupsProperty(t.Key, t.Value);
            });

            // The flag is read from the SERVICES row each time the getter runs, so the visibility
            // properties follow that row rather than a cached value.
            Func<string, string, bool> isControlVisble = (t, c) =>
            {
                // A service flag enables a field only when it converts to exactly 1. Any other
                // number hides the control.
                return Convert.ToInt32(this.Tables[t][c]) == 1;
            };

            // The combo-box properties must be added after the tables are registered on the model,
            // because AddPropertyForComboBox finds the table by name among the model's properties.
            this.AddComboBoxProperty(this.model);
            this.model.Properties.Property("IsPerformedByVisible", () => isControlVisble(TableStringDeclarations.SERVICES, "PR_PRIORS_PERFBY"), s => { });
            this.model.Properties.Property("IsOutcomeVisible", () => isControlVisble(TableStringDeclarations.SERVICES, "PR_PRIORS_OUTCOME"), s => { });

            this.model.SaveCommand = new RelayCommand<PatientChartPtaIVViewModel>((o) => this.SaveCommand());
            this.model.CancelCommand = new RelayCommand<PatientChartPtaIVViewModel>((o) => this.CancelCommand());

            this.AddWeakEventListener();
        }

        /// <summary>
        /// Adds the event listeners.
        /// </summary>
        private void AddWeakEventListener()
        {
            // A weak listener lets the row be collected without first detaching this controller's
            // handler.
            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_PRIOR_IVS], this.OnValueChanged);
        }

        /// <summary>
        /// Called when [value changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">Property arguments.</param>
        private void OnValueChanged(object sender, PropertyChangedEventArgs args)
        {
            // Every property change on the prior-IV row resets its RowState to Original, so the
            // row state never records the edit. IsRowModified compares values directly for that
            // reason.
            this.Tables[TableStringDeclarations.PR_PRIOR_IVS].RowState = TableRowState.Original;
        }

        /// <summary>
        /// Executes the save command.
        /// </summary>
        private void SaveCommand()
        {
            // The keys and timestamp are stamped just before the save so the stored row always
            // points at the current IV entry. DT records the save time, not the attempt time.
            this.Tables[TableStringDeclarations.PR_PRIOR_IVS][ColumnStringDeclarations.PRID] = this.patientChartMedsIV[ColumnStringDeclarations.PRID];
            this.Tables[TableStringDeclarations.PR_PRIOR_IVS][ColumnStringDeclarations.DT] = DateTime.Now;
            this.Tables[TableStringDeclarations.PR_PRIOR_IVS]["SEQ"] = this.patientChartMedsIV["SEQ"];
            this.patientChartMedsIVService.SavePatientDetails(this.Tables[TableStringDeclarations.PR_PRIOR_IVS], ColumnStringDeclarations.SQL_PR_PRIOR_IVS_ID, TableStringDeclarations.PR_PRIOR_IVS, ColumnStringDeclarations.SQL_PR_PRIOR_IVS_ID);
            this.model.Close();
        }

        /// <summary>
        /// Executes the cancel command.
        /// </summary>
        private void CancelCommand()
        {
            if (this.IsRowModified())
            {
                // Unsaved changes are discarded only after the user confirms. Answering No leaves
                // the dialog open with its edits intact.
                if (this.messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    // RejectChanges runs before Close so the shared row returns to its loaded
                    // values and no unsaved edit lingers on it.
                    this.Tables[TableStringDeclarations.PR_PRIOR_IVS].RejectChanges();
                    this.model.Close();
                }
            }
            else
            {
                this.model.Close();
            }
        }

        /// <summary>
        /// Check if table is modified.
        /// </summary>
        /// <returns>True if rows are modified, false otherwise.</returns>
        private bool IsRowModified()
        {
            object originalValue = null;
            object newValue = null;
            for (int i = 0; i < this.Tables[TableStringDeclarations.PR_PRIOR_IVS].PropertyNames.Length; i++)
            {
                originalValue = this.Tables[TableStringDeclarations.PR_PRIOR_IVS].GetOriginalValue(this.Tables[TableStringDeclarations.PR_PRIOR_IVS].PropertyNames[i]);
                newValue = this.Tables[TableStringDeclarations.PR_PRIOR_IVS][this.Tables[TableStringDeclarations.PR_PRIOR_IVS].PropertyNames[i]];

                // A column counts as changed only when its new value is non-null, it is not PRID,
                // and its string form differs from the original. PRID is skipped because
                // AttachModel assigns it after loading, and that assignment alone must not trigger
                // the discard prompt.
                if (newValue != null && this.Tables[TableStringDeclarations.PR_PRIOR_IVS].PropertyNames[i] != ColumnStringDeclarations.PRID && originalValue.ToSafeString() != newValue.ToSafeString())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Add combo box property for UI.
        /// </summary>
        /// <param name="tables">Table Properties.</param>
        /// <param name="tableName">The name of the table of property.</param>
        /// <param name="propertyName">Property name for which property needs to be created.</param>
        /// <param name="lookupType">Lookup type to identify lookups.</param>
        /// <param name="lookupForProperty">The appropriate property from the database.</param>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            // Table and lookup names are upper-cased so they match the keys under which the tables
            // and lookups were registered.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            DynamicModel table = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault().Getter(tables) as DynamicModel;
            // The getter maps the stored column value back to the lookup entry whose Value
            // compares equal to it, or null if none matches. The setter writes the entry's Value,
            // or null when the selection is cleared.
            table.Property(propertyName, typeof(LookupValue), () => this.Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(this.Tables[tableName][lookupForProperty])).FirstOrDefault(), s =>
            {
                this.Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                // Both the display property and the underlying column raise change notifications,
                // so bindings on either one refresh.
                table.RaisePropertyChangedEvent(propertyName);
                table.RaisePropertyChangedEvent(lookupForProperty);
            });
        }

        /// <summary>
        /// Add the combo box properties.
        /// </summary>
        /// <param name="model">The refernce to the View model.</param>
        private void AddComboBoxProperty(PatientChartPtaIVViewModel model)
        {
            this.AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PRIOR_IVS, PropertyStringDeclarations.PERFORMEDBYVALUE, LookupStringDeclarations.PERFORMEDBY, ColumnStringDeclarations.PERFORMED_BY);
            this.AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PRIOR_IVS, PropertyStringDeclarations.OUTCOMEVALUE, LookupStringDeclarations.OUTCOME, ColumnStringDeclarations.OUTCOME);
        }

        /// <summary>
        /// Open the Previous Attempts Dialog.
        /// </summary>
        /// <param name="parentWindow">Parent window reference.</param>
        /// <param name="chartTitle">The title of the window.</param>
        /// <param name="chartModel">ChartModel reference to get screen specific name.</param>
        /// <returns>True if data is saved, false otherwise.</returns>
        public bool? ShowNewWindow(IView parentWindow, string chartTitle, ChartViewModel chartModel)
        {
            this.model.DisplayTitle = chartTitle;
            this.model.ChartModel = chartModel;
            // A null dialog result would throw at Value here. Any false result, including plain
            // closing, is reported as not saved.
            if (this.model.ShowDialog(parentWindow).Value)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
