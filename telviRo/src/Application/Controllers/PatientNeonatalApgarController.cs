/*
 * Sets up the popup for one neonatal APGAR score. It loads or creates the patient's PT_NEO_APGAR
 * row, borrows the six score lists from the neonatal screen, and exposes both to the popup as
 * dynamic properties. For each score it adds a combo box property that turns the row's stored
 * value into a list entry and back. The constructor does all this, so the popup is ready before
 * ShowWindow runs. Save works out the total and stores the row; Cancel compares the row with its
 * loaded values and asks before throwing edits away.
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
    /// <summary>
    /// Popup of one APGAR score of the neonatal screen (a PT_NEO_APGAR row). The score lists are
    /// the neonatal screen's own, so both show the same choices.
    /// </summary>
    public class PatientNeonatalApgarController : Controller
    {
        /// <summary>
        /// Keyed by lookup name. The entries are the same collection objects the neonatal view
        /// model holds; they are not copies loaded here.
        /// </summary>
        Dictionary<string, ObservableCollection<Object>> Lookups = new Dictionary<string, ObservableCollection<Object>>();
        /// <summary>
        /// Keyed by table name; only PT_NEO_APGAR is put in.
        /// </summary>
        Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        private PatientNeonatalViewModel patientNeonatalViewModel;
        private PatientNeonatalApgarViewModel model;
        private IPatientInformationService patientInformationService;
        private PatientDetails patientDetails;
        private PatientNeonatalApgar patientNeonatalApgar;
        private IMessageBoxService messageBoxService;

        public PatientNeonatalApgarController(PatientNeonatalViewModel patientNeonatalViewModel, PatientNeonatalApgarViewModel model, IPatientInformationService patientInformationService, PatientDetails patientDetails, PatientNeonatalApgar patientNeonatalApgar, IMessageBoxService messageBoxService)
        {
            this.patientNeonatalViewModel = patientNeonatalViewModel;
            this.model = model;
            this.patientInformationService = patientInformationService;
            this.patientDetails = patientDetails;
            this.patientNeonatalApgar = patientNeonatalApgar;
            this.messageBoxService = messageBoxService;
            AttachModel();
        }

        private void AttachModel()
        {
            // No APGAR row given means a new score; the service then hands back an empty row with
            // the five score columns split out of APGAR.
            Tables[TableStringDeclarations.PT_NEO_APGAR] = this.patientInformationService.GetEditableNeonatalApgarDetails(this.patientNeonatalApgar != null ? (decimal?)this.patientNeonatalApgar.NeonatalApgarRowId : null);
            // The PTID is stamped before AcceptChanges, so it becomes part of the baseline that
            // CancelCommand compares against and does not count as an edit by itself.
            Tables[TableStringDeclarations.PT_NEO_APGAR][ColumnStringDeclarations.PTID] = this.patientDetails.PTID;
            Tables[TableStringDeclarations.PT_NEO_APGAR].AcceptChanges();

            new[] { LookupStringDeclarations.INTERVAL, LookupStringDeclarations.PULSE, LookupStringDeclarations.RESPIRATION, LookupStringDeclarations.ACTIVITY, LookupStringDeclarations.IRRITABILITY, LookupStringDeclarations.APPEARANCE }
                .ForEach(l => Lookups[l] = this.patientNeonatalViewModel.Lookups[l]);

            // Order matters here: the tables must be added to model.Tables before
            // AddComboBoxProperty runs. AddPropertyForComboBox finds the table property by name,
            // and without it FirstOrDefault gives null and the Getter call throws.
            Tables.ForEach(t => this.model.Tables.AddTableProperty(t.Key, t.Value));
            Lookups.ForEach(t => this.model.Lookups.AddLookupsProperty(t.Key, t.Value));
            AddComboBoxProperty();

            this.model.SaveCommand = new RelayCommand<PatientNeonatalApgarViewModel>(o => this.SaveCommand());
            this.model.CancelCommand = new RelayCommand<PatientNeonatalApgarViewModel>(o => this.CancelCommand());
        }

        private void AddComboBoxProperty()
        {
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_NEO_APGAR, PropertyStringDeclarations.INTERVALVALUE, LookupStringDeclarations.INTERVAL, "INTERVAL");
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_NEO_APGAR, PropertyStringDeclarations.PULSEVALUE, LookupStringDeclarations.PULSE, ColumnStringDeclarations.PULSE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_NEO_APGAR, PropertyStringDeclarations.RESPIRATIONVALUE, LookupStringDeclarations.RESPIRATION, ColumnStringDeclarations.RESPIRATION);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_NEO_APGAR, PropertyStringDeclarations.ACTIVITYVALUE, LookupStringDeclarations.ACTIVITY, ColumnStringDeclarations.ACTIVITY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_NEO_APGAR, PropertyStringDeclarations.IRRITABILITYVALUE, LookupStringDeclarations.IRRITABILITY, ColumnStringDeclarations.IRRITABILITY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_NEO_APGAR, PropertyStringDeclarations.APPEARANCEVALUE, LookupStringDeclarations.APPEARANCE, ColumnStringDeclarations.APPEARANCE);
        }

        /// <summary>
        /// The getter returns the first lookup entry whose Value compares equal to the row's
        /// column. For example, a PULSE of 2 selects the entry with Value 2, and no match shows
        /// nothing. The setter writes the entry's Value, or null when nothing is picked. It then
        /// raises change notices for both the combo property and the raw column, so bindings to
        /// either one refresh.
        /// </summary>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            // Both names are upper-cased before use. The property search below and the Tables and
            // Lookups dictionary keys compare them case-sensitively.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            var table = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault()
                                    .Getter(tables) as DynamicModel;

            table.Property(propertyName, typeof(LookupValue),
                                   () => Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault(),
                                   s =>
                                   {
                                       Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                                       table.RaisePropertyChangedEvent(propertyName);
                                       table.RaisePropertyChangedEvent(lookupForProperty);
                                   });
        }

        public bool? ShowWindow(string title, IView parentWindow)
        {
            model.DisplayTitle = title;
            // Comparing with true turns a null dialog result into false.
            return model.ShowDialog(parentWindow) == true;
        }

        private void SaveCommand()
        {
            // The service joins the five scores back into APGAR before it saves; the total the
            // neonatal list shows is their sum, an unset score counting 0 as in VitalController.
            TableRow apgar = Tables[TableStringDeclarations.PT_NEO_APGAR];
            // Example: PULSE 2, RESPIRATION 1, ACTIVITY unset, IRRITABILITY 2 and APPEARANCE 1
            // give an APGAR_TOTAL of 6.
            apgar["APGAR_TOTAL"] = new[] { ColumnStringDeclarations.PULSE, ColumnStringDeclarations.RESPIRATION, ColumnStringDeclarations.ACTIVITY, ColumnStringDeclarations.IRRITABILITY, ColumnStringDeclarations.APPEARANCE }.Sum(c => apgar[c].SafeConvert<decimal>());
            patientInformationService.SavePatientDetails(Tables[TableStringDeclarations.PT_NEO_APGAR], "PT_NEO_ROWID", TableStringDeclarations.PT_NEO_APGAR, "PT_NEO_ROWID");
            this.model.Close();
        }

        private void CancelCommand()
        {
            // Every column of the row is checked, including the score columns that the combo
            // setters write. Values are compared as strings against those captured at
            // AcceptChanges.
            bool isModified = Tables[TableStringDeclarations.PT_NEO_APGAR].PropertyNames.Any(p => Tables[TableStringDeclarations.PT_NEO_APGAR].GetOriginalValue(p).ToSafeString() != Tables[TableStringDeclarations.PT_NEO_APGAR][p].ToSafeString());
            // When nothing changed, the window closes without a prompt.
            if (!isModified || messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
            {
                // Rolls the row back to its baseline, so no value edited in the popup stays in the
                // row after it closes.
                this.Tables[TableStringDeclarations.PT_NEO_APGAR].RejectChanges();
                this.model.Close();
            }
        }
    }
}
