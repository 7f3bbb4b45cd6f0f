/*
 * Handles the chart screen's navigation and protocol actions, and syncs one set of assessment
 * selections. TabClickCommand switches between the template view and the full chart view, rebuilds
 * PageList from the chosen page groups and shows the first checked page. The template-change
 * handler it creates saves a new patient's rows, reloads pages and applies template defaults once
 * per template. SetProtocolButtonColor restarts two thread-pool timers that keep
 * ViewModel.ProtocolState and the dispatch information current. SavePRAssess reconciles a
 * semicolon-separated selection against the cached allPrAssessSelectData rows and then reloads
 * that cache; all methods share ViewModel, Tables and the controller's fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework.Dynamic;
using telviRo.Framework.Services.Interfaces;
using System.Windows.Forms;
using telviRo.Data;
using System.Threading;
using System.Collections.ObjectModel;
using telviRo.Framework.Dynamic.Views;
using telviRo.Data.Repositories;
using telviRo.Application.Views;
using telviRo.Application.Services;
using System.Drawing;
using System.Printing;
using System.Xml.Serialization;
using System.Drawing.Printing;
using Color = System.Drawing.Color;
using Microsoft.AspNet.SignalR.Client;
using Font = System.Drawing.Font;

namespace telviRo.Application.Controllers
{
    public partial class ChartController
    {
        /// <summary>
        /// Tabs the click command.
        /// </summary>
        /// <param name="model">The selected tab model</param>
        private void TabClickCommand(object model)
        {
            // The wait cursor is reset both at the end of the try block and in the catch, so
            // neither path leaves it showing.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            try
            {
                ViewModel.PageHeader = string.Empty;
                // When IsFullChart is false, this branch prepares the template view; otherwise the
                // full chart page groups are shown.
                if (!ViewModel.IsFullChart)
                {
                    LoadTablesforTemplates();
                    // The template model and its change handler are built only once per controller
                    // and reused, so later clicks do not attach another handler.
                    if (this.templateModel == null)
                    {
                        this.templateModel = new TemplateListModel();
                        this.templateModel.OnChangeTemplate = () =>
                                                                  {
                                                                    // ViewModel.SelectedTemplate is copied from the
                                                                    // template model only when the user answers Yes, and
                                                                    // the cursor is reset only in that branch.
                                                                    if (messageBoxService.ShowYesNo(StringDeclarations.Information, "The default data from template will be imported into the chart.", CustomDialogIcon.Information) == CustomDialogResult.Yes)
                                                                    {
                                                                       Cursor.Current = Cursors.WaitCursor;
                                                                       ViewModel.SelectedTemplate = this.templateModel.SelectedTemplate;
                                                                        // PTID 0 marks a chart whose patient row has not
                                                                        // been stored yet. Nulling the SQL_PT_MAIN_ID key
                                                                        // makes the save insert a row, and the resulting
                                                                        // PTID is then copied into PR_MAIN so the chart row
                                                                        // points to the new patient.
                                                                        if (this.ViewModel.ChartDetails.PTID == 0) // This is new
                                                                        {
                                                                            this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SQL_PT_MAIN_ID] = null; // Force Insert
                                                                            this.patientInformationService.SavePatientDetails(Tables[TableStringDeclarations.PT_MAIN], ColumnStringDeclarations.SQL_PT_MAIN_ID, TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID);

                                                                            this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] = this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID];
                                                                            this.ViewModel.ChartDetails.PTID = Convert.ToDecimal(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID]);

                                                                            // The stored PT_MAIN row is read back by PTID to get
                                                                            // its SQL_PT_MAIN_ID, which replaces the null set
                                                                            // above.
                                                                            var parameters = new Dictionary<string, object>();
                                                                            parameters.Add("PTID", this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID]);
                                                                            var sqlPtMainId = this.patientInformationService.GetTableRow("PT_MAIN", parameters);
                                                                            this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SQL_PT_MAIN_ID] = sqlPtMainId.Value("SQL_PT_MAIN_ID").ToSafeString();

                                                                            // PR_MAIN is saved only after it has received the
                                                                            // new PTID.
                                                                            patientInformationService.SavePatientDetails(Tables[TableStringDeclarations.PR_MAIN], ColumnStringDeclarations.SQL_PR_MAIN_ID, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.PRID);

                                                                        }

                                                                        LoadPagesFromXml(ViewModel, ViewModel.IsFullChart, ViewModel.SelectedTemplate);
                                                                       // TEMPLATE_APPLIED keeps every applied template
                                                                       // value joined by ';'. For example, "" becomes ";A"
                                                                       // and then ";A;B"; splitting gives "", "A" and "B".
                                                                       // Choosing A again finds it, so defaults are not
                                                                       // applied a second time.
                                                                       var templates = this.Tables[TableStringDeclarations.PR_TEMPLATE_APPLIED][ColumnStringDeclarations.TEMPLATE_APPLIED].ToSafeString();
                                                                       if (!templates.Split(';').Contains(ViewModel.SelectedTemplate.Value.ToSafeString()))
                                                                        {
                                                                            SetDefaultValuesInThread();
                                                                            templates = templates + ";" + ViewModel.SelectedTemplate.Value.ToSafeString();
                                                                           Tables[TableStringDeclarations.PR_TEMPLATE_APPLIED][ColumnStringDeclarations.PRID] = ViewModel.ChartDetails.PRID;
                                                                            Tables[TableStringDeclarations.PR_TEMPLATE_APPLIED][ColumnStringDeclarations.TEMPLATE_APPLIED] = templates;
                                                                            ChartService.SaveTableRow(Tables[TableStringDeclarations.PR_TEMPLATE_APPLIED], TableStringDeclarations.PR_TEMPLATE_APPLIED, ColumnStringDeclarations.SQL_PR_TEMPLATE_APPLIED_ID, ColumnStringDeclarations.SQL_PR_TEMPLATE_APPLIED_ID);

                                                                        }

                                                                        // Passing the assignment clears currentPage and
                                                                        // hands null to ShowNextPage, so navigation starts
                                                                        // again from no current page.
                                                                        currentPageGroup = string.Empty;
                                                                        this.ShowNextPage(this.currentPage = null);
                                                                        System.Windows.Forms.Cursor.Current = Cursors.Default;

                                                                    }
                                                                   };
                        this.templateModel.Templates = ViewModel.Templates;
                        ViewModel.TemplateModel = this.templateModel;
                    }
                    // Pages are reloaded from XML when no template is selected or when the view
                    // model's selection differs from the template model's. Otherwise the existing
                    // template page groups are reused and only their state is reset.
                    if (ViewModel.SelectedTemplate == null || ViewModel.SelectedTemplate != this.templateModel.SelectedTemplate)
                    {
                        LoadPagesFromXml(ViewModel, ViewModel.IsFullChart, ViewModel.SelectedTemplate);
                    }
                    else
                    {
                        // Each group is first collapsed and unselected. It is expanded again if
                        // any of its pages is checked, or if it holds exactly one page.
                        ViewModel.TemplatePageGroups.ForEach(pg =>
                        {
                            pg.IsExpanded = false;
                            pg.IsSelected = false;
                            pg.Pages.ForEach(p => 
                            {
                                if (p.IsChecked)
                                {
                                    pg.IsExpanded = true;
                                }
                            });
                            if (pg.Pages.Count() == 1)
                            {
                                pg.IsExpanded = true;
                            }
                        });

                        // Highlighting is cleared and both page navigation buttons are disabled
                        // while the template view is showing.
                        ViewModel.IsHighlight = 0;
                        ViewModel.PageGroups = ViewModel.TemplatePageGroups;
                        ViewModel.IsEnableNextPageNavigationButton = false;
                        ViewModel.IsEnablePreviousPageNavigationButton = false;
                        
                    }
                    audit.AddChartAuditLog("User clicked on Template button");
  
                    // PageList is rebuilt from scratch in group order, then page order, so it
                    // matches the groups now shown.
                    PageList = new Collection<Page>();
                    

                    ViewModel.PageGroups.ForEach(pageGroup => PageList.AddRange(pageGroup.Pages));

                    ViewModel.CurrentView = ViewModel.TemplateModel;


                    // The first checked page is searched in template group order. If none is
                    // checked, the current view stays on the template model.
                    Page firstPage = ViewModel.TemplatePageGroups.SelectMany(pag => pag.Pages).FirstOrDefault(p => p.IsChecked);
                    if (firstPage != null)
                    {
                    UpdateCurrentView(firstPage);   
                    }
                    
                    // Visibility and highlight state are refreshed only after the current view has
                    // been chosen.
                    SetPageVisibility();
                    UpdateHighlightProperties(null, null);
                }
                else
                {
                    audit.AddChartAuditLog("User clicked on Full Chart button");
                    
                    // The full chart branch swaps in FullChartPageGroups and rebuilds PageList
                    // from them.
                    ViewModel.PageGroups = ViewModel.FullChartPageGroups;
                  
                    var currentPage = ViewModel.PageGroups.SelectMany(pg => pg.Pages).FirstOrDefault(p => p.IsChecked);
                    PageList = new Collection<Page>();
                    ViewModel.PageGroups.ForEach(pageGroup => PageList.AddRange(pageGroup.Pages));
                    // With no checked page, the activity log is tested before the signature view,
                    // so it wins when both flags are set. If neither flag is set, the current view
                    // is left unchanged.
                    if (currentPage != null)
                    {
                        UpdateCurrentView(currentPage);
                    }
                    else if (currentPage == null && ViewModel.IsActivityChecked)
                    {
                        ShowActivityLogViewCommandExecute(null);
                    }
                    else if (currentPage == null && ViewModel.IsSignatureChecked)
                    {
                        ShowSignatureViewCommandExecute(null);
                    }
                    
                }
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            catch (Exception)
            {
                // On any exception the pages are reloaded from XML and the cursor is reset. The
                // exception is neither rethrown nor logged here.
                LoadPagesFromXml(ViewModel, ViewModel.IsFullChart, ViewModel.SelectedTemplate);
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
         
         
        }

        /// <summary>
        /// Templates the click command.
        /// </summary>
        /// <param name="model">The model.</param>
        private void TemplateClickCommand(object model)
        {
            // This is a lighter form of the template branch above: it rebuilds PageList from
            // TemplatePageGroups and shows the template model without reloading pages or resetting
            // group state.
            Cursor.Current = Cursors.WaitCursor;
            audit.AddChartAuditLog("User clicked on Template button");

            PageList = new Collection<Page>();
            ViewModel.TemplatePageGroups.ForEach(pageGroup => PageList.AddRange(pageGroup.Pages));

            ViewModel.CurrentView = ViewModel.TemplateModel;

            SetPageVisibility();

            UpdateHighlightProperties(null, null);
        }


        /// <summary>
        /// Shows the docs.
        /// </summary>
        private void ShowDocs()
        {
            audit.AddChartAuditLog("User clicked on Docs button");

            {
                // The controller comes from the lazy factory on each click and is kept in a field
                // before being shown.
                this.documentViewController = this.lazyLoadDocumentViewController();
                this.documentViewController.Show();
            }
        }

        /// <summary>
        /// Shows the protocol button.
        /// </summary>
        private void ShowProtocolButton()
        {
            // The audit entry is written before the protocol view is shown.
            audit.AddChartAuditLog("User clicked on Protocols button");

            this.ShowProtocol();
        }

        /// <summary>
        /// Sets the protocol button color.
        /// </summary>
        private void SetProtocolButtonColor()
        {

            // Any existing protocol timer is disposed before a new one is made, so repeated calls
            // leave at most one running. A new timer is created only when the protocol model asks
            // for it.
            if (this.timer != null)
            {
                this.timer.Dispose();
                this.timer = null;
            }
            if (this.ViewModel.ProtocolModel != null && this.ViewModel.ProtocolModel.IsNeedtoStartProtocolTimer)
            {
                // The callback runs on a thread-pool thread after one second and then every
                // second. It takes the state of the Inform or Warning command with the smallest
                // TimeDifference. For example, Warning at 5 and Inform at 2 yields Inform. With no
                // such command, or no model or command list, the state is Processed.
                this.timer = new System.Threading.Timer(s =>
                {
                    if (this.ViewModel.ProtocolModel != null && this.ViewModel.ProtocolModel.RecurringCommands != null)
                    {
                        if (this.ViewModel.ProtocolModel.RecurringCommands.Where(c => c.AlternateState == RecurringState.Inform || c.AlternateState == RecurringState.Warning).Count() > 0)
                        {

                            this.ViewModel.ProtocolState = this.ViewModel.ProtocolModel.RecurringCommands.Where(c => c.AlternateState == RecurringState.Inform || c.AlternateState == RecurringState.Warning).OrderBy(r => r.TimeDifference).ElementAt(0).AlternateState;
                        }
                        else
                        {
                            this.ViewModel.ProtocolState = RecurringState.Processed;
                        }
                    }
                    else
                    {
                        this.ViewModel.ProtocolState = RecurringState.Processed;
                    }

                }, null, 1000, 1000);
            }
            // The dispatch timer is recreated on every call, whether or not a protocol timer was
            // started.
            if (this.dispatchValuesUpdateTimer != null)
            {
                this.dispatchValuesUpdateTimer.Dispose();
                this.dispatchValuesUpdateTimer = null;
            }
            this.dispatchValuesUpdateTimer = new System.Threading.Timer(s =>
            {
                // While the chart is uploading, the timer is rescheduled to fire after 60 seconds
                // and then every 25 seconds. That period stays in effect until this method creates
                // a new timer.
                if (FenveVoContext.Current.IsChartUploading)
                {
                    this.dispatchValuesUpdateTimer.Change(60000, 25000);
                }
                else
                {
                    this.UpdateDispatchInformationBasedOnParentId();
                }
            }, null, 1000, 1000);

        }

        /// <summary>
        /// Shows the summary.
        /// </summary>
        private void ShowFailedValidationRulesSummery()
        {
            {
                // The validation summary window is given the current view model and Tables.
                var dataValidationSummaryController = this.lazyLoadDataValidationSummaryController();
                dataValidationSummaryController.ShowWindow(this.ViewModel, this.Tables);
            }
        }

        /// <summary>
        /// Shows the headsup.
        /// </summary>
        private void ShowERMessage()
        {
            var headsup = this.lazyLoadERMobileChatController();
            // ChartId is cast to decimal and passed along with RecHospId.
            headsup.ShowWindow((decimal)this.ViewModel.ChartDetails.ChartId, this.ViewModel.ChartDetails.RecHospId);
        }

   
        /// <summary>
        /// Saves the pr assess.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <param name="criteria">The criteria.</param>
        private void SavePRAssess(string newValue, string criteria)
        {
            using (new telviRo.Framework.Tracer("NeuroController-SavePRAssess"))
            {
                // Empty entries are dropped, so an empty newValue yields no values and every
                // cached row of this type is deleted below. TYPE is compared case-insensitively
                // through ToUpper, while VALUE must match exactly.
                var newValues = newValue.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                if (this.allPrAssessSelectData != null)
                {
                    // First pass: cached rows of this type whose VALUE is absent from the new list
                    // are deleted. The single PR_ASSESS_SELECT row in Tables serves as a scratch
                    // record, loaded with id, value and type before each DeleteRow. For example,
                    // cached A and B with newValue "B;C" deletes A, inserts C and leaves B
                    // untouched.
                    this.allPrAssessSelectData.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (r["TYPE"].ToSafeString().ToUpper() == criteria.ToSafeString().ToUpper() &&
                                newValues.Where(n => n == r["VALUE"].ToSafeString()).Count() == 0 &&
                                r[ColumnStringDeclarations.SQL_PR_ASSESS_SELECT_ID] != null)
                        {
                            this.Tables[TableStringDeclarations.PR_ASSESS_SELECT][ColumnStringDeclarations.SQL_PR_ASSESS_SELECT_ID] = r[ColumnStringDeclarations.SQL_PR_ASSESS_SELECT_ID];
                            this.Tables[TableStringDeclarations.PR_ASSESS_SELECT]["VALUE"] = r["VALUE"];
                            this.Tables[TableStringDeclarations.PR_ASSESS_SELECT]["TYPE"] = criteria.ToLower();
                            this.ChartService.DeleteRow(this.Tables[TableStringDeclarations.PR_ASSESS_SELECT], TableStringDeclarations.PR_ASSESS_SELECT);
                        }
                    });
                }
                // Second pass: each value not already cached for this type is inserted with a null
                // id. The cache is refreshed only after both passes, so a value repeated in
                // newValue is inserted once per occurrence.
                newValues.ForEach(v =>
                {
                    if (this.allPrAssessSelectData == null || this.allPrAssessSelectData.Rows.Cast<DataRow>().Where(r => r["TYPE"].ToSafeString().ToUpper() == criteria.ToSafeString().ToUpper() && r["VALUE"].ToSafeString() == v).Count() == 0)
                    {
                        this.Tables[TableStringDeclarations.PR_ASSESS_SELECT]["VALUE"] = v;
                        this.Tables[TableStringDeclarations.PR_ASSESS_SELECT]["TYPE"] = criteria.ToLower();
                        this.Tables[TableStringDeclarations.PR_ASSESS_SELECT][ColumnStringDeclarations.SQL_PR_ASSESS_SELECT_ID] = null;
                        this.ChartService.InsertRow(this.Tables[TableStringDeclarations.PR_ASSESS_SELECT], TableStringDeclarations.PR_ASSESS_SELECT);
                    }
                });
                // Reload cache.
                this.allPrAssessSelectData = this.ChartService.GetDataTable(TableStringDeclarations.PR_ASSESS_SELECT, new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, this.ChartDetails.PRID } });
            }
        }
    }
}
