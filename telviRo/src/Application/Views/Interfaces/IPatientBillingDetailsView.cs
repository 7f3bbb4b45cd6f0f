namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Patient billing details window.
   /// </summary>
   public interface IPatientBillingDetailsView : IView
   {
   }
}
