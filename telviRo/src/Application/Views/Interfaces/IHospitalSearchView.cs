namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Hospital (and EMS agency) search window.
   /// </summary>
   public interface IHospitalSearchView : IView
   {
   }
}
