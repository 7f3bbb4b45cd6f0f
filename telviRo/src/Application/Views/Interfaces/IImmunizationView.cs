namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Patient immunization window.
   /// </summary>
   public interface IImmunizationView : IView
   {
   }
}
