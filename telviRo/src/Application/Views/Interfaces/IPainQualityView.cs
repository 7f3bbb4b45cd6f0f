namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Pain quality window, opened from the pain assessment.
   /// </summary>
   public interface IPainQualityView : IView
   {
   }
}
