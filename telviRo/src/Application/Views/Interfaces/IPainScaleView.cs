namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Pain scale window, opened from the vitals.
   /// </summary>
   public interface IPainScaleView : IView
   {
   }
}
