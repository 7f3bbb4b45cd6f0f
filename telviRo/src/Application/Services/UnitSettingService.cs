/*
 * Returns lookup arrays for users, units, bases, unit types and shifts straight from the gateway,
 * and reads single rows of any table through DataContext.Current.
 */
using System.Collections.Generic;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    internal class UnitSettingService : IUnitSettingService
    {
        private readonly IUnitSettingsGateway unitSettingsGateway;

        public UnitSettingService(IUserService userService, IUnitSettingsGateway unitSettingsGateway)
        {
            this.unitSettingsGateway = unitSettingsGateway;
        }

        /// <summary>
        /// The gateway's array is returned directly; no new array is made in this method, and the
        /// other lookup getters work the same way.
        /// </summary>
        public LookupValue[] GetAllUsers()
        {
            return this.unitSettingsGateway.GetAllUsers();
        }

        public LookupValue[] GetAllUnits()
        {
            return this.unitSettingsGateway.GetAllUnits();
        }

        public LookupValue[] GetAllBases()
        {
            return this.unitSettingsGateway.GetAllBases();
        }

        public LookupValue[] GetAllUnitType()
        {
            return this.unitSettingsGateway.GetAllUnitTypes();
        }

        public LookupValue[] GetAllShifts()
        {
            return this.unitSettingsGateway.GetAllShifts();
        }

        /// <summary>
        /// Unlike the GetTableRow methods in the other services, a null dictionary is handled like
        /// an empty one, so it returns the table's first row instead of throwing. With criteria
        /// such as { UNITID: 3 }, it returns the first matching row. Either branch falls back to
        /// EmptyRow() when nothing is found. Which row comes first depends on the order the query
        /// returns, since no ordering is applied.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            if (criteria == null || criteria.Keys.Count == 0)
            {
                var query = DataContext.Current.Query(tableName).SelectAllColumns().AsRows();
                var row = query.FirstOrDefault();
                if (row != null)
                {
                    return row;
                }
                else
                {
                    return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
                }
            }

            var result = DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows();
            var rows = result.FirstOrDefault();
            if (rows != null)
            {
                return rows;
            }
            else
            {
                return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
            }
        }
    }
}
