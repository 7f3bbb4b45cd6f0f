namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Neonatal details window.
   /// </summary>
   public interface IPatientNeonatalView : IView
   {
   }
}
