/*
 * Backs an administration page with the current AdminSetting, two status message strings, and
 * commands for updating settings, clearing the database and registering a device. Settings and
 * both messages pass their names to RaisePropertyChanged when set, while the command properties
 * and HomeViewModel only store what they are given.
 */
using System.Windows.Input;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// This class is a view model for administration page.
    /// </summary>
    public class AdminViewModel : ViewModel
    {
        private AdminSetting settings;
        private string saveSettingsMessage;
        private string clearDatabaseMessage;

        // commands
        private ICommand updateSettingsCommand;
        private ICommand clearDatabaseCommand;

        public HomeViewModel HomeViewModel { get; set; }

        public AdminSetting Settings
        {
            get { return settings; }
            set
            {
                // Raises only when the reference is replaced; edits to fields inside the
                // AdminSetting object are not announced here.
                settings = value;
                RaisePropertyChanged("Settings");
            }
        }

        public string SaveSettingsMessage
        {
            get { return saveSettingsMessage; }
            set
            {
                saveSettingsMessage = value;
                RaisePropertyChanged("SaveSettingsMessage");
            }
        }

        public string ClearDatabaseMessage
        {
            get { return clearDatabaseMessage; }
            set
            {
                clearDatabaseMessage = value;
                RaisePropertyChanged("ClearDatabaseMessage");
            }
        }

        /// <summary>
        /// These setters only store the command, so replacing one after a view has read it raises
        /// nothing.
        /// </summary>
        public ICommand UpdateSettingsCommand
        {
            get { return updateSettingsCommand; }
            set { updateSettingsCommand = value; }
        }

        public ICommand ClearDatabaseCommand
        {
            get { return clearDatabaseCommand; }
            set { clearDatabaseCommand = value; }
        }

        public ICommand RegisterDeviceCommand { get; set; }
    }
}
