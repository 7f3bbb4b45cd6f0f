namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Patient email information window.
   /// </summary>
   public interface IEmailInformationView : IView
   {
   }
}
