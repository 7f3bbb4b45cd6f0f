namespace telviRo.Application.ViewModels
{

   /// <summary>
   ///   Type of secondary Survey
   /// </summary>
   public enum SecondarySurveyVM
   {
      /// <summary>
      ///   Information
      /// </summary>
      Information,

      /// <summary>
      ///   BodyAssessment
      /// </summary>
      BodyAssessment,

      /// <summary>
      ///   Burn Assessment
      /// </summary>
      BurnAssessment
   }
}
