/*
 * Serves user data to the application by forwarding each call to an injected user gateway. Only
 * the full user list goes through the shared DataStore cache; login and logout updates, request
 * and room-assignment lookups and the sync-date query reach the gateway on every call.
 */
using System.Data;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework.Cache;

namespace telviRo.Application.Services
{
    class UserService : IUserService
    {
        private IUserGateway userGateway;
        public UserService(IUserGateway userGateway)
        {
            this.userGateway = userGateway;
        }
        public User[] GetAllUsers()
        {
            // A null result means no User[] is cached yet, so the gateway is queried once and its
            // array stored for later calls to return.
            User[] users = DataStore.Current.GetObjectFromCache<User[]>();
            // If the gateway itself returns null, this test stays true, so the next call queries
            // the gateway again instead of serving a cached value.
            if (users == null)
            {
                users = userGateway.GetAllUsers();
                DataStore.Current.AddIntoCache(users);
            }
            return users;
        }

        public bool UpdateLoggedinUser(decimal userId)
        {
            return userGateway.UpdateLoggedinUser(userId);
        }

        public bool UpdateLoggedOutUser(decimal userId)
        {
            return userGateway.UpdateLoggedOutUser(userId);
        }

        public DataTable GetSelectedRequest(string REQACTION)
        {
            return userGateway.GetSelectedRequest(REQACTION);
        }

        public bool UpdateNotificationResponse(string RESPACTIONDESC,string RESPACTION)
        {
            return userGateway.UpdateNotificationResponse(RESPACTIONDESC,RESPACTION);
        }

        public bool UpdateAssignRoomDetails(string RESPACTIONDESC, string RESPACTION)
        {
            return userGateway.UpdateAssignRoomDetails(RESPACTIONDESC, RESPACTION);
        }

        public DataTable GetAssignRoomDetails(string REQACTION)
        {
            return userGateway.GetAssignRoomDetails(REQACTION);
        }

        public DataTable GetLastDBSyncDate()
        {
            return userGateway.GetLastDBSyncDate();
        }
    }
}
