using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
   /// <summary>
   /// Used to provide audit related operations in the database.
   /// </summary>
   public interface IAuditGateway
   {
      /// <summary>
      /// Inserts an audit record and returns the status of the insert.
      /// </summary>
      bool InsertAudit(AuditModel model);

      /// <summary>
      /// Inserts an audit record for a chart delete, which is kept separate from the general
      /// InsertAudit.
      /// </summary>
      bool InsertAuditForChartDelete(AuditModel model);
   }
}
