/*
 * Holds the list state of an enzymes labs screen: a DataView of lab rows, the selected row, and
 * commands for new, open, delete and double-click. Only the data view and the selected row notify
 * bindings when replaced, here with literal property names; the commands are stored without
 * notification.
 */
using System.Data;
using System.Windows.Input;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class PatientChartLabsEnzymesViewModel : BaseViewModel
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
                // The literal must stay equal to the property name; renaming the property without
                // it stops bound controls refreshing.
                RaisePropertyChanged("CollectionLabs");
            }
        }

        /// <summary>
        /// Null until assigned; each assignment notifies even if the same row is set again.
        /// </summary>
        public DataRowView SelectedPatientChartEnzymes
        {
            get
            {
                return selectedPatientChartEnzymes;
            }
            set
            {
                selectedPatientChartEnzymes = value;
                RaisePropertyChanged("SelectedPatientChartEnzymes");
            }
        }
       
        public ICommand MouseDoubleClickCommand
        {
            get { return this.mouseDoubleClickCommand; }
            set { this.mouseDoubleClickCommand = value; }
        }


        /// <summary>
        /// Like the other commands, a later assignment is invisible to an existing binding because
        /// nothing is notified.
        /// </summary>
        public ICommand DeletePatientChartLabsCommand
        {
            get { return deletePatientChartLabsCommand; }
            set { deletePatientChartLabsCommand = value; }
        }

        #endregion

        #region Member Variables

        private ICommand newPatientChartLabsCommand;
        private ICommand openPatientChartLabsCommand;
        private DataView collectionLabs;
        private DataRowView selectedPatientChartEnzymes;
        private ICommand deletePatientChartLabsCommand;
        private ICommand mouseDoubleClickCommand;

        #endregion

    }
}
