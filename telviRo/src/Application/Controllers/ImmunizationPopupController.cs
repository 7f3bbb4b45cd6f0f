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
    public class ImmunizationPopupController : Controller
    {
        #region Members

        private const int years = 1900;
        private TableRow prPtMain;
        readonly IOtherPatientInfoService otherPatientInfoService;
        private readonly ILookupService lookupService;
        readonly OtherPatientInfoImmunization patientsDetails;
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        private ImmunizationViewModel model;
        private IMessageBoxService messageBoxService;
        #endregion Members

        #region [ Constructor ]



        /// <summary>
        /// constructor to construct ImmunizationPopupController
        /// </summary>
        /// <param name="model"></param>
        /// <param name="otherPatientInfoService"></param>
        /// <param name="lookupService"></param>
        /// <param name="patientsDetails"></param>
        /// <param name="messageBoxService"></param>
        /// <param name="ptmain"></param>
        internal ImmunizationPopupController(ImmunizationViewModel model, IOtherPatientInfoService otherPatientInfoService, ILookupService lookupService,
                                             OtherPatientInfoImmunization patientsDetails, IMessageBoxService messageBoxService, TableRow ptmain)
                      {
                          
                          
                          this.model = model;
                          this.otherPatientInfoService = otherPatientInfoService;
                          this.lookupService = lookupService;
                          this.patientsDetails = patientsDetails;
                          this.messageBoxService = messageBoxService;
                          prPtMain = ptmain;
                          AttachModel(model);


                      }

        #endregion Constructor

        #region [ AttachModel ]

        /// <summary>
        /// Attach the model and create the additional properties for comboBox
        /// </summary>
        /// <param name="model">View-Model</param>

        private void AttachModel(ImmunizationViewModel model)
        {
            this.model = model;

            // Nothing is wired up when no record is supplied, so the save and cancel commands stay
            // unset.
            if (patientsDetails != null)
            {
                // A record whose stored name is "other" (case-insensitive) opens with the
                // free-text field enabled.
                if (patientsDetails != null && patientsDetails.OtherName !=null && patientsDetails.OtherName.ToLower() == StringDeclarations.other)
                {
                    this.model.IsOtherImmunizationEnable = true;
                }
                CreatelookupforYear();
                Lookups[LookupStringDeclarations.IMMUNIZATIONTYPE] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.IMMUNIZATIONTYPE));
                Tables[TableStringDeclarations.PT_IMMUNE] = otherPatientInfoService.GetTableRow(TableStringDeclarations.PT_IMMUNE, new Dictionary<string, object> { { ColumnStringDeclarations.PTID, patientsDetails.Ptid }, { ColumnStringDeclarations.SQL_PT_IMMUNE_ID, patientsDetails.SqlPTImmuneId } });
                // Re-stamps the patient id on the loaded row, then AcceptChanges clears any change
                // tracking so the row starts out unmodified. The edits made inside this dialog are
                // then the only thing that can set the Updated state.
                Tables[TableStringDeclarations.PT_IMMUNE][ColumnStringDeclarations.PTID] = patientsDetails.Ptid;
                Tables[TableStringDeclarations.PT_IMMUNE].AcceptChanges();
                Tables.ForEach(t => this.model.Tables.AddTableProperty(t.Key, t.Value));
                Lookups.ForEach(t => this.model.Lookups.AddLookupsProperty(t.Key, t.Value));

                AddComboBoxProperty(this.model);

                this.model.SaveCommand = new RelayCommand<ImmunizationViewModel>(o => SaveCommand());
                this.model.CancelCommand = new RelayCommand<ImmunizationViewModel>(o => CancelCommand());
                AddWeakEventListener();
            }

        }
        #endregion
        #region [ OnImmunizationTypeChanged ]
        /// <summary>
        /// On Immunization Type Changed
        /// </summary>
        private void ImmunizationTypeChanged()
        {
            // The row's ID is matched to the type lookup by string form, so an int and a boxed
            // value with the same digits still match. FirstOrDefault gives null when no lookup
            // entry matches, for example when ID was cleared through the combo box, and the
            // "other" state is then disabled.
            model.IsOtherImmunizationEnable = Lookups[LookupStringDeclarations.IMMUNIZATIONTYPE].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString() == Tables[TableStringDeclarations.PT_IMMUNE][ColumnStringDeclarations.ID].ToSafeString())?.Display.ToLower() == StringDeclarations.other;
            if (!model.IsOtherImmunizationEnable)
            {
                // When the type is no longer "other", the free-text name is blanked so a stale
                // name is not saved with a different type.
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PT_IMMUNE).SetValue("OTHER_NAME", string.Empty);
            }
        }
        #endregion

        #region [ AddComboBoxProperty ]

        /// <summary>
        /// Adds the combo box property.
        /// </summary>
        /// <param name="model">The model.</param>
        private void AddComboBoxProperty(ImmunizationViewModel model)
        {
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_IMMUNE, PropertyStringDeclarations.IMMUNIZATIONTYPEVALUE, LookupStringDeclarations.IMMUNIZATIONTYPE, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_IMMUNE, PropertyStringDeclarations.YEARVALUE, LookupStringDeclarations.YEAR, ColumnStringDeclarations.YEAR);
        }

        #endregion

        #region [ AddWeakEventListener ]

        /// <summary>
        /// Attach weak event listener
        /// </summary>
        private void AddWeakEventListener()
        {
            // Any property change on the row marks it Updated, which is the only condition
            // SaveCommand checks before writing. Without this listener nothing is ever saved and
            // Cancel never asks for confirmation.
            AddWeakEventListener(Tables[TableStringDeclarations.PT_IMMUNE], new PropertyChangedEventHandler(OnValueChanged));
            // This second listener is filtered to the ID column, so only a change of immunization
            // type re-evaluates whether the free-text "other" name is enabled.
            AddWeakEventListener(Tables[TableStringDeclarations.PT_IMMUNE], new PropertyChangedEventHandler(OnImmunizationTypeChanged), ColumnStringDeclarations.ID);
        }
        #endregion [ AddWeakEventListener ]

        #region [ On Value Changed ]

        /// <summary>
        /// Updates the "other" immunization state when the immunization type changes
        /// </summary>
        /// <param name="source">Model in which PropertyChanged has occured</param>
        /// <param name="args">Event Handling properties</param>
        private void OnImmunizationTypeChanged(object source, PropertyChangedEventArgs args)
        {
            ImmunizationTypeChanged();
        }

        /// <summary>
        /// Marks the immunization row as updated
        /// </summary>
        /// <param name="sender">Model in which PropertyChanged has occured</param>
        /// <param name="args">Event Handling properties</param>
        private void OnValueChanged(object sender, PropertyChangedEventArgs args)
        {
            Tables[TableStringDeclarations.PT_IMMUNE].RowState = TableRowState.Updated;
        }

        #endregion

        #region [ CreatelookupforYear ]
        /// <summary>
        /// Creates the lookup for year.
        /// </summary>
        private void CreatelookupforYear()
        {
            using (new Tracer("ImmunizationPopupController-CreatelookupforYear"))
            {
                var years_lookup_value = new ObservableCollection<object>();
                int currentyear = DateTime.Now.Year;
                // Years are listed newest first, from the current year down to 1900 inclusive. In
                // 2024 that gives 125 entries, 2024 through 1900.
                for (int i = currentyear; i >= years; i--)
                {
                    years_lookup_value.Add(new LookupValue() { Display = (i).ToSafeString(), Value = i });
                }
                Lookups[LookupStringDeclarations.YEAR] = years_lookup_value;
            }
        }
        #endregion

        #region [ AddPropertyForComboBox ]
        /// <summary>
        /// Adds the property for ComboBox.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="lookupType">Type of the lookup.</param>
        /// <param name="lookupForProperty">The lookup for property.</param>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            // Table and lookup keys are upper-cased before use, so the dictionaries must have been
            // filled with upper-case keys for these lookups to resolve.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            IPropertyDefinition property = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            // The table's dynamic model is found by property name on the view model. This relies
            // on AttachModel having already registered the table properties, so
            // AddComboBoxProperty must run after Tables.ForEach.
            DynamicModel table = property.Getter(tables) as DynamicModel;

            // The combo box property has no stored value of its own. The getter looks up the
            // LookupValue matching the row column on every read, and the setter writes only the
            // raw Value back into the column. A null selection stores null.
            table.Property(propertyName, typeof(LookupValue), () => Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault(), s =>
            {
                Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                // Both the combo property and the underlying column raise change notifications, so
                // bindings to either stay in sync.
                table.RaisePropertyChangedEvent(propertyName);
                table.RaisePropertyChangedEvent(lookupForProperty);
            });
        }
        #endregion [ AddPropertyForComboBox ]

        #region [ ShowWindow ]

        /// <summary>
        /// Recent immunization window
        /// </summary>
        /// <param name="parentWindow">Recent immunization window as parent</param>
        /// <returns>dialog result of the window</returns>
        public bool? ShowWindow(IView parentWindow)
        {
            model.DisplayTitle = StringDeclarations.ImmunizationOpenEdit;
            // ShowDialog's nullable result is read with .Value, which throws if it returns null.
            // Otherwise the result is narrowed to true or false, never null.
            return model.ShowDialog(parentWindow).Value ? true : false;
        }

        #endregion

        #region [ SaveCommand ]

        /// <summary>
        /// ImmunizationViewModel Saved
        /// </summary>
        private void SaveCommand()
        {
            using (new Tracer("ImmunizationPopupController-SaveCommand"))
            {
                // The record is written only when an edit happened. An untouched dialog just
                // closes.
                if (Tables[TableStringDeclarations.PT_IMMUNE].RowState == TableRowState.Updated)
                    otherPatientInfoService.SavePatientDetails(Tables[TableStringDeclarations.PT_IMMUNE], ColumnStringDeclarations.SQL_PT_IMMUNE_ID, TableStringDeclarations.PT_IMMUNE, ColumnStringDeclarations.SQL_PT_IMMUNE_ID);
                model.Close();
            }
        }
        #endregion [ SaveCommand ]

        #region [ CancelCommand ]

        /// <summary>
        /// ImmunizationViewModel Cancel
        /// </summary>
        private void CancelCommand()
        {
            using (new Tracer("ImmunizationPopupController-CancelCommand"))
            {
                if (Tables[TableStringDeclarations.PT_IMMUNE].RowState == TableRowState.Updated)
                {
                    // Unsaved edits are discarded only after the user confirms. Answering No
                    // leaves the dialog open with the edits in place.
                    if (messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information) == CustomDialogResult.Yes)
                    {
                        // RejectChanges undoes the edits on the row before closing.
                        Tables[TableStringDeclarations.PT_IMMUNE].RejectChanges();
                        model.Close();
                    }
                    
                }
                else
                {
                    model.Close();
                }
            }
        }
        #endregion [ CancelCommand ]

        #region [ ShowNewWindow ]

        /// <summary>
        /// Recent immunization as new window
        /// </summary>
        /// <param name="parentWindow">Recent immunization window as parent</param>
        /// <returns>dialog result of the window</returns>
        public bool? ShowNewWindow(IView parentWindow)
        {
            model.DisplayTitle = StringDeclarations.ImmunizationNew;
            // This path differs from ShowWindow only in the title. Whether the record is new
            // depends on the row loaded in AttachModel.
            return model.ShowDialog(parentWindow).Value ? true : false;
        }
        #endregion
    }
}
