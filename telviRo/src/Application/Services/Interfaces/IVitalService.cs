namespace telviRo.Application.Services.Interfaces
{
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Data;
   using telviRo.Data.Repositories;
   using telviRo.Domain;

   /// <summary>
   /// Service layer to get, save and delete the services records, datapoints records and lookup collection for vital chart.
   /// </summary>
   public interface IVitalService
   {
      /// <summary>
      /// Gets the services.
      /// </summary>
      /// <value>The services.</value>
      TableRow Services { get; }

      /// <summary>
      /// Gets the datapoints.
      /// </summary>
      /// <value>The data points.</value>
      TableRow DataPoints { get; }

      /// <summary>
      /// Gets the lookup.
      /// </summary>
      /// <param name="query">The query.</param>
      /// <returns>
      /// Returns the list of lookup values.
      /// </returns>
      IEnumerable<LookupValue> GetLookup(string query);

      /// <summary>
      /// Gets the vital chart grid data row.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The PRID</param>
      /// <returns>
      /// TableRow object.
      /// </returns>
      TableRow GetEditableVitals(decimal? eventId, decimal prid = 0);

      /// <summary>
      /// Gets the PT main.
      /// </summary>
      /// <param name="ptidObject">The PTID object.</param>
      /// <returns></returns>
      TableRow GetPTMain(decimal? ptidObject);

      /// <summary>
      /// Gets the PR main.
      /// </summary>
      /// <param name="pridObject">The PRID object.</param>
      /// <returns></returns>
      TableRow GetPRMain(decimal? pridObject);

      /// <summary>
      /// Gets the PRCATEGORY row for the given category id; unlike the neighbouring lookups the id
      /// here is not nullable.
      /// </summary>
      TableRow GetPRCATEGORY(decimal categoryId);

      /// <summary>
      /// Gets the neonatal.
      /// </summary>
      /// <param name="ptidObject">The PTID object.</param>
      /// <returns></returns>
      TableRow GetNeonatal(decimal? ptidObject);

      /// <summary>
      /// Gets the procedures vital chart.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="procedureName">Name of the procedure.</param>
      /// <returns></returns>
      TableRow GetEditableProcedures(decimal? eventId, string procedureName);

      /// <summary>
      /// Gets the fetal assessment.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <returns></returns>
      TableRow GetEditableFetalAssessment(decimal? eventId);

      /// <summary>
      /// Gets the complications.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The prid.</param>
      /// <returns></returns>
      TableRow GetEditableComplications(decimal? eventId, decimal? prid, string medField);

      /// <summary>
      /// Gets the blood products.
      /// </summary>
      /// <param name="seq">The seq.</param>
      /// <param name="prid">The prid.</param>
      /// <param name="pta">The pta.</param>
      /// <returns></returns>
      TableRow GetEditableBloodProducts(decimal? seq, decimal? prid, decimal? pta);

      /// <summary>
      /// Gets the decision to manage row, filtered by event id, id and prid.
      /// </summary>
      TableRow GetDecisionToManage(decimal? eventId, decimal? Id, decimal? prid);

      /// <summary>
      /// Gets the rhythms.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The prid.</param>
      /// <returns></returns>
      TableRow GetEditableRhythms(decimal? eventId, decimal? prid);

      /// <summary>
      /// Deletes the rhythms.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns></returns>
      bool DeleteRhythms(TableRow row);

      /// <summary>
      /// Inserts the rhythms.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns></returns>
      bool InsertRhythms(TableRow row);

      /// <summary>
      /// Gets the rhythms.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The prid.</param>
      /// <returns></returns>
      DataTable GetRhythms(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the editable ECG methods row for the event and prid.
      /// </summary>
      TableRow GetEditableECGMethods(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the editable qualifiers row for the event and prid.
      /// </summary>
      TableRow GetEditableQualifiers(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the editable indications row for the event and prid.
      /// </summary>
      TableRow GetEditableIndications(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the editable rationale row for the event and prid.
      /// </summary>
      TableRow GetEditableRationale(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the editable reason fails row for the event and prid.
      /// </summary>
      TableRow GetEditableReasonFails(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the response.
      /// </summary>
      /// <param name="id">The id.</param>
      /// <returns></returns>
      TableRow GetEditableResponse(decimal? id);

      /// <summary>
      /// Gets the iabp maintenance row.
      /// </summary>
      /// <param name="prid">The prid.</param>
      /// <param name="sequenceId">The sequence id.</param>
      /// <returns></returns>
      TableRow GetEditableIabpMaintenance(decimal? prid, decimal? sequenceId);

      /// <summary>
      /// Gets the complications.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The prid.</param>
      /// <returns></returns>
      DataTable GetComplications(decimal? eventId, decimal? prid);
      /// <summary>
      /// Runs the given query and returns its result as a decimal.
      /// </summary>
      decimal GetISCCTVAlue(string query);

      /// <summary>
      /// Gets all ECG method rows for the event and prid as a table.
      /// </summary>
      DataTable GetECGMethods(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets all qualifier rows for the event and prid as a table.
      /// </summary>
      DataTable GetQualifiers(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets all indication rows for the event and prid as a table.
      /// </summary>
      DataTable GetIndications(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets all rationale rows for the event and prid as a table.
      /// </summary>
      DataTable GetRationales(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets all reason fail rows for the event and prid as a table.
      /// </summary>
      DataTable GetReasonFails(decimal? eventId, decimal? prid);

      /// <summary>
      /// Saves the row.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <param name="tableName">Name of the table.</param>
      /// <param name="criteriaColumn">The criteria column.</param>
      /// <returns></returns>
      bool SaveVitals(TableRow row, string tableName, string criteriaColumn);

      /// <summary>
      /// Saves the row and update the identity column if applicable.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <param name="tableName">Name of the table.</param>
      /// <param name="criteriaColumn">The criteria column.</param>
      /// <param name="columnToBeUpdatedWithIdentity">The column to be updated with identity.</param>
      /// <returns>Status of the save operation.</returns>
      bool SaveVitals(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);
      /// <summary>
      /// Saves the row to the named table using the same arguments as SaveVitals with an identity
      /// column, and returns the status of the save operation.
      /// </summary>
      bool SavePRNegative(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);

      /// <summary>
      /// Deletes the complications.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns></returns>
      bool DeleteComplications(TableRow row);

      /// <summary>
      /// Deletes the ECG methods row and returns the status of the deletion.
      /// </summary>
      bool DeleteECGMethods(TableRow row);

      /// <summary>
      /// Deletes the qualifiers row and returns the status of the deletion.
      /// </summary>
      bool DeleteQualifiers(TableRow row);

      /// <summary>
      /// Deletes the indications row and returns the status of the deletion.
      /// </summary>
      bool DeleteIndications(TableRow row);

      /// <summary>
      /// Deletes the rationales row and returns the status of the deletion.
      /// </summary>
      bool DeleteRationales(TableRow row);

      /// <summary>
      /// Deletes the reasons row and returns the status of the deletion.
      /// </summary>
      bool DeleteReasons(TableRow row);

      /// <summary>
      /// Inserts the complications.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns></returns>
      bool InsertComplications(TableRow row);

      /// <summary>
      /// Inserts the ECG methods row and returns the status of the insert.
      /// </summary>
      bool InsertECGMethods(TableRow row);

      /// <summary>
      /// Inserts the qualifiers row and returns the status of the insert.
      /// </summary>
      bool InsertQualifiers(TableRow row);

      /// <summary>
      /// Inserts the indications row and returns the status of the insert.
      /// </summary>
      bool InsertIndications(TableRow row);

      /// <summary>
      /// Inserts the rationales row and returns the status of the insert.
      /// </summary>
      bool InsertRationales(TableRow row);

      /// <summary>
      /// Inserts the reasons row and returns the status of the insert.
      /// </summary>
      bool InsertReasons(TableRow row);

      /// <summary>
      /// Deletes the row.
      /// </summary>
      /// <param name="row">The row.</param>
      bool DeleteVitals(TableRow row);

      /// <summary>
      /// Gets the medications for the event and prid; both ids are required here, unlike the
      /// nullable ids used elsewhere.
      /// </summary>
      ObservableCollection<Medications> GetMedications(decimal eventId, decimal prid);

      /// <summary>
      /// Gets the pertinent medications for the event and prid as an observable collection.
      /// </summary>
      ObservableCollection<Medications> GetPertinentMedications(decimal eventId, decimal prid);

      /// <summary>
      /// Inserts the potential registry.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns></returns>
      bool InsertPotentialRegistry(TableRow row);

      /// <summary>
      /// Deletes the potential registry.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns></returns>
      bool DeletePotentialRegistry(TableRow row);

      /// <summary>
      /// Gets the registry candidate.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="pridObject">The PRID.</param>
      /// <returns></returns>
      DataTable GetRegistryCandidate(decimal? eventId, decimal? pridObject);

      /// <summary>
      /// Gets the registry candidate.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="pridObject">The PRID.</param>
      /// <returns></returns>
      TableRow GetEditableRegistryCandidate(decimal? eventId, decimal? pridObject);

      /// <summary>
      /// Gets the intubation.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="pridObject">The PRID.</param>
      /// <returns></returns>
      TableRow GetEditableIntubation(decimal? eventId, decimal? pridObject);

      /// <summary>
      /// Gets the ventilator.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The prid.</param>
      /// <returns></returns>
      TableRow GetEditableVentilator(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the immobilization site.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The prid.</param>
      /// <returns>Immobilization site table row.</returns>
      TableRow GetEditableImmobilizationSite(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the wound care site.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The prid.</param>
      /// <returns>Wound care site tablerow.</returns>
      TableRow GetEditableWoundCareSite(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the Immobilization Assessment.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The prid.</param>
      /// <returns>Immobilization Assessment</returns>
      TableRow GetEditableImmobilizationAssessment(decimal? eventId, decimal? prid);

      /// <summary>
      /// Inserts the immobilization site.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>True on success and vice versa.</returns>
      bool InsertImmobilizationSite(TableRow row);

      /// <summary>
      /// Deletes the immobilization site.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>Status of deletion.</returns>
      bool DeleteImmobilizationSite(TableRow row);

      /// <summary>
      /// Inserts the immobilization assessment row and returns the status of the insert.
      /// </summary>
      bool InsertImmobilizationAssessment(TableRow row);

      /// <summary>
      /// Deletes the immobilization assessment row and returns the status of the deletion.
      /// </summary>
      bool DeleteImmobilizationAssessment(TableRow row);

      /// <summary>
      /// Inserts the wound care site.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>Status of Insertion.</returns>
      bool InsertWoundCareSite(TableRow row);

      /// <summary>
      /// Deletes the wound care site.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>Status of deletion.</returns>
      bool DeleteWoundCareSite(TableRow row);

      /// <summary>
      /// Gets the immobilization site.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The prid.</param>
      /// <returns>Immobilization site table.</returns>
      DataTable GetImmobilizationSite(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the wound care site.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The prid.</param>
      /// <returns>Wound care site table.</returns>
      DataTable GetWoundCareSite(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the immobilization assessment rows for the event and prid as a table.
      /// </summary>
      DataTable GetImmobilizationAssessment(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the editable pain quality.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="pridObject">The prid object.</param>
      /// <returns>Returns pain quality data based on condition</returns>
      TableRow GetEditablePainQuality(decimal? eventId, decimal? pridObject);

      /// <summary>
      /// Gets the editable pain scale.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="pridObject">The prid object.</param>
      /// <param name="FieldCriteria">The field criteria.</param>
      /// <param name="ScaleId">The scale id.</param>
      /// <returns>Returns pain scale data based on condition</returns>
      DataTable GetEditablePainScale(decimal? eventId, decimal? pridObject, string FieldCriteria, decimal? ScaleId);

      /// <summary>
      /// Builds an empty row for the named table that holds only the listed columns.
      /// </summary>
      TableRow GetBlankTableRow(string tableName, string[] columns);

      /// <summary>
      /// Gets the editable pain scale.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="pridObject">The prid object.</param>
      /// <returns>Returns pain scale data based on condition</returns>
      TableRow GetEditablePainScale(decimal? eventId, decimal? pridObject);

      /// <summary>
      /// Gets the image data table.
      /// </summary>
      /// <param name="tableName">Name of the table.</param>
      /// <param name="criteria">The criteria.</param>
      /// <returns>Returns image data table based on condition</returns>
      DataTable GetDataTable(string tableName, Dictionary<string, object> criteria);

      /// <summary>
      /// Gets the pain quality labels.
      /// </summary>
      /// <returns>Return pain quality label(COLDESC) for caption</returns>
      TableRow GetPainQualityLabels();

      /// <summary>
      /// Deletes the medications.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>Returns true on successful deletion</returns>
      bool DeleteMedications(TableRow row);

      /// <summary>
      /// Deletes the Pertinent medications.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>Returns true on successful deletion</returns>
      bool DeletePertinentMedications(TableRow row);

      /// <summary>
      /// Deletes the safety brief.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>Returns boolean true on successful deletion</returns>
      bool DeleteSafetyBrief(TableRow row);

      /// <summary>
      /// Deletes the JCTimeOut.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>Returns boolean true on successful deletion</returns>
      bool DeleteJCTimeOut(TableRow row);

      /// <summary>
      /// Deletes the scale id.
      /// </summary>
      /// <param name="prid">The prid.</param>
      /// <param name="IdentityColumn">The identity column.</param>
      /// <returns>Deletion Status</returns>
      bool DeleteScaleId(decimal? prid, decimal? IdentityColumn);

      /// <summary>
      /// Gets the pain quality lookup values for the given drop down number.
      /// </summary>
      IEnumerable<LookupValue> GetPainQualityLookup(decimal dropDownNumber);

      /// <summary>
      /// Gets the critical care sequence for the prid; the result may be null.
      /// </summary>
      decimal? GetCriticalCareSequence(decimal? prid);

      /// <summary>
      /// Gets the blood administration sequence for the prid and pta; the result may be null.
      /// </summary>
      decimal? GetBloodAdminSequence(decimal? prid, decimal? pta);

      /// <summary>
      /// Gets the editable safety brief row for the event and prid.
      /// </summary>
      TableRow GetEditableSafetyBrief(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the JC time out rows for the event and prid; this returns a table rather than a
      /// single row.
      /// </summary>
      DataTable GetEditableJCTimeOut(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets a single row carrying the JC time out schema for the event and prid.
      /// </summary>
      TableRow GetJCTimeOutSchema(decimal? eventId, decimal? prid);

      /// <summary>
      /// Gets the critical care staff action lookup values for the prid.
      /// </summary>
      IEnumerable<LookupValue> GetCriticalCareStaffAction(decimal? prid);

      /// <summary>
      /// Gets the procedure lookup values for the prid, with isHideByStaff choosing whether entries
      /// are hidden by staff.
      /// </summary>
      IEnumerable<LookupValue> GetProcedures(decimal prid, bool isHideByStaff);

      /// <summary>
      /// Gets the critical care action lookup values.
      /// </summary>
      IEnumerable<LookupValue> GetCriticalCareAction();

      /// <summary>
      /// Gets the assessed by lookup values for the prid.
      /// </summary>
      IEnumerable<LookupValue> GetAssessedBy(decimal? prid);

      /// <summary>
      /// Gets the procedure crew id lookup values for the prid.
      /// </summary>
      IEnumerable<LookupValue> GetProcedureCrewId(decimal? prid);

      /// <summary>
      /// Gets the procedure rationale lookup values for the given cmdfacId string.
      /// </summary>
      IEnumerable<LookupValue> GetProcedureRationaleId(string cmdfacId);

      /// <summary>
      /// Gets the editable abaondoned.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prId">The pr id.</param>
      /// <returns>Returns the table row values</returns>
      TableRow GetEditableAbaondoned(decimal? eventId, decimal? prId);

      /// <summary>
      /// Gets the editable to manage.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prId">The pr id.</param>
      /// <returns>Returns the table row values</returns>
      TableRow GetEditableDECToManage(decimal? eventId, decimal? prId);

      /// <summary>
      /// Inserts the row.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>Returns true or false base on insert status</returns>
      bool InsertDecisionToManage(TableRow row);

      /// <summary>
      /// Inserts the row.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>Returns true or false base on insert status</returns>
      bool InsertAbandoned(TableRow row);

      /// <summary>
      /// Deletes to manage.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>Returns true or false based on status</returns>
      bool DeleteDecisionToManage(TableRow row);

      /// <summary>
      /// Deletes the abandoned.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns>Returns true or false based on status</returns>
      bool DeleteAbandoned(TableRow row);

      /// <summary>
      /// Gets the editable airway intubation complications.
      /// </summary>
      /// <param name="eventId">The cur id.</param>
      /// <param name="prid">The prid.</param>
      /// <returns>Table row</returns>
      TableRow GetEditableAirwayIntubationComplications(decimal? eventId, decimal? prid);
      /// <summary>
      /// Gets the airway intubation complication rows for the event and prid as a table.
      /// </summary>
      DataTable GetAirwayIntubationComplications(decimal? eventId, decimal? pridObject);

      /// <summary>
      /// Deletes the airway intubation complications row and returns the status of the deletion.
      /// </summary>
      bool DeleteAirwwayIntubationComplications(TableRow row);
      /// <summary>
      /// Inserts the airway intubation complications row and returns the status of the insert.
      /// </summary>
      bool InsertAirwayIntubationComplications(TableRow row);

      /// <summary>
      /// Gets the event ID from procedures.
      /// </summary>
      /// <param name="procedureName">Name of the procedure.</param>
      /// <param name="dt">The dt.</param>
      /// <param name="prid">The pr id.</param>
      /// <returns>Datatable</returns>
      DataTable GetEventIDFromProcedures(string procedureName, System.DateTime dt, decimal? prid);

      /// <summary>
      /// Gets the editable PTA ventilator.
      /// </summary>
      /// <param name="prid">The prid.</param>
      /// <returns>Returns the table row values</returns>
      TableRow GetEditablePTAVentilator(decimal? prid);

      /// <summary>
      /// Gets the table row.
      /// </summary>
      /// <param name="tableName">Name of the table.</param>
      /// <param name="criteria">The criteria.</param>
      /// <returns></returns>
      TableRow GetTableRow(string tableName, Dictionary<string, object> criteria);
      /// <summary>
      /// Gets the pertinent procedure records for the prid and event; note the parameter order is
      /// prid first, then event id.
      /// </summary>
      DataTable GetPertinentProcedureRecord(decimal? prid, decimal? eventId);
      /// <summary>
      /// Gets the pertinent procedure records without any filter.
      /// </summary>
      DataTable GetPertinentProcedureRecordFromTable();
      /// <summary>
      /// Gets the pertinent medication ids for the event and prid as a table.
      /// </summary>
      DataTable GetPertinetMedicationID(decimal? eventId, decimal? prid);
      /// <summary>
      /// Gets the pain scale score row for the given id.
      /// </summary>
      TableRow GetPainScaleScore(decimal? Id);
      /// <summary>
      /// Looks up the NEMSIS3 procedure code from the procedure and its nine fields; the result may
      /// be null.
      /// </summary>
      decimal? GetNEMSIS3ProcedureCode(string Procedure, string Field1, string Field2, string Field3, string Field4, string Field5, string Field6, string Field7, string Field8, string Field9);
      /// <summary>
      /// Searches the NEMSIS3 procedure codes with the given command, the procedure and its nine
      /// fields.
      /// </summary>
      DataTable GetNEMSIS3ProcedureCodeSearch(string Command, string Procedure, string Field1, string Field2, string Field3, string Field4, string Field5, string Field6, string Field7, string Field8, string Field9);
      /// <summary>
      /// Returns the text for the given NEMSIS3 procedure code.
      /// </summary>
      string GetNemsis3ProcedureCodeText(decimal Nemsis3Code);
   }
}
