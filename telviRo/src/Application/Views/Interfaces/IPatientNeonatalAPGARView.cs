namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Neonatal APGAR score window.
   /// </summary>
   public interface IPatientNeonatalAPGARView : IView
   {
   }
}
