/*
 * Postal code formats for validation; None is the zero default.
 */
namespace telviRo.Application.Views.ValidationRules
{
   public enum ZipCodeType
   {
      None,
      Usa,
      Canada
   }
}
