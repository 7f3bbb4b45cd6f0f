using System;
using System.Collections.Generic;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Lookup lists for pick-lists, handed on to ILookupGateway, which caches them.
    /// </summary>
    internal class LookupService : ILookupService
    {
        private readonly ILookupGateway lookupGateway;

        public LookupService(ILookupGateway lookupGateway)
        {
            this.lookupGateway = lookupGateway;
        }

        public IEnumerable<LookupValue> GetLookupFor(string lookupType)
        {
            return this.lookupGateway.GetLookupFor(lookupType);
        }

        /// <summary>
        /// Each value carries its Criteria.
        /// </summary>
        public IEnumerable<FilteredLookupValue> GetFilteredLookupFor(string lookupType)
        {
            return this.lookupGateway.GetFilteredLookupFor(lookupType);
        }

        public IEnumerable<LookupValue> GetFilteredLookupForOtherRefRec(string lookupType)
        {
            return this.lookupGateway.GetFilteredLookupForOtherRefRec(lookupType);
        }

        /// <summary>
        /// Keeps the filtered lookup values whose Criteria equals the given criteria, compared as
        /// text so that a number read from a row matches the same number of another type. A null
        /// criteria keeps the values that have no Criteria.
        /// </summary>
        public IEnumerable<LookupValue> GetFilteredLookupFor(string lookupType, dynamic criteria)
        {
            string criteriaText = ((object)criteria).ToSafeString();
            return this.lookupGateway.GetFilteredLookupFor(lookupType)
                       .Where(l => l.Criteria.ToSafeString() == criteriaText)
                       .ToArray();
        }

        public IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery)
        {
            return this.lookupGateway.GetLookupFromQuery(lookupQuery);
        }

        public IEnumerable<MultiSelectionTable> GetTableFromQuery(string lookupQuery)
        {
            return this.lookupGateway.GetTableFromQuery(lookupQuery);
        }

        public IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery, Dictionary<string, dynamic> inputParameters)
        {
            return this.lookupGateway.GetLookupFromQuery(lookupQuery, inputParameters);
        }

        public IEnumerable<MultiSelectionTable> GetPertinentTableFromQuery(string lookupQuery)
        {
            return this.lookupGateway.GetPertinentTableFromQuery(lookupQuery);
        }
    }
}
