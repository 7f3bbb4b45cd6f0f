/*
 * Runs a modal dialog that edits one phone table row. The constructor stores the row and services
 * and calls AttachModel, which registers the row and the phone-number-type lookup on the view
 * model, adds a combo-box property bound to the row, and wires the save and cancel commands. Save
 * flags the row as updated and saved. Cancel asks for confirmation only when some column differs
 * from its original value, and on Yes rolls the row back. ShowNewWindow sets the title and reports
 * whether the dialog returned true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data;

using telviRo.Application.ViewModels;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;

namespace telviRo.Application.Controllers
{
    public class PhoneInformationController : Controller
    {
        PhoneInformationViewModel model;
        IMessageBoxService messageBoxService;
        ILookupService lookupService;
        TableRow phoneInformation;

        public PhoneInformationController(PhoneInformationViewModel model, ILookupService lookupService, IMessageBoxService messageBoxService, TableRow phoneInformation)
        {
            this.model = model;
            this.messageBoxService = messageBoxService;
            this.lookupService = lookupService;
            this.phoneInformation = phoneInformation;
            AttachModel();
        }

        /// <summary>
        /// The combo-box getter and setter read these dictionaries on every call, looking them up
        /// by upper-cased name, so their keys must already be upper case to be found.
        /// </summary>
        Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        internal void AttachModel()
        {
            Lookups[LookupStringDeclarations.PHONENUMBERTYPE] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.PHONENUMBERTYPE));

            Tables[TableStringDeclarations.PR_PT_PHONE] = phoneInformation;

            // Both dictionaries must be filled before this point because their entries are copied
            // into the model here. AddComboBoxProperty then finds the table on model.Tables by
            // name, so it must run after this.
            Tables.ForEach(t => model.Tables.AddTableProperty(t.Key, t.Value));
            Lookups.ForEach(t => model.Lookups.AddLookupsProperty(t.Key, t.Value));

            AddComboBoxProperty();

            model.SaveCommand = new RelayCommand<PhoneInformationViewModel>(o => { SaveCommand(); });
            model.CancelCommand = new RelayCommand<PhoneInformationViewModel>(o => { CancelCommand(); });
        }

        private void SaveCommand()
        {
            // No changes are rejected here, so the edits made in the dialog stay on the row, which
            // is then marked Updated with its IsSaved column set to true.
            model.Close();
            Tables[TableStringDeclarations.PR_PT_PHONE].RowState = TableRowState.Updated;
            Tables[TableStringDeclarations.PR_PT_PHONE]["IsSaved"] = true;
        }

        private void CancelCommand()
        {
            // An unchanged row closes without a prompt. Answering No keeps the dialog open with
            // the edits intact.
            if (IsRowModified())
            {
                if (messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    Tables[TableStringDeclarations.PR_PT_PHONE].RejectChanges();
                    model.Close();
                }
            }
            else
            {
                model.Close();
            }
        }

        private bool IsRowModified()
        {
            object obj1;
            object obj2;

            // Each column's original and current values are compared as strings. PRID is skipped,
            // and so is any column whose current value is null, so clearing a field to null does
            // not count as a change.
            for (int i = 0; i < Tables[TableStringDeclarations.PR_PT_PHONE].PropertyNames.Length; i++)
            {
                obj1 = Tables[TableStringDeclarations.PR_PT_PHONE].GetOriginalValue(Tables[TableStringDeclarations.PR_PT_PHONE].PropertyNames[i]);
                obj2 = Tables[TableStringDeclarations.PR_PT_PHONE][Tables[TableStringDeclarations.PR_PT_PHONE].PropertyNames[i]];
                if (obj2 != null && Tables[TableStringDeclarations.PR_PT_PHONE].PropertyNames[i] != ColumnStringDeclarations.PRID)
                {
                    if (obj1.ToSafeString() != obj2.ToSafeString())
                        return true;
                }
            }
            return false;
        }

        private void AddPropertyForComboBox(Framework.Dynamic.Models.DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            // FirstOrDefault yields null when no property has the upper-cased table name, and
            // prop.Getter would then fail.
            Framework.Dynamic.Models.IPropertyDefinition prop = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();

            Framework.Dynamic.Models.DynamicModel table = prop.Getter.Invoke(tables) as Framework.Dynamic.Models.DynamicModel;
            table.Property(
                propertyName,
                typeof(Domain.LookupValue),
                () =>
                {
                    // Returns the lookup entry whose Value matches the row's column, or null when
                    // none matches.
                    return Lookups[lookupType]
                        .Where(l => (l as Domain.LookupValue).Value.Compare(Tables[tableName][lookupForProperty]))
                        .FirstOrDefault();
                },
                s =>
                {
                    // A null selection clears the column. Both the combo property and the
                    // underlying column raise change notifications so that bindings to either one
                    // refresh.
                    Tables[tableName][lookupForProperty] = (s != null) ? ((Domain.LookupValue)s).Value : null;
                    table.RaisePropertyChangedEvent(propertyName);
                    table.RaisePropertyChangedEvent(lookupForProperty);
                }
                );
        }

        private void AddComboBoxProperty()
        {
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PT_PHONE, PropertyStringDeclarations.PHONENUMBERTYPEVALUE, LookupStringDeclarations.PHONENUMBERTYPE, ColumnStringDeclarations.NEMSIS3);
        }

        /// <summary>
        /// Shows the corresponding ui
        /// </summary>
        public bool? ShowNewWindow(IView parentWindow, string chartTitle)
        {
            model.DisplayTitle = chartTitle;
            
            // ShowDialog returns a nullable bool. Null and false both map to false, so this method
            // never actually returns null.
            if (model.ShowDialog(parentWindow) == true)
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
