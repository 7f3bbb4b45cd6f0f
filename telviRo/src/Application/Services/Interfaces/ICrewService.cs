/*
 * Declares the crew operations for one patient record, identified throughout by the decimal prid.
 * It reads crew lists, certificates, roles and users, and inserts, updates or deletes crew levels,
 * level states and roles, each reporting success as a bool. It also exposes generic TableRow read,
 * save and delete methods keyed by table name and criteria.
 */
using System.Collections.ObjectModel;
using telviRo.Data.Repositories;
using telviRo.Domain;
using System.Collections.Generic;

namespace telviRo.Application.Services.Interfaces
{
    public interface ICrewService
    {
        TableRow Services { get; }
        TableRow DataPoints { get; }
        LookupValue[] GetCrewRole();
        LookupValue[] GetAllUsers();
        Crew GetCrewCertificate(decimal crewId);
        Crew GetSelectedCrewUser(decimal prid);
        /// <summary>
        /// Returns an ObservableCollection, so a bound list sees items added to or removed from it.
        /// </summary>
        ObservableCollection<Crew> GetCrew(decimal prid);

        bool UpdateCrewLevelState(string crewLevel, string levelState, decimal id, decimal prid);
        bool UpdateCrewLevel(string level, decimal id, decimal prid);
        bool UpdateCrewRole(object role, decimal id, decimal prid);

        bool DeleteMultipleCrewRole(decimal id, decimal prid);

        /// <summary>
        /// The parameter order differs from UpdateCrewLevelState: here id comes before levelState,
        /// so positional calls must not be copied between the two.
        /// </summary>
        bool InsertCrewLevelState(string crewLevel, decimal id, string levelState, decimal prid);
        bool InsertCrewLevel(string level, decimal id, decimal prid);
        bool InsertCrewRole(object role, decimal id, decimal prid);
        bool InsertMultipleCrewRole(object role, decimal id, decimal prid);

        bool DeleteCrew(decimal id, decimal prid);

        /// <summary>
        /// Each of the five PR main crew slots takes an untyped object value, so the compiler
        /// checks nothing about what is passed.
        /// </summary>
        bool UpdatePrMainCrew1(object crew1, decimal prid);
        bool UpdatePrMainCrew2(object crew2, decimal prid);
        bool UpdatePrMainCrew3(object crew3, decimal prid);
        bool UpdatePrMainCrew4(object crew4, decimal prid);
        bool UpdatePrMainCrewOther(object crewOther, decimal prid);

        TableRow GetTableRow(string tableName, Dictionary<string, dynamic> criteria);
        bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);

        /// <summary>
        /// Returns an int rather than the bool the other deletes return.
        /// </summary>
        int DeleteRow(TableRow tableRow, string tableName);
    }
}
