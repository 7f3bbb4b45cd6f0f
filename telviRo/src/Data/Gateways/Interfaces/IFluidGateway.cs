/*
 * Returns fluid intake and output entries separately, both keyed by an optional cmdfacId.
 */
using System.Collections.Generic;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    public interface IFluidGateway
    {
        IEnumerable<Fluid> GetFluidsIntakeCollection(decimal? cmdfacId);

        IEnumerable<Fluid> GetFluidsOutputCollection(decimal? cmdfacId);
    }
}
