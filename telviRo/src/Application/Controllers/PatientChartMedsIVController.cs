/*
 * Drives a chart screen that lists IV, medication and blood product records for the chart
 * identified by chartDetails.PRID. AttachModel has to run first: it sets chartModel, loads the
 * service and main table rows, fills the three lists and wires every command onto the view model.
 * Each New or Open command builds a keyed TableRow, hands it to a child controller obtained from a
 * factory delegate and shows that controller's window. It then reloads the matching list and
 * notifies chartModel. Delete commands ask for Yes/No confirmation before removing a row by PRID
 * and sequence and reloading the list.
 */
using System;
using System.Collections.Generic;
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
    public class PatientChartMedsIVController : Controller
    {
        /// <summary>
        /// The view model passed to the constructor is replaced by the one given to AttachModel,
        /// and all lists and commands are set on that one.
        /// </summary>
        private PatientChartMedsIVViewModel patientChartMedsIVViewModel;
        /// <summary>
        /// Supplies PRID, the chart key that every lookup, insert and delete here is scoped to. It
        /// is also passed on to the medication child controller.
        /// </summary>
        private ChartDetails chartDetails;
        private IMessageBoxService messageBoxService;
        /// <summary>
        /// Called by the IV New and Open commands with the prepared row. Its result is stored in
        /// patientChartPtaIVController so Dispose can release it, and only the most recent one is
        /// held.
        /// </summary>
        private Func<TableRow, PatientChartPtaIVController> lazyPatientChartPtaIVController;
        private PatientChartPtaIVController patientChartPtaIVController;

        /// <summary>
        /// Works the same way for medications, but this factory also takes the parent view and the
        /// chart details.
        /// </summary>
        private Func<IView, ChartDetails, TableRow, PatientChartPtaMedsController> lazyPatientChartPtaMedsController;
        private PatientChartPtaMedsController patientChartPtaMedsController;

        /// <summary>
        /// Factory for the blood product window. Its result is kept in BloodProductAdminController.
        /// </summary>
        private Func<TableRow, BloodProductAdminController> lazyBloodProductAdminPtaController;
        private BloodProductAdminController BloodProductAdminController;

        private IView parentView;
        private IPatientChartMedsIVService patientChartMedsIVService;
        /// <summary>
        /// Keyed by table-name constant and filled in AttachModel. The entries are then copied onto
        /// the view model's Tables so bindings can read the service and main-chart columns.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// Lets the caller preset a selection. AttachModel copies it into the IV, medication and
        /// blood product selections of the view model.
        /// </summary>
        private PatientChartMedsIV selectedPatientChart;
        /// <summary>
        /// Set only by AttachModel. Every command passes it to child windows or calls
        /// OnChangeHighlightProperty on it, so AttachModel has to run before any command executes.
        /// </summary>
        private ChartViewModel chartModel;

        public PatientChartMedsIV SelectedPatientChart
        {
            get { return selectedPatientChart; }
            set { selectedPatientChart = value; }
        }

        /// <summary>
        /// Only stores dependencies. No data is loaded until AttachModel runs.
        /// </summary>
        public PatientChartMedsIVController(PatientChartMedsIVViewModel patientChartMedsIVViewModel, ChartDetails chartDetails, IMessageBoxService messageBoxService,
                                Func<TableRow, PatientChartPtaIVController> lazyPatientChartPtaIVController,
                                Func<TableRow, BloodProductAdminController> lazyBloodProductAdminPtaController,
                               Func<IView, ChartDetails, TableRow, PatientChartPtaMedsController> lazyPatientChartPtaMedsController,
                                                                          IView parentView, IPatientChartMedsIVService patientChartMedsIVService)
        {
            this.patientChartMedsIVViewModel = patientChartMedsIVViewModel;
            this.chartDetails = chartDetails;
            this.messageBoxService = messageBoxService;
            this.parentView = parentView;

            this.lazyPatientChartPtaIVController = lazyPatientChartPtaIVController;
            this.lazyBloodProductAdminPtaController = lazyBloodProductAdminPtaController;
            this.lazyPatientChartPtaMedsController=lazyPatientChartPtaMedsController;
            this.patientChartMedsIVService = patientChartMedsIVService;
        }

        /// <summary>
        /// Swaps in the given view model and sets chartModel. Calling it again reloads all three
        /// lists and rebuilds every command.
        /// </summary>
        internal void AttachModel(PatientChartMedsIVViewModel patientChartMedsIVViewModel, ChartViewModel chartModel)
        {
            this.chartModel = chartModel;
            this.patientChartMedsIVViewModel = patientChartMedsIVViewModel;
            // ServiceDetails supplies the PR_PRIORS_* settings that are read below to set column
            // visibility.
            Tables[TableStringDeclarations.SERVICES] = patientChartMedsIVService.ServiceDetails;
            // The main chart row is looked up by PRID converted to decimal. Its UNIT_STAFF column
            // is read below for the blood product check.
            Tables[TableStringDeclarations.PR_MAIN] = patientChartMedsIVService.GetTableRow(TableStringDeclarations.PR_MAIN,
                                                                new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, chartDetails.PRID.SafeConvert<decimal>() } });


            // Each entry is published under its table name. This runs only after both rows are
            // stored, so the view model receives both.
            Tables.ForEach(t => { this.patientChartMedsIVViewModel.Tables.AddTableProperty(t.Key, t.Value); });

            // The three lists are fetched separately by PRID. They are reassigned, not edited in
            // place, after every New, Open or confirmed Delete.
            this.patientChartMedsIVViewModel.CollectionIV = patientChartMedsIVService.GetIVDataASDataView(chartDetails.PRID);
            this.patientChartMedsIVViewModel.CollectionMeds = patientChartMedsIVService.GetMedsDataASDataView(chartDetails.PRID);
            this.patientChartMedsIVViewModel.CollectionBloodProductAdmin = patientChartMedsIVService.GetBloodProductAdminASDataView(chartDetails.PRID);
            this.patientChartMedsIVViewModel.SelectedPatientChartIV = SelectedPatientChart;
            this.patientChartMedsIVViewModel.SelectedPatientChartMeds = SelectedPatientChart;
            this.patientChartMedsIVViewModel.SelectedBloodProducts = selectedPatientChart;
            this.patientChartMedsIVViewModel.NewIVPatientChartCommand = new RelayCommand<object>(NewIVPatientChartCommand);
            // Open and Delete get a CanExecute check. The double-click commands call the same Open
            // handlers without one and rely on the null check inside each handler.
            this.patientChartMedsIVViewModel.OpenIVPatientChartCommand = new RelayCommand<object>(OpenIVPatientChartCommand, CanOpenIVPatientChartCommand);
            this.patientChartMedsIVViewModel.MouseDoubleClickCommand = new RelayCommand<PatientChartMedsIVViewModel>(this.OpenIVPatientChartCommand);
            this.patientChartMedsIVViewModel.DeleteIVPatientChartCommand = new RelayCommand<object>(this.DeleteIVPatientChartCommand, this.CanDeleteIVPatientChartCommand);
            this.patientChartMedsIVViewModel.NewMedsPatientChartCommand = new RelayCommand<Object>(NewMedsPatientChartCommand);
            this.patientChartMedsIVViewModel.OpenMedsPatientChartCommand = new RelayCommand<object>(OpenMedsPatientChartCommand, CanOpenMedsPatientChartCommand);
            this.patientChartMedsIVViewModel.MouseDoubleMedsClickCommand = new RelayCommand<PatientChartMedsIVViewModel>(this.OpenMedsPatientChartCommand);
            this.patientChartMedsIVViewModel.DeleteMedsPatientChartCommand = new RelayCommand<object>(this.DeleteMedsPatientChartCommand, this.CanDeleteMedsPatientChartCommand);

            this.patientChartMedsIVViewModel.NewBloodProductAdminPtaCommand = new RelayCommand<object>(NewBloodProductCommand);
            this.patientChartMedsIVViewModel.OpenBloodProductAdminPtaCommand = new RelayCommand<object>(OpenBloodProductCommand, CanOpenBloodProductCommand);
            this.patientChartMedsIVViewModel.MouseDoubleBloodProductClickCommand = new RelayCommand<PatientChartMedsIVViewModel>(this.OpenBloodProductCommand);
            this.patientChartMedsIVViewModel.DeleteBloodProductAdminPtaCommand = new RelayCommand<object>(this.DeleteBloodProductCommand, this.CanDeleteBloodProductCommand);

            // Each PR_PRIORS_* setting shows its column only when it converts to exactly 1. For
            // example, 1 shows the dose unit column, while 0 or 2 hide it.
            if(Tables[TableStringDeclarations.SERVICES]["PR_PRIORS_DOSEUNIT"].SafeConvert<int>()==1)
            {
                this.patientChartMedsIVViewModel.IsDoseUnitVisible = true;
            }
            else
            {
                this.patientChartMedsIVViewModel.IsDoseUnitVisible = false;
            }

            if (Tables[TableStringDeclarations.SERVICES]["PR_PRIORS_PERFBY"].SafeConvert<int>() == 1)
            {
                this.patientChartMedsIVViewModel.IsPerformedByVisible = true;

            }
            else
            {
                this.patientChartMedsIVViewModel.IsPerformedByVisible = false;
            }

            if (Tables[TableStringDeclarations.SERVICES]["PR_PRIORS_OUTCOME"].SafeConvert<int>() == 1)
            {
                this.patientChartMedsIVViewModel.IsOutcomeVisible = true;

            }
            else
            {
                this.patientChartMedsIVViewModel.IsOutcomeVisible = false;
            }

            // Blood product administration is shown only when UNIT_STAFF is 4 and the IS_CCTCheck
            // value is 1. UNIT_STAFF 4 with a check of 0, or UNIT_STAFF 3 with a check of 1,
            // leaves it hidden.
            decimal BAddminCheck = patientChartMedsIVService.GetISCCTVAlue(StringDeclarations.IS_CCTCheck);
            decimal UnitStaff= Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_STAFF].GetDecimal();

            if (UnitStaff==4 && BAddminCheck == 1)
            {
                this.patientChartMedsIVViewModel.IsBloodAdminVisible = true;
            }
            else
            {
                this.patientChartMedsIVViewModel.IsBloodAdminVisible = false;
            }
        }

        /// <summary>
        /// The next IV sequence is the current maximum plus one, so a maximum of 3 gives SEQ 4 for
        /// the lookup key.
        /// </summary>
        private void NewIVPatientChartCommand(Object model)
        {
            TableRow patientChartIninitalized = patientChartMedsIVService.GetTableRow(TableStringDeclarations.PR_PRIOR_IVS,
                new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, chartDetails.PRID } ,
                    { ColumnStringDeclarations.SEQ, patientChartMedsIVService.GetMaxSeq(chartDetails.PRID) + 1 } });
            // PRID and SEQ are written into the row itself so the child controller receives them
            // whatever the lookup filled in. GetMaxSeq is queried a second time here, and the
            // result is converted to decimal.
            patientChartIninitalized[ColumnStringDeclarations.PRID] = chartDetails.PRID;
            patientChartIninitalized[ColumnStringDeclarations.SEQ] = (patientChartMedsIVService.GetMaxSeq(chartDetails.PRID) + 1).SafeConvert<decimal>();
            this.patientChartPtaIVController=lazyPatientChartPtaIVController.Invoke(patientChartIninitalized);
            this.patientChartPtaIVController.ShowNewWindow(parentView, StringDeclarations.IV + " - New",chartModel);

           // The list is reloaded after ShowNewWindow returns, so changes made in that window
           // reach the grid. The chart model is then notified with null arguments.
           this.patientChartMedsIVViewModel.CollectionIV= patientChartMedsIVService.GetIVDataASDataView(chartDetails.PRID);
            chartModel.OnChangeHighlightProperty(null,null);
        }

        /// <summary>
        /// Reopens the selected IV row by PRID and the selection's Seq. With no selection, which
        /// double-click can allow, nothing happens.
        /// </summary>
        private void OpenIVPatientChartCommand(object model)
        {
            if (this.patientChartMedsIVViewModel.SelectedPatientChartIV != null)
            {
                TableRow patientChartIninitalized = patientChartMedsIVService.GetTableRow(TableStringDeclarations.PR_PRIOR_IVS,
                    new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, chartDetails.PRID } ,
                        { ColumnStringDeclarations.SEQ, this.patientChartMedsIVViewModel.SelectedPatientChartIV.Seq} });
                patientChartIninitalized[ColumnStringDeclarations.PRID] = chartDetails.PRID;
                this.patientChartPtaIVController = lazyPatientChartPtaIVController.Invoke(patientChartIninitalized);
                this.patientChartPtaIVController.ShowNewWindow(parentView, StringDeclarations.IV + " - Open/Edit",chartModel);

                this.patientChartMedsIVViewModel.CollectionIV = patientChartMedsIVService.GetIVDataASDataView(chartDetails.PRID);
                chartModel.OnChangeHighlightProperty(null, null);

            }
        }

        /// <summary>
        /// Enabled only when there is a current item and exactly one selected row, so selecting two
        /// rows disables the command even though SelectedPatientChartIV is set. Count() enumerates
        /// the selection each time CanExecute is queried.
        /// </summary>
        private bool CanOpenIVPatientChartCommand(object model)
        {
            return this.patientChartMedsIVViewModel.SelectedPatientChartIV != null && this.patientChartMedsIVViewModel.SelectedPatientChartIVEnumerable.Count() == 1;
        }
        /// <summary>
        /// Needs a selection and a Yes answer, and a No answer changes nothing. The row is removed
        /// by PRID and Seq, then the IV list is reloaded.
        /// </summary>
        private void DeleteIVPatientChartCommand(object model)
        {
            if (this.patientChartMedsIVViewModel.SelectedPatientChartIV != null)
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    patientChartMedsIVService.DeleteTableRowBySqlIVId(chartDetails.PRID, this.patientChartMedsIVViewModel.SelectedPatientChartIV.Seq);
                    this.patientChartMedsIVViewModel.CollectionIV = patientChartMedsIVService.GetIVDataASDataView(chartDetails.PRID);
                    this.patientChartMedsIVViewModel.SelectedPatientChartMeds = null;
                    chartModel.OnChangeHighlightProperty(null, null);
                }
            }
        }

        private bool CanDeleteIVPatientChartCommand(object model)
        {
            return this.patientChartMedsIVViewModel.SelectedPatientChartIV != null && this.patientChartMedsIVViewModel.SelectedPatientChartIVEnumerable.Count() == 1;
        }

        /// <summary>
        /// Medication rows are keyed by MEDSEQ instead of SEQ, taken from GetMaxSeqMeds plus one,
        /// so a maximum of 5 gives 6. Unlike the IV path, only PRID is written back into the row.
        /// </summary>
        private void NewMedsPatientChartCommand(Object model)
        {
            TableRow patientChartIninitalized = patientChartMedsIVService.GetTableRow(TableStringDeclarations.PR_PRIOR_MEDS,
                new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, chartDetails.PRID }, { ColumnStringDeclarations.MEDSEQ, patientChartMedsIVService.GetMaxSeqMeds(chartDetails.PRID) + 1 } });
            patientChartIninitalized[ColumnStringDeclarations.PRID] = chartDetails.PRID;
            // The medication factory also receives parentView and chartDetails along with the
            // prepared row.
            this.patientChartPtaMedsController = lazyPatientChartPtaMedsController.Invoke(parentView,chartDetails,patientChartIninitalized);
            this.patientChartPtaMedsController.ShowNewWindow(parentView, StringDeclarations.Medication + " - New",chartModel);

            this.patientChartMedsIVViewModel.CollectionMeds = patientChartMedsIVService.GetMedsDataASDataView(chartDetails.PRID);
            chartModel.OnChangeHighlightProperty(null, null);
        }

        /// <summary>
        /// Follows the IV open flow but is keyed by the selected medication's MedSeq, reloading the
        /// medication list afterward.
        /// </summary>
        private void OpenMedsPatientChartCommand(object model)
        {
            if (this.patientChartMedsIVViewModel.SelectedPatientChartMeds != null)
            {
                TableRow patientChartIninitalized = patientChartMedsIVService.GetTableRow(TableStringDeclarations.PR_PRIOR_MEDS,
                    new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, chartDetails.PRID },
                         { ColumnStringDeclarations.MEDSEQ, this.patientChartMedsIVViewModel.SelectedPatientChartMeds.MedSeq} });
                patientChartIninitalized[ColumnStringDeclarations.PRID] = chartDetails.PRID;
                this.patientChartPtaMedsController = lazyPatientChartPtaMedsController.Invoke(parentView,chartDetails,patientChartIninitalized);
                this.patientChartPtaMedsController.ShowNewWindow(parentView, StringDeclarations.Medication + " - Open/Edit",chartModel);
                this.patientChartMedsIVViewModel.CollectionMeds = patientChartMedsIVService.GetMedsDataASDataView(chartDetails.PRID);
                chartModel.OnChangeHighlightProperty(null, null);

            }
        }

        /// <summary>
        /// Uses the same rule as the IV checks, requiring exactly one selected medication row.
        /// </summary>
        private bool CanOpenMedsPatientChartCommand(object model)
        {
            return this.patientChartMedsIVViewModel.SelectedPatientChartMeds != null && this.patientChartMedsIVViewModel.SelectedPatientChartMedsEnumerable.Count() == 1;
        }

        /// <summary>
        /// After a confirmed Yes, deletes by PRID and MedSeq and then reloads the medication list.
        /// </summary>
        private void DeleteMedsPatientChartCommand(object model)
        {
            if (this.patientChartMedsIVViewModel.SelectedPatientChartMeds != null)
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    patientChartMedsIVService.DeleteTableRowBySqlMedsId(chartDetails.PRID, this.patientChartMedsIVViewModel.SelectedPatientChartMeds.MedSeq);
                    this.patientChartMedsIVViewModel.CollectionMeds = patientChartMedsIVService.GetMedsDataASDataView(chartDetails.PRID);
                    this.patientChartMedsIVViewModel.SelectedPatientChartIV = null;
                    chartModel.OnChangeHighlightProperty(null, null);
                }
            }
        }

        private bool CanDeleteMedsPatientChartCommand(object model)
        {
            return this.patientChartMedsIVViewModel.SelectedPatientChartMeds != null && this.patientChartMedsIVViewModel.SelectedPatientChartMedsEnumerable.Count() == 1;
        }

        /// <summary>
        /// Blood product rows are keyed by PRID, SEQ and PTA, with PTA fixed at 1 here and in Open.
        /// The sequence comes from GetBloodAdminSequence for this PRID and PTA rather than from a
        /// maximum plus one.
        /// </summary>
        private void NewBloodProductCommand(Object model)
        {
            int PTA = 1;
            TableRow BloodProductAdminIninitalized = patientChartMedsIVService.GetTableRow(TableStringDeclarations.PR_BLOOD_PRODUCTS,
                                         new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, chartDetails.PRID } ,
                                            { ColumnStringDeclarations.SEQ, patientChartMedsIVService.GetBloodAdminSequence(chartDetails.PRID,PTA) },
                                            { ColumnStringDeclarations.PTA, 1 } });
            BloodProductAdminIninitalized[ColumnStringDeclarations.PRID] = chartDetails.PRID;
            this.BloodProductAdminController = lazyBloodProductAdminPtaController.Invoke(BloodProductAdminIninitalized);
            this.BloodProductAdminController.ShowNewWindow(parentView, StringDeclarations.BloodProduct + " - New",chartModel);

            this.patientChartMedsIVViewModel.CollectionBloodProductAdmin = this.patientChartMedsIVService.GetBloodProductAdminASDataView(chartDetails.PRID);
            chartModel.OnChangeHighlightProperty(null, null);
        }

        private void OpenBloodProductCommand(object model)
        {
            // Opening uses the selection's Seq with PTA 1, matching the key shape that New builds.
            if (this.patientChartMedsIVViewModel.SelectedBloodProducts != null)
            {
                TableRow BloodProductAdminIninitalized = patientChartMedsIVService.GetTableRow(TableStringDeclarations.PR_BLOOD_PRODUCTS,
                    new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, chartDetails.PRID },
                         { ColumnStringDeclarations.SEQ, this.patientChartMedsIVViewModel.SelectedBloodProducts.Seq},
                         { ColumnStringDeclarations.PTA, 1 }});
                BloodProductAdminIninitalized[ColumnStringDeclarations.PRID] = chartDetails.PRID;
                this.BloodProductAdminController = lazyBloodProductAdminPtaController.Invoke(BloodProductAdminIninitalized);
                this.BloodProductAdminController.ShowNewWindow(parentView, StringDeclarations.BloodProduct + " - Open/Edit",chartModel);

                this.patientChartMedsIVViewModel.CollectionBloodProductAdmin = this.patientChartMedsIVService.GetBloodProductAdminASDataView(chartDetails.PRID);
                chartModel.OnChangeHighlightProperty(null, null);

            }
        }

        /// <summary>
        /// Enabled only for a current item with exactly one blood product row selected.
        /// </summary>
        private bool CanOpenBloodProductCommand(object model)
        {
            return this.patientChartMedsIVViewModel.SelectedBloodProducts != null && this.patientChartMedsIVViewModel.SelectedBloodProductAdminEnumerable.Count() == 1;
        }

        /// <summary>
        /// After deletion the blood product selection is cleared, so both blood product CanExecute
        /// checks return false until a row is picked again.
        /// </summary>
        private void DeleteBloodProductCommand(object model)
        {
            if (this.patientChartMedsIVViewModel.SelectedBloodProducts != null)
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    patientChartMedsIVService.DeleteTableRowBySqlBloodProductId(chartDetails.PRID, this.patientChartMedsIVViewModel.SelectedBloodProducts.Seq);
                    this.patientChartMedsIVViewModel.CollectionBloodProductAdmin = patientChartMedsIVService.GetBloodProductAdminASDataView(chartDetails.PRID);
                    this.patientChartMedsIVViewModel.SelectedBloodProducts = null;
                    chartModel.OnChangeHighlightProperty(null, null);
                }
            }
        }

        private bool CanDeleteBloodProductCommand(object model)
        {
            return this.patientChartMedsIVViewModel.SelectedBloodProducts != null && this.patientChartMedsIVViewModel.SelectedBloodProductAdminEnumerable.Count() == 1;
        }

        /// <summary>
        /// Calls base disposal first, then disposes the last IV and medication child controllers if
        /// any were created. Nothing is released when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(disposing);
                if (this.patientChartPtaIVController != null)
                {
                    this.patientChartPtaIVController.Dispose();
                }
                if (this.patientChartPtaMedsController != null)
                {
                    this.patientChartPtaMedsController.Dispose();
                }
            }
        }
    }
}
