namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Search window.
   /// </summary>
   public interface ISearchView : IView
   {
   }
}
