/*
 * Saves one vitals entry from the editing form. First it checks that a date/time is set, then
 * checks the crew id and NEMSIS 3 procedure code of the selected procedure. It then saves the
 * PR_VITALS row twice so that the row's own generated id can be stamped into its EVENTID column.
 * That id, kept in chartDetails.SelectedEventId, is written into every changed pain quality and
 * pain scale row and passed to the procedure, sedation and pertinent negative saves. For that
 * reason PR_VITALS must be saved before anything else that uses the id. PR_MAIN is updated and
 * saved depending on the DP_CUSTOMVITALS data point setting, and the form is closed only when the
 * method runs to its end without an early return.
 */
using MDTComm;
using System;
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework.Data;
using System.Data;
using System.Collections.Generic;
using DataRowState = telviRo.Data.Repositories.TableRowState;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using telviRo.Framework.Services.Interfaces;
using telviRo.Application.Views;

namespace telviRo.Application.Controllers
{
    public partial class VitalController : BaseController<VitalsViewModel, IVitalsView>
    {

        /// <summary>
        /// Works on controller state rather than on its argument: Tables, ViewModels,
        /// selectedProcedureName, chartDetails and vitalService. The steps run in a fixed order.
        /// When the date/time is missing, when the user cancels the NEMSIS 3 prompt, or when crew
        /// id validation fails, the method returns before any database save and leaves the form
        /// open.
        /// </summary>
        private void SaveVitalsDetails(VitalsViewModel model)
        {
            // These procedure names may be saved with an empty NEMSIS 3 code without asking the
            // user. The check below upper-cases the selected name and needs an exact element
            // match. For example, "Medication" becomes "MEDICATION" and matches, but "Medication
            // Drip" does not match and would raise the prompt.
            var nemsis3RandomProcCodeCondition = new[] { "TITRATE", "MEDICATION", "RESCUE", "BLOOD ADMINISTRATION" };
            // Maps the procedure name chosen in the form to the key of its view model. The same
            // key goes into the audit text and selects the procedure view model on the next lines.
            string key = ProcedureViewModels[selectedProcedureName];
            // The audit entry is written before any check, so it is logged even when the save
            // later stops at the date/time check, the NEMSIS 3 prompt or the crew id message.
            audit.AddChartAuditLog("User saved procedure: " + key);
            // The as-cast yields null when the keyed view model is not a ProcedureBaseViewModel.
            // In that case crew id validation, NEMSIS 3 code derivation and the procedure save are
            // all skipped, and only the vitals and their child rows are stored.
            var procedureViewModel = ViewModels[key] as ProcedureBaseViewModel;
            // The date/time column is the one hard requirement on the vitals row. A null value
            // stops the method here, before the first database write.
            if (Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT] == null)
            {
                messageBoxService.ShowOk(StringDeclarations.Information, "Date/Time is required.",
                    CustomDialogIcon.Information);
                // Returning here leaves every table as it was, so the user can enter a date/time
                // and save again from the same form.
                return;
            }
            // Result of the crew id check. It stays true when there is no procedure view model, or
            // when the procedure is one of the two pertinent negative entries that skip the check.
            bool isValidated = true;
            // Set to false only on the path that returns at once, so whenever the combined check
            // below is reached this flag is still true.
            bool isCancel = true;
            if (procedureViewModel != null)
            {
                // Pertinent negative procedure and pertinent negative medication entries are
                // exempt from crew id validation; every other procedure view model is checked.
                if (key != ViewModelsResource.PertinentNegativeProcedure &&
                    key != ViewModelsResource.PertinentNegativeMedication)
                    isValidated = procedureViewModel.IsCrewIdValid();
                // A code is derived only when the procedure row has no NEMSIS3 value yet and the
                // SERVICES row's SHOW_PG8_V3_PROCEDURES setting reads as the string "1". A code
                // that is already present is never overwritten. Any other setting value, such as
                // "0" or an empty value, skips derivation and the prompt.
                if (string.IsNullOrEmpty(System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.NEMSIS3])) && System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES]) == "1")
                {
                    // The code is looked up from the selected procedure name plus the FIELD1 to
                    // FIELD9 values of the procedure row, each converted to text with
                    // ToSafeString. The result is written straight back into the row's NEMSIS3
                    // column.
                    procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.NEMSIS3] = GetNEMSIS3ProcedureCodeValue(System.ObjectExtensions.ToSafeString(selectedProcedureName),System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1]),
                                                                          System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2]),
                                                                              System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3]),
                                                                              System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4]),
                                                                              System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5]),
                                                                              System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6]),
                                                                              System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7]),
                                                                              System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8]),
                                                                              System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD9]), vitalService);
                    // The column is still empty after the lookup when no code could be derived
                    // from the name and field values.
                    if (string.IsNullOrEmpty(System.ObjectExtensions.ToSafeString(procedureViewModel.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.NEMSIS3])))
                    {
                        // The four listed procedure types continue without a code and without
                        // asking. Every other type asks the user whether to save without a
                        // matching NEMSIS 3 code.
                        if (!nemsis3RandomProcCodeCondition.Contains(System.ObjectExtensions.ToSafeString(selectedProcedureName).ToUpper()))
                        {
                            // Choosing OK carries on with the save even though the NEMSIS3 column
                            // stays empty.
                            var res = messageBoxService.ShowOkCancel(StringDeclarations.Information, StringDeclarations.NEMSIS3ProcCodeMatch, CustomDialogIcon.Information);
                            // A Cancel result stops the save, and so does a result equal to the
                            // enum's default value.
                            if (res == CustomDialogResult.Cancel || res == default(CustomDialogResult))
                            {
                                // No table has been saved at this point. Returning leaves all data
                                // unchanged, apart from the NEMSIS3 column, which stays empty
                                // because the lookup found nothing.
                                isCancel = false;
                                return;
                            }
                        }
                    }
                }
            }
            // The cancel path has already returned, so the else branch below is reached only when
            // crew id validation failed.
            if (isValidated && isCancel)
            {
                // The basic vitals view model is fetched without a null check. The lines below
                // therefore rely on a BasicVitalsViewModel being registered under
                // ViewModelsResource.BasicVitals.
                var basicVitalsViewModel = ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
                // An empty MAP string is stored as null rather than as "", so a blank field leaves
                // the column empty instead of holding empty text.
                Tables[TableStringDeclarations.PR_VITALS][StringDeclarations.MAP] = string.IsNullOrEmpty(basicVitalsViewModel.MAP) ? null : basicVitalsViewModel.MAP;
                // The room air flag is nullable. Only an actual true or false is copied into
                // VS_SAO2_ROOM; when it is null, the row keeps whatever value it already had.
                if (basicVitalsViewModel.IsRoomAirAdded.HasValue)
                {
                    Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_SAO2_ROOM] = basicVitalsViewModel.IsRoomAirAdded.Value;
                }
                // First save of the vitals row. The id column is read straight after this call, so
                // the call must leave a numeric SQL_PR_VITALS_ID in the row.
                vitalService.SaveVitals(Tables[TableStringDeclarations.PR_VITALS], TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.SQL_PR_VITALS_ID, ColumnStringDeclarations.SQL_PR_VITALS_ID);
                // decimal.Parse throws when the id text is empty or not numeric. An id of 1542,
                // for example, becomes SelectedEventId 1542, which every later step in this method
                // reuses.
                chartDetails.SelectedEventId = decimal.Parse(System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.SQL_PR_VITALS_ID]));
                // The vitals row uses its own database id as its event id. Every changed pain row,
                // the sedation save and the pertinent negatives below get the same value.
                Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                // The second save writes the EVENTID just assigned. It passes only the id column
                // name, unlike the first call, which passed the id column twice.
                vitalService.SaveVitals(Tables[TableStringDeclarations.PR_VITALS], TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.SQL_PR_VITALS_ID);
                // Rows whose state is still Unchanged are skipped, so pain entries the user never
                // touched cause no database call.
                if (Tables[TableStringDeclarations.PR_PAIN_QUALITY].RowState != DataRowState.Unchanged)
                {
                    // The pain quality row gets the event id but, unlike the pain scale rows
                    // below, no PRID. It is saved into its own PR_PAIN_QUALITY table under its own
                    // id column.
                    Tables[TableStringDeclarations.PR_PAIN_QUALITY][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAIN_QUALITY], TableStringDeclarations.PR_PAIN_QUALITY, "SQL_PR_PAIN_QUALITY_ID", "SQL_PR_PAIN_QUALITY_ID");
                }
                // Every pain scale block from here on has the same shape. It stamps EVENTID and
                // PRID, then either deletes the stored scale record or saves the current row into
                // the shared PR_PAINSCALE table.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYING].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYING][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    // PRID is assigned before the delete check because DeleteScaleId reads PRID
                    // back out of this same row.
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYING][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    // A record is deleted only when no scale value is selected (PAINSCALE_ID reads
                    // as "") and the row already holds a stored SQL_PR_PAINSCALE_ID. A row with an
                    // empty selection and a null stored id goes to the else branch and is saved.
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_CRYING][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_CRYING][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        // Both values are converted with GetDecimal and identify the stored record
                        // by its PRID and its SQL_PR_PAINSCALE_ID.
                        vitalService.DeleteScaleId(System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_CRYING][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_CRYING][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_CRYING], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The REQO2 row is saved to PR_PAINSCALE, not to a table named after it, and uses
                // the same SQL_PR_PAINSCALE_ID column as the other scale rows.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_REQO2].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_REQO2][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_REQO2][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    // Worked cases: PAINSCALE_ID "3" with stored id 77 leads to a save; an empty
                    // PAINSCALE_ID with stored id 77 calls DeleteScaleId with the row's PRID and
                    // 77; an empty PAINSCALE_ID with a null stored id leads to a save.
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_REQO2][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_REQO2][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_REQO2][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_REQO2][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_REQO2], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The INCVITALS row is processed only when its state differs from Unchanged, like
                // every other scale row in this sequence.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    // Any non-empty PAINSCALE_ID sends the row to the save branch, whatever
                    // SQL_PR_PAINSCALE_ID holds.
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The event id and PRID are copied from chartDetails even when the row is about to
                // be deleted, because the delete call reads PRID from the row.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    // The selection is compared as text against "", while the stored id is tested
                    // against null. A row with both empty is therefore saved rather than deleted.
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // This block and all the scale blocks depend on SelectedEventId having been set
                // after the vitals saves. Moving them earlier would stamp the rows with whatever
                // event id was selected before.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The PAINWONGBAKER row is handled here. The PAINWONGBAKER2 row further down is a
                // separate row and goes through its own block into the same PR_PAINSCALE table.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    // When the row has a PAINSCALE_ID but no stored id yet, the save branch runs
                    // with the event id and PRID already in place.
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The FACEFLACC block assigns PRID before EVENTID. The order of these two
                // assignments has no effect, because both are set before the delete or save call.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The LEGS row follows the same delete-or-save rule, with its PRID and event id
                // taken from chartDetails.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_LEGS].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_LEGS][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_LEGS][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    // A row is deleted only when it was stored earlier; clearing a scale that was
                    // never stored produces a save, not a delete.
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_LEGS][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_LEGS][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_LEGS][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_LEGS][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_LEGS], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The ACTIVITY row is also written into PR_PAINSCALE under SQL_PR_PAINSCALE_ID.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The CRYFLACC row is distinct from the CRYING row handled first. Each has its own
                // in-memory table and its own stored id.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The CONSOLABILITY row is processed only when edited since it was loaded, using
                // the shared delete-or-save rule.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The second Wong-Baker row gets the same event id and PRID as the first, and is
                // deleted or saved independently of it.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The GESTAGE row is stamped with the current event id before it is deleted or
                // saved.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The BEHVSTATE row is processed here. BEHAVIORSTATE further down is a different
                // row with its own block.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The HEARTRATEM row is processed only when its state differs from Unchanged.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The OXYGENSAT row uses the same PR_PAINSCALE table and id column as the other
                // scale rows.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The condition in this block is split over two lines but is the same two-part
                // test used in the other blocks.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions
                        .ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The EYESQUEEZE row is deleted when its selection was cleared after an earlier
                // save; otherwise it is saved.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The NASOLABIAL row follows the same pattern, with PRID written before the delete
                // check reads it back.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The FACEADULT row is stamped with the vitals event id so that it belongs to this
                // vitals entry.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The ACTMOVE row is processed only when changed; an Unchanged row keeps its
                // stored record as it is.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The GUARDING row goes through the shared delete-or-save rule into PR_PAINSCALE.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The PHYSIOLOGY row is handled like the other scale rows: the event id and PRID
                // are set first, then the row is deleted or saved.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The RESPIRATORY row is saved under SQL_PR_PAINSCALE_ID, or deleted by that id
                // when its selection is empty.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The CRYINGIRRT row is separate from both the CRYING and CRYFLACC rows handled
                // earlier.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The BEHAVIORSTATE row is distinct from the BEHVSTATE row processed earlier.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The VITALSIGNS row is stamped with the current event id and PRID before the
                // delete or save.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The FACIALEXPR row is processed only when changed, following the same rule.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // This is the last pain scale block. After it, every changed scale row carries the
                // event id of the vitals row saved above.
                if (Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE].RowState != DataRowState.Unchanged)
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
                    Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                    if (System.ObjectExtensions.ToSafeString(Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE][ColumnStringDeclarations.PAINSCALE_ID]) == "" && Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID] != null)
                    {
                        vitalService.DeleteScaleId(
                        System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE][ColumnStringDeclarations.PRID]),
                            System.ObjectExtensions.GetDecimal(Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE][ColumnStringDeclarations.SQL_PR_PAINSCALE_ID]));
                    }
                    else
                        vitalService.SaveVitals(Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE], TableStringDeclarations.PR_PAINSCALE, "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID");
                }
                // The procedure is saved only after the vitals row has both its id and its
                // EVENTID, because that row is passed to SaveProcedure.
                if (procedureViewModel != null)
                {
                    // Merges the lookups this procedure needs into the shared
                    // CommentGenerator.Lookups. A key that is already present keeps its existing
                    // value, and the ContainsKey check prevents Add from being called with a key
                    // that is already there.
                    procedureViewModel.LookupsRequired.ForEach((l =>
                    {
                        if (!CommentGenerator.Lookups.ContainsKey(l.Key))
                        {
                            CommentGenerator.Lookups.Add(l.Key, l.Value);
                        }
                    }));
                    // Receives the saved PR_VITALS row, which by this point holds both its
                    // SQL_PR_VITALS_ID and its EVENTID.
                    procedureViewModel.SaveProcedure(Tables[TableStringDeclarations.PR_VITALS]);
                }
                // The DP_CUSTOMVITALS setting drives two steps. A value of 2 copies the option
                // labels and then also updates and saves PR_MAIN; 1 only updates and saves; any
                // other value does neither. Convert.ToInt32 turns a null reference into 0.
                if (System.Convert.ToInt32(Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CUSTOMVITALS]) == 2)
                {
                    // Copies the two option names from the data point row into PR_MAIN's label
                    // columns before the save below writes PR_MAIN.
                    Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VS_OPT1_LABEL] = Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_OPT1_NAME];
                    Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VS_OPT2_LABEL] = Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_OPT2_NAME];
                }
                // This runs after the label copy, so for setting 2 the copied labels are included
                // in the same PR_MAIN save.
                if (System.Convert.ToInt32(Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CUSTOMVITALS]) == 1 || System.Convert.ToInt32(Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CUSTOMVITALS]) == 2)
                {
                    UpdatePrMainFromAdvanceVital(Tables[TableStringDeclarations.PR_MAIN]);
                    // PR_MAIN is saved with only its id column name, like the second vitals save.
                    vitalService.SaveVitals(Tables[TableStringDeclarations.PR_MAIN], TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SQL_PR_MAIN_ID);
                }
                // Sedation details are saved only when a sedation controller exists and its model
                // has at least one selected item. The event id passed in ties them to this vitals
                // entry.
                if (sedationController != null && sedationController.model.SelectedItems.Count > 0)
                {
                    SaveSedationCommand(chartDetails.SelectedEventId);
                }

                // The filtered ECG methods arrive as one delimited string, and RemoveEmptyEntries
                // drops empty pieces. With delimiter d, the text "AdBdd" gives two entries, and an
                // empty string gives none.
                string[] methodsArray = GetFilteredECGMethods().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                // The selected methods are passed together with the full ECG methods table and the
                // vitals service.
                SaveECGMethodsDetails(methodsArray, allECGMethodsTable, vitalService);

                // The filtered qualifiers are split the same way, so trailing or doubled
                // delimiters add no blank qualifier.
                string[] qualifiersArray = GetFilteredQualifiers().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                // The selected qualifiers are saved against the full qualifier table.
                SaveQualifierDetails(qualifiersArray, allQualifierTable, vitalService);

                // The filtered rhythms are split the same way as the methods and qualifiers above.
                string[] rhythmsArray = GetFilteredRhythms().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                // The selected rhythms are saved against the full rhythm table, completing the
                // list saves before the pertinent negatives.
                SaveRhythmDetails(rhythmsArray, allRhythmTable, vitalService);
                
                // Pertinent negatives are saved only when the model marks them as applied. Each
                // call pairs one negative table with a fixed element code string and the current
                // event id.
                if (Model.IsPRNEGATIVEApplied)
                {
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_HR, "eVitals.10", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_RHYTHEM, "eVitals.03", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_SAO2, "eVitals.12", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_ETCO2, "eVitals.16", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_RESP, "eVitals.14", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_GLU, "eVitals.18", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_TEMP, "eVitals.24", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_BPS, "eVitals.06", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_BPD, "eVitals.07", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_CO, "eVitals.17", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_GCSE, "eVitals.19", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_GCSV, "eVitals.20", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_GCSM, "eVitals.21", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_PAIN, "eVitals.27", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_RTS, "eVitals.33", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_TOTALGCSSCORE, "eVitals.23", chartDetails.SelectedEventId);
                    SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_APGAR, "eVitals.32", chartDetails.SelectedEventId);
                }
                // The form is closed only on this path; every earlier return leaves it open.
                Model.Close();
            }
            else
            {
                // Reaching the else branch means crew id validation failed. The message is shown
                // and the method returns with nothing saved and the form still open.
                if (!isValidated)
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.CrewId,
                        CustomDialogIcon.Information);
                    return;
                }
            }
        }
    }
}
