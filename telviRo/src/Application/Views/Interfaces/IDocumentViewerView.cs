namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Document viewer window, which shows the documents attached to a chart.
   /// </summary>
   public interface IDocumentViewerView : IView
   {
   }
}
