/*
 * Runs the service-setting dialog in two modes. ShowServiceWindow fills a service dropdown from a
 * data table and returns the chosen service id and device name through ref parameters;
 * ShowServiceWindowFromAdmin hides the dropdown and asks only for a device name. Both create a
 * fresh view model from the factory delegate and bind clear, cancel and validate commands, whose
 * checks depend on the IsShowServiceDropdown flag. Validation puts the selected service id on the
 * shared communications instance and registers the device. The dialog closes with a true result
 * only after registration succeeds.
 */
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using System;
using telviRo.Wrappers;

namespace telviRo.Application.Controllers
{
    public class ServiceSettingController : Controller
    {
        private ServiceSettingViewModel model;
        /// <summary>
        /// Called at the start of each Show method, so every dialog gets a newly created view
        /// model.
        /// </summary>
        private Func<ServiceSettingViewModel> lazyLoadModel;
        private readonly IMessageBoxService messageBoxService;
        private Communications communication;

        /// <summary>
        /// Se the lazy load model.
        /// </summary>
        /// <param name="handler">Func deligate</param>
        /// <param name="messageBoxService">IMessageBoxService</param>
        public ServiceSettingController(Func<ServiceSettingViewModel> handler, IMessageBoxService messageBoxService)
        {
            this.lazyLoadModel = handler;
            this.messageBoxService = messageBoxService;
            this.communication = Communications.GetInstanceOfEmsCommunication;
        }

        /// <summary>
        /// Shows the servic setting dialog
        /// </summary>
        /// <param name="serviceId">Service id as ref</param>
        /// <param name="deviceName">Device Name</param>
        /// <param name="service">Service</param>
        /// <returns>Dialog is showing or not</returns>
        public bool ShowServiceWindow(ref int? serviceId, ref string deviceName, DataTable service)
        {
            this.model = this.lazyLoadModel.Invoke();
            this.model.DisplayTitle = "evteZa Mobile \x2013 Service Setting";
            this.model.IsShowServiceDropdown = true;

            ObservableCollection<LookupValue> serviceList = new ObservableCollection<LookupValue>();
            // The blank first entry has a null Value, so choosing it keeps CanValidate false in
            // dropdown mode.
            serviceList.Add(new LookupValue() { Display = "", Value = null });
            if (service != null)
            {
                for (int iRow = 0; iRow < service.Rows.Count; iRow++)
                {
                    // Example: a row with SERVICE_NAME "Ward" and SERVICE_ID 7 becomes an entry
                    // with Display "Ward" and Value 7.
                    serviceList.Add(new LookupValue() { Display = service.Rows[iRow]["SERVICE_NAME"].ToSafeString(), Value = service.Rows[iRow]["SERVICE_ID"] });
                }
            }

            this.model.Service = serviceList;

            this.model.ClearCommand = new RelayCommand<ServiceSettingViewModel>(this.ClearModel, this.IsModelModified);
            this.model.CancelCommand = new RelayCommand<ServiceSettingViewModel>(this.CancelApp, this.CanCancel);
            this.model.ValidateCommand = new RelayCommand<ServiceSettingViewModel>(this.ValidateService, this.CanValidate);

            bool? dialogResult = this.model.ShowDialog();

            // Only ValidateService sets a true result, after a successful registration; any other
            // close clears the selection and device name and returns null for both ref values.
            if (dialogResult.Value == true)
            {
                serviceId = this.model.SelectedService.Value.SafeConvert<int>();
                deviceName = this.model.DeviceName;
            }
            else
            {
                if (this.model.SelectedService != null) this.model.SelectedService.Value = null;
                this.model.DeviceName = string.Empty;
                serviceId = null;
                deviceName = null;
            }

            return dialogResult.Value;
        }


        public void ShowServiceWindowFromAdmin(IView parentWindow)
        {
            try
            {
                //// If its a admin login then admin user is sent. If a normal login then care must be taken to get the login user id from here
                Communications.GetInstanceOfEmsCommunication.CurrentUserId = (FenveVoContext.Current.CurrentUser != null) ? FenveVoContext.Current.CurrentUser.UserId.SafeConvert<int>() : 0; 
            }
            catch
            {
            }

            this.model = this.lazyLoadModel.Invoke();
            this.model.DisplayTitle = "evteZa Mobile \x2013 Service Setting";
            // With the dropdown hidden, validation needs only a device name and leaves the current
            // service id untouched.
            this.model.IsShowServiceDropdown = false;

            this.model.ClearCommand = new RelayCommand<ServiceSettingViewModel>(this.ClearModel, this.IsModelModified);
            this.model.CancelCommand = new RelayCommand<ServiceSettingViewModel>(this.CancelApp, this.CanCancel);
            this.model.ValidateCommand = new RelayCommand<ServiceSettingViewModel>(this.ValidateService, this.CanValidate);

            // The dialog result is not used in admin mode.
            this.model.ShowDialog(parentWindow);
        }

