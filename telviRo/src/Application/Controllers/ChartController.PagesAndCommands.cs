namespace telviRo.Application.Controllers
{
    using telviRo.Application.Services;
    using telviRo.Application.ViewModels;
    using telviRo.Application.Views;
    using telviRo.Application.Views.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic;
    using telviRo.Framework.Dynamic.Views;
    using telviRo.Framework.Messaging;
    using telviRo.Framework.Services;
    using telviRo.Framework.Services.Interfaces;
    using telviRo.Wrappers;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Threading;
    using telviRo.Data.Repositories;

    /// <summary>
    /// Controller for the chart window.
    /// </summary>
    public partial class ChartController : DynamicChartController<ChartViewModel, IChartView>
    {
        #region DynamicPage

        /// <summary>
        /// store the intialize values for Dynamic page
        /// </summary>
        /// <param name="pageGrp">Page GroupID</param>
        /// <param name="page">Page</param>
        private void DynamicPageView(string pageGrp, Page page)
        {
            // if CBE(Charting by Exception) is true, show Defaults button and fill up the forms with default data
            if (page.PageId.Equals("5.1") || page.PageId.Equals("5.3"))
            {
                // The Defaults button appears only on pages 5.1 and 5.3, and only when the CBE
                // data point is the string "1". Any other value, including an empty one, hides it.
                if (Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CBE].ToSafeString() == "1")
                {
                    // The button is set before the page group loads, so the new page never shows
                    // the previous page's button state.
                    ViewModel.View.OnShowCBDefaults(true);
                }
                else
                {
                    ViewModel.View.OnShowCBDefaults(false);
                }
            }
            else
            {
                ViewModel.View.OnShowCBDefaults(false);
            }

            // load page- group components
            this.LoadPageGroup(page.PageId, ViewModel);

            // remove events
            this.RemoveEventsForDynamicPage(pageGrp);

            // add events
            this.AttachEventsForDynamicPage(pageGrp);
        }

        /// <summary>
        /// To show the PatientChartLabs views.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <param name="strPageDisplayName">PageDisplayName</param>
        /// <returns>view</returns>
        private object PatientChartLabs(object view, string strPageDisplayName)
        {
            this.ViewModel.View.OnShowCBDefaults(false);

            // The labs controller is created once and reused. Its view models are rebuilt on every
            // visit.
            if (this.patientChartLabsController == null)
            {
                this.patientChartLabsController = this.lazyPatientChartLabsController.Invoke(this.ChartDetails, this.ViewModel.View);
            }

            // Only 7.1 and 7.2 replace the view. Any other id returns the view that was passed in,
            // unchanged.
            if (strPageDisplayName.Equals("7.1"))
            {
                this.ViewModel.PatientChartLabsEnzymesView = new PatientChartLabsEnzymesViewModel();
                this.patientChartLabsController.AttachModel(this.ViewModel.PatientChartLabsEnzymesView);
                view = this.ViewModel.PatientChartLabsEnzymesView;
            }
            else if (strPageDisplayName.Equals("7.2"))
            {
                this.ViewModel.PatientChartLabsCoagulationView = new PatientChartLabsCoagulationViewModel();
                this.patientChartLabsController.AttachModel(this.ViewModel.PatientChartLabsCoagulationView);
                view = this.ViewModel.PatientChartLabsCoagulationView;
            }

            return view;
        }

        /// <summary>
        /// To show the PMHX/Meds/Allergy view.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object PMHXMedsAllergyView(object view)
        {
            this.ViewModel.View.OnShowCBDefaults(false);

            // The view model and its controller are created on the first visit only. Later visits
            // reuse the same instance, so entered data stays in place.
            if (this.ViewModel.PMHXMedsAllergyView == null)
            {
                this.pmhxMedsAllergyController = this.lazyPMHXMedsAllergyController.Invoke(this.ChartDetails, this.ViewModel.View);
                this.ViewModel.PMHXMedsAllergyView = new PMHXMedsAllergyViewModel();
                this.pmhxMedsAllergyController.AttachModel(this.ViewModel.PMHXMedsAllergyView, this.Tables[TableStringDeclarations.PR_MAIN]);
            }

            view = this.ViewModel.PMHXMedsAllergyView;
            return view;
        }

        /// <summary>
        /// To show the selected view for CcHpi page
        /// </summary>
        /// <param name="pageGrp">page group</param>
        /// <param name="strPageDisplayId">page display id</param>
        private void CCHPIView(string pageGrp, string strPageDisplayId)
        {
            this.ViewModel.View.OnShowCBDefaults(false);

            // load page- group components
            this.LoadPageGroup(strPageDisplayId, this.ViewModel);

            // attach event for CCHPI page
            complaintHistoryController.AttachEvent(pageGrp, strPageDisplayId, this.ViewModel, this.TableDictionary, this.Tables, this.Lookups, ChartService, this.ChartDetails);
        }

        /// <summary>
        /// To show the selected view for Dispatch page
        /// </summary>
        /// <param name="pageGrp">page group</param>
        /// <param name="strPageDisplayId">page display id</param>
        private void DispatchView(string pageGrp, string strPageDisplayId)
        {
            this.ViewModel.View.OnShowCBDefaults(false);

            // load page- group components
            this.LoadPageGroup(strPageDisplayId, this.ViewModel);

            // attach event for Dispatch page
            dispatchChartController.AttachEvent(this.Tables, this.ChartService, this.ViewModel, this.TableDictionary, this.Lookups);

            // When dispatch data changes, page visibility in the left panel is recomputed.
            dispatchChartController.UpdateLeftPanel = () => 
            {
                this.SetPageVisibility();
            };

            dispatchChartController.UpdateDispatchInformation = (value) => 
            { 
                // Queue each dispatch-related column name at most once, no matter how many times
                // it is reported.
                if (!dispatchRelatedColumns.Contains(value))
                {
                    dispatchRelatedColumns.Enqueue(value);
                }
            };
        }

        /// <summary>
        /// To show the selected views for Neuro and Airway page.
        /// </summary>
        /// <param name="pageGrp">pageGroup</param>
        /// <param name="strPageDisplayId">PageDisplayId</param>
        private void NeuroAirwayView(string pageGrp, string strPageDisplayId)
        {
            // if CBE(Charting by Exception) is true, show Defaults button and fill up the forms with default data
            if (strPageDisplayId.Equals("4.1") || strPageDisplayId.Equals("4.5"))
            {
                // Only pages 4.1 and 4.5 of this group can show the Defaults button. The rule is
                // the same CBE "1" test used for pages 5.1 and 5.3.
                if (this.Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CBE].ToSafeString() == "1")
                {
                    this.ViewModel.View.OnShowCBDefaults(true);
                }
                else
                {
                    this.ViewModel.View.OnShowCBDefaults(false);
                }
            }
            else
            {
                this.ViewModel.View.OnShowCBDefaults(false);
            }

            // load page- group components
            this.LoadPageGroup(strPageDisplayId, this.ViewModel);

            // attach event for Neuro and Airway page
            this.neuroController.AttachEvent(pageGrp, strPageDisplayId, this.ViewModel, this.TableDictionary, this.Tables, this.Lookups, ChartService, this.ChartDetails, strPageDisplayId);
        }

        /// <summary>
        /// To show the SkinView.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object SkinView(object view)
        {
            // if CBE(Charting by Exception) is true, show Defaults button and fill up the forms with default data
            if (this.Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CBE].ToSafeString() == "1")
            {
                // Skin, extremities, obstetrics, drains and tubes, and injury assessment show the
                // Defaults button on every page whenever CBE is "1".
                this.ViewModel.View.OnShowCBDefaults(true);
            }
            else
            {
                this.ViewModel.View.OnShowCBDefaults(false);
            }

            // Created once. The tables and lookups are bound at that first creation only.
            if (this.ViewModel.SkinView == null)
            {
                this.ViewModel.SkinView = new SkinViewModel();
                this.skinController.AttachModel(this.ViewModel.SkinView, this.Tables, this.Lookups);
            }

            view = this.ViewModel.SkinView;
            return view;
        }

        /// <summary>
        /// To show the ExtremitiesView.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object ExtremitiesView(object view)
        {
            // if CBE(Charting by Exception) is true, show Defaults button and fill up the forms with default data
            if (this.Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CBE].ToSafeString() == "1")
            {
                this.ViewModel.View.OnShowCBDefaults(true);
            }
            else
            {
                this.ViewModel.View.OnShowCBDefaults(false);
            }

            if (this.ViewModel.ExtremitiesView == null)
            {
                this.ViewModel.ExtremitiesView = new ExtremitiesViewModel();
                this.extremitiesController.AttachModel(this.ViewModel.ExtremitiesView, this.Tables, this.Lookups);
            }

            view = this.ViewModel.ExtremitiesView;
            return view;
        }

        /// <summary>
        /// To show the ObstetricsView.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object ObstetricsView(object view)
        {
            // if CBE(Charting by Exception) is true, show Defaults button and fill up the forms with default data
            if (this.Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CBE].ToSafeString() == "1")
            {
                this.ViewModel.View.OnShowCBDefaults(true);
            }
            else
            {
                this.ViewModel.View.OnShowCBDefaults(false);
            }

            if (this.ViewModel.ObstetricsView == null)
            {
                // The controller is created together with the view model, so both exist only after
                // the first visit.
                this.obstetricsController = this.lazyObstetricsController.Invoke(this.ChartDetails);
                this.ViewModel.ObstetricsView = new ObstetricsViewModel();
                this.obstetricsController.AttachModel(this.ViewModel.ObstetricsView, this.Tables, this.Lookups);
            }

            view = this.ViewModel.ObstetricsView;
            return view;
        }

        /// <summary>
        /// To show the Drains & Tubes View.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object DrainsTubesView(object view)
        {
            // if CBE(Charting by Exception) is true, show Defaults button and fill up the forms with default data
            if (this.Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CBE].ToSafeString() == "1")
            {
                this.ViewModel.View.OnShowCBDefaults(true);
            }
            else
            {
                this.ViewModel.View.OnShowCBDefaults(false);
            }

            if (this.ViewModel.DrainsTubesView == null)
            {
                this.drainsTubesController = this.lazyDrainsTubesController.Invoke(this.ChartDetails);
                this.ViewModel.DrainsTubesView = new DrainsTubesViewModel();
                this.drainsTubesController.AttachModel(this.ViewModel.DrainsTubesView);
            }

            view = this.ViewModel.DrainsTubesView;
            return view;
        }

        /// <summary>
        /// To show the InjuryAssessmentView.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object InjuryAssessmentView(object view)
        {
            // if CBE(Charting by Exception) is true, show Defaults button and fill up the forms with default data
            if (this.Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CBE].ToSafeString() == "1")
            {
                this.ViewModel.View.OnShowCBDefaults(true);
            }
            else
            {
                this.ViewModel.View.OnShowCBDefaults(false);
            }

            if (this.ViewModel.InjuryAssessmentView == null)
            {
                this.injuryAssessmentController = this.lazyInjuryAssessmentController.Invoke(this.ChartDetails, this.ViewModel.View);
                this.ViewModel.InjuryAssessmentView = new InjuryAssessmentViewModel();
                this.injuryAssessmentController.AttachModel(this.ViewModel.InjuryAssessmentView);
            }

            view = this.ViewModel.InjuryAssessmentView;
            return view;
        }

        /// <summary>
        /// To show the BillingInformationView.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object BillingInformationView(object view)
        {
            this.ViewModel.View.OnShowCBDefaults(false);

            // Billing is rebuilt on every visit, with a new controller and a new view model, so it
            // always reflects the current PR_MAIN row.
            billingInformationController = this.lazyBillingInformationController.Invoke(this.ViewModel.View);
            this.ViewModel.BillingInformationView = new BillingInformationViewModel();
            billingInformationController.AttachModel(this.ViewModel.BillingInformationView, this.ChartDetails.PTID, this.ChartDetails.PRID, Tables[TableStringDeclarations.PR_MAIN], ViewModel);

            view = this.ViewModel.BillingInformationView;
            return view;
        }
       /// <summary>
        /// To show the Automated CollisionView.
       /// </summary>
       /// <param name="view">selected view</param>
       /// <returns>view</returns>
        private object AutomatedCollisionView(object view)
        {
            this.ViewModel.View.OnShowCBDefaults(false);

            if (this.ViewModel.AutomatedCollisionView == null)
            {
                this.automatedCollisionController = this.lazyAutomatedCollisionController.Invoke(this.ViewModel.View);
                this.ViewModel.AutomatedCollisionView = new AutomatedCollisionViewModel();
                this.automatedCollisionController.AttachModel(this.ViewModel.AutomatedCollisionView, this.ChartDetails.PTID, this.ChartDetails.PRID);
            }

            view = this.ViewModel.AutomatedCollisionView;
            return view;
        }
        /// <summary>
        /// To show the FollowupView.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object FollowupView(object view)
        {
            this.ViewModel.View.OnShowCBDefaults(false);

            if (this.ViewModel.FollowupView == null)
            {
                this.followupController = this.lazyFollowupController.Invoke(this.ViewModel.View);
                this.ViewModel.FollowupView = new FollowupViewModel();
                this.followupController.AttachModel(this.ViewModel.FollowupView, this.ChartDetails.PTID, this.ChartDetails.PRID);
            }

            view = this.ViewModel.FollowupView;
            return view;
        }
        /// <summary>
        /// To show the SceneView.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object SceneView(object view)
        {
           this.ViewModel.View.OnShowCBDefaults(false);

            
               // The scene controller and view model are recreated on every visit. No cached
               // instance is kept.
               this.sceneController = this.lazySceneController.Invoke(this.ViewModel.View);
                this.ViewModel.SceneView = new SceneViewModel();
                this.sceneController.AttachModel(this.ViewModel.SceneView, this.ChartDetails.PTID, this.ChartDetails.PRID);
            

            view = this.ViewModel.SceneView;
            return view;
        }
        /// <summary>
        /// To show the CCSCHPIView.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object CCSCHPIView(object view)
        {
            this.ViewModel.View.OnShowCBDefaults(false);

           
                // Recreated on every visit, like the scene view.
                this.ccschpiController = this.lazyCCSCHPIController.Invoke(this.ViewModel.View);
                this.ViewModel.CCSCHPIView = new CCSCHPIViewModel();
                this.ccschpiController.AttachModel(this.ViewModel.CCSCHPIView, this.ChartDetails.PTID, this.ChartDetails.PRID, Tables[TableStringDeclarations.PR_MAIN]);
            

            view = this.ViewModel.CCSCHPIView;
            return view;
        }
        /// <summary>
        /// To show the AcnUsedView.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object AcnUsedView(object view)
        {
            this.ViewModel.View.OnShowCBDefaults(false);

            if (this.ViewModel.AcnUsedView == null)
            {
                this.acnUsedController = this.lazyAcnUsedController.Invoke(this.ViewModel.View);
                this.ViewModel.AcnUsedView = new AcnUsedViewModel();
                this.acnUsedController.AttachModel(this.ViewModel.AcnUsedView, this.ChartDetails.PTID, this.ChartDetails.PRID);
            }

            view = this.ViewModel.AcnUsedView;
            return view;
        }

        /// <summary>
        /// To show the OtherPatientInfoView.
        /// </summary>
        /// <param name="view">selected view</param>
        /// <returns>view</returns>
        private object OtherPatientInfoView(object view)
        {
            this.ViewModel.View.OnShowCBDefaults(false);

            if (this.ViewModel.OtherPatientInfoView == null)
            {
                this.otherPatientInfoController = this.lazyOtherPatientInfoController.Invoke(this.ChartDetails, this.ViewModel.View);
                this.ViewModel.OtherPatientInfoView = new OtherPatientInfoViewModel();
                this.otherPatientInfoController.AttachModel(this.ViewModel.OtherPatientInfoView, this.ChartDetails.PTID, this.Tables[TableStringDeclarations.PT_MAIN], ViewModel);
            }

            view = this.ViewModel.OtherPatientInfoView;
            return view;
        }
        #endregion

        #region Common methods

        /// <summary>
        /// Intialize model for chart
        /// </summary>
        private void InitializeModel()
        {
            // The diagnosis permission is read once, for the user who is logged in when the chart
            // opens.
            this.HasChartDiagnosisPermission = this.ChartService.HasChartDiagnosisPermission(FenveVoContext.Current.CurrentUser.UserId);

            // intialize header commands
            this.InitializeModelHeaderCommands();

            // intialize page group commands
            this.InitializeModelPageGroupCommands();

            // intialize page commands
            this.InitializeModelPageCommands();

            // intialize footer commands
            this.InitializeModelFooterCommands();

            // intialize pager commands
            this.InitializeModelPagerCommands();

            // The chart always opens in full-chart mode. The argument on the next call assigns
            // true again and passes that value on.
            this.ViewModel.IsFullChart = true;
            
            // load the pages from Xml
            this.LoadPagesFromXml(this.ViewModel, this.ViewModel.IsFullChart = true, null);

            // load the Lookups in the ViewModel
            string resourceFileContent = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "/DynamicLookupResource.xml");
            // The lookup file is read on this thread and its text is passed in as the thread
            // argument, so the worker never touches the file itself.
            Thread loadLookupThread = new Thread(LoadLookupsInThread);
            loadLookupThread.Start(resourceFileContent);

            // add extra properties for validtions
            this.ViewModel.AddExtraPropertyForValidation(this.Tables, this.PageList);

            // load the templates for the current dropdown list
            ChartControllerHelper.LoadTemplateList(this.ViewModel, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template"));

            // Block until the lookup thread finishes, so every lookup is in the ViewModel before
            // InitializeModel returns. The validation properties and the template list above are
            // built while that thread is still running.
            loadLookupThread.Join();
        }

        /// <summary>
        /// To intialize model for Page toggle commands
        /// </summary>
        private void InitializeModelPagerCommands()
        {
            this.ViewModel.ShowPreviousPageCommand = new RelayCommand<object>(this.ShowPreviousPage);
            this.ViewModel.ShowNextPageCommand = new RelayCommand<object>(this.ShowNextPage);
        }

        /// <summary>
        /// To Show previous Page
        /// </summary>
        /// <param name="sender">event sender</param>
        private void ShowPreviousPage(object sender)
        {
            // "-1" asks the helper for the previous page and "1" for the next. At either end of
            // the list it returns null and the current view stays.
            Page newPage = ChartControllerHelper.GetNextPreviousPage("-1", this.currentPage, this.PageList, this.currentPageGroup, this.ViewModel);

            if (newPage != null)
            {
                // getting the selected section of model
                this.UpdateCurrentView(newPage);
            }
        }

        /// <summary>
        /// To Show next Page
        /// </summary>
        /// <param name="sender">event sender</param>
        private void ShowNextPage(object sender)
        {
            Page newPage = ChartControllerHelper.GetNextPreviousPage("1", this.currentPage, this.PageList, this.currentPageGroup, this.ViewModel);

            if (newPage != null)
            {
                // getting the selected section of model
                this.UpdateCurrentView(newPage);
            }
        }

        /// <summary>
        /// To set the selected Page
        /// </summary>
        /// <param name="pageGroup">page group</param>
        /// <param name="pageName">page name</param>
        public void SetSelectedPage(string pageGroup, string pageName)
        {
            ChartControllerHelper.SetSelectedPage(pageGroup, pageName, this.ViewModel);

            // set visibility of left panel of page and highlighed border also
            this.SetPageVisibility();
            // The highlight is recalculated with no sender or arguments, after visibility is
            // updated for the new selection.
            this.UpdateHighlightProperties(null, null);
        }

        /// <summary>
        /// To intialize model for footer commnads
        /// </summary>
        private void InitializeModelFooterCommands()
        {
            this.ViewModel.ShowTimesViewCommand = new RelayCommand<object>(this.ShowTimesWindow);
            this.ViewModel.ShowVitalsActivityCommand = new RelayCommand<object>(this.ShowVitalsWindow);
            this.ViewModel.ShowQuickActionsCommand = new RelayCommand<object>(this.ShowQuickActionWindow);
            this.ViewModel.ShowNotepadCommand = new RelayCommand<object>(this.ShowNotepadWindow);
            this.ViewModel.ShowKeyboardCommand = new RelayCommand<object>(this.ShowKeyboardWindow);
            this.ViewModel.ShowAttachmentsCommand = new RelayCommand<object>(this.ShowAttachmentWindow);
        }

        /// <summary>
        /// To intialize model for pagegroup commands
        /// </summary>
        private void InitializeModelPageGroupCommands()
        {
            this.ViewModel.OnPageGroupSelection = (pageGroup) =>
            {
                // getting the selected section of model
                UpdateCurrentView(pageGroup.Pages.FirstOrDefault(p => p.IsVisible && p.IsVisibleByConfiguration && p.IsEnabled));
            };
        }

        /// <summary>
        /// To intialize model for Page commands
        /// </summary>
        private void InitializeModelPageCommands()
        {
            this.ViewModel.ChangeSectionCommand = new RelayCommand<Page>(this.UpdateCurrentView);
            this.ViewModel.ShowActivityLogViewCommand = new RelayCommand<object>(this.ShowActivityLogViewCommandExecute);
            this.ViewModel.ShowSignatureViewCommand = new RelayCommand<object>(this.ShowSignatureViewCommandExecute);
            this.ViewModel.ExpandCollapseCommand = new RelayCommand<object>(this.ExpandCollapseExpander);
        }

        /// <summary>
        /// Expand and Collapse of all the Menu Items
        /// </summary>
        /// <param name="sender">Sender</param>
        private void ExpandCollapseExpander(object sender)
        {
            // Capture the current page first, because UpdateCurrentView below may replace it.
            var oldPageSelection = currentPage;

            // Suppress the expander events while every group's IsExpanded is rewritten below.
            // Otherwise each change would run the expander handlers one group at a time. The flag
            // is cleared at the end of the method.
            this.ViewModel.IsStopRaiseExpanderEvent = true;

            // Expand or Collapse must be stored before OnPageGroupExecution(oldPageSelection).
            // It's important order.
            this.ViewModel.PageGroups.ForEach(g => g.IsExpanded = this.ViewModel.IsToggleButtonForExpandCollapse);

            if (oldPageSelection != null)
            {
                // Reselect the page that was current before the toggle. The group states have to
                // be set first, or this selection would be shown under a group that is about to
                // collapse.
                UpdateCurrentView(oldPageSelection);
                this.ViewModel.PageGroups.ForEach(g =>
                {
                    if (oldPageSelection.PageGroupId.Equals(g.PageGroupId))
                    {
                        // Set the value to its opposite and then back. This forces a change
                        // notification for the current page's group even when IsExpanded already
                        // holds the target value, so the view refreshes that group after the page
                        // is reselected.
                        g.IsExpanded = !this.ViewModel.IsToggleButtonForExpandCollapse;
                        g.IsExpanded = this.ViewModel.IsToggleButtonForExpandCollapse;
                    }

                });
            }

            this.ViewModel.IsStopRaiseExpanderEvent = false;
        }

        /// <summary>
        /// To intialize model for header commands
        /// </summary>
        private void InitializeModelHeaderCommands()
        {
            // attachping new chart commands
             this.ViewModel.NewChartCommand = new RelayCommand<object>((o) => this.NewChartCommand());

            // These commands carry can-execute predicates, so their buttons are disabled whenever
            // the predicate returns false.
            this.ViewModel.NoPatientCommand = new RelayCommand<object>((o) => this.NoPatientCommand(), (o) => this.CanNoPatientCommandEnable());

            this.ViewModel.NoMessageCommand = new RelayCommand<object>((o) => this.NoMessageCommand(), (o) => this.CanNoMessageCommandEnable());

            this.ViewModel.PrintChartCommand = new RelayCommand<object>((o) => this.PrintChart(), (o) => this.CanPrintChart());

            // set documents commands
            this.ViewModel.ShowDocumentsCommand = new RelayCommand<object>((o) => this.ShowDocs());

            // set toobox commands
            this.ViewModel.ShowToolboxCommand = new RelayCommand<object>(this.ShowToolboxWindow);

            // uplaod chart commands
            this.ViewModel.UploadChartCommand = new RelayCommand<object>((o) => this.UploadChart(), (o) => this.CanUploadChart());
            // Partial upload shares the full upload's enable rule, which only needs a ViewModel.
            this.ViewModel.UploadPartialChartCommand = new RelayCommand<object>((o) => this.UploadPartialChart(), (o) => this.CanUploadChart());

            this.ViewModel.ShowProtocol = new RelayCommand<object>((o) =>
            {
                this.ShowProtocolButton();
            });

            this.ViewModel.ShowCBDefault = new RelayCommand<object>((o) =>
            {
                this.ShowCBDefault();
            });

            this.ViewModel.TabClickCommand = new RelayCommand<object>((o) =>
            {
                this.TabClickCommand(o);
            });

            this.ViewModel.TemplateClickCommand = new RelayCommand<object>((o) =>
            {
                this.TemplateClickCommand(o);
            });

            // The full chart and template buttons switch the pages shown as a click on their tab does.
            this.ViewModel.SelectFullChartCommand = new RelayCommand<object>((o) => { this.ViewModel.IsFullChart = true; this.TabClickCommand(o); });
            this.ViewModel.SelectTemplateCommand = new RelayCommand<object>((o) => { this.ViewModel.IsFullChart = false; this.TabClickCommand(o); });

            this.ViewModel.ShowDataValidationSummary = new RelayCommand<object>((o) =>
            {
                this.ShowFailedValidationRulesSummery();
            });

            this.ViewModel.EkgCommand = new RelayCommand<object>((o) =>
            {
                this.EkgCommand();
            }, (o) => this.CanEkgCommand());

            this.ViewModel.UpdateCadCommand = new RelayCommand<object>((o) =>
            {
                this.UpdateCADCommand();
            });

            this.ViewModel.ShowERMessage = new RelayCommand<object>((o) =>
            {
                this.ShowERMessage();
            });

            this.ViewModel.InvokeEkgCommand = new Action(() =>
            {
                // This action has no can-execute guard, so readiness is checked here and nothing
                // happens when the monitor is not ready.
                if (FenveVoContext.Current.IsEKGMonitorReadyToUse)
                {
                    // invoke ekg command if not invoked yet
                    this.EkgCommand();
                }
            });
        }

        /// <summary>
        /// Create new chart
        /// </summary>
        private void NewChartCommand()
        {
            // If user was removed from crew list, then user action is not able to make a new chart. 
            if (!this.unitSettingController.GetAllCrewMembers().Contains(FenveVoContext.Current.CurrentUser.UserId))
            {
                this.messenger.Send<object, HomeController>("ClosedNotCrewUser");
                 return;
            }

            // show new chart window
            this.lazyLoadChartControllerForNewChart.Invoke().Show();
        }

        /// <summary>
        /// To determine whether ekg command can be executed or not
        /// </summary>
        /// <returns>true if ekg command can be executed</returns>
        private bool CanEkgCommand()
        {
            // This mirrors the global monitor readiness flag, so the button follows the device
            // state.
            return FenveVoContext.Current.IsEKGMonitorReadyToUse;
        }

        /// <summary>
        /// To execute show ekg command
        /// </summary>
        private void EkgCommand()
        {
            this.audit.AddChartAuditLog("User clicked on Quick Action button");
            // A new EKG controller is created on every call and shown as the main window over this
            // chart.
            this.ekgController = this.lazyLoadEKGController.Invoke(this.ChartDetails);
            this.ekgController.ShowAsMainWindow(this.ViewModel);
        }
        
        /// <summary>
        /// To determine whether chart can be printed
        /// </summary>
        /// <returns>true if chart can be printed</returns>
        private bool CanPrintChart()
        {
            // Printing and uploading are enabled as long as a ViewModel exists. No chart content
            // is checked.
            return this.ViewModel != null;
        }

        /// <summary>
        /// To determine whether chart can be uploaded
        /// </summary>
        /// <returns>true if chart can be uploaded</returns>
        private bool CanUploadChart()
        {
            return this.ViewModel != null;
        }

        /// <summary>
        /// The ChartUploadProgressEvent event hadler.
        /// </summary>
        /// <param name="status">Status of chart upload progress</param>
        /// <param name="message">Status message</param>
        private void communication_ChartUploadProgressEvent(int status, string message)
        {
            // Status is shown as a percent in front of the message, for example 45 and "Uploading"
            // give "45% Uploading". The same number drives the progress bar.
            this.ViewModel.StatusMessage = string.Format("{0}% {1}", status, message);
            this.ViewModel.ProgressValue = status;
            (this.ViewModel.View as Window).Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => 
            {
                // The layout refresh is queued at Background priority on the window's dispatcher,
                // because this handler is raised by the communication object rather than by the
                // view.
                this.ViewModel.View.UpdateLayout();

            }));
        }

        /// <summary>
        /// light chart upload command will upload data to mobile website to be able to resume charts or to export to a chart viewer.
        /// </summary>
        public void UploadPartialChart()
        {
            if (ViewModel == null)
            {
                // With no ViewModel, look up the open chart whose stored value matches this
                // ChartId. If none matches, Key is null and ViewModel stays null.
                this.ViewModel = FenveVoContext.Current.ChartViewModels.Where(c =>
                        c.Value.Compare(ChartDetails.ChartId)).FirstOrDefault().Key as ChartViewModel;
            }

            // The controller's own fields are passed in. The title argument is null.
            this.UploadPartialChart(this.messenger, this.communication, this.ChartService, this.messageBoxService, this.ViewModel, this.ChartDetails, this.Tables, this.chartId, this.dbName, null);
        }

        /// <summary>
        /// The communication_NewEmsChartIdEvent event hadler.
        /// </summary>
        /// <param name="id">new db id</param>
        private void communication_NewEmsChartIdEvent(int id)
        {
            if (ViewModel != null)
            {
                // The completion event pins progress at 100 whether or not the last progress event
                // reached it.
                this.ViewModel.ProgressValue = 100;
                this.ViewModel.StatusMessage = "Upload Complete.";
                (this.ViewModel.View as Window).Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    this.ViewModel.View.UpdateLayout();
                }));
                // Each message is held for one second before the next one replaces it. This blocks
                // whichever thread raised the event.
                Thread.Sleep(1000);
                this.ViewModel.StatusMessage = "New PRID is  " + id;
                (this.ViewModel.View as Window).Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    this.ViewModel.View.UpdateLayout();
                }));
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Upload the chart in the background thread
        /// </summary>
        /// <param name="messenger">messenger</param>
        /// <param name="communication">communication</param>
        /// <param name="iChartService">Chart service</param>
        /// <param name="iMessageBoxService">Message box service</param>
        /// <param name="chartViewModel">Chart ViewModel</param>
        /// <param name="chartDetails">chart detils</param>
        /// <param name="tables">Tables</param>
        /// <param name="Id">ID</param>
        /// <param name="dbName">Database name</param>
        /// <param name="chartTitle">Chart title</param>
        private void UploadPartialChart(
            IMessenger messenger,
            Communications communication,
            Services.Interfaces.IChartService iChartService,
            IMessageBoxService iMessageBoxService,
            ChartViewModel chartViewModel,
            ChartDetails chartDetails,
            Dictionary<string, TableRow> tables,
            int Id,
            string dbName,
            string chartTitle)
        {
            if (communication.OpenConnection())
            {
                try
                {
                    // Nothing is changed or uploaded unless the user answers Yes. On No the method
                    // only leaves the connection opened above.
                    if (iMessageBoxService.ShowYesNo(StringDeclarations.Information, "This will upload a temporary copy of Chart #" + chartDetails.ChartId + " to the web. Do you want to continue?", CustomDialogIcon.Information) == CustomDialogResult.Yes)
                    {
                        // The flag is written and saved only when it is not already 1, so
                        // uploading the same chart again does not save the row again.
                        if (!tables[TableStringDeclarations.PR_MAIN]["PARTIAL_CHART"].GetDecimal().Equals(1))
                        {
                            // Change notifications are turned off while the flag is written, so
                            // setting PARTIAL_CHART does not run the row's change handlers. They
                            // are turned back on before the explicit save.
                            tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                            tables[TableStringDeclarations.PR_MAIN]["PARTIAL_CHART"] = 1;
                            tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                            iChartService.SaveTableRow(tables[TableStringDeclarations.PR_MAIN], tables[TableStringDeclarations.PR_MAIN].TableName, tables[TableStringDeclarations.PR_MAIN].IdentityColumn, string.Empty); 
                        }
                        // The global uploading flag is set before the other charts are hidden and
                        // the upload starts.
                        FenveVoContext.Current.IsChartUploading = true;
                        // The chart service connection is closed only after the PARTIAL_CHART save
                        // above has been made through it, and before the upload starts.
                        iChartService.CloseConnection();

                        Cursor.Current = Cursors.WaitCursor;

                        // before uploading into web , hide all the opened view for other charts expect uploading /current one
                        (FenveVoContext.Current.ChartViewModels.Keys.Cast<ChartViewModel>()).ForEach(m =>
                        {
                            // Every open chart whose stored value differs from this chart's PRID
                            // is hidden and marked as uploading. Only the chart being uploaded
                            // stays visible.
                            if (FenveVoContext.Current.ChartViewModels[m].GetDecimal() != chartDetails.PRID)
                            {
                                m.ShowHide(false);
                                m.IsChartUploading = true;
                            }
                        });

                        // Both status indicators are cleared before the upload so the result can
                        // set exactly one of them.
                        chartViewModel.IsShowUpRed = false;
                        chartViewModel.IsShowUpGreen = false;

                        // upload chart
                        this.Id = ChartDetails.ChartId;
                        this.dbName = FenveVoContext.Current.CurrentDatabaseName;
                        this.messenger = messenger;
                        this.ViewModel = this.ViewModel;
                        // Progress from the communication object is routed to the status bar and
                        // progress value of this chart.
                        this.communication.ChartUploadProgressEvent += new Communications.ChartUploadProgressEventHandler(this.communication_ChartUploadProgressEvent);
                        Exception ex = null;
                        this.UploadPartialChart(
                            (int)chartDetails.PRID,
                            FenveVoContext.Current.CurrentDatabaseName,
                            ref ex,
                            null);
                    }
                }
                catch (Exception ex)
                {
                    chartViewModel.IsShowUpRed = true;
                    Cursor.Current = Cursors.Default;
                    iMessageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);
                }
            }
            else
            {
                // When the connection cannot be opened, the connection exception's message is
                // shown and no upload is attempted.
                iMessageBoxService.ShowOk(StringDeclarations.Information, communication.ConnectionException.Message.ToSafeString(), CustomDialogIcon.Information);
            }
        }
        #endregion
    }
}
