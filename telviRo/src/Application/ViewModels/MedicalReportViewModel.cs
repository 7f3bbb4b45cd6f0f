using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the medical report page of the toolbox; the report itself, made from the patient summary, is shown by the view.
    /// </summary>
    public class MedicalReportViewModel : ViewModel
    {
    }
}
