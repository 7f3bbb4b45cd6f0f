namespace telviRo.Data.Gateways.Interfaces
{
   using System.Collections.Generic;
   using telviRo.Domain;

   /// <summary>
   /// Gets patients that are linked through a dispatch, and deletes rows by a raw where clause.
   /// </summary>
   public interface IAssociatedPatientsGateway
   {
      /// <summary>
      /// Gets the patients based on dispatched id.
      /// </summary>
      /// <param name="parentPrid">The parent prid.</param>
      /// <param name="prid">The prid.</param>
      /// <returns></returns>
      IEnumerable<LookupValue> GetPatientsBasedOnDispatchedId(decimal parentPrid, decimal prid);

      /// <summary>
      /// Deletes the row.
      /// </summary>
      /// <param name="tableName">Name of the table.</param>
      /// <param name="whereClause">The where clause.</param>
      /// <returns></returns>
      bool DeleteRow(string tableName, string whereClause);
   }
}
