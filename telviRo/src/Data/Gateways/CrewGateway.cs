/*
 * Reads and writes crew data for a record identified by a prid, through the injected IDatabase.
 * Each statement is a command built from a resource query with parameters chained onto it. Updates
 * and deletes count as successful when more than zero rows are affected. The three PR_CREW inserts
 * and the PR_CREW_ROLES insert compute the next key as the current maximum plus one, turn identity
 * insert on for the target table around the insert, and turn it off again in a finally block.
 * GetCrew reads the crew rows for a prid, then runs one role query per row and attaches the result
 * to that row. Every public method runs inside a Tracer using block.
 */
using System;
using System.Data;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Data.Gateways
{
    /// <summary>
    /// Crew Gateway
    /// </summary>
    internal class CrewGateway : ICrewGateway
    {
        /// <summary>
        /// Database handle supplied at construction; every command in this class is created from
        /// it, so all reads and writes go to the database the caller passed in.
        /// </summary>
        private IDatabase database;

        /// <summary>
        /// Initializes a new instance of the <see cref="CrewGateway"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        public CrewGateway(IDatabase database)
        {
            // The reference is stored as given; a null argument is not rejected here and would
            // only surface as an exception when a method first calls CreateCommand.
            this.database = database;
        }

        /// <summary>
        /// Updates Crew1
        /// </summary>
        /// <param name="crew1"></param>
        /// <param name="prid"></param>
        /// <returns></returns>
        public bool UpdatePrMainCrew1(object crew1, decimal prid)
        {
            // The Tracer is disposed when the using block ends, also when the command throws, so
            // its scope covers the whole database call.
            using (new Tracer("CrewGateway-UpdatePrMainCrew1"))
            {
                // A null crew1 is sent as DBNull.Value through GetFieldValue rather than as a null
                // object; the result is true only when the statement reports a positive
                // affected-row count, and zero rows gives false rather than an exception.
                return database.CreateCommand(GatewayQueriesResource.UpdatePrMainCrew1Query).AddParameter("@CREW1", SqlDbType.Decimal, GetFieldValue(crew1))
               .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Updates the pr main crew2.
        /// </summary>
        /// <param name="crew2">The crew2.</param>
        /// <param name="prid">The prid.</param>
        /// <returns></returns>
        public bool UpdatePrMainCrew2(object crew2, decimal prid)
        {
            using (new Tracer("CrewGateway-UpdatePrMainCrew2"))
            {
                // Same pattern as UpdatePrMainCrew1 for the second slot: null becomes
                // DBNull.Value, and the return is true only for a positive affected-row count.
                return database.CreateCommand(GatewayQueriesResource.UpdatePrMainCrew2Query).AddParameter("@CREW2", SqlDbType.Decimal, GetFieldValue(crew2))
               .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Updates the pr main crew3.
        /// </summary>
        /// <param name="crew3">The crew3.</param>
        /// <param name="prid">The prid.</param>
        /// <returns></returns>
        public bool UpdatePrMainCrew3(object crew3, decimal prid)
        {
            using (new Tracer("CrewGateway-UpdatePrMainCrew3"))
            {
                // Same pattern for the third slot, bound as Decimal under @CREW3.
                return database.CreateCommand(GatewayQueriesResource.UpdatePrMainCrew3Query).AddParameter("@CREW3", SqlDbType.Decimal, GetFieldValue(crew3))
               .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Updates the pr main crew4.
        /// </summary>
        /// <param name="crew4">The crew4.</param>
        /// <param name="prid">The prid.</param>
        /// <returns></returns>
        public bool UpdatePrMainCrew4(object crew4, decimal prid)
        {
            using (new Tracer("CrewGateway-UpdatePrMainCrew4"))
            {
                // Same pattern for the fourth slot, bound as Decimal under @CREW4.
                return database.CreateCommand(GatewayQueriesResource.UpdatePrMainCrew4Query).AddParameter("@CREW4", SqlDbType.Decimal, GetFieldValue(crew4))
               .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Updates the pr main crewother.
        /// </summary>
        /// <param name="crewOther">The crewother.</param>
        /// <param name="prid">The prid.</param>
        /// <returns></returns>
        public bool UpdatePrMainCrewOther(object crewOther, decimal prid)
        {
            using (new Tracer("CrewGateway-UpdatePrMainCrewOther"))
            {
                // Unlike the four numbered slots, the other crew value is bound as NVarChar rather
                // than Decimal; null still maps to DBNull.Value.
                return database.CreateCommand(GatewayQueriesResource.UpdatePrMainCrewOtherQuery).AddParameter("@CREW_OTHER", SqlDbType.NVarChar, GetFieldValue(crewOther))
               .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Get Crew Roles
        /// </summary>
        /// <returns></returns>
        public LookupValue[] GetCrewRole()
        {
            using (new Tracer("CrewGateway-GetCrewRole"))
            {
                // Column 0 becomes the display text and column 1 the value, kept as object so this
                // code does not fix the column's type; ToArray reads all rows while still inside
                // the Tracer scope.
                return (database.CreateCommand(LookupQueriesResource.CREWROLE)).AsResult(p => new LookupValue
                {
                    Display = p.GetValue<string>(0),
                    Value = p.GetValue<object>(1)
                }).ToArray();
            }
        }

        /// <summary>
        /// Geta ll users
        /// </summary>
        /// <returns></returns>
        public LookupValue[] GetAllUsers()
        {
            using (new Tracer("CrewGateway-GetAllUsers"))
            {
                // Same column layout as GetCrewRole, applied to the users lookup query: 0 is the
                // display text and 1 the value.
                return (database.CreateCommand(LookupQueriesResource.USERS)).AsResult(p => new LookupValue
                {
                    Display = p.GetValue<string>(0),
                    Value = p.GetValue<object>(1)
                }).ToArray();
            }
        }

        /// <summary>
        /// Gets the crew certificate.
        /// </summary>
        /// <returns></returns>
        public Crew GetCrewCertificate(decimal crewId)
        {
            using (new Tracer("CrewGateway-GetCrewCertificate"))
            {
                // Only the first row is kept, and FirstOrDefault gives null when the crew id
                // matches nothing, so callers must handle a null Crew; column 0 is read as int and
                // columns 1 to 3 as strings.
                return (database.CreateCommand(GatewayQueriesResource.GetCrewCertificateQuery)
                    .AddParameter("@CREWID", SqlDbType.Decimal, crewId)).AsResult(p => new Crew
                {
                    CertificateUserExportId = p.GetValue<int>(0),
                    CertificateId = p.GetValue<string>(1),
                    CertificateName = p.GetValue<string>(2),
                    CertificateState = p.GetValue<string>(3)
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the selected crew user.
        /// </summary>
        /// <param name="prid">The prid.</param>
        /// <returns></returns>
        public Crew GetSelectedCrewUser(decimal prid)
        {
            using (new Tracer("CrewGateway-GetSelectedCrewUser"))
            {
                // Columns 0 to 3 fill the four numbered selections as decimals, in the same order
                // as UpdatePrMainCrew1 to 4, and column 4 fills the other crew text; a prid with
                // no row gives null.
                return (database.CreateCommand(GatewayQueriesResource.GetSelectedCrewUserQuery)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)).AsResult(p => new Crew
                {
                    SelectedCrew1User = p.GetValue<decimal>(0),
                    SelectedCrew2User = p.GetValue<decimal>(1),
                    SelectedCrew3User = p.GetValue<decimal>(2),
                    SelectedCrew4User = p.GetValue<decimal>(3),
                    CrewOther = p.GetValue<string>(4)

                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the crew.
        /// </summary>
        /// <returns></returns>
        public Crew[] GetCrew(decimal prid)
        {
            using (new Tracer("CrewGateway-GetCrew"))
            {
                Crew[] crew;

                // ToArray materialises the crew rows first, so the loop below works on the same
                // Crew instances that are returned, and the role results set on them are kept.
                var crewget = (database.CreateCommand(GatewayQueriesResource.GetCrewQuery)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)).AsResult(p => new Crew
                {
                    CrewId = p.GetValue<int>(0),
                    CrewLevel = p.GetValue<string>(1),
                    Id = p.GetValue<decimal>(2),
                    LevelState = p.GetValue<string>(3),
                    PS = p.GetValue<string>(4),
                    Role = p.GetValue<decimal>(5)

                }).ToArray();

                // The check only skips the loop; with no rows the empty array is still returned,
                // not null.
                if (crewget.Count() > 0)
                {
                    foreach (Crew crewMul in crewget)
                    {

                        // One extra query per crew row, keyed by prid and by the row's Id rather
                        // than its CrewId, so N crew rows cost N+1 commands; the role rows read
                        // Id, Role, CrewId and PRID as int.
                        var crewgetMul = (database.CreateCommand(GatewayQueriesResource.GetCrewRolesQuery)
                            .AddParameter("@PRID", SqlDbType.Decimal, prid)
                            .AddParameter("@CREW_ID", SqlDbType.Decimal, crewMul.Id))
                            .AsResult(p => new Crew
                                {
                                    Id = p.GetValue<int>(0),
                                    Role = p.GetValue<int>(1),
                                    CrewId = p.GetValue<int>(2),
                                    PRID = p.GetValue<int>(3)
                                });

                        // The role result is attached to the crew object that the method returns.
                        crewMul.MultipleRoles = crewgetMul;

                    }
                }



                // crew refers to the same array as crewget, including the role results attached in
                // the loop.
                crew = crewget;


                return crew;
                    
            }
        }

        /// <summary>
        /// Updates the level state.
        /// </summary>
        /// <param name="crewLevel">The crew level.</param>
        /// <param name="levelState">State of the level.</param>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public bool UpdateCrewLevelState(string crewLevel, string levelState, decimal id, decimal prid)
        {
            using (new Tracer("CrewGateway-UpdateCrewLevelState"))
            {
                // Binds level text, level state, the crew row id and the prid by name; true only
                // when at least one row changed.
                return database.CreateCommand(GatewayQueriesResource.UpdateCrewLevelStateQuery).AddParameter("@CREWLEVEL", SqlDbType.NVarChar, crewLevel)
                .AddParameter("@LEVELSTATE", SqlDbType.NVarChar, levelState)
                .AddParameter("@ID", SqlDbType.Decimal, id)
                .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Inserts the level state.
        /// </summary>
        /// <param name="crewLevel">The crew level.</param>
        /// <param name="id">The id.</param>
        /// <param name="levelState">State of the level.</param>
        /// <returns></returns>
        public bool InsertCrewLevelState(string crewLevel, decimal id, string levelState, decimal prid)
        {
            using (new Tracer("CrewGateway-InsertCrewLevelState"))
            {
                // -1 is only an initial value; the computed key replaces it before the insert
                // runs.
                int rowId = -1;

                // Identity insert has to be on before the insert that sets SQL_PR_CREW_ID
                // explicitly, and is turned off again afterwards, also when the insert throws.
                database.CreateCommand("Set Identity_Insert PR_CREW On").AsNonQuery();
                // ret is assigned inside try; if the try throws, the return below is never
                // reached, so ret is always assigned when it is read.
                int ret;
                try
                {
                    // Next key is the largest existing SQL_PR_CREW_ID plus one; on an empty table
                    // MAX gives NULL and the CASE returns 1. Example: existing ids 1, 2 and 7 give
                    // 8.
                    rowId = database.CreateCommand("Select CASE WHEN (Max(SQL_PR_CREW_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PR_CREW_ID) + 1 END From PR_CREW").AsScalar<Int32>();

                    // The computed key is passed explicitly as @SQL_PR_CREW_ID, which is why
                    // identity insert must be on for this statement.
                    ret = database.CreateCommand(GatewayQueriesResource.InsertCrewLevelStateQuery).AddParameter("@SQL_PR_CREW_ID", SqlDbType.Int, rowId)
                    .AddParameter("@CREWLEVEL", SqlDbType.NVarChar, crewLevel)
                    .AddParameter("@ID", SqlDbType.Decimal, id)
                    .AddParameter("@LEVELSTATE", SqlDbType.NVarChar, levelState)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery();
                }
                finally
                {
                    database.CreateCommand("Set Identity_Insert PR_CREW Off").AsNonQuery();
                }

                // An exception from the insert propagates after identity insert is turned off, so
                // false comes back only when the insert ran but affected no rows.
                return ret > 0;
            }
        }

        /// <summary>
        /// Deletes the crew.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="prid">The prid.</param>
        /// <returns></returns>
        public bool DeleteCrew(decimal id, decimal prid)
        {
            using (new Tracer("CrewGateway-DeleteCrew"))
            {
                // Deletes by crew row id within the prid; true when one or more rows were removed.
                return database.CreateCommand(GatewayQueriesResource.DeleteCrewQuery)
                .AddParameter("@ID", SqlDbType.Decimal, id)
                .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Updates the level.
        /// </summary>
        /// <param name="level">The ps.</param>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public bool UpdateCrewLevel(string level, decimal id, decimal prid)
        {
            using (new Tracer("CrewGateway-UpdateCrewLevel"))
            {
                // The level argument is bound to the @PS parameter, together with the row id and
                // the prid.
                return database.CreateCommand(GatewayQueriesResource.UpdateCrewLevelQuery).AddParameter("@PS", SqlDbType.NVarChar, level)
                .AddParameter("@ID", SqlDbType.Decimal, id)
                .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Inserts the level.
        /// </summary>
        /// <param name="ps">The ps.</param>
        /// <param name="id">The id.</param>
        /// <param name="prid">The prid.</param>
        /// <returns></returns>
        public bool InsertCrewLevel(string ps, decimal id, decimal prid)
        {
            using (new Tracer("CrewGateway-InsertCrewLevel"))
            {
                int rowId = -1;

                // Same sequence as InsertCrewLevelState: identity insert on, compute the key,
                // insert, and identity insert off in finally so a failing insert does not leave it
                // on.
                database.CreateCommand("Set Identity_Insert PR_CREW On").AsNonQuery();
                int ret1;
                try
                {
                    // Uses the same MAX+1 scheme on SQL_PR_CREW_ID as the other PR_CREW inserts,
                    // so keys from all three insert methods come from one sequence; an empty table
                    // gives 1.
                    rowId = database.CreateCommand("Select CASE WHEN (Max(SQL_PR_CREW_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PR_CREW_ID) + 1 END From PR_CREW").AsScalar<Int32>();

                    ret1 = database.CreateCommand(GatewayQueriesResource.InsertCrewLevelQuery).AddParameter("@SQL_PR_CREW_ID", SqlDbType.Int, rowId)
                    .AddParameter("@PS", SqlDbType.NVarChar, ps)
                    .AddParameter("@ID", SqlDbType.Decimal, id)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery();
                }
                finally
                {
                    database.CreateCommand("Set Identity_Insert PR_CREW Off").AsNonQuery();
                }

                return ret1 > 0;
            }
        }

        /// <summary>
        /// Updates the crew role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <param name="id">The id.</param>
        /// <param name="prid">The prid.</param>
        /// <returns></returns>
        public bool UpdateCrewRole(object role, decimal id, decimal prid)
        {
            using (new Tracer("CrewGateway-UpdateCrewRole"))
            {
                // The role object is bound as given under @ROLE, not passed through GetFieldValue.
                return database.CreateCommand(GatewayQueriesResource.UpdateCrewRoleQuery).AddParameter("@ROLE", SqlDbType.Decimal, role)
                .AddParameter("@ID", SqlDbType.Decimal, id)
                .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery() > 0;
            }
        }


        /// <summary>
        /// Delete Multiple Crew Roles
        /// </summary>
        /// <param name="id"></param>
        /// <param name="prid"></param>
        /// <returns></returns>
        public bool DeleteMultipleCrewRole(decimal id, decimal prid)
        {
            using (new Tracer("CrewGateway-DeleteCrewRoleForMultiple"))
            {
                // Deletes role rows matched by crew id and prid; true when at least one was
                // removed, so a crew member with no matching role rows gives false.
                return database.CreateCommand(GatewayQueriesResource.DeleteCrewRoleQueryForMultiple)
                .AddParameter("@CREW_ID", SqlDbType.Decimal, id)
                .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Inserts the role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <param name="id">The id.</param>
        /// <param name="prid">The prid.</param>
        /// <returns></returns>
        public bool InsertCrewRole(object role, decimal id, decimal prid)
        {
            using (new Tracer("CrewGateway-InsertCrewRole"))
            {
                int rowId = -1;

                // Writes to PR_CREW with the same identity-insert bracket and key scheme as the
                // two level inserts.
                database.CreateCommand("Set Identity_Insert PR_CREW On").AsNonQuery();
                int ret1;
                try
                {
                    rowId = database.CreateCommand("Select CASE WHEN (Max(SQL_PR_CREW_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PR_CREW_ID) + 1 END From PR_CREW").AsScalar<Int32>();

                    // The role is bound as Decimal together with the computed key, the crew row id
                    // and the prid; the row count is checked after the finally block.
                    ret1 = database.CreateCommand(GatewayQueriesResource.InsertCrewRoleQuery).AddParameter("@SQL_PR_CREW_ID", SqlDbType.Int, rowId)
                    .AddParameter("@ROLE", SqlDbType.Decimal, role)
                    .AddParameter("@ID", SqlDbType.Decimal, id)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery();
                }
                finally
                {
                    database.CreateCommand("Set Identity_Insert PR_CREW Off").AsNonQuery();
                }

                return ret1 > 0;
            }
        }

        /// <summary>
        /// Insert Multiple Crew Role
        /// </summary>
        /// <param name="role"></param>
        /// <param name="id"></param>
        /// <param name="prid"></param>
        /// <returns></returns>
        public bool InsertMultipleCrewRole(object role, decimal id, decimal prid)
        {
            using (new Tracer("CrewGateway-InsertMultipleCrewRole"))
            {
                int rowId = -1;

                // Works on PR_CREW_ROLES and its own key column SQL_PR_CREW_ROLES_ID, so these
                // keys are counted separately from the PR_CREW inserts.
                database.CreateCommand("Set Identity_Insert PR_CREW_ROLES On").AsNonQuery();
                int ret1;
                try
                {
                    // Empty table gives 1; if the highest existing SQL_PR_CREW_ROLES_ID is 4, the
                    // new row gets 5.
                    rowId = database.CreateCommand("Select CASE WHEN (Max(SQL_PR_CREW_ROLES_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PR_CREW_ROLES_ID) + 1 END From PR_CREW_ROLES").AsScalar<Int32>();

                    // The crew member is passed as @CREW_ID here, where the PR_CREW inserts use
                    // @ID.
                    ret1 = database.CreateCommand(GatewayQueriesResource.InsertCrewRoleQueryForMultiple).AddParameter("@SQL_PR_CREW_ROLES_ID", SqlDbType.Int, rowId)
                    .AddParameter("@ROLE", SqlDbType.Decimal, role)
                    .AddParameter("@CREW_ID", SqlDbType.Decimal, id)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery();
                }
                finally
                {
                    // Identity insert is switched off on PR_CREW_ROLES, the same table it was
                    // switched on for, also when the insert throws.
                    database.CreateCommand("Set Identity_Insert PR_CREW_ROLES Off").AsNonQuery();
                }

                return ret1 > 0;
            }
        }

        /// <summary>
        /// Gets the field value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        private static object GetFieldValue(object field)
        {
            using (new Tracer("CrewGateway-GetFieldValue"))
            {
                // Maps null to DBNull.Value, which an ADO.NET parameter needs in order to send SQL
                // NULL; any other value is returned unchanged.
                return (field == null) ? DBNull.Value : (object)field;
            }
        }
    }
}
