namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Application.Views.Interfaces;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data.SqlCE;
    using telviRo.Framework.Messaging;
    using telviRo.Framework.Services.Interfaces;
    using telviRo.Properties;
    using telviRo.Wrappers;
    using telviRo.Application.Services;

    /// <summary>
    /// The clss hold all the event for ChartController
    /// </summary>
    public partial class ChartController :
        DynamicChartController<ChartViewModel, IChartView>
    {
        #region private section

        /// <summary>
        /// updates the Dispatch Info
        /// </summary>
        private void DispatchInformationUpdate()
        {
            // With no related chart there is nothing to copy, so the chart only records its own
            // PRID as PARENT_PRID and returns. Nothing below this branch runs for a standalone
            // chart.
            if (ChartDetails.RelatedPatientPRID == default(decimal))
            {
                this.Tables[TableStringDeclarations.PR_MAIN] =
                    this.ChartService.GetTableRow(
                        TableStringDeclarations.PR_MAIN,
                        new Dictionary<string, object>
                        {
                            {
                                ColumnStringDeclarations.PRID,
                                ChartDetails.PRID
                            }
                        });
                // A chart with no related chart is its own parent. Related charts later inherit
                // this value, so every chart copied from this one shares one PARENT_PRID.
                this.Tables[TableStringDeclarations.PR_MAIN]["PARENT_PRID"]
                    = ChartDetails.PRID;
                // The ID column name is passed as both the key and the identity column, the same
                // convention the other saves in this method use.
                this.ChartService.SaveTableRow(this.Tables[TableStringDeclarations.PR_MAIN],
                        TableStringDeclarations.PR_MAIN,
                        ColumnStringDeclarations.SQL_PR_MAIN_ID,
                        ColumnStringDeclarations.SQL_PR_MAIN_ID);
                return;
            }

            // Reloads this chart's PR_MAIN row from the store first. The copy below then
            // overwrites only the listed dispatch columns and keeps this chart's other values.
            this.Tables[TableStringDeclarations.PR_MAIN] =
                this.ChartService.GetTableRow(
                    TableStringDeclarations.PR_MAIN,
                    new Dictionary<string, object>
                    {
                        {
                            ColumnStringDeclarations.PRID,
                            ChartDetails.PRID
                        }
                    });
            // The row of the related chart is the source of every copied value below. If it is
            // blank, the copy carries over blank values.
            var priorTableRow = this.ChartService.GetTableRow(
                            TableStringDeclarations.PR_MAIN,
                            new Dictionary<string, object>
                            {
                                {
                                    ColumnStringDeclarations.PRID,
                                    ChartDetails.RelatedPatientPRID
                                }
                            });
            // PRMAIN_DISPATCH_COLUMNNAME is one comma-separated list that may span lines. The line
            // breaks are removed before splitting, so names broken across lines are joined again.
            // Empty entries from doubled or trailing commas are dropped. For example, "A,B,\r\nC,"
            // gives A, B and C.
            var dispatchColums = StringDeclarations.PRMAIN_DISPATCH_COLUMNNAME
                .Replace("\r\n", string.Empty)
                .Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            // The record ID, PRID and PTID are excluded so this row keeps its own identity and
            // patient. Only the dispatch columns are taken from the related chart.
            ChartControllerHelper.UpdateTableRow(
                priorTableRow,
                this.Tables[TableStringDeclarations.PR_MAIN],
                new[]
                {
                    ColumnStringDeclarations.SQL_PR_MAIN_ID,
                    ColumnStringDeclarations.PRID,
                    ColumnStringDeclarations.PTID
                },
                dispatchColums);

            // The parent is taken from the related chart rather than set to it. A chain of related
            // charts therefore keeps pointing at the first chart in the chain.
            this.Tables[TableStringDeclarations.PR_MAIN]["PARENT_PRID"] =
            priorTableRow["PARENT_PRID"];
            // PR_MAIN is saved before the child tables, so this chart's main row exists in the
            // store before the address, crew and referral rows that carry its PRID.
            this.ChartService.SaveTableRow(this.Tables[TableStringDeclarations.PR_MAIN],
                       TableStringDeclarations.PR_MAIN,
                        ColumnStringDeclarations.SQL_PR_MAIN_ID,
                       ColumnStringDeclarations.SQL_PR_MAIN_ID);

            // There are two address slots, REFREC 1 and 2. Each slot is copied into a new blank
            // row, so the new chart gets its own address rows.
            for (int i = 1; i <= 2; i++)
            {
                priorTableRow =
                  this.ChartService.GetTableRow(
                      TableStringDeclarations.PR_ADDRESS,
                      new Dictionary<string, object>
                      {
                            {
                                ColumnStringDeclarations.PRID,
                                ChartDetails.RelatedPatientPRID
                            },
                            {
                                ColumnStringDeclarations.REFREC, i
                            }
                      });
                // A fresh blank row is created for each slot, so this chart's address rows are
                // written new from the source values.
                var currentTableRow = this.ChartService.GetBlankTableRow(TableStringDeclarations.PR_ADDRESS, null);
                // The source row ID and PRID are excluded so the new row gets its own identity.
                // They are then set explicitly below.
                ChartControllerHelper.UpdateTableRow(priorTableRow, currentTableRow,
                    new[]
                    {
                            ColumnStringDeclarations.SQL_PR_ADDRESS_ID,
                            ColumnStringDeclarations.PRID
                    });
                // PRID and REFREC are set after the copy so the row belongs to this chart and
                // stays in the same slot as its source.
                currentTableRow[ColumnStringDeclarations.PRID] = ChartDetails.PRID;
                currentTableRow[ColumnStringDeclarations.REFREC] = i;
                this.ChartService.SaveTableRow(currentTableRow,
                    TableStringDeclarations.PR_ADDRESS,
                    ColumnStringDeclarations.SQL_PR_ADDRESS_ID,
                    ColumnStringDeclarations.SQL_PR_ADDRESS_ID);
            }

            // There are four crew slots, keyed by ID 1 to 4. Every slot is written, including ones
            // the related chart left empty.
            for (int i = 1; i <= 4; i++)
            {
                priorTableRow = this.ChartService.GetTableRow(
                      TableStringDeclarations.PR_CREW,
                      new Dictionary<string, object>
                            {
                                {
                                    ColumnStringDeclarations.PRID,
                                    ChartDetails.RelatedPatientPRID
                                },
                                {
                                    ColumnStringDeclarations.ID, i
                                }
                            });
                // The blank row is created with the ID, PRID, PS and ROLE columns named. Their
                // meaning to GetBlankTableRow is not visible here.
                var currentTableRow = this.ChartService.GetBlankTableRow(TableStringDeclarations.PR_CREW,
                    new[] { ColumnStringDeclarations.ID, ColumnStringDeclarations.PRID, ColumnStringDeclarations.PS, ColumnStringDeclarations.ROLE });
                // The crew row ID and PRID are excluded so the copy keeps its own identity. ID is
                // reassigned below to keep the slot number.
                ChartControllerHelper.UpdateTableRow(
                    priorTableRow,
                    currentTableRow,
                    new[]
                            {
                            ColumnStringDeclarations.SQL_PR_CREW_ID,
                            ColumnStringDeclarations.PRID
                            });
                // Ownership and slot number are set after the copy, so the values from the related
                // chart cannot override them.
                currentTableRow[ColumnStringDeclarations.PRID] = ChartDetails.PRID;
                currentTableRow[ColumnStringDeclarations.ID] = i;
                this.ChartService.SaveTableRow(currentTableRow,
                    TableStringDeclarations.PR_CREW,
                    ColumnStringDeclarations.SQL_PR_CREW_ID,
                    ColumnStringDeclarations.SQL_PR_CREW_ID);
            }

            // The related chart has a single referral record. It is looked up by PRID alone, with
            // no slot key.
            var ptRefRecord = this.ChartService.GetTableRow(
                       TableStringDeclarations.PR_REFREC,
                       new Dictionary<string, object>
                            {
                                {
                                    ColumnStringDeclarations.PRID,
                                    ChartDetails.RelatedPatientPRID
                                }
                            });
            // The referral record is copied only when it has a location code. A whitespace-only
            // code counts as empty, and then no referral row is created for this chart.
            if (!string.IsNullOrWhiteSpace(ptRefRecord[ColumnStringDeclarations.LOCATION_CODE].ToSafeString()))
            {
                // As with the address and crew copies, the record ID and PRID are excluded here,
                // so the new referral row gets its own identity.
                var currentTableRow = this.ChartService.GetBlankTableRow(TableStringDeclarations.PR_REFREC, null);
                ChartControllerHelper.UpdateTableRow(
                    ptRefRecord,
                    currentTableRow,
                    new[]
                            {
                            ColumnStringDeclarations.SQL_PR_REFREC_ID,
                            ColumnStringDeclarations.PRID
                            });
                // PRID is set after the copy so the new referral row belongs to this chart.
                currentTableRow[ColumnStringDeclarations.PRID] = ChartDetails.PRID;
                this.ChartService.SaveTableRow(currentTableRow,
                    TableStringDeclarations.PR_REFREC,
                    ColumnStringDeclarations.SQL_PR_REFREC_ID,
                    ColumnStringDeclarations.SQL_PR_REFREC_ID);
            }
        }

        /// <summary>
        /// when the connection is lost.
        /// </summary>
        /// <param name="sender">
        /// The sender who is called the function
        /// </param>
        /// <param name="e">
        ///  Event Args.
        /// </param>
        private void communicationEmsConnectionLost(object sender, EventArgs e)
        {
            // A dropped connection and a restored connection run the same status refresh, so both
            // events leave the indicator in a consistent state.
            ConnectivityStatusMonitor();
        }

        /// <summary>
        /// when the connection is established.
        /// </summary>
        /// <param name="sender">
        /// The sender who is called the function
        /// </param>
        /// <param name="e">
        ///  Event Args.
        /// </param>
        private void communicationEmsConnectionOpened(object sender, EventArgs e)
        {
            // This runs the same refresh as connection loss, so the shown status follows whichever
            // event came last.
            ConnectivityStatusMonitor();
        }

        /// <summary>
        /// Uploads the chart to ER.
        /// </summary>
        private void UploadChart()
        {
            // The helper receives the shared services, the view model and this chart's tables, and
            // it runs the whole upload. This method only reacts to the result afterwards.
            ChartControllerHelper.UploadChart(messenger, communication, ChartService, messageBoxService, ViewModel, this.lazyLoadChartUploadStatusController, ChartDetails, Tables);
            // The title is refreshed only when the view model reports the green upload state
            // afterwards. A failed upload leaves the title unchanged.
            if (ViewModel.IsShowUpGreen)
            {
                this.UpdateChartTitle("UpdateChartTitle");
            }
        }

        /// <summary>
        /// This handler acts only when an upload ends. The upload-started notification is ignored.
        /// </summary>
        private void communicationChartUploadStatusEvent(bool isUploadStarted)
        {
            if (!isUploadStarted)
            {
                // The chart service connection is opened again once the upload ends, before the
                // open charts are restored.
                ChartService.OpenConnection();
                // Every open chart is reset, not just this one, because uploads can be running on
                // other open charts.
                FenveVoContext.Current.ChartViewModels.Keys.Cast<ChartViewModel>().ForEach(
                    m =>
                    {
                        // Only charts that were uploading are shown again with ShowHide(true). The
                        // uploading flag is then cleared on every chart.
                        if (m.IsChartUploading)
                            m.ShowHide(true);
                        m.IsChartUploading = false;
                    });
            }
        }

        /// <summary>
        /// Prints the chart.
        /// </summary>
        private void PrintChart()
        {
            // A new print preview controller is created for each print, so no preview state
            // carries over between prints.
            ViewModel.PrintChart(communication, audit, this.ViewModel, this.ChartService, this.lazyLoadPrintPreviewController(), this.messageBoxService);
        }

        /// <summary>
        /// shows the Vitals Window
        /// </summary>
        /// <param name="sender">
        /// The sender is ViewModel
        /// </param>
        private void ShowVitalsWindow(object sender)
        {
            // Opening the vitals window clears any selected event and procedure, so the window
            // starts without a preselection from an earlier action.
            this.audit.AddChartAuditLog("The user clicked on Vitals button.");
            ChartDetails.SelectedEventId = default(decimal);
            ChartDetails.SelectedProcedure = null;
            // A new vitals controller is created each time the window opens. The callback and
            // toolbox subscription below are attached to that new instance.
            this.vitalController = this.lazyLoadVitalController(ChartDetails);
            // When advanced vitals change the option labels, they are copied into this chart's
            // PR_MAIN row.
            this.vitalController.UpdatePrMainFromAdvanceVital = (prmain) =>
            {
                // Change notifications are suppressed while the two labels are written and turned
                // back on afterwards. If either assignment throws, the flag stays set, because it
                // is not reset in a finally block.
                Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VS_OPT1_LABEL] = prmain[ColumnStringDeclarations.VS_OPT1_LABEL];
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VS_OPT2_LABEL] = prmain[ColumnStringDeclarations.VS_OPT2_LABEL];
                Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
            };
            // Lets the vitals window open this chart's toolbox, which is reused if it already
            // exists.
            this.vitalController.ToolboxOpen += this.ShowToolboxWindow;
            this.vitalController.ShowAsMainWindow(ViewModel.View);
            // Lookups are cleared after the vitals window is shown. Whether that call waits for
            // the window to close depends on ShowAsMainWindow.
            CommentGenerator.Lookups = null;
            // The activity log is reloaded only when its view is loaded, so it picks up entries
            // that the vitals window added.
            if (ViewModel.ActivityLogView != null)
                ViewModel.ActivityLogView.Activities = ActivityLogService.GetAllActivities(ChartDetails.PRID);
        }

        /// <summary>
        /// shows the Times Window
        /// </summary>
        /// <param name="sender">
        /// The sender is ViewModel
        /// </param>
        private void ShowTimesWindow(object sender)
        {
            this.audit.AddChartAuditLog("The user clicked on Times button.");

            // The times controller is given this chart's PR_MAIN row, so edits made in the times
            // window go to the same row.
            this.timesController = this.lazyLoadTimesController(ChartDetails, this.Tables[TableStringDeclarations.PR_MAIN]);
            // The times window is recorded as the chart's current popup while it is open. The
            // reference is cleared once the window has been shown and disposed.
            ViewModel.AnotherPopupWindowFromChart = this.timesController;
            this.timesController.Show(ViewModel.View);
            // The controller is disposed right after Show returns, so the popup reference is
            // cleared only at that point.
            this.timesController.Dispose();
            ViewModel.AnotherPopupWindowFromChart = null;
        }

        /// <summary>
        /// shows the Attachments Window
        /// </summary>
        /// <param name="sender">
        /// The sender is ViewModel
        /// </param>
        private void ShowAttachmentWindow(object sender)
        {
            this.audit.AddChartAuditLog("The user clicked on attachments button.");
            // Only the selected event is cleared here. Any selected procedure is kept.
            ChartDetails.SelectedEventId = default(decimal);

            // A new attachment controller is created each time the window opens.
            this.ekgImportAttachmentController = this.lazyEkgImportAttachmentController(ChartDetails);
            this.ekgImportAttachmentController.ShowAsMainWindow(ViewModel.View);
        }

        /// <summary>
        /// shows the Toolbox Window
        /// </summary>
        /// <param name="sender">
        /// The sender is ViewModel
        /// </param>
        private void ShowToolboxWindow(object sender)
        {
            this.audit.AddChartAuditLog("The user clicked on Toolbox button.");
            // The toolbox controller is created and wired only once per chart. Later calls reuse
            // it, so the handlers are never attached twice.
            if (this.toolboxController == null)
            {
                this.toolboxController = this.lazyToolboxController(ChartDetails);
                // When a patient is chosen in the toolbox, the chart switches to that patient.
                this.toolboxController.PatientInformationOpen +=
                    this.toolboxController_PatientInformationOpen;
                this.toolboxController.PatientDetailsOpenEvent += obj =>
                {
                    // The patient details edit is forwarded only when the patient information
                    // controller already exists. Otherwise the event has no effect.
                    if (this.patientInformationController != null)
                    {
                        // A null argument is replaced with an empty view model, so the edit can
                        // still open.
                        if (obj == null)
                            obj = new PatientInformationViewModel();
                        // Arguments of any other type are ignored.
                        var vm = obj as PatientInformationViewModel;
                        if (vm != null)
                        {
                            // The editable patient details are loaded for this chart's current
                            // PTID on each request, so the edit shows the current patient.
                            var pd = ChartService.GetEditablePatientDetailsForToolbox(ChartDetails.PTID);
                            vm.Patient = pd;
                            this.patientInformationController.AddEditPatientCommand(vm);
                        }
                    }
                };
                // Deleting a patient in the toolbox resets this chart's tables. The flag says
                // whether the patient-level tables are cleared as well.
                this.toolboxController.UpdateChartsTableAfterDeletePatient = (ptidTables, pridTables, isNeedClearPtidTables) =>
                {
                    ResetChartTablesAfterPatientDeletion(ptidTables, pridTables, isNeedClearPtidTables);
                };
            }

            this.toolboxController.ShowWindow(ViewModel.View, sender);
        }

        /// <summary>
        /// Opens the patient information mainwindow which we use to show up patient search options.
        /// </summary>
        /// <param name="sender">Who sent the event.</param>
        private void toolboxController_PatientInformationOpen(object sender)
        {
            // Every cached section view is dropped, so the sections are rebuilt for the new
            // patient instead of showing the previous patient's data.
            this.ViewModel.ActivityLogView = null;
            this.ViewModel.SignatureView = null;
            this.ViewModel.PatientInformationView = null;
            this.ViewModel.PMHXMedsAllergyView = null;
            this.ViewModel.InjuryAssessmentView = null;
            this.ViewModel.BillingInformationView = null;
            this.ViewModel.OtherPatientInfoView = null;
            this.ViewModel.CrewView = null;
            this.ViewModel.FluidsView = null;
            this.ViewModel.ReferringReceivingView = null;
            this.ViewModel.AssociatedPatientsView = null;
            this.ViewModel.DrainsTubesView = null;
            this.ViewModel.ObstetricsView = null;
            this.ViewModel.SkinView = null;
            this.ViewModel.PatientChartLabsEnzymesView = null;
            this.ViewModel.PatientChartLabsCoagulationView = null;
            // The sender must be a TableRow holding the patient's PT_MAIN values. Any other sender
            // makes the cast return null, and the next line then fails.
            var ptMainDataRow = sender as TableRow;
            // The patient is switched in ChartDetails and also in the chart's PR_MAIN row, so both
            // point at the same PTID.
            ChartDetails.PTID = ptMainDataRow[ColumnStringDeclarations.PTID].GetDecimal();
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] = ptMainDataRow[ColumnStringDeclarations.PTID];
            // Every PT_MAIN property is copied from the selected row. The sender therefore needs a
            // value for every property name in this chart's PT_MAIN table.
            Tables[TableStringDeclarations.PT_MAIN].PropertyNames.ForEach(p =>
                                                {
                                                    Tables[TableStringDeclarations.PT_MAIN][p] = ptMainDataRow[p];
                                                });
            // The page is matched by display name, ignoring case. If no page has that name, null
            // is passed on.
            var patientInformationPage = ViewModel.PageGroups.SelectMany(pg => pg.Pages).FirstOrDefault(
               p => p.DisplayName.Equals("PATIENT/RELATIVES", StringComparison.InvariantCultureIgnoreCase));
            UpdateCurrentView(patientInformationPage);
            // Notifies PatientRecordController after the view has changed. The message carries no
            // payload.
            messenger.Send<object, PatientRecordController>(null);
        }

        /// <summary>
        /// shows the Notepad Window
        /// </summary>
        /// <param name="sender">
        /// The sender is ViewModel
        /// </param>
        private void ShowNotepadWindow(object sender)
        {
            this.audit.AddChartAuditLog("The user clicked on Notepad button.");
            // A new notepad controller is created each time the window opens.
            this.notepadController = this.lazyLoadNotepadController(ChartDetails);
            this.notepadController.Show(ViewModel.View);
        }

        /// <summary>
        /// shows the on-screen keyboard over the lower half of the chart window; it types into the
        /// field of the chart window that has the focus.
        /// </summary>
        /// <param name="sender">
        /// The sender is ViewModel
        /// </param>
        private void ShowKeyboardWindow(object sender)
        {
            telviRo.Presentation.Services.VirtualKeyboardService.Show((System.Windows.Window)ViewModel.View);
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Creates the new chart.
        /// </summary>
        /// <param name="loadChartViewModel">The load chartview model.</param>
        /// <param name="lazyActivityLogController">The lazy activity log controller.</param>
        /// <param name="lazyLoadVitalController">The lazy load vital controller.</param>
        /// <param name="lazyPatientInformationController">The lazy patient information controller.</param>
        /// <param name="lazyOtherPatientInfoController">The lazy other patient information controller.</param>
        /// <param name="lazyPatientChartLabsController">The lazy patient chart labs controller.</param>
        /// <param name="lazyPMHXMedsAllergyController">The lazy PMHX meds allergy controller.</param>
        /// <param name="lazyInjuryAssessmentController">The lazy injury assessment controller.</param>
        /// <param name="lazyDrainsTubesController">The lazy drains tubes controller.</param>
        /// <param name="lazyObstetricsController">The lazy obstetrics controller.</param>
        /// <param name="lazySkinController">The lazy skin controller.</param>
        /// <param name="lazyExtremitiesController">The lazy extremities controller.</param>
        /// <param name="lazyNotepadController">The lazy notepad controller.</param>
        /// <param name="lazyNeuroController">The lazy neuro controller.</param>
        /// <param name="lazyComplaintHistoryController">The lazy complaint history controller.</param>
        /// <param name="lazyDispatchChartController">The lazy dispatch chart controller.</param>
        /// <param name="lazyAssociatedPatientController">The lazy associated patient controller.</param>
        /// <param name="lazyReferringReceivingController">The lazy referring receiving controller.</param>
        /// <param name="lazyCrewController">The lazy crew controller.</param>
        /// <param name="lazyFluidsController">The lazy fluids controller.</param>
        /// <param name="lazyBillingInformationController">The lazy billing information controller.</param>
        /// <param name="lazyToolboxController">The lazy toolbox controller.</param>
        /// <param name="lazyLoadQuickActionController">The lazy load quick action controller.</param>
        /// <param name="lazyLoadProtocolController">The lazy load protocol controller.</param>
        /// <param name="lazyLoadCBDefaultController">The lazy load C b default controller.</param>
        /// <param name="lazyEkgImportAttachmentController">The lazy ekg import attachment controller.</param>
        /// <param name="lazySignatureController">The lazy signature controller.</param>
        /// <param name="loadChartControllerForNewChart">The load chart controller for new chart.</param>
        /// <param name="lazyChartControllerChartDetails">The lazy chart controller chart details.</param>
        /// <param name="lazyLoadPatientChartMedsIVController">The lazy load patient chart meds IV controller.</param>
        /// <param name="lazyLoadTimesController">The lazy load times controller.</param>
        /// <param name="lazyLoadDocumentViewController">The lazy load document view controller.</param>
        /// <param name="lazyLoadPrintPreviewController">The lazy load print preview controller.</param>
        /// <param name="lazyLoadChartUploadStatusController">The lazy load chart upload status controller.</param>
        /// <param name="lazyLoadDataValidationSummaryController">The lazy load data validation summary controller.</param>
        /// <param name="lazyLoadEKGController">The lazy load e k g controller.</param>
        /// <param name="lazyAutomatedCollisionController">The lazy automated collision controller.</param>
        /// <param name="lazyAcnUsedController">The lazy acn used controller.</param>
        /// <param name="lazyCCSCHPIController">The lazy CCSCHPI controller.</param>
        /// <param name="lazySceneController">The lazy scene controller.</param>
        /// <param name="lazyFollowupController">The lazy followup controller.</param>
        /// <param name="audit">The audit.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="messageBoxService">The message box service.</param>
        /// <param name="chartService">The chart service.</param>
        /// <param name="activityLogService">The activity log service.</param>
        /// <param name="quickActionService">The quick action service.</param>
        /// <param name="networkStatusService">The network status service.</param>
        /// <param name="messenger">The messenger.</param>
        /// <param name="metadataProvider">The metadata provider.</param>
        /// <param name="lookupService">The lookup service.</param>
        /// <param name="crewService">The crew service.</param>
        /// <param name="unitSettingController">The unit setting controller.</param>
        /// <param name="patientInformationService">The patient information service.</param>
        /// <param name="lazyLoadERMobileChatController">The lazy load ER mobile chat controller.</param>
        /// <returns></returns>
        public static ChartController NewChart(
            Func<ChartViewModel> loadChartViewModel,
            Func<ChartDetails, IView, ActivityLogController> lazyActivityLogController,
            Func<ChartDetails, VitalController> lazyLoadVitalController,
            Func<ChartDetails, IView, PatientInformationController> lazyPatientInformationController,
            Func<ChartDetails, IView, OtherPatientInfoController> lazyOtherPatientInfoController,
            Func<ChartDetails, IView, PatientChartLabsController> lazyPatientChartLabsController,
            Func<ChartDetails, IView, PMHXMedsAllergyController> lazyPMHXMedsAllergyController,
            Func<ChartDetails, IView, InjuryAssessmentController> lazyInjuryAssessmentController,
            Func<ChartDetails, DrainsTubesController> lazyDrainsTubesController,
            Func<ChartDetails, ObstetricsController> lazyObstetricsController,
            Func<ChartDetails, SkinController> lazySkinController,
            Func<ChartDetails, ExtremitiesController> lazyExtremitiesController,
            Func<ChartDetails, NotepadController> lazyNotepadController,
            Func<NeuroController> lazyNeuroController,
            Func<ComplaintHistoryController> lazyComplaintHistoryController,
            Func<DispatchChartController> lazyDispatchChartController,
            Func<AssociatedPatientsController> lazyAssociatedPatientController,
            Func<ChartDetails, IView, ReferringReceivingController> lazyReferringReceivingController,
            Func<ChartDetails, CrewController> lazyCrewController,
            Func<ChartDetails, FluidsController> lazyFluidsController,
            Func<IView, BillingInformationController> lazyBillingInformationController,
            Func<ChartDetails, ToolboxController> lazyToolboxController,
            Func<ChartDetails, QuickActionController> lazyLoadQuickActionController,
            Func<ChartDetails, IView, ProtocolController> lazyLoadProtocolController,
            Func<ChartDetails, string, CBDefaultController> lazyLoadCBDefaultController,
            Func<ChartDetails, EkgImportAttachmentController> lazyEkgImportAttachmentController,
            Func<ChartDetails, SignatureController> lazySignatureController,
            Func<ChartController> loadChartControllerForNewChart,
            Func<ChartDetails, ChartController> lazyChartControllerChartDetails,
                Func<ChartDetails, IView, PatientChartMedsIVController> lazyLoadPatientChartMedsIVController,
            Func<ChartDetails, TableRow, TimesController> lazyLoadTimesController,
            Func<DocumentViewController> lazyLoadDocumentViewController,
            Func<PrintPreviewController> lazyLoadPrintPreviewController,
            Func<ChartUploadStatusController> lazyLoadChartUploadStatusController,
            Func<DataValidationSummaryController> lazyLoadDataValidationSummaryController,
            Func<ChartDetails, EKGImportController> lazyLoadEKGController,
            Func<IView, AutomatedCollisionController> lazyAutomatedCollisionController,
            Func<IView, AcnUsedController> lazyAcnUsedController,
            Func<IView, CCSCHPIController> lazyCCSCHPIController,
            Func<IView, SceneController> lazySceneController,
            Func<IView, FollowupController> lazyFollowupController,
            AuditController audit,
            IConfigurationService configurationService,
            IMessageBoxService messageBoxService,
            IChartService chartService,
            IActivityLogService activityLogService,
            IQuickActionService quickActionService,
            INetworkStatusService networkStatusService,
            IMessenger messenger,
            IMetadataProvider metadataProvider,
            ILookupService lookupService,
            ICrewService crewService,
            UnitSettingsController unitSettingController,
            IPatientInformationService patientInformationService,
            Func<ERMobileChatController> lazyLoadERMobileChatController)
        {
            // Starts a chart with a fresh, empty ChartDetails. This overload has no dispatch data
            // to copy from.
            return new ChartController(
                new ChartDetails(),
                loadChartViewModel,
                lazyActivityLogController,
                lazyLoadVitalController,
                lazyPatientInformationController,
                lazyOtherPatientInfoController,
                lazyPatientChartLabsController,
                lazyPMHXMedsAllergyController,
                lazyInjuryAssessmentController,
                lazyDrainsTubesController,
                lazyObstetricsController,
                lazySkinController,
                lazyExtremitiesController,
                lazyNotepadController,
                lazyNeuroController,
                lazyComplaintHistoryController,
                lazyDispatchChartController,
                lazyAssociatedPatientController,
                lazyReferringReceivingController,
                lazyCrewController,
                lazyFluidsController,
                lazyBillingInformationController,
                lazyToolboxController,
                lazyLoadQuickActionController,
                lazyLoadProtocolController,
                lazyLoadCBDefaultController,
                lazyEkgImportAttachmentController,
                lazySignatureController,
                loadChartControllerForNewChart,
                lazyChartControllerChartDetails,
                lazyLoadPatientChartMedsIVController,
                lazyLoadTimesController,
                lazyLoadDocumentViewController,
                lazyLoadPrintPreviewController,
                lazyLoadChartUploadStatusController,
                lazyLoadDataValidationSummaryController,
                lazyLoadEKGController,
                lazyAutomatedCollisionController,
                lazyAcnUsedController,
                lazyCCSCHPIController,
                lazySceneController,
                lazyFollowupController,
                audit,
                configurationService,
                messageBoxService,
                chartService,
                activityLogService,
                quickActionService,
                networkStatusService,
                messenger,
                metadataProvider,
            lookupService,
            crewService,
            unitSettingController,
            patientInformationService,
                lazyLoadERMobileChatController);
        }

        /// <summary>
        /// Creates the new chart.
        /// </summary>
        /// <param name="dispatchDetails">The dispatch details.</param>
        /// <param name="loadChartViewModel">The load chartview model.</param>
        /// <param name="lazyActivityLogController">The lazy activity log controller.</param>
        /// <param name="lazyLoadVitalController">The lazy load vital controller.</param>
        /// <param name="lazyPatientInformationController">The lazy patient information controller.</param>
        /// <param name="lazyOtherPatientInfoController">The lazy other patient information controller.</param>
        /// <param name="lazyPatientChartLabsController">The lazy patient chart labs controller.</param>
        /// <param name="lazyPMHXMedsAllergyController">The lazy PMHX meds allergy controller.</param>
        /// <param name="lazyInjuryAssessmentController">The lazy injury assessment controller.</param>
        /// <param name="lazyDrainsTubesController">The lazy drains tubes controller.</param>
        /// <param name="lazyObstetricsController">The lazy obstetrics controller.</param>
        /// <param name="lazySkinController">The lazy skin controller.</param>
        /// <param name="lazyExtremitiesController">The lazy extremities controller.</param>
        /// <param name="lazyNotepadController">The lazy notepad controller.</param>
        /// <param name="lazyNeuroController">The lazy neuro controller.</param>
        /// <param name="lazyComplaintHistoryController">The lazy complaint history controller.</param>
        /// <param name="lazyDispatchChartController">The lazy dispatch chart controller.</param>
        /// <param name="lazyAssociatedPatientController">The lazy associated patient controller.</param>
        /// <param name="lazyReferringReceivingController">The lazy referring receiving controller.</param>
        /// <param name="lazyCrewController">The lazy crew controller.</param>
        /// <param name="lazyFluidsController">The lazy fluids controller.</param>
        /// <param name="lazyBillingInformationController">The lazy billing information controller.</param>
        /// <param name="lazyToolboxController">The lazy toolbox controller.</param>
        /// <param name="lazyLoadQuickActionController">The lazy load quick action controller.</param>
        /// <param name="lazyLoadProtocolController">The lazy load protocol controller.</param>
        /// <param name="lazyLoadCBDefaultController">The lazy load C b default controller.</param>
        /// <param name="lazyEkgImportAttachmentController">The lazy ekg import attachment controller.</param>
        /// <param name="lazySignatureController">The lazy signature controller.</param>
        /// <param name="loadChartControllerForNewChart">The load chart controller for new chart.</param>
        /// <param name="lazyChartControllerChartDetails">The lazy chart controller chart details.</param>
        /// <param name="lazyLoadPatientChartMedsIVController">The lazy load patient chart meds IV controller.</param>
        /// <param name="lazyLoadTimesController">The lazy load times controller.</param>
        /// <param name="lazyLoadDocumentViewController">The lazy load document view controller.</param>
        /// <param name="lazyLoadPrintPreviewController">The lazy load print preview controller.</param>
        /// <param name="lazyLoadChartUploadStatusController">The lazy load chart upload status controller.</param>
        /// <param name="lazyLoadDataValidationSummaryController">The lazy load data validation summary controller.</param>
        /// <param name="lazyLoadEKGController">The lazy load e k g controller.</param>
        /// <param name="lazyAutomatedCollisionController">The lazy automated collision controller.</param>
        /// <param name="lazyAcnUsedController">The lazy acn used controller.</param>
        /// <param name="lazyCCSCHPIController">The lazy CCSCHPI controller.</param>
        /// <param name="lazySceneController">The lazy scene controller.</param>
        /// <param name="lazyFollowupController">The lazy followup controller.</param>
        /// <param name="audit">The audit.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="messageBoxService">The message box service.</param>
        /// <param name="chartService">The chart service.</param>
        /// <param name="activityLogService">The activity log service.</param>
        /// <param name="quickActionService">The quick action service.</param>
        /// <param name="networkStatusService">The network status service.</param>
        /// <param name="messenger">The messenger.</param>
        /// <param name="metadataProvider">The metadata provider.</param>
        /// <param name="lookupService">The lookup service.</param>
        /// <param name="crewService">The crew service.</param>
        /// <param name="unitSettingController">The unit setting controller.</param>
        /// <param name="patientInformationService">The patient information service.</param>
        /// <param name="lazyLoadERMobileChatController">The lazy load ER mobile chat controller.</param>
        /// <returns></returns>
        public static ChartController NewChart(
            DispatchDetails dispatchDetails,
            Func<ChartViewModel> loadChartViewModel,
            Func<ChartDetails, IView, ActivityLogController> lazyActivityLogController,
            Func<ChartDetails, VitalController> lazyLoadVitalController,
            Func<ChartDetails, IView, PatientInformationController> lazyPatientInformationController,
            Func<ChartDetails, IView, OtherPatientInfoController> lazyOtherPatientInfoController,
            Func<ChartDetails, IView, PatientChartLabsController> lazyPatientChartLabsController,
            Func<ChartDetails, IView, PMHXMedsAllergyController> lazyPMHXMedsAllergyController,
            Func<ChartDetails, IView, InjuryAssessmentController> lazyInjuryAssessmentController,
            Func<ChartDetails, DrainsTubesController> lazyDrainsTubesController,
            Func<ChartDetails, ObstetricsController> lazyObstetricsController,
            Func<ChartDetails, SkinController> lazySkinController,
            Func<ChartDetails, ExtremitiesController> lazyExtremitiesController,
            Func<ChartDetails, NotepadController> lazyNotepadController,
            Func<NeuroController> lazyNeuroController,
            Func<ComplaintHistoryController> lazyComplaintHistoryController,
            Func<DispatchChartController> lazyDispatchChartController,
            Func<AssociatedPatientsController> lazyAssociatedPatientController,
            Func<ChartDetails, IView, ReferringReceivingController> lazyReferringReceivingController,
            Func<ChartDetails, CrewController> lazyCrewController,
            Func<ChartDetails, FluidsController> lazyFluidsController,
            Func<IView, BillingInformationController> lazyBillingInformationController,
            Func<ChartDetails, ToolboxController> lazyToolboxController,
            Func<ChartDetails, QuickActionController> lazyLoadQuickActionController,
            Func<ChartDetails, IView, ProtocolController> lazyLoadProtocolController,
            Func<ChartDetails, string, CBDefaultController> lazyLoadCBDefaultController,
            Func<ChartDetails, EkgImportAttachmentController> lazyEkgImportAttachmentController,
            Func<ChartDetails, SignatureController> lazySignatureController,
            Func<ChartController> loadChartControllerForNewChart,
            Func<ChartDetails, ChartController> lazyChartControllerChartDetails,
            Func<ChartDetails, IView, PatientChartMedsIVController> lazyLoadPatientChartMedsIVController,
            Func<ChartDetails, TableRow, TimesController> lazyLoadTimesController,
            Func<DocumentViewController> lazyLoadDocumentViewController,
            Func<PrintPreviewController> lazyLoadPrintPreviewController,
            Func<ChartUploadStatusController> lazyLoadChartUploadStatusController,
            Func<DataValidationSummaryController> lazyLoadDataValidationSummaryController,
            Func<ChartDetails, EKGImportController> lazyLoadEKGController,
            Func<IView, AutomatedCollisionController> lazyAutomatedCollisionController,
            Func<IView, AcnUsedController> lazyAcnUsedController,
            Func<IView, CCSCHPIController> lazyCCSCHPIController,
            Func<IView, SceneController> lazySceneController,
            Func<IView, FollowupController> lazyFollowupController,
            AuditController audit,
            IConfigurationService configurationService,
            IMessageBoxService messageBoxService,
            IChartService chartService,
            IActivityLogService activityLogService,
            IQuickActionService quickActionService,
            INetworkStatusService networkStatusService,
            IMessenger messenger,
            IMetadataProvider metadataProvider,
            ILookupService lookupService,
            ICrewService crewService,
            UnitSettingsController unitSettingController,
            IPatientInformationService patientInformationService,
            Func<ERMobileChatController> lazyLoadERMobileChatController)
        {
            // Builds the new chart's details from the dispatch details through ConvertToChart. The
            // rest of the construction matches the overload without dispatch data.
            return new ChartController(
                ConvertToChart(dispatchDetails),
                loadChartViewModel,
                lazyActivityLogController,
                lazyLoadVitalController,
                lazyPatientInformationController,
                lazyOtherPatientInfoController,
                lazyPatientChartLabsController,
                lazyPMHXMedsAllergyController,
                lazyInjuryAssessmentController,
                lazyDrainsTubesController,
                lazyObstetricsController,
                lazySkinController,
                lazyExtremitiesController,
                lazyNotepadController,
                lazyNeuroController,
                lazyComplaintHistoryController,
                lazyDispatchChartController,
                lazyAssociatedPatientController,
                lazyReferringReceivingController,
                lazyCrewController,
                lazyFluidsController,
                lazyBillingInformationController,
                lazyToolboxController,
                lazyLoadQuickActionController,
                lazyLoadProtocolController,
                lazyLoadCBDefaultController,
                lazyEkgImportAttachmentController,
                lazySignatureController,
                loadChartControllerForNewChart,
                lazyChartControllerChartDetails,
                lazyLoadPatientChartMedsIVController,
                lazyLoadTimesController,
                lazyLoadDocumentViewController,
                lazyLoadPrintPreviewController,
                lazyLoadChartUploadStatusController,
                lazyLoadDataValidationSummaryController,
                lazyLoadEKGController,
                lazyAutomatedCollisionController,
                lazyAcnUsedController,
                lazyCCSCHPIController,
                lazySceneController,
                lazyFollowupController,
                audit,
                configurationService,
                messageBoxService,
                chartService,
                activityLogService,
                quickActionService,
                networkStatusService,
                messenger,
                metadataProvider,
            lookupService,
            crewService,
            unitSettingController,
            patientInformationService,
                lazyLoadERMobileChatController);
        }

        #endregion

    }
}
