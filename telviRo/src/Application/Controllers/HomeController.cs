/*
 * Runs the main home window of the application. Its constructor binds each command on the
 * HomeViewModel to a method here, and those methods swap in child view models from their
 * controllers, open chart or document windows, log out, close or restart. The unit settings,
 * dispatch, patient records and admin child views are built once and reused; the support view is
 * built fresh each time. Network and EMS connection events keep three status flags in step, and
 * chart upload events switch the view's IsEnable flag off while an upload runs. While the dispatch
 * view is current, a timer refreshes its CAD data. Night mode reloads the application resource
 * dictionaries and saves the choice to configuration. ShowAsMainWindow must follow construction to
 * show the window and make it the main window, and Close stops the messenger from delivering to
 * this instance.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Configuration;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services;
using telviRo.Framework.Services.Interfaces;
using telviRo.Wrappers;
using telviRo.Application.Services.Interfaces;

namespace telviRo.Application.Controllers {

  /// <summary>
  /// Shares one HomeViewModel with the child controllers it attaches models to, and keeps the
  /// dispatch auto-refresh timer alive as the only resource it disposes itself.
  /// </summary>
  public class HomeController : Controller {

    /// <summary>
    /// interval in milliseconds to fetch new cad values from server
    /// </summary>
    int DispatchAutoRefershInterval = FenveVoContext.Current.DispatchAutoRefreshInterval * 1000;

    /// <summary>
    /// Raised by Logout so that the owner can tear this controller down and return to login.
    /// </summary>
    public event EventHandler<EventArgs<HomeController>> Closed;

    HomeViewModel model;
    IApplicationService appService;
    UnitSettingsController unitSettingController;
    DispatchController dispatchController;
    SupportController supportController;
    AdminController adminController;
    PatientRecordController patientRecordController;

    /// <summary>
    /// These factories are called each time a document window or a new chart is requested, and
    /// whatever instance they return is shown.
    /// </summary>
    Func<DocumentViewController> lazyLoadDocumentViewController;
    Func<ChartController> lazyLoadChartControllerForNewChart;
    INetworkStatusService networkStatusService;
    Communications communication;
    IMessageBoxService messageBoxService;
    IMessenger messenger;
    /// <summary>
    /// Stays null until the dispatch view is first opened, so every use checks for null.
    /// </summary>
    Timer autoRefreshTimer;
    IUserService userService;
    ChartUploadStatusViewModel chartmodel;

    public HomeController(HomeViewModel model, UnitSettingsController unitSettingController, DispatchController dispatchController, SupportController supportController, AdminController adminController, PatientRecordController patientRecordController, Func<DocumentViewController> lazyLoadDocumentViewController, IApplicationService appService, Func<ChartController> loadChartControllerForNewChart, Func<DispatchDetails, ChartController> loadChartControllerUsingDispatchDetails, Func<ChartDetails, ChartController> loadChartControllerUsingChartDetails, INetworkStatusService networkStatusService, IDispatchService dispatchService, IMessageBoxService messageBoxService, IMessenger messenger, IUserService userService) {

      this.messenger = messenger;

      this.appService = appService;

      this.model = model;

      this.unitSettingController = unitSettingController;

      this.dispatchController = dispatchController;

      this.supportController = supportController;

      this.adminController = adminController;
      // A restart request from the admin area closes this window and relaunches the process
      // through AdminControllerRestartApplication.
      this.adminController.RestartApplication += new EventHandler(AdminControllerRestartApplication);

      this.patientRecordController = patientRecordController;

      this.lazyLoadDocumentViewController = lazyLoadDocumentViewController;
      this.lazyLoadChartControllerForNewChart = loadChartControllerForNewChart;

      this.networkStatusService = networkStatusService;
      this.userService = userService;

      // Internet changes and EMS open and lost events all lead to ConnectivityStatusMonitor, so
      // the status flags are recomputed from current state on each event.
      this.networkStatusService.InternetConnectionStatusEvent += new InternetConnectionStatusEventHandler(networkStatusService_InternetConnectionStatusEvent);

      communication = Communications.GetInstanceOfEmsCommunication;

      communication.EmsConnectionOpened += new EventHandler(communication_EmsConnectionOpened);
      communication.EmsConnectionLost += new EventHandler(communication_EmsConnectionLost);

      this.messageBoxService = messageBoxService;

      // UserId is a decimal, so Convert.ToInt32 rounds it to the nearest integer and throws
      // OverflowException if it falls outside the Int32 range.
      this.model.IsCADEnabled = communication.CADAccessAllowed(FenveVoContext.Current.CurrentDatabaseName, Convert.ToInt32(FenveVoContext.Current.CurrentUser.UserId));

      this.model.UnitSettingsCommand = new RelayCommand<HomeViewModel>(this.SetUnitSettingsView);
      // CanShowDispatchView always returns true, so the dispatch command is never disabled.
      this.model.DispatchCommand = new RelayCommand<HomeViewModel>(this.SetDispatchView, this.CanShowDispatchView);
      this.model.NewChartCommand = new RelayCommand<HomeViewModel>(this.NewChart);
      this.model.SupportCommand = new RelayCommand<HomeViewModel>(this.SetSupportView);
      // The admin command is enabled only for users whose IsAdmin flag is set.
      this.model.AdminCommand = new RelayCommand<HomeViewModel>(this.SetAdminView, this.CanShowAdminView);
      this.model.PatientRecordCommand = new RelayCommand<HomeViewModel>(this.SetPatientView);
      this.model.DocsCommand = new RelayCommand<HomeViewModel>(this.SetDocumentView);
      this.model.LogoutCommand = new RelayCommand<HomeViewModel>(this.Logout);
      this.model.CloseCommand = new RelayCommand<HomeViewModel>(this.CloseApplication);
      this.model.NiteModeCommand = new RelayCommand<HomeViewModel>(this.LoadNiteMode);
      this.model.AskUserExit = true;
      // Upload start and end reach HomeController_ChartUploadStatusEvent, which toggles the whole
      // view's IsEnable flag.
      Communications.GetInstanceOfEmsCommunication.ChartUploadStatusEvent += new Communications.UploadStatusEventHandler(HomeController_ChartUploadStatusEvent);
      // Only the flag and the image are restored here from the saved IsNightMode setting; no
      // resource dictionaries are loaded. A missing or empty setting converts to false, so the day
      // image branch runs.
      if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsNightMode"])) {
        model.NiteModeImagePath = string.Format("/telviRo;component/NiteModeImages/Day.PNG");
        model.NiteModeActive = true;
      }
      else {
        model.NiteModeImagePath = string.Format("/telviRo;component/NiteModeImages/Night.PNG");
        model.NiteModeActive = false;
      }

      // Any message of type object sent through the messenger reaches ClosedNotCrewUser, and that
      // lasts until Close unregisters.
      this.messenger.Register<object>(this, this.ClosedNotCrewUser);
    }

    private void HomeController_ChartUploadStatusEvent(bool isUploadStarted) {
      // The view is disabled while a chart upload is running and enabled again when the event
      // reports it has stopped.
      model.IsEnable = !isUploadStarted;
    }

    private void CloseApplication(HomeViewModel model) {
      // Nothing happens unless the user answers Yes, and then the window closes before the capture
      // files are removed.
      if (messageBoxService.ShowYesNo(StringDeclarations.ApplicationClose, MessageDeclarations.CloseApplicationMessage, CustomDialogIcon.Information) == CustomDialogResult.Yes) {
        this.model.Close();
        try {
          // delete  capture folder all files
          if (Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Capture"))) {
            DirectoryInfo directoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "Capture");
            foreach (FileInfo item in directoryInfo.GetFiles()) {
              File.Delete(item.FullName);
            }
            Directory.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Capture"));
          }
        }
        catch (Exception ex) {
          var logger = new FileLogger();
          logger.LogApplicationError(ex);
          throw;
        }
      }
    }

    /// <summary>
    /// The sender's string form decides the mode: if it equals ForceRestart, AskUserExit is cleared
    /// before closing, and any other sender, null included, leaves the flag as it is.
    /// </summary>
    private void AdminControllerRestartApplication(object sender, EventArgs e) {
      if (sender != null && sender.ToSafeString().Equals(StringDeclarations.ForceRestart)) {
        this.model.AskUserExit = false;
      }
      this.model.Close();
      // Windows Forms Application.Restart shuts the running application down and starts a new
      // instance of it.
      System.Windows.Forms.Application.Restart();
    }

    private void networkStatusService_InternetConnectionStatusEvent(object sender, bool isConnectionAlive) {
      ConnectivityStatusMonitor();
    }

    /// <summary>
    /// Exactly one flag ends up true. Green means the network and the EMS connection are both up,
    /// yellow means the network is up but EMS is not, and red means there is no network whatever
    /// the EMS state.
    /// </summary>
    private void ConnectivityStatusMonitor() {
      if (networkStatusService.IsNetConnectionAvailable) {
        if (communication.IsEmsConnectionAlive) {
          model.IsShowGreen = true;
          model.IsShowYellow = false;
        }
        else {
          model.IsShowYellow = true;
          model.IsShowGreen = false;
        }
        model.IsShowRed = false;
      }
      else {
        model.IsShowGreen = false;
        model.IsShowYellow = false;
        model.IsShowRed = true;
      }
    }

    private void communication_EmsConnectionLost(object sender, EventArgs e) {
      ConnectivityStatusMonitor();
    }

    private void communication_EmsConnectionOpened(object sender, EventArgs e) {
      ConnectivityStatusMonitor();
    }

    /// <summary>
    /// Must be called once after construction. It sets the partial upload permission in the shared
    /// context and then opens on the unit settings view.
    /// </summary>
    public void ShowAsMainWindow() {

      using (new Tracer("HomeController-ShowAsMainWindow")) {

        FenveVoContext.Current.IsPartialUploadAllowed = communication.IsPartialUploadAllowed(FenveVoContext.Current.CurrentDatabaseName, Convert.ToInt32(FenveVoContext.Current.CurrentUser.UserId));

        SetUnitSettingsView(model);
        model.CurrentUser = FenveVoContext.Current.CurrentUser;
        model.DisplayTitle = "evteZa Mobile: " + model.CurrentUser.FullName;
        model.Show();

        // With shutdown mode set to OnMainWindowClose, closing this window ends the application,
        // and that includes the close that comes before a restart.
        this.appService.SetApplicationMainWindow(model.View);
        this.appService.SetApplicationShutdownMode(System.Windows.ShutdownMode.OnMainWindowClose);

        // Sets the status flags once at startup instead of waiting for the first connection event.
        ConnectivityStatusMonitor();

        // Creates the Capture folder that CloseApplication later empties and deletes.
        if (!Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Capture"))) {
          Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Capture"));
        }
      }
    }

    public void ShowView() {
      this.model.Show();
    }

    /// <summary>
    /// Hides the home view by default and applies the same visibility to every open chart view
    /// model.
    /// </summary>
    public void MinimizeViews(bool visible = false) {
      this.model.ControlViewVisiblility(visible);
      // The loop works on a snapshot of the chart keys, so changes to the shared dictionary during
      // it do not affect which views it visits.
      List<Object> tempList = new List<Object>();

      FenveVoContext.Current.ChartViewModels.Keys.ForEach(k => tempList.Add(k));
      for (int i = 0; i < tempList.Count; i++) {
        (tempList[i] as ChartViewModel).ControlViewVisiblility(visible);
      }
    }

    /// <summary>
    /// Only the disposing path does cleanup. The timer is disposed and set to null so that later
    /// dispatch view calls skip it.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        this.Dispose();
        if (this.autoRefreshTimer != null) {
          this.autoRefreshTimer.Dispose();
        }
        this.autoRefreshTimer = null;
        base.Dispose(disposing);
      }
    }

    internal void Close() {
      // Unregisters before closing, so messages sent from now on no longer reach
      // ClosedNotCrewUser.
      this.messenger.Unregister<object>(this);
      this.model.Close();
    }

    #region EventHandlers

    /// <summary>
    /// If the user confirms, the logout is recorded for the current user id before the Closed event
    /// fires.
    /// </summary>
    private void Logout(HomeViewModel model) {
      if (messageBoxService.ShowYesNo(StringDeclarations.LogoutConfirmation, MessageDeclarations.LogoutDetailsMessage, CustomDialogIcon.Exclamation) == CustomDialogResult.Yes) {
        decimal userid = this.model.CurrentUser.UserId;
        userService.UpdateLoggedOutUser(userid);
        // IsClickLogout is true only while Closed handlers run, which lets them tell a logout
        // apart from other closes. It is reset once they return.
        this.model.IsClickLogout = true;
        this.Closed(this, new EventArgs<HomeController>(this));
        this.model.IsClickLogout = false;
      }
    }

    /// <summary>
    /// Builds the unit settings view model once and attaches it to its controller, then reuses it
    /// on later calls. This is also the fallback view after a crew check fails.
    /// </summary>
    private void SetUnitSettingsView(HomeViewModel homeModel) {

      using (new Tracer("HomeController-SetUnitSettingsView")) {

        if (homeModel.UnitSettingsView == null) {
          var unitsettings = new UnitSettingsViewModel();
          this.unitSettingController.AttachModel(unitsettings);
          homeModel.UnitSettingsView = unitsettings;
        }
        homeModel.CurrentView = homeModel.UnitSettingsView;
      }
    }

    /// <summary>
    /// The first call builds the dispatch view model and starts the refresh timer. Every call makes
    /// it current and restarts the timer, so the first refresh comes one full interval after the
    /// view is shown.
    /// </summary>
    private void SetDispatchView(HomeViewModel homeModel) {

      using (new Tracer("HomeController-SetDispatchView")) {

        if (homeModel.DispatchView == null) {
          var dispatchViewModel = new DispatchViewModel();
          this.dispatchController.AttachModel(dispatchViewModel, this.model);
          homeModel.DispatchView = dispatchViewModel;

          // auto refresh dispatch list for only if disptachview is opened
          this.autoRefreshTimer = new Timer((s) => {
            if (!(homeModel.CurrentView is DispatchViewModel)) {
              this.autoRefreshTimer.Change(-1, -1);
              return;
            }
            this.dispatchController.RefreshCAD();
          }, null, this.DispatchAutoRefershInterval, this.DispatchAutoRefershInterval);
        }
        homeModel.CurrentView = homeModel.DispatchView;
        if (this.autoRefreshTimer != null) {
          this.autoRefreshTimer.Change(this.DispatchAutoRefershInterval, this.DispatchAutoRefershInterval);
        }
      }
    }

    private bool CanShowDispatchView(HomeViewModel homeModel) {
      return true;
    }

    private bool CanShowAdminView(HomeViewModel homeModel) {
      if (FenveVoContext.Current.CurrentUser.IsAdmin) {
        return true;
      } else {
        return false;
      }
    }

    /// <summary>
    /// A new support view model is made and attached every time, so no state from a previous visit
    /// carries over.
    /// </summary>
    private void SetSupportView(HomeViewModel homeModel) {

      using (new Tracer("HomeController-SetSupportView")) {

        var supportViewModel = new SupportViewModel();
        this.supportController.AttachModel(supportViewModel);
        homeModel.SupportView = supportViewModel;

        homeModel.CurrentView = homeModel.SupportView;
      }
    }

    /// <summary>
    /// The patient records model is built once. It is given the controller's own home model and
    /// window, not the command argument, as its base model and owner view.
    /// </summary>
    private void SetPatientView(HomeViewModel homeModel) {

      using (new Tracer("HomeController-SetPatientView")) {

        if (homeModel.PatientRecordsView == null) {

          var patientViewModel = new PatientRecordsViewModel();
          patientViewModel.BaseModel = model;
          this.patientRecordController.AttachModel(patientViewModel, model.View);
          homeModel.PatientRecordsView = patientViewModel;

        }

        homeModel.CurrentView = homeModel.PatientRecordsView;
      }
    }

    /// <summary>
    /// The admin view model gets a link back to the home model before its controller attaches it,
    /// and it is then reused on later visits.
    /// </summary>
    private void SetAdminView(HomeViewModel homeModel) {

      using (new Tracer("HomeController-SetAdminView")) {

        if (homeModel.AdminView == null) {
          var adminViewModel = new AdminViewModel();
          adminViewModel.HomeViewModel = homeModel;
          this.adminController.AttachModel(adminViewModel);
          homeModel.AdminView = adminViewModel;
        }
        homeModel.CurrentView = homeModel.AdminView;
      }
    }

    /// <summary>
    /// A new chart opens only for users listed in the unit's crew. Anyone else gets the same
    /// message and return to unit settings as a not-crew messenger notice.
    /// </summary>
    private void NewChart(HomeViewModel homeModel) {

      using (new Tracer("HomeController-NewChart")) {
        if (IsUserCrewMember()) {
          this.lazyLoadChartControllerForNewChart.Invoke().Show();
        }
        else {
          this.ClosedNotCrewUser(this);
        }
      }
    }

    /// <summary>
    /// The message and the view switch are queued on the window's dispatcher at Render priority.
    /// That lets calls from any thread, including messenger deliveries, reach the UI thread, and
    /// the call returns without waiting.
    /// </summary>
    private void ClosedNotCrewUser(object obj) {
      (this.model.View as Window).Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => {
        this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.CrewDetailMessage, CustomDialogIcon.Information);
        // Sends the user back to unit settings and sets IsCrewEmpty, so the crew list can be
        // filled in there.
        ReturnUnitWinodw(this.model);
      }));
    }

    private void ReturnUnitWinodw(HomeViewModel homeModel) {
      this.SetUnitSettingsView(homeModel);
      homeModel.IsCrewEmpty = true;
    }

    /// <summary>
    /// Checks whether the current user's id is among the crew member ids reported by the unit
    /// settings controller.
    /// </summary>
    private bool IsUserCrewMember() {
      bool bIsInCrew = false;
      using (new Tracer("HomeController-IsUserCrewMember")) {
        if (this.unitSettingController.GetAllCrewMembers().Contains(this.model.CurrentUser.UserId)) {
          bIsInCrew = true;
        }
      }
      return bIsInCrew;
    }

    private void SetDocumentView(HomeViewModel homeModel) {

      using (new Tracer("HomeController-SetDocumentView")) {
        this.lazyLoadDocumentViewController.Invoke().Show();
      }
    }

    /// <summary>
    /// Applies whatever mode HomeViewModel.NiteModeActive already holds and does not flip it. After
    /// the dictionaries are reloaded, each open chart updates its current view through its own
    /// window's dispatcher.
    /// </summary>
    private void LoadNiteMode(HomeViewModel homeModel) {
      ChangeToNiteMode(homeModel);
      FenveVoContext.Current.ChartViewModels.ForEach(c => {
        ChartViewModel model = c.Key as ChartViewModel;
        if (model != null) {
          (model.View as Window).Dispatcher.BeginInvoke(new Action(() => {
            //For Generic data update
            model.UpdateCurrentViewForChartInCaseOfModeChange();
          }));
        }
      });
    }

    public void SetAskUserExit(bool b) {
      this.model.AskUserExit = b;
    }

    /// <summary>
    /// Saves the mode to the IsNightMode setting that the constructor reads, then replaces the
    /// application-wide styles. Clear removes every merged dictionary, including any that are not
    /// in these lists.
    /// </summary>
    private void ChangeToNiteMode(HomeViewModel homeModel) {
      var height = SystemParameters.PrimaryScreenHeight;
      var width = SystemParameters.PrimaryScreenWidth;
      var cs = new ConfigurationService();
      cs.UpdateSetting("IsNightMode", homeModel.NiteModeActive.ToSafeString());
      cs.SaveSettings();
      System.Windows.Application.Current.Resources.MergedDictionaries.Clear();
      string[] content;
      // Four style sets are chosen by mode and primary screen width. For example, night mode at
      // 1920 pixels loads GenericsForNightModeResolution, while day mode at 1366 loads Generic. A
      // width of exactly 1450 counts as the smaller layout.
      if (homeModel.NiteModeActive) {
        if (width > 1450) {
          homeModel.NiteModeImagePath = string.Format("/telviRo;component/NiteModeImages/Day.PNG");
          content = new string[] { "GenericsForNightModeResolution/SolidColorBrushStyles.xaml", 
                        "GenericsForNightModeResolution/LinearGradientBrushStyles.xaml", 
                        "GenericsForNightModeResolution/RadialGradientBrushStyles.xaml",
                        "GenericsForNightModeResolution/GeneralStyles.xaml",
                        "GenericsForNightModeResolution/TextBlockStyles.xaml",
                        "GenericsForNightModeResolution/ScrollStyles.xaml",
                        "GenericsForNightModeResolution/TextBoxStyles.xaml",
                        "GenericsForNightModeResolution/ToggleButtonStyles.xaml",
                        "GenericsForNightModeResolution/ButtonStyles.xaml",
                        "GenericsForNightModeResolution/CheckBoxStyles.xaml",
                        "GenericsForNightModeResolution/ComboBoxStyles.xaml",
                        "GenericsForNightModeResolution/ListBoxStyles.xaml",
                        "GenericsForNightModeResolution/DataGridStyles.xaml",
                        "GenericsForNightModeResolution/ProgressBarStyles.xaml",
                        "GenericsForNightModeResolution/RadioButtonStyles.xaml",
                        "GenericsForNightModeResolution/TabStyles.xaml",
                        "GenericsForNightModeResolution/TreeStyles.xaml",
                        "GenericsForNightModeResolution/DateTimeStyles.xaml",
                        "GenericsForNightModeResolution/Animations.xaml",
                        "GenericsForNightModeResolution/TooltipStyles.xaml",
                        "GenericsForNightModeResolution/LeftPanelstyles.xaml",
                        "GenericsForNightModeResolution/KeyBoardStyles.xaml",
                        "Resources/DataTemplateMapping.xaml"
                          };
        }
        else {
          homeModel.NiteModeImagePath = string.Format("/telviRo;component/NiteModeImages/Day.PNG");
          content = new string[] { "GenericsForNightMode/SolidColorBrushStyles.xaml", 
                        "GenericsForNightMode/LinearGradientBrushStyles.xaml", 
                        "GenericsForNightMode/RadialGradientBrushStyles.xaml",
                        "GenericsForNightMode/GeneralStyles.xaml",
                        "GenericsForNightMode/TextBlockStyles.xaml",
                        "GenericsForNightMode/ScrollStyles.xaml",
                        "GenericsForNightMode/TextBoxStyles.xaml",
                        "GenericsForNightMode/ToggleButtonStyles.xaml",
                        "GenericsForNightMode/ButtonStyles.xaml",
                        "GenericsForNightMode/CheckBoxStyles.xaml",
                        "GenericsForNightMode/ComboBoxStyles.xaml",
                        "GenericsForNightMode/ListBoxStyles.xaml",
                        "GenericsForNightMode/DataGridStyles.xaml",
                        "GenericsForNightMode/ProgressBarStyles.xaml",
                        "GenericsForNightMode/RadioButtonStyles.xaml",
                        "GenericsForNightMode/TabStyles.xaml",
                        "GenericsForNightMode/TreeStyles.xaml",
                        "GenericsForNightMode/DateTimeStyles.xaml",
                        "GenericsForNightMode/Animations.xaml",
                        "GenericsForNightMode/TooltipStyles.xaml",
                        "GenericsForNightMode/LeftPanelstyles.xaml",
                        "GenericsForNightMode/KeyBoardStyles.xaml",
                        "Resources/DataTemplateMapping.xaml"
                          };
        }


      }
      else {
        homeModel.NiteModeImagePath = string.Format("/telviRo;component/NiteModeImages/Night.PNG");
        if (width > 1450) {
          content = new string[] { "GenericResolution/SolidColorBrushStyles.xaml", 
                        "GenericResolution/LinearGradientBrushStyles.xaml", 
                        "GenericResolution/RadialGradientBrushStyles.xaml",
                        "GenericResolution/GeneralStyles.xaml",
                        "GenericResolution/TextBlockStyles.xaml",
                        "GenericResolution/ScrollStyles.xaml",
                        "GenericResolution/TextBoxStyles.xaml",
                        "GenericResolution/ToggleButtonStyles.xaml",
                        "GenericResolution/ButtonStyles.xaml",
                        "GenericResolution/CheckBoxStyles.xaml",
                        "GenericResolution/ComboBoxStyles.xaml",
                        "GenericResolution/ListBoxStyles.xaml",
                        "GenericResolution/DataGridStyles.xaml",
                        "GenericResolution/ProgressBarStyles.xaml",
                        "GenericResolution/RadioButtonStyles.xaml",
                        "GenericResolution/TabStyles.xaml",
                        "GenericResolution/TreeStyles.xaml",
                        "GenericResolution/DateTimeStyles.xaml",
                        "GenericResolution/Animations.xaml",
                        "GenericResolution/TooltipStyles.xaml",
                        "GenericResolution/LeftPanelstyles.xaml",
                        "GenericResolution/KeyBoardStyles.xaml",
                        "Resources/DataTemplateMapping.xaml"
                          };
        }
        else {
          content = new string[] { "Generic/SolidColorBrushStyles.xaml", 
                        "Generic/LinearGradientBrushStyles.xaml", 
                        "Generic/RadialGradientBrushStyles.xaml",
                        "Generic/GeneralStyles.xaml",
                        "Generic/TextBlockStyles.xaml",
                        "Generic/ScrollStyles.xaml",
                        "Generic/TextBoxStyles.xaml",
                        "Generic/ToggleButtonStyles.xaml",
                        "Generic/ButtonStyles.xaml",
                        "Generic/CheckBoxStyles.xaml",
                        "Generic/ComboBoxStyles.xaml",
                        "Generic/ListBoxStyles.xaml",
                        "Generic/DataGridStyles.xaml",
                        "Generic/ProgressBarStyles.xaml",
                        "Generic/RadioButtonStyles.xaml",
                        "Generic/TabStyles.xaml",
                        "Generic/TreeStyles.xaml",
                        "Generic/DateTimeStyles.xaml",
                        "Generic/Animations.xaml",
                        "Generic/TooltipStyles.xaml",
                        "Generic/LeftPanelstyles.xaml",
                        "Generic/KeyBoardStyles.xaml",
                        "Resources/DataTemplateMapping.xaml"
                          };

        }
      }

      // Dictionaries are added in array order, and where two of them define the same key, WPF
      // resolves it to the one added later. The relative URIs resolve against the application's
      // own resources.
      content.ForEach(s => {
        System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary {
          Source = new Uri(s, UriKind.Relative)
        });
      });

    }

    #endregion
  }
}
