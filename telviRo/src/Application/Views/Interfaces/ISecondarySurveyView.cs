/*
 * View contract that exposes sub-body-part adorners, resets the body figure and reacts when the
 * burn assessment type changes.
 */
namespace telviRo.Application.Views.Interfaces
{
   using System.Collections.Generic;

   using telviRo.Application.Views.Adorners;
   using telviRo.Framework;

   public interface ISecondarySurveyView : IView
   {
      List<IAdorner> SubBodyParts { get; }

      void OnBurnAssessmentTypeChanged(bool isTBSA);

      void ResetHumanBody();
   }
}
