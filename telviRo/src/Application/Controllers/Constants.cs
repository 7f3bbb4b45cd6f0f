/*
 * Holds the string and integer constants that the controllers pass as table names, identity-column
 * names, column keys and signature tab ids. Every string value spells its own identifier in upper
 * case, and callers rely on that: they index rows and dictionaries with these values, and string
 * keys compare ordinally and case-sensitively, so "PR_MAIN" and "pr_main" are different keys.
 * Being const, each value is compiled into every use site and can appear in switch case labels.
 * The classes are internal, so all users sit in this assembly.
 */
namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Constant names and codes the controllers share: each string names itself, e.g.
    /// StringDeclarations.PR_MAIN is "PR_MAIN".
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Names of the chart tables and of their identity columns, and message captions.
        /// </summary>
        internal static class StringDeclarations
        {
            /// <summary>
            /// Used as a dialog caption rather than a table name. It is the only mixed-case string
            /// in this class, so it must not be passed to code that upper-cases names before a
            /// dictionary lookup.
            /// </summary>
            internal const string Information = "Information";
            /// <summary>
            /// Table names start here and run alphabetically, with a shorter name before the longer
            /// ones it prefixes (PR_BURNS, then PR_BURNS_ANNOTATION). Some callers upper-case a
            /// table name before looking it up in a dictionary keyed by the unchanged constant, and
            /// that only matches because these values are already upper case.
            /// </summary>
            internal const string PR_ADDRESS = "PR_ADDRESS";
            internal const string PR_AIR_MODIFIER = "PR_AIR_MODIFIER";
            internal const string PR_ASSESS = "PR_ASSESS";
            internal const string PR_ASSESS_SELECT = "PR_ASSESS_SELECT";
            /// <summary>
            /// Several tables have a _NEGATIVE twin (ASSESS_SELECT, DRUGALC_INDICATORS, EXAM,
            /// MVI_IMPACT). Each twin is a separate name with its own SQL_..._ID constant below.
            /// </summary>
            internal const string PR_ASSESS_SELECT_NEGATIVE = "PR_ASSESS_SELECT_NEGATIVE";
            internal const string PR_BURNS = "PR_BURNS";
            internal const string PR_BURNS_ANNOTATION = "PR_BURNS_ANNOTATION";
            internal const string PR_CARDIAC_ARREST = "PR_CARDIAC_ARREST";
            internal const string PR_CARDIAC_RHYTHM = "PR_CARDIAC_RHYTHM";
            internal const string PR_CMS_CODING = "PR_CMS_CODING";
            internal const string PR_DISASTER = "PR_DISASTER";
            internal const string PR_DRUGALC_INDICATORS = "PR_DRUGALC_INDICATORS";
            internal const string PR_DRUGALC_INDICATORS_NEGATIVE = "PR_DRUGALC_INDICATORS_NEGATIVE";
            internal const string PR_EXAM = "PR_EXAM";
            internal const string PR_EXAM_BURNS = "PR_EXAM_BURNS";
            internal const string PR_EXAM_DRAWING = "PR_EXAM_DRAWING";
            internal const string PR_EXAM_FINDINGS = "PR_EXAM_FINDINGS";
            internal const string PR_EXAM_NEGATIVE = "PR_EXAM_NEGATIVE";
            internal const string PR_EXPOSURE = "PR_EXPOSURE";
            internal const string PR_EXPOSURE_EQUIPMENT = "PR_EXPOSURE_EQUIPMENT";
            internal const string PR_EXPOSURE_FLUIDTYPE = "PR_EXPOSURE_FLUIDTYPE";
            internal const string PR_FACTORS = "PR_FACTORS";
            internal const string PR_FLUIDS = "PR_FLUIDS";
            internal const string PR_IABP = "PR_IABP";
            internal const string PR_IMPRESSION = "PR_IMPRESSION";
            internal const string PR_INJURY = "PR_INJURY";
            internal const string PR_INJURY_LOCATION = "PR_INJURY_LOCATION";
            internal const string PR_INJURY_MECH = "PR_INJURY_MECH";
            internal const string PR_INJURY_SITE = "PR_INJURY_SITE";
            internal const string PR_INJURY_SYMPTOMS = "PR_INJURY_SYMPTOMS";
            internal const string PR_INJURY_SYSTEM = "PR_INJURY_SYSTEM";
            internal const string PR_LABS = "PR_LABS";
            internal const string PR_MAIN = "PR_MAIN";
            internal const string PR_MVI = "PR_MVI";
            internal const string PR_MVI_IMPACT = "PR_MVI_IMPACT";
            internal const string PR_MVI_IMPACT_NEGATIVE = "PR_MVI_IMPACT_NEGATIVE";
            internal const string PR_MVI_SAFETY = "PR_MVI_SAFETY";
            internal const string PR_MVI_VEHIMPACT = "PR_MVI_VEHIMPACT";
            internal const string PR_NABC = "PR_NABC";
            internal const string PR_OBGYN = "PR_OBGYN";
            internal const string PR_OTHER_AGENCIES = "PR_OTHER_AGENCIES";
            internal const string PR_OTHER_EMS = "PR_OTHER_EMS";
            internal const string PR_PAPERWORK = "PR_PAPERWORK";
            /// <summary>
            /// Unlike the other table names in this class, PR_PAYMENT has no SQL_PR_PAYMENT_ID
            /// partner in the identity block below.
            /// </summary>
            internal const string PR_PAYMENT = "PR_PAYMENT";
            internal const string PR_PM = "PR_PM";
            internal const string PR_PRIOR_IVS = "PR_PRIOR_IVS";
            internal const string PR_PRIOR_MEDS = "PR_PRIOR_MEDS";
            internal const string PR_RESUSCITATION = "PR_RESUSCITATION";
            internal const string PR_TUBES = "PR_TUBES";
            internal const string PR_VENT = "PR_VENT";
            /// <summary>
            /// The PT_ names follow the PR_ names in the same alphabetical scheme, and all six have
            /// a SQL_PT_..._ID partner below.
            /// </summary>
            internal const string PT_ALLERGIES = "PT_ALLERGIES";
            internal const string PT_BILLING = "PT_BILLING";
            internal const string PT_MEDS = "PT_MEDS";
            internal const string PT_NPP = "PT_NPP";
            internal const string PT_PMHX = "PT_PMHX";
            internal const string PT_PMHX_ICD9 = "PT_PMHX_ICD9";
            /// <summary>
            /// Identity-column names follow the pattern SQL_&lt;table name&gt;_ID; for example,
            /// PR_ADDRESS gives SQL_PR_ADDRESS_ID. A new table needs both its name and this partner
            /// wherever a caller passes a table together with its id column, as
            /// FollowupCommentController does when it saves a comment.
            /// </summary>
            internal const string SQL_PR_ADDRESS_ID = "SQL_PR_ADDRESS_ID";
            internal const string SQL_PR_AIR_MODIFIER_ID = "SQL_PR_AIR_MODIFIER_ID";
            internal const string SQL_PR_ASSESS_ID = "SQL_PR_ASSESS_ID";
            internal const string SQL_PR_ASSESS_SELECT_ID = "SQL_PR_ASSESS_SELECT_ID";
            internal const string SQL_PR_ASSESS_SELECT_NEGATIVE_ID = "SQL_PR_ASSESS_SELECT_NEGATIVE_ID";
            /// <summary>
            /// This block is sorted on the whole identifier. That puts SQL_PR_BURNS_ANNOTATION_ID
            /// before SQL_PR_BURNS_ID, and SQL_PR_EXAM_ID between EXAM_FINDINGS and EXAM_NEGATIVE.
            /// The table block and this block therefore do not line up entry by entry, so partners
            /// must be matched by name, not by position.
            /// </summary>
            internal const string SQL_PR_BURNS_ANNOTATION_ID = "SQL_PR_BURNS_ANNOTATION_ID";
            internal const string SQL_PR_BURNS_ID = "SQL_PR_BURNS_ID";
            internal const string SQL_PR_CARDIAC_ARREST_ID = "SQL_PR_CARDIAC_ARREST_ID";
            internal const string SQL_PR_CARDIAC_RHYTHM_ID = "SQL_PR_CARDIAC_RHYTHM_ID";
            internal const string SQL_PR_CMS_CODING_ID = "SQL_PR_CMS_CODING_ID";
            internal const string SQL_PR_DISASTER_ID = "SQL_PR_DISASTER_ID";
            internal const string SQL_PR_DRUGALC_INDICATORS_ID = "SQL_PR_DRUGALC_INDICATORS_ID";
            internal const string SQL_PR_DRUGALC_INDICATORS_NEGATIVE_ID = "SQL_PR_DRUGALC_INDICATORS_NEGATIVE_ID";
            internal const string SQL_PR_EXAM_BURNS_ID = "SQL_PR_EXAM_BURNS_ID";
            internal const string SQL_PR_EXAM_DRAWING_ID = "SQL_PR_EXAM_DRAWING_ID";
            internal const string SQL_PR_EXAM_FINDINGS_ID = "SQL_PR_EXAM_FINDINGS_ID";
            internal const string SQL_PR_EXAM_ID = "SQL_PR_EXAM_ID";
            internal const string SQL_PR_EXAM_NEGATIVE_ID = "SQL_PR_EXAM_NEGATIVE_ID";
            internal const string SQL_PR_EXPOSURE_EQUIPMENT_ID = "SQL_PR_EXPOSURE_EQUIPMENT_ID";
            internal const string SQL_PR_EXPOSURE_FLUIDTYPE_ID = "SQL_PR_EXPOSURE_FLUIDTYPE_ID";
            internal const string SQL_PR_EXPOSURE_ID = "SQL_PR_EXPOSURE_ID";
            internal const string SQL_PR_FACTORS_ID = "SQL_PR_FACTORS_ID";
            internal const string SQL_PR_FLUIDS_ID = "SQL_PR_FLUIDS_ID";
            internal const string SQL_PR_IABP_ID = "SQL_PR_IABP_ID";
            internal const string SQL_PR_IMPRESSION_ID = "SQL_PR_IMPRESSION_ID";
            internal const string SQL_PR_INJURY_ID = "SQL_PR_INJURY_ID";
            internal const string SQL_PR_INJURY_LOCATION_ID = "SQL_PR_INJURY_LOCATION_ID";
            internal const string SQL_PR_INJURY_MECH_ID = "SQL_PR_INJURY_MECH_ID";
            internal const string SQL_PR_INJURY_SITE_ID = "SQL_PR_INJURY_SITE_ID";
            internal const string SQL_PR_INJURY_SYMPTOMS_ID = "SQL_PR_INJURY_SYMPTOMS_ID";
            internal const string SQL_PR_INJURY_SYSTEM_ID = "SQL_PR_INJURY_SYSTEM_ID";
            internal const string SQL_PR_LABS_ID = "SQL_PR_LABS_ID";
            internal const string SQL_PR_MAIN_ID = "SQL_PR_MAIN_ID";
            internal const string SQL_PR_MVI_ID = "SQL_PR_MVI_ID";
            internal const string SQL_PR_MVI_IMPACT_ID = "SQL_PR_MVI_IMPACT_ID";
            internal const string SQL_PR_MVI_IMPACT_NEGATIVE_ID = "SQL_PR_MVI_IMPACT_NEGATIVE_ID";
            internal const string SQL_PR_MVI_SAFETY_ID = "SQL_PR_MVI_SAFETY_ID";
            internal const string SQL_PR_MVI_VEHIMPACT_ID = "SQL_PR_MVI_VEHIMPACT_ID";
            internal const string SQL_PR_NABC_ID = "SQL_PR_NABC_ID";
            internal const string SQL_PR_OBGYN_ID = "SQL_PR_OBGYN_ID";
            internal const string SQL_PR_OTHER_AGENCIES_ID = "SQL_PR_OTHER_AGENCIES_ID";
            internal const string SQL_PR_OTHER_EMS_ID = "SQL_PR_OTHER_EMS_ID";
            internal const string SQL_PR_PAPERWORK_ID = "SQL_PR_PAPERWORK_ID";
            internal const string SQL_PR_PM_ID = "SQL_PR_PM_ID";
            internal const string SQL_PR_PRIOR_IVS_ID = "SQL_PR_PRIOR_IVS_ID";
            internal const string SQL_PR_PRIOR_MEDS_ID = "SQL_PR_PRIOR_MEDS_ID";
            internal const string SQL_PR_RESUSCITATION_ID = "SQL_PR_RESUSCITATION_ID";
            internal const string SQL_PR_TUBES_ID = "SQL_PR_TUBES_ID";
            internal const string SQL_PR_VENT_ID = "SQL_PR_VENT_ID";
            internal const string SQL_PT_ALLERGIES_ID = "SQL_PT_ALLERGIES_ID";
            internal const string SQL_PT_BILLING_ID = "SQL_PT_BILLING_ID";
            internal const string SQL_PT_MEDS_ID = "SQL_PT_MEDS_ID";
            internal const string SQL_PT_NPP_ID = "SQL_PT_NPP_ID";
            /// <summary>
            /// For the same sorting reason, SQL_PT_PMHX_ICD9_ID comes before SQL_PT_PMHX_ID here,
            /// while PT_PMHX comes before PT_PMHX_ICD9 above.
            /// </summary>
            internal const string SQL_PT_PMHX_ICD9_ID = "SQL_PT_PMHX_ICD9_ID";
            internal const string SQL_PT_PMHX_ID = "SQL_PT_PMHX_ID";
        }

        /// <summary>
        /// Names of the chart tables.
        /// </summary>
        internal static class TableStringDeclarations
        {
            /// <summary>
            /// PR_VITALS is declared only here and not among the StringDeclarations table names, so
            /// code must reach it as TableStringDeclarations.PR_VITALS.
            /// </summary>
            internal const string PR_VITALS = "PR_VITALS";
        }

        /// <summary>
        /// Names of the chart columns.
        /// </summary>
        internal static class ColumnStringDeclarations
        {
            /// <summary>
            /// Column keys, in alphabetical order. Callers use them as row indexers and as keys of
            /// the filter dictionary handed to the chart service; for example, a dictionary mapping
            /// PRID to the chart's PRID fetches one row. Each value must therefore spell the column
            /// exactly, including its case.
            /// </summary>
            internal const string ACTIVITY = "ACTIVITY";
            internal const string ADDR1 = "ADDR1";
            internal const string ADDR2 = "ADDR2";
            internal const string APPEARANCE = "APPEARANCE";
            internal const string CITY = "CITY";
            internal const string COUNTRY = "COUNTRY";
            internal const string COUNTY = "COUNTY";
            /// <summary>
            /// The three GCS_ keys differ only in their last letter, so a slip between them still
            /// compiles and reads the wrong column.
            /// </summary>
            internal const string GCS_E = "GCS_E";
            internal const string GCS_M = "GCS_M";
            internal const string GCS_V = "GCS_V";
            internal const string IRRITABILITY = "IRRITABILITY";
            internal const string NAME = "NAME";
            internal const string PAIN = "PAIN";
            /// <summary>
            /// PRID is the chart key. Signature rows are matched to the current chart by comparing
            /// this column as strings. EmailInformationController.IsRowModified skips the column
            /// with this name, so a differing PRID never counts as an edit.
            /// </summary>
            internal const string PRID = "PRID";
            internal const string PULSE = "PULSE";
            internal const string RESPIRATION = "RESPIRATION";
            internal const string RHY_ID = "RHY_ID";
            internal const string STATE = "STATE";
            internal const string VS_BPD = "VS_BPD";
            internal const string VS_BPS = "VS_BPS";
            internal const string VS_TEMP_DEGREES = "VS_TEMP_DEGREES";
            internal const string ZIP = "ZIP";
        }

        /// <summary>
        /// Kinds of the patient signature tabs, as their SignatureId.
        /// </summary>
        internal static class SignatureTypes
        {
            /// <summary>
            /// The tab of the witness of a patient who signs by mark, stored as TYPE 2.
            /// </summary>
            internal const int Mark = 2;
        }
    }
}
