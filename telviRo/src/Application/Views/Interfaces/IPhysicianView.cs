namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Patient physician window.
   /// </summary>
   public interface IPhysicianView : IView
   {
   }
}
