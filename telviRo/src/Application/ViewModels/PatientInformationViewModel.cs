/*
 * Holds what a patient information screen binds to: the current patient, neonatal Apgar details,
 * the lists of relatives and Apgar entries with the chosen relative, label texts and visibility
 * flags, and slots for its commands. The notifying properties write their field and then call
 * RaisePropertyChanged with their own name on every set, even when the value is unchanged. Most
 * command properties only pass their field through without notifying; NeonatalCommand is the one
 * exception. The trailing auto-properties carry no notification at all.
 */
using System;
using telviRo.Framework;
using telviRo.Domain;
using System.Collections.ObjectModel;
using Input = System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// No constructor is declared, so every field starts as null or false until something assigns
    /// it.
    /// </summary>
    public class PatientInformationViewModel : BaseViewModel
    {
        #region "FIELD PROPERTIES"

        private PatientDetails patient;
        private PatientNeonatalApgar patientNeonatalApgar;
        private ObservableCollection<PatientDetails> relativeInformation;
        private ObservableCollection<PatientNeonatalApgar> neonatalApgarInformation;
        private Input.ICommand addEditPatientCommand;
        private Input.ICommand deletePatientCommand;
        private Input.ICommand patientSearchCommand;
        private PatientDetails selectedRelativeInformation;
        private Input.ICommand openEditRelativeCommand;
        private Input.ICommand newRelativeCommand;
        private Input.ICommand deleteRelativeCommand;
        private Input.ICommand neonatalCommand;
        private String servicePatientIdLabel;
        private String patientRunIdLabel;
        private Boolean isServicePatientLabelVisible;
        private Boolean isPatientRunIdLabelVisible;
        private Boolean isNeonatalVisible;
        private Input.ICommand mouseDoubleClickCommand;
        private Boolean isBloodTypeEnabled;
        private Boolean isDriverLicense;

        #endregion
        /// <summary>
        /// Replacing Patient notifies only under "Patient". Changes made inside the existing
        /// PatientDetails object are not reported by this class.
        /// </summary>
        public PatientDetails Patient
        {
            get
            {
                return patient;
            }
            set
            {
                patient = value;
                RaisePropertyChanged("Patient");
            }
        }

        /// <summary>
        /// The property name differs from its field patientNeonatalApgar. The notification string
        /// uses the property name.
        /// </summary>
        public PatientNeonatalApgar PatientNeonatalApgarDetails
        {
            get
            {
                return patientNeonatalApgar;
            }
            set
            {
                patientNeonatalApgar = value;
                RaisePropertyChanged("PatientNeonatalApgarDetails");
            }
        }
        /// <summary>
        /// RelativeInformation and NeonatalApgarInformation are ObservableCollections, which report
        /// their own item adds and removes. Their setters only matter when a whole new collection
        /// is swapped in.
        /// </summary>
        public ObservableCollection<PatientDetails> RelativeInformation
        {
            get
            {
                return relativeInformation;
            }
            set
            {
                relativeInformation = value;
                RaisePropertyChanged("RelativeInformation");
            }
        }

        public ObservableCollection<PatientNeonatalApgar> NeonatalApgarInformation
        {
            get
            {
                return neonatalApgarInformation;
            }
            set
            {
                neonatalApgarInformation = value;
                RaisePropertyChanged("NeonatalApgarInformation");
            }
        }


        /// <summary>
        /// Set independently of RelativeInformation. Nothing here checks that the selected entry
        /// belongs to that list.
        /// </summary>
        public PatientDetails SelectedRelativeInformation
        {
            get
            {
                return selectedRelativeInformation;
            }
            set
            {
                selectedRelativeInformation = value;
                RaisePropertyChanged("SelectedRelativeInformation");
            }
        }

        #region "BUTTON EVENTS"

        /// <summary>
        /// Like the other command properties except NeonatalCommand, replacing this raises no
        /// notification, so a view that has already read it keeps the old command.
        /// </summary>
        public Input.ICommand AddEditPatientCommand
        {
            get
            {
                return addEditPatientCommand;
            }
            set
            {
                addEditPatientCommand = value;
            }
        }

        public Input.ICommand DeletePatientCommand
        {
            get
            {
                return deletePatientCommand;
            }
            set
            {
                deletePatientCommand = value;
            }
        }

        public Input.ICommand PatientSearchCommand
        {
            get
            {
                return patientSearchCommand;
            }
            set
            {
                patientSearchCommand = value;
            }
        }

        public Input.ICommand OpenEditRelativeCommand
        {
            get
            {
                return openEditRelativeCommand;
            }
            set
            {
                openEditRelativeCommand = value;
            }
        }

        public Input.ICommand NewRelativeCommand
        {
            get
            {
                return newRelativeCommand;
            }
            set
            {
                newRelativeCommand = value;
            }
        }

        public Input.ICommand DeleteRelativeCommand
        {
            get
            {
                return deleteRelativeCommand;
            }
            set
            {
                deleteRelativeCommand = value;
            }
        }

        /// <summary>
        /// The only command setter in this class that calls RaisePropertyChanged, so a view bound
        /// to it sees a replacement.
        /// </summary>
        public Input.ICommand NeonatalCommand
        {
            get
            {
                return (neonatalCommand);
            }
            set
            {
                neonatalCommand = value;
                RaisePropertyChanged("NeonatalCommand");
            }
        }

        #endregion

        #region "LABEL PROPERTIES(e.g:Visible)" 

        //Binding Visiblity of Patient Run Id Label 
        public Boolean IsPatientRunIdLabelVisible
        {
            get
            {
                return isPatientRunIdLabelVisible;
            }
            set
            {
                isPatientRunIdLabelVisible = value;
                RaisePropertyChanged("IsPatientRunIdLabelVisible");
            }
        }


        //Binding Visiblity of Service Patient Id Label 
        public Boolean IsServicePatientLabelVisible
        {
            get
            {
                return isServicePatientLabelVisible;
            }
            set
            {
                isServicePatientLabelVisible = value;
                RaisePropertyChanged("IsServicePatientLabelVisible");
            }
        }

        /// <summary>
        /// The label text and its visibility flag are separate properties. Setting the text does
        /// not change IsPatientRunIdLabelVisible.
        /// </summary>
        public String PatientRunIdLabel
        {
            get
            {
                return patientRunIdLabel;
            }
            set
            {
                patientRunIdLabel = value;
                RaisePropertyChanged("PatientRunIdLabel");
            }
        }

        /// <summary>
        /// Likewise independent of IsServicePatientLabelVisible. Both start null and false.
        /// </summary>
        public String ServicePatientIdLabel
        {
            get
            {
                return servicePatientIdLabel;
            }
            set
            {
                servicePatientIdLabel = value;
                RaisePropertyChanged("ServicePatientIdLabel");
            }
        }

        public Boolean IsNeonatalVisible
        {
            get
            {
                return isNeonatalVisible;
            }
            set
            {
                isNeonatalVisible = value;
                RaisePropertyChanged("IsNeonatalVisible");
            }
        }
        #endregion

        public Input.ICommand MouseDoubleClickCommand
        {
            get
            {
                return mouseDoubleClickCommand;
            }
            set
            {
                mouseDoubleClickCommand = value;
            }
        }

        /// <summary>
        /// Starts false, since this class sets no initial value.
        /// </summary>
        public Boolean IsBloodTypeEnabled
        {
            get
            {
                return isBloodTypeEnabled;
            }
            set
            {
                isBloodTypeEnabled = value;
                RaisePropertyChanged("IsBloodTypeEnabled");
            }
        }
        public Boolean IsDriverLicense
        {
            get
            {
                return isDriverLicense;
            }
            set
            {
                isDriverLicense = value;
                RaisePropertyChanged("IsDriverLicense");
            }

        }

        /// <summary>
        /// A plain auto-property with no notification, so bindings are not told of later changes.
        /// </summary>
        public Boolean IsOpenedFromToolBox { get; set; }

        /// <summary>
        /// FName is typed Object, while LName, DOB and SSN are strings. None of the four raises a
        /// notification.
        /// </summary>
        public Object FName { get; set; }
        public string LName { get; set; }
        public string DOB { get; set; }
        public string SSN { get; set; }
    }
}
