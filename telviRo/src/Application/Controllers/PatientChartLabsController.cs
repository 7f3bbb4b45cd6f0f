/*
 * Backs the labs list shown in both the enzymes view and the coagulation view. It loads the
 * patient's lab rows as one DataView, adds a display column for access names, and hands the same
 * view and the same new, open and delete commands to whichever view models are attached. Selection
 * changes in either view model land in one shared SelectedPatientChartEnzymes field, which the
 * open and delete commands act on. New and open build a popup controller for a PR_LABS row through
 * the injected factory and show it modally. Afterwards they reload the list and push the fresh
 * view to both view models.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Controllers
{
    using System;
    using Services.Interfaces;

    public class PatientChartLabsController : Controller
    {
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// Supplies the PRID that every query in this controller is keyed on.
        /// </summary>
        private ChartDetails chartDetail;

        private IView parentWindow;

        private PatientChartLabsEnzymesViewModel patientChartLabsViewModel;
        private PatientChartLabsCoagulationViewModel patientChartLabsCoagulationViewModel;

        /// <summary>
        /// Factory that yields a popup controller bound to the given PR_LABS row; it is called once
        /// per new or open action.
        /// </summary>
        private Func<TableRow, PatientChartEnzymesPopupController> lazyPatientChartEnzymesPopupController;
        /// <summary>
        /// Holds only the most recent popup controller, which Dispose releases.
        /// </summary>
        private PatientChartEnzymesPopupController patientChartEnzymesPopupController;
        private IStandardLayoutService standardLayoutService;
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        private DataView collectionLabs;
        /// <summary>
        /// A plain field-backed property with no change notification, so after each reload the new
        /// view is assigned to the attached view models explicitly.
        /// </summary>
        public DataView CollectionLabs
        {
            get { return collectionLabs; }
            set {
                collectionLabs = value;
            }
        }
      

        private DataRowView selectedPatientChartEnzymes;
        
        /// <summary>
        /// Current row for open and delete, written by whichever view model last raised a selection
        /// change; null disables both commands.
        /// </summary>
        public DataRowView SelectedPatientChartEnzymes
        {
            get { return selectedPatientChartEnzymes; }
            set
            {
                selectedPatientChartEnzymes = value;
             
            }
        }
    
        public PatientChartLabsController(
            ChartDetails chartDetail,
            IMessageBoxService messageBoxService,
            Func<TableRow, PatientChartEnzymesPopupController> lazyPatientChartEnzymesPopupController,
            IView parentWindow,
            IStandardLayoutService standardLayoutService)
        {
            this.messageBoxService = messageBoxService;
            this.chartDetail = chartDetail;
            this.parentWindow = parentWindow;
            this.lazyPatientChartEnzymesPopupController = lazyPatientChartEnzymesPopupController;
            this.standardLayoutService = standardLayoutService;
            // Loads the patient's labs with the service's second argument set to 1, the same call
            // that every reload below repeats.
            this.CollectionLabs = this.standardLayoutService.GetLabsDataASDataViewForSecLab(this.chartDetail.PRID, 1);
            AddAccessColumn();
        }

        /// <summary>
        /// Adds a string ACCESS column and fills each row by looking up its ABG_ACCESS id in
        /// TB_LABS_ABG_ACCESS, using that row's NAME or an empty string when no row comes back. The
        /// column is added unconditionally, and DataTable rejects a duplicate column name, so this
        /// must run once per freshly loaded view; each caller reloads the view just before.
        /// </summary>
        private void AddAccessColumn()
        {
            CollectionLabs.Table.Columns.Add("ACCESS",typeof(System.String));
            for (int i = 0; i < collectionLabs.Table.Rows.Count; i++)
            {
                TableRow table = this.standardLayoutService.GetTableRow(TableStringDeclarations.TB_LABS_ABG_ACCESS, new Dictionary<string, dynamic>{{ColumnStringDeclarations.ID, this.CollectionLabs[i][ColumnStringDeclarations.ABG_ACCESS]}});
                CollectionLabs[i]["ACCESS"] = table != null ? table["NAME"].ToSafeString() : string.Empty;              
            }
        }
        
        /// <summary>
        /// Binds the enzymes view model to the shared list, selection and commands. It also listens
        /// for that view model's selection property so the controller's selection follows it.
        /// </summary>
        public void AttachModel(PatientChartLabsEnzymesViewModel patientChartLabsViewModel)
        {
            this.patientChartLabsViewModel = patientChartLabsViewModel;
            this.patientChartLabsViewModel.CollectionLabs = this.CollectionLabs;
            this.patientChartLabsViewModel.SelectedPatientChartEnzymes = this.SelectedPatientChartEnzymes;
            Tables.ForEach(t => this.patientChartLabsViewModel.Tables.AddTableProperty(t.Key, t.Value));
            this.patientChartLabsViewModel.NewPatientChartLabsCommand = new RelayCommand<object>(NewPatientChartLabsCommand);
            this.patientChartLabsViewModel.OpenPatientChartLabsCommand = new RelayCommand<object>(OpenPatientChartLabsCommand, CanOpenPatientChartLabsCommand);
            // The double-click command has no can-execute check, which is why
            // OpenPatientChartLabsCommand tests for a selection itself.
            this.patientChartLabsViewModel.MouseDoubleClickCommand = new RelayCommand<PatientChartLabsEnzymesViewModel>(OpenPatientChartLabsCommand);
            this.patientChartLabsViewModel.DeletePatientChartLabsCommand = new RelayCommand<object>(DeletePatientChartLabsCommand, CanDeletePatientChartLabsCommand);

            AddWeakEventListener(this.patientChartLabsViewModel, OnChangedSelectionLabEnzymes, PropertyStringDeclarations.SelectedPatientChartEnzymes);
        }

        /// <summary>
        /// Applies the same wiring to the coagulation view model. Its selection also feeds the
        /// shared SelectedPatientChartEnzymes, so whichever view last changed selection decides
        /// which row open and delete use.
        /// </summary>
        public void AttachModel(PatientChartLabsCoagulationViewModel patientChartLabsCoagulationViewModel)
        {
            this.patientChartLabsCoagulationViewModel = patientChartLabsCoagulationViewModel;
            this.patientChartLabsCoagulationViewModel.CollectionLabs = this.CollectionLabs;
            this.patientChartLabsCoagulationViewModel.SelectedPatientChartCoagulation = this.SelectedPatientChartEnzymes;
            Tables.ForEach(t => this.patientChartLabsCoagulationViewModel.Tables.AddTableProperty(t.Key, t.Value));
           
            this.patientChartLabsCoagulationViewModel.NewPatientChartLabsCommand = new RelayCommand<object>(NewPatientChartLabsCommand);
            this.patientChartLabsCoagulationViewModel.OpenPatientChartLabsCommand = new RelayCommand<object>(OpenPatientChartLabsCommand, CanOpenPatientChartLabsCommand);
            this.patientChartLabsCoagulationViewModel.MouseDoubleClickCommand = new RelayCommand<PatientChartLabsCoagulationViewModel>(OpenPatientChartLabsCommand);
            this.patientChartLabsCoagulationViewModel.DeletePatientChartLabsCommand = new RelayCommand<object>(DeletePatientChartLabsCommand, CanDeletePatientChartLabsCommand);
            AddWeakEventListener(this.patientChartLabsCoagulationViewModel, OnChangedSelectionCoagulation, PropertyStringDeclarations.SelectedPatientChartCoagulation);
        }

        /// <summary>
        /// Fetches a PR_LABS row with SQL_PR_LABS_ID 0 for this patient and hands it to a new
        /// popup. After the dialog closes, the list is reloaded whether or not the user saved,
        /// because ShowNewWindow's result is not checked.
        /// </summary>
        private void NewPatientChartLabsCommand(object model)
        {
            var tableRow = this.standardLayoutService.GetTableRow(TableStringDeclarations.PR_LABS, new Dictionary<string, dynamic>{{ColumnStringDeclarations.PRID, this.chartDetail.PRID},{ColumnStringDeclarations.SQL_PR_LABS_ID, 0}});
            // PRID is set on the row explicitly; the popup reads it again to load its own copy and
            // to stamp it on save.
            tableRow[ColumnStringDeclarations.PRID] = this.chartDetail.PRID;
            this.patientChartEnzymesPopupController = lazyPatientChartEnzymesPopupController(tableRow);
            patientChartEnzymesPopupController.ShowNewWindow(parentWindow, StringDeclarations.Labs + " - New");
            this.CollectionLabs = standardLayoutService.GetLabsDataASDataViewForSecLab(this.chartDetail.PRID, 1);
            AddAccessColumn();
            if (this.patientChartLabsCoagulationViewModel != null)
            {
                this.patientChartLabsCoagulationViewModel.CollectionLabs = this.CollectionLabs;
            }
            if (this.patientChartLabsViewModel != null)
            {
                this.patientChartLabsViewModel.CollectionLabs = this.CollectionLabs;
            }
        }

        /// <summary>
        /// Loads the selected record by taking the row's first column as its SQL_PR_LABS_ID, so the
        /// labs query has to return that id as its first column.
        /// </summary>
        private void OpenPatientChartLabsCommand(object model)
        {
            if (this.SelectedPatientChartEnzymes != null)
            {
                var tableRow = this.standardLayoutService.GetTableRow(TableStringDeclarations.PR_LABS, new Dictionary<string, dynamic>{
					{ColumnStringDeclarations.PRID, this.chartDetail.PRID},
					{ColumnStringDeclarations.SQL_PR_LABS_ID, this.SelectedPatientChartEnzymes.Row.ItemArray[0]}});
                tableRow[ColumnStringDeclarations.PRID] = this.chartDetail.PRID;
                this.patientChartEnzymesPopupController = lazyPatientChartEnzymesPopupController(tableRow);
                patientChartEnzymesPopupController.ShowNewWindow(parentWindow, StringDeclarations.Labs + " - Open/Edit");
                // The reload and re-push follow the same steps as NewPatientChartLabsCommand, so
                // edits made in the popup appear in both views.
                this.CollectionLabs = standardLayoutService.GetLabsDataASDataViewForSecLab(this.chartDetail.PRID, 1);
                AddAccessColumn();
                if (this.patientChartLabsCoagulationViewModel != null)
                {
                    this.patientChartLabsCoagulationViewModel.CollectionLabs = this.CollectionLabs;
                }
                if (this.patientChartLabsViewModel != null)
                {
                    this.patientChartLabsViewModel.CollectionLabs = this.CollectionLabs;
                }
            }
        }

        private bool CanOpenPatientChartLabsCommand(object model)
        {
            return this.SelectedPatientChartEnzymes != null;
        }

        /// <summary>
        /// Deletes only when a row is selected, the user answers Yes, and that row's PTA equals 1.
        /// The conditions are evaluated in that order, so the dialog appears before PTA is checked,
        /// and a row with any other PTA value is left in place even after Yes.
        /// </summary>
        private void DeletePatientChartLabsCommand(object model)
        {
            if (this.SelectedPatientChartEnzymes != null && this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.PatientChartDeleteMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes && this.SelectedPatientChartEnzymes.Row[ColumnStringDeclarations.PTA].SafeConvert<decimal>() == 1)
            {
                // Removes the record by PRID and the row's first-column id, then rebuilds the list
                // as the other commands do.
                this.standardLayoutService.DeleteTableRowBySqlLabId(this.chartDetail.PRID, this.SelectedPatientChartEnzymes.Row.ItemArray[0].SafeConvert<decimal>());
                this.CollectionLabs = this.standardLayoutService.GetLabsDataASDataViewForSecLab(this.chartDetail.PRID, 1);
                AddAccessColumn();
                if (this.patientChartLabsCoagulationViewModel != null)
                {
                    this.patientChartLabsCoagulationViewModel.CollectionLabs = this.CollectionLabs;
                }
                if (this.patientChartLabsViewModel != null)
                {
                    this.patientChartLabsViewModel.CollectionLabs = this.CollectionLabs;
                }
            }
        }

        private bool CanDeletePatientChartLabsCommand(object model)
        {
            return this.SelectedPatientChartEnzymes != null;
        }

        /// <summary>
        /// Copies the view model's selection into the controller so the command predicates see it.
        /// </summary>
        private void OnChangedSelectionLabEnzymes(object sender, PropertyChangedEventArgs e)
        {
            SelectedPatientChartEnzymes = this.patientChartLabsViewModel.SelectedPatientChartEnzymes;
        }

        private void OnChangedSelectionCoagulation(object sender, PropertyChangedEventArgs e)
        {
            SelectedPatientChartEnzymes = this.patientChartLabsCoagulationViewModel.SelectedPatientChartCoagulation;
        }

        /// <summary>
        /// Base disposal runs first, then the popup controller created last is disposed. Popups
        /// from earlier actions are no longer referenced here, and nothing runs when disposing is
        /// false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(disposing);
                if (this.patientChartEnzymesPopupController != null)
                {
                    this.patientChartEnzymesPopupController.Dispose();
                }
            }
        }
    }
}
