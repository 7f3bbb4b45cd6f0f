namespace telviRo.Application.Views.Adorners
{
   /// <summary>
   /// Defines text annotation modes.
   /// </summary>
   public enum TextOperationMode
   {
      /// <summary>
      /// None
      /// </summary>
      None,

      /// <summary>
      /// Text Selector
      /// </summary>
      Select,

      /// <summary>
      /// Text Editor
      /// </summary>
      Edit,

      /// <summary>
      /// Text Eraser
      /// </summary>
      Delete,

      /// <summary>
      /// Text Mover
      /// </summary>
      Move
   }
}
