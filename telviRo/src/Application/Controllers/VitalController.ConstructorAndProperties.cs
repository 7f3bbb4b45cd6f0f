/*
 * Sets up the vitals controller. The constructor stores the injected services and controller
 * factories, gives the audit controller the chart details and loads the chart model for the
 * chart's PRID. CreateUniqueProperties builds the basic vital properties first: it registers named
 * lambdas on the BasicVitalsViewModel that work out field visibility and labels from the
 * TB_DATAPOINTS flags, the patient's age and the time between DOB and DT_DISP. It also writes the
 * current GCS score and MAP into the model. Fields hold procedure-to-view-model names, filter and
 * comment strings, and delegates that compute GCS, MAP and APGAR scores and APGAR field
 * visibility.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.Views.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;
using telviRo.Application.ViewModels;

namespace telviRo.Application.Controllers
{
	public partial class VitalController : BaseController<VitalsViewModel, IVitalsView>
	{
		/// <summary>
		/// Defines the Procedures' properties and the corresponding ViewModel
		/// </summary>
        Dictionary<string, string> ProcedureViewModels = new Dictionary<string, string>
	    {
            {string.Empty, ViewModelsResource.Procedures},
	        {StringDeclarations.HospitalNotify, ViewModelsResource.HospitalNotification},
	        {StringDeclarations.Airway, ViewModelsResource.Airway},
	        {StringDeclarations.Cardiac, ViewModelsResource.Cardiac},
	        {StringDeclarations.Immobilization, ViewModelsResource.Immobilization},
	        {StringDeclarations.InitiateIV, ViewModelsResource.IV},
	        {StringDeclarations.Intubation, ViewModelsResource.Intubation},
	        {StringDeclarations.Labs, ViewModelsResource.Labs},
	        {StringDeclarations.MedicalConsult, ViewModelsResource.MedicalConsult},
	        {StringDeclarations.Medication, ViewModelsResource.Medication},
	        {"Wasted Medication", ViewModelsResource.Medication},
	        {StringDeclarations.Titrate, ViewModelsResource.Titrate},
	        {StringDeclarations.Ventilator, ViewModelsResource.Ventilator},
	        {StringDeclarations.Drain, ViewModelsResource.Drain},
	        {StringDeclarations.Extrication, ViewModelsResource.Extrication},
	        {StringDeclarations.Rescue, ViewModelsResource.Rescue},
	        {StringDeclarations.WoundCare, ViewModelsResource.WoundCare},
            {StringDeclarations.Childbirth, ViewModelsResource.ChildBirth},
	        {StringDeclarations.CriticalCare, ViewModelsResource.CriticalCare},
	        {StringDeclarations.Operations, ViewModelsResource.Operations},
            {StringDeclarations.PertinentNegativeProcedure, ViewModelsResource.PertinentNegativeProcedure},
            {StringDeclarations.PertinentNegativeMedication, ViewModelsResource.PertinentNegativeMedication},
            {StringDeclarations.BloodAdministration, ViewModelsResource.BloodAdministration}
	    };

        /// <summary>
        /// PageClosed
        /// </summary>
        public event EventHandler<EventArgs<VitalController>> PageClosed = delegate { };

        /// <summary>
        /// Only stores dependencies and reads the chart model; no table data is read here, so the
        /// property-building overrides must run after the tables are loaded.
        /// </summary>
        internal VitalController(VitalsViewModel model, Func<TableRow, StandardLayoutController> lazyStandardLayoutController,
                                 IMessageBoxService messageBoxService, IVitalService vitalService, ILookupService lookupService,
                                 IStandardLayoutService standardLayoutService, Func<TableRow[], PainQualityController> lazyPainQualityController,
                                 Func<TableRow[], PainScaleController> lazyPainScaleController,
                                 Func<TableRow[], PediatricTraumaScoreController> lazyPediatricTraumaScoreController,
                                 Func<TableRow, IabpMaintenanceController> lazyIabpMaintenanceController, ChartDetails chartDetails,
                                 AuditController audit, Func<ChartDetails, SedationController> lazyLoadSedationController)
        {
            // chartDetails is assigned first because both the audit assignment and the chart model
            // lookup below read it.
            this.chartDetails = chartDetails;
            Model = model;
            // The title is set on the passed-in model before it is used anywhere else, so it
            // replaces whatever title the caller put there.
            Model.DisplayTitle = "Vitals";
            this.messageBoxService = messageBoxService;
            this.vitalService = vitalService;
            this.LookupService = lookupService;
            this.lazyStandardLayoutController = lazyStandardLayoutController;
            this.lazyLoadPediatricTraumaScoreController = lazyPediatricTraumaScoreController;
            this.lazyIabpMaintenanceController = lazyIabpMaintenanceController;
            this.standardLayoutService = standardLayoutService;
            this.lazyLoadPainQualityController = lazyPainQualityController;
            this.lazyLoadPainScaleController = lazyPainScaleController;
            this.audit = audit;
            // The audit controller is given this controller's chart details so audit entries refer
            // to the same chart.
            this.audit.ChartDetails = this.chartDetails;
            this.lazyLoadSedationController = lazyLoadSedationController;
			// The chart model comes from the shared current context, keyed by the chart's PRID,
			// rather than from the constructor arguments.
			this.Model.ChartModel = FenveVoContext.Current.GetChartModel(this.chartDetails.PRID);
        }

		/// <summary>
		/// Creates the properties.
		/// </summary>
		protected override void CreateProperties()
		{
			// The DP_ASSESSEDBY flag only counts when it converts to exactly 1; a null value
			// converts to 0 and hides the assessed-by user.
			if (Model != null)
                Model.IsAssessedUserVisible = Convert.ToInt32(Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_ASSESSEDBY]) == 1;
		}

        /// <summary>
        /// Creates the unique properties.
        /// </summary>
        protected override void CreateUniqueProperties()
        {
            // Base properties are created before advanced ones, so the basic vitals view model is
            // fully set up first.
            CreateBaseVitalProperties();
            CreateAdvancedVitalProperties();
        }

        #region BASE VITAL PROPERTIES

        /// <summary>
        /// Does nothing when the BasicVitals entry is missing or is not a BasicVitalsViewModel; it
        /// only reads age fields beforehand.
        /// </summary>
        void CreateBaseVitalProperties()
        {
            var basicVitalViewModel = ViewModels[ViewModelsResource.BasicVitals] as BasicVitalsViewModel;
            // A missing PT_MAIN row gives an age of zero, and the age type is then empty, so none
            // of the unit conversions below apply.
            var patientAge = Tables[TableStringDeclarations.PT_MAIN] != null ? Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE].SafeConvert<decimal>() : decimal.Zero;
            double diffTime = 0;
            decimal currentAge = patientAge;
            string ageType = Tables[TableStringDeclarations.PT_MAIN] != null ? Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString() : string.Empty;
            if (basicVitalViewModel != null)
            {
                // diffTime stays 0 unless the dispatch time and the DOB are both present; a zero
                // diffTime never counts as older than 12 years in the PTS/RTS checks.
                if (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.DT_DISP] != null && Tables[TableStringDeclarations.PT_MAIN] != null && Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB] != null)
                {
                    DateTime dtDisp = Tables[TableStringDeclarations.PR_MAIN].Value<DateTime>(ColumnStringDeclarations.DT_DISP);
                    DateTime dob = Convert.ToDateTime(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB]);
                    // For example, a DOB ten years before dispatch gives about 87,660 hours, which
                    // is below the 105,120-hour limit used below.
                    diffTime = dtDisp.Subtract(dob).TotalHours;
                }
                // patientAge is normalised to months here. Hours divide by 720 (30 days of 24
                // hours), days by 30 and years multiply by 12. An age of type "m" is already in
                // months and is left as it is.
                if (ageType == "h")
                {
                    patientAge = Convert.ToInt32(currentAge / 720);
                }
                else if (ageType == "d")
                {
                    // Convert.ToInt32 rounds to the nearest whole month, with halves going to the
                    // even number: 45 days gives 1.5, which becomes 2, and 75 days gives 2.5,
                    // which also becomes 2.
                    patientAge = Convert.ToInt32(currentAge / 30);
                }
                else if (ageType == "y")
                {
                    patientAge = Convert.ToInt32(currentAge * 12);
                }
                // Generic flag test: true only when the table cell converts to 1, so a null or 0
                // flag hides the related control.
                Func<string, string, bool> isDPGCSQUAL = (t, c) =>
                {
                    return Convert.ToInt32(Tables[t][c]) == 1;
                };
                // The GCS age split is at 24 months. A 2-year-old (24 months) gets the below-age
                // controls and a 25-month-old gets the above-age controls, and both are false when
                // the DP_GCS flag is off.
                Func<bool> isDPGCSForBelowAge = () =>
                {
                    return Tables[TableStringDeclarations.TB_DATAPOINTS].Value<decimal>(ColumnStringDeclarations.DP_GCS) == 1 ? patientAge <= 24 : false;
                };
                Func<bool> isDPGCSForAboveAge = () =>
                {
                    return Tables[TableStringDeclarations.TB_DATAPOINTS].Value<decimal>(ColumnStringDeclarations.DP_GCS) == 1 ? patientAge > 24 : false;
                };
                Func<bool> IsGCSPertinentVisible = () =>
                {
                    // The pertinent GCS field needs pertinent negatives to be applied and one of
                    // the age-split GCS flags to be set.
                    if (!Model.IsPRNEGATIVEApplied) return false;
                    if (!isDPGCSForBelowAge() && !isDPGCSForAboveAge()) return false;
                    return true;
                };
                // currentAge is normalised separately to hours so it can be compared with the
                // 12-year limit. For example, 5 years becomes 5 × 365 × 24 = 43,800 hours. An "h"
                // age is already in hours, and an unknown type leaves the raw age value.
                if (ageType == "d")
                {
                    currentAge = Convert.ToInt32(currentAge * 24);
                }
                else if (ageType == "m")
                {
                    currentAge = Convert.ToInt32(((currentAge * 30) * 24));
                }
                else if (ageType == "y")
                {
                    currentAge = Convert.ToInt32(((currentAge * 365) * 24));
                }
                // The lambdas capture patientAge, currentAge and diffTime as variables and read
                // the values they hold after the conversions above, whenever they are invoked.
                Func<bool> IsPTSVisible = () =>
                {
                    if (Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_TRAUMA_SCORE].ToString() == "1")
                    {
                        // 12 × 365 × 24 = 105,120 hours. PTS shows only when both the
                        // dispatch-based age and the recorded age are at most 12 years, and RTS is
                        // exactly the opposite, so with the trauma score flag on, one of the two
                        // is always shown.
                        if (diffTime > 12 * 365 * 24 || currentAge > 12 * 365 * 24)
                            return false;
                        else
                            return true;
                    }
                    return false;
                };
                Func<bool> IsKeyBoardVisible = () =>
                {
                    // Reads the PTS and RTS values back from the registered properties rather than
                    // recomputing them, so those properties have to be registered before this is
                    // invoked.
                    if (Convert.ToBoolean(basicVitalViewModel.Properties[PropertyStringDeclarations.IsPTSVisible])) return true;
                    if (Convert.ToBoolean(basicVitalViewModel.Properties[PropertyStringDeclarations.IsRTSVisible])) return true;
                    return false;
                };
                Func<bool> IsRTSVisible = () =>
                {
                    if (Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_TRAUMA_SCORE].ToString() == "1")
                    {
                        if (diffTime > 12 * 365 * 24 || currentAge > 12 * 365 * 24)
                            return true;
                        else
                            return false;
                    }
                    return false;
                };
                Func<bool> IsPERTINENTRTSVisible = () =>
                {
                    return Model.IsPRNEGATIVEApplied && Convert.ToBoolean(basicVitalViewModel.Properties[PropertyStringDeclarations.IsRTSVisible]);
                };
                // PTS takes priority when choosing the label, and the label is empty when the
                // trauma score flag is off and neither score is shown.
                Func<string> PTSLabelText = () =>
                {
                    string lbl;
                    if (Convert.ToBoolean(basicVitalViewModel.Properties[PropertyStringDeclarations.IsPTSVisible]))
                        lbl = "PTS:";
                    else if (Convert.ToBoolean(basicVitalViewModel.Properties[PropertyStringDeclarations.IsRTSVisible]))
                        lbl = "RTS:";
                    else
                        lbl = string.Empty;

                    return lbl;
                };
                Func<string> SATLabelText = () =>
                {
                    return Convert.ToString(Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_OXYGEN_SAT_LABEL]);
                };

				// Each property is bound to a lambda, not a value, so visibility is worked out
				// from Tables each time the delegate is invoked, not once when it is registered.
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsMethodVisible, () => isDPGCSQUAL(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_BP_METHOD));
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsMapVisible, () => isDPGCSQUAL(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_MAP));
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsGCSControlsVisible, () => isDPGCSQUAL(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_GCS));
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsGCSEAboveAgeControlsVisible, () => isDPGCSForAboveAge());
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsGCSEBelowAgeControlsVisible, () => isDPGCSForBelowAge());
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsGCSPertinentVisible, () => IsGCSPertinentVisible());
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsGCSMAboveAgeControlsVisible, () => isDPGCSForAboveAge());
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsGCSMBelowAgeControlsVisible, () => isDPGCSForBelowAge());
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsGCSVAboveAgeControlsVisible, () => isDPGCSForAboveAge());
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsGCSVBelowAgeControlsVisible, () => isDPGCSForBelowAge());
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsPTSVisible, () => IsPTSVisible());
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsRTSVisible, () => IsRTSVisible());
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsPERTINENTRTSVisible, () => IsPERTINENTRTSVisible());
				// The pertinent GCS controls follow the plain DP_GCS flag but only while pertinent
				// negatives are applied.
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsPERTINENTGCSControlsVisible, () => Model.IsPRNEGATIVEApplied ? isDPGCSQUAL(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_GCS) : false);
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsPTSLabelVisible, () => isDPGCSQUAL(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_TRAUMA_SCORE));
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.PTSLabelText, () => PTSLabelText());
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.SATLabelText, () => SATLabelText());
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsQualifierVisible, () => isDPGCSQUAL(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_GCS_QUAL));
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsPainVisible, () => isDPGCSQUAL(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_PAIN));
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsPainQualityVisible, () => isDPGCSQUAL(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_PAIN_QUALITY));
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsGlucoseVisible, () => isDPGCSQUAL(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_VS_GLU));
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsKeyBoardVisible, () => IsKeyBoardVisible());
				// Pain scale visibility runs a lookup query every time this delegate is invoked.
				basicVitalViewModel.Properties.Property(PropertyStringDeclarations.IsVisiblePainScale, () => GetPainScaleVisibility());

                // Stores the GCS score computed from the current E, V and M values in the model's
                // PR_VITALS row; the score is null unless all three are non-zero numbers.
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VITALS).SetValue<decimal?>(ColumnStringDeclarations.GCS_SCORE, calculateGCSScore(Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_E], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_V], Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.GCS_M]));
                // MAP is copied as stored in PR_VITALS, not recalculated here.
                basicVitalViewModel.MAP = Tables[TableStringDeclarations.PR_VITALS][StringDeclarations.MAP].ToSafeString();
            }
        }        

        /// <summary>
        /// Checks whether painscale Lookup has values, then returns true.
        /// </summary>
        /// <returns>boolean</returns>
        private bool GetPainScaleVisibility()
        {
            // Runs the CMDFAC_PAIN lookup with no parameters; any returned row makes the pain
            // scale visible.
            if (vitalService.GetDataTable("CMDFAC_PAIN", new Dictionary<string, object>()).Rows.Count > 0) return true;
            return false;
        }

        #endregion

        #region ADVANCE VITAL PROPERTIES

        /// <summary>
        /// The default is an empty action, so the delegate can be invoked before anything is
        /// assigned to it without a null check.
        /// </summary>
        internal Action<TableRow> UpdatePrMainFromAdvanceVital = (tableRow) => { };

        /// <summary>
        /// Starts empty and is not set anywhere in this code.
        /// </summary>
        string selectedProcedureName = string.Empty; 

        string filterECGMethods = string.Empty;

        string filterQualifiers = string.Empty;

        string filterRhythms = string.Empty;

        string painQualityComment = string.Empty;

        string painScaleComment = string.Empty;

        /// <summary>
        /// Determines whether the APGAR fields are shown.
        /// </summary>
        Func<object, object, object, object, object, bool> showApgarFields = (referenceValue, dateValue, timeValue, ageTypeValue, ageValue) =>
        {
            Func<object, DateTime?> toDate = value =>
            {
                DateTime? date = null;
                // An empty or null value gives a null date instead of throwing, so missing inputs
                // simply skip the checks that need them.
                if (!string.IsNullOrEmpty(value.ToSafeString()))
                    date = Convert.ToDateTime(value);
                return date;
            };
            DateTime? referenceDate = toDate(referenceValue);
            DateTime? date1 = toDate(dateValue);
            DateTime? time = toDate(timeValue);
            decimal age;
            string ageType = ageTypeValue.ToSafeString();
            // An age that does not parse stays 0, so an "H" age type with an unreadable age counts
            // as at most 1 hour.
            decimal.TryParse(ageValue.ToSafeString(), out age);
            if (date1.HasValue && time.HasValue && referenceDate.HasValue)
            {
                // Takes the day from the date value and the hour, minute and second from the time
                // value.
                DateTime combined = new DateTime(date1.Value.Year, date1.Value.Month, date1.Value.Day, time.Value.Hour, time.Value.Minute, time.Value.Second);
                if (referenceDate.Value.Subtract(combined).TotalHours <= 1)
                    return true;
            }
            if (ageType != null && ageType.ToUpper() == "H" && age <= 1)
                return true;
            if (date1.HasValue && referenceDate.HasValue)
            {
                // The date value's own time part is used here. For example, a date of today at
                // 00:00 with a reference of today at 10:00 gives 10 hours (true), and a date of
                // the day before gives 34 hours (false).
                double hours = referenceDate.Value.Subtract(date1.Value).TotalHours;
                if (hours <= 25 && hours > 0)
                    return true;
            }
            return false;
        };

        /// <summary>
        /// Calculates the GCS score
        /// </summary>
        Func<object, object, object, decimal?> calculateGCSScore = (eye, verbal, motor) =>
        {
            int eyeScore = 0;
            int verbalScore = 0;
            int motorScore = 0;
            int.TryParse(eye.ToSafeString(), out eyeScore);
            int.TryParse(verbal.ToSafeString(), out verbalScore);
            int.TryParse(motor.ToSafeString(), out motorScore);
            if (eyeScore != 0 && verbalScore != 0 && motorScore != 0)
            {
                if (!string.IsNullOrEmpty(eye.ToSafeString()) || !string.IsNullOrEmpty(verbal.ToSafeString()) || !string.IsNullOrEmpty(motor.ToSafeString()))
                    return ((object)(eyeScore + verbalScore + motorScore)).GetNullableDecimal();
            }
            return null;
        };

        /// <summary>
        /// Calculates the MAP
        /// </summary>
        Func<object, object, string> calculateMAP = (systolic, diastolic) =>
        {
            if (!string.IsNullOrEmpty(Convert.ToString(systolic)) && !string.IsNullOrEmpty(Convert.ToString(diastolic)) && diastolic.ToSafeString().IsNumeric())
            {
                int systolicValue;
                int.TryParse(systolic.ToSafeString(), out systolicValue);
                int diastolicValue;
                int.TryParse(diastolic.ToSafeString(), out diastolicValue);
                // Integer division truncates the result: 120/80 gives (120 + 160) / 3 = 93.
                return ((object)((1 * systolicValue + 2 * diastolicValue) / 3)).ToSafeString();
            }
            return string.Empty;
        };

        /// <summary>
        /// Calculates the APGAR score
        /// </summary>
        Func<object, object, object, object, object, decimal?> calculateAPGARScore = (t1, t2, t3, t4, t5) =>
        {
            return t1.SafeConvert<decimal>() + t2.SafeConvert<decimal>() + t3.SafeConvert<decimal>() + t4.SafeConvert<decimal>() + t5.SafeConvert<decimal>();
        };

        List<string> properties = new List<string>();

        #endregion
    }
}
