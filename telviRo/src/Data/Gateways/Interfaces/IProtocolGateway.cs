using System.Collections.Generic;
using System.Data;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Reads protocols and the buttons that open them.
    /// </summary>
    public interface IProtocolGateway
    {
        DataTable ProtocolButtons { get; }

        DataTable Protocols { get; }
        /// <summary>
        /// Takes query text and returns values grouped for filtering.
        /// </summary>
        IEnumerable<Domain.FilteredLookupValue> GetFilteredLookupFor(string query);
    }
}
