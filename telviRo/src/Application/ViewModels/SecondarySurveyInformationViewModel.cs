/*
 * Exposes two settable callbacks, one for a selected body-assessment value and one for a selected
 * annotation adorner, with no other state.
 */
using System;
using telviRo.Application.Views.Adorners;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// ViewModel for the SecondarySurveyInformation usercontrol
    /// </summary>
    public class SecondarySurveyInformationViewModel : BaseViewModel
    {
        public Action<FilteredLookupValue> OnBodyAssessmentSelection { get; set; }
        public Action<IAdorner> OnBodyPartAnnotationSelection { get; set; }
    }
}
