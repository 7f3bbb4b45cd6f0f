/*
 * Connects an activity log view model to the activity log service for one chart. AttachModel loads
 * the chart's activities by PRID, wires the new, update, delete and repeat commands, and
 * subscribes to messenger broadcasts; it must run before any command fires. New and update actions
 * write the selection into the shared ChartDetails, build a VitalController from it through the
 * factory, show that window, and then reload the list. Deletion either removes one activity or,
 * when protocol actions reference it, clears every protocol-linked activity and the protocol data.
 * Dispose removes the messenger subscription.
 */
namespace telviRo.Application.Controllers
{
    #region Imports

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using telviRo.Application.ViewModels;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Messaging;
    using telviRo.Framework.Services.Interfaces;
    using telviRo.Data.Repositories;
    #endregion

    /// <summary>
    /// Represents Activity Log Controller type.
    /// </summary>
    public class ActivityLogController : Controller
    {
        #region Events

        /// <summary>
        /// The event handler delegate.
        /// </summary>
        /// <param name="sender">
        /// The sender object.
        /// </param>
        public delegate void ToolboxEventHandler(object sender);

        /// <summary>
        /// The event.
        /// </summary>
        public event ToolboxEventHandler ToolboxOpen;

        #endregion

        #region Private Member Variables

        /// <summary>
        /// Factory called with the current chart details each time a vitals window is opened, so
        /// the selection fields set just before the call reach that controller.
        /// </summary>
        private Func<ChartDetails, VitalController> lazyVitalsController;
        /// <summary>
        /// Set only by AttachModel; every command handler and the messenger callback read it from
        /// here.
        /// </summary>
        private ActivityLogViewModel activityLogViewModel;
        private IActivityLogService activityLogService;
        /// <summary>
        /// Shared, mutable selection state: SelectedEventId, SelectedProcedure and Seq are written
        /// before each vitals window opens, and PRID keys every reload.
        /// </summary>
        private ChartDetails chartDetails;
        private IView parentWindow;
        private IMessenger messenger;
        private IMessageBoxService messageBoxService;
        /// <summary>
        /// Holds the protocol action rows read by the last DeleteVital that had a selected
        /// activity; the bulk delete loop reuses it.
        /// </summary>
        private DataTable allProtocolsActionData;

