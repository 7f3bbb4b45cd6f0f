/*
 * Reads user accounts and privilege checks, and records login state and request/response
 * notifications, through the injected IDatabase. The privilege methods count matching rows across
 * the security role tables and treat any count of one or more as granted. Login first runs a
 * parameterless clear command and then the per-user update. The update and notification methods
 * report success as at least one affected row. Query text comes partly from constants here and
 * partly from GatewayQueriesResource, and most calls are wrapped in a Tracer using block.
 */
using System.Data;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Data.Gateways
{
    class UserGateway : IUserGateway
    {
        private readonly IDatabase database;
        /// <summary>
        /// Returns every user, password column included, sorted by UserName; GetAllUsers maps by
        /// position, so the select order must stay FName, LName, Password, UserName, User_Id.
        /// </summary>
        const string GetAllUsersQuery = @"Select 
                                                FName, 
                                                LName, 
                                                Password, 
                                                UserName, 
                                                User_Id 
                                          FROM 
                                                Users
                                          ORDER BY
                                                UserName";

        /// <summary>
        /// Counts privileges named 'MDTModTB_S' reached from the user through the role_priv and
        /// role_user joins; a user holding it through two roles counts 2.
        /// </summary>
        const string GetAdminRightsQuery = @"SELECT 
                                                count(a.priv_id) cnt 
                                            FROM 
                                                    sec_priv a, 
                                                    sec_role_priv b, 
                                                    sec_role_user c 
                                            WHERE 
                                                    a.priv_id = b.priv_id 
                                            AND 
                                                    b.role_id = c.role_id 
                                            AND 
                                                    a.priv_name = 'MDTModTB_S' 
                                            AND 
                                                    c.user_id = @UserId";

        /// <summary>
        /// Same role join but matched on privilege id 1, counting the role-privilege rows linked to
        /// the user.
        /// </summary>
        const string GetReadAllChartsPrivilegedQuery = @"select count(*) from sec_role_priv a,
                                                         sec_role_user b where a.role_id = b.role_id 
                                                         AND a.priv_id = 1 
                                                         AND b.user_id = @UserId";

        const string GetSelectedRequestQuery = @"SELECT * FROM REQUESTRESPONSE_COMMANDS where IsRequested = 0";




        public UserGateway(IDatabase database)
        {
            this.database = database;
        }

        public User[] GetAllUsers()
        {
            return database.CreateCommand(GetAllUsersQuery)
                           .AsResult(d => new User {
                                    FirstName = d.GetString(0),
                                    LastName = d.GetString(1),
                                    Password = d.GetString(2),
                                    UserName = d.GetString(3),
                                    UserId=d.GetDecimal(4)
                                    })
                        .ToArray();
        }

        /// <summary>
        /// Reads user.UserId, so a null user throws; a count of 2 or more from several roles still
        /// gives true.
        /// </summary>
        public bool IsAdminUser(User user)
        {
            using (var tracer = new Tracer("UserGateway-IsAdminUser"))
            {
                return database.CreateCommand(GetAdminRightsQuery)
                               .AddParameter("@UserId", SqlDbType.Decimal, user.UserId)
                               .AsScalar<int>() >= 1;
            }
        }

        public bool CanUserReadAllCharts(decimal userId)
        {
            using (var tracer = new Tracer("UserGateway-CanUserReadAllCharts"))
            {
                return database.CreateCommand(GetReadAllChartsPrivilegedQuery)
                               .AddParameter("@UserId", SqlDbType.Decimal, userId)
                               .AsScalar<int>() >= 1;
            }
        }

        public bool UpdateLoggedinUser(decimal userId)
        {
            using (var tracer = new Tracer("UseGateway-ClearLoggedinUser"))
            {
                database.CreateCommand(GatewayQueriesResource.ClearLoggedinUser).AsNonQuery();
            }
            using (var tracer = new Tracer("UseGateway-UpdateLoggedinUser"))
            {
                return database.CreateCommand(GatewayQueriesResource.UpdateLoggedinUser)
                               .AddParameter("@USER_ID", SqlDbType.Decimal, userId).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Runs only the logout update, with no clear step; true when at least one row changed.
        /// </summary>
        public bool UpdateLoggedOutUser(decimal userId)
        {
            using (var tracer = new Tracer("UseGateway-UpdateLoggedinUser"))
            {
                return database.CreateCommand(GatewayQueriesResource.UpdateLoggedOutUser)
                               .AddParameter("@USER_ID", SqlDbType.Decimal, userId).AsNonQuery() > 0;
            }
        }

        public DataTable GetSelectedRequest(string REQACTION)
        {
            using (var tracer = new Tracer("UserGateway-GetSelectedRequest"))
            {
                return database.CreateCommand(GatewayQueriesResource.GetSelectedRequest)
                               .AddParameter("@REQACTION", SqlDbType.NVarChar, REQACTION).AsDataTable();
            }
        }

        /// <summary>
        /// Both strings are bound as NVarChar; true means at least one row was updated, so an
        /// action with no matching row gives false.
        /// </summary>
        public bool UpdateNotificationResponse(string RESPACTIONDESC, string RESPACTION)
        {
            using (var tracer = new Tracer("UseGateway-UpdateNotificationResponse"))
            {
                return database.CreateCommand(GatewayQueriesResource.UpdateNotificationResponse)

                               .AddParameter("@RESPACTIONDESC", SqlDbType.NVarChar, RESPACTIONDESC)
                               .AddParameter("@RESPACTION", SqlDbType.NVarChar, RESPACTION).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Loads the assign-room rows for the action as a DataTable, built the same way as
        /// GetSelectedRequest.
        /// </summary>
        public DataTable GetAssignRoomDetails(string REQACTION)
        {
            using (var tracer = new Tracer("UserGateway-GetSelectedRequest"))
            {
                return database.CreateCommand(GatewayQueriesResource.GetAssignRoomDetails)
                               .AddParameter("@REQACTION", SqlDbType.NVarChar, REQACTION).AsDataTable();
            }
        }

        /// <summary>
        /// Same success rule as UpdateNotificationResponse: true only when the UpdateAssignRoom
        /// command changes one or more rows.
        /// </summary>
        public bool UpdateAssignRoomDetails(string RESPACTIONDESC, string RESPACTION)
        {
            using (var tracer = new Tracer("UseGateway-UpdateAssignRoom"))
            {
                return database.CreateCommand(GatewayQueriesResource.UpdateAssignRoom)

                               .AddParameter("@RESPACTIONDESC", SqlDbType.NVarChar, RESPACTIONDESC)
                               .AddParameter("@RESPACTION", SqlDbType.NVarChar, RESPACTION).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Takes no parameters and returns the whole LastUpdateSyncDate result as a DataTable.
        /// </summary>
        public DataTable GetLastDBSyncDate()
        {
            using (var tracer = new Tracer("UserGateway-GetLastDBSyncDate"))
            {
                return database.CreateCommand(GatewayQueriesResource.LastUpdateSyncDate).AsDataTable();
            }
        }
    }
}
