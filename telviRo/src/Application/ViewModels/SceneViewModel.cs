using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the scene page of a chart: the other EMS agencies at the scene with their commands, and which of the scene fields the service shows.
    /// </summary>
    public class SceneViewModel : BaseViewModel
    {
        #region Instance Variables
        private ObservableCollection<OtherEmsDetail> collectionOtherEms;
        private OtherEmsDetail selectedOtherEmsDetail;
        private IEnumerable<object> selectedOtherEmsEnumerable;
        private bool islawenforcementvisible;
        private bool isfireincidentvisible;
        private bool isvisiblersq911missioncode;
        private bool isvisibleotheragencies;
        private bool isvisibledisaster;
        private bool isvisiblepatientsatscene;
        private bool isvisiblenylocationcode;
        private bool isenablenyloccode;
        private bool isvisiblenylocmsg;
        private ICommand newOtherEmsCommand;
        private ICommand openOtherEmsCommand;
        private ICommand deleteOtherEmsCommand;
        private ICommand mouseDoubleClickEmsCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the other EMS agencies at the scene.
        /// </summary>
        public ObservableCollection<OtherEmsDetail> CollectionOtherEms
        {
            get { return this.collectionOtherEms; }
            set
            {
                this.collectionOtherEms = value;
                this.RaisePropertyChanged("CollectionOtherEms");
            }
        }

        /// <summary>
        /// Gets or sets the agency chosen.
        /// </summary>
        public OtherEmsDetail SelectedOtherEmsDetail
        {
            get { return this.selectedOtherEmsDetail; }
            set
            {
                this.selectedOtherEmsDetail = value;
                this.RaisePropertyChanged("SelectedOtherEmsDetail");
            }
        }

        /// <summary>
        /// Gets or sets the agencies marked.
        /// </summary>
        public IEnumerable<object> SelectedOtherEmsEnumerable
        {
            get { return this.selectedOtherEmsEnumerable; }
            set
            {
                this.selectedOtherEmsEnumerable = value;
                this.RaisePropertyChanged("SelectedOtherEmsEnumerable");
            }
        }

        /// <summary>
        /// Gets or sets whether the law enforcement fields are shown.
        /// </summary>
        public bool ISLAWENFORCEMENTVISIBLE
        {
            get { return this.islawenforcementvisible; }
            set
            {
                this.islawenforcementvisible = value;
                this.RaisePropertyChanged("ISLAWENFORCEMENTVISIBLE");
            }
        }

        /// <summary>
        /// Gets or sets whether the fire incident fields are shown.
        /// </summary>
        public bool ISFIREINCIDENTVISIBLE
        {
            get { return this.isfireincidentvisible; }
            set
            {
                this.isfireincidentvisible = value;
                this.RaisePropertyChanged("ISFIREINCIDENTVISIBLE");
            }
        }

        /// <summary>
        /// Gets or sets whether the 911 mission code is shown.
        /// </summary>
        public bool ISVISIBLERSQ911MISSIONCODE
        {
            get { return this.isvisiblersq911missioncode; }
            set
            {
                this.isvisiblersq911missioncode = value;
                this.RaisePropertyChanged("ISVISIBLERSQ911MISSIONCODE");
            }
        }

        /// <summary>
        /// Gets or sets whether the other agencies are shown.
        /// </summary>
        public bool ISVISIBLEOTHERAGENCIES
        {
            get { return this.isvisibleotheragencies; }
            set
            {
                this.isvisibleotheragencies = value;
                this.RaisePropertyChanged("ISVISIBLEOTHERAGENCIES");
            }
        }

        /// <summary>
        /// Gets or sets whether the disaster fields are shown.
        /// </summary>
        public bool ISVISIBLEDISASTER
        {
            get { return this.isvisibledisaster; }
            set
            {
                this.isvisibledisaster = value;
                this.RaisePropertyChanged("ISVISIBLEDISASTER");
            }
        }

        /// <summary>
        /// Gets or sets whether the number of patients at the scene is shown.
        /// </summary>
        public bool ISVISIBLEPATIENTSATSCENE
        {
            get { return this.isvisiblepatientsatscene; }
            set
            {
                this.isvisiblepatientsatscene = value;
                this.RaisePropertyChanged("ISVISIBLEPATIENTSATSCENE");
            }
        }

        /// <summary>
        /// Gets or sets whether the New York location code is shown.
        /// </summary>
        public bool ISVISIBLENYLOCATIONCODE
        {
            get { return this.isvisiblenylocationcode; }
            set
            {
                this.isvisiblenylocationcode = value;
                this.RaisePropertyChanged("ISVISIBLENYLOCATIONCODE");
            }
        }

        /// <summary>
        /// Gets or sets whether the New York location code can be changed.
        /// </summary>
        public bool ISENABLENYLOCCODE
        {
            get { return this.isenablenyloccode; }
            set
            {
                this.isenablenyloccode = value;
                this.RaisePropertyChanged("ISENABLENYLOCCODE");
            }
        }

        /// <summary>
        /// Gets or sets whether the message about the New York location code is shown.
        /// </summary>
        public bool ISVISIBLENYLOCMSG
        {
            get { return this.isvisiblenylocmsg; }
            set
            {
                this.isvisiblenylocmsg = value;
                this.RaisePropertyChanged("ISVISIBLENYLOCMSG");
            }
        }

        /// <summary>
        /// Gets or sets the command that adds an agency.
        /// </summary>
        public ICommand NewOtherEmsCommand
        {
            get { return this.newOtherEmsCommand; }
            set { this.newOtherEmsCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens the chosen agency.
        /// </summary>
        public ICommand OpenOtherEmsCommand
        {
            get { return this.openOtherEmsCommand; }
            set { this.openOtherEmsCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that deletes the chosen agency.
        /// </summary>
        public ICommand DeleteOtherEmsCommand
        {
            get { return this.deleteOtherEmsCommand; }
            set { this.deleteOtherEmsCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens an agency on a double click.
        /// </summary>
        public ICommand MouseDoubleClickEmsCommand
        {
            get { return this.mouseDoubleClickEmsCommand; }
            set { this.mouseDoubleClickEmsCommand = value; }
        }
        #endregion
    }
}
