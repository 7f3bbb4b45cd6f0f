/*
 * Serves crew data for a record identified by prid, partly by forwarding calls to an injected crew
 * gateway and partly by querying tables directly through DataContext.Current. The gateway-backed
 * methods return the gateway's answer unchanged, except GetCrew, which copies the result into a
 * new ObservableCollection. The table members build fluent queries: Services and DataPoints read a
 * first row, GetTableRow reads one row by column criteria, SaveTableRow picks insert or update
 * from the row's key column, and DeleteRow removes a given row. The only state is the gateway set
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using telviRo.Domain;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using System.Collections.ObjectModel;
using telviRo.Data.Repositories;

namespace telviRo.Application.Services
{
    public class CrewService : ICrewService
    {
        /// <summary>
        /// The crew gateway.
        /// </summary>
        private ICrewGateway crewGateway;

        /// <summary>
        /// Initializes a new instance of the <see cref="CrewService"/> class.
        /// </summary>
        /// <param name="crewGateway">
        /// The crew gateway.
        /// </param>
        public CrewService(ICrewGateway crewGateway)
        {
            // There is no null check here, so a null gateway only shows up as a
            // NullReferenceException when a delegating method is first called.
            this.crewGateway = crewGateway;
        }


        /// <summary>
        /// The four numbered crew slots and the other slot each have their own gateway call; each
        /// takes the crew value as object and returns the gateway's bool unchanged.
        /// </summary>
        public bool UpdatePrMainCrew1(object crew1, decimal prid)
        {
            return this.crewGateway.UpdatePrMainCrew1(crew1, prid);
        }

        public bool UpdatePrMainCrew2(object crew2, decimal prid)
        {
            return this.crewGateway.UpdatePrMainCrew2(crew2, prid);
        }

        public bool UpdatePrMainCrew3(object crew3, decimal prid)
        {
            return this.crewGateway.UpdatePrMainCrew3(crew3, prid);
        }

        public bool UpdatePrMainCrew4(object crew4, decimal prid)
        {
            return this.crewGateway.UpdatePrMainCrew4(crew4, prid);
        }

        public bool UpdatePrMainCrewOther(object crewOther, decimal prid)
        {
            return this.crewGateway.UpdatePrMainCrewOther(crewOther, prid);
        }

        public LookupValue[] GetCrewRole()
        {
            return this.crewGateway.GetCrewRole();
        }

        public LookupValue[] GetAllUsers()
        {
            return this.crewGateway.GetAllUsers();
        }

        public Crew GetCrewCertificate(decimal crewId)
        {
            return this.crewGateway.GetCrewCertificate(crewId);
        }

        public Crew GetSelectedCrewUser(decimal prid)
        {
            return this.crewGateway.GetSelectedCrewUser(prid);
        }


        public ObservableCollection<Crew> GetCrew(decimal prid)
        {
            // ToList reads the gateway's sequence once, and each call builds a new collection, so
            // adding or removing items in one returned collection does not affect another.
            return new ObservableCollection<Crew>(this.crewGateway.GetCrew(prid).ToList());
        }

        /// <summary>
        /// Argument order differs from InsertCrewLevelState: here levelState comes before id, there
        /// id comes before levelState, so callers moving between the two must reorder their
        /// arguments.
        /// </summary>
        public bool UpdateCrewLevelState(string crewLevel, string levelState, decimal id, decimal prid)
        {
            return this.crewGateway.UpdateCrewLevelState(crewLevel, levelState, id, prid);
        }

        public bool InsertCrewLevelState(string crewLevel, decimal id, string levelState, decimal prid)
        {
            return this.crewGateway.InsertCrewLevelState(crewLevel, id, levelState, prid);
        }

        public bool DeleteCrew(decimal id, decimal prid)
        {
            return this.crewGateway.DeleteCrew(id, prid);
        }

        public bool UpdateCrewLevel(string level, decimal id, decimal prid)
        {
            return this.crewGateway.UpdateCrewLevel(level, id, prid);
        }
        public bool InsertCrewLevel(string level, decimal id, decimal prid)
        {
            return this.crewGateway.InsertCrewLevel(level, id, prid);
        }
        public bool UpdateCrewRole(object role, decimal id, decimal prid)
        {
            return this.crewGateway.UpdateCrewRole(role, id, prid);
        }
        public bool InsertCrewRole(object role, decimal id, decimal prid)
        {
            return this.crewGateway.InsertCrewRole(role, id, prid);
        }


        public bool DeleteMultipleCrewRole(decimal id, decimal prid)
        {
            return this.crewGateway.DeleteMultipleCrewRole(id, prid);
        }

        public bool InsertMultipleCrewRole(object role, decimal id, decimal prid)
        {
            return this.crewGateway.InsertMultipleCrewRole(role, id, prid);
        }

        public TableRow Services
        {
            get
            {
                TableRow result = null;
                // Reads the SERVICES table with no filter and keeps only the first row
                // FirstOrDefault gives; the query runs again on every get.
                result = DataContext.Current.Query(TableStringDeclarations.SERVICES)
                .SelectAllColumns().AsRows().FirstOrDefault();
                // When the table yields nothing, the getter returns EmptyRow() for the same table
                // instead of the null from FirstOrDefault.
                if (result == null)
                {
                    return DataContext.Current.Query(TableStringDeclarations.SERVICES)
                    .SelectAllColumns()
                    .EmptyRow();
                }

                return result;
            }
        }

        public TableRow DataPoints
        {
            get
            {
                TableRow result = null;
                // Same first-row-or-EmptyRow pattern as Services, against TB_DATAPOINTS.
                result = DataContext.Current.Query(TableStringDeclarations.TB_DATAPOINTS)
                .SelectAllColumns().AsRows().FirstOrDefault();
                if (result == null)
                {
                    return DataContext.Current.Query(TableStringDeclarations.TB_DATAPOINTS)
                    .SelectAllColumns()
                    .EmptyRow();
                }

                return result;
            }
        }


        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow result;
            // An empty criteria dictionary drops the Where clause, so the first row of the whole
            // table comes back, and a null dictionary throws on Keys. There is no EmptyRow
            // fallback here, so a miss returns null.
            if (criteria.Keys.Count > 0)
            {
                result = DataContext.Current.Query(tableName)
                   .SelectAllColumns()
                   .Where(criteria)
                   .AsRows().FirstOrDefault();
            }
            else
            {
                result = DataContext.Current.Query(tableName)
                  .SelectAllColumns()
                  .AsRows().FirstOrDefault();
            }
            return result;

        }

        public bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            int rowsAffected;
            // The key column name is upper-cased both to read the value and as the Where key. A
            // null key value marks a new row: with criteriaColumn "prid" and PRID null the row is
            // inserted, and with PRID 42 an update runs where PRID equals 42.
            if (tableRow.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                      .Insert(tableRow).AsNonQuery();
                }
                else
                {
                    // A non-empty identity column name is handed to the AsNonQuery overload that
                    // accepts it.
                    rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                       .Insert(tableRow).AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                    .Update(tableRow)
                    .Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), tableRow.Value(criteriaColumn.ToUpper()) } })
                    .AsNonQuery();
            }
            // An update whose key matches no row gives 0 and therefore false, as does an insert
            // that affects no row.
            return rowsAffected > 0;

        }

        /// <summary>
        /// Unlike SaveTableRow, this returns the raw affected-row count, so callers must test it
        /// themselves.
        /// </summary>
        public int DeleteRow(TableRow tableRow, string tableName)
        {
            return telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                         .Delete(tableRow)
                         .AsNonQuery();
        }



    }
}
