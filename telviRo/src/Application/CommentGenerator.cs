/*
 * Builds readable narrative text for recorded clinical procedures from table rows, turning stored
 * codes into display text through the shared static Lookups dictionary. Each internal
 * Get...Comment method handles one kind of procedure. It writes a lead sentence from the
 * procedures row into a StringBuilder, adds optional detail rows, and then calls shared private
 * helpers that append complications, authorization and patient response, in that order. Every
 * code-to-text translation goes through GetDisplayValue, so Lookups must be filled before any
 * method here is called; an unknown code or an empty value becomes empty text rather than an
 * error. Multi-select fields are stored as code strings separated by ';' or ',' and are expanded
 * into comma-separated lists, most of them ending in a period.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using telviRo.Data;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application
{
    /// <summary>
    /// Helper class for Comment generations
    /// </summary>
    internal class CommentGenerator
    {
        #region Fields
        /// <summary>
        /// Lookup collections by lookup table name
        /// </summary>
        internal static Dictionary<string, ObservableCollection<object>> Lookups;
        #endregion
        #region Internal Methods

        /// <summary>
        /// Gets Hospital Notification comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="registryCandidateRow">registryCandidateRow</param>
        /// <returns>Comment</returns>
        internal static string GetHospitalNotifyComment(TableRow procedeuresRow, TableRow registryCandidateRow)
        {
            // The hospital notification comment is one sentence naming the alert type, the crew
            // member and the notify method, optionally followed by a list of registry-candidate
            // reasons read from a second row.
            var sbComments = new StringBuilder();

            // Each lookup here maps a stored code to display text, and a code missing from its
            // table yields an empty string. The fixed words always stay, so if all three codes are
            // unknown the sentence reads " alert sent by  via . ".
            sbComments.Append(GetDisplayValue(LookupStringDeclarations.ALERTTYPE, procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString()) + " alert sent by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + " via " + GetDisplayValue("HOSPNOTIFYMETHOD", procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + ". ");

            // The candidate row's ID column holds codes separated by ';'. An empty value gives
            // null, so no registry section is written. A non-empty string always splits into at
            // least one part, so "2;5" gives two reasons.
            var selectedReasons = registryCandidateRow[ColumnStringDeclarations.ID].ToSafeString().Length > 0 ? registryCandidateRow[ColumnStringDeclarations.ID].ToSafeString().Split(';') : null;

            if (selectedReasons != null && selectedReasons.Length > 0)
            {
                sbComments.Append("Potential Registry Candidate: ");

                // This separator rule recurs throughout the class: every item except the last is
                // followed by ", " and the last by ".". Codes "2;5" with displays A and B read "A,
                // B.", while a trailing ';' leaves an empty last code whose display is empty,
                // giving "A, B, .".
                for (var counter = 0; counter < selectedReasons.Length; counter++)
                {
                    sbComments.Append(GetDisplayValue("POTENTIALREG", selectedReasons[counter].ToSafeString()));
                    sbComments.Append(counter < selectedReasons.Length - 1 ? ", " : ".");
                }
            }

            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Intubation comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="intubationRow">intubationRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <param name="airwayFailureRow">airwayFailureRow</param>
        /// <param name="decisionRow">decisionRow</param>
        /// <param name="AbandonRow">AbandonRow</param>
        /// <returns>Comment</returns>
        internal static string GetIntubationComment(TableRow procedeuresRow, TableRow intubationRow, TableRow complicationsRow, TableRow airwayFailureRow, TableRow decisionRow, TableRow AbandonRow)
        {
            // The intubation comment is built in a fixed order: the main sentence, failure reasons
            // when a failure row is given, device and airway details, airway complications,
            // authorization, then patient response.
            var sbComments = new StringBuilder();

            // Tube size (FIELD1), depth (FIELD2), attempts (U) and both decision times are
            // inserted as raw strings without any lookup, so they appear exactly as stored. The
            // decision and abandon rows are indexed directly, so both must be supplied.
            sbComments.Append(GetDisplayValue("INTUBATIONMETHOD", procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " Intubation by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + " with " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " " + procedeuresRow[ColumnStringDeclarations.FIELD2].ToSafeString() + " cm at lips. Attempts: " + procedeuresRow[ColumnStringDeclarations.U].ToSafeString() + " Decision To Manage: " + decisionRow[ColumnStringDeclarations.DECISION_DT].ToSafeString() + " Abandoned: " + AbandonRow[ColumnStringDeclarations.DECISION_DT].ToSafeString() + ", Successful: " + GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()) + ".");

            // Only the failure row is optional here. complicationsRow is passed on to the airway
            // complication helper without a null check, so callers must supply it.
            if (airwayFailureRow != null)
            {
                GetAirwayReasonForFailureComment(ref sbComments, airwayFailureRow);
            }

            // GetVerificationComment returns text that starts with " Placement verified by: " and
            // has no closing punctuation, which is why this line starts with ". " to close it. All
            // the remaining airway details come from intubationRow through their own lookup
            // tables; the cuff fill quantity is the one raw value.
            sbComments.Append(GetVerificationComment(procedeuresRow) + ". Secured via " + GetDisplayValue(LookupStringDeclarations.SECUREDVIA, procedeuresRow[ColumnStringDeclarations.FIELD6].ToSafeString()) + ". Mallampti: " + GetDisplayValue("MALLAMPATI", intubationRow[ColumnStringDeclarations.MALLAMPATI].ToSafeString()) + ". Sellick Manuever: " + GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, intubationRow[ColumnStringDeclarations.SELLICK_MANUEVER].ToSafeString()) + ". Laryngogoscopic: " + GetDisplayValue("LARYNGOGRADE", intubationRow[ColumnStringDeclarations.LARYNGOSCOPIC].ToSafeString()) + ". Stylet Used: " + GetDisplayValue("STYLET", intubationRow[ColumnStringDeclarations.STYLET].ToSafeString()) + ". Cuff Fill: " + GetDisplayValue(LookupStringDeclarations.CUFFFILLQTY, intubationRow[ColumnStringDeclarations.CUFF_FILL].ToSafeString()) + " Qty: " + intubationRow[ColumnStringDeclarations.CUFF_FILL_QUANTITY].ToSafeString() + ". Laryngoscope Blade: " + GetDisplayValue(LookupStringDeclarations.LARYGNGOSCOPBLADE, intubationRow[ColumnStringDeclarations.LARYNGOSCOPIC_BLADE].ToSafeString()) + ".");

            // Intubation uses the airway/intubation complication table keyed on the row's ID
            // column, not the general COMPLICATION column.
            GetAirwayIntubationComplicationComment(ref sbComments, complicationsRow);

            // Authorization and response come from the procedures row itself, so both calls must
            // come after the complication text to keep the usual section order.
            GetAuthorizationComment(ref sbComments, procedeuresRow);

            GetResponseComment(ref sbComments, procedeuresRow);

            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets IV comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <returns>Comment</returns>
        internal static string GetIVComment(TableRow procedeuresRow, TableRow complicationsRow)
        {
            // The IV comment is one sentence of line type, crew, gauge (FIELD2, raw), site,
            // attempts and success, followed by the general complication list, authorization and
            // response.
            var sbComments = new StringBuilder();

            sbComments.Append(GetDisplayValue("IVTYPE", procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " initiated by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString())
                + " with " + procedeuresRow[ColumnStringDeclarations.FIELD2].ToSafeString() + " ga at " + GetDisplayValue("IVSITE", procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString()) + ". Attempts: " + procedeuresRow[ColumnStringDeclarations.U].ToSafeString() + ", Successful: " + GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()) + ".");

            // General complications read the COMPLICATION column through the COMPLICATIONS table.
            // The airway helper reads the ID column, so the two helpers cannot be swapped without
            // changing which column is read.
            GetComplicationComment(ref sbComments, complicationsRow);

            GetAuthorizationComment(ref sbComments, procedeuresRow);

            GetResponseComment(ref sbComments, procedeuresRow);

            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets MDConsult comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <returns>Comment</returns>
        internal static string GetMDConsultComment(TableRow procedeuresRow)
        {
            // The MD consult comment is a single sentence with no complication, authorization or
            // response section. FIELD1 and FIELD3 are inserted raw, only crew and facility go
            // through lookups, and no closing period is added.
            var sbComments = new StringBuilder();

            sbComments.Append(GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + " consulted with " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " " + GetDisplayValue(LookupStringDeclarations.FACILITY, procedeuresRow[ColumnStringDeclarations.FIELD2].ToSafeString()) + " via " + procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString());

            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Cardiac comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <returns>Comment</returns>
        internal static string GetCardiacComment(TableRow procedeuresRow, TableRow complicationsRow)
        {
            // The cardiac comment picks its wording from the action in FIELD3. Each case sentence
            // starts with the CARDIACACTION display and the crew display, then adds the details
            // that belong to that action before the shared tail.
            var sbComments = new StringBuilder();

            // The cases are compared against the raw stored value, not its display text, so a case
            // only matches when the stored code is literally that text; anything else falls
            // through to the default sentence.
            switch (procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString())
            {
                case "Mechanical CPR":
                    // Mechanical CPR reports the compression rate from FIELD6 and the CPR type
                    // from FIELD5.
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.CARDIACACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString())
                        + ". Compression Rate of " + GetDisplayValue("COMPRESSIONRATE", procedeuresRow[ColumnStringDeclarations.FIELD6].ToSafeString()) + " using " + GetDisplayValue(LookupStringDeclarations.CARDIACCPRTYPE, procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString()) + ".");
                    break;
                // Internal and external pacing share one sentence: energy in mA from FIELD5 and
                // heart rate from FIELD4 through the "HR" lookup table.
                case "Internal Pacing":
                case "External Pacing":
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.CARDIACACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString())
                        + ". Energy setting was " + GetDisplayValue(LookupStringDeclarations.CARDIACENERGYSETTING, procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString()) + " mA and a HR of " + GetDisplayValue("HR", procedeuresRow[ColumnStringDeclarations.FIELD4].ToSafeString()) + ".");
                    break;
                // In defibrillation, FIELD5 is an energy in J, FIELD4 a defib type and FIELD6 a
                // mode. The meaning of FIELD4 through FIELD6 depends on the selected case, so the
                // same column is read through different tables.
                case "Defibrillation":
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.CARDIACACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString())
                        + ". Energy setting was " + GetDisplayValue(LookupStringDeclarations.CARDIACENERGYSETTING, procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString()) + " J. Defib Type was " + GetDisplayValue("DEFIBTYPE", procedeuresRow[ColumnStringDeclarations.FIELD4].ToSafeString()) + ". Mode was " + GetDisplayValue(LookupStringDeclarations.CARDIACTYPE, procedeuresRow[ColumnStringDeclarations.FIELD6].ToSafeString()) + ".");
                    break;
                // CPR adds only the CPR type, using the same FIELD5 and table as mechanical CPR.
                case "CPR":
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.CARDIACACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString())
                        + ". CPR Type was " + GetDisplayValue(LookupStringDeclarations.CARDIACCPRTYPE, procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString()) + ".");
                    break;
                // Cardioversion reuses the energy lookup on FIELD5 but, unlike pacing and
                // defibrillation, adds no unit after it.
                case "Cardioversion":
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.CARDIACACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString())
                        + ". Energy setting was " + GetDisplayValue(LookupStringDeclarations.CARDIACENERGYSETTING, procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString()) + ".");
                    break;
                // For a 12-lead EKG the lead-change list sits between the action and the crew, so
                // the text reads "<action>  Lead Change(s):  A, B. performed by X." with the
                // double spaces taken from the literal.
                case "12-Lead EKG":
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.CARDIACACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()));

                    // Here FIELD5 holds lead codes separated by ';', each translated through the
                    // LEAD table; an empty FIELD5 skips the lead section and leaves "<action>
                    // performed by X.".
                    var selectedLeads = procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString().Length > 0 ? procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString().Split(';') : null;

                    if (selectedLeads != null && selectedLeads.Length > 0)
                    {
                        sbComments.Append("  Lead Change(s):  ");

                        for (var counter = 0; counter < selectedLeads.Length; counter++)
                        {
                            sbComments.Append(GetDisplayValue(LookupStringDeclarations.LEAD, selectedLeads[counter].ToSafeString()));
                            sbComments.Append(counter < selectedLeads.Length - 1 ? ", " : ".");
                        }
                    }
                    sbComments.Append(" performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + ".");
                    break;
                // Any other action, including an empty or unknown FIELD3, gives "<display>
                // performed by <crew>." and the display part may be empty.
                default:
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.CARDIACACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + ".");
                    break;
            }

            // Every case, including the default, falls through to the same complication,
            // authorization and response tail.
            GetComplicationComment(ref sbComments, complicationsRow);

            GetAuthorizationComment(ref sbComments, procedeuresRow);

            GetResponseComment(ref sbComments, procedeuresRow);

            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets ChildBirth comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="fetalAssessmentRow">fetalAssessmentRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <param name="selectedProcedureName">selectedProcedureName</param>
        /// <returns>Comment</returns>
        internal static string GetChildBirthComment(TableRow procedeuresRow, TableRow fetalAssessmentRow, TableRow complicationsRow, string selectedProcedureName)
        {
            // The childbirth comment starts with the caller's procedure name and the action, then
            // crew, fetal heart rate, contraction frequency and duration, with those three values
            // inserted raw.
            var sbComments = new StringBuilder();

            // The raw action code is kept so that the check below can decide whether fetal
            // assessment details are added.
            string actionField = procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString();

            // Contraction frequency is written as "1/<FIELD1> min", so FIELD1 "3" gives "1/3 min";
            // duration is FIELD2 in minutes.
            sbComments.Append(selectedProcedureName.ToSafeString() + " - " + GetDisplayValue("CHILDBIRTHACTION", procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " performed by " + GetDisplayValue(LookupStringDeclarations.CREWID,
                procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + ". Fetal HR: " + procedeuresRow[ColumnStringDeclarations.FIELD4].ToSafeString() + ". Uterine contraction frequency of 1/" +
                procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " min. Duration of " + procedeuresRow[ColumnStringDeclarations.FIELD2].ToSafeString() + " min.");

            // fetalAssessmentRow is read only when the stored action is exactly "Fetal
            // Assessment", so for other actions that row is never touched. Its entries are
            // separated by spaces only, with no punctuation between label-value pairs.
            if (actionField == "Fetal Assessment")
            {
                sbComments.Append(" Variability: " + GetDisplayValue(LookupStringDeclarations.CHILDBIRTHVARIABILITY, fetalAssessmentRow[ColumnStringDeclarations.VARIABILITY].ToSafeString()) + " Accelerations: " + GetDisplayValue("ACCELERATIONS", fetalAssessmentRow[ColumnStringDeclarations.ACCELERATIONS].ToSafeString()) + " Deceleration: " + GetDisplayValue(LookupStringDeclarations.DECELERATIONS, fetalAssessmentRow[ColumnStringDeclarations.DECELERATIONS].ToSafeString()) + " UC Strength: " + GetDisplayValue(LookupStringDeclarations.CHILDBIRTHUCSTRENGTH, fetalAssessmentRow[ColumnStringDeclarations.STRENGTH].ToSafeString()) + " DTR: " + GetDisplayValue("CHILDBIRTHDTR", fetalAssessmentRow[ColumnStringDeclarations.DTR].ToSafeString()));
            }

            GetComplicationComment(ref sbComments, complicationsRow);

            GetAuthorizationComment(ref sbComments, procedeuresRow);

            GetResponseComment(ref sbComments, procedeuresRow);

            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Airway comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <param name="airwayFailureRow">airwayFailureRow</param>
        /// <returns>Comment</returns>
        internal static string GetAirwayComment(TableRow procedeuresRow, TableRow complicationsRow, TableRow airwayFailureRow)
        {
            // The airway comment switches on the raw FIELD3 action. Unlike intubation, attempts
            // and success go through GetComment, so an empty value drops its whole label: blank
            // attempts with success "Yes" gives "...performed by X, Successful: Yes.".
            var sbComments = new StringBuilder();
            switch (procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString())
            {
                case "BiPAP":
                    // BiPAP reports the inspiratory pressure from FIELD5 and the expiratory
                    // pressure from FIELD6, both raw and in cm H2O.
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.AIRWAYACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " initiated inspiratory pressure of " + procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString() + " cm H2O expiratory pressure of " + procedeuresRow[ColumnStringDeclarations.FIELD6].ToSafeString() + " cm H2O. performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + (GetComment(procedeuresRow[ColumnStringDeclarations.U], ". Attempts: ", string.Empty)) + (GetComment(GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()), ", Successful: ", string.Empty)) + ".");
                    break;

                case "CPAP":
                    // CPAP reports a single pressure from FIELD4.
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.AIRWAYACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " initiated with a pressure of " + procedeuresRow[ColumnStringDeclarations.FIELD4].ToSafeString() + " cm H2O. performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + (GetComment(procedeuresRow[ColumnStringDeclarations.U], ". Attempts: ", string.Empty)) + (GetComment(GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()), ", Successful: ", string.Empty)) + ".");
                    break;
                case "Oxygen":
                    // Oxygen reports the flow from FIELD1 in lpm and the delivery route from the
                    // "VIA" lookup on FIELD7. FIELD6 is appended raw directly after it with no
                    // space between the two.
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.AIRWAYACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " initiated at " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " lpm  via " + GetDisplayValue("VIA", procedeuresRow[ColumnStringDeclarations.FIELD7].ToSafeString()) + procedeuresRow[ColumnStringDeclarations.FIELD6].ToSafeString() + ". Performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + (GetComment(procedeuresRow[ColumnStringDeclarations.U], ". Attempts: ", string.Empty)) + (GetComment(GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()), ", Successful: ", string.Empty)) + ".");
                    break;
                default:
                    // Any other action writes only the action, crew, and the optional attempts and
                    // success.
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.AIRWAYACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " " + "performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + (GetComment(procedeuresRow[ColumnStringDeclarations.U], ". Attempts: ", string.Empty)) + (GetComment(GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()), ", Successful: ", string.Empty)) + ".");
                    break;
            }

            // In the airway path both detail rows are optional, and each section is skipped when
            // its row is null.
            if (airwayFailureRow != null)
            {
                GetAirwayReasonForFailureComment(ref sbComments, airwayFailureRow);
            }

            if (complicationsRow != null)
            {
                // The airway complication helper reads the ID column of complicationsRow through
                // the airway/intubation table, the same as in the intubation comment.
                GetAirwayIntubationComplicationComment(ref sbComments, complicationsRow);
            }

            // Authorization and response close the comment and depend only on the procedures row.
            GetAuthorizationComment(ref sbComments, procedeuresRow);

            GetResponseComment(ref sbComments, procedeuresRow);
            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Blood Product comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <param name="BloodProductRow">BloodProductRow</param>
        /// <param name="selectedProcedureName">selectedProcedureName</param>
        /// <returns>Comment</returns>
        internal static string GetBloodProductComment(TableRow procedeuresRow, TableRow complicationsRow, TableRow BloodProductRow,
            string selectedProcedureName)
        {
            // The blood product comment is one long sentence covering crew, patient verification,
            // success, attempts, witnesses, consent, cross match, blood type, product, site,
            // completion, transfusion times, clinical indicator and volume, followed by
            // complications and response.
            var sbComments = new StringBuilder();

            // The leading "\n" starts the text on a new line. Every label is always written, so
            // missing values leave empty slots such as "Witness1 : ,". Witnesses, dates, product
            // id, site and volume are inserted raw, and the yes/no answers use the YESNO table.
            sbComments.Append("\n Blood Product administered by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + ", Pt. Verified "
                + GetDisplayValue(LookupStringDeclarations.YESNO, BloodProductRow[ColumnStringDeclarations.PT_VERIFIED].ToSafeString()) + ", Successful: " + GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString())
                + ". Attempts: " + procedeuresRow[ColumnStringDeclarations.U].ToSafeString() + ", Witness1 : " + BloodProductRow[ColumnStringDeclarations.WITNESS1].ToSafeString()
                + ", Witness2 : " + BloodProductRow[ColumnStringDeclarations.WITNESS2].ToSafeString() + ", Transfusion Consent : " + GetDisplayValue(LookupStringDeclarations.TRANSFUSIONCONSENT, BloodProductRow[ColumnStringDeclarations.TRANSFUSION_CONSENT].ToSafeString())
                + ", Transfusion Consent Date " + BloodProductRow[ColumnStringDeclarations.TRANSFUSION_CONSENT_DATE].ToSafeString() + ", Cross Matched : " + GetDisplayValue(LookupStringDeclarations.YESNO, BloodProductRow[ColumnStringDeclarations.CROSS_MATCHED].ToSafeString())
                + ", Blood Type : " + GetDisplayValue(LookupStringDeclarations.BLOODTYPE, BloodProductRow[ColumnStringDeclarations.BLOOD_TYPE].ToSafeString()) + ", Blood Product : " + GetDisplayValue(LookupStringDeclarations.BLOODPRODUCT, BloodProductRow[ColumnStringDeclarations.BLOOD_PRODUCT].ToSafeString())
                + ", Product Id : " + BloodProductRow[ColumnStringDeclarations.BLOOD_ID].ToSafeString() + ", Site Administered : " + BloodProductRow[ColumnStringDeclarations.SITE_ADMINISTERED_TEXT].ToSafeString()
                + ", Unit Completed : " + GetDisplayValue(LookupStringDeclarations.YESNO, BloodProductRow[ColumnStringDeclarations.UNIT_COMPLETE].ToSafeString()) + ", Transfusion Start Date: " + BloodProductRow[ColumnStringDeclarations.TRANSFUSION_START_DATE].ToSafeString()
                + ", Transfusion End Date: " + BloodProductRow[ColumnStringDeclarations.TRANSFUSION_END_DATE].ToSafeString() + ", Clinical Indocator: " + GetDisplayValue(LookupStringDeclarations.CLINICALINDICATOR, BloodProductRow[ColumnStringDeclarations.CLINICAL_INDICATOR].ToSafeString())
                + ", Volume Infused: " + BloodProductRow[ColumnStringDeclarations.VOLUME_INFUSED].ToSafeString() + ", Cross Matched : " + GetDisplayValue(LookupStringDeclarations.YESNO, BloodProductRow[ColumnStringDeclarations.CROSS_MATCHED].ToSafeString()) + ".");

            // Only complications and response follow here; no authorization section is added to
            // blood product comments.
            GetComplicationComment(ref sbComments, complicationsRow);

            GetResponseComment(ref sbComments, procedeuresRow);
            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Drain comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <param name="selectedProcedureName">selectedProcedureName</param>
        /// <returns>Comment</returns>
        internal static string GetDrainComment(TableRow procedeuresRow, TableRow complicationsRow, string selectedProcedureName)
        {
            // Every drain case starts with the procedure name and the drain action from FIELD3.
            // All cases except the ostomy one repeat the FIELD1 size together with a unit lookup
            // on FIELD5, and they end with attempts and success.
            var sbComments = new StringBuilder();
            // The cases compare against the raw stored FIELD3, as in the cardiac and airway
            // comments.
            switch (procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString())
            {
                // A chest tube also reports depth from FIELD6 and reads suction from LOOKUPVALUE
                // through the chest-tube suction table.
                case "Chest Tube":
                    sbComments.Append(selectedProcedureName.ToSafeString() + " - " + GetDisplayValue(LookupStringDeclarations.DRAINACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + ", " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " size, Depth: " + procedeuresRow[ColumnStringDeclarations.FIELD6].ToSafeString() + " performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + " with " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " " + GetDisplayValue("DRAINSIZEUNITS", procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString()) + " ,Suction: " + GetDisplayValue("SUCTIONCHESTTUBE", procedeuresRow[ColumnStringDeclarations.LOOKUPVALUE].ToSafeString()) + ". Attempts: " + procedeuresRow[ColumnStringDeclarations.U].ToSafeString() + " Successful: " + GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()) + ".");
                    break;
                // NG and OG tubes read the same LOOKUPVALUE column through the general "SUCTION"
                // table instead.
                case "NG Tube":
                case "OG Tube":
                    sbComments.Append(selectedProcedureName.ToSafeString() + " - " + GetDisplayValue(LookupStringDeclarations.DRAINACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + ", " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " size performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + " with " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " " + GetDisplayValue("DRAINSIZEUNITS", procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString()) + " ,Suction: " + GetDisplayValue("SUCTION", procedeuresRow[ColumnStringDeclarations.LOOKUPVALUE].ToSafeString()) + ". Attempts: " + procedeuresRow[ColumnStringDeclarations.U].ToSafeString() + " Successful: " + GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()) + ".");
                    break;
                // For a Foley, LOOKUPVALUE is read as a colour through the "FOLEYCOLOR" table.
                case "Foley":
                    sbComments.Append(selectedProcedureName.ToSafeString() + " - " + GetDisplayValue(LookupStringDeclarations.DRAINACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + ", " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " size performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + " with " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " " + GetDisplayValue("DRAINSIZEUNITS", procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString()) + " ,Color: " + GetDisplayValue("FOLEYCOLOR", procedeuresRow[ColumnStringDeclarations.LOOKUPVALUE].ToSafeString()) + ". Attempts: " + procedeuresRow[ColumnStringDeclarations.U].ToSafeString() + " Successful: " + GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()) + ".");
                    break;
                // For a ventriculostomy, LOOKUPVALUE is read through the "CSFCOLOR" table.
                case "Ventriculostomy":
                    sbComments.Append(selectedProcedureName.ToSafeString() + " - " + GetDisplayValue(LookupStringDeclarations.DRAINACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + ", " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " size performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + " with " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " " + GetDisplayValue("DRAINSIZEUNITS", procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString()) + " ,Color: " + GetDisplayValue("CSFCOLOR", procedeuresRow[ColumnStringDeclarations.LOOKUPVALUE].ToSafeString()) + ". Attempts: " + procedeuresRow[ColumnStringDeclarations.U].ToSafeString() + " Successful: " + GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()) + ".");
                    break;
                // Ileostomy and colostomy report only size, crew, attempts and success, with no
                // unit or LOOKUPVALUE section.
                case "Ileostomy":
                case "Colostomy":
                    sbComments.Append(selectedProcedureName.ToSafeString() + " - " + GetDisplayValue(LookupStringDeclarations.DRAINACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + ", " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " size performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + ". Attempts: " + procedeuresRow[ColumnStringDeclarations.U].ToSafeString() + " Successful: " + GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()) + ".");
                    break;
                // Any other action leaves out the ", <size> size" part after the action and has no
                // LOOKUPVALUE section.
                default:
                    sbComments.Append(selectedProcedureName.ToSafeString() + " - " + GetDisplayValue(LookupStringDeclarations.DRAINACTION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + " with " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " " + GetDisplayValue("DRAINSIZEUNITS", procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString()) + ". Attempts: " + procedeuresRow[ColumnStringDeclarations.U].ToSafeString() + " Successful: " + GetDisplayValue(LookupStringDeclarations.SUCCESSFUL, procedeuresRow[ColumnStringDeclarations.S].ToSafeString()) + ".");
                    break;
            }

            // After the drain sentence come the general complications, authorization and response.
            GetComplicationComment(ref sbComments, complicationsRow);

            GetAuthorizationComment(ref sbComments, procedeuresRow);

            GetResponseComment(ref sbComments, procedeuresRow);

            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Lab comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <param name="collectionLabs">collectionLabs</param>
        /// <returns>Comment</returns>
        internal static string GetLabComment(TableRow procedeuresRow, TableRow complicationsRow, DataView collectionLabs)
        {
            // The lab comment is the crew sentence, then every non-empty lab value from the first
            // row of collectionLabs, then complications and authorization; no response section is
            // added.
            var sbComments = new StringBuilder();
            sbComments.Append("Lab values obtained by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + ".");

            // A null or empty view writes only the crew sentence. Only index 0 is read, so any
            // later rows in the view never appear.
            if (collectionLabs != null && collectionLabs.Count > 0)
            {
                // Each GetComment call writes " label: value unit ," only when the value is
                // non-empty, so an absent result disappears completely: Na 140 gives " Na: 140
                // mEq/L ,". The order of these calls sets the order in the text.
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.NA], " Na: ", " mEq/L ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.CL], " Cl: ", " mEq/L ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.BUN], " BUN: ", " mg/dL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.K], " K: ", " mEq/L ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.CO2], " CO2: ", " mEq/L ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.CR], " Creat: ", " mg/dL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.CA], " Ca: ", " mg/dL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.ICA], " Ionized CA: ", " mg/dL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.GLU], " Glu: ", " mg/dL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.MG], " Mg: ", " mg/dL ,"));
                // The WBC and RBC units contain non-ASCII superscript and micro characters, so
                // whatever stores or displays this text must handle Unicode.
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.WBC], " WBC: ", " 10³/μL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.RBC], " RBC: ", " 10⁶/μL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.WBC_DIFF], " WBC Diff: ", " ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.HGB], " Hgb: ", " g/dL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.HCT], " Hct: ", " % ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.PLTS], " Plt: ", " k ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.AST], " AST: ", " u/L ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.APHI], " AØ: ", " u/L ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.BILI], " D Bili: ", " mg/dL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.TBILI], " T Bili: ", " mg/dL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.ALB], " Alb: ", " g/dL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.ALT], " ALT: ", " u/L ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.GGT], " GGT: ", " u/L ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.CPK_MB], " CPK - MB: ", " u/L ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.BNP], " BNP: ", " ng/L ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.CPK], " CPK: ", " u/L ,"));
                // Troponin's suffix ends with "." rather than a comma, but any later non-empty
                // values are still appended after it.
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.TROPONIN], " Troponin: ", " ng/mL ."));
                // From here on most suffixes end with ", " including a trailing space, so the
                // spacing between entries varies by position.
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.OTHER], " Other Values: ", " , "));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.HCG_SERUM], " HCG-Serum: ", " , "));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.HCG_URINE], " HCG-Urine: ", " , "));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.ALCOHOL_BLOOD], " Alcohol-Blood: ", " mg/dL , "));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.ALCOHOL_BREATH], " Alcohol-Breath: ", " mg/dL , "));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.AMYLASE], " Amylase: ", " u/L , "));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.LIPASE], " Lipase: ", " u/L , "));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.LACTATE_ARTERIAL], " Lactate Arterial: ", " u/L , "));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.LACTATE_VENOUS], " Lactate Venous: ", " u/L , "));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.LDH], " LDH: ", " u/L , "));
                // NH4 carries its own unit text; the blood gas values from pH onward have no unit,
                // only a separator.
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.NH4], " NH4: ", " ug of nit/dL ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.PH], " pH: ", " ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.PO2], " PO2: ", " ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.PCO2], " PCO2: ", " ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.HCO3], " HCO3: ", " ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.BE], " BE: ", " ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.SAT], " SaO2: ", " ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.SVO2], " SVO2: ", " ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.ACCESS], " Access: ", " ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.PT], " PT: ", " s ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.PTT], " PTT: ", " s ,"));
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.INR], " INR: ", " ,"));
                // D-Dimer is the last entry and ends with " ,", so when it is present the lab list
                // ends with a comma before any complications.
                sbComments.Append(GetComment(collectionLabs[0][ColumnStringDeclarations.DDIMER], " D-Dimer: ", " ,"));
            }

            GetComplicationComment(ref sbComments, complicationsRow);

            // Authorization ends the lab comment; there is no response call here.
            GetAuthorizationComment(ref sbComments, procedeuresRow);
            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Extrication comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <param name="selectedProcedureName">selectedProcedureName</param>
        /// <returns>Comment</returns>
        internal static string GetExtricationComment(TableRow procedeuresRow, TableRow complicationsRow, string selectedProcedureName)
        {
            // The extrication comment is the procedure name and crew with no closing period,
            // followed by the shared complication, authorization and response tail.
            var sbComments = new StringBuilder();
            sbComments.Append(selectedProcedureName.ToSafeString() + " performed by " + GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()));
            GetComplicationComment(ref sbComments, complicationsRow);

            GetAuthorizationComment(ref sbComments, procedeuresRow);

            GetResponseComment(ref sbComments, procedeuresRow);
            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Medication comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <returns>Comment</returns>
        internal static string GetMedicationComment(TableRow procedeuresRow, TableRow complicationsRow)
        {
            // The medication comment branches on whether the dose was wasted. A wasted dose names
            // who wasted it and any witnesses; a given dose names the route and who gave it.
            // Concentration and lot follow in both cases.
            var sbComments = new StringBuilder();

            // Only the exact string "1" in S counts as wasted; any other value, including empty,
            // is treated as given.
            var wasted = (procedeuresRow[ColumnStringDeclarations.S].ToSafeString() == "1");

            // The dose amount (FIELD1) is raw, and the medication and unit come from lookups,
            // giving for example "<drug> , 5 <unit>".
            sbComments.Append(GetDisplayValue(LookupStringDeclarations.MEDICATION, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()) + " , " + procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString() + " " + GetDisplayValue(LookupStringDeclarations.MEDICATIONUNIT, procedeuresRow[ColumnStringDeclarations.FIELD6].ToSafeString()));

            if (wasted)
            {
                sbComments.Append(" wasted by ");
                sbComments.Append(GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()));
                sbComments.Append(".");

                // Witnesses are free text from FIELD7 and FIELD8 and go through no lookup.
                var witness1 = procedeuresRow[ColumnStringDeclarations.FIELD7].ToSafeString();
                var witness2 = procedeuresRow[ColumnStringDeclarations.FIELD8].ToSafeString();
                var witness = string.Empty;

                // The witness join puts ", " only between two non-empty names: "A" and "" give
                // "A", "A" and "B" give "A, B", and two empty names write nothing.
                if (!string.IsNullOrEmpty(witness1) || !string.IsNullOrEmpty(witness2))
                {
                    witness += witness1;
                    witness += (!string.IsNullOrEmpty(witness1) && !string.IsNullOrEmpty(witness2)) ? ", " : string.Empty;
                    witness += witness2;

                    if (!string.IsNullOrEmpty(witness))
                    {
                        sbComments.Append(" Witnessed by ");
                        sbComments.Append(witness);
                        sbComments.Append(".");
                    }
                }
            }
            else
            {
                // The route (FIELD2) is optional; when it is empty the " via " part is left out
                // and the text goes straight to " given by ".
                var route = procedeuresRow[ColumnStringDeclarations.FIELD2].ToSafeString();

                if (!string.IsNullOrEmpty(route))
                {
                    sbComments.Append(" via ");
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.MEDICATIONROUTE, route));
                }

                sbComments.Append(" given by ");
                sbComments.Append(GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()));
                sbComments.Append(".");
            }

            // Concentration (FIELD9) is added raw and only when non-empty.
            var concentration = procedeuresRow[ColumnStringDeclarations.FIELD9].ToSafeString();

            if (!string.IsNullOrEmpty(concentration))
            {
                sbComments.Append(" Concentration: ");
                sbComments.Append(concentration);
                sbComments.Append(".");
            }

            // The lot number (FIELD5) is added raw and only when non-empty.
            var lot = procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString();

            if (!string.IsNullOrEmpty(lot))
            {
                sbComments.Append(" Lot# ");
                sbComments.Append(lot);
                sbComments.Append(".");
            }

            // Medication complications read the COMPLICATION column through their own
            // MEDICATIONCOMPLICATION table, then the usual authorization and response follow.
            GetMedicationComplicationComment(ref sbComments, complicationsRow);
            GetAuthorizationComment(ref sbComments, procedeuresRow);
            GetResponseComment(ref sbComments, procedeuresRow);
            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Immobilization comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <param name="immobilizationSiteRow">immobilizationSiteRow</param>
        /// <param name="immobilizationAssessmentRow">immobilizationAssessmentRow</param>
        /// <returns>Comment</returns>
        internal static string GetImmobilizationComment(TableRow procedeuresRow, TableRow complicationsRow, TableRow immobilizationSiteRow, TableRow immobilizationAssessmentRow)
        {
            // The immobilization comment has two independent parts: the applied or assessed
            // devices with their sites, then the assessment findings. Sites are written only when
            // FIELD3 holds at least one device code.
            var sbComments = new StringBuilder();
            // FIELD3 is separated by ',', while the site and assessment rows use ';'.
            var selectedelements = procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString().Length > 0 ? procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString().Split(',') : null;
            if (selectedelements != null)
            {
                // The comparison is case-insensitive through ToUpper, so "applied" matches too.
                // Any other FIELD1, including empty, gives the "Assessed Patient Immobilizations
                // of: " wording.
                if (procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString().ToUpper() == "APPLIED")
                {
                    sbComments.Append("Patient immobilized with ");
                }
                else
                {
                    sbComments.Append("Assessed Patient Immobilizations of: ");
                }

                for (int counter = 0; counter < selectedelements.Length; counter++)
                {
                    // Empty codes from doubled or trailing commas are skipped, but the separator
                    // test uses the full array length, so "1,2," writes "A, B, " while a clean
                    // "1,2" writes "A, B ".
                    if (!string.IsNullOrEmpty(selectedelements[counter].ToSafeString()))
                    {
                        sbComments.Append(GetDisplayValue(LookupStringDeclarations.IMMOBACTIONS, selectedelements[counter].ToSafeString()));
                        sbComments.Append(counter < selectedelements.Length - 1 ? ", " : " ");
                    }
                }

                // Sites come from immobilizationSiteRow's ID column. They follow "at ", are
                // separated by ", " and end with ". ", so "3;4" gives "at S3, S4. ".
                var immobilizationsites = immobilizationSiteRow[ColumnStringDeclarations.ID].ToSafeString().Length > 0 ? immobilizationSiteRow[ColumnStringDeclarations.ID].ToSafeString().Split(';') : null;
                if (immobilizationsites != null)
                {
                    sbComments.Append("at ");
                    for (int counter = 0; counter < immobilizationsites.Length; counter++)
                    {
                        sbComments.Append(GetDisplayValue(LookupStringDeclarations.IMMOBSITE, immobilizationsites[counter].ToSafeString()));
                        sbComments.Append(counter < immobilizationsites.Length - 1 ? ", " : ". ");
                    }
                }
            }

            // Assessments are read whatever FIELD3 holds, so "Assessment: ..." can appear without
            // any device sentence in front of it.
            var immobilizationAssessments = immobilizationAssessmentRow[ColumnStringDeclarations.ID].ToSafeString().Length > 0 ? immobilizationAssessmentRow[ColumnStringDeclarations.ID].ToSafeString().Split(';') : null;
            if (immobilizationAssessments != null)
            {
                sbComments.Append("Assessment: ");
                for (int counter = 0; counter < immobilizationAssessments.Length; counter++)
                {
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.IMMOBASSESSMENT, immobilizationAssessments[counter].ToSafeString()));
                    sbComments.Append(counter < immobilizationAssessments.Length - 1 ? ", " : ".");
                }
            }

            // The general complications, authorization and response follow both parts.
            GetComplicationComment(ref sbComments, complicationsRow);
            GetAuthorizationComment(ref sbComments, procedeuresRow);
            GetResponseComment(ref sbComments, procedeuresRow);
            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Rescue comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <returns>Comment</returns>
        internal static string GetRescueComment(TableRow procedeuresRow, TableRow complicationsRow)
        {
            // The rescue comment is five labelled lists from FIELD3, FIELD1, FIELD2, FIELD4 and
            // FIELD5, each with its own lookup table. AddElementsToComment leaves out any list
            // whose field is empty, and the call order sets the order in the text.
            var sbComments = new StringBuilder();
            AddElementsToComment(ref sbComments, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString(), LookupStringDeclarations.RESCUETYPES, "Types:");
            AddElementsToComment(ref sbComments, procedeuresRow[ColumnStringDeclarations.FIELD1].ToSafeString(), LookupStringDeclarations.HYDRAULICS, "Hydraulics:");
            AddElementsToComment(ref sbComments, procedeuresRow[ColumnStringDeclarations.FIELD2].ToSafeString(), LookupStringDeclarations.RESCUETOOLS, "Tools:");
            AddElementsToComment(ref sbComments, procedeuresRow[ColumnStringDeclarations.FIELD4].ToSafeString(), LookupStringDeclarations.RESCUEREHABS, "Rehabs:");
            AddElementsToComment(ref sbComments, procedeuresRow[ColumnStringDeclarations.FIELD5].ToSafeString(), LookupStringDeclarations.RESCUEACTIVATIONS, "Activations:");
            // The complication, authorization and response tail follows the lists as in the other
            // procedures.
            GetComplicationComment(ref sbComments, complicationsRow);
            GetAuthorizationComment(ref sbComments, procedeuresRow);
            GetResponseComment(ref sbComments, procedeuresRow);
            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Titrate comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <returns>Comment</returns>
        internal static string GetTitrateComment(TableRow procedeuresRow, TableRow complicationsRow)
        {
            // The titration comment is one sentence with no closing period: medication from
            // FIELD4, crew, new dose or rate from FIELD2 (raw), unit from FIELD6 and route from
            // FIELD3 through the TITRATEROUTE table.
            var sbComments = new StringBuilder();
            sbComments.Append("Titration of ");
            sbComments.Append(GetDisplayValue(LookupStringDeclarations.MEDICATION, procedeuresRow[ColumnStringDeclarations.FIELD4].ToSafeString()));
            sbComments.Append(" by ");
            sbComments.Append(GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()));
            sbComments.Append(" with new dose/rate of ");
            sbComments.Append(procedeuresRow[ColumnStringDeclarations.FIELD2].ToSafeString());
            sbComments.Append(" ");
            sbComments.Append(GetDisplayValue(LookupStringDeclarations.MEDICATIONUNIT, procedeuresRow[ColumnStringDeclarations.FIELD6].ToSafeString()));
            sbComments.Append(" via ");
            // Because no period is added after the route, the " Complications: " or "
            // Authorization: " text that may follow starts straight after it.
            sbComments.Append(GetDisplayValue(LookupStringDeclarations.TITRATEROUTE, procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString()));
            GetComplicationComment(ref sbComments, complicationsRow);
            GetAuthorizationComment(ref sbComments, procedeuresRow);
            GetResponseComment(ref sbComments, procedeuresRow);
            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Ventilator comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <param name="ventilatorRow">ventilatorRow</param>
        /// <returns>Comment</returns>
        internal static string GetVentilatorComment(TableRow procedeuresRow, TableRow complicationsRow, TableRow ventilatorRow)
        {
            // The ventilator comment is an opening phrase chosen by the displayed action, then the
            // crew, then every non-empty setting from ventilatorRow, and finally the shared tail.
            var sbComments = new StringBuilder();
            // The comparisons below use the display text, not the stored code, so they only match
            // if the VENTACTION table shows exactly "Initiate" or "Change Settings".
            var action = GetDisplayValue("VENTACTION", ventilatorRow[ColumnStringDeclarations.ACTION].ToSafeString());
            if (action == "Initiate")
            {
                // Any other action, or an unknown code that gives empty text, writes no opening
                // phrase, so the comment starts directly with the crew name.
                sbComments.Append("Patient placed on ventilator by ");
            }
            else if (action == "Change Settings")
            {
                sbComments.Append("Ventilator settings changed by ");
            }
            sbComments.Append(GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()));
            // Mode and breath type pass display text into GetComment, so a code missing from its
            // table drops the whole entry, label included.
            sbComments.Append(GetComment(GetDisplayValue(LookupStringDeclarations.VENTMODE, ventilatorRow[ColumnStringDeclarations.VENT_MODE].ToSafeString()), " Mode: ", " , "));
            sbComments.Append(GetComment(GetDisplayValue(LookupStringDeclarations.BREATHTYPE, ventilatorRow[ColumnStringDeclarations.BREATH_TYPE].ToSafeString()), " Breath Type: ", " , "));
            // The remaining settings are raw values shown with fixed units; a rate of 12 gives "
            // Rate: 12 bpm ,". The order of the calls sets the order in the text.
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.RATE], " Rate: ", " bpm ,"));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.FIO2], " FiO2: ", " , "));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.TV], " TV: ", " mL ,"));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.PEEP], " PEEP: ", " cmH2O ,"));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.PIP], " PIP: ", " cmH2O ,"));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.MV], " MV: ", " Lpm ,"));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.INO], " iNO: ", " ,"));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.INSP_PRESSURE], " Insp. Pressure: ", " cmH2O ,"));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.ITIME], " I:Time: ", " seconds ,"));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.PRESSURE_SUPPORT], " Pressure Support: ", " cmH2O ,"));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.FLOW_RATE], " Flow Rate: ", " Lpm ,"));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.SENSITIVITY], " Sensitivity: ", " , "));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.MEAN_AIRWAY_PRESSURE], " Mean Airway Pressure: ", " cmH2O , "));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.DELTAP], " Delta-P: ", " cmH2O , "));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.HERTZ], " Hertz: ", " , "));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.AUTO_PEEP], " Auto PEEP: ", " cmH2O , "));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.PLAT_PRESSURE], " Plateau Pressure: ", " cmH2O , "));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.IE_RATIO], " I:E Ratio: ", " , "));
            sbComments.Append(GetComment(ventilatorRow[ColumnStringDeclarations.RESP_RATEM], " Resp Rate: ", " bpm , "));
            // The complication, authorization and response tail follows the settings list.
            GetComplicationComment(ref sbComments, complicationsRow);
            GetAuthorizationComment(ref sbComments, procedeuresRow);
            GetResponseComment(ref sbComments, procedeuresRow);
            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Wound Care comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <param name="complicationsRow">complicationsRow</param>
        /// <param name="woundCareSiteRow">woundCareSiteRow</param>
        /// <returns>Comment</returns>
        internal static string GetWoundCareComment(TableRow procedeuresRow, TableRow complicationsRow, TableRow woundCareSiteRow)
        {
            // The wound care comment depends entirely on FIELD3 being non-empty. The actions are
            // separated by ',' and joined with ", " with nothing after the last one, then the
            // sites follow after " on " and end with ".".
            var sbComments = new StringBuilder();
            var selectedelements = procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString().Length > 0 ? procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString().Split(',') : null;
            if (selectedelements != null)
            {
                sbComments.Append("Wound Care by ");
                sbComments.Append(GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()));
                sbComments.Append(" with ");

                for (int counter = 0; counter < selectedelements.Length; counter++)
                {
                    // Empty codes from stray commas are skipped, but the separator test uses the
                    // array length, so "1,2," leaves "A, B, " followed by " on ".
                    if (!string.IsNullOrEmpty(selectedelements[counter].ToSafeString()))
                    {
                        sbComments.Append(GetDisplayValue(LookupStringDeclarations.WOUNDCAREACTION, selectedelements[counter].ToSafeString()));
                        sbComments.Append(counter < selectedelements.Length - 1 ? ", " : string.Empty);
                    }
                }

                // Sites come from woundCareSiteRow's ID column separated by ';'. With "1,3" as
                // actions and "4" as site, the text reads "Wound Care by X with A, C on S.".
                var woundcareSites = woundCareSiteRow[ColumnStringDeclarations.ID].ToSafeString().Length > 0 ? woundCareSiteRow[ColumnStringDeclarations.ID].ToSafeString().Split(';') : null;
                if (woundcareSites != null)
                {
                    sbComments.Append(" on ");
                    for (int counter = 0; counter < woundcareSites.Length; counter++)
                    {
                        sbComments.Append(GetDisplayValue(LookupStringDeclarations.WOUNDCARESITE, woundcareSites[counter].ToSafeString()));
                        sbComments.Append(counter < woundcareSites.Length - 1 ? ", " : ".");
                    }
                }
            }

            // The shared tail is added even when FIELD3 is empty, so complications or
            // authorization can appear without a wound care sentence in front of them.
            GetComplicationComment(ref sbComments, complicationsRow);
            GetAuthorizationComment(ref sbComments, procedeuresRow);
            GetResponseComment(ref sbComments, procedeuresRow);
            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets Operations comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <returns>Comment</returns>
        internal static string GetOperationsComment(TableRow procedeuresRow)
        {
            // The operations comment lists the selected actions and then " performed by <crew>".
            // An empty FIELD3 returns an empty string, and no complication, authorization or
            // response section is ever added.
            var sbComments = new StringBuilder();

            var selectedelements = procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString().Length > 0 ? procedeuresRow[ColumnStringDeclarations.FIELD3].ToSafeString().Split(',') : null;
            if (selectedelements != null)
            {
                for (int counter = 0; counter < selectedelements.Length; counter++)
                {
                    // Empty parts from stray commas are skipped; the last action has no trailing
                    // separator, so " performed by " follows it directly.
                    if (!string.IsNullOrEmpty(selectedelements[counter].ToSafeString()))
                    {
                        sbComments.Append(GetDisplayValue(LookupStringDeclarations.OPERATIONACTION, selectedelements[counter].ToSafeString()));
                        sbComments.Append(counter < selectedelements.Length - 1 ? ", " : string.Empty);
                    }
                }

                sbComments.Append(" performed by ");
                sbComments.Append(GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()));
            }

            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Gets IAB Pump Maintenance comment
        /// </summary>
        /// <param name="iabpMaintenanceRow">iabpMaintenanceRow</param>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <returns>Comment</returns>
        internal static string GetIabpMaintenanceComment(TableRow iabpMaintenanceRow, TableRow procedeuresRow)
        {
            // The IABP maintenance comment is either a field-by-field list of pre and post values
            // or the row's existing comments, never both.
            var sbComments = new StringBuilder();

            // The decision is made on the value GetOriginalValue returns for COMMENTS. When that
            // is empty the list is generated; otherwise the else branch copies the row's current
            // COMMENTS value.
            if (String.IsNullOrEmpty(procedeuresRow.GetOriginalValue(ColumnStringDeclarations.COMMENTS).ToSafeString()))
            {
                // The helper writes the first half, from task through inflation point PRE, and
                // must run first so that each PRE entry comes before its POST entry and the two
                // halves meet at the inflation point.
                AddIapMaintenanceComments(iabpMaintenanceRow, sbComments);

                // Each field below is appended only when non-empty, and each fragment ends with ",
                // " so the entries chain together.
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.INFLATION_POST].ToSafeString()))
                {
                    sbComments.Append(" Inflation Point POST: " + iabpMaintenanceRow[ColumnStringDeclarations.INFLATION_POST].ToSafeString() + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.DEFLATION_PRE].ToSafeString()))
                {
                    sbComments.Append(" Deflation Point PRE: " + iabpMaintenanceRow[ColumnStringDeclarations.DEFLATION_PRE].ToSafeString() + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.DEFLATION_POST].ToSafeString()))
                {
                    sbComments.Append(" Deflation Point POST: " + iabpMaintenanceRow[ColumnStringDeclarations.DEFLATION_POST].ToSafeString() + ", ");
                }
                // The augmentation alarm, brachial and distal pulse, and restraint answers are all
                // read through the TRANSDUCER table.
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.AUGALARM_PRE].ToSafeString()))
                {
                    sbComments.Append(" Augmentation Alarm Set PRE: " + GetDisplayValue(LookupStringDeclarations.TRANSDUCER, iabpMaintenanceRow[ColumnStringDeclarations.AUGALARM_PRE].ToSafeString()) + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.AUGALARM_POST].ToSafeString()))
                {
                    sbComments.Append(" Augmentation Alarm Set POST: " + GetDisplayValue(LookupStringDeclarations.TRANSDUCER, iabpMaintenanceRow[ColumnStringDeclarations.AUGALARM_POST].ToSafeString()) + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.BRACHPULSE_PRE].ToSafeString()))
                {
                    sbComments.Append(" Left Brachial Pulse PRE: " + GetDisplayValue(LookupStringDeclarations.TRANSDUCER, iabpMaintenanceRow[ColumnStringDeclarations.BRACHPULSE_PRE].ToSafeString()) + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.BRACHPULSE_POST].ToSafeString()))
                {
                    sbComments.Append(" Left Brachial Pulse POST: " + GetDisplayValue(LookupStringDeclarations.TRANSDUCER, iabpMaintenanceRow[ColumnStringDeclarations.BRACHPULSE_POST].ToSafeString()) + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.DISTALPULSE_PRE].ToSafeString()))
                {
                    sbComments.Append(" Distal Pulse Present in affected extremity PRE: " + GetDisplayValue(LookupStringDeclarations.TRANSDUCER, iabpMaintenanceRow[ColumnStringDeclarations.DISTALPULSE_PRE].ToSafeString()) + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.DISTALPULSE_POST].ToSafeString()))
                {
                    sbComments.Append(" Distal Pulse Present in affected extremity POST: " + GetDisplayValue(LookupStringDeclarations.TRANSDUCER, iabpMaintenanceRow[ColumnStringDeclarations.DISTALPULSE_POST].ToSafeString()) + ", ");
                }
                // The insertion site answers use the INSERTIONSITE table instead.
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.INS_PRE].ToSafeString()))
                {
                    sbComments.Append(" Insertion Site PRE: " + GetDisplayValue(LookupStringDeclarations.INSERTIONSITE, iabpMaintenanceRow[ColumnStringDeclarations.INS_PRE].ToSafeString()) + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.INS_POST].ToSafeString()))
                {
                    sbComments.Append(" Insertion Site POST: " + GetDisplayValue(LookupStringDeclarations.INSERTIONSITE, iabpMaintenanceRow[ColumnStringDeclarations.INS_POST].ToSafeString()) + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.RESTRAIN_PRE].ToSafeString()))
                {
                    sbComments.Append(" Extremity Restrained PRE: " + GetDisplayValue(LookupStringDeclarations.TRANSDUCER, iabpMaintenanceRow[ColumnStringDeclarations.RESTRAIN_PRE].ToSafeString()) + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.RESTRAIN_POST].ToSafeString()))
                {
                    sbComments.Append(" Extremity Restrained POST: " + GetDisplayValue(LookupStringDeclarations.TRANSDUCER, iabpMaintenanceRow[ColumnStringDeclarations.RESTRAIN_POST].ToSafeString()) + ", ");
                }
                // The TIME1 to TIME5 values are raw measurements placed after their labels without
                // any lookup.
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIME1_PRE].ToSafeString()))
                {
                    sbComments.Append(" Diastolic Augmentation PRE: " + iabpMaintenanceRow[ColumnStringDeclarations.TIME1_PRE].ToSafeString() + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIME1_POST].ToSafeString()))
                {
                    sbComments.Append(" Diastolic Augmentation POST: " + iabpMaintenanceRow[ColumnStringDeclarations.TIME1_POST].ToSafeString() + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIME2_PRE].ToSafeString()))
                {
                    sbComments.Append(" Unaugmented Diastole PRE: " + iabpMaintenanceRow[ColumnStringDeclarations.TIME2_PRE].ToSafeString() + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIME2_POST].ToSafeString()))
                {
                    sbComments.Append(" Unaugmented Diastole POST: " + iabpMaintenanceRow[ColumnStringDeclarations.TIME2_POST].ToSafeString() + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIME3_PRE].ToSafeString()))
                {
                    sbComments.Append(" Diastolic Dip PRE: " + iabpMaintenanceRow[ColumnStringDeclarations.TIME3_PRE].ToSafeString() + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIME3_POST].ToSafeString()))
                {
                    sbComments.Append(" Diastolic Dip POST: " + iabpMaintenanceRow[ColumnStringDeclarations.TIME3_POST].ToSafeString() + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIME4_PRE].ToSafeString()))
                {
                    sbComments.Append(" Augmented Systole PRE: " + iabpMaintenanceRow[ColumnStringDeclarations.TIME4_PRE].ToSafeString() + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIME4_POST].ToSafeString()))
                {
                    sbComments.Append(" Augmented Systole POST: " + iabpMaintenanceRow[ColumnStringDeclarations.TIME4_POST].ToSafeString() + ", ");
                }
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIME5_PRE].ToSafeString()))
                {
                    sbComments.Append(" Unaugmented Systole PRE: " + iabpMaintenanceRow[ColumnStringDeclarations.TIME5_PRE].ToSafeString() + ", ");
                }
                // Only TIME5_POST ends with ". "; when it is empty the generated text ends with ",
                // " from whichever field came before it.
                if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIME5_POST].ToSafeString()))
                {
                    sbComments.Append(" Unaugmented Systole POST: " + iabpMaintenanceRow[ColumnStringDeclarations.TIME5_POST].ToSafeString() + ". ");
                }
            }
            else
            {
                // When the original comments are non-empty the stored text is returned as it is,
                // without any lookup or formatting.
                sbComments.Append(procedeuresRow[ColumnStringDeclarations.COMMENTS].ToSafeString());
            }

            return sbComments.ToSafeString();
        }

        /// <summary>
        /// Generates Critical Care Comment
        /// </summary>
        /// <param name="procedeuresRow">Ems Procdeures record as a row</param>
        /// <param name="complicationsRow">Complications record as a row</param>
        /// <returns>string value full set of comments</returns>
        internal static string GetCriticalCareComment(TableRow procedeuresRow, TableRow complicationsRow)
        {
            // The critical care comment writes the crew sentence only when the ID column is
            // non-empty, then the shared tail. With no crew and no tail sections the result is an
            // empty string.
            var sbComments = new StringBuilder();

            if (!string.IsNullOrEmpty(procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()))
            {
                sbComments.Append("Critical Care actions performed by: ");
                sbComments.Append(GetDisplayValue(LookupStringDeclarations.CREWID, procedeuresRow[ColumnStringDeclarations.ID].ToSafeString()) + ".");
            }

            GetComplicationComment(ref sbComments, complicationsRow);
            GetAuthorizationComment(ref sbComments, procedeuresRow);
            GetResponseComment(ref sbComments, procedeuresRow);
            return sbComments.ToSafeString();
        }

        #endregion

        /// <summary>
        /// Adds the first part of the IAB Pump Maintenance comment
        /// </summary>
        /// <param name="iabpMaintenanceRow">iabpMaintenanceRow</param>
        /// <param name="comment">comment</param>
        private static void AddIapMaintenanceComments(TableRow iabpMaintenanceRow, StringBuilder comment)
        {
            // This helper writes the first half of the IABP list. Each fragment is appended only
            // when its field is non-empty and ends with ", ", with the answers read through the
            // TASK, TRANSDUCER, TRIGGER, IABPFREQUENCY, IABPAUGMENTATION, GASLEAKALARM and
            // IABPTIMING tables.
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TASK].ToSafeString()))
            {
                comment.Append(" Task: " + GetDisplayValue(LookupStringDeclarations.TASK, iabpMaintenanceRow[ColumnStringDeclarations.TASK].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.ZEROED_PRE].ToSafeString()))
            {
                comment.Append(" Transducer Zeroed PRE: " + GetDisplayValue(LookupStringDeclarations.TRANSDUCER, iabpMaintenanceRow[ColumnStringDeclarations.ZEROED_PRE].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.ZEROED_POST].ToSafeString()))
            {
                comment.Append(" Transducer Zeroed POST: " + GetDisplayValue(LookupStringDeclarations.TRANSDUCER, iabpMaintenanceRow[ColumnStringDeclarations.ZEROED_POST].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TRIGGER_PRE].ToSafeString()))
            {
                comment.Append(" Trigger Utilized PRE: " + GetDisplayValue(LookupStringDeclarations.TRIGGER, iabpMaintenanceRow[ColumnStringDeclarations.TRIGGER_PRE].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TRIGGER_POST].ToSafeString()))
            {
                comment.Append(" Trigger Utilized POST: " + GetDisplayValue(LookupStringDeclarations.TRIGGER, iabpMaintenanceRow[ColumnStringDeclarations.TRIGGER_POST].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.FREQ_PRE].ToSafeString()))
            {
                comment.Append(" IABP Frequency PRE: " + GetDisplayValue(LookupStringDeclarations.IABPFREQUENCY, iabpMaintenanceRow[ColumnStringDeclarations.FREQ_PRE].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.FREQ_POST].ToSafeString()))
            {
                comment.Append(" IABP Frequency POST: " + GetDisplayValue(LookupStringDeclarations.IABPFREQUENCY, iabpMaintenanceRow[ColumnStringDeclarations.FREQ_POST].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.AUGMENT_PRE].ToSafeString()))
            {
                comment.Append(" IABP Augmentation PRE: " + GetDisplayValue(LookupStringDeclarations.IABPAUGMENTATION, iabpMaintenanceRow[ColumnStringDeclarations.AUGMENT_PRE].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.AUGMENT_POST].ToSafeString()))
            {
                comment.Append(" IABP Augmentation POST: " + GetDisplayValue(LookupStringDeclarations.IABPAUGMENTATION, iabpMaintenanceRow[ColumnStringDeclarations.AUGMENT_POST].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.SLOWGAS_PRE].ToSafeString()))
            {
                comment.Append(" Slow Gas Leak Alarm PRE: " + GetDisplayValue(LookupStringDeclarations.GASLEAKALARM, iabpMaintenanceRow[ColumnStringDeclarations.SLOWGAS_PRE].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.SLOWGAS_POST].ToSafeString()))
            {
                comment.Append(" Slow Gas Leak Alarm POST: " + GetDisplayValue(LookupStringDeclarations.GASLEAKALARM, iabpMaintenanceRow[ColumnStringDeclarations.SLOWGAS_POST].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIMING_PRE].ToSafeString()))
            {
                comment.Append(" Timing PRE: " + GetDisplayValue(LookupStringDeclarations.IABPTIMING, iabpMaintenanceRow[ColumnStringDeclarations.TIMING_PRE].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.TIMING_POST].ToSafeString()))
            {
                comment.Append(" Timing POST: " + GetDisplayValue(LookupStringDeclarations.IABPTIMING, iabpMaintenanceRow[ColumnStringDeclarations.TIMING_POST].ToSafeString()) + ", ");
            }
            // Fill PRE and POST are translated through the IABPTIMING table, the same one used for
            // timing.
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.FILL_PRE].ToSafeString()))
            {
                comment.Append(" IABP Fill PRE: " + GetDisplayValue(LookupStringDeclarations.IABPTIMING, iabpMaintenanceRow[ColumnStringDeclarations.FILL_PRE].ToSafeString()) + ", ");
            }
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.FILL_POST].ToSafeString()))
            {
                comment.Append(" IABP Fill POST: " + GetDisplayValue(LookupStringDeclarations.IABPTIMING, iabpMaintenanceRow[ColumnStringDeclarations.FILL_POST].ToSafeString()) + ", ");
            }
            // Inflation point PRE is raw and is the last entry here; the caller continues with
            // inflation point POST.
            if (!string.IsNullOrEmpty(iabpMaintenanceRow[ColumnStringDeclarations.INFLATION_PRE].ToSafeString()))
            {
                comment.Append(" Inflation Point PRE: " + iabpMaintenanceRow[ColumnStringDeclarations.INFLATION_PRE].ToSafeString() + ", ");
            }
        }

        /// <summary>
        /// Gets Lookup Display for a value
        /// </summary>
        /// <param name="lookUpTableName">lookUpTableName</param>
        /// <param name="value">value</param>
        /// <returns>Comment</returns>
        private static string GetDisplayValue(string lookUpTableName, string value)
        {
            // An empty value or a table name missing from Lookups returns an empty string without
            // searching. Lookups must already be assigned, because calling ContainsKey on a null
            // dictionary throws a NullReferenceException.
            if (!string.IsNullOrEmpty(value) && Lookups.ContainsKey(lookUpTableName))
            {
                // This is a linear search for the first item whose Value, as a string, equals the
                // code exactly and case-sensitively; with duplicate values the first one wins.
                // Every item must be a LookupValue, because the as-cast yields null otherwise and
                // reading .Value then throws.
                LookupValue temp = Lookups[lookUpTableName].FirstOrDefault(l => (l as LookupValue).Value.ToSafeString() == value) as LookupValue;

                // A code that is not found in the table gives empty text, so callers write blank
                // slots instead of failing.
                if (temp == null)
                {
                    return string.Empty;
                }

                return temp.Display;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets Complication comment
        /// </summary>
        /// <param name="comment">comment</param>
        /// <param name="complicationsRow">complicationsRow</param>
        private static void GetComplicationComment(ref StringBuilder comment, TableRow complicationsRow)
        {
            // The general complication codes come from the COMPLICATION column separated by ';'
            // and are translated through the COMPLICATIONS table; an empty column writes nothing,
            // not even the label.
            var selectedComplication = complicationsRow[ColumnStringDeclarations.COMPLICATION].ToSafeString().Length > 0 ? complicationsRow[ColumnStringDeclarations.COMPLICATION].ToSafeString().Split(';') : null;
            if (selectedComplication != null && selectedComplication.Length > 0)
            {
                comment.Append(" Complications: ");
                for (int counter = 0; counter < selectedComplication.Length; counter++)
                {
                    comment.Append(GetDisplayValue(LookupStringDeclarations.COMPLICATIONS, selectedComplication[counter].ToSafeString()));
                    // The usual separator rule applies: ", " between items and "." after the last
                    // one.
                    comment.Append(counter < selectedComplication.Length - 1 ? ", " : ".");
                }
            }
        }

        /// <summary>
        /// Gets Airway ReasonForFailure comment
        /// </summary>
        /// <param name="comment">comment</param>
        /// <param name="airwayFailureRow">airwayFailureRow</param>
        private static void GetAirwayReasonForFailureComment(ref StringBuilder comment, TableRow airwayFailureRow)
        {
            // Failure reasons come from the ID column of the failure row, separated by ';', and
            // use the REASONFAIL table. The section is written only when the column has content.
            var selectedReasonforFailure = airwayFailureRow[ColumnStringDeclarations.ID].ToSafeString().Length > 0 ? airwayFailureRow[ColumnStringDeclarations.ID].ToSafeString().Split(';') : null;
            if (selectedReasonforFailure != null && selectedReasonforFailure.Length > 0)
            {
                comment.Append(" Reasons for Failure: ");
                for (int counter = 0; counter < selectedReasonforFailure.Length; counter++)
                {
                    comment.Append(GetDisplayValue(LookupStringDeclarations.REASONFAIL, selectedReasonforFailure[counter].ToSafeString()));
                    comment.Append(counter < selectedReasonforFailure.Length - 1 ? ", " : ".");
                }
            }
        }

        /// <summary>
        /// Gets Airway Intubation Complication comment
        /// </summary>
        /// <param name="comment">comment</param>
        /// <param name="complicationsRow">complicationsRow</param>
        private static void GetAirwayIntubationComplicationComment(ref StringBuilder comment, TableRow complicationsRow)
        {
            // Airway and intubation complications are read from the ID column, not the
            // COMPLICATION column, and are translated through the COMPLICATIONAIRWAYINTUBATION
            // table.
            var selectedIntubationComplication = complicationsRow[ColumnStringDeclarations.ID].ToSafeString().Length > 0 ? complicationsRow[ColumnStringDeclarations.ID].ToSafeString().Split(';') : null;
            if (selectedIntubationComplication != null && selectedIntubationComplication.Length > 0)
            {
                comment.Append(" Complications: ");
                for (int counter = 0; counter < selectedIntubationComplication.Length; counter++)
                {
                    comment.Append(GetDisplayValue(LookupStringDeclarations.COMPLICATIONAIRWAYINTUBATION, selectedIntubationComplication[counter].ToSafeString()));
                    comment.Append(counter < selectedIntubationComplication.Length - 1 ? ", " : ".");
                }
            }
        }

        /// <summary>
        /// Gets Medication Complication comment
        /// </summary>
        /// <param name="comment">comment</param>
        /// <param name="complicationsRow">complicationsRow</param>
        private static void GetMedicationComplicationComment(ref StringBuilder comment, TableRow complicationsRow)
        {
            // This has the same shape as the general complication helper on the same COMPLICATION
            // column, but uses the MEDICATIONCOMPLICATION table, so the same code can show
            // different text for medications.
            var selectedComplication = complicationsRow[ColumnStringDeclarations.COMPLICATION].ToSafeString().Length > 0 ? complicationsRow[ColumnStringDeclarations.COMPLICATION].ToSafeString().Split(';') : null;
            if (selectedComplication != null && selectedComplication.Length > 0)
            {
                comment.Append(" Complications: ");
                for (int counter = 0; counter < selectedComplication.Length; counter++)
                {
                    comment.Append(GetDisplayValue(LookupStringDeclarations.MEDICATIONCOMPLICATION, selectedComplication[counter].ToSafeString()));
                    comment.Append(counter < selectedComplication.Length - 1 ? ", " : ".");
                }
            }
        }

        /// <summary>
        /// Gets Authorized comment
        /// </summary>
        /// <param name="comment">comment</param>
        /// <param name="procedeuresRow">procedeuresRow</param>
        private static void GetAuthorizationComment(ref StringBuilder comment, TableRow procedeuresRow)
        {
            // The authorization code is read from CONSULT_EVENTID through the AUTHORIZATION table,
            // and only the display text is written.
            var intubationAuthorizedComment = GetDisplayValue(LookupStringDeclarations.AUTHORIZATION, procedeuresRow[ColumnStringDeclarations.CONSULT_EVENTID].ToSafeString());

            // The section is skipped whenever the display is empty, which covers both an empty
            // column and a code that is not in the table.
            if (!string.IsNullOrEmpty(intubationAuthorizedComment))
            {
                comment.Append(" Authorization: " + intubationAuthorizedComment + ".");
            }
        }
        /// <summary>
        /// Gets Response comment
        /// </summary>
        /// <param name="comment">comment</param>
        /// <param name="procedeuresRow">procedeuresRow</param>
        private static void GetResponseComment(ref StringBuilder comment, TableRow procedeuresRow)
        {
            // The RESPONSE constant is used both as the lookup table name and as the column name,
            // so the Lookups key and the column must share that string.
            var response = GetDisplayValue(ColumnStringDeclarations.RESPONSE, procedeuresRow[ColumnStringDeclarations.RESPONSE].ToSafeString());

            // As with authorization, an empty or unknown response adds nothing, so most procedures
            // end right after their complications in that case.
            if (!string.IsNullOrEmpty(response))
            {
                comment.Append(" Pt. Response: " + response + ".");
            }
        }

        /// <summary>
        /// Gets Comment
        /// </summary>
        /// <param name="tableColumn">tableColumn</param>
        /// <param name="preString">preString</param>
        /// <param name="postString">postString</param>
        /// <returns>comment</returns>
        private static string GetComment(object tableColumn, string preString, string postString)
        {
            // The value is turned into a string first, so any column type works. Prefix and suffix
            // are added only around a non-empty value; for an empty one the label and unit are
            // both left out.
            var val = tableColumn.ToSafeString();

            if (!string.IsNullOrEmpty(val))
            {
                return preString + val + postString;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets Elements from database and add to comment
        /// </summary>
        /// <param name="comment">comment</param>
        /// <param name="fieldValue">fieldValue</param>
        /// <param name="lookupName">lookupName</param>
        /// <param name="fieldName">fieldName</param>
        private static void AddElementsToComment(ref StringBuilder comment, string fieldValue, string lookupName, string fieldName)
        {
            // The field is split on ','. The label is written whenever fieldValue is non-empty,
            // even when every part is empty, so "," writes only "Types: ". fieldValue must not be
            // null, because reading .Length on null throws.
            var selectedelements = fieldValue.Length > 0 ? fieldValue.Split(',') : null;
            if (selectedelements != null)
            {
                comment.Append(fieldName + " ");
                for (int counter = 0; counter < selectedelements.Length; counter++)
                {
                    // Empty parts are skipped, but the separator test uses the array length, so
                    // "1,2," writes "A, B, " with no closing ". ".
                    if (!string.IsNullOrEmpty(selectedelements[counter].ToSafeString()))
                    {
                        comment.Append(GetDisplayValue(lookupName, selectedelements[counter].ToSafeString()));
                        // The last item ends with ". " so the next labelled list, or the
                        // complication text, starts after a space.
                        comment.Append(counter < selectedelements.Length - 1 ? ", " : ". ");
                    }
                }
            }
        }

        /// <summary>
        /// Gets Verification comment
        /// </summary>
        /// <param name="procedeuresRow">procedeuresRow</param>
        /// <returns>Comment</returns>
        private static string GetVerificationComment(TableRow procedeuresRow)
        {
            // The verification text always starts with " Placement verified by: ", even when
            // FIELD4 is empty, and it has no closing punctuation; the intubation comment adds ". "
            // after it.
            var sbComments = new StringBuilder();
            var selectedelements = procedeuresRow[ColumnStringDeclarations.FIELD4].ToSafeString().Length > 0 ? procedeuresRow[ColumnStringDeclarations.FIELD4].ToSafeString().Split(',') : null;
            sbComments.Append(" Placement verified by: ");
            if (selectedelements != null)
            {
                for (int counter = 0; counter < selectedelements.Length; counter++)
                {
                    sbComments.Append(GetDisplayValue(LookupStringDeclarations.VERIFICATION, selectedelements[counter].ToSafeString()));
                    // Methods are joined with ", " and nothing follows the last one, so "1,2"
                    // gives " Placement verified by: A, B".
                    sbComments.Append(counter < selectedelements.Length - 1 ? ", " : "");
                }
            }

            return sbComments.ToSafeString();
        }
    }
}
