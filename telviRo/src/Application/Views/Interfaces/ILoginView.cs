namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Login window.
   /// </summary>
   public interface ILoginView : IView
   {
   }
}
