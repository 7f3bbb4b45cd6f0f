namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Splash window shown while the client starts.
   /// </summary>
   public interface ISplashView : IView
   {
   }
}
