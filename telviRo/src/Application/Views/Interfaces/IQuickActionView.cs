namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Application.ViewModels;
   using telviRo.Framework;

   /// <summary>
   /// Layer between the QuickActionViewModel and the QuickActionView.
   /// </summary>
   public interface IQuickActionView : IView
   {
      /// <summary>
      /// Updates the view.
      /// </summary>
      /// <param name="model">The viewmodel.</param>
      void UpdateView(QuickActionViewModel model);
   }
}
