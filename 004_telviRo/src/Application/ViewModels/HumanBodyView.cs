namespace telviRo.Application.ViewModels
{
   /// <summary>
   /// Human Body View
   /// </summary>
   public enum HumanBodyView
   {
      /// <summary>
      ///  Front
      /// </summary>
      Front,

      /// <summary>
      ///  Back
      /// </summary>
      Back,

      /// <summary>
      ///  Top
      /// </summary>
      Top,

      /// <summary>
      ///  Bottom
      /// </summary>
      Bottom,

      /// <summary>
      ///  LeftSide
      /// </summary>
      LeftSide,

      /// <summary>
      ///  RightSide
      /// </summary>
      RightSide,

      /// <summary>
      ///  FrontLeftAngle
      /// </summary>
      FrontLeftAngle,

      /// <summary>
      ///  FrontRightAngle
      /// </summary>
      FrontRightAngle,

      /// <summary>
      ///  BackLeftAngle
      /// </summary>
      BackLeftAngle,

      /// <summary>
      ///  BackRightAngle
      /// </summary>
      BackRightAngle
   }
}
