/*
 * Holds two observable lists, one of OtherPatientInfoImmunization and one of
 * OtherPatientInfoPhysician, with a selected item for each, an enabled flag and a
 * reason-visibility flag. Data properties store their value and pass their name to
 * RaisePropertyChanged. The eight command properties are plain get/set pairs filled in from
 * outside with the new, edit, delete and double-click behaviour. Nothing in the class connects a
 * selection to a command; any such link lives in the commands assigned.
 */
using telviRo.Domain;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    public class OtherPatientInfoViewModel : BaseViewModel
    {
        private ObservableCollection<OtherPatientInfoImmunization> patientDetails;
        private ObservableCollection<OtherPatientInfoPhysician> physicianDetails;
        private ICommand openEditImmunizationCommand;
        private ICommand deleteImmunizationCommand;
        private ICommand newImmunizationCommand;
        private ICommand openEditPhysicianCommand;
        private ICommand newPhysicianCommand;
        private ICommand deletePhysicianCommand;
        private OtherPatientInfoImmunization selectedImmunization;
        private OtherPatientInfoPhysician selectedPhysician;
        private ICommand mouseDoubleClickCommand;
        private ICommand mouseDoubleClickCommandPhysician;
        private bool isVisibleReason;
        private bool isEnabled;


        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// The upper-case property name is also the notification string, so a notification for it
        /// carries exactly ISVISIBLEREASON as written.
        /// </summary>
        public bool ISVISIBLEREASON
        {
            get { return isVisibleReason; }
            set
            {
                isVisibleReason = value;
                RaisePropertyChanged("ISVISIBLEREASON");
            }
        }

        /// <summary>
        /// Unlike the data properties, command setters raise no notification, so a command assigned
        /// after the view has read the property is not announced.
        /// </summary>
        public ICommand OpenEditImmunizationCommand
        {
            get { return openEditImmunizationCommand; }
            set { openEditImmunizationCommand = value; }
        }

        public ICommand DeleteImmunizationCommand
        {
            get { return deleteImmunizationCommand; }
            set { deleteImmunizationCommand = value; }
        }

        /// <summary>
        /// Holds OtherPatientInfoImmunization items. Adding or removing items is announced by the
        /// ObservableCollection itself, while assigning a new collection goes through this setter's
        /// notification.
        /// </summary>
        public ObservableCollection<OtherPatientInfoImmunization> PatientDetails
        {
            get { return patientDetails; }
            set
            {
                patientDetails = value;
                RaisePropertyChanged("PatientDetails");
            }
        }

        public ObservableCollection<OtherPatientInfoPhysician> PhysicianDetails
        {
            get { return physicianDetails; }
            set
            {
                physicianDetails = value;
                RaisePropertyChanged("PhysicianDetails");
            }
        }

        /// <summary>
        /// Not cleared or checked when PatientDetails is replaced, so it can still refer to an item
        /// from a previous collection.
        /// </summary>
        public OtherPatientInfoImmunization SelectedImmunization
        {
            get { return selectedImmunization; }
            set
            {
                selectedImmunization = value;
                RaisePropertyChanged("SelectedImmunization");
            }
        }

        public OtherPatientInfoPhysician SelectedPhysician
        {
            get { return selectedPhysician; }
            set
            {
                selectedPhysician = value;
                RaisePropertyChanged("SelectedPhysician");
            }
        }

        public ICommand NewImmunizationCommand
        {
            get { return newImmunizationCommand; }
            set { newImmunizationCommand = value; }
        }

        public ICommand OpenEditPhysicianCommand
        {
            get { return openEditPhysicianCommand; }
            set { openEditPhysicianCommand = value; }
        }

        public ICommand DeletePhysicianCommand
        {
            get { return deletePhysicianCommand; }
            set { deletePhysicianCommand = value; }
        }

        public ICommand NewPhysicianCommand
        {
            get { return newPhysicianCommand; }
            set { newPhysicianCommand = value; }
        }

        /// <summary>
        /// Separate double-click commands for the two lists; both are set from outside and this
        /// class gives them no behaviour.
        /// </summary>
        public ICommand MouseDoubleClickCommand
        {
            get { return mouseDoubleClickCommand; }
            set { mouseDoubleClickCommand = value; }
        }

        public ICommand MouseDoubleClickCommandPhysician
        {
            get { return mouseDoubleClickCommandPhysician; }
            set { mouseDoubleClickCommandPhysician = value; }
        }
    }
}
