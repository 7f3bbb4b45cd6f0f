/*
 * Burn severity levels; None is the zero default value.
 */
namespace telviRo.Application.ViewModels
{
   public enum BurnDegree
   {
      None,
      First,
      Second,
      Third,
   }
}
