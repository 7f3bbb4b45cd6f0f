namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// ACN phone callback window of an automated collision notification.
   /// </summary>
   public interface IAcnPhoneCallbackView : IView
   {
   }
}
