/*
 * Declares an empty view model that adds no members to BaseViewModel.
 */
namespace telviRo.Application.ViewModels
{
    public class ObstetricsViewModel : BaseViewModel
    {
    }
}
