/*
 * Edits the delta V force row of one chart entry in a dialog, keyed by the PRID and SEQ of the row
 * handed to the constructor. AttachModel loads that row and the measured-in lookup, publishes both
 * on the view model, adds a combo box property tying the lookup to the UNIT column, wires Save and
 * Cancel and only then starts listening to the row. Save copies PRID and SEQ back onto the row,
 * passes it to the ACN service and closes; Cancel asks before discarding edits. ShowNewWindow sets
 * the title and shows the dialog.
 */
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
    public class AcnDeltaForceController : Controller
    {
        private AcnDeltaForceViewModel model;
        private IMessageBoxService messageBoxService;
        /// <summary>
        /// The lookup lists this controller loads, by lookup name; AddPropertyForComboBox reads
        /// them by upper-cased name.
        /// </summary>
        private new Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        /// <summary>
        /// The rows this window edits, by table name; only the delta V row is stored.
        /// </summary>
        private new Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        private ILookupService lookupService;
        private IAcnUsedService acnUsedService; 
        /// <summary>
        /// The row given by the caller; its PRID and SEQ pick the delta V row to load and are
        /// written back before each save.
        /// </summary>
        TableRow deltaForceRow;

        public AcnDeltaForceController(AcnDeltaForceViewModel model, ILookupService lookupService, IAcnUsedService acnUsedService, IMessageBoxService messageBoxService, TableRow deltaForceRow)
        {
            this.model = model;
            this.messageBoxService = messageBoxService;
            this.lookupService = lookupService;
            this.acnUsedService = acnUsedService;
            this.deltaForceRow = deltaForceRow;
            AttachModel();
        }

        internal void AttachModel()
        {
            Lookups[LookupStringDeclarations.MEASUREDIN] = new ObservableCollection<object>(
            lookupService.GetLookupFor(LookupStringDeclarations.MEASUREDIN));

            // The row is read by the decimal forms of PRID and SEQ.
            Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV] = acnUsedService.GetTableRow(TableStringDeclarations.PR_MVI_ACN_DELTAV, new Dictionary<string, object> {
                { ColumnStringDeclarations.PRID, deltaForceRow[ColumnStringDeclarations.PRID].SafeConvert<decimal>() },
                { ColumnStringDeclarations.SEQ, deltaForceRow[ColumnStringDeclarations.SEQ].SafeConvert<decimal>() }
            });

            Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV][ColumnStringDeclarations.PRID] = deltaForceRow[ColumnStringDeclarations.PRID].SafeConvert<decimal>();

            Tables.ForEach(t => model.Tables.AddTableProperty(t.Key, t.Value));

            Lookups.ForEach(t => model.Lookups.AddLookupsProperty(t.Key, t.Value));

            // Runs after the tables are published on the model, because AddPropertyForComboBox
            // finds the table model among the published properties.
            AddComboBoxProperty(model);

            // The command parameter is not used; both commands act on this controller's row.
            model.SaveCommand = new RelayCommand<PatientChartPtaIVViewModel>((o) =>
            {
                SaveCommand();
            });

            model.CancelCommand = new RelayCommand<PatientChartPtaIVViewModel>((o) =>
            {
                CancelCommand();
            });

            // Attached last, so the loading and the PRID write above do not reach OnValueChanged.
            AddWeakEventListener();
        }

        /// <summary>
        /// Listens for changes on the delta V row
        /// </summary>
        private void AddWeakEventListener()
        {
            AddWeakEventListener(Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV], OnValueChanged);
        }

        /// <summary>
        /// This is invoked when row is updated
        /// </summary>
        private void OnValueChanged(object sender, PropertyChangedEventArgs args)
        {
            //change the rowstate to original to avoid NIRO issues for other tabs
            Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV].RowState = TableRowState.Original;
        }

        /// <summary>
        /// Save Api call
        /// </summary>
        private void SaveCommand()
        {
            // The raw values are copied here, while AttachModel wrote the decimal form of PRID.
            Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV][ColumnStringDeclarations.PRID] = deltaForceRow[ColumnStringDeclarations.PRID];
            Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV][ColumnStringDeclarations.SEQ] = deltaForceRow[ColumnStringDeclarations.SEQ];
            acnUsedService.SaveMVIDetails(Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV], ColumnStringDeclarations.SQL_PR_MVI_ACN_DELTAV_ID, TableStringDeclarations.PR_MVI_ACN_DELTAV, ColumnStringDeclarations.SQL_PR_MVI_ACN_DELTAV_ID);
            model.Close();
        }

        /// <summary>
        /// Checks for any changes , if yes a pop up is shown for confirmation of close , if no just closes the window.
        /// </summary>
        private void CancelCommand()
        {
            if (IsRowModified())
            {
                // Yes rolls the row back with RejectChanges and closes; No keeps the window open
                // with the edits.
                if (messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV].RejectChanges();
                    model.Close();
                }
                // A No answer leaves the window open.
                return;
            }
            model.Close();
        }

        /// <summary>
        /// Modified Row identification
        /// </summary>
        /// <returns>true if row is modified</returns>
        private bool IsRowModified()
        {
            object originalValue = null;
            object currentValue = null;
            // Walks every column of the delta V row and reports true on the first one whose
            // current text differs from its original text; an empty property list gives false.
            for (int i = 0; i < Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV].PropertyNames.Length; i++)
            {
                originalValue = Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV].GetOriginalValue(Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV].PropertyNames[i]);
                currentValue = Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV][Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV].PropertyNames[i]];
                // A column whose current value is null is never counted as changed.
                if (currentValue != null)
                {
                    // PRID is skipped, so the value written by AttachModel does not count as an
                    // edit. Values are compared as text: an original 5 and a current 5.0 give
                    // different strings, so the row counts as modified.
                    if (Tables[TableStringDeclarations.PR_MVI_ACN_DELTAV].PropertyNames[i] != ColumnStringDeclarations.PRID && originalValue.ToSafeString() != currentValue.ToSafeString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This method is to add a combo box property.
        /// </summary>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            // Tables and Lookups are then indexed by these upper-cased names, so the keys stored
            // in AttachModel must already match them in upper case.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            var g = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            DynamicModel table = g.Getter.Invoke(tables) as DynamicModel;
            table.Property(propertyName, typeof(LookupValue), () =>
            {
                // Returns the lookup entry whose Value compares equal to the column; with UNIT
                // holding 2, the entry with Value 2 is shown, and no match gives null, an empty
                // selection.
                return Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(
                  Tables[tableName][lookupForProperty])).FirstOrDefault();
            }, s =>
            {
                // Clearing the selection writes null to the column; both the combo property and
                // the column raise a change so either binding refreshes.
                Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                table.RaisePropertyChangedEvent(propertyName);
                table.RaisePropertyChangedEvent(lookupForProperty);
            });
        }

        private void AddComboBoxProperty(AcnDeltaForceViewModel model)
        {
            // The unit the force is measured in is stored in the UNIT column of the delta V row.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI_ACN_DELTAV, PropertyStringDeclarations.DELTAFORCEVALUE, LookupStringDeclarations.MEASUREDIN, ColumnStringDeclarations.UNIT);
        }

        /// <summary>
        /// Shows the window as a dialog.
        /// </summary>
        public bool? ShowNewWindow(IView parentWindow, string chartTitle)
        {
            model.DisplayTitle = chartTitle;
            // A dialog result of false gives false; only true gives true.
            if (model.ShowDialog(parentWindow).Value)
            {
                return true;
            }
            return false;
        }
    }
}
