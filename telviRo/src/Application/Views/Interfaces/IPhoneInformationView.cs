namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Patient phone information window.
   /// </summary>
   public interface IPhoneInformationView : IView
   {
   }
}
