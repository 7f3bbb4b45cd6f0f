namespace telviRo.Application.Views.Interfaces
{
   using System.Windows.Controls;

   using telviRo.Framework;

   /// <summary>
   /// Print preview window of a chart.
   /// </summary>
   public interface IPrintPreviewView : IView
   {
      /// <summary>
      /// The browser that shows the chart's report.
      /// </summary>
      WebBrowser PreviewBrowser { get; }
   }
}
