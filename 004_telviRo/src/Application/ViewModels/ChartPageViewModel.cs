using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the page shown in a chart; the page's rows and lookups come through the base
    /// Tables and Lookups.
    /// </summary>
    public class ChartPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the ChartPageViewModel class.
        /// </summary>
        public ChartPageViewModel()
        {
        }
    }
}
