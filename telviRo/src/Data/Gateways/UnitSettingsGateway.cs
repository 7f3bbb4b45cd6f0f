/*
 * Loads the lookup lists for unit settings (units, users, bases, unit types and shifts) as
 * LookupValue pairs, each read by a query from LookupQueriesResource. Every method runs its query
 * inside a Tracer using block and calls ToArray before leaving it, so the rows are read before the
 * tracer is disposed. Display comes from column 0 and Value from column 1, kept as object so each
 * list can carry whatever key type its table uses. The class keeps no state besides the injected
 * IDatabase.
 */
using System.Data;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Data.Gateways
{
    class UnitSettingsGateway : IUnitSettingsGateway
    {
        /// <summary>
        /// Query text for units whose HIDDEN flag is null or anything other than 1, ordered by
        /// UNIT_LOCAL_ID; it selects the id before the local id.
        /// </summary>
        const string GetAllUnitsQuery = @"Select 
                                                 UNIT_ID,
                                                 UNIT_LOCAL_ID
                                          From 
                                                UNITS
                                          Where 
                                                (HIDDEN IS NULL OR HIDDEN !=1)
                                          Order by
                                                UNIT_LOCAL_ID";

        /// <summary>
        /// Same hidden-row filter applied to BASES, ordered by NAME.
        /// </summary>
        const string GetAllBasesQuery = @"Select 
                                                 ID,
                                                 NAME
                                          From 
                                                BASES
                                          Where 
                                               (HIDDEN IS NULL OR HIDDEN !=1)
                                          Order by
                                                NAME";

        /// <summary>
        /// Unit types are filtered on CHARTABLE = 1 rather than on a hidden flag.
        /// </summary>
        const string GetAllUnitTypesQuery = @"Select 
                                                 ID,
                                                 NAME
                                          From 
                                                TB_UNIT_STAFFING
                                          Where 
                                                CHARTABLE =1
                                          Order by
                                                NAME";

        /// <summary>
        /// Shifts use the same HIDDEN filter as units and bases.
        /// </summary>
        const string GetAllShiftsQuery = @"Select 
                                                 ID,
                                                 NAME
                                          From 
                                                TB_PRSHIFT
                                          Where 
                                                (HIDDEN IS NULL OR HIDDEN !=1)
                                          Order by
                                                NAME";

        /// <summary>
        /// Stored without a check, so a null database only fails when a method first creates a
        /// command.
        /// </summary>
        private readonly IDatabase database;

        public UnitSettingsGateway(IDatabase database)
        {
            this.database = database;  
        }


        /// <summary>
        /// Reads column 0 as the display text; with no rows the result is an empty array rather
        /// than null, since ToArray returns an array.
        /// </summary>
        public LookupValue[] GetAllUnits()
        {
            using (var tracer = new Tracer("UnitSettingsGateway-GetAllUsers"))
            {
                return database.CreateCommand(LookupQueriesResource.UNITS)
                        .AsResult(p => new LookupValue { Display = p.GetValue<string>(0), Value = p.GetValue<object>(1) })
                        .ToArray();
            }
        }

        public LookupValue[] GetAllUsers()
        {
            using (var tracer = new Tracer("UnitSettingsGateway-GetAllUsers"))
            {
                return database.CreateCommand(LookupQueriesResource.USERS)
                         .AsResult(p => new LookupValue { Display = p.GetValue<string>(0), Value = p.GetValue<object>(1) })
                         .ToArray();
            }
        }

        public LookupValue[] GetAllBases()
        {
            using (var tracer = new Tracer("UnitSettingsGateway-GetAllBases"))
            {
                return database.CreateCommand(LookupQueriesResource.BASES)
                         .AsResult(p => new LookupValue { Display = p.GetValue<string>(0), Value = p.GetValue<object>(1) })
                         .ToArray();
            }
        }

        public LookupValue[] GetAllUnitTypes()
        {
            using (var tracer = new Tracer("UnitSettingsGateway-GetAllUnitTypes"))
            {
                return database.CreateCommand(LookupQueriesResource.UNITTYPES)
                        .AsResult(p => new LookupValue { Display = p.GetValue<string>(0), Value = p.GetValue<object>(1) })
                        .ToArray();
            }
        }

        public LookupValue[] GetAllShifts()
        {
            using (var tracer = new Tracer("UnitSettingsGateway-GetAllShifts"))
            {
                return database.CreateCommand(LookupQueriesResource.SHIFTS)
                         .AsResult(p => new LookupValue { Display = p.GetValue<string>(0), Value = p.GetValue<object>(1) })
                         .ToArray();
            }
        }
    }
}
