namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Patient details window.
   /// </summary>
   public interface IPatientDetailsView : IView
   {
   }
}
