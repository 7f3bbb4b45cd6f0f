/*
 * Registers computed properties on the advanced vitals view model so the view can bind visibility
 * flags, captions and temperature limits to cells of the controller's Tables. Local lambdas turn a
 * table and column cell into a bool, a caption or a nullable decimal. Each registered getter is a
 * lambda, so it reads Tables when the property is evaluated, not when it is registered. If the
 * AdvancedVitals entry is not an AdvancedVitalsViewModel, no properties are registered.
 */
using System;
using telviRo.Framework.Dynamic.Models;
using telviRo.Application.Views.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data;

namespace telviRo.Application.Controllers
{
    public partial class VitalController : BaseController<VitalsViewModel, IVitalsView>
    {
        private void CreateAdvancedVitalProperties()
        {
            // The as cast gives null for a different type, and the null check below then skips
            // every registration.
            var advancedVitalViewModel = ViewModels[ViewModelsResource.AdvancedVitals] as AdvancedVitalsViewModel;

            // Convert.ToInt32 turns a null cell into 0, so a missing flag reads as hidden;
            // non-numeric text throws instead.
            Func<string, string, Boolean> isControlVisible = (t, c) => Convert.ToInt32(Tables[t][c]) == 1;
            // A non-empty caption gets a trailing colon, for example "Rate" becomes "Rate:", while
            // empty text stays empty, so no bare colon is shown.
            Func<string, string, string> getCaptionForLableControl = (t, c) => !String.IsNullOrEmpty(Tables[t][c].ToSafeString()) ? Tables[t][c].ToSafeString() + ":" : String.Empty;
            Func<string, string, string> getCaptionForControl = (t, c) => Tables[t][c].ToSafeString();

            // One column code drives three controls: 1 shows the custom vitals and the text box, 2
            // shows the label and the text box, and any other value shows none of them.
            Func<string, string, Boolean> isCustomVitalLablelVisible = (t, c) => Convert.ToInt32(Tables[t][c]) == 2;
            Func<string, string, Boolean> isCustomVitalVisible = (t, c) => Convert.ToInt32(Tables[t][c]) == 1;
            Func<string, string, Boolean> isCustomVitalTextBoxVisible = (t, c) => Convert.ToInt32(Tables[t][c]) == 1 || Convert.ToInt32(Tables[t][c]) == 2;

            // Empty text maps to null rather than zero, so a blank cell is not mistaken for a
            // value; non-numeric text makes Convert.ToDecimal throw.
            Func<object, Decimal?> getDecimal = (t1) =>
            {
                Decimal? value = null;
                if (!String.IsNullOrEmpty(t1.ToSafeString()))
                {
                    value = Convert.ToDecimal(t1);
                }
                return value;
            };

            // While the hide-by-staff flag is off, the control is always shown; while it is on,
            // only a staff value above 2 shows it, for example 3 gives true and 2 or blank gives
            // false.
            Func<object, Boolean> isEtco2Visible = (t1) =>
            {
                Int32 dp_hide = 2;
                if (isControlVisible(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_HIDE_FIELDS_BY_STAFF))
                {
                    var value = getDecimal(t1);
                    if (value != null && value > dp_hide)
                        return true;
                    else
                        return false;
                }
                return true;
            };

            // "F" gives a range of -25 to 120; every other unit, including "C", gives 0 to 50.
            Func<string, string, decimal> getMaxRangeForTemp = (t, t1) => Tables[t][t1].ToSafeString() == "F" ? 120 : 50;
            Func<string, string, decimal> getMinRangeForTemp = (t, t1) => Tables[t][t1].ToSafeString() == "F" ? -25 : 0;

            // Only a null unit is replaced with "C"; an empty string is left as is, and the range
            // lambdas still treat it as Celsius.
            if (Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_TEMP_DEGREES] == null)
                Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_TEMP_DEGREES] = "C";

