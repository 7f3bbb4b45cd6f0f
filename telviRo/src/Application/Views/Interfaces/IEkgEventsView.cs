namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// EKG events window, which lists the events of one monitor case.
   /// </summary>
   public interface IEkgEventsView : IView
   {
   }
}
