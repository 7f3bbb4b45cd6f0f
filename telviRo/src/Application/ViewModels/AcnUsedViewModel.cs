using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the automatic crash notification page of a chart: its phone callbacks, delta V forces and seat locations, each with its list and commands, and the vehicle fields.
    /// </summary>
    public class AcnUsedViewModel : BaseViewModel
    {
        #region Instance Variables
        private ObservableCollection<AcnPhoneDetail> collectionPhone;
        private AcnPhoneDetail selectedAcnPhoneDetail;
        private IEnumerable<object> selectedAcnPhoneEnumerable;
        private ObservableCollection<AcnDeltaDetail> collectionDeltaForce;
        private AcnDeltaDetail selectedDeltaVForceDetail;
        private IEnumerable<object> selectedAcnDeltaEnumerable;
        private ObservableCollection<AcnSeatLocation> collectionSeatGroup;
        private AcnSeatLocation selectedAcnSeatLocationDetail;
        private IEnumerable<object> selectedAcnSeatLocationEnumerable;
        private string vehicalMfgText;
        private string vehicalMakeText;
        private string vehicalModelText;
        private ICommand newAcnPhoneCommand;
        private ICommand openAcnPhoneCommand;
        private ICommand deleteAcnPhoneCommand;
        private ICommand mouseDoubleClickCommand;
        private ICommand newAcnDeltaCommand;
        private ICommand openAcnDeltaCommand;
        private ICommand deleteAcnDeltaCommand;
        private ICommand mouseDoubleClickDeltaCommand;
        private ICommand newAcnSeatLocationCommand;
        private ICommand openAcnSeatLocationCommand;
        private ICommand deleteAcnSeatLocationCommand;
        private ICommand mouseDoubleClickAcnSeatLocationCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the phone callbacks.
        /// </summary>
        public ObservableCollection<AcnPhoneDetail> CollectionPhone
        {
            get { return this.collectionPhone; }
            set
            {
                this.collectionPhone = value;
                this.RaisePropertyChanged("CollectionPhone");
            }
        }

        /// <summary>
        /// Gets or sets the phone callback chosen.
        /// </summary>
        public AcnPhoneDetail SelectedAcnPhoneDetail
        {
            get { return this.selectedAcnPhoneDetail; }
            set
            {
                this.selectedAcnPhoneDetail = value;
                this.RaisePropertyChanged("SelectedAcnPhoneDetail");
            }
        }

        /// <summary>
        /// Gets or sets the phone callbacks marked.
        /// </summary>
        public IEnumerable<object> SelectedAcnPhoneEnumerable
        {
            get { return this.selectedAcnPhoneEnumerable; }
            set
            {
                this.selectedAcnPhoneEnumerable = value;
                this.RaisePropertyChanged("SelectedAcnPhoneEnumerable");
            }
        }

        /// <summary>
        /// Gets or sets the delta V forces.
        /// </summary>
        public ObservableCollection<AcnDeltaDetail> CollectionDeltaForce
        {
            get { return this.collectionDeltaForce; }
            set
            {
                this.collectionDeltaForce = value;
                this.RaisePropertyChanged("CollectionDeltaForce");
            }
        }

        /// <summary>
        /// Gets or sets the delta V force chosen.
        /// </summary>
        public AcnDeltaDetail SelectedDeltaVForceDetail
        {
            get { return this.selectedDeltaVForceDetail; }
            set
            {
                this.selectedDeltaVForceDetail = value;
                this.RaisePropertyChanged("SelectedDeltaVForceDetail");
            }
        }

        /// <summary>
        /// Gets or sets the delta V forces marked.
        /// </summary>
        public IEnumerable<object> SelectedAcnDeltaEnumerable
        {
            get { return this.selectedAcnDeltaEnumerable; }
            set
            {
                this.selectedAcnDeltaEnumerable = value;
                this.RaisePropertyChanged("SelectedAcnDeltaEnumerable");
            }
        }

        /// <summary>
        /// Gets or sets the seat locations.
        /// </summary>
        public ObservableCollection<AcnSeatLocation> CollectionSeatGroup
        {
            get { return this.collectionSeatGroup; }
            set
            {
                this.collectionSeatGroup = value;
                this.RaisePropertyChanged("CollectionSeatGroup");
            }
        }

        /// <summary>
        /// Gets or sets the seat location chosen.
        /// </summary>
        public AcnSeatLocation SelectedAcnSeatLocationDetail
        {
            get { return this.selectedAcnSeatLocationDetail; }
            set
            {
                this.selectedAcnSeatLocationDetail = value;
                this.RaisePropertyChanged("SelectedAcnSeatLocationDetail");
            }
        }

        /// <summary>
        /// Gets or sets the seat locations marked.
        /// </summary>
        public IEnumerable<object> SelectedAcnSeatLocationEnumerable
        {
            get { return this.selectedAcnSeatLocationEnumerable; }
            set
            {
                this.selectedAcnSeatLocationEnumerable = value;
                this.RaisePropertyChanged("SelectedAcnSeatLocationEnumerable");
            }
        }

        /// <summary>
        /// Gets or sets the vehicle manufacturers chosen, joined with commas.
        /// </summary>
        public string VehicalMfgText
        {
            get { return this.vehicalMfgText; }
            set
            {
                this.vehicalMfgText = value;
                this.RaisePropertyChanged("VehicalMfgText");
            }
        }

        /// <summary>
        /// Gets or sets the vehicle makes chosen, joined with commas.
        /// </summary>
        public string VehicalMakeText
        {
            get { return this.vehicalMakeText; }
            set
            {
                this.vehicalMakeText = value;
                this.RaisePropertyChanged("VehicalMakeText");
            }
        }

        /// <summary>
        /// Gets or sets the vehicle models chosen, joined with commas.
        /// </summary>
        public string VehicalModelText
        {
            get { return this.vehicalModelText; }
            set
            {
                this.vehicalModelText = value;
                this.RaisePropertyChanged("VehicalModelText");
            }
        }

        /// <summary>
        /// Gets or sets the command that adds a phone callback.
        /// </summary>
        public ICommand NewAcnPhoneCommand
        {
            get { return this.newAcnPhoneCommand; }
            set { this.newAcnPhoneCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens the chosen phone callback.
        /// </summary>
        public ICommand OpenAcnPhoneCommand
        {
            get { return this.openAcnPhoneCommand; }
            set { this.openAcnPhoneCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that deletes the chosen phone callback.
        /// </summary>
        public ICommand DeleteAcnPhoneCommand
        {
            get { return this.deleteAcnPhoneCommand; }
            set { this.deleteAcnPhoneCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens a phone callback on a double click.
        /// </summary>
        public ICommand MouseDoubleClickCommand
        {
            get { return this.mouseDoubleClickCommand; }
            set { this.mouseDoubleClickCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that adds a delta V force.
        /// </summary>
        public ICommand NewAcnDeltaCommand
        {
            get { return this.newAcnDeltaCommand; }
            set { this.newAcnDeltaCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens the chosen delta V force.
        /// </summary>
        public ICommand OpenAcnDeltaCommand
        {
            get { return this.openAcnDeltaCommand; }
            set { this.openAcnDeltaCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that deletes the chosen delta V force.
        /// </summary>
        public ICommand DeleteAcnDeltaCommand
        {
            get { return this.deleteAcnDeltaCommand; }
            set { this.deleteAcnDeltaCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens a delta V force on a double click.
        /// </summary>
        public ICommand MouseDoubleClickDeltaCommand
        {
            get { return this.mouseDoubleClickDeltaCommand; }
            set { this.mouseDoubleClickDeltaCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that adds a seat location.
        /// </summary>
        public ICommand NewAcnSeatLocationCommand
        {
            get { return this.newAcnSeatLocationCommand; }
            set { this.newAcnSeatLocationCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens the chosen seat location.
        /// </summary>
        public ICommand OpenAcnSeatLocationCommand
        {
            get { return this.openAcnSeatLocationCommand; }
            set { this.openAcnSeatLocationCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that deletes the chosen seat location.
        /// </summary>
        public ICommand DeleteAcnSeatLocationCommand
        {
            get { return this.deleteAcnSeatLocationCommand; }
            set { this.deleteAcnSeatLocationCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens a seat location on a double click.
        /// </summary>
        public ICommand MouseDoubleClickAcnSeatLocationCommand
        {
            get { return this.mouseDoubleClickAcnSeatLocationCommand; }
            set { this.mouseDoubleClickAcnSeatLocationCommand = value; }
        }
        #endregion
    }
}
