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
      BackRightAngle,

      /// <summary>
      /// Anterior
      /// </summary>
      Anterior,

      /// <summary>
      /// Posterior
      /// </summary>
      Posterior,

      /// <summary>
      /// Full View
      /// </summary>
      FullView,

      /// <summary>
      /// Separate View
      /// </summary>
      SeparateView,

      /// <summary>
      /// Side
      /// </summary>
      Side,

      /// <summary>
      /// Back scaled1 3
      /// </summary>
      Back_scaled1_3,

      /// <summary>
      /// Front View
      /// </summary>
      FrontView,

      /// <summary>
      /// Back View
      /// </summary>
      BackView,

      /// <summary>
      /// Top View
      /// </summary>
      TopView,

      /// <summary>
      /// Bottom View
      /// </summary>
      BottomView,

      /// <summary>
      /// Left View
      /// </summary>
      LeftView,

      /// <summary>
      /// Right View
      /// </summary>
      RightView,

      /// <summary>
      /// Left Top View
      /// </summary>
      LeftTopView,

      /// <summary>
      /// Left Bottom View
      /// </summary>
      LeftBottomView,

      /// <summary>
      /// Right Top View
      /// </summary>
      RightTopView,

      /// <summary>
      /// Right Bottom View
      /// </summary>
      RightBottomView
   }
}
