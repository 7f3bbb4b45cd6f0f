/*
 * Holds the list state of a coagulation labs screen: a DataView of lab rows, the currently
 * selected row, and commands for new, open, delete and double-click. The data view and the
 * selection notify bindings when replaced, using names taken from StringDeclarations; the commands
 * are plain storage. With no constructor of its own it relies on the parameterless BaseViewModel.
 */
using System.Data;
using System.Windows.Input;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class PatientChartLabsCoagulationViewModel : BaseViewModel
    {

        #region Properties...

        public ICommand NewPatientChartLabsCommand
        {
            get { return this.newPatientChartLabsCommand; }
            set { this.newPatientChartLabsCommand = value; }
        }

        public ICommand OpenPatientChartLabsCommand
        {
            get { return this.openPatientChartLabsCommand; }
            set { this.openPatientChartLabsCommand = value; }
        }


        public DataView CollectionLabs
        {
            get
            {
                return collectionLabs;
            }
            set
            {
                collectionLabs = value;
                // The constant must equal the property name exactly or bound controls will not
                // refresh when the view is replaced.
                this.RaisePropertyChanged(StringDeclarations.CollectionLabs);
            }
        }

        /// <summary>
        /// Starts null and is replaced, not edited, when the selection changes; the setter notifies
        /// on every assignment.
        /// </summary>
        public DataRowView SelectedPatientChartCoagulation
        {
            get 
            {
                return this.selectedPatientChartCoagulation;
            }
            set
            {
                this.selectedPatientChartCoagulation = value;
                RaisePropertyChanged(StringDeclarations.SelectedPatientChartCoagulation); 
            }
        }
       
        public ICommand MouseDoubleClickCommand
        {
            get { return this.mouseDoubleClickCommand; }
            set { this.mouseDoubleClickCommand = value; }
        }

        public ICommand DeletePatientChartLabsCommand
        {
            get { return this.deletePatientChartLabsCommand; }
            set { this.deletePatientChartLabsCommand = value; }
        }

        #endregion

        #region Member Variables

        private ICommand newPatientChartLabsCommand;
        private ICommand openPatientChartLabsCommand;
        private DataView collectionLabs;
        private DataRowView selectedPatientChartCoagulation;
        private ICommand deletePatientChartLabsCommand;
        private ICommand mouseDoubleClickCommand;

        #endregion

    }
}
