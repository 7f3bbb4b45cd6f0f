/*
 * Runs a dialog that edits one external report record belonging to a patient follow-up row. Setup
 * loads the report-type lookup and the PR_HOSP_UPDATE_REPORTS row matching the follow-up's PRID
 * and SEQ, puts both on the view model, and adds a combo-box property linking lookup items to the
 * REPORT_TYPE column. It then wires the save and cancel commands and listens for row changes. On a
 * change, the report type's row is read again to decide whether the other-registry field is shown.
 * Save copies the keys back, blanks the other-registry value when it is hidden, persists the row
 * and closes. Cancel asks for confirmation only when a column other than PRID differs from its
 * original value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using Repositories = telviRo.Data.Repositories;
using telviRo.Application.Services.Interfaces;
using telviRo.Framework.Dynamic.Models;
using telviRo.Data.Repositories;

namespace telviRo.Application.Controllers
{
    public class ExternalReportController : Controller
    {
        private ExternalReportViewModel model;
        private IMessageBoxService messageBoxService;
        private ILookupService lookupService;
        private IFollowupService followupService;
        /// <summary>
        /// Source of the PRID and SEQ keys, which are read during setup and again at save.
        /// </summary>
        private TableRow patientFollwoupRow;
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        /// <summary>
        /// Holds the report row and, after the first visibility check, the row of its current
        /// report type.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        public ExternalReportController(ExternalReportViewModel model, ILookupService lookupService, IFollowupService followupService, IMessageBoxService messageBoxService, TableRow patientFollwoupRow)
        {
            this.model = model;
            this.messageBoxService = messageBoxService;
            this.lookupService = lookupService;
            this.followupService = followupService;
            this.patientFollwoupRow = patientFollwoupRow;
            AttachModel();
        }

        /// <summary>
        /// The order matters: the report row must be in Tables before the visibility check reads
        /// its REPORT_TYPE. The listener is attached last, so the writes made during setup do not
        /// trigger OnValueChanged.
        /// </summary>
        internal void AttachModel()
        {
            Lookups[LookupStringDeclarations.EXTERNALREPORTTYPE] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.EXTERNALREPORTTYPE));

            Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS] = followupService.GetTableRow(TableStringDeclarations.PR_HOSP_UPDATE_REPORTS, new Dictionary<string, object> {{ColumnStringDeclarations.PRID, patientFollwoupRow[ColumnStringDeclarations.PRID].SafeConvert<decimal>()},
            { ColumnStringDeclarations.SEQ, patientFollwoupRow[ColumnStringDeclarations.SEQ].SafeConvert<decimal>()}});
            Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS][ColumnStringDeclarations.PRID] = patientFollwoupRow[ColumnStringDeclarations.PRID].SafeConvert<decimal>();

            Tables.ForEach(t =>
                { model.Tables.AddTableProperty(t.Key, t.Value); });

            Lookups.ForEach(t =>
                { model.Lookups.AddLookupsProperty((IDynamicModel) model.Lookups, t.Key, t.Value); });

            AddComboBoxProperty(model);

            // The command parameter type is ignored; the delegate discards its argument.
            model.SaveCommand = new RelayCommand<PatientChartPtaIVViewModel>(o => SaveCommand());

            model.CancelCommand = new RelayCommand<PatientChartPtaIVViewModel>(o => CancelCommand());

            ISOtherRegistryVisible();

            AddWeakEventListener();
        }

        private void ISOtherRegistryVisible()
        {
            // Fetches the report-type row whose ID equals the current REPORT_TYPE and replaces the
            // previous entry under this key.
            Tables["TB_NEMSIS3_REPORTTYPE"] = followupService.GetTableRow("TB_NEMSIS3_REPORTTYPE", new Dictionary<string, object> { { ColumnStringDeclarations.ID, Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS][ColumnStringDeclarations.REPORT_TYPE].SafeConvert<decimal>() } });

            // Only a flag of 1 shows the field. A null flag converts to 0 and hides it.
            int otherFlag = Convert.ToInt32(Tables["TB_NEMSIS3_REPORTTYPE"]["OTHER_FLAG"]);

            model.IsOtherRegistryVisible = otherFlag == 1 ? true : false;
        }

        private void AddWeakEventListener()
        {
            AddWeakEventListener(Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS], OnValueChanged);
        }

        private void OnValueChanged(object sender, PropertyChangedEventArgs args)
        {
            // IsRowModified compares values against GetOriginalValue, not RowState, so resetting
            // the state here does not hide edits from the cancel check.
            Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS].RowState = TableRowState.Original;
            ISOtherRegistryVisible();
        }

        private void SaveCommand()
        {
            // The keys are copied as stored on the follow-up row, without the decimal conversion
            // used during setup.
            Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS][ColumnStringDeclarations.PRID] = patientFollwoupRow[ColumnStringDeclarations.PRID];
            Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS][ColumnStringDeclarations.SEQ] = patientFollwoupRow[ColumnStringDeclarations.SEQ];
            if (!model.IsOtherRegistryVisible)
            {
                // If a value was entered under an earlier "other" report type, it is cleared so it
                // is not saved with a type that hides the field.
                Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS][ColumnStringDeclarations.OTHER_REGISTRY] = string.Empty;
            }
            followupService.SaveExtRptDetails(Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS], ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_REPORTS_ID, TableStringDeclarations.PR_HOSP_UPDATE_REPORTS, ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_REPORTS_ID);
            model.Close();
        }

        private void CancelCommand()
        {
            if (IsRowModified())
            {
                // Only Yes rolls the row back with RejectChanges and closes; No leaves the dialog
                // open with the edits intact.
                if (messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS].RejectChanges();
                    model.Close();
                }
            }
            else
            {
                model.Close();
            }
        }

        /// <summary>
        /// Compares the string form of each property's original and current value. PRID is skipped
        /// because setup writes it, and null current values are skipped. For example, an original
        /// REPORT_TYPE of 3 and a current one of 5 give "3" != "5", so the method returns true.
        /// </summary>
        private bool IsRowModified()
        {
            object oValue = null;
            object cValue = null;

            for (int i = 0; i < Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS].PropertyNames.Length; i++)
            {
                oValue = Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS].GetOriginalValue(Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS].PropertyNames[i]);
                cValue = Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS][Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS].PropertyNames[i]];

                if (cValue != null && Tables[TableStringDeclarations.PR_HOSP_UPDATE_REPORTS].PropertyNames[i] != ColumnStringDeclarations.PRID && oValue.ToSafeString() != cValue.ToSafeString())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Upper-cases the table and lookup names before using them as keys, so the keys in Lookups
        /// and Tables must already be upper case. The getter returns the first lookup item whose
        /// Value matches the column, or null if none matches. The setter writes that Value, or
        /// null, and raises change events for both the combo property and the column so controls
        /// bound to either refresh.
        /// </summary>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            var tb = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            var table = tb.Getter(tables) as DynamicModel;

            table.Property(propertyName, typeof(LookupValue), () =>
            {
                return Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault();
            }, new Action<object>(s =>
            {
                Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                table.RaisePropertyChangedEvent(propertyName);
                table.RaisePropertyChangedEvent(lookupForProperty);
            })
                );
        }

        private void AddComboBoxProperty(ExternalReportViewModel model)
        {
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_HOSP_UPDATE_REPORTS, PropertyStringDeclarations.EXTERNALREPORTTYPEVALUE, LookupStringDeclarations.EXTERNALREPORTTYPE, ColumnStringDeclarations.REPORT_TYPE);
        }

        #region Public Methods

        /// <summary>
        /// Returns true only when the dialog result is true; any other result gives false.
        /// </summary>
        public bool? ShowNewWindow(IView parentWindow, string chartTitle)
        {
            model.DisplayTitle = chartTitle;

            if (model.ShowDialog(parentWindow).Value)
                return true;
            else
                return false;
        }
        #endregion

    }
}