        /// <summary>
        /// Cancels the App
        /// </summary>
        /// <param name="model">Service Setting ViewModel</param>
        private void CancelApp(ServiceSettingViewModel model)
        {
            // Admin mode closes at once; dropdown mode closes only after the user answers Yes to
            // the confirmation.
            if (!this.model.IsShowServiceDropdown)
            {
                this.model.Close();
                return;
            }
            
            if (this.model.IsShowServiceDropdown && this.messageBoxService.ShowYesNo("Application Close", "Are you sure you want to close the application?", CustomDialogIcon.Information, "Yes", "No") == CustomDialogResult.Yes)
                this.model.Close();
        }

        /// <summary>
        /// Checks whether the dialog can be cancelled
        /// </summary>
        /// <param name="model">Service setting ViewModel</param>
        /// <returns>Can Cancel</returns>
        private bool CanCancel(ServiceSettingViewModel model)
        {
            return true;
        }

        /// <summary>
        /// clear the model.
        /// </summary>
        /// <param name="model">Service setting ViewModel</param>
        private void ClearModel(ServiceSettingViewModel model)
        {
            this.model.SelectedService = null;
            this.model.DeviceName = string.Empty;
        }

        /// <summary>
        /// Check if the model has changed.
        /// </summary>
        /// <param name="model">Service setting ViewModel</param>
        /// <returns>true / false</returns>
        private bool IsModelModified(ServiceSettingViewModel model)
        {
            // Clear is enabled when the selected service has a non-empty value or the trimmed
            // device name is non-empty, and only for a non-null command argument.
            return (model != null && ((this.model.SelectedService != null && !string.IsNullOrEmpty(this.model.SelectedService.Value.ToSafeString())) || !string.IsNullOrEmpty(this.model.DeviceName.ToSafeString().Trim())));
        }

        /// <summary>
        /// Check the service can validate or not
        /// </summary>
        /// <param name="model">Service setting ViewModel</param>
        /// <returns>true / false</returns>
        private bool CanValidate(ServiceSettingViewModel model)
        {
            // Admin mode needs only a non-whitespace device name. Dropdown mode also needs a
            // selected entry with a non-null Value; the single & evaluates both operands.
            if (!this.model.IsShowServiceDropdown)
            {
                return (this.model != null && !string.IsNullOrWhiteSpace(this.model.DeviceName));
            }
            else
            {
                return (this.model.SelectedService != null && (this.model != null && (this.model.SelectedService.Value != null & !string.IsNullOrWhiteSpace(this.model.DeviceName))));
            }
        }

        /// <summary>
        /// Validate the ServiceSettingViewModel.
        /// </summary>
        /// <param name="model">Service setting ViewModel model.</param>
        private void ValidateService(ServiceSettingViewModel model)
        {
            using (Tracer tracer = new Tracer("ServiceSettingController-ValidateService"))
            {
                if (this.model.IsShowServiceDropdown)
                {
                    // The service id is set before RegisterDevice, so registration uses the
                    // service the user chose.
                    this.communication.CurrentServiceId = this.model.SelectedService.Value.SafeConvert<int>();                    
                }

                System.Exception ex = null;
                // Failure is reported through the return value and the ref exception; the message
                // falls back to generic text when no exception message is given.
                if (!this.communication.RegisterDevice(this.model.DeviceName, ref ex))
                {
                    messageBoxService.ShowOk("Device Registration Fail", (ex != null && ex.Message != null) ? ex.Message : "Not able to register entered device name.", CustomDialogIcon.Information);
                    return;
                }
                
                // Setting DialogResult to true is what makes ShowServiceWindow copy the service id
                // and device name out to its caller.
                this.model.View.DialogResult = true;
                this.model.Close();
            }
        }
    }
}
