namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Chart times window.
   /// </summary>
   public interface ITimesView : IView
   {
   }
}
