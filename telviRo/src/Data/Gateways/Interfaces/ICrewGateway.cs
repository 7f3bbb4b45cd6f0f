using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Data access for crew members, their certificates and the crew slots on the main chart
    /// record.
    /// </summary>
    public interface ICrewGateway
    {
        LookupValue[] GetCrewRole();
        LookupValue[] GetAllUsers();

        /// <summary>
        /// Loads one crew member's certificate details by crew id.
        /// </summary>
        Crew GetCrewCertificate(decimal crewId);

        Crew GetSelectedCrewUser( decimal prid );

        /// <summary>
        /// Every crew member attached to one chart.
        /// </summary>
        Crew[] GetCrew(decimal prid);
        //Update given value to Crewcertificate table
        bool UpdateCrewLevelState(string crewLevel, string levelState, decimal id, decimal prid);
        //Update given value to Crewcertificate table
        bool UpdateCrewLevel(string level, decimal id, decimal prid);
        //Update given value to Crewcertificate table
        bool UpdateCrewRole(object role, decimal id, decimal prid);
        //Insert given value to Crewcertificate table
        bool InsertCrewLevelState(string crewLevel, decimal id, string levelState, decimal prid);
        //Insert given value to Crewcertificate table
        bool InsertCrewLevel(string level, decimal id, decimal prid);
        //Insert given value to Crewcertificate table
        bool InsertCrewRole(object role, decimal id, decimal prid);
        //Insert given value to Crewcertificate table
        bool InsertMultipleCrewRole(object role, decimal id, decimal prid);

        //Delete  given value from Crewcertificate table
        bool DeleteMultipleCrewRole(decimal id, decimal prid);

        //Delete  given value from Crew table
        bool DeleteCrew(decimal id, decimal prid);

        //Update given value to prCrew1 in PRMain table
        bool UpdatePrMainCrew1(object crew1, decimal prid);
        //Update given value to prCrew2 in PRMain table
        bool UpdatePrMainCrew2(object crew2, decimal prid);
        //Update given value to prCrew3 in PRMain table
        bool UpdatePrMainCrew3(object crew3, decimal prid);
        //Update given value to prCrew4 in PRMain table
        bool UpdatePrMainCrew4(object crew4, decimal prid);
        //Update given value to prCrewOther in PRMain table
        bool UpdatePrMainCrewOther(object crewOther, decimal prid);        
    }
}
