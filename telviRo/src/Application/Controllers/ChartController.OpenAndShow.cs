/*
 * Opens a chart window and switches which page it shows. OpenChart passes its factories and
 * services straight to the constructor. Show builds the view model on its own STA thread, which
 * then runs that window's dispatcher loop. A second background thread polls until that view model
 * is registered in the shared FenveVoContext ChartViewModels map, then starts connectivity
 * monitoring, broadcasts a window-collection update and stores the PR_MAIN table. AddEventToChart
 * wires view-model callbacks back into this controller, and UpdateCurrentView maps a page id or
 * page group to a lazily created sub-controller that it attaches to the shared Tables and shows as
 * CurrentView.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Markup;
using System.Windows.Threading;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.Views;
using telviRo.Application.Views.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services;
using telviRo.Application.ViewModels;
using System.Windows;
using telviRo.Framework.Dynamic.Views;
using Page = telviRo.Framework.Dynamic.Views.Page;
using telviRo.Framework.Services.Interfaces;
using System.Collections;
using System.Windows.Controls;

namespace telviRo.Application.Controllers
{
    public partial class ChartController : DynamicChartController<ChartViewModel, IChartView>
    {
        /// <summary>
        /// Creates a chart controller for the given chart details
        /// </summary>
        public static ChartController OpenChart(
            ChartDetails chartDetails,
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
            Func<ERMobileChatController> lazyLoadERMobileChatController
            )

        {
            // Each call builds a new controller from the arguments exactly as given; nothing is
            // checked or stored here before the constructor runs.
            return new ChartController(
                    chartDetails,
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
        /// Only the relationship id, the related patient's PRID and PTID, and the dispatch id are
        /// copied; every other ChartDetails member keeps its default value.
        /// </summary>
        private static telviRo.Domain.ChartDetails ConvertToChart(DispatchDetails dispatchDetails)
        {
            return new telviRo.Domain.ChartDetails()
            {
                RelationshipId = dispatchDetails.RelationshipId,
                RelatedPatientPRID = dispatchDetails.PRID,
                RelatedPatientPTID = dispatchDetails.PTID,
                DispatchId = dispatchDetails.DispatchId
            };
        }

        /// <summary>
        /// The argument is ignored. Before Show has built the view model, or while it has no chart
        /// details, the call does nothing.
        /// </summary>
        public void UpdateIcon(object obj)
        {
            // Both checks are needed because the view model is assigned on the window thread, so
            // this can run before it exists.
            if (ViewModel != null && ViewModel.ChartDetails != null)
            {
                ChartControllerHelper.SetNewMessageNoMessageText(Tables, ViewModel, ViewModel.ChartDetails.PRID);
            }
        }
        #region dynamic view
        /// <summary>
        /// Acts only while ViewModel is null, so calling it again after the window thread has
        /// assigned the view model does nothing.
        /// </summary>
        public void Show()
        {
            if (ViewModel == null)
            {
                // All of this lambda runs on the new thread, which therefore owns the window and
                // all of the view model's UI objects.
                Thread windowThread = new Thread(() =>
                {
                    ViewModel = lazyLoadChartViewModel();
                    // Closing the window disposes this controller.
                    ViewModel.OnClosed = () => { this.Dispose(); };
                    ChartControllerHelper.SetNewChartAutoMaximized(newChartAutoMaximized, ViewModel);
                    ViewModel.View.OnShowCBDefaults(false);
                    InitializeModel();
                    ViewModel.DisplayTitle = ChartDetails.ChartTitle;
                    ViewModel.IsNewChart = ChartDetails.IsNewChart;
                    ViewModel.IsChartUploading = communication.IsChartUploading;
                    ViewModel.IsInvokeRequired = true;
                    audit.ChartDetails = ChartDetails;
                    // The audit needs ChartDetails set on the line above before the first log
                    // entry is written.
                    audit.AddChartAuditLog("Chart was invoked with title " + ViewModel.DisplayTitle);
                    ChartControllerHelper.SetAddPatientNoPatientText(Tables, ViewModel);
                    ChartControllerHelper.SetNewMessageNoMessageText(Tables, ViewModel, ChartDetails.PRID);
                    // The map is keyed by view model with the chart's PRID as value; adding this
                    // entry is what releases the polling thread started below.
                    FenveVoContext.Current.ChartViewModels[ViewModel] = ChartDetails.PRID;
                    ShowNextPage(null);
                    ChartControllerHelper.SetSeqPtaValues(Tables);
                    ShowProtocol();
                    AddEventToChart();
                    ViewModel.Show();
                    // Dispatcher.Run starts this thread's message loop and blocks until that
                    // dispatcher shuts down, so the thread lives as long as the window's
                    // dispatcher.
                    Dispatcher.Run();

                });
                // WPF requires UI objects to be created on a single-threaded apartment thread;
                // without this the window creation inside the lambda throws.
                windowThread.SetApartmentState(ApartmentState.STA);
                windowThread.Start();

                // Any earlier timer is disposed and cleared before the monitoring thread starts.
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                // The first loop waits, in 100 ms steps, for a view model and a non-empty shared
                // map. The second waits for this chart's own entry. Neither wait has an upper
                // bound; each ends only when its condition holds.
                new Thread(() =>
                {
                    while (ViewModel == null || FenveVoContext.Current.ChartViewModels == null || FenveVoContext.Current.ChartViewModels.Count == 0)
                    {
                        Thread.Sleep(100);
                    }
                    while (!FenveVoContext.Current.ChartViewModels.ContainsKey(ViewModel))
                    {
                        Thread.Sleep(100);
                    }
                    // Rechecks the same conditions before starting monitoring and broadcasting.
                    if (ViewModel != null && FenveVoContext.Current.ChartViewModels != null && FenveVoContext.Current.ChartViewModels.Count > 0)
                    {
                        ConnectivityStatusMonitor();

                        messenger.Send<object, ChartController>(StringDeclarations.UpdateChartWindowCollection);
                        // An empty filter dictionary is passed, and the result replaces the shared
                        // PrMainDataTable.
                        FenveVoContext.Current.PrMainDataTable = ChartService.GetDataTable(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>());

                    }
                }).Start();
            }
        }

        /// <summary>
        /// Assigns delegates on the view model so that window events call back into this
        /// controller. Show calls it after the first page and the protocol have been set up.
        /// </summary>
        private void AddEventToChart()
        {
            // On closing, this notifies the chart-window collection, the patient record list and
            // the CB defaults controller. The last one receives the static SelectedPageId.
            ViewModel.OnClosingModel = () =>
            {
                messenger.Send<object, ChartController>(StringDeclarations.UpdateChartWindowCollection);
                messenger.Send<object, PatientRecordController>(StringDeclarations.UpdateRecords);
                int PageId2 = CBDefaultController.SelectedPageId;
                messenger.Send<object, CBDefaultController>(PageId2);
            };

            ViewModel.OnChangeHighlightProperty = (properties, updatedRow) =>
                {
                    UpdateHighlightProperties(properties, updatedRow);                        
                };

            ViewModel.OnPR_MAINUpdate = (properties, updatedRow) =>
            {
                UpdatePR_MAINProperties(properties, updatedRow);

            };

            // The callback may arrive on another thread, so the work is queued on the window's
            // dispatcher at Background priority. This requires View to be a Window.
            ViewModel.UpdateDispatchTableColumnsData = (tableName, tableRow) =>
                {
                    (ViewModel.View as Window).Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        // Clearing CrewView makes CrewView() create a new crew controller on the
                        // next visit, because it only builds one when the view is null. The
                        // referring/receiving view is rebuilt on every visit anyway.
                        ViewModel.CrewView = null;
                        ViewModel.ReferringReceivingView = null;

                        // Table names are matched case-insensitively, so "pr_refrec" and
                        // "PR_REFREC" both refresh the referring/receiving controller.
                        if (tableName.Equals(TableStringDeclarations.PR_REFREC, StringComparison.InvariantCultureIgnoreCase)
                           || tableName.Equals(TableStringDeclarations.PR_ADDRESS, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (refrecController != null)
                            {
                                refrecController.UpdateSelfTablesData(tableName);
                            }
                        }
                        if (tableName.Equals(TableStringDeclarations.PR_CREW, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (crewController != null)
                            {
                                crewController.UpdateSelfTablesData(TableStringDeclarations.PR_CREW);
                            }
                        }
                        if (Tables.ContainsKey(tableName))
                        {
                            // Change notifications are suppressed while columns are copied in.
                            // Afterwards every property is raised once, and then notifications are
                            // turned back on.
                            Tables[tableName].IsStopRaiseChange = true;
                            if (tableName.Equals(TableStringDeclarations.PR_MAIN, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // The comma list has its CRLFs removed before splitting, and empty
                                // entries are dropped. For example, "A,\r\nB," becomes ["A","B"].
                                string[] dispatchRelatedColumns = StringDeclarations.PRMAIN_DISPATCH_COLUMNNAME.Replace("\r\n", "").Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                //This method is to update sql_pr_main_id, prid, ptid and the dispatch related columns.
                                ChartControllerHelper.UpdateTableRow(tableRow, Tables[TableStringDeclarations.PR_MAIN], new string[] { ColumnStringDeclarations.SQL_PR_MAIN_ID, ColumnStringDeclarations.PRID, ColumnStringDeclarations.PTID }, dispatchRelatedColumns);
                                
                            }
                            else if (tableName.Equals(TableStringDeclarations.PR_REFREC, StringComparison.InvariantCultureIgnoreCase))
                            {
                                //This method is to update prid and SQL_PR_REFREC_ID
                                ChartControllerHelper.UpdateTableRow(tableRow, Tables[tableName], new string[] { ColumnStringDeclarations.PRID, "SQL_PR_REFREC_ID" }, null);
                            }
                            // Raises PropertyChanged for every property name of the table, so
                            // bindings pick up all copied values in one pass.
                            Tables[tableName].PropertyNames.ForEach(p => { ViewModel.Tables.GetValue<DynamicModel>(tableName).RaisePropertyChangedEvent(p); });
                            Tables[tableName].IsStopRaiseChange = false;
                        }
                    }));
                };

            // PARENT_PRID is replaced only when it still holds the old value. With a stored 5, old
            // 5 and new 7, it becomes 7; with a stored 6, it stays 6.
            ViewModel.UpdateParentPrid = (oldParentPrid, newParentPrid) =>
                {
                    TableRow tableRow = Tables[TableStringDeclarations.PR_MAIN];
                    decimal parentPrId = tableRow["PARENT_PRID"].GetDecimal();
                    if (parentPrId.Equals(oldParentPrid))
                    {
                        tableRow["PARENT_PRID"] = newParentPrid;
                    }
                };

            // Rebuilds the current page's view after a mode change. If no page has been shown yet,
            // it does nothing.
            ViewModel.UpdateCurrentViewForChartInCaseOfModeChange = () =>
                {
                    if (currentPage != null)
                    {
                        UpdateCurrentView(currentPage);
                    }
                };

          
        }


        /// <summary>
        /// Assumes ViewModel is already set; the overload below guards against null and ignores its
        /// argument.
        /// </summary>
        private void SetPageVisibility()
        {
            ViewModel.SetPageVisibility(ViewModel, Tables);
        }
        private void SetPageVisibility(object obj)
        {
            if (ViewModel != null)
                ViewModel.SetPageVisibility(ViewModel, Tables);
        }

        /// <summary>
        /// During a chart upload, this returns at once without touching the counter.
        /// </summary>
        private void UpdateDispatchInformationBasedOnParentId()
        {
            if (FenveVoContext.Current.IsChartUploading)
                return;
            try
            {
                // Only the caller that raises the counter from 0 to 1 runs the helper. For
                // example, with two overlapping calls the first sees 1 and runs, the second sees 2
                // and skips. Both decrement in finally, so the count returns to 0 even if the
                // helper throws.
                if (Interlocked.Increment(ref dispatchThreadCount) == 1)
                    ChartControllerHelper.UpdateDispatchInformationBasedOnParentId(this.Tables, messenger, ref dispatchRelatedColumns, this.ChartDetails, ChartService);
            }
            finally
            {
                Interlocked.Decrement(ref dispatchThreadCount);
            }
        }
        private void UpdateCurrentView(object view)
        {
            string pageGrp = string.Empty;
            string pageGrpName = string.Empty;

            // A view that is not a Page skips all page handling and is shown directly as
            // CurrentView further down.
            Page page = view as Page;            
            if (page != null)
            {
                // The protocol and CB defaults panels and the CB splitter are hidden before any
                // page is shown.
                ViewModel.View.OnShowProtocol(false);
                ViewModel.View.OnShowCBDefaults(false);
                ViewModel.View.HideCBSplitter();
                currentPage = page;
                audit.AddChartAuditLog("User accessed page " + page.DisplayName);
                pgDisplayName = page;

                // Updates the CurretViewGroup value used to update the selected page.
                ViewModel.PageGroups.ForEach(g =>
                {
                    if (ViewModel.TemplatePageGroups != null) ViewModel.TemplatePageGroups.ForEach(pg =>
                    {
                        if (pg.Pages.Count() == 1) pg.IsExpanded = true;
                    });

                    if (g.Pages.Where(p => p.PageId == page.PageId).Count() > 0)
                    {
                        pageGrp = g.PageGroupId;
                        pageGroups = pageGrp;
                        currentPageGroup = g.PageGroupId;
                        pageGrpName = g.DisplayName;
                        ViewModel.CurrentPageGroup = g.PageGroupId;
                    }
                });

                // CurrentView is cleared before the new page's view is built.
                ViewModel.CurrentView = null;
                strPagedisplayname = pgDisplayName.DisplayName;

                // Add the controller view for the page to the window.
                if (page.PageId.Equals("1.4"))
                {
                    // Order matters in this chain: specific page ids are tested before group ids.
                    // So "1.4" reaches CrewView even though its group "1" would otherwise send it
                    // to DispatchView.
                    view = CrewView(view);                  
                }
                else if (page.PageId.Equals("1.5"))
                {
                    view = ReferringReceivingView(view);                    
                }
                else if (page.PageId.Equals("1.6"))
                {
                    view = AssociatedPatientsView(view);
                }
                else if (page.PageId.Equals("2.1"))
                {
                    view = PatientInformationView(view);
                }
                else if (page.PageId.Equals("2.2"))
                {
                    view = OtherPatientInfoView(view);                    
                }
                else if (page.PageId.Equals("2.4"))
                {
                    view = BillingInformationView(view);
                }
                else if (page.PageId.Equals("6.1"))
                {
                    view = InjuryAssessmentView(view);
                }
                else if (page.PageId.Equals("6.2"))
                {
                    view = DrainsTubesView(view);
                }
                else if (page.PageId.Equals("6.3"))
                {
                    view = ObstetricsView(view);
                }
                else if (page.PageId.Equals("6.4"))
                {
                    view = SkinView(view);
                }
                else if (page.PageId.Equals("6.5"))
                {
                    view = ExtremitiesView(view);
                }
                else if (page.PageId.Equals("3.1"))
                {
                    view = CCSCHPIView(view);
                }
                else if (page.PageId.Equals("3.6"))
                {
                    view = SceneView(view);
                }
                else if (page.PageId.Equals("3.12"))
                {
                    view = AutomatedCollisionView(view);
                }
                else if (page.PageId.Equals("3.13"))
                {
                    view = AcnUsedView(view);
                }
                else if (pageGrp.Equals("4"))
                {
                    // The group-based handlers for groups 4, 1 and 3 do not replace view, so
                    // CurrentView is set to the Page object itself.
                    NeuroAirwayView(pageGrp, page.PageId);
                }
                else if (pageGrp.Equals("1"))
                {
                    DispatchView(pageGrp, page.PageId);  
                }
                else if (pageGrp.Equals("3"))
                {
                    CCHPIView(pageGrp, page.PageId);
                }
                else if (page.PageId.Equals("2.3"))
                {   
                    // Reached only when the page's group is not 4, 1 or 3.
                    view = PMHXMedsAllergyView(view);
                }
                else if (pageGrp.Equals("7"))
                {
                    view = PatientChartLabs(view, page.PageId);
                }
                else if (!string.IsNullOrEmpty(pageGrp) && Convert.ToInt32(pageGrp) > 11)
                {
                    // A numeric group above 11, such as "12", is set to "11" and the chain stops,
                    // so no view is built for it and DynamicPageView is not reached. A non-numeric
                    // group id makes Convert.ToInt32 throw a FormatException.
                    pageGrp = "11";
                }
                else if (page.IsDynamic)
                {
                    // Dynamic pages in groups 1, 3, 4 or 7, or in groups above 11, never get here
                    // because earlier branches catch them first.
                    DynamicPageView(pageGrp, page);                    
                }
                else if (page.PageId.Equals("8.1"))
                {
                    // Like the two branches below, this is reached only when the page is not
                    // dynamic and no earlier group or page-id branch matched.
                    view = FluidsView(view);
                }
                else if (page.PageId.Equals("9.1"))
                {
                    view = MedsIV(view);
                }
                else if (page.PageId.Equals("10.1"))
                {
                    view = FollowupView(view);
                }              
                
                // Change the header at the top of the window.
                ViewModel.PageHeader = pageGrpName + " >> " + page.DisplayName;

                // Uses the pageGroups field, which keeps the last matched group, or the previous
                // page's group if none matched.
                SetSelectedPage(pageGroups, page.PageId);

                // For static pages, the sub-view model shares the chart's Properties object.
                BaseViewModel viewModel = view as BaseViewModel;

                if (!page.IsDynamic)
                {
                    if (viewModel != null)
                    {
                        viewModel.Properties = ViewModel.Properties;
                    }
                }
            }
            // Runs for Page and non-Page views alike, so a new view always starts at the top.
            ViewModel.View.ResetScrollViewer();

            ViewModel.CurrentView = view;
            //This method is to decide the enable status of Previous Page and Next Page Navigation buttons. 
            UpadteScrollButtonStatus();
        }

        /// <summary>
        /// Previous is enabled when the page's position in the full PageList is above 0. Next uses
        /// only visible pages: with visible pages [A,B,C] and current page C, the index 2 is not
        /// less than 3-1, so Next is disabled. A hidden current page has index -1, so Next stays
        /// enabled.
        /// </summary>
        private void UpadteScrollButtonStatus()
        {
            ViewModel.IsEnablePreviousPageNavigationButton = currentPage != null && PageList.IndexOf(currentPage) > 0; //Disable the Previous page button on the first page
            ViewModel.IsEnableNextPageNavigationButton = currentPage != null && PageList.Where(p => p.IsVisible && p.IsVisibleByConfiguration).ToList().IndexOf(currentPage) < PageList.Where(p => p.IsVisible && p.IsVisibleByConfiguration).Count() - 1; //Disable the Next page button on the last visible page
        }

        /// <summary>
        /// The controller and view model are created only while PatientChartMedsIVView is null.
        /// AttachModel, however, runs on every visit.
        /// </summary>
        private object MedsIV(object view)
        {
            ViewModel.View.OnShowCBDefaults(false);

            // Loads the MedsIV page.            
            if (ViewModel.PatientChartMedsIVView == null)
            {
                patientChartMedsIVController = lazyLoadPatientChartMedsIVController(ChartDetails, ViewModel.View);
                ViewModel.PatientChartMedsIVView = new PatientChartMedsIVViewModel();                
                
            }
            patientChartMedsIVController.AttachModel(ViewModel.PatientChartMedsIVView, ViewModel);
            view = ViewModel.PatientChartMedsIVView;
            return view;
        }

        /// <summary>
        /// The controller is built only while CrewView is null, so its tables and callbacks persist
        /// until the view is cleared.
        /// </summary>
        private object CrewView(object view)
        {
            ViewModel.View.OnShowCBDefaults(false);

            // Loads the Crew page
            if (ViewModel.CrewView == null)
            {
                crewController = lazyCrewController(ChartDetails);
                ViewModel.CrewView = new CrewViewModel();
                crewController.AttachModel(ViewModel.CrewView, Tables[TableStringDeclarations.PR_MAIN]);
                // Column names are added to the shared dispatchRelatedColumns queue only if not
                // already present, so repeated edits of a column queue it once.
                crewController.UpdateDispatchInformation = (value) =>
                {
                    if (!dispatchRelatedColumns.Contains(value))
                        dispatchRelatedColumns.Enqueue(value);
                };
            }
            view = ViewModel.CrewView;
            return view;
        }

        /// <summary>
        /// Unlike Crew, a new controller and view model are created on every visit.
        /// </summary>
        private object ReferringReceivingView(object view)
        {
            ViewModel.View.OnShowCBDefaults(false);

            // Loads the Referring/Receiving page
            refrecController = lazyReferringReceivingController(ChartDetails, ViewModel.View);
            ViewModel.ReferringReceivingView = new ReferringReceivingViewModel();
            refrecController.AttachModel(ViewModel.ReferringReceivingView, Tables[TableStringDeclarations.PR_MAIN], ViewModel, Tables);
            refrecController.UpdateChartTitleLocation = () =>
            {
                // The location comes from the matching chart in ChartService.GetCharts, or is an
                // empty string when no chart matches. The title is then rebuilt from PT_MAIN and
                // shown in the window.
                ChartDetails.Location = ChartService.GetCharts.FirstOrDefault(c => c.ChartId == ChartDetails.ChartId) != null ? ChartService.GetCharts.FirstOrDefault(c => c.ChartId == ChartDetails.ChartId).Location : string.Empty;
                ChartDetails.ChartTitle = GetChartTitle(Tables[TableStringDeclarations.PT_MAIN]);
                ViewModel.DisplayTitle = ChartDetails.ChartTitle;
                messenger.Send<object, PatientRecordController>("UpdateRecord");
            };
            refrecController.UpdateDispatchInformation = (value) =>
                {
                    if (!dispatchRelatedColumns.Contains(value))
                        dispatchRelatedColumns.Enqueue(value);
                };
            // REC_TYPE and REC_ID are read from a fresh PR_MAIN row fetched by PRID, not from the
            // in-memory Tables.
            TableRow TR = ChartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID } });
            if (TR[ColumnStringDeclarations.REC_TYPE].ToSafeString().Equals("0"))
            {
                // When REC_TYPE is "0", this selects the receiving-hospital lookup whose value
                // matches REC_ID, or null if none matches.
                ViewModel.ReferringReceivingView.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(PropertyStringDeclarations.REC_IDOTHERVALUE, ((IEnumerable)Lookups[LookupStringDeclarations.HOSPITALSRECEIVING]).Cast<LookupValue>().Where(l => l.Value.Compare(TR[ColumnStringDeclarations.REC_ID])).FirstOrDefault());
            }
            view = ViewModel.ReferringReceivingView;
            return view;
        }

        /// <summary>
        /// A new associated-patients controller and view model are created on each visit.
        /// </summary>
        private object AssociatedPatientsView(object view)
        {
            ViewModel.View.OnShowCBDefaults(false);

            // Loads the Associated Patients page
            ChartDetails.DispatchId = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.DISPID].ToSafeString();
            associatedPatientController = lazyAssociatedPatientController();
            ViewModel.AssociatedPatientsView = new AssociatedPatientsViewModel();

            associatedPatientController.AttachModel(ViewModel.AssociatedPatientsView, ChartDetails, Tables[TableStringDeclarations.SERVICES], Tables[TableStringDeclarations.PR_MAIN]);

            view = ViewModel.AssociatedPatientsView;
            return view;
        }

        /// <summary>
        /// A new controller is created on each visit, with its toolbox event and its two callbacks
        /// wired to this chart.
        /// </summary>
        private object PatientInformationView(object view)
        {
            ViewModel.View.OnShowCBDefaults(false);

            // Loads the Patient Information Page
            patientInformationController = lazyPatientInformationController(ChartDetails, ViewModel.View);
            ViewModel.PatientInformationView = new PatientInformationViewModel();
            patientInformationController.AttachModel(ViewModel.PatientInformationView, ChartDetails.PRID, Tables[TableStringDeclarations.PR_MAIN]);
            patientInformationController.ToolboxOpen += new PatientInformationController.ToolboxEventHandler(ShowToolboxWindow);
            // After patient changes, this recomputes which pages are visible and refreshes
            // highlights, passing nulls for the property list and row.
            patientInformationController.UpdateLeftPanel = () =>
            {
                SetPageVisibility();
                UpdateHighlightProperties(null, null);
            };
            // After a patient is deleted, this forwards the table lists so the chart's cached data
            // is cleared.
            patientInformationController.UpdateChartsTableAfterDeletePatient = (ptidTables, pridTables, isNeedClearPtidTables) =>
                {
                    ResetChartTablesAfterPatientDeletion(ptidTables, pridTables, isNeedClearPtidTables);
                };
            view = ViewModel.PatientInformationView;
            return view;
        }
        /// <summary>
        /// Nulling these cached sub-views forces each to be rebuilt on its next visit.
        /// </summary>
        private void ResetChartTablesAfterPatientDeletion(string[] ptidTables, string[] pridTables, bool isNeedClearPtidTables)
        {
            ViewModel.ActivityLogView = null;
            ViewModel.SignatureView = null;
            ViewModel.PatientInformationView = null;
            ViewModel.PMHXMedsAllergyView = null;
            ViewModel.InjuryAssessmentView = null;
            ViewModel.BillingInformationView = null;
            ViewModel.OtherPatientInfoView = null;
            ViewModel.CrewView = null;
            ViewModel.FluidsView = null;
            ViewModel.ReferringReceivingView = null;
            ViewModel.AssociatedPatientsView = null;
            ViewModel.DrainsTubesView = null;
            ViewModel.ObstetricsView = null;
            ViewModel.SkinView = null;
            ViewModel.PatientChartLabsEnzymesView = null;
            ViewModel.PatientChartLabsCoagulationView = null;
            // PTID tables are cleared only when the flag is set.
            if (isNeedClearPtidTables)
            {
                ptidTables.ForEach(t => { if (Tables.ContainsKey(t)) 
                { Tables[t].IsStopRaiseChange = true; Tables[t].PropertyNames.Where(p => !p.Equals("PRID") && !p.Equals("PTID")).ForEach(p => { Tables[t][p] = null; }); Tables[t].IsStopRaiseChange = false; } });
            }
            // Every column except PRID and PTID is set to null, with notifications suppressed
            // during the loop. For example, a table with PRID, PTID and NAME keeps its ids and has
            // NAME cleared. Names not found in Tables are skipped.
            pridTables.ForEach(t => { if (Tables.ContainsKey(t)) {Tables[t].IsStopRaiseChange = true; Tables[t].PropertyNames.Where(p => !p.Equals("PRID") && !p.Equals("PTID")).ForEach(p => { Tables[t][p] = null; }); Tables[t].IsStopRaiseChange = false; }});
        }

        private void RefreshChartData()
        {
        }

        /// <summary>
        /// A new fluids controller and view model are created on every visit, so no page state is
        /// carried between visits.
        /// </summary>
        private object FluidsView(object view)
        {
            ViewModel.View.OnShowCBDefaults(false);

            //Loads the Fluids Page           
            fluidsController = lazyFluidsController(ChartDetails);
            ViewModel.FluidsView = new FluidsViewModel();
            fluidsController.AttachModel(ViewModel.FluidsView);
            view = ViewModel.FluidsView;
            return view;
        }
        #endregion
    }
}
