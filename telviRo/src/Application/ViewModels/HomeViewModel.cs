/*
 * Backs the main shell screen. It holds the sub-screen view models, the one shown in CurrentView,
 * the signed-in user, the open charts, the network status and several indicator flags. Most of
 * these are properties that raise a change notification, so the bound IHomeView refreshes when
 * they change. The commands are plain settable properties filled in from outside and raise no
 * notification. When the window closes, OnClosing closes every chart view model registered in
 * FenveVoContext.Current.ChartViewModels.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows;

namespace telviRo.Application.ViewModels {
    public class HomeViewModel : ViewModel<IHomeView> {

        private string displayName;
        private string niteModeImagePath;

        private UnitSettingsViewModel unitSettingsView;
        private DispatchViewModel dispatchView;
        private PatientRecordsViewModel patientRecordsView;
        private DocumentViewModel documentView;
        private SupportViewModel supportView;
        private AdminViewModel adminView;
        /// <summary>
        /// Holds whichever sub-screen view model or other object is displayed; it is typed as
        /// object so any of them fits.
        /// </summary>
        private object currentView;
        private User currentUser;
        /// <summary>
        /// Replacing the whole collection through Charts raises a notification, while adding or
        /// removing items is reported by the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<ChartView> charts;
        private NetworkStatus networkStatus;

        private ICommand unitSettingsCommand;
        private ICommand dispatchCommand;
        private ICommand patientRecordCommand;
        private ICommand docsCommand;
        private ICommand supportCommand;
        private ICommand adminCommand;
        private ICommand selectChartCommand;
        private ICommand newChartCommand;
        private ICommand niteModeCommand;
        private ICommand logoutCommand;

        private bool isCADEnabled;
        private bool isShowYellow;
        private bool isShowRed;
        private bool isShowGreen;
        /// <summary>
        /// Starts true, so the crew counts as empty until something sets IsCrewEmpty to false.
        /// </summary>
        private bool isCrewEmpty = true;
        /// <summary>
        /// Starts true, so the screen reports itself enabled until IsEnable is set to false.
        /// </summary>
        private bool isEnable = true;
        private bool niteModeActive;
        private bool isUpdateCodeTable;
        private bool askUserExit;

        /// <summary>
        /// Only hands the view to the base class; sub-view models, commands and data are all
        /// assigned later through the properties.
        /// </summary>
        public HomeViewModel(IHomeView view)
            : base(view) {
        }

        public bool IsCrewEmpty {
            get { return isCrewEmpty; }
            set {
                isCrewEmpty = value;
                RaisePropertyChanged("IsCrewEmpty");
            }
        }

        /// <summary>
        /// The yellow, red and green flags are independent, and nothing in this class keeps only
        /// one of them true at a time.
        /// </summary>
        public bool IsShowYellow {
            get { return isShowYellow; }
            set {
                isShowYellow = value;
                RaisePropertyChanged("IsShowYellow");
            }
        }

        public bool IsShowRed {
            get { return isShowRed; }
            set {
                isShowRed = value;
                RaisePropertyChanged("IsShowRed");
            }
        }

        public bool IsShowGreen {
            get { return isShowGreen; }
            set {
                isShowGreen = value;
                RaisePropertyChanged("IsShowGreen");
            }
        }

        public string DisplayName {
            get { return displayName; }
            set {
                displayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        public UnitSettingsViewModel UnitSettingsView {
            get { return unitSettingsView; }
            set {
                unitSettingsView = value;
                RaisePropertyChanged("UnitSettingsView");
            }
        }

        public DispatchViewModel DispatchView {
            get { return dispatchView; }
            set {
                dispatchView = value;
                RaisePropertyChanged("DispatchView");
            }
        }

        public PatientRecordsViewModel PatientRecordsView {
            get { return patientRecordsView; }
            set {
                patientRecordsView = value;
                RaisePropertyChanged("PatientRecordsView");
            }
        }

        public DocumentViewModel DocumentView {
            get { return documentView; }
            set {
                documentView = value;
                RaisePropertyChanged("DocumentView");
            }
        }

        public SupportViewModel SupportView {
            get { return supportView; }
            set {
                supportView = value;
                RaisePropertyChanged("SupportView");
            }
        }

        public AdminViewModel AdminView {
            get { return adminView; }
            set {
                adminView = value;
                RaisePropertyChanged("AdminView");
            }
        }

        /// <summary>
        /// Like the other notifying setters, this has no equality check, so assigning the same
        /// value still raises CurrentView again.
        /// </summary>
        public object CurrentView {
            get { return currentView; }
            set {
                currentView = value;
                RaisePropertyChanged("CurrentView");
            }
        }

        public User CurrentUser {
            get { return currentUser; }
            set {
                currentUser = value;
                RaisePropertyChanged("CurrentUser");
            }
        }

        public ObservableCollection<ChartView> Charts {
            get { return charts; }
            set {
                charts = value;
                RaisePropertyChanged("Charts");
            }
        }

        public NetworkStatus NetworkStatus {
            get { return networkStatus; }
            set {
                networkStatus = value;
                RaisePropertyChanged("NetworkStatus");
            }
        }

        public bool IsCADEnabled {
            get { return isCADEnabled; }
            set {
                isCADEnabled = value;
                RaisePropertyChanged("IsCADEnabled");
            }
        }

        /// <summary>
        /// None of the command properties raise a change notification, so a command replaced after
        /// the view has read it is not picked up by the binding.
        /// </summary>
        public ICommand UnitSettingsCommand {
            get { return unitSettingsCommand; }
            set { unitSettingsCommand = value; }
        }

        public ICommand DispatchCommand {
            get { return dispatchCommand; }
            set { dispatchCommand = value; }
        }

        public ICommand PatientRecordCommand {
            get { return patientRecordCommand; }
            set { patientRecordCommand = value; }
        }

        public ICommand DocsCommand {
            get { return docsCommand; }
            set { docsCommand = value; }
        }

        public ICommand SupportCommand {
            get { return supportCommand; }
            set { supportCommand = value; }
        }

        public ICommand AdminCommand {
            get { return adminCommand; }
            set { adminCommand = value; }
        }

        public ICommand SelectChartCommand {
            get { return selectChartCommand; }
            set { selectChartCommand = value; }
        }

        public ICommand NewChartCommand {
            get { return newChartCommand; }
            set { newChartCommand = value; }
        }

        public ICommand NiteModeCommand {
            get { return niteModeCommand; }
            set { niteModeCommand = value; }
        }

        public ICommand LogoutCommand {
            get { return logoutCommand; }
            set { logoutCommand = value; }
        }

        public ICommand CloseCommand { get; set; }

        public bool IsEnable {
            get { return isEnable; }
            set { 
                isEnable = value; 
                RaisePropertyChanged("IsEnable"); 
            }
        }

        /// <summary>
        /// Plain auto-property with no notification; nothing in this class reads or writes it.
        /// </summary>
        public bool IsClickLogout { get; set; }

        public bool NiteModeActive {
            get { return niteModeActive; }
            set {
                niteModeActive = value;
                RaisePropertyChanged("NiteModeActive");
            }
        }

        public string NiteModeImagePath {
            get { return niteModeImagePath; }
            set {
                niteModeImagePath = value;
                RaisePropertyChanged("NiteModeImagePath");
            }
        }

        /// <summary>
        /// The backing field is isUpdateCodeTable, but the notification uses the property name
        /// UpdateCodeTable, which is the name bindings listen for.
        /// </summary>
        public bool UpdateCodeTable {
            get { return isUpdateCodeTable; }
            set { 
                isUpdateCodeTable = value;
                RaisePropertyChanged("UpdateCodeTable");
            }
        }

        /// <summary>
        /// Unlike most properties here, setting this raises no notification, so a view bound to it
        /// is not refreshed.
        /// </summary>
        public bool AskUserExit {
            get { return askUserExit; }
            set {
                askUserExit = value;
            }
        }

        /// <summary>
        /// Closes every open chart before the home window goes away, then returns true whatever the
        /// charts did.
        /// </summary>
        protected override bool OnClosing() {
            // The keys are copied into a separate list first, so the loop walks a snapshot and not
            // the live key collection, which Close may change.
            List<object> charts = new List<object>();
            FenveVoContext.Current.ChartViewModels.Keys.ForEach(k => {
                charts.Add(k);
            });

            for (int position = 0; position < charts.Count; position++) {
                // Each key is expected to be a ChartViewModel, and the value stored against it is
                // not used; IsInvokeRequired is switched on before Close runs.
                ChartViewModel chart = charts[position] as ChartViewModel;
                chart.IsInvokeRequired = true;
                chart.Close();
            }

            return true;
        }
    }
}
