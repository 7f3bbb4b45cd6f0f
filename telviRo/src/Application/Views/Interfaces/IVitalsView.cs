namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Vitals and procedures window of a chart.
   /// </summary>
   public interface IVitalsView : IView
   {
   }
}
