using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
   /// <summary>
   /// Used to provide ACN related operations in the database.
   /// </summary>
   public interface IAcnUsedGateway
   {
      /// <summary>
      /// Gets the ACN phone details for the prid.
      /// </summary>
      AcnPhoneDetail[] GetAcnPhoneDataView(decimal? prid);

      /// <summary>
      /// Gets the maximum seq, delta seq and seat group seq for the prid, one method each.
      /// </summary>
      decimal GetMaxSeq(decimal prid);

      decimal GetMaxDeltaSeq(decimal prid);

      decimal GetMaxSeatGroupSeq(decimal prid);

      /// <summary>
      /// Gets the ACN delta and seat group details for the prid.
      /// </summary>
      AcnDeltaDetail[] GetAcnDeltaDataView(decimal? prid);

      AcnSeatLocation[] GetAcnSeatGroupDataView(decimal? prid);
   }
}
