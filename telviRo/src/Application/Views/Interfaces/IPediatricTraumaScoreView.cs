namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Pediatric trauma score window.
   /// </summary>
   public interface IPediatricTraumaScoreView : IView
   {
   }
}
