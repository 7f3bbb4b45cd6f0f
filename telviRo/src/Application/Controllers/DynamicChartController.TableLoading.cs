/*
 * Loads the data rows a dynamic chart page binds to and adds the working properties its controls
 * read. A call with a null page group fetches lookup grid records, then loads one row for each
 * table declaration in TableDictionary that the view model does not already hold. For each row it
 * builds lookup criteria from the declaration and the current chart, adds default properties and
 * registers the row on the view model. After that loop, the scene and destination GPS strings on
 * PR_MAIN are split into parts. A page group of "1", "3" or "11" then sets page-specific labels,
 * visibility flags, crew checkboxes, procedure lists and assessment values on rows the null-group
 * load left in Tables, so that load has to run first.
 */
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Dynamic.Views;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DynamicFrameworkModels = telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.Controllers
{
    public abstract partial class DynamicChartController<T, TView> : Controller where T : BaseViewModel<TView> where TView : IView
    {
        protected void LoadTable(object pageGroup)
        {
            // The null page group is the full load: only this branch fetches rows and registers
            // them on the view model. The page-group branches below only adjust rows that are
            // already loaded.
            if (pageGroup == null)
            {
                // These grid box records are fetched once, before the table loop, and attached to
                // their rows inside it. The first three are always fetched. The five pertinent
                // ones stay null unless the service row enables pertinent values, and they are
                // attached only under that same condition.
                IEnumerable<MultiSelectionTable> prInjuryGridBox = null;
                IEnumerable<MultiSelectionTable> prInjurySymptomsGridBox = null;
                IEnumerable<MultiSelectionTable> prIMPRESSIONGridBox = null;
                IEnumerable<MultiSelectionTable> prDRUGALCINDICATORSGridBox = null;
                IEnumerable<MultiSelectionTable> prMVIIMPACTGridBox = null;
                IEnumerable<MultiSelectionTable> prASSESSSELECTGridBox = null;
                IEnumerable<MultiSelectionTable> prASSESSNEUROSELECTGridBox = null;
                IEnumerable<MultiSelectionTable> prExamValueGridBox = null;
                // Tables must already hold a SERVICES row here, because it is read by key before
                // any table is loaded in this call.
                TableRow services = Tables[TableStringDeclarations.SERVICES];
                // Convert.ToInt32 turns a null column value into 0, so a service with no
                // PR_PERTNEG value is treated as not applying pertinent records. Only a value that
                // converts to exactly 1 enables them.
                var isPertinentApplied = Convert.ToInt32(services[ColumnStringDeclarations.PR_PERTNEG]) == 1;

                prInjuryGridBox = ChartService.GetTableRecord(TableStringDeclarations.PR_INJURY_SYSTEM, ChartDetails.PRID, LookupStringDeclarations.TB_PRINJ_SYSTEM);
                prInjurySymptomsGridBox = ChartService.GetTableRecord(TableStringDeclarations.PR_INJURY_SYMPTOMS, ChartDetails.PRID, LookupStringDeclarations.TB_PRINJ_SYMPTOM);
                prIMPRESSIONGridBox = ChartService.GetTableRecord(TableStringDeclarations.PR_IMPRESSION, ChartDetails.PRID, LookupStringDeclarations.TB_PRIMPRESSION);

                if (isPertinentApplied)
                {
                    prDRUGALCINDICATORSGridBox = ChartService.GetPertinentTableRecord(TableStringDeclarations.PR_DRUGALC_INDICATORS, ChartDetails.PRID, "TB_NHTSA_DRUGUSE");
                    prMVIIMPACTGridBox = ChartService.GetPertinentTableRecord(TableStringDeclarations.PR_MVI_IMPACT, ChartDetails.PRID, "TB_PRMVI_IMPACT");
                    // Both assessment calls read the same PR_ASSESS_SELECT table but use different
                    // lookups and type filters. The MENTAL and NEURO arguments split its records
                    // into two separate grid boxes.
                    prASSESSSELECTGridBox = ChartService.GetNeuroMentalPertinentTableRecord(TableStringDeclarations.PR_ASSESS_SELECT, ChartDetails.PRID, "TB_PRMENTAL_ASSESS", StringDeclarations.MENTAL);
                    prASSESSNEUROSELECTGridBox = ChartService.GetNeuroMentalPertinentTableRecord(TableStringDeclarations.PR_ASSESS_SELECT, ChartDetails.PRID, "TB_PRNEURO_ASSESS", StringDeclarations.NEURO);
                    prExamValueGridBox = ChartService.GetExamHeartTonePertinentTableRecord(TableStringDeclarations.PR_EXAM, ChartDetails.PRID, 6, "TB_NEMSIS3_EXAM_VALUES");
                }
                
                // The declarations of all groups in TableDictionary are flattened into one
                // sequence. Each declaration is handled on its own, and its row is stored in
                // Tables under its name.
                TableDictionary
                    .Values.SelectMany(v => v)
                    .AsParallel()
                    .ForEach(t =>
                    {
                        // The alias, when set, becomes the key in Tables and on the view model,
                        // while the row is still fetched by its real TableName. For example,
                        // TableName PR_CREW with AliasName PR_CREW2 is read from PR_CREW and
                        // stored as PR_CREW2.
                        string tableName = string.IsNullOrEmpty(t.AliasName) ? t.TableName : t.AliasName;

                        // Declarations with no name, and tables the view model already exposes,
                        // are skipped. A repeated call therefore loads only tables not yet
                        // registered, and a second declaration with the same name is skipped once
                        // the first has been registered at the end of its pass.
                        if (!string.IsNullOrEmpty(tableName) && ViewModel.Tables.Properties.Where(p => p.Name == tableName).Count() == 0)
                        {
                            Dictionary<string, object> criteria = new Dictionary<string, object>();

                            // With no filter criteria, an empty criteria dictionary is passed to
                            // GetTableRow. The only exception is PT_MAIN, which always gets a
                            // PTID.
                            if (t.FilterCriteria != null)
                            {
                                t.FilterCriteria.ForEach(c => 
                                {
                                    // Keys are matched after upper-casing, so "prid" or "Prid"
                                    // also receives the chart PRID. The value is stored under the
                                    // key as declared, not under its upper-case form.
                                    switch (c.Key.ToUpper())
                                    {
                                        case "PRID":
                                            criteria[c.Key] = ChartDetails.PRID;
                                            break;

                                        case "PTID":
                                            criteria[c.Key] = ChartDetails.PTID;
                                            break;
                                        case "CREW_ID":
                                            // A CREW_ID criterion always takes the signed-in
                                            // user's id, whatever value the declaration gives it.
                                            criteria[c.Key] = FenveVoContext.Current.CurrentUser.UserId;
                                            break;
                                        default:
                                            // Any other criterion keeps its declared value. The
                                            // text "null", in any letter case, is replaced by a
                                            // real null, so a declared value of "Null" becomes
                                            // null.
                                            criteria[c.Key] = (c.Value.ToSafeString().Equals("null", StringComparison.InvariantCultureIgnoreCase) ? null : c.Value);
                                            break;
                                    }
                                });
                            }

                            // PT_MAIN is always filtered by the chart's patient id, even when its
                            // declaration lists no PTID criterion. A PTID key already set, for
                            // example from a declared "PTID" filter, gets the same chart value.
                            if (tableName.ToSafeString().ToUpper() == "PT_MAIN")
                            {
                                criteria["PTID"] = ChartDetails.PTID;
                            }

                            // The row is looked up by the real table name with the criteria built
                            // above and then stored under the alias key, replacing any row already
                            // stored under that key.
                            Tables[tableName] = chartService.GetTableRow(t.TableName, criteria);

                            // Every criterion whose key is a column of the row is written back
                            // onto the row, overwriting what GetTableRow returned for it. The row
                            // then holds the values it was looked up by. For example, a CREW_ID
                            // column ends up holding the current user's id.
                            criteria.ForEach(c =>
                            {
                                if (Tables[tableName].PropertyNames.Contains(c.Key))
                                {
                                    Tables[tableName][c.Key] = c.Value;
                                }
                            });

                            Tables[tableName].TableAliasName = tableName;
                            // The chart PRID is passed as text because CheckAndUpdatePRID compares
                            // the string forms before writing it back as a decimal.
                            CheckAndUpdatePRID(Tables[tableName], ColumnStringDeclarations.PRID, ChartDetails.PRID.ToString());
                            // Each AddExtraProperty call adds a default only to a table that is
                            // already in Tables and lacks that property. Running the whole list on
                            // every pass is therefore harmless for other tables. The table stored
                            // just above receives its own defaults in its own pass, because it is
                            // already in Tables by then.
                            AddExtraProperty(TableStringDeclarations.PR_ASSESS, Tables, 0, StringDeclarations.ARECONTROLSENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_ASSESS_SELECT, Tables, string.Empty, ColumnStringDeclarations.VALUEMENTAL);
                            AddExtraProperty(TableStringDeclarations.PR_ASSESS_SELECT, Tables, string.Empty, ColumnStringDeclarations.VALUENEUROLOGICAL);
                            AddExtraProperty(TableStringDeclarations.PR_ASSESS_SELECT, Tables, string.Empty, ColumnStringDeclarations.OLDVALUEMENTAL);
                            AddExtraProperty(TableStringDeclarations.PR_ASSESS_SELECT, Tables, string.Empty, ColumnStringDeclarations.OLDVALUENEUROLOGICAL);
                            AddExtraProperty(TableStringDeclarations.PR_NABC, Tables, false, PropertyStringDeclarations.VISIBLECOLLAPSEDRTSCOLUMN);
                            AddExtraProperty(TableStringDeclarations.PR_NABC, Tables, true, PropertyStringDeclarations.VISIBLECOLLAPSEDPRTSCOLUMN);
                            AddExtraProperty(TableStringDeclarations.PR_NABC, Tables, 1, PropertyStringDeclarations.SETSELECTEDCOLUMN);
                            AddExtraProperty(TableStringDeclarations.PR_NABC, Tables, false, PropertyStringDeclarations.VISIBLEBROSELOWCOLOR);
                            AddExtraProperty(TableStringDeclarations.PR_NABC, Tables, 1, PropertyStringDeclarations.GCSEYEENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_NABC, Tables, 1, PropertyStringDeclarations.GCSMENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_NABC, Tables, 1, PropertyStringDeclarations.GCSVENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_NABC, Tables, 1, PropertyStringDeclarations.TOTSCOREENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, string.Empty, PropertyStringDeclarations.LEFTGPS);
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, string.Empty, PropertyStringDeclarations.RIGHTGPS);
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, string.Empty, PropertyStringDeclarations.MULTIEQUIPMENT);
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, false, PropertyStringDeclarations.ISFLIGHTINFORMATIONVISIBLE);
                            
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, string.Empty, PropertyStringDeclarations.LOCALIDLABEL);
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, string.Empty, PropertyStringDeclarations.DISPATCHIDLABEL);
                            // The switch compares the key name, which is the alias when one is
                            // set. A declaration of PR_IMPRESSION under another alias therefore
                            // gets no grid box.
                            switch (tableName)
                            {
                                case "PR_INJURY_SYSTEM":
                                    AddExtraProperty(TableStringDeclarations.PR_INJURY_SYSTEM, Tables, prInjuryGridBox, PropertyStringDeclarations.GRIDBOXTABLE);
                                    break;
                                case "PR_INJURY_SYMPTOMS":
                                    AddExtraProperty(TableStringDeclarations.PR_INJURY_SYMPTOMS, Tables, prInjurySymptomsGridBox, PropertyStringDeclarations.GRIDBOXTABLE);
                                    break;
                                case "PR_IMPRESSION":
                                    AddExtraProperty(TableStringDeclarations.PR_IMPRESSION, Tables, prIMPRESSIONGridBox, PropertyStringDeclarations.GRIDBOXTABLE);
                                    break;
                                default:
                                    break;
                            }

                            // The pertinent grid boxes are attached only when the service enables
                            // them. Otherwise their variables are still null and these cases are
                            // not reached.
                            if (isPertinentApplied)
                            {
                                switch (tableName)
                                {
                                    case "PR_DRUGALC_INDICATORS":
                                        AddExtraProperty(TableStringDeclarations.PR_DRUGALC_INDICATORS, Tables, prDRUGALCINDICATORSGridBox, PropertyStringDeclarations.GRIDBOXTABLE);
                                        break;
                                    case "PR_MVI_IMPACT":
                                        AddExtraProperty(TableStringDeclarations.PR_MVI_IMPACT, Tables, prMVIIMPACTGridBox, PropertyStringDeclarations.GRIDBOXTABLE);
                                        break;
                                    case "PR_ASSESS_SELECT":
                                        AddExtraProperty(TableStringDeclarations.PR_ASSESS_SELECT, Tables, prASSESSSELECTGridBox, PropertyStringDeclarations.GRIDBOXTABLE);
                                        break;
                                    case "PR_ASSESSNEURO_SELECT":
                                        AddExtraProperty(TableStringDeclarations.PR_ASSESSNEURO_SELECT, Tables, prASSESSNEUROSELECTGridBox, PropertyStringDeclarations.GRIDBOXTABLE);
                                        break;
                                    case "PR_EXAM":
                                        AddExtraProperty(TableStringDeclarations.PR_EXAM, Tables, prExamValueGridBox, PropertyStringDeclarations.GRIDBOXTABLE);
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // A declaration that can match several rows gets empty value and text
                            // properties, named by the declaration itself, on its own row.
                            if (t.HasMultipleRowsForCriteria)
                            {
                                AddExtraProperty(tableName, Tables, string.Empty, t.ValueProperty);
                                AddExtraProperty(tableName, Tables, string.Empty, t.TextProperty);
                            }

                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, true, PropertyStringDeclarations.ISCUSTOMBASEFREEVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, false, PropertyStringDeclarations.ISVISIBLEDURATIONOFCOMPLAINT);

                            // The unknown options of each cardiac arrest field start visible and
                            // enabled, with their checkboxes cleared.
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISALSINITIATEDUNKNOWN);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISWITNESSEDUNKNOWN);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISCPRSTARTEDUNKNOWN);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISFIRSTDEFIBUNKNOWN);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISCPRDISCONTINUEDUNKNOWN);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISCIRCULATIONRETURNEDUNKNOWN);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISVENTILATIONRETURNEDUNKNOWN);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, false, PropertyStringDeclarations.ISUNKALSCHECKED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISUNKALSENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, false, PropertyStringDeclarations.ISUNKWITNCHECKED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISUNKWITNENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, false, PropertyStringDeclarations.ISUNKCPRSTRTCHECKED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISUNKCPRSTRTENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, false, PropertyStringDeclarations.ISUNKFIRSTDEFICHECKED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISUNKFIRSTDEFIENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, false, PropertyStringDeclarations.ISUNKCPRDISCCHECKED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISUNKCPRDISCENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, false, PropertyStringDeclarations.ISUNKCIRCRETRCHECKED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISUNKCIRCRETRENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, false, PropertyStringDeclarations.ISUNKVENTRETRCHECKED);
                            AddExtraProperty(TableStringDeclarations.PR_CARDIAC_ARREST, Tables, true, PropertyStringDeclarations.ISUNKVENTRETRENABLED);
                            AddExtraProperty(TableStringDeclarations.PR_OTHER_AGENCIES, Tables, true, PropertyStringDeclarations.ISLAWENFORCEMENTVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_OTHER_AGENCIES, Tables, true, PropertyStringDeclarations.ISFIREINCIDENTVISIBLE);

                            AddExtraProperty(TableStringDeclarations.PR_REFREC, Tables, false, PropertyStringDeclarations.ISVISIBLENYLOCATIONCODE);
                            AddExtraProperty(TableStringDeclarations.PR_REFREC, Tables, false, PropertyStringDeclarations.ISENABLENYLOCCODE);
                            AddExtraProperty(TableStringDeclarations.PR_REFREC, Tables, false, PropertyStringDeclarations.ISVISIBLENYLOCMSG);

                            //Default Injury has to be shown for Nemsis3
                            AddExtraProperty(TableStringDeclarations.PR_INJURY_CAUSE, Tables, true, PropertyStringDeclarations.ISNEMSIS3INJURYVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_INJURY, Tables, true, PropertyStringDeclarations.ISNEMSIS2INJURYVISIBLE);

                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, false, PropertyStringDeclarations.ISVISIBLECONDITIONATDEST);
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, false, PropertyStringDeclarations.ISVISIBLEFINALACUITY);

                            AddExtraProperty(TableStringDeclarations.PR_EXPOSURE_CREW, Tables, true, PropertyStringDeclarations.ISOTHERNAMESVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_EXPOSURE, Tables, true, PropertyStringDeclarations.ISNAMESVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_DISPO_INSTRUCTIONS, Tables, true, PropertyStringDeclarations.ISVISIBLEINSTRUCTIONGIVEN);
                            AddExtraProperty(TableStringDeclarations.PR_FACTORS_DF, Tables, true, PropertyStringDeclarations.ISOTHERDFVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_FACTORS_TURF, Tables, true, PropertyStringDeclarations.ISOTHERTURFVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_FACTORS_RF, Tables, true, PropertyStringDeclarations.ISOTHERRFVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_FACTORS_SF, Tables, true, PropertyStringDeclarations.ISOTHERSFVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_FACTORS_TRNF, Tables, true, PropertyStringDeclarations.ISOTHERTRNFVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_FACTORS_DF, Tables, true, PropertyStringDeclarations.ISVISIBLEDISPATCHFACTORS);
                            AddExtraProperty(TableStringDeclarations.PR_FACTORS_TURF, Tables, true, PropertyStringDeclarations.ISVISIBLETURNAROUNDFACTORS);

                            AddExtraProperty(TableStringDeclarations.PR_DIAGNOSIS_PRIMARY, Tables, string.Empty, PropertyStringDeclarations.ALL_DIAGNOSIS_VALUE);

                            // Both diagnosis sections take their visibility from the chart
                            // diagnosis permission rather than from a fixed default.
                            AddExtraProperty(TableStringDeclarations.PR_DIAGNOSIS_PRIMARY, Tables, HasChartDiagnosisPermission, "ISVISIBLE");
                            AddExtraProperty(TableStringDeclarations.PR_DIAGNOSIS_SECONDARY, Tables, HasChartDiagnosisPermission, "ISVISIBLE");


                            AddExtraProperty(TableStringDeclarations.PR_INJURY, Tables, true, PropertyStringDeclarations.ISINDICATORSVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_INJURY, Tables, true, PropertyStringDeclarations.ISNEGATIVEINDICATORSVISIBLE);

                            AddExtraProperty(TableStringDeclarations.PR_MVI_VEHIMPACT, Tables, true, PropertyStringDeclarations.ISVEHICALIMPMULTIVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_MVI, Tables, true, PropertyStringDeclarations.ISVEHICALIMPCOMBOVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_MVI, Tables, true, PropertyStringDeclarations.ISPOSITIONPTVISIBLE);
                            AddExtraProperty(TableStringDeclarations.PR_MVI, Tables, true, PropertyStringDeclarations.ISLOCOFPTVISIBLE);

                            // These four GPS properties start empty on PR_MAIN and are filled from
                            // SCENEGPS and DESTGPS after the loop.
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, string.Empty, PropertyStringDeclarations.HREFGPSE);
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, string.Empty, PropertyStringDeclarations.HREFGPSN);
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, string.Empty, PropertyStringDeclarations.HRECGPSN);
                            AddExtraProperty(TableStringDeclarations.PR_MAIN, Tables, string.Empty, PropertyStringDeclarations.HRECGPSE);

                            AddExtraProperty(TableStringDeclarations.PR_CREW, Tables, true, PropertyStringDeclarations.ISCHECKEDCREW1PRECEPTOR);
                            AddExtraProperty(TableStringDeclarations.PR_CREW, Tables, true, PropertyStringDeclarations.ISCHECKEDCREW1STUDENT);
                            AddExtraProperty(TableStringDeclarations.PR_CREW, Tables, true, PropertyStringDeclarations.ISCHECKEDCREW2PRECEPTOR);
                            AddExtraProperty(TableStringDeclarations.PR_CREW, Tables, true, PropertyStringDeclarations.ISCHECKEDCREW2STUDENT);
                            AddExtraProperty(TableStringDeclarations.PR_CREW, Tables, true, PropertyStringDeclarations.ISCHECKEDCREW3PRECEPTOR);
                            AddExtraProperty(TableStringDeclarations.PR_CREW, Tables, true, PropertyStringDeclarations.ISCHECKEDCREW3STUDENT);
                            AddExtraProperty(TableStringDeclarations.PR_CREW, Tables, true, PropertyStringDeclarations.ISCHECKEDCREW4PRECEPTOR);
                            AddExtraProperty(TableStringDeclarations.PR_CREW, Tables, true, PropertyStringDeclarations.ISCHECKEDCREW4STUDENT);

                            AddExtraProperty(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES, Tables, string.Empty, PropertyStringDeclarations.SELECTED_HOSP_PROCEDURE_VALUE);

                            // Registering the row here is what makes the check at the top of the
                            // loop skip this table on later calls.
                            ViewModel.Tables.AddTableProperty(tableName, Tables[tableName]);
                        }
                    });

                // After the loop, SCENEGPS and DESTGPS on PR_MAIN are split on commas; PR_MAIN
                // must be loaded by then. For example, "40.71,-74.00" gives HREFGPSN "40.71" and
                // HREFGPSE "-74.00". A value without a comma fills only the first part, because
                // ElementAtOrDefault yields null, which becomes an empty string. An empty value
                // gives empty strings for both parts.
                Tables[TableStringDeclarations.PR_MAIN][PropertyStringDeclarations.HREFGPSN] =
                !string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_MAIN]["SCENEGPS"].ToSafeString()) ?
                    Tables[TableStringDeclarations.PR_MAIN]["SCENEGPS"].ToSafeString().Split(',')[0] : string.Empty;
                Tables[TableStringDeclarations.PR_MAIN][PropertyStringDeclarations.HREFGPSE] =
                !string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_MAIN]["SCENEGPS"].ToSafeString()) ?
                    Tables[TableStringDeclarations.PR_MAIN]["SCENEGPS"].ToSafeString().Split(',').ElementAtOrDefault(1) ?? string.Empty : string.Empty;
                Tables[TableStringDeclarations.PR_MAIN][PropertyStringDeclarations.HRECGPSN] =
                !string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_MAIN]["DESTGPS"].ToSafeString()) ?
                    Tables[TableStringDeclarations.PR_MAIN]["DESTGPS"].ToSafeString().Split(',')[0] : string.Empty;
                Tables[TableStringDeclarations.PR_MAIN][PropertyStringDeclarations.HRECGPSE] =
                !string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_MAIN]["DESTGPS"].ToSafeString()) ?
                    Tables[TableStringDeclarations.PR_MAIN]["DESTGPS"].ToSafeString().Split(',').ElementAtOrDefault(1) ?? string.Empty : string.Empty;
                // Empty role properties are added for the four crew slots. Page group "11" fills
                // them through GetSelectedCrewRole.
                AddExtraProperty(TableStringDeclarations.PR_CREW, tables, string.Empty, PropertyStringDeclarations.SELECTEDCREW1ROLE);
                AddExtraProperty(TableStringDeclarations.PR_CREW, tables, string.Empty, PropertyStringDeclarations.SELECTEDCREW2ROLE);
                AddExtraProperty(TableStringDeclarations.PR_CREW, tables, string.Empty, PropertyStringDeclarations.SELECTEDCREW3ROLE);
                AddExtraProperty(TableStringDeclarations.PR_CREW, tables, string.Empty, PropertyStringDeclarations.SELECTEDCREW4ROLE);
            }

            // pageGroup.Equals dispatches on the runtime type of the argument, so only the string
            // "1" matches here. An integer 1 would fall through every branch.
            if (pageGroup != null && pageGroup.Equals("1"))
            {
                SetLabelText();
                SetFlightInformation();
                // The stored comma-separated equipment replaces the empty MULTIEQUIPMENT default
                // with the delimited form the multiple selection list reads.
                Tables[TableStringDeclarations.PR_MAIN][PropertyStringDeclarations.MULTIEQUIPMENT] = FillMultiEquipment();
            }

            if (pageGroup != null && pageGroup.Equals("3"))
            {
                SetDispatchFactorsVisibility();
                SetTurnaroundFactorsVisibility();
                // Despite its name, this value is a flag: true when the chart has at least one
                // vehicle impact row. It makes the multiple selection visible and hides the single
                // combo, so exactly one of the two is shown.
                var ptCoordinationCount = ChartService.GetDataTable(TableStringDeclarations.PR_MVI_VEHIMPACT, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID } }).Rows.Count > 0;
                Tables[TableStringDeclarations.PR_MVI_VEHIMPACT][PropertyStringDeclarations.ISVEHICALIMPMULTIVISIBLE] = ptCoordinationCount;
                Tables[TableStringDeclarations.PR_MVI][PropertyStringDeclarations.ISVEHICALIMPCOMBOVISIBLE] = !ptCoordinationCount;
                // The && conditions bind before the ||, so the position is shown either when
                // POSITION holds something other than empty or a single space, or when SEATROW is
                // filled. For example, POSITION " " with an empty SEATROW shows the location
                // instead.
                var isPositionVisible = !string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_MVI][ColumnStringDeclarations.POSITION].ToSafeString()) &&
                                        Tables[TableStringDeclarations.PR_MVI][ColumnStringDeclarations.POSITION].ToSafeString() != " " ||
                                        !string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_MVI][ColumnStringDeclarations.SEATROW].ToSafeString());
                Tables[TableStringDeclarations.PR_MVI][PropertyStringDeclarations.ISPOSITIONPTVISIBLE] = isPositionVisible;
                Tables[TableStringDeclarations.PR_MVI][PropertyStringDeclarations.ISLOCOFPTVISIBLE] = !isPositionVisible;
            }
            if (pageGroup != null && pageGroup.Equals("11"))
            {
                // GetCrew runs before the role and preceptor/student methods, which all read
                // chartCrewList.
                GetCrew();
                GetSelectedCrewRole();
                GetSelectedCrew1PS();
                GetSelectedCrew2PS();
                GetSelectedCrew3PS();
                GetSelectedCrew4PS();
                // DRIP defaults to true both when the column is missing, through AddExtraProperty,
                // and when it is present but null, through the check below.
                AddExtraProperty(TableStringDeclarations.PR_PRIOR_MEDS, Tables, true, PropertyStringDeclarations.DRIP);
                if (Tables[TableStringDeclarations.PR_PRIOR_MEDS][PropertyStringDeclarations.DRIP] == null)
                {
                    Tables[TableStringDeclarations.PR_PRIOR_MEDS][PropertyStringDeclarations.DRIP] = true;
                }
                AddExtraProperty(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES, Tables, string.Empty, PropertyStringDeclarations.SELECTED_HOSP_PROCEDURE_VALUE);
                AddExtraProperty(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES, Tables, string.Empty, PropertyStringDeclarations.SELECTED_HOSP_PROCEDURE_TEXT);
                AddExtraProperty(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL, Tables, string.Empty, PropertyStringDeclarations.SELECTED_HOSP_PROCEDURE_VALUE);
                AddExtraProperty(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL, Tables, string.Empty, PropertyStringDeclarations.SELECTED_HOSP_PROCEDURE_TEXT);
                AddExtraProperty(TableStringDeclarations.PR_PRIOR_MEDS, Tables, string.Empty, PropertyStringDeclarations.PERFORMEDBYVALUE);

                // Each ID column is first replaced by the delimited list of all of the chart's
                // procedures. That same string then becomes the selected value, and it is also the
                // key passed to GetLookupText for the display text, so these lines must stay in
                // this order.
                Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.ID] = GetAllHospitalProcedures();
                Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.ID] = GetAllProcedures();
                Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][PropertyStringDeclarations.SELECTED_HOSP_PROCEDURE_VALUE] = Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.ID];
                Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][PropertyStringDeclarations.SELECTED_HOSP_PROCEDURE_TEXT] = GetLookupText("HOSPUPDATEPROCEURES", Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.ID].ToSafeString());
                Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][PropertyStringDeclarations.SELECTED_HOSP_PROCEDURE_VALUE] = Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.ID];
                Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][PropertyStringDeclarations.SELECTED_HOSP_PROCEDURE_TEXT] = GetLookupText("HOSPUPDATEPROCEURES", Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.ID].ToSafeString());
                string newmental = string.Empty;
                string newneurological = string.Empty;
                // The assessment rows are kept in the allPrAssessSelectData field as well as being
                // read here. Each row is sorted by its upper-cased TYPE into the mental or
                // neurological string.
                allPrAssessSelectData = ChartService.GetDataTable(TableStringDeclarations.PR_ASSESS_SELECT, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID } });
                allPrAssessSelectData.Rows.Cast<DataRow>().ForEach(r =>
                {
                    if (r["TYPE"].ToSafeString().ToUpper() == StringDeclarations.MENTAL)
                    {
                        // Each value is followed by a semicolon. For example, mental rows "A" and
                        // "B" give "A;B;", and no matching rows leave an empty string.
                        newmental += r["VALUE"].ToSafeString() + ";";
                    }

                    if (r["TYPE"].ToSafeString().ToUpper() == StringDeclarations.NEURO)
                    {
                        newneurological += r["VALUE"].ToSafeString() + ";";
                    }
                });
                // These assignments overwrite the empty defaults the loop added for
                // PR_ASSESS_SELECT with the values collected from all of the chart's assessment
                // rows.
                Tables[TableStringDeclarations.PR_ASSESS_SELECT][ColumnStringDeclarations.VALUEMENTAL] = newmental;
                Tables[TableStringDeclarations.PR_ASSESS_SELECT][ColumnStringDeclarations.VALUENEUROLOGICAL] = newneurological;

                // The prior medication rows are looked up by the chart PRID and the MEDSEQ of the
                // loaded PR_PRIOR_MEDS row.
                var perfromedBy = ChartService.GetDataTable(TableStringDeclarations.PR_PRIOR_MEDS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID }, { ColumnStringDeclarations.MEDSEQ, Tables[TableStringDeclarations.PR_PRIOR_MEDS][ColumnStringDeclarations.MEDSEQ] } });
                perfromedBy.Rows.Cast<DataRow>().ForEach(r =>
                {
                    // Every matching row overwrites both properties, so the last row read wins.
                    // With no rows, PERFORMEDBYVALUE keeps its earlier value, which is the empty
                    // default when it was just added.
                    Tables[TableStringDeclarations.PR_PRIOR_MEDS][PropertyStringDeclarations.PERFORMEDBYVALUE] = r["PERFORMED_BY"].ToSafeString();
                    Tables[TableStringDeclarations.PR_PRIOR_MEDS][ColumnStringDeclarations.PERFORMED_BY] = r["PERFORMED_BY"].ToSafeString();
                });
            }
        }

        /// <summary>
        /// Adds a working property with its default value to a loaded table row that has no such
        /// column yet; a value already on the row is kept.
        /// </summary>
        protected static void AddExtraProperty(string tableName, Dictionary<string, TableRow> tables, object defaultValue, string propertyName)
        {
            // A table name missing from the dictionary is skipped without error, so a default for
            // a table the page does not declare has no effect.
            if (tables.ContainsKey(tableName) && !tables[tableName].PropertyNames.Contains(propertyName))
            {
                tables[tableName].Add(propertyName, defaultValue);
            }
        }

        /// <summary>
        /// Puts the chart's PRID on a row whose PRID column holds another value, so rows found by
        /// other keys are saved against this chart.
        /// </summary>
        private static void CheckAndUpdatePRID(TableRow row, string pridColumn, string prid)
        {
            // The comparison uses string forms. For example, a row holding PRID 0 on chart 1234 is
            // rewritten to the decimal 1234, while a row without a PRID column is left alone.
            if (row.PropertyNames.Contains(pridColumn) && row[pridColumn].ToSafeString() != prid)
            {
                row[pridColumn] = prid.GetDecimal();
            }
        }

        /// <summary>
        /// Labels of the local and dispatch ids of the dispatch page.
        /// </summary>
        private void SetLabelText()
        {
            // These labels replace the empty defaults added to PR_MAIN during the null-group load.
            Tables[TableStringDeclarations.PR_MAIN][PropertyStringDeclarations.LOCALIDLABEL] = "Local ID :";
            Tables[TableStringDeclarations.PR_MAIN][PropertyStringDeclarations.DISPATCHIDLABEL] = "Dispatch ID :";
        }

        /// <summary>
        /// Flight information is shown for a unit whose type records altitude, when the service
        /// records the maximum altitude or instrument flight.
        /// </summary>
        private void SetFlightInformation()
        {
            var unitTypes = ChartService.DataTableUnitType;
            // A unit counts as an air unit only when a unit type row has the same UNIT_ID as
            // PR_MAIN and MAXALT "1". A null unit type table gives false.
            bool isAirUnit = unitTypes != null && unitTypes.Rows.Cast<DataRow>().Any(r => r[ColumnStringDeclarations.UNIT_ID].ToSafeString() == Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_ID].ToSafeString() && r[ColumnStringDeclarations.MAXALT].ToSafeString() == "1");
            // A missing TB_DATAPOINTS row gives false here instead of failing. Either DP_MAXALT or
            // DP_IFR set to "1" is enough for the flight to count as recorded.
            bool isFlightRecorded = Tables.ContainsKey(TableStringDeclarations.TB_DATAPOINTS) && (Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_MAXALT].ToSafeString() == "1" || Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_IFR].ToSafeString() == "1");
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ISFLIGHTINFORMATIONVISIBLE] = isAirUnit && isFlightRecorded;
        }

        /// <summary>
        /// The special equipment of the chart for its multiple selection list: SPEC_EQUIP is stored
        /// comma-separated, the list reads the values delimited.
        /// </summary>
        private string FillMultiEquipment()
        {
            // For example, "O2,MONITOR" becomes "O2", the delimiter and then "MONITOR". An empty
            // SPEC_EQUIP gives an empty list.
            return Tables[TableStringDeclarations.PR_MAIN]["SPEC_EQUIP"].ToSafeString().Replace(",", StringDeclarations.StringDelimiter);
        }

        /// <summary>
        /// The dispatch delay factors are shown when the service records dispatch delays.
        /// </summary>
        private void SetDispatchFactorsVisibility()
        {
            // TB_DATAPOINTS is read by key, so it must be loaded before page group "3" runs. Only
            // the text "1" shows the factors.
            Tables[TableStringDeclarations.PR_FACTORS_DF][PropertyStringDeclarations.ISVISIBLEDISPATCHFACTORS] = Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_PR_DISP_DELAY].ToSafeString() == "1";
        }

        /// <summary>
        /// The turnaround delay factors are shown when the service records turnaround delays.
        /// </summary>
        private void SetTurnaroundFactorsVisibility()
        {
            Tables[TableStringDeclarations.PR_FACTORS_TURF][PropertyStringDeclarations.ISVISIBLETURNAROUNDFACTORS] = Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_PR_TURNAROUND_DELAY].ToSafeString() == "1";
        }

        /// <summary>
        /// Shows the stored role of each of the four crew slots.
        /// </summary>
        private void GetSelectedCrewRole()
        {
            // FirstOrDefault leaves a slot's role null when chartCrewList has no entry with that
            // id. Only the first entry for each id is used.
            Tables[TableStringDeclarations.PR_CREW][PropertyStringDeclarations.SELECTEDCREW1ROLE] = chartCrewList.Where(c => c.Id == 1).Select(c => c.Role).FirstOrDefault();
            Tables[TableStringDeclarations.PR_CREW][PropertyStringDeclarations.SELECTEDCREW2ROLE] = chartCrewList.Where(c => c.Id == 2).Select(c => c.Role).FirstOrDefault();
            Tables[TableStringDeclarations.PR_CREW][PropertyStringDeclarations.SELECTEDCREW3ROLE] = chartCrewList.Where(c => c.Id == 3).Select(c => c.Role).FirstOrDefault();
            Tables[TableStringDeclarations.PR_CREW][PropertyStringDeclarations.SELECTEDCREW4ROLE] = chartCrewList.Where(c => c.Id == 4).Select(c => c.Role).FirstOrDefault();
        }

        /// <summary>
        /// Each crew slot from 1 to 4 maps to its own pair of preceptor and student properties
        /// through SetSelectedCrewPS.
        /// </summary>
        private void GetSelectedCrew1PS()
        {
            SetSelectedCrewPS(1, PropertyStringDeclarations.ISCHECKEDCREW1PRECEPTOR, PropertyStringDeclarations.ISCHECKEDCREW1STUDENT);
        }

        private void GetSelectedCrew2PS()
        {
            SetSelectedCrewPS(2, PropertyStringDeclarations.ISCHECKEDCREW2PRECEPTOR, PropertyStringDeclarations.ISCHECKEDCREW2STUDENT);
        }

        private void GetSelectedCrew3PS()
        {
            SetSelectedCrewPS(3, PropertyStringDeclarations.ISCHECKEDCREW3PRECEPTOR, PropertyStringDeclarations.ISCHECKEDCREW3STUDENT);
        }

        private void GetSelectedCrew4PS()
        {
            SetSelectedCrewPS(4, PropertyStringDeclarations.ISCHECKEDCREW4PRECEPTOR, PropertyStringDeclarations.ISCHECKEDCREW4STUDENT);
        }

        /// <summary>
        /// Checks the preceptor or the student box of a crew slot as its stored level "P" or "S"
        /// says.
        /// </summary>
        private void SetSelectedCrewPS(decimal crewId, string preceptorProperty, string studentProperty)
        {
            // The level is upper-cased before comparing, so "p" checks the preceptor box. Any
            // value other than P or S clears both boxes.
            string level = chartCrewList.Where(c => c.Id == crewId).Select(c => c.PS).FirstOrDefault().ToSafeString().ToUpper();
            Tables[TableStringDeclarations.PR_CREW][preceptorProperty] = level == "P";
            Tables[TableStringDeclarations.PR_CREW][studentProperty] = level == "S";
        }

        /// <summary>
        /// The ids of the chart's emergency department procedures, each followed by the delimiter.
        /// </summary>
        protected abstract string GetAllProcedures();

        /// <summary>
        /// The ids of the chart's hospital procedures, each followed by the delimiter.
        /// </summary>
        protected abstract string GetAllHospitalProcedures();
    }
}
