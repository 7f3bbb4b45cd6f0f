/*
 * Builds the vitals screen's pain scale hand-off, its trauma score calculation and the pick lists
 * that its fields bind to. The pain scale and pediatric trauma score paths both prepare rows in
 * the shared Tables store, open a child controller window built by a lazy factory, and then copy
 * the results into the PR_VITALS dynamic model held by Model.Tables. The RTS path instead turns
 * GCS, respiration and systolic pressure into coded values inside this class and writes the score
 * directly. The three lookup overrides fill the shared Lookups collection from fixed lists,
 * database queries and service calls. The constant and filter lookups read the PR_VITALS,
 * PR_PROCEDURES, TB_DATAPOINTS and PR_MAIN rows and chartDetails, so those must be loaded before
 * these overrides run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;


namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Controller for the vitals screen.
    /// </summary>
    public partial class VitalController : BaseController<VitalsViewModel, IVitalsView>
    {
        /// <summary>
        /// Opens the pain scale window.
        /// </summary>
        /// <param name="o">The o.</param>
        private void OpenPainScaleWindow(BasicVitalsViewModel o)
        {
            // Thirty fixed slots are handed to the pain scale controller factory by position. The
            // array size and the slot assignments below have to change together, because a slot
            // left unassigned stays null.
            TableRow[] model = new TableRow[30];
            // Sets ISOVERWRITECOMMENT on the pain scale row. With no vitals comment the flag is
            // true. When a vitals comment exists, the flag is true only if the pain quality row
            // holds a non-empty COMMENTSTRING, and false otherwise. For example, a vitals comment
            // with an empty pain quality string gives false.
            if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_COMMENT].ToSafeString()))
            {
                Tables[TableStringDeclarations.PR_PAINSCALE]["ISOVERWRITECOMMENT"] = true;
            }
            else
            {
                if (!string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_PAIN_QUALITY]["COMMENTSTRING"].ToSafeString()))
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE]["ISOVERWRITECOMMENT"] = true;
                }
                else
                {
                    Tables[TableStringDeclarations.PR_PAINSCALE]["ISOVERWRITECOMMENT"] = false;
                }
            }
            
            // COMMENTSTRING is cleared and then committed with AcceptChanges before the window
            // opens, so a comment string left from an earlier opening is not carried into this
            // one.
            Tables[TableStringDeclarations.PR_PAINSCALE]["COMMENTSTRING"] = string.Empty;
            Tables[TableStringDeclarations.PR_PAINSCALE].AcceptChanges();
            // Slot 0 is the pain scale row itself, carrying the flag and the cleared comment. The
            // remaining 29 slots hand over the other PR_PAINSCALE_ rows in a fixed order.
            model[0] = Tables[TableStringDeclarations.PR_PAINSCALE];
            model[1] = Tables[TableStringDeclarations.PR_PAINSCALE_CRYING];
            model[2] = Tables[TableStringDeclarations.PR_PAINSCALE_REQO2];
            model[3] = Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS];
            model[4] = Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION];
            model[5] = Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS];
            model[6] = Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER];
            model[7] = Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC];
            model[8] = Tables[TableStringDeclarations.PR_PAINSCALE_LEGS];
            model[9] = Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY];
            model[10] = Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC];
            model[11] = Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY];
            model[12] = Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2];
            model[13] = Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE];
            model[14] = Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE];
            model[15] = Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM];
            model[16] = Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT];
            model[17] = Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE];
            model[18] = Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE];
            model[19] = Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL];
            model[20] = Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT];
            model[21] = Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE];
            model[22] = Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING];
            model[23] = Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY];
            model[24] = Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY];
            model[25] = Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT];
            model[26] = Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE];
            model[27] = Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS];
            model[28] = Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR];
            model[29] = Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE];
            // The controller is built from the row array each time the window opens and is kept in
            // a field. The steps after ShowAsMainWindow read the pain scale row once that call
            // returns.
            this.painScaleController = this.lazyLoadPainScaleController(model);
            this.painScaleController.ShowAsMainWindow(this.Model.View);
            // Pending changes are rolled back only when the row reports the Updated state. In any
            // other state the row is read as it stands.
            if (Tables[TableStringDeclarations.PR_PAINSCALE].RowState == TableRowState.Updated)
            {
                Tables[TableStringDeclarations.PR_PAINSCALE].RejectChanges();
            }

            // The resulting comment is kept in the painScaleComment field, whether or not it is
            // copied on to the vitals below.
            this.painScaleComment = Tables[TableStringDeclarations.PR_PAINSCALE]["COMMENTSTRING"].ToSafeString();

            // The copy to PAINSCALE_COMMENTS happens only when the comment has visible text, so a
            // blank or whitespace-only result leaves the existing vitals value untouched.
            if (!string.IsNullOrWhiteSpace(this.painScaleComment))
            {
                this.Model.Tables.GetValue<telviRo.Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<string>(ColumnStringDeclarations.PAINSCALE_COMMENTS, this.painScaleComment.ToSafeString());
            }
        }

        /// <summary>
        /// Determines whether this instance [can open pain scale window] the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can open pain scale window] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private static bool CanOpenPainScaleWindow(BasicVitalsViewModel model)
        {
            // Returns true for any model, so this check never disables the pain scale action.
            return true;
        }

        /// <summary>
        /// Calculates the rts.
        /// </summary>
        /// <param name="o">The o.</param>
        private void CalculateRTS(BasicVitalsViewModel o)
        {
            // The label text picks the score. Exactly "RTS:" runs the coded RTS calculation in
            // this method, and any other text runs the pediatric trauma score window further down.
            if (Convert.ToString(this.ViewModels[ViewModelsResource.BasicVitals].Properties[PropertyStringDeclarations.PTSLabelText]) == "RTS:")
            {
                // All three inputs must be non-empty before scoring. If any of them is missing, an
                // information message is shown and no score is written.
                if (string.IsNullOrEmpty(Convert.ToString(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_SCORE]))
                    || string.IsNullOrEmpty(Convert.ToString(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_RESP]))
                    || string.IsNullOrEmpty(Convert.ToString(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_BPS])))
                {
                    this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.RTSScore, CustomDialogIcon.Information);
                }
                else
                {
                    // GCS goes through Convert.ToDecimal, which throws on text that is not a
                    // number. Respiration and systolic pressure use TryParse instead, which leaves
                    // 0 on failure, so an unparsable value scores as 0.
                    decimal gcsTotal = Convert.ToDecimal(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_SCORE]);
                    // Every code starts at 0, so an input outside all of the bands below
                    // contributes nothing to the score.
                    double gcsVal = 0, rmVal = 0, svpVal = 0, rtsScore = 0;
                    decimal rm;
                    decimal.TryParse(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_RESP].ToSafeString(), out rm);
                    decimal svp;
                    decimal.TryParse(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_BPS].ToSafeString(), out svp);

                    // The caller passes 0 as the fallback, so a GCS total outside the coded bands
                    // gives a code of 0.
                    gcsVal = getgcsval(gcsTotal, gcsVal);
                    // Respiration codes: 30 or more gives 3, 10 to 29 gives 4, 6 to 9 gives 2, 1
                    // to 5 gives 1, and anything below 1 keeps 0. For example, a rate of 20 codes
                    // 4 and a rate of 35 codes 3.
                    if (rm >= 30)
                    {
                        rmVal = 3;
                    }
                    else if (rm >= 10 && rm <= 29)
                    {
                        rmVal = 4;
                    }
                    else if (rm >= 6 && rm <= 9)
                    {
                        rmVal = 2;
                    }
                    else if (rm >= 1 && rm <= 5)
                    {
                        rmVal = 1;
                    }

                    // Systolic pressure codes: 90 or more gives 4, 76 to 89 gives 3, 50 to 75
                    // gives 2, 1 to 49 gives 1, and anything below 1 keeps 0. For example, 120
                    // codes 4 and 60 codes 2.
                    if (svp >= 90)
                    {
                        svpVal = 4;
                    }
                    else if (svp >= 76 && svp <= 89)
                    {
                        svpVal = 3;
                    }
                    else if (svp >= 50 && svp <= 75)
                    {
                        svpVal = 2;
                    }
                    else if (svp >= 1 && svp <= 49)
                    {
                        svpVal = 1;
                    }

                    // When there is no DP_RTSCALC data point, no score is written at all. When it
                    // equals 1 the three codes are weighted, and any other value simply sums them.
                    if (Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_RTSCALC] != null)
                    {
                        if (Convert.ToDecimal(Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_RTSCALC]) == 1)
                        {
                            // Worked example: GCS 14, respiration 20 and systolic 120 all code 4,
                            // giving 4 * 0.9368 + 4 * 0.2908 + 4 * 0.7326 = 3.7472 + 1.1632 +
                            // 2.9304 = 7.8408.
                            rtsScore = (gcsVal * 0.9368) + (rmVal * 0.2908) + (svpVal * 0.7326);
                        }
                        else
                        {
                            // The same inputs sum to 4 + 4 + 4 = 12. GCS 7, respiration 8 and
                            // systolic 60 code 2, 2 and 2 and sum to 6.
                            rtsScore = gcsVal + rmVal + svpVal;
                        }

                        // The double result is converted to decimal and written to VS_TRAUMA_SCORE
                        // through the PR_VITALS dynamic model, not through the Tables row that the
                        // inputs were read from.
                        this.Model.Tables.GetValue<telviRo.Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<decimal?>("VS_TRAUMA_SCORE", Convert.ToDecimal(rtsScore));
                    }
                }
            }
            else
            {
                // The pediatric path needs the patient's weight, weight type and the systolic
                // pressure. If any of these is empty, an information message is shown and the
                // window does not open.
                var weight = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.WEIGHT];
                var weightType = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.WEIGHT_TYPE];

                var bps = Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_BPS];

                if (!string.IsNullOrEmpty(weight.ToSafeString()) && !string.IsNullOrEmpty(weightType.ToSafeString()) && !string.IsNullOrEmpty(bps.ToSafeString()))
                {
                    // The child controller receives the vitals row and the patient row, in that
                    // order, and is kept in a field. After ShowAsMainWindow returns, its PTS_SCORE
                    // result is read back from the vitals row.
                    this.pediatricTraumaScoreController = this.lazyLoadPediatricTraumaScoreController(new[] { Tables[TableStringDeclarations.PR_VITALS], Tables[TableStringDeclarations.PT_MAIN] });
                    this.pediatricTraumaScoreController.ShowAsMainWindow(this.Model.View);
                    // The score is copied to VS_PEDTRAUMA_SCORE first. Then the dynamic model's
                    // PTS_SCORE and its four component fields are set to null, so only the copied
                    // total remains set in the model.
                    this.Model.Tables.GetValue<telviRo.Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<Decimal?>("VS_PEDTRAUMA_SCORE", Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.PTS_SCORE].SafeConvert<Decimal?>());
                    this.Model.Tables.GetValue<telviRo.Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<Decimal?>(ColumnStringDeclarations.MENTAL_STATUS, null);
                    this.Model.Tables.GetValue<telviRo.Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<Decimal?>(ColumnStringDeclarations.AIRWAY, null);
                    this.Model.Tables.GetValue<telviRo.Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<Decimal?>(ColumnStringDeclarations.SKELETAL, null);
                    this.Model.Tables.GetValue<telviRo.Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<Decimal?>(ColumnStringDeclarations.OPEN_WOUNDS, null);
                    this.Model.Tables.GetValue<telviRo.Framework.Dynamic.Models.DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<Decimal?>(ColumnStringDeclarations.PTS_SCORE, null);
                }
                else
                {
                    this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.PTSSCore, CustomDialogIcon.Information);
                }
            }
        }

        /// <summary>
        /// Getgcsvals the specified gcs total.
        /// </summary>
        /// <param name="gcsTotal">The gcs total.</param>
        /// <param name="gcsVal">The gcs val.</param>
        /// <returns></returns>
        private static double getgcsval(decimal gcsTotal, double gcsVal)
        {
            // Maps a GCS total to a code: 13 to 15 gives 4, 9 to 12 gives 3, 6 to 8 gives 2, and 4
            // to 5 gives 1. Any other total, such as 3 or a fractional 12.5, returns the gcsVal
            // passed in unchanged. For example, 10 returns 3.
            if (gcsTotal >= 13 && gcsTotal <= 15)
            {
                gcsVal = 4;
            }
            else if (gcsTotal >= 9 && gcsTotal <= 12)
            {
                gcsVal = 3;
            }
            else if (gcsTotal >= 6 && gcsTotal <= 8)
            {
                gcsVal = 2;
            }
            else if (gcsTotal >= 4 && gcsTotal <= 5)
            {
                gcsVal = 1;
            }

            return gcsVal;
        }

        /// <summary>
        /// Determines whether this instance [can calculate RTS] the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can calculate RTS] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private static bool CanCalculateRTS(BasicVitalsViewModel model)
        {
            // Returns true for any model, so this check never disables the score action.
            return true;
        }

        /// <summary>
        /// Creates the lookups.
        /// </summary>
        protected override void CreateLookups()
        {
            // Each required lookup is keyed by its own name. The collection initializer calls Add,
            // so a repeated key throws ArgumentException while the dictionary is being built.
            this.LookupsRequired = new Dictionary<string, string>()
                                    {
                                        { LookupStringDeclarations.PROTOCOL, LookupStringDeclarations.PROTOCOL },
                                        { LookupStringDeclarations.RHYTHM, LookupStringDeclarations.RHYTHM },
                                        { LookupStringDeclarations.REGULARITY, LookupStringDeclarations.REGULARITY },
                                        { LookupStringDeclarations.BPMETHOD, LookupStringDeclarations.BPMETHOD },
                                        { LookupStringDeclarations.EFFORT, LookupStringDeclarations.EFFORT },
                                        { LookupStringDeclarations.GCSEABOVE, LookupStringDeclarations.GCSEABOVE },
                                        { LookupStringDeclarations.GCSEBELOW, LookupStringDeclarations.GCSEBELOW },
                                        { LookupStringDeclarations.GCSMABOVE, LookupStringDeclarations.GCSMABOVE },
                                        { LookupStringDeclarations.GCSMBELOW, LookupStringDeclarations.GCSMBELOW },
                                        { LookupStringDeclarations.GCSVABOVE, LookupStringDeclarations.GCSVABOVE },
                                        { LookupStringDeclarations.GCSVBELOW, LookupStringDeclarations.GCSVBELOW },
                                        { LookupStringDeclarations.QUALIFIER, LookupStringDeclarations.QUALIFIER },
                                        { LookupStringDeclarations.ECGTYPE, LookupStringDeclarations.ECGTYPE },
                                        { LookupStringDeclarations.TEMPMETHOD, LookupStringDeclarations.TEMPMETHOD },
                                        { LookupStringDeclarations.LOC, LookupStringDeclarations.LOC },
                                        { LookupStringDeclarations.HRMETHOD, LookupStringDeclarations.HRMETHOD },
                                        { LookupStringDeclarations.ECGMETHOD, LookupStringDeclarations.ECGMETHOD },
                                        { LookupStringDeclarations.HRPERTINENT, LookupStringDeclarations.HRPERTINENT },
                                        { LookupStringDeclarations.RHYTHEMPERTINENT, LookupStringDeclarations.RHYTHEMPERTINENT },
                                        { LookupStringDeclarations.SAO2PERTINENT, LookupStringDeclarations.SAO2PERTINENT },
                                        { LookupStringDeclarations.ETCO2PERTINENT, LookupStringDeclarations.ETCO2PERTINENT },
                                        { LookupStringDeclarations.RESPPERTINENT, LookupStringDeclarations.RESPPERTINENT },
                                        { LookupStringDeclarations.GLUPERTINENT, LookupStringDeclarations.GLUPERTINENT },
                                        { LookupStringDeclarations.TEMPPERTINENT, LookupStringDeclarations.TEMPPERTINENT },
                                        { LookupStringDeclarations.BPSPERTINENT, LookupStringDeclarations.BPSPERTINENT },
                                        { LookupStringDeclarations.BPDPERTINENT, LookupStringDeclarations.BPDPERTINENT },
                                        { LookupStringDeclarations.COPERTINENT, LookupStringDeclarations.COPERTINENT },
                                        { LookupStringDeclarations.GCSEPERTINENT, LookupStringDeclarations.GCSEPERTINENT },
                                        { LookupStringDeclarations.GCSVPERTINENT, LookupStringDeclarations.GCSVPERTINENT },
                                        { LookupStringDeclarations.GCSMPERTINENT, LookupStringDeclarations.GCSMPERTINENT },
                                        { LookupStringDeclarations.TOTGCSPERTINENT, LookupStringDeclarations.TOTGCSPERTINENT },
                                        { LookupStringDeclarations.PAINPERTINENT, LookupStringDeclarations.PAINPERTINENT },
                                        { LookupStringDeclarations.RTSPERTINENT, LookupStringDeclarations.RTSPERTINENT },
                                        { LookupStringDeclarations.APGARPERTINENT, LookupStringDeclarations.APGARPERTINENT },
                                    };
        }

        /// <summary>
        /// Creates the constant lookups.
        /// </summary>
        protected override void CreateConstantLookups()
        {
            // Pain scores run from 0 to 10 as integer values. They are led by a blank entry whose
            // value is null, so the field can be cleared.
            this.Lookups.Add(LookupStringDeclarations.PAIN, new System.Collections.ObjectModel.ObservableCollection<object>
                                                                {
                                                                    new LookupValue { Display = "", Value = null },
                                                                    new LookupValue { Display = "0", Value = 0 },
                                                                    new LookupValue { Display = "1", Value = 1 },
                                                                    new LookupValue { Display = "2", Value = 2 },
                                                                    new LookupValue { Display = "3", Value = 3 },
                                                                    new LookupValue { Display = "4", Value = 4 },
                                                                    new LookupValue { Display = "5", Value = 5 },
                                                                    new LookupValue { Display = "6", Value = 6 },
                                                                    new LookupValue { Display = "7", Value = 7 },
                                                                    new LookupValue { Display = "8", Value = 8 },
                                                                    new LookupValue { Display = "9", Value = 9 },
                                                                    new LookupValue { Display = "10", Value = 10 },
                                                                });

            // Temperature units carry the char values 'C' and 'F' rather than integers. This list
            // has no blank entry to clear the field with.
            this.Lookups.Add(LookupStringDeclarations.TEMPUNIT, new System.Collections.ObjectModel.ObservableCollection<object>
                                                                     {
                                                                         new LookupValue { Display = "C", Value = 'C' },
                                                                         new LookupValue
                                                                             {
                                                                                 Display = "F",
                                                                                 Value = 'F'
                                                                             },
                                                                     });

            // The appearance, activity, pulse, respiration and irritability lists share one shape:
            // a null blank entry followed by the integer codes 0, 1 and 2 in rising order.
            this.Lookups.Add(LookupStringDeclarations.APPEARANCE, new System.Collections.ObjectModel.ObservableCollection<object>
                                                                     {
                                                                         new LookupValue { Display = "", Value = null },
                                                                         new LookupValue { Display = "Blue, Pale", Value = 0 },
                                                                         new LookupValue { Display = "Body Pink, Ext. Blue", Value = 1 },
                                                                         new LookupValue { Display = "Pink", Value = 2 },
                                                                     });

            this.Lookups.Add(LookupStringDeclarations.ACTIVITY, new System.Collections.ObjectModel.ObservableCollection<object>
                                                                     {
                                                                         new LookupValue { Display = "", Value = null },
                                                                         new LookupValue { Display = "Limp", Value = 0 },
                                                                         new LookupValue { Display = "Some Flexion", Value = 1 },
                                                                         new LookupValue { Display = "Good Flextion", Value = 2 },
                                                                     });

            this.Lookups.Add(LookupStringDeclarations.PULSE, new System.Collections.ObjectModel.ObservableCollection<object>
                                                                     {
                                                                         new LookupValue { Display = "", Value = null },
                                                                         new LookupValue { Display = "Absent", Value = 0 },
                                                                         new LookupValue { Display = "<100", Value = 1 },
                                                                         new LookupValue { Display = ">100", Value = 2 },
                                                                     });

            this.Lookups.Add(LookupStringDeclarations.RESPIRATION, new System.Collections.ObjectModel.ObservableCollection<object>
                                                                     {
                                                                         new LookupValue { Display = "", Value = null },
                                                                         new LookupValue { Display = "Absent", Value = 0 },
                                                                         new LookupValue { Display = "Weak", Value = 1 },
                                                                         new LookupValue { Display = "Strong", Value = 2 },
                                                                     });

            this.Lookups.Add(LookupStringDeclarations.IRRITABILITY, new System.Collections.ObjectModel.ObservableCollection<object>
                                                                     {
                                                                         new LookupValue { Display = "", Value = null },
                                                                         new LookupValue { Display = "No Response", Value = 0 },
                                                                         new LookupValue { Display = "Some Motion", Value = 1 },
                                                                         new LookupValue { Display = "Good Motion", Value = 2 },
                                                                     });

            // NOTIFYMETHOD is keyed by a literal string rather than a declaration, and it holds
            // the same display texts and values as the irritability list.
            this.Lookups.Add("NOTIFYMETHOD", new System.Collections.ObjectModel.ObservableCollection<object>
                                                                     {
                                                                         new LookupValue { Display = "", Value = null },
                                                                         new LookupValue { Display = "No Response", Value = 0 },
                                                                         new LookupValue { Display = "Some Motion", Value = 1 },
                                                                         new LookupValue { Display = "Good Motion", Value = 2 },
                                                                     });

            // Holds the currently stored thrombolytic value. The middle query form uses it so that
            // entry stays listed even when the filter would leave it out.
            var query1 = Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_THROM].ToSafeString();
            // There are three query forms. With pertinent negatives applied, every
            // tb_nhtsa_thromscreen row is listed. Otherwise, rows whose nemsis3 appears in
            // TB_NEMSIS3_NEGATIVES are left out, except IDs from -25 to -5.
            if (Model.IsPRNEGATIVEApplied)
            {
                // A blank row with a null value is unioned in first, UNION drops duplicate rows,
                // and only this form sorts by Display.
                this.Lookups["THROMBOLYTIC"] = new ObservableCollection<object>(vitalService.GetLookup(@"SELECT '' AS Display, null AS [Value] UNION 
                                                                                                    SELECT NAME as Display, ID as [Value] FROM tb_nhtsa_thromscreen ORDER BY Display;"));
            }
            else if (!String.IsNullOrEmpty(query1))
            {
                // The stored ID is added as its own UNION branch so an earlier saved value still
                // displays. Its single quotes are doubled before it goes inside the SQL string
                // literal. This form and the next have no ORDER BY, so row order is left to the
                // database.
                this.Lookups["THROMBOLYTIC"] = new ObservableCollection<object>(vitalService.GetLookup(@"SELECT '' AS Display, null AS [Value] UNION 
                                                                SELECT NAME as Display, ID as [Value] FROM tb_nhtsa_thromscreen where nemsis3 not in (select ID from TB_NEMSIS3_NEGATIVES)
                                                                UNION
                                                                SELECT NAME as Display, ID as [Value] FROM tb_nhtsa_thromscreen where id between -25 and -5
                                                                UNION
                                                                SELECT NAME as Display, ID as [Value] FROM tb_nhtsa_thromscreen where id = '" + query1.Replace("'", "''") + @"'"));
            }
            else
            {
                // The same filtered list without the extra branch, used when no value is stored
                // yet.
                this.Lookups["THROMBOLYTIC"] = new ObservableCollection<object>(vitalService.GetLookup(@"SELECT '' AS Display, null AS [Value] UNION 
                                                                SELECT NAME as Display, ID as [Value] FROM tb_nhtsa_thromscreen where nemsis3 not in (select ID from TB_NEMSIS3_NEGATIVES)
                                                                UNION
                                                                SELECT NAME as Display, ID as [Value] FROM tb_nhtsa_thromscreen where id between -25 and -5"));
            }
            // Stroke scale follows the same three-way pattern. However, the main branch of each
            // form joins through PR_MAIN and CMDFAC_STROKE_SCALE on the chart's PRID, so only
            // scales linked to that chart's CMDFAC_ID are offered.
            var query = Tables[TableStringDeclarations.PR_VITALS]["VS_STROKESCALE"].ToSafeString();
            // chartDetails.PRID is converted to a string and placed inside quotes in each stroke
            // scale query.
            var prid = Convert.ToString(chartDetails.PRID);
            if (Model.IsPRNEGATIVEApplied)
            {
                // With negatives applied, no NEMSIS3_EVITALS29 filter is used and the results are
                // ordered by Display.
                this.Lookups["STROKESCALE"] = new ObservableCollection<object>(vitalService.GetLookup(@"SELECT '' AS Display, null AS [Value] UNION 
                                                                                                     SELECT tss.NAME as Display, tss.ID as [Value] FROM TB_STROKE_SCALE tss,PR_MAIN pr, CMDFAC_STROKE_SCALE css 
                                                                                                     where pr.CMDFAC_ID = css.CMDFAC_ID
                                                                                                     AND css.STROKE_SCALE_ID = tss.ID 
                                                                                                     AND pr.PRID = '" + prid + "' ORDER BY Display;"));
            }
            else if (!String.IsNullOrEmpty(query))
            {
                // Without negatives applied, scales whose NEMSIS3_EVITALS29 is listed in
                // TB_NEMSIS3_NEGATIVES are dropped unless their ID is negative. The stored value
                // is unioned back in from TB_STROKE_SCALE without the facility join and with its
                // quotes doubled. The trailing ORDER BY sorts the whole union.
                this.Lookups["STROKESCALE"] = new ObservableCollection<object>(vitalService.GetLookup(@"SELECT '' AS Display, null AS [Value] UNION 
                                                                                                                SELECT tss.NAME as Display, tss.ID as [Value] FROM TB_STROKE_SCALE tss,PR_MAIN pr, CMDFAC_STROKE_SCALE css
                                                                                                                where 
                                                                                                                (tss.NEMSIS3_EVITALS29 not in (select ID from TB_NEMSIS3_NEGATIVES) OR tss.Id < 0)
                                                                                                                AND pr.CMDFAC_ID = css.CMDFAC_ID
                                                                                                                AND css.STROKE_SCALE_ID = tss.ID 
                                                                                                                and pr.prid = '" + prid + "'" + "UNION\r\n                                                                                                                SELECT NAME as Display, ID as [Value] FROM TB_STROKE_SCALE where id = '" + query.Replace("'", "''") + "'  Order by display"));
            }
            else
            {
                // The same filtered, facility-linked list, with no stored value to add and no
                // ORDER BY.
                this.Lookups["STROKESCALE"] = new ObservableCollection<object>(vitalService.GetLookup(@"SELECT '' AS Display, null AS [Value] UNION 
                                                                                                            SELECT tss.NAME as Display, tss.ID as [Value] FROM TB_STROKE_SCALE tss,PR_MAIN pr, CMDFAC_STROKE_SCALE css
                                                                                                            where 
                                                                                                            (tss.NEMSIS3_EVITALS29 not in (select ID from TB_NEMSIS3_NEGATIVES) OR tss.Id < 0)
                                                                                                            AND pr.CMDFAC_ID = css.CMDFAC_ID
                                                                                                            AND css.STROKE_SCALE_ID = tss.ID 
                                                                                                            and pr.prid = '" + prid + "'"));
            }
        }

        /// <summary>
        /// Filters the lookup method for procedures.
        /// </summary>
        protected override void CreateFilterLookups()
        {
            // The procedure, assessed-by and authorization lookups are built only when a
            // PR_PROCEDURES row exists. The procedures list also needs the TB_DATAPOINTS row.
            if (Tables[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                if (Tables[TableStringDeclarations.TB_DATAPOINTS] != null)
                {
                    // GetProcedures receives the chart PRID and whether DP_HIDE_FIELDS_BY_STAFF
                    // equals 1. The checks below then remove entries from the returned list by
                    // their display text.
                    this.Lookups.Add(
                        LookupStringDeclarations.PROCEDURES,
                        new ObservableCollection<object>(
                            this.vitalService.GetProcedures(
                                this.chartDetails.PRID,
                                Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_HIDE_FIELDS_BY_STAFF].GetDecimal() == 1)));

                    // Critical Care is removed only when DP_HIDE_FIELDS_BY_STAFF is 1 and the
                    // chart's UNIT_STAFF is not 4. When UNIT_STAFF is 4, or the flag is anything
                    // else, the entry stays.
                    if (Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_HIDE_FIELDS_BY_STAFF].GetDecimal() == 1 &&
                    Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_STAFF].GetDecimal() != 4)
                    {
                        // Cast<LookupValue> requires each item to be a LookupValue or it throws.
                        // The match ignores case, and only the first matching entry is removed.
                        var removeLookup = Lookups[LookupStringDeclarations.PROCEDURES].Cast<LookupValue>().FirstOrDefault(r => r.Display.Equals("Critical Care", StringComparison.InvariantCultureIgnoreCase));

                        if (removeLookup != null)
                        {
                            Lookups[LookupStringDeclarations.PROCEDURES].Remove(removeLookup);
                        }
                    }

                    // The IS_CCT value is fetched from the service for the IS_CCTCheck key and is
                    // used only by the Blood Administration rule below.
                    decimal IS_CCT_Value = this.vitalService.GetISCCTVAlue(StringDeclarations.IS_CCTCheck);

                    // Blood Administration stays only when UNIT_STAFF is 4 and the IS_CCT value is
                    // 1. For example, UNIT_STAFF 4 with a value of 0 removes it, and so does
                    // UNIT_STAFF 2 with a value of 1.
                    if (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_STAFF].GetDecimal() != 4
                        || IS_CCT_Value != 1)
                    {
                        var removeLookup = Lookups[LookupStringDeclarations.PROCEDURES].Cast<LookupValue>().FirstOrDefault(r => r.Display.Equals("Blood Administration", StringComparison.InvariantCultureIgnoreCase));

                        if (removeLookup != null)
                        {
                            Lookups[LookupStringDeclarations.PROCEDURES].Remove(removeLookup);
                        }
                    }

                    // When pertinent negatives are not applied, the procedure and medication
                    // entries named by the PertinentNegative declarations are removed. When
                    // negatives are applied, the list keeps both entries.
                    if (!Model.IsPRNEGATIVEApplied)
                    {
                        var removeLookup = Lookups[LookupStringDeclarations.PROCEDURES].Cast<LookupValue>().FirstOrDefault(r => r.Display.Equals(StringDeclarations.PertinentNegativeProcedure, StringComparison.InvariantCultureIgnoreCase));

                        if (removeLookup != null)
                        {
                            Lookups[LookupStringDeclarations.PROCEDURES].Remove(removeLookup);
                        }

                        var removeLookup1 = Lookups[LookupStringDeclarations.PROCEDURES].Cast<LookupValue>().FirstOrDefault(r => r.Display.Equals(StringDeclarations.PertinentNegativeMedication, StringComparison.InvariantCultureIgnoreCase));

                        if (removeLookup1 != null)
                        {
                            Lookups[LookupStringDeclarations.PROCEDURES].Remove(removeLookup1);
                        }
                    }
                }

                // Assessed-by entries are fetched for the chart's PRID whether or not the
                // TB_DATAPOINTS row is present.
                this.Lookups.Add(
                    LookupStringDeclarations.ASSOCIATEDUSER,
                    new ObservableCollection<object>(
                        this.vitalService.GetAssessedBy(this.chartDetails.PRID)));

                // Authorization starts with a blank null entry so the field can be left empty. The
                // two AddRange calls then add their entries after it.
                this.Lookups.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object>
                                                                                {
                                                                                    new LookupValue() { Display = "", Value = null },
                                                                                });

                // Entries filtered by the procedures row's PRID are added first, then the full
                // TB_PRPROCEDURE_AUTH list sorted by name. This method removes no entry that
                // appears in both sources.
                this.Lookups[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.LookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                this.Lookups[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.LookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));
            }
        }
    }
}
