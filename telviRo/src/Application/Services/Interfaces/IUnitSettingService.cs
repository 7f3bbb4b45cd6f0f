namespace telviRo.Application.Services.Interfaces
{
   using System.Collections.Generic;
   using telviRo.Data.Repositories;
   using telviRo.Domain;

   /// <summary>
   /// Interface used in Unit Setting Service.
   /// </summary>
   public interface IUnitSettingService
   {
      /// <summary>
      /// Gets all units.
      /// </summary>
      /// <returns>return all units</returns>
      LookupValue[] GetAllUnits();

      /// <summary>
      /// Gets all users.
      /// </summary>
      /// <returns>return all users</returns>
      LookupValue[] GetAllUsers();

      /// <summary>
      /// Gets all bases.
      /// </summary>
      /// <returns>return all bases</returns>
      LookupValue[] GetAllBases();

      /// <summary>
      /// Gets all unit type.
      /// </summary>
      /// <returns>return all unit type</returns>
      LookupValue[] GetAllUnitType();

      /// <summary>
      /// Gets all shifts.
      /// </summary>
      /// <returns>return all shifts</returns>
      LookupValue[] GetAllShifts();

      /// <summary>
      /// Gets the data row.
      /// </summary>
      /// <param name="tableName">Table name.</param>
      /// <param name="criteria">Select criteria.</param>
      /// <returns>TableRow object.</returns>
      TableRow GetTableRow(string tableName, Dictionary<string, object> criteria);
   }
}
