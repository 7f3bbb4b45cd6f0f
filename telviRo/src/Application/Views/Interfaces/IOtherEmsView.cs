namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Other EMS agencies on scene window.
   /// </summary>
   public interface IOtherEmsView : IView
   {
   }
}
