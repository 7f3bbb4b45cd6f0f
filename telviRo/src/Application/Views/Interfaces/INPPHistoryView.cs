namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// NPP history window.
   /// </summary>
   public interface INPPHistoryView : IView
   {
   }
}
