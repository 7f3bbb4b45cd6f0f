namespace telviRo.Application {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ColumnStringDeclarations {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ColumnStringDeclarations() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("telviRo.Application.ColumnStringDeclarations", typeof(ColumnStringDeclarations).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ABG_ACCESS {
            get {
                return ResourceManager.GetString("ABG_ACCESS", resourceCulture);
            }
        }
        
        internal static string ACCELERATIONS {
            get {
                return ResourceManager.GetString("ACCELERATIONS", resourceCulture);
            }
        }
        
        internal static string ACCESS {
            get {
                return ResourceManager.GetString("ACCESS", resourceCulture);
            }
        }
        
        internal static string ACK_TEXT {
            get {
                return ResourceManager.GetString("ACK_TEXT", resourceCulture);
            }
        }
        
        internal static string ACN_INJURY_PROBABILITY {
            get {
                return ResourceManager.GetString("ACN_INJURY_PROBABILITY", resourceCulture);
            }
        }
        
        internal static string ACN_MULTIPLE_IMPACT {
            get {
                return ResourceManager.GetString("ACN_MULTIPLE_IMPACT", resourceCulture);
            }
        }
        
        internal static string ACN_PRINCIPAL_FORCE {
            get {
                return ResourceManager.GetString("ACN_PRINCIPAL_FORCE", resourceCulture);
            }
        }
        
        internal static string ACN_ROLLOVER {
            get {
                return ResourceManager.GetString("ACN_ROLLOVER", resourceCulture);
            }
        }
        
        internal static string ACN_VEHICLE_TYPE_ID {
            get {
                return ResourceManager.GetString("ACN_VEHICLE_TYPE_ID", resourceCulture);
            }
        }
        
        internal static string ACN_VEHICLE_YEAR {
            get {
                return ResourceManager.GetString("ACN_VEHICLE_YEAR", resourceCulture);
            }
        }
        
        internal static string ACTION {
            get {
                return ResourceManager.GetString("ACTION", resourceCulture);
            }
        }
        
        internal static string ACTIVE {
            get {
                return ResourceManager.GetString("ACTIVE", resourceCulture);
            }
        }
        
        internal static string ACTIVITY {
            get {
                return ResourceManager.GetString("ACTIVITY", resourceCulture);
            }
        }
        
        internal static string ADDR1 {
            get {
                return ResourceManager.GetString("ADDR1", resourceCulture);
            }
        }
        
        internal static string ADDR2 {
            get {
                return ResourceManager.GetString("ADDR2", resourceCulture);
            }
        }
        
        internal static string AGE {
            get {
                return ResourceManager.GetString("AGE", resourceCulture);
            }
        }
        
        internal static string AGE_TYPE {
            get {
                return ResourceManager.GetString("AGE_TYPE", resourceCulture);
            }
        }
        
        internal static string AGENCY_NUMBER {
            get {
                return ResourceManager.GetString("AGENCY_NUMBER", resourceCulture);
            }
        }
        
        internal static string AIRBAG_DEPLOYED {
            get {
                return ResourceManager.GetString("AIRBAG_DEPLOYED", resourceCulture);
            }
        }
        
        internal static string AIRWAY {
            get {
                return ResourceManager.GetString("AIRWAY", resourceCulture);
            }
        }
        
        internal static string ALB {
            get {
                return ResourceManager.GetString("ALB", resourceCulture);
            }
        }
        
        internal static string ALCOHOL_BLOOD {
            get {
                return ResourceManager.GetString("ALCOHOL_BLOOD", resourceCulture);
            }
        }
        
        internal static string ALCOHOL_BREATH {
            get {
                return ResourceManager.GetString("ALCOHOL_BREATH", resourceCulture);
            }
        }
        
        internal static string ALS_ASSESS {
            get {
                return ResourceManager.GetString("ALS_ASSESS", resourceCulture);
            }
        }
        
        internal static string ALS_ASSESSMENT {
            get {
                return ResourceManager.GetString("ALS_ASSESSMENT", resourceCulture);
            }
        }
        
        internal static string ALT {
            get {
                return ResourceManager.GetString("ALT", resourceCulture);
            }
        }
        
        internal static string ALT_TEXT {
            get {
                return ResourceManager.GetString("ALT_TEXT", resourceCulture);
            }
        }

        internal static string AMYLASE {
            get {
                return ResourceManager.GetString("AMYLASE", resourceCulture);
            }
        }
        
        internal static string ANON {
            get {
                return ResourceManager.GetString("ANON", resourceCulture);
            }
        }
        
        internal static string APGARTOTAL {
            get {
                return ResourceManager.GetString("APGARTOTAL", resourceCulture);
            }
        }
        
        internal static string APHI {
            get {
                return ResourceManager.GetString("APHI", resourceCulture);
            }
        }
        
        internal static string APPEARANCE {
            get {
                return ResourceManager.GetString("APPEARANCE", resourceCulture);
            }
        }
        
        internal static string APT_SUITE_ROOM {
            get {
                return ResourceManager.GetString("APT_SUITE_ROOM", resourceCulture);
            }
        }
        
        internal static string ASSESS_DT {
            get {
                return ResourceManager.GetString("ASSESS_DT", resourceCulture);
            }
        }
        
        internal static string ASSESSED_BY {
            get {
                return ResourceManager.GetString("ASSESSED_BY", resourceCulture);
            }
        }
        
        internal static string AST {
            get {
                return ResourceManager.GetString("AST", resourceCulture);
            }
        }
        
        internal static string AT_REC_FIELDS {
            get {
                return ResourceManager.GetString("AT_REC_FIELDS", resourceCulture);
            }
        }
        
        internal static string AT_REF_FIELDS {
            get {
                return ResourceManager.GetString("AT_REF_FIELDS", resourceCulture);
            }
        }
        
        internal static string ATTACHMENTPATH {
            get {
                return ResourceManager.GetString("ATTACHMENTPATH", resourceCulture);
            }
        }
        
        internal static string AUGALARM_POST {
            get {
                return ResourceManager.GetString("AUGALARM_POST", resourceCulture);
            }
        }
        
        internal static string AUGALARM_PRE {
            get {
                return ResourceManager.GetString("AUGALARM_PRE", resourceCulture);
            }
        }
        
        internal static string AUGMENT_POST {
            get {
                return ResourceManager.GetString("AUGMENT_POST", resourceCulture);
            }
        }
        
        internal static string AUGMENT_PRE {
            get {
                return ResourceManager.GetString("AUGMENT_PRE", resourceCulture);
            }
        }
        
        internal static string AUTHORIZATION_PAYOR {
            get {
                return ResourceManager.GetString("AUTHORIZATION_PAYOR", resourceCulture);
            }
        }
        
        internal static string AUTO_PEEP {
            get {
                return ResourceManager.GetString("AUTO_PEEP", resourceCulture);
            }
        }
        
        internal static string BASE_ID {
            get {
                return ResourceManager.GetString("BASE_ID", resourceCulture);
            }
        }
        
        internal static string BE {
            get {
                return ResourceManager.GetString("BE", resourceCulture);
            }
        }
        
        internal static string BILI {
            get {
                return ResourceManager.GetString("BILI", resourceCulture);
            }
        }
        
        internal static string BIRTHTIME {
            get {
                return ResourceManager.GetString("BIRTHTIME", resourceCulture);
            }
        }
        
        internal static string BIRTHWEIGHT {
            get {
                return ResourceManager.GetString("BIRTHWEIGHT", resourceCulture);
            }
        }
        
        internal static string BIRTHWEIGHT_UNIT {
            get {
                return ResourceManager.GetString("BIRTHWEIGHT_UNIT", resourceCulture);
            }
        }
        
        internal static string BLANKFORM {
            get {
                return ResourceManager.GetString("BLANKFORM", resourceCulture);
            }
        }
        
        internal static string BLOOD_ID {
            get {
                return ResourceManager.GetString("BLOOD_ID", resourceCulture);
            }
        }
        
        internal static string BLOOD_PRODUCT {
            get {
                return ResourceManager.GetString("BLOOD_PRODUCT", resourceCulture);
            }
        }
        
        internal static string BLOOD_PRODUCT_COMMENTS {
            get {
                return ResourceManager.GetString("BLOOD_PRODUCT_COMMENTS", resourceCulture);
            }
        }
        
        internal static string BLOOD_TYPE {
            get {
                return ResourceManager.GetString("BLOOD_TYPE", resourceCulture);
            }
        }
        
        internal static string BLOODY_SHOW {
            get {
                return ResourceManager.GetString("BLOODY_SHOW", resourceCulture);
            }
        }
        
        internal static string BNP {
            get {
                return ResourceManager.GetString("BNP", resourceCulture);
            }
        }
        
        internal static string BP_METHOD {
            get {
                return ResourceManager.GetString("BP_METHOD", resourceCulture);
            }
        }
        
        internal static string BRACHPULSE_POST {
            get {
                return ResourceManager.GetString("BRACHPULSE_POST", resourceCulture);
            }
        }
        
        internal static string BRACHPULSE_PRE {
            get {
                return ResourceManager.GetString("BRACHPULSE_PRE", resourceCulture);
            }
        }
        
        internal static string BREATH_TYPE {
            get {
                return ResourceManager.GetString("BREATH_TYPE", resourceCulture);
            }
        }
        
        internal static string BUN {
            get {
                return ResourceManager.GetString("BUN", resourceCulture);
            }
        }
        
        internal static string BUTTON_ID {
            get {
                return ResourceManager.GetString("BUTTON_ID", resourceCulture);
            }
        }
        
        internal static string BUTTON_TYPE {
            get {
                return ResourceManager.GetString("BUTTON_TYPE", resourceCulture);
            }
        }
        
        internal static string CA {
            get {
                return ResourceManager.GetString("CA", resourceCulture);
            }
        }
        
        internal static string CAT_ID {
            get {
                return ResourceManager.GetString("CAT_ID", resourceCulture);
            }
        }
        
        internal static string CATEGORY {
            get {
                return ResourceManager.GetString("CATEGORY", resourceCulture);
            }
        }
        
        internal static string CATEGORY_ID {
            get {
                return ResourceManager.GetString("CATEGORY_ID", resourceCulture);
            }
        }
        
        internal static string CAUSE_ICD10 {
            get {
                return ResourceManager.GetString("CAUSE_ICD10", resourceCulture);
            }
        }
        
        internal static string CC {
            get {
                return ResourceManager.GetString("CC", resourceCulture);
            }
        }
        
        internal static string CCDURATION {
            get {
                return ResourceManager.GetString("CCDURATION", resourceCulture);
            }
        }
        
        internal static string CCDURATIONNULLABLE {
            get {
                return ResourceManager.GetString("CCDURATIONNULLABLE", resourceCulture);
            }
        }
        
        internal static string CCDURUNITS {
            get {
                return ResourceManager.GetString("CCDURUNITS", resourceCulture);
            }
        }
        
        internal static string CENSUS_TRACT {
            get {
                return ResourceManager.GetString("CENSUS_TRACT", resourceCulture);
            }
        }
        
        internal static string CHART_ID {
            get {
                return ResourceManager.GetString("CHART_ID", resourceCulture);
            }
        }
        
        internal static string CHEM_PARALYZED {
            get {
                return ResourceManager.GetString("CHEM_PARALYZED", resourceCulture);
            }
        }
        
        internal static string CITIZEN_DEFAULT {
            get {
                return ResourceManager.GetString("CITIZEN_DEFAULT", resourceCulture);
            }
        }
        
        internal static string CITIZENSHIP {
            get {
                return ResourceManager.GetString("CITIZENSHIP", resourceCulture);
            }
        }
        
        internal static string CITY {
            get {
                return ResourceManager.GetString("CITY", resourceCulture);
            }
        }
        
        internal static string CL {
            get {
                return ResourceManager.GetString("CL", resourceCulture);
            }
        }
        
        internal static string CLINICAL_INDICATOR {
            get {
                return ResourceManager.GetString("CLINICAL_INDICATOR", resourceCulture);
            }
        }
        
        internal static string CMN_CONSENT {
            get {
                return ResourceManager.GetString("CMN_CONSENT", resourceCulture);
            }
        }
        
        internal static string CODE_TABLE {
            get {
                return ResourceManager.GetString("CODE_TABLE", resourceCulture);
            }
        }

        internal static string COLUMN_ID {
            get {
                return ResourceManager.GetString("COLUMN_ID", resourceCulture);
            }
        }

        internal static string COLUMN_NAME {
            get {
                return ResourceManager.GetString("COLUMN_NAME", resourceCulture);
            }
        }

        internal static string COMP_OP {
            get {
                return ResourceManager.GetString("COMP_OP", resourceCulture);
            }
        }

        internal static string COMP_VALUE {
            get {
                return ResourceManager.GetString("COMP_VALUE", resourceCulture);
            }
        }

        internal static string CO_NUM {
            get {
                return ResourceManager.GetString("CO_NUM", resourceCulture);
            }
        }
        
        internal static string CO2 {
            get {
                return ResourceManager.GetString("CO2", resourceCulture);
            }
        }
        
        internal static string CODE {
            get {
                return ResourceManager.GetString("CODE", resourceCulture);
            }
        }
        
        internal static string COLDPACK {
            get {
                return ResourceManager.GetString("COLDPACK", resourceCulture);
            }
        }
        
        internal static string COLOSTOMY {
            get {
                return ResourceManager.GetString("COLOSTOMY", resourceCulture);
            }
        }
        
        internal static string COMM_BAR {
            get {
                return ResourceManager.GetString("COMM_BAR", resourceCulture);
            }
        }
        
        internal static string COMMENTBUTTONQUESTION {
            get {
                return ResourceManager.GetString("COMMENTBUTTONQUESTION", resourceCulture);
            }
        }
        
        internal static string COMMENTS {
            get {
                return ResourceManager.GetString("COMMENTS", resourceCulture);
            }
        }
        
        internal static string COMMON_ID {
            get {
                return ResourceManager.GetString("COMMON_ID", resourceCulture);
            }
        }
        
        internal static string COMPANY_CODED {
            get {
                return ResourceManager.GetString("COMPANY_CODED", resourceCulture);
            }
        }
        
        internal static string COMPLAINT {
            get {
                return ResourceManager.GetString("COMPLAINT", resourceCulture);
            }
        }
        
        internal static string COMPLETE {
            get {
                return ResourceManager.GetString("COMPLETE", resourceCulture);
            }
        }
        
        internal static string COMPLICATION {
            get {
                return ResourceManager.GetString("COMPLICATION", resourceCulture);
            }
        }
        
        internal static string CONSULT_EVENTID {
            get {
                return ResourceManager.GetString("CONSULT_EVENTID", resourceCulture);
            }
        }
        
        internal static string CRITERIA_RULE_ID {
            get {
                return ResourceManager.GetString("CRITERIA_RULE_ID", resourceCulture);
            }
        }

        internal static string CUSTOM_WHERE {
            get {
                return ResourceManager.GetString("CUSTOM_WHERE", resourceCulture);
            }
        }

        internal static string DATA_TYPE {
            get {
                return ResourceManager.GetString("DATA_TYPE", resourceCulture);
            }
        }

        internal static string DEFINE_ID {
            get {
                return ResourceManager.GetString("define_id", resourceCulture);
            }
        }
        
        internal static string DEFINE_TYPE {
            get {
                return ResourceManager.GetString("DEFINE_TYPE", resourceCulture);
            }
        }

        internal static string DIFF_VALUE {
            get {
                return ResourceManager.GetString("DIFF_VALUE", resourceCulture);
            }
        }

        internal static string FIELD_ID {
            get {
                return ResourceManager.GetString("FIELD_ID", resourceCulture);
            }
        }

        internal static string MODULE_ID {
            get {
                return ResourceManager.GetString("MODULE_ID", resourceCulture);
            }
        }

        internal static string ON_FAIL {
            get {
                return ResourceManager.GetString("ON_FAIL", resourceCulture);
            }
        }

        internal static string PROCTYPE {
            get {
                return ResourceManager.GetString("PROCTYPE", resourceCulture);
            }
        }

        internal static string PR_DISPATCH_ID {
            get {
                return ResourceManager.GetString("PR_DISPATCH_ID", resourceCulture);
            }
        }

        internal static string PR_LOCAL_ID {
            get {
                return ResourceManager.GetString("PR_LOCAL_ID", resourceCulture);
            }
        }

        internal static string RULE_ID {
            get {
                return ResourceManager.GetString("RULE_ID", resourceCulture);
            }
        }

        internal static string SQL_PRID {
            get {
                return ResourceManager.GetString("SQL_PRID", resourceCulture);
            }
        }

        internal static string TABLE_NAME {
            get {
                return ResourceManager.GetString("TABLE_NAME", resourceCulture);
            }
        }

        internal static string contact_method {
            get {
                return ResourceManager.GetString("contact_method", resourceCulture);
            }
        }
        
        internal static string CONTENTS {
            get {
                return ResourceManager.GetString("CONTENTS", resourceCulture);
            }
        }
        
        internal static string COUNTRY {
            get {
                return ResourceManager.GetString("COUNTRY", resourceCulture);
            }
        }
        
        internal static string COUNTY {
            get {
                return ResourceManager.GetString("COUNTY", resourceCulture);
            }
        }
        
        internal static string COUNTY_ID {
            get {
                return ResourceManager.GetString("COUNTY_ID", resourceCulture);
            }
        }
        
        internal static string CPK {
            get {
                return ResourceManager.GetString("CPK", resourceCulture);
            }
        }
        
        internal static string CPK_MB {
            get {
                return ResourceManager.GetString("CPK_MB", resourceCulture);
            }
        }
        
        internal static string CR {
            get {
                return ResourceManager.GetString("CR", resourceCulture);
            }
        }
        
        internal static string CREW_OTHER {
            get {
                return ResourceManager.GetString("CREW_OTHER", resourceCulture);
            }
        }
        
        internal static string CREW1 {
            get {
                return ResourceManager.GetString("CREW1", resourceCulture);
            }
        }
        
        internal static string CREW2 {
            get {
                return ResourceManager.GetString("CREW2", resourceCulture);
            }
        }
        
        internal static string CREW3 {
            get {
                return ResourceManager.GetString("CREW3", resourceCulture);
            }
        }
        
        internal static string CREW4 {
            get {
                return ResourceManager.GetString("CREW4", resourceCulture);
            }
        }
        
        internal static string CROSS_MATCHED {
            get {
                return ResourceManager.GetString("CROSS_MATCHED", resourceCulture);
            }
        }
        
        internal static string CROSS_STREET {
            get {
                return ResourceManager.GetString("CROSS_STREET", resourceCulture);
            }
        }
        
        internal static string CUFF_FILL {
            get {
                return ResourceManager.GetString("CUFF_FILL", resourceCulture);
            }
        }
        
        internal static string CUFF_FILL_QUANTITY {
            get {
                return ResourceManager.GetString("CUFF_FILL_QUANTITY", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TIME1 {
            get {
                return ResourceManager.GetString("CUSTOM_TIME1", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TIME1_LABEL {
            get {
                return ResourceManager.GetString("CUSTOM_TIME1_LABEL", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TIME2 {
            get {
                return ResourceManager.GetString("CUSTOM_TIME2", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TIME2_LABEL {
            get {
                return ResourceManager.GetString("CUSTOM_TIME2_LABEL", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TIME3 {
            get {
                return ResourceManager.GetString("CUSTOM_TIME3", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TIME3_LABEL {
            get {
                return ResourceManager.GetString("CUSTOM_TIME3_LABEL", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TIME4 {
            get {
                return ResourceManager.GetString("CUSTOM_TIME4", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TIME4_LABEL {
            get {
                return ResourceManager.GetString("CUSTOM_TIME4_LABEL", resourceCulture);
            }
        }
        
        internal static string CV_BREATH_COMMENTS {
            get {
                return ResourceManager.GetString("CV_BREATH_COMMENTS", resourceCulture);
            }
        }
        
        internal static string CV_TEMP {
            get {
                return ResourceManager.GetString("CV_TEMP", resourceCulture);
            }
        }
        
        internal static string CV_TEMP_DEGREES {
            get {
                return ResourceManager.GetString("CV_TEMP_DEGREES", resourceCulture);
            }
        }
        
        internal static string DatabaseCreated {
            get {
                return ResourceManager.GetString("DatabaseCreated", resourceCulture);
            }
        }
        
        internal static string DATETIME {
            get {
                return ResourceManager.GetString("DATETIME", resourceCulture);
            }
        }
        
        internal static string DATETIME_RECURRING_CLOSED {
            get {
                return ResourceManager.GetString("DATETIME_RECURRING_CLOSED", resourceCulture);
            }
        }
        
        internal static string DDIMER {
            get {
                return ResourceManager.GetString("DDIMER", resourceCulture);
            }
        }
        
        internal static string DECELERATIONS {
            get {
                return ResourceManager.GetString("DECELERATIONS", resourceCulture);
            }
        }
        
        internal static string DECISION_DT {
            get {
                return ResourceManager.GetString("DECISION_DT", resourceCulture);
            }
        }
        
        internal static string DECISION_PROTOCOL_ID {
            get {
                return ResourceManager.GetString("DECISION_PROTOCOL_ID", resourceCulture);
            }
        }
        
        internal static string define_id {
            get {
                return ResourceManager.GetString("define_id", resourceCulture);
            }
        }
        
        internal static string define_level {
            get {
                return ResourceManager.GetString("define_level", resourceCulture);
            }
        }
        
        internal static string DEFLATION_POST {
            get {
                return ResourceManager.GetString("DEFLATION_POST", resourceCulture);
            }
        }
        
        internal static string DEFLATION_PRE {
            get {
                return ResourceManager.GetString("DEFLATION_PRE", resourceCulture);
            }
        }
        
        internal static string DELETED {
            get {
                return ResourceManager.GetString("DELETED", resourceCulture);
            }
        }
        
        internal static string DELIVERY_TYPE {
            get {
                return ResourceManager.GetString("DELIVERY_TYPE", resourceCulture);
            }
        }
        
        internal static string DELTAP {
            get {
                return ResourceManager.GetString("DELTAP", resourceCulture);
            }
        }
        
        internal static string DESCR {
            get {
                return ResourceManager.GetString("DESCR", resourceCulture);
            }
        }
        
        internal static string DEST_BASIS {
            get {
                return ResourceManager.GetString("DEST_BASIS", resourceCulture);
            }
        }
        
        internal static string DEST_BASIS_COMMENT {
            get {
                return ResourceManager.GetString("DEST_BASIS_COMMENT", resourceCulture);
            }
        }
        
        internal static string DEST_CONDITION_OR_FINAL_ACUITY {
            get {
                return ResourceManager.GetString("DEST_CONDITION_OR_FINAL_ACUITY", resourceCulture);
            }
        }
        
        internal static string DESTGPS {
            get {
                return ResourceManager.GetString("DESTGPS", resourceCulture);
            }
        }
        
        internal static string DESTGRID {
            get {
                return ResourceManager.GetString("DESTGRID", resourceCulture);
            }
        }
        
        internal static string DIRECTPRESSURE {
            get {
                return ResourceManager.GetString("DIRECTPRESSURE", resourceCulture);
            }
        }
        
        internal static string DISPCOMP {
            get {
                return ResourceManager.GetString("DISPCOMP", resourceCulture);
            }
        }
        
        internal static string DISPID {
            get {
                return ResourceManager.GetString("DISPID", resourceCulture);
            }
        }
        
        internal static string DISTALPULSE_POST {
            get {
                return ResourceManager.GetString("DISTALPULSE_POST", resourceCulture);
            }
        }
        
        internal static string DISTALPULSE_PRE {
            get {
                return ResourceManager.GetString("DISTALPULSE_PRE", resourceCulture);
            }
        }
        
        internal static string DL {
            get {
                return ResourceManager.GetString("DL", resourceCulture);
            }
        }
        
        internal static string DL_STATE {
            get {
                return ResourceManager.GetString("DL_STATE", resourceCulture);
            }
        }
        
        internal static string DNR {
            get {
                return ResourceManager.GetString("DNR", resourceCulture);
            }
        }
        
        internal static string DOB {
            get {
                return ResourceManager.GetString("DOB", resourceCulture);
            }
        }
        
        internal static string DOSEUNIT {
            get {
                return ResourceManager.GetString("DOSEUNIT", resourceCulture);
            }
        }
        
        internal static string DP_AIRWAY_FAILURE {
            get {
                return ResourceManager.GetString("DP_AIRWAY_FAILURE", resourceCulture);
            }
        }
        
        internal static string DP_ASSESSEDBY {
            get {
                return ResourceManager.GetString("DP_ASSESSEDBY", resourceCulture);
            }
        }
        
        internal static string DP_BP_METHOD {
            get {
                return ResourceManager.GetString("DP_BP_METHOD", resourceCulture);
            }
        }
        
        internal static string DP_CARDIACARREST {
            get {
                return ResourceManager.GetString("DP_CARDIACARREST", resourceCulture);
            }
        }
        
        internal static string DP_CARDIACARREST_TIMES_UNKNOWN {
            get {
                return ResourceManager.GetString("DP_CARDIACARREST_TIMES_UNKNOWN", resourceCulture);
            }
        }
        
        internal static string DP_CATDEFAULTS {
            get {
                return ResourceManager.GetString("DP_CATDEFAULTS", resourceCulture);
            }
        }
        
        internal static string DP_CBE {
            get {
                return ResourceManager.GetString("DP_CBE", resourceCulture);
            }
        }
        
        internal static string DP_COMPDURATION {
            get {
                return ResourceManager.GetString("DP_COMPDURATION", resourceCulture);
            }
        }
        
        internal static string DP_CREW_PS {
            get {
                return ResourceManager.GetString("DP_CREW_PS", resourceCulture);
            }
        }
        
        internal static string DP_CUSTOMVITALS {
            get {
                return ResourceManager.GetString("DP_CUSTOMVITALS", resourceCulture);
            }
        }
        
        internal static string DP_DISASTER {
            get {
                return ResourceManager.GetString("DP_DISASTER", resourceCulture);
            }
        }
        
        internal static string DP_FISHBONE_LAB {
            get {
                return ResourceManager.GetString("DP_FISHBONE_LAB", resourceCulture);
            }
        }
        
        internal static string DP_FLUIDS_COLL {
            get {
                return ResourceManager.GetString("DP_FLUIDS_COLL", resourceCulture);
            }
        }
        
        internal static string DP_FLUIDS_OTHER {
            get {
                return ResourceManager.GetString("DP_FLUIDS_OTHER", resourceCulture);
            }
        }
        
        internal static string DP_GCS {
            get {
                return ResourceManager.GetString("DP_GCS", resourceCulture);
            }
        }
        
        internal static string DP_GCS_QUAL {
            get {
                return ResourceManager.GetString("DP_GCS_QUAL", resourceCulture);
            }
        }
        
        internal static string DP_HIDE_FIELDS_BY_STAFF {
            get {
                return ResourceManager.GetString("DP_HIDE_FIELDS_BY_STAFF", resourceCulture);
            }
        }
        
        internal static string DP_IFR {
            get {
                return ResourceManager.GetString("DP_IFR", resourceCulture);
            }
        }
        
        internal static string DP_INJURY {
            get {
                return ResourceManager.GetString("DP_INJURY", resourceCulture);
            }
        }
        
        internal static string DP_INVASIVE_AIR_INDICATIONS {
            get {
                return ResourceManager.GetString("DP_INVASIVE_AIR_INDICATIONS", resourceCulture);
            }
        }
        
        internal static string DP_LAST_ORAL_INTAKE {
            get {
                return ResourceManager.GetString("DP_LAST_ORAL_INTAKE", resourceCulture);
            }
        }
        
        internal static string DP_MAP {
            get {
                return ResourceManager.GetString("DP_MAP", resourceCulture);
            }
        }
        
        internal static string DP_MAXALT {
            get {
                return ResourceManager.GetString("DP_MAXALT", resourceCulture);
            }
        }
        
        internal static string DP_MODES {
            get {
                return ResourceManager.GetString("DP_MODES", resourceCulture);
            }
        }
        
        internal static string DP_MVI {
            get {
                return ResourceManager.GetString("DP_MVI", resourceCulture);
            }
        }
        
        internal static string DP_OPT1_NAME {
            get {
                return ResourceManager.GetString("DP_OPT1_NAME", resourceCulture);
            }
        }
        
        internal static string DP_OPT2_NAME {
            get {
                return ResourceManager.GetString("DP_OPT2_NAME", resourceCulture);
            }
        }
        
        internal static string DP_OTHER_AGENCIES {
            get {
                return ResourceManager.GetString("DP_OTHER_AGENCIES", resourceCulture);
            }
        }
        
        internal static string DP_OTHER_COMPLAINT {
            get {
                return ResourceManager.GetString("DP_OTHER_COMPLAINT", resourceCulture);
            }
        }
        
        internal static string DP_OXYGEN_SAT_LABEL {
            get {
                return ResourceManager.GetString("DP_OXYGEN_SAT_LABEL", resourceCulture);
            }
        }
        
        internal static string DP_PAIN {
            get {
                return ResourceManager.GetString("DP_PAIN", resourceCulture);
            }
        }
        
        internal static string DP_PAIN_QUALITY {
            get {
                return ResourceManager.GetString("DP_PAIN_QUALITY", resourceCulture);
            }
        }
        
        internal static string DP_PAIN_QUALITY_REQ {
            get {
                return ResourceManager.GetString("DP_PAIN_QUALITY_REQ", resourceCulture);
            }
        }
        
        internal static string DP_PR_DISP_DELAY {
            get {
                return ResourceManager.GetString("DP_PR_DISP_DELAY", resourceCulture);
            }
        }
        
        internal static string DP_PR_TURNAROUND_DELAY {
            get {
                return ResourceManager.GetString("DP_PR_TURNAROUND_DELAY", resourceCulture);
            }
        }
        
        internal static string DP_RECMD {
            get {
                return ResourceManager.GetString("DP_RECMD", resourceCulture);
            }
        }
        
        internal static string DP_REFMD {
            get {
                return ResourceManager.GetString("DP_REFMD", resourceCulture);
            }
        }
        
        internal static string DP_RTS {
            get {
                return ResourceManager.GetString("DP_RTS", resourceCulture);
            }
        }
        
        internal static string DP_RTSCALC {
            get {
                return ResourceManager.GetString("DP_RTSCALC", resourceCulture);
            }
        }
        
        internal static string DP_SECCOMPLAINT {
            get {
                return ResourceManager.GetString("DP_SECCOMPLAINT", resourceCulture);
            }
        }
        
        internal static string DP_TRAUMA_SCORE {
            get {
                return ResourceManager.GetString("DP_TRAUMA_SCORE", resourceCulture);
            }
        }
        
        internal static string DP_VS_GLU {
            get {
                return ResourceManager.GetString("DP_VS_GLU", resourceCulture);
            }
        }
        
        internal static string DT {
            get {
                return ResourceManager.GetString("DT", resourceCulture);
            }
        }
        
        internal static string DT_ARRIVE {
            get {
                return ResourceManager.GetString("DT_ARRIVE", resourceCulture);
            }
        }
        
        internal static string DT_ARVREC {
            get {
                return ResourceManager.GetString("DT_ARVREC", resourceCulture);
            }
        }
        
        internal static string DT_AVAILABLE {
            get {
                return ResourceManager.GetString("DT_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string DT_CANCEL {
            get {
                return ResourceManager.GetString("DT_CANCEL", resourceCulture);
            }
        }
        
        internal static string DT_CUSTOM_TIME1 {
            get {
                return ResourceManager.GetString("DT_CUSTOM_TIME1", resourceCulture);
            }
        }
        
        internal static string DT_CUSTOM_TIME2 {
            get {
                return ResourceManager.GetString("DT_CUSTOM_TIME2", resourceCulture);
            }
        }
        
        internal static string DT_CUSTOM_TIME3 {
            get {
                return ResourceManager.GetString("DT_CUSTOM_TIME3", resourceCulture);
            }
        }
        
        internal static string DT_CUSTOM_TIME4 {
            get {
                return ResourceManager.GetString("DT_CUSTOM_TIME4", resourceCulture);
            }
        }
        
        internal static string DT_DISP {
            get {
                return ResourceManager.GetString("DT_DISP", resourceCulture);
            }
        }
        
        internal static string DT_ENROUTE {
            get {
                return ResourceManager.GetString("DT_ENROUTE", resourceCulture);
            }
        }
        
        internal static string DT_EXPECTED {
            get {
                return ResourceManager.GetString("DT_EXPECTED", resourceCulture);
            }
        }
        
        internal static string DT_FRESP {
            get {
                return ResourceManager.GetString("DT_FRESP", resourceCulture);
            }
        }
        
        internal static string DT_GIVEN {
            get {
                return ResourceManager.GetString("DT_GIVEN", resourceCulture);
            }
        }
        
        internal static string DT_INJURY {
            get {
                return ResourceManager.GetString("DT_INJURY", resourceCulture);
            }
        }
        
        internal static string DT_INQTRS {
            get {
                return ResourceManager.GetString("DT_INQTRS", resourceCulture);
            }
        }
        
        internal static string DT_LVPT {
            get {
                return ResourceManager.GetString("DT_LVPT", resourceCulture);
            }
        }
        
        internal static string DT_LVREF {
            get {
                return ResourceManager.GetString("DT_LVREF", resourceCulture);
            }
        }
        
        internal static string DT_NOTIFY {
            get {
                return ResourceManager.GetString("DT_NOTIFY", resourceCulture);
            }
        }
        
        internal static string DT_RANGE_FUTURE {
            get {
                return ResourceManager.GetString("DT_RANGE_FUTURE", resourceCulture);
            }
        }
        
        internal static string DT_RANGE_PAST {
            get {
                return ResourceManager.GetString("DT_RANGE_PAST", resourceCulture);
            }
        }
        
        internal static string DT_REC {
            get {
                return ResourceManager.GetString("DT_REC", resourceCulture);
            }
        }
        
        internal static string DT_STANDBY {
            get {
                return ResourceManager.GetString("DT_STANDBY", resourceCulture);
            }
        }
        
        internal static string DT_TXCARE {
            get {
                return ResourceManager.GetString("DT_TXCARE", resourceCulture);
            }
        }
        
        internal static string DTR {
            get {
                return ResourceManager.GetString("DTR", resourceCulture);
            }
        }
        
        internal static string DURATION {
            get {
                return ResourceManager.GetString("DURATION", resourceCulture);
            }
        }
        
        internal static string DURATIONNULLABLE {
            get {
                return ResourceManager.GetString("DURATIONNULLABLE", resourceCulture);
            }
        }
        
        internal static string DURUNIT {
            get {
                return ResourceManager.GetString("DURUNIT", resourceCulture);
            }
        }
        
        internal static string ELEMENT {
            get {
                return ResourceManager.GetString("ELEMENT", resourceCulture);
            }
        }
        
        internal static string email {
            get {
                return ResourceManager.GetString("email", resourceCulture);
            }
        }
        
        internal static string EMAIL_TYPE {
            get {
                return ResourceManager.GetString("EMAIL_TYPE", resourceCulture);
            }
        }
        
        internal static string EMD_CARD {
            get {
                return ResourceManager.GetString("EMD_CARD", resourceCulture);
            }
        }
        
        internal static string EMERDISPO {
            get {
                return ResourceManager.GetString("EMERDISPO", resourceCulture);
            }
        }
        
        internal static string EVTEZA_PRID {
            get {
                return ResourceManager.GetString("EVTEZA_PRID", resourceCulture);
            }
        }
        
        internal static string Environmental {
            get {
                return ResourceManager.GetString("Environmental", resourceCulture);
            }
        }
        
        internal static string ESCAROTOMY {
            get {
                return ResourceManager.GetString("ESCAROTOMY", resourceCulture);
            }
        }
        
        internal static string EVENT_ID {
            get {
                return ResourceManager.GetString("EVENT_ID", resourceCulture);
            }
        }
        
        internal static string EVENTID {
            get {
                return ResourceManager.GetString("EVENTID", resourceCulture);
            }
        }
        
        internal static string EXAM_LOCATION_ID {
            get {
                return ResourceManager.GetString("EXAM_LOCATION_ID", resourceCulture);
            }
        }
        
        internal static string EXAM_VALUE_ID {
            get {
                return ResourceManager.GetString("EXAM_VALUE_ID", resourceCulture);
            }
        }
        
        internal static string FETAL_HR {
            get {
                return ResourceManager.GetString("FETAL_HR", resourceCulture);
            }
        }
        
        internal static string FIELD1 {
            get {
                return ResourceManager.GetString("FIELD1", resourceCulture);
            }
        }
        
        internal static string FIELD2 {
            get {
                return ResourceManager.GetString("FIELD2", resourceCulture);
            }
        }
        
        internal static string FIELD3 {
            get {
                return ResourceManager.GetString("FIELD3", resourceCulture);
            }
        }
        
        internal static string FIELD4 {
            get {
                return ResourceManager.GetString("FIELD4", resourceCulture);
            }
        }
        
        internal static string FIELD5 {
            get {
                return ResourceManager.GetString("FIELD5", resourceCulture);
            }
        }
        
        internal static string FIELD6 {
            get {
                return ResourceManager.GetString("FIELD6", resourceCulture);
            }
        }
        
        internal static string FIELD7 {
            get {
                return ResourceManager.GetString("FIELD7", resourceCulture);
            }
        }
        
        internal static string FIELD8 {
            get {
                return ResourceManager.GetString("FIELD8", resourceCulture);
            }
        }
        
        internal static string FIELD9 {
            get {
                return ResourceManager.GetString("FIELD9", resourceCulture);
            }
        }
        
        internal static string FILE_SIZE {
            get {
                return ResourceManager.GetString("FILE_SIZE", resourceCulture);
            }
        }
        
        internal static string FILL_POST {
            get {
                return ResourceManager.GetString("FILL_POST", resourceCulture);
            }
        }
        
        internal static string FILL_PRE {
            get {
                return ResourceManager.GetString("FILL_PRE", resourceCulture);
            }
        }
        
        internal static string FIO2 {
            get {
                return ResourceManager.GetString("FIO2", resourceCulture);
            }
        }
        
        internal static string FIPS_CO {
            get {
                return ResourceManager.GetString("FIPS_CO", resourceCulture);
            }
        }
        
        internal static string FIRENUM {
            get {
                return ResourceManager.GetString("FIRENUM", resourceCulture);
            }
        }
        
        internal static string FIRST_ON_SCENE {
            get {
                return ResourceManager.GetString("FIRST_ON_SCENE", resourceCulture);
            }
        }
        
        internal static string FL_IN_BEFORE_COLL {
            get {
                return ResourceManager.GetString("FL_IN_BEFORE_COLL", resourceCulture);
            }
        }
        
        internal static string FL_IN_BEFORE_CRYS {
            get {
                return ResourceManager.GetString("FL_IN_BEFORE_CRYS", resourceCulture);
            }
        }
        
        internal static string FL_IN_BEFORE_FEEDINGS {
            get {
                return ResourceManager.GetString("FL_IN_BEFORE_FEEDINGS", resourceCulture);
            }
        }
        
        internal static string FL_IN_BEFORE_OTHER {
            get {
                return ResourceManager.GetString("FL_IN_BEFORE_OTHER", resourceCulture);
            }
        }
        
        internal static string FL_IN_DURING_COLL {
            get {
                return ResourceManager.GetString("FL_IN_DURING_COLL", resourceCulture);
            }
        }
        
        internal static string FL_IN_DURING_CRYS {
            get {
                return ResourceManager.GetString("FL_IN_DURING_CRYS", resourceCulture);
            }
        }
        
        internal static string FL_IN_DURING_FEEDINGS {
            get {
                return ResourceManager.GetString("FL_IN_DURING_FEEDINGS", resourceCulture);
            }
        }
        
        internal static string FL_IN_DURING_OTHER {
            get {
                return ResourceManager.GetString("FL_IN_DURING_OTHER", resourceCulture);
            }
        }
        
        internal static string FL_OUT_BEFORE_EBL {
            get {
                return ResourceManager.GetString("FL_OUT_BEFORE_EBL", resourceCulture);
            }
        }
        
        internal static string FL_OUT_BEFORE_OTHER {
            get {
                return ResourceManager.GetString("FL_OUT_BEFORE_OTHER", resourceCulture);
            }
        }
        
        internal static string FL_OUT_BEFORE_UO {
            get {
                return ResourceManager.GetString("FL_OUT_BEFORE_UO", resourceCulture);
            }
        }
        
        internal static string FL_OUT_DURING_EBL {
            get {
                return ResourceManager.GetString("FL_OUT_DURING_EBL", resourceCulture);
            }
        }
        
        internal static string FL_OUT_DURING_OTHER {
            get {
                return ResourceManager.GetString("FL_OUT_DURING_OTHER", resourceCulture);
            }
        }
        
        internal static string FL_OUT_DURING_UO {
            get {
                return ResourceManager.GetString("FL_OUT_DURING_UO", resourceCulture);
            }
        }
        
        internal static string FLOW_RATE {
            get {
                return ResourceManager.GetString("FLOW_RATE", resourceCulture);
            }
        }
        
        internal static string FNAME {
            get {
                return ResourceManager.GetString("FNAME", resourceCulture);
            }
        }
        
        internal static string FORCE {
            get {
                return ResourceManager.GetString("FORCE", resourceCulture);
            }
        }
        
        internal static string FORM_ID {
            get {
                return ResourceManager.GetString("FORM_ID", resourceCulture);
            }
        }
        
        internal static string FREQ_POST {
            get {
                return ResourceManager.GetString("FREQ_POST", resourceCulture);
            }
        }
        
        internal static string FREQ_PRE {
            get {
                return ResourceManager.GetString("FREQ_PRE", resourceCulture);
            }
        }
        
        internal static string GCS_E {
            get {
                return ResourceManager.GetString("GCS_E", resourceCulture);
            }
        }
        
        internal static string GCS_EYE_1 {
            get {
                return ResourceManager.GetString("GCS_EYE_1", resourceCulture);
            }
        }
        
        internal static string GCS_M {
            get {
                return ResourceManager.GetString("GCS_M", resourceCulture);
            }
        }
        
        internal static string GCS_MOTOR_1 {
            get {
                return ResourceManager.GetString("GCS_MOTOR_1", resourceCulture);
            }
        }
        
        internal static string GCS_SCORE {
            get {
                return ResourceManager.GetString("GCS_SCORE", resourceCulture);
            }
        }
        
        internal static string GCS_V {
            get {
                return ResourceManager.GetString("GCS_V", resourceCulture);
            }
        }
        
        internal static string GCS_VERBAL_1 {
            get {
                return ResourceManager.GetString("GCS_VERBAL_1", resourceCulture);
            }
        }
        
        internal static string GCS1 {
            get {
                return ResourceManager.GetString("GCS1", resourceCulture);
            }
        }
        
        internal static string GCSQUAL {
            get {
                return ResourceManager.GetString("GCSQUAL", resourceCulture);
            }
        }
        
        internal static string GESTAGE {
            get {
                return ResourceManager.GetString("GESTAGE", resourceCulture);
            }
        }
        
        internal static string GESTAGE_DAYS {
            get {
                return ResourceManager.GetString("GESTAGE_DAYS", resourceCulture);
            }
        }
        
        internal static string GGT {
            get {
                return ResourceManager.GetString("GGT", resourceCulture);
            }
        }
        
        internal static string GLU {
            get {
                return ResourceManager.GetString("GLU", resourceCulture);
            }
        }
        
        internal static string GRID_LOOKUP {
            get {
                return ResourceManager.GetString("GRID_LOOKUP", resourceCulture);
            }
        }
        
        internal static string GUARANTOR {
            get {
                return ResourceManager.GetString("GUARANTOR", resourceCulture);
            }
        }
        
        internal static string HCG_SERUM {
            get {
                return ResourceManager.GetString("HCG_SERUM", resourceCulture);
            }
        }
        
        internal static string HCG_URINE {
            get {
                return ResourceManager.GetString("HCG_URINE", resourceCulture);
            }
        }
        
        internal static string HCO3 {
            get {
                return ResourceManager.GetString("HCO3", resourceCulture);
            }
        }
        
        internal static string HCT {
            get {
                return ResourceManager.GetString("HCT", resourceCulture);
            }
        }
        
        internal static string HEAD_CONCIOUSNESS {
            get {
                return ResourceManager.GetString("HEAD_CONCIOUSNESS", resourceCulture);
            }
        }
        
        internal static string HEAD_REACTIVE {
            get {
                return ResourceManager.GetString("HEAD_REACTIVE", resourceCulture);
            }
        }
        
        internal static string HEAD_SENSORY {
            get {
                return ResourceManager.GetString("HEAD_SENSORY", resourceCulture);
            }
        }
        
        internal static string HearingPrecautions {
            get {
                return ResourceManager.GetString("HearingPrecautions", resourceCulture);
            }
        }
        
        internal static string HEIGHT {
            get {
                return ResourceManager.GetString("HEIGHT", resourceCulture);
            }
        }
        
        internal static string HEIGHT_END {
            get {
                return ResourceManager.GetString("HEIGHT_END", resourceCulture);
            }
        }
        
        internal static string HEIGHT_START {
            get {
                return ResourceManager.GetString("HEIGHT_START", resourceCulture);
            }
        }
        
        internal static string HEIGHT_TYPE {
            get {
                return ResourceManager.GetString("HEIGHT_TYPE", resourceCulture);
            }
        }
        
        internal static string HEMOSTATICAGENT {
            get {
                return ResourceManager.GetString("HEMOSTATICAGENT", resourceCulture);
            }
        }
        
        internal static string HERTZ {
            get {
                return ResourceManager.GetString("HERTZ", resourceCulture);
            }
        }
        
        internal static string HGB {
            get {
                return ResourceManager.GetString("HGB", resourceCulture);
            }
        }
        
        internal static string HIPAA_CONSENT {
            get {
                return ResourceManager.GetString("HIPAA_CONSENT", resourceCulture);
            }
        }
        
        internal static string HOSP_ID {
            get {
                return ResourceManager.GetString("HOSP_ID", resourceCulture);
            }
        }
        
        internal static string HOSP_OUTCOME {
            get {
                return ResourceManager.GetString("HOSP_OUTCOME", resourceCulture);
            }
        }
        
        internal static string HOSPDISPO {
            get {
                return ResourceManager.GetString("HOSPDISPO", resourceCulture);
            }
        }
        
        internal static string HOSPITALCITY {
            get {
                return ResourceManager.GetString("HOSPITALCITY", resourceCulture);
            }
        }
        
        internal static string HOSPITALCOUNTY {
            get {
                return ResourceManager.GetString("HOSPITALCOUNTY", resourceCulture);
            }
        }
        
        internal static string HOSPITALRECEIVINGCITY {
            get {
                return ResourceManager.GetString("HOSPITALRECEIVINGCITY", resourceCulture);
            }
        }
        
        internal static string HOSPITALRECEIVINGCOUNTY {
            get {
                return ResourceManager.GetString("HOSPITALRECEIVINGCOUNTY", resourceCulture);
            }
        }
        
        internal static string HOSPITALRECEIVINGSTATE {
            get {
                return ResourceManager.GetString("HOSPITALRECEIVINGSTATE", resourceCulture);
            }
        }
        
        internal static string HOSPITALREFCITY {
            get {
                return ResourceManager.GetString("HOSPITALREFCITY", resourceCulture);
            }
        }
        
        internal static string HOSPITALREFSTATE {
            get {
                return ResourceManager.GetString("HOSPITALREFSTATE", resourceCulture);
            }
        }
        
        internal static string HOSPITALSTATE {
            get {
                return ResourceManager.GetString("HOSPITALSTATE", resourceCulture);
            }
        }
        
        internal static string HOSPITAREFLCOUNTY {
            get {
                return ResourceManager.GetString("HOSPITAREFLCOUNTY", resourceCulture);
            }
        }
        
        internal static string HOSPUNIT {
            get {
                return ResourceManager.GetString("HOSPUNIT", resourceCulture);
            }
        }
        
        internal static string HOTPACK {
            get {
                return ResourceManager.GetString("HOTPACK", resourceCulture);
            }
        }
        
        internal static string HPI {
            get {
                return ResourceManager.GetString("HPI", resourceCulture);
            }
        }
        
        internal static string HR_METHOD {
            get {
                return ResourceManager.GetString("HR_METHOD", resourceCulture);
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
        
        internal static string ICA {
            get {
                return ResourceManager.GetString("ICA", resourceCulture);
            }
        }
        
        internal static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        internal static string ID5 {
            get {
                return ResourceManager.GetString("ID5", resourceCulture);
            }
        }
        
        internal static string IE_RATIO {
            get {
                return ResourceManager.GetString("IE_RATIO", resourceCulture);
            }
        }
        
        internal static string IFR {
            get {
                return ResourceManager.GetString("IFR", resourceCulture);
            }
        }
        
        internal static string IH {
            get {
                return ResourceManager.GetString("IH", resourceCulture);
            }
        }
        
        internal static string ILEOSTOMY {
            get {
                return ResourceManager.GetString("ILEOSTOMY", resourceCulture);
            }
        }
        
        internal static string IMM_CID {
            get {
                return ResourceManager.GetString("IMM_CID", resourceCulture);
            }
        }
        
        internal static string IMM_COLLAR {
            get {
                return ResourceManager.GetString("IMM_COLLAR", resourceCulture);
            }
        }
        
        internal static string IMM_KED {
            get {
                return ResourceManager.GetString("IMM_KED", resourceCulture);
            }
        }
        
        internal static string IMM_LBB {
            get {
                return ResourceManager.GetString("IMM_LBB", resourceCulture);
            }
        }
        
        internal static string IMM_MAST {
            get {
                return ResourceManager.GetString("IMM_MAST", resourceCulture);
            }
        }
        
        internal static string IMMOB_BY {
            get {
                return ResourceManager.GetString("IMMOB_BY", resourceCulture);
            }
        }
        
        internal static string IMMOB_OUTCOME {
            get {
                return ResourceManager.GetString("IMMOB_OUTCOME", resourceCulture);
            }
        }
        
        internal static string IMMUNE_INCOMPLETE_REASON {
            get {
                return ResourceManager.GetString("IMMUNE_INCOMPLETE_REASON", resourceCulture);
            }
        }
        
        internal static string IMMUNE_STATUS {
            get {
                return ResourceManager.GetString("IMMUNE_STATUS", resourceCulture);
            }
        }
        
        internal static string IMPLIEDREASON {
            get {
                return ResourceManager.GetString("IMPLIEDREASON", resourceCulture);
            }
        }
        
        internal static string INDUSTRY {
            get {
                return ResourceManager.GetString("INDUSTRY", resourceCulture);
            }
        }
        
        internal static string INFLATION_POST {
            get {
                return ResourceManager.GetString("INFLATION_POST", resourceCulture);
            }
        }
        
        internal static string INFLATION_PRE {
            get {
                return ResourceManager.GetString("INFLATION_PRE", resourceCulture);
            }
        }
        
        internal static string INJURY_CAUSE {
            get {
                return ResourceManager.GetString("INJURY_CAUSE", resourceCulture);
            }
        }
        
        internal static string INO {
            get {
                return ResourceManager.GetString("INO", resourceCulture);
            }
        }
        
        internal static string INR {
            get {
                return ResourceManager.GetString("INR", resourceCulture);
            }
        }
        
        internal static string INS_POST {
            get {
                return ResourceManager.GetString("INS_POST", resourceCulture);
            }
        }
        
        internal static string INS_PRE {
            get {
                return ResourceManager.GetString("INS_PRE", resourceCulture);
            }
        }
        
        internal static string INSP_PRESSURE {
            get {
                return ResourceManager.GetString("INSP_PRESSURE", resourceCulture);
            }
        }
        
        internal static string INTERNATIONAL {
            get {
                return ResourceManager.GetString("INTERNATIONAL", resourceCulture);
            }
        }
        
        internal static string IRRIGATION {
            get {
                return ResourceManager.GetString("IRRIGATION", resourceCulture);
            }
        }
        
        internal static string IRRITABILITY {
            get {
                return ResourceManager.GetString("IRRITABILITY", resourceCulture);
            }
        }
        
        internal static string IS_ACN {
            get {
                return ResourceManager.GetString("IS_ACN", resourceCulture);
            }
        }
        
        internal static string IS_CCT {
            get {
                return ResourceManager.GetString("IS_CCT", resourceCulture);
            }
        }
        
        internal static string ISEMSRECNAMEDROPDOWNVISIBLE {
            get {
                return ResourceManager.GetString("ISEMSRECNAMEDROPDOWNVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISEMSREFNAMEDROPDOWNVISIBLE {
            get {
                return ResourceManager.GetString("ISEMSREFNAMEDROPDOWNVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISFLIGHTINFORMATIONVISIBLE {
            get {
                return ResourceManager.GetString("ISFLIGHTINFORMATIONVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISHOSPITALRECENABLE {
            get {
                return ResourceManager.GetString("ISHOSPITALRECENABLE", resourceCulture);
            }
        }
        
        internal static string ISHOSPITALRECNAMEDROPDOWNVISIBLE {
            get {
                return ResourceManager.GetString("ISHOSPITALRECNAMEDROPDOWNVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISHOSPITALREFENABLE {
            get {
                return ResourceManager.GetString("ISHOSPITALREFENABLE", resourceCulture);
            }
        }
        
        internal static string ISHOSPITALREFNAMEDROPDOWNVISIBLE {
            get {
                return ResourceManager.GetString("ISHOSPITALREFNAMEDROPDOWNVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISMCDVISIBLE {
            get {
                return ResourceManager.GetString("ISMCDVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISMODEVISIBLE {
            get {
                return ResourceManager.GetString("ISMODEVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISPARTIAL {
            get {
                return ResourceManager.GetString("ISPARTIAL", resourceCulture);
            }
        }
        
        internal static string ISRECCITYENABLE {
            get {
                return ResourceManager.GetString("ISRECCITYENABLE", resourceCulture);
            }
        }
        
        internal static string ISRECCOUNTYENABLE {
            get {
                return ResourceManager.GetString("ISRECCOUNTYENABLE", resourceCulture);
            }
        }
        
        internal static string ISRECMDDROPDOWNVISIBLE {
            get {
                return ResourceManager.GetString("ISRECMDDROPDOWNVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISRECOTHERDROPDOWNVISIBLE {
            get {
                return ResourceManager.GetString("ISRECOTHERDROPDOWNVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISRECSTATEENABLE {
            get {
                return ResourceManager.GetString("ISRECSTATEENABLE", resourceCulture);
            }
        }
        
        internal static string ISRECSZIPENABLE {
            get {
                return ResourceManager.GetString("ISRECSZIPENABLE", resourceCulture);
            }
        }
        
        internal static string ISREFCITYENABLE {
            get {
                return ResourceManager.GetString("ISREFCITYENABLE", resourceCulture);
            }
        }
        
        internal static string ISREFCOUNTYENABLE {
            get {
                return ResourceManager.GetString("ISREFCOUNTYENABLE", resourceCulture);
            }
        }
        
        internal static string ISREFERRINGMDDROPDOWNVISIBLE {
            get {
                return ResourceManager.GetString("ISREFERRINGMDDROPDOWNVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISREFOTHERDROPDOWNVISIBLE {
            get {
                return ResourceManager.GetString("ISREFOTHERDROPDOWNVISIBLE", resourceCulture);
            }
        }
        
        internal static string ISREFSTATEENABLE {
            get {
                return ResourceManager.GetString("ISREFSTATEENABLE", resourceCulture);
            }
        }
        
        internal static string ISREFZIPENABLE {
            get {
                return ResourceManager.GetString("ISREFZIPENABLE", resourceCulture);
            }
        }
        
        internal static string ISSCENEDROPDOWNLISTVISIBLE {
            get {
                return ResourceManager.GetString("ISSCENEDROPDOWNLISTVISIBLE", resourceCulture);
            }
        }
        
        internal static string ITIME {
            get {
                return ResourceManager.GetString("ITIME", resourceCulture);
            }
        }
        
        internal static string IVOTHERROUTE {
            get {
                return ResourceManager.GetString("IVOTHERROUTE", resourceCulture);
            }
        }
        
        internal static string JOINTREDUCTION {
            get {
                return ResourceManager.GetString("JOINTREDUCTION", resourceCulture);
            }
        }
        
        internal static string K {
            get {
                return ResourceManager.GetString("K", resourceCulture);
            }
        }
        
        internal static string LABORTIME {
            get {
                return ResourceManager.GetString("LABORTIME", resourceCulture);
            }
        }
        
        internal static string LACTATE_ARTERIAL {
            get {
                return ResourceManager.GetString("LACTATE_ARTERIAL", resourceCulture);
            }
        }
        
        internal static string LACTATE_VENOUS {
            get {
                return ResourceManager.GetString("LACTATE_VENOUS", resourceCulture);
            }
        }
        
        internal static string LARYNGOSCOPIC {
            get {
                return ResourceManager.GetString("LARYNGOSCOPIC", resourceCulture);
            }
        }
        
        internal static string LARYNGOSCOPIC_BLADE {
            get {
                return ResourceManager.GetString("LARYNGOSCOPIC_BLADE", resourceCulture);
            }
        }
        
        internal static string LAWNUM {
            get {
                return ResourceManager.GetString("LAWNUM", resourceCulture);
            }
        }
        
        internal static string LDH {
            get {
                return ResourceManager.GetString("LDH", resourceCulture);
            }
        }
        
        internal static string LEFTGPS {
            get {
                return ResourceManager.GetString("LEFTGPS", resourceCulture);
            }
        }
        
        internal static string LIGHTS {
            get {
                return ResourceManager.GetString("LIGHTS", resourceCulture);
            }
        }
        
        internal static string LIPASE {
            get {
                return ResourceManager.GetString("LIPASE", resourceCulture);
            }
        }
        
        internal static string LNAME {
            get {
                return ResourceManager.GetString("LNAME", resourceCulture);
            }
        }
        
        internal static string LoadedCold {
            get {
                return ResourceManager.GetString("LoadedCold", resourceCulture);
            }
        }
        
        internal static string LoadHot {
            get {
                return ResourceManager.GetString("LoadHot", resourceCulture);
            }
        }
        
        internal static string LOCALID {
            get {
                return ResourceManager.GetString("LOCALID", resourceCulture);
            }
        }
        
        internal static string LOCATION {
            get {
                return ResourceManager.GetString("LOCATION", resourceCulture);
            }
        }
        
        internal static string LOCATION_CODE {
            get {
                return ResourceManager.GetString("LOCATION_CODE", resourceCulture);
            }
        }
        
        internal static string LOCATION_ID {
            get {
                return ResourceManager.GetString("LOCATION_ID", resourceCulture);
            }
        }
        
        internal static string LOCATION_TYPE {
            get {
                return ResourceManager.GetString("LOCATION_TYPE", resourceCulture);
            }
        }
        
        internal static string LOCK {
            get {
                return ResourceManager.GetString("LOCK", resourceCulture);
            }
        }
        
        internal static string LOCKFORM {
            get {
                return ResourceManager.GetString("LOCKFORM", resourceCulture);
            }
        }
        
        internal static string LOOKUPVALUE {
            get {
                return ResourceManager.GetString("LOOKUPVALUE", resourceCulture);
            }
        }
        
        internal static string LPM_ATREC {
            get {
                return ResourceManager.GetString("LPM_ATREC", resourceCulture);
            }
        }
        
        internal static string LPM_ATREF {
            get {
                return ResourceManager.GetString("LPM_ATREF", resourceCulture);
            }
        }
        
        internal static string LPM_END {
            get {
                return ResourceManager.GetString("LPM_END", resourceCulture);
            }
        }
        
        internal static string LPM_LPM {
            get {
                return ResourceManager.GetString("LPM_LPM", resourceCulture);
            }
        }
        
        internal static string LPM_PT {
            get {
                return ResourceManager.GetString("LPM_PT", resourceCulture);
            }
        }
        
        internal static string LPM_START {
            get {
                return ResourceManager.GetString("LPM_START", resourceCulture);
            }
        }
        
        internal static string LPM_TOT {
            get {
                return ResourceManager.GetString("LPM_TOT", resourceCulture);
            }
        }
        
        internal static string MALLAMPATI {
            get {
                return ResourceManager.GetString("MALLAMPATI", resourceCulture);
            }
        }
        
        internal static string MASS_CAS {
            get {
                return ResourceManager.GetString("MASS_CAS", resourceCulture);
            }
        }
        
        internal static string MASSCAS_DEFAULT {
            get {
                return ResourceManager.GetString("MASSCAS_DEFAULT", resourceCulture);
            }
        }
        
        internal static string MAXALT {
            get {
                return ResourceManager.GetString("MAXALT", resourceCulture);
            }
        }
        
        internal static string MD_LOOKUP {
            get {
                return ResourceManager.GetString("MD_LOOKUP", resourceCulture);
            }
        }
        
        internal static string MEAN_AIRWAY_PRESSURE {
            get {
                return ResourceManager.GetString("MEAN_AIRWAY_PRESSURE", resourceCulture);
            }
        }
        
        internal static string MED_DOSE {
            get {
                return ResourceManager.GetString("MED_DOSE", resourceCulture);
            }
        }
        
        internal static string MED_DOSEUNIT {
            get {
                return ResourceManager.GetString("MED_DOSEUNIT", resourceCulture);
            }
        }
        
        internal static string MED_ID {
            get {
                return ResourceManager.GetString("MED_ID", resourceCulture);
            }
        }
        
        internal static string MED_ROUTE {
            get {
                return ResourceManager.GetString("MED_ROUTE", resourceCulture);
            }
        }
        
        internal static string MEDFIELD {
            get {
                return ResourceManager.GetString("MEDFIELD", resourceCulture);
            }
        }
        
        internal static string MEDSEQ {
            get {
                return ResourceManager.GetString("MEDSEQ", resourceCulture);
            }
        }
        
        internal static string MEMBRANE_INTACT {
            get {
                return ResourceManager.GetString("MEMBRANE_INTACT", resourceCulture);
            }
        }
        
        internal static string MENTAL_EXT {
            get {
                return ResourceManager.GetString("MENTAL_EXT", resourceCulture);
            }
        }
        
        internal static string MENTAL_STATUS {
            get {
                return ResourceManager.GetString("MENTAL_STATUS", resourceCulture);
            }
        }
        
        internal static string MG {
            get {
                return ResourceManager.GetString("MG", resourceCulture);
            }
        }
        
        internal static string MILE_POST_MAJOR_ROADWAY {
            get {
                return ResourceManager.GetString("MILE_POST_MAJOR_ROADWAY", resourceCulture);
            }
        }
        
        internal static string MNAME {
            get {
                return ResourceManager.GetString("MNAME", resourceCulture);
            }
        }
        
        internal static string mobilever {
            get {
                return ResourceManager.GetString("mobilever", resourceCulture);
            }
        }
        
        internal static string MODIFIED_DT {
            get {
                return ResourceManager.GetString("MODIFIED_DT", resourceCulture);
            }
        }
        
        internal static string MODIFIED_USER_ID {
            get {
                return ResourceManager.GetString("MODIFIED_USER_ID", resourceCulture);
            }
        }
        
        internal static string MOTOR_COMMENTS {
            get {
                return ResourceManager.GetString("MOTOR_COMMENTS", resourceCulture);
            }
        }
        
        internal static string MOTOR_LA {
            get {
                return ResourceManager.GetString("MOTOR_LA", resourceCulture);
            }
        }
        
        internal static string MOTOR_LL {
            get {
                return ResourceManager.GetString("MOTOR_LL", resourceCulture);
            }
        }
        
        internal static string MOTOR_RA {
            get {
                return ResourceManager.GetString("MOTOR_RA", resourceCulture);
            }
        }
        
        internal static string MOTOR_RL {
            get {
                return ResourceManager.GetString("MOTOR_RL", resourceCulture);
            }
        }
        
        internal static string MV {
            get {
                return ResourceManager.GetString("MV", resourceCulture);
            }
        }
        
        internal static string NA {
            get {
                return ResourceManager.GetString("NA", resourceCulture);
            }
        }
        
        internal static string NAME {
            get {
                return ResourceManager.GetString("NAME", resourceCulture);
            }
        }
        
        internal static string NEMSIS_FINAL {
            get {
                return ResourceManager.GetString("NEMSIS_FINAL", resourceCulture);
            }
        }
        
        internal static string NEMSIS3 {
            get {
                return ResourceManager.GetString("NEMSIS3", resourceCulture);
            }
        }
        
        internal static string NEURO_EXT {
            get {
                return ResourceManager.GetString("NEURO_EXT", resourceCulture);
            }
        }
        
        internal static string NEURO_MOTOR {
            get {
                return ResourceManager.GetString("NEURO_MOTOR", resourceCulture);
            }
        }
        
        internal static string NEURO_OUTCOME {
            get {
                return ResourceManager.GetString("NEURO_OUTCOME", resourceCulture);
            }
        }
        
        internal static string NEURO_SENSORY {
            get {
                return ResourceManager.GetString("NEURO_SENSORY", resourceCulture);
            }
        }
        
        internal static string NH4 {
            get {
                return ResourceManager.GetString("NH4", resourceCulture);
            }
        }
        
        internal static string NOK {
            get {
                return ResourceManager.GetString("NOK", resourceCulture);
            }
        }
        
        internal static string OCCLUSIVEDRESSING {
            get {
                return ResourceManager.GetString("OCCLUSIVEDRESSING", resourceCulture);
            }
        }
        
        internal static string OCCUPATION {
            get {
                return ResourceManager.GetString("OCCUPATION", resourceCulture);
            }
        }
        
        internal static string OffloadCold {
            get {
                return ResourceManager.GetString("OffloadCold", resourceCulture);
            }
        }
        
        internal static string OffloadHot {
            get {
                return ResourceManager.GetString("OffloadHot", resourceCulture);
            }
        }
        
        internal static string OLDVALUEDEFICITS {
            get {
                return ResourceManager.GetString("OLDVALUEDEFICITS", resourceCulture);
            }
        }
        
        internal static string OLDVALUEEXAM {
            get {
                return ResourceManager.GetString("OLDVALUEEXAM", resourceCulture);
            }
        }
        
        internal static string OLDVALUEMENTAL {
            get {
                return ResourceManager.GetString("OLDVALUEMENTAL", resourceCulture);
            }
        }
        
        internal static string OLDVALUENEUROLOGICAL {
            get {
                return ResourceManager.GetString("OLDVALUENEUROLOGICAL", resourceCulture);
            }
        }
        
        internal static string OPEN_WOUNDS {
            get {
                return ResourceManager.GetString("OPEN_WOUNDS", resourceCulture);
            }
        }
        
        internal static string os {
            get {
                return ResourceManager.GetString("os", resourceCulture);
            }
        }
        
        internal static string OTHER {
            get {
                return ResourceManager.GetString("OTHER", resourceCulture);
            }
        }
        
        internal static string OTHER_NAME {
            get {
                return ResourceManager.GetString("OTHER_NAME", resourceCulture);
            }
        }
        
        internal static string OTHER_REGISTRY {
            get {
                return ResourceManager.GetString("OTHER_REGISTRY", resourceCulture);
            }
        }
        
        internal static string OTHEREMS {
            get {
                return ResourceManager.GetString("OTHEREMS", resourceCulture);
            }
        }
        
        internal static string OTHERNAMEREC {
            get {
                return ResourceManager.GetString("OTHERNAMEREC", resourceCulture);
            }
        }
        
        internal static string OTHERNAMEREF {
            get {
                return ResourceManager.GetString("OTHERNAMEREF", resourceCulture);
            }
        }
        
        internal static string OUTCOME {
            get {
                return ResourceManager.GetString("OUTCOME", resourceCulture);
            }
        }
        
        internal static string PAIN {
            get {
                return ResourceManager.GetString("PAIN", resourceCulture);
            }
        }
        
        internal static string PAINSCALE_COMMENTS {
            get {
                return ResourceManager.GetString("PAINSCALE_COMMENTS", resourceCulture);
            }
        }
        
        internal static string PAINSCALE_ID {
            get {
                return ResourceManager.GetString("PAINSCALE_ID", resourceCulture);
            }
        }
        
        internal static string PARENT_BLOOD_TYPE {
            get {
                return ResourceManager.GetString("PARENT_BLOOD_TYPE", resourceCulture);
            }
        }
        
        internal static string PARENT_ID {
            get {
                return ResourceManager.GetString("PARENT_ID", resourceCulture);
            }
        }
        
        internal static string PARTIAL_CHART {
            get {
                return ResourceManager.GetString("PARTIAL_CHART", resourceCulture);
            }
        }
        
        internal static string PatientMonitoring {
            get {
                return ResourceManager.GetString("PatientMonitoring", resourceCulture);
            }
        }
        
        internal static string PATIENTWARMING {
            get {
                return ResourceManager.GetString("PATIENTWARMING", resourceCulture);
            }
        }
        
        internal static string PCO2 {
            get {
                return ResourceManager.GetString("PCO2", resourceCulture);
            }
        }
        
        internal static string PediStretcher {
            get {
                return ResourceManager.GetString("PediStretcher", resourceCulture);
            }
        }
        
        internal static string PEEP {
            get {
                return ResourceManager.GetString("PEEP", resourceCulture);
            }
        }
        
        internal static string PEG_CAPPED {
            get {
                return ResourceManager.GetString("PEG_CAPPED", resourceCulture);
            }
        }
        
        internal static string PERFORMED_BY {
            get {
                return ResourceManager.GetString("PERFORMED_BY", resourceCulture);
            }
        }
        
        internal static string PH {
            get {
                return ResourceManager.GetString("PH", resourceCulture);
            }
        }
        
        internal static string PHONE {
            get {
                return ResourceManager.GetString("PHONE", resourceCulture);
            }
        }
        
        internal static string phone_number {
            get {
                return ResourceManager.GetString("phone_number", resourceCulture);
            }
        }
        
        internal static string PhoneSeq {
            get {
                return ResourceManager.GetString("PhoneSeq", resourceCulture);
            }
        }
        
        internal static string PHYSICIAN_CERT_SIGNED_BY {
            get {
                return ResourceManager.GetString("PHYSICIAN_CERT_SIGNED_BY", resourceCulture);
            }
        }
        
        internal static string PIP {
            get {
                return ResourceManager.GetString("PIP", resourceCulture);
            }
        }
        
        internal static string PLAT_PRESSURE {
            get {
                return ResourceManager.GetString("PLAT_PRESSURE", resourceCulture);
            }
        }
        
        internal static string PLTS {
            get {
                return ResourceManager.GetString("PLTS", resourceCulture);
            }
        }
        
        internal static string PMHX_FROM {
            get {
                return ResourceManager.GetString("PMHX_FROM", resourceCulture);
            }
        }
        
        internal static string PO2 {
            get {
                return ResourceManager.GetString("PO2", resourceCulture);
            }
        }
        
        internal static string POSITION {
            get {
                return ResourceManager.GetString("POSITION", resourceCulture);
            }
        }
        
        internal static string PR_COMPDURATION {
            get {
                return ResourceManager.GetString("PR_COMPDURATION", resourceCulture);
            }
        }
        
        internal static string PR_CREW_PS {
            get {
                return ResourceManager.GetString("PR_CREW_PS", resourceCulture);
            }
        }
        
        internal static string PR_CREW_ROLE {
            get {
                return ResourceManager.GetString("PR_CREW_ROLE", resourceCulture);
            }
        }
        
        internal static string PR_CREWROLES_VERSION {
            get {
                return ResourceManager.GetString("PR_CREWROLES_VERSION", resourceCulture);
            }
        }
        
        internal static string PR_DISP_DELAY {
            get {
                return ResourceManager.GetString("PR_DISP_DELAY", resourceCulture);
            }
        }
        
        internal static string PR_DISPATCH_ID_UNIQUE {
            get {
                return ResourceManager.GetString("PR_DISPATCH_ID_UNIQUE", resourceCulture);
            }
        }
        
        internal static string PR_DT_ACKNOWLEDGED {
            get {
                return ResourceManager.GetString("PR_DT_ACKNOWLEDGED", resourceCulture);
            }
        }
        
        internal static string PR_DT_ARRIVE {
            get {
                return ResourceManager.GetString("PR_DT_ARRIVE", resourceCulture);
            }
        }
        
        internal static string PR_DT_ARVREC {
            get {
                return ResourceManager.GetString("PR_DT_ARVREC", resourceCulture);
            }
        }
        
        internal static string PR_DT_ATPT {
            get {
                return ResourceManager.GetString("PR_DT_ATPT", resourceCulture);
            }
        }
        
        internal static string PR_DT_CALL_COMPLETED {
            get {
                return ResourceManager.GetString("PR_DT_CALL_COMPLETED", resourceCulture);
            }
        }
        
        internal static string PR_DT_CANCEL {
            get {
                return ResourceManager.GetString("PR_DT_CANCEL", resourceCulture);
            }
        }
        
        internal static string PR_DT_ENROUTE {
            get {
                return ResourceManager.GetString("PR_DT_ENROUTE", resourceCulture);
            }
        }
        
        internal static string PR_DT_FRESP {
            get {
                return ResourceManager.GetString("PR_DT_FRESP", resourceCulture);
            }
        }
        
        internal static string PR_DT_INJURY {
            get {
                return ResourceManager.GetString("PR_DT_INJURY", resourceCulture);
            }
        }
        
        internal static string PR_DT_INQTRS {
            get {
                return ResourceManager.GetString("PR_DT_INQTRS", resourceCulture);
            }
        }
        
        internal static string PR_DT_LVPT {
            get {
                return ResourceManager.GetString("PR_DT_LVPT", resourceCulture);
            }
        }
        
        internal static string PR_DT_LVREF {
            get {
                return ResourceManager.GetString("PR_DT_LVREF", resourceCulture);
            }
        }
        
        internal static string PR_DT_NOTIFY {
            get {
                return ResourceManager.GetString("PR_DT_NOTIFY", resourceCulture);
            }
        }
        
        internal static string PR_DT_REC {
            get {
                return ResourceManager.GetString("PR_DT_REC", resourceCulture);
            }
        }
        
        internal static string PR_DT_STANDBY {
            get {
                return ResourceManager.GetString("PR_DT_STANDBY", resourceCulture);
            }
        }
        
        internal static string PR_DT_TRANS_SCENE {
            get {
                return ResourceManager.GetString("PR_DT_TRANS_SCENE", resourceCulture);
            }
        }
        
        internal static string PR_DT_TXCARE {
            get {
                return ResourceManager.GetString("PR_DT_TXCARE", resourceCulture);
            }
        }
        
        internal static string PR_EXPOSURE {
            get {
                return ResourceManager.GetString("PR_EXPOSURE", resourceCulture);
            }
        }
        
        internal static string PR_GPS {
            get {
                return ResourceManager.GetString("PR_GPS", resourceCulture);
            }
        }
        
        internal static string PR_GRID {
            get {
                return ResourceManager.GetString("PR_GRID", resourceCulture);
            }
        }
        
        internal static string PR_GRID_LOOKUP {
            get {
                return ResourceManager.GetString("PR_GRID_LOOKUP", resourceCulture);
            }
        }
        
        internal static string PR_HOSP_DESIGNATION {
            get {
                return ResourceManager.GetString("PR_HOSP_DESIGNATION", resourceCulture);
            }
        }
        
        internal static string PR_INJURY_LOCATION {
            get {
                return ResourceManager.GetString("PR_INJURY_LOCATION", resourceCulture);
            }
        }
        
        internal static string PR_LPM {
            get {
                return ResourceManager.GetString("PR_LPM", resourceCulture);
            }
        }
        
        internal static string PR_MD_LOOKUP {
            get {
                return ResourceManager.GetString("PR_MD_LOOKUP", resourceCulture);
            }
        }
        
        internal static string PR_MODE_DESCRIPTORS {
            get {
                return ResourceManager.GetString("PR_MODE_DESCRIPTORS", resourceCulture);
            }
        }
        
        internal static string PR_NEMSIS_INJURY {
            get {
                return ResourceManager.GetString("PR_NEMSIS_INJURY", resourceCulture);
            }
        }
        
        internal static string PR_ODOM {
            get {
                return ResourceManager.GetString("PR_ODOM", resourceCulture);
            }
        }
        
        internal static string PR_PERTNEG {
            get {
                return ResourceManager.GetString("PR_PERTNEG", resourceCulture);
            }
        }
        
        internal static string PR_PT_CONDITION {
            get {
                return ResourceManager.GetString("PR_PT_CONDITION", resourceCulture);
            }
        }
        
        internal static string PR_PT_ID {
            get {
                return ResourceManager.GetString("PR_PT_ID", resourceCulture);
            }
        }
        
        internal static string PR_PT_ID_LABEL {
            get {
                return ResourceManager.GetString("PR_PT_ID_LABEL", resourceCulture);
            }
        }
        
        internal static string PR_PTBLOOD_TYPE {
            get {
                return ResourceManager.GetString("PR_PTBLOOD_TYPE", resourceCulture);
            }
        }
        
        internal static string PR_PTCITIZENSHIP {
            get {
                return ResourceManager.GetString("PR_PTCITIZENSHIP", resourceCulture);
            }
        }
        
        internal static string PR_PTRUN_ID {
            get {
                return ResourceManager.GetString("PR_PTRUN_ID", resourceCulture);
            }
        }
        
        internal static string PR_PTRUN_ID_LABEL {
            get {
                return ResourceManager.GetString("PR_PTRUN_ID_LABEL", resourceCulture);
            }
        }
        
        internal static string PR_PTS_ONSCENE {
            get {
                return ResourceManager.GetString("PR_PTS_ONSCENE", resourceCulture);
            }
        }
        
        internal static string PR_TURNAROUND_DELAY {
            get {
                return ResourceManager.GetString("PR_TURNAROUND_DELAY", resourceCulture);
            }
        }
        
        internal static string PREGNANT {
            get {
                return ResourceManager.GetString("PREGNANT", resourceCulture);
            }
        }
        
        internal static string PRENATAL_CARE {
            get {
                return ResourceManager.GetString("PRENATAL_CARE", resourceCulture);
            }
        }
        
        internal static string PRESSURE_SUPPORT {
            get {
                return ResourceManager.GetString("PRESSURE_SUPPORT", resourceCulture);
            }
        }
        
        internal static string PRID {
            get {
                return ResourceManager.GetString("PRID", resourceCulture);
            }
        }
        
        internal static string PRIMARY_PAYMETHOD {
            get {
                return ResourceManager.GetString("PRIMARY_PAYMETHOD", resourceCulture);
            }
        }
        
        internal static string PRIORITY {
            get {
                return ResourceManager.GetString("PRIORITY", resourceCulture);
            }
        }
        
        internal static string PROCEDURE {
            get {
                return ResourceManager.GetString("PROCEDURE", resourceCulture);
            }
        }
        
        internal static string PROCEDURE_ACTION {
            get {
                return ResourceManager.GetString("PROCEDURE_ACTION", resourceCulture);
            }
        }
        
        internal static string PROCEDURE_ID {
            get {
                return ResourceManager.GetString("PROCEDURE_ID", resourceCulture);
            }
        }
        
        internal static string PROCEDURE_PROTOCOL_ID {
            get {
                return ResourceManager.GetString("PROCEDURE_PROTOCOL_ID", resourceCulture);
            }
        }
        
        internal static string PROCESS_STATUS {
            get {
                return ResourceManager.GetString("PROCESS_STATUS", resourceCulture);
            }
        }
        
        internal static string PROCESSID {
            get {
                return ResourceManager.GetString("PROCESSID", resourceCulture);
            }
        }
        
        internal static string PROTOCOL_CATEGORY_ID {
            get {
                return ResourceManager.GetString("PROTOCOL_CATEGORY_ID", resourceCulture);
            }
        }
        
        internal static string PROTOCOL_ID {
            get {
                return ResourceManager.GetString("PROTOCOL_ID", resourceCulture);
            }
        }
        
        internal static string PROTOCOL_INDEX_IN_PROCESS {
            get {
                return ResourceManager.GetString("PROTOCOL_INDEX_IN_PROCESS", resourceCulture);
            }
        }
        
        internal static string PRVBLANKFORM {
            get {
                return ResourceManager.GetString("PRVBLANKFORM", resourceCulture);
            }
        }
        
        internal static string PRVSAVEDFORM {
            get {
                return ResourceManager.GetString("PRVSAVEDFORM", resourceCulture);
            }
        }
        
        internal static string PS {
            get {
                return ResourceManager.GetString("PS", resourceCulture);
            }
        }
        
        internal static string PT {
            get {
                return ResourceManager.GetString("PT", resourceCulture);
            }
        }
        
        internal static string PT_FROM_WEB {
            get {
                return ResourceManager.GetString("PT_FROM_WEB", resourceCulture);
            }
        }
        
        internal static string PT_MOVED_VIA {
            get {
                return ResourceManager.GetString("PT_MOVED_VIA", resourceCulture);
            }
        }
        
        internal static string PT_POSITION {
            get {
                return ResourceManager.GetString("PT_POSITION", resourceCulture);
            }
        }
        
        internal static string PT_VERIFIED {
            get {
                return ResourceManager.GetString("PT_VERIFIED", resourceCulture);
            }
        }
        
        internal static string PTA {
            get {
                return ResourceManager.GetString("PTA", resourceCulture);
            }
        }
        
        internal static string PTID {
            get {
                return ResourceManager.GetString("PTID", resourceCulture);
            }
        }
        
        internal static string PTRUN_ID {
            get {
                return ResourceManager.GetString("PTRUN_ID", resourceCulture);
            }
        }
        
        internal static string PTS_AIR {
            get {
                return ResourceManager.GetString("PTS_AIR", resourceCulture);
            }
        }
        
        internal static string PTS_BP {
            get {
                return ResourceManager.GetString("PTS_BP", resourceCulture);
            }
        }
        
        internal static string PTS_CNS {
            get {
                return ResourceManager.GetString("PTS_CNS", resourceCulture);
            }
        }
        
        internal static string PTS_SCORE {
            get {
                return ResourceManager.GetString("PTS_SCORE", resourceCulture);
            }
        }
        
        internal static string PTS_SIZE {
            get {
                return ResourceManager.GetString("PTS_SIZE", resourceCulture);
            }
        }
        
        internal static string PTS_SKEL {
            get {
                return ResourceManager.GetString("PTS_SKEL", resourceCulture);
            }
        }
        
        internal static string PTS_WOUND {
            get {
                return ResourceManager.GetString("PTS_WOUND", resourceCulture);
            }
        }
        
        internal static string PTT {
            get {
                return ResourceManager.GetString("PTT", resourceCulture);
            }
        }
        
        internal static string PULSE {
            get {
                return ResourceManager.GetString("PULSE", resourceCulture);
            }
        }
        
        internal static string PUPIL_REACT {
            get {
                return ResourceManager.GetString("PUPIL_REACT", resourceCulture);
            }
        }
        
        internal static string question {
            get {
                return ResourceManager.GetString("question", resourceCulture);
            }
        }
        
        internal static string RACE {
            get {
                return ResourceManager.GetString("RACE", resourceCulture);
            }
        }
        
        internal static string RACE_ID {
            get {
                return ResourceManager.GetString("RACE_ID", resourceCulture);
            }
        }
        
        internal static string RANK {
            get {
                return ResourceManager.GetString("RANK", resourceCulture);
            }
        }
        
        internal static string RATE {
            get {
                return ResourceManager.GetString("RATE", resourceCulture);
            }
        }
        
        internal static string RBC {
            get {
                return ResourceManager.GetString("RBC", resourceCulture);
            }
        }
        
        internal static string REC_CITYEMS {
            get {
                return ResourceManager.GetString("REC_CITYEMS", resourceCulture);
            }
        }
        
        internal static string REC_COUNTY {
            get {
                return ResourceManager.GetString("REC_COUNTY", resourceCulture);
            }
        }
        
        internal static string REC_HOSP_DESIGNATION {
            get {
                return ResourceManager.GetString("REC_HOSP_DESIGNATION", resourceCulture);
            }
        }
        
        internal static string REC_ID {
            get {
                return ResourceManager.GetString("REC_ID", resourceCulture);
            }
        }
        
        internal static string REC_IDEMSNAME {
            get {
                return ResourceManager.GetString("REC_IDEMSNAME", resourceCulture);
            }
        }
        
        internal static string REC_MD {
            get {
                return ResourceManager.GetString("REC_MD", resourceCulture);
            }
        }
        
        internal static string REC_MODE {
            get {
                return ResourceManager.GetString("REC_MODE", resourceCulture);
            }
        }
        
        internal static string REC_RN {
            get {
                return ResourceManager.GetString("REC_RN", resourceCulture);
            }
        }
        
        internal static string REC_STATEEMS {
            get {
                return ResourceManager.GetString("REC_STATEEMS", resourceCulture);
            }
        }
        
        internal static string REC_TYPE {
            get {
                return ResourceManager.GetString("REC_TYPE", resourceCulture);
            }
        }
        
        internal static string REC_UNIT {
            get {
                return ResourceManager.GetString("REC_UNIT", resourceCulture);
            }
        }
        
        internal static string RED_ID {
            get {
                return ResourceManager.GetString("RED_ID", resourceCulture);
            }
        }
        
        internal static string REF_CITYEMS {
            get {
                return ResourceManager.GetString("REF_CITYEMS", resourceCulture);
            }
        }
        
        internal static string REF_COUNTY {
            get {
                return ResourceManager.GetString("REF_COUNTY", resourceCulture);
            }
        }
        
        internal static string REF_COUNTYEMSVALUE {
            get {
                return ResourceManager.GetString("REF_COUNTYEMSVALUE", resourceCulture);
            }
        }
        
        internal static string REF_ID {
            get {
                return ResourceManager.GetString("REF_ID", resourceCulture);
            }
        }
        
        internal static string REF_IDEMSNAME {
            get {
                return ResourceManager.GetString("REF_IDEMSNAME", resourceCulture);
            }
        }
        
        internal static string REF_MD {
            get {
                return ResourceManager.GetString("REF_MD", resourceCulture);
            }
        }
        
        internal static string REF_MODE {
            get {
                return ResourceManager.GetString("REF_MODE", resourceCulture);
            }
        }
        
        internal static string REF_RN {
            get {
                return ResourceManager.GetString("REF_RN", resourceCulture);
            }
        }
        
        internal static string REF_STATEEMS {
            get {
                return ResourceManager.GetString("REF_STATEEMS", resourceCulture);
            }
        }
        
        internal static string REF_TYPE {
            get {
                return ResourceManager.GetString("REF_TYPE", resourceCulture);
            }
        }
        
        internal static string REF_ZIP {
            get {
                return ResourceManager.GetString("REF_ZIP", resourceCulture);
            }
        }
        
        internal static string REFREC {
            get {
                return ResourceManager.GetString("REFREC", resourceCulture);
            }
        }
        
        internal static string RELATED_NOK {
            get {
                return ResourceManager.GetString("RELATED_NOK", resourceCulture);
            }
        }
        
        internal static string RELATED_PTID {
            get {
                return ResourceManager.GetString("RELATED_PTID", resourceCulture);
            }
        }
        
        internal static string RELATED_TYPE {
            get {
                return ResourceManager.GetString("RELATED_TYPE", resourceCulture);
            }
        }
        
        internal static string REPORT_TYPE {
            get {
                return ResourceManager.GetString("REPORT_TYPE", resourceCulture);
            }
        }
        
        internal static string requestor_id {
            get {
                return ResourceManager.GetString("requestor_id", resourceCulture);
            }
        }
        
        internal static string RESIDENT {
            get {
                return ResourceManager.GetString("RESIDENT", resourceCulture);
            }
        }
        
        internal static string RESP_RATEM {
            get {
                return ResourceManager.GetString("RESP_RATEM", resourceCulture);
            }
        }
        
        internal static string RESP_SOUNDS {
            get {
                return ResourceManager.GetString("RESP_SOUNDS", resourceCulture);
            }
        }
        
        internal static string RESPIRATION {
            get {
                return ResourceManager.GetString("RESPIRATION", resourceCulture);
            }
        }
        
        internal static string RESPONSE {
            get {
                return ResourceManager.GetString("RESPONSE", resourceCulture);
            }
        }
        
        internal static string RESPONSE_CODE {
            get {
                return ResourceManager.GetString("RESPONSE_CODE", resourceCulture);
            }
        }
        
        internal static string RESPONSECODE {
            get {
                return ResourceManager.GetString("RESPONSECODE", resourceCulture);
            }
        }
        
        internal static string RESTRAIN_POST {
            get {
                return ResourceManager.GetString("RESTRAIN_POST", resourceCulture);
            }
        }
        
        internal static string RESTRAIN_PRE {
            get {
                return ResourceManager.GetString("RESTRAIN_PRE", resourceCulture);
            }
        }
        
        internal static string RESTRICT_UNIT_TO_BASE_SITE {
            get {
                return ResourceManager.GetString("RESTRICT_UNIT_TO_BASE_SITE", resourceCulture);
            }
        }
        
        internal static string REVERSED {
            get {
                return ResourceManager.GetString("REVERSED", resourceCulture);
            }
        }
        
        internal static string RFT_COMMENT {
            get {
                return ResourceManager.GetString("RFT_COMMENT", resourceCulture);
            }
        }
        
        internal static string RHY_CODED {
            get {
                return ResourceManager.GetString("RHY_CODED", resourceCulture);
            }
        }
        
        internal static string RHY_ID {
            get {
                return ResourceManager.GetString("RHY_ID", resourceCulture);
            }
        }
        
        internal static string RIGHTCONSENT {
            get {
                return ResourceManager.GetString("RIGHTCONSENT", resourceCulture);
            }
        }
        
        internal static string RIGHTGPS {
            get {
                return ResourceManager.GetString("RIGHTGPS", resourceCulture);
            }
        }
        
        internal static string RIGHTPATIENT {
            get {
                return ResourceManager.GetString("RIGHTPATIENT", resourceCulture);
            }
        }
        
        internal static string RIGHTPOSITION {
            get {
                return ResourceManager.GetString("RIGHTPOSITION", resourceCulture);
            }
        }
        
        internal static string RIGHTPROCEDURE {
            get {
                return ResourceManager.GetString("RIGHTPROCEDURE", resourceCulture);
            }
        }
        
        internal static string RIGHTSITESIDE {
            get {
                return ResourceManager.GetString("RIGHTSITESIDE", resourceCulture);
            }
        }
        
        internal static string ROLE {
            get {
                return ResourceManager.GetString("ROLE", resourceCulture);
            }
        }
        
        internal static string RTS_BP {
            get {
                return ResourceManager.GetString("RTS_BP", resourceCulture);
            }
        }
        
        internal static string RTS_RESP {
            get {
                return ResourceManager.GetString("RTS_RESP", resourceCulture);
            }
        }
        
        internal static string S {
            get {
                return ResourceManager.GetString("S", resourceCulture);
            }
        }
        
        internal static string SafetyBrief {
            get {
                return ResourceManager.GetString("SafetyBrief", resourceCulture);
            }
        }
        
        internal static string SafetyRestraints {
            get {
                return ResourceManager.GetString("SafetyRestraints", resourceCulture);
            }
        }
        
        internal static string SAME_RESIDENCE {
            get {
                return ResourceManager.GetString("SAME_RESIDENCE", resourceCulture);
            }
        }
        
        internal static string SAT {
            get {
                return ResourceManager.GetString("SAT", resourceCulture);
            }
        }
        
        internal static string SAVEDFORM {
            get {
                return ResourceManager.GetString("SAVEDFORM", resourceCulture);
            }
        }
        
        internal static string SCENEGPS {
            get {
                return ResourceManager.GetString("SCENEGPS", resourceCulture);
            }
        }
        
        internal static string SCENEGRID {
            get {
                return ResourceManager.GetString("SCENEGRID", resourceCulture);
            }
        }
        
        internal static string SCHED {
            get {
                return ResourceManager.GetString("SCHED", resourceCulture);
            }
        }
        
        internal static string SEAT_LOCATION {
            get {
                return ResourceManager.GetString("SEAT_LOCATION", resourceCulture);
            }
        }
        
        internal static string SEAT_OCCUPIED {
            get {
                return ResourceManager.GetString("SEAT_OCCUPIED", resourceCulture);
            }
        }
        
        internal static string SEATBELT_USE {
            get {
                return ResourceManager.GetString("SEATBELT_USE", resourceCulture);
            }
        }
        
        internal static string SEATROW {
            get {
                return ResourceManager.GetString("SEATROW", resourceCulture);
            }
        }
        
        internal static string SECDURATION {
            get {
                return ResourceManager.GetString("SECDURATION", resourceCulture);
            }
        }
        
        internal static string SECDURATIONNULLABLE {
            get {
                return ResourceManager.GetString("SECDURATIONNULLABLE", resourceCulture);
            }
        }
        
        internal static string SECDURUNITS {
            get {
                return ResourceManager.GetString("SECDURUNITS", resourceCulture);
            }
        }
        
        internal static string SECTION {
            get {
                return ResourceManager.GetString("SECTION", resourceCulture);
            }
        }
        
        internal static string SeizurePrecautions {
            get {
                return ResourceManager.GetString("SeizurePrecautions", resourceCulture);
            }
        }
        
        internal static string SELECTED_IMP_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_IMP_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_IMP_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_IMP_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_IND_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_IND_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_INSSGIVEN_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_INSSGIVEN_VALUE", resourceCulture);
            }
        }
        
        internal static string SELECTED_SYS_TEXT {
            get {
                return ResourceManager.GetString("SELECTED_SYS_TEXT", resourceCulture);
            }
        }
        
        internal static string SELECTED_SYS_VALUE {
            get {
                return ResourceManager.GetString("SELECTED_SYS_VALUE", resourceCulture);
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
        
        internal static string SELLICK_MANUEVER {
            get {
                return ResourceManager.GetString("SELLICK_MANUEVER", resourceCulture);
            }
        }
        
        internal static string SENSITIVITY {
            get {
                return ResourceManager.GetString("SENSITIVITY", resourceCulture);
            }
        }
        
        internal static string SENSORY_LA {
            get {
                return ResourceManager.GetString("SENSORY_LA", resourceCulture);
            }
        }
        
        internal static string SENSORY_LL {
            get {
                return ResourceManager.GetString("SENSORY_LL", resourceCulture);
            }
        }
        
        internal static string SENSORY_RA {
            get {
                return ResourceManager.GetString("SENSORY_RA", resourceCulture);
            }
        }
        
        internal static string SENSORY_RL {
            get {
                return ResourceManager.GetString("SENSORY_RL", resourceCulture);
            }
        }
        
        internal static string SEQ {
            get {
                return ResourceManager.GetString("SEQ", resourceCulture);
            }
        }
        
        internal static string SERVICE_ID {
            get {
                return ResourceManager.GetString("SERVICE_ID", resourceCulture);
            }
        }
        
        internal static string SEX {
            get {
                return ResourceManager.GetString("SEX", resourceCulture);
            }
        }
        
        internal static string SHIFT_ID {
            get {
                return ResourceManager.GetString("SHIFT_ID", resourceCulture);
            }
        }
        
        internal static string SHOW_PG8_V3_PROCEDURES {
            get {
                return ResourceManager.GetString("SHOW_PG8_V3_PROCEDURES", resourceCulture);
            }
        }
        
        internal static string SHOW_RTS {
            get {
                return ResourceManager.GetString("SHOW_RTS", resourceCulture);
            }
        }
        
        internal static string SIGNATURE {
            get {
                return ResourceManager.GetString("SIGNATURE", resourceCulture);
            }
        }
        
        internal static string SIGNATURE_ID {
            get {
                return ResourceManager.GetString("SIGNATURE_ID", resourceCulture);
            }
        }
        
        internal static string SITE_ADMINISTERED {
            get {
                return ResourceManager.GetString("SITE_ADMINISTERED", resourceCulture);
            }
        }
        
        internal static string SITE_ADMINISTERED_TEXT {
            get {
                return ResourceManager.GetString("SITE_ADMINISTERED_TEXT", resourceCulture);
            }
        }
        
        internal static string SKELETAL {
            get {
                return ResourceManager.GetString("SKELETAL", resourceCulture);
            }
        }
        
        internal static string SKIN {
            get {
                return ResourceManager.GetString("SKIN", resourceCulture);
            }
        }
        
        internal static string SLOWGAS_POST {
            get {
                return ResourceManager.GetString("SLOWGAS_POST", resourceCulture);
            }
        }
        
        internal static string SLOWGAS_PRE {
            get {
                return ResourceManager.GetString("SLOWGAS_PRE", resourceCulture);
            }
        }
        
        internal static string SQL_HOSPSTATUS_PR_DETAILS_ID {
            get {
                return ResourceManager.GetString("SQL_HOSPSTATUS_PR_DETAILS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_ADDRESS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_ADDRESS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_AIR_MODIFIER_ID {
            get {
                return ResourceManager.GetString("SQL_PR_AIR_MODIFIER_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_ASSESS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_ASSESS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_ASSESS_SELECT_ID {
            get {
                return ResourceManager.GetString("SQL_PR_ASSESS_SELECT_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_BARRIERS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_BARRIERS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_BLOOD_PRODUCTS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_BLOOD_PRODUCTS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_CARDIAC_ARREST_ID {
            get {
                return ResourceManager.GetString("SQL_PR_CARDIAC_ARREST_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_CMS_CODING_ID {
            get {
                return ResourceManager.GetString("SQL_PR_CMS_CODING_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_COMPLAINT_ID {
            get {
                return ResourceManager.GetString("SQL_PR_COMPLAINT_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_CREW_ID {
            get {
                return ResourceManager.GetString("SQL_PR_CREW_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_DESTINATION_BASIS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_DESTINATION_BASIS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_DISASTER_ID {
            get {
                return ResourceManager.GetString("SQL_PR_DISASTER_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_DISPO_INSTRUCTIONS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_DISPO_INSTRUCTIONS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_DNR_ID {
            get {
                return ResourceManager.GetString("SQL_PR_DNR_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_EXAM_FINDINGS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_EXAM_FINDINGS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_EXAM_ID {
            get {
                return ResourceManager.GetString("SQL_PR_EXAM_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_EXT_EMSIRS2_TRIAGE_PRID_ID {
            get {
                return ResourceManager.GetString("SQL_PR_EXT_EMSIRS2_TRIAGE_PRID_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_EXT_IL2_RESOURCES_PRID_ID {
            get {
                return ResourceManager.GetString("SQL_PR_EXT_IL2_RESOURCES_PRID_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_FLUIDS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_FLUIDS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_FLUIDS_V2_ID {
            get {
                return ResourceManager.GetString("SQL_PR_FLUIDS_V2_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_FORMS_CUSTOM_ID {
            get {
                return ResourceManager.GetString("SQL_PR_FORMS_CUSTOM_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_FORMS_SIGNATURE_ID {
            get {
                return ResourceManager.GetString("SQL_PR_FORMS_SIGNATURE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_GCS_QUALIFIER_ID {
            get {
                return ResourceManager.GetString("SQL_PR_GCS_QUALIFIER_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_HOSP_UPDATE_ED_INJ_ID {
            get {
                return ResourceManager.GetString("SQL_PR_HOSP_UPDATE_ED_INJ_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_HOSP_UPDATE_ID {
            get {
                return ResourceManager.GetString("SQL_PR_HOSP_UPDATE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_HOSP_UPDATE_PROCEDURES_ID {
            get {
                return ResourceManager.GetString("SQL_PR_HOSP_UPDATE_PROCEDURES_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_HOSP_UPDATE_REPORTS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_HOSP_UPDATE_REPORTS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_IABP_ID {
            get {
                return ResourceManager.GetString("SQL_PR_IABP_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_IMMOB_ASSESSMENT_ID {
            get {
                return ResourceManager.GetString("SQL_PR_IMMOB_ASSESSMENT_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_IMMOB_SITE_ID {
            get {
                return ResourceManager.GetString("SQL_PR_IMMOB_SITE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_INJURY_ID {
            get {
                return ResourceManager.GetString("SQL_PR_INJURY_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_INJURY_LOCATION_ID {
            get {
                return ResourceManager.GetString("SQL_PR_INJURY_LOCATION_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_INJURY_MECH_ID {
            get {
                return ResourceManager.GetString("SQL_PR_INJURY_MECH_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_JC_TIMEOUT_ID {
            get {
                return ResourceManager.GetString("SQL_PR_JC_TIMEOUT_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_LABS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_LABS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_MAIN_ID {
            get {
                return ResourceManager.GetString("SQL_PR_MAIN_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_MVI_ACN_CALLBACK_ID {
            get {
                return ResourceManager.GetString("SQL_PR_MVI_ACN_CALLBACK_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_MVI_ACN_DELTAV_ID {
            get {
                return ResourceManager.GetString("SQL_PR_MVI_ACN_DELTAV_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_MVI_ACN_SEAT_GROUP_ID {
            get {
                return ResourceManager.GetString("SQL_PR_MVI_ACN_SEAT_GROUP_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_MVI_ID {
            get {
                return ResourceManager.GetString("SQL_PR_MVI_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_MVI_IMPACT_ID {
            get {
                return ResourceManager.GetString("SQL_PR_MVI_IMPACT_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_MVI_SAFETY_ID {
            get {
                return ResourceManager.GetString("SQL_PR_MVI_SAFETY_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_MVI_VEHIMPACT_ID {
            get {
                return ResourceManager.GetString("SQL_PR_MVI_VEHIMPACT_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_NABC_ID {
            get {
                return ResourceManager.GetString("SQL_PR_NABC_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_NEGATIVE_ID {
            get {
                return ResourceManager.GetString("SQL_PR_NEGATIVE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_OTHER_AGENCIES_ID {
            get {
                return ResourceManager.GetString("SQL_PR_OTHER_AGENCIES_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_OTHER_EMS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_OTHER_EMS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PAINSCALE_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PAINSCALE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PCS_REASON_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PCS_REASON_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PRIOR_IVS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PRIOR_IVS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PRIOR_MEDS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PRIOR_MEDS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PROC_AIRWAY_FAIL_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PROC_AIRWAY_FAIL_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PROC_AIRWAY_INDICATOR_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PROC_AIRWAY_INDICATOR_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PROC_COMPLICATIONS_AIRWAY_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PROC_COMPLICATIONS_AIRWAY_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PROC_COMPLICATIONS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PROC_COMPLICATIONS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PROC_INTUBATION_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PROC_INTUBATION_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PROCEDURES_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PROCEDURES_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PT_EMAIL_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PT_EMAIL_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PT_EMPLOYER_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PT_EMPLOYER_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PT_FOLLOWUP_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PT_FOLLOWUP_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PT_MOLST_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PT_MOLST_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PT_PHONE_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PT_PHONE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PT_PMHX_OBT_FROM_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PT_PMHX_OBT_FROM_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_PT_RACE_ID {
            get {
                return ResourceManager.GetString("SQL_PR_PT_RACE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_REFREC_ID {
            get {
                return ResourceManager.GetString("SQL_PR_REFREC_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_REGISTRY_CANDIDATE_ID {
            get {
                return ResourceManager.GetString("SQL_PR_REGISTRY_CANDIDATE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_RESPONSEMODE_DESCR_ID {
            get {
                return ResourceManager.GetString("SQL_PR_RESPONSEMODE_DESCR_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_RSQ_911_ID {
            get {
                return ResourceManager.GetString("SQL_PR_RSQ_911_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_SAFETYBRIEF_ID {
            get {
                return ResourceManager.GetString("SQL_PR_SAFETYBRIEF_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_TEMPLATE_APPLIED_ID {
            get {
                return ResourceManager.GetString("SQL_PR_TEMPLATE_APPLIED_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_TRANSPORTMODE_DESCR_ID {
            get {
                return ResourceManager.GetString("SQL_PR_TRANSPORTMODE_DESCR_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_VENT_CHANGE_RATIONALE_ID {
            get {
                return ResourceManager.GetString("SQL_PR_VENT_CHANGE_RATIONALE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_VENT_ID {
            get {
                return ResourceManager.GetString("SQL_PR_VENT_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_VITALS_ECGMETHOD_ID {
            get {
                return ResourceManager.GetString("SQL_PR_VITALS_ECGMETHOD_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_VITALS_ID {
            get {
                return ResourceManager.GetString("SQL_PR_VITALS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_VITALS_RHYTHM_ID {
            get {
                return ResourceManager.GetString("SQL_PR_VITALS_RHYTHM_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PR_WOUNDCARE_SITE_ID {
            get {
                return ResourceManager.GetString("SQL_PR_WOUNDCARE_SITE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_BILLING_ID {
            get {
                return ResourceManager.GetString("SQL_PT_BILLING_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_DELIVERY_COMP_ID {
            get {
                return ResourceManager.GetString("SQL_PT_DELIVERY_COMP_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_DELIVERY_PRESENTATION_ID {
            get {
                return ResourceManager.GetString("SQL_PT_DELIVERY_PRESENTATION_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_EMPLOYER_ID {
            get {
                return ResourceManager.GetString("SQL_PT_EMPLOYER_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_IMMUNE_ID {
            get {
                return ResourceManager.GetString("SQL_PT_IMMUNE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_MAIN_ID {
            get {
                return ResourceManager.GetString("SQL_PT_MAIN_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_MATERNAL_DISEASE_ID {
            get {
                return ResourceManager.GetString("SQL_PT_MATERNAL_DISEASE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_MEDDETAILS_ID {
            get {
                return ResourceManager.GetString("SQL_PT_MEDDETAILS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_NEO_APGAR_ID {
            get {
                return ResourceManager.GetString("SQL_PT_NEO_APGAR_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_NEO_EYECARE_ID {
            get {
                return ResourceManager.GetString("SQL_PT_NEO_EYECARE_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_NEO_MEMBRANES_ID {
            get {
                return ResourceManager.GetString("SQL_PT_NEO_MEMBRANES_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_NEO_TOCOLYTICS_ID {
            get {
                return ResourceManager.GetString("SQL_PT_NEO_TOCOLYTICS_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_NEONATAL_ID {
            get {
                return ResourceManager.GetString("SQL_PT_NEONATAL_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_NPP_ID {
            get {
                return ResourceManager.GetString("SQL_PT_NPP_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_PROTOCOL_ACTION_ID {
            get {
                return ResourceManager.GetString("SQL_PT_PROTOCOL_ACTION_ID", resourceCulture);
            }
        }
        
        internal static string SQL_PT_RELATIVES_ID {
            get {
                return ResourceManager.GetString("SQL_PT_RELATIVES_ID", resourceCulture);
            }
        }
        
        internal static string SQL_TB_PRPROTOCOL_BUTTON_ID {
            get {
                return ResourceManager.GetString("SQL_TB_PRPROTOCOL_BUTTON_ID", resourceCulture);
            }
        }
        
        internal static string SSN {
            get {
                return ResourceManager.GetString("SSN", resourceCulture);
            }
        }
        
        internal static string STAFF_DEFAULT {
            get {
                return ResourceManager.GetString("STAFF_DEFAULT", resourceCulture);
            }
        }
        
        internal static string STATE {
            get {
                return ResourceManager.GetString("STATE", resourceCulture);
            }
        }
        
        internal static string STATE_ABBR {
            get {
                return ResourceManager.GetString("STATE_ABBR", resourceCulture);
            }
        }
        
        internal static string STATELABLE {
            get {
                return ResourceManager.GetString("STATELABLE", resourceCulture);
            }
        }
        
        internal static string STRENGTH {
            get {
                return ResourceManager.GetString("STRENGTH", resourceCulture);
            }
        }
        
        internal static string STYLET {
            get {
                return ResourceManager.GetString("STYLET", resourceCulture);
            }
        }
        
        internal static string SUBSCRIBER {
            get {
                return ResourceManager.GetString("SUBSCRIBER", resourceCulture);
            }
        }
        
        internal static string SUFFIX {
            get {
                return ResourceManager.GetString("SUFFIX", resourceCulture);
            }
        }
        
        internal static string SVO2 {
            get {
                return ResourceManager.GetString("SVO2", resourceCulture);
            }
        }
        
        internal static string TABLESTODELETERELATEDTOPTID {
            get {
                return ResourceManager.GetString("TABLESTODELETERELATEDTOPTID", resourceCulture);
            }
        }
        
        internal static string TAIL_NUMBER {
            get {
                return ResourceManager.GetString("TAIL_NUMBER", resourceCulture);
            }
        }
        
        internal static string TASERBARBREMOVAL {
            get {
                return ResourceManager.GetString("TASERBARBREMOVAL", resourceCulture);
            }
        }
        
        internal static string TASK {
            get {
                return ResourceManager.GetString("TASK", resourceCulture);
            }
        }
        
        internal static string TBILI {
            get {
                return ResourceManager.GetString("TBILI", resourceCulture);
            }
        }
        
        internal static string TEMPLATE_APPLIED {
            get {
                return ResourceManager.GetString("TEMPLATE_APPLIED", resourceCulture);
            }
        }
        
        internal static string TIME {
            get {
                return ResourceManager.GetString("TIME", resourceCulture);
            }
        }
        
        internal static string TIME_TO_WARN {
            get {
                return ResourceManager.GetString("TIME_TO_WARN", resourceCulture);
            }
        }
        
        internal static string TIME1_POST {
            get {
                return ResourceManager.GetString("TIME1_POST", resourceCulture);
            }
        }
        
        internal static string TIME1_PRE {
            get {
                return ResourceManager.GetString("TIME1_PRE", resourceCulture);
            }
        }
        
        internal static string TIME2_POST {
            get {
                return ResourceManager.GetString("TIME2_POST", resourceCulture);
            }
        }
        
        internal static string TIME2_PRE {
            get {
                return ResourceManager.GetString("TIME2_PRE", resourceCulture);
            }
        }
        
        internal static string TIME3_POST {
            get {
                return ResourceManager.GetString("TIME3_POST", resourceCulture);
            }
        }
        
        internal static string TIME3_PRE {
            get {
                return ResourceManager.GetString("TIME3_PRE", resourceCulture);
            }
        }
        
        internal static string TIME4_POST {
            get {
                return ResourceManager.GetString("TIME4_POST", resourceCulture);
            }
        }
        
        internal static string TIME4_PRE {
            get {
                return ResourceManager.GetString("TIME4_PRE", resourceCulture);
            }
        }
        
        internal static string TIME5_POST {
            get {
                return ResourceManager.GetString("TIME5_POST", resourceCulture);
            }
        }
        
        internal static string TIME5_PRE {
            get {
                return ResourceManager.GetString("TIME5_PRE", resourceCulture);
            }
        }
        
        internal static string TimeOut {
            get {
                return ResourceManager.GetString("TimeOut", resourceCulture);
            }
        }
        
        internal static string TIMING_POST {
            get {
                return ResourceManager.GetString("TIMING_POST", resourceCulture);
            }
        }
        
        internal static string TIMING_PRE {
            get {
                return ResourceManager.GetString("TIMING_PRE", resourceCulture);
            }
        }
        
        internal static string TOURNIQUETAPPLIED {
            get {
                return ResourceManager.GetString("TOURNIQUETAPPLIED", resourceCulture);
            }
        }
        
        internal static string TOURNIQUETUSED {
            get {
                return ResourceManager.GetString("TOURNIQUETUSED", resourceCulture);
            }
        }
        
        internal static string TRANSFUSION_BY {
            get {
                return ResourceManager.GetString("TRANSFUSION_BY", resourceCulture);
            }
        }
        
        internal static string TRANSFUSION_CONSENT {
            get {
                return ResourceManager.GetString("TRANSFUSION_CONSENT", resourceCulture);
            }
        }
        
        internal static string TRANSFUSION_CONSENT_DATE {
            get {
                return ResourceManager.GetString("TRANSFUSION_CONSENT_DATE", resourceCulture);
            }
        }
        
        internal static string TRANSFUSION_END_DATE {
            get {
                return ResourceManager.GetString("TRANSFUSION_END_DATE", resourceCulture);
            }
        }
        
        internal static string TRANSFUSION_ORDER {
            get {
                return ResourceManager.GetString("TRANSFUSION_ORDER", resourceCulture);
            }
        }
        
        internal static string TRANSFUSION_START_DATE {
            get {
                return ResourceManager.GetString("TRANSFUSION_START_DATE", resourceCulture);
            }
        }
        
        internal static string TRAUMACODE {
            get {
                return ResourceManager.GetString("TRAUMACODE", resourceCulture);
            }
        }
        
        internal static string TRIAGE_CODE {
            get {
                return ResourceManager.GetString("TRIAGE_CODE", resourceCulture);
            }
        }
        
        internal static string TRIAGE_COLOR {
            get {
                return ResourceManager.GetString("TRIAGE_COLOR", resourceCulture);
            }
        }
        
        internal static string TRIGGER_POST {
            get {
                return ResourceManager.GetString("TRIGGER_POST", resourceCulture);
            }
        }
        
        internal static string TRIGGER_PRE {
            get {
                return ResourceManager.GetString("TRIGGER_PRE", resourceCulture);
            }
        }
        
        internal static string TROPONIN {
            get {
                return ResourceManager.GetString("TROPONIN", resourceCulture);
            }
        }
        
        internal static string TV {
            get {
                return ResourceManager.GetString("TV", resourceCulture);
            }
        }
        
        internal static string TYPE {
            get {
                return ResourceManager.GetString("TYPE", resourceCulture);
            }
        }
        
        internal static string TYPE_OF_SERVICE {
            get {
                return ResourceManager.GetString("TYPE_OF_SERVICE", resourceCulture);
            }
        }
        
        internal static string U {
            get {
                return ResourceManager.GetString("U", resourceCulture);
            }
        }
        
        internal static string UNIT {
            get {
                return ResourceManager.GetString("UNIT", resourceCulture);
            }
        }
        
        internal static string UNIT_COMPLETE {
            get {
                return ResourceManager.GetString("UNIT_COMPLETE", resourceCulture);
            }
        }
        
        internal static string UNIT_ID {
            get {
                return ResourceManager.GetString("UNIT_ID", resourceCulture);
            }
        }
        
        internal static string UNIT_LOCAL_ID {
            get {
                return ResourceManager.GetString("UNIT_LOCAL_ID", resourceCulture);
            }
        }
        
        internal static string UNIT_STAFF {
            get {
                return ResourceManager.GetString("UNIT_STAFF", resourceCulture);
            }
        }
        
        internal static string UNK_ADDR {
            get {
                return ResourceManager.GetString("UNK_ADDR", resourceCulture);
            }
        }
        
        internal static string UNK_ALS {
            get {
                return ResourceManager.GetString("UNK_ALS", resourceCulture);
            }
        }
        
        internal static string UNK_CIRC {
            get {
                return ResourceManager.GetString("UNK_CIRC", resourceCulture);
            }
        }
        
        internal static string UNK_CPR {
            get {
                return ResourceManager.GetString("UNK_CPR", resourceCulture);
            }
        }
        
        internal static string UNK_DEFIB {
            get {
                return ResourceManager.GetString("UNK_DEFIB", resourceCulture);
            }
        }
        
        internal static string UNK_DISC {
            get {
                return ResourceManager.GetString("UNK_DISC", resourceCulture);
            }
        }
        
        internal static string UNK_VENT {
            get {
                return ResourceManager.GetString("UNK_VENT", resourceCulture);
            }
        }
        
        internal static string UNK_WITNESSED {
            get {
                return ResourceManager.GetString("UNK_WITNESSED", resourceCulture);
            }
        }
        
        internal static string UP_TO_DATE {
            get {
                return ResourceManager.GetString("UP_TO_DATE", resourceCulture);
            }
        }
        
        internal static string UPLOADED_BY {
            get {
                return ResourceManager.GetString("UPLOADED_BY", resourceCulture);
            }
        }
        
        internal static string UPLOADED_DT {
            get {
                return ResourceManager.GetString("UPLOADED_DT", resourceCulture);
            }
        }
        
        internal static string USER_COMMENTS {
            get {
                return ResourceManager.GetString("USER_COMMENTS", resourceCulture);
            }
        }
        
        internal static string USER_ID {
            get {
                return ResourceManager.GetString("USER_ID", resourceCulture);
            }
        }
        
        internal static string VALUEDEFICITS {
            get {
                return ResourceManager.GetString("VALUEDEFICITS", resourceCulture);
            }
        }
        
        internal static string VALUEEXAM {
            get {
                return ResourceManager.GetString("VALUEEXAM", resourceCulture);
            }
        }
        
        internal static string VALUEMENTAL {
            get {
                return ResourceManager.GetString("VALUEMENTAL", resourceCulture);
            }
        }
        
        internal static string VALUENEUROLOGICAL {
            get {
                return ResourceManager.GetString("VALUENEUROLOGICAL", resourceCulture);
            }
        }
        
        internal static string VARIABILITY {
            get {
                return ResourceManager.GetString("VARIABILITY", resourceCulture);
            }
        }
        
        internal static string VEHCGPS {
            get {
                return ResourceManager.GetString("VEHCGPS", resourceCulture);
            }
        }
        
        internal static string VENT_MODE {
            get {
                return ResourceManager.GetString("VENT_MODE", resourceCulture);
            }
        }
        
        internal static string VENTRICULOSTOMY_COLOR {
            get {
                return ResourceManager.GetString("VENTRICULOSTOMY_COLOR", resourceCulture);
            }
        }
        
        internal static string VERSION {
            get {
                return ResourceManager.GetString("VERSION", resourceCulture);
            }
        }
        
        internal static string VOLUME_INFUSED {
            get {
                return ResourceManager.GetString("VOLUME_INFUSED", resourceCulture);
            }
        }
        
        internal static string VS_ACTION {
            get {
                return ResourceManager.GetString("VS_ACTION", resourceCulture);
            }
        }
        
        internal static string VS_BPD {
            get {
                return ResourceManager.GetString("VS_BPD", resourceCulture);
            }
        }
        
        internal static string VS_BPS {
            get {
                return ResourceManager.GetString("VS_BPS", resourceCulture);
            }
        }
        
        internal static string VS_COMMENT {
            get {
                return ResourceManager.GetString("VS_COMMENT", resourceCulture);
            }
        }
        
        internal static string VS_CUSTOMVITALS {
            get {
                return ResourceManager.GetString("VS_CUSTOMVITALS", resourceCulture);
            }
        }
        
        internal static string VS_ECGTYPE {
            get {
                return ResourceManager.GetString("VS_ECGTYPE", resourceCulture);
            }
        }
        
        internal static string VS_LEVELCON {
            get {
                return ResourceManager.GetString("VS_LEVELCON", resourceCulture);
            }
        }
        
        internal static string VS_OPT1_LABEL {
            get {
                return ResourceManager.GetString("VS_OPT1_LABEL", resourceCulture);
            }
        }
        
        internal static string VS_OPT2_LABEL {
            get {
                return ResourceManager.GetString("VS_OPT2_LABEL", resourceCulture);
            }
        }
        
        internal static string VS_PULSE_RHY {
            get {
                return ResourceManager.GetString("VS_PULSE_RHY", resourceCulture);
            }
        }
        
        internal static string VS_RESP {
            get {
                return ResourceManager.GetString("VS_RESP", resourceCulture);
            }
        }
        
        internal static string VS_RESP_EFFORT {
            get {
                return ResourceManager.GetString("VS_RESP_EFFORT", resourceCulture);
            }
        }
        
        internal static string VS_SAO2_ROOM {
            get {
                return ResourceManager.GetString("VS_SAO2_ROOM", resourceCulture);
            }
        }
        
        internal static string VS_STROKESCALE {
            get {
                return ResourceManager.GetString("VS_STROKESCALE", resourceCulture);
            }
        }
        
        internal static string VS_TEMP_DEGREES {
            get {
                return ResourceManager.GetString("VS_TEMP_DEGREES", resourceCulture);
            }
        }
        
        internal static string VS_TEMP_METHOD {
            get {
                return ResourceManager.GetString("VS_TEMP_METHOD", resourceCulture);
            }
        }
        
        internal static string VS_THROM {
            get {
                return ResourceManager.GetString("VS_THROM", resourceCulture);
            }
        }
        
        internal static string WBC {
            get {
                return ResourceManager.GetString("WBC", resourceCulture);
            }
        }
        
        internal static string WBC_DIFF {
            get {
                return ResourceManager.GetString("WBC_DIFF", resourceCulture);
            }
        }
        
        internal static string WEIGHT {
            get {
                return ResourceManager.GetString("WEIGHT", resourceCulture);
            }
        }
        
        internal static string WEIGHT_TYPE {
            get {
                return ResourceManager.GetString("WEIGHT_TYPE", resourceCulture);
            }
        }
        
        internal static string WEIGHT_TYPEVALUE {
            get {
                return ResourceManager.GetString("WEIGHT_TYPEVALUE", resourceCulture);
            }
        }
        
        internal static string WIDTH {
            get {
                return ResourceManager.GetString("WIDTH", resourceCulture);
            }
        }
        
        internal static string WIGHT_END {
            get {
                return ResourceManager.GetString("WIGHT_END", resourceCulture);
            }
        }
        
        internal static string WIGHT_START {
            get {
                return ResourceManager.GetString("WIGHT_START", resourceCulture);
            }
        }
        
        internal static string WITNESS1 {
            get {
                return ResourceManager.GetString("WITNESS1", resourceCulture);
            }
        }
        
        internal static string WITNESS2 {
            get {
                return ResourceManager.GetString("WITNESS2", resourceCulture);
            }
        }
        
        internal static string X12_PAYER_TYPE {
            get {
                return ResourceManager.GetString("X12_PAYER_TYPE", resourceCulture);
            }
        }
        
        internal static string YEAR {
            get {
                return ResourceManager.GetString("YEAR", resourceCulture);
            }
        }
        
        internal static string ZEROED_POST {
            get {
                return ResourceManager.GetString("ZEROED_POST", resourceCulture);
            }
        }
        
        internal static string ZEROED_PRE {
            get {
                return ResourceManager.GetString("ZEROED_PRE", resourceCulture);
            }
        }
        
        internal static string ZIP {
            get {
                return ResourceManager.GetString("ZIP", resourceCulture);
            }
        }
        
        internal static string ZIP_CODE {
            get {
                return ResourceManager.GetString("ZIP_CODE", resourceCulture);
            }
        }
        
        internal static string ZIP_CODE_RANGE {
            get {
                return ResourceManager.GetString("ZIP_CODE_RANGE", resourceCulture);
            }
        }
        
        internal static string ZIPLABLE {
            get {
                return ResourceManager.GetString("ZIPLABLE", resourceCulture);
            }
        }
    }
}
