/*
 * Implements IHospitalSearchService with only an empty parameterless constructor, and declares no
 * fields or other members.
 */
using telviRo.Domain;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;

namespace telviRo.Application.Services
{
    class HospitalSearchService : IHospitalSearchService
    {
        #region Constructor
        public HospitalSearchService()
        {
        }
        #endregion
    }
}
