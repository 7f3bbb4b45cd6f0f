namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Past medical history, medications and allergies search window.
   /// </summary>
   public interface IPMHXMedsAllergySearchView : IView
   {
   }
}
