namespace telviRo.Application.Services.Interfaces
{
   using System.Collections.Generic;
   using System.Data;
   using telviRo.Data.Repositories;
   using telviRo.Domain;

   /// <summary>
   /// Provides APIs for toolbox service.
   /// </summary>
   public interface IToolboxService
   {
      /// <summary>
      /// Gets the patient details.
      /// </summary>
      /// <param name="ptid">The cur id.</param>
      /// <returns>The row</returns>
      TableRow GetPatientDetails(decimal? ptid);

      /// <summary>
      /// Gets the broselow tool details.
      /// </summary>
      /// <param name="colorId">The color id.</param>
      /// <returns>PRPATIENT data table result set</returns>
      IEnumerable<BroselowToolModel> GetAllProcedureSectionData(decimal colorId);

      /// <summary>
      /// Gets the data tables.
      /// </summary>
      /// <param name="tableName">Name of the table.</param>
      /// <param name="criteria">The criteria.</param>
      /// <returns>Returns a list of datatable based on table name and criteria</returns>
      DataTable GetDataTable(string tableName, Dictionary<string, object> criteria);

      /// <summary>
      /// Gets the broselow color model for the
      /// given height and weight.
      /// </summary>
      /// <param name="height">The height.</param>
      /// <param name="weight">The weight.</param>
      /// <returns>returns the color under which the height and weight are satisfied.</returns>
      BroselowColorModel GetBroselowColorModel(decimal height, decimal weight);

      /// <summary>
      /// Gets the report field.
      /// </summary>
      /// <returns>From LOOKUP_TABLES table all column values which is Custom report fields and Type is P</returns>
      IEnumerable<ReportData> GetReportData();

      /// <summary>
      /// Gets the report fields for S type.
      /// </summary>
      /// <param name="lookupTable">The lookup table.</param>
      /// <returns>All the field whose type is 'R'</returns>
      TableRow GetReportFieldsForSType(string lookupTable);

      /// <summary>
      /// Gets the report values for S type.
      /// </summary>
      /// <param name="tableName">Name of the table.</param>
      /// <param name="field">The field.</param>
      /// <param name="value">The value.</param>
      /// <returns>returns the value of a field from the Custom report table</returns>
      TableRow GetReportValueForSType(string tableName, string field, string value);

      /// <summary>
      /// Gets the report value.
      /// </summary>
      /// <param name="tableName">Name of the table.</param>
      /// <param name="value">The value.</param>
      /// <returns>Returns the value of a field from the Custom report table</returns>
      ReportData GetReportValue(string tableName, string whereField, string nameField, string value);

      /// <summary>
      /// Gets the report value.
      /// </summary>
      /// <param name="tableName">Name of the table.</param>
      /// <param name="value">The value.</param>
      /// <returns>returns the value of a field from the Custom report table</returns>
      ReportData GetReportValue(string tableName, string value);

      /// <summary>
      /// Gets the report value for type c with custom where.
      /// </summary>
      /// <param name="tableName">Name of the table.</param>
      /// <param name="whereColumn">The WHERE column.</param>
      /// <param name="value">The value.</param>
      /// <param name="customWhere">The custom where.</param>
      /// <returns>returns the value of a field from the Custom report table</returns>
      bool GetReportValueForTypeCWithCustomWhere(string tableName, string whereColumn, string value, string customWhere, string fieldValue);

      /// <summary>
      /// Saves the patient details row to the named table, matching on criteriaColumn, and writes
      /// the generated identity back into columnToBeUpdatedWithIdentity when one is given. Returns
      /// the status of the save operation.
      /// </summary>
      bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);

      /// <summary>
      /// Gets the editable patient details pr main.
      /// </summary>
      /// <param name="patientId">The patient id.</param>
      /// <returns></returns>
      Data.Repositories.TableRow GetEditablePatientDetailsPRMain(decimal? patientId);

      /// <summary>
      /// Closes the database connection.
      /// </summary>
      void CloseDatabaseConnection();

      /// <summary>
      /// Returns the XSL data used for the medical report as a string.
      /// </summary>
      string GetMedicalReportXslData();
   }
}
