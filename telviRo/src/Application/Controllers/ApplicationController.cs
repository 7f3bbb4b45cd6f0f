/*
 * Drives start-up and login. Run checks for an automatic update, then ConfigDownloadProcess
 * creates the local SQL Server CE database, resumes an unfinished download or refreshes
 * configuration on a BackgroundWorker while a splash screen shows progress. When a worker
 * finishes, table metadata, dynamic lookups, cached data tables and data validation rules are
 * loaded on a separate thread, the EKG import is checked, and the login window or main screen
 * follows. Meanwhile, if the configured Windows service is installed, a SignalR hub connection
 * receives commands for shutdown, chart uploads, chart closing, room assignment and chat. Each
 * handler updates open ChartViewModels, records a notification row in the local database and
 * answers through the same hub. A dispatcher timer rebuilds a dropped hub connection, and a
 * 30-second timer checks for idleness and forces a new login.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Configuration;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Linq;
    using System.Data.SqlServerCe;
    using System.ServiceProcess;
    using System.Diagnostics;
    using MeldaRelCommunications = meldaRel.Communications;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Gateways;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Cache;
    using telviRo.Framework.Data.Metadata;
    using telviRo.Framework.Data.SqlCE;
    using telviRo.Framework.Dynamic.Views;
    using telviRo.Framework.Messaging;
    using telviRo.Framework.Services;
    using telviRo.Framework.Services.Interfaces;
    using telviRo.Presentation.Views;
    using Microsoft.Win32;
    using telviRo.Wrappers;
    using evteZaEKGInterface;
    using Microsoft.AspNet.SignalR.Client;
    using System.Data.Common;

    /// <summary>
    /// Handles all the operation prior to Login and also during login process. Also controls when to show login window and when to show
    /// main screen window.
    /// </summary>
    internal class ApplicationController : Controller
    {
        /// <summary>
        /// Static field initialisers run once, when the class is first used, so the connection
        /// string below keeps the database name and password that FenveVoContext.Current held at
        /// that moment. Every static SqlCeConnection helper in this class opens with that string.
        /// </summary>
        private static string dbname = FenveVoContext.Current.CurrentDatabaseName;
        private static string pwd = FenveVoContext.Current.DatabasePassword;
        /// <summary>
        /// Builds the SqlCeConnection string for the encrypted local database, e.g. name X and
        /// password Y give "data source=X;password=Y;encrypt database=TRUE;".
        /// </summary>
        private static string strSQlCEConnection = string.Format("data source={0};password={1};encrypt database=TRUE;", dbname, pwd);

        #region PRIVATE VARIABLES

        /// <summary>
        /// Shows the regular login window; its result decides between the main screen and shutdown
        /// in ExecuteLoginProcess and ApplicationIdle.
        /// </summary>
        private LoginController loginController;

        /// <summary>
        /// Used when the local database is missing or incomplete; it returns the user name, the
        /// password and a services DataTable through ref parameters.
        /// </summary>
        private AlternateLoginController alternateLoginController;

        /// <summary>
        /// Lets the user pick a service and device name when no service id is stored yet.
        /// </summary>
        private ServiceSettingController serviceSettingController;

        /// <summary>
        /// Created lazily on the first ShowMainScreen and cleared in HomeController_Closed, so a
        /// fresh instance follows each re-login.
        /// </summary>
        private HomeController homeController;

        /// <summary>
        /// Factory invoked by ShowMainScreen, so no HomeController exists before the first
        /// successful login or user validation.
        /// </summary>
        private Func<HomeController> lazyLoadHomeController;

        private IMessageBoxService messageBoxService;

        /// <summary>
        /// Each splash controller is produced by this factory just before a BackgroundWorker
        /// starts, and is disposed before login or shutdown.
        /// </summary>
        private Func<SplashController> lazyLoadSplashController;

        private IMessenger messenger;

        private IApplicationService appService;

        /// <summary>
        /// Holds whichever BackgroundWorker was started last (database creation, update, or update
        /// from login); Dispose only disposes that one.
        /// </summary>
        private BackgroundWorker worker;

        /// <summary>
        /// Null whenever no splash is on screen; every place that disposes it sets it back to null,
        /// so a later null check skips a second dispose.
        /// </summary>
        private SplashController splashController;

        private INetworkStatusService networkStatusService;

        private IConfigurationService configurationService;

        private IMetadataProvider metadataProvider;

        private IDatabase database;

        /// <summary>
        /// Written only by Worker_DoWork and Worker_DoWorkFromLogin, and read by
        /// Worker_RunWorkerCompleted to choose between loading metadata and shutting down.
        /// </summary>
        private bool isDoWorkCompleted;

        /// <summary>
        /// Shared communication object from Communications.GetInstanceOfEmsCommunication; several
        /// methods of this class subscribe to its events.
        /// </summary>
        private Communications communication;

        /// <summary>
        /// One SplashMessage instance is reused for every progress update and sent through the
        /// messenger after each change.
        /// </summary>
        private SplashMessage splashMessage;

        private ILookupGateway lookupService;

        /// <summary>
        /// Thread running LoadDynamicLookupsInThread; both worker completion handlers Join it
        /// before moving on to the EKG and login steps.
        /// </summary>
        private Thread tableLoadThread;

        private Func<ERMobileChatController> lazyLoadERMobileChatController;

        /// <summary>
        /// Created by InitializeAutoLogoffFeature and ticking every 30 seconds into
        /// ApplicationIdle, which stops it while the login window is open.
        /// </summary>
        private System.Windows.Forms.Timer mainTimer;

        /// <summary>
        /// Update path taken from the server's reply in CheckForUpdates and passed as an argument
        /// by UpdateMobileClient.
        /// </summary>
        private string updateLocations;

        /// <summary>
        /// Full path in the application base directory where a downloaded EKG monitor installer is
        /// saved and from which InstalledNewFile runs it.
        /// </summary>
        private string localFileName;

        /// <summary>
        /// Last segment of the download URL; it is also shown in the splash progress text.
        /// </summary>
        private string ekgDownloadFileName;

        /// <summary>
        /// Filled through the ref parameter of ShowAlternateLogin or by RunFromLoginForUpdate.
        /// ShowLoginWindowAfterEkg uses it to validate the user without another login.
        /// </summary>
        private string userName = string.Empty;

        private string password = string.Empty;

        /// <summary>
        /// Maps each EKG import table name to 1 when MetadataTables contains it and 0 otherwise.
        /// EkgInstallationPreRequisities fills it and loads only the tables marked 1 into
        /// EkgImportDataSet.
        /// </summary>
        private Dictionary<string, int> ekgTableStatus = new Dictionary<string, int> { 
            { "SERVICE_MDT_ZOLL_REPORTS", 0 }, { "SERVICE_MDT_ZOLL_EVENTS", 0 }, 
            { "SERVICE_MDT_EKGIMPORT_EVENTS", 0 }, { "SERVICE_MDT_EKGIMPORT_REPORTS", 0 },
            { "SERVICE_MDT_PHILIPS_REPORTS", 0 }, { "SERVICE_MDT_PHILIPS_EVENTS", 0 } 
        };

        /// <summary>
        /// Holds the same table names in the same order as the keys of ekgTableStatus. The array is
        /// iterated to refresh that map and also serves as the lock object for the refresh.
        /// </summary>
        private string[] ekgTables = new string[] { 
            "SERVICE_MDT_ZOLL_REPORTS", "SERVICE_MDT_ZOLL_EVENTS", 
            "SERVICE_MDT_EKGIMPORT_EVENTS", "SERVICE_MDT_EKGIMPORT_REPORTS",
            "SERVICE_MDT_PHILIPS_REPORTS", "SERVICE_MDT_PHILIPS_EVENTS" 
        };

        /// <summary>
        /// Chooses the step after the EKG checks: true shows the login window; false tries
        /// ValidateUser with the stored user name and opens the main screen directly.
        /// Worker_RunWorkerCompleted sets it false, UpdateWorker_RunWorkerCompleted sets it true.
        /// </summary>
        private bool isRequiredShowLoginWindow = true;

        #endregion
        /// <summary>
        /// Current hub proxy that every handler answers through; connection_ClosedMSG replaces it
        /// with a proxy on the new connection. It stays null when the service named in the settings
        /// is not installed.
        /// </summary>
        private Microsoft.AspNet.SignalR.Client.IHubProxy _hub;
        /// <summary>
        /// Connection made by EstablishHubConnectionMessage; PartialChartUploadOn starts it again
        /// before replying.
        /// </summary>
        HubConnection connection;
        /// <summary>
        /// Connection built by each reconnection attempt; every attempt overwrites the previous
        /// reference.
        /// </summary>
        HubConnection connectionmsg;
        /// <summary>
        /// Captured once when the controller is constructed. The workers compare the last sync date
        /// plus UpdateInterval with this instant rather than with the clock at the time of the
        /// check.
        /// </summary>
        private DateTimeOffset currentdate = DateTime.Now;
        /// <summary>
        /// Registry key prefix; ConfigUpdate appends the service name to it to read the service's
        /// ImagePath.
        /// </summary>
        private string strWindowsServiceInstallPath = System.Configuration.ConfigurationManager.AppSettings.Get("WindowsServiceInstallPath");
        /// <summary>
        /// Windows service name used to decide whether to connect to the hub, to find the service's
        /// registry entry and to restart the service.
        /// </summary>
        private string strServiceName = System.Configuration.ConfigurationManager.AppSettings.Get("ServiceName");
        /// <summary>
        /// Its Tick runs connection_ClosedMSG on the dispatcher thread; StateCheckMsg starts it on
        /// a disconnect and a successful reconnect stops it.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
        private string strSignalRMessageURL = System.Configuration.ConfigurationManager.AppSettings.Get("SignalRMessageURL");
        /// <summary>
        /// Seconds between reconnection attempts, read once at construction; Convert.ToInt32 turns
        /// a missing setting into 0.
        /// </summary>
        private int ReconnectionInterval = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings.Get("ReconnectionInterval"));

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationController" /> class.
        /// </summary>
        /// <param name="loginController">The login controller.</param>
        /// <param name="alternateLoginController">The alternate login controller.</param>
        /// <param name="serviceSettingController">The service setting controller.</param>
        /// <param name="loadHomeController">The load home controller.</param>
        /// <param name="messageBoxService">The message box service.</param>
        /// <param name="messenger">The messenger.</param>
        /// <param name="appService">The application service.</param>
        /// <param name="dataStoreService">The data store service.</param>
        /// <param name="networkStatusService">The network status service.</param>
        /// <param name="configurationService">The settings configuration service.</param>
        /// <param name="loadSplashController">The load splash controller.</param>
        /// <param name="metadataProvider">The metadata provider.</param>
        /// <param name="database">The database.</param>
        /// <param name="lookupService">The lookup service.</param>
        /// <param name="lazyLoadERMobileChatController">The load chat controller.</param>
        public ApplicationController(
            LoginController loginController,
            AlternateLoginController alternateLoginController,
            ServiceSettingController serviceSettingController,
            Func<HomeController> loadHomeController,
            IMessageBoxService messageBoxService,
            IMessenger messenger,
            IApplicationService appService,
            IDataStoreService dataStoreService,
            INetworkStatusService networkStatusService,
            IConfigurationService configurationService,
            Func<SplashController> loadSplashController,
            IMetadataProvider metadataProvider,
            IDatabase database,
            ILookupGateway lookupService,
            Func<ERMobileChatController> lazyLoadERMobileChatController)
        {
            // Construction only stores the injected services and factories; no connection, window
            // or database access happens until Run.
            using (new Tracer("ApplicationController-Constructor"))
            {
                this.loginController = loginController;
                this.alternateLoginController = alternateLoginController;
                this.serviceSettingController = serviceSettingController;
                this.messageBoxService = messageBoxService;
                this.messenger = messenger;
                this.lazyLoadSplashController = loadSplashController;
                this.appService = appService;
                this.lazyLoadHomeController = loadHomeController;
                this.networkStatusService = networkStatusService;
                this.configurationService = configurationService;
                this.database = database;
                this.metadataProvider = metadataProvider;
                this.lookupService = lookupService;
                // The communication object is a shared instance, so event subscriptions made on it
                // persist for the whole process.
                this.communication = Communications.GetInstanceOfEmsCommunication;
                this.splashMessage = new SplashMessage();
                this.lazyLoadERMobileChatController = lazyLoadERMobileChatController;

                // Each tick makes one reconnection attempt; the timer only starts when a hub
                // connection reports Disconnected.
                dispatcherTimer.Tick += new EventHandler(connection_ClosedMSG);
                // For example, ReconnectionInterval 10 gives a tick every ten seconds until a
                // rebuilt connection reaches Connected.
                dispatcherTimer.Interval = new TimeSpan(0, 0, ReconnectionInterval);
            }
        }
        #region Private Methods
        /// <summary>
        /// Called from MainTimerTick every 30 seconds; it acts only when the context reports
        /// idleness and the main screen exists.
        /// </summary>
        private void ApplicationIdle()
        {
            if (FenveVoContext.Current.IsApplicationIdle)
            {
                if (homeController != null)
                {
                    // Views are minimised and the timer stopped before the modal login window
                    // opens, so no further tick re-enters this method while it waits for
                    // credentials.
                    homeController.MinimizeViews();
                    mainTimer.Stop();

                    // A successful login restores the views and resumes idle checks. A cancelled
                    // or failed login ends the application explicitly, because Run set the
                    // shutdown mode to OnExplicitShutdown.
                    if (loginController.ShowLoginWindow().Value)
                    {
                        homeController.MinimizeViews(true);
                        mainTimer.Start();
                    }
                    else
                    {
                        this.appService.SetApplicationShutdownMode(ShutdownMode.OnExplicitShutdown);
                        this.appService.Shutdown();
                    }
                }
            }
        }

        /// <summary>
        /// Runs this instance.
        /// </summary>
        public void Run()
        {
            // The order matters. Explicit shutdown mode comes first, so closing login or splash
            // windows does not end the application. Then comes the hub connection, then the update
            // check with the service id already stored locally. Only when no update was launched
            // does the configuration download start.
            using (new Tracer("ApplicationController-Constructor"))
            {
                this.appService.SetApplicationShutdownMode(ShutdownMode.OnExplicitShutdown);
                this.LoadCommands();
                // GetCurrentServiceID returns an empty string when the local database has no
                // service row. ProcessAutomaticUpdates then returns false and start-up continues;
                // CreateDataBase repeats the check once a service is chosen.
                if (ProcessAutomaticUpdates(GetCurrentServiceID()))
                {
                    this.appService.Shutdown();
                }
                else
                {
                    ConfigDownloadProcess();
                }
            }
        }
        public void LoadCommands()
        {
            // Stores the returned proxy, which is still null when the Windows service is not
            // installed.
            _hub = EstablishHubConnectionMessage();
        }
        public IHubProxy EstablishHubConnectionMessage()
        {
            // Connects only when a Windows service with the configured name is installed on this
            // machine; otherwise the method returns the existing proxy, which is null on first
            // use.
            var isServiceInstalled = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == strServiceName);
            try
            {
                if (isServiceInstalled != null)
                {
                    // Each On registration below binds a server-side method name to a local
                    // handler. The names must match the hub exactly. The same list is repeated in
                    // connection_ClosedMSG because the registrations belong to one proxy.
                    connection = new HubConnection(strSignalRMessageURL);
                    _hub = connection.CreateHubProxy("MyHub");
                    // A later drop to Disconnected starts the reconnection timer.
                    connection.StateChanged += (state) => StateCheckMsg(state);
                    //map commands to local action
                    _hub.On<HubService>("ReceiveMessageForServiceIDFromWS", (hService) => ReceiveMessageForServiceIDFromWS(hService));
                    _hub.On<HubService>("ReceiveMessageForShutdownFromWS", (hService) => AppshutdownFromAdminClient(hService));
                    _hub.On<HubService>("ReceiveMessageForPartialChartUploadFromWS", (hService) => PartialChartUpload(hService));
                    _hub.On<HubService>("ReceiveMessageForPartialChartUploadONFromWS", (hService) => PartialChartUploadOn(hService));
                    _hub.On<HubService, ExceptionMessage>("ReceiveMessageForPartialChartUploadOFFFromWS", (hService, objexpmsg) => PartialChartUploadOff(hService, objexpmsg));
                    _hub.On<HubService>("ReceiveMessageForFullChartUploadFromWS", (hService) => FullChartUpload(hService));
                    _hub.On<string, string, string>("ReceiveRefreshMobileAppPatientGridFromWS", (x, y, c) => ReceiveRefreshMobileAppPatientGridFromWS(x, y, c));
                    _hub.On<HubService>("ReceiveStartConfigDBUpdateToMobile", (hService) => ReceiveStartConfigDBUpdateToMobile(hService));
                    _hub.On("ReceiveStopConfigDBUpdateToMobile", () => ReceiveStopConfigDBUpdateToMobile());
                    _hub.On<HubService>("ReceiveAssignRoomFromWPF", (hService) => AssignRoomFromER(hService));
                    _hub.On<string>("ReceiveSendMsgToMobileAppFromWPF", (msgER) => ReceiveERChatMessage(msgER));
                    // Start is waited on synchronously, so Run blocks until the connection is up
                    // or has failed. A failure arrives as an AggregateException, and its
                    // InnerException is logged below.
                    connection.Start().Wait();
                }
                return _hub;
            }
            catch (Exception EX)
            {
                // The user is told the service could not be reached, but start-up continues
                // without a hub.
                messageBoxService.ShowOk(StringDeclarations.Information, string.Format(StringDeclarations.SignalRConnError, strServiceName.ToUpper()), CustomDialogIcon.ServiceDown);
                FileLogger logger = new FileLogger();
                logger.LogCommunicationError(string.Format(StringDeclarations.SignalRConnError.ToString(), strServiceName.ToUpper()) +" "+ EX.InnerException.ToString(), EX);
                return _hub;
            }

        }
        /// <summary>
        /// Registered on the first connection and on every rebuilt one, so whichever connection
        /// drops starts the reconnection timer.
        /// </summary>
        private void StateCheckMsg(StateChange state)
        {
            if (state.NewState == Microsoft.AspNet.SignalR.Client.ConnectionState.Disconnected)
            {
                dispatcherTimer.Start();
            }
        }
        /// <summary>
        /// Runs on every dispatcher timer tick while disconnected; each attempt creates a new
        /// connection and proxy and rewires all handlers before starting.
        /// </summary>
        private void connection_ClosedMSG(object sender, EventArgs e)
        {
            try
            {
                connectionmsg = new HubConnection(strSignalRMessageURL);
                // Replacing _hub makes every later Invoke in the handlers go through the newest
                // proxy; the connection field is left as it was.
                _hub = connectionmsg.CreateHubProxy("MyHub");
                connectionmsg.StateChanged += (state) => StateCheckMsg(state);
                //map commands to local action
                _hub.On<HubService>("ReceiveMessageForServiceIDFromWS", (hService) => ReceiveMessageForServiceIDFromWS(hService));
                _hub.On<HubService>("ReceiveMessageForShutdownFromWS", (hService) => AppshutdownFromAdminClient(hService));
                _hub.On<HubService>("ReceiveMessageForPartialChartUploadFromWS", (hService) => PartialChartUpload(hService));
                _hub.On<HubService>("ReceiveMessageForPartialChartUploadONFromWS", (hService) => PartialChartUploadOn(hService));
                _hub.On<HubService, ExceptionMessage>("ReceiveMessageForPartialChartUploadOFFFromWS", (hService, objexpmsg) => PartialChartUploadOff(hService, objexpmsg));
                _hub.On<HubService>("ReceiveMessageForFullChartUploadFromWS", (hService) => FullChartUpload(hService));
                _hub.On<string, string, string>("ReceiveRefreshMobileAppPatientGridFromWS", (x, y, c) => ReceiveRefreshMobileAppPatientGridFromWS(x, y, c));
                _hub.On<HubService>("ReceiveStartConfigDBUpdateToMobile", (hService) => ReceiveStartConfigDBUpdateToMobile(hService));
                _hub.On("ReceiveStopConfigDBUpdateToMobile", () => ReceiveStopConfigDBUpdateToMobile());
                _hub.On<HubService>("ReceiveAssignRoomFromWPF", (hService) => AssignRoomFromER(hService));
                _hub.On<string>("ReceiveSendMsgToMobileAppFromWPF", (msgER) => ReceiveERChatMessage(msgER));
                // Start blocks the dispatcher thread until it completes. Only a Connected state
                // stops the timer; otherwise the next tick tries again with another new
                // connection.
                connectionmsg.Start().Wait();
                if (connectionmsg.State == Microsoft.AspNet.SignalR.Client.ConnectionState.Connected)
                {
                    dispatcherTimer.Stop();
                }
            }
            catch (Exception EX)
            {
                // Failed attempts are only logged; the timer keeps running, so retries continue.
                FileLogger logger = new FileLogger();
                logger.LogCommunicationError(string.Format(StringDeclarations.SignalRConnError.ToString(), strServiceName.ToUpper()) + " " + EX.InnerException.ToString(), EX);
            }

        }
        /// <summary>
        /// Handles an administrator's shutdown request. The question is shown through
        /// ExecuteAction.OnUIThread, and the answer is recorded in the local notification table
        /// before the reply goes through the hub.
        /// </summary>
        public void AppshutdownFromAdminClient(HubService objHubService)
        {
            try
            {
                ExecuteAction.OnUIThread(() =>
                {
                    if (messageBoxService.ShowOkCancelWithLabel(
                        StringDeclarations.ApplicationShutDown,
                             StringDeclarations.ShutDownAlert,
                             CustomDialogIcon.Warning, "SHUTDOWN", "OK", "", "") == CustomDialogResult.Ok)
                    {
                        // Recording and replying come before Environment.Exit, which ends the
                        // process at once with exit code 1, without the normal application
                        // shutdown.
                        GetSelectedRequest("SHUTDOWN", "OK");
                        _hub.Invoke("SendShutdownFromWPF", objHubService);
                        Environment.Exit(1);
                    }
                    else
                    {
                        // On Cancel the application keeps running; the stored answer is CANCEL,
                        // and the same SendShutdownFromWPF reply is sent with the unchanged
                        // HubService.
                        GetSelectedRequest("SHUTDOWN", "CANCEL");
                        _hub.Invoke("SendShutdownFromWPF", objHubService);
                    }
                });
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("AppshutdownFromAdminClient", EX);
            }

        }
        /// <summary>
        /// Writes the user's answer into the notification table through the
        /// UpdateResponseNotification query, e.g. RESPACTION "SHUTDOWN" and RESPACTIONDESC "OK".
        /// Any database error is logged and swallowed, so callers carry on and reply to the hub
        /// regardless.
        /// </summary>
        public static void GetSelectedRequest(string RESPACTION, string RESPACTIONDESC)
        {
            try
            {
                using (SqlCeConnection con = new SqlCeConnection(strSQlCEConnection))
                {
                    using (SqlCeCommand command = con.CreateCommand())
                    {
                        con.Open();
                        SqlCeCommand cmd = new SqlCeCommand(GatewayQueriesResource.UpdateResponseNotification, con);
                        cmd.Parameters.AddWithValue("@RESPACTION", RESPACTION);
                        cmd.Parameters.AddWithValue("@RESPACTIONDESC", RESPACTIONDESC);
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                }
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("GetSelectedRequest", EX);
            }

        }
        /// <summary>
        /// Answers a request for this client's service id. A notification row records the request
        /// together with the id read from the local database, then the unchanged HubService is
        /// echoed back.
        /// </summary>
        public void ReceiveMessageForServiceIDFromWS(HubService objHubService)
        {
            try
            {
                string _servIDfinal = GetCurrentServiceID();
                using (var con = new SqlCeConnection(strSQlCEConnection))
                {
                    using (var command = con.CreateCommand())
                    {
                        con.Open();
                        SqlCeCommand cmd = new SqlCeCommand(GatewayQueriesResource.InsertNotificationRequest, con);
                        cmd.Parameters.AddWithValue("@REQACTION", "SERVICEID");
                        cmd.Parameters.AddWithValue("@REQACTIONDESC", "SERVICEID");
                        // REQUESTEDBY falls back to an empty string when nobody is logged in yet.
                        cmd.Parameters.AddWithValue("@REQUESTEDBY", (FenveVoContext.Current.CurrentUser == null ? "" : FenveVoContext.Current.CurrentUser.FirstName.ToSafeString()));
                        // Each notification row gets a fresh GUID, so repeated requests create
                        // separate rows.
                        cmd.Parameters.AddWithValue("@GUID", Guid.NewGuid().ToString());
                        cmd.Parameters.AddWithValue("@RESPACTION", "SERVICEID");
                        cmd.Parameters.AddWithValue("@RESPACTIONDESC", _servIDfinal);
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                }
                // The reply sits inside the same try as the insert, so a database failure also
                // suppresses the reply; the error is only logged.
                _hub.Invoke("SendServiceIDFromWPF", objHubService);
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("ReceiveMessageForServiceIDFromWS", EX);
            }
        }
        /// <summary>
        /// Gets the service id stored in the local database.
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentServiceID()
        {
            // Returns the Service_ID from the services table as text. It returns an empty string
            // when the table has no rows or the read fails; the failure is logged. Run and
            // ReceiveMessageForServiceIDFromWS call it as a static helper using the connection
            // string built at type initialisation.
            string SERVICEID = string.Empty;
            try
            {
                using (SqlCeConnection con = new SqlCeConnection(strSQlCEConnection))
                {
                    using (SqlCeCommand command = con.CreateCommand())
                    {
                        con.Open();
                        command.CommandText = "select Service_ID from services";
                        command.CommandType = System.Data.CommandType.Text;
                        // ExecuteScalar yields the first column of the first row, so only one
                        // service id is read even if the table holds several.
                        object result = command.ExecuteScalar();
                        con.Close();
                        if (result != null)
                        {
                            SERVICEID = result.ToSafeString();
                        }
                    }
                }
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("GetCurrentServiceID", EX);
            }
            return SERVICEID;
        }
        /// <summary>
        /// Marks the open charts named in a partial-upload request. MessageParam lists chart ids
        /// separated by '*'. Ids that match an open chart are collected, and those charts turn
        /// yellow with the progress bar hidden. The outcome is stored for the auto-closing popup
        /// before the reply.
        /// </summary>
        public void PartialChartUpload(HubService objHubService)
        {
            try
            {
                List<int> lstChart = new List<int>();
                bool isReqSent = false;
                // Non-numeric entries make Convert.ToDecimal throw FormatException, which lands in
                // the catch, so nothing is recorded and no reply is sent.
                string[] ichart = objHubService.MessageParam.Split('*');
                List<int> iChart = new List<int>();

                foreach (string str in ichart)
                {
                    if (FenveVoContext.Current.ChartViewModels.Count > 0)
                    {
                        // ChartViewModels maps each open chart's view model (key) to its chart id
                        // (decimal value); the inner loop stops at the first view model carrying
                        // the requested id.
                        foreach (var key in FenveVoContext.Current.ChartViewModels)
                        {
                            if (key.Value.Equals(Convert.ToDecimal(str)))
                            {
                                iChart.Add(Convert.ToInt32(key.Value));

                                if (iChart.Count > 0)
                                {
                                    isReqSent = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (isReqSent)
                {
                    lstChart = iChart;
                }
                // Joins the ids of all open charts with '*' for the shared ChartCollection state;
                // e.g. open charts 101 and 205 give "101*205".
                string chatlist = string.Empty;
                foreach (var key in FenveVoContext.Current.ChartViewModels)
                {
                    chatlist = chatlist + key.Value + "*";
                    if (lstChart.Contains(Convert.ToInt32(key.Value)))
                    {

                        // Finds the view model whose id matches; this is key.Key itself unless two
                        // open charts share the same id.
                        var chart = FenveVoContext.Current.ChartViewModels
                                        .Where(c => c.Value.Compare(key.Value))
                                        .Select(s => s.Key).FirstOrDefault() as ChartViewModel;
                        chart.IsShowUpYellow = true;
                        chart.IsShowChartUploadProgressBar = false;
                    }
                }
                chatlist = chatlist.TrimEnd('*');
                ChartCollection.chartlist = chatlist;
                ChartCollection.progressstatus = "PARTIALOPENCHART";
                // Example: request "101*300" with charts 101 and 205 open stores RESPACTIONDESC
                // "101" (matched) and REQACTIONDESC "101*300" (requested). When nothing matches,
                // the response list is empty.
                UpdateDbForChartUploadAutoClosePopup("PARTIALOPENCHART", string.Join("*", lstChart), "PARTIALOPENCHART", string.Join("*", ichart));
                _hub.Invoke("SendPartialChartUploadFromWPF", objHubService);
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("PartialChartUpload", EX);
            }
        }
        /// <summary>
        /// Inserts one row through InsertNotificationRequest with the given request and response
        /// pairs, the current user's first name and a fresh GUID. Failures are logged and not
        /// rethrown, so PartialChartUpload still replies when the row could not be written.
        /// </summary>
        public static void UpdateDbForChartUploadAutoClosePopup(string RESPACTION, string RESPACTIONDESC, string REQACTION, string REQACTIONDESC)
        {
            try
            {
                using (SqlCeConnection con = new SqlCeConnection(strSQlCEConnection))
                {
                    using (SqlCeCommand command = con.CreateCommand())
                    {

                        string responseactiondesc = RESPACTIONDESC;
                        con.Open();
                        SqlCeCommand cmd = new SqlCeCommand(GatewayQueriesResource.InsertNotificationRequest, con);
                        cmd.Parameters.AddWithValue("@REQACTION", REQACTION);
                        cmd.Parameters.AddWithValue("@REQACTIONDESC", REQACTIONDESC);
                        cmd.Parameters.AddWithValue("@REQUESTEDBY", FenveVoContext.Current.CurrentUser.FirstName);
                        cmd.Parameters.AddWithValue("@GUID", Guid.NewGuid().ToString());
                        cmd.Parameters.AddWithValue("@RESPACTION", RESPACTION);
                        cmd.Parameters.AddWithValue("@RESPACTIONDESC", responseactiondesc);
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                }
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("UpdateDbForChartUploadAutoClosePopup", EX);
            }
        }
        /// <summary>
        /// First progress step of a partial upload. The chart whose id is in ChartId is remembered
        /// in ChartCollection, and its progress bar is shown. After a three-second pause the bar is
        /// set to 20, where PartialChartUploadOff continues.
        /// </summary>
        public void PartialChartUploadOn(HubService objHubService)
        {
            try
            {
                int chartid = Convert.ToInt32(objHubService.ChartId);
                ChartCollection.prid = chartid;
                ChartCollection.progressstatus = "PARTIALUPLOADON";
                var chart = FenveVoContext.Current.ChartViewModels
                                            .Where(c => c.Value.Compare(chartid))
                                            .Select(s => s.Key).FirstOrDefault() as ChartViewModel;
                chart.IsShowChartUploadProgressBar = true;
                chart.IsShowUpYellow = false;
                chart.StatusMessage = "0% Calculationg Upload Speed.";
                // Thread.Sleep blocks the thread running this hub handler for three seconds while
                // the speed message stays visible.
                Thread.Sleep(3000);
                chart.StatusMessage = "";
                chart.ProgressValue = 20;
                // The first hub connection is started and waited on before the reply goes out
                // through the current proxy.
                connection.Start().Wait();
                _hub.Invoke("SendPartialChartUploadONFromWPF", objHubService);
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("PartialChartUploadOn", EX);
            }
        }
        /// <summary>
        /// Final step of a partial upload. An empty NewPRID marks failure: the bar drops to 5, the
        /// chart turns red and the server's CustomMessage is shown. Otherwise the bar runs to
        /// completion, the title shows the new PRID and the chart is re-keyed to it. Both paths
        /// reply with the two received objects.
        /// </summary>
        public void PartialChartUploadOff(HubService objHubService, ExceptionMessage objexpmsg)
        {
            try
            {
                bool isvalid = true;
                // Only the empty string counts as failure here.
                if (objexpmsg.NewPRID == string.Empty)
                {
                    isvalid = false;
                }

                var chartid = Convert.ToInt32(objHubService.FailedChartId);

                if (isvalid)
                {
                    // The patient name is appended in parentheses, e.g. " (name)", when present,
                    // and left out otherwise.
                    string patientname = (!string.IsNullOrEmpty(Convert.ToString(objHubService.PatientName))) ? " (" + Convert.ToString(objHubService.PatientName) + ")" : "";
                    ChartCollection.prid = chartid;
                    ChartCollection.progressstatus = "PARTIALUPLOADOFF";
                    var chart = FenveVoContext.Current.ChartViewModels
                                        .Where(c => c.Value.Compare(chartid))
                                        .Select(s => s.Key).FirstOrDefault() as ChartViewModel;

                    // Each pass adds 10 and then 1, so the bar shows 20, 31, 42, 53, 64, 75, 86,
                    // 97 and 108, with 250 ms between steps (about 2.25 seconds in all).
                    for (int i = 20; i < 110; i = i + 10, i++)
                    {
                        chart.ProgressValue = i;
                        System.Threading.Thread.Sleep(250);
                    }
                    chart.IsShowChartUploadProgressBar = false;
                    chart.IsChartUploaded = true;
                    // Example: NewPRID "1234" with a patient name gives the title "Chart # 1234
                    // (name)".
                    chart.DisplayTitle = "Chart # " + Convert.ToString(objexpmsg.NewPRID) + patientname;
                    chart.IsShowPartialUploadProgess = true;
                    chart.StatusMessage = "99% Finishing Chart Upload";
                    // The one-second pauses keep each status text on screen before the next one
                    // replaces it.
                    System.Threading.Thread.Sleep(1000);
                    chart.StatusMessage = "Upload Complete.";
                    System.Threading.Thread.Sleep(1000);
                    chart.StatusMessage = "New PRID is  " + Convert.ToString(objexpmsg.NewPRID);
                    chart.IsShowUpGreen = true;
                    chart.IsShowPartialUploadProgess = false;
                    chart.StatusMessage = "";
                    chart.ProgressValue = 0;
                    // Both messages go to PatientRecordController so that the record list and the
                    // chart title refresh.
                    Messenger.Default.Send<object, PatientRecordController>(StringDeclarations.UpdateRecords);
                    Messenger.Default.Send<object, PatientRecordController>(StringDeclarations.UpdateChartTitle);
                    dynamic updActChart = "";
                    // The view model still carrying the old chart id is found, removed and
                    // re-added with the new PRID. Later lookups by id, such as in AssignRoomFromER
                    // or ReceiveERChatMessage, then find the chart under its new number; e.g.
                    // chart 57 uploaded as 1234 ends up mapped to 1234.
                    foreach (var item in FenveVoContext.Current.ChartViewModels) { if (Convert.ToInt32(item.Value) == chartid) { updActChart = item.Key; } }
                    FenveVoContext.Current.ChartViewModels.Remove(updActChart);
                    FenveVoContext.Current.ChartViewModels.Add(updActChart, Convert.ToDecimal(objexpmsg.NewPRID));

                }
                else
                {
                    var chart = FenveVoContext.Current.ChartViewModels
                                         .Where(c => c.Value.Compare(chartid))
                                         .Select(s => s.Key).FirstOrDefault() as ChartViewModel;
                    // On failure the bar stays at 5 for two seconds, then it is hidden and the red
                    // marker is set.
                    chart.ProgressValue = 5;
                    System.Threading.Thread.Sleep(2000);
                    chart.IsShowChartUploadProgressBar = false;
                    chart.IsShowUpRed = true;

                    // The error is shown through ExecuteAction.OnUIThread, as in the other hub
                    // handlers that open dialogs.
                    ExecuteAction.OnUIThread(() =>
                    {
                        messageBoxService.ShowOk(StringDeclarations.Error, objexpmsg.CustomMessage, CustomDialogIcon.Information);
                    });


                }
                _hub.Invoke("SendPartialChartUploadOFFFromWPF", objHubService, objexpmsg);
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("PartialChartUploadOff", EX);
            }
        }
        /// <summary>
        /// Returns true when at least one of the given charts was created by a user marked
        /// LOGGED_IN = 1. The ids are joined with commas for the IN clause, e.g. [101, 205] gives
        /// "101,205". Any error is logged and yields false. FullChartUpload calls it only with at
        /// least one id.
        /// </summary>
        public static bool CheckLoggedInChart(List<int> lstopencharts)
        {
            string charlist = string.Empty;
            try
            {
                for (int i = 0; i < lstopencharts.Count; i++)
                {
                    charlist = charlist + lstopencharts[i] + ",";
                }
                charlist = charlist.TrimEnd(',');

                using (SqlCeConnection con = new SqlCeConnection(strSQlCEConnection))
                {
                    using (SqlCeCommand command = con.CreateCommand())
                    {
                        con.Open();
                        command.CommandText = "SELECT COUNT(1) FROM PR_MAIN PM INNER JOIN USERS U ON PM.created_by = U.USER_ID WHere PRID IN (" + charlist + ") AND U.LOGGED_IN = 1";
                        command.CommandType = System.Data.CommandType.Text;
                        object result = command.ExecuteScalar();
                        con.Close();
                        if (Convert.ToInt32(result) > 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("CheckLoggedInChart", EX);
                return false;
            }

        }
        /// <summary>
        /// Closes each open chart whose id appears in the '*'-separated list. The ids are first
        /// compared as strings to see whether any overlap exists; then every requested id is looked
        /// up, and its view model is closed if found.
        /// </summary>
        public static void CloseRequestedChart(string msgs)
        {
            try
            {
                string[] chartid = msgs.Split('*');
                List<string> lstchart = new List<string>();

                string chatlist = string.Empty;
                if (FenveVoContext.Current.ChartViewModels.Count > 0)
                {
                    foreach (var key in FenveVoContext.Current.ChartViewModels)
                    {
                        // Convert.ToString of the decimal id must equal the requested text
                        // exactly, e.g. "101"; a request for "0101" would not count as a match.
                        lstchart.Add(Convert.ToString(key.Value));
                        chatlist = chatlist + key.Value + "*";
                    }
                    var commonchat = lstchart.Intersect(chartid.ToList());
                    int count = commonchat.Count();
                    if (count > 0)
                    {
                        foreach (string cc in chartid)
                        {
                            var ch = FenveVoContext.Current.ChartViewModels
                                        .Where(c => c.Value.Compare(cc))
                                        .Select(s => s.Key).FirstOrDefault() as ChartViewModel;
                            if (ch != null)
                            {
                                // Close is called while enumerating the requested ids, not
                                // ChartViewModels itself.
                                ch.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("CloseRequestedChart", EX);
            }
        }
        /// <summary>
        /// Handles a full-upload request for the charts listed in MessageParam ('*'-separated). Up
        /// to three notification rows are written: one when no matched chart belongs to a logged-in
        /// user, one when the administrator's answer is false, and one for the user's choice in the
        /// close dialog. Exactly one SendFullChartUploadFromWPF reply follows, either after the
        /// dialog or directly.
        /// </summary>
        public void FullChartUpload(HubService objHubService)
        {
            try
            {
                List<int> lstopencharts = new List<int>();
                string[] ichart = objHubService.MessageParam.Split('*');
                List<int> iChart = new List<int>();
                bool isReqSent = false;

                // Matching works as in PartialChartUpload: requested ids are compared with open
                // chart ids, taking at most one match per requested id.
                foreach (string str in ichart)
                {
                    if (FenveVoContext.Current.ChartViewModels.Count > 0)
                    {
                        foreach (var key in FenveVoContext.Current.ChartViewModels)
                        {
                            if (key.Value.Equals(Convert.ToDecimal(str)))
                            {
                                iChart.Add(Convert.ToInt32(key.Value));

                                if (iChart.Count > 0)
                                {
                                    isReqSent = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (isReqSent)
                {
                    lstopencharts = iChart;
                }
                //db code to insert details about charts whose user is not logged in
                if (lstopencharts.Count > 0 && !CheckLoggedInChart(lstopencharts))
                {
                    using (SqlCeConnection con = new SqlCeConnection(strSQlCEConnection))
                    {
                        using (SqlCeCommand command = con.CreateCommand())
                        {
                            string responseactiondesc = "CHARTUSERNOTLOGGEDIN";
                            con.Open();
                            SqlCeCommand cmd = new SqlCeCommand(GatewayQueriesResource.InsertNotificationRequest, con);
                            cmd.Parameters.AddWithValue("@REQACTION", objHubService.ReqAction);
                            cmd.Parameters.AddWithValue("@REQACTIONDESC", objHubService.MessageParam);
                            // REQUESTEDBY uses the hub's UserName when the current user has no
                            // first name.
                            cmd.Parameters.AddWithValue("@REQUESTEDBY", (string.IsNullOrEmpty(FenveVoContext.Current.CurrentUser.FirstName) ? objHubService.UserName : FenveVoContext.Current.CurrentUser.FirstName));
                            cmd.Parameters.AddWithValue("@GUID", Guid.NewGuid().ToString());
                            cmd.Parameters.AddWithValue("@RESPACTION", responseactiondesc);
                            cmd.Parameters.AddWithValue("@RESPACTIONDESC", responseactiondesc);
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }
                    }
                }
                // AdminResponse is read as "bool|...", and only the part before the first '|' is
                // parsed, as "true" or "false" in any case. Any other text makes Convert.ToBoolean
                // throw, which skips the remaining steps and the reply.
                string resstatus = objHubService.AdminResponse.Split('|')[0].ToString();
                if (!Convert.ToBoolean(resstatus))
                {
                    using (SqlCeConnection con = new SqlCeConnection(strSQlCEConnection))
                    {
                        using (SqlCeCommand command = con.CreateCommand())
                        {
                            // With no requested chart open, the row is stored as ALLCHARTSCLOSED;
                            // otherwise the matched ids are stored, e.g. "101".
                            string respchartlst = string.Join("*", lstopencharts);

                            con.Open();
                            SqlCeCommand cmd = new SqlCeCommand(GatewayQueriesResource.InsertNotificationRequest, con);
                            cmd.Parameters.AddWithValue("@REQACTION", objHubService.ReqAction);
                            cmd.Parameters.AddWithValue("@REQACTIONDESC", objHubService.MessageParam);
                            cmd.Parameters.AddWithValue("@REQUESTEDBY", (string.IsNullOrEmpty(FenveVoContext.Current.CurrentUser.ToSafeString()) ? objHubService.UserName : FenveVoContext.Current.CurrentUser.FirstName));
                            cmd.Parameters.AddWithValue("@GUID", Guid.NewGuid().ToString());
                            if (respchartlst == string.Empty)
                            {
                                cmd.Parameters.AddWithValue("@RESPACTION", "ALLCHARTSCLOSED");
                                cmd.Parameters.AddWithValue("@RESPACTIONDESC", "ALLCHARTSCLOSED");
                            }
                            else
                            {
                                cmd.Parameters.AddWithValue("@RESPACTION", objHubService.ReqAction);
                                cmd.Parameters.AddWithValue("@RESPACTIONDESC", respchartlst);
                            }
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }
                    }
                }

                // Tracks whether the reply is sent from inside the dialog callback, so that it is
                // not sent again below.
                bool isSentAfterDialog = false;
                if (iChart.Count > 0)
                {
                    string respstatus = objHubService.AdminResponse.Split('|')[0];
                    if (Convert.ToBoolean(respstatus))
                    {
                        isSentAfterDialog = true;
                        ExecuteAction.OnUIThread(() =>
                        {
                            // The dialog receives the requested ids joined by '*' along with its
                            // labels; Cancel or a dialog closed without a choice (None) count as
                            // refusal.
                            var msgres = messageBoxService.ShowOkCancelWithLabel(StringDeclarations.ChartClose, StringDeclarations.ChartCloseText, CustomDialogIcon.Warning, "CHARTOPEN", "OK", "CHARTCLOSEDOK", string.Join("*", ichart));
                            if (msgres == CustomDialogResult.Cancel || msgres == CustomDialogResult.None)
                            {
                                using (SqlCeConnection con = new SqlCeConnection(strSQlCEConnection))
                                {
                                    using (SqlCeCommand command = con.CreateCommand())
                                    {
                                        // Refusal stores CHARTCLOSEDCANCEL with the matched ids,
                                        // and the charts stay open.
                                        string responseactiondesc = "CHARTCLOSEDCANCEL";
                                        string respchartlst = string.Join("*", iChart);

                                        con.Open();
                                        SqlCeCommand cmd = new SqlCeCommand(GatewayQueriesResource.InsertNotificationRequest, con);
                                        cmd.Parameters.AddWithValue("@REQACTION", objHubService.ReqAction);
                                        cmd.Parameters.AddWithValue("@REQACTIONDESC", objHubService.MessageParam);
                                        cmd.Parameters.AddWithValue("@REQUESTEDBY", (string.IsNullOrEmpty(FenveVoContext.Current.CurrentUser.ToSafeString()) ? objHubService.UserName : FenveVoContext.Current.CurrentUser.FirstName));
                                        cmd.Parameters.AddWithValue("@GUID", Guid.NewGuid().ToString());
                                        cmd.Parameters.AddWithValue("@RESPACTION", responseactiondesc);
                                        cmd.Parameters.AddWithValue("@RESPACTIONDESC", respchartlst);
                                        cmd.ExecuteNonQuery();
                                        con.Close();
                                    }
                                }
                            }
                            else
                            {
                                using (SqlCeConnection con = new SqlCeConnection(strSQlCEConnection))
                                {
                                    using (SqlCeCommand command = con.CreateCommand())
                                    {
                                        // Acceptance stores CHARTCLOSEDOK and then closes every
                                        // requested chart that is open.
                                        string responseactiondesc = "CHARTCLOSEDOK";
                                        string respchartlst = string.Join("*", iChart);

                                        con.Open();
                                        SqlCeCommand cmd = new SqlCeCommand(GatewayQueriesResource.InsertNotificationRequest, con);
                                        cmd.Parameters.AddWithValue("@REQACTION", objHubService.ReqAction);
                                        cmd.Parameters.AddWithValue("@REQACTIONDESC", objHubService.MessageParam);
                                        cmd.Parameters.AddWithValue("@REQUESTEDBY", (string.IsNullOrEmpty(FenveVoContext.Current.CurrentUser.ToSafeString()) ? objHubService.UserName : FenveVoContext.Current.CurrentUser.FirstName));
                                        cmd.Parameters.AddWithValue("@GUID", Guid.NewGuid().ToString());
                                        cmd.Parameters.AddWithValue("@RESPACTION", responseactiondesc);
                                        cmd.Parameters.AddWithValue("@RESPACTIONDESC", respchartlst);
                                        cmd.ExecuteNonQuery();
                                        con.Close();
                                    }
                                }
                                CloseRequestedChart(string.Join("*", ichart));
                            }
                            // The reply is sent only after the user's choice has been recorded.
                            _hub.Invoke("SendFullChartUploadFromWPF", objHubService);
                        });
                    }
                }
                // Reached when no chart matched or the administrator's answer was false; the
                // request is answered without asking the user.
                if (!isSentAfterDialog)
                {
                    _hub.Invoke("SendFullChartUploadFromWPF", objHubService);
                }

            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("FullChartUpload", EX);
            }
        }
        /// <summary>
        /// Shows a hospital room assignment on the matching open chart. ReqActionDesc holds
        /// "chartId|room|hospital", e.g. "101|12|Main" gives "Hospital: Main and Room No: 12".
        /// Fewer than three parts throw IndexOutOfRangeException, which is logged, and no reply is
        /// sent.
        /// </summary>
        public void AssignRoomFromER(HubService objHubService)
        {
            try
            {
                string roomdesc = (!string.IsNullOrEmpty(Convert.ToString(objHubService.ReqActionDesc)) ? Convert.ToString(objHubService.ReqActionDesc) : "");
                string[] roomdetails = roomdesc.Split('|');
                string hosproomno = "Hospital: " + roomdetails[2] + " and Room No: " + roomdetails[1];
                string chartId = roomdetails[0];

                foreach (var key in FenveVoContext.Current.ChartViewModels)
                {
                    // Ids are compared as text, so the first part must equal the string form of
                    // the chart id exactly.
                    if (roomdetails[0] == key.Value.ToSafeString())
                    {
                        var chart = FenveVoContext.Current.ChartViewModels
                                        .Where(c => c.Value.Compare(key.Value))
                                        .Select(s => s.Key).FirstOrDefault() as ChartViewModel;
                        string actpatname = chart.DisplayTitle;

                        // The title is cut at its last ')' and the room text is appended after it,
                        // e.g. "Chart # 101 (patient)" becomes "Chart # 101 (patient)Hospital:
                        // Main and Room No: 12". A second assignment replaces the earlier room
                        // text, which follows that same ')'. A title without ')' keeps its text
                        // and gains one.
                        if (actpatname.Contains(")"))
                        {
                            actpatname = actpatname.Substring(0, actpatname.LastIndexOf(")"));
                        }
                        chart.DisplayTitle = actpatname + ")" + hosproomno.ToSafeString();
                        // IsRoomReassigned only chooses between the reassigned and assigned
                        // wording; both dialogs record the same ASSIGNROOM/OK answer for the chart
                        // id once OK is pressed.
                        if (IsRoomReassigned(roomdetails[0].ToSafeString()))
                        {
                            ExecuteAction.OnUIThread(() =>
                            {
                                var mgresdes = messageBoxService.ShowOk(StringDeclarations.ReassignedRoom, "Chart " + chartId + " has been reassigned to " + hosproomno, CustomDialogIcon.Information);
                                if (mgresdes == CustomDialogResult.Ok)
                                {
                                    UpdateAssignRoom("ASSIGNROOM", "OK", roomdetails[0]);
                                }
                            });
                        }
                        else
                        {
                            ExecuteAction.OnUIThread(() =>
                            {
                                var mgresdes = messageBoxService.ShowOk(StringDeclarations.AssignedRoom, "Chart " + chartId + " has been assigned to " + hosproomno, CustomDialogIcon.Information);
                                if (mgresdes == CustomDialogResult.Ok)
                                {
                                    UpdateAssignRoom("ASSIGNROOM", "OK", roomdetails[0]);
                                }
                            });
                        }

                    }
                }
                // The record list is refreshed and the done message is sent even when no open
                // chart matched.
                Messenger.Default.Send<object, PatientRecordController>(StringDeclarations.UpdateRecords);
                _hub.Invoke("SendAssignRoomDoneFromWPF");
            }
            catch (Exception ex)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("AssignRoomFromER", ex);
            }
        }
        /// <summary>
        /// Update Assign Room from ER
        /// </summary>
        /// <param name="RESPACTION"></param>
        /// <param name="RESPACTIONDESC"></param>
        /// <param name="REQUESTEDBY"></param>
        public static void UpdateAssignRoom(string RESPACTION, string RESPACTIONDESC, string REQUESTEDBY)
        {
            // Updates the assignment row through the UpdateAssignRoom query. AssignRoomFromER
            // passes the chart id as REQUESTEDBY, so that parameter carries a chart id here.
            // Errors are only logged.
            try
            {
                using (SqlCeConnection con = new SqlCeConnection(strSQlCEConnection))
                {
                    using (SqlCeCommand command = con.CreateCommand())
                    {
                        con.Open();
                        SqlCeCommand cmd = new SqlCeCommand(GatewayQueriesResource.UpdateAssignRoom, con);
                        cmd.Parameters.AddWithValue("@RESPACTION", RESPACTION);
                        cmd.Parameters.AddWithValue("@RESPACTIONDESC", RESPACTIONDESC);
                        cmd.Parameters.AddWithValue("@REQUESTEDBY", REQUESTEDBY);
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                }
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("UpdateAssignRoom", EX);
            }
        }
        /// <summary>
        /// To Identify whether the chart currently being viewed has a NEW ROOM Assigned
        /// </summary>
        /// <param name="ChartId"></param>
        /// <returns></returns>
        public bool IsRoomReassigned(string ChartId)
        {
            // Runs the IsRoomReassigned query with the chart id as @REQUESTEDBY and converts the
            // scalar to bool. A null result gives false. Any error, such as a value that cannot
            // become a bool, is logged and also gives false.
            try
            {
                using (SqlCeConnection con = new SqlCeConnection(strSQlCEConnection))
                {
                    using (SqlCeCommand command = con.CreateCommand())
                    {
                        con.Open();
                        SqlCeCommand cmd = new SqlCeCommand(GatewayQueriesResource.IsRoomReassigned, con);
                        cmd.Parameters.AddWithValue("@REQUESTEDBY", ChartId);
                        var result = Convert.ToBoolean(cmd.ExecuteScalar());
                        con.Close();
                        return result;

                    }
                }

            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("IsRoomReassigned", EX);
                return false;
            }
        }
        /// <summary>
        /// Refreshes the patient record list and echoes the device, service and connection ids back
        /// to the hub unchanged.
        /// </summary>
        public void ReceiveRefreshMobileAppPatientGridFromWS(string DeviceId, string ServiceId, string ConnectionID)
        {
            try
            {
                Messenger.Default.Send<object, PatientRecordController>(StringDeclarations.UpdateRecords);
                _hub.Invoke("SendRefreshMobileAppPatientGridFromWPF", DeviceId, ServiceId, ConnectionID);
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("ReceiveRefreshMobileAppPatientGridFromWS", EX);
            }
        }
        /// <summary>
        /// Sets UpdateCodeTable on every open chart, then confirms the start through the hub;
        /// ReceiveStopConfigDBUpdateToMobile clears the flag again.
        /// </summary>
        public void ReceiveStartConfigDBUpdateToMobile(HubService objmsg)
        {
            try
            {
                if (FenveVoContext.Current.ChartViewModels.Count > 0)
                {
                    foreach (var key in FenveVoContext.Current.ChartViewModels)
                    {
                        var chart = FenveVoContext.Current.ChartViewModels
                                        .Where(c => c.Value.Compare(key.Value))
                                        .Select(s => s.Key).FirstOrDefault() as ChartViewModel;
                        chart.UpdateCodeTable = true;
                    }
                }
                _hub.Invoke("SendStartedConfigDBUpdateToMobileFromWPF", objmsg);
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("ReceiveStartConfigDBUpdateToMobile", EX);
            }
        }
        /// <summary>
        /// Clears UpdateCodeTable on every open chart; unlike the start handler, it sends no reply.
        /// </summary>
        public void ReceiveStopConfigDBUpdateToMobile()
        {
            try
            {
                if (FenveVoContext.Current.ChartViewModels.Count > 0)
                {
                    foreach (var key in FenveVoContext.Current.ChartViewModels)
                    {
                        var chart = FenveVoContext.Current.ChartViewModels
                                        .Where(c => c.Value.Compare(key.Value))
                                        .Select(s => s.Key).FirstOrDefault() as ChartViewModel;
                        chart.UpdateCodeTable = false;
                    }
                }
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("ReceiveStopConfigDBUpdateToMobile", EX);
            }
        }
        /// <summary>
        /// Flags the open chart named by the message with "New Message". Ids are compared as Int64,
        /// so "0101" matches chart 101. Non-numeric text throws FormatException, which is logged
        /// and skips the record refresh.
        /// </summary>
        public void ReceiveERChatMessage(string chartid)
        {
            try
            {
                foreach (var key in FenveVoContext.Current.ChartViewModels)
                {

                    if (Convert.ToInt64(chartid) == Convert.ToInt64(key.Value))
                    {
                        var chart = FenveVoContext.Current.ChartViewModels
                                         .Where(c => c.Value.Compare(key.Value))
                                         .Select(s => s.Key).FirstOrDefault() as ChartViewModel;
                        chart.NoMessage = "New Message";
                    }

                }
                Messenger.Default.Send<object, PatientRecordController>(StringDeclarations.UpdateRecords);
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("ReceiveERChatMessage", EX);
            }
        }
        /// <summary>
        /// Shows the alternate login window and returns the DataTable it fills through the ref
        /// parameter; the user name and password fields are updated through the ref arguments. On
        /// cancel it requests shutdown but still returns, so callers check windowOpenState before
        /// using the result.
        /// </summary>
        private DataTable ShowAlternateLogin(ref string userName, ref string password, ref bool windowOpenState)
        {
            DataTable dataTable = null;
            windowOpenState = alternateLoginController.ShowLoginWindow(ref userName, ref password, ref dataTable).Value;
            if (!windowOpenState)
            {
                this.appService.Shutdown();
            }

            return dataTable;
        }

        /// <summary>
        /// Returns false when the user cancels the service window; on success, serviceId and
        /// deviceName carry the selection.
        /// </summary>
        private bool ShowServiceWindow(ref int? serviceId, ref string deviceName, DataTable service)
        {
            return serviceSettingController.ShowServiceWindow(ref serviceId, ref deviceName, service);
        }
        #region Login Data Upadation
        /// <summary>
        /// Run the upadation process from a machine of any autoupadte availableor not
        /// </summary>
        /// <param name="userName"></param>
        public void RunFromLoginForUpdate(string userName)
        {
            // Entry point used from the login side: stores the user name, shows a splash and runs
            // Worker_DoWorkFromLogin in the background. Completion goes through
            // Worker_RunWorkerCompleted, which reloads metadata. With isRequiredShowLoginWindow
            // then false, it opens the main screen for this user if ValidateUser accepts the name.
            this.userName = userName;
            this.splashController = this.lazyLoadSplashController.Invoke();
            this.worker = new BackgroundWorker();
            this.worker.DoWork += new DoWorkEventHandler(this.Worker_DoWorkFromLogin);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.Worker_RunWorkerCompleted);
            this.worker.RunWorkerAsync();
        }

        /// <summary>
        /// Handles the DoWork event of the Worker_DoWorkFromLogin control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
        private void Worker_DoWorkFromLogin(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Updates run only when the EMS connection is alive; otherwise isDoWorkCompleted
                // keeps its previous value and the completion handler acts on that.
                if (this.communication.IsEmsConnectionAlive)
                {
                    ExecuteAction.OnUIThread(() =>
                    {
                        // The splash handlers are attached only for this one
                        // StartConfigurationUpdates call and removed afterwards, so repeated runs
                        // on the shared communication object do not stack handlers. Removal works
                        // because delegates for the same method and target compare equal.
                        this.communication.UpdateStarted += new EventHandler(this.Communications_updateStarted);
                        this.communication.UpdateFinished += new EventHandler(this.Communications_updateFinished);
                        this.communication.StartConfigurationUpdates(FenveVoContext.Current.CurrentDatabaseName);
                        this.communication.UpdateStarted -= new EventHandler(this.Communications_updateStarted);
                        this.communication.UpdateFinished -= new EventHandler(this.Communications_updateFinished);
                        // The flag is set inside the same OnUIThread callback, after
                        // StartConfigurationUpdates has returned.
                        this.isDoWorkCompleted = true;
                    });
                }
            }
            catch (Exception ex)
            {
                ExecuteAction.OnUIThread(() =>
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);
                    FileLogger logger = new FileLogger();
                    logger.LogCommunicationError(ex);
                });
            }
        }
        #endregion
        /// <summary>
        /// Handles all config download process. Download process.
        /// </summary>
        private void ConfigDownloadProcess()
        {
            // Chooses the start-up path from the state of the local database. No database means it
            // is created; a complete one gets a configuration refresh; an incomplete one resumes
            // the download after a login. Each continuing path hands off to a BackgroundWorker
            // with a splash screen. Any unexpected error is shown, logged and ends the
            // application.
            try
            {
                string networkTestUrl = this.configurationService.GetSetting(StringDeclarations.NetConnectionURL);
                string networkConnectionStatusInterval = this.configurationService.GetSetting(StringDeclarations.NetConnectionCheckInterval);
                // Both the test URL and the check interval are required; without them the user is
                // told and shutdown is requested.
                if (string.IsNullOrEmpty(networkTestUrl) || string.IsNullOrEmpty(networkConnectionStatusInterval))
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, StringDeclarations.NetConParamMissing, CustomDialogIcon.Information);
                    this.appService.Shutdown();
                }

                // The interval setting is converted to int with SafeConvert before the monitor
                // starts.
                this.networkStatusService.StartConnectionMonitor(networkTestUrl, networkConnectionStatusInterval.SafeConvert<int>());
                // A failed connection is only reported; start-up continues, so an existing local
                // database can still be used.
                if (!this.communication.OpenConnection())
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, this.communication.ConnectionException.Message, CustomDialogIcon.Information);
                }

                // Subscribed before any branch, so database creation and a resumed download can
                // both report progress to the splash.
                this.communication.ConfigDownloadProgressEvent += this.Communications_ConfigDownloadProgress;
                if (!this.communication.DatabaseExists())
                {
                    this.CreateDataBase();
                }
                else
                {
                    if (IsDatabaseCreated())
                    {
                        try
                        {
                            // A complete database already holds a service id, which the
                            // communication object receives before the update worker runs; a
                            // failure here ends the application.
                            this.communication.CurrentServiceId = GetServiceID().SafeConvert<int>();
                        }
                        catch (Exception exception)
                        {
                            this.messageBoxService.ShowOk(StringDeclarations.Information, exception.Message, CustomDialogIcon.Information);
                            FileLogger logger = new FileLogger();
                            logger.LogCommunicationError(exception);
                            this.appService.Shutdown();
                        }

                        this.splashController = this.lazyLoadSplashController.Invoke();
                        this.worker = new BackgroundWorker();
                        this.worker.DoWork += new DoWorkEventHandler(this.UpdateWorker_DoWork);
                        this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.UpdateWorker_RunWorkerCompleted);
                        this.worker.RunWorkerAsync();
                    }
                    else
                    {
                        // Incomplete database: the user signs in through the alternate login. If
                        // the partial database has no service id yet, the service window asks for
                        // one before the download resumes.
                        DataTable service = null;
                        int? serviceId = 0;
                        string deviceName = string.Empty;
                        bool windowOpenState = false;
                        service = this.ShowAlternateLogin(ref userName, ref password, ref windowOpenState);
                        if (windowOpenState)
                        {
                            this.communication.CurrentServiceId = this.GetServiceID().SafeConvert<int>();
                            if (this.communication.CurrentServiceId == 0)
                            {
                                if (!this.ShowServiceWindow(ref serviceId, ref deviceName, service))
                                {
                                    this.appService.Shutdown();
                                    return;
                                }
                                else
                                {
                                    // Shutdown is requested only when both the service id and the
                                    // device name are empty after the window was accepted.
                                    if (!serviceId.HasValue && string.IsNullOrEmpty(deviceName))
                                    {
                                        this.appService.Shutdown();
                                    }
                                }
                            }


                            this.splashController = this.lazyLoadSplashController.Invoke();
                            this.worker = new BackgroundWorker();
                            this.worker.DoWork += new DoWorkEventHandler(this.UpdateWorker_DoWork);
                            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.UpdateWorker_RunWorkerCompleted);
                            this.worker.RunWorkerAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);
                FileLogger logger = new FileLogger();
                logger.LogCommunicationError(ex);
                this.appService.Shutdown();
            }
        }

        /// <summary>
        /// Reads the service id through the injected IDatabase with the GetServiceId query, then
        /// closes the connection, so no connection stays open between calls.
        /// </summary>
        private decimal? GetServiceID()
        {
            decimal? val = database.CreateCommand(GatewayQueriesResource.GetServiceId).AsScalar<decimal>();
            database.CloseConnection();
            return val;
        }

        /// <summary>
        /// Determines whether [is database created] [the specified service id].
        /// </summary>
        /// <returns>
        /// <c>true</c> if [is database created] [the specified service id]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsDatabaseCreated()
        {
            // Asks the communication object whether the local database with the current name is
            // complete. An error is shown, logged and treated as incomplete.
            try
            {
                return this.communication.IsDataBaseComplete(FenveVoContext.Current.CurrentDatabaseName);
            }
            catch (Exception ex)
            {
                ExecuteAction.OnUIThread(() =>
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);
                });

                FileLogger logger = new FileLogger();
                logger.LogCommunicationError(ex);
            }

            return false;
        }

        /// <summary>
        /// Handles the ConfigDownloadProgress event of the Communications control.
        /// </summary>
        /// <param name="status">The progress percentage.</param>
        /// <param name="message">The progress message.</param>
        private void Communications_ConfigDownloadProgress(int status, string message)
        {
            // Example: status 45 with message "Downloading" shows "45% Downloading", with the bar
            // at 45.
            this.splashMessage.StatusMessage = status.ToSafeString() + "% " + message;
            this.splashMessage.ProgressValue = status;
            this.messenger.Send(this.splashMessage);
        }

        /// <summary>
        /// First-run path when no local database exists: alternate login, then service selection,
        /// then an update check with the chosen service id, and only then the creation worker. A
        /// cancelled step or a launched update leaves isCreateDatabaseable false, which disposes
        /// the splash and shuts down.
        /// </summary>
        private void CreateDataBase()
        {
            bool isCreateDatabaseable = false;
            int? serviceId = 0;
            bool windowOpenState = false;
            string deviceName = string.Empty;
            DataTable service = null;

            service = this.ShowAlternateLogin(ref userName, ref password, ref windowOpenState);
            if (windowOpenState)
            {
                if (this.ShowServiceWindow(ref serviceId, ref deviceName, service))
                {
                    if (!serviceId.HasValue && string.IsNullOrEmpty(deviceName))
                    {
                        this.appService.Shutdown();
                    }

                    // On a new machine this is the first point at which a service id exists, so
                    // the automatic update check is repeated here; true means the updater was
                    // launched.
                    if (this.ProcessAutomaticUpdates(serviceId.ToSafeString()))
                    {
                        this.appService.Shutdown();
                    }
                    else
                    {
                        this.splashController = this.lazyLoadSplashController.Invoke();
                        this.worker = new BackgroundWorker();
                        this.worker.DoWork += new DoWorkEventHandler(this.Worker_DoWork);
                        this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.Worker_RunWorkerCompleted);
                        this.worker.RunWorkerAsync();

                        isCreateDatabaseable = true;
                    }
                }
            }

            if (!isCreateDatabaseable)
            {
                if (this.splashController != null)
                {
                    this.splashController.Dispose();
                    this.splashController = null;
                }

                this.appService.Shutdown();
            }
        }

        /// <summary>
        /// Handles the DoWork event of the Worker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread in two stages. First the database is created. If that
            // succeeded, a configuration update starts when one is due, and the service and device
            // ids are pushed to the Windows service.
            try
            {
                // The result of CreateDatabase decides whether Worker_RunWorkerCompleted loads
                // metadata or shuts down; an exception leaves the flag as it was.
                this.isDoWorkCompleted = this.communication.CreateDatabase();
            }
            catch (Exception ex)
            {
                ExecuteAction.OnUIThread(() =>
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);

                    FileLogger logger = new FileLogger();
                    logger.LogCommunicationError(ex);

                    this.appService.Shutdown();
                });
            }

            try
            {
                if (this.isDoWorkCompleted)
                {
                    if (this.communication.IsEmsConnectionAlive)
                    {
                        string lastSyncDate = GetLastUpdateSyncDate();
                        // An update is due when no sync was recorded, or when the last sync plus
                        // UpdateInterval minutes is at or before the construction time. Example:
                        // last sync 09:00, interval 60 and controller built at 10:30 give 10:00 <=
                        // 10:30, so updates start.
                        if (string.IsNullOrEmpty(lastSyncDate) || (Convert.ToDateTime(lastSyncDate).AddMinutes(Convert.ToDouble(ConfigurationManager.AppSettings.Get("UpdateInterval")))) <= currentdate)
                        {
                            ExecuteAction.OnUIThread(() =>
                            {
                                this.communication.UpdateStarted += new EventHandler(this.Communications_updateStarted);
                                this.communication.UpdateFinished += new EventHandler(this.Communications_updateFinished);
                                // The started and finished handlers stay attached after this call.
                                this.communication.StartConfigurationUpdates(FenveVoContext.Current.CurrentDatabaseName);
                            });
                        }
                    }
                    // ConfigUpdate writes the service and device ids into the Windows service's
                    // configuration and restarts the service; it runs even when no update was due.
                    ConfigUpdate();
                }
            }
            catch (Exception ex)
            {
                ExecuteAction.OnUIThread(() =>
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);

                    FileLogger logger = new FileLogger();
                    logger.LogCommunicationError(ex);
                });
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the Worker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On success, metadata must be loaded and copied into
            // FenveVoContext.Current.MetadataTables before StartLoadTableThread, because the
            // lookup thread builds the validation rules from those tables.
            if (this.isDoWorkCompleted)
            {
                DataContext.Current.Database = this.database;
                TableMetadata[] allTables = this.metadataProvider.GetAllTables();
                // Here the data store is cleared and the metadata populated with true, whereas
                // UpdateWorker_RunWorkerCompleted keeps the store and passes false.
                DataStore.Current.Clear();
                DataContext.Current.PopulateTableMetadata(allTables, true);

                FenveVoContext.Current.MetadataTables = new Collection<TableMetadata>();
                FenveVoContext.Current.MetadataTables.AddRange(allTables);
                this.StartLoadTableThread();

                // The splash starts this work while the lookup thread runs; Join then blocks until
                // the lookups and data tables are loaded.
                this.splashController.StartPMHXSearchDetailsForIcd9Layout();

                this.tableLoadThread.Join();
                this.tableLoadThread.Abort();

                // After a new database the user has already signed in through the alternate login,
                // so the login window is skipped if ValidateUser accepts that name.
                this.isRequiredShowLoginWindow = false;
                this.EkgInstallationPreRequisities();
            }
            else
            {
                if (this.splashController != null)
                {
                    this.splashController.Dispose();
                    this.splashController = null;
                }

                this.appService.Shutdown();
            }
        }



        /// <summary>
        /// Shows the main screen.
        /// </summary>
        private void ShowMainScreen()
        {
            // The auto-logoff timer is rebuilt every time the main screen is shown, including
            // after each re-login.
            this.InitializeAutoLogoffFeature();
            // The Closed handler is attached once per HomeController instance;
            // HomeController_Closed clears the field, so the next call creates and wires a new
            // one.
            if (this.homeController == null)
            {
                this.homeController = this.lazyLoadHomeController.Invoke();
                this.homeController.Closed += new EventHandler<EventArgs<HomeController>>(this.HomeController_Closed);
            }

            this.homeController.ShowAsMainWindow();
        }

        private void InitializeAutoLogoffFeature()
        {
            // A new ConfigurationService instance is used here instead of the injected one to read
            // and write AutoLogoffTimeInMinutes.
            var configurationService = new ConfigurationService();
            if (string.IsNullOrEmpty(configurationService.GetSetting("AutoLogoffTimeInMinutes")))
            {
                // On first use, the service's SESS_TIMEOUT seeds the setting, and zero or anything
                // above 35790 becomes 15: 0 -> 15, 40000 -> 15, 30 stays 30. The value is saved,
                // so later starts skip this lookup.
                var dataRow = lookupService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
                var sessionTimeOut = dataRow["SESS_TIMEOUT"].GetDecimal();
                if (sessionTimeOut == decimal.Zero || sessionTimeOut > 35790)
                {
                    sessionTimeOut = 15;
                }

                configurationService.UpdateSetting("AutoLogoffTimeInMinutes", sessionTimeOut.ToSafeString());
                configurationService.SaveSettings();
            }

            // The setting is applied to AutoLogOffHelper, and its timer is reset for the new
            // interval.
            AutoLogOffHelper.LogOffTime = configurationService.GetSetting("AutoLogoffTimeInMinutes").SafeConvert<int>();
            AutoLogOffHelper.ResetLogOffTimerForNewInterval();

            // The previous timer is stopped and disposed, so only one MainTimerTick source exists
            // after repeated calls.
            if (this.mainTimer != null)
            {
                this.mainTimer.Stop();
                this.mainTimer.Dispose();
            }

            this.mainTimer = new System.Windows.Forms.Timer();
            // 1 * 1000 * 30 ms = 30 seconds between idle checks.
            this.mainTimer.Interval = 1 * 1000 * 30;
            this.mainTimer.Tick += new EventHandler(this.MainTimerTick);
            this.mainTimer.Start();
        }

        private void MainTimerTick(object sender, EventArgs e)
        {
            this.ApplicationIdle();
        }

        private void ExecuteLoginProcess()
        {
            // The splash is disposed before the modal login so the two are not on screen together.
            // A failed or cancelled login ends the application, unless the login controller
            // reports an application update in progress; then the application is left running.
            using (new Tracer("ApplicationController-ExecuteLoginProcess"))
            {
                if (this.splashController != null)
                {
                    this.splashController.Dispose();
                    this.splashController = null;
                }

                bool bolResult = this.loginController.ShowLoginWindow().Value;
                if (bolResult)
                {
                    this.ShowMainScreen();
                }
                else if (!this.loginController.IsDoingApplicationUpdate)
                {
                    this.appService.Shutdown();
                }
            }
        }

        #region Event Handler

        /// <summary>
        /// Handles the Closed event of the HomeController control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs{T}" /> instance containing the event data.</param>
        private void HomeController_Closed(object sender, EventArgs<HomeController> e)
        {
            // Closing the main window leads back to the login window. The shutdown mode is set
            // again first, so the closing window cannot end the application, and the field is
            // cleared so that ShowMainScreen builds a new controller.
            this.appService.SetApplicationShutdownMode(ShutdownMode.OnExplicitShutdown);
            this.homeController.Close();
            this.homeController = null;
            this.ExecuteLoginProcess();
        }

        /// <summary>
        /// Handles the DoWork event of the Worker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void UpdateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Resumes an interrupted configuration download when the database is incomplete, with
            // progress sent to the splash; a complete database goes straight to the update check.
            // If the download cannot continue, the splash is disposed and the application shut
            // down.
            bool isDatabaseCreated = this.IsDatabaseCreated();
            bool isContinueConfigDownload = false;

            if (!isDatabaseCreated)
            {
                this.communication.ConfigDownloadProgressEvent += new Wrappers.Communications.ConfigDownloadProgressEventHandler(this.Communications_ConfigDownloadProgress);
                try
                {
                    isContinueConfigDownload = this.communication.ContinueConfigDownload(FenveVoContext.Current.CurrentDatabaseName);
                }
                catch (Exception ex)
                {
                    ExecuteAction.OnUIThread(() =>
                    {
                        messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);
                        FileLogger logger = new FileLogger();
                        logger.LogCommunicationError(ex);
                        this.appService.Shutdown();
                    });
                }
            }
            else
            {
                isContinueConfigDownload = true;
            }

            // isContinueConfigDownload stays false after an exception, so this branch also runs
            // after the error dialog.
            if (!isContinueConfigDownload)
            {
                ExecuteAction.OnUIThread(() =>
                {
                    if (this.splashController != null)
                    {
                        this.splashController.Dispose();
                        this.splashController = null;
                    }

                    this.appService.Shutdown();
                });
                return;
            }
            try
            {
                // Uses the same due-check as Worker_DoWork, but unlike Worker_DoWork it does not
                // call ConfigUpdate afterwards.
                if (this.communication.IsEmsConnectionAlive)
                {
                    string lastSyncDate = GetLastUpdateSyncDate();
                    if (string.IsNullOrEmpty(lastSyncDate) || (Convert.ToDateTime(lastSyncDate).AddMinutes(Convert.ToDouble(ConfigurationManager.AppSettings.Get("UpdateInterval")))) <= currentdate)
                    {
                        ExecuteAction.OnUIThread(() =>
                        {
                            this.communication.UpdateStarted += new EventHandler(this.Communications_updateStarted);
                            this.communication.UpdateFinished += new EventHandler(this.Communications_updateFinished);
                            this.communication.StartConfigurationUpdates(FenveVoContext.Current.CurrentDatabaseName);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ExecuteAction.OnUIThread(() =>
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);
                    FileLogger logger = new FileLogger();
                    logger.LogCommunicationError(ex);
                });
            }
        }

        /// <summary>
        /// Handles the updateStarted event of the Communications control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Communications_updateStarted(object sender, System.EventArgs e)
        {
            // Only the text changes; the splash keeps its last ProgressValue.
            this.splashMessage.StatusMessage = StringDeclarations.UpdateStarted;
            this.messenger.Send(this.splashMessage);
        }

        /// <summary>
        /// Handles the updateFinished event of the Communications control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Communications_updateFinished(object sender, System.EventArgs e)
        {
            this.splashMessage.StatusMessage = StringDeclarations.UpdateFinished;
            this.messenger.Send(this.splashMessage);
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the Worker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
        private void UpdateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Does not check isDoWorkCompleted; failures are handled inside UpdateWorker_DoWork.
            // Metadata is loaded before StartLoadTableThread for the same reason as in
            // Worker_RunWorkerCompleted.
            DataContext.Current.Database = this.database;
            TableMetadata[] tableMetadata = this.metadataProvider.GetAllTables();
            DataContext.Current.PopulateTableMetadata(tableMetadata, false);
            FenveVoContext.Current.MetadataTables = new Collection<TableMetadata>();
            FenveVoContext.Current.MetadataTables.AddRange(tableMetadata);
            this.StartLoadTableThread();
            // The splash can be null here, so the call is guarded.
            if (splashController != null) this.splashController.StartPMHXSearchDetailsForIcd9Layout();

            this.tableLoadThread.Join();
            this.tableLoadThread.Abort();

            // On this path the login window is shown after the EKG step instead of validating a
            // stored user name.
            this.isRequiredShowLoginWindow = true;
            this.EkgInstallationPreRequisities();
        }

        #endregion
        #region Auto Update
        /// <summary>
        /// Checks for automatic updates
        /// </summary>
        /// <returns>True if there is an update - False if no updates available</returns>
        private bool ProcessAutomaticUpdates(string serviceId = "")
        {
            // Check to see if automatic update is availabled
            try
            {
                // Check for network connection
                if (this.networkStatusService.GetCurrentNetworkStatus == NetworkStatus.Disconnected)
                {
                    return false;
                }

                // Returns true only when an update was found, accepted and launched; no network
                // gives false earlier. The check runs when the CheckForUpdates setting is empty or
                // "TRUE" in any letter case. Answering Cancel in CheckForUpdates stores false,
                // which turns later checks off.
                if ((this.configurationService.GetSetting("CheckForUpdates").Equals(string.Empty)) || (this.configurationService.GetSetting("CheckForUpdates")
                        .ToUpper().Equals("TRUE")))
                {
                    // Check to see if serviceId was passed into the login window
                    // If not, do not use Automatic Updates
                    int intServiceId;
                    // A service id is required to ask the server: empty text, "0" or non-integer
                    // text such as "12a" return false, while "42" proceeds with 42.
                    if (string.IsNullOrEmpty(serviceId) || serviceId.Equals("0") ||
                        !int.TryParse(serviceId, out intServiceId))
                    {
                        return false;
                    }

                    // Get the Automatic Updates from the Server
                    var configReturn = MeldaRelCommunications.GetMobileAutomaticUpdateConfig(intServiceId, Assembly.GetEntryAssembly().GetName().Version);

                    // Check if configReturn is null and configReturn xml has the correct formatting
                    if (!(configReturn is null))
                    {
                        try
                        {
                            // Parse XML
                            var xmlDoc = new XmlDocument();
                            // The server's reply is parsed as XML, and VERSION and PATH are read
                            // under /DocumentElement/CurrentHighestRow. A missing node makes
                            // InnerText throw; the exception is logged and the method returns
                            // false.
                            xmlDoc.LoadXml(configReturn.ToString());
                            string strReturnedVersion = xmlDoc.SelectSingleNode("/DocumentElement/CurrentHighestRow/VERSION").InnerText;
                            string strReturnedPath = xmlDoc.SelectSingleNode("/DocumentElement/CurrentHighestRow/PATH").InnerText;

                            return CheckForUpdates(strReturnedPath, strReturnedVersion);
                        }
                        catch (Exception ex)
                        {
                            var logger = new FileLogger();
                            logger.LogApplicationError(ex);
                            return false;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                var logger = new FileLogger();
                logger.LogApplicationError(ex);
                return false;
            }
        }

        /// <summary>
        /// Checks for updates and prompts if updated are available
        /// </summary>
        /// <param name="path"></param>
        /// <param name="versionString"></param>
        /// <returns></returns>
        private bool CheckForUpdates(string path, string versionString)
        {
            // An empty path or version means no update is offered.
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(versionString))
            {
                return false;
            }

            try
            {
                // Stored in the field because UpdateMobileClient reads it from there rather than
                // taking a parameter.
                updateLocations = path;
                // Yes keeps checks on, launches the updater, shuts the WPF application down and
                // returns true, so Run also calls Shutdown. No keeps checks on. Cancel stores
                // false, so later starts skip the check. Any other result changes nothing.
                switch (AskForUpdate(versionString))
                {
                    case CustomDialogResult.Yes:
                        {
                            AddOrUpdateAppSettings("CheckForUpdates", "true");
                            UpdateMobileClient();
                            System.Windows.Application.Current.Shutdown();
                            return true;
                        }
                    case CustomDialogResult.No:
                        {
                            AddOrUpdateAppSettings("CheckForUpdates", "true");
                            return false;
                        }
                    case CustomDialogResult.Cancel:
                        {
                            AddOrUpdateAppSettings("CheckForUpdates", "false");
                            return false;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
            catch(Exception ex)
            {
                var logger = new FileLogger();
                logger.LogCommunicationError(ex);

                this.messageBoxService.ShowOk("Update Error", "Updates could not be retrieved", CustomDialogIcon.Stop);
                return false;
            }
            
        }

        /// <summary>
        /// Starts the automatic update process
        /// </summary>
        private void UpdateMobileClient()
        {
            // Starts the separate updater with the arguments "<this process id> <update path>";
            // e.g. process 4812 gives "4812 " followed by the path. Nothing starts when no path
            // was stored. A start failure is logged and shown.
            if (!string.IsNullOrEmpty(updateLocations))
            {
                try
                {
                    Process process = new Process();
                    process.StartInfo.FileName = "telviRo.AutomaticUpdate.exe";
                    process.StartInfo.Arguments = Process.GetCurrentProcess().Id.ToString();
                    process.StartInfo.Arguments += " " + updateLocations;
                    process.Start();
                }
                catch (Exception ex)
                {
                    var logger = new FileLogger();
                    logger.LogApplicationError(ex);

                    this.messageBoxService.ShowOk("Update Error", "Automatic Update process failed to start", CustomDialogIcon.Stop);
                    return;
                }
            }
        }

        /// <summary>
        /// Displays a MessageBox asking the user if they wish to update
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private CustomDialogResult AskForUpdate(string version)
        {
            return this.messageBoxService.ShowUpdateQuestion("Update Available", "evteZa Mobile Software Update to Version " + version + " is available.  Update now?", CustomDialogIcon.Question);
        }

        /// <summary>
        /// Updates the CheckForUpdates setting based on the users response
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void AddOrUpdateAppSettings(string key, string value)
        {
            // The GetSetting result is discarded. Only ConfigurationErrorsException is handled
            // here; other exceptions reach the catch in CheckForUpdates.
            try
            {
                this.configurationService.GetSetting(key);
                this.configurationService.UpdateSetting(key, value);
                this.configurationService.SaveSettings();
            }
            catch(ConfigurationErrorsException ex)
            {
                var logger = new FileLogger();
                logger.LogApplicationError(ex);

                this.messageBoxService.ShowOk("Config Error", "CheckForUpdates setting could not be updated", CustomDialogIcon.Stop);
                return;
            }
        }
        #endregion
        #region Dynamic lookup background loading
        private void StartLoadTableThread()
        {
            // The static screen paths are computed synchronously first; LoadStaticFilesRules on
            // the new thread waits for the flag this sets.
            LoadStaticScreensRulesPath();
            // DynamicLookupResource.xml must be in the application's base directory; its text is
            // passed to the thread as the start parameter.
            string resourceContent = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "/DynamicLookupResource.xml");
            this.tableLoadThread = new Thread(this.LoadDynamicLookupsInThread);
            this.tableLoadThread.Start(resourceContent);
        }

        private void LoadDynamicLookupsInThread(object content)
        {
            using (new Tracer("ApplicationController-Constructor thrad"))
            {
                try
                {
                    // The data table task starts before lookup parsing, so both run at the same
                    // time.
                    Task fipsTask = LoadDataTablesInThread();
                    // Expected shape: root > Lookups > PageGroup > Page > Lookup. Each Lookup
                    // needs a Name and may have Query, HasInputParameters and IsConstantLookup
                    // (parsed with bool.Parse), plus InputParameters/InputParameter elements with
                    // ParameterName and Value. A duplicate ParameterName within one lookup makes
                    // ToDictionary throw.
                    var allLookups = from g in XDocument.Parse(content.ToSafeString()).Root.Elements("Lookups")
                                     from p in g.Elements("PageGroup")
                                     from d in p.Elements("Page").Elements("Lookup")
                                     select new LookupValue
                                     {
                                         Display = d.Attribute("Name").Value,
                                         Value = new LookupDefinition
                                         {
                                             Query = d.Attribute("Query") == null ? null : d.Attribute("Query").Value,
                                             HasInputParameters = d.Attribute("HasInputParameters") != null && bool.Parse(d.Attribute("HasInputParameters").Value),
                                             InputParameters = d.Elements("InputParameters") == null ? null : d.Elements("InputParameters").Elements("InputParameter").ToDictionary(c => c.Attribute("ParameterName").Value, k => k.Attribute("Value").Value),
                                             IsConstantLookup = d.Attribute("IsConstantLookup") != null && bool.Parse(d.Attribute("IsConstantLookup").Value)
                                         }
                                     };

                    // Only lookups that are neither constant nor parameterised are run ahead of
                    // time through the lookup service.
                    CollectionExtensions.ForEach(allLookups.Distinct().AsParallel(), l =>
                    {
                        var lookup = l.Value as LookupDefinition;
                        if (!lookup.IsConstantLookup && !lookup.HasInputParameters)
                        {
                            //// Start the lookup evaluation and it will be cached.
                            this.lookupService.GetLookupFromQuery(lookup.Query);
                        }

                    });

                    //// Sometime the database table page doen't have the default lookup xml definition, so the manual lookup fetching is required.
                    CollectionExtensions.ForEach(this.lookupService.LookupQueries.AsParallel(), r => { this.lookupService.GetLookupFor(r.Key); });
                    // Waits for all data tables and validation rules; a failure there surfaces as
                    // AggregateException, and its first inner exception is logged.
                    // GetChartsPrintUploadStatus then starts on its own task. That task is not
                    // awaited, so it can still be running after the worker's Join returns.
                    fipsTask.Wait();

                    //Chart Upload/Print Validation concurrent task
                    Task.Factory.StartNew(() => { GetChartsPrintUploadStatus(); });
                }
                catch (AggregateException ex)
                {
                    var logger = new FileLogger();
                    logger.LogApplicationError(ex.InnerException);
                }
            }
        }





        /// <summary>
        /// Runs two tasks. TB_FIPS loads alone, while the other task loads the remaining tables one
        /// after another, builds validation and static screen rules, and then waits for TB_FIPS.
        /// The returned task completes only when all of that is done.
        /// </summary>
        private Task LoadDataTablesInThread()
        {
            Task fipsTask = Task.Factory.StartNew(() => { FenveVoContext.Current.TbfipsDataTable = this.lookupService.GetDataTable(TableStringDeclarations.TB_FIPS, new Dictionary<string, object>()); });
            return Task.Factory.StartNew(() =>
            {
                FenveVoContext.Current.AllHospitalsDataTable = this.lookupService.GetDataTable(TableStringDeclarations.HOSPITAL, new Dictionary<string, object>());
                FenveVoContext.Current.AllEMSDataTable = this.lookupService.GetDataTable(TableStringDeclarations.EMS, new Dictionary<string, object>());
                FenveVoContext.Current.AllTBPrCityDataTable = this.lookupService.GetDataTable(TableStringDeclarations.TB_PRCITY, new Dictionary<string, object>());
                FenveVoContext.Current.AllCountyDataTable = this.lookupService.GetDataTable(TableStringDeclarations.TB_COUNTY, new Dictionary<string, object>());
                FenveVoContext.Current.AddressDataTable = this.lookupService.GetDataTable(TableStringDeclarations.TB_PRADDRESS, new Dictionary<string, object>());
                FenveVoContext.Current.TBPrProtocolButtonDataTable = this.lookupService.GetDataTable(TableStringDeclarations.TB_PRPROTOCOL_BUTTON, new Dictionary<string, object>());
                FenveVoContext.Current.TBPrProtocolDataTable = this.lookupService.GetDataTable(StringDeclarations.GetTB_PRPROTOCOlTable);
                FenveVoContext.Current.TbGeoCode = this.lookupService.GetDataTable(TableStringDeclarations.TB_GEOCODE, new Dictionary<string, object>());
                FenveVoContext.Current.PRCategory = this.lookupService.GetDataTable(TableStringDeclarations.TB_PRCATEGORY, new Dictionary<string, object>());


                // GetValidationRules must come before LoadStaticFilesRules, because
                // GetPropertyName reads the rules it produces.
                GetValidationRules();
                LoadStaticFilesRules();
                fipsTask.Wait();
            });
        }

        /// <summary>
        /// Names of visible MDT views, filled by GetValidationRules; isViewExistInMDT reads it, so
        /// that method only works after GetValidationRules has run.
        /// </summary>
        private static DataTable mdtTable;
        /// <summary>
        /// Rebuilds FenveVoContext.Current.ValidationRules from the rule tables. Criteria and
        /// required-field rows are filtered to tables known locally or as MDT views, then combined
        /// per base rule. Quick rules and two fixed dispatch/local rules are appended, and missing
        /// tables are finally replaced with empty DataTables.
        /// </summary>
        private void GetValidationRules()
        {
            // Required, secondary and tertiary field mapping visibility for the service
            TableRow smcservice = this.lookupService.GetTableRow("SERVICES_MODULES", new Dictionary<string, object> { 
                                   { ColumnStringDeclarations.MODULE_ID, 35 },
                                   { ColumnStringDeclarations.DEFINE_TYPE,'S' },
                                   { ColumnStringDeclarations.DEFINE_ID,this.communication.CurrentServiceId }
                                  });
            // True when SERVICES_MODULES has a row for module 35 with define type 'S' and this
            // service's id, and that row's DEFINE_ID is positive.
            FenveVoContext.Current.IsVisibleRsq911Missioncode = smcservice != null && smcservice[ColumnStringDeclarations.DEFINE_ID].GetDecimal() > 0;
            List<DataRow> CriteriaRows = new List<DataRow>();
            List<DataRow> RequiredActionRows = new List<DataRow>();

            FenveVoContext.Current.DataHighlightQuickRules = this.lookupService.GetDataTable(StringDeclarations.Gettb_required_fields_quickTable);
            FenveVoContext.Current.DataHighlightRules = lookupService.GetDataTable(StringDeclarations.GetTB_REQUIRED_RULESTable);
            FenveVoContext.Current.DataHighlightRulesCriteria = lookupService.GetDataTable(StringDeclarations.Gettb_required_criteriaTable);
            FenveVoContext.Current.DataHighlightRulesRequiredFields = lookupService.GetDataTable(StringDeclarations.Gettb_required_fieldsTable);
            FenveVoContext.Current.DataHighlightRulesAllTableColumn = lookupService.GetDataTable(StringDeclarations.Gettb_rpt_columnsTable);

            // Only views with hidden = 0 count as MDT views.
            String getMDTTable = "select name, view_text from tb_mdt_database_views where hidden = 0";
            mdtTable = lookupService.GetDataTable(getMDTTable);

            if (FenveVoContext.Current.DataHighlightRulesCriteria != null)
            {
                // Criteria rows are kept when their table and column exist in the local metadata
                // (compared case-insensitively) or when the table name is a visible MDT view.
                CriteriaRows = FenveVoContext.Current.DataHighlightRulesCriteria.Select()
                                                .Where(r => (FenveVoContext.Current.MetadataTables.Count(t => t.TableName.Equals(r["TABLE_NAME"].ToSafeString(), StringComparison.InvariantCultureIgnoreCase)
                                                       && t.Columns.Count(c => c.ColumnName.Equals(r["COLUMN_NAME"].ToSafeString(), StringComparison.InvariantCultureIgnoreCase)) > 0) > 0)
                                                       || (isViewExistInMDT(r["TABLE_NAME"].ToSafeString().Trim()))).ToList();
                // Required-field rows are filtered against the same metadata and view list.
                RequiredActionRows = FenveVoContext.Current.DataHighlightRulesRequiredFields.Select()
                                             .Where(r => FenveVoContext.Current.MetadataTables.Count(t => t.TableName.Equals(r["TABLE_NAME"].ToSafeString(), StringComparison.InvariantCultureIgnoreCase)
                                                    && t.Columns.Count(c => c.ColumnName.Equals(r["COLUMN_NAME"].ToSafeString(), StringComparison.InvariantCultureIgnoreCase)) > 0
                                                    || isViewExistInMDT(r["TABLE_NAME"].ToSafeString())) > 0).ToList();
            }
            // A new collection is assigned, so rules from an earlier run are discarded.
            FenveVoContext.Current.ValidationRules = new Collection<DataValidationRuleModel>();
            CollectionExtensions.ForEach(FenveVoContext.Current.DataHighlightRules.Select().AsParallel(), r =>
            {
                var ruleModel = new DataValidationRuleModel
                {
                    BaseRuleId = r[ColumnStringDeclarations.ID].ToSafeString(),
                    RuleName = r[ColumnStringDeclarations.NAME].ToSafeString()
                };

                // Criteria with this rule's RULE_ID whose table exists locally or as a view become
                // DataValidationCriteria. Text is trimmed and upper-cased, spaces are removed
                // before parsing the operator ("IS NOT NULL" -> "ISNOTNULL" -> IsNotNull), and
                // single quotes are stripped from values ("'Y'" -> "Y"). The Select is not
                // materialised, so each enumeration re-runs it.
                ruleModel.RulesCriteriaFields = CriteriaRows
                                                .Where(r1 => r1[ColumnStringDeclarations.RULE_ID].Compare(r[ColumnStringDeclarations.ID]) && (isTableExistInLocalDb(r1[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim()) || isViewExistInMDT(r1[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim())))
                                                .Select(c => new DataValidationCriteria
                                                {
                                                    TableName = c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper(),
                                                    ColumnName = c[ColumnStringDeclarations.COLUMN_NAME].ToSafeString().Trim().ToUpper(),
                                                    CompOperatorDatabase = c[ColumnStringDeclarations.COMP_OP].ToSafeString().Trim().ToUpper(),
                                                    CompOperator = GetComp_Operator(c[ColumnStringDeclarations.COMP_OP].ToSafeString().Trim().Replace(" ", "").ToUpper()),
                                                    CompValue = c[ColumnStringDeclarations.COMP_VALUE].ToSafeString().Replace("'", "").Trim(),
                                                    FieldId = (int)c[ColumnStringDeclarations.FIELD_ID].GetDecimal(),
                                                    DiffValue = c[ColumnStringDeclarations.DIFF_VALUE].ToSafeString().Trim().ToUpper(),
                                                    Custom_Where = this.UpdateCustomWhere(c[ColumnStringDeclarations.CUSTOM_WHERE].ToSafeString().ToUpper(), c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper()),
                                                    Custom_Where_Conditions = this.GetCustomWhereConditions(c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper(), c[ColumnStringDeclarations.CUSTOM_WHERE].ToSafeString()),
                                                    PrIdorPtIdColumnName = this.GetPridPtidColumnName(c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper()),
                                                    CompValueDataType = this.GetCompValueDataType(c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper(), c[ColumnStringDeclarations.COLUMN_NAME].ToSafeString().Trim().ToUpper())
                                                });

                // A rule with no surviving criterion produces no validation rules.
                if (ruleModel.RulesCriteriaFields != null && ruleModel.RulesCriteriaFields.Count() > 0)
                {
                    // Required rows name the rules they belong to in CRITERIA_RULE_ID as
                    // comma-separated ids; e.g. "12,15" attaches the row to rules 12 and 15.
                    CollectionExtensions.ForEach(RequiredActionRows
                                                 .Where(r1 => r1[ColumnStringDeclarations.CRITERIA_RULE_ID].ToSafeString().Split(',').Contains(r[ColumnStringDeclarations.ID].ToSafeString())), c =>
                                                 {
                                                     var tempRuleModel = new DataValidationRuleModel();
                                                     tempRuleModel.RuleName = ruleModel.RuleName;
                                                     tempRuleModel.BaseRuleId = ruleModel.BaseRuleId;
                                                     tempRuleModel.ActionOnFail = c[ColumnStringDeclarations.ON_FAIL].ToSafeString().ToUpper().Trim();
                                                     tempRuleModel.RulesCriteriaFields = ruleModel.RulesCriteriaFields;
                                                     // RuleId joins DataHighlight, the base id, table and
                                                     // column, and a new GUID, all upper-cased, so each
                                                     // required field gets a unique id; GetPropertyName
                                                     // later returns these ids.
                                                     tempRuleModel.RuleId = String.Format("{0}_{1}_{2}{3}_{4}", StringDeclarations.DataHighlight, ruleModel.BaseRuleId, c[ColumnStringDeclarations.TABLE_NAME].ToSafeString(), c[ColumnStringDeclarations.COLUMN_NAME].ToSafeString(), Guid.NewGuid().ToString()).ToUpper();
                                                     tempRuleModel.ActionRequiredField = new DataValidationCriteria
                                                 {
                                                     TableName = c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper(),
                                                     ColumnName = c[ColumnStringDeclarations.COLUMN_NAME].ToSafeString().Trim().ToUpper(),
                                                     CompOperatorDatabase = c[ColumnStringDeclarations.COMP_OP].ToSafeString().Trim().ToUpper(),
                                                     CompOperator = GetComp_Operator(c[ColumnStringDeclarations.COMP_OP].ToSafeString().Trim().Replace(" ", "").ToUpper()),
                                                     CompValue = c[ColumnStringDeclarations.COMP_VALUE].ToSafeString().Replace("'", "").Trim(),
                                                     FieldId = (int)c[ColumnStringDeclarations.FIELD_ID].GetDecimal(),
                                                     DiffValue = c[ColumnStringDeclarations.DIFF_VALUE].ToSafeString().Trim().ToUpper(),
                                                     Data_Type = c[ColumnStringDeclarations.DATA_TYPE].ToSafeString().Trim().ToUpper(),
                                                     Code_Table = c[ColumnStringDeclarations.CODE_TABLE].ToSafeString().Trim().ToUpper(),
                                                     Custom_Where = this.UpdateCustomWhere(c[ColumnStringDeclarations.CUSTOM_WHERE].ToSafeString().ToUpper(), c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper()),
                                                     Custom_Where_Conditions = this.GetCustomWhereConditions(c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper(), c[ColumnStringDeclarations.CUSTOM_WHERE].ToSafeString()),
                                                     PrIdorPtIdColumnName = this.GetPridPtidColumnName(c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper()),
                                                     CompValueDataType = this.GetCompValueDataType(c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper(), c[ColumnStringDeclarations.COLUMN_NAME].ToSafeString().Trim().ToUpper()),
                                                     AltText = c[ColumnStringDeclarations.ALT_TEXT].ToSafeString().Trim(),
                                                 };
                                                     // The rule is kept only when the required field's
                                                     // table exists locally or as a view.
                                                     if (isTableExistInLocalDb(c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim()) || isViewExistInMDT(c[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim()))
                                                     {
                                                         FenveVoContext.Current.ValidationRules.Add(tempRuleModel);
                                                     }
                                                 });
                }
            });
            // Quick rules need no criteria table. Each row becomes a rule requiring the column to
            // be filled (IS NOT NULL) wherever it is empty (IS NULL), with action "R" and the
            // column id as RuleId.
            CollectionExtensions.ForEach(FenveVoContext.Current.DataHighlightQuickRules.Select().AsParallel(), q =>
            {
                var ruleModel = new DataValidationRuleModel
                {
                    BaseRuleId = String.Format("{0}_{1}_{2}", StringDeclarations.DataHighlight, q[ColumnStringDeclarations.COLUMN_ID].ToSafeString(), Guid.NewGuid().ToSafeString()).ToUpper(),
                    RuleId = q[ColumnStringDeclarations.COLUMN_ID].ToSafeString()
                };
                ruleModel.ActionOnFail = "R";
                ruleModel.RulesCriteriaFields = new[]{
                            new DataValidationCriteria
                            {
                                TableName = q[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper(),
                                ColumnName = q[ColumnStringDeclarations.COLUMN_NAME].ToSafeString().Trim().ToUpper(),                                
                                CompOperator = DataValidationCompareOperator.IsNull,
                                CompOperatorDatabase = "IS NULL"
                            }
                        };
                ruleModel.ActionRequiredField = new DataValidationCriteria
                {
                    TableName = q[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim().ToUpper(),
                    ColumnName = q[ColumnStringDeclarations.COLUMN_NAME].ToSafeString().Trim().ToUpper(),
                    CompOperator = DataValidationCompareOperator.IsNotNull,
                    CompOperatorDatabase = "IS NOT NULL"
                };
                if (isTableExistInLocalDb(q[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim()) || isViewExistInMDT(q[ColumnStringDeclarations.TABLE_NAME].ToSafeString().Trim()))
                {
                    FenveVoContext.Current.ValidationRules.Add(ruleModel);
                }
            });
            // Two fixed rules: when the SERVICES column PR_DISPATCH_ID (or PR_LOCAL_ID) equals 2,
            // the PR_MAIN column DISPID (or LOCALID) is required. They are added without the table
            // check.
            AddRequiredFieldDispatchLocalAsValidation(TableStringDeclarations.SERVICES, ColumnStringDeclarations.PR_DISPATCH_ID, 2, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.DISPID);
            AddRequiredFieldDispatchLocalAsValidation(TableStringDeclarations.SERVICES, ColumnStringDeclarations.PR_LOCAL_ID, 2, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.LOCALID);

            //Assign Empty Datatable
            if (FenveVoContext.Current.DataHighlightQuickRules == null)
                FenveVoContext.Current.DataHighlightQuickRules = new DataTable();
            // Null rule tables are replaced with empty DataTables, so later readers of the context
            // always find a table.
            if (FenveVoContext.Current.DataHighlightRules == null)
                FenveVoContext.Current.DataHighlightRules = new DataTable();
            if (FenveVoContext.Current.DataHighlightRulesAction == null)
                FenveVoContext.Current.DataHighlightRulesAction = new DataTable();
            if (FenveVoContext.Current.DataHighlightRulesRequiredFields == null)
                FenveVoContext.Current.DataHighlightRulesRequiredFields = new DataTable();
            if (FenveVoContext.Current.DataHighlightQuickRules == null)
                FenveVoContext.Current.DataHighlightQuickRules = new DataTable();

        }
        /// <summary>
        /// Case-insensitive name match against the loaded metadata; callers trim the name first.
        /// </summary>
        private bool isTableExistInLocalDb(string tableName)
        {
            return FenveVoContext.Current.MetadataTables.Count(t => t.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)) > 0;
        }

        /// <summary>
        /// Compares upper-cased names without trimming; callers pass names they have already
        /// trimmed.
        /// </summary>
        public static bool isViewExistInMDT(string tableName)
        {
            return mdtTable.Select().Where(t => t["NAME"].ToSafeString().ToUpper().Equals(tableName.ToUpper())).Count() > 0;
        }
        /// <summary>
        /// Returns the metadata data type of the column, "nvarchar" when the table exists but the
        /// column does not, and an empty string when the table is unknown.
        /// </summary>
        private string GetCompValueDataType(string tableName, string columnName)
        {
            var table = FenveVoContext.Current.MetadataTables.FirstOrDefault(t => t.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase));
            if (table != null)
            {
                var column = table.Columns.FirstOrDefault(c => c.ColumnName.Equals(columnName, StringComparison.InvariantCultureIgnoreCase));
                if (column == null)
                    return "nvarchar";
                return column.DataType;
            }
            return string.Empty;
        }
        /// <summary>
        /// Prefers PRID over PTID when a table has both; an unknown table, or one with neither
        /// column, gives an empty string.
        /// </summary>
        private string GetPridPtidColumnName(string tableName)
        {
            if (FenveVoContext.Current.MetadataTables.Count(t => t.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)
                    && t.Columns.Count(c => c.ColumnName.Equals("PRID", StringComparison.InvariantCultureIgnoreCase)) > 0) > 0)
                return "PRID";
            if (FenveVoContext.Current.MetadataTables.Count(t => t.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)
                   && t.Columns.Count(c => c.ColumnName.Equals("PTID", StringComparison.InvariantCultureIgnoreCase)) > 0) > 0)
                return "PTID";
            return string.Empty;
        }

        /// <summary>
        /// Splits a custom WHERE clause into one criterion per AND/OR part. Example:
        /// "$TABLE$.STATUS = 'A' AND $TABLE$.CODE IS NOT NULL" becomes "STATUS = 'A'" and "CODE IS
        /// NOT NULL". The first yields column "STATUS ", value " 'A'" and operator "="; the second
        /// yields column "CODE ", no value and "IS NOT NULL". Pieces are not trimmed after the
        /// operator split.
        /// </summary>
        private List<DataValidationCriteria> GetCustomWhereConditions(string tableName, string customWhere)
        {
            // Word operators (IN, IS NOT NULL, IS NULL) match only as whole words, and symbols are
            // escaped. LIKE and NOT IN are not in this list, so they are not recognised here.
            string[] comp_Operator = new string[] { "IN", "=", "!=", "<>", "IS NOT NULL", ">", "<", ">=", "<=", "IS NULL" };
            List<DataValidationCriteria> conditions = new List<DataValidationCriteria>();
            if (!string.IsNullOrEmpty(customWhere))
            {
                customWhere = customWhere.ToUpper().Replace("$TABLE$.", "");
                // AND and OR must stand as whole words, so a value such as ORDER is not split.
                string[] andKeyWords = Regex.Split(customWhere, @"\b(?:AND|OR)\b").Select(c => c.Trim()).Where(c => c.Length > 0).ToArray();
                if (andKeyWords != null)
                    CollectionExtensions.ForEach(andKeyWords, c =>
                    {
                        // Splitting on any operator leaves the column before it and the value
                        // after it. Empty pieces, such as the gap between '>' and '=' in ">=", are
                        // dropped.
                        var resultString = Regex.Split(c, string.Join("|", comp_Operator.Select(cp => char.IsLetter(cp[0]) ? @"\b" + cp + @"\b" : Regex.Escape(cp)))).Where(p => p.Length > 0).ToArray();
                        if (resultString != null)
                            conditions.Add(new DataValidationCriteria
                            {
                                TableName = tableName,
                                ColumnName = resultString[0].ToUpper(),
                                CompValue = resultString.Count() > 1 ? resultString[1].ToUpper() : null,
                                CompOperatorDatabase = FindCompOperator(c, comp_Operator),
                                CompOperator = GetComp_Operator((FindCompOperator(c, comp_Operator) ?? string.Empty).Replace(" ", "")),
                            });
                    });
            }
            return conditions;
        }

        /// <summary>
        /// Returns the operator found earliest in the condition, preferring the longer one at the
        /// same position. Example: in "AGE &gt;= 5", '&gt;' and "&gt;=" both match at index 4 and
        /// "=" at index 5, so "&gt;=" is returned. With no operator it returns null, which
        /// GetComp_Operator turns into Equal.
        /// </summary>
        private static string FindCompOperator(string condition, string[] compOperators)
        {
            return compOperators
                .Select(cp => new { Op = cp, Found = Regex.Match(condition, char.IsLetter(cp[0]) ? @"\b" + cp + @"\b" : Regex.Escape(cp)) })
                .Where(m => m.Found.Success)
                .OrderBy(m => m.Found.Index)
                .ThenByDescending(m => m.Op.Length)
                .Select(m => m.Op)
                .FirstOrDefault();
        }

        /// <summary>
        /// Replace $table$
        /// </summary>
        /// <param name="customeWhere"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private string UpdateCustomWhere(string customeWhere, string tableName)
        {
            // Example with table PR_MAIN and a STATUS column: "$TABLE$.STATUS = 'A'" becomes
            // "PR_MAIN.[STATUS] = 'A'". Contains and Replace are case-sensitive, so only columns
            // whose metadata name matches the clause's case get bracketed.
            string whereClause = customeWhere.Replace("$TABLE$", tableName);

            var table = FenveVoContext.Current.MetadataTables.FirstOrDefault(t => t.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase));

            if (table != null && !string.IsNullOrEmpty(whereClause))
            {
                table.Columns.ForEach(c =>
                {
                    if (whereClause.Contains(c.ColumnName))
                    {
                        whereClause = whereClause.Replace("." + c.ColumnName, ".[" + c.ColumnName + "]");
                    }
                });
            }
            return whereClause;
        }

        /// <summary>
        /// Maps a database operator, with its spaces already removed, to the enum, ignoring case.
        /// NOTIN, LIKE and "-" are also handled; anything unknown, including an empty string, falls
        /// back to Equal.
        /// </summary>
        private static DataValidationCompareOperator GetComp_Operator(string value)
        {
            value = value.ToSafeString();
            if (value.Equals("IN", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.In;
            if (value.Equals("=", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.Equal;
            if (value.Equals("!=", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.NotEqual;
            if (value.Equals("<>", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.NotEqual;
            if (value.Equals("ISNOTNULL", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.IsNotNull;
            if (value.Equals(">", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.GreaterThen;
            if (value.Equals("<", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.LessThen;
            if (value.Equals(">=", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.GreaterThenEqual;
            if (value.Equals("<=", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.LessThenEqual;
            if (value.Equals("ISNULL", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.IsNull;
            if (value.Equals("NOTIN", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.NotIn;
            if (value.Equals("LIKE", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.Like;
            if(value.Equals("-", StringComparison.InvariantCultureIgnoreCase))
                return DataValidationCompareOperator.Negative;
            return DataValidationCompareOperator.Equal;
        }

        #region LOAD RULES

        /// <summary>
        /// Waits in 10 ms steps until LoadStaticScreensRulesPath has set the flag.
        /// StartLoadTableThread runs that method before this thread starts, so the loop normally
        /// ends at once.
        /// </summary>
        private static void LoadStaticFilesRules()
        {
            while (!FenveVoContext.Current.IsLoadedStaticFilesRules)
            {
                Thread.Sleep(10);
            }

            // For each screen, the binding paths are turned into comma-joined rule ids, empty
            // results are dropped, and the list is added with the screen's page id from
            // StaticScreenNameAndRelatedPageId. ValidationRules must already be built at this
            // point.
            FenveVoContext.Current.StaticScreenRulesPath.Keys.ForEach(r =>
            {
                FenveVoContext.Current.StaticScreenRulesCollections.Add(FenveVoContext.Current.StaticScreenRulesPath[r].Select(s => GetPropertyName(s)).Where(p => !string.IsNullOrEmpty(p)).ToList(), FenveVoContext.Current.StaticScreenNameAndRelatedPageId[r]);
            });
        }

        /// <summary>
        /// Fills StaticScreenRulesPath with the binding paths (Tables.TABLE.COLUMN) of each static
        /// screen: those of the element, in the views' XAML embedded in the program, whose x:Uid or
        /// whose class (x:Class) is named for the screen (none where no view is); then
        /// LoadStaticFilesRules may go on.
        /// </summary>
        private static void LoadStaticScreensRulesPath()
        {
            XNamespace xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Every element of every embedded .xaml resource is grouped by its x:Uid, or else by
            // the last part of its x:Class; e.g. x:Class "A.B.ChartView" groups under "ChartView".
            var screens = assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml")).SelectMany(n => XDocument.Load(assembly.GetManifestResourceStream(n)).Descendants())
                .ToLookup(e => (string)e.Attribute(xaml + "Uid") ?? ((string)e.Attribute(xaml + "Class") ?? string.Empty).Split('.').Last());
            // Attributes of the screen's elements and their descendants are scanned for text such
            // as "Tables.PR_MAIN.DISPID" inside binding expressions. A screen with no matching
            // element gets an empty list, because a lookup returns an empty sequence for a missing
            // key.
            FenveVoContext.Current.StaticScreenRulesPath = FenveVoContext.Current.StaticScreenNameAndRelatedPageId.Keys.ToDictionary(s => s, s => screens[s].SelectMany(e => e.DescendantsAndSelf().Attributes())
                .SelectMany(a => Regex.Matches(a.Value, @"Tables\.\w+\.\w+").Cast<Match>()).Select(m => m.Value).Distinct().ToList());
            FenveVoContext.Current.IsLoadedStaticFilesRules = true;
        }

        /// <summary>
        /// Example: "Tables.PR_MAIN.DISPIDVALUE" gives table PR_MAIN and column DISPID, since every
        /// "VALUE" is removed from the column part. The method returns the RuleIds of all rules
        /// requiring that field, joined with commas. Paths with fewer than three parts give an
        /// empty string.
        /// </summary>
        public static string GetPropertyName(string path)
        {
            string result = string.Empty;
            if (path.Split('.').Count() > 2)
            {
                var tableName = path.Split('.')[1];
                var columnName = path.Split('.')[2].Replace("VALUE", "");
                result = FenveVoContext.Current.ValidationRules.Where(r => r.ActionRequiredField.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase) && r.ActionRequiredField.ColumnName.Equals(columnName, StringComparison.InvariantCultureIgnoreCase)).Select(ru => ru.RuleId).Join(",");
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Chart data refreshation for chart print and uplod validations
        /// </summary>
        private void GetChartsPrintUploadStatus()
        {
            // Collects, once each, every table named by a rule's required field or criteria that
            // exists in the local metadata, so MDT views are not loaded. Each table is then loaded
            // in full and stored under its upper-case name. Runs on the task started after the
            // lookups finish.
            List<string> tables = new List<string>();
            FenveVoContext.Current.PrintUploadValidationDataTables = new Collection<System.Data.DataTable>();
            var GetTable = new Action<DataValidationRuleModel>(r =>
                {
                    if (!tables.Contains(r.ActionRequiredField.TableName) && FenveVoContext.Current.MetadataTables.Count(m => m.TableName.Equals(r.ActionRequiredField.TableName, StringComparison.InvariantCultureIgnoreCase)) > 0)
                        tables.Add(r.ActionRequiredField.TableName);
                    r.RulesCriteriaFields.ForEach(c =>
                    {
                        if (!tables.Contains(c.TableName) && FenveVoContext.Current.MetadataTables.Count(m => m.TableName.Equals(c.TableName, StringComparison.InvariantCultureIgnoreCase)) > 0)
                            tables.Add(c.TableName);
                    });
                });
            FenveVoContext.Current.ValidationRules.ForEach(r => { GetTable(r); });
            //To Get All Tables for validation
            tables.ForEach(t =>
            {
                var dt = this.lookupService.GetDataTable(t.ToUpper(), new Dictionary<string, object>());
                dt.TableName = t.ToUpper();
                FenveVoContext.Current.PrintUploadValidationDataTables.Add(dt);
            });
        }

        /// <summary>
        /// Add The Required Fields Local as ID or ...
        /// </summary>
        /// <param name="criteriaTable"></param>
        /// <param name="criteriaColumn"></param>
        /// <param name="criteriaValue"></param>
        /// <param name="requiredTable"></param>
        /// <param name="requiredColumn"></param>
        private static void AddRequiredFieldDispatchLocalAsValidation(string criteriaTable, string criteriaColumn, object criteriaValue, string requiredTable, string requiredColumn)
        {
            // Builds a rule that requires requiredTable.requiredColumn to be non-null whenever
            // criteriaTable.criteriaColumn equals criteriaValue. RuleId is the table and column
            // joined by '-', BaseRuleId adds a GUID, and the rule is added without the table
            // existence check used for the other rules.
            var ruleModel = new DataValidationRuleModel
            {
                BaseRuleId = String.Format("{0}_{1}_{2}_{3}", StringDeclarations.DataHighlight, criteriaTable, criteriaColumn, Guid.NewGuid().ToSafeString()).ToUpper(),
                RuleId = criteriaTable + "-" + criteriaColumn
            };
            ruleModel.ActionOnFail = "R";
            ruleModel.RulesCriteriaFields = new[] { 
                new DataValidationCriteria 
                { 
                    TableName = criteriaTable.Trim().ToUpper(), 
                    ColumnName = criteriaColumn.Trim().ToUpper(), 
                    CompOperator = DataValidationCompareOperator.Equal, 
                    CompOperatorDatabase = "=",
                    CompValue = criteriaValue
                } };
            ruleModel.ActionRequiredField = new DataValidationCriteria
            {
                TableName = requiredTable.Trim().ToUpper(),
                ColumnName = requiredColumn.Trim().ToUpper(),
                CompOperator = DataValidationCompareOperator.IsNotNull,
                CompOperatorDatabase = "IS NOT NULL"
            };
            FenveVoContext.Current.ValidationRules.Add(ruleModel);

        }
        #endregion

        #region EKG Importing

        /// <summary>
        /// Checks the EKG monitor import licence and, when it is valid, loads the import tables and
        /// runs the import. Every path ends in ShowLoginWindowAfterEkg, either directly or through
        /// InvokeEkgImport and its download and install steps.
        /// </summary>
        private void EkgInstallationPreRequisities()
        {
            Func<string, int> isTableExist = (tableName =>
            {
                int returnvalue = 0;
                if (FenveVoContext.Current.MetadataTables.Where(t => t.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)).Count() <= 0)
                    return returnvalue;
                return 1;
            });
            bool isLicensed = false;
            // Without a SERVICES_MODULES table in the metadata, the import is skipped.
            if (isTableExist.Invoke("SERVICES_MODULES") == 1)
            {
                // Reviews the feature expiration date for the monitor import.
                var featureTable = this.lookupService.GetTableRow("SERVICES_MODULES", new Dictionary<string, object> { { "MODULE_ID", 26 } });
                // Licensed when the module 26 row exists and its EXPIRES is null or parses to a
                // time later than now; an EXPIRES one day ahead is licensed, one day behind is
                // not. A missing row leaves the import unlicensed.
                if (featureTable != null)
                {
                    if (featureTable["EXPIRES"] != null)
                    {
                        DateTime time;
                        if (DateTime.TryParse(featureTable["EXPIRES"].ToSafeString(), out time) && time.CompareTo(DateTime.Now) > 0)
                        {
                            isLicensed = true;
                        }
                    }
                    else
                    {
                        isLicensed = true;
                    }
                }

                if (isLicensed)
                {
                    // The status map is refreshed under the lock on ekgTables: 1 for each import
                    // table present in the metadata, 0 otherwise.
                    lock (ekgTables)
                    {
                        foreach (string tableName in ekgTables)
                        {
                            ekgTableStatus[tableName] = isTableExist.Invoke(tableName);
                        }
                    }

                    int intValue = 0;
                    // A positive EkgImportType setting wins; zero, a negative number or
                    // unparseable text falls back to EKG_IMPORT from SERVICE_MDT_CONFIG.
                    int.TryParse(this.configurationService.GetSetting("EkgImportType"), out intValue);
                    if (intValue > 0)
                    {
                        FenveVoContext.Current.EkgImportType = intValue;
                    }
                    else
                    {
                        var tableRowValue = this.lookupService.GetTableRow("SERVICE_MDT_CONFIG", new Dictionary<string, object>());
                        FenveVoContext.Current.EkgImportType = tableRowValue["EKG_IMPORT"].SafeConvert<int>();
                    }

                    // Only tables marked 1 are loaded, each named after its key, into a new
                    // DataSet that replaces any earlier one.
                    FenveVoContext.Current.EkgImportDataSet = new DataSet();
                    ekgTableStatus.Where(k => k.Value == 1).ForEach(kv =>
                    {
                        var dt = this.lookupService.GetDataTable(kv.Key, new Dictionary<string, object>());
                        dt.TableName = (string)kv.Key;
                        FenveVoContext.Current.EkgImportDataSet.Tables.Add(dt);
                    });

                    this.InvokeEkgImport();
                }
                else
                {
                    ShowLoginWindowAfterEkg();
                }
            }
            else
            {
                ShowLoginWindowAfterEkg();
            }
        }

        /// <summary>
        /// Runs the import; success and configuration errors both continue to login. Missing
        /// monitor software offers a download. On Yes, the next step moves to the download's
        /// completion handler, so login waits until the download and install steps end.
        /// </summary>
        private void InvokeEkgImport()
        {
            try
            {
                EKGMonitorImport.Current.InvokeEKGMonitorImport();
                ShowLoginWindowAfterEkg();
            }
            catch (MonitorConfgiurationException ex)
            {
                this.messageBoxService.ShowOk("EKG Import", ex.ErrorMessage.ToSafeString(), CustomDialogIcon.Information);
                ShowLoginWindowAfterEkg();
            }
            catch (MonitorMissingSoftwareException exceptionMissingEkgMonitor)
            {
                var result = this.messageBoxService.ShowYesNo("EKG Import", exceptionMissingEkgMonitor.ErrorMessage.ToSafeString(), CustomDialogIcon.Information);
                if (result == CustomDialogResult.Yes)
                {
                    // The file name is the last '/'-separated segment of the URL, e.g.
                    // ".../files/setup.exe" gives "setup.exe", and the file is saved in the
                    // application's base directory.
                    this.ekgDownloadFileName = (exceptionMissingEkgMonitor.URL.ToSafeString().Split("/".ToCharArray())[exceptionMissingEkgMonitor.URL.ToSafeString().Split("/".ToCharArray()).Count() - 1]).ToString();
                    this.localFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, this.ekgDownloadFileName);
                    WebClient webClient = new WebClient();
                    // The download runs asynchronously; progress and completion arrive through the
                    // two handlers attached to the WebClient.
                    webClient.DownloadFileAsync(new Uri(exceptionMissingEkgMonitor.URL.ToSafeString()), this.localFileName);
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
                    webClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
                }
                else
                {
                    ShowLoginWindowAfterEkg();
                }
            }
            catch (Exception ex)
            {
                var logger = new FileLogger();
                logger.LogApplicationError(ex);
                ShowLoginWindowAfterEkg();
            }
        }

        private void webClient_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            // Example: 37 percent of "setup.exe" shows "37% setup.exe".
            this.splashMessage.StatusMessage = e.ProgressPercentage.ToSafeString() + "% " + ekgDownloadFileName;
            this.splashMessage.ProgressValue = e.ProgressPercentage;
            this.messenger.Send(this.splashMessage);
        }

        /// <summary>
        /// A finished download is installed. After an error, the error is logged and the user may
        /// retry, which runs the import again and may offer the download again, or decline and go
        /// to login.
        /// </summary>
        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                InstalledNewFile(this.localFileName);
            }
            else
            {
                var logger = new FileLogger();
                logger.LogApplicationError(e.Error);

                if (this.messageBoxService.ShowYesNo("File Downloading", e.Error + Environment.NewLine + "Retry ?", CustomDialogIcon.Information) == CustomDialogResult.Yes)
                {
                    this.InvokeEkgImport();
                }
                else
                {
                    ShowLoginWindowAfterEkg();
                }
            }
        }

        /// <summary>
        /// Installing The New File From fileName Downloaded
        /// Call ekgImport again
        /// </summary>
        /// <param name="fileName">
        /// New File Name for install
        /// </param>
        private void InstalledNewFile(string fileName)
        {
            // Runs the downloaded file directly (UseShellExecute false), waits for it to exit,
            // then retries the import. The cycle of import, download, install and import repeats
            // until the import succeeds or the user declines. The catch clauses go from derived to
            // base types, as C# requires: ObjectDisposedException derives from
            // InvalidOperationException, and all listed types derive from SystemException.
            bool shouldShowLogin = false;
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = fileName;
                process.StartInfo.UseShellExecute = false;
                process.Start();

                process.WaitForExit();
                this.InvokeEkgImport();
            }
            catch (System.ObjectDisposedException ex)
            {
                var logger = new FileLogger();
                logger.LogApplicationError(ex);
                this.messageBoxService.ShowOk("File Installation", ex.Message, CustomDialogIcon.Information);
                shouldShowLogin = true;
            }
            catch (System.ComponentModel.Win32Exception ex1)
            {
                var logger = new FileLogger();
                logger.LogApplicationError(ex1);
                this.messageBoxService.ShowOk("File Installation", ex1.Message, CustomDialogIcon.Information);
                shouldShowLogin = true;
            }
            catch (System.InvalidOperationException ex2)
            {
                var logger = new FileLogger();
                logger.LogApplicationError(ex2);
                this.messageBoxService.ShowOk("File Installation", ex2.Message, CustomDialogIcon.Information);
                shouldShowLogin = true;
            }
            catch (System.SystemException ex3)
            {
                var logger = new FileLogger();
                logger.LogApplicationError(ex3);
                this.messageBoxService.ShowOk("File Installation", ex3.Message, CustomDialogIcon.Information);
                shouldShowLogin = true;
            }

            // Only failures lead to login from here; after a successful run, InvokeEkgImport has
            // already moved on to login itself.
            if (shouldShowLogin)
            {
                ShowLoginWindowAfterEkg();
            }
        }

        /// <summary>
        /// With isRequiredShowLoginWindow true, the regular login runs. Otherwise the splash is
        /// disposed and ValidateUser checks the stored user name: an accepted name opens the main
        /// screen without another login, and a rejected one falls back to the login window.
        /// </summary>
        private void ShowLoginWindowAfterEkg()
        {
            if (this.isRequiredShowLoginWindow)
            {
                this.ExecuteLoginProcess();
            }
            else
            {
                if (this.splashController != null)
                {
                    this.splashController.Dispose();
                    this.splashController = null;
                }

                if (this.loginController.ValidateUser(this.userName))
                {
                    this.ShowMainScreen();
                }
                else
                {
                    this.ExecuteLoginProcess();
                }
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only when disposing: the base class first, then the
            // last BackgroundWorker and the idle timer, whose field is cleared.
            if (disposing)
            {
                base.Dispose(disposing);

                if (this.worker != null)
                {
                    this.worker.Dispose();
                }

                if (this.mainTimer != null)
                {
                    this.mainTimer.Dispose();
                    this.mainTimer = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Get device id from database
        /// </summary>
        /// <returns>
        /// Device id is already registered with device else string.Empty
        /// </returns>
        private string GetDeviceID()
        {
            // Returns the device id from the GetDeviceId query, or an empty string when the query
            // yields null; the connection is closed on both paths.
            string deviceId = database.CreateCommand(GatewayQueriesResource.GetDeviceId).AsScalar<string>();
            if (deviceId != null)
            {
                database.CloseConnection();
                return deviceId;
            }
            else
            {
                database.CloseConnection();
                deviceId = string.Empty;
                return deviceId;
            }
        }

        /// <summary>
        /// Get last sync date
        /// </summary>
        /// <returns></returns>
        private string GetLastUpdateSyncDate()
        {
            // Parses the stored text with the context's date culture and styles, then re-formats
            // it with DateTime.ToString in the current culture, which callers parse back with
            // Convert.ToDateTime. An unparseable or missing value gives an empty string, which the
            // workers treat as never synced.
            DateTime result = new DateTime();
            string dbStoredResult = database.CreateCommand(GatewayQueriesResource.LastUpdateSyncDate).AsScalar<string>();
            database.CloseConnection();
            if (DateTime.TryParse(dbStoredResult, FenveVoContext.Current.DateCulture, FenveVoContext.Current.DateTimeStyles, out result))
            {
                return result.ToString();
            }
            return string.Empty;
        }

        #region SERVICE RESTART
        /// <summary>
        /// Updates the service configuration and restarts it
        /// </summary>
        public void ConfigUpdate()
        {
            // Copies this client's service and device ids into the configuration file of the
            // Windows service, then restarts the service. The executable path comes from the
            // service's ImagePath registry value; nothing happens when that value is empty.
            try
            {
                string strValue = (string)Microsoft.Win32.Registry.GetValue(strWindowsServiceInstallPath + strServiceName, "ImagePath", null);
                if (strValue.ToSafeString() != string.Empty)
                {
                    // Dropping the first and last characters removes the quotation marks around
                    // the stored path, so a quoted path becomes the bare path to the executable.
                    strValue = strValue.Substring(1, strValue.Length - 1);
                    strValue = strValue.Substring(0, strValue.Length - 1);
                    // OpenExeConfiguration opens the .config file that belongs to that executable.
                    System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(strValue);
                    if (configuration != null)
                    {
                        // Each key is added when missing and overwritten otherwise. Only modified
                        // entries are saved, and the appSettings section is refreshed for this
                        // process.
                        if (configuration.AppSettings.Settings["ServiceId"] == null)
                        {
                            configuration.AppSettings.Settings.Add("ServiceId", GetServiceID().ToSafeString());
                        }
                        else
                        {
                            configuration.AppSettings.Settings["ServiceId"].Value = GetServiceID().ToSafeString();
                        }

                        if (configuration.AppSettings.Settings["DeviceId"] == null)
                        {
                            configuration.AppSettings.Settings.Add("DeviceId", GetDeviceID().ToString());
                        }
                        else
                        {
                            configuration.AppSettings.Settings["DeviceId"].Value = GetDeviceID().ToString();
                        }
                        configuration.Save(System.Configuration.ConfigurationSaveMode.Modified);
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                    // The restart follows the save; ServiceRestart blocks until the service is
                    // running again.
                    ServiceRestart();
                }
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError(EX.InnerException);
            }
        }
        /// <summary>
        /// Service Restart
        /// </summary>
        public void ServiceRestart()
        {
            // Stops the service when it is running or starting, waits for Stopped, then starts it
            // and waits for Running. WaitForStatus is called without a timeout, so the calling
            // thread blocks until each state is reached. Errors log their InnerException.
            ServiceController ctl = new ServiceController(strServiceName);
            try
            {
                if (ctl.Status.Equals(ServiceControllerStatus.Running) || ctl.Status.Equals(ServiceControllerStatus.StartPending))
                {
                    ctl.Stop();

                }
                ctl.WaitForStatus(ServiceControllerStatus.Stopped);

                ctl.Start();
                ctl.WaitForStatus(ServiceControllerStatus.Running);
                ctl.Refresh();
            }
            catch (Exception EX)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError(EX.InnerException);
            }
        }
        #endregion
        #endregion
    }
}
