/*
 * Declares user operations: listing users, admin and chart-read checks, login and logout updates,
 * notification and room-assignment request handling, and reading the last database sync date as a
 * DataTable.
 */
using System.Data;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    public interface IUserGateway
    {
        User[] GetAllUsers();

        bool IsAdminUser(User currentUser);

        bool CanUserReadAllCharts(decimal userId);

        bool UpdateLoggedinUser(decimal userId);

        bool UpdateLoggedOutUser(decimal userId);

        DataTable GetSelectedRequest(string REQACTION);
        bool UpdateNotificationResponse(string RESPACTIONDESC, string REQACTION);

        bool UpdateAssignRoomDetails(string RESPACTIONDESC, string RESPACTION);
        DataTable GetAssignRoomDetails(string REQACTION);

        DataTable GetLastDBSyncDate();
    }
}
