namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// EKG import attachment window, which lists the monitor reports attached to a chart.
   /// </summary>
   public interface IEkgImportAttachmentView : IView
   {
   }
}
