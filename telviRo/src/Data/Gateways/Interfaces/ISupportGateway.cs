using System.Data.SqlServerCe;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Interface for supportView.
    /// </summary>
    public interface ISupportGateway
    {
        /// <summary>
        /// Function for saving support ticket.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="support"></param>
        /// <returns></returns>

        bool SaveSupportTicket(User user,Support support);
        /// <summary>
        /// To Get the Support Service Id
        /// </summary>
        decimal GetServiceId { get; }
    }
}
