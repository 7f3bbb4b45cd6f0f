namespace telviRo.Application.Services.Interfaces
{
   using System.Collections.Generic;
   using telviRo.Data.Repositories;

   /// <summary>
   /// Interface between ViewModel and Data access class of Times Chart.
   /// </summary>
   public interface ITimesService
   {
      /// <summary>
      /// Gets the data row.
      /// </summary>
      /// <param name="tableName">Table name.</param>
      /// <param name="criteria">Select criteria.</param>
      /// <returns>
      /// TableRow object.
      /// </returns>
      TableRow GetTableRow(string tableName, Dictionary<string, object> criteria);

      /// <summary>
      /// Save Patient Details
      /// </summary>
      /// <param name="patientDetails">patient Details Data</param>
      /// <param name="tableName">table name</param>
      /// <returns>Status of the save operation</returns>
      bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);
   }
}
