namespace telviRo.Application.Views.Adorners
{
   /// <summary>
   /// Defines size of eraser tool.
   /// </summary>
   public enum EraserSize
   {
      /// <summary>
      /// No size.
      /// </summary>
      None = 0,

      /// <summary>
      /// Small size by default = 5 (Width and Height)
      /// </summary>
      Small = 5,

      /// <summary>
      /// Medium size by default = 10 (Width and Height)
      /// </summary>
      Medium = 10,

      /// <summary>
      /// Large size by default = 15 (Width and Height)
      /// </summary>
      Large = 15,

      /// <summary>
      /// Extra large size by default = 20 (Width and Height)
      /// </summary>
      ExtraLarge = 20
   }
}
