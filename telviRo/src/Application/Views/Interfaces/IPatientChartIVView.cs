namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// IV started prior to arrival window.
   /// </summary>
   public interface IPatientChartIVView : IView
   {
   }
}
