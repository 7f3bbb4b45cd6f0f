using System.ComponentModel;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
   /// <summary>
  /// Used to provide complaint and HPI related operations in the database.
   /// </summary>
   public interface ICCSCHPIGateway
   {
      /// <summary>
      /// Gets the max other complaint.
      /// </summary>
      /// <param name="prid">The prid.</param>
      /// <returns>Returns value of the OTHERCOMPLAINT of the patient associated with PRID.</returns>
      decimal GetMaxOtherComplaint(decimal prid);

      /// <summary>
      /// Gets the other complaint data view.
      /// </summary>
      /// <param name="prid">The prid.</param>
      /// <returns>Returns a list of CCSCHPIComplaint objects.</returns>
      CCSCHPIComplaint[] GetOtherComplaintDataView(decimal? prid);

      /// <summary>
      /// 1. Get NEMSIS value based on criteria responsecode
      /// 2. Here you need to get the ALSSSCOPE of given list of responsecode one by one.
      /// If in first responsecode i didn't get value then move on to the next option.
      /// 3. If value obtained then I need to return it and break the loop.
      /// </summary>
      /// <param name="responseCode">
      /// The response code for which NEMSIS values need to be retrieved.
      /// </param>
      /// <returns>The result of as NEMSIS5_VALUES.ALSJUSTIFICATION.</returns>
      decimal? GetAlsAssess(decimal responseCode);


      /// <summary>
      /// 1. Get the Instruction Description.
      /// </summary>
      /// <param name="prid">The criteria Prid.</param>
      /// <returns>The value as Instructions.InstructionsText.</returns>
      string GetInstructionDescription(decimal prid);

      /// <summary>
      /// 1. Get NEMSIS 5 Value
      /// 2. Search the CCSphase1tableOfColumnValues
      /// 3. where loookupvalue = "DISPOSITION_STATUS_COMPLETED"
      /// 4. Extract the column coldesc
      /// 5. Search EntireParameterset Where
      /// 6. lookuptable name is DISPOSITION_STATUS_COMPLETED
      /// 7. Compare the coldesc with column coldesc it must be same
      /// 8. Extarct the "NEMSISValues".Codevalue
      /// </summary>
      /// <param name="outcomeid">parameter for condition</param>
      /// <returns>decimal value</returns>
      decimal? GetNemsisDispInfo(decimal? outcomeid);

      /// <summary>
      /// Updates the HPI text for the prid.
      /// </summary>
      void UpdateHpi(decimal prid, string HPI);
   }
}
