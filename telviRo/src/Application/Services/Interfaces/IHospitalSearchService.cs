namespace telviRo.Application.Services.Interfaces
{
    /// <summary>
    /// Service of the hospital search; the search itself reads its lists through ILookupService.
    /// </summary>
    public interface IHospitalSearchService
    {
    }
}
