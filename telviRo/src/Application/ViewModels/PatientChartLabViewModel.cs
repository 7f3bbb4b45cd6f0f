/*
 * Holds four commands for a patient chart lab screen: save, cancel, and two calculations whose
 * behaviour comes from whoever assigns them. None of the properties raise change notifications,
 * and the constructor only passes the view to the base.
 */
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class PatientChartLabViewModel : BaseViewModel<IPatientChartLabView>
    {
        #region Constructor...
        
        public PatientChartLabViewModel(IPatientChartLabView view)
            : base(view)
        {
           
        }
        #endregion

        #region Properties

        public ICommand SaveCommand
        {
            get
            {
                return this.saveCommand;
            }
            set
            {
                this.saveCommand = value;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return this.cancelCommand;
            }
            set
            {
                this.cancelCommand = value;
            }
        }

        /// <summary>
        /// The property and its backing field differ in case (Hco3 and HCO3); bindings must use the
        /// property's spelling.
        /// </summary>
        public ICommand CalculateHco3Command
        {
            get
            {
                return this.calculateHCO3Command;
            }
            set
            {
                this.calculateHCO3Command = value;
            }
        }

        public ICommand CalculateBECommand
        { 
            get
            {
                return this.calculateBECommand;
            }
            set
            {
                this.calculateBECommand = value;
            }
        
        }
   

        #endregion

        #region Member Variables

        /// <summary>
        /// The backing fields sit after the properties; all four start null until assigned.
        /// </summary>
        private ICommand saveCommand;
        private ICommand cancelCommand;
        private ICommand calculateHCO3Command;
        private ICommand calculateBECommand;
        #endregion
    }
}
