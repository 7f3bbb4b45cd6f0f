/*
 * Reacts to a procedures view model change by storing the selected procedure's name, or an empty
 * string when none is selected, in a field and switching the model's current view model to match.
 */
using System.ComponentModel;
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Controllers
{
	public partial class VitalController : BaseController<VitalsViewModel, IVitalsView>
	{
		void OnProcedureChanged( object source, PropertyChangedEventArgs args )
		{
			ProceduresViewModel viewModel = this.ViewModels[ ViewModelsResource.Procedures ] as ProceduresViewModel;

			// The as-cast gives null when the entry isn't a ProceduresViewModel, and the handler
			// then changes nothing.
			if( viewModel != null )
			{
				if( viewModel.SelectedProcedure != null )
				{
					selectedProcedureName = viewModel.SelectedProcedure.Value.ToString();
				}
				else
				{
					selectedProcedureName = string.Empty;
				}

				this.Model.CurrentViewModel = GetSelectedProcedureViewModel( selectedProcedureName );
			}
		}
	}
}
