/*
 * Exposes save and cancel commands for the PTA IV chart view, whose IPatientChartIVView instance
 * is handed to the base view model on construction.
 */
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    public class PatientChartPtaIVViewModel : BaseViewModel<IPatientChartIVView>
    {
        /// <summary>
        /// save command
        /// </summary>
        private ICommand saveCommand;
        /// <summary>
        /// Setting this raises no property-changed notification, so the command should be assigned
        /// before the view binds to it.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return saveCommand; }
            set
            {
                saveCommand = value;
            }
        }

        /// <summary>
        /// cancel command
        /// </summary>
        private ICommand cancelCommand;
        /// <summary>
        /// Like SaveCommand, this is set without change notification.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return cancelCommand; }
            set
            {
                cancelCommand = value;
            }
        }

        /// <summary>
        /// constructor for assigning view
        /// </summary>
        /// <param name="view"></param>
        public PatientChartPtaIVViewModel(IPatientChartIVView view) 
            : base(view)
        {
           
        }
    }
}
