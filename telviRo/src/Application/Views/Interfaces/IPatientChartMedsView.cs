namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Medications given prior to arrival window.
   /// </summary>
   public interface IPatientChartMedsView : IView
   {
   }
}
