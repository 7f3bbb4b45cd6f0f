namespace telviRo.Application.ViewModels
{
   using System;
   using telviRo.Application.Views.Adorners;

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
