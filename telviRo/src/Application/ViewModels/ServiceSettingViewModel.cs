using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the service setting window, where the device is registered for a service under a name.
    /// </summary>
    public class ServiceSettingViewModel : ViewModel<IServiceSettingView>
    {
        #region Instance Variables
        private ObservableCollection<LookupValue> service;
        private LookupValue selectedService;
        private string deviceName;
        private bool isShowServiceDropdown;
        private ICommand clearCommand;
        private ICommand cancelCommand;
        private ICommand validateCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ServiceSettingViewModel class.
        /// </summary>
        /// <param name="view">IServiceSettingView</param>
        public ServiceSettingViewModel(IServiceSettingView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the services offered; the first entry is blank.
        /// </summary>
        public ObservableCollection<LookupValue> Service
        {
            get { return this.service; }
            set
            {
                this.service = value;
                this.RaisePropertyChanged("Service");
            }
        }

        /// <summary>
        /// Gets or sets the selected service.
        /// </summary>
        public LookupValue SelectedService
        {
            get { return this.selectedService; }
            set
            {
                this.selectedService = value;
                this.RaisePropertyChanged("SelectedService");
            }
        }

        /// <summary>
        /// Gets or sets the device name.
        /// </summary>
        public string DeviceName
        {
            get { return this.deviceName; }
            set
            {
                this.deviceName = value;
                this.RaisePropertyChanged("DeviceName");
            }
        }

        /// <summary>
        /// Gets or sets whether the service list is shown (it is not when only the device name is changed from admin).
        /// </summary>
        public bool IsShowServiceDropdown
        {
            get { return this.isShowServiceDropdown; }
            set
            {
                this.isShowServiceDropdown = value;
                this.RaisePropertyChanged("IsShowServiceDropdown");
            }
        }

        /// <summary>
        /// Gets or sets the clear command.
        /// </summary>
        public ICommand ClearCommand
        {
            get { return this.clearCommand; }
            set { this.clearCommand = value; }
        }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return this.cancelCommand; }
            set { this.cancelCommand = value; }
        }

        /// <summary>
        /// Gets or sets the validate command.
        /// </summary>
        public ICommand ValidateCommand
        {
            get { return this.validateCommand; }
            set { this.validateCommand = value; }
        }
        #endregion
    }
}
