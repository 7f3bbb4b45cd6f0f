namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Medication search window.
   /// </summary>
   public interface IMedicationSearchView : IView
   {
   }
}
