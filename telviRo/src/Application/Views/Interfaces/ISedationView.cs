namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Sedation assessment window.
   /// </summary>
   public interface ISedationView : IView
   {
   }
}
