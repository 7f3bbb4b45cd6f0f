/*
 * Runs a lab-entry dialog for one procedure row. The constructor loads an access lookup, a
 * data-points row and a lab row into two dictionaries, registers them on the view model, and wires
 * visibility properties, a combo-box property and four commands to them. The HCO3 and BE commands
 * compute values from the lab row's PH, PCO2 and HCO3 columns. Save writes the lab row through the
 * service and, for a new row, assigns the next sequence number and copies it back to the procedure
 * row. Cancel rolls back edits after confirmation.
 */
using telviRo.Application.Services;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using telviRo.Framework.Dynamic.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// StandardLayoutController
    /// </summary>
    public class StandardLayoutController : Controller
    {
        private IStandardLayoutService standardLayoutService;
        /// <summary>
        /// Supplies the PRID and FIELD5 keys used to load the lab row, and has FIELD5 overwritten
        /// when a new lab row is saved.
        /// </summary>
        private TableRow procedureRow;
        private IMessageBoxService messageBoxService;
        private PatientChartLabViewModel model;
        /// <summary>
        /// Dictionary object to hold TableName and TableRow.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        /// <summary>
        /// Dictionary object to hold LookupType and Collection.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> lookups = new Dictionary<string, ObservableCollection<object>>();
        private ILookupService lookupService;

        /// <summary>
        /// Initializes a new instance of the StandardLayoutController class.
        /// </summary>
        /// <param name="model">PatientChartLabViewModel</param>
        /// <param name="standardLayoutService">IStandardLayoutService</param>
        /// <param name="messageBoxService">IMessageBoxService</param>
        /// <param name="procedureRow">Procedure Row</param>
        /// <param name="lookupService">ILookupService</param>
        internal StandardLayoutController(PatientChartLabViewModel model,
        IStandardLayoutService standardLayoutService, IMessageBoxService messageBoxService, TableRow procedureRow, ILookupService lookupService)
        {
            this.model = model;
            this.standardLayoutService = standardLayoutService;
            this.procedureRow = procedureRow;
            this.messageBoxService = messageBoxService;
            this.lookupService = lookupService;
            // Runs last because AttachModel uses the lookup service, the layout service and the
            // procedure row assigned above.
            this.AttachModel(this.model);
        }

        /// <summary>
        /// Displays the Standard Layout View
        /// </summary>
        /// <param name="parentWindow">IView</param>
        /// <param name="chartTitle">chartTitle</param>
        /// <returns>bool</returns>
        public bool? ShowNewWindow(IView parentWindow, string chartTitle)
        {
            model.DisplayTitle = chartTitle;
            // Returns true only when the dialog result is true; false or a null-free non-true
            // result gives false, so this method never returns null despite its type.
            if (model.ShowDialog(parentWindow).Value)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Attaches the PatientChartLabViewModel with the models.
        /// </summary>
        /// <param name="model">PatientChartLabViewModel</param>
        private void AttachModel(PatientChartLabViewModel model)
        {
            lookups[LookupStringDeclarations.ACCESS] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.ACCESS));
            // The data-points row is requested with an empty filter dictionary; its
            // DP_FISHBONE_LAB column drives which layout is shown.
            Tables[TableStringDeclarations.TB_DATAPOINTS] = standardLayoutService.GetTableRow(TableStringDeclarations.TB_DATAPOINTS, new Dictionary<string, object>());
            // The lab row is keyed by the procedure row's PRID and FIELD5, both converted to
            // decimal.
            Tables[TableStringDeclarations.PR_LABS] = standardLayoutService.GetLabsData(procedureRow[ColumnStringDeclarations.PRID].SafeConvert<decimal>(), procedureRow[ColumnStringDeclarations.FIELD5].SafeConvert<decimal>());
            // A lab row with no date gets the current time, so the date field starts filled for
            // new entries.
            if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.DT].ToSafeString()))
            {
                Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            // Registered after the date default so the model exposes the row with that value
            // already set.
            Tables.ForEach(t => model.Tables.AddTableProperty(t.Key, t.Value));
            // DP_FISHBONE_LAB of 1 shows the fishbone layout and 0 shows the standard one;
            // Convert.ToInt32 turns null into 0, so a null value selects standard, and any other
            // number hides both.
            Func<string, string, bool> isControlVisble = (t, c) => { return Convert.ToInt32(Tables[t][c]) == 1; };
            Func<string, string, bool> isControlVisbleStandard = (t, c) => { return Convert.ToInt32(Tables[t][c]) == 0; };
            if(model!=null)
            {
                // The getter re-reads the row each time, and the empty setter means assignments
                // from the view are ignored.
                model.Properties.Property<bool>(
                PropertyStringDeclarations.IsFishboneVisible,
                () =>
                {
                    return isControlVisble(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_FISHBONE_LAB);

                },
                s =>
                {

                }
                );
                model.Properties.Property<bool>(
                PropertyStringDeclarations.IsStandardVisible,
                () =>
                {
                    return isControlVisbleStandard(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_FISHBONE_LAB);

                },
                s =>
                {

                }
                );
            }
            // Each calculation command is enabled only while its input columns are non-null, as
            // checked by the Can methods.
            model.CalculateHco3Command = new RelayCommand<PatientChartLabViewModel>(o => this.CalculateHco3Command(), o => this.CanCalculateHCO3());
            model.CalculateBECommand = new RelayCommand<PatientChartLabViewModel>(o => this.CalculateBECommand(), o => this.CanCalculateBE());
            model.SaveCommand = new RelayCommand<PatientChartLabViewModel>(o => this.SaveCommand());
            model.CancelCommand = new RelayCommand<PatientChartLabViewModel>(o => this.CancelCommand());
            // Lookups are registered before AddComboBoxProperty so the combo-box getter can find
            // the access list.
            lookups.ForEach(t => model.Lookups.AddLookupsProperty(t.Key, t.Value));
            this.AddComboBoxProperty();
        }

        /// <summary>
        /// AddComboBoxProperty
        /// </summary>
        private void AddComboBoxProperty()
        {
            // Binds the ACCESSVALUE property on the lab table to the access lookup, stored in the
            // ABG_ACCESS column.
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PR_LABS, PropertyStringDeclarations.ACCESSVALUE, LookupStringDeclarations.ACCESS, ColumnStringDeclarations.ABG_ACCESS);
        }

        /// <summary>
        /// AddPropertyForComboBox
        /// </summary>
        /// <param name="tables">DynamicModelBase</param>
        /// <param name="tableName">string</param>
        /// <param name="propertyName">string</param>
        /// <param name="lookupType">string</param>
        /// <param name="lookupForProperty">string</param>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            using (new Tracer("StandardLayoutController-AddPropertyForComboBox"))
            {
                // Both names are upper-cased before the dictionary lookups below, so they only
                // match keys that were stored in upper case.
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();
                IPropertyDefinition tableProperty = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();

                DynamicModel table = tableProperty.Getter(tables) as DynamicModel;
                // This piece of code adds the property to the table which we pass which is of type LookUpValue
                table.Property(propertyName, typeof(LookupValue), () => lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault(), s =>
                {
                    // Only the lookup's Value is stored in the row; clearing the selection stores
                    // null.
                    Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                    // Change events are raised for both the combo property and the underlying
                    // column so bindings on either refresh.
                    table.RaisePropertyChangedEvent(propertyName);
                    table.RaisePropertyChangedEvent(lookupForProperty);
                }
                );
            }
        }

        /// <summary>
        /// SaveCommand
        /// </summary>
        private void SaveCommand()
        {
            Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.PRID] = procedureRow[ColumnStringDeclarations.PRID];
            // PTA is always reset to 0 on save.
            Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.PTA] = 0;
            Tables[TableStringDeclarations.PR_LABS].AcceptChanges();
            // A null SQL id marks a lab row that has not been stored yet, which is the only case
            // that gets a new sequence number.
            if (Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.SQL_PR_LABS_ID] == null)
            {
                decimal prid;
                decimal.TryParse(Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.PRID].ToSafeString(), out prid);
                // The next sequence is one past the highest stored for this PRID; for example a
                // maximum of 3 gives 4, and an unparsable PRID is looked up as 0.
                decimal seq = standardLayoutService.GetMaxSeq(prid) + 1;
                Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.SEQ] = seq;
                // Writing the sequence into FIELD5 links the procedure row to this lab row, the
                // same key AttachModel uses to load it.
                procedureRow[ColumnStringDeclarations.FIELD5] = seq;
            }
            if (standardLayoutService.SaveTableRow(Tables[TableStringDeclarations.PR_LABS]))
            {
                // The window stays open when the save reports failure.
                this.model.Close();
            }
        }

        /// <summary>
        /// CalculateHco3Command
        /// </summary>
        public void CalculateHco3Command()
        {
            double pco2 = 0.0;
            double pco2Value;
            double phValue;
            double.TryParse(Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.PCO2].ToSafeString(), out pco2Value);
            double.TryParse(Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.PH].ToSafeString(), out phValue);
            // Computes HCO3 as 0.03 × pCO2 × 10^(pH − 6.1); with pCO2 40 and pH 7.4 this is 1.2 ×
            // 19.953 ≈ 23.943. Unparsable inputs count as 0.
            pco2 = (0.03 * pco2Value) * System.Math.Pow(10, phValue - 6.1);
            decimal hco3val;
            // Rounds to three decimals by formatting and re-parsing with the invariant culture; if
            // parsing fails the value stays 0.
            decimal.TryParse(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", pco2), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out hco3val);
            // The result is written through the model's lab table as a three-decimal string, for
            // example "23.943".
            this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_LABS).SetValue(ColumnStringDeclarations.HCO3, string.Format("{0:0.000}", hco3val));
        }

        /// <summary>
        /// CalculateBECommand
        /// </summary>
        private void CalculateBECommand()
        {
            double beValue;
            double hco3;
            double phValue;
            double.TryParse(Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.HCO3].ToSafeString(), out hco3);
            double.TryParse(Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.PH].ToSafeString(), out phValue);
            // With HCO3 24 and pH 7.4: 22.2888 + 101.898 − 124.58 gives −0.3932, stored as
            // "-0.393".
            beValue = 0.9287 * hco3 + 13.77 * phValue - 124.58;
            decimal beValForModel;
            decimal.TryParse(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", beValue), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out beValForModel);
            this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_LABS).SetValue(ColumnStringDeclarations.BE, string.Format("{0:0.000}", beValForModel));
        }

        /// <summary>
        /// CancelCommand
        /// </summary>
        private void CancelCommand()
        {
            // Unmodified rows close at once with no prompt.
            if (this.IsRowModified())
            {
                CustomDialogResult result = messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No);
                if (result == CustomDialogResult.Yes)
                {
                    // On Yes, edits are rolled back before closing; on No the dialog simply stays
                    // open.
                    Tables[TableStringDeclarations.PR_LABS].RejectChanges();
                    this.model.Close();
                }
                return;
            }
            this.model.Close();
        }

        /// <summary>
        /// To Check the Changes make to the table rows.
        /// </summary>
        /// <returns>bool</returns>
        private bool IsRowModified()
        {
            object originalValue = null;
            object newValue = null;
            // Compares every property of the lab row by its string form against the value it had
            // when loaded or last accepted.
            for (int count = 0; count < Tables[TableStringDeclarations.PR_LABS].PropertyNames.Length; count++)
            {
                originalValue = Tables[TableStringDeclarations.PR_LABS].GetOriginalValue(Tables[TableStringDeclarations.PR_LABS].PropertyNames[count]);
                newValue = Tables[TableStringDeclarations.PR_LABS][Tables[TableStringDeclarations.PR_LABS].PropertyNames[count]];
                // Null current values and DateTime values are skipped, so the date defaulted on
                // load never counts as an edit and a field cleared to null is not counted either.
                if (newValue != null && newValue.GetType() != typeof(DateTime) && originalValue.ToSafeString() != newValue.ToSafeString())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// To Check the PH and PCO2 Fields are filled.
        /// </summary>
        /// <returns>bool</returns>
        private bool CanCalculateHCO3()
        {
            // Gates the HCO3 command: both pH and pCO2 must be non-null, though a non-numeric
            // value still passes and is treated as 0 by the calculation.
            return Tables[TableStringDeclarations.PR_LABS]["PH"] != null && Tables[TableStringDeclarations.PR_LABS]["PCO2"] != null;
        }

        /// <summary>
        /// To Check the PH and HCO3 are filled.
        /// </summary>
        /// <returns>bool</returns>
        private bool CanCalculateBE()
        {
            // Gates the BE command on pH and HCO3 being non-null.
            return Tables[TableStringDeclarations.PR_LABS]["PH"] != null && Tables[TableStringDeclarations.PR_LABS]["HCO3"] != null;
        }
    }
}
