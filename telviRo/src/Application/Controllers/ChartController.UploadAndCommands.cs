/*
 * Uploads a chart on a worker thread and, when the upload hands back a new chart id, rewrites the
 * old id in the loaded rows, the database, the open chart view models and the shared context maps.
 * UploadPartialChart sets the Id and dbName fields and starts a thread that runs
 * UploadChartDetails. That method calls CallUpload, which retries on I/O errors and counts them in
 * the shared index field, and then applies communication.NewPrid through
 * communicationNewEmsChartIdEvent. The file also handles the command that detaches a patient from
 * the chart or creates an empty one, and the commands that open the activity log, signature, quick
 * action, protocol and defaults panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using telviRo.Data.Repositories;
using telviRo.Framework;
using telviRo.Wrappers;
using telviRo.Framework.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework.Messaging;
using telviRo.Domain;
using telviRo.Application.Services.Interfaces;
using telviRo.Framework.Dynamic.Views;
using System.Diagnostics;
using System.Windows.Threading;
using System.Threading;
using System.Threading.Tasks;
using System.Dynamic;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;

namespace telviRo.Application.Controllers
{
    public partial class ChartController : DynamicChartController<ChartViewModel, IChartView>
    {

        /// <summary>
        /// Swaps the old id held in chartDetails.PRID for prId across loaded rows, open charts,
        /// every metadata table with a PRID column, the print upload status map and the view model
        /// map. chartDetails.PRID is read as the old id all the way through and is only overwritten
        /// near the end, so moving that assignment earlier would make every lookup use the new id.
        /// Example: old 17 and new 5023 give UpdatePrId(table, 17, 5023) for each table.
        /// </summary>
        private static void communicationNewEmsChartIdEvent(IMessenger messenger, IChartService iChartService, ChartDetails chartDetails, int prId, Dictionary<string, TableRow> tables)
        {
            // Change notifications stay off while the id is written into the row and come back on
            // right after.
            tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
            tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID] = prId;
            // The new id also goes into EVTEZA_PRID, and the catch path of UploadChartDetails
            // tests that column for emptiness.
            tables[TableStringDeclarations.PR_MAIN]["EVTEZA_PRID"] = prId;
            tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
            iChartService.UpdateParentPrId(Convert.ToInt32(chartDetails.PRID), prId);
            // The keys of ChartViewModels are the open chart view models, and each one moves its
            // parent reference from the old id to the new one.
            FenveVoContext.Current.ChartViewModels.Keys.Cast<ChartViewModel>().ForEach(c =>
            {
                c.UpdateParentPrid(chartDetails.PRID, prId);
            });
            // Tables are matched on a case-insensitive PRID column. A loaded row is updated only
            // if one exists under the upper-case table name, but the database update runs either
            // way.
            FenveVoContext.Current.MetadataTables.ForEach(t =>
            {
                if (t.Columns.Exists(c => c.ColumnName.Equals(ColumnStringDeclarations.PRID, StringComparison.InvariantCultureIgnoreCase)))
                {
                    if (tables.ContainsKey(t.TableName.ToUpper()))
                    {
                        tables[t.TableName.ToUpper()].IsStopRaiseChange = true;
                        tables[t.TableName.ToUpper()][ColumnStringDeclarations.PRID] = prId;
                        tables[t.TableName.ToUpper()].IsStopRaiseChange = false;
                    }
                    iChartService.UpdatePrId(t.TableName.ToUpper(), (int)chartDetails.PRID, prId);
                }
            });

            // PR_MAIN is saved only after all the ids are rewritten, using its own table name and
            // identity column.
            var tableName = tables[TableStringDeclarations.PR_MAIN].TableName;
            var identityColumn = tables[TableStringDeclarations.PR_MAIN].IdentityColumn;
            iChartService.SaveTableRow(tables[TableStringDeclarations.PR_MAIN], tableName, identityColumn, string.Empty);

            // The print status entry moves from the old key to the new key and keeps its value.
            // The lookup is repeated inside the lock before the entry is moved.
            if (FenveVoContext.Current.ChartsPrintUploadStatus.Where(c => c.Key == (int)chartDetails.PRID).Count() > 0)
            {
                lock (FenveVoContext.Current.ChartsPrintUploadStatus)
                {
                    var chartsPrintStatus = FenveVoContext.Current.ChartsPrintUploadStatus.Where(c => c.Key == (int)chartDetails.PRID).FirstOrDefault();
                    FenveVoContext.Current.ChartsPrintUploadStatus.Remove(chartsPrintStatus.Key);
                    FenveVoContext.Current.ChartsPrintUploadStatus[prId] = chartsPrintStatus.Value;
                }
            }

            // This map holds chart ids as values, compared here as decimals. The entry whose value
            // equals the old id takes the new id, and its key stays the same.
            if (FenveVoContext.Current.ChartViewModels.Where(c => Convert.ToDecimal(c.Value) == chartDetails.PRID).Count() > 0)
            {
                lock (FenveVoContext.Current.ChartViewModels)
                {
                    var chartViewModel = FenveVoContext.Current.ChartViewModels.Where(c => Convert.ToDecimal(c.Value) == chartDetails.PRID).FirstOrDefault();
                    FenveVoContext.Current.ChartViewModels[chartViewModel.Key] = Convert.ToDecimal(prId);
                }
            }


            // From here on the chart details carry the new id as both PRID and ChartId.
            chartDetails.PRID = prId;
            chartDetails.ChartId = prId;
            // Reloads the shared PR_MAIN table with an empty filter, clears the uploading flag,
            // and asks the patient record list and the chart windows to refresh.
            FenveVoContext.Current.PrMainDataTable = iChartService.GetDataTable(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>());
            FenveVoContext.Current.IsChartUploading = false;
            messenger.Send<object, PatientRecordController>(StringDeclarations.UpdateRecords);
            messenger.Send<object, ChartController>(StringDeclarations.UpdateChartWindowCollection);
        }

        #region Public Methods

        /// <summary>
        /// Returns right after starting the upload and does not wait for it. ex receives an
        /// exception only if uploadChartException already holds one when the check runs, and the
        /// field is then cleared so the same exception is reported once.
        /// </summary>
        public void UploadPartialChart(int Id, string dbName, ref Exception ex,string chartTitle)
        {
            // CallUpload reads these fields on the worker thread, so they must be set before the
            // thread starts.
            this.Id = ChartDetails.ChartId;
            this.dbName = FenveVoContext.Current.CurrentDatabaseName;
            Thread thread = new Thread(() => UploadChartDetails(ChartService, ViewModel, ChartDetails, Tables, messageBoxService, communication));
            thread.Start();
            // The progress flag is set on the calling thread and is cleared later by the finally
            // block of UploadChartDetails through the window dispatcher.
            ViewModel.IsShowPartialUploadProgess = true;
            if (uploadChartException != null)
            {
                ex = uploadChartException;
                uploadChartException = null;
            }
            return;
        }

        /// <summary>
        /// Runs on the upload thread. It uploads with retries, records an exception if all retries
        /// failed, and then applies any new id. On an error it still applies a new id that has
        /// already arrived, or else clears a partial-chart flag. It always resets progress and the
        /// uploading flag.
        /// </summary>
        private void UploadChartDetails(IChartService iChartService, ChartViewModel chartViewModel, ChartDetails chartDetails, Dictionary<string, TableRow> tables, IMessageBoxService iMessageBoxService, Communications communication)
        {
            bool isRevoke = false;
            try
            {
                // Retries for this upload are counted from zero.
                index = 0;
                CallUpload();

                // index equals UploadWaitAttempts only if every try hit an IOException, because
                // success resets it to 0. Example: with 3 attempts, the first call fails and
                // retries follow at index 1, 2 and 3. The fourth failure finds 3 < 3 false and
                // returns, leaving index at 3.
                if (index > 0 && index == FenveVoContext.Current.UploadWaitAttempts)
                {
                    uploadChartException = new Exception(MessageDeclarations.UploadPrintAvoidMessage);
                }

                // Opens the service connection on this thread before the id rewrite uses it.
                iChartService.OpenConnection();
                // NewPrid > 0 means the upload produced a new id. It is set back to 0 after it is
                // applied, so a later pass will not apply it again.
                if (communication.NewPrid > 0)
                {
                    communicationNewEmsChartIdEvent(messenger, iChartService, chartDetails, communication.NewPrid, tables);
                    communication.NewPrid = 0;
                    chartViewModel.IsShowUpGreen = true;
                    chartViewModel.IsChartUploaded = true;
                    // chartDetails.PRID already holds the new id here, so the log line and the
                    // audit entry name the new id.
                    new FileLogger().LogApplicationError(new Exception("Chart # " +chartDetails.PRID + " has been partial uploaded."));
                    audit.AddChartAuditLog("PRID# :" + chartDetails.PRID + " partially uploaded.");
                }
            }
            catch (Exception ex)
            {
                // A failure after a new id arrived still applies that id and refreshes the title.
                // Otherwise, if PR_MAIN is flagged PARTIAL_CHART = 1 with no EVTEZA_PRID, the flag
                // is cleared and the row saved, so the chart is no longer marked partial.
                iChartService.OpenConnection();
                if (communication.NewPrid > 0)
                {
                    communicationNewEmsChartIdEvent(messenger, iChartService, chartDetails, communication.NewPrid, tables);
                    communication.NewPrid = 0;
                    messenger.Send<object, ChartController>(StringDeclarations.UpdateChartTitle);
                }
                else if (tables[TableStringDeclarations.PR_MAIN]["PARTIAL_CHART"].GetDecimal().Equals(decimal.One) &&
                    string.IsNullOrEmpty(tables[TableStringDeclarations.PR_MAIN]["EVTEZA_PRID"].ToSafeString()))
                {
                    tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                    tables[TableStringDeclarations.PR_MAIN]["PARTIAL_CHART"] = null;
                    tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                    iChartService.SaveTableRow(tables[TableStringDeclarations.PR_MAIN], tables[TableStringDeclarations.PR_MAIN].TableName,
                        tables[TableStringDeclarations.PR_MAIN].IdentityColumn, string.Empty);
                }

                // Marks the upload as failed and shows the exception message through the message
                // box service on the UI thread.
                chartViewModel.IsShowUpRed = true;
                Cursor.Current = Cursors.Default;
                ExecuteAction.OnUIThread(() => iMessageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information), true);
            }
            finally
            {
                
                ((Window)ViewModel.View).Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => 
                { 
                    // Queued on the window's dispatcher at background priority because this
                    // finally block runs on the upload thread, not the UI thread.
                    ViewModel.IsShowPartialUploadProgess = false;
                    ViewModel.ProgressValue = 0;
                    ViewModel.StatusMessage = "";
                }));
                Cursor.Current = Cursors.Default;
                // The uploading flag is cleared on every exit path, whether the upload succeeded
                // or failed.
                FenveVoContext.Current.IsChartUploading = false;
                if (isRevoke)
                {
                    iChartService.SaveTableRow(tables[TableStringDeclarations.PR_MAIN], tables[TableStringDeclarations.PR_MAIN].TableName,
                        tables[TableStringDeclarations.PR_MAIN].IdentityColumn, string.Empty);
                }
                // The chart title is refreshed whether or not the upload succeeded.
                UpdateChartTitle("UpdateChartTitle");
            }
        }

        /// <summary>
        /// Retries on IOException by recursion, sleeping UploadWaitTime between tries, until index
        /// reaches UploadWaitAttempts. index is reset by the caller before each upload, and here
        /// once an upload completes. Any other exception type propagates to the caller.
        /// </summary>
        void CallUpload()
        {
            try
            {
                // Uses the Id and dbName fields that UploadPartialChart set before starting the
                // thread.
                communication.UploadChart(Id, dbName);
                index = 0;
                communication_NewEmsChartIdEvent(communication.NewPrid);
            }
            catch (System.IO.IOException e)
            {
                // Once index reaches the limit, the IOException is dropped here. The caller sees a
                // normal return and can tell that retries ran out only by looking at index.
                if (index < FenveVoContext.Current.UploadWaitAttempts)
                {
                    System.Threading.Thread.Sleep(FenveVoContext.Current.UploadWaitTime);
                    index++;
                    CallUpload();
                }
            }
        }

        #endregion



        /// <summary>
        /// Toggles the chart between having a patient and having none. If PR_MAIN has a PTID above
        /// 0 and the user answers Yes, the chart is detached: it is cleared, related rows are
        /// deleted and cached views are dropped. With no patient, an empty patient row is created,
        /// saved and linked to the chart. Both paths then reload PR_MAIN data and update the scroll
        /// buttons, and this also happens when the user answers No.
        /// </summary>
        private void NoPatientCommand()
        {
            // Sets every property of the row to null except the names in avoidColumns, compared
            // trimmed and case-insensitively. An empty array clears every column.
            Action<TableRow, string[]> updateRow = (tableRow, avoidColumns) =>
            {
                tableRow.PropertyNames.ForEach(p =>
                {
                    if (avoidColumns.Where(c => c.Trim().Equals(p.Trim(), StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
                    {
                        tableRow[p] = null;
                    }
                });
            };

            if (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID].GetDecimal() > 0)
            {
                if (messageBoxService.ShowYesNo(StringDeclarations.NoPatient, MessageDeclarations.NoPatientMessage,
                        CustomDialogIcon.Question) == CustomDialogResult.Yes)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // The button text switches because, after this, the chart has no patient to
                    // remove.
                    ViewModel.NoPatientContent = "Add Patient";
                    lock (Tables)
                    {
                        // The tables listed here qualify for clearing through a PTID column.
                        // Tables with a PRID column qualify whether or not they are listed.
                        var noPatientRequest = new List<string> { "PT_ALLERGIES", "PT_MEDS", "PT_NPP", "PT_PMHX", "PT_BILLING", "PR_PT_EMAIL", "PT_MAIN" };
                        Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                        // These columns keep their values through the clear: identities, ids, the
                        // parent link, the partial flag and upload id, creation data, and the
                        // service, facility and region ids.
                        var avoidColumns = new string[] { ColumnStringDeclarations.SQL_PR_MAIN_ID, ColumnStringDeclarations.PRID, 
                        ColumnStringDeclarations.PTID, "PARENT_PRID", "PARTIAL_CHART", 
                        "EVTEZA_PRID", "CREATED_WHEN", "CREATED_BY",
                        "SERVICE_ID", "CMDFAC_ID","REGION_ID" 
                        };
                        updateRow(Tables[TableStringDeclarations.PR_MAIN], avoidColumns);
                        // PTID is in the kept list, so it is set to null on its own after the
                        // clear.
                        Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] = null;

                        ChartService.SaveTableRow(Tables[TableStringDeclarations.PR_MAIN], TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SQL_PR_MAIN_ID, ColumnStringDeclarations.SQL_PR_MAIN_ID);
                        FenveVoContext.Current.MetadataTables.ForEach(t =>
                        {
                            // && binds tighter than ||, so a table qualifies if it has a PRID
                            // column, or if it has a PTID column and is named in noPatientRequest.
                            if (t.Columns.Exists(c => c.ColumnName.Equals(ColumnStringDeclarations.PRID, StringComparison.InvariantCultureIgnoreCase)
                                    || c.ColumnName.Equals(ColumnStringDeclarations.PTID, StringComparison.InvariantCultureIgnoreCase) && noPatientRequest.Contains(t.TableName)))
                            {
                                // The patient row is cleared and deleted only when that patient
                                // has no charts left. ChartDetails.PTID still holds the old
                                // patient id here, so the count and the delete use it.
                                if (t.TableName.Equals(TableStringDeclarations.PT_MAIN, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (ChartService.GetPatientChartCount(ChartDetails.PTID) == 0)
                                    {
                                        Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                        avoidColumns = new string[] { ColumnStringDeclarations.SQL_PT_MAIN_ID, ColumnStringDeclarations.PTID };
                                        updateRow(Tables[TableStringDeclarations.PT_MAIN], avoidColumns);
                                        Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID] = 0;
                                        // The delete filter is built as text, for example "PTID  =
                                        // 42".
                                        ChartService.DeleteRow(TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID + "  = " + ChartDetails.PTID);
                                    }
                                }
                                else if (!t.TableName.Equals(TableStringDeclarations.PR_MAIN, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Every other table except PR_MAIN has its rows deleted by
                                    // this chart's PRID when it has that column, and otherwise by
                                    // the patient's PTID.
                                    if (t.Columns.Exists(c => c.ColumnName.Equals(ColumnStringDeclarations.PRID, StringComparison.InvariantCultureIgnoreCase)))
                                    {
                                        ChartService.DeleteRow(t.TableName, ColumnStringDeclarations.PRID + "  = " + ChartDetails.PRID);
                                    }
                                    else if (t.Columns.Exists(c => c.ColumnName.Equals(ColumnStringDeclarations.PTID, StringComparison.InvariantCultureIgnoreCase)))
                                    {
                                        ChartService.DeleteRow(t.TableName, ColumnStringDeclarations.PTID + "  = " + ChartDetails.PTID);
                                    }
                                    if (Tables.ContainsKey(t.TableName.ToUpper()))
                                    {
                                        Tables[t.TableName.ToUpper()].IsStopRaiseChange = true;
                                        // Clears the loaded row but keeps PRID and PTID, which
                                        // here are matched case-sensitively, unlike updateRow.
                                        Tables[t.TableName.ToUpper()].PropertyNames.Where(p => !p.Equals("PRID") && !p.Equals("PTID")).ForEach(p => { Tables[t.TableName.ToUpper()][p] = null; });
                                        Tables[t.TableName.ToUpper()].IsStopRaiseChange = false;
                                    }
                                }
                            }
                        });
                    }
                    // These PR_IABP and PR_VENT assignments run after the lock is released and
                    // with notifications back on for those rows.
                    if (Tables.ContainsKey(TableStringDeclarations.PR_IABP))
                    {
                        Tables["PR_IABP"]["SEQ"] = 0;
                        Tables["PR_IABP"]["PTA"] = 1;
                    }
                    if (Tables.ContainsKey(TableStringDeclarations.PR_VENT))
                    {
                        Tables["PR_VENT"]["PTA"] = 1;
                    }
                    // The patient id on the chart details is reset only after the loop, because
                    // the loop needs the old id for the count and the deletes.
                    ChartDetails.PTID = 0;
                    messenger.Send<object, AssociatedPatientsController>(null);
                    messenger.Send<object, PatientRecordController>(null);
                    messenger.Send<object, ChartController>(StringDeclarations.UpdateChartTitle);
                    messenger.Send<object, PatientInformationController>(null);
                    // Cached sub-views are dropped so they are rebuilt from the cleared tables the
                    // next time they are shown.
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
                    // Disposes and detaches the protocol controller, so that ShowProtocol builds a
                    // new one, since it checks ProtocolModel for null.
                    if (protocolController != null)
                    {
                        protocolController.Dispose();
                        protocolController.Model = null;
                        protocolController = null;
                        ViewModel.ProtocolModel = null;
                    }
                    // Navigation restarts from the last page across all page groups before
                    // ShowNextPage(null) runs.
                    currentPage = null;
                    ViewModel.CurrentView = ViewModel.PageGroups.SelectMany(pg => pg.Pages).LastOrDefault();
                    ShowNextPage(null);
                    // Notifications resume on PT_MAIN and PR_MAIN only after all clearing and view
                    // resets are done.
                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                    Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                    Cursor.Current = Cursors.Default;
                }
            }
            else
            {
                // No patient is attached, so a blank patient is created with citizenship from the
                // chart details and weight type "k".
                Cursor.Current = Cursors.WaitCursor;
                ViewModel.NoPatientContent = "No Patient";
                updateRow(Tables[TableStringDeclarations.PT_MAIN], new string[] { });
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITIZENSHIP] = ChartDetails.CitizenOf;
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.WEIGHT_TYPE] = "k";
                // After the save, the patient row is reloaded by the PTID the loaded row then
                // holds and copied back into it. That PTID is then linked into PR_MAIN and
                // ChartDetails before PR_MAIN is saved.
                ChartService.SavePatientDetails(Tables[TableStringDeclarations.PT_MAIN], ColumnStringDeclarations.SQL_PT_MAIN_ID, TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID);
                ChartControllerHelper.UpdateTableRow(ChartService.GetTableRow(TableStringDeclarations.PT_MAIN,
                    new Dictionary<string, object> { { ColumnStringDeclarations.PTID, Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID] } }), Tables[TableStringDeclarations.PT_MAIN], new string[] { }, null);
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID];
                ChartDetails.PTID = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal();
                ChartService.SavePatientDetails(Tables[TableStringDeclarations.PR_MAIN], ColumnStringDeclarations.SQL_PR_MAIN_ID, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.PRID);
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
                currentPage = null;
                ShowNextPage(null);
                // Opens the page with id "2.1". UpdateCurrentView is called even when no such page
                // exists, but the expander is opened only if the page was found.
                var patientInformationPage = ViewModel.PageGroups.SelectMany(pg => pg.Pages).Where(p => p.PageId.Equals("2.1")).FirstOrDefault();
                UpdateCurrentView(patientInformationPage);
                if (patientInformationPage != null)
                {
                    ChartControllerHelper.ExpandExpander(patientInformationPage.PageGroupId, patientInformationPage.DisplayName, ViewModel);
                }
                Cursor.Current = Cursors.Default;                
            }
            FenveVoContext.Current.PrMainDataTable = ChartService.GetDataTable(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>());
            UpadteScrollButtonStatus();
        }

        /// <summary>
        /// Whether the command is enabled is decided by ChartControllerHelper from the loaded
        /// tables and the communication object.
        /// </summary>
        private bool CanNoPatientCommandEnable()
        {
            return ChartControllerHelper.CanNoPatientCommandEnable(Tables, communication);
        }
        private bool CanNoMessageCommandEnable()
        {
            return ChartControllerHelper.CanNoMessageCommandEnable(ChartDetails.PRID, Tables);
        }
        /// <summary>
        /// A blank REC_ID becomes "0". Both ids go through Convert.ToInt32, so a non-numeric REC_ID
        /// throws FormatException.
        /// </summary>
        public void NoMessageCommand()
        {
            var reqID = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].ToSafeString()=="" ? "0" : Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].ToSafeString();
            lazyLoadERMobileChatController().ShowWindow(Convert.ToInt32(ChartDetails.ChartId), Convert.ToInt32(reqID));
        }


        /// <summary>
        /// Clears the selected page, disables page navigation and hides the protocol and defaults
        /// panels. A new activity log controller and view model are built on every call, unlike the
        /// signature view, which is built once and reused.
        /// </summary>
        private void ShowActivityLogViewCommandExecute(object sender)
        {
            ChartControllerHelper.SetSelectedPage(string.Empty, string.Empty, ViewModel);
            ViewModel.IsEnablePreviousPageNavigationButton = false;
            ViewModel.IsEnableNextPageNavigationButton = false;
            audit.AddChartAuditLog("User clicked on Activity Log button");
            ViewModel.View.OnShowProtocol(false);
            ViewModel.View.OnShowCBDefaultsWindow(false);
            activityLogController = lazyActivityLogController(ChartDetails, ViewModel.View);
            ViewModel.ActivityLogView = new ActivityLogViewModel();
            // The activity log can push two vital sign label columns into PR_MAIN, and this
            // happens without raising change notifications.
            activityLogController.UpdatePrMainFromAdvanceVital = (prmain) =>
                {
                    Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                    Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VS_OPT1_LABEL] = prmain[ColumnStringDeclarations.VS_OPT1_LABEL];
                    Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VS_OPT2_LABEL] = prmain[ColumnStringDeclarations.VS_OPT2_LABEL];
                    Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                };
            activityLogController.ToolboxOpen += ShowToolboxWindow;
            activityLogController.AttachModel(ViewModel.ActivityLogView);
            // When protocols are deleted, the protocol controller is dropped so that ShowProtocol
            // rebuilds it on the next call.
            activityLogController.OnDeletionProtocols = () => 
            {
                if (protocolController != null)
                {
                    protocolController.Dispose();
                    protocolController.Model = null;
                    protocolController = null;
                    ViewModel.ProtocolModel = null;
                }
            };
            ViewModel.PageHeader = "Activity Log";
            ViewModel.CurrentView = ViewModel.ActivityLogView;
        }

        private void ShowSignatureViewCommandExecute(object sender)
        {
            ChartControllerHelper.SetSelectedPage(string.Empty, string.Empty, ViewModel);
            ViewModel.IsEnablePreviousPageNavigationButton = false;
            ViewModel.IsEnableNextPageNavigationButton = false;
            ViewModel.View.OnShowCBDefaultsWindow(false);
            audit.AddChartAuditLog("User clicked on Signatures button");
            ViewModel.View.OnShowProtocol(false);
            
            ViewModel.PageHeader = "Signatures";
            // The signature view is built once and reused until NoPatientCommand sets it back to
            // null.
            if (ViewModel.SignatureView == null)
            {
                signatureController = lazySignatureController(ChartDetails);
                ViewModel.SignatureView = new SignatureViewModel();
                signatureController.AttachModel(ViewModel.SignatureView);
            }
            ViewModel.CurrentView = ViewModel.SignatureView;
        }

        void ShowQuickActionWindow(object sender)
        {
            audit.AddChartAuditLog("User clicked on Quick Action button");
            quickActionController = lazyLoadQuickActionController(ChartDetails);
            quickActionController.ShowAsMainWindow(ViewModel.View, ViewModel);
        }

        /// <summary>
        /// A tap on an action button of a page counts and saves as a tap on its quick action.
        /// </summary>
        protected override void ActionCommand(DynamicControlData item)
        {
            // Looks up the quick action by the item's id and the current PRID and takes the first
            // match. If there is none, nothing happens. After the action runs, the item copies its
            // count and last time so the page button shows them.
            var actionButton = QuickActionService.GetQuickActionDetailsByID(Convert.ToDecimal(item.QuickActionID), ChartDetails.PRID).FirstOrDefault();
            if (actionButton != null)
            {
                lazyLoadQuickActionController(ChartDetails).ActionCommand(actionButton);
                item.ProcCount = actionButton.ProcCount;
                item.TimeLast = actionButton.TimeLast;
            }
        }

        /// <summary>
        /// The history of an action button of a page is shown in the quick action window.
        /// </summary>
        protected override void ShowHistory(DynamicControlData item)
        {
            ShowQuickActionWindow(item);
        }
        private void ShowProtocol()
        {
            // The first call builds the protocol controller and model. IsContainingProtocol is
            // true only when the categories exist and are not empty.
            if (ViewModel.ProtocolModel == null)
            {
                audit.ChartDetails = ChartDetails;
                protocolController = lazyLoadProtocolController(ChartDetails,ViewModel.View);
                protocolController.ToolboxOpen += ShowToolboxWindow;
                ViewModel.ProtocolModel = protocolController.Model;
                ViewModel.IsContainingProtocol = protocolController.Model.ProtocolCategories != null ? protocolController.Model.ProtocolCategories.Count > 0 : false;
                SetProtocolButtonColor();
            }
            else
            {
                // Later calls wait 100 ms on a pool thread, then raise the size change and recolor
                // the button on the window dispatcher at render priority.
                Task.Factory.StartNew(() => 
                    {
                            Thread.Sleep(100);
                            ((Window)ViewModel.View).Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                            {
                                ViewModel.View.RaiseSizeChangeEvent();
                                SetProtocolButtonColor();
                            }));
                    });
            }
        }

        private void ShowCBDefault()
        {
            audit.AddChartAuditLog("User clicked on CBE Default button");
            // Passes the page id of pgDisplayName, so the defaults are built for that page.
            defaultCBEController = lazyLoadCBDefaultController(ChartDetails, pgDisplayName.PageId);
            ViewModel.CBModel = defaultCBEController.defaultViewModel;
            ViewModel.View.OnShowCBDefaultsWindow(true);
        }

        private void LoadTablesforTemplates()
        {
            // Loads this chart's PR_PAYMENT row by PRID and replaces any row already loaded under
            // that key.
            Tables[TableStringDeclarations.PR_PAYMENT] = ChartService.GetTableRow(TableStringDeclarations.PR_PAYMENT,
                    new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID } });
        }
    }
}
