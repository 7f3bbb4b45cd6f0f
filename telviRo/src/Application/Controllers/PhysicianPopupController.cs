/*
 * Drives a dialog for editing one physician entry in a patient's medical details. The constructor
 * stores its services and, when physician details are given, loads the physician-type lookup and
 * the PT_MEDDETAILS row keyed by patient id and record id. It then publishes both to the view
 * model, adds a combo-box property over the row's TYPE column, wires the save and cancel commands
 * and subscribes to row changes. Any change marks the row Updated, and that flag later decides
 * whether cancelling asks for confirmation. Saving passes the row to the service and closes the
 * dialog.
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
    public class PhysicianPopupController : Controller
    {
        /// <summary>
        /// Keyed by lookup type and filled only in AttachModel; the combo-box getter and the
        /// type-change handler read it.
        /// </summary>
        Dictionary<string, ObservableCollection<Object>> Lookups = new Dictionary<string, ObservableCollection<Object>>();
        /// <summary>
        /// Only PT_MEDDETAILS is stored, and every handler and command indexes it directly.
        /// </summary>
        Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        private IOtherPatientInfoService otherPatientInfoService;
        private ILookupService lookupService;
        private IMessageBoxService messageboxservice;
               private PhysicianViewModel model;

        private OtherPatientInfoPhysician physicianDetails;
        private TableRow prPTMAIN;

        internal PhysicianPopupController(PhysicianViewModel model, IOtherPatientInfoService otherPatientInfoService, ILookupService lookupService, OtherPatientInfoPhysician physiciandetails, IMessageBoxService messageboxservice, TableRow prPTMAIN)
        {
            this.model = model;
            this.otherPatientInfoService = otherPatientInfoService;
            this.lookupService = lookupService;
            this.physicianDetails = physiciandetails;
            this.messageboxservice = messageboxservice;
            this.prPTMAIN = prPTMAIN;

            AttachModel(model);
        }

        private void AttachModel(PhysicianViewModel model)
        {
            this.model = model;
            // With null details, no lookups, rows, commands or listeners are set up.
            if (this.physicianDetails != null)
            {
                // For an existing entry, the free-text field starts enabled when OtherName,
                // lower-cased, equals OtherSpeciality.
                if (this.physicianDetails.OtherName != null && this.physicianDetails.OtherName.ToLower() == StringDeclarations.OtherSpeciality)
                {
                    this.model.IsOtherPhysicianEnable = true;
                }
                Lookups[LookupStringDeclarations.PHYSICIANTYPE] = new ObservableCollection<Object>(this.lookupService.GetLookupFor(LookupStringDeclarations.PHYSICIANTYPE));

                Tables[TableStringDeclarations.PT_MEDDETAILS] = this.otherPatientInfoService.GetTableRow(TableStringDeclarations.PT_MEDDETAILS,
                            new Dictionary<string, object> { { ColumnStringDeclarations.PTID, physicianDetails.Ptid }, { ColumnStringDeclarations.SQL_PT_MEDDETAILS_ID,physicianDetails.SqlPTMedDetailsId } });

                // Writing PTID after the load makes the row hold the patient id whatever
                // GetTableRow returned.
                Tables[TableStringDeclarations.PT_MEDDETAILS][ColumnStringDeclarations.PTID] = physicianDetails.Ptid;

                // This must run before AddComboBoxProperty, which finds the table among
                // model.Tables' properties.
                Tables.ForEach(t => this.model.Tables.AddTableProperty(t.Key, t.Value));
                Lookups.ForEach(t => this.model.Lookups.AddLookupsProperty(t.Key, t.Value));
                AddComboBoxProperty(this.model);

                // The command parameter is ignored.
                this.model.SaveCommand = new RelayCommand<ImmunizationViewModel>(o => { this.SaveCommand(); });
                this.model.CancelCommand = new RelayCommand<ImmunizationViewModel>(o => { this.CancelCommand(); });

                AddWeakEventListener();
            }
        }

        private void AddComboBoxProperty(PhysicianViewModel model)
        {
            this.AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MEDDETAILS, PropertyStringDeclarations.PHYSICIANTYPEVALUE, LookupStringDeclarations.PHYSICIANTYPE,ColumnStringDeclarations.TYPE);
        }

        private void AddWeakEventListener()
        {
            // The first listener has no column filter, so any property change marks the row
            // Updated; the second reacts only to TYPE.
            this.AddWeakEventListener(Tables[TableStringDeclarations.PT_MEDDETAILS], this.OnValueChanged);
            this.AddWeakEventListener(Tables[TableStringDeclarations.PT_MEDDETAILS], this.OnPhysicianTypeChanged, ColumnStringDeclarations.TYPE);
        }

        private void OnPhysicianTypeChanged(object source, PropertyChangedEventArgs args)
        {
            // FirstOrDefault yields null when the stored type matches no lookup value (including
            // an empty type), and the free-text field is then disabled.
            var selectedType = (LookupValue)Lookups[LookupStringDeclarations.PHYSICIANTYPE].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString() == this.Tables[TableStringDeclarations.PT_MEDDETAILS][ColumnStringDeclarations.TYPE].ToSafeString());
            // The field is enabled only when a matching lookup exists and its Display,
            // lower-cased, equals OtherSpeciality; otherwise it is disabled and OTHER_NAME is
            // cleared.
            this.model.IsOtherPhysicianEnable = selectedType != null && selectedType.Display.ToLower() == StringDeclarations.OtherSpeciality;
            if (!this.model.IsOtherPhysicianEnable)
            {
                // Clearing goes through the view model's table rather than the raw row.
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PT_MEDDETAILS).SetValue<string>("OTHER_NAME", string.Empty);
            }
        }

        private void OnValueChanged(object sender, PropertyChangedEventArgs args)
        {
            this.Tables[TableStringDeclarations.PT_MEDDETAILS].RowState = TableRowState.Updated;
        }

        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            // Names are upper-cased so they match the dictionary keys and property names.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            // Throws if no property carries tableName, since FirstOrDefault's null is
            // dereferenced.
            var table = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault()
                                    .Getter(tables) as DynamicModel;

            // The getter returns the first lookup whose Value compares equal to the row's column,
            // or null. The setter stores the chosen Value, or null to clear the column, then
            // raises change for both the combo property and the raw column so bindings on either
            // refresh.
            table.Property(propertyName, typeof(LookupValue),
                                   () => Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault(),
                                   s =>
                                   {
                                       Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                                       table.RaisePropertyChangedEvent(propertyName);
                                       table.RaisePropertyChangedEvent(lookupForProperty);
                                   });
        }
        public bool? ShowWindow(IView parentWindow)
        {
            model.DisplayTitle = StringDeclarations.PhysicianOpenEdit;
            // The nullable dialog result is read with .Value; only a true result returns true.
            if (model.ShowDialog(parentWindow).Value)
            {
                return true;
            }
            return false;
        }

        public bool? ShowNewWindow(IView parentWindow)
        {
            model.DisplayTitle = StringDeclarations.PhysicianNew;
            if (model.ShowDialog(parentWindow).Value)
            {
                return true;
            }
            return false;
        }

        private void SaveCommand()
        {
            // The row is saved with its table name and SQL_PT_MEDDETAILS_ID as the key column.
            otherPatientInfoService.SavePatientDetails(Tables[TableStringDeclarations.PT_MEDDETAILS], ColumnStringDeclarations.SQL_PT_MEDDETAILS_ID, TableStringDeclarations.PT_MEDDETAILS, ColumnStringDeclarations.SQL_PT_MEDDETAILS_ID);
            this.model.Close();
        }
        private void CancelCommand()
        {
            // Only a row marked Updated prompts; answering No leaves the dialog open with the
            // edits in place.
            if (Tables[TableStringDeclarations.PT_MEDDETAILS].RowState == TableRowState.Updated)
            {
                if (messageboxservice.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    // Edits are discarded before closing, so the caller never sees them.
                    this.Tables[TableStringDeclarations.PT_MEDDETAILS].RejectChanges();
                    this.model.Close();
                }
            }
            else
            {
                this.model.Close();
            }
        }
    }
}
