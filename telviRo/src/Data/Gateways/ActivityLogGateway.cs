/*
 * Reads, labels and deletes the timed vital and procedure entries of one patient record, and
 * reads, saves and deletes the signature rows of its forms. GetAllActivities turns each query row
 * into an Activity, runs two more queries per row and names the procedure fields through GetLabel
 * and the static label tables below. DeleteActivity first clears rows in tables tied to the
 * procedure type, then removes the vital, procedure, pain quality and pain scale rows with the
 * same PRID and EVENTID. Every method works through the IDatabase given to the constructor; the
 * only other shared state is the static label tables, which nothing here changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using telviRo.Application;

namespace telviRo.Data.Gateways
{
    /// <summary>
    /// Implements IActivityLogGateway. Beyond the database handle it keeps no state between calls,
    /// so one instance can serve repeated calls.
    /// </summary>
    internal class ActivityLogGateway : IActivityLogGateway
    {
        /// <summary>
        /// Set once by the constructor and used by every query; nothing replaces it afterwards.
        /// </summary>
        private IDatabase database;
        /// <summary>
        /// Label table for Airway procedures, keyed by procedure field slot. A slot with no key
        /// gets no label: GetLabel("AIRWAY", "FIELD2", ...) returns an empty string, so Field2Label
        /// on the Activity is just ":".
        /// </summary>
        static Dictionary<string, string> airwayProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD1","Flow"},
                {"FIELD3", "Action"},
                {"FIELD4", "Pressure"},
                {"FIELD5", "Inspiratory Pressure"},
                {"FIELD6", "Expiratory Pressure"},
                {"FIELD7", "Via"}
            };
        /// <summary>
        /// Drain labels cover six slots; FIELD7 and FIELD8 have no entry and come out as ":".
        /// </summary>
        static Dictionary<string, string> drainProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD1","Size"},
                {"FIELD2", "Suction"},
                {"FIELD3", "Action"},
                {"FIELD4", "Side"},
                 {"FIELD5","Size Unit"},
                {"FIELD6", "Depth"},
            };
        /// <summary>
        /// Childbirth labels; FIELD5 to FIELD8 have no entry.
        /// </summary>
        static Dictionary<string, string> childBirthProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD1","Contractions Frequency"},
                {"FIELD2","Contractions Duration"},
                {"FIELD3","Action"},
                {"FIELD4","Fetal HR"}
            };
        /// <summary>
        /// Only FIELD1 and FIELD3 are labeled; FIELD2 is skipped.
        /// </summary>
        static Dictionary<string, string> hospitalNotifyProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD1","Alert Type"},
                {"FIELD3","Method"}
            };
        static Dictionary<string, string> intubationProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD1","Size"},
                {"FIELD2","CM at Lips"},
                {"FIELD3","Method"},
                {"FIELD4","Verification"},
                {"FIELD5","RSI Protocol"},
                {"FIELD6","Secured Via"}
            };
            
        static Dictionary<string, string> ivProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD1","Site"},
                {"FIELD2","Gauge"},
                {"FIELD3","Type"}
            };
        static Dictionary<string, string> medicalConsultProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD1","MD"},
                {"FIELD2","Command Facility"},
                {"FIELD3","Method"}
            };
        /// <summary>
        /// Shared by two keys of procedureDictionary, MEDICATION and WASTED MEDICATION, so both
        /// procedure types show the same labels and a change here affects both. FIELD4 has no
        /// entry.
        /// </summary>
        static Dictionary<string, string> medicationProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD1","Dose/Rate"},
                {"FIELD2","Route"},
                {"FIELD3","Medication"},
                {"FIELD5","Lot#"},
                {"FIELD6","Unit"},
                {"FIELD7","Witness 1"},
                {"FIELD8","Witness 2"}
            };
        static Dictionary<string, string> immobilizationProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD1","Option"},
                {"FIELD3","Action"}
            };
        static Dictionary<string, string> rescueProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD1","Hydraulics"},
                {"FIELD2","Tools"},
                {"FIELD3","Types"},
                {"FIELD4","Rehabs"},
                {"FIELD5","Activations"}
            };
        static Dictionary<string, string> titrateProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD1","Medication Name"},
                {"FIELD2","Dose"},
                {"FIELD3","Route"},
                {"FIELD4","Medication ID"},
                {"FIELD6","Unit"}
            };
        /// <summary>
        /// Single-slot table: only FIELD3 gets a label.
        /// </summary>
        static Dictionary<string, string> woundCareProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD3","Action"}
            };
        /// <summary>
        /// Single-slot table: only FIELD5 gets a label.
        /// </summary>
        static Dictionary<string, string> ventilatorProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD5","Action"}
            };
         static Dictionary<string, string> CriticalCareProcedureDictionary = new Dictionary<string, string>
            {
                {"FIELD3","Action"},
                {"FIELD5","Sequence"}
            };
        /// <summary>
        /// FIELD4 cardiac labels, keyed by the upper-cased action text (the FIELD3 value) rather
        /// than by procedure name. An action with no entry here, such as CPR, leaves FIELD4
        /// unlabeled.
        /// </summary>
        static Dictionary<string, string> cardiacField4Label = new Dictionary<string, string>
            {
                {"DEFIBRILLATION","Defib Type"}, 
                {"INTERNAL PACING","HR"},
                {"EXTERNAL PACING","HR"}
            };
        /// <summary>
        /// FIELD5 cardiac labels per action; several actions share "Energy Setting".
        /// </summary>
        static Dictionary<string, string> cardiacField5Label = new Dictionary<string, string>
            {
                {"12-LEAD EKG","Lead Change"}, 
                {"CARDIOVERSION","Energy Setting"},
                {"DEFIBRILLATION","Energy Setting"},
                {"INTERNAL PACING","Energy Setting"},
                {"CPR","Type"},
                {"MECHANICAL CPR","Type"},
                {"EXTERNAL PACING","Energy Setting"}
            };
        /// <summary>
        /// FIELD6 cardiac labels per action; 12-LEAD EKG and CPR have no entry, so their FIELD6
        /// stays unlabeled.
        /// </summary>
        static Dictionary<string, string> cardiacField6Label = new Dictionary<string, string>
            {
                {"CARDIOVERSION","Type"}, 
                {"DEFIBRILLATION","Type"},
                {"INTERNAL PACING","Pacing Mode"},
                {"MECHANICAL CPR","Compression Rate"},
                {"EXTERNAL PACING","Pacing Mode"}
            };
        /// <summary>
        /// Maps a cardiac field slot to its per-action table. FIELD1, FIELD2, FIELD7 and FIELD8
        /// have no table, and FIELD3 is handled in GetLabel as a fixed "Action".
        /// </summary>
        static Dictionary<string, Dictionary<string,string>> cardiacLabel = new Dictionary<string, Dictionary<string, string>>
            {
                {"FIELD4",cardiacField4Label}, 
                {"FIELD5",cardiacField5Label}, 
                {"FIELD6",cardiacField6Label}, 
            };
        /// <summary>
        /// Operations labels. Operations procedures also drive the two deletes in DeleteSafetyBrief
        /// and DeleteJCTimeOut.
        /// </summary>
        static Dictionary<string, string> OperationProcedureDictionary = new Dictionary<string, string>
           {
                {"FIELD3","Action"}
           };
        /// <summary>
        /// Maps an upper-cased procedure name to its slot table. Static fields initialize in
        /// textual order, so this must stay below every table it references; if it moved above
        /// them, its values would be null and GetLabel would throw on the inner ContainsKey. Keys
        /// built with ToUpper from StringDeclarations must not collide with each other or with the
        /// literals. A duplicate key makes the initializer throw, the type's static initialization
        /// then fails, and every use of the class throws.
        /// </summary>
        static Dictionary<string, Dictionary<string, string>> procedureDictionary = new Dictionary<string, Dictionary<string, string>>
            {
                {"AIRWAY",airwayProcedureDictionary},
                {"CHILDBIRTH",childBirthProcedureDictionary},
                {"HOSP. NOTIFY",hospitalNotifyProcedureDictionary},
                {"INTUBATION",intubationProcedureDictionary},
                {"INITIATE IV",ivProcedureDictionary},
                {"MEDICAL CONSULT",medicalConsultProcedureDictionary},
                {LookupStringDeclarations.MEDICATION,medicationProcedureDictionary},
                {"WASTED MEDICATION",medicationProcedureDictionary},
                {"DRAIN",drainProcedureDictionary},
                {StringDeclarations.Immobilization.ToUpper(),immobilizationProcedureDictionary},
                {StringDeclarations.Rescue.ToUpper(),rescueProcedureDictionary},
                {StringDeclarations.Titrate.ToUpper(),titrateProcedureDictionary},
                {StringDeclarations.WoundCare.ToUpper(),woundCareProcedureDictionary},
                {StringDeclarations.Ventilator.ToUpper(),ventilatorProcedureDictionary},
                {StringDeclarations.CriticalCare.ToUpper(),CriticalCareProcedureDictionary},
                {StringDeclarations.Operations.ToUpper(),OperationProcedureDictionary}
            };
        /// <summary>
        /// Only stores the handle; no query runs until a method is called.
        /// </summary>
        public ActivityLogGateway(IDatabase database)
        {
            this.database = database;
        }
        /// <summary>
        /// Returns every activity of a patient record, sorted by DisplayTime. One query supplies
        /// the columns, and for each row GetQualififerString and GetECGMethodString each run
        /// another query, so there are two round trips per row plus one. The vital, advanced and
        /// procedure parts all copy VitalsId, PRId and EventId from columns 0 to 2; DeleteActivity
        /// relies on this when it mixes BasicVital and Procedure keys.
        /// </summary>
        public Activity[] GetAllActivities(decimal patientId)
        {
            // The Tracer is disposed only after ToArray has built and sorted the whole result, so
            // the traced span includes the nested per-row queries.
            using (new Tracer("ActivityLogGateway-GetAllActivities"))
            {
                // Column 3 becomes "MM/dd/yyyy HH:mm" text, or empty when it is null or empty.
                // Comments merges columns 14, 17, 34 and 35, with nulls turned into empty strings.
                // Each FieldNLabel comes from GetLabel with the procedure name in column 16 and
                // the action in column 21, then gets ":" appended. Crew is column 30, a space,
                // then column 29, trimmed: with column 29 null and column 30 "AB", the result is
                // "AB". The sort compares the formatted text, so rows with an empty DisplayTime
                // come first.
                return database.CreateCommand(GatewayQueriesResource.GetActivities)
                               .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                               .AsResult(d => new Activity()
                               {
                                   PRId = d.GetValue<decimal>(1),
                                   EventId = d.GetValue<decimal>(2),
                                   BasicVital = new BasicVital()
                                   {
                                       VitalsId = d.GetValue<int>(0),
                                       PRId = d.GetValue<decimal>(1),
                                       EventId = d.GetValue<decimal>(2),
                                       DisplayTime = d.GetValue<string>(3) == null || d.GetValue<string>(3) == "" ? string.Empty : Convert.ToDateTime(d.GetValue<string>(3)).ToString("MM/dd/yyyy HH:mm"),
                                       HeartRate = d.GetValue<string>(4),
                                       BloodPressureSystolic = d.GetValue<string>(5),
                                       BloodPressureDiastolic = d.GetValue<string>(6),
                                       SAO2 = d.GetValue<string>(7),
                                       Respiration = d.GetValue<string>(8),
                                       EffortString = d.GetValue<string>(9),
                                       GCSM = d.GetValue<decimal>(10),
                                       GCSV = d.GetValue<decimal>(11),
                                       GCSE = d.GetValue<decimal>(12),
                                       Pain = d.GetValue<decimal?>(13),
                                       Comments = GetVitalsComment(d.GetValue<string>(14) !=null?d.GetValue<string>(14):"",
                                                                   d.GetValue<string>(17)!=null?d.GetValue<string>(17):"",
                                                                   d.GetValue<string>(34) != null ? d.GetValue<string>(34) : "",
                                                                   d.GetValue<string>(35) != null ? d.GetValue<string>(35) : ""),
                                       QualifierString = GetQualififerString(d.GetValue<decimal>(1), d.GetValue<decimal>(2)),
                                       Score = GetGcsScore(d.GetValue<decimal?>(10), d.GetValue<decimal?>(11), d.GetValue<decimal?>(12)),
                                       ECGMethodString = GetECGMethodString(d.GetValue<decimal>(1), d.GetValue<decimal>(2)),
                                       MAP = d.GetValue<decimal?>(33)
                                   },
                                   AdvancedVital = new AdvancedVital()
                                   {
                                       VitalsId = d.GetValue<int>(0),
                                       PRId = d.GetValue<decimal>(1),
                                       EventId = d.GetValue<decimal>(2),
                                       CO2ET = d.GetValue<string>(15)
                                   },
                                   Procedure = new Procedure()
                                   {
                                       VitalsId = d.GetValue<int>(0),
                                       PRId = d.GetValue<decimal>(1),
                                       EventId = d.GetValue<decimal>(2),
                                       Name = d.GetValue<string>(16),
                                       DispName = d.GetValue<string>(16),
                                       Seq = d.GetValue<decimal>(36),
                                       Attempts = d.GetValue<string>(18),
                                       AttemptsLabel = GetLabelExtra("Attempts", d.GetValue<string>(18)) + ":",
                                       Field1Value = d.GetValue<string>(19),
                                       Field1Label = GetLabel(d.GetValue<string>(16), "FIELD1", d.GetValue<string>(21)) + ":",
                                       Field2Value = d.GetValue<string>(20),
                                       Field2Label = GetLabel(d.GetValue<string>(16), "FIELD2", d.GetValue<string>(21)) + ":",
                                       Field3Value = d.GetValue<string>(21),
                                       Field3Label = GetLabel(d.GetValue<string>(16), "FIELD3", d.GetValue<string>(21)) + ":",
                                       Field4Value = d.GetValue<string>(22),
                                       Field4Label = GetLabel(d.GetValue<string>(16), "FIELD4", d.GetValue<string>(21)) + ":",
                                       Field5Value = d.GetValue<string>(23),
                                       Field5Label = GetLabel(d.GetValue<string>(16), "FIELD5", d.GetValue<string>(21)) + ":",
                                       Field6Value = d.GetValue<string>(24),
                                       Field6Label = GetLabel(d.GetValue<string>(16), "FIELD6", d.GetValue<string>(21)) + ":",
                                       Field7Value = d.GetValue<string>(25),
                                       Field7Label = GetLabel(d.GetValue<string>(16), "FIELD7", d.GetValue<string>(21)) + ":",
                                       Field8Value = d.GetValue<string>(26),
                                       Field8Label = GetLabel(d.GetValue<string>(16), "FIELD8", d.GetValue<string>(21)) + ":",
                                       Response = d.GetValue<string>(27),
                                       Successful = d.GetValue<string>(28),
                                       SuccessfulLabel = GetLabelExtra("Successful", d.GetValue<string>(28)) + ":",
                                       Crew = (d.GetValue<string>(30) + " " + d.GetValue<string>(29)).Trim() 
                                   },
                                   Time = d.GetValue<DateTime>(31)
                               })
                               .OrderBy(o => o.BasicVital.DisplayTime)
                               .ToArray();
            }
        }

        /// <summary>
        /// Builds vital, a space, procedure, "\n\r", pain scale, "\n\r", pain quality, then trims
        /// only the ends. With vital "a", pain quality "q" and the middle two empty, the result is
        /// "a \n\r\n\rq" and keeps the inner blank line. When all four are empty, the result is an
        /// empty string. The caller already passes empty strings in place of nulls.
        /// </summary>
        private string GetVitalsComment(string vitalComments,string ProcedureComment,string PainScaleComment,string PainQualityComment)
        {
            var stringValue = new StringBuilder();
            stringValue.Append(vitalComments.ToSafeString().Trim() + " " + ProcedureComment.ToSafeString().Trim() + "\n\r" + PainScaleComment.ToSafeString().Trim() + "\n\r" + PainQualityComment.ToSafeString().Trim());
            return stringValue.ToSafeString().Trim();
        }

        /// <summary>
        /// Runs one query for the PRID and EVENTID and takes the first column of each returned row.
        /// The list goes to the Join extension with ",\n" as the separator. GetAllActivities calls
        /// this once per row.
        /// </summary>
        private string GetQualififerString(decimal? prid, decimal? eventId)
        {
            return
                database.CreateCommand(GatewayQueriesResource.GetQualififerString).AddParameter(
                    "@PRID", SqlDbType.Decimal, prid).AddParameter("@EVENTID", SqlDbType.Decimal,
                    eventId).AsResult(r => r.GetValue<string>(0)).ToList().Join(",\n");
        }

        /// <summary>
        /// Same shape as GetQualififerString, but it runs the ECG method query.
        /// </summary>
        private string GetECGMethodString(decimal? prid, decimal? eventId)
        {
            return
                database.CreateCommand(GatewayQueriesResource.GetECGMethodString).AddParameter(
                    "@PRID", SqlDbType.Decimal, prid).AddParameter("@EVENTID", SqlDbType.Decimal,
                    eventId).AsResult(r => r.GetValue<string>(0)).ToList().Join(",\n");
        }

        /// <summary>
        /// Returns the sum of the three GCS parts, or null when any part is null, zero or not
        /// parseable as an integer after ToSafeString. Argument order does not affect the sum; the
        /// caller passes columns 10, 11 and 12 (GCSM, GCSV, GCSE). Example: 6, 5 and 4 give 15; 6,
        /// 5 and null give null.
        /// </summary>
        private decimal? GetGcsScore(decimal? gcsE, decimal? gcsV, decimal? gcsW)
        {
            var E = 0;
            var V = 0;
            var W = 0;
            // A failed parse leaves the value at 0, and the next check treats that like a missing
            // part.
            int.TryParse(gcsE.ToSafeString(), out E);
            int.TryParse(gcsV.ToSafeString(), out V);
            int.TryParse(gcsW.ToSafeString(), out W);
            // All three must be non-zero, so a stored 0 and a missing part both give null.
            if (E != 0 && V != 0 && W != 0)
            {
                if (!string.IsNullOrEmpty(gcsE.ToSafeString()) || !string.IsNullOrEmpty(gcsV.ToSafeString()) || !string.IsNullOrEmpty(gcsW.ToSafeString()))
                {
                    return (E + V + W).GetNullableDecimal();
                }
            }
            return default(decimal?);
        }

        /// <summary>
        /// Returns the label only when the condition text is non-empty. GetAllActivities appends
        /// ":", so a blank Attempts or Successful value yields a label of just ":".
        /// </summary>
        public static string GetLabelExtra(string label, string condition)
        {
            if (string.IsNullOrEmpty(condition))
            {
                return string.Empty;
            }
            return label;

        }
        /// <summary>
        /// Deletes one activity. Each helper compares Procedure.Name exactly, case included, with a
        /// StringDeclarations constant and deletes only on a match; their results are ignored. The
        /// four unconditional deletes then remove rows keyed by BasicVital.PRId and EventId, which
        /// equal the Procedure keys when the Activity came from GetAllActivities. Airway triggers
        /// three helper deletes, Intubation four and Operations two.
        /// </summary>
        public bool DeleteActivity(Activity activityDetails)
        {
            using (new Tracer("ActivityLogGateway-DeleteActivity"))
            {
                DeleteComplications(activityDetails);
                DeleteAirwayComplications(activityDetails);
                DeleteAirwayFailure(activityDetails);
                DeleteFetalAssessment(activityDetails);
                DeleteIntubation(activityDetails);
                DeleteRegistryCandidate(activityDetails);
                DeleteImmobilization(activityDetails);
                DeleteVentilators(activityDetails);
                DeleteWoundCare(activityDetails);
                DeleteCriticalCare(activityDetails);
                DeleteSafetyBrief(activityDetails);
                DeleteJCTimeOut(activityDetails);
                DeleteBloodProduct(activityDetails);

                // From here on, every delete runs whatever the procedure type.
                database.CreateCommand(GatewayQueriesResource.DeleteActivityVitalQuery)
                    .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.BasicVital.PRId)
                    .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.BasicVital.EventId)
                    .AsNonQuery();

                database.CreateCommand(GatewayQueriesResource.DeleteActivityProcedureQuery)
                    .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.BasicVital.PRId)
                    .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.BasicVital.EventId)
                    .AsNonQuery();

                database.CreateCommand(GatewayQueriesResource.DeleteActivityPainQuality)
                    .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.BasicVital.PRId)
                    .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.BasicVital.EventId)
                    .AsNonQuery();

                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteActivityPainScale)
                    .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.BasicVital.PRId)
                    .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.BasicVital.EventId)
                    .AsNonQuery();

                // Only the pain scale delete decides the result. An activity whose other rows were
                // deleted but which had no pain scale row returns false.
                return affectedRows >= 1;
            }
        }

        /// <summary>
        /// Same pattern as the guarded helpers below: when the name does not match, no database
        /// call is made and false is returned; otherwise the result is true when at least one row
        /// was deleted.
        /// </summary>
        private bool DeleteWoundCare(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.WoundCare)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteActivityWoundCareQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }

        private bool DeleteVentilators(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.Ventilator)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteActivityVentilatorQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }

        private bool DeleteImmobilization(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.Immobilization)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteActivityImmobilizationQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }

        /// <summary>
        /// Runs for HospitalNotify procedures.
        /// </summary>
        private bool DeleteRegistryCandidate(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.HospitalNotify)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteActivityRegistryCandidateQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }

        /// <summary>
        /// Runs only for Intubation; the complication and airway helpers also run for it.
        /// </summary>
        private bool DeleteIntubation(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.Intubation)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteActivityIntubationQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }

        /// <summary>
        /// Runs for Childbirth procedures.
        /// </summary>
        private bool DeleteFetalAssessment(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.Childbirth)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteActivityFetalAssessmentQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }

        /// <summary>
        /// Runs for 17 procedure types; HospitalNotify and Operations are not among them.
        /// </summary>
        private bool DeleteComplications(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.Medication ||
                activityDetails.Procedure.Name == StringDeclarations.WastedMedication ||
                activityDetails.Procedure.Name == StringDeclarations.Airway ||
                activityDetails.Procedure.Name == StringDeclarations.Intubation ||
                activityDetails.Procedure.Name == StringDeclarations.Cardiac ||
                activityDetails.Procedure.Name == StringDeclarations.InitiateIV ||
                activityDetails.Procedure.Name == StringDeclarations.Childbirth ||
                activityDetails.Procedure.Name == StringDeclarations.Drain ||
                activityDetails.Procedure.Name == StringDeclarations.Extrication ||
                activityDetails.Procedure.Name == StringDeclarations.Immobilization ||
                activityDetails.Procedure.Name == StringDeclarations.Rescue ||
                activityDetails.Procedure.Name == StringDeclarations.Titrate ||
                activityDetails.Procedure.Name == StringDeclarations.Ventilator ||
                activityDetails.Procedure.Name == StringDeclarations.WoundCare ||
                activityDetails.Procedure.Name == StringDeclarations.CriticalCare ||
                activityDetails.Procedure.Name == StringDeclarations.Labs ||
                activityDetails.Procedure.Name == StringDeclarations.BloodAdministration
                )
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteActivityComplicationQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }

        /// <summary>
        /// Uses the same Airway and Intubation guard as DeleteAirwayFailure.
        /// </summary>
        private bool DeleteAirwayComplications(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.Airway ||
            activityDetails.Procedure.Name == StringDeclarations.Intubation)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteActivityAirwayComplicationQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }

        private bool DeleteAirwayFailure(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.Airway ||
                activityDetails.Procedure.Name == StringDeclarations.Intubation)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteActivityAirwayFailureQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }
        /// <summary>
        /// Runs for BloodAdministration, which DeleteComplications also covers.
        /// </summary>
        private bool DeleteBloodProduct(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.BloodAdministration)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteBloodProductQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }
        private bool DeleteCriticalCare(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.CriticalCare)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteCriticalCareQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@SEQID", SqlDbType.Decimal, activityDetails.Procedure.Field5Value)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }

        /// <summary>
        /// Operations procedures also run DeleteJCTimeOut, with the same PRID and EVENTID.
        /// </summary>
        private bool DeleteSafetyBrief(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.Operations)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteSafetyBriefQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }
        private bool DeleteJCTimeOut(Activity activityDetails)
        {
            if (activityDetails.Procedure.Name == StringDeclarations.Operations)
            {
                var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteJCTimeOutQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, activityDetails.Procedure.PRId)
                .AddParameter("@EVENTID", SqlDbType.Decimal, activityDetails.Procedure.EventId)
                .AsNonQuery();
                return affectedRows >= 1;
            }
            return false;
        }
        

        /// <summary>
        /// Returns the label for one field slot of a procedure, or an empty string. Names, slots
        /// and actions are upper-cased before lookup, so case does not matter. A name containing
        /// CARDIAC gets "Action" for FIELD3 and a per-action label for FIELD4 to FIELD6. The
        /// procedureDictionary lookup runs afterwards and wins when it has the slot. Examples:
        /// ("Cardiac", "field5", "cpr") gives "Type"; ("Cardiac", "FIELD4", "CPR") gives empty;
        /// ("Drain", "FIELD5", null) gives "Size Unit"; a null or empty name or slot gives empty.
        /// </summary>
        public static string GetLabel(string procedureName, string fieldname, string action)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(procedureName) && !string.IsNullOrEmpty(fieldname))
            {
                if (procedureName.ToUpper().Contains("CARDIAC"))
                {
                    if (fieldname.ToUpper() == "FIELD3")
                        result = "Action";
                    // The conditions are chained with &&, so the indexers run only after each key
                    // is known to be present; a null or empty action skips this step.
                    if (!string.IsNullOrEmpty(action) && cardiacLabel.ContainsKey(fieldname.ToUpper()) && cardiacLabel[fieldname.ToUpper()] != null && cardiacLabel[fieldname.ToUpper()].ContainsKey(action.ToUpper()))
                    {
                        result = cardiacLabel[fieldname.ToUpper()][action.ToUpper()];
                    }
                }
                // Runs for cardiac names as well, after the cardiac step.
                if (procedureDictionary.ContainsKey(procedureName.ToUpper()) && procedureDictionary[procedureName.ToUpper()].ContainsKey(fieldname.ToUpper()))
                    result = procedureDictionary[procedureName.ToUpper()][fieldname.ToUpper()];
            }
            return result;
        }

        /// <summary>
        /// Requests the scalar as int and widens it to the nullable decimal return type. This is
        /// the non-PDF counterpart of GetPdfSignatureFormSequence.
        /// </summary>
        public decimal? GetSignatureFormSequence(decimal? prid, decimal? formId)
        {
            return
                database.CreateCommand(GatewayQueriesResource.GetSignatureFormSequence)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@FORMID", SqlDbType.Decimal, formId).AsScalar<int>();
        }

        public decimal? GetPdfSignatureFormSequence(decimal? prid, decimal? formId)
        {
            return
                database.CreateCommand(GatewayQueriesResource.GetPDFSignatureFormSequence)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@FORMID", SqlDbType.Decimal, formId).AsScalar<int>();
        }


        /// <summary>
        /// Each row becomes a LookupValue, with column 0 as the display text and column 1 as the
        /// untyped value. ToArray runs the query here rather than when the caller enumerates.
        /// </summary>
        public IEnumerable<LookupValue> GetSavedFormLookup(decimal? prid)
        {
            return database.CreateCommand(GatewayQueriesResource.GetSavedFormLookup)
                            .AddParameter("@PRID", SqlDbType.Decimal, prid)
                            .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1) }).ToArray();
        }


        /// <summary>
        /// Same mapping as GetSavedFormLookup, over the saved PDF form query.
        /// </summary>
        public IEnumerable<LookupValue> GetSavedPdfFormLookup(decimal? prid)
        {
            return database.CreateCommand(GatewayQueriesResource.GetSavedPdfFormLookup)
                            .AddParameter("@PRID", SqlDbType.Decimal, prid)
                            .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1) }).ToArray();
        }

        /// <summary>
        /// Same mapping, over the edited PDF form query.
        /// </summary>
        public IEnumerable<LookupValue> GetEditedPdfFormLookup(decimal? prid)
        {
            return database.CreateCommand(GatewayQueriesResource.GetEditedPdfFormLookup)
                            .AddParameter("@PRID", SqlDbType.Decimal, prid)
                            .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1) }).ToArray();
        }


        /// <summary>
        /// Returns every matching row as an array. IsEnabled is the inverse of column 7: a 1
        /// disables, and any other value, such as 0, enables.
        /// </summary>
        public NonPdfSignature[] GetNonPdfSignatures(decimal? prid, decimal? formId, decimal? sequence)
        {
            return database.CreateCommand(GatewayQueriesResource.GetNonPdfSignature)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@FORMID", SqlDbType.Decimal, formId)
                .AddParameter("@SEQ", SqlDbType.Decimal, sequence)
                .AsResult(r => new NonPdfSignature
                {
                    SignatureDate = r.GetValue<DateTime>(0),
                    FormId = r.GetValue<decimal>(1),
                    PRID = r.GetValue<decimal>(2),
                    Signature = r.GetValue<byte[]>(3),
                    SignatureId = r.GetValue<decimal>(4),
                    Sequence = r.GetValue<int>(5),
                    SignatureRowId = r.GetValue<int>(6),
                    IsEnabled = !(r.GetValue<int>(7) == 1)
                }).ToArray();
        }

        public PdfSignature GetPdfSignature(decimal? prid, decimal? formId, decimal? sequence)
        {
            return database.CreateCommand(GatewayQueriesResource.GetPdfSignature)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@FORM_ID", SqlDbType.Decimal, formId)
                .AddParameter("@SEQ", SqlDbType.Int, sequence)
                .AsResult(r => new PdfSignature
                {
                    SignatureRowId = r.GetValue<int>(0),
                    PRID = r.GetValue<int>(1),
                    FormId = r.GetValue<int>(2),
                    Signature = r.GetValue<byte[]>(3),
                    SignatureDate = r.GetValue<DateTime>(4),
                    IsEnabled = !(r.GetValue<int>(5) == 1),
                    Sequence = r.GetValue<int>(6),
                    SavedSignature = r.GetValue<byte[]>(7)
                }).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the signature rows, then the form rows, with the same three keys. The first
        /// count is overwritten, so the result reflects only the form delete.
        /// </summary>
        public bool DeleteSignature(decimal? formId, decimal? prid, decimal? sequence)
        {
            var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteSignature)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@FORMID", SqlDbType.Decimal, formId)
                .AddParameter("@SEQ", SqlDbType.Decimal, sequence)
                .AsNonQuery();

            affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteSignatureForm)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@FORMID", SqlDbType.Decimal, formId)
                .AddParameter("@SEQ", SqlDbType.Decimal, sequence)
                .AsNonQuery();
            return affectedRows >= 1;
        }

        public bool DeletePdfSignature(decimal? formId, decimal? prid, decimal? sequence)
        {
            var affectedRows = database.CreateCommand(GatewayQueriesResource.DeletePDFSignature)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@FORM_ID", SqlDbType.Decimal, formId)
                .AddParameter("@SEQ", SqlDbType.Decimal, sequence)
                .AsNonQuery();
            return affectedRows >= 1;
        }

        /// <summary>
        /// Overload that removes one row by its row id, bound as Int.
        /// </summary>
        public bool DeleteSignature(decimal? signatureRowId)
        {
            var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteSignatureRow)
                .AddParameter("@ROWID", SqlDbType.Int, signatureRowId)
                .AsNonQuery();

            return affectedRows >= 1;
        }

        /// <summary>
        /// PDF counterpart of the row-id overload of DeleteSignature.
        /// </summary>
        public bool DeletePdfSignature(decimal? signatureRowId)
        {
            var affectedRows = database.CreateCommand(GatewayQueriesResource.DeletePDFSignatureRow)
                .AddParameter("@ROWID", SqlDbType.Int, signatureRowId)
                .AsNonQuery();

            return affectedRows >= 1;
        }

       /// <summary>
       /// Removes protocol data for the whole patient record, with PRID bound as Int; returns true
       /// when at least one row was removed.
       /// </summary>
       public bool DeleteAllProtocolsData(decimal prid)
        { 
            var affectedRows = database.CreateCommand(GatewayQueriesResource.DeleteAllProtocolsData)
                .AddParameter("@PRID", SqlDbType.Int, prid)                
                .AsNonQuery();

            return affectedRows >= 1;
        }
        public bool SavePdfSignature(TableRow model)
        {
            var affectedRows = database.CreateCommand(GatewayQueriesResource.InsertPDFSignature)
                .AddParameter("@SQL_PR_FORMS_CUSTOM_PDF_ID", SqlDbType.Int, model["SQL_PR_FORMS_CUSTOM_PDF_ID"])
                .AddParameter("@PRID", SqlDbType.Int, model["PRID"])
                .AddParameter("@FORM_ID", SqlDbType.Int, model["FORM_ID"])
                .AddParameter("@image", SqlDbType.Image, model["image"])
                .AddParameter("@DT", SqlDbType.DateTime, model["DT"])
                .AddParameter("@LOCK", SqlDbType.Int, model["LOCKFORM"])
                .AddParameter("@SEQ", SqlDbType.Int, model["SEQ"])
                .AddParameter("@IMAGEDATA", SqlDbType.Image, model["IMAGEDATA"])
                .AsNonQuery();

            return affectedRows > 0;
        }


        /// <summary>
        /// Updates with PRID, FORM_ID and SEQ first passed through SafeConvert&lt;int&gt;.
        /// SQL_PR_FORMS_CUSTOM_PDF_ID is not bound. Returns true when at least one row changed.
        /// </summary>
        public bool UpdatePdfSignature(TableRow model)
        {

            return this.database.CreateCommand(GatewayQueriesResource.UpdatePDFSignature)
                .AddParameter("@PRID", SqlDbType.Int, model["PRID"].SafeConvert<int>())
                .AddParameter("@FORM_ID", SqlDbType.Int, model["FORM_ID"].SafeConvert<int>())
                .AddParameter("@image", SqlDbType.Image, model["image"])
                .AddParameter("@DT", SqlDbType.DateTime, model["DT"])
                .AddParameter("@LOCK", SqlDbType.Int, model["LOCKFORM"])
                .AddParameter("@SEQ", SqlDbType.Int, model["SEQ"].SafeConvert<int>())
                .AddParameter("@IMAGEDATA", SqlDbType.Image, model["IMAGEDATA"])
                .AsNonQuery() > 0;
        }

        /// <summary>
        /// Reads the highest PDF signature id. When the scalar's text form is empty, it is replaced
        /// by 0 before Convert.ToInt32, so the method returns 0 instead of converting empty text.
        /// </summary>
        public int GetMaxPdfFormId()
        {
            var maxId = database.CreateCommand(GatewayQueriesResource.GetMaxPDFSignatureID).AsScalar<object>();
            if (string.IsNullOrEmpty(maxId.ToSafeString()))
            {
                maxId = 0;
            }
            return Convert.ToInt32(maxId);
        }

        /// <summary>
        /// Looks up the id of one PDF signature form by form id, sequence and PRID, each narrowed
        /// to int by SafeConvert. An empty result gives 0, in the same way as GetMaxPdfFormId.
        /// </summary>
        public int GetPdfSignatureFormId(decimal formId, decimal seq, decimal prid)
        {
            var pdfSignatureFormId = database.CreateCommand(GatewayQueriesResource.GetPDFSignatureFormID)
                .AddParameter("@FORM_ID", SqlDbType.Int, formId.SafeConvert<int>())
                .AddParameter("@SEQ", SqlDbType.Int, seq.SafeConvert<int>())
                .AddParameter("@PRID", SqlDbType.Int, prid.SafeConvert<int>())
                .AsScalar<object>();

            if (string.IsNullOrEmpty(pdfSignatureFormId.ToSafeString()))
            {
                pdfSignatureFormId = 0;
            }
            return Convert.ToInt32(pdfSignatureFormId);
        }

    }
}
