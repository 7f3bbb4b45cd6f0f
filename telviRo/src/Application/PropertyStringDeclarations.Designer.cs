#pragma warning disable 1591

namespace telviRo.Application {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PropertyStringDeclarations {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PropertyStringDeclarations() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("telviRo.Application.PropertyStringDeclarations", typeof(PropertyStringDeclarations).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ACCESSVALUE {
            get {
                return ResourceManager.GetString("ACCESSVALUE", resourceCulture);
            }
        }
        
        internal static string ACNROLLVALUE {
            get {
                return ResourceManager.GetString("ACNROLLVALUE", resourceCulture);
            }
        }
        
        internal static string ACTIVEVALUE {
            get {
                return ResourceManager.GetString("ACTIVEVALUE", resourceCulture);
            }
        }
        
        internal static string ACTIVITYVALUE {
            get {
                return ResourceManager.GetString("ACTIVITYVALUE", resourceCulture);
            }
        }
        
        internal static string AIRBAGDEPLOYEDVALUE {
            get {
                return ResourceManager.GetString("AIRBAGDEPLOYEDVALUE", resourceCulture);
            }
        }
        
        internal static string ALCOHOL {
            get {
                return ResourceManager.GetString("ALCOHOL", resourceCulture);
            }
        }
        
        internal static string ALL_DIAGNOSIS_VALUE {
            get {
                return ResourceManager.GetString("ALL_DIAGNOSIS_VALUE", resourceCulture);
            }
        }
        
        internal static string ALSASSESSMENTVALUE {
            get {
                return ResourceManager.GetString("ALSASSESSMENTVALUE", resourceCulture);
            }
        }
        
        internal static string ANATOMICLOCVALUE {
            get {
                return ResourceManager.GetString("ANATOMICLOCVALUE", resourceCulture);
            }
        }
        
        internal static string APPEARANCEVALUE {
            get {
                return ResourceManager.GetString("APPEARANCEVALUE", resourceCulture);
            }
        }
        
        internal static string ATTACHMENTCATEGORYVALUE {
            get {
                return ResourceManager.GetString("ATTACHMENTCATEGORYVALUE", resourceCulture);
            }
        }
        
        internal static string BILLPAYORSVALUE {
            get {
                return ResourceManager.GetString("BILLPAYORSVALUE", resourceCulture);
            }
        }
        
        internal static string BLOODY_SHOWVALUE {
            get {
                return ResourceManager.GetString("BLOODY_SHOWVALUE", resourceCulture);
            }
        }
        
        internal static string CHEST_SUCTION_LVALUE {
            get {
                return ResourceManager.GetString("CHEST_SUCTION_LVALUE", resourceCulture);
            }
        }
        
        internal static string CHEST_SUCTION_RVALUE {
            get {
                return ResourceManager.GetString("CHEST_SUCTION_RVALUE", resourceCulture);
            }
        }
        
        internal static string CITYVALUE {
            get {
                return ResourceManager.GetString("CITYVALUE", resourceCulture);
            }
        }
        
        internal static string COLOSTOMYVALUE {
            get {
                return ResourceManager.GetString("COLOSTOMYVALUE", resourceCulture);
            }
        }
        
        internal static string COMPLAINTDURUNITVALUE {
            get {
                return ResourceManager.GetString("COMPLAINTDURUNITVALUE", resourceCulture);
            }
        }
        
        internal static string CONSENTVALUE {
            get {
                return ResourceManager.GetString("CONSENTVALUE", resourceCulture);
            }
        }
        
        internal static string CRITICALACTIONSTAFFVALUE {
            get {
                return ResourceManager.GetString("CRITICALACTIONSTAFFVALUE", resourceCulture);
            }
        }
        
        internal static string CRITICALACTIONVALUE {
            get {
                return ResourceManager.GetString("CRITICALACTIONVALUE", resourceCulture);
            }
        }
        
        internal static string CSFCOLORVALUE {
            get {
                return ResourceManager.GetString("CSFCOLORVALUE", resourceCulture);
            }
        }
        
        internal static string DELIVERYPRESENTATIONVALUE {
            get {
                return ResourceManager.GetString("DELIVERYPRESENTATIONVALUE", resourceCulture);
            }
        }
        
        internal static string DELTAFORCEVALUE {
            get {
                return ResourceManager.GetString("DELTAFORCEVALUE", resourceCulture);
            }
        }
        
        internal static string DESIGVALUE {
            get {
                return ResourceManager.GetString("DESIGVALUE", resourceCulture);
            }
        }
        
        internal static string DESTBASISVALUE {
            get {
                return ResourceManager.GetString("DESTBASISVALUE", resourceCulture);
            }
        }
        
        internal static string DESTGRIDRECVALUE {
            get {
                return ResourceManager.GetString("DESTGRIDRECVALUE", resourceCulture);
            }
        }
        
        internal static string DIGNOSISVALUE {
            get {
                return ResourceManager.GetString("DIGNOSISVALUE", resourceCulture);
            }
        }
        
        internal static string DISASTERVALUE {
            get {
                return ResourceManager.GetString("DISASTERVALUE", resourceCulture);
            }
        }
        
        internal static string DISPATCHIDLABEL {
            get {
                return ResourceManager.GetString("DISPATCHIDLABEL", resourceCulture);
            }
        }
        
        internal static string DNRVALUE {
            get {
                return ResourceManager.GetString("DNRVALUE", resourceCulture);
            }
        }
        
        internal static string DOBVALUE {
            get {
                return ResourceManager.GetString("DOBVALUE", resourceCulture);
            }
        }
        
        internal static string DOSEUNITVALUE {
            get {
                return ResourceManager.GetString("DOSEUNITVALUE", resourceCulture);
            }
        }
        
        internal static string DRIP {
            get {
                return ResourceManager.GetString("DRIP", resourceCulture);
            }
        }
        
        internal static string DURATIONOFCOMPLAINTSECUNITSVALUE {
            get {
                return ResourceManager.GetString("DURATIONOFCOMPLAINTSECUNITSVALUE", resourceCulture);
            }
        }
        
        internal static string DURATIONOFCOMPLAINTVALUE {
            get {
                return ResourceManager.GetString("DURATIONOFCOMPLAINTVALUE", resourceCulture);
            }
        }
        
        internal static string ECGTYPEVALUE {
            get {
                return ResourceManager.GetString("ECGTYPEVALUE", resourceCulture);
            }
        }
        
        internal static string EDINJURYVALUE {
            get {
                return ResourceManager.GetString("EDINJURYVALUE", resourceCulture);
            }
        }
        
        internal static string EMAILTYPEVALUE {
            get {
                return ResourceManager.GetString("EMAILTYPEVALUE", resourceCulture);
            }
        }
        
        internal static string EMERDIAGNOSISVALUE {
            get {
                return ResourceManager.GetString("EMERDIAGNOSISVALUE", resourceCulture);
            }
        }
        
        internal static string EMERDISPOVALUE {
            get {
                return ResourceManager.GetString("EMERDISPOVALUE", resourceCulture);
            }
        }
        
        internal static string EMPLOYMENTCOUNTRYVALUE {
            get {
                return ResourceManager.GetString("EMPLOYMENTCOUNTRYVALUE", resourceCulture);
            }
        }
        
        internal static string EXAM_VALUE_IDVALUE {
            get {
                return ResourceManager.GetString("EXAM_VALUE_IDVALUE", resourceCulture);
            }
        }
        
        internal static string EXPOSUREVALUE {
            get {
                return ResourceManager.GetString("EXPOSUREVALUE", resourceCulture);
            }
        }
        
        internal static string EXTERNALREPORTTYPEVALUE {
            get {
                return ResourceManager.GetString("EXTERNALREPORTTYPEVALUE", resourceCulture);
            }
        }
        
        internal static string FIRSTONSCENEVALUE {
            get {
                return ResourceManager.GetString("FIRSTONSCENEVALUE", resourceCulture);
            }
        }
        
        internal static string FNAMENGVALUE {
            get {
                return ResourceManager.GetString("FNAMENGVALUE", resourceCulture);
            }
        }
        
        internal static string FORMSVALUE {
            get {
                return ResourceManager.GetString("FORMSVALUE", resourceCulture);
            }
        }
        
        internal static string GCSEYEENABLED {
            get {
                return ResourceManager.GetString("GCSEYEENABLED", resourceCulture);
            }
        }
        
        internal static string GCSMENABLED {
            get {
                return ResourceManager.GetString("GCSMENABLED", resourceCulture);
            }
        }
        
        internal static string GCSVENABLED {
            get {
                return ResourceManager.GetString("GCSVENABLED", resourceCulture);
            }
        }
        
        internal static string GESTATIONALAGEVALUE {
            get {
                return ResourceManager.GetString("GESTATIONALAGEVALUE", resourceCulture);
            }
        }
        
        internal static string GESTATIONALDAYSVALUE {
            get {
                return ResourceManager.GetString("GESTATIONALDAYSVALUE", resourceCulture);
            }
        }
        
        internal static string GRIDBOXTABLE {
            get {
                return ResourceManager.GetString("GRIDBOXTABLE", resourceCulture);
            }
        }
        
        internal static string HEIGHTUNITVALUE {
            get {
                return ResourceManager.GetString("HEIGHTUNITVALUE", resourceCulture);
            }
        }
        
        internal static string HEMATURIAVALUE {
            get {
                return ResourceManager.GetString("HEMATURIAVALUE", resourceCulture);
            }
        }
        
        internal static string HIGHLIGHT_PAIN {
            get {
                return ResourceManager.GetString("HIGHLIGHT_PAIN", resourceCulture);
            }
        }
        
        internal static string HIGHPROBVALUE {
            get {
                return ResourceManager.GetString("HIGHPROBVALUE", resourceCulture);
            }
        }
        
        internal static string HOSPDIAGNOSISVALUE {
            get {
                return ResourceManager.GetString("HOSPDIAGNOSISVALUE", resourceCulture);
            }
        }
        
        internal static string HOSPDISPOVALUE {
            get {
                return ResourceManager.GetString("HOSPDISPOVALUE", resourceCulture);
            }
        }
        
        internal static string HOSPITALCITYREFVALUE {
            get {
                return ResourceManager.GetString("HOSPITALCITYREFVALUE", resourceCulture);
            }
        }
        
        internal static string HOSPITALCOUNTYREFVALUE {
            get {
                return ResourceManager.GetString("HOSPITALCOUNTYREFVALUE", resourceCulture);
            }
        }
        
        internal static string HOSPITALLOCATIONREFVALUE {
            get {
                return ResourceManager.GetString("HOSPITALLOCATIONREFVALUE", resourceCulture);
            }
        }
        
        internal static string HOSPITALSTATEREFVALUE {
            get {
                return ResourceManager.GetString("HOSPITALSTATEREFVALUE", resourceCulture);
            }
        }
        
        internal static string HOSPITALUNITVALUE {
            get {
                return ResourceManager.GetString("HOSPITALUNITVALUE", resourceCulture);
            }
        }
        
        internal static string HOSPOUTCOMEVALUE {
            get {
                return ResourceManager.GetString("HOSPOUTCOMEVALUE", resourceCulture);
            }
        }
        
        internal static string HOSPPROCVALUE {
            get {
                return ResourceManager.GetString("HOSPPROCVALUE", resourceCulture);
            }
        }
        
        internal static string HOSPUPDATEVALUE {
            get {
                return ResourceManager.GetString("HOSPUPDATEVALUE", resourceCulture);
            }
        }
        
        internal static string HRECGPSE {
            get {
                return ResourceManager.GetString("HRECGPSE", resourceCulture);
            }
        }
        
        internal static string HRECGPSN {
            get {
                return ResourceManager.GetString("HRECGPSN", resourceCulture);
            }
        }
        
        internal static string HREFGPSE {
            get {
                return ResourceManager.GetString("HREFGPSE", resourceCulture);
            }
        }
        
        internal static string HREFGPSN {
            get {
                return ResourceManager.GetString("HREFGPSN", resourceCulture);
            }
        }
        
        internal static string ILEOSTOMYVALUE {
            get {
                return ResourceManager.GetString("ILEOSTOMYVALUE", resourceCulture);
            }
        }
        
        internal static string ILRESVALUE {
            get {
                return ResourceManager.GetString("ILRESVALUE", resourceCulture);
            }
        }
        
        internal static string IMMUNIZATIONSTATUSVALUE {
            get {
                return ResourceManager.GetString("IMMUNIZATIONSTATUSVALUE", resourceCulture);
            }
        }
        
        internal static string IMMUNIZATIONTYPEVALUE {
            get {
                return ResourceManager.GetString("IMMUNIZATIONTYPEVALUE", resourceCulture);
            }
        }
        
        internal static string IMPLIEDREASONVALUE {
            get {
                return ResourceManager.GetString("IMPLIEDREASONVALUE", resourceCulture);
            }
        }
        
        internal static string INDUSTRYVALUE {
            get {
                return ResourceManager.GetString("INDUSTRYVALUE", resourceCulture);
            }
        }
        
        internal static string INSTRUCTIONVALUE {
            get {
                return ResourceManager.GetString("INSTRUCTIONVALUE", resourceCulture);
            }
        }
        
        internal static string INSUREDVALUE {
            get {
                return ResourceManager.GetString("INSUREDVALUE", resourceCulture);
            }
        }
        
        internal static string INTERVALVALUE {
            get {
                return ResourceManager.GetString("INTERVALVALUE", resourceCulture);
            }
        }
        
        internal static string IRRITABILITYVALUE {
            get {
                return ResourceManager.GetString("IRRITABILITYVALUE", resourceCulture);
            }
        }
        
        internal static string ISALSINITIATEDUNKNOWN {
            get {
                return ResourceManager.GetString("ISALSINITIATEDUNKNOWN", resourceCulture);
            }
        }
        
        internal static string ISCHECKEDCREW1PRECEPTOR {
            get {
                return ResourceManager.GetString("ISCHECKEDCREW1PRECEPTOR", resourceCulture);
            }
        }
        
        internal static string ISCHECKEDCREW1STUDENT {
            get {
                return ResourceManager.GetString("ISCHECKEDCREW1STUDENT", resourceCulture);
            }
        }
        
        internal static string ISCHECKEDCREW2PRECEPTOR {
            get {
                return ResourceManager.GetString("ISCHECKEDCREW2PRECEPTOR", resourceCulture);
            }
        }
        
        internal static string ISCHECKEDCREW2STUDENT {
            get {
                return ResourceManager.GetString("ISCHECKEDCREW2STUDENT", resourceCulture);
            }
        }
        
        internal static string ISCHECKEDCREW3PRECEPTOR {
            get {
                return ResourceManager.GetString("ISCHECKEDCREW3PRECEPTOR", resourceCulture);
            }
        }
        
        internal static string ISCHECKEDCREW3STUDENT {
            get {
                return ResourceManager.GetString("ISCHECKEDCREW3STUDENT", resourceCulture);
            }
        }
        
        internal static string ISCHECKEDCREW4PRECEPTOR {
            get {
                return ResourceManager.GetString("ISCHECKEDCREW4PRECEPTOR", resourceCulture);
            }
        }
        
        internal static string ISCHECKEDCREW4STUDENT {
            get {
                return ResourceManager.GetString("ISCHECKEDCREW4STUDENT", resourceCulture);
            }
        }
        
        internal static string ISCIRCULATIONRETURNEDUNKNOWN {
            get {
                return ResourceManager.GetString("ISCIRCULATIONRETURNEDUNKNOWN", resourceCulture);
            }
        }
        
        internal static string IsColdPackChecked {
            get {
                return ResourceManager.GetString("IsColdPackChecked", resourceCulture);
            }
        }
        
        internal static string IsCompleteChecked {
            get {
                return ResourceManager.GetString("IsCompleteChecked", resourceCulture);
            }
        }
        
        internal static string ISCPRDISCONTINUEDUNKNOWN {
            get {
                return ResourceManager.GetString("ISCPRDISCONTINUEDUNKNOWN", resourceCulture);
            }
        }
        
        internal static string ISCPRSTARTEDUNKNOWN {
            get {
                return ResourceManager.GetString("ISCPRSTARTEDUNKNOWN", resourceCulture);
            }
        }
        
        internal static string IsCriticalActionStaffVisible {
            get {
                return ResourceManager.GetString("IsCriticalActionStaffVisible", resourceCulture);
            }
        }
        
        internal static string IsCriticalActionVisible {
            get {
                return ResourceManager.GetString("IsCriticalActionVisible", resourceCulture);
            }
        }
        
        internal static string ISCUSTOMBASEFREEVISIBLE {
            get {
                return ResourceManager.GetString("ISCUSTOMBASEFREEVISIBLE", resourceCulture);
            }
        }
        
        internal static string IsDirectPressureChecked {
            get {
                return ResourceManager.GetString("IsDirectPressureChecked", resourceCulture);
            }
        }
        
        internal static string ISENABLENYLOCCODE {
            get {
                return ResourceManager.GetString("ISENABLENYLOCCODE", resourceCulture);
            }
        }
        
        internal static string IsEnvironmentControlsChecked {
            get {
                return ResourceManager.GetString("IsEnvironmentControlsChecked", resourceCulture);
            }
        }
        
        internal static string IsEscarotomyChecked {
            get {
                return ResourceManager.GetString("IsEscarotomyChecked", resourceCulture);
            }
        }
        
        internal static string ISFIREINCIDENTVISIBLE {
            get {
                return ResourceManager.GetString("ISFIREINCIDENTVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISFIRSTDEFIBUNKNOWN {
            get {
                return ResourceManager.GetString("ISFIRSTDEFIBUNKNOWN", resourceCulture);
            }
        }
        
        internal static string IsFishboneVisible {
            get {
                return ResourceManager.GetString("IsFishboneVisible", resourceCulture);
            }
        }
        
        internal static string ISFLIGHTINFORMATIONVISIBLE {
            get {
                return ResourceManager.GetString("ISFLIGHTINFORMATIONVISIBLE", resourceCulture);
            }
        }
        
        internal static string IsGCSControlsVisible {
            get {
                return ResourceManager.GetString("IsGCSControlsVisible", resourceCulture);
            }
        }
        
        internal static string IsGCSEAboveAgeControlsVisible {
            get {
                return ResourceManager.GetString("IsGCSEAboveAgeControlsVisible", resourceCulture);
            }
        }
        
        internal static string IsGCSEBelowAgeControlsVisible {
            get {
                return ResourceManager.GetString("IsGCSEBelowAgeControlsVisible", resourceCulture);
            }
        }
        
        internal static string IsGCSMAboveAgeControlsVisible {
            get {
                return ResourceManager.GetString("IsGCSMAboveAgeControlsVisible", resourceCulture);
            }
        }
        
        internal static string IsGCSMBelowAgeControlsVisible {
            get {
                return ResourceManager.GetString("IsGCSMBelowAgeControlsVisible", resourceCulture);
            }
        }
        
        internal static string IsGCSPertinentVisible {
            get {
                return ResourceManager.GetString("IsGCSPertinentVisible", resourceCulture);
            }
        }
        
        internal static string IsGCSVAboveAgeControlsVisible {
            get {
                return ResourceManager.GetString("IsGCSVAboveAgeControlsVisible", resourceCulture);
            }
        }
        
        internal static string IsGCSVBelowAgeControlsVisible {
            get {
                return ResourceManager.GetString("IsGCSVBelowAgeControlsVisible", resourceCulture);
            }
        }
        
        internal static string IsGlucoseVisible {
            get {
                return ResourceManager.GetString("IsGlucoseVisible", resourceCulture);
            }
        }
        
        internal static string IsHearingPrecautionsChecked {
            get {
                return ResourceManager.GetString("IsHearingPrecautionsChecked", resourceCulture);
            }
        }
        
        internal static string IsHemostaticChecked {
            get {
                return ResourceManager.GetString("IsHemostaticChecked", resourceCulture);
            }
        }
        
        internal static string IsHotPackChecked {
            get {
                return ResourceManager.GetString("IsHotPackChecked", resourceCulture);
            }
        }
        
        internal static string ISINDICATORSVISIBLE {
            get {
                return ResourceManager.GetString("ISINDICATORSVISIBLE", resourceCulture);
            }
        }
        
        internal static string IsIrrigationChecked {
            get {
                return ResourceManager.GetString("IsIrrigationChecked", resourceCulture);
            }
        }
        
        internal static string IsJointChecked {
            get {
                return ResourceManager.GetString("IsJointChecked", resourceCulture);
            }
        }
        
        internal static string IsJointCommissionTimeOutChecked {
            get {
                return ResourceManager.GetString("IsJointCommissionTimeOutChecked", resourceCulture);
            }
        }
        
        internal static string IsKeyBoardVisible {
            get {
                return ResourceManager.GetString("IsKeyBoardVisible", resourceCulture);
            }
        }
        
        internal static string ISLAWENFORCEMENTVISIBLE {
            get {
                return ResourceManager.GetString("ISLAWENFORCEMENTVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISLOCOFPTVISIBLE {
            get {
                return ResourceManager.GetString("ISLOCOFPTVISIBLE", resourceCulture);
            }
        }
        
        internal static string IsMapVisible {
            get {
                return ResourceManager.GetString("IsMapVisible", resourceCulture);
            }
        }
        
        internal static string IsMethodVisible {
            get {
                return ResourceManager.GetString("IsMethodVisible", resourceCulture);
            }
        }
        
        internal static string ISNAMESVISIBLE {
            get {
                return ResourceManager.GetString("ISNAMESVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISNEGATIVEINDICATORSVISIBLE {
            get {
                return ResourceManager.GetString("ISNEGATIVEINDICATORSVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISNEMSIS2INJURYVISIBLE {
            get {
                return ResourceManager.GetString("ISNEMSIS2INJURYVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISNEMSIS3INJURYVISIBLE {
            get {
                return ResourceManager.GetString("ISNEMSIS3INJURYVISIBLE", resourceCulture);
            }
        }
        
        internal static string IsOcclusiveChecked {
            get {
                return ResourceManager.GetString("IsOcclusiveChecked", resourceCulture);
            }
        }
        
        internal static string ISOTHERDFVISIBLE {
            get {
                return ResourceManager.GetString("ISOTHERDFVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISOTHERNAMESVISIBLE {
            get {
                return ResourceManager.GetString("ISOTHERNAMESVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISOTHERRFVISIBLE {
            get {
                return ResourceManager.GetString("ISOTHERRFVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISOTHERSFVISIBLE {
            get {
                return ResourceManager.GetString("ISOTHERSFVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISOTHERTRNFVISIBLE {
            get {
                return ResourceManager.GetString("ISOTHERTRNFVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISOTHERTURFVISIBLE {
            get {
                return ResourceManager.GetString("ISOTHERTURFVISIBLE", resourceCulture);
            }
        }
        
        internal static string IsPainQualityHighlight {
            get {
                return ResourceManager.GetString("IsPainQualityHighlight", resourceCulture);
            }
        }
        
        internal static string IsPainQualityVisible {
            get {
                return ResourceManager.GetString("IsPainQualityVisible", resourceCulture);
            }
        }
        
        internal static string IsPainVisible {
            get {
                return ResourceManager.GetString("IsPainVisible", resourceCulture);
            }
        }
        
        internal static string IsPatientLoadedColdChecked {
            get {
                return ResourceManager.GetString("IsPatientLoadedColdChecked", resourceCulture);
            }
        }
        
        internal static string IsPatientLoadedHotChecked {
            get {
                return ResourceManager.GetString("IsPatientLoadedHotChecked", resourceCulture);
            }
        }
        
        internal static string IsPatientMonitoringChecked {
            get {
                return ResourceManager.GetString("IsPatientMonitoringChecked", resourceCulture);
            }
        }
        
        internal static string IsPatientOffLoadColdChecked {
            get {
                return ResourceManager.GetString("IsPatientOffLoadColdChecked", resourceCulture);
            }
        }
        
        internal static string IsPatientOffLoadHotChecked {
            get {
                return ResourceManager.GetString("IsPatientOffLoadHotChecked", resourceCulture);
            }
        }
        
        internal static string IsPatientWarmingChecked {
            get {
                return ResourceManager.GetString("IsPatientWarmingChecked", resourceCulture);
            }
        }
        
        internal static string IsPediatricStretcherOrChairChecked {
            get {
                return ResourceManager.GetString("IsPediatricStretcherOrChairChecked", resourceCulture);
            }
        }
        
        internal static string IsPERTINENTGCSControlsVisible {
            get {
                return ResourceManager.GetString("IsPERTINENTGCSControlsVisible", resourceCulture);
            }
        }
        
        internal static string IsPERTINENTRTSVisible {
            get {
                return ResourceManager.GetString("IsPERTINENTRTSVisible", resourceCulture);
            }
        }
        
        internal static string ISPOSITIONPTVISIBLE {
            get {
                return ResourceManager.GetString("ISPOSITIONPTVISIBLE", resourceCulture);
            }
        }
        
        internal static string IsPRNEGATIVEApplied {
            get {
                return ResourceManager.GetString("IsPRNEGATIVEApplied", resourceCulture);
            }
        }
        
        internal static string IsPTSLabelVisible {
            get {
                return ResourceManager.GetString("IsPTSLabelVisible", resourceCulture);
            }
        }
        
        internal static string IsPTSVisible {
            get {
                return ResourceManager.GetString("IsPTSVisible", resourceCulture);
            }
        }
        
        internal static string IsQualifierVisible {
            get {
                return ResourceManager.GetString("IsQualifierVisible", resourceCulture);
            }
        }
        
        internal static string ISREFERRINGMDDROPDOWNVISIBLE {
            get {
                return ResourceManager.GetString("ISREFERRINGMDDROPDOWNVISIBLE", resourceCulture);
            }
        }
        
        internal static string IsRightConsentChecked {
            get {
                return ResourceManager.GetString("IsRightConsentChecked", resourceCulture);
            }
        }
        
        internal static string IsRightPatientChecked {
            get {
                return ResourceManager.GetString("IsRightPatientChecked", resourceCulture);
            }
        }
        
        internal static string IsRightPositionChecked {
            get {
                return ResourceManager.GetString("IsRightPositionChecked", resourceCulture);
            }
        }
        
        internal static string IsRightProcedureChecked {
            get {
                return ResourceManager.GetString("IsRightProcedureChecked", resourceCulture);
            }
        }
        
        internal static string IsRightSiteSideChecked {
            get {
                return ResourceManager.GetString("IsRightSiteSideChecked", resourceCulture);
            }
        }
        
        internal static string IsRTSVisible {
            get {
                return ResourceManager.GetString("IsRTSVisible", resourceCulture);
            }
        }
        
        internal static string IsSafetyBriefChecked {
            get {
                return ResourceManager.GetString("IsSafetyBriefChecked", resourceCulture);
            }
        }
        
        internal static string IsSafetyRestraintsChecked {
            get {
                return ResourceManager.GetString("IsSafetyRestraintsChecked", resourceCulture);
            }
        }
        
        internal static string IsSeizurePrecautionsChecked {
            get {
                return ResourceManager.GetString("IsSeizurePrecautionsChecked", resourceCulture);
            }
        }
        
        internal static string IsStandardVisible {
            get {
                return ResourceManager.GetString("IsStandardVisible", resourceCulture);
            }
        }
        
        internal static string IsTaserChecked {
            get {
                return ResourceManager.GetString("IsTaserChecked", resourceCulture);
            }
        }
        
        internal static string IsTourniquetAppChecked {
            get {
                return ResourceManager.GetString("IsTourniquetAppChecked", resourceCulture);
            }
        }
        
        internal static string IsTourniquetUseChecked {
            get {
                return ResourceManager.GetString("IsTourniquetUseChecked", resourceCulture);
            }
        }
        
        internal static string ISUNKALSCHECKED {
            get {
                return ResourceManager.GetString("ISUNKALSCHECKED", resourceCulture);
            }
        }
        
        internal static string ISUNKALSENABLED {
            get {
                return ResourceManager.GetString("ISUNKALSENABLED", resourceCulture);
            }
        }
        
        internal static string ISUNKCIRCRETRCHECKED {
            get {
                return ResourceManager.GetString("ISUNKCIRCRETRCHECKED", resourceCulture);
            }
        }
        
        internal static string ISUNKCIRCRETRENABLED {
            get {
                return ResourceManager.GetString("ISUNKCIRCRETRENABLED", resourceCulture);
            }
        }
        
        internal static string ISUNKCPRDISCCHECKED {
            get {
                return ResourceManager.GetString("ISUNKCPRDISCCHECKED", resourceCulture);
            }
        }
        
        internal static string ISUNKCPRDISCENABLED {
            get {
                return ResourceManager.GetString("ISUNKCPRDISCENABLED", resourceCulture);
            }
        }
        
        internal static string ISUNKCPRSTRTCHECKED {
            get {
                return ResourceManager.GetString("ISUNKCPRSTRTCHECKED", resourceCulture);
            }
        }
        
        internal static string ISUNKCPRSTRTENABLED {
            get {
                return ResourceManager.GetString("ISUNKCPRSTRTENABLED", resourceCulture);
            }
        }
        
        internal static string ISUNKFIRSTDEFICHECKED {
            get {
                return ResourceManager.GetString("ISUNKFIRSTDEFICHECKED", resourceCulture);
            }
        }
        
        internal static string ISUNKFIRSTDEFIENABLED {
            get {
                return ResourceManager.GetString("ISUNKFIRSTDEFIENABLED", resourceCulture);
            }
        }
        
        internal static string ISUNKVENTRETRCHECKED {
            get {
                return ResourceManager.GetString("ISUNKVENTRETRCHECKED", resourceCulture);
            }
        }
        
        internal static string ISUNKVENTRETRENABLED {
            get {
                return ResourceManager.GetString("ISUNKVENTRETRENABLED", resourceCulture);
            }
        }
        
        internal static string ISUNKWITNCHECKED {
            get {
                return ResourceManager.GetString("ISUNKWITNCHECKED", resourceCulture);
            }
        }
        
        internal static string ISUNKWITNENABLED {
            get {
                return ResourceManager.GetString("ISUNKWITNENABLED", resourceCulture);
            }
        }
        
        internal static string ISVEHICALIMPCOMBOVISIBLE {
            get {
                return ResourceManager.GetString("ISVEHICALIMPCOMBOVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISVEHICALIMPMULTIVISIBLE {
            get {
                return ResourceManager.GetString("ISVEHICALIMPMULTIVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISVENTILATIONRETURNEDUNKNOWN {
            get {
                return ResourceManager.GetString("ISVENTILATIONRETURNEDUNKNOWN", resourceCulture);
            }
        }
        
        internal static string ISVISIBLEALSASSESSMENT {
            get {
                return ResourceManager.GetString("ISVISIBLEALSASSESSMENT", resourceCulture);
            }
        }
        
        internal static string ISVISIBLECARDIAOEXAM {
            get {
                return ResourceManager.GetString("ISVISIBLECARDIAOEXAM", resourceCulture);
            }
        }
        
        internal static string ISVISIBLECONDITIONATDEST {
            get {
                return ResourceManager.GetString("ISVISIBLECONDITIONATDEST", resourceCulture);
            }
        }
        
        internal static string ISVISIBLEDISPATCHFACTORS {
            get {
                return ResourceManager.GetString("ISVISIBLEDISPATCHFACTORS", resourceCulture);
            }
        }
        
        internal static string ISVISIBLEDURATIONOFCOMPLAINT {
            get {
                return ResourceManager.GetString("ISVISIBLEDURATIONOFCOMPLAINT", resourceCulture);
            }
        }
        
        internal static string ISVISIBLEFINALACUITY {
            get {
                return ResourceManager.GetString("ISVISIBLEFINALACUITY", resourceCulture);
            }
        }
        
        internal static string ISVISIBLEGRID {
            get {
                return ResourceManager.GetString("ISVISIBLEGRID", resourceCulture);
            }
        }
        
        internal static string ISVISIBLEINSTRUCTIONGIVEN {
            get {
                return ResourceManager.GetString("ISVISIBLEINSTRUCTIONGIVEN", resourceCulture);
            }
        }
        
        internal static string ISVISIBLENYLOCATIONCODE {
            get {
                return ResourceManager.GetString("ISVISIBLENYLOCATIONCODE", resourceCulture);
            }
        }
        
        internal static string ISVISIBLENYLOCMSG {
            get {
                return ResourceManager.GetString("ISVISIBLENYLOCMSG", resourceCulture);
            }
        }
        
        internal static string IsVisiblePainScale {
            get {
                return ResourceManager.GetString("IsVisiblePainScale", resourceCulture);
            }
        }
        
        internal static string ISVISIBLERULEOUT {
            get {
                return ResourceManager.GetString("ISVISIBLERULEOUT", resourceCulture);
            }
        }
        
        internal static string ISVISIBLETURNAROUNDFACTORS {
            get {
                return ResourceManager.GetString("ISVISIBLETURNAROUNDFACTORS", resourceCulture);
            }
        }
        
        internal static string ISWITNESSEDUNKNOWN {
            get {
                return ResourceManager.GetString("ISWITNESSEDUNKNOWN", resourceCulture);
            }
        }
        
        internal static string IVOTHERROUTEVALUE {
            get {
                return ResourceManager.GetString("IVOTHERROUTEVALUE", resourceCulture);
            }
        }
        
        internal static string LEFTGPS {
            get {
                return ResourceManager.GetString("LEFTGPS", resourceCulture);
            }
        }
        
        internal static string LNAMENGVALUE {
            get {
                return ResourceManager.GetString("LNAMENGVALUE", resourceCulture);
            }
        }
        
        internal static string LOCALIDLABEL {
            get {
                return ResourceManager.GetString("LOCALIDLABEL", resourceCulture);
            }
        }
        
        internal static string LOCATION_CODEVALUE {
            get {
                return ResourceManager.GetString("LOCATION_CODEVALUE", resourceCulture);
            }
        }
        
        internal static string MATERNALDISEASEVALUE {
            get {
                return ResourceManager.GetString("MATERNALDISEASEVALUE", resourceCulture);
            }
        }
        
        internal static string MEDICALNECESSITYVALUE {
            get {
                return ResourceManager.GetString("MEDICALNECESSITYVALUE", resourceCulture);
            }
        }
        
        internal static string MEMBRANE_INTACTVALUE {
            get {
                return ResourceManager.GetString("MEMBRANE_INTACTVALUE", resourceCulture);
            }
        }
        
        internal static string MULTIEQUIPMENT {
            get {
                return ResourceManager.GetString("MULTIEQUIPMENT", resourceCulture);
            }
        }
        
        internal static string MULTIIMPACTVALUE {
            get {
                return ResourceManager.GetString("MULTIIMPACTVALUE", resourceCulture);
            }
        }
        
        internal static string NEOEYECAREVALUE {
            get {
                return ResourceManager.GetString("NEOEYECAREVALUE", resourceCulture);
            }
        }
        
        internal static string NEOMEMBRANESVALUE {
            get {
                return ResourceManager.GetString("NEOMEMBRANESVALUE", resourceCulture);
            }
        }
        
        internal static string NEONATALBLOOD_TYPEVALUE {
            get {
                return ResourceManager.GetString("NEONATALBLOOD_TYPEVALUE", resourceCulture);
            }
        }
        
        internal static string NEONATALCOMPLICATIONVALUE {
            get {
                return ResourceManager.GetString("NEONATALCOMPLICATIONVALUE", resourceCulture);
            }
        }
        
        internal static string NEONATALDELIVERYTYPEVALUE {
            get {
                return ResourceManager.GetString("NEONATALDELIVERYTYPEVALUE", resourceCulture);
            }
        }
        
        internal static string NEONATALFATALHRVALUE {
            get {
                return ResourceManager.GetString("NEONATALFATALHRVALUE", resourceCulture);
            }
        }
        
        internal static string NEOTOCOLYTICSVALUE {
            get {
                return ResourceManager.GetString("NEOTOCOLYTICSVALUE", resourceCulture);
            }
        }
        
        internal static string NEUROOUTCOMEVALUE {
            get {
                return ResourceManager.GetString("NEUROOUTCOMEVALUE", resourceCulture);
            }
        }
        
        internal static string NG_SUCTIONVALUE {
            get {
                return ResourceManager.GetString("NG_SUCTIONVALUE", resourceCulture);
            }
        }
        
        internal static string NPPVALUE {
            get {
                return ResourceManager.GetString("NPPVALUE", resourceCulture);
            }
        }
        
        internal static string NYLOCCODEVALUE {
            get {
                return ResourceManager.GetString("NYLOCCODEVALUE", resourceCulture);
            }
        }
        
        internal static string OBTAINEDFROMVALUE {
            get {
                return ResourceManager.GetString("OBTAINEDFROMVALUE", resourceCulture);
            }
        }
        
        internal static string OCCUPATIONVALUE {
            get {
                return ResourceManager.GetString("OCCUPATIONVALUE", resourceCulture);
            }
        }
        
        internal static string OG_SUCTIONVALUE {
            get {
                return ResourceManager.GetString("OG_SUCTIONVALUE", resourceCulture);
            }
        }
        
        internal static string OHIOTRIAGEVALUE {
            get {
                return ResourceManager.GetString("OHIOTRIAGEVALUE", resourceCulture);
            }
        }
        
        internal static string OLD_SELECTED_CMS_CONDITION_CODES {
            get {
                return ResourceManager.GetString("OLD_SELECTED_CMS_CONDITION_CODES", resourceCulture);
            }
        }
        
        internal static string OTHERAGENCIESVALUE {
            get {
                return ResourceManager.GetString("OTHERAGENCIESVALUE", resourceCulture);
            }
        }
        
        internal static string OTHEREMSVALUE {
            get {
                return ResourceManager.GetString("OTHEREMSVALUE", resourceCulture);
            }
        }
        
        internal static string OTHERLOCATIONRECVALUE {
            get {
                return ResourceManager.GetString("OTHERLOCATIONRECVALUE", resourceCulture);
            }
        }
        
        internal static string OTHERLOCATIONREFVALUE {
            get {
                return ResourceManager.GetString("OTHERLOCATIONREFVALUE", resourceCulture);
            }
        }
        
        internal static string OUTCOMEVALUE {
            get {
                return ResourceManager.GetString("OUTCOMEVALUE", resourceCulture);
            }
        }
        
        internal static string PCSPROVIDERVALUE {
            get {
                return ResourceManager.GetString("PCSPROVIDERVALUE", resourceCulture);
            }
        }
        
        internal static string PERFORMEDBYVALUE {
            get {
                return ResourceManager.GetString("PERFORMEDBYVALUE", resourceCulture);
            }
        }
        
        internal static string PHONENUMBERTYPEVALUE {
            get {
                return ResourceManager.GetString("PHONENUMBERTYPEVALUE", resourceCulture);
            }
        }
        
        internal static string PHONENUMBERVALUE {
            get {
                return ResourceManager.GetString("PHONENUMBERVALUE", resourceCulture);
            }
        }
        
        internal static string PHONETYPEVALUE {
            get {
                return ResourceManager.GetString("PHONETYPEVALUE", resourceCulture);
            }
        }
        
        internal static string PHYSICIANTYPEVALUE {
            get {
                return ResourceManager.GetString("PHYSICIANTYPEVALUE", resourceCulture);
            }
        }
        
        internal static string PREGNANTVALUE {
            get {
                return ResourceManager.GetString("PREGNANTVALUE", resourceCulture);
            }
        }
        
        internal static string PRENATALCAREVALUE {
            get {
                return ResourceManager.GetString("PRENATALCAREVALUE", resourceCulture);
            }
        }
        
        internal static string PRIMARYCAUSEINJURYVALUE {
            get {
                return ResourceManager.GetString("PRIMARYCAUSEINJURYVALUE", resourceCulture);
            }
        }
        
        internal static string PRIMARYPAYMETHODVALUE {
            get {
                return ResourceManager.GetString("PRIMARYPAYMETHODVALUE", resourceCulture);
            }
        }
        
        internal static string PRINCFORCEVALUE {
            get {
                return ResourceManager.GetString("PRINCFORCEVALUE", resourceCulture);
            }
        }
        
        internal static string PRIORAUTHVALUE {
            get {
                return ResourceManager.GetString("PRIORAUTHVALUE", resourceCulture);
            }
        }
        
        internal static string PRIORITYVALUE {
            get {
                return ResourceManager.GetString("PRIORITYVALUE", resourceCulture);
            }
        }
        
        internal static string PSACTIVITYVALUE {
            get {
                return ResourceManager.GetString("PSACTIVITYVALUE", resourceCulture);
            }
        }
        
        internal static string PSACTMOVEVALUE {
            get {
                return ResourceManager.GetString("PSACTMOVEVALUE", resourceCulture);
            }
        }
        
        internal static string PSBEHAVIORSTATEVALUE {
            get {
                return ResourceManager.GetString("PSBEHAVIORSTATEVALUE", resourceCulture);
            }
        }
        
        internal static string PSBEHVSTATEVALUE {
            get {
                return ResourceManager.GetString("PSBEHVSTATEVALUE", resourceCulture);
            }
        }
        
        internal static string PSBROWBULGEVALUE {
            get {
                return ResourceManager.GetString("PSBROWBULGEVALUE", resourceCulture);
            }
        }
        
        internal static string PSCINCVITALSVALUE {
            get {
                return ResourceManager.GetString("PSCINCVITALSVALUE", resourceCulture);
            }
        }
        
        internal static string PSCONSOLABILITYVALUE {
            get {
                return ResourceManager.GetString("PSCONSOLABILITYVALUE", resourceCulture);
            }
        }
        
        internal static string PSCRYFLACCVALUE {
            get {
                return ResourceManager.GetString("PSCRYFLACCVALUE", resourceCulture);
            }
        }
        
        internal static string PSCRYINGIRRTVALUE {
            get {
                return ResourceManager.GetString("PSCRYINGIRRTVALUE", resourceCulture);
            }
        }
        
        internal static string PSCRYINGVALUE {
            get {
                return ResourceManager.GetString("PSCRYINGVALUE", resourceCulture);
            }
        }
        
        internal static string PSEXPRESVALUE {
            get {
                return ResourceManager.GetString("PSEXPRESVALUE", resourceCulture);
            }
        }
        
        internal static string PSEXTREMITIESTONEVALUE {
            get {
                return ResourceManager.GetString("PSEXTREMITIESTONEVALUE", resourceCulture);
            }
        }
        
        internal static string PSEYESQUEEZEVALUE {
            get {
                return ResourceManager.GetString("PSEYESQUEEZEVALUE", resourceCulture);
            }
        }
        
        internal static string PSFACEADULTVALUE {
            get {
                return ResourceManager.GetString("PSFACEADULTVALUE", resourceCulture);
            }
        }
        
        internal static string PSFACEFLACCVALUE {
            get {
                return ResourceManager.GetString("PSFACEFLACCVALUE", resourceCulture);
            }
        }
        
        internal static string PSFACIALEXPRVALUE {
            get {
                return ResourceManager.GetString("PSFACIALEXPRVALUE", resourceCulture);
            }
        }
        
        internal static string PSGESTAGEVALUE {
            get {
                return ResourceManager.GetString("PSGESTAGEVALUE", resourceCulture);
            }
        }
        
        internal static string PSGUARDINGVALUE {
            get {
                return ResourceManager.GetString("PSGUARDINGVALUE", resourceCulture);
            }
        }
        
        internal static string PSHEARTRATEMVALUE {
            get {
                return ResourceManager.GetString("PSHEARTRATEMVALUE", resourceCulture);
            }
        }
        
        internal static string PSLEGSVALUE {
            get {
                return ResourceManager.GetString("PSLEGSVALUE", resourceCulture);
            }
        }
        
        internal static string PSNASOLABIALVALUE {
            get {
                return ResourceManager.GetString("PSNASOLABIALVALUE", resourceCulture);
            }
        }
        
        internal static string PSOXYGENSATVALUE {
            get {
                return ResourceManager.GetString("PSOXYGENSATVALUE", resourceCulture);
            }
        }
        
        internal static string PSPAINWB2VALUE {
            get {
                return ResourceManager.GetString("PSPAINWB2VALUE", resourceCulture);
            }
        }
        
        internal static string PSPAINWBVALUE {
            get {
                return ResourceManager.GetString("PSPAINWBVALUE", resourceCulture);
            }
        }
        
        internal static string PSPHYSIOLOGYVALUE {
            get {
                return ResourceManager.GetString("PSPHYSIOLOGYVALUE", resourceCulture);
            }
        }
        
        internal static string PSRESPIRATORYVALUE {
            get {
                return ResourceManager.GetString("PSRESPIRATORYVALUE", resourceCulture);
            }
        }
        
        internal static string PSRSQO2VALUE {
            get {
                return ResourceManager.GetString("PSRSQO2VALUE", resourceCulture);
            }
        }
        
        internal static string PSSLEEPLVALUE {
            get {
                return ResourceManager.GetString("PSSLEEPLVALUE", resourceCulture);
            }
        }
        
        internal static string PSVITALSIGNSVALUE {
            get {
                return ResourceManager.GetString("PSVITALSIGNSVALUE", resourceCulture);
            }
        }
        
        internal static string PTSLabelText {
            get {
                return ResourceManager.GetString("PTSLabelText", resourceCulture);
            }
        }
        
        internal static string PULSEVALUE {
            get {
                return ResourceManager.GetString("PULSEVALUE", resourceCulture);
            }
        }
        
        internal static string RACEVALUE {
            get {
                return ResourceManager.GetString("RACEVALUE", resourceCulture);
            }
        }
        
        internal static string REASONVALUE {
            get {
                return ResourceManager.GetString("REASONVALUE", resourceCulture);
            }
        }
        
        internal static string REC_CITYEMSVALUE {
            get {
                return ResourceManager.GetString("REC_CITYEMSVALUE", resourceCulture);
            }
        }
        
        internal static string REC_COUNTRYOTHERVALUE {
            get {
                return ResourceManager.GetString("REC_COUNTRYOTHERVALUE", resourceCulture);
            }
        }
        
        internal static string REC_COUNTYEMSVALUE {
            get {
                return ResourceManager.GetString("REC_COUNTYEMSVALUE", resourceCulture);
            }
        }
        
        internal static string REC_COUNTYOTHERVALUE {
            get {
                return ResourceManager.GetString("REC_COUNTYOTHERVALUE", resourceCulture);
            }
        }
        
        internal static string REC_IDEMSVALUE {
            get {
                return ResourceManager.GetString("REC_IDEMSVALUE", resourceCulture);
            }
        }
        
        internal static string REC_IDOTHERVALUE {
            get {
                return ResourceManager.GetString("REC_IDOTHERVALUE", resourceCulture);
            }
        }
        
        internal static string REC_IDVALUE {
            get {
                return ResourceManager.GetString("REC_IDVALUE", resourceCulture);
            }
        }
        
        internal static string REC_MDVALUE {
            get {
                return ResourceManager.GetString("REC_MDVALUE", resourceCulture);
            }
        }
        
        internal static string REC_MODEVALUE {
            get {
                return ResourceManager.GetString("REC_MODEVALUE", resourceCulture);
            }
        }
        
        internal static string REC_STATEEMSVALUE {
            get {
                return ResourceManager.GetString("REC_STATEEMSVALUE", resourceCulture);
            }
        }
        
        internal static string REC_UNITVALUE {
            get {
                return ResourceManager.GetString("REC_UNITVALUE", resourceCulture);
            }
        }
        
        internal static string REF_CITYEMSVALUE {
            get {
                return ResourceManager.GetString("REF_CITYEMSVALUE", resourceCulture);
            }
        }
        
        internal static string REF_COUNTRYOTHERVALUE {
            get {
                return ResourceManager.GetString("REF_COUNTRYOTHERVALUE", resourceCulture);
            }
        }
        
        internal static string REF_COUNTYEMSVALUE {
            get {
                return ResourceManager.GetString("REF_COUNTYEMSVALUE", resourceCulture);
            }
        }
        
        internal static string REF_COUNTYOTHERVALUE {
            get {
                return ResourceManager.GetString("REF_COUNTYOTHERVALUE", resourceCulture);
            }
        }
        
        internal static string REF_IDEMSVALUE {
            get {
                return ResourceManager.GetString("REF_IDEMSVALUE", resourceCulture);
            }
        }
        
        internal static string REF_IDOTHERVALUE {
            get {
                return ResourceManager.GetString("REF_IDOTHERVALUE", resourceCulture);
            }
        }
        
        internal static string REF_IDVALUE {
            get {
                return ResourceManager.GetString("REF_IDVALUE", resourceCulture);
            }
        }
        
        internal static string REF_MDVALUE {
            get {
                return ResourceManager.GetString("REF_MDVALUE", resourceCulture);
            }
        }
        
        internal static string REF_MODEVALUE {
            get {
                return ResourceManager.GetString("REF_MODEVALUE", resourceCulture);
            }
        }
        
        internal static string REF_STATEEMSVALUE {
            get {
                return ResourceManager.GetString("REF_STATEEMSVALUE", resourceCulture);
            }
        }
        
        internal static string REFMODEDESCVALUE {
            get {
                return ResourceManager.GetString("REFMODEDESCVALUE", resourceCulture);
            }
        }
        
        internal static string RESPIRATIONVALUE {
            get {
                return ResourceManager.GetString("RESPIRATIONVALUE", resourceCulture);
            }
        }
        
        internal static string RESPONSE_CODE {
            get {
                return ResourceManager.GetString("RESPONSE_CODE", resourceCulture);
            }
        }
        
        internal static string RIGHTGPS {
            get {
                return ResourceManager.GetString("RIGHTGPS", resourceCulture);
            }
        }
        
        internal static string SATLabelText {
            get {
                return ResourceManager.GetString("SATLabelText", resourceCulture);
            }
        }
        
        internal static string SAVEDFORMVALUE {
            get {
                return ResourceManager.GetString("SAVEDFORMVALUE", resourceCulture);
            }
        }
        
        internal static string SCENEGRIDREFVALUE {
            get {
                return ResourceManager.GetString("SCENEGRIDREFVALUE", resourceCulture);
            }
        }
        
        internal static string SEATBELTUSEVALUE {
            get {
                return ResourceManager.GetString("SEATBELTUSEVALUE", resourceCulture);
            }
        }
        
        internal static string SEATLOCATIONVALUE {
            get {
                return ResourceManager.GetString("SEATLOCATIONVALUE", resourceCulture);
            }
        }
        
        internal static string SEATOCCUPIEDVALUE {
            get {
                return ResourceManager.GetString("SEATOCCUPIEDVALUE", resourceCulture);
            }
        }
        
        internal static string SECTIONVALUE {
            get {
                return ResourceManager.GetString("SECTIONVALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_AGENCIES_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_AGENCIES_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_CMS_CONDITION_CODES {
            get {
                return ResourceManager.GetString("SELECTED_CMS_CONDITION_CODES", resourceCulture);
            }
        }
        
        internal static string SELECTED_DF_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_DF_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_DF_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_DF_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_EXAM_NEGATIVE_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_EXAM_NEGATIVE_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_EXP_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_EXP_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_EXP_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_EXP_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_HOSP_EMS_PROCEDURE_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_HOSP_EMS_PROCEDURE_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_HOSP_EMS_PROCEDURE_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_HOSP_EMS_PROCEDURE_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_HOSP_PROCEDURE_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_HOSP_PROCEDURE_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_HOSP_PROCEDURE_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_HOSP_PROCEDURE_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_IC_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_IC_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_IMPEND_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_IMPEND_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_IMPEND_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_IMPEND_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_INDICATORS_NEGATIVE_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_INDICATORS_NEGATIVE_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_INSSGIVEN_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_INSSGIVEN_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_IRF_NEGATIVE_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_IRF_NEGATIVE_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_IRF_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_IRF_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_IRF_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_IRF_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_MECH_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_MECH_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_MECH_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_MECH_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_PAM_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_PAM_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_PAM_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_PAM_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_PCS_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_PCS_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_PCS_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_PCS_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_PRIMARY_DIAGNOSIS_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_PRIMARY_DIAGNOSIS_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_RF_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_RF_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_RF_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_RF_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_SE_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_SE_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_SE_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_SE_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_SECONDARY_DIAGNOSIS_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_SECONDARY_DIAGNOSIS_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_SECONDARY_DIAGNOSIS_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_SECONDARY_DIAGNOSIS_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_SF_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_SF_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_SF_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_SF_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_TEXT_CMS_CONDITION_CODES {
            get {
                return ResourceManager.GetString("SELECTED_TEXT_CMS_CONDITION_CODES", resourceCulture);
            }
        }
        
        internal static string SELECTED_TRNF_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_TRNF_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_TRNF_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_TRNF_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_TURF_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_TURF_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_TURF_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_TURF_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_VIS_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_VIS_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_VIS_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_VIS_VALUE", resourceCulture);
            }
        }
        
        internal static string SelectedCategory {
            get {
                return ResourceManager.GetString("SelectedCategory", resourceCulture);
            }
        }
        
        internal static string SELECTEDCREW1ROLE {
            get {
                return ResourceManager.GetString("SELECTEDCREW1ROLE", resourceCulture);
            }
        }
        
        internal static string SELECTEDCREW2ROLE {
            get {
                return ResourceManager.GetString("SELECTEDCREW2ROLE", resourceCulture);
            }
        }
        
        internal static string SELECTEDCREW3ROLE {
            get {
                return ResourceManager.GetString("SELECTEDCREW3ROLE", resourceCulture);
            }
        }
        
        internal static string SELECTEDCREW4ROLE {
            get {
                return ResourceManager.GetString("SELECTEDCREW4ROLE", resourceCulture);
            }
        }
        
        internal static string SelectedPatientChartCoagulation {
            get {
                return ResourceManager.GetString("SelectedPatientChartCoagulation", resourceCulture);
            }
        }
        
        internal static string SelectedPatientChartEnzymes {
            get {
                return ResourceManager.GetString("SelectedPatientChartEnzymes", resourceCulture);
            }
        }
        
        internal static string SelectedProtocol {
            get {
                return ResourceManager.GetString("SelectedProtocol", resourceCulture);
            }
        }
        
        internal static string SETSELECTEDCOLUMN {
            get {
                return ResourceManager.GetString("SETSELECTEDCOLUMN", resourceCulture);
            }
        }
        
        internal static string STATEEMPLOYEEVALUE {
            get {
                return ResourceManager.GetString("STATEEMPLOYEEVALUE", resourceCulture);
            }
        }
        
        internal static string STATEOTHERVALUE {
            get {
                return ResourceManager.GetString("STATEOTHERVALUE", resourceCulture);
            }
        }
        
        internal static string SUBSCRIBERVALUE {
            get {
                return ResourceManager.GetString("SUBSCRIBERVALUE", resourceCulture);
            }
        }
        
        internal static string TOTSCOREENABLED {
            get {
                return ResourceManager.GetString("TOTSCOREENABLED", resourceCulture);
            }
        }
        
        internal static string TRANSPORTMODEDESCRVALUE {
            get {
                return ResourceManager.GetString("TRANSPORTMODEDESCRVALUE", resourceCulture);
            }
        }
        
        internal static string TRAUMACODEVALUE {
            get {
                return ResourceManager.GetString("TRAUMACODEVALUE", resourceCulture);
            }
        }
        
        internal static string TYPEOFSERVICEVALUE {
            get {
                return ResourceManager.GetString("TYPEOFSERVICEVALUE", resourceCulture);
            }
        }
        
        internal static string UNIT_ID {
            get {
                return ResourceManager.GetString("UNIT_ID", resourceCulture);
            }
        }
        
        internal static string UNITVALUE {
            get {
                return ResourceManager.GetString("UNITVALUE", resourceCulture);
            }
        }
        
        internal static string VALUEMENTAL_NEGATIVE_VALUE {
            get {
                return ResourceManager.GetString("VALUEMENTAL_NEGATIVE_VALUE", resourceCulture);
            }
        }
        
        internal static string VALUENEUROLOGICAL_NEGATIVE_VALUE {
            get {
                return ResourceManager.GetString("VALUENEUROLOGICAL_NEGATIVE_VALUE", resourceCulture);
            }
        }
        
        internal static string VEHICALBODYVALUE {
            get {
                return ResourceManager.GetString("VEHICALBODYVALUE", resourceCulture);
            }
        }
        
        internal static string VISIBLEBROSELOWCOLOR {
            get {
                return ResourceManager.GetString("VISIBLEBROSELOWCOLOR", resourceCulture);
            }
        }
        
        internal static string VISIBLECOLLAPSEDPRTSCOLUMN {
            get {
                return ResourceManager.GetString("VISIBLECOLLAPSEDPRTSCOLUMN", resourceCulture);
            }
        }
        
        internal static string VISIBLECOLLAPSEDRTSCOLUMN {
            get {
                return ResourceManager.GetString("VISIBLECOLLAPSEDRTSCOLUMN", resourceCulture);
            }
        }
        
        internal static string WEIGHT_TYPEVALUE {
            get {
                return ResourceManager.GetString("WEIGHT_TYPEVALUE", resourceCulture);
            }
        }
        
        internal static string WEIGHTUNITVALUE {
            get {
                return ResourceManager.GetString("WEIGHTUNITVALUE", resourceCulture);
            }
        }
        
        internal static string WEIGHTVALUE {
            get {
                return ResourceManager.GetString("WEIGHTVALUE", resourceCulture);
            }
        }
        
        internal static string WOUNDSITEVALUE {
            get {
                return ResourceManager.GetString("WOUNDSITEVALUE", resourceCulture);
            }
        }
        
        internal static string X12PAYERTYPEVALUE {
            get {
                return ResourceManager.GetString("X12PAYERTYPEVALUE", resourceCulture);
            }
        }
        
        internal static string YEARVALUE {
            get {
                return ResourceManager.GetString("YEARVALUE", resourceCulture);
            }
        }
        
        internal static string YESNOVALUE {
            get {
                return ResourceManager.GetString("YESNOVALUE", resourceCulture);
            }
        }
        
        internal static string ZIP {
            get {
                return ResourceManager.GetString("ZIP", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
