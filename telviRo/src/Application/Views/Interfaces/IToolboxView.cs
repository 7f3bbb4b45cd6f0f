namespace telviRo.Application.Views.Interfaces
{
   using System.Windows;
   using telviRo.Framework;

   /// <summary>
   /// Toolbox view interface.
   /// Layer between the viewmodel and view.
   /// </summary>
   public interface IToolboxView : IView
   {
      /// <summary>
      /// Loads the HTML value.
      /// </summary>
      /// <param name="htmlValue">The HTML value.</param>
      void LoadHtmlValue(string htmlValue);
   }
}
