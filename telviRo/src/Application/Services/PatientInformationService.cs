/*
 * Gives the patient-chart code one service for reading and writing patient records, over two data
 * paths. One group of methods forwards to the injected IPatientInformationGateway and returns its
 * domain objects, sometimes wrapped in an ObservableCollection. The other group builds queries
 * directly on DataContext.Current against named tables and returns a single editable TableRow, a
 * DataTable, or a bool from an insert, update or delete. The GetEditable readers take the first
 * matching row and fall back to EmptyRow, so callers get a row object rather than null. The Save
 * methods then choose between insert and update by whether the row's key column is null. Neonatal
 * Apgar rows are the one case with extra shaping: the comma-joined APGAR column is split into five
 * fields on read and joined back on save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Holds no state beyond the gateway. Every direct query goes through DataContext.Current, so
    /// its results depend on whichever context is current when the method runs.
    /// </summary>
    internal class PatientInformationService : IPatientInformationService
    {
        /// <summary>
        /// Used only by the pass-through methods; the methods that query DataContext.Current
        /// directly never touch it.
        /// </summary>
        private readonly IPatientInformationGateway patientInformationGateway;

        /// <summary>
        /// The gateway is stored as given and is not checked for null here. A null gateway would
        /// surface as a NullReferenceException the first time a pass-through method runs.
        /// </summary>
        public PatientInformationService(IPatientInformationGateway patientInformationGateway)
        {
            this.patientInformationGateway = patientInformationGateway;
        }

        /// <summary>
        /// The gateway's sequence is returned as is, with no ToList, so any deferred evaluation in
        /// the gateway result stays deferred until the caller enumerates it.
        /// </summary>
        public IEnumerable<EmailDetail> GetEmailInformation(decimal? prid, decimal? ptid)
        {
            return patientInformationGateway.GetEmailInformation(prid, ptid);
        }

        /// <summary>
        /// Takes a non-nullable id, unlike most readers in this class. Whatever the gateway returns
        /// for an unknown patient is passed on unchanged.
        /// </summary>
        public PatientDetails GetPatientDetails(decimal patientId)
        {
            return patientInformationGateway.GetPatientDetails(patientId);
        }

        /// <summary>
        /// Copies the gateway result into a new ObservableCollection on each call. Bound views get
        /// change notifications, but this class writes no edit made to that collection back to
        /// storage.
        /// </summary>
        public ObservableCollection<PMHX> GetMOLSTDetails(decimal? prid, decimal? ptid)
        {
            return new ObservableCollection<PMHX>(patientInformationGateway.GetMOLSTDetails(prid, ptid));
        }

        /// <summary>
        /// A property backed by a query: each read calls the gateway again and builds a new
        /// collection. Read it once and keep the result instead of reading it repeatedly, for
        /// example inside a loop.
        /// </summary>
        public ObservableCollection<PMHX> MOLSTSearchDetails
        {
            get
            {
                return new ObservableCollection<PMHX>(patientInformationGateway.GetMOLSTSearchDetails().ToList());
            }
        }

        /// <summary>
        /// Returns the gateway's Apgar object by patient id. GetEditableNeonatalApgarDetails
        /// instead works on a raw PT_NEO_APGAR row keyed by PT_NEO_ROWID.
        /// </summary>
        public PatientNeonatalApgar GetPatientNeonatalApgarDetails(decimal patientId)
        {
            return patientInformationGateway.GetPatientNeonatalApgarDetails(patientId);
        }

        /// <summary>
        /// Insert MOLST detail.
        /// </summary>
        /// <param name="prid">prid value.</param>
        /// <param name="ptid">Ptid value.</param>
        /// <param name="name">name value.</param>
        /// <returns>Returns true/false based on insert result.</returns>
        public bool InsertMOLST(decimal? prid, decimal? ptid, string name)
        {
            // The bool comes straight from the gateway; this layer adds no validation of name or
            // of the two ids.
            return patientInformationGateway.InsertMOLST(prid, ptid, name);
        }

        /// <summary>
        /// Delete MOLST detail.
        /// </summary>
        /// <param name="icd9Id">Pk Id.</param>
        /// <returns>Returns true/false based on delete result.</returns>
        public bool DeleteMOLST(int icd9Id)
        {
            // The key is an int here, while most other ids in this class are decimal; it is passed
            // through unchanged.
            return patientInformationGateway.DeleteMOLST(icd9Id);
        }


        /// <summary>
        /// Reads one PT_MAIN row keyed by PTID for an edit form. A null id skips the query
        /// entirely; both a null id and a missed lookup return the EmptyRow result over all PT_MAIN
        /// columns instead of null.
        /// </summary>
        public TableRow GetEditablePatientDetails(decimal? patientId)
        {
            TableRow patientDetails = null;

            if (patientId.HasValue)
            {
                // FirstOrDefault keeps only the first row if more than one PT_MAIN row shares the
                // PTID, because no ordering is applied.
                patientDetails = DataContext.Current
                                               .Query("PT_MAIN")
                                               .SelectAllColumns()
                                               .Where(new { PTID = patientId.Value })
                                               .AsRows()
                                               .FirstOrDefault();
            }

            if (patientDetails != null)
            {
                return patientDetails;
            }
            else
            {
                // If this row is later passed to SavePatientDetails, the insert branch is taken
                // only when its key column reads as null.
                return DataContext.Current.Query("PT_MAIN")
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
        }

        /// <summary>
        /// Works like GetEditablePatientDetails but selects only the fourteen listed columns. PTID
        /// is filtered on but not selected, so the returned row does not carry its own key.
        /// </summary>
        public TableRow GetImportPatientdetails(decimal? ptid)
        {
            TableRow patientDetails = null;

            if (ptid.HasValue)
            {
                patientDetails = DataContext.Current
                                               .Query(TableStringDeclarations.PT_MAIN)
                                               .Select(new string[] { 
                                                   "FNAME",
                                                   "LNAME",
                                                   "MNAME",
                                                   "DOB",
                                                   "AGE",
                                                   "SSN",
                                                   "ADDR1",
                                                   "ADDR2",
                                                   "CITY", 
                                                   "STATE", 
                                                   "ZIP", 
                                                   "COUNTY", 
                                                   "SEX", 
                                                   "COUNTRY" })
                                               .Where(new { PTID = ptid.Value })
                                               .AsRows()
                                               .FirstOrDefault();
            }

            if (patientDetails == null)
            {
                // The fallback repeats the column list by hand. Both lists must stay identical, or
                // a found row and an empty row would come back with different shapes.
                return DataContext.Current.Query(TableStringDeclarations.PT_MAIN)
                                          .Select(new string[] { 
                                               "FNAME",
                                               "LNAME",
                                               "MNAME",
                                               "DOB",
                                               "AGE",
                                               "SSN",
                                               "ADDR1",
                                               "ADDR2",
                                               "CITY", 
                                               "STATE", 
                                               "ZIP", 
                                               "COUNTY",
                                               "SEX",
                                               "COUNTRY" })
                                               .EmptyRow();
            }
            else
            {
                return patientDetails;
            }
        }

        /// <summary>
        /// Returns the first PR_PTRACE row for the PRID, or that table's EmptyRow. GetRaceDetails
        /// returns every matching row as a table, while this returns only the first.
        /// </summary>
        public TableRow GetEditableRaceDetails(decimal? prid)
        {
            TableRow raceDetails = null;

            if (prid.HasValue)
            {
                raceDetails = DataContext.Current
                                                .Query(TableStringDeclarations.PR_PTRACE)
                                                .SelectAllColumns()
                                                .Where(new { PRID = prid.Value })
                                                .AsRows()
                                                .FirstOrDefault();
            }

            if (raceDetails == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_PTRACE)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
            else
            {
                return raceDetails;
            }
        }

        /// <summary>
        /// prid must have a value. Calling prid.Value on null throws InvalidOperationException
        /// before any query is built.
        /// </summary>
        public System.Data.DataTable GetRaceDetails(decimal? prid)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PTRACE).SelectAllColumns().Where(new { PRID = prid.Value }).AsTable();
        }

        /// <summary>
        /// Uses the same first-row-or-EmptyRow pattern as the race reader, against PR_DNR keyed by
        /// PRID.
        /// </summary>
        public TableRow GetEditableDnrDetails(decimal? prid)
        {
            TableRow dnrDetails = null;

            if (prid.HasValue)
            {
                dnrDetails = DataContext.Current
                                                .Query(TableStringDeclarations.PR_DNR)
                                                .SelectAllColumns()
                                                .Where(new { PRID = prid.Value })
                                                .AsRows()
                                                .FirstOrDefault();
            }

            if (dnrDetails == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_DNR)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
            else
            {
                return dnrDetails;
            }
        }

        /// <summary>
        /// Returns all PR_DNR rows for the PRID as a DataTable; a null prid throws
        /// InvalidOperationException at prid.Value.
        /// </summary>
        public System.Data.DataTable GetDnrDetails(decimal? prid)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_DNR).SelectAllColumns().Where(new { PRID = prid.Value }).AsTable();
        }

        /// <summary>
        /// Delete is given the row with no explicit Where, so DataContext decides from the row
        /// which records match. The result is true only when AsNonQuery returns more than zero.
        /// </summary>
        public bool DeleteDnr(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_DNR)
                                      .Delete(row)
                                      .AsNonQuery() > 0;

        }

        /// <summary>
        /// The row is inserted as given. A zero from AsNonQuery comes back as false rather than as
        /// an exception.
        /// </summary>
        public bool InsertDnr(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_DNR)
                                      .Insert(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Mirrors DeleteDnr, but for PR_PTRACE: delete by the row alone, true when more than zero
        /// rows are affected.
        /// </summary>
        public bool DeleteRaces(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PTRACE)
                                      .Delete(row)
                                      .AsNonQuery() > 0;

        }

        /// <summary>
        /// Mirrors InsertDnr for PR_PTRACE.
        /// </summary>
        public bool InsertRaces(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PTRACE)
                                      .Insert(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Returns the first PR_BARRIERS row for the PRID, or its EmptyRow when prid is null or
        /// nothing matches.
        /// </summary>
        public TableRow GetEditableBarriersDetails(decimal? prid)
        {
            TableRow barriersDetails = null;

            if (prid.HasValue)
            {
                barriersDetails = DataContext.Current
                                                .Query(TableStringDeclarations.PR_BARRIERS)
                                                .SelectAllColumns()
                                                .Where(new { PRID = prid.Value })
                                                .AsRows()
                                                .FirstOrDefault();
            }

            if (barriersDetails == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_BARRIERS)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
            else
            {
                return barriersDetails;
            }
        }

        /// <summary>
        /// Returns all PR_BARRIERS rows for the PRID; a null prid throws InvalidOperationException.
        /// </summary>
        public System.Data.DataTable GetBarriersDetails(decimal? prid)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_BARRIERS).SelectAllColumns().Where(new { PRID = prid.Value }).AsTable();
        }

        /// <summary>
        /// This and the next three readers forward the table name, chart id and lookup name
        /// unchanged. The variants differ only in the extra criteria string or body-part number
        /// they hand to the gateway.
        /// </summary>
        public IEnumerable<MultiSelectionTable> GetTableRecord(string tableName, decimal? prid, string lookupName)
        {
            return patientInformationGateway.GetTableRecord(tableName, prid, lookupName);
        }

        public IEnumerable<MultiSelectionTable> GetPertinentTableRecord(string tableName, decimal? prid, string lookupName)
        {
            return patientInformationGateway.GetPertinentTableRecord(tableName, prid, lookupName);
        }

        public IEnumerable<MultiSelectionTable> GetNeuroMentalPertinentTableRecord(string tableName, decimal? prid, string lookupName, string criteria)
        {
            return patientInformationGateway.GetNeuroMentalPertinentTableRecord(tableName, prid, lookupName, criteria);
        }

        public IEnumerable<MultiSelectionTable> GetExamHeartTonePertinentTableRecord(string tableName, decimal? prid, int bodyPart, string lookupName)
        {
            return patientInformationGateway.GetExamHeartTonePertinentTableRecord(tableName, prid, bodyPart, lookupName);
        }

        /// <summary>
        /// Get ppt blob details from PREBLOB.
        /// </summary>
        /// <param name="patientId">PTID for which the detail is to be fetched.</param>
        /// <returns>Resulting PT Blob Detail.</returns>
        public TableRow GetEditableAttachmentDetails(decimal? patientId)
        {
            // The query runs against PR_BLOB keyed by PTID; with a null id, preBlobInformation
            // stays null and the fallback below supplies the row.
            TableRow preBlobInformation = null;

            if (patientId.HasValue)
            {
                preBlobInformation = DataContext.Current
                                               .Query(TableStringDeclarations.PR_BLOB)
                                               .SelectAllColumns()
                                               .Where(new { PTID = patientId.Value })
                                               .AsRows()
                                               .FirstOrDefault();
            }

            // ?? replaces only a null result, so a found row is kept, and a skipped or unmatched
            // lookup gets PR_BLOB's EmptyRow.
            preBlobInformation = preBlobInformation ?? DataContext.Current.Query(TableStringDeclarations.PR_BLOB)
                                                     .SelectAllColumns()
                                                     .EmptyRow();

            // ATTACHMENTPATH is added after the fallback, so a found row and an empty row both
            // carry the column, starting as an empty string.
            preBlobInformation.Add(ColumnStringDeclarations.ATTACHMENTPATH, string.Empty);

            return preBlobInformation;
        }

        /// <summary>
        /// Returns prmain details of specified patient.
        /// </summary>
        /// <param name="patientId">PRID of the chart whose detail is to be fetched.</param>
        /// <returns>Resulting PR Main Detail.</returns>
        public TableRow GetEditablePatientDetailsPRMain(decimal? patientId)
        {
            // The parameter is matched against PRID, so pass the chart's PRID. Only the seventeen
            // listed columns are selected, and the row returned on either path has that shape.
            TableRow patientDetails = null;

            if (patientId.HasValue)
            {
                // Column names here mix literal strings and ColumnStringDeclarations constants.
                patientDetails = DataContext.Current
                                            .Query("pr_main")
                                            .Select(new string[] { 
                                                "ptrun_id", "ptid", 
                                                ColumnStringDeclarations.PRID,
                                                ColumnStringDeclarations.SQL_PR_MAIN_ID,
                                                ColumnStringDeclarations.REF_TYPE,
                                                ColumnStringDeclarations.REF_ID,
                                                ColumnStringDeclarations.REF_COUNTY,
                                                ColumnStringDeclarations.REF_ZIP,
                                                ColumnStringDeclarations.TRIAGE_COLOR,
                                                ColumnStringDeclarations.TRIAGE_CODE,
                                                ColumnStringDeclarations.MASS_CAS,
                                                ColumnStringDeclarations.DT_DISP,
                                                ColumnStringDeclarations.RESPONSE_CODE,
                                                ColumnStringDeclarations.SUBSCRIBER,
                                                ColumnStringDeclarations.REC_ID,
                                                ColumnStringDeclarations.CC,
                                                ColumnStringDeclarations.PARTIAL_CHART
                                            })
                                            .Where(new { PRID = patientId.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            // A found row is returned as read; the other branch builds the empty row from the same
            // column list.
            if (patientDetails != null)
            {
                return patientDetails;
            }
            else
            {
                // The fallback repeats all seventeen column names. Add any new column to both
                // lists so that found and empty rows keep the same shape.
                return DataContext.Current.Query("pr_main")
                                          .Select(new string[] { 
                                                "ptrun_id", "ptid", 
                                                ColumnStringDeclarations.PRID,
                                                ColumnStringDeclarations.SQL_PR_MAIN_ID,
                                                ColumnStringDeclarations.REF_TYPE,
                                                ColumnStringDeclarations.REF_ID,
                                                ColumnStringDeclarations.REF_COUNTY,
                                                ColumnStringDeclarations.REF_ZIP,
                                                ColumnStringDeclarations.TRIAGE_COLOR,
                                                ColumnStringDeclarations.TRIAGE_CODE,
                                                ColumnStringDeclarations.MASS_CAS,
                                                ColumnStringDeclarations.DT_DISP,
                                                ColumnStringDeclarations.RESPONSE_CODE,
                                                ColumnStringDeclarations.SUBSCRIBER,
                                                ColumnStringDeclarations.REC_ID,
                                                ColumnStringDeclarations.CC,
                                                ColumnStringDeclarations.PARTIAL_CHART
                                          })
                                          .EmptyRow();
            }
        }

        /// <summary>
        /// Returns prmain details of specified patient.
        /// </summary>
        /// <param name="ptid">PTID for which the detail is to be fetched.</param>
        /// <returns>Resulting PR Main Detail.</returns>
        public TableRow GetAssociatedPatientDetailsPRMain(decimal? ptid)
        {
            // Looks up pr_main by PTID rather than PRID and selects only the first eight columns
            // of the PRMain list. If several pr_main rows share the PTID, FirstOrDefault takes
            // whichever comes first, because no ordering is applied.
            TableRow patientDetails = null;

            if (ptid.HasValue)
            {
                patientDetails = DataContext.Current
                                            .Query("pr_main")
                                            .Select(new string[] { 
                                                "ptrun_id", "ptid", 
                                                ColumnStringDeclarations.PRID,
                                                ColumnStringDeclarations.SQL_PR_MAIN_ID,
                                                ColumnStringDeclarations.REF_TYPE,
                                                ColumnStringDeclarations.REF_ID,
                                                ColumnStringDeclarations.REF_COUNTY,
                                                ColumnStringDeclarations.REF_ZIP,
                                          }).Where(new { PTID = ptid.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            if (patientDetails != null)
            {
                return patientDetails;
            }
            else
            {
                // This fallback mirrors the eight-column list above and must change along with it.
                return DataContext.Current.Query("pr_main")
                                          .Select(new string[] { 
                                                "ptrun_id", "ptid", 
                                                ColumnStringDeclarations.PRID,
                                                ColumnStringDeclarations.SQL_PR_MAIN_ID,
                                                ColumnStringDeclarations.REF_TYPE,
                                                ColumnStringDeclarations.REF_ID,
                                                ColumnStringDeclarations.REF_COUNTY,
                                                ColumnStringDeclarations.REF_ZIP
                                          }).EmptyRow();
            }
        }

        /// <summary>
        /// Get Delivery Presentation details.
        /// </summary>
        /// <param name="ptid">PTID for which the detail is to be fetched.</param>
        /// <returns>Resulting Delivery Presentation Detail.</returns>
        public TableRow GetEditableDeliveryPresentation(decimal? ptid)
        {
            // Returns the first PT_DELIVERY_PRESENTATION row for the PTID, or that table's
            // EmptyRow when ptid is null or unmatched.
            TableRow deliveryPresentation = null;

            if (ptid.HasValue)
            {
                deliveryPresentation = DataContext.Current
                                            .Query(TableStringDeclarations.PT_DELIVERY_PRESENTATION)
                                            .SelectAllColumns()
                                            .Where(new { PTID = ptid.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            if (deliveryPresentation != null)
            {
                return deliveryPresentation;
            }
            else
            {
                return DataContext.Current.Query(TableStringDeclarations.PT_DELIVERY_PRESENTATION)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
        }

        /// <summary>
        /// Passes the gateway result through using both ids. GetPhoneInformationDetails reads
        /// PR_PT_PHONE directly by PTID alone.
        /// </summary>
        public IEnumerable<PhoneDetails> GetPhoneInformation(decimal? prid, decimal? ptid)
        {
            return patientInformationGateway.GetPhoneInformation(prid, ptid);
        }

        /// <summary>
        /// Deletes by primary key rather than by row: Delete(row: null) plus an explicit Where on
        /// the phone id column. The result is true when AsNonQuery returns more than zero and false
        /// when it returns zero.
        /// </summary>
        public bool DeletePhoneDetails(decimal phoneDetailsId)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PT_PHONE)
                                      .Delete(row: null)
                                      .Where(new Dictionary<string, object>
                                      {
                                          {ColumnStringDeclarations.SQL_PR_PT_PHONE_ID, phoneDetailsId }
                                      })
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Get delivery presentation detail.
        /// </summary>
        /// <param name="ptid">Criteria value.</param>
        /// <returns>Returns delivery presentation detail.</returns>
        public System.Data.DataTable GetDeliveryPresentation(decimal? ptid)
        {
            // Returns every matching row, whereas GetEditableDeliveryPresentation returns only the
            // first; ptid must be non-null or prid.Value-style access throws
            // InvalidOperationException.
            return DataContext.Current.Query(TableStringDeclarations.PT_DELIVERY_PRESENTATION)
                                      .SelectAllColumns()
                                      .Where(new { PTID = ptid.Value })
                                      .AsTable();
        }

        /// <summary>
        /// Get Maternal Disease details.
        /// </summary>
        /// <param name="ptid">PTID for which the detail is to be fetched.</param>
        /// <returns>Resulting Maternal Disease Detail.</returns>
        public TableRow GetEditableMaternalDisease(decimal? ptid)
        {
            // deliveryPresentation here holds the PT_MATERNAL_DISEASE row: the first match by
            // PTID, or that table's EmptyRow.
            TableRow deliveryPresentation = null;

            if (ptid.HasValue)
            {
                deliveryPresentation = DataContext.Current
                                            .Query(TableStringDeclarations.PT_MATERNAL_DISEASE)
                                            .SelectAllColumns()
                                            .Where(new { PTID = ptid.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            if (deliveryPresentation != null)
            {
                return deliveryPresentation;
            }
            else
            {
                return DataContext.Current.Query(TableStringDeclarations.PT_MATERNAL_DISEASE)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
        }

        /// <summary>
        /// Get Maternal Disease details.
        /// </summary>
        /// <param name="ptid">Criteria value.</param>
        /// <returns>Returns Maternal Disease detail.</returns>
        public System.Data.DataTable GetMaternalDisease(decimal? ptid)
        {
            // Returns all PT_MATERNAL_DISEASE rows for the PTID; a null ptid throws
            // InvalidOperationException at ptid.Value.
            return DataContext.Current.Query(TableStringDeclarations.PT_MATERNAL_DISEASE)
                                      .SelectAllColumns()
                                      .Where(new { PTID = ptid.Value })
                                      .AsTable();
        }

        /// <summary>
        /// Get all phone information of a patient.
        /// </summary>
        /// <param name="ptid">PTID value.</param>
        /// <returns>Returns patient phone information.</returns>
        public System.Data.DataTable GetPhoneInformationDetails(decimal? ptid)
        {
            // Filters PR_PT_PHONE on PTID only, so, unlike GetPhoneInformation, no PRID narrows
            // the result.
            return DataContext.Current.Query(TableStringDeclarations.PR_PT_PHONE)
                                      .SelectAllColumns()
                                      .Where(new { PTID = ptid.Value })
                                      .AsTable();
        }

        /// <summary>
        /// Get Delivery Complications details.
        /// </summary>
        /// <param name="ptid">PTID for which the detail is to be fetched.</param>
        /// <returns>Resulting Delivery Complications Detail.</returns>
        public TableRow GetEditableDeliveryComplications(decimal? ptid)
        {
            // Returns the first PT_DELIVERY_COMP row for the PTID, or its EmptyRow.
            TableRow deliveryComp = null;

            if (ptid.HasValue)
            {
                deliveryComp = DataContext.Current
                                            .Query(TableStringDeclarations.PT_DELIVERY_COMP)
                                            .SelectAllColumns()
                                            .Where(new { PTID = ptid.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            if (deliveryComp != null)
            {
                return deliveryComp;
            }
            else
            {
                return DataContext.Current.Query(TableStringDeclarations.PT_DELIVERY_COMP)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
        }

        public DataTable GetDeliveryComplications(decimal? ptid)
        {
            // Returns all PT_DELIVERY_COMP rows for the PTID; a null ptid throws at ptid.Value.
            return DataContext.Current.Query(TableStringDeclarations.PT_DELIVERY_COMP).SelectAllColumns().Where(new { PTID = ptid.Value }).AsTable();
        }

        /// <summary>
        /// Get Neonatal Tocolytics details.
        /// </summary>
        /// <param name="ptid">PTID for which the detail is to be fetched.</param>
        /// <returns>Resulting Neonatal Tocolytics Detail.</returns>
        public TableRow GetEditableNeoTocolytics(decimal? ptid)
        {
            // Returns the first PT_NEO_TOCOLYTICS row by PTID, or that table's EmptyRow.
            TableRow neoTocolytics = null;

            if (ptid.HasValue)
            {
                neoTocolytics = DataContext.Current
                                            .Query(TableStringDeclarations.PT_NEO_TOCOLYTICS)
                                            .SelectAllColumns()
                                            .Where(new { PTID = ptid.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            if (neoTocolytics != null)
            {
                return neoTocolytics;
            }
            else
            {
                return DataContext.Current.Query(TableStringDeclarations.PT_NEO_TOCOLYTICS)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
        }

        public DataTable GetNeoTocolytics(decimal? ptid)
        {
            // Returns all PT_NEO_TOCOLYTICS rows for the PTID; a null ptid throws at ptid.Value.
            return DataContext.Current.Query(TableStringDeclarations.PT_NEO_TOCOLYTICS).SelectAllColumns().Where(new { PTID = ptid.Value }).AsTable();
        }

        /// <summary>
        /// Get Neo Membranes details.
        /// </summary>
        /// <param name="ptid">PTID for which the detail is to be fetched.</param>
        /// <returns>Resulting Neo Membranes Detail.</returns>
        public TableRow GetEditableNeoMembranes(decimal? ptid)
        {
            // Returns the first PT_NEO_MEMBRANES row by PTID, or its EmptyRow.
            TableRow neoMembranes = null;

            if (ptid.HasValue)
            {
                neoMembranes = DataContext.Current
                                            .Query(TableStringDeclarations.PT_NEO_MEMBRANES)
                                            .SelectAllColumns()
                                            .Where(new { PTID = ptid.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            if (neoMembranes != null)
            {
                return neoMembranes;
            }
            else
            {
                return DataContext.Current.Query(TableStringDeclarations.PT_NEO_MEMBRANES)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
        }

        /// <summary>
        /// Reads PT_NEONATAL by PTID with the usual fallback to EmptyRow when the id is null or
        /// unmatched.
        /// </summary>
        public TableRow GetEditableNeonatalDetails(decimal? patientId)
        {
            TableRow patientDetails = null;

            if (patientId.HasValue)
            {
                patientDetails = DataContext.Current
                                            .Query(TableStringDeclarations.PT_NEONATAL)
                                            .SelectAllColumns()
                                            .Where(new { PTID = patientId.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            if (patientDetails != null)
            {
                return patientDetails;
            }
            else
            {
                return DataContext.Current.Query(TableStringDeclarations.PT_NEONATAL)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
        }

        /// <summary>
        /// Unlike the PTID readers, this keys PT_NEO_APGAR on PT_NEO_ROWID. Every row it returns,
        /// found or empty, also gets the five split Apgar fields from SetApgarParameters.
        /// </summary>
        public TableRow GetEditableNeonatalApgarDetails(decimal? neonatalRowId)
        {
            TableRow patientDetails = null;

            if (neonatalRowId.HasValue)
            {
                patientDetails = DataContext.Current
                                            .Query(TableStringDeclarations.PT_NEO_APGAR)
                                            .SelectAllColumns()
                                            .Where(new { PT_NEO_ROWID = neonatalRowId.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            // The fallback comes before SetApgarParameters so that the split step always receives
            // a row object, never null.
            patientDetails = patientDetails ?? DataContext.Current
                                                            .Query(TableStringDeclarations.PT_NEO_APGAR)
                                                            .SelectAllColumns()
                                                            .EmptyRow();

            // Runs on both paths, so callers can read PULSE, RESPIRATION, ACTIVITY, IRRITABILITY
            // and APPEARANCE whether or not a stored row was found.
            SetApgarParameters(ref patientDetails);

            return patientDetails;
        }

        /// <summary>
        /// Splits the stored APGAR text into five decimal? columns added to the row. For example,
        /// "2,1,2,2,1" gives PULSE 2, RESPIRATION 1, ACTIVITY 2, IRRITABILITY 2 and APPEARANCE 1.
        /// </summary>
        private static void SetApgarParameters(ref TableRow row)
        {
            // Returns null when the split did not give exactly five parts or the slot is empty;
            // otherwise it parses the slot with Convert.ToDecimal in the current culture. b1 is
            // tested first, so with fewer than five parts t1[i1] is never indexed. A non-numeric
            // slot such as "x" throws FormatException.
            Func<bool, int, string[], decimal?> SetParamter = (b1, i1, t1) =>
            {
                decimal? returnValue = null;

                if (b1 && !string.IsNullOrEmpty(Convert.ToString(t1[i1])))
                {
                    returnValue = Convert.ToDecimal(t1[i1]);
                }

                return returnValue;
            };

            // Convert.ToString turns null or DBNull into "", which splits into one empty part, so
            // an unset APGAR yields five nulls. Parts are not trimmed here, but Convert.ToDecimal
            // accepts surrounding spaces, so " 2" still reads as 2.
            string[] apgarDetails = Convert.ToString(row["APGAR"]).Split(',');
            // Exactly five parts is the only shape accepted. "2,1,2" (three parts) or
            // "2,1,2,2,1,0" (six parts) sets all five fields to null rather than reading them
            // partly.
            bool isValidApgarData = apgarDetails.Length == 5;

            // The index order fixes which column each part lands in. It must match the join order
            // in SetApgarValue, or a save followed by a reload would shift values between fields.
            row.Add(ColumnStringDeclarations.PULSE, SetParamter(isValidApgarData, 0, apgarDetails));
            row.Add(ColumnStringDeclarations.RESPIRATION, SetParamter(isValidApgarData, 1, apgarDetails));
            row.Add(ColumnStringDeclarations.ACTIVITY, SetParamter(isValidApgarData, 2, apgarDetails));
            row.Add(ColumnStringDeclarations.IRRITABILITY, SetParamter(isValidApgarData, 3, apgarDetails));
            row.Add(ColumnStringDeclarations.APPEARANCE, SetParamter(isValidApgarData, 4, apgarDetails));
        }

        /// <summary>
        /// The inverse of SetApgarParameters, applied on save. It runs only when the upper-cased
        /// table name equals TableStringDeclarations.PT_NEO_APGAR; for any other table the row is
        /// left untouched. A null tableName throws NullReferenceException at ToUpper.
        /// </summary>
        private static void SetApgarValue(ref TableRow row, string tableName)
        {
            if (tableName.ToUpper() == TableStringDeclarations.PT_NEO_APGAR)
            {
                // Each field goes through Convert.ToString, so a null field becomes an empty
                // segment. PULSE 2, RESPIRATION null, ACTIVITY 1, IRRITABILITY 2, APPEARANCE 1
                // becomes "2,,1,2,1", which still splits into five parts and reloads with
                // RESPIRATION null.
                row["APGAR"] = Convert.ToString(row[ColumnStringDeclarations.PULSE])
                                    + "," +
                                Convert.ToString(row[ColumnStringDeclarations.RESPIRATION])
                                    + "," +
                                Convert.ToString(row[ColumnStringDeclarations.ACTIVITY])
                                    + "," +
                                Convert.ToString(row[ColumnStringDeclarations.IRRITABILITY])
                                    + "," +
                                Convert.ToString(row[ColumnStringDeclarations.APPEARANCE]);
            }
        }


        /// <summary>
        /// Returns all PT_NEO_MEMBRANES rows for the PTID; a null ptid throws
        /// InvalidOperationException.
        /// </summary>
        public DataTable GetNeoMembranes(decimal? ptid)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_NEO_MEMBRANES)
                                        .SelectAllColumns()
                                        .Where(new { PTID = ptid.Value })
                                        .AsTable();
        }

        /// <summary>
        /// Get Neonatal Eye care details.
        /// </summary>
        /// <param name="ptid">PTID for which the detail is to be fetched.</param>
        /// <returns>Resulting Neonatal Eye Care Detail.</returns>
        public TableRow GetEditableNeoEyecare(decimal? ptid)
        {
            // neoMembranes here holds the PT_NEO_EYECARE row: the first match by PTID, or that
            // table's EmptyRow.
            TableRow neoMembranes = null;

            if (ptid.HasValue)
            {
                neoMembranes = DataContext.Current
                                            .Query(TableStringDeclarations.PT_NEO_EYECARE)
                                            .SelectAllColumns()
                                            .Where(new { PTID = ptid.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            if (neoMembranes != null)
            {
                return neoMembranes;
            }
            else
            {
                return DataContext.Current.Query(TableStringDeclarations.PT_NEO_EYECARE)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
        }

        /// <summary>
        /// Get neonatal eye care detail.
        /// </summary>
        /// <param name="ptid">Criteria value.</param>
        /// <returns>Returns neonatal eye care detail.</returns>
        public DataTable GetNeoEyecare(decimal? ptid)
        {
            // Returns all PT_NEO_EYECARE rows for the PTID; a null ptid throws at ptid.Value.
            return DataContext.Current.Query(TableStringDeclarations.PT_NEO_EYECARE)
                                        .SelectAllColumns()
                                        .Where(new { PTID = ptid.Value })
                                        .AsTable();
        }

        /// <summary>
        /// Keyed on PT_RELATIVES_ID, so it returns one relative's own row, not rows looked up by
        /// the patient's PTID. A null id or no match yields the EmptyRow for PT_RELATIVES. Rows
        /// read here are saved through SaveRelativeDetails.
        /// </summary>
        public TableRow GetEditablePatientRelative(decimal? relativeId)
        {
            TableRow patientDetails = null;

            if (relativeId.HasValue)
            {
                patientDetails = DataContext.Current
                                            .Query("PT_RELATIVES")
                                            .SelectAllColumns()
                                            .Where(new { PT_RELATIVES_ID = relativeId.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            if (patientDetails != null)
            {
                return patientDetails;
            }
            else
            {
                return DataContext.Current.Query("PT_RELATIVES")
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
        }

        /// <summary>
        /// Overload without an identity column; it is the same as passing null, which takes the
        /// plain-insert path when the key is null.
        /// </summary>
        public bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName)
        {
            return SavePatientDetails(patientDetails, criteriaColumn, tableName, null);
        }

        /// <summary>
        /// Upserts by key. The key column name is upper-cased before lookup, so "ptid" reads the
        /// row's "PTID" value. A null value means insert; any other value updates the rows where
        /// that column equals it. The result is true only when AsNonQuery returns more than zero.
        /// </summary>
        public bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            // Runs before the insert-or-update choice, so an Apgar row's five split fields are
            // joined back into APGAR before writing. For every other table this call changes
            // nothing.
            SetApgarValue(ref patientDetails, tableName);

            int returnValue;

            if (patientDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                // When an identity column is named, the AsNonQuery overload that takes that name
                // is used; an empty string is treated the same as null here.
                if (String.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    returnValue = DataContext.Current
                                   .Query(tableName)
                                   .Insert(patientDetails)
                                   .AsNonQuery();
                }
                else
                {
                    returnValue = DataContext.Current
                                   .Query(tableName)
                                   .Insert(patientDetails)
                                   .AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                // The Where uses the same upper-cased name and the value read from the row, so the
                // update is keyed on the row's own key value.
                returnValue = DataContext.Current
                                   .Query(tableName)
                                   .Update(patientDetails)
                                   .Where(new Dictionary<string, object>
                                          { 
                                              { criteriaColumn.ToUpper(), patientDetails.Value(criteriaColumn.ToUpper()) }
                                          })
                                   .AsNonQuery();
            }

            return returnValue > 0;
        }


        /// <summary>
        /// Returns the gateway's collection as is; unlike GetMOLSTDetails, this class makes no
        /// copy.
        /// </summary>
        public ObservableCollection<EkgImportAttachment> GetEkgImportAttachment(decimal prid)
        {
            return patientInformationGateway.GetEkgImportAttachment(prid);
        }

        /// <summary>
        /// All four arguments go to the gateway unchanged; this class does not interpret
        /// deletedFlag or the decimal returned.
        /// </summary>
        public decimal DeleteEkgImportAttachment(decimal id, decimal deletedFlag, decimal userId, DateTime recordDate)
        {
            return patientInformationGateway.DeleteEkgImportAttachment(id, deletedFlag, userId, recordDate);
        }

        /// <summary>
        /// The attachment bytes come straight from the gateway for the given id.
        /// </summary>
        public byte[] GetAttachmentContent(decimal id)
        {
            return patientInformationGateway.GetAttachmentContent(id);
        }

        /// <summary>
        /// Insert delivery presentation detail.
        /// </summary>
        /// <param name="row">Row to be inserted.</param>
        /// <returns>Returns true/false based on insert result.</returns>
        public bool InsertDeliveryPresentation(TableRow row)
        {
            // This and the following insert and delete methods, down to DeleteNeoEyecare, share
            // one shape: a single Insert(row) or Delete(row) on their own table, with no explicit
            // Where, and a result that is true when AsNonQuery returns more than zero.
            return DataContext.Current.Query(TableStringDeclarations.PT_DELIVERY_PRESENTATION)
                                      .Insert(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Delete delivery presentation detail.
        /// </summary>
        /// <param name="row">Row to be deleted.</param>
        /// <returns>Returns true/false based on delete result.</returns>
        public bool DeleteDeliveryPresentation(TableRow row)
        {
            // The delete is matched from the row alone. Compare SavePRNegative, which adds an
            // explicit key Where to its delete.
            return DataContext.Current.Query(TableStringDeclarations.PT_DELIVERY_PRESENTATION)
                                      .Delete(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Insert maternal disease detail.
        /// </summary>
        /// <param name="row">Row to be inserted.</param>
        /// <returns>Returns true/false based on insert result.</returns>
        public bool InsertMaternalDisease(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_MATERNAL_DISEASE)
                                      .Insert(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Delete maternal disease detail.
        /// </summary>
        /// <param name="row">Row to be deleted.</param>
        /// <returns>Returns true/false based on delete result.</returns>
        public bool DeleteMaternalDisease(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_MATERNAL_DISEASE)
                                      .Delete(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Insert delivery complication detail.
        /// </summary>
        /// <param name="row">Row to be inserted.</param>
        /// <returns>Returns true/false based on insert result.</returns>
        public bool InsertDeliveryComplication(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_DELIVERY_COMP)
                                      .Insert(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Delete delivery complication detail.
        /// </summary>
        /// <param name="row">Row to be deleted.</param>
        /// <returns>Returns true/false based on delete result.</returns>
        public bool DeleteDeliveryComplication(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_DELIVERY_COMP)
                                      .Delete(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Insert neonatal tocolytic detail.
        /// </summary>
        /// <param name="row">Row to be inserted.</param>
        /// <returns>Returns true/false based on insert result.</returns>
        public bool InsertNeoTocolytics(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_NEO_TOCOLYTICS)
                                      .Insert(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Delete neonatal tocolytic detail.
        /// </summary>
        /// <param name="row">Row to be deleted.</param>
        /// <returns>Returns true/false based on delete result.</returns>
        public bool DeleteNeoTocolytics(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_NEO_TOCOLYTICS)
                                      .Delete(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Insert Neonatal Membranes detail.
        /// </summary>
        /// <param name="row">Row to be inserted.</param>
        /// <returns>Returns true/false based on insert result.</returns>
        public bool InsertNeoMembranes(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_NEO_MEMBRANES)
                                      .Insert(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Delete Neonatal Membrane detail.
        /// </summary>
        /// <param name="row">Row to be deleted.</param>
        /// <returns>Returns true/false based on delete result.</returns>
        public bool DeleteNeoMembranes(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_NEO_MEMBRANES)
                                      .Delete(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Insert Neonatal Eye Care detail.
        /// </summary>
        /// <param name="row">Row to be inserted.</param>
        /// <returns>Returns true/false based on insert result.</returns>
        public bool InsertNeoEyecare(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_NEO_EYECARE)
                                      .Insert(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Delete Neonatal Eye Care detail.
        /// </summary>
        /// <param name="row">Row to be deleted.</param>
        /// <returns>Returns true/false based on delete result.</returns>
        public bool DeleteNeoEyecare(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_NEO_EYECARE)
                                      .Delete(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Uses the same rule as SavePatientDetails, where a null key means insert, but without the
        /// Apgar joining step. A PT_NEO_APGAR row saved here keeps its APGAR column exactly as it
        /// is.
        /// </summary>
        public bool SaveRelativeDetails(TableRow patientRelative, string criteriaColumn, string tableName)
        {
            return SaveRelativeDetails(patientRelative, criteriaColumn, tableName, null);
        }

        public bool SaveRelativeDetails(TableRow patientRelative, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int returnValue;

            // The key column name is upper-cased both for this null test and for the update's
            // Where below.
            if (patientRelative.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    returnValue = DataContext.Current
                                   .Query(tableName)
                                   .Insert(patientRelative)
                                   .AsNonQuery();
                }
                else
                {
                    returnValue = DataContext.Current
                                   .Query(tableName)
                                   .Insert(patientRelative)
                                   .AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                returnValue = DataContext.Current
                                   .Query(tableName)
                                   .Update(patientRelative)
                                   .Where(new Dictionary<string, object>
                                          { 
                                              { criteriaColumn.ToUpper(), patientRelative.Value(criteriaColumn.ToUpper()) }
                                          })
                                   .AsNonQuery();
            }

            return returnValue > 0;
        }

        /// <summary>
        /// Deletes every PT_MAIN row with this PTID through an explicit Where; no other table is
        /// touched by this call.
        /// </summary>
        public bool DeletePatientDetails(decimal patientId)
        {
            return DataContext.Current.Query("PT_MAIN")
                                      .Delete(row: null)
                                      .Where(new Dictionary<string, object>
                                      {
                                          {ColumnStringDeclarations.PTID, patientId }
                                      })
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Uses the same delete-by-id shape as DeletePhoneDetails, on PR_PT_EMAIL's id column.
        /// </summary>
        public bool DeleteEmailDetails(decimal emailDetailsId)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PT_EMAIL)
                                      .Delete(row: null)
                                      .Where(new Dictionary<string, object>
                                      {
                                          {ColumnStringDeclarations.SQL_PR_PT_EMAIL_ID, emailDetailsId }
                                      })
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Each read runs a fresh, unfiltered query on SERVICES and takes the first row, with no
        /// EmptyRow fallback. It is null when SERVICES has no rows, so check it before indexing.
        /// </summary>
        public TableRow ServiceDetails
        {
            get
            {
                return DataContext.Current.Query("SERVICES")
                                          .Select(new string[] { ColumnStringDeclarations.PR_PTCITIZENSHIP,
                                                                 ColumnStringDeclarations.PR_PTBLOOD_TYPE,
                                                                 ColumnStringDeclarations.CITIZEN_DEFAULT,
                                                                 ColumnStringDeclarations.PR_PT_ID,
                                                                 ColumnStringDeclarations.PR_PTRUN_ID,
                                                                 ColumnStringDeclarations.PR_PT_ID_LABEL,
                                                                 ColumnStringDeclarations.PR_PTRUN_ID_LABEL,
                                                                 "PR_PTDRIVERS_LICENSE",
                                                                 "FORCE_PT_SEARCH",
                                                                 "PR_PTRESIDENT",
                                                                 "PR_PERTNEG"
                                          })
                                          .AsRows()
                                          .FirstOrDefault();
            }
        }

        /// <summary>
        /// Passes through to the gateway with the nullable chart id unchanged.
        /// </summary>
        public IEnumerable<PatientDetails> GetRelativeInformation(decimal? prid)
        {
            return patientInformationGateway.GetRelativeInformation(prid);
        }

        public IEnumerable<PatientNeonatalApgar> GetNeonatalApgarInformation(decimal? ptid)
        {
            return patientInformationGateway.GetNeonatalApgarInformation(ptid);
        }

        /// <summary>
        /// Removes a single relative by the relative's own id column.
        /// </summary>
        public bool DeleteRelativeDetails(decimal relativeId)
        {
            return DataContext.Current.Query("PT_RELATIVES")
                                      .Delete(row: null)
                                      .Where(new Dictionary<string, object>
                                      {
                                          {ColumnStringDeclarations.SQL_PT_RELATIVES_ID, relativeId }
                                      })
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Deletes by RELATED_PTID, so every PT_RELATIVES row pointing at that patient is removed
        /// at once. The result is true if AsNonQuery returns more than zero.
        /// </summary>
        public bool DeleteAssociatedRelativeDetails(decimal relatedPTID)
        {
            return DataContext.Current.Query("PT_RELATIVES")
                                      .Delete(row: null)
                                      .Where(new Dictionary<string, object>
                                      {
                                          {ColumnStringDeclarations.RELATED_PTID, relatedPTID }
                                      })
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Deletes an Apgar row by its own id column, not by PT_NEO_ROWID as the reader uses.
        /// </summary>
        public bool DeleteNeonatalApgarDetails(decimal neonatalApgarId)
        {
            return DataContext.Current.Query(TableStringDeclarations.PT_NEO_APGAR)
                                      .Delete(row: null)
                                      .Where(new Dictionary<string, object>
                                      {
                                          {ColumnStringDeclarations.SQL_PT_NEO_APGAR_ID, neonatalApgarId  }
                                      })
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Returns true when any pr_main row has this PTID. A null ptid returns false without
        /// running a query.
        /// </summary>
        public bool IsPatient(decimal? ptid)
        {
            TableRow patientDetails = null;

            if (ptid.HasValue)
            {
                //prid = 0, this query returns the dummy-patients. To identify the actual patients, this filed is to be skipped.
                patientDetails = DataContext.Current
                                            .Query("pr_main")
                                            .SelectAllColumns()
                                            .Where(new { PTID = ptid.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            return patientDetails != null;
        }

        /// <summary>
        /// Passes both ids straight to the gateway and returns its decimal unchanged.
        /// </summary>
        public decimal GetMaxphoneNumberSeq(decimal prid, decimal ptid)
        {
            return patientInformationGateway.GetMaxphoneNumberSeq(prid, ptid);
        }

        /// <summary>
        /// A generic reader: the first row of any table matching every criteria pair, or that
        /// table's EmptyRow when nothing matches. A null dictionary throws at criteria.Keys.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow row;

            // The Where is skipped for empty criteria, so passing an empty dictionary reads the
            // table's first row unfiltered.
            if (criteria.Keys.Count > 0)
            {
                row = DataContext.Current
                                . Query(tableName)
                                .SelectAllColumns()
                                .Where(criteria)
                                .AsRows()
                                .FirstOrDefault();
            }
            else
            {
                row = DataContext.Current
                                . Query(tableName)
                                .SelectAllColumns()
                                .AsRows()
                                .FirstOrDefault();
            }
            if (row != null)
            {
                return row;
            }
            else
            {
                return DataContext.Current.Query(tableName)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
        }

        /// <summary>
        /// The answer comes from the gateway for the given patient id; nothing is queried here.
        /// </summary>
        public bool IsInjuryAssessmentPerformed(decimal patientId)
        {
            return patientInformationGateway.IsInjuryAssessmentPerformed(patientId);
        }

        /// <summary>
        /// Unlike GetTableRow, this passes criteria to Where even when the dictionary is empty, and
        /// it returns every matching row.
        /// </summary>
        public DataTable GetDataTable(string tableName, Dictionary<string, object> criteria)
        {
            return DataContext.Current
                              .Query(tableName)
                              .SelectAllColumns()
                              .Where(criteria)
                              .AsTable();
        }

        /// <summary>
        /// Forwards to the gateway with the related chart id unchanged.
        /// </summary>
        public IEnumerable<PatientDetails> GetRelatednokInformation(decimal? relatedPrid)
        {
            return patientInformationGateway.GetRelatednokInformation(relatedPrid);
        }

        /// <summary>
        /// The lookup array comes from the gateway as is.
        /// </summary>
        public LookupValue[] GetRelativeLookup()
        {
            return patientInformationGateway.GetRelativeLookup();
        }

        /// <summary>
        /// Get RefMode Descriptors Category details.
        /// </summary>
        /// <param name="ptid">PRID for which the detail is to be fetched.</param>
        /// <returns>Resulting RefMode Descriptors Category detail.</returns>
        public TableRow GetEditableRefModeDescriptors(decimal? ptid)
        {
            // neoMembranes here holds the first PR_RESPONSEMODE_DESCR row whose PRID equals the
            // argument, or that table's EmptyRow.
            TableRow neoMembranes = null;

            if (ptid.HasValue)
            {
                neoMembranes = DataContext.Current
                                            .Query(TableStringDeclarations.PR_RESPONSEMODE_DESCR)
                                            .SelectAllColumns()
                                            .Where(new { PRID = ptid.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            if (neoMembranes != null)
            {
                return neoMembranes;
            }
            else
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_RESPONSEMODE_DESCR)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }
        }

        /// <summary>
        /// Get refMode Descriptors Category detail.
        /// </summary>
        /// <param name="ptid">Criteria value.</param>
        /// <returns>Returns RefMode Descriptors Category detail.</returns>
        public DataTable GetRefModeDescriptors(decimal? ptid)
        {
            // Returns all PR_RESPONSEMODE_DESCR rows matching the argument on PRID; a null
            // argument throws InvalidOperationException.
            return DataContext.Current.Query(TableStringDeclarations.PR_RESPONSEMODE_DESCR)
                                        .SelectAllColumns()
                                        .Where(new { PRID = ptid.Value })
                                        .AsTable();
        }

        /// <summary>
        /// Passes the chart id to the gateway and returns its bool.
        /// </summary>
        public bool UpdateBrachialPulseRecord(decimal? prid)
        {
            return patientInformationGateway.UpdateBrachialPulseRecord(prid);
        }

        /// <summary>
        /// Save PR negative details
        /// </summary>
        /// <param name="row">Column New Values</param>
        /// <param name="tableName">Table Name</param>
        /// <param name="criteriaColumn">Criteria</param>
        /// <param name="columnToBeUpdatedWithIdentity">Identity Column</param>
        /// <returns>True / False</returns>
        public bool SavePRNegative(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            // Four outcomes, chosen by the key column and CODE. Key null with CODE set inserts;
            // key null with CODE null does nothing and returns false; key set with CODE set
            // updates; key set with CODE null deletes. Clearing CODE on an existing row is
            // therefore what removes it.
            int returnValue;

            if (row.Value(criteriaColumn.ToUpper()) == null)
            {
                if (row.Value("CODE") != null)
                {
                    // As in SavePatientDetails, a non-empty identity column name selects the
                    // AsNonQuery overload that takes it.
                    if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                    {
                        returnValue = DataContext.Current
                                       .Query(tableName)
                                       .Insert(row)
                                       .AsNonQuery();
                    }
                    else
                    {
                        returnValue = DataContext.Current
                                       .Query(tableName)
                                       .Insert(row)
                                       .AsNonQuery(columnToBeUpdatedWithIdentity);
                    }
                }
                else
                {
                    // No database call is made: a new row without a CODE is not stored, and the
                    // method returns false.
                    returnValue = 0;
                }
            }
            else
            {
                if (row.Value("CODE") != null)
                {
                    // The Where key here is criteriaColumn as passed, while its value is read with
                    // the upper-cased name. Pass the column name in the form DataContext expects
                    // for the filter.
                    returnValue = DataContext.Current
                                       .Query(tableName)
                                       .Update(row)
                                       .Where(new Dictionary<string, object>
                                              { 
                                                  { criteriaColumn, row.Value(criteriaColumn.ToUpper()) }
                                              })
                                       .AsNonQuery();
                }
                else
                {
                    // Delete is given the row and also an explicit Where on the key, unlike
                    // DeleteBarriers, which passes the row alone.
                    returnValue = DataContext.Current
                                       .Query(tableName)
                                       .Delete(row)
                                       .Where(new Dictionary<string, object>
                                              { 
                                                  { criteriaColumn, row.Value(criteriaColumn.ToUpper()) }
                                              })
                                       .AsNonQuery();
                }
            }

            return returnValue > 0;
        }

        /// <summary>
        /// Delete barriers detail.
        /// </summary>
        /// <param name="row">Row to be deleted.</param>
        /// <returns>Returns true/false based on delete result.</returns>
        public bool DeleteBarriers(TableRow row)
        {
            // Deletes from PR_BARRIERS by row, with the same shape as DeleteDnr and DeleteRaces.
            return DataContext.Current.Query(TableStringDeclarations.PR_BARRIERS)
                                      .Delete(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Insert barriers detail.
        /// </summary>
        /// <param name="row">Row to be inserted.</param>
        /// <returns>Returns true/false based on insert result.</returns>
        public bool InsertBarriers(TableRow row)
        {
            // Inserts into PR_BARRIERS, with the same shape as InsertDnr and InsertRaces.
            return DataContext.Current.Query(TableStringDeclarations.PR_BARRIERS)
                                      .Insert(row)
                                      .AsNonQuery() > 0;
        }

        /// <summary>
        /// Get Assign Room For Chart Title
        /// </summary>
        /// <param name="prid">PRID for which the detail is to be fetched.</param>
        /// <returns>
        /// Resulting DataTable.
        /// </returns>
        public DataTable GetAssignRoomForChartTitle(decimal? prid)
        {
            // Returns the gateway's DataTable for the chart id.
            return patientInformationGateway.GetAssignRoomForChartTitle(prid);
        }

        /// <summary>
        /// Reads HOSPSTATUS_PR_DETAILS by PRID with only three columns: PRID, DT_EXPECTED and the
        /// row's id column. A null id or no match falls back to EmptyRow over the same three.
        /// </summary>
        public TableRow Get_HOSPSTATUS_PR_DETAILS(decimal? patientId)
        {
            TableRow patientDetails = null;

            if (patientId.HasValue)
            {
                patientDetails = DataContext.Current
                                            .Query("HOSPSTATUS_PR_DETAILS")
                                            .Select(new string[] { 
                                                ColumnStringDeclarations.PRID,
                                                ColumnStringDeclarations.DT_EXPECTED,
                                                ColumnStringDeclarations.SQL_HOSPSTATUS_PR_DETAILS_ID
                                            })
                                            .Where(new { PRID = patientId.Value })
                                            .AsRows()
                                            .FirstOrDefault();
            }

            if (patientDetails != null)
            {
                return patientDetails;
            }
            else
            {
                // Keep this three-column list identical to the query's, so found and empty rows
                // share one shape.
                return DataContext.Current.Query("HOSPSTATUS_PR_DETAILS")
                                          .Select(new string[] { 
                                                ColumnStringDeclarations.PRID,
                                                ColumnStringDeclarations.DT_EXPECTED,
                                                ColumnStringDeclarations.SQL_HOSPSTATUS_PR_DETAILS_ID
                                          })
                                          .EmptyRow();
            }
        }

        /// <summary>
        /// The same upsert as SavePatientDetails without the Apgar step. The tableName argument
        /// picks the table, so nothing here ties the write to HOSPSTATUS_PR_DETAILS.
        /// </summary>
        public bool SAVE_HOSPSTATUS_PR_DETAILS(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int returnValue;

            if (patientDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                if (String.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    returnValue = DataContext.Current
                                   .Query(tableName)
                                   .Insert(patientDetails)
                                   .AsNonQuery();
                }
                else
                {
                    returnValue = DataContext.Current
                                   .Query(tableName)
                                   .Insert(patientDetails)
                                   .AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                // The update is keyed on the upper-cased key column and the value read from the
                // row.
                returnValue = DataContext.Current
                                   .Query(tableName)
                                   .Update(patientDetails)
                                   .Where(new Dictionary<string, object>
                                          { 
                                              { criteriaColumn.ToUpper(), patientDetails.Value(criteriaColumn.ToUpper()) }
                                          })
                                   .AsNonQuery();
            }

            return returnValue > 0;
        }

    }
}
