using telviRo.Application.Services.Interfaces;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Placeholder implementation of IHospitalSearchService with no members of its own.
    /// </summary>
    class HospitalSearchService : IHospitalSearchService
    {
        #region Constructor
        public HospitalSearchService()
        {
        }
        #endregion
    }
}
