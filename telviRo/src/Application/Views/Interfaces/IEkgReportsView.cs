namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// EKG reports window, which lists the reports of one monitor case.
   /// </summary>
   public interface IEkgReportsView : IView
   {
   }
}
