namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// IABP maintenance window of the critical care procedure.
   /// </summary>
   public interface IIabpMaintenanceView : IView
   {
   }
}
