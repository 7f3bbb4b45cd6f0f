namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Blood product administered prior to arrival window.
   /// </summary>
   public interface IBloodProductPtaAdminView : IView
   {
   }
}
