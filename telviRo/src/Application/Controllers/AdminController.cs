/*
 * Loads the admin settings from the configuration service into AdminViewModel.Settings and
 * provides commands that save them, clear the local data store and open device registration.
 * AttachModel must run first: it creates the Settings object, fills the general fields, then fills
 * the EKG fields according to FenveVoContext.Current.EkgImportType, wires the three commands and
 * starts listening for ZollTransmitMethod changes. The static dictionaries pair each settings key
 * with its configuration key and with a getter that reads the matching Settings property, turning
 * null into an empty string. UpdateSettings uses these pairs to write values back before calling
 * SaveSettings once. The Zoll transmit method value decides which Zoll fields are shown and which
 * are saved.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.ServiceProcess;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using telviRo.Domain;
using telviRo.Framework;
using telviRo.Application.ViewModels;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;
using telviRo.Wrappers;
using evteZaEKGInterface;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Class for Admin controller
    /// </summary>
    public class AdminController : Controller
    {
        /// <summary>
        /// Declare a dictionary that maps UserSettings property
        /// to the key of the settings saved in the configuration file.
        /// </summary>
        private static readonly Dictionary<string, string> KeySettingsMapping = new Dictionary<string, string>
        {
            {StringDeclarations.KeyServerAddress, StringDeclarations.ServerAddress},
            {StringDeclarations.KeyDataTransferPort, StringDeclarations.DataTransferPort},
            {StringDeclarations.KeyRealTimePort, StringDeclarations.RealTimePort},
            {StringDeclarations.KeyUpdateInterval, StringDeclarations.UpdateInterval},
            {StringDeclarations.KeyAutoLogoffTimeInMinutes, StringDeclarations.AutoLogoffTimeInMinutes},
            {StringDeclarations.KeyCADServerAddress, StringDeclarations.CADServerAddress},
            {StringDeclarations.KeyCADPort, StringDeclarations.CADPort},
            {StringDeclarations.KeyCommServerAddress, StringDeclarations.CommServerAddress}
        };

        /// <summary>
        /// Each EKG key maps to itself, so the configuration key is the same string as the lookup
        /// key. Only SetEkgFields and the EKG branch of UpdateSettings use these entries.
        /// </summary>
        private static readonly Dictionary<string, string> KeySettingsMappingEkg = new Dictionary<string, string>
        {
            {StringDeclarations.PhilipsImportDirectory, StringDeclarations.PhilipsImportDirectory},
            {StringDeclarations.ZollTransmitMethod, StringDeclarations.ZollTransmitMethod},
            {StringDeclarations.ZollComPort, StringDeclarations.ZollComPort},
            {StringDeclarations.ZollBaudRate, StringDeclarations.ZollBaudRate},
            {StringDeclarations.ZollDrive, StringDeclarations.ZollDrive},
            {StringDeclarations.ZollMemoryWindow, StringDeclarations.ZollMemoryWindow}
        };

        /// <summary>
        /// Declare a dictionary that maps key of the settings saved in configuration file
        /// to the values of UserSettings property of Admin model.
        /// </summary>
        private static readonly Dictionary<string, Func<AdminViewModel, string>> ValueSettingsMapping =
            new Dictionary<string, Func<AdminViewModel, string>>
            {
                {StringDeclarations.KeyServerAddress, u => u.Settings.ServerAddress == null ? string.Empty : u.Settings.ServerAddress},
                {StringDeclarations.KeyDataTransferPort, u => u.Settings.DataTransferPort == null ? string.Empty : u.Settings.DataTransferPort},
                {StringDeclarations.KeyRealTimePort, u => u.Settings.RealTimePort == null ? string.Empty : u.Settings.RealTimePort},
                {StringDeclarations.KeyUpdateInterval, u => u.Settings.UpdateInterval == null ? string.Empty : u.Settings.UpdateInterval},
                {StringDeclarations.KeyAutoLogoffTimeInMinutes, u => u.Settings.AutoLogoffTimeInMinutes == null ? string.Empty : u.Settings.AutoLogoffTimeInMinutes},
                {StringDeclarations.KeyCADServerAddress, u => u.Settings.CADServerAddress == null ? string.Empty : u.Settings.CADServerAddress},
                {StringDeclarations.KeyCADPort, u => u.Settings.CADPort == null ? string.Empty : u.Settings.CADPort},
                {StringDeclarations.KeyCommServerAddress, u => u.Settings.CommServerAddress == null ? string.Empty : u.Settings.CommServerAddress}
            };

        /// <summary>
        /// Declare a dictionary that maps key of the settings saved in configuration file
        /// to the values of UserSettings property of Admin model.
        /// </summary>
        private static readonly Dictionary<string, Func<AdminViewModel, string>> ValueSettingsMappingEkg =
            new Dictionary<string, Func<AdminViewModel, string>>
            {
                {StringDeclarations.PhilipsImportDirectory, u => u.Settings.PhilipsImportDirectory == null ? string.Empty : u.Settings.PhilipsImportDirectory},
                {StringDeclarations.ZollTransmitMethod, u => u.Settings.ZollTransmitMethod == null ? string.Empty : u.Settings.ZollTransmitMethod.Display},
                {StringDeclarations.ZollComPort, u => u.Settings.ZollComPort == null ? string.Empty : u.Settings.ZollComPort.Display},
                {StringDeclarations.ZollBaudRate, u => u.Settings.ZollBaudRate == null ? string.Empty : u.Settings.ZollBaudRate},
                {StringDeclarations.ZollDrive, u => u.Settings.ZollDrive == null ? string.Empty : u.Settings.ZollDrive},
                {StringDeclarations.ZollMemoryWindow, u => u.Settings.ZollMemoryWindow == null ? string.Empty : u.Settings.ZollMemoryWindow}
            };

        /// <summary>
        /// Set by AttachModel. The command handlers and the transmit-method listener read and write
        /// its Settings, so they depend on AttachModel having run first.
        /// </summary>
        private AdminViewModel adminViewModel;

        private IConfigurationService configurationService;

        private IMessageBoxService messageBoxService;

        private IDataStoreService dataStoreService;

        /// <summary>
        /// Invoked on every Register Device command rather than once at construction.
        /// </summary>
        private Func<ServiceSettingController> serviceSettingController;

        /// <summary>
        /// Event handler that will be triggered when Clear Database is performed
        /// </summary>
        public event EventHandler RestartApplication;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdminController"/> class.
        /// </summary>
        /// <param name="configurationService">
        /// Configuration Service Reference
        /// </param>
        /// <param name="messageBoxService">
        /// The Message Box Service.
        /// </param>
        public AdminController(Func<ServiceSettingController> serviceSettingController, IConfigurationService configurationService, IDataStoreService dataStoreService, IMessageBoxService messageBoxService)
        {
            this.serviceSettingController = serviceSettingController;
            this.configurationService = configurationService;
            this.dataStoreService = dataStoreService;
            this.messageBoxService = messageBoxService;
        }

        /// <summary>
        /// Attach view model to the controller
        /// </summary>
        /// <param name="adminViewModel"> Admin view model</param>
        public void AttachModel(AdminViewModel adminViewModel)
        {
            using (Tracer t = new Tracer("AdminController-AttachModel"))
            {
                this.adminViewModel = adminViewModel;
                // A new AdminSetting replaces any earlier one, so every attach reloads values from
                // configuration. It must exist before the two loaders below write into it and
                // before the listener attaches to this instance.
                this.adminViewModel.Settings = new AdminSetting();

                GetConfigurationSettings();
                // Runs after the general settings are loaded. It decides which EKG fields are
                // visible and loads their stored values.
                SetEkgFields();

                // All three CanExecute predicates return true, so these commands are always
                // enabled.
                this.adminViewModel.UpdateSettingsCommand = new RelayCommand<AdminViewModel>(UpdateSettings, CanUpdateSettings);
                this.adminViewModel.ClearDatabaseCommand = new RelayCommand<AdminViewModel>(ClearDatabase, CanClearDatabase);
                this.adminViewModel.RegisterDeviceCommand = new RelayCommand<AdminViewModel>(RegisterDeviceCommand, CanRegisterDevice); 

                // The listener is registered after SetEkgFields has assigned ZollTransmitMethod,
                // so the initial load cannot trigger OnChangedZollTransmitMethod. That handler
                // would otherwise null the COM port, baud rate, drive and memory window values
                // that were just loaded.
                AddWeakEventListener(this.adminViewModel.Settings, OnChangedZollTransmitMethod, "ZollTransmitMethod");
            }
        }

        /// <summary>
        /// Hides every EKG field, then shows and loads only the ones that belong to the current
        /// import type. For the Zoll type, it also picks the fields that belong to the stored
        /// transmit method.
        /// </summary>
        private void SetEkgFields()
        {
            // Returns the first entry whose Display matches the stored configuration text,
            // ignoring case. For example, a stored "abc" selects an entry displayed as "ABC". It
            // returns null when the collection is null or nothing matches, and a null configValue
            // never matches.
            Func<ObservableCollection<LookupValue>, string, LookupValue> fnGetSelectedValue = ((collection, configValue) =>
                {
                    if (collection != null)
                    {
                        if (collection.Where(u => u.Display.Equals(configValue, StringComparison.InvariantCultureIgnoreCase)).Count() > 0)
                        {
                            return collection.Where(u => u.Display.Equals(configValue, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                        }
                    }
                    return null;
                });

            // All flags are cleared first, so only the branch taken below turns fields on. An
            // import type other than 2 or 3 leaves every EKG field hidden.
            adminViewModel.Settings.IsPhilipsImportDirectory = false;
            adminViewModel.Settings.IsZollBaudRate = false;
            adminViewModel.Settings.IsZollComPort = false;
            adminViewModel.Settings.IsZollDrive = false;
            adminViewModel.Settings.IsZollTransmitMethod = false;
            adminViewModel.Settings.IsZollMemoryWindow = false;

            if (FenveVoContext.Current.EkgImportType == 3)
            {
                adminViewModel.Settings.IsPhilipsImportDirectory = true;
                // The Philips directory is shown as stored; the trailing backslash is added only
                // when saving.
                adminViewModel.Settings.PhilipsImportDirectory = configurationService.GetSetting(KeySettingsMappingEkg[StringDeclarations.PhilipsImportDirectory]);

            }
            else if (FenveVoContext.Current.EkgImportType == 2)
            {
                // For import type 2, all five Zoll values are loaded whatever the method is. Only
                // the fields that the method uses are made visible.
                adminViewModel.Settings.IsZollTransmitMethod = true;
                adminViewModel.Settings.ZollTransmitMethod = fnGetSelectedValue(adminViewModel.Settings.ZollTransmitMethods, configurationService.GetSetting(KeySettingsMappingEkg[StringDeclarations.ZollTransmitMethod]));
                adminViewModel.Settings.ZollComPort = fnGetSelectedValue(adminViewModel.Settings.ZollComPorts, configurationService.GetSetting(KeySettingsMappingEkg[StringDeclarations.ZollComPort]));
                adminViewModel.Settings.ZollBaudRate = configurationService.GetSetting(KeySettingsMappingEkg[StringDeclarations.ZollBaudRate]);
                adminViewModel.Settings.ZollDrive = configurationService.GetSetting(KeySettingsMappingEkg[StringDeclarations.ZollDrive]);
                adminViewModel.Settings.ZollMemoryWindow = configurationService.GetSetting(KeySettingsMappingEkg[StringDeclarations.ZollMemoryWindow]);

                // Method value "1" or "3" shows the COM port and baud rate, "2" shows the drive
                // and "5" shows the memory window. Any other value, or a stored method with no
                // matching entry, shows only the method selector.
                if (adminViewModel.Settings.ZollTransmitMethod != null)
                {
                    if (adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("1") || adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("3"))
                    {
                        adminViewModel.Settings.IsZollComPort = true;
                        adminViewModel.Settings.IsZollBaudRate = true;
                    }
                    else if (adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("2"))
                    {
                        adminViewModel.Settings.IsZollDrive = true;
                    }
                    else if (adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("5"))
                    {
                        adminViewModel.Settings.IsZollMemoryWindow = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs when ZollTransmitMethod changes. It first hides and nulls all four dependent
        /// fields, so no value from the previous method remains. It then shows the fields for the
        /// new method and fills their default values.
        /// </summary>
        private void OnChangedZollTransmitMethod(object sender, PropertyChangedEventArgs e)
        {
            adminViewModel.Settings.IsZollComPort = false;
            adminViewModel.Settings.IsZollBaudRate = false;
            adminViewModel.Settings.IsZollDrive = false;
            adminViewModel.Settings.IsZollMemoryWindow = false;
            adminViewModel.Settings.ZollComPort = null;
            adminViewModel.Settings.ZollBaudRate = null;
            adminViewModel.Settings.ZollDrive = null;
            adminViewModel.Settings.ZollMemoryWindow = null;

            if (adminViewModel.Settings != null && adminViewModel.Settings.ZollTransmitMethod != null)
            {
                if (adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("1") || adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("3"))
                {
                    adminViewModel.Settings.IsZollComPort = true;
                    adminViewModel.Settings.IsZollBaudRate = true;
                    // ZollBaudRate was set to null at the top of this handler, so this check
                    // always passes here. Every switch to method "1" or "3" therefore sets the
                    // baud rate to "115200".
                    if (string.IsNullOrEmpty(adminViewModel.Settings.ZollBaudRate))
                        adminViewModel.Settings.ZollBaudRate = "115200";
                }
                else if (adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("2"))
                {
                    adminViewModel.Settings.IsZollDrive = true;
                }
                else if (adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("5"))
                {
                    adminViewModel.Settings.IsZollMemoryWindow = true;
                    // ZollMemoryWindow was also nulled above, so switching to method "5" always
                    // puts this default value back.
                    if (string.IsNullOrEmpty(adminViewModel.Settings.ZollMemoryWindow))
                        adminViewModel.Settings.ZollMemoryWindow = "0x100D0000";
                }
            }

        }
        /// <summary>
        /// Gets the configuration settings.
        /// </summary>
        private void GetConfigurationSettings()
        {
            using (Tracer t = new Tracer("AdminController-GetConfigurationSettings"))
            {
                // Each key is translated through KeySettingsMapping, so a key missing from that
                // dictionary throws KeyNotFoundException.
                string serverAddress = configurationService.GetSetting(KeySettingsMapping[StringDeclarations.KeyServerAddress]);
                string dataTransferPort = configurationService.GetSetting(KeySettingsMapping[StringDeclarations.KeyDataTransferPort]);
                string realTimePort = configurationService.GetSetting(KeySettingsMapping[StringDeclarations.KeyRealTimePort]);
                string updateInterval = configurationService.GetSetting(KeySettingsMapping[StringDeclarations.KeyUpdateInterval]);
                string autoLogOffTimeInMinutes =
                    configurationService.GetSetting(KeySettingsMapping[StringDeclarations.KeyAutoLogoffTimeInMinutes]);
                string cADServerAddress = configurationService.GetSetting(KeySettingsMapping[StringDeclarations.KeyCADServerAddress]);
                string cADPort = configurationService.GetSetting(KeySettingsMapping[StringDeclarations.KeyCADPort]);
                string commServerAddress =
                    configurationService.GetSetting(KeySettingsMapping[StringDeclarations.KeyCommServerAddress]);

                // Values are copied as returned, with no parsing. Only UpdateSettings validates
                // anything, and only the auto log-off time.
                this.adminViewModel.Settings.ServerAddress = serverAddress;
                this.adminViewModel.Settings.DataTransferPort = dataTransferPort;
                this.adminViewModel.Settings.RealTimePort = realTimePort;
                this.adminViewModel.Settings.UpdateInterval = updateInterval;
                this.adminViewModel.Settings.AutoLogoffTimeInMinutes = autoLogOffTimeInMinutes;
                this.adminViewModel.Settings.CADServerAddress = cADServerAddress;
                this.adminViewModel.Settings.CADPort = cADPort;
                this.adminViewModel.Settings.CommServerAddress = commServerAddress;
            }
        }

        /// <summary>
        /// Update the Settings in Configuration File
        /// </summary>
        /// <param name="adminViewModel">Admin view model</param>
        private void UpdateSettings(AdminViewModel adminViewModel)
        {
            using (Tracer t = new Tracer("AdminController-UpdateSettings"))
            {
                // Each helper turns a settings key into its configuration key and into the current
                // Settings value, with null written as an empty string. On the success path, one
                // SaveSettings call follows all the UpdateSetting calls.
                Action<string, AdminViewModel> fnUpdate = (key, model) => configurationService.UpdateSetting(KeySettingsMapping[key], ValueSettingsMapping[key].Invoke(adminViewModel));
                Action<string, AdminViewModel> fnUpdateEkgSetting = (key, model) => configurationService.UpdateSetting(KeySettingsMappingEkg[key], ValueSettingsMappingEkg[key].Invoke(adminViewModel));

                // These four values go to UpdateSetting before the log-off check, so they are
                // passed on even when validation fails and SaveSettings is skipped.
                fnUpdate.Invoke(StringDeclarations.KeyUpdateInterval, adminViewModel);
                fnUpdate.Invoke(StringDeclarations.KeyCADServerAddress, adminViewModel);
                fnUpdate.Invoke(StringDeclarations.KeyCADPort, adminViewModel);
                fnUpdate.Invoke(StringDeclarations.KeyCommServerAddress, adminViewModel);

                // Auto log-off time must be a whole number of minutes from 1 to 35790.
                int logOffMinutes;
                // For example, "30" passes. "0", "35791", "abc" or an empty value go to the
                // warning branch instead.
                if (int.TryParse(this.adminViewModel.Settings.AutoLogoffTimeInMinutes, out logOffMinutes) &&
                    logOffMinutes >= 1 && logOffMinutes <= 35790)
                {
                    // For import type 3, the Philips directory is normalised by IsValidPath. If it
                    // is blank, the method returns here, so the log-off time, SaveSettings and the
                    // success message are all skipped.
                    if (FenveVoContext.Current.EkgImportType == 3)
                    {
                        String filePath = IsValidPath(this.adminViewModel.Settings.PhilipsImportDirectory);

                        if (filePath != null)
                        {
                            this.adminViewModel.Settings.PhilipsImportDirectory = filePath;
                            fnUpdateEkgSetting.Invoke(StringDeclarations.PhilipsImportDirectory, adminViewModel);
                        }
                        else
                            return;
                    }
                    else if (FenveVoContext.Current.EkgImportType == 2)
                    {
                        // The transmit method is written first, then only the fields that method
                        // uses. Fields for the other methods keep their stored configuration
                        // values.
                        fnUpdateEkgSetting.Invoke(StringDeclarations.ZollTransmitMethod, adminViewModel);

                        if (this.adminViewModel.Settings.ZollTransmitMethod != null)
                        {
                            if (this.adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("1") || this.adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("3"))
                            {
                                fnUpdateEkgSetting.Invoke(StringDeclarations.ZollComPort, adminViewModel);
                                fnUpdateEkgSetting.Invoke(StringDeclarations.ZollBaudRate, adminViewModel);
                            }
                            else if (this.adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("2"))
                            {
                                // The drive is normalised like the Philips directory: "D:" becomes
                                // "D:" followed by BackwardSlash. A blank drive aborts the save.
                                String filePath = IsValidPath(this.adminViewModel.Settings.ZollDrive);

                                if (filePath != null)
                                {
                                    this.adminViewModel.Settings.ZollDrive = filePath;
                                    fnUpdateEkgSetting.Invoke(StringDeclarations.ZollDrive, adminViewModel);
                                }
                                else
                                    return;
                            }
                            else if (this.adminViewModel.Settings.ZollTransmitMethod.Value.ToSafeString().Equals("5"))
                            {
                                fnUpdateEkgSetting.Invoke(StringDeclarations.ZollMemoryWindow, adminViewModel);
                            }
                        }
                    }

                    // The log-off time is written last, then settings are saved. AutoLogOffHelper
                    // then receives the new minutes and resets its timer, so the new interval
                    // applies at once.
                    fnUpdate.Invoke(StringDeclarations.KeyAutoLogoffTimeInMinutes, adminViewModel);
                    configurationService.SaveSettings();
                    AutoLogOffHelper.LogOffTime = this.adminViewModel.Settings.AutoLogoffTimeInMinutes.SafeConvert<int>();
                    AutoLogOffHelper.ResetLogOffTimerForNewInterval();
                    this.adminViewModel.SaveSettingsMessage = "Application Settings have been updated.";

                    // After a save with import type 3, the import is invoked again so that the new
                    // directory is used. Configuration errors from it are reported as information.
                    if (FenveVoContext.Current.EkgImportType == 3)
                        CheckEKGAndInstantiated();
                }
                else
                {
                    // The warning path clears the save message, so an earlier success text is not
                    // left on screen.
                    messageBoxService.ShowOk(StringDeclarations.ApplicationSettings, "Please fill valid Auto Log Off Time." + Environment.NewLine + "Min: 1" + Environment.NewLine + "Max: 35790", CustomDialogIcon.Warning);
                    this.adminViewModel.SaveSettingsMessage = string.Empty;
                }
            }
        }

        /// <summary>
        /// Checking if EKG is instantiated
        /// </summary>
        private void CheckEKGAndInstantiated()
        {
            // Only MonitorConfgiurationException is caught, logged and shown. Other exceptions
            // propagate to UpdateSettings.
            try
            {
                EKGMonitorImport.Current.InvokeEKGMonitorImport();
            }
            catch (MonitorConfgiurationException ex)
            {
                FileLogger log = new FileLogger();
                log.LogApplicationError(ex);

                messageBoxService.ShowOk("EKG Import", ex.ErrorMessage.ToSafeString(), CustomDialogIcon.Information);
            }
        }

        /// <summary>
        /// Validation of path
        /// </summary>
        /// <param name="filePath">Path to validate</param>
        /// <returns>The trimmed path ending with a backslash, or null if it is invalid</returns>
        private String IsValidPath(String filePath)
        {
            // Trims the input and appends BackwardSlash when it is missing, so "  C:\data "
            // becomes "C:\data\". Null or blank input raises ArgumentException here, which shows
            // "Please enter Drive." and returns null, also for the Philips directory. Whether the
            // path exists is not checked.
            try
            {
                filePath = filePath.ToSafeString().Trim();

                if (!String.IsNullOrEmpty(filePath))
                {
                    char[] chars = filePath.ToCharArray();

                    // Compares the last character, as a string, with BackwardSlash.
                    if (chars[chars.Length - 1].ToString() != StringDeclarations.BackwardSlash)
                        filePath = filePath + StringDeclarations.BackwardSlash;
                }
                else
                    throw new ArgumentException();

                return filePath;
            }
            catch (System.IO.IOException)
            {
                messageBoxService.ShowOk(StringDeclarations.AdminSettings, "Please fill valid path.", CustomDialogIcon.Information);
                return null;
            }
            catch (ArgumentException)
            {
                messageBoxService.ShowOk(StringDeclarations.AdminSettings, "Please enter Drive.", CustomDialogIcon.Information);
                return null;
            }
        }

        /// <summary>
        /// View CanExecute Update Settings Command
        /// </summary>
        /// <param name="adminViewModel">Admin ViewModel</param>
        /// <returns>True Always</returns>
        private bool CanUpdateSettings(AdminViewModel adminViewModel)
        {
            using (Tracer t = new Tracer("AdminController-CanUpdateSettings"))
            {
                return true;
            }
        }

        /// <summary>
        /// Clears the database.
        /// </summary>
        /// <param name="adminViewModel">Admin ViewModel</param>
        private void ClearDatabase(AdminViewModel adminViewModel)
        {
            using (Tracer t = new Tracer("AdminController-ClearDatabase"))
            {
                // Nothing happens unless a model is passed and the user answers Yes.
                if (adminViewModel != null && messageBoxService.ShowYesNo(StringDeclarations.ClearDatabaseConfirmation, MessageDeclarations.ClearDatabaseMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    Messenger.Reset();        // clear all subscriptions

                    // The flag stays set while charts are closed and the data store is destroyed,
                    // and is reset only after the restart handlers return.
                    FenveVoContext.Current.IsChartUploading = true;

                    // The loop walks from the end, so if Close removes its own entry, the lower
                    // indices still point to unvisited charts.
                    for (int i = FenveVoContext.Current.ChartViewModels.Count - 1; i >= 0; i--)
                    {
                        if (FenveVoContext.Current.ChartViewModels.Count >= i)
                        {
                            var chartViewModel = FenveVoContext.Current.ChartViewModels.ElementAtOrDefault(i);
                            // Only keys that are ChartViewModel instances are closed, and
                            // IsInvokeRequired is set on each before its Close call.
                            if (chartViewModel.Key as ChartViewModel != null)
                            {
                                ((ChartViewModel)chartViewModel.Key).IsInvokeRequired = true;
                                ((ChartViewModel)chartViewModel.Key).Close();
                            }
                        }
                    }

                    // Blocks the calling thread for two seconds between closing the charts and
                    // destroying the data store.
                    Thread.Sleep(2000);

                    // DestroyDataStore returns false when the file is still in use. The app then
                    // shows a message and restarts too, as the subscriptions were all dropped.
                    if (this.dataStoreService.DestroyDataStore())
                    {
                        this.adminViewModel.ClearDatabaseMessage = MessageDeclarations.ClearedDatabaseMessage;
                        RestartApplication(StringDeclarations.ForceRestart, null);
                    }
                    else
                    {
                        this.adminViewModel.ClearDatabaseMessage = "Unable to clear Database. File in use by another process.";
                        messageBoxService.ShowOk(StringDeclarations.ClearDatabaseConfirmation, this.adminViewModel.ClearDatabaseMessage, CustomDialogIcon.Information);
                        RestartApplication(StringDeclarations.ForceRestart, null);
                    }

                    FenveVoContext.Current.IsChartUploading = false;
                }
            }
        }

        /// <summary>
        /// View CanExecute Clear Database Command
        /// </summary>
        /// <param name="adminViewModel">Admin ViewModel</param>
        /// <returns>True Always</returns>
        private bool CanClearDatabase(AdminViewModel adminViewModel)
        {
            return true;
        }

        private void RegisterDeviceCommand(AdminViewModel model)
        {
            // The service window is shown with the home view as owner, taken from the attached
            // model's HomeViewModel.
            this.serviceSettingController().ShowServiceWindowFromAdmin(adminViewModel.HomeViewModel.View);
        }

        /// <summary>
        /// View CanExecute Register Device Command
        /// </summary>
        /// <param name="model">Admin ViewModel</param>
        /// <returns>True Always</returns>
        private bool CanRegisterDevice(AdminViewModel model)
        {
            return true;
        }

        /// <summary>
        /// Do clean up here before calling base.Dispose(disposing)
        /// </summary>
        /// <param name="disposing">Indicates whether object is being disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the service references only when disposing, after the base class cleanup.
            if (disposing)
            {
                // call base
                base.Dispose(disposing);

                // release memory
                this.configurationService = null;
                this.messageBoxService = null;
                this.dataStoreService = null;
            }
        }
    }
}
