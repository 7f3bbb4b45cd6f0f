/*
 * Loads a patient record's activity log and its form and signature data, and writes generic table
 * rows. Activities come from the gateway and are rewritten in place so that stored lookup IDs
 * become display text. Form, patient and generic table rows are read or written directly through
 * the shared DataContext.Current. Many public methods hand straight off to IActivityLogGateway,
 * vitals are copied through IVitalService, and ILookupGateway supplies every lookup list used for
 * ID-to-text conversion. Apart from the three injected dependencies, no state is kept between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using System.Data;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Mixes two styles: thin pass-throughs to the activity-log gateway, and methods that query
    /// DataContext.Current by table name. Because of the second style, these methods see whatever
    /// database context is current when they are called.
    /// </summary>
    class ActivityLogService : IActivityLogService
    {
        /// <summary>
        /// Source of activity lists, signature data and deletions; most public methods return its
        /// result unchanged.
        /// </summary>
        IActivityLogGateway activityLogGateway;
        /// <summary>
        /// Used only by RepeatVital, to load an existing vitals row and save a copy of it.
        /// </summary>
        IVitalService vitalService;
        /// <summary>
        /// The three dependencies are stored as given and are never replaced afterwards.
        /// </summary>
        public ActivityLogService(IActivityLogGateway activityLogGateway,IVitalService vitalService,ILookupGateway lookupservice)
        {
            this.activityLogGateway = activityLogGateway;
            this.vitalService = vitalService;
            this.lookupservice = lookupservice;
        }
        /// <summary>
        /// Lookup source for GetDisplayValueById. Every display-text conversion in the private
        /// helpers goes through this field, so it must be set before GetAllActivities runs.
        /// </summary>
        ILookupGateway lookupservice;

        /// <summary>
        /// Activities are post-processed before being wrapped. The collection therefore holds
        /// objects whose field values already carry display text instead of raw IDs.
        /// </summary>
        public ObservableCollection<Activity> GetAllActivities(decimal patientId)
        {
            var allActivities = activityLogGateway.GetAllActivities(patientId);
            // UpdateActivityRecord changes the gateway's array in place and returns that same
            // array, so allActivities and activities refer to the same objects.
            var activities = UpdateActivityRecord(allActivities);            
            return new ObservableCollection<Activity>(activities.ToList());
        }
        /// <summary>
        /// Returns the patient's custom-forms row. With a null patientId, or when no row matches
        /// PRID, it returns an empty row over the same columns, so callers never receive null.
        /// </summary>
        public TableRow GetEditableForms(decimal? patientId)
        {
            TableRow formRow = null;
            if (patientId != null)
            {
                // Only the first matching row is used; any further rows for the same PRID are
                // ignored.
                formRow = DataContext.Current.Query(TableStringDeclarations.PR_FORMS_CUSTOM).SelectAllColumns().Where(new { PRID = patientId.Value }).AsRows().FirstOrDefault();
            }
            if (formRow == null)
            {
                // The fallback row has the table's columns but no stored data, so a caller can
                // fill it in and save it as a new record.
                return DataContext.Current.Query(TableStringDeclarations.PR_FORMS_CUSTOM).SelectAllColumns().EmptyRow();
            }
            return formRow;
        }
        /// <summary>
        /// Same lookup-or-empty-row rule as GetEditableForms, applied to the PDF custom-forms
        /// table.
        /// </summary>
        public TableRow GetEditablePdfForms(decimal? patientId)
        {
            TableRow formRow = null;
            if (patientId != null)
            {
                formRow = DataContext.Current.Query(TableStringDeclarations.PR_FORMS_CUSTOM_PDF).SelectAllColumns().Where(new { PRID = patientId.Value }).AsRows().FirstOrDefault();
            }
            if (formRow == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_FORMS_CUSTOM_PDF).SelectAllColumns().EmptyRow();
            }
            return formRow;
        }
        /// <summary>
        /// Same lookup-or-empty-row rule, applied to the signature table keyed by PRID.
        /// </summary>
        public TableRow GetEditableSignature(decimal? patientId)
        {
            TableRow formRow = null;
            if (patientId != null)
            {
                formRow = DataContext.Current.Query(TableStringDeclarations.PR_FORMS_SIGNATURE).SelectAllColumns().Where(new { PRID = patientId.Value }).AsRows().FirstOrDefault();
            }
            if (formRow == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_FORMS_SIGNATURE).SelectAllColumns().EmptyRow();
            }
            return formRow;
        }
        /// <summary>
        /// Looks up a custom form by its own ID rather than by patient. In both the found and the
        /// empty case, four extra columns are appended to the row.
        /// </summary>
        public TableRow GetEditableCustomForm(decimal? id)
        {
            TableRow formRow = null;
            if (id != null)
            {
                formRow = DataContext.Current.Query(TableStringDeclarations.TB_PRFORMS_CUSTOM).SelectAllColumns().Where(new { ID = id.Value }).AsRows().FirstOrDefault();
            }
             // From this point formRow is never null, so the Add calls below always have a row to
             // extend.
             formRow = formRow != null ? formRow : DataContext.Current.Query(TableStringDeclarations.TB_PRFORMS_CUSTOM).SelectAllColumns().EmptyRow();
             // The appended columns start as null or empty text in both cases, so a caller can
             // tell they were not loaded from the table.
             formRow.Add<decimal?>(ColumnStringDeclarations.BLANKFORM, null);
             formRow.Add(ColumnStringDeclarations.SAVEDFORM, string.Empty);
             formRow.Add(ColumnStringDeclarations.PRVSAVEDFORM, string.Empty);
             formRow.Add<decimal?>(ColumnStringDeclarations.PRVBLANKFORM, null);
             return formRow;
        }
        /// <summary>
        /// Mirrors GetEditableCustomForm for the PDF form table, appending the same four columns.
        /// </summary>
        public TableRow GetEditableCustomPdfForm(decimal? id)
        {
            TableRow formRow = null;
            if (id != null)
            {
                formRow = DataContext.Current.Query(TableStringDeclarations.TB_PRFORM_CUSTOM_PDF).SelectAllColumns().Where(new { ID = id.Value }).AsRows().FirstOrDefault();
            }
            formRow = formRow != null ? formRow : DataContext.Current.Query(TableStringDeclarations.TB_PRFORM_CUSTOM_PDF).SelectAllColumns().EmptyRow();
            formRow.Add<decimal?>(ColumnStringDeclarations.BLANKFORM, null);
            formRow.Add(ColumnStringDeclarations.SAVEDFORM, string.Empty);
            formRow.Add(ColumnStringDeclarations.PRVSAVEDFORM, string.Empty);
            formRow.Add<decimal?>(ColumnStringDeclarations.PRVBLANKFORM, null);
            return formRow;
        }
        /// <summary>
        /// Selects only the TEXT column of the form whose ID matches. Unlike the getters above, it
        /// returns null when formId is null or no row matches.
        /// </summary>
        public TableRow GetFormText(decimal? formId)
        {
            TableRow formRow = null;
            if (formId != null)
            {
                formRow = DataContext.Current.Query(TableStringDeclarations.TB_PRFORMS_CUSTOM).Select(StringDeclarations.TEXT).Where(new { ID = formId.Value }).AsRows().FirstOrDefault();
            }            
            return formRow;
        }
        /// <summary>
        /// Reads a patient's main row by PTID, falling back to an empty row with the same columns
        /// when the ID is null or unmatched.
        /// </summary>
        public TableRow GetPatientDetails(decimal? patientId)
        {
            TableRow formRow = null;
            if (patientId != null)
            {
                formRow = DataContext.Current.Query(TableStringDeclarations.PT_MAIN).SelectAllColumns().Where(new { PTID = patientId.Value }).AsRows().FirstOrDefault();
            }
            if (formRow == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PT_MAIN).SelectAllColumns().EmptyRow();
            }
            return formRow;
        }
        /// <summary>
        /// Builds a map of custom field values, restricted to the fields named in customMap. The
        /// result is null when the metadata query fails or gives no rows; otherwise it is a
        /// dictionary, possibly empty.
        /// </summary>
        public Dictionary<string,string> GetCustomFormResult(HashSet<string> customMap)
        {
            TableRow[] tableRows = null;
            try
            {
                // The metadata query returns rows with TABLE_NAME, COLUMN_NAME and optional
                // CODE_TABLE columns. If the query or this array cast throws, the method returns
                // null.
                tableRows = (TableRow[])DataContext.Current.Query(TableStringDeclarations.MOBILE_CUSTOM_FORM_QUERY).SelectAllColumns().AsRows();
            }
            catch (Exception)
            {
                return null;
            }
            if (tableRows == null)
            {
                return null;
            }
            // Filter keys are upper-cased and joined with a hyphen, so customMap entries must use
            // that form. Example: a metadata row with TABLE_NAME "Tbl" and COLUMN_NAME "col" is
            // kept only if customMap contains "TBL-COL".
            tableRows = tableRows.Where(r => customMap.Contains(r["TABLE_NAME"].ToSafeString().ToUpper()+"-"+r["COLUMN_NAME"].ToSafeString().ToUpper())).ToArray();
            Dictionary<string, string> customValues = new Dictionary<string, string>();
            // If reading, looking up or adding an entry throws, that entry is left out and the
            // loop carries on with the next metadata row.
            foreach (TableRow adhoc in tableRows)
            {
                try
                {
                    string column = adhoc["COLUMN_NAME"].ToSafeString();

                    // The query has no Where clause, so the value is taken from the first row that
                    // the named table returns.
                    string sorCustomValue = (DataContext.Current.Query(adhoc["TABLE_NAME"].ToSafeString()).Select(column).AsRows().FirstOrDefault()[column]).ToSafeString();
                    // A CODE_TABLE marks the stored value as an ID; the text stored for that ID in
                    // the code table is returned instead of the raw value.
                    if (adhoc["CODE_TABLE"] != null)
                    {
                        if (adhoc["CODE_TABLE_COLUMN"] == null)
                        {
                            // A code table without a display column cannot be resolved, so the
                            // entry is skipped rather than falling back to the raw value.
                            continue;
                        }
                        // If CODE_TABLE_ID_COLUMN is not set, the code table is matched on its ID
                        // column.
                        string codeTableIdColumn = "ID";
                        if (adhoc["CODE_TABLE_ID_COLUMN"] != null)
                        {
                            codeTableIdColumn = (adhoc["CODE_TABLE_ID_COLUMN"]).ToSafeString();
                        }
                        string codeTableColumn = adhoc["CODE_TABLE_COLUMN"].ToSafeString();
                        // Finds the code-table row whose ID column equals the raw value and reads
                        // its display column from the first match.
                        string codeTableValue = DataContext.Current.Query(adhoc["CODE_TABLE"].ToSafeString()).Select(codeTableColumn).Where(new Dictionary<string, object> { { codeTableIdColumn, sorCustomValue } }).AsRows().FirstOrDefault()[codeTableColumn].ToSafeString();
                        // Result keys keep the metadata's original casing, so "Tbl" and "col"
                        // produce the key "Tbl-col" even though filtering used "TBL-COL". A
                        // repeated key throws in Add and drops the later entry.
                        customValues.Add(adhoc["TABLE_NAME"].ToSafeString()+"-"+adhoc["COLUMN_NAME"], codeTableValue);
                    }
                    else
                    {
                        customValues.Add(adhoc["TABLE_NAME"].ToSafeString() + "-" + adhoc["COLUMN_NAME"], sorCustomValue);
                    }
                }
                catch (Exception)
                {
                }
            }

            return customValues;
        }
        /// <summary>
        /// Inserts or updates one row, depending on whether its criteria column holds a value.
        /// Returns true only when the database reports at least one affected row.
        /// </summary>
        public bool SaveTable(TableRow row, string tableName, string criteriaColumn,string columnToBeUpdatedWithIdentity)
        {
            int result;
            // The row value is read through the upper-cased column name, while the Where clause
            // below uses criteriaColumn exactly as it was passed in.
            if (row.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    // A null key means a new record; no identity column was requested, so the row
                    // is inserted as it is.
                    result = DataContext.Current.Query(tableName).Insert(row).AsNonQuery();
                }
                else
                {
                    // When a column name is given, it is passed to AsNonQuery together with the
                    // insert. RepeatVital follows the same calling pattern through the vital
                    // service.
                    result =
                        DataContext.Current.Query(tableName).Insert(row).AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                // A non-null key updates every row in tableName whose criteria column equals that
                // key.
                result =
                    DataContext.Current.Query(tableName)
                        .Update(row)
                        .Where(new Dictionary<string, object> { { criteriaColumn, row.Value(criteriaColumn.ToUpper()) } })
                        .AsNonQuery();
            }
            // A zero count means nothing matched or nothing was written, and the caller gets false
            // either way.
            return result > 0;
        }

        /// <summary>
        /// Deletes, one statement per DataRow, every record whose criteria column equals that row's
        /// value. The DataRow column is read by the upper-cased name.
        /// </summary>
        public void DeleteTable(DataTable dt, string tableName, string criteriaColumn)
        {
            foreach (DataRow dr in dt.Rows)
            {
                // Delete(null) together with the Where clause limits each statement to rows keyed
                // by this DataRow's value. Nothing is returned, so affected counts are not
                // reported.
                DataContext.Current.Query(tableName)
                .Delete(null)
                .Where(new Dictionary<string, object> { { criteriaColumn, dr[criteriaColumn.ToUpper()] } })
                .AsNonQuery();
            }
        }

        /// <summary>
        /// Deletion is left entirely to the gateway, and its result is returned unchanged.
        /// </summary>
        public bool DeleteActivity(Activity activityDetails)
        {
            return activityLogGateway.DeleteActivity(activityDetails);
        }
        /// <summary>
        /// Reads the repeat-vitals setting from the first SERVICES row.
        /// </summary>
        public bool IsShowRepeatVital()
        {
            TableRow row =
                  DataContext.Current.Query("SERVICES")
                       .Select("SHOW_REPEAT_VITALS")                     
                       .AsRows()
                       .FirstOrDefault();
            // True only when a row exists, the value is not null and it converts to exactly 1. Any
            // other number gives false; text that does not convert to a decimal makes
            // Convert.ToDecimal throw.
            return row != null && row["SHOW_REPEAT_VITALS"] != null && Convert.ToDecimal(row["SHOW_REPEAT_VITALS"]) == 1;
        }
        /// <summary>
        /// Copies an existing vitals entry as a new record and returns the new record's ID. That ID
        /// is also written into the copy's EVENTID.
        /// </summary>
        public decimal RepeatVital(decimal prid,decimal eventId)
        {
            TableRow row = vitalService.GetEditableVitals(eventId, prid);
            // Clearing the ID makes the save treat the row as new instead of overwriting the
            // source vitals entry.
            row[ColumnStringDeclarations.SQL_PR_VITALS_ID] = null;
            // The fourth argument names the identity column. The next line reads that column from
            // the row, so it depends on this save writing the generated ID back into the row.
            vitalService.SaveVitals(row, TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.SQL_PR_VITALS_ID, ColumnStringDeclarations.SQL_PR_VITALS_ID);
            // Links the copy to itself: EVENTID becomes the newly generated vitals ID.
            // decimal.Parse throws if the ID text is not a number.
            row[ColumnStringDeclarations.EVENTID] = decimal.Parse(row[ColumnStringDeclarations.SQL_PR_VITALS_ID].ToSafeString());
            // The copy is stamped with the current local time instead of the source entry's time.
            row[ColumnStringDeclarations.DT] = System.DateTime.Now;
            // Second save of the same row, now carrying its ID, EVENTID and time, without an
            // identity column argument.
            vitalService.SaveVitals(row, TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.SQL_PR_VITALS_ID);
            // Returns the generated ID, parsed again from the row's text value.
            return decimal.Parse(row[ColumnStringDeclarations.SQL_PR_VITALS_ID].ToSafeString());
        }
        /// <summary>
        /// This method and the signature, lookup and deletion methods below pass their arguments
        /// straight to the gateway and return its result unchanged.
        /// </summary>
        public decimal? GetSignatureFormSequence(decimal? prid, decimal? formId)
        {
           return activityLogGateway.GetSignatureFormSequence(prid, formId);
        }
        public decimal? GetPdfSignatureFormSequence(decimal? prid, decimal? formId)
        {
            return activityLogGateway.GetPdfSignatureFormSequence(prid, formId);
        }
        public IEnumerable<LookupValue> GetSavedFormLookup(decimal? prid)
        {
          return  activityLogGateway.GetSavedFormLookup(prid);
        }
        public IEnumerable<LookupValue> GetSavedPdfFormLookup(decimal? prid)
        {
            return activityLogGateway.GetSavedPdfFormLookup(prid);
        }
        public IEnumerable<LookupValue> GetEditedPdfFormLookup(decimal? prid)
        {
            return activityLogGateway.GetEditedPdfFormLookup(prid);
        }
        public NonPdfSignature[] GetNonPdfSignatures(decimal? prid, decimal? formId,decimal? sequence)
        {
            return activityLogGateway.GetNonPdfSignatures(prid, formId, sequence);
        }
        public PdfSignature GetPdfSignature(decimal? prid, decimal? formId, decimal? sequence)
        {
            return activityLogGateway.GetPdfSignature(prid, formId, sequence);
        }
        public bool DeleteSignature(decimal? formId, decimal? prid, decimal? sequence)
        {
            return activityLogGateway.DeleteSignature(formId, prid, sequence);
        }
        public bool DeletePdfSignature(decimal? formId, decimal? prid, decimal? sequence)
        {
            return activityLogGateway.DeletePdfSignature(formId, prid, sequence);
        }
        public bool DeleteSignature(decimal? signatureRowId)
        {
            return activityLogGateway.DeleteSignature(signatureRowId);
        }
        public bool DeletePdfSignature(decimal? signatureRowId)
        {
            return activityLogGateway.DeletePdfSignature(signatureRowId);
        }
        /// <summary>
        /// Returns every column of the rows that match all entries in criteria. The private helpers
        /// use this to read detail tables by EVENTID and PRID.
        /// </summary>
        public DataTable GetDataTable(string tableName, Dictionary<string, object> criteria)
        {
            return DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsTable();
        }
        public bool DeleteAllProtocolsData(decimal prid)
        {
            return activityLogGateway.DeleteAllProtocolsData(prid);
        }
        public bool SavePdfSignature(TableRow model)
        {
            return activityLogGateway.SavePdfSignature(model);
        }
        public int GetMaxPdfFormId()
        {
            return activityLogGateway.GetMaxPdfFormId();
        }
        public int GetPdfSignatureFormId(decimal formId, decimal seq,decimal prid)
        {
            return activityLogGateway.GetPdfSignatureFormId(formId, seq, prid);
        }
        public bool UpdatePdfSignature(TableRow model)
        {
            return activityLogGateway.UpdatePdfSignature(model);
        }
        /// <summary>
        /// Returns the PDF form row with the given ID, or null when formId is null or nothing
        /// matches; no empty-row fallback is made.
        /// </summary>
        public TableRow GetFormImage(decimal? formId)
        {
            TableRow formRow = null;
            if (formId != null)
            {
                formRow = DataContext.Current.Query(TableStringDeclarations.TB_PRFORM_CUSTOM_PDF).SelectAllColumns().Where(new { ID = formId.Value }).AsRows().FirstOrDefault();
            }
            return formRow;
        }
        #region Private methods
        /// <summary>
        /// Changes each activity in place, replacing stored lookup IDs in procedure fields with
        /// display text and filling the extra detail values. The same array is returned.
        /// </summary>
        private Activity[] UpdateActivityRecord(Activity[] activities)
        {
            activities.ForEach(c =>
            {
                // The procedure branch and the basic-vitals branch are independent, so an activity
                // that has both gets both kinds of conversion.
                if (c.Procedure != null)
                {              
                    // Procedure names are compared after trimming and removing every space,
                    // ignoring case. For example, "Wasted Medication" matches "WastedMedication",
                    // and "hosp. notify" matches "Hosp.Notify".
                    if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("Airway", StringComparison.InvariantCultureIgnoreCase))
                    {                          
                        // Unlike the name test, this comparison is case-sensitive. "Oxygen" and "
                        // Oxy gen " match, "oxygen" does not; in the other cases Field7Value is
                        // left unchanged.
                        if (c.Procedure.Field3Value.ToSafeString().Trim().Replace(" ", "").Equals("Oxygen", StringComparison.InvariantCulture) && !string.IsNullOrEmpty(c.Procedure.Field7Value.ToSafeString()))
                        {
                                                        
                            c.Procedure.Field7Value = GetDisplayValueById(LookupStringDeclarations.VIA, c.Procedure.Field7Value);
                        }               
                    }
                    else if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("Cardiac", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ForCardiac(c);
                    }
                    else if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("Hosp.Notify", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (!string.IsNullOrEmpty(c.Procedure.Field1Value.ToSafeString()))
                        {
                            c.Procedure.Field1Value = GetDisplayValueById(LookupStringDeclarations.ALERTTYPE,
                                c.Procedure.Field1Value);
                        }
                    }

                    else if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("Intubation", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ForIntubation(c);
                    }
                    else if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("MedicalConsult", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ForMedicalConsult(c);
                    }
                    else if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("Medication", StringComparison.InvariantCultureIgnoreCase) || c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("WastedMedication", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ForMedication(c);
                    }
                    else if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("Rescue", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ForRescue(c);
                    }
                    else if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("Titrate", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ForTitrate(c);
                    }
                    else if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("Ventilator", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ForVentilator(c);
                    }
                    else if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("Childbirth", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ForChildBirth(c);
                    }
                    else if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("Immobilization", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ForImmobilzation(c);
                    }
                    else if (c.Procedure.Name.ToSafeString().Trim().Replace(" ", "").Equals("WoundCare", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ForWoundCare(c);
                    }
                   
                }
                if (c.BasicVital != null)
                {
                    ForBasicVitals(c);   
                }
            });
            return activities;
        }

        /// <summary>
        /// Converts a vitals qualifier ID to text and resolves the three GCS scores to names. It
        /// uses the patient's age to choose between the adult and the paediatric GCS table.
        /// </summary>
        private void ForBasicVitals(Activity c)
        {
            // A qualifier whose text is "0" is not looked up, so QualifierString keeps whatever
            // value it had before.
            if (!c.BasicVital.Qualifier.ToSafeString().Equals("0"))
            {
                c.BasicVital.QualifierString = GetDisplayValueById(LookupStringDeclarations.QUALIFIER, c.BasicVital.Qualifier.ToSafeString());
            }   
            // The patient is found through two queries: the record's PR_MAIN row gives PTID, and
            // PTID selects the PT_MAIN row.
            var prRow = DataContext.Current.Query(TableStringDeclarations.PR_MAIN).SelectAllColumns().Where(new { PRID = c.PRId }).AsRows().FirstOrDefault();
            var patientRow = DataContext.Current.Query(TableStringDeclarations.PT_MAIN).SelectAllColumns().Where(new { PTID = prRow["PTID"] }).AsRows().FirstOrDefault();
            // If no patient row is found, age stays 0 and the paediatric tables are used.
            int age = 0;
            if (patientRow!=null)
            {
                decimal ageVal = patientRow[ColumnStringDeclarations.AGE].SafeConvert<decimal>();
                string ageType = patientRow[ColumnStringDeclarations.AGE_TYPE].ToSafeString();
                // Each age is brought onto the scale of the "m" type. "y" is multiplied by 12, "d"
                // divided by 30 and "h" divided by 720. Any other code leaves age at 0.
                if (ageType == "h")
                {
                    // Convert.ToInt32 rounds to the nearest whole number, with exact halves going
                    // to the even neighbour. For example, 1080 with type "h" gives 1.5, which
                    // rounds to 2.
                    age = Convert.ToInt32(ageVal / 720);
                }
                else if (ageType == "d")
                {
                    age = Convert.ToInt32(ageVal / 30);
                }
                else if (ageType == "y")
                {
                    age = Convert.ToInt32(ageVal * 12);
                }
                else if (ageType == "m")
                {
                    age = Convert.ToInt32(ageVal);
                }

            }
          
            // Each of the E, M and V scores is handled on its own; a negative score is skipped and
            // its display text is left unchanged. The adult table applies only above 24. For
            // example, 2 with type "y" gives 24 and uses the paediatric table, while 3 with type
            // "y" gives 36 and uses the adult table.
            if (c.BasicVital.GCSE >= 0)
            {
                if (age>24)
                {
                    c.BasicVital.GCSEDisplay = GetDisplayForEMV(TableStringDeclarations.TB_PRGCS_ADULT, "E", c.BasicVital.GCSE);
                }
                else
                {
                    c.BasicVital.GCSEDisplay = GetDisplayForEMV(TableStringDeclarations.TB_PRGCS_PEDI, "E", c.BasicVital.GCSE);
                }
            }
            if (c.BasicVital.GCSM >= 0)
            {
                if (age > 24)
                {
                    c.BasicVital.GCSMDisplay = GetDisplayForEMV(TableStringDeclarations.TB_PRGCS_ADULT, "M", c.BasicVital.GCSM);
                }
                else
                {
                    c.BasicVital.GCSMDisplay = GetDisplayForEMV(TableStringDeclarations.TB_PRGCS_PEDI, "M", c.BasicVital.GCSM);
                }
           
            }
            if (c.BasicVital.GCSV >= 0)
            {
                if (age > 24)
                {
                    c.BasicVital.GCSVDisplay = GetDisplayForEMV(TableStringDeclarations.TB_PRGCS_ADULT, "V", c.BasicVital.GCSV);
                }
                else
                {
                    c.BasicVital.GCSVDisplay = GetDisplayForEMV(TableStringDeclarations.TB_PRGCS_PEDI, "V", c.BasicVital.GCSV);
                }
            }
        }

        /// <summary>
        /// Returns the NAME column of the first row whose AREA and VALUE match. An empty string is
        /// returned when no row matches or the name is empty.
        /// </summary>
        string GetDisplayForEMV(string tableName, string areaKey, object value)
        {
            var row = DataContext.Current.Query(tableName)
                        .SelectAllColumns()
                        .Where(new { AREA = areaKey, VALUE = value })
                        .AsRows()
                        .FirstOrDefault();
            if (row != null && !string.IsNullOrEmpty(row["NAME"].ToSafeString()))
            {
                return row["NAME"].ToSafeString();
            }
            return string.Empty;
        }
        /// <summary>
        /// Turns the mode flag into text and reads fetal assessment values from the first
        /// PR_FETAL_ASSESSMENT row for this event and record.
        /// </summary>
        private void ForChildBirth(Activity c)
        {
            // Only the text "1" gives "Initiate"; any other non-empty value gives "Change
            // Settings", and an empty value is left as it is.
            if (!string.IsNullOrEmpty(c.Procedure.Field5Value.ToSafeString()))
            {
                c.Procedure.Field5Value = (c.Procedure.Field5Value.ToSafeString().Equals("1")) ? "Initiate" : "Change Settings";
            }   
            // Detail rows are read only when the procedure has a positive EventId; otherwise the
            // detail values are left untouched.
            if (c.Procedure.EventId > 0)
            {
                var dt = GetDataTable("PR_FETAL_ASSESSMENT", new Dictionary<string, object> { { "EVENTID", c.Procedure.EventId }, { "PRID", c.Procedure.PRId } });

                if (dt != null && dt.Rows.Count > 0)
                {
                    c.Procedure.ChildBirthVariabilityValue = GetDisplayValueById(LookupStringDeclarations.CHILDBIRTHVARIABILITY, dt.Rows[0]["VARIABILITY"].ToSafeString());
                    c.Procedure.ChildBirthDTRValue = GetDisplayValueById(LookupStringDeclarations.CHILDBIRTHDTR, dt.Rows[0]["DTR"].ToSafeString());
                    c.Procedure.ChildBirthAccelerationValue = GetDisplayValueById(LookupStringDeclarations.ACCELERATIONS, dt.Rows[0]["ACCELERATIONS"].ToSafeString());
                    c.Procedure.ChildBirthDecelerationValue = GetDisplayValueById(LookupStringDeclarations.DECELERATIONS, dt.Rows[0]["DECELERATIONS"].ToSafeString());
                    c.Procedure.ChildBirthUCStrengthValue = GetDisplayValueById(LookupStringDeclarations.CHILDBIRTHUCSTRENGTH, dt.Rows[0]["STRENGTH"].ToSafeString()); 
                }               
            }
        }
        /// <summary>
        /// Uses the same mode-flag rule as ForChildBirth. It then copies the ventilator readings
        /// from the first PR_VENT row as raw text, without any lookup.
        /// </summary>
        private void ForVentilator(Activity c)
        {
            if (!string.IsNullOrEmpty(c.Procedure.Field5Value.ToSafeString()))
            {
                c.Procedure.Field5Value = (c.Procedure.Field5Value.ToSafeString().Equals("1")) ? "Initiate" : "Change Settings";
            }
            if (c.Procedure.EventId > 0)
            {
                var dt = GetDataTable("PR_VENT", new Dictionary<string, object> { { "EVENTID", c.Procedure.EventId }, { "PRID", c.Procedure.PRId } });

                if (dt != null && dt.Rows.Count > 0)
                {
                    c.Procedure.VentilatorRateValue = dt.Rows[0]["RATE"].ToSafeString();
                    c.Procedure.VentilatorFioValue = dt.Rows[0]["FIO2"].ToSafeString();
                    c.Procedure.VentilatorTvValue = dt.Rows[0]["TV"].ToSafeString();
                    c.Procedure.VentilatorPeepValue = dt.Rows[0]["PEEP"].ToSafeString();
                    c.Procedure.VentilatorPipValue = dt.Rows[0]["PIP"].ToSafeString();
                    c.Procedure.VentilatorMVValue = dt.Rows[0]["MV"].ToSafeString();
                }
            }
        }
        /// <summary>
        /// Collects every wound-care site row for the event and turns the whole set into one
        /// comma-separated display string.
        /// </summary>
        private void ForWoundCare(Activity c)
        {
            if (c.Procedure.EventId > 0)
            {
                var dt = GetDataTable("PR_WOUNDCARE_SITE", new Dictionary<string, object> { { "EVENTID", c.Procedure.EventId }, { "PRID", c.Procedure.PRId } });

                if (dt != null && dt.Rows.Count > 0)
                {
                    // The site IDs from all rows are joined with commas. For example, rows with
                    // IDs 3 and 7 give "3,7", which GetDisplayValueById splits again.
                    var value = string.Join(",", dt.Rows.Cast<DataRow>().Select(dr => dr["ID"].ToSafeString()));

                    c.Procedure.WoundCareSiteValue = GetDisplayValueById(LookupStringDeclarations.WOUNDCARESITE, value);

                }
            }
        }       
        /// <summary>
        /// Handles immobilization sites and assessments the same way as wound-care sites, reading
        /// each from its own table.
        /// </summary>
        private void ForImmobilzation(Activity c)
        {
            if (c.Procedure.EventId > 0)
            {
                var dt = GetDataTable("PR_IMMOB_SITE", new Dictionary<string, object> { { "EVENTID", c.Procedure.EventId }, { "PRID", c.Procedure.PRId } });

                if (dt != null && dt.Rows.Count > 0)
                {
                    var value = string.Join(",", dt.Rows.Cast<DataRow>().Select(dr => dr["ID"].ToSafeString()));

                    c.Procedure.ImmobilizationSiteValue = GetDisplayValueById(LookupStringDeclarations.IMMOBSITE, value);

                }
                // The assessment query runs even when no site rows were found; each of the two
                // values is set only when its own table has rows.
                dt = GetDataTable("PR_IMMOB_ASSESSMENT", new Dictionary<string, object> { { "EVENTID", c.Procedure.EventId }, { "PRID", c.Procedure.PRId } });

                if (dt != null && dt.Rows.Count > 0)
                {
                    var value = string.Join(",", dt.Rows.Cast<DataRow>().Select(dr => dr["ID"].ToSafeString()));

                    c.Procedure.ImmobilizationAssessmentValue = GetDisplayValueById(LookupStringDeclarations.IMMOBASSESSMENT, value);

                }
            }
        }
        /// <summary>
        /// Converts the route and dose-unit IDs to text.
        /// </summary>
        private void ForTitrate(Activity c)
        {
            if (!string.IsNullOrEmpty(c.Procedure.Field3Value.ToSafeString()))
            {
                c.Procedure.Field3Value = GetDisplayValueById(LookupStringDeclarations.TITRATEROUTE, c.Procedure.Field3Value);
            }            
            if (!string.IsNullOrEmpty(c.Procedure.Field6Value.ToSafeString()))
            {
                c.Procedure.Field6Value = GetDisplayValueById(LookupStringDeclarations.DOSEUNIT, c.Procedure.Field6Value);
            }
            // Field4Value is always cleared, whether or not it held a value.
            c.Procedure.Field4Value = string.Empty;
        }
        /// <summary>
        /// Each of the five fields that is not empty is converted to text using its own lookup
        /// list.
        /// </summary>
        private void ForRescue(Activity c)
        {
            if (!string.IsNullOrEmpty(c.Procedure.Field1Value.ToSafeString()))
            {
                c.Procedure.Field1Value = GetDisplayValueById(LookupStringDeclarations.HYDRAULICS, c.Procedure.Field1Value);
            }
            if (!string.IsNullOrEmpty(c.Procedure.Field2Value.ToSafeString()))
            {
                c.Procedure.Field2Value = GetDisplayValueById(LookupStringDeclarations.RESCUETOOLS, c.Procedure.Field2Value);
            }
            if (!string.IsNullOrEmpty(c.Procedure.Field3Value.ToSafeString()))
            {
                c.Procedure.Field3Value = GetDisplayValueById(LookupStringDeclarations.RESCUETYPES, c.Procedure.Field3Value);
            }
            if (!string.IsNullOrEmpty(c.Procedure.Field4Value.ToSafeString()))
            {
                c.Procedure.Field4Value = GetDisplayValueById(LookupStringDeclarations.RESCUEREHABS, c.Procedure.Field4Value);
            }
            if (!string.IsNullOrEmpty(c.Procedure.Field5Value.ToSafeString()))
            {
                c.Procedure.Field5Value = GetDisplayValueById(LookupStringDeclarations.RESCUEACTIVATIONS, c.Procedure.Field5Value);
            }   
        }
        /// <summary>
        /// Converts the route, medication and unit IDs to text, then clears Field4Value in every
        /// case, as ForTitrate does.
        /// </summary>
        private void ForMedication(Activity c)
        {
            if (!string.IsNullOrEmpty(c.Procedure.Field2Value.ToSafeString()))
            {
                c.Procedure.Field2Value = GetDisplayValueById(LookupStringDeclarations.MEDICATIONROUTE, c.Procedure.Field2Value);
            }
            if (!string.IsNullOrEmpty(c.Procedure.Field3Value.ToSafeString()))
            {
                c.Procedure.Field3Value = GetDisplayValueById(LookupStringDeclarations.MEDICATION, c.Procedure.Field3Value);
            }
            if (!string.IsNullOrEmpty(c.Procedure.Field6Value.ToSafeString()))
            {
                c.Procedure.Field6Value = GetDisplayValueById(LookupStringDeclarations.MEDICATIONUNIT, c.Procedure.Field6Value);
            }
            c.Procedure.Field4Value = string.Empty;
        }
        /// <summary>
        /// Converts the consult's field IDs to text, each field with its own lookup list, and only
        /// when that field is not empty.
        /// </summary>
        private void ForMedicalConsult(Activity c)
        {
            if (!string.IsNullOrEmpty(c.Procedure.Field1Value.ToSafeString()))
            {
                c.Procedure.Field1Value = GetDisplayValueById(LookupStringDeclarations.MD, c.Procedure.Field4Value.ToSafeString());
            }
            if (!string.IsNullOrEmpty(c.Procedure.Field2Value.ToSafeString()))
            {
                c.Procedure.Field2Value = GetDisplayValueById(LookupStringDeclarations.FACILITY, c.Procedure.Field2Value);
            }
            if (!string.IsNullOrEmpty(c.Procedure.Field3Value.ToSafeString()))
            {
                c.Procedure.Field3Value = GetDisplayValueById(LookupStringDeclarations.MDCONSULTMETHOD, c.Procedure.Field3Value);
            }            
        }

        /// <summary>
        /// Converts three fields to text. For positive EventIds it then fills the intubation detail
        /// values from the first PR_PROC_INTUBATION row, some through lookups and some as raw text.
        /// </summary>
        private void ForIntubation(Activity c)
        {   
            if (!string.IsNullOrEmpty(c.Procedure.Field4Value.ToSafeString()))
            {
                c.Procedure.Field4Value = GetDisplayValueById(LookupStringDeclarations.VERIFICATION, c.Procedure.Field4Value);
            }
            if (!string.IsNullOrEmpty(c.Procedure.Field5Value.ToSafeString()))
            {
                c.Procedure.Field5Value = GetDisplayValueById(LookupStringDeclarations.TRANSDUCER, c.Procedure.Field5Value);
            }
            if (!string.IsNullOrEmpty(c.Procedure.Field6Value.ToSafeString()))
            {
                c.Procedure.Field6Value = GetDisplayValueById(LookupStringDeclarations.SECUREDVIA, c.Procedure.Field6Value);
            }
            if (c.Procedure.EventId > 0)
            {
                var dt = GetDataTable("PR_PROC_INTUBATION", new Dictionary<string, object> { { "EVENTID", c.Procedure.EventId }, { "PRID", c.Procedure.PRId } });

                if (dt != null && dt.Rows.Count > 0)
                {
                    c.Procedure.IntubationSellickValue = GetDisplayValueById(LookupStringDeclarations.TRANSDUCER, dt.Rows[0]["SELLICK_MANUEVER"].ToSafeString());                    
                    c.Procedure.IntubationMallampatiValue = dt.Rows[0]["MALLAMPATI"].ToSafeString();
                    c.Procedure.IntubationLaryngoscopicGradeValue = dt.Rows[0]["LARYNGOSCOPIC"].ToSafeString();
                    c.Procedure.IntubationCuffFillValue = GetDisplayValueById(LookupStringDeclarations.CUFFFILLQTY, dt.Rows[0]["CUFF_FILL"].ToSafeString());                    
                    c.Procedure.IntubationCuffQtyValue = dt.Rows[0]["CUFF_FILL_QUANTITY"].ToSafeString();
                    c.Procedure.IntubationStyletUsedValue = GetDisplayValueById(LookupStringDeclarations.STYLET, dt.Rows[0]["STYLET"].ToSafeString());   
                    c.Procedure.IntubationLaryngoscopicBladeValue = GetDisplayValueById(LookupStringDeclarations.LARYGNGOSCOPBLADE, dt.Rows[0]["LARYNGOSCOPIC_BLADE"].ToSafeString());   
                }               
            }
        }
        /// <summary>
        /// Which field is converted, and with which lookup list, depends on the cardiac subtype in
        /// Field3Value. The subtype test is case-sensitive after spaces are removed, so "12-Lead
        /// EKG" matches "12-LeadEKG" but "12-lead EKG" does not.
        /// </summary>
        private void ForCardiac(Activity c)
        {

            if (c.Procedure.Field3Value.ToSafeString().Trim().Replace(" ", "").Equals("Cardioversion", StringComparison.InvariantCulture))
            {
                if (!string.IsNullOrEmpty(c.Procedure.Field6Value.ToSafeString()))
                {
                    c.Procedure.Field6Value = GetDisplayValueById(LookupStringDeclarations.CARDIACCARDIOVERSIONTYPE, c.Procedure.Field6Value);
                }
            }
            else if (c.Procedure.Field3Value.ToSafeString().Trim().Replace(" ", "").Equals("ExternalPacing", StringComparison.InvariantCulture) || c.Procedure.Field3Value.ToSafeString().Trim().Replace(" ", "").Equals("InternalPacing", StringComparison.InvariantCulture))
            {
                if (!string.IsNullOrEmpty(c.Procedure.Field6Value.ToSafeString()))
                {
                    c.Procedure.Field6Value = GetDisplayValueById(LookupStringDeclarations.PACINGMODE, c.Procedure.Field6Value);
                }
            }
            else if (c.Procedure.Field3Value.ToSafeString().Trim().Replace(" ", "").Equals("CPR", StringComparison.InvariantCulture))
            {
                if (!string.IsNullOrEmpty(c.Procedure.Field5Value.ToSafeString()))
                {
                    c.Procedure.Field5Value = GetDisplayValueById(LookupStringDeclarations.CARDIACCPRTYPE, c.Procedure.Field5Value);
                }
            }
            else if (c.Procedure.Field3Value.ToSafeString().Trim().Replace(" ", "").Equals("MechanicalCPR", StringComparison.InvariantCulture))
            {
                if (!string.IsNullOrEmpty(c.Procedure.Field5Value.ToSafeString()))
                {
                    c.Procedure.Field5Value = GetDisplayValueById(LookupStringDeclarations.CARDIACMECHANICALCPRTYPE, c.Procedure.Field5Value);
                }
            }
            else if (c.Procedure.Field3Value.ToSafeString().Trim().Replace(" ", "").Equals("12-LeadEKG", StringComparison.InvariantCulture))
            {
                if (!string.IsNullOrEmpty(c.Procedure.Field5Value.ToSafeString()))
                {
                    c.Procedure.Field5Value = GetDisplayValueById(LookupStringDeclarations.LEAD, c.Procedure.Field5Value);
                }
            }
            else if (c.Procedure.Field3Value.ToSafeString().Trim().Replace(" ", "").Equals("Defibrillation", StringComparison.InvariantCulture))
            {
                if (!string.IsNullOrEmpty(c.Procedure.Field6Value.ToSafeString()))
                {
                    c.Procedure.Field6Value = GetDisplayValueById(LookupStringDeclarations.CARDIACCARDIOVERSIONTYPE, c.Procedure.Field6Value);
                }
                if (!string.IsNullOrEmpty(c.Procedure.Field4Value.ToSafeString()))
                {
                    c.Procedure.Field4Value = GetDisplayValueById(LookupStringDeclarations.DEFIBTYPE, c.Procedure.Field4Value);
                }
            }
        }
        /// <summary>
        /// Converts a comma-separated list of IDs into a comma-separated list of display texts.
        /// value must not be null, because Split is called on it.
        /// </summary>
        private string GetDisplayValueById(string lookupName, string value)
        {
            // The filter runs over the lookup list, so results follow the lookup's order, not the
            // order of the IDs in value. IDs that are not in the lookup are dropped. For example,
            // "7,3" gives the displays for 3 and 7 in lookup order.
            var lookupList = lookupservice.GetLookupFor(lookupName).Cast<LookupValue>().Where(l => value.Split(',').Contains(l.Value.ToSafeString()));
            if (lookupList != null)
            {
                // If no ID matches, the joined result is empty text.
                var lookupValue = lookupList.Select(l => l.Display).Join(",");
                return lookupValue;
            }

            return string.Empty;
        }
        #endregion
        /// <summary>
        /// Returns either an empty row with the table's columns or the table's first row. The first
        /// row is null when the table is empty.
        /// </summary>
        public TableRow GetTableRow(string tableName, bool isNeedBlank)
        {
            if (isNeedBlank)
            {
                return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
            }
            return DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();
        }
        /// <summary>
        /// Runs the given SQL text as a command and returns its single scalar result as a decimal.
        /// </summary>
        public Decimal GetMaxID(string query)
        {
            return DataContext.Current.Database.CreateCommand(query).AsScalar<decimal>();
        }
     
       
    }
}
