/*
 * Binds the injury assessment view model's commands to this controller and fills its assessment
 * list from the survey service, choosing between the pertinent and regular queries with a flag
 * read from the services table. Changes to the selected assessment reload its details, and any
 * object message on the messenger reloads the list and clears the selection. New and Edit open a
 * secondary survey window built by the injected factory, then re-query the list, while Delete
 * removes rows through the service and through a hidden secondary survey controller. Commands
 * exist only after AttachModel runs, and Dispose removes the messenger registration that
 * AttachModel makes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Application.Services.Interfaces;

namespace telviRo.Application.Controllers
{

    /// <summary>
    /// To Handle all events related to 'Injury Assessment'.
    /// </summary>
    public class InjuryAssessmentController : Controller
    {
        #region fields

        /// <summary>
        /// viewmodel for injury assessment
        /// </summary>
        InjuryAssessmentViewModel injuryAssessmentViewModel;

        /// <summary>
        /// Lazy Secondary Survey Controller
        /// </summary>
        Func<ChartDetails, SecondarySurveyController> lazySecondarySurveyController;

        /// <summary>
        /// ChartDetails
        /// </summary>
        ChartDetails chartDetails;

        /// <summary>
        /// parent window.
        /// </summary>
        IView parentWindow;

        /// <summary>
        /// Service to interact with database for secondary survey.
        /// </summary>
        ISecondarySurveyService surveyService;

        /// <summary>
        /// _messageBoxService field.
        /// </summary>
        IMessageBoxService messageBoxService;

        /// <summary>
        /// _messenger field
        /// </summary>
        IMessenger messenger;
        #endregion

        #region constructors

        /// <summary>
        /// Intializes a new instance of the <see cref="InjuryAssessmentController"/> class.
        /// </summary>
        /// <param name="chartDetails">The chart details.</param>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="surveyService">The survey service.</param>
        /// <param name="messageBoxService">The message box service.</param>
        /// <param name="messenger">The messenger.</param>
        public InjuryAssessmentController(ChartDetails chartDetails,
             IView parentWindow,
             Func<ChartDetails, SecondarySurveyController> lazySecondarySurveyController,
             ISecondarySurveyService surveyService,
             IMessageBoxService messageBoxService,
             IMessenger messenger)
        {
            // The constructor only stores its dependencies and runs no queries; the secondary
            // survey factory is called again, with the same chart details, each time a command
            // needs it.
            this.chartDetails = chartDetails;
            this.parentWindow = parentWindow;
            this.surveyService = surveyService;
            this.messageBoxService = messageBoxService;
            this.messenger = messenger;
            this.lazySecondarySurveyController = lazySecondarySurveyController;
        }

        #endregion

        #region methods

        /// <summary>
        /// To Attach the Model to viewmodel.
        /// </summary>
        /// <param name="model">viewmodel</param>
        public void AttachModel(InjuryAssessmentViewModel model)
        {
            // trace
            using (var t = new Tracer("InjuryAssessmentController-AttachModel"))
            {
                // The stored model is the one every later handler writes its lists and details to.
                injuryAssessmentViewModel = model;
                injuryAssessmentViewModel.SetDefaultsCommand = new RelayCommand<InjuryAssessmentViewModel>(SetDefaultsCommand);
                // CanNewAssessmentCommand and CanEditAssessmentCommand always return true, so only
                // Delete depends on the selection.
                injuryAssessmentViewModel.NewAssessmentCommand = new RelayCommand<InjuryAssessmentViewModel>(NewAssessmentCommand, CanNewAssessmentCommand);
                injuryAssessmentViewModel.EditAssessmentCommand = new RelayCommand<InjuryAssessmentViewModel>(EditAssessmentCommand, CanEditAssessmentCommand);
                injuryAssessmentViewModel.DeleteAssessmentCommand = new RelayCommand<InjuryAssessmentViewModel>(DeleteAssessmentCommand, CanDeleteAssessmentCommand);
                injuryAssessmentViewModel.DoubleClickCommand = new RelayCommand<InjuryAssessmentViewModel>(OpenOnDoubleClick);

                /* PRNEG applied*/
                var servicesRecord = surveyService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
                // The services row is read with an empty filter, and only a PR_PERTNEG value of
                // exactly 1 sets the flag; 0, 2 or any other number leaves it false.
                model.IsPRNEGATIVEApplied = Convert.ToInt32(servicesRecord[ColumnStringDeclarations.PR_PERTNEG]) == 1 ? true : false;
                // The assessment area is shown only when the pertinent flag is off.
                model.IsAssessmentVisible = !model.IsPRNEGATIVEApplied;
                // This flag picks the query, and every later refresh repeats the same choice; here
                // the list is keyed by ChartId, while the command refreshes use PRID.
                injuryAssessmentViewModel.InjuryAssessments = (model.IsPRNEGATIVEApplied) ? surveyService.GetPertinentInjuryAssessments(chartDetails.ChartId) : surveyService.GetInjuryAssessments(chartDetails.ChartId);
                // The listener is filtered to the SelectedInjuryAssessment property, so other
                // property changes on the view model do not reload details.
                AddWeakEventListener(injuryAssessmentViewModel, new PropertyChangedEventHandler(UpdateInjuryAssessment), "SelectedInjuryAssessment");
                // Any object message refreshes the list, so other screens can trigger a reload by
                // sending one.
                messenger.Register<object>(this, UpdateRecords);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unregistering stops messenger calls from reaching this controller after
                // disposal; it runs only when disposing is true.
                messenger.Unregister<object>(this);
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// To update injury assessment.
        /// </summary>
        /// <param name="source">
        /// Handle PropertyChanged event of control is viewmodel.
        /// </param>
        /// <param name="e">
        /// Property name
        /// </param>
        void UpdateInjuryAssessment(object source, PropertyChangedEventArgs e)
        {
            using (var t = new Tracer("InjuryAssessmentController-UpdateInjuryAssessment"))
            {
                // This local shadows the field, so selection data is read from the event source
                // while the details are written to the stored field.
                InjuryAssessmentViewModel injuryAssessmentViewModel = source as InjuryAssessmentViewModel;
                if (injuryAssessmentViewModel.IsPRNEGATIVEApplied == true)
                {
                    if (injuryAssessmentViewModel.SelectedInjuryAssessment != null)
                    {
                        this.injuryAssessmentViewModel.InjuryAssessmentDetails = surveyService.GetPertinentInjuryAssessmentDetails(injuryAssessmentViewModel.SelectedInjuryAssessment.PRID, injuryAssessmentViewModel.SelectedInjuryAssessment.LocationId);
                    }
                    else
                    {
                        // With nothing selected, the chart id is sent with location 0; for chart
                        // 42 the call is GetPertinentInjuryAssessmentDetails(42, 0).
                        this.injuryAssessmentViewModel.InjuryAssessmentDetails = surveyService.GetPertinentInjuryAssessmentDetails((decimal)chartDetails.ChartId, 0);
                    }
                }
                else
                {
                    if (injuryAssessmentViewModel.SelectedInjuryAssessment != null)
                    {
                        this.injuryAssessmentViewModel.InjuryAssessmentDetails = surveyService.GetInjuryAssessmentDetails(injuryAssessmentViewModel.SelectedInjuryAssessment.PRID, injuryAssessmentViewModel.SelectedInjuryAssessment.LocationId);
                    }
                    else
                    {
                        // The same selected or location-0 choice as the pertinent branch, made
                        // through the regular details query.
                        this.injuryAssessmentViewModel.InjuryAssessmentDetails = surveyService.GetInjuryAssessmentDetails((decimal)chartDetails.ChartId, 0);
                    }
                }
            }
        }

        /// <summary>
        /// To laod default assessments based on chief complaint.
        /// </summary>
        /// <param name="model"></param>
        void SetDefaultsCommand(InjuryAssessmentViewModel model)
        {
            using (var t = new Tracer("InjuryAssessmentController-SetDefautsCommand"))
            {
                decimal prid = (decimal)chartDetails.ChartId;
                // The PR_MAIN row for this chart is looked up by PRID, and its CMDFAC_ID picks the
                // defaults; a value of 0 or less skips the whole command.
                decimal cmdFainId = Convert.ToDecimal(surveyService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>() { { "PRID", prid } })["CMDFAC_ID"]);
                if (cmdFainId > 0)
                {
                    bool setdefault = true;
                    // Existing exams block defaults until the user confirms; answering No leaves
                    // every row in place and inserts nothing.
                    var exams = surveyService.GetBodyExamAssessent(prid);
                    if (exams.Count > 0)
                    {
                        var receivedResult = messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.SetDefaultsMessage, CustomDialogIcon.Warning, StringDeclarations.Yes, StringDeclarations.No);
                        if (receivedResult == CustomDialogResult.Yes)
                        {
                            // Each listed location has both its assessments and its findings
                            // deleted; for locations 3 and 7 that makes four delete calls before
                            // the defaults are inserted.
                            foreach (var item in exams)
                            {
                                decimal locationid = Convert.ToDecimal(item);
                                surveyService.DeleteBodyAssessments(prid, locationid);
                                surveyService.DeleteBodyFindings(prid, locationid);
                            }
                        }
                        else
                        {
                            setdefault = false;
                        }
                    }
                    if (setdefault)
                    {
                        // Defaults are inserted only when there were no exams or the user agreed
                        // to delete them, and the list is then re-queried so the new rows appear.
                        surveyService.InsertDefaults(cmdFainId, prid);
                        this.injuryAssessmentViewModel.InjuryAssessments = (injuryAssessmentViewModel.IsPRNEGATIVEApplied) ? surveyService.GetPertinentInjuryAssessments(prid) : surveyService.GetInjuryAssessments(prid);
                    }
                }
            }
        }

        /// <summary>
        /// To Open SecondaryController view as a standalone window.
        /// </summary>
        /// <param name="model"></param>
        void NewAssessmentCommand(InjuryAssessmentViewModel model)
        {
            using (var t = new Tracer("InjuryAssessmentController-NewAssessmentCommand"))
            {
                // The window gets only the chart details, not the selection, and the list is
                // re-queried after ShowAsMainWindow returns.
                lazySecondarySurveyController(chartDetails).ShowAsMainWindow(parentWindow);
                injuryAssessmentViewModel.InjuryAssessments = (injuryAssessmentViewModel.IsPRNEGATIVEApplied) ? surveyService.GetPertinentInjuryAssessments(chartDetails.PRID) : surveyService.GetInjuryAssessments(chartDetails.PRID);
            }
        }

        bool CanNewAssessmentCommand(InjuryAssessmentViewModel model)
        {
            return true;
        }

        void OpenOnDoubleClick(InjuryAssessmentViewModel model)
        {

        }
        /// <summary>
        /// To Open SecondaryController view as a standalone window.
        /// </summary>
        /// <param name="model"></param>
        void EditAssessmentCommand(InjuryAssessmentViewModel model)
        {
            using (var t = new Tracer("InjuryAssessmentController-EditAssessmentCommand"))
            {
                // Edit follows the same path as New: the current selection is not passed to the
                // secondary survey controller.
                lazySecondarySurveyController(chartDetails).ShowAsMainWindow(parentWindow);
                injuryAssessmentViewModel.InjuryAssessments = (injuryAssessmentViewModel.IsPRNEGATIVEApplied) ? surveyService.GetPertinentInjuryAssessments(chartDetails.PRID) : surveyService.GetInjuryAssessments(chartDetails.PRID);
            }
        }

        bool CanEditAssessmentCommand(InjuryAssessmentViewModel model)
        {
            return true;
        }

        void DeleteAssessmentCommand(InjuryAssessmentViewModel model)
        {
            using (var t = new Tracer("InjuryAssessmentController-DeleteAssessmentCommand"))
            {
                // This repeats the CanDeleteAssessmentCommand check, so a direct call with no
                // selection does nothing.
                if (model.SelectedInjuryAssessment != null)
                {
                    var receivedResult = messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Warning, StringDeclarations.Yes, StringDeclarations.No);
                    if (receivedResult == CustomDialogResult.Yes)
                    {
                        // The location id is read before any deletes, and the later refresh
                        // replaces the list that held this selection.
                        var locationId = model.SelectedInjuryAssessment.LocationId;
                        surveyService.DeleteBodyAssessments((decimal)chartDetails.ChartId, locationId);
                        if (model.IsPRNEGATIVEApplied)
                        {
                            // Pertinent body assessments are removed only in pertinent mode, after
                            // the regular assessments and before the findings.
                            surveyService.DeletePertinentBodyAssessments((decimal)chartDetails.ChartId, locationId);
                        }
                        surveyService.DeleteBodyFindings((decimal)chartDetails.ChartId, locationId);
                        var secondarySurveyController = lazySecondarySurveyController(chartDetails);
                        // The secondary survey controller is opened hidden so it can remove the
                        // body part's assessment without showing a window.
                        secondarySurveyController.OpenInHiddenMode();
                        secondarySurveyController.DeleteBodyPartAssessment(locationId);
                        // The list is re-queried only after all database and controller deletions
                        // are done.
                        injuryAssessmentViewModel.InjuryAssessments = (injuryAssessmentViewModel.IsPRNEGATIVEApplied) ? surveyService.GetPertinentInjuryAssessments(chartDetails.PRID) : surveyService.GetInjuryAssessments(chartDetails.PRID);
                    }
                }
            }
        }

        bool CanDeleteAssessmentCommand(InjuryAssessmentViewModel model)
        {
            // Delete is enabled only when both the model and its selected assessment are non-null.
            return IsValidOperation(model);
        }

        private static bool IsValidOperation(InjuryAssessmentViewModel model)
        {
            if (model != null && model.SelectedInjuryAssessment != null)
            {
                return true;
            }
            return false;
        }
        void UpdateRecords(object obj)
        {
            // The null check covers a message that arrives when no view model has been attached.
            if (injuryAssessmentViewModel != null)
            {
                injuryAssessmentViewModel.InjuryAssessments = (injuryAssessmentViewModel.IsPRNEGATIVEApplied) ? surveyService.GetPertinentInjuryAssessments(chartDetails.PRID) : surveyService.GetInjuryAssessments(chartDetails.PRID);
                // The selection is cleared after the reload; if the view model raises
                // PropertyChanged for it, UpdateInjuryAssessment then loads the chart-level
                // details with location 0.
                injuryAssessmentViewModel.SelectedInjuryAssessment = null;
            }
        }
        #endregion
    }
}
