/*
 * Declares lookup reads that return LookupValue, FilteredLookupValue or MultiSelectionTable
 * sequences. Each read works either by lookup type, optionally with a dynamic criteria object, or
 * from a query string, optionally with named dynamic input parameters.
 */
using telviRo.Domain;
using System.Collections.Generic;
namespace telviRo.Application.Services.Interfaces
{
    public interface ILookupService
    {
        IEnumerable<LookupValue> GetLookupFor(string lookupType);
        IEnumerable<FilteredLookupValue> GetFilteredLookupFor(string lookupType);
        IEnumerable<LookupValue> GetFilteredLookupForOtherRefRec(string lookupType);
        /// <summary>
        /// This overload returns plain LookupValue items, while the one-argument form returns
        /// FilteredLookupValue.
        /// </summary>
        IEnumerable<LookupValue> GetFilteredLookupFor(string lookupType, dynamic criteria);
        IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery);
        IEnumerable<MultiSelectionTable> GetTableFromQuery(string lookupQuery);
        IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery, Dictionary<string, dynamic> inputParameters);
        IEnumerable<MultiSelectionTable> GetPertinentTableFromQuery(string lookupQuery);
    }
}
