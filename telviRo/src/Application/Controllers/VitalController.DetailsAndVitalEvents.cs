/*
 * Saves the detail lists for a vitals event and keeps the vitals screen's dependent fields in step
 * as values change. The save helpers take the current row in the shared Tables buffer and stamp it
 * with the chart's PRID and selected event. They then compare a delimited string of selected IDs
 * against what is stored, deleting dropped entries and inserting new ones through IVitalService.
 * The NEMSIS lookup asks the service for a code first and falls back to a built LIKE search, which
 * counts only when it yields exactly one distinct code. The property-changed handlers read the
 * shared Tables and Model to recompute the APGAR total, the temperature bounds and the rhythm and
 * pain flags. Whenever a pertinent-negative choice is set for a vital, they disable that vital's
 * input and blank its value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using telviRo.Application.Services;
using telviRo.Domain;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;
using telviRo.Application.ViewModels;
using telviRo.Data;
using telviRo.Data.Repositories;
using telviRo.Framework.Dynamic.Models;
using System.ComponentModel;



namespace telviRo.Application.Controllers
{
    public partial class VitalController : BaseController<VitalsViewModel, IVitalsView>
    {
        #region Methods

        #region Methods to fetch NEMSIS Id value for the Procedure Dropdowns

        /// <summary>
        /// This function search for the procedure based on the given conditions
        /// If more than one row is returned then the function returns null since the value is ambinguous
        /// If one row is returned then the NEMSIS id of the row is returned
        /// </summary>
        protected decimal? GetNEMSIS3ProcedureCodeValue(string Procedure, string Field1, string Field2, string Field3, string Field4, string Field5, string Field6, string Field7, string Field8, string Field9, IVitalService vitalService)
        {
            // Stays null unless the service's direct lookup or the fallback search below finds
            // exactly one code.
            decimal? returnValue = default(decimal?);

            // The service is asked first with the raw arguments, and the hand-built search runs
            // only when this gives no value.
            returnValue = vitalService.GetNEMSIS3ProcedureCode(Procedure, Field1, Field2, Field3, Field4, Field5, Field6, Field7, Field8, Field9);

            if (!returnValue.HasValue)
            {
                // The base filter matches any procedure whose name contains Procedure; the values
                // go in as parameters, and only the clause text is built here.
                string strQuery = "Select distinct[nemsis3] from tb_nemsis3_procedures_lookup where [Procedure] like '%' + @Procedure + '%'";

                // A blank or whitespace field adds no clause and so matches anything; only filled
                // fields narrow the search. Example: Procedure "Splint" with only Field1 "Arm"
                // filled gives a query with two LIKE filters, while Field2 to Field9 are still
                // passed to the service.
                if (!string.IsNullOrWhiteSpace(Field1))
                {
                    strQuery += "and Field1 like '%'+ @Field1 +'%'";
                }
                if (!string.IsNullOrWhiteSpace(Field2))
                {
                    strQuery += "and Field2 like '%'+ @Field2 +'%'";
                }
                if (!string.IsNullOrWhiteSpace(Field3))
                {
                    strQuery += "and Field3 like '%'+ @Field3 +'%'";
                }
                if (!string.IsNullOrWhiteSpace(Field4))
                {
                    strQuery += "and Field4 like '%'+ @Field4 +'%'";
                }
                if (!string.IsNullOrWhiteSpace(Field5))
                {
                    strQuery += "and Field5 like '%'+ @Field5 +'%'";
                }
                if (!string.IsNullOrWhiteSpace(Field6))
                {
                    strQuery += "and Field6 like '%'+ @Field6 +'%'";
                }
                if (!string.IsNullOrWhiteSpace(Field7))
                {
                    strQuery += "and Field7 like '%'+ @Field7 +'%'";
                }
                if (!string.IsNullOrWhiteSpace(Field8))
                {
                    strQuery += "and Field8 like '%'+ @Field8 +'%'";
                }
                if (!string.IsNullOrWhiteSpace(Field9))
                {
                    strQuery += "and Field9 like '%'+ @Field9 +'%'";
                }
                // This applies only when the procedure text is exactly "Wound Care". A fixed code
                // is then appended with OR, so rows carrying that code are also selected alongside
                // the LIKE matches.
                if (Procedure.ToSafeString() == "Wound Care")
                {
                    strQuery += "or nemsis3 = 225358003";
                }

                // The service runs the built text with all ten values supplied as parameters and
                // returns the distinct nemsis3 column.
                DataTable dtResults = vitalService.GetNEMSIS3ProcedureCodeSearch(strQuery, Procedure, Field1, Field2, Field3, Field4,
                    Field5, Field6, Field7, Field8, Field9);

                // Exactly one distinct code is treated as unambiguous, and zero rows or several
                // candidates both give null. Filling in one more field can therefore turn an
                // ambiguous search into a match.
                if ((decimal)dtResults.Rows.Count == 1)
                {
                    // A DBNull in the single row also gives null instead of being passed to the
                    // conversion.
                    returnValue = dtResults.Rows[0].ItemArray[0] != DBNull.Value ? dtResults.Rows[0].ItemArray[0].SafeConvert<decimal?>() : default(decimal?);
                }
                else {
                    returnValue = default(decimal?);
                }
            }

            return returnValue;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Save Pertinent Negatives
        /// </summary>
        private void SavePertinentDetails(string tableName, string elementName, decimal eventId)
        {
            // Stamps the shared row for tableName with the event and the element name before
            // saving, so one buffer shape can carry the pertinent negative for any element.
            Tables[tableName][ColumnStringDeclarations.EVENTID] = eventId;
            Tables[tableName][ColumnStringDeclarations.ELEMENT] = elementName;

            // The row is saved to the pertinent-negative table, with the same id column name
            // passed for both id arguments.
            vitalService.SavePRNegative(Tables[tableName], TableStringDeclarations.PR_NEGATIVE, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID);
        }

        /// <summary>
        /// Insert/Delete ECG Methods
        /// </summary>
        private void SaveECGMethodsDetails(string[] oldECGMethods, DataTable allECGMethodsTable, IVitalService vitalService)
        {
            string[] eventIdArray = null;
            // Ties the shared ECG-method row to the current chart and the selected event before
            // any delete or insert uses it.
            Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD][ColumnStringDeclarations.PRID] = chartDetails.PRID;
            Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
            // The ID column holds the user's current selection as one delimited string.
            // RemoveEmptyEntries drops blanks, so an empty selection gives an empty array rather
            // than one empty entry.
            eventIdArray = Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            // Nothing is deleted or inserted when the stored rows or the previous selection are
            // missing.
            if (eventIdArray != null && allECGMethodsTable != null && Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD] != null && oldECGMethods != null)
            {
                // Deletes come first. Each stored row whose ID is no longer selected is removed by
                // copying its database id into the shared row and passing that row to the service.
                foreach (DataRow dr in allECGMethodsTable.Rows)
                {
                    if ((!((IEnumerable<string>)eventIdArray).Contains(dr[ColumnStringDeclarations.ID].ToSafeString())))
                    {
                        Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD][ColumnStringDeclarations.SQL_PR_VITALS_ECGMETHOD_ID] = dr[ColumnStringDeclarations.SQL_PR_VITALS_ECGMETHOD_ID];
                        vitalService.DeleteECGMethods(Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD]);
                    }
                }

                // Inserts come next: each selected ID that was not in the previous selection is
                // written one at a time through the same row. Example: with previous A and B and a
                // new selection of B and C, the stored A row is deleted, C is inserted and B is
                // left untouched.
                foreach (string arry in eventIdArray)
                {
                    if (!oldECGMethods.Contains(arry))
                    {
                        // This overwrites the delimited list in the shared row with a single ID.
                        // After the loop, the ID column holds the last inserted ID instead of the
                        // full selection.
                        Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD][ColumnStringDeclarations.ID] = arry;
                        vitalService.InsertECGMethods(Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD]);
                    }
                }
            }
        }

        /// <summary>
        /// Insert/Delete Rhythm
        /// </summary>
        private void SaveRhythmDetails(string[] oldRhythms, DataTable allRhythmTable, IVitalService vitalService)
        {
            string[] eventIdArray = null;
            // Rhythms use the same delete-then-insert comparison as ECG methods, but are keyed by
            // RHY_ID and deleted by the rhythm table's database id.
            Tables[TableStringDeclarations.PR_VITALS_RHYTHM][ColumnStringDeclarations.PRID] = chartDetails.PRID;
            Tables[TableStringDeclarations.PR_VITALS_RHYTHM][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
            // RHY_ID carries the delimited rhythm selection; an empty value yields no IDs, so
            // every stored rhythm row is deleted and nothing is inserted.
            eventIdArray = Tables[TableStringDeclarations.PR_VITALS_RHYTHM][ColumnStringDeclarations.RHY_ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            if (eventIdArray != null && allRhythmTable != null && Tables[TableStringDeclarations.PR_VITALS_RHYTHM] != null && oldRhythms != null)
            {
                foreach (DataRow dr in allRhythmTable.Rows)
                {
                    if ((!((IEnumerable<string>)eventIdArray).Contains(dr[ColumnStringDeclarations.RHY_ID].ToSafeString())))
                    {
                        Tables[TableStringDeclarations.PR_VITALS_RHYTHM][ColumnStringDeclarations.SQL_PR_VITALS_RHYTHM_ID] = dr[ColumnStringDeclarations.SQL_PR_VITALS_RHYTHM_ID];
                        vitalService.DeleteRhythms(Tables[TableStringDeclarations.PR_VITALS_RHYTHM]);
                    }
                }

                // Each rhythm ID not in oldRhythms is inserted, and RHY_ID is left holding the
                // last one written.
                foreach (string arry in eventIdArray)
                {
                    if (!oldRhythms.Contains(arry))
                    {
                        Tables[TableStringDeclarations.PR_VITALS_RHYTHM][ColumnStringDeclarations.RHY_ID] = arry;
                        vitalService.InsertRhythms(Tables[TableStringDeclarations.PR_VITALS_RHYTHM]);
                    }
                }
            }
        }

        /// <summary>
        /// Insert/Delete Qualifiers
        /// </summary>
        private void SaveQualifierDetails(string[] oldQualifiers, DataTable allQualifierTable, IVitalService vitalService)
        {
            string[] eventIdArray = null;
            // GCS qualifiers follow the same compare-and-save steps against the qualifier table,
            // keyed by ID.
            Tables[TableStringDeclarations.PR_GCS_QUALIFIER][ColumnStringDeclarations.PRID] = chartDetails.PRID;
            Tables[TableStringDeclarations.PR_GCS_QUALIFIER][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
            eventIdArray = Tables[TableStringDeclarations.PR_GCS_QUALIFIER][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            if (eventIdArray != null && allQualifierTable != null && Tables[TableStringDeclarations.PR_GCS_QUALIFIER] != null && oldQualifiers != null)
            {
                foreach (DataRow dr in allQualifierTable.Rows)
                {
                    // A stored qualifier whose ID is missing from the new selection is deleted
                    // through its database id.
                    if ((!((IEnumerable<string>)eventIdArray).Contains(dr[ColumnStringDeclarations.ID].ToSafeString())))
                    {
                        Tables[TableStringDeclarations.PR_GCS_QUALIFIER][ColumnStringDeclarations.SQL_PR_GCS_QUALIFIER_ID] = dr[ColumnStringDeclarations.SQL_PR_GCS_QUALIFIER_ID];
                        vitalService.DeleteQualifiers(Tables[TableStringDeclarations.PR_GCS_QUALIFIER]);
                    }
                }

                foreach (string arry in eventIdArray)
                {
                    // A duplicate ID within the delimited selection that was not there before is
                    // inserted once per occurrence, because each array entry is checked on its
                    // own.
                    if (!oldQualifiers.Contains(arry))
                    {
                        Tables[TableStringDeclarations.PR_GCS_QUALIFIER][ColumnStringDeclarations.ID] = arry;
                        vitalService.InsertQualifiers(Tables[TableStringDeclarations.PR_GCS_QUALIFIER]);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the command
        /// </summary>
        public void SaveSedationCommand(decimal objEvenId)
        {
            // The tracer wraps the whole replacement, so its scope covers the delete and every
            // insert.
            using (Tracer tracer = new Tracer("VitalController-SaveCommand"))
            {
                // Sedation details are replaced rather than compared. All entries for this chart
                // and event are deleted first, and then the model's current selection is written
                // back, so an empty selection leaves none.
                sedationController.sedationService.DeleteSedationDetails(this.chartDetails.PRID, objEvenId);   // delete the current entry    
                foreach (LookupValue lookupVal in sedationController.model.SelectedItems)
                {
                    // Null items and items without a Value are skipped rather than saved.
                    if ((lookupVal != null) && (lookupVal.Value != null))
                    {
                        sedationController.sedationService.InsertSedationDetails(this.chartDetails.PRID, lookupVal.Value, objEvenId);   // insert the entries
                    }
                }
            }
        }

        /// <summary>
        /// Remove Procedure from ProceduresContainer
        /// </summary>
        private void RemoveProcedure(VitalsViewModel model)
        {
            // Maps the selected procedure name to its view model key, which both the audit entry
            // and the removal use.
            string viewModelName = ProcedureViewModels[selectedProcedureName];
            // The audit entry is written before that view model removes the procedure, and the
            // procedure list's selection is cleared afterwards.
            audit.AddChartAuditLog("User removed procedure: " + viewModelName);
            (ViewModels[viewModelName] as ProcedureBaseViewModel).RemoveProcedure();

            (ViewModels[ViewModelsResource.Procedures] as ProceduresViewModel).SelectedProcedure = null;
        }
        #endregion 

        #region Event Handler Methods For Observable UI Objects in the ViewModel

        /// <summary>
        /// Recalculates the APGAR total
        /// </summary>
        private void OnAdvancedVitalPulseProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // Each of the five APGAR inputs has its own handler. Every one passes all five current
            // values to calculateAPGARScore and stores the result as APGARTOTAL, so the total does
            // not depend on the order in which inputs change.
            this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("APGARTOTAL", calculateAPGARScore(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.PULSE], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.RESPIRATION], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.ACTIVITY], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.IRRITABILITY], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.APPEARANCE]));
        }

        /// <summary>
        /// Respiration changes trigger the same full recalculation as pulse.
        /// </summary>
        private void OnAdvancedVitalRespirationProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("APGARTOTAL", calculateAPGARScore(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.PULSE], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.RESPIRATION], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.ACTIVITY], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.IRRITABILITY], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.APPEARANCE]));
        }

        /// <summary>
        /// Activity changes also recompute from all five values.
        /// </summary>
        private void OnAdvancedVitalActivityProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("APGARTOTAL", calculateAPGARScore(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.PULSE], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.RESPIRATION], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.ACTIVITY], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.IRRITABILITY], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.APPEARANCE]));
        }

        /// <summary>
        /// Irritability changes also recompute from all five values.
        /// </summary>
        private void OnAdvancedVitalIrritabilityProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("APGARTOTAL", calculateAPGARScore(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.PULSE], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.RESPIRATION], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.ACTIVITY], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.IRRITABILITY], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.APPEARANCE]));
        }

        /// <summary>
        /// Appearance changes also recompute from all five values.
        /// </summary>
        private void OnAdvancedVitalApearanceProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("APGARTOTAL", calculateAPGARScore(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.PULSE], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.RESPIRATION], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.ACTIVITY], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.IRRITABILITY], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.APPEARANCE]));
        }
        
        /// <summary>
        /// Sets the temperature input range from the unit in VS_TEMP_DEGREES and resets a reading
        /// that falls outside the Celsius range.
        /// </summary>
        private void OnTempDegreePropertyChanged(object source, PropertyChangedEventArgs args)
        {
            // Returns the upper bound: 120 when the unit is "F", otherwise 50. If the unit is "C"
            // and the reading is above 50, the reading is reset to 0 first. Example: switching to
            // C with 98 entered gives 98 > 50, so VS_TEMP becomes 0 and the maximum becomes 50.
            Func<string,string,decimal> resetTempDegree = (t,t1) => {
                                                            if (Tables[t][t1].ToSafeString() == "C" && Convert.ToInt32(Tables[TableStringDeclarations.PR_VITALS]["VS_TEMP"]) > 50)
                                                            {
                                                                Tables[TableStringDeclarations.PR_VITALS].AcceptChanges();
                                                                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("VS_TEMP",(decimal?)0);
                                                            }
                return Tables[t][t1].ToSafeString() == "F" ? 120 : 50;
            };

            // Returns the lower bound: -25 for "F", otherwise 0. A Celsius reading below 0 is
            // reset to 0 in the same way. Example: C with -5 entered gives VS_TEMP 0 and a minimum
            // of 0.
            Func<string, string, decimal> resetTempDegreeFloor = (t, t1) =>
            {
                if (Tables[t][t1].ToSafeString() == "C" && Convert.ToInt32(Tables[TableStringDeclarations.PR_VITALS]["VS_TEMP"]) < 0)
                {
                    Tables[TableStringDeclarations.PR_VITALS].AcceptChanges();
                    Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue("VS_TEMP", (decimal?)0);
                }
                return Tables[t][t1].ToSafeString() == "F" ? -25 : 0;
            };

            // Both bounds are stored on the advanced vitals view model's properties, not on the
            // vitals row.
            AdvancedVitalsViewModel vm = (ViewModels[ViewModelsResource.AdvancedVitals] as AdvancedVitalsViewModel);
            
            // The maximum is computed before the minimum. If the first lambda resets VS_TEMP to 0,
            // the floor check then sees 0, which is not below 0, so no second reset happens.
            vm.Properties.SetValue("TEMPMAXVALUE", resetTempDegree(TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.VS_TEMP_DEGREES));
            vm.Properties.SetValue("TEMPMINVALUE", resetTempDegreeFloor(TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.VS_TEMP_DEGREES));
        }

        private void OnBasicVitalProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // Only a change to RHY_ID is handled, and other property names raised on the basic
            // vitals are ignored here.
            if (args.PropertyName == ColumnStringDeclarations.RHY_ID)
            {
                TableRow vitalsTable = Tables[TableStringDeclarations.PR_VITALS];
                if (vitalsTable != null && !string.IsNullOrEmpty(vitalsTable[ColumnStringDeclarations.RHY_ID].ToSafeString()))
                {
                    // RHY_CODED is 1 while a rhythm is chosen and null once it is cleared, which
                    // keeps the two columns in step.
                    vitalsTable[ColumnStringDeclarations.RHY_CODED] = 1;
                }
                else
                {
                    vitalsTable[ColumnStringDeclarations.RHY_CODED] = null;
                }
            }
        }

        private void OnPainProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // The data-point flag counts as set only when its value converts to exactly 1.
            Func<string, string, bool> highlightPainLocation = (t, c) =>
            {
                return Convert.ToInt32(Tables[t][c]) == 1;
            };

            // An empty PAIN value counts as 0, so the highlight stays off until a score is
            // entered.
            int painValue = !string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.PAIN].ToSafeString()) ? Convert.ToInt32(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.PAIN]) : 0;
            // Highlighting needs both DP_PAIN_QUALITY_REQ equal to 1 and a pain score above 0.
            // Example: flag 1 with pain 3 gives true, while flag 1 with pain 0, or flag 0 with
            // pain 7, gives false.
            bool highlightPainLocationQuestion = highlightPainLocation(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_PAIN_QUALITY_REQ) && painValue > 0;

            this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue(PropertyStringDeclarations.HIGHLIGHT_PAIN, highlightPainLocationQuestion);
        }

        private void OnHRProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // Each pertinent-negative handler follows one pattern. It reads the chosen lookup
            // value and enables the vital's input only while that value is empty. When a value is
            // set, it blanks the vital so that a reading and a pertinent negative are not kept
            // together.
            LookupValue hrPertinentValue = this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_HR).GetValue<LookupValue>("HRPERTINENTVALUE");               
            (this.ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel).IsHREnable = !(!string.IsNullOrEmpty(hrPertinentValue.ToSafeString()) ? true : false);
            if (!string.IsNullOrEmpty(hrPertinentValue.ToSafeString()))
            {
                // Clearing the pertinent negative re-enables the input but does not restore the
                // blanked heart rate.
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS)["VS_HR"] = null;
            }
        }

        private void OnRhythmProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            LookupValue hrPertinentValue = this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_RHYTHEM).GetValue<LookupValue>("RHYTHEMPERTINENTVALUE");
            (this.ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel).IsCardiacRhythmEnable = !(!string.IsNullOrEmpty(hrPertinentValue.ToSafeString()) ? true : false);
            if (!string.IsNullOrEmpty(hrPertinentValue.ToSafeString()))
            {
                // A rhythm pertinent negative blanks both the rhythm choice and the regularity
                // choice.
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("RHYTHMVALUE", null);
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("REGULARITYVALUE", null);
            }
        }

        private void OnRESPProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            LookupValue respPertinentValue = this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_RESP).GetValue<LookupValue>("RESPPERTINENTVALUE");
            (this.ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel).IsRESPEnable = !(!string.IsNullOrEmpty(respPertinentValue.ToSafeString()) ? true : false);
            if (!string.IsNullOrEmpty(respPertinentValue.ToSafeString()))
            {
                // Respirations follow the heart-rate pattern, with VS_RESP as the blanked column.
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS)["VS_RESP"] = null;
            }
        }

        private void OnGLUPProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            LookupValue gLUPPertinentValue = this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_GLU).GetValue<LookupValue>("GLUPERTINENTVALUE");
            (this.ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel).IsGLUEnable = !(!string.IsNullOrEmpty(gLUPPertinentValue.ToSafeString()) ? true : false);
            if (!string.IsNullOrEmpty(gLUPPertinentValue.ToSafeString()))
            {
                // Glucose follows the same pattern and blanks VS_GLU.
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS)["VS_GLU"] = null;
            }
        }

        private void OnSAO2ProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            LookupValue sAO2PertinentValue = this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_SAO2).GetValue<LookupValue>("SAO2PERTINENTVALUE");
            (this.ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel).IsSAO2Enable = !(!string.IsNullOrEmpty(sAO2PertinentValue.ToSafeString()) ? true : false);
            if (!string.IsNullOrEmpty(sAO2PertinentValue.ToSafeString()))
            {
                // Oxygen saturation follows the same pattern and blanks VS_SAO2.
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS)["VS_SAO2"] = null;
            }
        }

        private void OnCOProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            // The CO, temperature and ETCO2 handlers toggle flags on the advanced vitals view
            // model, not the basic one.
            LookupValue cOPertinentValue = this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_CO).GetValue<LookupValue>("COPERTINENTVALUE");
            (this.ViewModels[ViewModelsResource.AdvancedVitals] as AdvancedVitalsViewModel).IsCOEnable = !(!string.IsNullOrEmpty(cOPertinentValue.ToSafeString()) ? true : false);
            if (!string.IsNullOrEmpty(cOPertinentValue.ToSafeString()))
            {
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS)["CO"] = null;
            }
        }

        private void OnTEMPProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            LookupValue tEMPPertinentValue = this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_TEMP).GetValue<LookupValue>("TEMPPERTINENTVALUE");
            (this.ViewModels[ViewModelsResource.AdvancedVitals] as AdvancedVitalsViewModel).IsTEMPEnable = !(!string.IsNullOrEmpty(tEMPPertinentValue.ToSafeString()) ? true : false);
            if (!string.IsNullOrEmpty(tEMPPertinentValue.ToSafeString()))
            {
                // A temperature pertinent negative clears both the reading and its method choice.
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS)["VS_TEMP"] = null;
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("TEMPMETHODVALUE",null);
            }
        }

        private void OnPAINProprtyChanged(object source, PropertyChangedEventArgs args)
        {             
            LookupValue pAINPertinentValue = this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_PAIN).GetValue<LookupValue>("PAINPERTINENTVALUE");
            (this.ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel).IsPAINEnable = !(!string.IsNullOrEmpty(pAINPertinentValue.ToSafeString()) ? true : false);
            if (!string.IsNullOrEmpty(pAINPertinentValue.ToSafeString()))
            {
                // Pain clears the PAINVALUE lookup through SetValue rather than a raw column.
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<LookupValue>("PAINVALUE",null);
            }
        }

        private void OnRTSProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            LookupValue rTSPertinentValue = this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_RTS).GetValue<LookupValue>("RTSPERTINENTVALUE");
            (this.ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel).IsRTSENABLE = !(!string.IsNullOrEmpty(rTSPertinentValue.ToSafeString()) ? true : false);
            if (!string.IsNullOrEmpty(rTSPertinentValue.ToSafeString()))
            {
                // The trauma score is blanked in VS_TRAUMA_SCORE while a pertinent negative is
                // chosen.
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS)["VS_TRAUMA_SCORE"] = null;
            }
        }

        private void OnETCO2ProprtyChanged(object source, PropertyChangedEventArgs args)
        {
            LookupValue ETCO2PertinentValue = this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_ETCO2).GetValue<LookupValue>("ETCO2PERTINENTVALUE");
            (this.ViewModels[ViewModelsResource.AdvancedVitals] as AdvancedVitalsViewModel).IsETCO2Enable = !(!string.IsNullOrEmpty(ETCO2PertinentValue.ToSafeString()) ? true : false);
            if (!string.IsNullOrEmpty(ETCO2PertinentValue.ToSafeString()))
            {
                // End-tidal CO2 follows the same pattern, blanking VS_ETCO2 while its pertinent
                // negative is set.
                this.Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS)["VS_ETCO2"] = null;
            }
        }

        #endregion

        #endregion
    }
}
