namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// ACN delta force (change in velocity) window of an automated collision notification.
   /// </summary>
   public interface IAcnDeltaForceView : IView
   {
   }
}