        //If Vital is updated using advance option in Vital, update main investigation level Patient Ries
        internal Action<TableRow> UpdatePrMainFromAdvanceVital = tableRow =>
        {
        };
        #endregion
        /// <summary>
        /// No-op by default; invoked after a protocol-wide deletion so the owner can react. A
        /// caller can replace it.
        /// </summary>
        internal Action OnDeletionProtocols = () =>
        {
        };

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityLogController"/> class.
        /// </summary>
        /// <param name="lazyVitalsController">
        /// Lazy Vitals Controller.
        /// </param>
        /// <param name="activityLogService">
        /// Activity Log Service provider.
        /// </param>
        /// <param name="chartDetails">
        /// ChartDetails value.
        /// </param>
        /// <param name="parentWindow">
        /// parentWindow value.
        /// </param>
        /// <param name="messenger">
        /// messenger value.
        /// </param>
        /// <param name="messageBoxService">
        /// messageBoxService value.
        /// </param>
        public ActivityLogController(
            Func<ChartDetails, VitalController> lazyVitalsController,
            IActivityLogService activityLogService,
            ChartDetails chartDetails,
            IView parentWindow,
            IMessenger messenger,
            IMessageBoxService messageBoxService)
        {
            // The constructor only stores dependencies; nothing is loaded until AttachModel runs.
            this.lazyVitalsController = lazyVitalsController;
            this.activityLogService = activityLogService;
            this.chartDetails = chartDetails;
            this.parentWindow = parentWindow;
            this.messenger = messenger;
            this.messageBoxService = messageBoxService;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Model attach method.
        /// </summary>
        /// <param name="model">
        /// ActivityLogViewModel model object.
        /// </param>
        public void AttachModel(ActivityLogViewModel model)
        {
            using (new Tracer("ActivityLogController-AttachModel"))
            {
                this.activityLogViewModel = model;
                // Initial load of the chart's activities, keyed by the chart's PRID.
                this.activityLogViewModel.Activities = this.activityLogService.GetAllActivities(this.chartDetails.PRID);
                this.activityLogViewModel.IsShowRepeatVital = this.activityLogService.IsShowRepeatVital();
                // No CanExecute predicate is given, so creating a new vital is always enabled.
                this.activityLogViewModel.NewVitalsCommand = new RelayCommand<ActivityLogViewModel>(this.NewVitals);
                this.activityLogViewModel.UpdateVitalsCommand = new RelayCommand<ActivityLogViewModel>(this.UpdateVital, this.CanUpdateVital);
                this.activityLogViewModel.DeleteVitalsCommand = new RelayCommand<ActivityLogViewModel>(this.DeleteVital, this.CanDeleteVital);
                this.activityLogViewModel.RepeatVitalsCommand = new RelayCommand<ActivityLogViewModel>(this.RepeatVital, this.CanRepeatVital);
                // Double-click has no CanExecute guard; UpdateVital's own null check on the
                // selected activity covers an empty selection.
                this.activityLogViewModel.MouseDoubleClickCommand = new RelayCommand<ActivityLogViewModel>(this.UpdateVital);
                // A weak listener keeps this controller from holding the view model alive through
                // its PropertyChanged subscription.
                this.AddWeakEventListener(this.activityLogViewModel, this.OnSelectAll);
                // Any object message sent through the messenger triggers a full reload of the
                // list, whatever its content.
                this.messenger.Register<object>(this, this.UpdateRecords);
            }
        }

        /// <summary>
        /// Ignores the message payload; it skips the reload if no model has been attached yet.
        /// </summary>
        private void UpdateRecords(object obj)
        {
            if (this.activityLogViewModel != null)
            {
                this.activityLogViewModel.Activities = this.activityLogService.GetAllActivities(this.chartDetails.PRID);
            }
        }

        private void OnSelectAll(object source, PropertyChangedEventArgs e)
        {
            using (new Tracer("ActivityLogController-OnSelectAll"))
            {
                // Only the IsSelected header toggle matters here; other property changes on the
                // view model are ignored.
                if (e.PropertyName == StringDeclarations.IsSelected)
                {
                    // Copies the toggle to every row, e.g. IsSelected true checks all rows and
                    // false unchecks them all.
                    this.activityLogViewModel.Activities.ForEach(
                        c => c.IsChecked = this.activityLogViewModel.IsSelected);
                }
            }
        }

        private void NewVitals(ActivityLogViewModel model)
        {
            using (new Tracer("ActivityLogController-NewVitals"))
            {
                // Zero and null selection values make the vitals window start a new entry rather
                // than edit an existing event.
                this.chartDetails.SelectedEventId = 0;
                this.chartDetails.SelectedProcedure = null;
                this.chartDetails.Seq = 0;
                var lazyVitalsController = this.lazyVitalsController(this.chartDetails);
                // Passes the owner's handler through so updates made in the vitals window's
                // advance option reach the owner.
                lazyVitalsController.UpdatePrMainFromAdvanceVital = this.UpdatePrMainFromAdvanceVital;
                lazyVitalsController.ToolboxOpen += this.ShowToolboxWindow;
                lazyVitalsController.ShowAsMainWindow(this.parentWindow);
                // Reload after ShowAsMainWindow returns so any entry saved in the vitals window
                // appears in the list.
                this.activityLogViewModel.Activities = this.activityLogService.GetAllActivities(
                    this.chartDetails.PRID);
            }
        }

        private void UpdateVital(ActivityLogViewModel model)
        {
            using (new Tracer("ActivityLogController-UpdateVital"))
            {
                // The command parameter is replaced by the stored view model, so the selection
                // always comes from the attached model.
                model = this.activityLogViewModel;
                var activity = model.SelectedActivity;
                if (activity != null)
                {
                    this.chartDetails.SelectedEventId = activity.EventId;
                    this.chartDetails.SelectedProcedure = activity.Procedure.Name;
                    // Seq is copied only for this procedure name; for other procedures Seq keeps
                    // whatever value it already had.
                    if (activity.Procedure.Name == "Blood Administration")
                    {
                        this.chartDetails.Seq = activity.Procedure.Seq;
                    }

                    var lazyVitalsController = this.lazyVitalsController(this.chartDetails);
                    lazyVitalsController.ToolboxOpen += this.ShowToolboxWindow;
                    lazyVitalsController.UpdatePrMainFromAdvanceVital = this.UpdatePrMainFromAdvanceVital;
                    lazyVitalsController.ShowAsMainWindow(this.parentWindow);
                    // After the window returns, the event and procedure selection are cleared on
                    // the shared chart details; Seq is not reset here.
                    this.chartDetails.SelectedEventId = 0;
                    this.chartDetails.SelectedProcedure = null;
                    this.activityLogViewModel.Activities = this.activityLogService.GetAllActivities(
                        this.chartDetails.PRID);
                }
            }
        }

        /// <summary>
        /// Re-raises a vitals controller's toolbox request as this controller's own event, always
        /// with the sender "Medication" instead of the original sender.
        /// </summary>
        private void ShowToolboxWindow(object sender)
        {
            if (this.ToolboxOpen != null)
            {
                this.ToolboxOpen("Medication");
            }
        }

        private bool CanUpdateVital(ActivityLogViewModel model)
        {
            using (new Tracer("ActivityLogController-CanUpdateVital"))
            {
                return IsValidOperation(model);
            }
        }

        /// <summary>
        /// Unlike UpdateVital, this reads the selection from the command parameter rather than the
        /// stored view model.
        /// </summary>
        private void DeleteVital(ActivityLogViewModel model)
        {
            using (new Tracer("ActivityLogController-DeleteVital"))
            {
                var activity = model.SelectedActivity;
                if (activity != null)
                {
                    // Reads the protocol action table filtered by the chart id; the result is kept
                    // in the field for the bulk loop below.
                    allProtocolsActionData = activityLogService.GetDataTable(TableStringDeclarations.PT_PROTOCOL_ACTION, new System.Collections.Generic.Dictionary<string, object>() { { ColumnStringDeclarations.PRID, this.chartDetails.ChartId } });

                    // The protocol path is taken when Compare matches the selected activity's
                    // EventId to any row's procedure protocol id.
                    if (allProtocolsActionData != null && allProtocolsActionData.Select().Where(p => activity.EventId.Compare(p[ColumnStringDeclarations.PROCEDURE_PROTOCOL_ID])).Count() > 0)
                    {
                        // Both prompts must answer Yes; the && short-circuits, so answering No to
                        // the first skips the second and deletes nothing.
                        if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation,
                            MessageDeclarations.ProtocolProcedureDeleteMessage,
                            CustomDialogIcon.Warning,
                            StringDeclarations.Yes,
                            StringDeclarations.No) == CustomDialogResult.Yes && this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteAllRecordsMessage,
                                CustomDialogIcon.Warning,
                                StringDeclarations.Yes,
                                StringDeclarations.No) == CustomDialogResult.Yes)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            // Deletes every activity whose EventId matches a protocol row, not
                            // only the selected one. With rows for protocol ids 4 and 9 and
                            // activities 4, 7 and 9, activities 4 and 9 are deleted and 7 is kept,
                            // as far as Compare matches equal ids.
                            this.activityLogViewModel.Activities.ForEach(a =>
                            {
                                 if (allProtocolsActionData.Select().Where(p => (a.EventId.Compare(p[ColumnStringDeclarations.PROCEDURE_PROTOCOL_ID]))).Count() > 0)
                                {
                                    this.activityLogService.DeleteActivity(a);
                                }
                            });
                            // Protocol data is removed after the linked activities. UpdateRecords
                            // then reloads the list before listeners are notified.
                            this.activityLogService.DeleteAllProtocolsData((decimal)this.chartDetails.ChartId);
                            this.UpdateRecords(null);
                            this.OnDeletionProtocols();
                            Cursor.Current = Cursors.Default;

                        }
                    }
                    else if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation,
                        MessageDeclarations.DeleteRecordMessage,
                        CustomDialogIcon.Warning,
                        StringDeclarations.Yes,
                        StringDeclarations.No) == CustomDialogResult.Yes)
                    {
                        // Without protocol links, only the selected activity is deleted after a
                        // single confirmation.
                        this.activityLogService.DeleteActivity(activity);
                        this.activityLogViewModel.Activities = this.activityLogService.GetAllActivities(
                            this.chartDetails.PRID);
                    }
                }
            }
        }

        private bool CanDeleteVital(ActivityLogViewModel model)
        {
            using (new Tracer("ActivityLogController-CanDeleteVital"))
            {
                return IsValidOperation(model);
            }
        }

        /// <summary>
        /// Shared CanExecute for update and delete: true only when a model exists and it has a
        /// selected activity.
        /// </summary>
        private static bool IsValidOperation(ActivityLogViewModel model)
        {
            using (new Tracer("ActivityLogController-IsValidOperation"))
            {
                if (model != null && model.SelectedActivity != null)
                {
                    return true;
                }

                return false;
            }
        }

        private void RepeatVital(ActivityLogViewModel model)
        {
            using (new Tracer("ActivityLogController-RepeatVital"))
            {
                // Uses the highest EventId in the current list as the source, e.g. activities 3, 7
                // and 5 give 7. Max would throw on an empty list, which CanRepeatVital prevents.
                var eventId = this.activityLogViewModel.Activities.Max(a => a.EventId);
                // The service copies that event for the chart and returns an id, which then
                // identifies the copy in the reloaded list.
                eventId = this.activityLogService.RepeatVital(this.chartDetails.PRID, eventId);
                this.activityLogViewModel.Activities = this.activityLogService.GetAllActivities(
                    this.chartDetails.PRID);
                this.activityLogViewModel.Activities.ForEach(
                    a =>
                    {
                        if (a.EventId == eventId)
                        {
                            a.IsChecked = true;
                            this.activityLogViewModel.SelectedActivity = a;
                            // The copy is marked checked and selected, and its procedure name cleared
                            // before UpdateVital opens it; UpdateVital uses the view model's
                            // SelectedActivity, so it acts only if a selection exists.
                            a.Procedure.Name = string.Empty;
                        }
                    });
                // Opens the copy for editing. If no reloaded activity matched the returned id, the
                // selection keeps its earlier value.
                this.UpdateVital(model);
            }
        }

        /// <summary>
        /// Repeat is enabled only when the model has at least one activity, so the Max call in
        /// RepeatVital has input.
        /// </summary>
        private bool CanRepeatVital(ActivityLogViewModel model)
        {
            using (new Tracer("ActivityLogController-CanRepeatVital"))
            {
                if (model != null && model.Activities.Count() > 0)
                {
                    return true;
                }

                return false;
            }
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Dispose the resource.
        /// </summary>
        /// <param name="disposing">
        /// flag to indicate whether to dispose the resource.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Unregistration and the base dispose both happen only when disposing is true; a
            // finalizer call does nothing here.
            if (disposing)
            {
                this.messenger.Unregister<object>(this);
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
