namespace telviRo.Application.ViewModels
{
   /// <summary>
   /// HumanBodyType
   /// </summary>
   public enum HumanBodyType
   {
      /// <summary>
      /// Man Type
      /// </summary>
      Man,
      /// <summary>
      /// Female Type
      /// </summary>
      Female,
      /// <summary>
      /// Boy Type
      /// </summary>
      Boy,
      /// <summary>
      /// Infant Type
      /// </summary>
      Infant,
      /// <summary>
      /// Male Type
      /// </summary>
      Male,
      /// <summary>
      /// Burn area chart for ages under one year
      /// </summary>
      Age00M,
      /// <summary>
      /// Burn area chart for ages one to five years
      /// </summary>
      Age01M,
      /// <summary>
      /// Burn area chart for ages five to ten years
      /// </summary>
      Age05M,
      /// <summary>
      /// Burn area chart for ages ten years and over
      /// </summary>
      Age10M
   }
}
