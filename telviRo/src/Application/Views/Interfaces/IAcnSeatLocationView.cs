namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// ACN seat location window of an automated collision notification.
   /// </summary>
   public interface IAcnSeatLocationView : IView
   {
   }
}
