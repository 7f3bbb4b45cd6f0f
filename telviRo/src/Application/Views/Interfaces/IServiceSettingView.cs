namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Service setting window, where the mobile server address is set.
   /// </summary>
   public interface IServiceSettingView : IView
   {
   }
}
