/*
 * Ties the maintenance view to the base view-model through its constructor and adds no state or
 * behaviour.
 */
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    public class IabpMaintenanceViewModel : BaseViewModel<IIabpMaintenanceView>
    {
        public IabpMaintenanceViewModel(IIabpMaintenanceView view)
            : base(view)
        {
            
        }
    }
}