            if (advancedVitalViewModel != null)
            {

                // The Apgar flag is computed from five cells taken from the main, patient and
                // neonatal tables, and all of them are read again on each evaluation.
                advancedVitalViewModel.Properties.Property<Boolean>("IsApgarVisible", () => showApgarFields(
                    Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.DT_DISP],
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB],
                    Tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.BIRTHTIME],
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE],
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE]
                ));

                // This getter reads IsApgarVisible through the property bag, so IsApgarVisible
                // must already be registered when this getter runs.
                advancedVitalViewModel.Properties.Property<Boolean>("IsPertinentApgarVisible", () => Model.IsPRNEGATIVEApplied && Convert.ToBoolean(advancedVitalViewModel.Properties["IsApgarVisible"]));

                advancedVitalViewModel.Properties.Property<Boolean>("IsTempControlsVisible", () => isControlVisible(TableStringDeclarations.TB_DATAPOINTS, "DP_VS_PG8TEMP"));

                advancedVitalViewModel.Properties.Property<Boolean>("IsStrokeScaleVisible", () => isControlVisible(TableStringDeclarations.TB_DATAPOINTS, "DP_VS_STROKESCALE"));

                advancedVitalViewModel.Properties.Property<Boolean>("IsSpcoVisible", () => isControlVisible(TableStringDeclarations.TB_DATAPOINTS, "DP_VS_SPCO"));

                advancedVitalViewModel.Properties.Property<Boolean>("IsSpMetVisible", () => isControlVisible(TableStringDeclarations.TB_DATAPOINTS, "DP_VS_SPMET"));

                advancedVitalViewModel.Properties.Property<Boolean>("IsLocVisible", () => isControlVisible(TableStringDeclarations.TB_DATAPOINTS, "DP_VS_LEVELCON"));

                advancedVitalViewModel.Properties.Property<Boolean>("IsThrombolyticVisible", () => isControlVisible(TableStringDeclarations.TB_DATAPOINTS, "DP_VS_THROM"));

                advancedVitalViewModel.Properties.Property<Boolean>("IsCustomVitalVisible", () => isCustomVitalVisible(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_CUSTOMVITALS));

                advancedVitalViewModel.Properties.Property<Boolean>("IsCustomVitalLabelVisible", () => isCustomVitalLablelVisible(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_CUSTOMVITALS));

                advancedVitalViewModel.Properties.Property<Boolean>("IsCustomVitalTextBoxVisible", () => isCustomVitalTextBoxVisible(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_CUSTOMVITALS));

                advancedVitalViewModel.Properties.Property<Boolean>("IsEtco2Visible", () => isEtco2Visible(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_STAFF]));

                // The empty setter discards any value the view writes back, so the caption always
                // comes from the tables.
                advancedVitalViewModel.Properties.Property<String>("CustomVital1LableCaption", () => getCaptionForLableControl(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_OPT1_NAME), (s) => { });

                advancedVitalViewModel.Properties.Property<String>("CustomVital2LableCaption", () => getCaptionForLableControl(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_OPT2_NAME), (s) => { });

                advancedVitalViewModel.Properties.Property<String>("CustomVital1TextCaption", () => getCaptionForControl(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.VS_OPT1_LABEL), (s) => { });

                advancedVitalViewModel.Properties.Property<String>("CustomVital2TextCaption", () => getCaptionForControl(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.VS_OPT2_LABEL), (s) => { });

                // The temperature limits change when VS_TEMP_DEGREES changes; the view cannot
                // overwrite them because their setters do nothing.
                advancedVitalViewModel.Properties.Property<decimal>("TEMPMAXVALUE", () => getMaxRangeForTemp(TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.VS_TEMP_DEGREES), (s) => { });

                advancedVitalViewModel.Properties.Property<decimal>("TEMPMINVALUE", () => getMinRangeForTemp(TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.VS_TEMP_DEGREES), (s) => { });

                // Unlike the other visibility flags, this one is registered with a setter, and
                // that setter ignores the value it receives.
                advancedVitalViewModel.Properties.Property<Boolean>("IsSedationVisible", () => isControlVisible(TableStringDeclarations.TB_DATAPOINTS, "DP_SEDATION"), (s) => { });
            }
        }
    }
}
