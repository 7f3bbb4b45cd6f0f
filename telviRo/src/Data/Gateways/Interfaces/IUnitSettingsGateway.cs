using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Gateway class for the UnitSettings
    /// </summary>
    public interface IUnitSettingsGateway
    {
        //To get all the units in the ds_Unit table
        LookupValue[] GetAllUnits();

        //To get all the users in the ds_User table
        LookupValue[] GetAllUsers();

        //To get all the bases in the ds_Base table
        LookupValue[] GetAllBases();

        //To get all the unit types
        LookupValue[] GetAllUnitTypes();

        //To get All the Shifts in Ds_shift table
        LookupValue[] GetAllShifts();
    }
}
