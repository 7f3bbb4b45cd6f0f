namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Chart upload status window, which lists the charts being sent to the server.
   /// </summary>
   public interface IChartUploadStatusView : IView
   {
   }
}
