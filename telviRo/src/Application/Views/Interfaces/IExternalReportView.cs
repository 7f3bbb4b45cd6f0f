namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// External report window, where reports from other agencies are recorded.
   /// </summary>
   public interface IExternalReportView : IView
   {
   }
}
