namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Data validation summary window, which lists the chart fields that fail validation.
   /// </summary>
   public interface IDataValidationSummaryView : IView
   {
   }
}
