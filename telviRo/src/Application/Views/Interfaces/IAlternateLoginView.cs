namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Alternate login window, where a second crew member signs in.
   /// </summary>
   public interface IAlternateLoginView : IView
   {
   }
}
