namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Quick action history window, which lists the quick actions taken on a chart.
   /// </summary>
   public interface IQuickActionHistory : IView
   {
   }
}
