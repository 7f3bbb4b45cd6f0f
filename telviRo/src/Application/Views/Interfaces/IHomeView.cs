namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Home window: patient records, new chart, toolbox and the unit's menus.
   /// </summary>
   public interface IHomeView : IView
   {
   }
}
