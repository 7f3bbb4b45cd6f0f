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
      Infant
   }
}
