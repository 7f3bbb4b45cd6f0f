/*
 * Backs a list of patients linked to the current chart: it loads them from the associated-patients
 * service and wires the view model's commands to add, remove and open related charts. AttachModel
 * has to be called before anything else, because UpdateRecord does nothing until a view model is
 * stored and the command checks read the service and PR_MAIN rows it keeps. Adding or removing a
 * chart sends null object messages through the messenger so the patient lists here and in other
 * controllers reload. Open chart windows are found by searching
 * FenveVoContext.Current.ChartViewModels for an entry whose value compares equal to a PRID.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data.Metadata;
    using telviRo.Framework.Data.SqlCE;
    using telviRo.Framework.Messaging;
    using telviRo.Framework.Services.Interfaces;
    using System.Windows.Forms;

    /// <summary>
    /// Holds one attached view model plus the chart details and table rows it came with, so each
    /// instance serves a single associated-patients view.
    /// </summary>
    public class AssociatedPatientsController : telviRo.Framework.Controller
    {
        /// <summary>
        /// The associated patients service.
        /// </summary>
        private IAssociatedPatientsService associatedPatientsService;

        /// <summary>
        /// The message box service.
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// The chart service
        /// </summary>
        private IChartService chartService;

        /// <summary>
        /// The lookup service
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// The chart details.
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// The view model.
        /// </summary>
        private AssociatedPatientsViewModel viewModel;

        /// <summary>
        /// The chart controller.
        /// </summary>
        private Func<DispatchDetails, ChartController> chartController;

        /// <summary>
        /// The lazy chart controller chart details.
        /// </summary>
        private Func<ChartDetails, ChartController> lazyChartControllerChartDetails;

        /// <summary>
        /// The lazy patient relationship model.
        /// </summary>
        private Func<PatientRelationshipViewModel> lazyPatientRelationshipModel;

        /// <summary>
        /// The messenger.
        /// </summary>
        private IMessenger messenger;

        /// <summary>
        /// The service table row.
        /// </summary>
        private TableRow serviceTable;

        /// <summary>
        /// The main pr main.
        /// </summary>
        private TableRow prMain;


        /// <summary>
        /// Initializes a new instance of the <see cref="AssociatedPatientsController" /> class.
        /// </summary>
        /// <param name="associatedPatientsService">The associated patients service.</param>
        /// <param name="lazyChartController">The lazy chart controller.</param>
        /// <param name="lazyChartControllerChartDetails">The lazy chart controller chart details.</param>
        /// <param name="messageBoxService">The message box service.</param>
        /// <param name="lazyPatientRelationshipModel">The lazy patient relationship model.</param>
        /// <param name="chartService">The chart service.</param>
        /// <param name="lookupService">The lookup service.</param>
        /// <param name="messenger">The messenger.</param>
        /// <param name="metadataProvider">The metadata provider.</param>
        public AssociatedPatientsController(
            IAssociatedPatientsService associatedPatientsService,
            Func<DispatchDetails, ChartController> lazyChartController,
            Func<ChartDetails, ChartController> lazyChartControllerChartDetails,
            IMessageBoxService messageBoxService,
            Func<PatientRelationshipViewModel> lazyPatientRelationshipModel,
            IChartService chartService,
            ILookupService lookupService,
            IMessenger messenger,
            IMetadataProvider metadataProvider)
        {
            this.associatedPatientsService = associatedPatientsService;
            this.chartController = lazyChartController;
            this.lazyChartControllerChartDetails = lazyChartControllerChartDetails;
            this.messageBoxService = messageBoxService;
            this.lazyPatientRelationshipModel = lazyPatientRelationshipModel;
            this.chartService = chartService;
            this.lookupService = lookupService;
            this.messenger = messenger;
            // Registers UpdateRecord as this instance's handler for object messages, so refresh
            // messages reload the patient list; Dispose removes this registration.
            this.messenger.Register<object>(this, this.UpdateRecord);
        }

        /// <summary>
        /// Attaches the model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="chartDetails">The chart details.</param>
        /// <param name="serviceTable">The service table.</param>
        /// <param name="prMain">The pr main.</param>
        public void AttachModel(AssociatedPatientsViewModel viewModel, ChartDetails chartDetails, TableRow serviceTable, TableRow prMain)
        {
            using (new Tracer("AssociatedPatientsController-AttachModel"))
            {
                // The four fields are stored first because UpdateRecord and CanAddNewPatient read
                // them.
                this.viewModel = viewModel;
                this.chartDetails = chartDetails;
                this.serviceTable = serviceTable;
                this.prMain = prMain;
                // Fills Patients now that viewModel, prMain and chartDetails are set; earlier
                // messages were ignored because viewModel was still null.
                this.UpdateRecord(null);
                // NewPatient, RemovePatient and FocusPatient get can-execute checks, but
                // MouseDoubleClickCommand does not, so a double click always reaches FocusChart
                // and relies on its own null and selection checks.
                this.viewModel.NewPatient = new RelayCommand<AssociatedPatientsViewModel>(this.NewChart, this.CanAddNewPatient);
                this.viewModel.RemovePatient = new RelayCommand<AssociatedPatientsViewModel>(this.RemoveChart, this.CanRemoveChart);
                this.viewModel.FocusPatient = new RelayCommand<AssociatedPatientsViewModel>(this.FocusChart, this.CanFocusChart);
                this.viewModel.MouseDoubleClickCommand = new RelayCommand<AssociatedPatientsViewModel>(this.FocusChart);
            }
        }

        /// <summary>
        /// News the chart.
        /// </summary>
        /// <param name="model">The model.</param>
        private void NewChart(AssociatedPatientsViewModel model)
        {
            using (new Tracer("AssociatedPatientsController-NewChart"))
            {
                // The new chart starts from the current chart's PRID, PTID and DispatchId;
                // RelationshipId is only added on the Yes path.
                DispatchDetails dispatchDetails = new DispatchDetails();
                dispatchDetails.PRID = chartDetails.PRID;
                dispatchDetails.PTID = chartDetails.PTID;
                dispatchDetails.DispatchId = chartDetails.DispatchId;

                // Yes asks for a relationship before opening the chart, No opens it with no
                // relationship, and any other result leaves things unchanged.
                CustomDialogResult result = this.messageBoxService.ShowYesNo(StringDeclarations.RelatedPatientMessage, MessageDeclarations.RelatedPatientMessage, CustomDialogIcon.Question);
                if (result == CustomDialogResult.Yes)
                {
                    PatientRelationshipViewModel patientRelationshipViewModel = this.lazyPatientRelationshipModel();
                    // The dialog's radio buttons come from the RELATIONSHIP lookup list.
                    patientRelationshipViewModel.View.AttachRadioButton(this.lookupService.GetLookupFor(LookupStringDeclarations.RELATIONSHIP));
                    // Get the model that holds the current chart from the dictionary
                    ChartViewModel selectedModel = (from c in FenveVoContext.Current.ChartViewModels
                                                    where c.Value.Compare(chartDetails.PRID)
                                                    select c).FirstOrDefault().Key as ChartViewModel;

                    // The relationship dialog is shown over the current chart's window, and the
                    // chart is only created when the dialog returns true.
                    if (patientRelationshipViewModel.ShowDialog(selectedModel.View).Value)
                    {
                        // Finds the TB_PT_RELATIVES row whose NAME matches the chosen relationship
                        // text (trimmed), and its ID becomes the dispatch RelationshipId.
                        TableRow relativeTable = this.associatedPatientsService.GetTableRow(TableStringDeclarations.TB_PT_RELATIVES, new System.Collections.Generic.Dictionary<string, object>() { { ColumnStringDeclarations.NAME, patientRelationshipViewModel.Relationship.ToString().Trim() } });
                        dispatchDetails.RelationshipId = relativeTable[ColumnStringDeclarations.ID].GetDecimal();
                        // After the new chart window opens, null messages ask this controller and
                        // the patient information controller to reload.
                        this.chartController(dispatchDetails).Show();
                        this.messenger.Send<object, AssociatedPatientsController>(null);
                        this.messenger.Send<object, PatientInformationController>(null);
                    }
                }

                else if (result == CustomDialogResult.No)
                {
                    this.chartController(dispatchDetails).Show();
                    this.messenger.Send<object, AssociatedPatientsController>(null);
                    this.messenger.Send<object, PatientInformationController>(null);
                }
            }
        }

        /// <summary>
        /// Can the chart added.
        /// </summary>
        /// <returns>Returns on the basis of the service.</returns>
        private bool CanAddNewPatient(AssociatedPatientsViewModel model)
        {
            // MAX_PT is compared as trimmed text. "0" always allows adding, "2" allows it only
            // while the list is empty, and "1" or any other value blocks it. For example, MAX_PT
            // "2" with one listed patient gives false.
            bool canAdd = false;
            if (this.serviceTable["MAX_PT"].ToSafeString().Trim().Equals("0") || (this.serviceTable["MAX_PT"].ToSafeString().Trim().Equals("2") && this.viewModel.Patients.Count() == 0))
            {
                canAdd = true;
            }
            else if (this.serviceTable["MAX_PT"].ToSafeString().Trim().Equals("1"))
            {
                canAdd = false;
            }
            else
            {
                canAdd = false;
            }

            return canAdd;
        }

       

        /// <summary>
        /// Updates the record.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void UpdateRecord(object obj)
        {
            if (this.viewModel != null)
            {
                // The list is keyed by the PR_MAIN row's PARENT_PRID together with the current
                // chart's PRID, so it holds the charts grouped with this one.
                this.viewModel.Patients = this.associatedPatientsService.GetPatientsBasedOnDispatchedId(this.prMain["PARENT_PRID"].GetDecimal(), this.chartDetails.PRID);
                // Entries with a null or empty Display get the Name_Blank text so none shows as an
                // empty row.
                this.viewModel.Patients.ForEach(l =>
                    {
                        if (System.String.IsNullOrEmpty(l.Display))
                        {
                            l.Display = StringDeclarations.Name_Blank;
                        }
                    });
            }
        }

        /// <summary>
        /// Removes the chart.
        /// </summary>
        /// <param name="model">The model.</param>
        private void RemoveChart(AssociatedPatientsViewModel model)
        {
            // With no selection, a non-empty list gets a "select a patient" notice and an empty
            // list gets nothing.
            if (model.SelectedPatient != null)
            {
                // Warning message
                CustomDialogResult result = this.messageBoxService.ShowYesNo(StringDeclarations.Information,MessageDeclarations.DeletePatientDetails, CustomDialogIcon.Question);
                if (result == CustomDialogResult.Yes)
                {
                    // The wait cursor is reset at the end of the Yes branch.
                    Cursor.Current = Cursors.WaitCursor;
                    // Close the respective window
                    ChartViewModel item = (from c in FenveVoContext.Current.ChartViewModels
                                           where c.Value.Compare(model.SelectedPatient.Value)
                                           select c).FirstOrDefault().Key as ChartViewModel;

                    // If the chart being removed is open, its window is closed first;
                    // IsInvokeRequired is set before Close is called.
                    if (item != null)
                    {
                        
                        item.IsInvokeRequired = true;
                        item.Close();
                    }

                    // The patient's PTID is read from PR_MAIN before that row is deleted, because
                    // the later PTID clean-up depends on it.
                    TableRow prMainTable = this.associatedPatientsService.GetTableRow(TableStringDeclarations.PR_MAIN, new System.Collections.Generic.Dictionary<string, object>() { { ColumnStringDeclarations.PRID, model.SelectedPatient.Value } });
                    decimal ptId = prMainTable[ColumnStringDeclarations.PTID].GetDecimal();

                    this.chartService.DeleteRow("PR_MAIN", " PRID = " + model.SelectedPatient.Value.GetDecimal());
                    // After the chart's PR_MAIN row is deleted, the chart service updates parent
                    // PRIDs that pointed at it. The patient's remaining chart count then decides
                    // whether shared patient data is kept.
                    this.chartService.UpdateParentPridAfterDeletionChart(model.SelectedPatient.Value.GetDecimal());
                    bool isPatientRelatedtoOtherChart = this.chartService.GetPatientChartCount(ptId) > 0;

                    // Each metadata table is checked in turn. A table with a PRID column loses
                    // only this chart's rows. A table without one but with a PTID column loses the
                    // patient's rows. A table listed in TablesToDeleteRelatedToPtid loses them
                    // only when the patient has no other chart. A table with both columns is
                    // handled by PRID alone.
                    FenveVoContext.Current.MetadataTables.ForEach(t =>
                        {
                            if (t.Columns.Exists(c => c.ColumnName.Equals(ColumnStringDeclarations.PRID, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                this.associatedPatientsService.DeleteRow(t.TableName, ColumnStringDeclarations.PRID + " = " + model.SelectedPatient.Value.GetDecimal());
                            }
                            else if (t.Columns.Exists(c => c.ColumnName.Equals(ColumnStringDeclarations.PTID, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                #region " if patient not exist in other chart than delete vitals,cad,abg,ischemic pain tables else just delete respetive chart row from vitals,cad,abg,ischemic pain"
                                // Table names are compared in upper case, so the listed names
                                // match regardless of case.
                                if (FenveVoContext.Current.TablesToDeleteRelatedToPtid.Select(s => s.ToUpper()).Contains(t.TableName.ToUpper()))
                                {
                                    if(!isPatientRelatedtoOtherChart)
                                        this.chartService.DeleteRow(t.TableName, " PTID = " + ptId);

                                }
                                else 
                                {
                                    this.associatedPatientsService.DeleteRow(t.TableName, ColumnStringDeclarations.PTID + "  = " + ptId);
                                }
                         #endregion
                            }
                        });
                    // The cached PrMainDataTable is reloaded from all of PR_MAIN, with no filter,
                    // so it no longer contains the deleted chart.
                    FenveVoContext.Current.PrMainDataTable = this.chartService.GetDataTable(TableStringDeclarations.PR_MAIN, new System.Collections.Generic.Dictionary<string, object>() { });
                    // Refresh messages go to the patient record, associated patients and patient
                    // information controllers, and chart controllers receive the
                    // UpdateChartWindowCollection text.
                    this.messenger.Send<object, PatientRecordController>(null);
                    this.messenger.Send<object, AssociatedPatientsController>(null); 
                    this.messenger.Send<object, PatientInformationController>(null);
                    this.messenger.Send<object, ChartController>(StringDeclarations.UpdateChartWindowCollection);
                    
                    Cursor.Current = Cursors.Default;
                }
            }
            else if (model != null && model.Patients.Count() > 0)
            {
                this.messageBoxService.ShowOk(StringDeclarations.Information,MessageDeclarations.PatientDeleteSelectMessage, CustomDialogIcon.Information);
            }
        }

        /// <summary>
        /// Focuses the command.
        /// </summary>
        /// <param name="model">The model.</param>
        private void FocusChart(AssociatedPatientsViewModel model)
        {
            using (new Tracer("AssociatedPatientsController-FocusChart"))
            {
                // Needs a selected patient. Without one, a non-empty list gets a "select a patient
                // to open" notice.
                if (model != null && model.SelectedPatient != null)
                {
                    ChartViewModel chartViewModel;

                    // Get the model that holds the selected patient ID from the dictionary
                    var whereSelectedChartKeyValued = from c in FenveVoContext.Current.ChartViewModels
                                                      where c.Value.Compare(model.SelectedPatient.Value)
                                                      select c;
                    // The first ChartViewModels entry whose value matches the selected PRID gives
                    // the open window's view model through its key.
                    var result = whereSelectedChartKeyValued.FirstOrDefault();
                    chartViewModel = result.Key as ChartViewModel;
                    // An already open chart is brought to the front; otherwise a new window is
                    // built from the chart service's chart list.
                    if (chartViewModel != null)
                    {
                        // Bring window to the front
                        chartViewModel.ActivateWindow();
                    }
                    else
                    {
                        // Open new window
                        Chart chart = this.chartService.GetCharts.FirstOrDefault(c => c.ChartId.Compare(model.SelectedPatient.Value.GetDecimal()));
                        if (chart != null)
                        {
                            // ChartId is converted to int for ChartId and also used as PRID, with
                            // PTID and Location copied from the found chart. If no chart matches,
                            // nothing opens.
                            ChartDetails chartDetails = new ChartDetails()
                            {
                                ChartId = System.Convert.ToInt32(chart.ChartId),
                                PRID = chart.ChartId,
                                PTID = chart.PTID,
                                Location = chart.Location,
                            };
                            this.lazyChartControllerChartDetails(chartDetails).Show();
                        }
                    }
                }
                else if (model != null && model.Patients.Count() > 0)
                {
                    this.messageBoxService.ShowOk(StringDeclarations.Information,MessageDeclarations.PatientOpenSelectMessage, CustomDialogIcon.Information);
                }
            }
        }

        /// <summary>
        /// Can the remove chart.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>Returns whether the chart can be removed.</returns>
        private bool CanRemoveChart(AssociatedPatientsViewModel model)
        {
            // Removal only needs a non-null model with a selected patient; CanFocusChart uses the
            // same test.
            return model != null && model.SelectedPatient != null;
        }

        /// <summary>
        /// Can the focus chart.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>Returns whether the focus is on the chart.</returns>
        private bool CanFocusChart(AssociatedPatientsViewModel model)
        {
            return model != null && model.SelectedPatient != null;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The messenger registration is dropped and base.Dispose is called only when disposing
            // is true; with false, neither happens.
            if (disposing)
            {
                this.messenger.Unregister<object>(this);
                base.Dispose(disposing);
            }
        }
    }
}
