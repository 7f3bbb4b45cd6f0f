namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// EKG cases window, which lists the cases read from the monitor.
   /// </summary>
   public interface IEkgCasesView : IView
   {
   }
}
