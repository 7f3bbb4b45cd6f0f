/*
 * Saves the referring and receiving section of a chart and handles the commands that switch its
 * sub-sections. SaveTableRowThread is started on worker threads with a table name. It takes a lock
 * for that table and suppresses row-change raising. For PR_MAIN it validates the USNG fields,
 * derives the grid and GPS columns and then saves. Child tables copy PRID from PR_MAIN before
 * saving, and the three descriptor tables go through sync methods that compare delimited ID text
 * with the stored rows. The command methods set REF_TYPE or REC_TYPE and panel visibility, and the
 * search commands write the chosen ID into the model. Tables, the model and the IsChangedLocation
 * flag are shared: the referring hospital search sets the flag, and the PR_MAIN and PR_ADDRESSREF
 * saves clear it.
 */
#region Namespace References
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.Linq;
using System.Windows.Threading;
using System.Windows;
using telviRo.Application.ViewModels;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Data;
using telviRo.Framework;
using telviRo.Framework.Extensions;
using telviRo.Framework.Services.Interfaces;
using telviRo.Framework.Dynamic.Models;
#endregion

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Referring / Receiving Section Controller.
    /// </summary>
    public partial class ReferringReceivingController : Controller
    {
        /// <summary>
        /// The lock for PR_MAIN saves
        /// </summary>
        private static readonly object lock_pr_main = new object();

        /// <summary>
        /// Thread to save table row.
        /// </summary>
        /// <param name="obj">The table parameter.</param>
        private void SaveTableRowThread(object obj)
        {
            //if object is in tables, And set IsStopRaiseChange on true so row state wont set on modified.
            if (this.Tables.ContainsKey(obj.ToSafeString()))
            {
                // The flag is raised only for names found in Tables; a name with no case in the
                // switch below just has the flag set and cleared again, with nothing saved.
                this.Tables[obj.ToSafeString()].IsStopRaiseChange = true;
            }

            //Switch case on obj parameter.
            switch (obj.ToSafeString())
            {
                //For table prmain validate usng values.
                case "PR_MAIN":
                    // PR_MAIN saves run one at a time. A caller that arrives while a PR_MAIN save
                    // is running waits for it and then saves.
                    lock (lock_pr_main)
                    {
                        //Validate both usng.
                        this.CheckValidUSNG("SCENEUSNG");
                        // Both USNG fields are checked before anything is written; an invalid one
                        // shows a message on the UI thread and is cleared in the model, and
                        // because Dispatcher.Invoke is synchronous this worker thread waits for
                        // that while holding the PR_MAIN lock.
                        this.CheckValidUSNG("DESTUSNG");
                        // The SCENEGRID copy is attempted only when the SERVICES table is loaded,
                        // since its PR_GRID_LOOKUP column decides whether to copy.
                        if (Tables.ContainsKey(TableStringDeclarations.SERVICES))
                        {
                            // SCENEGRID is copied only when the SCENEGRID lookup has entries and
                            // PR_GRID_LOOKUP is neither 1 nor the text "0"; for example a
                            // PR_GRID_LOOKUP of 2 copies the selection, while 1 or 0 leaves
                            // SCENEGRID unchanged.
                            if (this.Lookups[LookupStringDeclarations.SCENEGRID].Count > 0 && this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_GRID_LOOKUP].GetDecimal() != Decimal.One && !this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_GRID_LOOKUP].ToSafeString().Equals("0"))
                            {
                                // The value written is the Display text of the SCENEGRIDREFVALUE
                                // property on the PR_MAIN model, or null when that property is not
                                // a LookupValue, so a cleared selection also clears SCENEGRID.
                                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.SCENEGRID] = (model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN)[PropertyStringDeclarations.SCENEGRIDREFVALUE] as LookupValue) == null ? null : (model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN)[PropertyStringDeclarations.SCENEGRIDREFVALUE] as LookupValue).Display;
                            }
                        }

                        //sets scenegps and destgps
                        this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.SCENEGPS] = string.Format("{0},{1}", this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.HREFGPSN], this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.HREFGPSE]);
                        // Each GPS column is the north and east values joined by a comma, so 40.1
                        // and -75.2 give "40.1,-75.2"; string.Format writes null as empty text, so
                        // missing coordinates give just ",".
                        this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.DESTGPS] = string.Format("{0},{1}", this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.HRECGPSN], this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.HRECGPSE]);
                        // The save comes after the USNG, grid and GPS columns are set so that it
                        // writes the derived values; SQL_PR_MAIN_ID names the key column passed to
                        // the service.
                        this.referringReceivingService.SaveTableRow(Tables[TableStringDeclarations.PR_MAIN], TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SQL_PR_MAIN_ID, null);
                        //reset left pan
                        if (this.IsChangedLocation == true)
                        {
                            // IsChangedLocation is set by ReferringHospitalSearchCommand; the
                            // title is refreshed once per change and the flag is cleared so later
                            // saves skip the refresh.
                            UpdateChartTitleLocation();
                            IsChangedLocation = false;
                        }

                        //update dispatch information on first page
                        this.UpdateDispatchInformation(TableStringDeclarations.PR_MAIN);
                    }

                    break;

                case "PR_REFREC":
                    // Each child table has its own lock object, so saves of different tables can
                    // overlap while two saves of the same table run one after the other.
                    lock (this.lock_pr_refrec)
                    {
                        // The child row takes PRID from PR_MAIN to link it to the main record, so
                        // PR_MAIN must already hold its PRID when this runs; REFREC and
                        // LOCATION_TYPE are set to 1 on every save.
                        this.Tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.PRID] = this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID];
                        this.Tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.REFREC] = 1;
                        this.Tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.LOCATION_TYPE] = 1;
                        // With no LOCATION_CODE the row is deleted rather than saved; after a
                        // successful delete the key is cleared and RowState is set to New, so a
                        // later save with a code inserts a new row. If DeleteRow returns false the
                        // row is left as it was.
                        if (this.Tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.LOCATION_CODE] == null)
                        {
                            if (this.chartService.DeleteRow(Tables[TableStringDeclarations.PR_REFREC], TableStringDeclarations.PR_REFREC))
                            {
                                this.Tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.SQL_PR_REFREC_ID] = null;
                                this.Tables[TableStringDeclarations.PR_REFREC].RowState = TableRowState.New;
                            }
                        }
                        else
                        {
                            this.referringReceivingService.SaveTableRow(Tables[TableStringDeclarations.PR_REFREC], TableStringDeclarations.PR_REFREC, ColumnStringDeclarations.SQL_PR_REFREC_ID, null);
                        }
                        // AcceptChanges runs after both the delete branch and the save branch,
                        // marking the in-memory row unchanged either way, and dispatch information
                        // is updated even after a delete.
                        Tables[TableStringDeclarations.PR_REFREC].AcceptChanges();
                        this.UpdateDispatchInformation(TableStringDeclarations.PR_REFREC);
                    }
                    break;

                case "PR_ADDRESSREC":
                    lock (lock_pr_addressrec)
                    {
                        // The receiving and referring address tables are both written to the
                        // PR_ADDRESS table with the same key column; the REFREC value of 2 here
                        // and 1 in PR_ADDRESSREF sets them apart, and dispatch information is
                        // updated under PR_ADDRESS.
                        this.Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.PRID] = this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID];
                        this.Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.REFREC] = 2;
                        this.referringReceivingService.SaveTableRow(Tables[TableStringDeclarations.PR_ADDRESSREC], TableStringDeclarations.PR_ADDRESS, ColumnStringDeclarations.SQL_PR_ADDRESS_ID, null);

                        this.UpdateDispatchInformation(TableStringDeclarations.PR_ADDRESS);
                    }
                    break;

                case "PR_ADDRESSREF":
                    lock (lock_pr_addressref)
                    {
                        this.Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.PRID] = this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID];
                        this.Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.REFREC] = 1;
                        this.referringReceivingService.SaveTableRow(Tables[TableStringDeclarations.PR_ADDRESSREF], TableStringDeclarations.PR_ADDRESS, ColumnStringDeclarations.SQL_PR_ADDRESS_ID, null);
                        // Of the two address saves, only the referring one refreshes the chart
                        // title when IsChangedLocation is set, in the same way as the PR_MAIN
                        // case.
                        if (this.IsChangedLocation == true)
                        {
                            UpdateChartTitleLocation();
                            IsChangedLocation = false;
                        }
                        this.UpdateDispatchInformation(TableStringDeclarations.PR_ADDRESS);
                    }
                    break;

                case "PR_RESPONSEMODE_DESCR":
                    lock (this.lock_pr_refresponsemode)
                    {
                        // The descriptor cases hand off to the sync methods below, which also set
                        // and clear IsStopRaiseChange on their own table.
                        this.SaveRefModeDescriptors();
                    }
                    break;

                case "PR_TRANSPORTMODE_DESCR":
                    lock (this.lock_pr_rectransportmode)
                    {
                        this.SaveTransportModeDescriptors();
                    }
                    break;

                case "PR_DESTINATION_BASIS":
                    lock (this.lock_pr_destinationbasis)
                    {
                        this.SaveDestinationBasis();
                    }
                    break;
            }

            //set IsStopRaiseChange on false so row state will set on modified.
            if (this.Tables.ContainsKey(obj.ToSafeString()))
            {
                this.Tables[obj.ToSafeString()].IsStopRaiseChange = false;
            }
        }
        /// <summary>
        /// Reconciles the delimited ID text of PR_RESPONSEMODE_DESCR with the stored rows for the
        /// chart: rows whose ID is absent from the text are deleted, text entries with no row are
        /// inserted, and then the rows are reloaded and the text rebuilt. For example, text holding
        /// A and B against stored rows B and C deletes C, inserts A and leaves B alone. The single
        /// in-memory PR_RESPONSEMODE_DESCR row is the parameter for every delete and insert, so its
        /// ID and key columns are overwritten before each call.
        /// </summary>
        private void SaveRefModeDescriptors()
        {
            using (new Tracer("ReferringReceivingController-SaveRefModeDescriptors"))
            {
                //Start changes for refmodedesc
                Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR].IsStopRaiseChange = true;
                //Get latest DataBase records of PR_RESPONSEMODE_DESCR.
                allRefModeDescriptor = this.referringReceivingService.GetRefModeDescriptors(this.chartDetails.PRID);

                //Get all text box text before any database operation.
                string[] refModeDescriptor = Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                // PRID is copied once before the loops so that every delete and insert made
                // through this row carries the chart's main ID.
                Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR][ColumnStringDeclarations.PRID] = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID];

                //Remove database records that are no longer in the text.
                allRefModeDescriptor.Rows.Cast<DataRow>().ForEach
                (
                    r =>
                    {
                        //Remove the record from database which unable to get from text.
                        if (refModeDescriptor.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0)
                        {
                            // A stored row is deleted only if its key is not null; its key and ID
                            // are first loaded into the working row because the delete call takes
                            // that row.
                            if (r[ColumnStringDeclarations.SQL_PR_RESPONSEMODE_DESCR_ID] != null)
                            {
                                this.Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR][ColumnStringDeclarations.SQL_PR_RESPONSEMODE_DESCR_ID] = r[ColumnStringDeclarations.SQL_PR_RESPONSEMODE_DESCR_ID];
                                this.Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                                this.referringReceivingService.DeleteRefModeDescriptor(Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR]);
                            }
                        }
                    }
                );

                // Matching is an exact string comparison of ToSafeString values. The stored rows
                // are not reloaded between inserts, so an entry that is repeated in the text and
                // missing from the database is inserted once for each repetition.
                refModeDescriptor.ForEach
                (
                    v =>
                    {
                        //Insert the record if database records not found.
                        if (allRefModeDescriptor.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                        {
                            this.Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR][ColumnStringDeclarations.ID] = v;
                            this.Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR][ColumnStringDeclarations.SQL_PR_RESPONSEMODE_DESCR_ID] = null;
                            this.referringReceivingService.InsertRefModeDescriptor(Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR]);
                        }
                    }
                );

                //Get latest refmodedesc database value.
                allRefModeDescriptor = this.referringReceivingService.GetRefModeDescriptors(this.chartDetails.PRID);

                // The reload above runs before this line, and the ID text is replaced with the
                // result of GetAllReferringModeDescriptors; the property-changed event is raised
                // by hand on REFMODEDESCVALUE so the view picks up the rebuilt text.
                this.Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR][ColumnStringDeclarations.ID] = GetAllReferringModeDescriptors();
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_RESPONSEMODE_DESCR).RaisePropertyChangedEvent(PropertyStringDeclarations.REFMODEDESCVALUE);
                //End changes for refmodedesc
                Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR].IsStopRaiseChange = false;
            }
        }

        /// <summary>
        /// Performs the same reconcile as SaveRefModeDescriptors for PR_TRANSPORTMODE_DESCR with
        /// the transport-mode service calls: it deletes stored rows missing from the ID text,
        /// inserts text entries missing from storage, reloads, rebuilds the text and raises
        /// TRANSPORTMODEDESCRVALUE.
        /// </summary>
        private void SaveTransportModeDescriptors()
        {
            using (new Tracer("ReferringReceivingController-SaveTransportModeDescriptors"))
            {
                //Start changes for PR_TRANSPORTMODE_DESCR
                Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR].IsStopRaiseChange = true;
                ////Get latest DataBase records of PR_TRANSPORTMODE_DESCR.
                allTransportMode = this.referringReceivingService.GetTransportModeDescriptors(this.chartDetails.PRID);

                ////Get all text box text before any database operation.
                string[] transModeDescriptor = Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                // PRID from PR_MAIN is stamped on the working row before that row is used as the
                // parameter for the delete and insert calls.
                Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR][ColumnStringDeclarations.PRID] = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID];

                ////Remove database records that are no longer in the text.
                allTransportMode.Rows.Cast<DataRow>().ForEach
                (
                    r =>
                    {
                        //Remove the record from database which unable to get from text.
                        if (transModeDescriptor.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0)
                        {
                            // The stale row's key and ID are copied into the working row before
                            // DeleteTransportModeDescriptor, which takes that row.
                            if (r[ColumnStringDeclarations.SQL_PR_TRANSPORTMODE_DESCR_ID] != null)
                            {
                                this.Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR][ColumnStringDeclarations.SQL_PR_TRANSPORTMODE_DESCR_ID] = r[ColumnStringDeclarations.SQL_PR_TRANSPORTMODE_DESCR_ID];
                                this.Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                                this.referringReceivingService.DeleteTransportModeDescriptor(Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR]);
                            }
                        }
                    }
                );

                // As in the response-mode case, lookups use the stored rows read at the start, so
                // each duplicate in the text that is missing from storage is inserted.
                transModeDescriptor.ForEach
                (
                    v =>
                    {
                        //Insert the record if database records not found.
                        if (allTransportMode.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                        {
                            this.Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR][ColumnStringDeclarations.ID] = v;
                            this.Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR][ColumnStringDeclarations.SQL_PR_TRANSPORTMODE_DESCR_ID] = null;
                            this.referringReceivingService.InsertTransportModeDescriptor(Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR]);
                        }
                    }
                );

                //Get latest PR_TRANSPORTMODE_DESCR database value.
                allTransportMode = this.referringReceivingService.GetTransportModeDescriptors(this.chartDetails.PRID);

                // The text is rebuilt after the reload, and TRANSPORTMODEDESCRVALUE is raised so
                // the bound view updates.
                this.Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR][ColumnStringDeclarations.ID] = GetAllTransportModeDescriptors();
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_TRANSPORTMODE_DESCR).RaisePropertyChangedEvent(PropertyStringDeclarations.TRANSPORTMODEDESCRVALUE);
                //End changes for PR_TRANSPORTMODE_DESCR
                Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR].IsStopRaiseChange = false;
            }
        }

        /// <summary>
        /// This uses the same sync pattern. It also keeps PR_MAIN.DEST_BASIS equal to the first
        /// basis entry, or null when no entry remains.
        /// </summary>
        private void SaveDestinationBasis()
        {
            using (new Tracer("ReferringReceivingController-SaveDestinationBasis"))
            {
                //Start changes for PR_DESTINATION_BASIS
                Tables[TableStringDeclarations.PR_DESTINATION_BASIS].IsStopRaiseChange = true;
                ////Get latest DataBase records of PR_DESTINATION_BASIS.
                allDestbasis = this.referringReceivingService.GetDestinationBasis(this.chartDetails.PRID);

                ////Get all text box text before any database operation.
                string[] DestBasis = Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                // FirstDestBasis is filled only in the insert loop; the delete loop reads
                // DestBasis.FirstOrDefault directly.
                string FirstDestBasis = string.Empty;
                Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.PRID] = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID];

                ////Remove database records that are no longer in the text.
                allDestbasis.Rows.Cast<DataRow>().ForEach
                (
                    r =>
                    {
                        //Remove the record from database which unable to get from text.
                        if (DestBasis.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0)
                        {
                            if (r[ColumnStringDeclarations.SQL_PR_DESTINATION_BASIS_ID] != null)
                            {
                                this.Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.SQL_PR_DESTINATION_BASIS_ID] = r[ColumnStringDeclarations.SQL_PR_DESTINATION_BASIS_ID];
                                this.Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                                // Before each delete, DEST_BASIS on the main record is set to the
                                // first remaining entry, or null if none, and PR_MAIN is saved.
                                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.DEST_BASIS] = DestBasis.FirstOrDefault();
                                // This PR_MAIN save goes through chartService with PRID and
                                // SQL_PR_MAIN_ID, and it runs under the destination-basis lock
                                // taken by SaveTableRowThread rather than the PR_MAIN lock.
                                // Example: text X and Y against stored Y and Z sets DEST_BASIS to
                                // X, saves PR_MAIN and then deletes Z.
                                this.chartService.SaveTableRow(Tables[TableStringDeclarations.PR_MAIN], TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.PRID, ColumnStringDeclarations.SQL_PR_MAIN_ID);
                                this.referringReceivingService.DeleteDestinationBasis(Tables[TableStringDeclarations.PR_DESTINATION_BASIS]);
                            }
                        }
                    }
                );

                // Each missing entry is inserted, and then PR_MAIN is saved again with DEST_BASIS
                // set to the first text entry, so in the example above X is inserted and PR_MAIN
                // is saved a second time. Empty text inserts nothing, and when the text matches
                // storage PR_MAIN is not saved at all.
                DestBasis.ForEach
                (
                    v =>
                    {
                        //Insert the record if database records not found.
                        if (allDestbasis.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                        {
                            this.Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.ID] = v;
                            this.Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.SQL_PR_DESTINATION_BASIS_ID] = null;
                            this.referringReceivingService.InsertDestinationBasis(Tables[TableStringDeclarations.PR_DESTINATION_BASIS]);
                            FirstDestBasis = DestBasis.FirstOrDefault();
                            // FirstDestBasis is already a string, so this writes the first text
                            // entry or null.
                            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.DEST_BASIS] = FirstDestBasis != null ? FirstDestBasis.ToSafeString() : null;
                            this.chartService.SaveTableRow(Tables[TableStringDeclarations.PR_MAIN], TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.PRID, ColumnStringDeclarations.SQL_PR_MAIN_ID);
                        }
                    }
                );

                //Get latest PR_DESTINATION_BASIS database value.
                allDestbasis = this.referringReceivingService.GetDestinationBasis(this.chartDetails.PRID);

                // After the reload the text is rebuilt from GetAllDestinationBasis, and
                // DESTBASISVALUE is raised for the view.
                this.Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.ID] = GetAllDestinationBasis();
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_DESTINATION_BASIS).RaisePropertyChangedEvent(PropertyStringDeclarations.DESTBASISVALUE);
                //End changes for PR_DESTINATION_BASIS
                Tables[TableStringDeclarations.PR_DESTINATION_BASIS].IsStopRaiseChange = false;
                // The rebuilt ID text is also copied to the same table in
                // dynamicChartControllerTables, so both table sets hold the same value.
                dynamicChartControllerTables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.ID] = Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.ID];
            }
        }

        /// <summary>
        /// Check the valid USNG.
        /// </summary>
        /// <param name="field">The field name.</param>
        private void CheckValidUSNG(string field)
        {
            // IsValidUsng fills usngMessage with the text shown to the user when the field's value
            // is rejected.
            string usngMessage;//this string variable is to check the valid USNG.
            //call the method is valid USNG.
            if (!this.Tables[TableStringDeclarations.PR_MAIN][field].ToSafeString().IsValidUsng(out usngMessage))
            {
                //if this condition is true than call a method to show message box.
                ((parentWindow as Window).Dispatcher).Invoke(DispatcherPriority.Render, new Action(() =>
                {
                    // The action runs on parentWindow's dispatcher at Render priority, and Invoke
                    // blocks the calling save thread until both the message box call and the
                    // clearing of the field return. The field is cleared through the model's
                    // SetValue, not through the Tables row.
                    this.messageBoxService.ShowOk(StringDeclarations.Information, usngMessage, CustomDialogIcon.Information);
                    //and set the value is empty string.
                    this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(field, string.Empty);
                }));
            }
        }

        /// <summary>
        /// Configures the hospital referring sub-section on page.
        /// </summary>
        /// <param name="model">The model.</param>
        private void HospitalReferringCommand(ReferringReceivingViewModel model)
        {
            // Hospital referring resets the lookups from MCD, clears the referring values, sets
            // REF_TYPE to 2 and shows only the hospital panel; unlike the EMS and other commands,
            // it leaves the referring address COUNTRY as it is.
            ResetTbFipLookups(LookupStringDeclarations.MCD);
            ResetValuesReferringSection();
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE] = 2;            
            model.IsHospitalReferringVisible = true;
            model.IsOtherReferringVisible = false;
            model.IsEMSReferringVisible = false;
            this.UpdateChartTitleLocation();
        }

        /// <summary>
        /// Configures the EMS referring sub-section on page.
        /// </summary>
        /// <param name="model">The model.</param>
        private void EMSReferringCommand(ReferringReceivingViewModel model)
        {
            ResetTbFipLookups(LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS);
            // COUNTRY is cleared before ResetValuesReferringSection runs, and the EMS command then
            // sets REF_TYPE to 1.
            Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTRY] = null;
            ResetValuesReferringSection();
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE] = 1;            
            model.IsHospitalReferringVisible = false;
            model.IsOtherReferringVisible = false;
            model.IsEMSReferringVisible = true;
            this.UpdateChartTitleLocation();
        }

        /// <summary>
        /// Configures the other referring sub-section on page.
        /// </summary>
        /// <param name="model">The model.</param>
        private void OtherReferringCommand(ReferringReceivingViewModel model)
        {
            ResetTbFipLookups(LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS);
            Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTRY] = null;
            ResetValuesReferringSection();
            // Other referring sets REF_TYPE to 0; each of the three referring commands leaves
            // exactly one of the three panels visible and ends by refreshing the chart title.
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE] = 0;            
            model.IsHospitalReferringVisible = false;
            model.IsOtherReferringVisible = true;
            model.IsEMSReferringVisible = false;

            // When the referring address has no city yet, the city combo is preset from the
            // CITYWITHCOUNTY lookup, and the other-city field's visibility takes the return value
            // of SetRefCityComboSelectedItemIfExist.
            if (string.IsNullOrEmpty(this.Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.CITY].ToSafeString()))
            {
                this.model.IsReferringOtherCityVisible = this.model.SetRefCityComboSelectedItemIfExist(this.Lookups["CITYWITHCOUNTY"]);
            }

            this.UpdateChartTitleLocation();
        }

        /// <summary>
        /// Configures the hospital receiving sub-section on page.
        /// </summary>
        /// <param name="model">The model.</param>
        private void HospitalReceivingCommand(ReferringReceivingViewModel model)
        {
            // Each receiving command clears REC_COUNTRYOTHERVALUE, COUNTRY and
            // RecOtherCityComboValue before ResetValuesReceivingSection. Hospital receiving sets
            // REC_TYPE to 2 and, like the other-receiving command, does not refresh the chart
            // title.
            ResetTbFipLookups(LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS);
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_TYPE] = 2;
            Tables[TableStringDeclarations.PR_ADDRESSREC][PropertyStringDeclarations.REC_COUNTRYOTHERVALUE] = null;
            Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY] = null;
            this.model.RecOtherCityComboValue = null;
            ResetValuesReceivingSection();
            model.IsHospitalReceivingVisible = true;
            model.IsOtherReceivingVisible = false;
            model.IsEMSReceivingVisible = false;                      
        }

        /// <summary>
        /// Configures the EMS receiving sub-section on page.
        /// </summary>
        /// <param name="model">The model.</param>
        private void EMSReceivingCommand(ReferringReceivingViewModel model)
        {
            // EMS receiving sets REC_TYPE to 1, does not reset the TbFip lookups, and is the only
            // receiving command that refreshes the chart title.
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_TYPE] = 1;
            Tables[TableStringDeclarations.PR_ADDRESSREC][PropertyStringDeclarations.REC_COUNTRYOTHERVALUE] = null;
            Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY] = null;
            this.model.RecOtherCityComboValue = null;
            ResetValuesReceivingSection();
            model.IsHospitalReceivingVisible = false;
            model.IsOtherReceivingVisible = false;
            model.IsEMSReceivingVisible = true;            
            this.UpdateChartTitleLocation();
        }

        /// <summary>
        /// Configures the other receiving sub-section on page.
        /// </summary>
        /// <param name="model">The model.</param>
        private void OtherReceivingCommand(ReferringReceivingViewModel model)
        {
            // Other receiving resets the lookups from ALLMULTICITYFROMTB_FIPSREC rather than the
            // referring-side list, and sets REC_TYPE to 0.
            ResetTbFipLookups(LookupStringDeclarations.ALLMULTICITYFROMTB_FIPSREC);
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_TYPE] = 0;
            Tables[TableStringDeclarations.PR_ADDRESSREC][PropertyStringDeclarations.REC_COUNTRYOTHERVALUE] = null;
            Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY] = null;
            this.model.RecOtherCityComboValue = null;
            ResetValuesReceivingSection();
            model.IsHospitalReceivingVisible = false;
            model.IsOtherReceivingVisible = true;
            model.IsEMSReceivingVisible = false;

            // As on the referring side, an empty city presets the combo from
            // CITYWITHCOUNTYOTHERREC and sets the other-city field's visibility from the result.
            if (string.IsNullOrEmpty(this.Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.CITY].ToSafeString()))
            {
                this.model.IsReceivingOtherCityVisible = this.model.SetRecCityComboSelectedItemIfExist(this.Lookups["CITYWITHCOUNTYOTHERREC"]);
            }
        }

        /// <summary>
        /// Configures the referring hospital search on page.
        /// </summary>
        /// <param name="model">The model.</param>
        private void ReferringHospitalSearchCommand(ReferringReceivingViewModel model)
        {
            var hospitalSearchController = this.lazyHospitalSearchController();//Call the hospital controller class.
            decimal hospitalId;
            // ShowDialog's result is compared with true, so both false and null count as a cancel,
            // and nothing is changed.
            if (hospitalSearchController.ShowDialog(this.parentWindow, out hospitalId, this.allHospitals) == true)
            {
                // Only the referring search sets IsChangedLocation, which makes the next PR_MAIN
                // or PR_ADDRESSREF save refresh the chart title.
                IsChangedLocation = true;
                //if it's true than method is called to update the hospital details
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.ISHOSPITALREFNAMEDROPDOWNVISIBLE, hospitalId == 0);
                // An id of 0 sets the name-dropdown flag to true; any other id, such as 17, sets
                // it to false and writes 17 to REF_ID. REF_IDVALUE is cleared before REF_ID is
                // set.
                Tables[TableStringDeclarations.PR_MAIN][PropertyStringDeclarations.REF_IDVALUE] = null;
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<decimal?>(ColumnStringDeclarations.REF_ID, hospitalId);
                this.UpdateHospitalDetails(TableStringDeclarations.HOSPITALREFERRING, ColumnStringDeclarations.REF_ID);
            }
        }

        /// <summary>
        /// Configures the receiving hospital search on page.
        /// </summary>
        /// <param name="model">The model.</param>
        private void ReceivingHospitalSearchCommand(ReferringReceivingViewModel model)
        {
            var hospitalSearchController = this.lazyHospitalSearchController();//Call the hospital controller class.
            decimal hospitalId;
            // The receiving search follows the same steps on REC_ID and REC_IDVALUE but leaves
            // IsChangedLocation unset.
            if (hospitalSearchController.ShowDialog(this.parentWindow, out hospitalId, this.allHospitals) == true)
            {
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.ISHOSPITALRECNAMEDROPDOWNVISIBLE, hospitalId == 0);
                Tables[TableStringDeclarations.PR_MAIN][PropertyStringDeclarations.REC_IDVALUE] = null;
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<decimal?>(ColumnStringDeclarations.REC_ID, hospitalId);
                this.UpdateHospitalDetails(TableStringDeclarations.HOSPITALRECEIVING, ColumnStringDeclarations.REC_ID);
            }
        }

        /// <summary>
        /// Configures the referring EMS search on page.
        /// </summary>
        /// <param name="model">The model.</param>
        private void ReferringEMSSearchCommand(ReferringReceivingViewModel model)
        {
            decimal emsId;
            var emsSearchController = this.lazyEMSSearchController();//Call the ems class.
            if (emsSearchController.ShowDialog(this.parentWindow, out emsId, this.allEMS) == true)//call method to show ems details
            {
                // Row-change raising on PR_MAIN is suppressed while the model is updated, so these
                // writes made by code do not mark the row modified.
                Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.ISEMSREFNAMEDROPDOWNVISIBLE, emsId == 0);
                Tables[TableStringDeclarations.PR_MAIN][PropertyStringDeclarations.REF_IDEMSVALUE] = null;//To prevent user changed flag 'true' while setting model.
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<LookupValue>(PropertyStringDeclarations.REF_IDEMSVALUE, null);//To prevent user changed flag 'true' while setting model.
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<decimal?>(ColumnStringDeclarations.REF_ID, emsId);
                this.UpdateEMSDetails();
                // The EMS name is found by matching allEMS rows on ID with Compare; when no row
                // matches, the name is set to empty text.
                DataRow r = this.allEMS.Select().FirstOrDefault(row => row[ColumnStringDeclarations.ID].Compare(emsId));
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.REF_IDEMSNAME, r != null ? r[ColumnStringDeclarations.NAME].ToSafeString() : string.Empty);
                // The flag is lowered before the thread starts; SaveTableRowThread raises and
                // lowers it again itself around the PR_MAIN save.
                Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                // The save runs on its own thread. The PR_MAIN lock makes it wait for a PR_MAIN
                // save that is already running.
                new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_MAIN);
            }
        }
    }
}
