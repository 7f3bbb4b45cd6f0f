namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Print preview window of a chart.
   /// </summary>
   public interface IPrintPreviewView : IView
   {
   }
}
