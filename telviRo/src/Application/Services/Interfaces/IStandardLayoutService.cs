namespace telviRo.Application.Services.Interfaces
{
   using System.Collections.Generic;
   using System.Data;
   using telviRo.Data.Repositories;

   /// <summary>
   /// Method declarations of StandardLayoutService
   /// </summary>
   public interface IStandardLayoutService
   {
      /// <summary>
      /// Method to get the Data from LABS table
      /// </summary>
      /// <param name="prid">prid value</param>
      /// <param name="seq">seq value</param>
      /// <returns>Returns null or the saved values</returns>
      TableRow GetLabsData(decimal prid, decimal seq);

      /// <summary>
      /// Method to get the data from LABS table
      /// </summary>
      /// <param name="prid">prid value</param>
      /// <returns>Returns the saved values</returns>
      TableRow GetLabsData(decimal prid);

      /// <summary>
      /// Method to get the Data from LABS table as Dataview
      /// </summary>
      /// <param name="prid">prid value</param>
      /// <param name="seq">seq value</param>
      /// <returns>Returns null or the saved values</returns>
      DataView GetLabsDataASDataView(decimal prid, decimal seq);
      /// <summary>
      /// Method to get the Data from LABS table as Dataview
      /// </summary>
      /// <param name="prid">prid value</param>
      /// <param name="pta">pta value</param>
      /// <returns>Returns null or the saved values</returns>
      DataView GetLabsDataASDataViewForSecLab(decimal prid, decimal pta);
      /// <summary>
      /// Method to get the data from LABS table as Dataview
      /// </summary>
      /// <param name="prid">prid value</param>
      /// <returns>Returns the saved values</returns>
      DataView GetLabsDataASDataView(decimal prid);

      /// <summary>
      /// Method to save the data to table
      /// </summary>
      /// <param name="row">row object</param>
      /// <returns>returns the status of save operation</returns>
      bool SaveTableRow(TableRow row);
      /// <summary>
      /// Method to delete the data from table
      /// </summary>
      /// <param name="row">row object</param>
      /// <returns>returns the status of delete operation</returns>
      bool DeleteTableRow(TableRow row);

      /// <summary>
      /// Method to delete the data from the table
      /// </summary>
      /// <param name="prid">prid value</param>
      /// <param name="seq">seq value</param>
      /// <returns>returns the status of delete operation</returns>
      bool DeleteTableRowBySeq(decimal prid, decimal seq);

      /// <summary>
      /// Deletes the LABS row for the given prid matched by its SQL lab id rather than by seq,
      /// returning the status of the delete operation.
      /// </summary>
      bool DeleteTableRowBySqlLabId(decimal prid, decimal sqlLabId);

      /// <summary>
      /// Method to get the max seq value
      /// </summary>
      /// <param name="prid">prid value</param>
      /// <returns>returns the saved max seq value and 1 for default</returns>
      decimal GetMaxSeq(decimal prid);
      /// <summary>
      /// Saves the patient details row to the named table, matching on criteriaColumn, and writes
      /// the generated identity back into columnToBeUpdatedWithIdentity when one is given.
      /// </summary>
      bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);
      /// <summary>
      /// Gets the table row.
      /// </summary>
      /// <param name="tableName">Name of the table.</param>
      /// <param name="criteria">The criteria.</param>
      /// <returns>return the data from the main table by where condition</returns>
      TableRow GetTableRow(string tableName, Dictionary<string, object> criteria);
   }
}
