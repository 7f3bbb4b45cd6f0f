namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Patient chart labs window.
   /// </summary>
   public interface IPatientChartLabView : IView
   {
   }
}
