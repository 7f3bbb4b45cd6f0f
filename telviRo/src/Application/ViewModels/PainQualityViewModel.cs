using telviRo.Application.Views.Interfaces;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Model for PainQuality
    /// </summary>
    public class PainQualityViewModel : BaseViewModel<IPainQualityView>
    {

        /// <summary>
        /// Constructor for Pain Quality view Model
        /// </summary>
        /// <param name="view"></param>
        public PainQualityViewModel(IPainQualityView view)
            : base(view)
        {
        }
    }
}
