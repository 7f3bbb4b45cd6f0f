using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the pediatric trauma score window. The vitals row, its lookups and the save
    /// and cancel commands come through the base, where the controller puts them.
    /// </summary>
    public class PediatricTraumaScoreViewModel : BaseViewModel<IPediatricTraumaScoreView>
    {
        /// <summary>
        /// Initializes a new instance of the PediatricTraumaScoreViewModel class.
        /// </summary>
        /// <param name="view">IPediatricTraumaScoreView</param>
        public PediatricTraumaScoreViewModel(IPediatricTraumaScoreView view)
            : base(view)
        {
        }
    }
}
