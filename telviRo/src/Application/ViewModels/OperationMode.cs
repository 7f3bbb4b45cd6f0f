/*
 * Interaction tool modes from Pan to FreeShape; None is the zero default.
 */
namespace telviRo.Application.ViewModels
{
   public enum OperationMode
   {
      None,
      Pan,
      Annotate,
      Burn,
      Select,
      Pencil,
      Fill,
      Eraser,
      ColorPicker,
      Text,
      BurnPencil,
      BurnEraser,
      FreeLine,
      FreeShape
   }
}
