/*
 * Runs the patient's other-info screen. AttachModel loads lookups, takes the PT_MAIN row it is
 * given and fetches the PR_PT_EMPLOYER row for the chart's PRID, exposes both rows and
 * lookup-backed combo-box properties on the view model, and wires the immunization and physician
 * commands. Any property change on either row goes to one handler, which adjusts dependent fields,
 * starts a background save of both rows and asks the chart model about highlighting. The commands
 * open popup controllers built by injected factories, or delete after a yes/no prompt, and then
 * reload the affected list from the service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Extensions;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Commands and row listeners exist only after AttachModel runs, and every handler reads the
    /// fields that AttachModel sets.
    /// </summary>
    public class OtherPatientInfoController : Controller
    {
        static OtherPatientInfoController()
        {
        }
        /// <summary>
        /// Per instance, so the saving thread repeats the save only for changes to this screen's
        /// rows.
        /// </summary>
        private int threadCount;
        private readonly ILookupService lookupService;
        /// <summary>
        /// Builds the edit popup for one immunization and the PT_MAIN row. Only the controller from
        /// the latest edit is kept in the next field, and Dispose releases that one.
        /// </summary>
        private readonly Func<OtherPatientInfoImmunization, TableRow, ImmunizationPopupController> lazyImmunizationPopupController;
        private ImmunizationPopupController immunizationPopupController;

        private readonly IOtherPatientInfoService otherPatientInfoService;
        /// <summary>
        /// Patient id from AttachModel, used to reload both lists after edits and deletes.
        /// </summary>
        private decimal ptId;
        private OtherPatientInfoViewModel otherPatientInfoViewModel;
        private readonly Func<OtherPatientInfoPhysician, TableRow, PhysicianPopupController> lazyPhysicianPopupController;
        private PhysicianPopupController physicianPopupController;
        private IView parentWindow;
        /// <summary>
        /// Keyed by lookup name. Combo getters search these collections on every read, so a
        /// collection refilled in place changes what the combo can resolve without registering the
        /// property again. AddPropertyForComboBox upper-cases the lookup name before indexing, so
        /// keys must be stored upper-case; the country list is stored under the literal "COUNTRY".
        /// </summary>
        private readonly Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        /// <summary>
        /// Keyed by upper-case table name, the same key AddPropertyForComboBox uses after
        /// upper-casing. Combo setters write into these rows, and the save thread reads from them.
        /// </summary>
        private readonly Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        private readonly ChartDetails chartDetail;
        private IMessageBoxService messageBoxService;
        /// <summary>
        /// Shared by every change event and passed to the chart model's highlight check and
        /// highlight update.
        /// </summary>
        private List<string> properties = new List<string>();

        public OtherPatientInfoController(IOtherPatientInfoService otherPatientInfoService, ILookupService lookupService,
            Func<OtherPatientInfoImmunization, TableRow, ImmunizationPopupController> lazyImmunizationPopupController,
            Func<OtherPatientInfoPhysician, TableRow, PhysicianPopupController> lazyPhysicianPopupController,
            ChartDetails chartDetail, IMessageBoxService messageBoxService, IView parentWindow)
        {
            this.otherPatientInfoService = otherPatientInfoService;
            this.lookupService = lookupService;
            this.lazyImmunizationPopupController = lazyImmunizationPopupController;
            this.lazyPhysicianPopupController = lazyPhysicianPopupController;
            this.messageBoxService = messageBoxService;
            this.chartDetail = chartDetail;
            this.parentWindow = parentWindow;
            properties = new List<string>();
        }

        TableRow ptMain;

        /// <summary>
        /// Order matters: the rows and lookups must be in the dictionaries before they are copied
        /// to the view model, and the copy must happen before AddComboBoxProperty, which finds each
        /// table property on model.Tables by name.
        /// </summary>
        public void AttachModel(OtherPatientInfoViewModel model, decimal patientId, TableRow ptMain, ChartViewModel chartModel)
        {
            using (new Tracer("OtherPatientInfoController-AttachModel"))
            {
                this.ptMain = ptMain;
                ptId = patientId;
                this.otherPatientInfoViewModel = model;
                otherPatientInfoViewModel.ChartModel = chartModel;
                Lookups[LookupStringDeclarations.IMMUNIZATIONSTATUS] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.IMMUNIZATIONSTATUS));
                Tables[TableStringDeclarations.PT_MAIN] = this.ptMain;
                otherPatientInfoViewModel.PatientDetails = otherPatientInfoService.GetPatientDetails(ptId);
                otherPatientInfoViewModel.PhysicianDetails = otherPatientInfoService.GetPatientPhysicianDetails(ptId);
                otherPatientInfoViewModel.OpenEditImmunizationCommand = new RelayCommand<OtherPatientInfoViewModel>(OpenEditImmunizationCommand, CanOpenEditImmunizationCommand);
                otherPatientInfoViewModel.DeleteImmunizationCommand = new RelayCommand<OtherPatientInfoViewModel>(DeleteImmunizationCommand, CanDeletePatientCommand);
                otherPatientInfoViewModel.NewImmunizationCommand = new RelayCommand<OtherPatientInfoViewModel>(NewImmunizationCommand, CanNewImmunizationCommand);
                otherPatientInfoViewModel.OpenEditPhysicianCommand = new RelayCommand<OtherPatientInfoViewModel>(OpenEditPhysicianCommand, CanOpenEditPhysicianCommand);
                otherPatientInfoViewModel.DeletePhysicianCommand = new RelayCommand<OtherPatientInfoViewModel>(DeletePhysicianCommand, CanDeletePhysicianCommand);
                otherPatientInfoViewModel.NewPhysicianCommand = new RelayCommand<OtherPatientInfoViewModel>(NewPhysicianCommand, CanNewPhysicianCommand);
                otherPatientInfoViewModel.MouseDoubleClickCommand = new RelayCommand<OtherPatientInfoViewModel>(OpenEditImmunizationCommand);
                otherPatientInfoViewModel.MouseDoubleClickCommandPhysician = new RelayCommand<OtherPatientInfoViewModel>(OpenEditPhysicianCommand);
                Lookups[LookupStringDeclarations.INDUSTRY] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.INDUSTRY));
                Lookups[LookupStringDeclarations.OCCUPATION] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.OCCUPATION));
                Lookups[LookupStringDeclarations.STATEEMPLOYEE] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.STATEEMPLOYEE));
                Lookups["COUNTRY"] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.Country));

                // The employer row is looked up by PRID. PTID and PRID are then written onto
                // whatever row comes back, so the save has both key columns.
                Tables[TableStringDeclarations.PR_PT_EMPLOYER] = otherPatientInfoService.GetTableRow(TableStringDeclarations.PR_PT_EMPLOYER, new Dictionary<string, object> { { "PRID", chartDetail.PRID } });
                Tables[TableStringDeclarations.PR_PT_EMPLOYER][ColumnStringDeclarations.PTID] = chartDetail.PTID;
                Tables[TableStringDeclarations.PR_PT_EMPLOYER][ColumnStringDeclarations.PRID] = chartDetail.PRID;

                // Exposes each row and lookup on the view model under its dictionary key.
                Tables.ForEach(t => otherPatientInfoViewModel.Tables.AddTableProperty(t.Key, t.Value));
                Lookups.ForEach(t => otherPatientInfoViewModel.Lookups.AddLookupsProperty(t.Key, t.Value));
                AddComboBoxProperty(otherPatientInfoViewModel);

                // Both rows share one handler, which branches on the property name. Any other
                // column change still triggers a save.
                AddWeakEventListener(Tables[TableStringDeclarations.PR_PT_EMPLOYER], new PropertyChangedEventHandler(OnChangedPR_PT_EMPLOYER));
                AddWeakEventListener(Tables[TableStringDeclarations.PT_MAIN], new PropertyChangedEventHandler(OnChangedPR_PT_EMPLOYER));

                // The DBNull test comes first because Convert.ToInt32 throws on DBNull. The reason
                // field is shown only when the status is -2.
                if (!(this.ptMain[ColumnStringDeclarations.IMMUNE_STATUS] is DBNull) && Convert.ToInt32(this.ptMain[ColumnStringDeclarations.IMMUNE_STATUS]) == -2)
                    otherPatientInfoViewModel.ISVISIBLEREASON = true;
                else
                    otherPatientInfoViewModel.ISVISIBLEREASON = false;

                // A SERVICES row fetched with no filter supplies the default country.
                var serviceRow = otherPatientInfoService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
                // There are three cases. If the employer row has no country and no
                // SQL_PR_PT_EMPLOYER_ID, the country is taken from the services row, or set to 1
                // when that is blank, and IsEnabled is left unchanged. If a country is set, the
                // view is enabled only for "1" or "37", so "37" enables it and "5" disables it. If
                // the country is blank but an id exists, the view is disabled.
                if (String.IsNullOrWhiteSpace(Tables[TableStringDeclarations.PR_PT_EMPLOYER][ColumnStringDeclarations.COUNTRY].SafeConvert<string>()) &&
                    String.IsNullOrWhiteSpace(Tables[TableStringDeclarations.PR_PT_EMPLOYER]["SQL_PR_PT_EMPLOYER_ID"].ToSafeString()))
                {
                    Tables[TableStringDeclarations.PR_PT_EMPLOYER][ColumnStringDeclarations.COUNTRY] = string.IsNullOrEmpty(serviceRow[ColumnStringDeclarations.COUNTRY].ToSafeString()) ? 1 : serviceRow[ColumnStringDeclarations.COUNTRY];
                }
                else if (!String.IsNullOrWhiteSpace(Tables[TableStringDeclarations.PR_PT_EMPLOYER][ColumnStringDeclarations.COUNTRY].SafeConvert<string>()))
                {
                    if (Tables[TableStringDeclarations.PR_PT_EMPLOYER][ColumnStringDeclarations.COUNTRY].SafeConvert<string>() == "1" ||
                        Tables[TableStringDeclarations.PR_PT_EMPLOYER][ColumnStringDeclarations.COUNTRY].SafeConvert<string>() == "37")
                        otherPatientInfoViewModel.IsEnabled = true;
                    else
                        otherPatientInfoViewModel.IsEnabled = false;
                }
                else
                    otherPatientInfoViewModel.IsEnabled = false;
            }

        }

        /// <summary>
        /// Registers five combo properties. Each one maps a lookup list onto one column; the state
        /// combo writes to the STATE column.
        /// </summary>
        private void AddComboBoxProperty(OtherPatientInfoViewModel model)
        {
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_MAIN, PropertyStringDeclarations.IMMUNIZATIONSTATUSVALUE, LookupStringDeclarations.IMMUNIZATIONSTATUS, ColumnStringDeclarations.IMMUNE_STATUS);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PT_EMPLOYER, PropertyStringDeclarations.INDUSTRYVALUE, LookupStringDeclarations.INDUSTRY, ColumnStringDeclarations.INDUSTRY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PT_EMPLOYER, PropertyStringDeclarations.OCCUPATIONVALUE, LookupStringDeclarations.OCCUPATION, ColumnStringDeclarations.OCCUPATION);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PT_EMPLOYER, PropertyStringDeclarations.EMPLOYMENTCOUNTRYVALUE, LookupStringDeclarations.Country, ColumnStringDeclarations.COUNTRY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PT_EMPLOYER, PropertyStringDeclarations.STATEEMPLOYEEVALUE, LookupStringDeclarations.STATEEMPLOYEE, ColumnStringDeclarations.STATE);
        }

        /// <summary>
        /// Runs for every property change on PT_MAIN or PR_PT_EMPLOYER. The immunization-status and
        /// country branches run first, then the save thread and highlight task start regardless of
        /// which property changed.
        /// </summary>
        private void OnChangedPR_PT_EMPLOYER(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == ColumnStringDeclarations.IMMUNE_STATUS)
            {
                // Status -2 shows the reason field. Any other status hides the field and clears
                // the stored reason.
                if (Convert.ToInt32(ptMain[ColumnStringDeclarations.IMMUNE_STATUS]) == -2)
                    otherPatientInfoViewModel.ISVISIBLEREASON = true;
                else
                {
                    otherPatientInfoViewModel.ISVISIBLEREASON = false;
                    // IsStopRaiseChange is raised only around the clear. Keep the set and reset
                    // paired so the flag is never left raised on the row.
                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                    otherPatientInfoViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PT_MAIN).SetValue(ColumnStringDeclarations.IMMUNE_INCOMPLETE_REASON, string.Empty);
                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                }
            }

            if (args.PropertyName == ColumnStringDeclarations.COUNTRY)
            {
                // For country "1" or "37", the view is enabled, the state lookup is reloaded for
                // that country id and ZIP is cleared. For any other value, the view is disabled,
                // the state selection is cleared and ZIP is cleared.
                if (Tables[TableStringDeclarations.PR_PT_EMPLOYER][ColumnStringDeclarations.COUNTRY].SafeConvert<string>() == "1" ||
                        Tables[TableStringDeclarations.PR_PT_EMPLOYER][ColumnStringDeclarations.COUNTRY].SafeConvert<string>() == "37")
                {
                    otherPatientInfoViewModel.IsEnabled = true;

                    if (Tables[TableStringDeclarations.PR_PT_EMPLOYER][ColumnStringDeclarations.COUNTRY].SafeConvert<string>() == "1")
                    {
                        Tables[TableStringDeclarations.PR_PT_EMPLOYER].IsStopRaiseChange = true;
                        // Clearing and refilling the same collection keeps the instance that the
                        // view model's Lookups already holds, so the state combo keeps reading
                        // from it.
                        Lookups[LookupStringDeclarations.STATEEMPLOYEE].Clear();
                        Lookups[LookupStringDeclarations.STATEEMPLOYEE].AddRange(
                            new ObservableCollection<object>(otherPatientInfoService.GetStateLookup(new Decimal(1)))
                            );
                        otherPatientInfoViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PT_EMPLOYER).SetValue(ColumnStringDeclarations.ZIP, string.Empty);
                        Tables[TableStringDeclarations.PR_PT_EMPLOYER].IsStopRaiseChange = false;
                    }
                    if (Tables[TableStringDeclarations.PR_PT_EMPLOYER][ColumnStringDeclarations.COUNTRY].SafeConvert<string>() == "37")
                    {
                        Tables[TableStringDeclarations.PR_PT_EMPLOYER].IsStopRaiseChange = true;
                        Lookups[LookupStringDeclarations.STATEEMPLOYEE].Clear();
                        Lookups[LookupStringDeclarations.STATEEMPLOYEE].AddRange(
                            new ObservableCollection<object>(otherPatientInfoService.GetStateLookup(new Decimal(37)))
                            );
                        otherPatientInfoViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PT_EMPLOYER).SetValue(ColumnStringDeclarations.ZIP, string.Empty);
                        Tables[TableStringDeclarations.PR_PT_EMPLOYER].IsStopRaiseChange = false;
                    }
                }
                else
                {
                    otherPatientInfoViewModel.IsEnabled = false;
                    Tables[TableStringDeclarations.PR_PT_EMPLOYER].IsStopRaiseChange = true;
                    // Setting the combo property to null clears the state selection, not just the
                    // list.
                    otherPatientInfoViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PT_EMPLOYER).SetValue<LookupValue>("STATEEMPLOYEEVALUE", null);
                    otherPatientInfoViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PT_EMPLOYER).SetValue(ColumnStringDeclarations.ZIP, string.Empty);
                    Tables[TableStringDeclarations.PR_PT_EMPLOYER].IsStopRaiseChange = false;
                }
            }

            // Each change starts a new thread, and threadCount folds overlapping saves into
            // repeats on one thread. The highlight task runs alongside the save. It casts sender
            // to TableRow and indexes Tables by its TableName, so sender must be one of the two
            // stored rows.
            new Thread(SaveTableRowThread).Start();
            Task.Factory.StartNew(() =>
             {
                 if (otherPatientInfoViewModel.ChartModel.CanInvokeHighlight(sender, args, properties))
                     otherPatientInfoViewModel.ChartModel.OnChangeHighlightProperty(properties, Tables[(sender as TableRow).TableName]);
             });
        }

        /// <summary>
        /// Adds a LookupValue property to the named table model. The getter returns the first
        /// lookup whose Value compares equal to the column's current value, or null if none does.
        /// The setter writes the selected Value, or null, into the column and raises both the combo
        /// property and the column name so both bindings refresh. tableName must exist on tables,
        /// or Getter is called on null.
        /// </summary>
        protected void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            var propertyDefinition = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            var table = propertyDefinition.Getter(tables) as DynamicModel;
            table.Property(propertyName, typeof(LookupValue),
               () =>
               {
                   // Computed on each read, so the getter follows later column writes and lookup
                   // refills.
                   return Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault();
               }, s =>
               {
                   Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                   table.RaisePropertyChangedEvent(propertyName);
                   table.RaisePropertyChangedEvent(lookupForProperty);
               });
        }
         
        private void SaveTableRowThread(object obj)
        {
            using (new Tracer("OtherPatientInfoController-SaveTableRowThread"))
            {
                // Only the first concurrent thread saves: a thread that arrives while another is
                // still saving leaves its count in place, and the saving thread repeats the save
                // once for each such arrival before it exits.
                if (Interlocked.Increment(ref threadCount) == 1)
                {
                    do
                    {
                        // A DBNull status is sent as -25. A null value skips the PT_MAIN update,
                        // but the employer row is saved on every pass.
                        var value = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.IMMUNE_STATUS].SafeConvert<object>() == DBNull.Value ? -25 : Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.IMMUNE_STATUS].SafeConvert<object>();
                        if (value != null)
                            otherPatientInfoService.UpdatePTMain(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].SafeConvert<decimal>(), value, Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.IMMUNE_INCOMPLETE_REASON].ToSafeString());

                        // The key column name is passed both as the row's id column and as the
                        // last argument.
                        otherPatientInfoService.SavePatientDetails(Tables[TableStringDeclarations.PR_PT_EMPLOYER], ColumnStringDeclarations.SQL_PR_PT_EMPLOYER_ID, TableStringDeclarations.PR_PT_EMPLOYER, ColumnStringDeclarations.SQL_PR_PT_EMPLOYER_ID);
                    }
                    while (Interlocked.Decrement(ref threadCount) != 0);
                }
            }
        }

        #region Immunization Details
        /// <summary>
        /// Ignores the command argument and uses the attached view model. A controller is created
        /// even when nothing is selected, but the window is shown only for a selection. The
        /// immunization list is reloaded after ShowWindow returns.
        /// </summary>
        private void OpenEditImmunizationCommand(OtherPatientInfoViewModel model)
        {
            using (new Tracer("OtherPatientInfoController-OpenEditImmunizationCommand"))
            {
                model = this.otherPatientInfoViewModel;
                if (model != null)
                {
                    this.immunizationPopupController = this.lazyImmunizationPopupController(model.SelectedImmunization, ptMain);
                    if (model.SelectedImmunization != null)
                    {
                        this.immunizationPopupController.ShowWindow(this.parentWindow);
                    }
                    otherPatientInfoViewModel.PatientDetails = otherPatientInfoService.GetPatientDetails(ptId);
                }
            }
        }

        /// <summary>
        /// Guards the toolbar edit command. The double-click command has no guard and relies on the
        /// selection check inside the handler.
        /// </summary>
        private bool CanOpenEditImmunizationCommand(OtherPatientInfoViewModel model)
        {
            if (model != null && model.SelectedImmunization != null)
                return true;
            return false;
        }
        /// <summary>
        /// The new record carries the chart's PTID, and the list is reloaded by that id. The
        /// controller made here is not stored in a field, so Dispose does not reach it.
        /// </summary>
        private void NewImmunizationCommand(OtherPatientInfoViewModel model)
        {
            OtherPatientInfoImmunization newImmunization = new OtherPatientInfoImmunization();
            newImmunization.Ptid = this.chartDetail.PTID;
            this.lazyImmunizationPopupController(newImmunization, ptMain).ShowNewWindow(this.parentWindow);
            otherPatientInfoViewModel.PatientDetails = otherPatientInfoService.GetPatientDetails(newImmunization.Ptid);
        }

        private bool CanNewImmunizationCommand(OtherPatientInfoViewModel model)
        {
            return true;
        }

        /// <summary>
        /// Asks for confirmation first, then deletes the selection of the model passed in and
        /// reloads the list by ptId.
        /// </summary>
        private void DeleteImmunizationCommand(OtherPatientInfoViewModel model)
        {
            if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
            {
                if (model != null)
                {
                    otherPatientInfoService.DeletePatientDetails(model.SelectedImmunization);
                    otherPatientInfoViewModel.PatientDetails = otherPatientInfoService.GetPatientDetails(ptId);
                }
            }
        }

        /// <summary>
        /// Enables immunization delete only when an immunization is selected.
        /// </summary>
        private bool CanDeletePatientCommand(OtherPatientInfoViewModel model)
        {
            if (model != null && model.SelectedImmunization != null)
                return true;
            return false;
        }
        #endregion

        #region Physician Details
        /// <summary>
        /// Same flow as the immunization edit: it uses the attached view model, shows the popup
        /// only for a selection and reloads the physician list afterwards.
        /// </summary>
        private void OpenEditPhysicianCommand(OtherPatientInfoViewModel model)
        {
            using (new Tracer("OtherPatientInfoController-OpenEditPhysicianCommand"))
            {
                model = this.otherPatientInfoViewModel;
                if (model != null)
                {
                    this.physicianPopupController = this.lazyPhysicianPopupController(model.SelectedPhysician, ptMain);
                    if (model.SelectedPhysician != null)
                    {
                        this.physicianPopupController.ShowWindow(this.parentWindow);
                    }
                    otherPatientInfoViewModel.PhysicianDetails = otherPatientInfoService.GetPatientPhysicianDetails(ptId);
                }
            }
        }

        private bool CanOpenEditPhysicianCommand(OtherPatientInfoViewModel model)
        {
            if (model != null && model.SelectedPhysician != null)
                return true;
            return false;
        }

        /// <summary>
        /// Builds a physician record for the chart's PTID, opens it in a new popup and reloads the
        /// physician list by ptId.
        /// </summary>
        private void NewPhysicianCommand(OtherPatientInfoViewModel model)
        {
            using (new Tracer("OtherPatientInfoController-NewPhysicianCommand"))
            {
                OtherPatientInfoPhysician newImmunization = new OtherPatientInfoPhysician();
                newImmunization.Ptid = this.chartDetail.PTID;
                this.lazyPhysicianPopupController(newImmunization, ptMain).ShowNewWindow(this.parentWindow);
                otherPatientInfoViewModel.PhysicianDetails = otherPatientInfoService.GetPatientPhysicianDetails(ptId);
            }
        }

        private bool CanNewPhysicianCommand(OtherPatientInfoViewModel model)
        {
            return true;
        }

        /// <summary>
        /// Runs the delete only after a Yes answer and a non-null model, then reloads the physician
        /// list.
        /// </summary>
        private void DeletePhysicianCommand(OtherPatientInfoViewModel model)
        {
            using (new Tracer("OtherPatientInfoController-DeletePhysicianCommand"))
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    if (model != null)
                    {
                        otherPatientInfoService.DeletePatientDetailsPhysician(model.SelectedPhysician);
                        otherPatientInfoViewModel.PhysicianDetails = otherPatientInfoService.GetPatientPhysicianDetails(ptId);
                    }
                }
            }
        }

        private bool CanDeletePhysicianCommand(OtherPatientInfoViewModel model)
        {
            if (model != null && model.SelectedPhysician != null)
                return true;
            return false;
        }
        #endregion

        /// <summary>
        /// Does nothing unless disposing. Base disposal runs first, then the two stored popup
        /// controllers, which are the latest ones from the edit commands.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(disposing);
                if (this.immunizationPopupController != null)
                    this.immunizationPopupController.Dispose();
                if (this.physicianPopupController != null)
                    this.physicianPopupController.Dispose();
            }
        }
    }
}
