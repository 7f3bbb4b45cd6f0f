using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using System.Management;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Data;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Threading;
using System.ServiceModel;
using System.Drawing;
using System.Configuration;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Net;

using meldaRel.MobileServer;
using MDTComm;
using obsaNix;

namespace meldaRel
{
    /// <summary>
    /// Every member of this class is static, so one client field, one local database object, one
    /// pair of current IDs and one progress counter are shared by every caller in the process. Only
    /// the nested UploadWorkerThread keeps per-upload state.
    /// </summary>
    public class Communications
    {

        /// <summary>
        /// The status passed to this handler is a percentage from 0 to 100, produced by the setup
        /// steps (CreateDatabase, ProcessBatchedTables, DownloadDocuments, FinalizeLocalDB). The
        /// message text names the step or table being loaded.
        /// </summary>
        public delegate void ConfigDownloadProgressHandler(int status, string message);
        /// <summary>
        /// Several setup methods call this event directly instead of going through
        /// OnConfigDownloadProgress, so a handler must be attached before CreateDatabase or
        /// ContinueConfigDownload runs. Invoking an event with no subscribers throws
        /// NullReferenceException.
        /// </summary>
        public static event ConfigDownloadProgressHandler ConfigDownloadProgress;

        /// <summary>
        /// Reuses the progress signature for chart uploads. It is raised through
        /// OnChartUploadProgress, which checks for subscribers, and SetUploadSpeed reports 0 while
        /// the speed test runs.
        /// </summary>
        public static event ConfigDownloadProgressHandler ChartUploadProgress;

        /// <delegate>
        /// <name>newEMSChartID</name>
        /// <description>Delegate to send primary ID assigned by mobile server during upload chart data.</description>
        /// </delegate> 
        public delegate void newEMSChartIDHandler(int id);

        /// <event>
        /// <name>newEMSChartPRID</name>
        /// <description>Event to send the primary ID assigned by the mobile server after a chart upload.</description>    
        /// </event>     
        public static event newEMSChartIDHandler newEMSChartPRID;


        /// <event>
        /// <name>updateStarted</name>
        /// <description>Event for external programs to process when updates start.</description>
        /// </event>
        public static event EventHandler updateStarted;

        /// <event>
        /// <name>updateFinished</name>
        /// <description>Event for external programs to process when updates are complete.</description>
        /// </event>
        public static event EventHandler updateFinished;

        /// <event>
        /// <name>commLost</name>
        /// <description>Event for external programs to process when communications lost with Mobile server.</description>
        /// </event>
        public static event EventHandler commLost;

         /// <event>
        /// <name>commOpened</name>
        /// <description>Event for external programs to process when communications opened with Mobile server.</description>
        /// </event>
        public static event EventHandler commOpened;

        /// <summary>
        /// Bound lazily to the first database path any method receives. Later calls reuse this
        /// object and ignore their own path, except CreateDatabase, which always replaces it, and
        /// DatabaseComplete, which may create a temporary one and reset the field to null.
        /// </summary>
        private static mobileDatabase mobileCEDB;

        /// <summary>
        /// Most operations assign a fresh client to this field, use it, and then Close it, or Abort
        /// it when something fails. Private helpers such as DownloadDocuments and FinalizeLocalDB
        /// use whatever client the field holds at the time, so they depend on the caller having set
        /// it.
        /// </summary>
        private static MobileServiceClient mobileServer;

        /// <variable>
        /// <name>DBExistsKey</name>
        /// <description>String for registry key for database existence.</description>
        /// </variable>
        private static string DBExistsKey = "DatabaseCreated";

        /// <variable>
        /// <name>DBProgressKey</name>
        /// <description>String for registry key for table setup during initial database creation.</description>
        /// </variable>
        private static string DBProgressKey = "NextTable";

        /// <variable>
        /// <name>DeviceIDKey</name>
        /// <description>String for registry key for BSIL Device ID.  This is stored encrypted.</description>
        /// </variable>
        private static string DeviceIDKey = "DeviceID";

        /// <variable>
        /// <name>DeviceName</name>
        /// <description>String for registry key for BSIL Device name.</description>
        /// </variable>
        private static string DeviceNameKey = "DeviceCommonName";

         /// <variable>
        /// <name>BatchSize</name>
        /// <description>String for registry key for the table download batch size.</description>
        /// </variable>
        private static string BatchSize = "BatchSize";

        /// <variable>
        /// <name>ScriptUpdateKey</name>
        /// <description>String for registry key to check number of last database scripts applied.</description>
        /// </variable>
        private static string ScriptUpdateKey = "NextScript";

        /// <variable>
        /// <name>TimestampKey</name>
        /// <description>String for registry key to check timestamp of BSIL Mobile database to apply incremental updates.</description>
        /// </variable>
        private static string TimestampKey = "LastUpdate";

        /// <variable>
        /// <name>PercentComplete</name>
        /// <description>String for registry key to check progress of database schema and update construction.</description>
        /// </variable>
        private static string PercentComplete = "PercentComplete";

        /// <variable>
        /// <name>DBCreationProgress</name>
        /// <description>Double to store percent complete of database setup process.</description>
        /// </variable>
        private static double DBCreationProgress = 0;

        /// <variable>
        /// <name>DownloadTableCount</name>
        /// <description>Total number of tables downloaded during Database setup.</description>
        /// </variable>
        private static double DownloadTableCount = 0;        

        /// <variable>
        /// <name>commandSeparator</name>
        /// <description>Command separator for processing setup and create scripts on local device.</description>
        /// </variable>
        private static string m_strCommandSeparator = "\r\nGO";

        /// <variable>
        /// <name>naturalPattern</name>
        /// <description>Regular expression to strip out all non-alphanumeric characters.</description>
        /// </variable>
        private static Regex naturalPattern = new Regex("[^0-9A-Za-z]");

        /// <variable>
        /// <name>defaultDatabaseName</name>
        /// <description>Filename of the Mobile Database.</description>
        /// </variable>
        private static string defaultDatabaseName = "telviRo.sdf";

        /// <variable>
        /// <name>currentServiceID</name>
        /// <description>ServiceID of the existing installation.</description>
        /// </variable>
        private static int m_currentServiceID = 0;

        /// <variable>
        /// <name>currentUserID</name>
        /// <description>UserID of currently logged in user.</description>
        /// </variable>
        private static int m_currentUserID = 0;

        /// <summary>
        /// These are privilege IDs passed to mobileDatabase.CheckPermission by CADAccessAllowed and
        /// PartialUploadAllowed.
        /// </summary>
        private static int CADImportPermissionPrivID = 352;
        private static int PartialUploadPermissionPrivID = 422;

        /// <summary>
        /// The worker calls this at the end of DoUpload and DoUploadImageTable, on the worker
        /// thread. ProcessUploadChart supplies UploadComplete, which marks the handler as finished.
        /// </summary>
        private delegate void UploadCallback(UploadWorkerThread t, UploadHandler handler);

        /// <summary>
        /// Carries one chart upload across threads. The calling thread loads a DataSet into
        /// chartToUpload (GetChartDataSet before DoUpload, GetImageDataSet before
        /// DoUploadImageTable) and then starts the matching Do method on a new Thread. Errors are
        /// not thrown across threads; they are recorded on the UploadHandler and read back through
        /// GetUploadError.
        /// </summary>
        private class UploadWorkerThread
        {
            private DataSet chartToUpload;
            private string deviceID;
            private UploadHandler uploadHandler;
            private UploadCallback callback;
            public ArrayList imageColumnNames = new ArrayList();
            /// <summary>
            /// Captured once from the handler when the worker is built. DoUpload and every image
            /// upload send this same local ID alongside the web PRID.
            /// </summary>
            private ulong localprid;

            public UploadWorkerThread(UploadHandler handler, string device, UploadCallback callbackDelegate)
            {
                this.deviceID = device;
                this.callback = callbackDelegate;
                this.uploadHandler = handler;
                this.localprid = handler.GetCurrentPRID();
            }

            /// <summary>
            /// This must run before DoUpload, because DoUpload serializes whatever chartToUpload
            /// holds at that moment.
            /// </summary>
            public DataSet GetChartDataSet()
            {
                chartToUpload = uploadHandler.GetDataSet();
                return chartToUpload;
            }

            /// <summary>
            /// Replaces chartToUpload with the handler's current image table and gives it to
            /// SetUploadSize before returning it, so StartImageTableUpload can pick the image
            /// columns by table name.
            /// </summary>
            public DataSet GetImageDataSet()
            {
                chartToUpload = uploadHandler.GetImageDataSet();
                uploadHandler.SetUploadSize(chartToUpload);
                return chartToUpload;
            }

            public void LogUpload(Exception e, string additionalMessage)
            {
                uploadHandler.LogUpload(e, additionalMessage);
            }

            public string GetUploadError()
            {
                return uploadHandler.uploadError;
            }

            public void RunProgressBar(int sleepTimer, string name)
            {
                uploadHandler.RunProgressBar(sleepTimer, name);
            }

            /// <summary>
            /// Returns the handler's LoadNextImageTableIntoUploader result. UploadBinaryChartData
            /// keeps calling GetImageDataSet and uploading until this returns false.
            /// </summary>
            public Boolean NextImageFound()
            {
                return uploadHandler.LoadNextImageTableIntoUploader();
            }

            public UploadHandler GetHandler()
            {
                return this.uploadHandler;
            }

            /// <summary>
            /// Thread entry for the main chart upload. The chart is sent as indented XML with the
            /// device ID and the entry assembly's version. Exceptions are caught and turned into
            /// the handler's upload error rather than escaping the thread, and the callback runs on
            /// every path.
            /// </summary>
            public void DoUpload()
            {
                try
                {
                    string chartXML = ConvertDataSetToXString(chartToUpload);

                    string clientAppVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
                    string dllAppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

                    GenericReturnType gReturn = mobileServer.UploadChart(chartXML, deviceID, clientAppVersion);
                    // A status of 0 means ReturnData holds the server-assigned chart ID. Any other
                    // status stores StatusMessage as the upload error, which stops the image phase
                    // and FinalizeUpload64 in ProcessUploadChart.
                    if (gReturn.StatusCode == 0)
                    {
                        uploadHandler.SetWebPRID(gReturn.ReturnData, localprid);
                        // SetWebPRID runs before this conversion. If ReturnData is not an Int32
                        // the ID is still stored, but the FormatException text becomes the upload
                        // error through the general catch.
                        OnNewEMSChartPRID(Convert.ToInt32(gReturn.ReturnData));
                        uploadHandler.LogUpload(null, "Setting Web PRID");
                    }
                    else
                    {
                        uploadHandler.SetUploadError(gReturn.StatusMessage);
                    }

                }
                catch (System.TimeoutException tEx)
                {
                    // A timeout is reported separately because the server may already have stored
                    // the chart before the reply was lost.
                    uploadHandler.SetUploadError("The upload timed-out, possibly your internet connection was lost. " + System.Environment.NewLine + "Your chart may have uploaded prior to receiving the error. Please remember to check online.  " + tEx.Message);
                }
                catch (System.Exception ex)
                {
                    uploadHandler.SetUploadError(ex.ToString());
                }
                // This will only get called from the thread if the uploadThread thread call is setup (ie, the others aren't, you need a different one for each call)
                if (callback != null)
                    callback(this, uploadHandler);
            }

            /// <summary>
            /// Thread entry for one image table. Each row is copied into a one-row table with the
            /// same schema, its image columns are moved into dImages and dropped from the copy, and
            /// each image is then sent together with that row's remaining columns as metadata,
            /// using the web PRID from DoUpload and the local PRID.
            /// </summary>
            public void DoUploadImageTable()
            {
                // Shared across rows. The Remove before each Add keeps a value left over from an
                // earlier row from being sent again. For example, if row A has IMAGEDATA and row B
                // has it null, B's pass removes A's bytes and adds nothing, so B uploads no image.
                Dictionary<string, byte[]> dImages = new Dictionary<string, byte[]>();
                try
                {
                    foreach (DataRow drTable in chartToUpload.Tables[0].Rows)
                    {
                        // Create a new dataset
                        DataTable nImage = drTable.Table.Clone();

                        // Clone copies only the schema; ImportRow then copies this one row, so
                        // removing columns below leaves the source table untouched.
                        nImage.ImportRow(drTable);

                        // Remove image from dataset.
                        // Required byte[] objects are collected separately; they get removed from the table
                        // and everything else gets xml-ized into the dataset.
                        foreach (string cName in this.imageColumnNames)
                        {
                            dImages.Remove(cName);
                            // Both null and DBNull are skipped, so a row with an empty image
                            // column sends nothing for that column. A name in imageColumnNames
                            // that the table lacks throws ArgumentException here, which becomes
                            // the generic upload error.
                            if (nImage.Rows[0][cName] != null && nImage.Rows[0][cName] != System.DBNull.Value)
                            {
                                dImages.Add(cName, (byte[])nImage.Rows[0][cName]);
                            }
                            // Dropped even when empty, so the metadata row never carries binary
                            // columns.
                            nImage.Columns.Remove(cName);
                        }

                        foreach (KeyValuePair<string, byte[]> imageEntry in dImages)
                        {
                            // Logs the web PRID before each image call so the log shows which
                            // server chart every image was attached to.
                            uploadHandler.LogUpload(null, "webPRID = " + uploadHandler.webPRID);

                            // Upload uses 64bit ids.
                            mobileServer.UploadChartImageBin64(uploadHandler.UTCOffset, deviceID, imageEntry.Key, uploadHandler.webPRID, localprid, nImage, (byte[]) imageEntry.Value);

                        }
                    }

                }
                catch (System.TimeoutException tEx)
                {
                    uploadHandler.SetUploadError("The upload timed-out, possibly your internet connection was lost. Your chart was uploaded but the images/attachments could not complete. Please delete the chart online and try again. " + System.Environment.NewLine + System.Environment.NewLine + tEx.Message);
                }
                catch (System.Exception ex)
                {
                    uploadHandler.SetUploadError("Your chart was uploaded but the images/attachments could not complete. Please try again and delete the failed chart online at a later time." + System.Environment.NewLine + System.Environment.NewLine + ex.Message);
                }
                // This will only get called from the thread if the uploadThread thread call is setup (ie, the others aren't, you need a different one for each call)
                if (callback != null)
                    callback(this, uploadHandler);
            }

        }

        /// <summary>
        /// Receives the CAD rows fetched by refreshCAD.
        /// </summary>
        public delegate void updatedCADDataHandler(DataTable CADData);
        public static event updatedCADDataHandler updatedCADData;

        /// <summary>
        /// Raised by refreshCAD when the client has faulted during a poll. The argument carries a
        /// readable reason.
        /// </summary>
        public static event CADLostHandler commCADLost;
        public static event EventHandler commCADOpen;

        /// <summary>
        /// Takes the reason in CADEventArgs instead of the usual sender-plus-args pair.
        /// </summary>
        public delegate void CADLostHandler(CADEventArgs e);

        /// <summary>
        /// Polls the server for this device's CAD data. Unlike most methods here, it keeps an open
        /// client between calls, replaces it only when it is missing or not Opened, and aborts a
        /// faulted one first. Rows reach updatedCADData only when the reply holds at least one row.
        /// A failure raises commCADLost only when the client ended up Faulted; other errors are
        /// dropped.
        /// </summary>
        public static void refreshCAD()
        {
            // The service ID must be set through CurrentServiceID first, because the CAD request
            // is scoped to it.
            if (m_currentServiceID == 0)
                throw new ComConfigurationException("Service ID not set.");

            // A newly built client is in the Created state, not Opened, so each poll that ran into
            // a fault leads to a new client here, while a client left Opened by an earlier
            // successful call is reused.
            if (mobileServer == null || mobileServer.State != System.ServiceModel.CommunicationState.Opened)
            {
                if (mobileServer != null && mobileServer.State == System.ServiceModel.CommunicationState.Faulted)
                    mobileServer.Abort();

                mobileServer = new MobileServiceClient("XMLBasedMobileComm");
                OnCommCADOpen(EventArgs.Empty);
            }

            try
            {
                // The database date is fetched and then not used. The call still goes to the
                // server before the CAD request.
                string currentDatabaseDate = mobileServer.GetDatabaseDate();
                string strDevice = GetDevice();
                GenericReturnType gReturn = mobileServer.GetCAD_Mobile(strDevice, m_currentServiceID);
                DataTable dt =  GetDataTableFromXML(gReturn.ReturnData);
                
                // An empty or missing table raises nothing, so subscribers are only told about
                // actual rows.
                if (dt != null && dt.Rows.Count > 0)
                {
                    updatedCADData(dt);
                }
            }
            catch (System.Exception ex)
            {
                // Only a faulted channel counts as a lost connection. Parse errors or server-side
                // errors leave the client usable and are ignored.
                if (mobileServer.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    CADEventArgs ce = new CADEventArgs("The network disconnected from the Mobile server. " + ex.Message);
                    commCADLost(ce);
                }
                else
                {
                    // CAD errors other than communication faults are not logged.
                }
            }

        }

        /// <summary>
        /// Raises commCADLost only when a handler is attached.
        /// </summary>
        protected static void OnCommCADLost(CADEventArgs e)
        {
            if (commCADLost != null)
                commCADLost(e);
        }

        /// <summary>
        /// Raises commCADOpen with a null sender, since there is no instance.
        /// </summary>
        protected static void OnCommCADOpen(EventArgs e)
        {
            if (commCADOpen != null)
                commCADOpen(null, e);
        }

        /// <summary>
        /// Checks the CAD import privilege for the user in the local database. The path is used
        /// only if no database object exists yet.
        /// </summary>
        public static Boolean CADAccessAllowed(string strCEDatabaseFilePath, int userID)
        {
            if (mobileCEDB == null)
                mobileCEDB = new mobileDatabase(strCEDatabaseFilePath);
            mobileCEDB.ThrowIfNotExists();

            return mobileCEDB.CheckPermission(CADImportPermissionPrivID, userID);
        }

        /// <summary>
        /// This is the separator ProcessDBStatement splits scripts on: a line break followed by GO.
        /// </summary>
        private static string CommandSeparator
        {
            get { return m_strCommandSeparator; }
            set { m_strCommandSeparator = value; }
        }

        /// <summary>
        /// Set by VerifyUserAccount from the server's reply. RegisterDevice and ImportPatient read
        /// it, and a value below 1 means nobody is signed in.
        /// </summary>
        public static int CurrentUserID
        {
            get { return m_currentUserID; }
            set { m_currentUserID = value; }
        }

        /// <summary>
        /// Must be set by the caller after sign-in. refreshCAD requires it to be non-zero;
        /// RegisterDevice, UploadChart and the patient lookups require it to be at least 1;
        /// ContinueConfigDownload sends it as is.
        /// </summary>
        public static int CurrentServiceID
        {
            get { return m_currentServiceID; }
            set { m_currentServiceID = value; }
        }

        /// <summary>
        /// Function to check db and reinitialize if possible
        /// </summary>
        private static void ReOpen()
        {

            // Subscribers see commLost before commOpened, with a fresh client created between the
            // two events.
            OnCommLost(EventArgs.Empty);

            mobileServer = new MobileServiceClient("XMLBasedMobileComm");
            OnCommOpened(EventArgs.Empty);

            return;
        }

        
        /// <summary>
        /// Tests the connection before any real work. It builds a readable problem message from the
        /// local network state and the connectivity code, and only when none applies does it open
        /// and close a client to prove the endpoint answers. On success it subscribes to network
        /// availability changes and returns true; otherwise it throws ComCommunicationsException.
        /// </summary>
        public static Boolean Open()
        {
            string machineName = "";
            string ip = "";
            // The code adds up as follows: 100 when the probe URL answers, otherwise 0, plus 10
            // when the server host name resolves and plus 1 when a public site answers. So a
            // failed probe gives 0, 1, 10 or 11, each mapped to a message below. For example, 11
            // means DNS and public internet work but the probe is blocked.
            int internetStatus = hasInternetConnection();
            string problemStatus = "";
            try
            {
                // Logs the interface details before the checks so the log holds the network state
                // even when Open later throws.
                LogError(null, "OPENING... " + ShowNetworkInterfaces());
                // A machine with no network at all gets this message whatever the probe returned.
                if (!NetworkInterface.GetIsNetworkAvailable())
                    problemStatus = "Error " + internetStatus +
                            " No network available/connected on your computer. Check plug or verify wireless is on.";
                else if (internetStatus > 0 && internetStatus < 10)
                    problemStatus = "Error " + internetStatus + " Public internet OK, however DNS problem reaching evteZa.com. Please check your DNS Servers and contact your network administrator.";
                else if (internetStatus > 10 && internetStatus < 100)
                    problemStatus = "Error " + internetStatus + " Public internet OK and evteZa DNS Lookup OK. Possibly check firewall settings otherwise contact evteZa.";
                else if (internetStatus == 0 || internetStatus == 10)
                    problemStatus = "Error " + internetStatus + " Cannot access public internet / outside world. Contact your network administrator.";
            }
            catch (Exception ex) { problemStatus = "Likely a Network Interface Problem. " + ex.ToString() + " " + ShowNetworkInterfaces();}

            // The message stays empty only when a network is available and the code is 100,
            // because every other reachable code (0, 1, 10, 11) matches one of the branches above.
            if (problemStatus.Equals(""))
            {
                try
                {
                    // The client is opened and immediately closed, which only proves the endpoint
                    // can be reached. Later operations each build their own client.
                    mobileServer = new MobileServiceClient("XMLBasedMobileComm");
                    mobileServer.Open();

                    // commOpened is raised only on a full probe success, before the subscription
                    // below exists.
                    if (internetStatus == 100)
                    {
                        OnCommOpened(EventArgs.Empty);
                    }
                    
                    // Closing here leaves mobileServer holding a closed client; every later
                    // operation except refreshCAD's reuse path builds a new one.
                    mobileServer.Close();

                    // From here on, Windows network availability changes are turned into
                    // commOpened and commLost events.
                    NetworkChange.NetworkAvailabilityChanged +=
                        new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);

                }
                catch (Exception ex)
                {
                    mobileServer.Abort();
                    throw new ComCommunicationsException(ex.Message + "Machine: " + machineName + " IP: " + ip);                     
                }
                return true;
            }
            else
            {
                LogError(null, "POST FAILURE... " + ShowNetworkInterfaces());
                throw new ComCommunicationsException(problemStatus);
            }
        }


        #region Network Information Functions
        /// <summary>
        /// Lists the gateway addresses of one interface, one per line. Any error leaves whatever
        /// text was built so far, because this text is diagnostic only.
        /// </summary>
        private static String ShowGatewayAddresses(IPInterfaceProperties properties)
        {
            string info = "";
            try
            {
                GatewayIPAddressInformationCollection addresses = properties.GatewayAddresses;
                if (addresses.Count > 0)
                {
                    foreach (GatewayIPAddressInformation address in addresses)
                    {
                        info += String.Format(
                            "  Gateway Address ...................... : {0}" +
                            Environment.NewLine,
                            address.Address.ToString());
                    }
                }
            }
            catch { };
            return info;
        }
        /// <summary>
        /// Builds a plain-text report of every network interface for the logs. An exception
        /// part-way through appends its message to the text so far rather than throwing, so Open
        /// can always log something.
        /// </summary>
        public static String ShowNetworkInterfaces()
        {
            string info = "";
            try
            {
                IPGlobalProperties computerProperties = IPGlobalProperties.GetIPGlobalProperties();
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                info += String.Format(
                   "Interface information for {0}.{1}     " +
                   Environment.NewLine, computerProperties.HostName, computerProperties.DomainName);
                // With no interfaces the report ends after the host name line.
                if (nics == null || nics.Length < 1)
                {
                    info += String.Format("  No network interfaces found.");
                    return info;
                }

                info += String.Format(
                    "  Number of interfaces .................... : {0}" +
                    Environment.NewLine, nics.Length);

                foreach (NetworkInterface adapter in nics)
                {
                    IPInterfaceProperties properties = adapter.GetIPProperties();
                    info += Environment.NewLine;
                    info += String.Format(adapter.Description);
                    // Writes a line of '=' as long as the adapter description, underlining it in
                    // the log.
                    info += String.Format(String.Empty.PadLeft(adapter.Description.Length, '='));
                    info += String.Format(
                        "  Interface type .......................... : {0}" +
                        Environment.NewLine, adapter.NetworkInterfaceType);
                    info += String.Format(
                        "  Physical Address ........................ : {0}" +
                        Environment.NewLine, adapter.GetPhysicalAddress().ToString());
                    info += String.Format(
                        "  Operational status ...................... : {0}" +
                        Environment.NewLine,
                        adapter.OperationalStatus);
                    string versions = "";

                    // Create a display string for the supported IP versions.
                    if (adapter.Supports(NetworkInterfaceComponent.IPv4))
                    {
                        versions = "IPv4";
                    }
                    if (adapter.Supports(NetworkInterfaceComponent.IPv6))
                    {
                        if (versions.Length > 0)
                        {
                            versions += " ";
                        }
                        versions += "IPv6";
                    }
                    info += String.Format(
                        "  IP version .............................. : {0}" +
                        Environment.NewLine, versions);
                    info += ShowGatewayAddresses(properties);

                    // Loopback adapters stop after the gateway lines, since DNS and MTU details do
                    // not apply to them.
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        continue;
                    try
                    {
                        info += String.Format(
                            "  DNS suffix .............................. : {0}" +
                            Environment.NewLine,
                            properties.DnsSuffix);
                    }catch { }

                    if (adapter.Supports(NetworkInterfaceComponent.IPv4))
                    {
                        try
                        {
                            IPv4InterfaceProperties ipv4 = properties.GetIPv4Properties();
                            info += String.Format(
                                "  MTU...................................... : {0}" +
                                Environment.NewLine,
                                ipv4.Mtu);
                        }
                        catch (Exception ex) { info += ex.ToString(); }
                    }
                    info += String.Format(
                                "  DNS enabled ............................. : {0}" +
                                Environment.NewLine,
                                properties.IsDnsEnabled);
                    info += String.Format(
                                "  Dynamically configured DNS .............. : {0}" +
                                Environment.NewLine,
                                properties.IsDynamicDnsEnabled);
                    info += String.Format(
                                "  Receive Only ............................ : {0}" +
                                Environment.NewLine,
                                adapter.IsReceiveOnly);

                    info += String.Format(
                                "  Multicast ............................... : {0}" +
                                Environment.NewLine,
                                adapter.SupportsMulticast);

                    info += Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                info = info + " Could not finish Network Interfaces check due to " + ex.Message;
            }
            return info;
        }
        #endregion
        /// <summary>
        /// Returns 100 when the URL in the CFProbeURL app setting answers with HTTP 200 within 12
        /// seconds, and 0 otherwise. A missing setting, a timeout, DNS failure or an error status
        /// (which the request reports by throwing WebException) all fall into the empty catch and
        /// give 0.
        /// </summary>
        private static int doCFProbe()
        {
            int res = 0;
            try
            {
                // The probe URL is read from configuration on every call, so it can be changed
                // without rebuilding.
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["CFProbeURL"]);
                req.Timeout = 12000;
                HttpWebResponse respo = (HttpWebResponse)req.GetResponse();
                if (respo.StatusCode == HttpStatusCode.OK)
                {
                    res = 100;
                }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Computes the connectivity code Open interprets. The probe is tried twice because the
        /// first attempt may fail while DNS is still resolving. Only after both probes fail are the
        /// extra checks made: +10 when the server's host name resolves, and +1 when a public site
        /// answers.
        /// </summary>
        private static int hasInternetConnection()
        {
            int internetStatus = 0;
            internetStatus = doCFProbe();
            if (internetStatus < 100) //Try again in case DNS lazy to resolve
            {
                internetStatus = doCFProbe();
            }
            if (internetStatus < 100)
            {
                try
                {
                    // Only the fact that the lookup did not throw matters; the returned addresses
                    // are not used.
                    IPHostEntry hostEntry = Dns.GetHostEntry("www.evteza.com");
                    internetStatus = internetStatus + 10; //dns lookup works but cfprobe access failed.
                }
                catch { }

                // Both sites are requested inside one try, so an exception on the first site skips
                // the second and no +1 is added, even if the second would have answered.
                string[] adds = new string[] { "www.google.com", "www.microsoft.com" };
                try
                {
                    Boolean nonEMSCopen = false;
                    foreach (string add in adds)
                    {
                        HttpWebRequest reqFP =
                            (HttpWebRequest)WebRequest.Create("http://" + add);
                        reqFP.Timeout = 8000;
                        HttpWebResponse rspFP = (HttpWebResponse)reqFP.GetResponse();
                        if (rspFP.StatusCode == HttpStatusCode.OK)
                        {
                            nonEMSCopen = true;
                        }
                        rspFP.Close();

                    }
                    // The +1 is added once, no matter how many sites answered.
                    if (nonEMSCopen)
                        internetStatus = internetStatus + 1;
                    //outside world access, so if cfprobe failed evteza access is blocked, could be
                    //a domain issue. Cfprobe must overcome this or internet connection won't open.
                }
                catch { }
            }
            return internetStatus;
        }
        /// <summary>
        /// Turns Windows network availability changes into the class's own commOpened and commLost
        /// events, passing the framework's event args through.
        /// </summary>
        private static void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs
          e)
        {
            if (e.IsAvailable)
            {
                OnCommOpened(e);
            }
            else
            {
                OnCommLost(e);
            }
        }

        /// <summary>
        /// Raises commLost first, so subscribers hear about it before the client is shut. If Close
        /// throws, the client is aborted instead.
        /// </summary>
        public static void Close()
        {
            // Raises the Communications.commLost event.

            OnCommLost(EventArgs.Empty);

            // Properly closes the mobileserver client.
            try
            {
                mobileServer.Close();
            }
            catch
            {
                mobileServer.Abort();
            }
             
            return;
        }

        /// <summary>
        /// Raises ConfigDownloadProgress only when a handler is attached.
        /// </summary>
        protected static void OnConfigDownloadProgress(int i, string m)
        {
            if (ConfigDownloadProgress != null)
                ConfigDownloadProgress(i, m);
        }

        protected static void OnUpdateStarted(EventArgs e)
        {
            if (updateStarted != null)
                updateStarted(null, e);
        }

        protected static void OnUpdateFinished(EventArgs e)
        {
            if (updateFinished != null)
                updateFinished(null, e);
        }

        /// <summary>
        /// All raisers below pass a null sender because the class has no instance.
        /// </summary>
        protected static void OnCommLost(EventArgs e)
        {
            // Raises the commLost event, if at least one 
            // event handler has been attached.
            if (commLost != null)
                commLost(null, e);
        }

        protected static void OnCommOpened(EventArgs e)
        {
            // Raises the commOpened event, if at least one 
            // event handler has been attached.
            if (commOpened != null)
                commOpened(null, e);
        }

        private static void OnNewEMSChartPRID(int prid)
        {
            if (newEMSChartPRID != null)
                newEMSChartPRID(prid);
        }

        /// <summary>
        /// Public, unlike the other raisers, so code outside this class can report chart upload
        /// progress through the same event.
        /// </summary>
        public static void OnChartUploadProgress(int i, string m)
        {
            if (ChartUploadProgress != null)
                ChartUploadProgress(i, m);
        }
        /// <summary>
        /// Function to validate a username and password user against a
        /// remote evteZa Mobile server.
        /// </summary>
        /// <param name="username">String of the username.</param>
        /// <param name="password">String of the password.</param>
        /// <returns>
        /// BSILService object includes services the user has access to
        /// and permissions.
        /// </returns>
        public static DataTable VerifyUserAccount(string username, string password)
        {
            // The table name SERVICES is what callers see if the server returns a table without
            // its own name.
            DataTable users = new DataTable("SERVICES");
            
            // A new client is built for the sign-in and closed at the end, or aborted on any
            // failure.
            mobileServer = new MobileServiceClient("XMLBasedMobileComm");
            try
            {

                //Encrypt password before sending to server.                
                tripleDES encKey = new tripleDES();
                // The password is encrypted with the tripleDES helper before it leaves the
                // machine, and the server compares it in that form.
                byte[] encPassword = encKey.Encrypt(password, false);

                // The returned ID is stored even when it is below 1, so a failed sign-in leaves
                // CurrentUserID invalid and RegisterDevice will then refuse to run.
                m_currentUserID = mobileServer.GetUserID(username, encPassword);
                if (m_currentUserID < 1)
                    throw new ComAuthenticationException("Error Validating Username and Password combination.");

                //use 3 for MDC
                users = mobileServer.GetServiceList(m_currentUserID, 3);
                // A null service list is treated as missing permission for this client type.
                if (users == null)
                    throw new ComAuthenticationException("User does not have Mobile Codetable Permissions.");

                mobileServer.Close();
            }
            catch (Exception ex)
            {
                //handle exception
                mobileServer.Abort();
                // Every failure, authentication ones included, reaches the caller as
                // ComCommunicationsException carrying only the original message.
                throw new ComCommunicationsException(ex.Message);
            }

            return users;
        }

        /// <summary>
        /// Function to post confiuguration update requests to remote mobile server for status 
        /// of upcoming update.
        /// </summary>
        /// <param name="serviceId">Integer BSIL ServiceID</param>
        /// <param name="version">Version of the BSIL Mobile program to compare against.</param>
        /// <returns>
        /// Object containting whether update is required and timestamp.
        /// </returns>
        public static object GetMobileAutomaticUpdateConfig(int serviceId, Version version)
        {
            // The client made here is not closed afterwards; the reply is returned as the untyped
            // object the server gives back.
            try
            {
                mobileServer = new MobileServiceClient("XMLBasedMobileComm");
                return mobileServer.GetMobileAutomaticUpdateConfig(serviceId, version);
            }
            catch (Exception ex)
            {
                LogError(ex, "");
                // Any failure is logged and turned into null, so callers must treat null as "no
                // answer" rather than "no update".
                return null;
            }
                        
        }

        /// <summary>
        /// Function to check for partial upload permission on service.
        /// </summary>
        /// <param name="strCEDatabaseFilePath">Location of mobile database.</param>
        /// <param name="userID">ID of user to check permission on.</param>
        /// <returns>
        /// Boolean value of whether user has permission.
        /// </returns>
        public static Boolean PartialUploadAllowed(string strCEDatabaseFilePath, int userID)
        {

            // The path only matters when no database object exists yet.
            if (mobileCEDB == null)
                mobileCEDB = new mobileDatabase(strCEDatabaseFilePath);
            mobileCEDB.ThrowIfNotExists();

            return mobileCEDB.CheckPermission(PartialUploadPermissionPrivID, userID);
        }

        /// <internal_function>
        /// <name>SetDeviceID</name>
        /// <description>Sets and saves randomly generated deviceID for db. ONLY for use with DBExists == 0. Used for versions 3.2.0</description>
        /// </internal_function>
        public static void SetDeviceID()
        {
            // This overwrites the shared client; errors below are swallowed after Abort, so setup
            // goes on even if the ID cannot be fetched.
            mobileServer = new MobileServiceClient("XMLBasedMobileComm");

            try
            {
                // Sends the hardware-derived machine ID with the service ID read from the local
                // database and receives a numeric device ID.
                int newID = mobileServer.GetIDFromDevice(GenerateDeviceID(), mobileCEDB.GetServiceID());

                // Older local databases may lack this column, so it is added before the write
                // below needs it.
                if (!mobileCEDB.ColumnExists("MOBILEDB_INFO", "DeviceID"))
                {
                    mobileCEDB.CreateColumn("MOBILEDB_INFO", "DeviceID", "int");
                }

                // Written with root false, so this goes to the DeviceID column of mobiledb_info,
                // not to the registry value of the same name that holds the encrypted machine ID.
                SetRegistryValue("DeviceID", newID, false);

                mobileServer.Close();
            }
            catch (Exception)
            {
                //handle exception
                mobileServer.Abort();
            }
                     
        }

        /// <internal_function>
        /// <name>RegisterDevice</name>
        /// <description>Function to register a BSIL Mobile device with the remote Mobile server. Device will then be added to the Mobile Device administration and permission checked upon attempted configuration.</description>
        /// <param name="deviceName">Device name of the device that is registered.</param>
        /// <param name="machineID">Machine identifier for device.  Can use GenerateDeviceID.</param>
        /// <returns>Boolean value of whether registered successfully or not.</returns>
        /// <example title="Basic Database Creation">
        /// RegisterDevice(txtDevicename.Text, machineID);
        /// </example>
        /// </internal_function>
        public static Boolean RegisterDevice(string deviceName, string machineID)
        {
            // An empty machine ID is replaced with the one built from MAC, CPU and OS serials. A
            // null machineID throws here, because Equals is called on it.
            if (machineID.Equals(""))
            {
                machineID = GenerateDeviceID();
            }
            // The checks run before any network call, so a bad call fails fast with
            // ComConfigurationException.
            if (deviceName == null || deviceName.Equals(""))
            {
                throw new ComConfigurationException("Device Name is required to register device.");
            }
            // Requires CurrentServiceID to be set and a user signed in through VerifyUserAccount.
            if (m_currentServiceID < 1)
            {
                throw new ComConfigurationException("Service ID needs set to register device.");
            }

            if (m_currentUserID < 1)
            {
                throw new ComConfigurationException("Not logged in or not permitted to register device.");
            }

            string clientAppVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
            string dllAppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            mobileServer = new MobileServiceClient("XMLBasedMobileComm");

            try
            {

                // The server records the name, machine ID, service, user, OS version and entry
                // assembly version, and returns the device ID in ReturnData.
                GenericReturnType gReturn = mobileServer.RegisterDevice(deviceName, machineID, m_currentServiceID, m_currentUserID, System.Environment.OSVersion.ToString() ,clientAppVersion);

                // This exception is rethrown by the catch below, so a rejected registration writes
                // nothing to the registry.
                if (gReturn.StatusCode != 0)
                {
                    throw new ComConfigurationException(gReturn.StatusMessage);
                }

                // mobileCEDB is used as it stands. If no database object exists yet, the resulting
                // exception is swallowed like any other non-configuration error, and registration
                // still goes on to the registry writes.
                if (!mobileCEDB.ColumnExists("MOBILEDB_INFO", "DeviceID"))
                {
                    mobileCEDB.CreateColumn("MOBILEDB_INFO", "DeviceID", "int");
                }
                // The server's device ID goes into the local database column, while the machine ID
                // goes to the registry below.
                SetRegistryValue("DeviceID", gReturn.ReturnData, false);

                mobileServer.Close();
            }
            catch (Exception ex)
            {
                //handle exception
                mobileServer.Abort();
                // Only configuration errors stop the method; communication failures fall through,
                // and the registry is still written.
                if (ex is ComConfigurationException)
                    throw;
            }

            // Creates the LocalMachine key, granting the local SID full control, so the writes
            // below have a key to land in.
            MobileRegistryKey(true);
            // SetRegistryValue encrypts this key's value and stores it as Base64; GetDevice
            // reverses that on every later call.
            SetRegistryValue(DeviceIDKey, machineID, true);
            SetRegistryValue(DeviceNameKey, deviceName, true);

            return true;
        }

        /// <internal_function>
        /// <name>RegisterDevice</name>
        /// <description>Function to register a BSIL Mobile device with the remote Mobile server. Device will then be added to the Mobile Device administration and permission checked upon attempted configuration.  This function works without reading machine-specific information to generate a deviceID.</description>
        /// <param name="deviceName">Device name of the device that is registered.</param>
        /// <returns>Boolean value of whether registered successfully or not.</returns>
        /// <example title="Basic Database Creation">
        /// RegisterDevice(txtDevicename.Text);
        /// </example>
        /// </internal_function>        
        public static Boolean RegisterDevice(string deviceName)
        {
            // Lets RegisterDevice build the machine ID from hardware.
            return RegisterDevice(deviceName, "");
        }
        /// <internal_function>
        /// <name>DatabaseComplete</name>
        /// <description>Checks a local Mobile database for completion.  This function is usually used to verify before a schema update.</description>
        /// <param name="strCEDatabaseFilePath">String containing the physical (relative or absolute path) of the database to check.</param>
        /// <returns>Boolean value of whether all created successfully.</returns>
        /// <example title="Basic Database Completetion">
        /// teststring = DatabaseComplete() 
        /// </example>
        /// </internal_function>
        public static Boolean DatabaseComplete(string strCEDatabaseFilePath)
        {
            // Setup is complete only when the DatabaseCreated value reads exactly "100", which
            // FinalizeLocalDB writes at the end of CreateDatabase.
            Boolean dbComplete = false;
            // Without a shared database object, a temporary one is built only for this check and
            // then dropped, so the shared field does not become bound to this path.
            if (mobileCEDB == null)
            {
                mobileCEDB = new mobileDatabase(strCEDatabaseFilePath);

                // getDBExistsKey returns "0" when the file is missing, and an intermediate value
                // such as "1" after the schema step, so both count as incomplete.
                if (getDBExistsKey() == "100")
                    dbComplete = true;
                mobileCEDB = null;
            }
            else
            {
                if (getDBExistsKey() == "100")
                    dbComplete = true;
            }

            return dbComplete;
        }

        /// <internal_function>
        /// <name>DatabaseExists</name>
        /// <description>Determines if a Mobile database file has been created by BSIL Communications yet for the computer.</description>
        /// <param name="strCEDatabaseFilePath">String containing the physical (relative or absolute path) of the database to check.</param>
        /// <returns>Boolean value of whether it exists or not.</returns>
        /// <example title="Check Database Existence">
        /// teststring = DatabaseExists();
        /// </example>        
        /// </internal_function>
        public static Boolean DatabaseExists(string strCEDatabaseFilePath)
        {           

            // A relative path is resolved against the process's current directory, not the
            // application folder.
            if (System.IO.File.Exists(strCEDatabaseFilePath))
            {
                return true;
            }
            return false;
        }

        public static Boolean DatabaseExists()
        {           
            // Checks the default database file name, resolved against the current directory.
            return DatabaseExists(defaultDatabaseName);
        }

        /// <internal_function>
        /// <name>CreateDatabase</name>
        /// <description>Creates a Mobile database for the local computer.  Function depends on the ConfigDownloadProgress event for progress updates and device registration to be complete prior to calling.  Downloaded schema varies based upon the BSIL AssemblyInformation file version and the currently registered service in the mobile database.</description>
        /// <param name="strCEDatabaseFilePath">String of the physical (relative or absolute path) of the database to create/setup/progress.</param>
        /// <returns>Boolean of whether database creation succeeded.</returns>
        /// <example title="Basic Database Creation">
        /// ConfigDownloadProgress += ProgressHandler;
        /// RegisterDevice(txtDeviceName.Text, machineID);
        /// CreateDatabase()
        /// </example>        
        /// </internal_function>
        public static Boolean CreateDatabase()
        {
            // Uses the default database file name.
            return CreateDatabase(defaultDatabaseName);
        }

        /// <summary>
        /// Builds the local database in order: empty file, server schema, local reference data,
        /// batched table data, documents, final DDL, permissions, device ID. Progress markers are
        /// saved to mobiledb_info after each stage so ContinueConfigDownload can resume. Errors
        /// surface as exceptions; the true return only means every step ran.
        /// </summary>
        public static Boolean CreateDatabase(string strCEDatabaseFilePath)
        {
            /*
             * Process for creating a database:
             * 1. Call function to create database (empty SDF)
             * 2. Call function to create database schema & load basic tables
             * 3. Call function to continue config downloads - batched table downloads
             * 4. Call final update scripts
             */

            string strCurrentDevice = GetDevice();

            //Creates the mobileCEDB object.  
            mobileCEDB = new mobileDatabase(strCEDatabaseFilePath);

            // Creates the Capture, Template and print folders that later steps write into.
            CreateBSILDirectory();

            // Called directly, so ConfigDownloadProgress needs a subscriber before this point.
            ConfigDownloadProgress(1, "Initializing Database");

            // mobileCEDB was just set, so DatabaseComplete checks the new object and passes true
            // to Create when the completion marker is not "100".
            if (!DatabaseComplete(strCEDatabaseFilePath))
                mobileCEDB.Create(true);
            else
                mobileCEDB.Create(false);

            //Set DBExists baseline registry value to inital -> 0.  No longer writing a file.
            SetRegistryValue(DBExistsKey, 0, false);


            //Update user on Progress
            ConfigDownloadProgress(Convert.ToInt32(DBCreationProgress), "Creating Schema");
            //Get complete schema from the remote mobileserver
            string schema = GetSchemaFromServer(strCurrentDevice);

            //Load the table schema.
            LoadDBSchema(schema);
            // A value of 1 marks the schema as loaded. FinalizeLocalDB moves it to 100.
            SetRegistryValue(DBExistsKey, 1, false);
            // An empty string is not the "false" sentinel, so ContinueConfigDownload goes ahead
            // and asks the server for tables starting from an empty name.
            SetRegistryValue(DBProgressKey, "", false);

            // The progress steps add up to roughly the final 100. Starting from 0, this step gives
            // 5.01, the FIPS step 15.02, the batched tables add 80 (about 95), documents add up to
            // 5, and FinalizeLocalDB reports 100.
            DBCreationProgress = DBCreationProgress + 5.01;

            //Update user
            ConfigDownloadProgress(Convert.ToInt32(DBCreationProgress), "Loading FIPS Codes");

            // Saved as a whole number so a resumed download can restore the bar through
            // getPercentComplete.
            SetRegistryValue(PercentComplete, Convert.ToInt32(DBCreationProgress), false);

            //Load local datasets.
            LoadLocalDataset("tb_fips.xml");

            // Progress after loading the bundled FIPS table.
            DBCreationProgress = DBCreationProgress + 10.01;

            ConfigDownloadProgress(Convert.ToInt32(DBCreationProgress), "Populating Tables");

            SetRegistryValue(PercentComplete, Convert.ToInt32(DBCreationProgress), false);
            // The shared database object already exists, so the path here only repeats the one in
            // use.
            ContinueConfigDownload(strCEDatabaseFilePath);

            // An empty path skips the per-file rule and only grants modify access on the
            // application folder tree.
            SetDirectoryPermissions("");
            
            // Runs after the tables are filled, since it reads the service ID from the local
            // database.
            SetDeviceID();
            return true;
        }

        /// <internal_function>
        /// <name>GetCensusTract</name>
        /// <description>Function to get census tract that contains an address.  Requires connectivity to a taking-part evteZa Enterprise Server.</description>
        /// <param name="address1">Address to lookup.</param>
        /// <param name="address2">Address 2 to lookup.</param>
        /// <param name="city">City of address.</param>
        /// <param name="state">State of address.</param>
        /// <param name="zip">Zip code of address.</param>
        /// <returns>Census tract.  NOT FIPS.  35 million.0001 format.</returns>
        /// </internal_function>
        public static string GetCensusTract(string address1, string address2, string city, string state, string zip)
        {
            // Stays empty unless the server answers with status 1.
            string pct = "";

            // The using statement disposes the client stored in the shared field when the block
            // ends, so the field is left holding a disposed client.
            using (mobileServer = new MobileServiceClient("XMLBasedMobileComm"))
            {
                try
                {
                    GenericReturnType genReturn = mobileServer.GetCensusTract(address1, address2, city, state, zip);
                    // Status -1 is an error from the server. Its exception is caught just below
                    // and rewrapped with the "not available" prefix.
                    if (genReturn.StatusCode == -1)
                    {
                        throw new ComCommunicationsException(genReturn.StatusMessage);
                    }
                    // Only status 1 carries a tract; any other status returns an empty string.
                    if (genReturn.StatusCode == 1)
                    {
                        pct = genReturn.ReturnData;
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, the status -1 case included, reaches the caller with this
                    // prefix.
                    throw new ComCommunicationsException("Mobile Server not available: " + ex.Message);
                }
            }
            return pct;
        }

        /// <internal_function>
        /// <name>StartConfigurationUpdates</name>
        /// <description>Sends request and passes configuration packages from the remote evteZa Mobile Server to install on the local device.  Depends on the ConfigDownloadProgress event for progress updates and completion.</description>
        /// <param name="strCEDatabaseFilePath">String of the path to downloaded database.</param>
        /// <returns>Boolean value of configuration success.</returns>        
        /// <example>
        /// ConfigDownloadProgress += ProgressHandler;
        /// StartConfigurationUpdates();
        /// </example>        
        /// </internal_function>
        public static Boolean StartConfigurationUpdates(string strCEDatabaseFilePath)
        {
            
            // If the first server call throws, this placeholder is what the status check after the
            // try sees, but that path returns false first.
            GenericReturnType gReturn = new GenericReturnType();

            try
            {
                if (mobileCEDB == null)
                mobileCEDB = new mobileDatabase(strCEDatabaseFilePath);
                mobileCEDB.ThrowIfNotExists();


                LogUpdate("Starting Configuration Updates");
                string strCurrentDevice = GetDevice();
                // The script number tells the server which DDL scripts were already applied;
                // LoadDBSchema advances it as each script succeeds.
                int nextScript = getNextScript();
                // The timestamp of the last successful update, so the server sends only changes
                // made since then.
                string ts = getTimestamp();

                int serviceid = mobileCEDB.GetServiceID();
                int lastuser = mobileCEDB.GetLastUser();

                string clientAppVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
                string dllAppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

                Boolean dbUpdatedSuccessfully = false;

                LogUpdate(string.Format("Updating Device:{0}, Service:{1}, MobileVersion:{2}, DLLVersion:{3}, LastUser:{4}, ChartCount:{5}, OS:{6}", 
                    strCurrentDevice,
                    serviceid,
                    clientAppVersion,
                    dllAppVersion,
                    lastuser,
                    mobileCEDB.GetChartCount(),
                    Environment.OSVersion.ToString()));

                // updateStarted fires before any network traffic, and updateFinished only after
                // the code tables and documents are done.
                OnUpdateStarted(EventArgs.Empty);

                mobileServer = new MobileServiceClient("XMLBasedMobileComm");
                // Reports device, service, versions, last user, chart count and OS to the server
                // before updates are requested.
                mobileServer.UpdateDeviceStatus(strCurrentDevice, serviceid, clientAppVersion + "/" + dllAppVersion, lastuser, mobileCEDB.GetChartCount(), System.Environment.OSVersion.ToString());
                // The first reply holds DDL that must be applied before the table data, so new
                // columns exist when rows arrive.
                gReturn = mobileServer.StartConfigurationUpdates(strCurrentDevice, serviceid, nextScript.ToString(), ts);
                LogError(null, "Starting Config updates");
                // A non-zero status skips both steps and is thrown as ComConfigurationException
                // after the client is closed.
                if (gReturn.StatusCode == 0) //pass.
                {
                     LogError(null, "StatusCode == 0");
                    //schema contains DDL updates necessary to operate the downloaded records.
                    LoadDBSchema(gReturn.ReturnData);

                    // Taken before the data request and saved only after success, so the next
                    // update asks for changes from this moment on.
                    string dateTime = DateTime.Now.ToString("MM.dd.yyyy.HH.mm.ss.fff");

                    LogMemory("ContinueConfigUpdates");
                    LogUpdate(string.Format("Device ID: {0} : Service: {1} - Timestamp: {2}", strCurrentDevice, serviceid, ts));
                    // The second reply is table data in XML, applied by UpdateCodeTables on one
                    // connection.
                    gReturn = mobileServer.ContinueConfigurationUpdates(strCurrentDevice, serviceid, ts);
                    LogUpdate("UPDATE XML: " + gReturn.ReturnData);
                    LogMemory("UPDATE XML:" );
                    if (gReturn.StatusCode == 0)
                    {
                         LogError(null, "StatusCode == 0 #2");
                        //this code updates tables based upon xml.

                        using (SqlCeConnection cnUpdate = new SqlCeConnection(mobileCEDB.GetConnectionString()))
                        {
                            cnUpdate.Open();
                            // UpdateCodeTables either returns true or throws, and VerifyDocuments
                            // returns true, so the timestamp is saved whenever this point is
                            // reached.
                            dbUpdatedSuccessfully = UpdateCodeTables(gReturn.ReturnData, cnUpdate);
                            
                            //UpdateCodeTables above can indicate success while still missing xsl update files.  Verification last.
                            LogMemory("Verify Documents: ");
                            // Rewrites the print files, reference documents or template files
                            // whose marker files are missing.
                            dbUpdatedSuccessfully = VerifyDocuments();

                            OnUpdateFinished(EventArgs.Empty);
                            cnUpdate.Close();
                             LogError(null, "Successful Update");
                        }
                        // The timestamp advances only after a successful update, so a failed run
                        // asks for the same changes again.
                        if (dbUpdatedSuccessfully)
                        {
                            SetRegistryValue(TimestampKey, dateTime, false);
                             LogError(null, "SetRegistryValue");
                        }
                        else
                            LogError(null, "Unsuccessful Update " + gReturn.ReturnData);
                    }
                }
                // Reached after both status checks, whether or not updates were applied.
                mobileServer.Close();
            }
            catch (Exception ex)
            {
                //handle exception
                mobileServer.Abort();
                // Any exception inside the try, database errors included, turns into a logged
                // false return rather than a throw.
                LogError(ex, "Aborted during Configuration update");
                return false;
            }
            //check gReturn.StatusCode.  Fail at this point happens w/ timestamp error, deviceID ...

            if (gReturn.StatusCode != 0)
            {
                // A server-side refusal reaches the caller as an exception, while a communication
                // failure gives false.
                throw new ComConfigurationException(gReturn.StatusMessage);
            }
            return true;

        }

        /// <summary>
        /// Creates a support ticket from the info table and attaches two log files. Any problem, a
        /// failed attachment included, is gathered into errText and thrown after the client is
        /// closed, so in that case the caller gets an exception rather than the ticket ID even when
        /// the ticket was created.
        /// </summary>
        public static int SubmitSupportTicket(DataTable dtSupportInfo, byte[] appErrorLog, byte[] commErrorLog)
        {
            int ticketID = 0;
            GenericReturnType gReturn;

            string errText = "";

            mobileServer = new MobileServiceClient("XMLBasedMobileComm");
            try
            {
                // A status of 0 means ReturnData holds the new ticket's number.
                gReturn = mobileServer.SubmitSupportTicket2(dtSupportInfo, GetDevice());

                if (gReturn.StatusCode == 0)
                {
                    ticketID = Convert.ToInt32(gReturn.ReturnData);

                    //Start Send Attachment
                    try
                    {
                        // The attachment results are not checked; only an exception counts as
                        // failure.
                        bool attachmentSuccess = mobileServer.AttachSupportDoc(ticketID, appErrorLog, "applicationErrorLog.txt");
                        bool attachmentSuccess2 = mobileServer.AttachSupportDoc(ticketID, commErrorLog, "commErrorLog.txt");

                    }
                    catch (Exception ex)
                    {
                        // The ticket already exists at this point, but the error still makes the
                        // method throw.
                        errText = ex.ToString();
                    }


                }
                else
                {
                    // The submitted info is written out as XML into the error text so it is not
                    // lost when the ticket cannot be created.
                    StringWriter writer = new StringWriter();
                    dtSupportInfo.WriteXml(writer);
                    errText = gReturn.StatusMessage + "Problem creating Support Ticket. Info Submitted: " + writer.ToString();

                
                }
                mobileServer.Close();
            }
            catch (Exception ex)
            {
                mobileServer.Abort();
                errText = ex.ToString();
            }
            //If there was a submission problem - throw.
            if (!errText.Equals(""))
            {
                // A single throw after Close covers every failure path above.
                throw new ComCommunicationsException(errText);
            }

            return ticketID;
        }

        /// <internal_function>
        /// <name>ContinueConfigDownload</name>
        /// <description>Function to continue to download table packets for DataTable data. Project depends on the ConfigDownloadProgress event for progress updates and completion.  This allows external programs to update a progress bar during the necessary update procedure for mobile.</description>
        /// <param name="strCEDatabaseFilePath">String of the path to the database.</param>
        /// <returns>Boolean value of configuration success.</returns>
        /// <example>
        /// private void ConfigDownloadProgressHandler(int status, string message)
        /// {
        ///     Boolean allFinished = false;
        ///     progressBar.Value = status;
        ///     progresslabel.Text = message;
        ///     if (status == 100)
        ///     {
        ///         allFinished = true;
        ///     }
        ///     if (allFinished)
        ///     {
        ///         ContinueConfigDownload();
        ///     }
        /// }
        /// </example>
        /// </internal_function>
        public static Boolean ContinueConfigDownload(string strCEDatabaseFilePath)
        {

            // Every helper this method calls relies on the shared database object, so it is set up
            // and checked first.
            if (mobileCEDB == null)
                mobileCEDB = new mobileDatabase(strCEDatabaseFilePath);
            mobileCEDB.ThrowIfNotExists();

            //Check registry progress
            string nextTable = getNextTable();
            // "false" is the sentinel for nothing left to download: getNextTable writes it when
            // mobiledb_info has no row, and FinalizeLocalDB writes it when setup completes.
            if (!nextTable.Equals("false"))
            {
                DataTable dtRecordSets = new DataTable();
                object xyz = GetRegistryValue(PercentComplete, false);
                // Resumes the progress bar from the percentage saved by the last batch.
                DBCreationProgress = getPercentComplete();

                mobileServer = new MobileServiceClient("XMLBasedMobileComm");
                try
                {
                    // Uses the static CurrentServiceID, not the service stored in the local
                    // database. The reply lists the tables to fill from nextTable onward.
                    GenericReturnType gReturn = mobileServer.GetPopulateTables(m_currentServiceID,nextTable);
                    if (gReturn.StatusCode != 0)
                    {
                        throw new ComAuthenticationException("Mobile Server: " + gReturn.StatusMessage);
                    }

                    // Each row describes one table, with at least TABNAME and READABLENAME
                    // columns.
                    dtRecordSets = GetDataTableFromXML(gReturn.ReturnData);
                    // The count is kept statically because ProcessBatchedTables also uses it to
                    // size batches and progress steps.
                    DownloadTableCount = dtRecordSets.Rows.Count;
                }
                catch (Exception ex)
                {

                    mobileServer.Abort();
                    throw new ComAuthenticationException("Fault: " + ex.Message);
                }


                // Sets the incremental update baseline now, so the first StartConfigurationUpdates
                // asks only for changes made after this download.
                SetRegistryValue(TimestampKey, DateTime.Now.ToString("MM.dd.yyyy.HH.mm.ss.fff"), false);

                try
                {
                    int tablesProcessed = 0;

                    // Each pass adds at most one batch. With 7 tables and a batch size of 2 the
                    // index goes 2, 4, 6, 7, which makes four server calls.
                    while (tablesProcessed < DownloadTableCount)
                    {
                        tablesProcessed = ProcessBatchedTables(dtRecordSets, tablesProcessed);
                    }

                    // DownloadDocuments, FinalizeLocalDB and the template writers all use the
                    // client opened for GetPopulateTables, so it is closed only afterwards.
                    DownloadDocuments(0);
                    WritePrintDocuments();
                    WriteTemplates();
                    // Applies the final DDL and marks the database complete.
                    FinalizeLocalDB();
                    mobileServer.Close();

                }
                catch (Exception ex)
                {
                    mobileServer.Abort();
                    throw new ComConfigurationException("Error during Configuration Download. " + ex.Message);
                }
            }
            return true;
        }

        #region Table I/O
        /// <summary>
        /// Loads a bundled dataset by file name through the LoadData helper, imports its first
        /// table, and closes the connection again. An empty DataSet throws
        /// ComConfigurationException.
        /// </summary>
        private static void LoadLocalDataset(string filename)
        {
            //file not required if obsaNix Dll is referenced.

            DataSet fipsList = obsaNix.obsaNix.LoadData(filename);
            // Only the first table of the loaded set is imported.
            if (fipsList.Tables.Count > 0)
            {
                mobileCEDB.OpenConnection();
                mobileCEDB.ImportLocalDataFromTable(fipsList.Tables[0]);
                mobileCEDB.CloseConnection();
            }
            else
            {
                throw new ComConfigurationException("Problem loading "+filename+". obsaNix.DLL not found in evteZa Mobile program directory. Please verify and replace.");
            }


        }

        /// <summary>
        /// Sends the names of the next batch of tables to FillLocalTables2, imports every table of
        /// the reply, and returns the updated index. Progress rises by 80 divided by the total
        /// table count per table; with 40 tables each adds 2, capped at 100.
        /// </summary>
        private static int ProcessBatchedTables(DataTable tableList, int tablesProcessed)
        {

            // The server expects the list as a table named RESULTS with one string column TABNAME.
            DataTable recordSet = new DataTable("RESULTS");
            DataColumn col1 = new DataColumn("TABNAME");
            col1.DataType = System.Type.GetType("System.String");
            recordSet.Columns.Add(col1);

            DataRow dr;
            // Read from the registry on every batch, with 2 as the default.
            int batchSize = getPopulateBatchSize();

            // Takes the smaller of what remains and the batch size. With 7 tables, 6 done and
            // batch size 2, this gives 1.
            int tableDownloadCount = Math.Min(Convert.ToInt32(DownloadTableCount) - tablesProcessed, batchSize);
            // Progress for the whole table phase spreads over 80 points, whatever the table count.
            double progressIncrement = 80D / DownloadTableCount;
            string loopTable = "";
            try
            {

                // cycle through a batch of tables.
                for (int i = 0; i < tableDownloadCount; i++)
                {
                    // The "1." prefix in loopTable marks a failure while building the request;
                    // "2." below marks one while importing.
                    loopTable = "1. " + tableList.Rows[tablesProcessed]["READABLENAME"].ToString();
                    dr = recordSet.NewRow();
                    dr["TABNAME"] = tableList.Rows[tablesProcessed]["TABNAME"].ToString();
                    recordSet.Rows.Add(dr);
                    ConfigDownloadProgress(Convert.ToInt32(DBCreationProgress), "Loading " + tableList.Rows[tablesProcessed]["READABLENAME"].ToString());
                    DBCreationProgress = DBCreationProgress + progressIncrement;
                    // Progress is capped at 100, so rounding can never push the bar past its end.
                    if (DBCreationProgress > 100D)
                        DBCreationProgress = 100D;

                    tablesProcessed++;
                }
                // A single server call fetches every table of the batch; a non-zero status throws.
                GenericReturnType gReturn = mobileServer.FillLocalTables2(m_currentServiceID, recordSet, GetDevice());
                if (gReturn.StatusCode != 0)
                {
                    throw new ComCommunicationsException(gReturn.StatusMessage);
                }
               
                // LoadTableResults fixes column types before rows are read.
                DataSet tableResults = LoadTableResults(gReturn.ReturnData);
                foreach (DataTable dt in tableResults.Tables)
                {
                    loopTable = "2. " + dt.TableName;
                    mobileCEDB.OpenConnection();
                    mobileCEDB.ImportLocalDataFromTable(dt);
                    mobileCEDB.CloseConnection();

                    // The last imported table name is saved, so a rerun of ContinueConfigDownload
                    // passes it back to GetPopulateTables as the table to resume from.
                    SetRegistryValue(DBProgressKey, dt.TableName, false);
                    SetRegistryValue(PercentComplete, Convert.ToInt32(DBCreationProgress), false);
                }
            }
            catch (Exception ex)
            {
                // The full exception text plus the phase and table name lets a failed batch be
                // traced to one table.
                throw new ComConfigurationException(ex.ToString() + Environment.NewLine + loopTable );
            }

            return tablesProcessed;

        }

        /// <internal_function>
        /// <name>LoadTableResults</name>
        /// <description>Expands on the default readxml method which uses the first record in the table to determine column characteristics.  This re-types certain columns to known requirements for evteZa Mobile.  Ex: Always convert i_total to a decimal and set precision.  Handles faults in the XML more gracefully.</description>
        /// <param name="String">XML DataTable content to load into the local database.</param>
        /// <returns>DataSet of the loaded tables.</returns>
        /// </internal_function>
        private static DataSet LoadTableResults(string returnData)
        {
            // Reads the same string twice: first for the schema, then for the rows. A StringReader
            // cannot be rewound, so the rows need a second reader.
            StringReader stringReader = new StringReader(returnData);

            DataSet tableResults = new DataSet();
            try
            {
                // Loading only the schema gives SpecialCaseCorrectTable a chance to change column
                // definitions before any rows exist.
                tableResults.ReadXmlSchema(stringReader);
                // Changes made here stay in effect because the rows are read with IgnoreSchema
                // below.
                mobileCEDB.SpecialCaseCorrectTable(tableResults);

                StringReader stringReader2 = new StringReader(returnData);

                // IgnoreSchema makes the rows fill the adjusted columns instead of redefining them
                // from the inline schema.
                tableResults.ReadXml(stringReader2, XmlReadMode.IgnoreSchema);
            }
            catch (Exception ex)
            {
                // The whole XML is logged to help find which table broke the read.
                LogError(ex, returnData);
                throw new ComConfigurationException(ex.ToString());
            }


            return tableResults;
        }

        private static string GetSchemaFromServer(string deviceID)
        {
            GenericReturnType gReturn = new GenericReturnType();
            // Opened with the shared client field; closed on success, aborted on a general
            // failure.
            mobileServer = new MobileServiceClient("XMLBasedMobileComm");

            try
            {
                string clientAppVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
                // The schema depends on the entry assembly's version, so each client version gets
                // the DDL it expects.
                gReturn = mobileServer.FillLocalSchemaByVersion(deviceID, clientAppVersion);
                

                if (gReturn.StatusCode != 0)
                {
                    throw new ComConfigurationException(gReturn.StatusMessage);
                }
                mobileServer.Close();
            }
            catch (FaultException fEx)
            {
                // A FaultException usually means the reply was larger than the binding allowed,
                // which the message points to.
                throw new ComCommunicationsException("Problem getting schema. Possibly increase allowable data size in configuration file. Please see evteZa Mobile Manual." + fEx.Message);
            }
            catch (Exception ex)
            {
                mobileServer.Abort();
                // A non-zero status, thrown as ComConfigurationException just above, is rewrapped
                // here as ComCommunicationsException.
                throw new ComCommunicationsException(ex.Message);
            }
            return gReturn.ReturnData;
        }

        #endregion Table I/O

        /// <summary>
        /// Builds the chart XML with images written to disk, adds service settings and lookup
        /// tables under a CONFIG element, adds standard signature data, and runs the print XSLT
        /// from the print folder over it. Returns the transform's text output.
        /// </summary>
        public static string PrintChart(ulong prid, string strCEDatabaseFilePath)
        {
            if (mobileCEDB == null)
                mobileCEDB = new mobileDatabase(strCEDatabaseFilePath);
            mobileCEDB.ThrowIfNotExists();

            // Old GIF and PNG files are removed first, so pages from an earlier print are not
            // picked up by this one.
            ClearPrintTempFiles();
            // Get Service Settings to determine runtime print behavior.
            DataTable dtServiceSettings = mobileCEDB.GetServiceSettings();
            
            // Sets up mode to print - the default mode is to print everything available to Mobile.
            PrintSettings ps = new PrintSettings();
            // Everything starts enabled and the two service settings below can switch drawings and
            // burn annotations off.
            ps.EnableAll();

            // Reads the first settings row, so the service settings table must hold at least one
            // row.
            if (dtServiceSettings.Rows[0]["PRINT_EXAM_DRAWINGS"].ToString().Equals("0"))
                ps.printExamDrawings = false;
            if (dtServiceSettings.Rows[0]["PRINT_BURN_ANNOTATIONS"].ToString().Equals("0"))
                ps.printBurnAnnotations = false;
            
            // Image files are written while this document is built, which is why the temp folder
            // was cleared first.
            XmlDocument chartXML = GetXMLDocument(prid, strCEDatabaseFilePath, ps);


            // Append the root of the app directory as configuration for the print designer.
            string result = "";
            // The XSLT can read the application folder from the PATH attribute to find image
            // files.
            XmlElement eltConfig = chartXML.CreateElement("CONFIG");
            eltConfig.SetAttribute("PATH", AppDomain.CurrentDomain.BaseDirectory);
            // Appended to the document's first child, which the XPath below expects to be the PCR
            // root.
            chartXML.FirstChild.AppendChild(eltConfig);

            // Each table is appended under /PCR/CONFIG, with its tag names upper-cased by
            // AppendDataTableToXML.
            AppendDataTableToXML(chartXML.SelectSingleNode("/PCR/CONFIG"), dtServiceSettings);
            AppendDataTableToXML(chartXML.SelectSingleNode("/PCR/CONFIG"), mobileCEDB.GetDataTable("TB_DATAPOINTS"));
            AppendDataTableToXML(chartXML.SelectSingleNode("/PCR/CONFIG"), mobileCEDB.GetDataTable("SERVICES_LOGO"));
            AppendDataTableToXML(chartXML.SelectSingleNode("/PCR/CONFIG"), mobileCEDB.GetDataTable("HOSPITAL_NAME_HISTORY"));

            // Built from values already in the chart XML, so it must come after all chart data is
            // in place.
            AppendDataTableToXML(chartXML.SelectSingleNode("/PCR"), GetStandardSignatureConfig(chartXML));

            // Logged only when the LogPrint setting is "1".
            LogPrint(IndentXML(chartXML));

            // The stylesheet is loaded from the print folder that WritePrintDocuments fills from
            // TB_XSL.
            StreamReader reader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "/print/pcroutput_mobile.xslt");
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs in the stylesheet are parsed, while the null resolver keeps any external
            // references from being fetched.
            settings.DtdProcessing = DtdProcessing.Parse;
            settings.XmlResolver = null;
            XmlReader xmlReader = XmlReader.Create(reader, settings);

            XslCompiledTransform xslReader = new XslCompiledTransform();
            try
            {
                xslReader.Load(xmlReader);
                StringWriter sw = new StringWriter();
                // Any load or transform error is reported as a print designer problem.
                xslReader.Transform(chartXML, null, sw);
                result = sw.ToString();
            }
            catch (Exception ex)
            {
                throw new ComConfigurationException("Problem with print designer. " + ex.ToString());
            }

            return result;
        }

        /// <internal_function>
        /// <name>GetXMLDocument</name>
        /// <description>Generic function to return the XML of a chart from a Mobile database.</description>
        /// <param name="prid">Local prid of the chart to return XML of.</param>
        /// <param name="strCEDatabaseFilePath">Path to the database.</param>
        /// <returns>XmlDocument of the chart return.</returns>
        /// </internal_function>
        public static XmlDocument GetXMLDocument(ulong prid, string strCEDatabaseFilePath)
        {             
            PrintSettings ps = new PrintSettings();
            return GetXMLDocument(prid, strCEDatabaseFilePath, ps);
        }

        /// <summary>
        /// Builds one chart's XML from the local database. The main data set comes first, then
        /// optional sections chosen by PrintSettings, vitals and view tables, and finally
        /// AddAttributes. Tables with images go through WriteImageFiles before they are appended,
        /// so the XML carries file paths instead of binary data.
        /// </summary>
        public static XmlDocument GetXMLDocument(ulong prid, string strCEDatabaseFilePath, PrintSettings ps)
        {
            XmlDocument returnXML = new XmlDocument();

            if (mobileCEDB == null)
                mobileCEDB = new mobileDatabase(strCEDatabaseFilePath);
            mobileCEDB.ThrowIfNotExists();

            using (SqlCeConnection objCeConn = new SqlCeConnection(mobileCEDB.GetConnectionString()))
            {
                // One connection serves the chart, its parent and every table load, and the using
                // block closes it.
                objCeConn.Open();

                //Create the initial XML Dataset - this is all tables that correspond to the linked chart.
                MobileDataSet pc = new MobileDataSet(prid,objCeConn);
                // Validation and reporting setup run before any data is read from the chart
                // object.
                pc.ValidateChart();
                pc.InitializeReporting();

                //Load the primary data of the chart into the XmlDocument.
                StringWriter sw = new StringWriter();
                // The chart's DataSet becomes the base document; its root element is what
                // FirstChild refers to below.
                pc.GetDataSet().WriteXml(sw);
                returnXML.LoadXml(sw.ToString());
                sw.Close();

                // If we are printing an associated patient chart
                if (ps.printParent)
                {
                    // Loads the chart named by GetParentPRID; only its PR_MAIN data is appended.
                    MobileDataSet pcParent = new MobileDataSet(pc.GetParentPRID(),objCeConn);

                    pcParent.ValidateChart();
                    pcParent.InitializeReporting();

                    // The ID attribute PARENT tells the parent's rows apart from the chart's own
                    // rows with the same tag names.
                    AppendDataTableToXML(returnXML.FirstChild, pcParent.GetPRMain(), "PARENT");
                    pcParent.Dispose();
                }

                // Each optional section writes its images to disk first and then appends the table
                // with paths in place of the binary column.
                if (ps.printBurnAnnotations)
                {
                    // The "R" argument is passed to LoadTableData for every optional table here.
                    DataTable drawingBurnData = pc.LoadTableData("PR_BURNS_ANNOTATION", prid, "R");
                    WriteImageFiles(drawingBurnData);
                    AppendDataTableToXML(returnXML.FirstChild, drawingBurnData);
                }
                if (ps.printPDFSignatures)
                { 
                    DataTable pdfData = pc.LoadTableData("PR_FORMS_CUSTOM_PDF", prid, "R");
                    WriteImageFiles(pdfData);
                    AppendDataTableToXML(returnXML.FirstChild, pdfData);
                }
                if (ps.printExamDrawings)
                {
                    DataTable drawingData =pc.LoadTableData("PR_EXAM_DRAWING", prid, "R");
                    WriteImageFiles(drawingData);
                    AppendDataTableToXML(returnXML.FirstChild, drawingData);
                }
               
                // MAIN STANDARD SIGNATURES
                if (ps.printStandardSignatures)
                {
                    DataTable sigData = pc.LoadTableData("PR_FORM_STANDARD_SIG", prid, "R");
                    WriteImageFiles(sigData);
                    AppendDataTableToXML(returnXML.FirstChild, sigData);
                }
               
                // Vitals Tables/groupings
                if (pc.GetDataSet().Tables.Contains("PR_VITALS"))
                {
                    // The first and last vitals rows are appended as extra tables, only when the
                    // chart has a PR_VITALS table.
                    AppendDataTableToXML(returnXML.FirstChild, pc.GetVitalsFirst());
                    AppendDataTableToXML(returnXML.FirstChild, pc.GetVitalsLast());
                }

                // View tables are always appended, but their images are written only when they
                // carry the WRITEIMAGEDATA property and form signatures are enabled.
                foreach (DataTable dt in pc.GetViewData().Tables)
                {
                    if (dt.ExtendedProperties.ContainsKey("WRITEIMAGEDATA") && ps.printFormsSignatures)
                        WriteImageFiles(dt);
                    AppendDataTableToXML(returnXML.FirstChild, dt);
                }

                LogPrint("Before Attr: " + IndentXML(returnXML));
                // Attributes are added after every table has been appended, so they can reach all
                // nodes.
                pc.AddAttributes(returnXML);
                pc.Dispose();
            }

            return returnXML;
        }

        /// <summary>
        /// Upper-cases every tag name and leaves attributes and text alone.
        /// </summary>
        private static string UpperCaseTags(string xml)
        {
            // The pattern matches "<" plus the characters up to the first space, "<" or ">". For
            // example "<pr_main a='x'>" becomes "<PR_MAIN a='x'>" and "</fname>" becomes
            // "</FNAME>"; attribute names after the space keep their case.
            return Regex.Replace(xml, @"<[^<> ]+", m => m.Value.ToUpper(), RegexOptions.Singleline);
        }

        /// <summary>
        /// Serializes the table, upper-cases its tags, and moves each row element under the given
        /// node. An optional ID attribute marks the rows. Rows are found by the table's name, so
        /// the name must already be upper case; a table named pr_main would match no upper-cased
        /// tag and nothing would be appended.
        /// </summary>
        private static void AppendDataTableToXML(XmlNode xmlNodeToAppendTo, DataTable newtable, string idAttribute="")
        {
            // This element is a parse holder only; it is created in the target document so row
            // nodes can be moved without importing them.
            XmlElement newtableElement = xmlNodeToAppendTo.OwnerDocument.CreateElement("NewNode");
            StringWriter sw = new StringWriter();
            newtable.WriteXml(sw);
            // Tag names are upper-cased so the XPath selections below match.
            newtableElement.InnerXml = UpperCaseTags(sw.ToString());

            // Selects the row elements under the serialized wrapper element, one per table row.
            XmlNodeList foundNodes = newtableElement.SelectNodes("/*/"+newtable.TableName);
            foreach (XmlNode returnNode in foundNodes)
            {
                if (returnNode != null)
                {
                    // This adds an attribute to any node that is appended.  The purpose is mostly to make identification of parent and
                    // child chart data easier, since table names are identical.
                    if (!string.IsNullOrEmpty(idAttribute))
                    {
                        // The attribute is named ID; GetXMLDocument passes PARENT for the parent
                        // chart's rows.
                        XmlNode xmlAtt = xmlNodeToAppendTo.OwnerDocument.CreateNode(XmlNodeType.Attribute, "ID", "");
                        xmlAtt.Value = idAttribute;
                        returnNode.Attributes.SetNamedItem(xmlAtt);
                    }

                    // AppendChild moves the node out of the holder element into the target.
                    xmlNodeToAppendTo.AppendChild(returnNode);
                }
            }
        }

        /// <summary>
        /// Appends a timestamped line to PrintLog.txt in the current directory, only when the
        /// LogPrint app setting is "1".
        /// </summary>
        public static void LogPrint(string addlMessage)
        {
            if ((ConfigurationManager.AppSettings["LogPrint"]) != null
                && ConfigurationManager.AppSettings["LogPrint"] == "1")
            {
                string s = "";
                s = System.DateTime.Now + ": ";
                if (!addlMessage.Equals(""))
                    s = s + addlMessage + System.Environment.NewLine;

                // A new writer opens the file for each message and is closed immediately after.
                TextWriter t = TextWriter.Synchronized(new StreamWriter("PrintLog.txt", true ));
                t.Write(s);
                t.Close();
                t.Dispose();
            }
        }

        /// <summary>
        /// Returns the document as indented text, used only for the print logs.
        /// </summary>
        public static string IndentXML(XmlDocument xmlDoc)
        {
            string outputXml = "";
            StringWriter sw = new StringWriter();
            XmlTextWriter xtw = new XmlTextWriter(sw);
            xtw.Formatting = Formatting.Indented;
            xmlDoc.WriteContentTo(xtw);
            outputXml = sw.ToString();
            xtw.Close();
            sw.Close();

            return outputXml;
        }

        #region Print
        /// <summary>
        /// Logic used to setup configuration data for standard signature forms for print. Wraps database service and mobileservice
        /// </summary>
        /// <param name="chartXML"></param>
        /// <returns></returns>
        private static DataTable GetStandardSignatureConfig(XmlDocument chartXML)
        {
            // The dataset class instantiates and builds the schema.
            DataTable returnResults = new StandardSigMetaData.STANDARDSIG_READONLYDataTable();
            // Returns a table with a single row; fields with no source node are left unset.
            DataRow dr = returnResults.NewRow();

            // Joins first and last name with a space. With only a first name the result ends in a
            // space; with neither it is empty.
            string strPatientName = "";
            if (chartXML.SelectSingleNode("/PCR/PT_MAIN/FNAME") != null)
                strPatientName = strPatientName + chartXML.SelectSingleNode("/PCR/PT_MAIN/FNAME").InnerText + " ";
            if (chartXML.SelectSingleNode("/PCR/PT_MAIN/LNAME") != null)
                strPatientName = strPatientName + chartXML.SelectSingleNode("/PCR/PT_MAIN/LNAME").InnerText;
            dr["PATIENT_NAME"] = strPatientName;

            if (chartXML.SelectSingleNode("/PCR/PR_MAIN/DT_ARVREC") != null)
                dr["RECEIVING_FAC_DATE"] = chartXML.SelectSingleNode("/PCR/PR_MAIN/DT_ARVREC").InnerText;
            if (chartXML.SelectSingleNode("/PCR/PR_MAIN/DT_DISP") != null)
                dr["TRANSPORT_DATE"] = chartXML.SelectSingleNode("/PCR/PR_MAIN/DT_DISP").InnerText;

            // The crew member comes from the standard signature whose TYPE is 4. Both name and
            // level are looked up in V_PR_CREW by that crew ID.
            if (chartXML.SelectSingleNode("/PCR/PR_FORM_STANDARD_SIG[TYPE='4']/CREW") != null)
            {
                string crewid = chartXML.SelectSingleNode("/PCR/PR_FORM_STANDARD_SIG[TYPE='4']/CREW").InnerText;
                if (chartXML.SelectSingleNode("/PCR/V_PR_CREW/CREW_ID[text()='" + crewid + "']/@NAME") != null)
                    dr["CREW_NAME"] = chartXML.SelectSingleNode("/PCR/V_PR_CREW/CREW_ID[text()='" + crewid + "']/@NAME").InnerText;
                if (chartXML.SelectSingleNode("/PCR/V_PR_CREW[CREW_ID='" + crewid + "']/LEVELNAME") != null)
                    dr["CREW_TITLE"] = chartXML.SelectSingleNode("/PCR/V_PR_CREW[CREW_ID='" + crewid + "']/LEVELNAME").InnerText;
            }

            // The receiving facility is the V_LOCATION_REC row whose REC_TYPE is 2.
            if (chartXML.SelectSingleNode("/PCR/V_LOCATION_REC[REC_TYPE=2]/NAME") != null)
                dr["RECEIVING_FACILITY_NAME"] = chartXML.SelectSingleNode("/PCR/V_LOCATION_REC[REC_TYPE=2]/NAME").InnerText;

            // Joined as ADDR1, then CITY STATE ZIP. For example A1, C, S and Z give "A1, C S Z"; a
            // missing part just leaves its piece out.
            string returnAddress = "";
            if (chartXML.SelectSingleNode("/PCR/V_LOCATION_REC[REC_TYPE=2]/ADDR1") != null)
                returnAddress = returnAddress + chartXML.SelectSingleNode("/PCR/V_LOCATION_REC[REC_TYPE=2]/ADDR1").InnerText + ", ";
            if (chartXML.SelectSingleNode("/PCR/V_LOCATION_REC[REC_TYPE=2]/CITY") != null)
                returnAddress = returnAddress + chartXML.SelectSingleNode("/PCR/V_LOCATION_REC[REC_TYPE=2]/CITY").InnerText + " ";
            if (chartXML.SelectSingleNode("/PCR/V_LOCATION_REC[REC_TYPE=2]/STATE") != null)
                returnAddress = returnAddress + chartXML.SelectSingleNode("/PCR/V_LOCATION_REC[REC_TYPE=2]/STATE").InnerText + " ";
            if (chartXML.SelectSingleNode("/PCR/V_LOCATION_REC[REC_TYPE=2]/ZIP") != null)
                returnAddress = returnAddress + chartXML.SelectSingleNode("/PCR/V_LOCATION_REC[REC_TYPE=2]/ZIP").InnerText;

            dr["RECEIVING_FACILITY_LOCATION"] = returnAddress;
            returnResults.Rows.Add(dr);

            return returnResults;
        }

        /// <summary>
        /// Adds path columns to the table, writes the images for signature and custom PDF rows into
        /// the Print folder, stores their paths, and then removes the binary column so the XML
        /// holds no image bytes. Exam drawings and burn annotations get columns but no files here,
        /// and only their binary column is dropped.
        /// </summary>
        private static void WriteImageFiles(DataTable dt)
        {
            int counter = 0;

            // Logic to handle addtl. columns.
            switch (dt.TableName)
            {
                // Exam drawings get one path column per IMAGEDATA_ column, for example
                // IMAGEDATA_TOP_IMAGEPATH.
                case "PR_EXAM_DRAWING":
                    
                    // Have to keep track and add these at the END of the schema, otherwise it will 
                    // eventually error in the middle of the loop.
                    List<DataColumn> cImageList = new List<DataColumn>();
                    foreach (DataColumn col in dt.Columns)
                    {
                        if (col.ColumnName.Contains("IMAGEDATA_"))
                        {
                            DataColumn newColImg = new DataColumn(col.ColumnName + "_IMAGEPATH", System.Type.GetType("System.String"));
                            cImageList.Add(newColImg);
                        }
                    }

                    foreach (DataColumn colToAdd in cImageList)
                    {
                        dt.Columns.Add(colToAdd);
                    }
                    break;
                // Every other table gets one IMAGEPATH column.
                default:
                    dt.Columns.Add("IMAGEPATH", System.Type.GetType("System.String"));
                    break;
            }

            // Convenience to hold the column to be removed
            DataColumn col1 = new DataColumn("TEMP");

            // The column to drop is chosen inside the row loop, so a table with no rows keeps its
            // binary column and only gains the empty path column.
            foreach (DataRow rw in dt.Rows)
            {
                string path = "";
                switch (dt.TableName)
                {
                    case "V_PR_FORMSSIG_SIGS":
                    case "PR_FORM_STANDARD_SIG":
                        // File names carry the table name and row number; the third row of
                        // PR_FORM_STANDARD_SIG becomes PR_FORM_STANDARD_SIG_SIGNATURE2.gif.
                        path = dt.TableName + "_SIGNATURE" + counter + ".gif";
                        // The stored ink data is converted to GIF before writing. A DBNull
                        // signature fails this byte[] cast.
                        byte[] signImg = ImageTools.ConvertInkToGIF((byte[])rw["SIGNATURE"]);
                        path = WriteImageToFilename(signImg, path);
                        SwapImageFromColumn(rw, "IMAGEPATH", path);
                        col1 = dt.Columns["SIGNATURE"];
                        break;
                    case "PR_FORMS_CUSTOM_PDF":
                        // The base name for the page files; SplitImagesIntoPages adds a page
                        // number in front of it.
                        path = dt.TableName + counter + ".png";
                        // IMAGEPATH receives a comma-separated list, one full path per page.
                        path = SplitImagesIntoPages((byte[])rw["IMAGEDATA"], path);
                        SwapImageFromColumn(rw, "IMAGEPATH", path);
                        col1 = dt.Columns["IMAGEDATA"];
                        break;
                    // This loop only reads column names; exam drawing images are not written to
                    // disk here.
                    case "PR_EXAM_DRAWING":
                        foreach (DataColumn col in dt.Columns)
                        {
                            string cc = col.ColumnName;
                        }
                        col1 = dt.Columns["DRAWING"];
                        break;
                    // Burn annotations lose their CONTENTS column without any file being written.
                    case "PR_BURNS_ANNOTATION":

                        col1 = dt.Columns["CONTENTS"];
                        break;
                    default:
                        break;
                }
                // The counter goes up for every row, whichever case ran, so file names follow row
                // positions.
                counter++;
            }

            // If the col1 value is still TEMP we don't need to remove it.
            if (!col1.ColumnName.Equals("TEMP"))
                dt.Columns.Remove(col1);
        }

        /// <summary>
        /// Cuts one tall image into pages with ComboBitmap.Split(1275, 1650), saves each as PNG,
        /// and returns the full paths joined by commas. Page numbers are put in front of the file
        /// name, so PR_FORMS_CUSTOM_PDF0.png gives 0PR_FORMS_CUSTOM_PDF0.png,
        /// 1PR_FORMS_CUSTOM_PDF0.png and so on.
        /// </summary>
        private static string SplitImagesIntoPages(byte[] image, string filename)
        {
            List<string> returnList = new List<string>();
            using (ComboBitmap bmp = new ComboBitmap(image))
            {
                // Split is given width 1275 and height 1650.
                List<System.Drawing.Bitmap> pages = bmp.Split(1275, 1650);
                int counter = 0;
                foreach (System.Drawing.Bitmap page in pages)
                {
                    // Each page gets the page number prefixed to the filename.
                    // These files need to be cleared out before print, in any case.
                    string newFile = (counter++).ToString() + filename;                    
                    // Each page is encoded to PNG in memory and then written through
                    // WriteImageToFilename.
                    using (MemoryStream stream = new MemoryStream())
                    {
                        page.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                        newFile = WriteImageToFilename(stream.GetBuffer(), newFile);
                    }

                    returnList.Add(newFile);
                }
                
            }
            // The list order follows the page order from Split.
            return String.Join(",", returnList.ToArray());
        }

        /// <summary>
        /// Writes the bytes into the Print folder under the application base directory and returns
        /// the full path, which callers store in the row.
        /// </summary>
        private static string WriteImageToFilename(byte[] image, string filename)
        {

            // Store files in Print
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string path = Path.Combine(folder, "Print");
            path = Path.Combine(path, filename);
            WriteToDisk(path, image);
            return path;

        }

        /// <summary>
        /// Stores the image file path in the given column of the row.
        /// </summary>
        private static void SwapImageFromColumn(DataRow dr, string columnName, string filename)
        {
            dr[columnName] = filename;

        }

        /// <summary>
        /// Deletes every GIF and PNG in the Print folder before a print. GetFiles throws if the
        /// folder does not exist; CreateBSILDirectory creates it during setup.
        /// </summary>
        private static void ClearPrintTempFiles()
        {
            // This could potentially wipe out any print variation that doesn't call the 
            // PrintChart method in this class.

            // Clear out printable image files -images that have been split or converted from .ink
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string path = Path.Combine(folder, "Print");
            String[] ext = new String[] { "*.gif", "*.png" };
            foreach (string extSearch in ext)
            {

                // Searched separately for each extension, since GetFiles takes one pattern at a
                // time.
                string[] directoryFiles = Directory.GetFiles(path, extSearch);

                foreach (string file in directoryFiles)
                {
                    if (File.Exists(file))
                        File.Delete(file);
                }
            }
            
        }
        #endregion
        /// <summary>
        /// Deletes the rows of one local table that the server's deletion list names, matching a
        /// numeric key, and marks each handled entry as deleted in the list. A null list does
        /// nothing.
        /// </summary>
        private static void DeleteRowsSimple(string tablename, string idColumn, DataTable dtDeletes, SqlCeConnection cn)
        {
            if (dtDeletes != null)
            {
                // The deletion list covers every table, so it is filtered by TABLE_NAME first.
                DataRow[] deleteRows = dtDeletes.Select("TABLE_NAME = '" + tablename + "'");
                foreach (DataRow dr in deleteRows)
                {
                    // The ID is spliced in unquoted, so this variant only suits numeric keys;
                    // DeleteRowsString handles text keys.
                    string sSQLDelete = "DELETE FROM " + tablename + " WHERE " + idColumn + " = " +
                                            dr["TABLE_ID"];
                    using (SqlCeCommand objCommand = new SqlCeCommand(sSQLDelete, cn))
                    {
                        objCommand.ExecuteNonQuery();
                        // The entry is deleted as soon as its row is removed.
                        dr.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Same as DeleteRowsSimple but for text keys: the ID is quoted and apostrophes are
        /// doubled, so O'X becomes 'O''X'.
        /// </summary>
        private static void DeleteRowsString(string tablename, string idColumn, DataTable dtDeletes, SqlCeConnection cn)
        {
            if (dtDeletes != null)
            {
                DataRow[] deleteRows = dtDeletes.Select("TABLE_NAME = '" + tablename + "'");
                foreach (DataRow dr in deleteRows)
                {
                    // Quotes are doubled before the value is placed in the literal.
                    string sSQLDelete = "DELETE FROM " + tablename + " WHERE " + idColumn + " = '" +
                                            dr["TABLE_ID"].ToString().Replace("'", "''") + "'";
                    using (SqlCeCommand objCommand = new SqlCeCommand(sSQLDelete, cn))
                    {
                        objCommand.ExecuteNonQuery();
                        dr.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the local row matched by fromWhereClause with a copy of the downloaded row. The
        /// clause must start with FROM; for example " FROM TB_ZONES_MILEAGE WHERE ZONE_ID = 5" runs
        /// as a DELETE and then a SELECT of the same clause. Columns come from the local table:
        /// ones missing from the download get DBNull, and TS_MODIFIED is never copied.
        /// </summary>
        private static void DeleteInsertRows(string fromWhereClause, DataColumnCollection columnList, DataRow rowDownload, SqlCeConnection cn)
        {
            // The delete runs first, so the new row can be inserted without a key clash.
            string sSQLDelete = "DELETE " + fromWhereClause;
            using (SqlCeCommand objCommand = new SqlCeCommand(sSQLDelete, cn))
            {
                objCommand.ExecuteNonQuery();
            }
            // After the delete this select returns no rows; it is run to give the adapter the
            // table's schema.
            string sSQL = "SELECT * " + fromWhereClause;
            using (SqlCeDataAdapter cda = new SqlCeDataAdapter(sSQL, cn))
            {
                // The builder has to exist for cda.Update to have an INSERT command; it is never
                // referenced again.
                SqlCeCommandBuilder cb = new SqlCeCommandBuilder(cda);
                DataSet dsTable = new DataSet();
                cda.Fill(dsTable);
                DataTable tableDest = dsTable.Tables[0];

                DataRow drDest = tableDest.NewRow();
                foreach (DataColumn objCol in columnList)
                {
                    // TS_MODIFIED is left to the local database and never copied from the server.
                    if (objCol.ColumnName != "TS_MODIFIED")
                    {
                        try
                        {
                            // A local column absent from the download is set to DBNull rather than
                            // kept, because the old row was deleted anyway.
                            if (!rowDownload.Table.Columns.Contains(objCol.ColumnName))
                                drDest[objCol.ColumnName] = DBNull.Value;
                            else
                                drDest[objCol.ColumnName] = rowDownload[objCol.ColumnName];
                        }
                        catch (ArgumentException argEx)//Added in to handle schema cannonballing on random column mod... like change to int or something
                        {
                            ProcessMissingColumn(argEx, objCol, cn);


                        }
                    }
                }
                // The adapter inserts the new row through the builder's command.
                tableDest.Rows.Add(drDest);
                cda.Update(dsTable);
                dsTable.Dispose();
            }
        }

        /// <summary>
        /// Updates the existing local row picked out by selectStatement from the sql result,
        /// copying every local column except TS_MODIFIED and PT_MERGE_ID. When no row matches,
        /// nothing is inserted.
        /// </summary>
        private static void UpdateRows(string sql, string selectStatement, DataColumnCollection columnList, DataRow rowDownload, SqlCeConnection cn)
        {
            using (SqlCeDataAdapter cda = new SqlCeDataAdapter(sql, cn))
            {
                SqlCeCommandBuilder cb = new SqlCeCommandBuilder(cda);
                DataSet dsTable = new DataSet();
                cda.Fill(dsTable);
                DataTable tableDest = dsTable.Tables[0];
                // selectStatement is a DataTable filter expression, for example "SERVICE_ID = 4",
                // applied in memory to the rows the SQL returned.
                DataRow drDest = tableDest.Select(selectStatement).FirstOrDefault();
                if (drDest != null)
                {
                    foreach (DataColumn objCol in columnList)
                    {
                        // PT_MERGE_ID is kept locally as well as TS_MODIFIED, so these updates
                        // never overwrite it.
                        if (objCol.ColumnName != "TS_MODIFIED" & objCol.ColumnName != "PT_MERGE_ID")
                        {
                            try
                            {
                                if (!rowDownload.Table.Columns.Contains(objCol.ColumnName))
                                    drDest[objCol.ColumnName] = DBNull.Value;
                                else
                                    drDest[objCol.ColumnName] = rowDownload[objCol.ColumnName];
                            }
                            catch (ArgumentException argEx)//Added in to handle schema cannonballing on random column mod... like change to int or something
                            {
                                ProcessMissingColumn(argEx, objCol, cn);
                            }
                        }
                    }
                }
                // Writes only the changed row back; with no match it sends nothing.
                cda.Update(dsTable);
                dsTable.Dispose();
            }
        }

        /// <summary>
        /// Updates the first row returned by sql, or inserts a new one when none is returned. The
        /// query should select at most one row, because only Rows[0] is updated.
        /// </summary>
        private static void UpdateOrInsertRows(string sql, DataColumnCollection columnList, DataRow rowDownload, SqlCeConnection cn)
        {
            using (SqlCeDataAdapter cda = new SqlCeDataAdapter(sql, cn))
            {
                SqlCeCommandBuilder cb = new SqlCeCommandBuilder(cda);
                DataSet dsTable = new DataSet();
                cda.Fill(dsTable);
                DataTable tableDest = dsTable.Tables[0];
                DataRow drDest;
                // An empty result is the insert case; the same check below decides whether to add
                // the row.
                if (tableDest.Rows.Count == 0)
                {
                    drDest = tableDest.NewRow();
                }
                else
                {
                    // The first matching row is updated in place; any further matches are left
                    // alone.
                    drDest = tableDest.Rows[0];
                }
                foreach (DataColumn objCol in columnList)
                {
                    if (objCol.ColumnName != "TS_MODIFIED")
                    {
                        try
                        {
                            if (!rowDownload.Table.Columns.Contains(objCol.ColumnName))
                                drDest[objCol.ColumnName] = DBNull.Value;
                            else
                                drDest[objCol.ColumnName] = rowDownload[objCol.ColumnName];
                        }
                        catch (ArgumentException argEx)//Added in to handle schema cannonballing on random column mod... like change to int or something
                        {
                            ProcessMissingColumn(argEx, objCol, cn);
                        }
                    }
                }
                // Only a new row is added; an existing row is already tracked as modified.
                if (tableDest.Rows.Count == 0)
                {
                    tableDest.Rows.Add(drDest);
                }
                cda.Update(dsTable);
                dsTable.Dispose();
            }
        }

        /// <summary>
        /// Function to exam existing physical Mobile data directory files.  Rewrites or redownloads any core files that are not detected.
        /// </summary>
        /// <returns>
        /// Whether the data directory has all the necessary files to print.
        /// </returns>
        private static Boolean VerifyDocuments()
        {
            // complete.xsl is the marker WritePrintDocuments writes last, so its absence means the
            // print files may be incomplete.
            if (!FileExists("print", "complete.xsl"))
            {
                WritePrintDocuments();
            }

            // The refDocs folder is created by WriteLocalDocument, so a missing folder means no
            // documents were downloaded.
            if (!DirectoryExists("refDocs"))
            {
                DownloadDocuments(0);
            }

            // templatecomplete.xsl is the marker WriteTemplates writes in the base folder.
            if (!FileExists("", "templatecomplete.xsl"))
            {
                WriteTemplates();
            }

            // Returns true whatever the rewrites did; failures inside them either throw or are
            // swallowed.
            return true;
        }

        /// <summary>
        /// Applies a code table update package to the local database. TB_TB is handled first, then
        /// each table by its own strategy (upsert, update only, delete-then-insert, or
        /// prune-and-upsert), and last the deletion list, using key names from TB_TB. Any failure
        /// throws ComConfigurationException with the table, the last SQL and the full XML.
        /// </summary>
        private static Boolean UpdateCodeTables(string xml, SqlCeConnection cn)
        {
            DataSet objDS = new DataSet();
            DataTable tableDeleteCT = null;
            DataSet objSearchDS = null;
            DataTable tableDest = null;
            DataRow drDest = null;
            SqlCeDataAdapter cda = null;
            SqlCeCommand objCommand = null;
            SqlCeCommandBuilder cb = null;
            Boolean SUCCESS = false;
            string sSQL = null;
            string tableName = "";
            
            try
            {

                // The XML holds every changed table plus TB_TB_CODETABLE_DELETES, the list of rows
                // to remove.
                objDS = LoadTableResults(xml);
                //This is the list of deletes - processed at the end.
                tableDeleteCT = objDS.Tables["TB_TB_CODETABLE_DELETES"];

                //This section (codetables) isn't adding much PROGRESS, setting to one.  Then determining
                //percent for final Divide by (total object count).

                DBCreationProgress = 1D;
                // Worked out before TB_TB is removed. With 5 tables each adds 20, starting from 1.
                double progressIncrement = (1D / objDS.Tables.Count) * 100D;
                // TB_TB goes first and is then removed from the set, because the final deletion
                // step looks up each table's key field in it.
                if (objDS.Tables.Contains("TB_TB"))
                {
                    DeleteRowsSimple("TB_TB", "ID", tableDeleteCT, cn);
                    foreach (DataRow objRow in objDS.Tables["TB_TB"].Rows)
                    {
                        // TB_TB rows are matched on ABBR, the table name that getDeleteSQL later
                        // searches for.
                        sSQL = "SELECT * FROM TB_TB where abbr = '" + objRow["ABBR"].ToString().Replace("'", "''") + "'";
                        UpdateOrInsertRows(sSQL, objDS.Tables["TB_TB"].Columns, objRow, cn);
                    }
                    // Removing it keeps the loop below from handling TB_TB a second time.
                    objDS.Tables.Remove("TB_TB");
                }

                // Tables are never removed inside this loop, so iterating the collection stays
                // valid.
                foreach (DataTable dt in objDS.Tables)
                {
                   tableName = dt.TableName;
                   LogMemory(tableName + ": ");

                    // Forces a collection when the working set passes 700,000,000 bytes, since
                    // large packages are processed one table after another in one call.
                    if (Process.GetCurrentProcess().WorkingSet64.CompareTo(Convert.ToInt64("700000000")) > 0)
                        GC.Collect();
                    LogUpdate("Setting: " + dt.TableName);

                    // Local columns drive the copy helpers, so a downloaded column the local table
                    // lacks is ignored, and a local column the download lacks becomes DBNull.
                    DataColumnCollection tableColumns = mobileCEDB.GetColumnsFromLocalTable(tableName);
                    
                    // Progress is tracked here but no progress event is raised in this method.
                    DBCreationProgress = DBCreationProgress + progressIncrement;

                    //Check connection state
                    if (cn.State == ConnectionState.Broken || cn.State == ConnectionState.Closed)
                    {
                        OnCommLost(EventArgs.Empty);
                        cn.Open();
                        OnCommOpened(EventArgs.Empty);
                    }

                    // Each case below uses the key and strategy that table needs; unlisted tables
                    // fall through to the generic default.
                    switch (dt.TableName)
                    {
                        // Document viewer rows are upserted by ID, then their documents are
                        // fetched right away through the open shared client.
                        case "TB_PDADOCVIEWER":
                            DeleteRowsSimple(dt.TableName,"ID", tableDeleteCT, cn);
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * FROM " + dt.TableName + " WHERE ID = " + dtRow["ID"];
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);
                                // A positive ID makes DownloadDocuments fetch only that entry's
                                // documents, without progress reports.
                                DownloadDocuments(Convert.ToInt32(dtRow["ID"]));
                            }
                            break;
                        // Templates are saved to the database and also written to the Template
                        // folder as NAME.xml.
                        case "TB_MDC_TEMPLATES":
                            DeleteRowsSimple(dt.TableName, "ID", tableDeleteCT, cn);
                            //file name will be direct.
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * FROM " + dt.TableName + " WHERE ID = " + dtRow["ID"];
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);
                                // The NAME value becomes the file name; WriteLocalTextDocument
                                // refuses names that leave the folder.
                                string xmlFile = dtRow["NAME"].ToString() + ".xml";

                                WriteLocalTextDocument(dtRow["CONTENTS"].ToString(),
                                                           "Template",
                                                           xmlFile);
                            }
                            break;
                        // Print stylesheets are saved and also written to the print folder, so
                        // PrintChart sees the new XSLT straight away.
                        case "TB_XSL":
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * FROM " + dt + " WHERE ID = " + dtRow["ID"];
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);
                                string xslFile = dtRow["NAME"].ToString();

                                WriteLocalTextDocument(dtRow["CONTENTS"].ToString(),
                                                            "print",
                                                            xslFile);
                            }
                            break;
                        // Export rows are keyed on user and state together.
                        case "USERS_EXPORT":
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * FROM USERS_EXPORT WHERE USER_ID = " + dtRow["USER_ID"] + " AND STATE = '" + dtRow["STATE"].ToString().Replace("'", "''") + "' ";
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        // Service config rows are only updated; a row that does not exist locally
                        // is not inserted.
                        case "SERVICE_MDT_CONFIG":
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * FROM service_mdt_config WHERE service_id = " + dtRow["SERVICE_ID"];
                                // The filter expression repeats the key for UpdateRows to find the
                                // row in memory.
                                UpdateRows(sSQL, "SERVICE_ID = " + dtRow["SERVICE_ID"], tableColumns, dtRow, cn);
                            }
                            break;
                        // These two tables are skipped entirely.
                        case "TB_NHTSA_CREWLEVEL":
                            break;
                        case "TB_PRSEX":
                            break;
                        case "SERVICES":
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * FROM SERVICES WHERE SERVICE_ID = " + dtRow["SERVICE_ID"];
                                UpdateRows(sSQL, "SERVICE_ID = " + dtRow["SERVICE_ID"], tableColumns, dtRow, cn);
                            }
                            break;
                        // Users absent from the package are deleted before the rest are upserted,
                        // so the local table ends up matching the server's list. For IDs 3 and 7
                        // the clause is "3,7".
                        case "USERS":
                            // Declared in this case but shared by later cases, which reset it to
                            // null before use.
                            string inClause = null;
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                inClause += dtRow["USER_ID"] + ",";
                            }
                            // Removes the trailing comma. An empty USERS table leaves inClause
                            // null, and the NullReferenceException turns into the method's
                            // ComConfigurationException.
                            inClause = inClause.Remove(inClause.Length - 1, 1);

                            // The IDs come from the server as numbers and are placed without
                            // quotes.
                            sSQL = "delete from users where user_id not in (" + inClause + ")";
                            objCommand = new SqlCeCommand(sSQL, cn);
                            objCommand.ExecuteNonQuery();

                            // Each listed user is then updated or inserted.
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * from users where user_id = " + dtRow["user_id"];
                                LogUpdate("UPDATEINSERT USER: " + sSQL);
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            
                            break;

                        case "TB_USER_EXPORT_TYPES":
                            //table removed from server
                            break;
                        // These tables share the CMDFAC_ID key and are only updated, never
                        // inserted.
                        case "CMDFAC":
                        case "PR_DEFAULTS":
                        case "TB_DATAPOINTS":
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * FROM " + dt.TableName + " WHERE CMDFAC_ID = " + dtRow["CMDFAC_ID"];
                                UpdateRows(sSQL, "CMDFAC_ID = " + dtRow["CMDFAC_ID"], tableColumns, dtRow, cn);
                            }
                            break;
                        // This package feeds the local TB_MEDS table: medications not in the list
                        // are deleted, and the rest are upserted by id.
                        case "TB_MEDS_CMDFAC":
                            inClause = null;
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                inClause += dtRow["id"] + ",";

                            }

                            // An empty list fails here the same way as USERS.
                            inClause = inClause.Remove(inClause.Length - 1, 1);

                            //this removes the meds that were removed from the commandlink.
                            string delSQL = "DELETE FROM TB_MEDS WHERE id NOT in (" + inClause + ")";
                            objCommand = new SqlCeCommand(delSQL, cn);
                            objCommand.ExecuteNonQuery();

                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * from TB_MEDS WHERE id = " + dtRow["ID"];
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);

                            }
                            break;
                        // Role privilege rows are replaced by the ROLE_ID and PRIV_ID pair.
                        case "SEC_ROLE_PRIV":
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "FROM " + dt.TableName + " WHERE ROLE_ID = " + dtRow["ROLE_ID"] + " AND PRIV_ID = " + dtRow["PRIV_ID"];
                                DeleteInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        case "SEC_ROLE_USER":
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "FROM " + dt.TableName + " WHERE ROLE_ID = " + dtRow["ROLE_ID"] + " AND USER_ID = " + dtRow["USER_ID"];
                                DeleteInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        case "SERVICES_MODULES":
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "FROM " + dt.TableName + " WHERE MODULE_ID = " + dtRow["MODULE_ID"];
                                DeleteInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        // Listed deletions are removed first, then each user's row is replaced by
                        // USER_ID.
                        case "SERVICE_USER": //this service contains a column with no key... circumvent the process.
                            DeleteRowsSimple(dt.TableName, "USER_ID", tableDeleteCT, cn);
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "FROM " + dt.TableName + " WHERE USER_ID = " + dtRow["USER_ID"];
                                DeleteInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        case "SEC_ROLE":
                            DeleteRowsSimple(dt.TableName, "ROLE_ID", tableDeleteCT, cn);
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = " FROM " + dt.TableName + " WHERE ROLE_ID = " + dtRow["ROLE_ID"];
                                DeleteInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        // Hospitals are keyed on HOSP_ID and REFREC together, which matches
                        // getDeleteSQL's two-part delete.
                        case "TB_PRHOSPITALS":
                            DeleteRowsSimple(dt.TableName, "HOSP_ID", tableDeleteCT, cn);
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * FROM " + dt.TableName + " where hosp_id = " + dtRow["HOSP_ID"] + " and refrec = " + dtRow["REFREC"];
                                
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        // The event type is the key; deletions are removed first, then rows are
                        // upserted.
                        case "SERVICE_MDT_EKGIMPORT_EVENTS":
                            DeleteRowsSimple(dt.TableName, "EVENT_TYPE", tableDeleteCT, cn);
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * FROM " + dt.TableName + " where EVENT_TYPE = " + dtRow["EVENT_TYPE"];
                                
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        // The report type is the key, the same way as for events.
                        case "SERVICE_MDT_EKGIMPORT_REPORTS":
                            DeleteRowsSimple(dt.TableName, "REPORT_TYPE", tableDeleteCT, cn);
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * FROM " + dt.TableName + " where REPORT_TYPE = " + dtRow["REPORT_TYPE"];
                                
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        // These tables share a numeric ID key and the plain delete-then-upsert
                        // pattern.
                        case "TB_PRSTYLET_USED":
                        case "TB_PRLARYNGOSCOPE_BLADE":
                        case "TB_PRCUFF_FILL":
                        case "TB_PRCITY":
                            DeleteRowsSimple(dt.TableName, "ID", tableDeleteCT, cn);
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * FROM " + dt.TableName + " where ID = " + dtRow["ID"];
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        // Hospital export rows are replaced by hospital and quoted state.
                        case "HOSPITAL_STATE_EXPORT":
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = " FROM " + dt.TableName + " WHERE HOSP_ID = " + dtRow["HOSP_ID"] + " AND STATE = '" + dtRow["STATE"].ToString().Replace("'", "''") + "'";
                                DeleteInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;

                        // Rows of this table are never stored. Each one prunes the local HOSPITAL
                        // and EMS tables according to its two method codes.
                        case "SERVICE_MDT_FILTER_AGENCY": //this table only exists on Mobile version.
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                //CLEAR HOSPITAL
                                switch (dtRow["HOSP_METHOD"].ToString())
                                {
                                    // Method 1, and any unknown code, keeps only hospitals listed
                                    // in TB_PRHOSPITALS.
                                    case "1":
                                        sSQL = "DELETE FROM HOSPITAL WHERE HOSP_ID NOT IN (SELECT HOSP_ID FROM TB_PRHOSPITALS)";
                                        break;
                                    // Method 2 keeps hospitals in the listed states; getStateSQL
                                    // turns "AA,BB" into ('AA', 'BB').
                                    case "2":
                                        sSQL = "DELETE FROM HOSPITAL WHERE STATE NOT IN ";
                                        sSQL += getStateSQL(dtRow["HOSP_LIST"].ToString());
                                        break;
                                    // Method 3 keeps hospitals in the listed counties; the list is
                                    // placed in the IN clause exactly as sent.
                                    case "3":
                                        sSQL = "DELETE FROM HOSPITAL WHERE COUNTY NOT IN (" + dtRow["HOSP_LIST"] + ")";
                                        break;
                                    // Unknown codes fall back to the same rule as method 1.
                                    default:
                                        sSQL = "DELETE FROM HOSPITAL WHERE HOSP_ID NOT IN (SELECT HOSP_ID FROM TB_PRHOSPITALS)";
                                        break;
                                }
                                objCommand = new SqlCeCommand(sSQL, cn);
                                objCommand.ExecuteNonQuery();

                                //CLEAR EMS
                                switch (dtRow["EMS_METHOD"].ToString())
                                {
                                    // The EMS pruning uses the same method codes, checked against
                                    // TB_PREMS.
                                    case "1":
                                        sSQL = "DELETE FROM EMS WHERE ID NOT IN (SELECT ID FROM TB_PREMS)";
                                        break;
                                    case "2":
                                        sSQL = "DELETE FROM EMS WHERE STATE NOT IN ";
                                        sSQL += getStateSQL(dtRow["EMS_LIST"].ToString());
                                        break;
                                    case "3":
                                        sSQL = "DELETE FROM EMS WHERE COUNTY NOT IN (" + dtRow["EMS_LIST"] + ")";
                                        break;
                                    default:
                                        sSQL = "DELETE FROM EMS WHERE ID NOT IN (SELECT ID FROM TB_PREMS)";
                                        break;
                                }
                                objCommand = new SqlCeCommand(sSQL, cn);
                                objCommand.ExecuteNonQuery();


                            }
                            break;
                        // These tables have text IDs, so both the deletions and the replace use
                        // quoted keys.
                        case "TB_PRPROCEDURE_ACTION":
                        case "TB_PRPROCEDURE":
                        case "TB_PRBROSELOW":
                        case "TB_PRMVI_POSITION":
                            DeleteRowsString(dt.TableName, "ID", tableDeleteCT, cn);
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = " FROM " + dt.TableName + " WHERE ID = '" + dtRow["ID"].ToString().Replace("'", "''") + "'";
                                DeleteInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        // Mileage zones are replaced by ZONE_ID.
                        case "TB_ZONES_MILEAGE":
                            DeleteRowsSimple(dt.TableName, "ZONE_ID", tableDeleteCT, cn);

                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = " FROM " + dt.TableName + " WHERE ZONE_ID = " + dtRow["ZONE_ID"];
                                DeleteInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        // The foreign keys that point at the custom forms table are dropped while
                        // its rows are replaced, then added back. Rows are rewritten from the
                        // downloaded columns, not the local column list.
                        case "TB_PRFORMS_CUSTOM":
                            
                            SqlCeDataAdapter cdaTest = null;
                            DataSet objDSTest = null;

                            // Each constraint is dropped only if information_schema shows it
                            // exists, so repeated runs do not fail.
                            sSQL = "select constraint_name from information_schema.key_column_usage where constraint_name = 'PR_FORMS_CUSTOM_FK'";
                            cdaTest = new SqlCeDataAdapter(sSQL, cn);
                            objDSTest = new DataSet();
                            cdaTest.Fill(objDSTest);

                            if (objDSTest.Tables[0].Rows.Count > 0)
                            {
                                objCommand = new SqlCeCommand("alter table pr_forms_custom drop constraint pr_forms_custom_fk", cn);
                                objCommand.ExecuteNonQuery();
                            }

                            sSQL = "select constraint_name from information_schema.key_column_usage where constraint_name = 'PR_FORMS_CUSTOM_FK2'";
                            cdaTest = new SqlCeDataAdapter(sSQL, cn);
                            objDSTest = new DataSet();
                            cdaTest.Fill(objDSTest);

                            if (objDSTest.Tables[0].Rows.Count > 0)
                            {
                                objCommand = new SqlCeCommand("alter table pr_forms_custom drop constraint pr_forms_custom_fk2", cn);
                                objCommand.ExecuteNonQuery();
                            }

                            sSQL = "select constraint_name from information_schema.key_column_usage where constraint_name = 'PR_FORMS_SIGNATURE_FK1'";
                            cdaTest = new SqlCeDataAdapter(sSQL, cn);
                            objDSTest = new DataSet();
                            cdaTest.Fill(objDSTest);               
                            if (objDSTest.Tables[0].Rows.Count > 0)
                            {
                                objCommand = new SqlCeCommand("alter table pr_forms_signature drop constraint pr_forms_signature_fk1", cn);
                                objCommand.ExecuteNonQuery();
                            }


                            // Each form row is deleted and inserted again while no foreign key can
                            // reject it.
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "DELETE FROM " + dt.TableName + " WHERE ID = " + dtRow["ID"];
                                using (objCommand = new SqlCeCommand(sSQL, cn))
                                {
                                    objCommand.ExecuteNonQuery();
                                }

                                sSQL = "SELECT * FROM " + dt.TableName + " WHERE ID = " + dtRow["ID"];
                                cda = new SqlCeDataAdapter(sSQL, cn);
                                cb = new SqlCeCommandBuilder(cda);
                                objSearchDS = new DataSet();
                                cda.Fill(objSearchDS);
                                tableDest = objSearchDS.Tables[0];
                                drDest = tableDest.NewRow();
                                // Unlike the shared helpers, this copies the downloaded columns,
                                // so a downloaded column missing locally raises the
                                // ArgumentException caught below.
                                foreach (DataColumn objCol in dt.Columns) 
                                {
                                    if (objCol.ColumnName != "TS_MODIFIED")
                                    {
                                        try
                                        {
                                            drDest[objCol.ColumnName] = dtRow[objCol.ColumnName];
                                        }
                                        catch (ArgumentException argEx)//Added in to handle schema cannonballing on random column mod... like change to int or something
                                        {
                                            ProcessMissingColumn(argEx, objCol, cn);
                                        }
                                    }
                                }
                                tableDest.Rows.Add(drDest);
                                cda.Update(objSearchDS);
                            }


                            // Checks whether PR_FORMS_CUSTOM_FK is missing after the rewrite.
                            sSQL = "select constraint_name from information_schema.key_column_usage where constraint_name = 'PR_FORMS_CUSTOM_FK'";
                            cdaTest = new SqlCeDataAdapter(sSQL, cn);
                            objDSTest = new DataSet();
                            cdaTest.Fill(objDSTest);

                            // Adds the foreign key from PR_FORMS_CUSTOM back to the form table.
                            if (objDSTest.Tables[0].Rows.Count == 0)
                            {
                                objCommand = new SqlCeCommand("ALTER TABLE [PR_FORMS_CUSTOM] ADD CONSTRAINT [PR_FORMS_CUSTOM_FK] FOREIGN KEY ([FORM_ID]) REFERENCES [TB_PRFORMS_CUSTOM] ([ID])", cn);
                                objCommand.ExecuteNonQuery();
                            }

                            // This check reads the same PR_FORMS_CUSTOM_FK query result as the one
                            // above, so both ALTERs run only when that constraint is absent.
                            if (objDSTest.Tables[0].Rows.Count == 0)
                            {
                                objCommand = new SqlCeCommand("ALTER TABLE [PR_FORMS_SIGNATURE] ADD CONSTRAINT [PR_FORMS_SIGNATURE_FK1] FOREIGN KEY ([FORM_ID]) REFERENCES [TB_PRFORMS_CUSTOM] ([ID])", cn);
                                objCommand.ExecuteNonQuery();
                            }
                            break;
                        // Categories not in the package are deleted, and the rest are upserted by
                        // id.
                        case "TB_PRCATEGORY":
                            inClause = null;
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                inClause += dtRow["id"] + ",";
                            }

                            inClause = inClause.Remove(inClause.Length - 1, 1);

                            //this removes the categories that are no longer sent.
                            delSQL = "delete from tb_prcategory where id not in (" + inClause + ")";
                            objCommand = new SqlCeCommand(delSQL, cn);
                            objCommand.ExecuteNonQuery();

                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * from tb_prcategory WHERE id = " + dtRow["ID"];
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        case "TB_PROUTCOME":
                            inClause = null;
                            foreach (DataRow dtRow in dt.Rows)
                            {
                                inClause += dtRow["id"] + ",";
                            }

                            inClause = inClause.Remove(inClause.Length - 1, 1);

                            //this removes the outcomes that are no longer sent.
                            delSQL = "delete from tb_proutcome where id not in (" + inClause + ")";
                            objCommand = new SqlCeCommand(delSQL, cn);
                            objCommand.ExecuteNonQuery();

                            foreach (DataRow dtRow in dt.Rows)
                            {
                                sSQL = "SELECT * from tb_proutcome WHERE id = " + dtRow["ID"];
                                UpdateOrInsertRows(sSQL, tableColumns, dtRow, cn);
                            }
                            break;
                        // Any other table gets a delete-then-insert keyed on the column
                        // GetIdColumn reports, with ID as the fallback, and the key compared as
                        // quoted text.
                        default:
                            //skip the delete list table.
                            if (!(dt.TableName == "TB_TB_CODETABLE_DELETES"))
                            {
                                //check to see if table has an anomoly.  
                                string idColumn = "ID";
                                // A null or empty answer is replaced with ID just below.
                                idColumn = mobileCEDB.GetIdColumn(dt.TableName, cn);

                                if (string.IsNullOrEmpty(idColumn))
                                    idColumn = "ID";

                                DeleteRowsSimple(dt.TableName, idColumn, tableDeleteCT, cn);
                                foreach (DataRow dtRow in dt.Rows)
                                {
                                    // The key is always quoted here, for example " FROM T WHERE ID
                                    // = '12'".
                                    sSQL = string.Format(" FROM {0} WHERE {1} = '{2}'",
                                                              dt.TableName, idColumn, dtRow[idColumn].ToString().Replace("'", "''"));

                                    LogMemory(tableName + string.Format("-Row {0}:", dtRow[idColumn]));

                                    DeleteInsertRows(sSQL, tableColumns, dtRow, cn);
                                }
                                }
                            break;
                    }
                }

                // Deletions run last, after every upsert, with key names read from the TB_TB table
                // as updated above.
                if (tableDeleteCT != null && tableDeleteCT.Rows.Count > 0)
                {
                    // TB_TB is loaded fresh so getDeleteSQL can look up each table's PK_FIELD.
                    SqlCeDataAdapter cdaTb = new SqlCeDataAdapter("SELECT * FROM TB_TB",cn);
                    DataTable tbTable = new DataTable("TB_TB");
                    cdaTb.Fill(tbTable);

                    foreach (DataRow deleteRowToProcess in tableDeleteCT.Rows)
                    {
                        tableName = deleteRowToProcess["TABLE_NAME"].ToString();    
                        // Entries for TB_MDT_DATABASE_POPULATE are skipped.
                        if (!tableName.Equals("TB_MDT_DATABASE_POPULATE"))
                        {
                            string tableID2 = "";
                            // A second key is used only when the list has a TABLE_ID2 column and
                            // this entry fills it; composite-key tables need it to build their
                            // delete.
                            if (tableDeleteCT.Columns["TABLE_ID2"] != null && !Convert.IsDBNull(deleteRowToProcess["TABLE_ID2"]))
                            {
                                tableID2 = deleteRowToProcess["TABLE_ID2"].ToString();
                            }
                            // getDeleteSQL returns null for tables it skips and for composite keys
                            // without their second part.
                            sSQL = getDeleteSQL(tbTable, tableName, deleteRowToProcess["TABLE_ID"].ToString(), tableID2);

                            //getDeleteSQL returns null for tables that are skipped.
                            if (!String.IsNullOrEmpty(sSQL))
                            {
                                objCommand = new SqlCeCommand(sSQL, cn);
                                objCommand.ExecuteNonQuery();
                            }
                        }
                    }
                }
                // Reached only when every table and deletion succeeded; every failure throws
                // instead of returning false.
                SUCCESS = true;

            }
            catch (Exception ex)
            {
                string exx = ex.ToString();
                SUCCESS = false;
                LogUpdate("UpdateCodeTables Error: " + exx);
                // The message carries the table, the last SQL and the whole XML so the failing
                // statement can be reproduced.
                throw new ComConfigurationException(ex.ToString() + " - Current Table: " + tableName + " SQL: " + sSQL + "Update XML: " + xml);
            }
            return SUCCESS;
        }

        private static void ProcessMissingColumn(Exception ex, DataColumn col, SqlCeConnection objCeConn)
        {
            try
            {
                string[] colBroken = new string[] { "Table Name: " + col.Table.TableName + " Column Name: " + col.ColumnName };
            }
            catch {} //we don't really care if it fails.
        }

        /// <summary>
        /// Turns a comma-separated state list into a quoted SQL IN list. A value of two characters
        /// or fewer is one state, so "AA" gives ('AA').
        /// </summary>
        private static string getStateSQL(string statelist)
        {
            string returnSQL = null;
            //a short list is a single state.
            if (statelist.Length <= 2)
            {
                // Apostrophes are doubled in every value, so quotes cannot close the literal
                // early.
                returnSQL = "('" + statelist.Replace("'", "''") + "')";
            }
            else
            {
                // Values are not trimmed, so "AA, BB" gives ('AA', ' BB') with a leading space.
                string[] values = statelist.Split(',');
                returnSQL = "(";
                for (int i = 0; i < values.Length; i++)
                {
                    // Commas go between values only, never after the last one.
                    returnSQL += "'" + values[i].Replace("'", "''") + "'";
                    if (i + 1 != values.Length)
                    {
                        returnSQL += ", ";
                    }
                }
                returnSQL += ")";
            }
            return returnSQL;
        }

        /// <summary>
        /// Builds the DELETE for one entry of the deletion list. Tables with special keys get
        /// explicit SQL, and the rest look up their key column in TB_TB. A null return means no
        /// delete for that entry.
        /// </summary>
        private static string getDeleteSQL(DataTable tbtb, string TableName, string TableID, string TableID2 ="")
        {
            //Tables with special keys are handled explicitly; all others are looked up in TB_TB.
            string returnSQL = null;
            // IDs are placed without quotes in every case here.
            switch (TableName)
            {
                case "SERVICE_MDT_EKGIMPORT_REPORTS":
                    returnSQL = "DELETE FROM " + TableName + " WHERE REPORT_TYPE = " + TableID;
                    break;
                case "SERVICE_MDT_EKGIMPORT_EVENTS":
                    returnSQL = "DELETE FROM " + TableName + " WHERE EVENT_TYPE = " + TableID;
                    break;
                // commandlinks model
                case "TB_MEDS_CMDFAC":
                    returnSQL = "DELETE FROM tb_meds WHERE id = " + TableID;
                    break;
                case "SEC_ROLE_PRIV":
                    // Without the second ID, no statement is built, which avoids deleting every
                    // row for the role.
                    if (!string.IsNullOrEmpty(TableID2))
                    {
                        returnSQL = "DELETE FROM " + TableName + " WHERE ROLE_ID = " + TableID + " and PRIV_ID = " + TableID2;
                    }
                    break;
                case "SEC_ROLE_USER":
                    if (!string.IsNullOrEmpty(TableID2))
                    {
                        returnSQL = "DELETE FROM " + TableName + " WHERE ROLE_ID = " + TableID + " AND USER_ID = " + TableID2;
                    }
                    break;
                case "SERVICE_USER":
                    returnSQL = "DELETE FROM " + TableName + " WHERE USER_ID = " + TableID;
                    break;
                // With REFREC the delete hits one row; without it, every row for that hospital
                // goes.
                case "TB_PRHOSPITALS":
                    if (!string.IsNullOrEmpty(TableID2))
                    {
                        returnSQL = "DELETE FROM " + TableName + " WHERE HOSP_ID = " + TableID + " AND REFREC = " + TableID2;
                    }
                    else
                    {
                        returnSQL = "DELETE FROM " + TableName + " WHERE HOSP_ID = " + TableID;
                    }
                    break;
                // These three tables are never deleted from here, so their entries return null.
                case "TB_USER_EXPORT_TYPES": // no data in table
                case "SERVICE_MDT_FILTER_AGENCY": // not on mobileinstall.
                case "TB_ZONES_MILEAGE": //breaks a refrec mobile FK.
                    break;
                // Generic case: the table's key column comes from TB_TB's PK_FIELD, matched by
                // ABBR.
                default:
                    //This tries to find a primary key for the table given, and pass the primary key name and value back for deletion.
                    tbtb.CaseSensitive = false;
                    // CaseSensitive is set false on the line above, so the ABBR match ignores
                    // case. A table missing from TB_TB throws here, and UpdateCodeTables wraps
                    // that error.
                    string tableIDName = tbtb.Select("ABBR = '" + TableName + "'")[0]["PK_FIELD"].ToString();
                    
                    // A blank PK_FIELD falls back to ID.
                    if (Convert.IsDBNull(tableIDName) || tableIDName.Trim().Equals(""))
                        tableIDName = "ID";

                    // For example table T with key K and ID 9 gives DELETE FROM T WHERE K = 9.
                    returnSQL = string.Format("DELETE FROM {0} WHERE {1} = {2}", TableName, tableIDName, TableID);
                    break;
            }
            return returnSQL;
        }

        
        #region Logging
        /// <summary>
        /// Appends a timestamped line to UpdateLog.txt in the current directory, only when the
        /// LogUpdate setting is "1".
        /// </summary>
        private static void LogUpdate(string addlMessage)
        {
            if ((ConfigurationManager.AppSettings["LogUpdate"]) != null
                && ConfigurationManager.AppSettings["LogUpdate"] == "1")
            {
                string s = "";
                s = System.DateTime.Now + ": ";
                if (!addlMessage.Equals(""))
                    s = s + addlMessage + System.Environment.NewLine;

                TextWriter t = TextWriter.Synchronized(new StreamWriter("UpdateLog.txt",true));
                t.Write(s);
                t.Close();
                t.Dispose();
            }
        }
        #endregion

        #region Chart Upload
        /// <summary>
        /// Uploads a local chart to server for archival and long-term records.
        /// </summary>
        /// <param name="prid">Integer local PRID to upload.</param>
        /// <param name="strCEDatabaseFilePath">String of file system path of mobile CE database.</param>
        public static void UploadChart(int localprid, string strCEDatabaseFilePath)
        {
            // Converted through its string form; a negative ID throws OverflowException because an
            // unsigned number cannot hold it.
            UploadChart(Convert.ToUInt64(localprid.ToString()), strCEDatabaseFilePath);
        }

        /// <summary>
        /// Uploads a local chart to server for archival and long-term records.
        /// </summary>
        /// <param name="prid">UInt64 local PRID to upload.</param>
        /// <param name="strCEDatabaseFilePath">String of file system path of mobile CE database.</param>
        public static void UploadChart(UInt64 localprid, string strCEDatabaseFilePath)
        {
            // Set true only after the binary endpoint answers, so the block below runs only after
            // a successful probe.
            Boolean useNetTcp = false;
            // The service ID is required by the upload path, so it is checked before any
            // connection is made.
            if (m_currentServiceID < 1)
            {
                throw new ComAuthenticationException("Service ID has not been set.");
            }

            // Both checks throw ComAuthenticationException, before any network call.
            if (String.IsNullOrEmpty(strCEDatabaseFilePath))
            {
                throw new ComAuthenticationException("Database name not provided.");
            }

            //Process Communications
            mobileServer = new MobileServiceClient("MTOMBasedMobileComm");

            try
            {

                // Opening and closing the MTOM client proves the binary upload endpoint is
                // reachable before any chart data is read.
                mobileServer.Open();
                mobileServer.Close();
                useNetTcp = true;
            }
            catch (Exception ex)
            {
                mobileServer.Abort();
                throw new ComCommunicationsException("Please verify network settings. Cannot connect to evteZa Mobile Server for binary uploads." + ex.Message);
            }


            // A chart the local database does not report as existing is skipped without an error.
            if (useNetTcp)
            {
                if (mobileCEDB == null)
                    mobileCEDB = new mobileDatabase(strCEDatabaseFilePath);
                mobileCEDB.ThrowIfNotExists();
                // ChartExists decides whether anything is uploaded at all.
                if (mobileCEDB.ChartExists(localprid))
                    ProcessUploadChart(localprid, mobileCEDB);
            }
        }

        /// <summary>
        /// Runs one chart upload in two phases: chart data over the XML endpoint on a worker
        /// thread, then each image table over the MTOM endpoint. After that it asks the server to
        /// finalize. Every error, whether recorded by the worker or thrown here, ends up as one
        /// ComCommunicationsException.
        /// </summary>
        private static void ProcessUploadChart(UInt64 localprid, mobileDatabase mobileCEDB)
        {

            string exceptionForThrow = "";
            try
            {
                // The XML endpoint serves the speed test and the main chart upload.
                mobileServer = new MobileServiceClient("XMLBasedMobileComm");
                mobileServer.Open();

                // Connection exists for the lifetime of the chart upload.
                using (SqlCeConnection objCeConn = new SqlCeConnection(mobileCEDB.GetConnectionString()))
                {
                    if (!(objCeConn.State == ConnectionState.Open))
                        objCeConn.Open();

                    // The handler reads the chart through the same connection for the whole
                    // upload.
                    UploadHandler upload = new UploadHandler(localprid, objCeConn);


                    // UploadComplete runs at the end of each worker thread and marks the handler
                    // finished.
                    UploadWorkerThread uThread = new UploadWorkerThread(upload, GetDevice(), new UploadCallback(UploadComplete));

                    //Approx. upload speed
                    SetUploadSpeed(mobileServer, upload);

                    // Blocks until the chart upload finishes, unless an error was already recorded
                    // when it checked.
                    UploadBasicChartData(uThread, objCeConn);

                    mobileServer.Close();
                    // The worker threads call the shared field, so switching it here sends every
                    // image through the MTOM binding.
                    mobileServer = new MobileServiceClient("MTOMBasedMobileComm");
                    mobileServer.Open();

                    //NOW, cycle through binaries.
                    UploadBinaryChartData(uThread);

                    // An error recorded by a worker takes the place of finalization, so a partial
                    // upload is never finalized.
                    if (!uThread.GetUploadError().Equals(""))
                    {
                        exceptionForThrow = uThread.GetUploadError();
                    }
                    else
                    {
                        // The server's answer is treated as an error message: a non-empty string
                        // makes the method throw below.
                        exceptionForThrow = mobileServer.FinalizeUpload64(mobileCEDB.GetServiceID(), upload.webPRID);
                    }

                    mobileServer.Close();
                    upload.Dispose();

                    objCeConn.Close();
                }

            }
            catch (System.TimeoutException tEx)
            {
                exceptionForThrow = "Upload timed-out, possibly the internet connection was lost. Please check online to see if chart completed uploading before connection was lost. " + System.Environment.NewLine + System.Environment.NewLine + tEx.Message;
                mobileServer.Abort();
            }
            catch (Exception ex)
            {
                exceptionForThrow = "Problem with local upload: " + ex.Message;
                mobileServer.Abort();
            }

            // One throw covers worker errors, finalization messages and exceptions.
            if (!exceptionForThrow.Equals(""))
            {
                throw new ComCommunicationsException(exceptionForThrow);
            }
        }

        /// <summary>
        /// Times a round trip of a 262,144-character packet and passes the result to the handler's
        /// speed estimate.
        /// </summary>
        private static void SetUploadSpeed(MobileServiceClient mobileServer, UploadHandler uploadHandler)
        {
            OnChartUploadProgress(0, "Calculating Upload Speed.");
            // The packet is random letters wrapped in XML with the send time.
            double samplePacketSpeedInMS = mobileServer.SpeedTest(GetDummyPacket(262144));
            uploadHandler.SetSpeedEstimate(samplePacketSpeedInMS);
        }

        /// <summary>
        /// Fills in missing chart fields, refuses a child chart whose parent has not been uploaded,
        /// then runs DoUpload on a new thread. This thread drives the progress bar and then joins
        /// the worker.
        /// </summary>
        private static void UploadBasicChartData(UploadWorkerThread uThread, SqlCeConnection ceConn)
        {
            Thread thBasicUpload = null;

            // Loads the chart into the worker, which DoUpload needs before it starts.
            DataSet chartDataSet = uThread.GetChartDataSet();
            // Runs before the check below, because it sets PARENT_PRID to the chart's own PRID
            // when it is empty.
            FixDatasetBeforeUpload(chartDataSet, ceConn);

            // An associated chart whose parent has no server ID is rejected before any data is
            // sent.
            if(!VerifyUploadAllowed(chartDataSet,ceConn))
            {
                string parentPRID = chartDataSet.Tables["PR_MAIN"].Rows[0]["PARENT_PRID"].ToString();
                throw new ComAuthenticationException("You must upload the primary chart (" + parentPRID + ") before uploading the associated patient chart.");
            }
        
            // DoUpload runs on its own thread so this thread can show progress while it waits.
            thBasicUpload = new Thread(uThread.DoUpload);

            uThread.LogUpload(null, "Starting Upload Thread");
            thBasicUpload.Start();


            // If an error was recorded by the time of this check, the progress bar and the Join
            // are skipped.
            if (uThread.GetUploadError().Equals(""))
            {
                uThread.RunProgressBar(3000, "Chart");
                thBasicUpload.Join();
            }
        }

        /// <summary>
        /// Uploads image tables one by one until none are left or one fails. Nothing is tried when
        /// the chart upload already failed.
        /// </summary>
        private static void UploadBinaryChartData(UploadWorkerThread uThread)
        {
            if (uThread.GetUploadError().Equals(""))
            {
                Boolean nextFound = uThread.NextImageFound();
                // An error from one table stops the loop before the next table is loaded.
                while (nextFound && uThread.GetUploadError().Equals(""))
                {
                    StartImageTableUpload(uThread);
                    nextFound = uThread.NextImageFound();

                }
            }
        }

        /// <summary>
        /// Runs on the worker thread, marking the handler complete and its status as 100.
        /// </summary>
        private static void UploadComplete(UploadWorkerThread u, UploadHandler uploadHandler)
        {
            uploadHandler.uploadComplete = true;
            uploadHandler.currentStatus = 100;
            uploadHandler.LogUpload(null, "Finished Upload Thread");
        }

        /// <summary>
        /// Loads the next image table, picks its binary columns by table name, converts stored ink
        /// signatures to GIF in place, and uploads the rows on a worker thread while this thread
        /// drives the progress bar.
        /// </summary>
        private static void StartImageTableUpload(UploadWorkerThread u)
        {
            string uploadName = "";
            DataSet dsImage = u.GetImageDataSet();
            // Cleared on each call, so columns from the previous table are not applied to this
            // one.
            u.imageColumnNames.Clear();
            switch (dsImage.Tables[0].TableName)
            {
                case "PR_INKNOTES":
                    u.imageColumnNames.Add("IMAGEDATA");
                    uploadName = "Notepad Images";
                    break;
                // Signatures are converted from ink to GIF before upload; DBNull signatures are
                // left as they are.
                case "PR_FORMS_SIGNATURE":
                    u.imageColumnNames.Add("SIGNATURE");
                    foreach (DataRow dr in dsImage.Tables[0].Rows)
                    {
                        if (!Convert.IsDBNull(dr["SIGNATURE"]))
                        {
                            byte[] bImageVariant = (byte[])dr["SIGNATURE"];
                            dr["SIGNATURE"] = ImageTools.ConvertInkToGIF(bImageVariant);
                        }
                    }
                    uploadName = "Signature Forms";
                    break;
                case "PR_FORM_STANDARD_SIG":
                    u.imageColumnNames.Add("SIGNATURE");
                    foreach (DataRow dr in dsImage.Tables[0].Rows)
                    {
                        if (!Convert.IsDBNull(dr["SIGNATURE"]))
                        {
                            byte[] bImageVariant = (byte[])dr["SIGNATURE"];
                            dr["SIGNATURE"] = ImageTools.ConvertInkToGIF(bImageVariant);
                        }
                    }
                    uploadName = "Standard Signatures";
                    break;
                case "PR_BLOB":
                    u.imageColumnNames.Add("CONTENTS");
                    uploadName = "Other Images";
                    break;
                case "PR_BURNS_ANNOTATION":
                    u.imageColumnNames.Add("IMAGEDATA");
                    uploadName = "Burn Annotations";
                    break;
                // Exam drawings carry one binary column per view, and each is sent as a separate
                // image.
                case "PR_EXAM_DRAWING":
                    u.imageColumnNames.Add("IMAGEDATA_TOP");
                    u.imageColumnNames.Add("IMAGEDATA_BOTTOM");
                    u.imageColumnNames.Add("IMAGEDATA_FRONT");
                    u.imageColumnNames.Add("IMAGEDATA_BACK");
                    u.imageColumnNames.Add("IMAGEDATA_LEFTSIDE");
                    u.imageColumnNames.Add("IMAGEDATA_RIGHTSIDE");
                    u.imageColumnNames.Add("IMAGEDATA_FRONTLEFTANGLE");
                    u.imageColumnNames.Add("IMAGEDATA_FRONTRIGHTANGLE");
                    u.imageColumnNames.Add("IMAGEDATA_BACKLEFTANGLE");
                    u.imageColumnNames.Add("IMAGEDATA_BACKRIGHTANGLE");
                    uploadName = "Exam Drawings";
                    break;
                case "PR_FORMS_CUSTOM_PDF":
                    u.imageColumnNames.Add("IMAGEDATA");
                    uploadName = "Custom PDF Forms";
                    break;
                // An unknown table is logged and gets no image columns, so DoUploadImageTable
                // sends no images for it.
                default:
                    LogError(null, "Image Table " + dsImage.Tables[0].TableName + " not coded into system.");
                    break;
            }
            u.LogUpload(null, "Loading Image: " + uploadName);
            // Each image table gets its own thread, started only after the columns are set.
            Thread thImageUpload = new Thread(u.DoUploadImageTable);
            thImageUpload.Start();

            // As with the chart, the progress bar and the Join run only when no error was recorded
            // at this point.
            if (u.GetUploadError().Equals(""))
            {
                u.RunProgressBar(3000, uploadName);
                thImageUpload.Join();
            }
        }

        /// <summary>
        /// A chart that is its own parent may always upload. An associated chart may upload only
        /// when the parent's row has a server PRID. Since ExecuteScalar gives null for a missing
        /// parent row and null is not DBNull, a missing parent row also counts as allowed.
        /// </summary>
        private static Boolean VerifyUploadAllowed(DataSet chartds, SqlCeConnection ceConn)
        {
            Boolean allowed = false;

            // Both values are compared as strings from the first PR_MAIN row.
            string parentPRID = chartds.Tables["PR_MAIN"].Rows[0]["PARENT_PRID"].ToString();
            // FixDatasetBeforeUpload sets PARENT_PRID to PRID when it is empty, so a standalone
            // chart takes the allowed branch.
            if (!chartds.Tables["PR_MAIN"].Rows[0]["PRID"].ToString().Equals(parentPRID))
            {
                //we do have associated prid... need to check that the parent was uploaded.
                if (!(ceConn.State == ConnectionState.Open))
                    ceConn.Open();

                using (SqlCeCommand objParent = new SqlCeCommand("SELECT evteza_prid FROM pr_main WHERE prid = "
                    + parentPRID, ceConn))
                {
                    // The parent's server ID column is read from the local database; only DBNull
                    // blocks the upload.
                    object evtezaPRID = objParent.ExecuteScalar();
                    // Only a parent row that exists but has no server ID is refused.
                    if (!Convert.IsDBNull(evtezaPRID))
                        allowed = true;
                }
            }
            else
            {
                allowed = true;
            }
            return allowed;
        }

        /// <summary>
        /// Fills empty PR_MAIN fields from local defaults or other fields of the chart, drops
        /// relative links to patients missing from PT_MAIN, and adds the authorized
        /// representative's name. Any error is thrown with the dataset XML included.
        /// </summary>
        private static void FixDatasetBeforeUpload(DataSet chartds, SqlCeConnection ceConn)
        {
            try
            {
                // The table lookup falls back to a case-insensitive match, so PR_MAIN and pr_main
                // reach the same table.
                if (String.IsNullOrEmpty(chartds.Tables["PR_MAIN"].Rows[0]["SERVICE_ID"].ToString()))
                    chartds.Tables["pr_main"].Rows[0]["SERVICE_ID"] = mobileCEDB.GetServiceID(ceConn);
                if (String.IsNullOrEmpty(chartds.Tables["PR_MAIN"].Rows[0]["CMDFAC_ID"].ToString()))
                    chartds.Tables["pr_main"].Rows[0]["CMDFAC_ID"] = mobileCEDB.GetCommandID(ceConn);
                if (String.IsNullOrEmpty(chartds.Tables["PR_MAIN"].Rows[0]["REGION_ID"].ToString()))
                    chartds.Tables["pr_main"].Rows[0]["REGION_ID"] = mobileCEDB.GetRegionID(ceConn);
                // A missing parent makes the chart its own parent, which VerifyUploadAllowed
                // treats as standalone.
                if (String.IsNullOrEmpty(chartds.Tables["PR_MAIN"].Rows[0]["PARENT_PRID"].ToString()))
                    chartds.Tables["pr_main"].Rows[0]["PARENT_PRID"] = chartds.Tables["pr_main"].Rows[0]["PRID"];
                if (String.IsNullOrEmpty(chartds.Tables["PR_MAIN"].Rows[0]["CREATED_WHEN"].ToString()))
                    chartds.Tables["pr_main"].Rows[0]["CREATED_WHEN"] = chartds.Tables["pr_main"].Rows[0]["DT_DISP"];
                if (String.IsNullOrEmpty(chartds.Tables["PR_MAIN"].Rows[0]["CREATED_BY"].ToString()))
                    chartds.Tables["pr_main"].Rows[0]["CREATED_BY"] = chartds.Tables["pr_main"].Rows[0]["CREW1"];

                // Relatives are removed one row at a time instead of failing the whole chart.
                if (chartds.Tables.Contains("PT_RELATIVES"))
                {
                    //handle associations that were deleted from pt_main at some point after the relatives were entered.  Do it in dataset to ensure 
                    //entire record won't be slaughtered for 1 of many pt_relatives.
                    for (int i = 0; i < chartds.Tables["PT_RELATIVES"].Rows.Count; i++)
                    {
                        if (chartds.Tables["PT_RELATIVES"].Columns.Contains("RELATED_PTID") 
                            && !Convert.IsDBNull(chartds.Tables["PT_RELATIVES"].Rows[i]["RELATED_PTID"]))
                        {
                            UInt64 rptid = Convert.ToUInt64(chartds.Tables["PT_RELATIVES"].Rows[i]["RELATED_PTID"]);
                            // A relative is dropped when PT_MAIN is absent or has no row with that
                            // PTID.
                            if (!chartds.Tables.Contains("PT_MAIN") || chartds.Tables["PT_MAIN"].Select("PTID = " + rptid).Length < 1)
                                chartds.Tables["PT_RELATIVES"].Rows[i].Delete();
                        }
                    }
                }
                // repopulate authorized rep name from the local lookup table.
                if (chartds.Tables.Contains("PR_FORM_STANDARD") && chartds.Tables["PR_FORM_STANDARD"].Rows.Count > 0 &&
                    !Convert.IsDBNull(chartds.Tables["PR_FORM_STANDARD"].Rows[0]["AUTHORIZED_REP"]))
                {
                    // The name column is added only when the form has an authorized
                    // representative.
                    chartds.Tables["PR_FORM_STANDARD"].Columns.Add(new DataColumn("AUTHORIZED_REP_NAME", System.Type.GetType("System.String")));
                    UInt64 authorizedRepID = Convert.ToUInt64(chartds.Tables["PR_FORM_STANDARD"].Rows[0]["AUTHORIZED_REP"]);
                    // The name comes from the local TB_PRFORM_STANDARD_SECTION2 lookup by ID; no
                    // match leaves it empty.
                    DataRow[] drRep = mobileCEDB.Lookup("TB_PRFORM_STANDARD_SECTION2", "ID = " + authorizedRepID);
                    if (drRep.Length != 0)
                        chartds.Tables["PR_FORM_STANDARD"].Rows[0]["AUTHORIZED_REP_NAME"] = drRep[0]["NAME"];
                }
            }
            catch (Exception ex2)
            {
                // The dataset XML is appended so the faulty record can be inspected from the
                // error.
                throw new ComCommunicationsException("Problem correcting dataset. " + ex2.ToString() + chartds.GetXml());
            }
        }

        /// <summary>
        /// Serializes the DataSet and reformats it through XDocument. XDocument.ToString gives
        /// indented XML without an XML declaration.
        /// </summary>
        private static string ConvertDataSetToXString(DataSet ds)
        {
            StringWriter sw = new StringWriter();
            ds.WriteXml(sw);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(sw.ToString());
            // OuterXml is parsed again so XDocument does the formatting.
            XDocument xdoc = XDocument.Parse(doc.OuterXml);
            return xdoc.ToString();
        }

        /// <summary>
        /// Builds a test payload of size random capital letters wrapped in XML with the current UTC
        /// ticks.
        /// </summary>
        private static string GetDummyPacket(int size)
        {
            StringBuilder packet = new StringBuilder();
            Random rnd = new Random();
            for (int i = 0; i < size; i++)
            {
                // floor(26 × r + 65) for r in [0, 1) gives 65 to 90, the codes of A to Z.
                char letter = Convert.ToChar(Convert.ToInt32(Math.Floor(26D * rnd.NextDouble() + 65D)));
                packet.Append(letter);
            }
            // The payload's length is size plus the tag text and tick digits.
            return "<TEST><TIME>" + DateTime.UtcNow.Ticks + "</TIME><BYTES>" + packet.ToString() + "</BYTES></TEST>";
        }
        #endregion Chart Upload

        /// <summary>
        /// DateTime.MinValue stands for "no date of birth" in the server call.
        /// </summary>
        public static DataTable LookupPatientName(string lname, string fname)
        {
            return LookupPatientName(lname, fname, DateTime.MinValue);
        }

        public static DataTable LookupPatientName(string lname)
        {
            return LookupPatientName(lname, string.Empty, DateTime.MinValue);
            
        }

        /// <summary>
        /// Search for patient names based upon lastname, firstname, and dob.
        /// </summary>
        /// <param name="lname">Lastname to search.</param>
        /// <param name="fname">Firstname to search.</param>
        /// <param name="dob">DOB to search.</param>
        /// <returns>
        /// DataTable containing matching patients.
        /// </returns>
        public static DataTable LookupPatientName(string lname, string fname, DateTime dob)
        {
            // Patient lookups are scoped to the service, so it must be set first.
            if (m_currentServiceID < 1)
            {
                throw new ComAuthenticationException("Service ID has not been set.");
            }

            DataTable dtPatients = new DataTable();

            GenericReturnType gReturn = new GenericReturnType();

            // Not using internet process without connection wrapper, close immediately.
            mobileServer = new MobileServiceClient("XMLBasedMobileComm");
            try
            {
                // The SSN argument is passed empty, which makes this a name search.
                gReturn = mobileServer.GetPatientDetails2(m_currentServiceID, lname, fname, dob, string.Empty,GetDevice());
                
                // A non-zero status is thrown here, caught by the general catch below and rethrown
                // as ComConfigurationException.
                if (gReturn.StatusCode != 0)
                {
                    throw new ComConfigurationException(gReturn.StatusMessage);
                }

                dtPatients = GetDataTableFromXML(gReturn.ReturnData);
                mobileServer.Close();
            }
            catch (FaultException fEx)
            {
                // Only the FaultException path aborts the client before rethrowing.
                mobileServer.Abort();
                throw new ComCommunicationsException("Problem getting patient information. Possibly increase allowable data size in configuration file. Please see evteZa Mobile Manual." + fEx.Message);
            }
            catch (Exception ex)
            {
                // Every other failure is rethrown with just its message.
                throw new ComConfigurationException(ex.Message);
            }

            return dtPatients;
        }

        public static DataTable LookupPatientSSN(string ssn, string lname, string fname)
        {
            return LookupPatientSSN(ssn, lname, fname, DateTime.MinValue);

        }
         public static DataTable LookupPatientSSN(string ssn, string lname)
        {
            return LookupPatientSSN(ssn, lname, String.Empty, DateTime.MinValue);
            
        }

         public static DataTable LookupPatientSSN(string ssn)
         {
             return  LookupPatientSSN(ssn, String.Empty, String.Empty, DateTime.MinValue);

         }
        
        
        /// <summary>
        /// Same as the name lookup but also sends the SSN; the shorter overloads pass empty names
        /// and DateTime.MinValue.
        /// </summary>
        public static DataTable LookupPatientSSN(string ssn, string lname, string fname, DateTime dob)
        {
            if (m_currentServiceID < 1)
            {
                throw new ComAuthenticationException("Service ID has not been set.");
            }

            DataTable dtPatients = new DataTable();

            GenericReturnType gReturn = new GenericReturnType();

            // Not using internet process without connection wrapper, close immediately.
            mobileServer = new MobileServiceClient("XMLBasedMobileComm");
            try
            {
                // Arguments follow the server's order: service, last name, first name, date of
                // birth, SSN, device.
                gReturn = mobileServer.GetPatientDetails2(m_currentServiceID, lname, fname, dob, ssn, GetDevice());

                if (gReturn.StatusCode != 0)
                {
                    throw new ComConfigurationException(gReturn.StatusMessage);
                }

                dtPatients = GetDataTableFromXML(gReturn.ReturnData);
                mobileServer.Close();
            }
            catch (FaultException fEx)
            {
                mobileServer.Abort();
                throw new ComCommunicationsException("Problem getting patient information. Possibly increase allowable data size in configuration file. Please see evteZa Mobile Manual." + fEx.Message);
            }
            catch (Exception ex)
            {
                throw new ComConfigurationException(ex.Message);
            }

            return dtPatients;
        }

        /// <summary>
        /// Fetches one patient's full details as a DataSet; any failure aborts and throws
        /// ComConfigurationException.
        /// </summary>
        public static DataSet GetPatientInfo(int ptid)
        {
            DataSet dsPatientDetail = new DataSet("PATIENT");

            GenericReturnType gReturn = new GenericReturnType();

            // Not using internet process without connection wrapper, close immediately.
            mobileServer = new MobileServiceClient("XMLBasedMobileComm");
            try
            {
                // Uses the static service ID with no check that it is set.
                gReturn = mobileServer.GetPatientInfo2(m_currentServiceID, ptid, GetDevice());
                if (gReturn.StatusCode != 0)
                {
                    throw new ComConfigurationException(gReturn.StatusMessage);
                }

                dsPatientDetail = GetDataSetFromXML(gReturn.ReturnData);
                mobileServer.Close();
            }
            catch (Exception ex)
            {
                mobileServer.Abort();
                throw new ComConfigurationException(ex.Message);
            }

            return dsPatientDetail;
        }

        /// <summary>
        /// Fetches a patient's data set from the server and merges it into an existing local chart
        /// through PatientImportHandler. Returns false when the server has no PT_MAIN row, and
        /// otherwise the handler's result.
        /// </summary>
        public static Boolean ImportPatient(int ptid, int prid, string databasePath)
        {
            Boolean importComplete = true;
            if (mobileCEDB == null)
                mobileCEDB = new mobileDatabase(databasePath);
            mobileCEDB.ThrowIfNotExists();

            GenericReturnType gReturn = new GenericReturnType();

            string chartXML = "";

            mobileServer = new MobileServiceClient("XMLBasedMobileComm");
            try
            {
                string dllAppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // The executing assembly's version tells the server which data format to send, and
                // the handler receives it too.
                gReturn = mobileServer.GetPatientDataSet2(m_currentServiceID, ptid, m_currentUserID, GetDevice(), dllAppVersion);
                if (gReturn.StatusCode != 0)
                {
                    throw new ComConfigurationException(gReturn.StatusMessage);
                }

                chartXML = gReturn.ReturnData;
                DataSet chartImport = GetDataSetFromXML(chartXML);

                // No patient row means nothing to import; this returns false before the local
                // chart is checked.
                if (!chartImport.Tables.Contains("PT_MAIN") || chartImport.Tables["PT_MAIN"].Rows.Count < 1)
                {
                    return false;
                }
                using (SqlCeConnection objCeConn = new SqlCeConnection(mobileCEDB.GetConnectionString()))
                {

                    objCeConn.Open();
                    // The chart's dispatch date is read both to confirm the chart exists and to
                    // pass to IsSubscriber.
                    SqlCeCommand objDT = new SqlCeCommand("SELECT DT_DISP FROM PR_MAIN WHERE PRID = " + prid, objCeConn);
                    // A missing chart gives null here and throws. A chart with a NULL date passes,
                    // and its date reads as an empty string.
                    if (objDT.ExecuteScalar() == null)
                    {
                        throw new ComConfigurationException("Chart PRID: " + prid + " does not exist.");
                    }

                    string dt_disp = objDT.ExecuteScalar().ToString();

                    // The subscriber value depends on the patient and the chart date, and it is
                    // handed to the import.
                    int subscriber = mobileServer.IsSubscriber(ptid, dt_disp);

                    // The handler uses the same open connection and the downloaded data set.
                    PatientImportHandler patImport = new PatientImportHandler(objCeConn, chartImport, dllAppVersion);
                    patImport.SetPRID(prid);
                    importComplete = patImport.ProcessPatientImport(ptid, subscriber);

                    objCeConn.Close();
                }

                mobileServer.Close();

            }
            catch (Exception ex)
            {
                mobileServer.Abort();
                throw new ComConfigurationException(ex.Message);
            }

            return importComplete;

        }

        #region Private Methods        

        /// <summary>
        /// Reads the whole XML into a DataSet and returns the table at tableIndex, or a new empty
        /// table when the XML has none. An index past the last table throws.
        /// </summary>
        private static DataTable GetDataTableFromXML(string xml, int tableIndex)
        {
            StringReader stringReader = new StringReader(xml);
            DataSet tableResults = new DataSet();

            // Read the whole set first so a missing table does not fail the read.
            tableResults.ReadXml(stringReader);

            // An empty reply gives an empty table rather than null, so callers can read
            // Rows.Count.
            if (tableResults.Tables.Count > 0)
            {
                // Table order follows the XML.
                return tableResults.Tables[tableIndex];
            }
            else
            {
                return new DataTable();
            }

        }

        static DataTable GetDataTableFromXML(string xml)
        {
            return GetDataTableFromXML(xml, 0);            
        }

        #endregion Private Methods      
        /// <summary>
        /// Reads the XML into a new DataSet, inferring the schema unless the XML carries one.
        /// </summary>
        private static DataSet GetDataSetFromXML(string xml)
        {
            StringReader stringReader = new StringReader(xml);
            DataSet tableResults = new DataSet();

            tableResults.ReadXml(stringReader);
            return tableResults;
        }

        #region Process Local Device Info
        /// <summary>
        /// Returns a MAC address with every non-alphanumeric character removed, so "0A:0B" gives
        /// "0A0B". The WMI query goes first; only if it throws does the NetworkInterface fallback
        /// run, followed by a fixed value when that also finds nothing.
        /// </summary>
        private static string GetMacAddress()
        {
            string macAddresses = "";
            try
            {
                ManagementClass mc = null;
                // WMI is queried through the Win32_NetworkAdapterConfiguration class.
                mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // The loop keeps overwriting, so the last IP-enabled adapter wins. With none,
                    // an empty string is returned without using the fallback.
                    if ((bool)mo["IPEnabled"])
                    {
                        macAddresses = mo["MacAddress"].ToString();

                    }

                }
            }
            catch
            {
                // This fallback runs only when WMI throws.
                macAddresses = GetMacAddress2();
                if (macAddresses.Equals(""))
                    macAddresses = "01:23:45:57:89:ab";

            }

            // Strips separators so the ID has the same form whichever source supplied it.
            return naturalPattern.Replace(macAddresses, "");
        }

        /// <summary>
        /// Looks only at the first interface that is up: its address is used if it is Ethernet, and
        /// otherwise the second pass uses it if it is wireless. If the first interface that is up
        /// is neither, for example a loopback, the result is empty.
        /// </summary>
        private static string GetMacAddress2()
        {
            string returnMac = "";
            foreach (NetworkInterface nI in NetworkInterface.GetAllNetworkInterfaces())
            {
                // The break after the first interface that is up means later adapters are never
                // looked at.
                if (nI.OperationalStatus == OperationalStatus.Up)
                {
                    if (nI.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        returnMac = returnMac + nI.GetPhysicalAddress().ToString();
                    }
                    // Stops after the first interface that is up, even when it is not Ethernet.
                    break;//only the first interface that is up is used.
                }
            }
            // The wireless pass runs only when the Ethernet pass found nothing.
            if (returnMac.Equals(""))
            {
                foreach (NetworkInterface nI in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nI.OperationalStatus == OperationalStatus.Up)
                    {
                        if (nI.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                        {
                            returnMac = returnMac + nI.GetPhysicalAddress().ToString();
                        }
                        break;//only the first interface that is up is used.
                    }
                }
            }

            return returnMac;
        }
        /// <summary>
        /// Returns the last ProcessorId WMI reports, stripped to letters and digits, or a fixed
        /// placeholder when there is none or WMI fails.
        /// </summary>
        private static string GetCPUSerial()
        {
            string csProcessorSerialNo = "";
            try
            {
                ManagementObjectSearcher oManagementObjectSearcher = new ManagementObjectSearcher("select * from  Win32_Processor");
                foreach (ManagementObject oManagementObject in oManagementObjectSearcher.Get())
                {
                    // On a machine with several processors the last one read wins.
                    if (oManagementObject["ProcessorId"] != null)
                        csProcessorSerialNo = oManagementObject["ProcessorId"].ToString();
                }
            }
            catch
            {
            }

            // The placeholder keeps the device ID in three parts even without a serial.
            if (csProcessorSerialNo.Equals(""))
                csProcessorSerialNo = "NOPROCESSORAVAIL";
            return naturalPattern.Replace(csProcessorSerialNo, "");
        }

        /// <summary>
        /// Returns the OS serial number from WMI, stripped to letters and digits, or a placeholder
        /// when it is unavailable.
        /// </summary>
        private static string GetOSSerial()
        {
            string instanceName = "";
            try
            {
                ManagementObjectSearcher oManagementObjectSearcher = new ManagementObjectSearcher("select * from  Win32_OperatingSystem");
                ManagementObjectCollection collection = oManagementObjectSearcher.Get();
                foreach (ManagementObject service in collection)
                {
                    if (service["SerialNumber"] != null)
                        instanceName = service["SerialNumber"].ToString();
                }
            }
            catch
            {
            }
            if (instanceName.Equals(""))
                instanceName = "NOOSSERIALNUMAVAIL";
            return naturalPattern.Replace(instanceName, "");
        }

        /// <summary>
        /// Joins MAC, CPU and OS parts with dots, so the same hardware always gives the same
        /// machine ID.
        /// </summary>
        private static string GenerateDeviceID()
        {
            return GetMacAddress() + "." + GetCPUSerial() + "." + GetOSSerial();
        }

        #endregion Process Local Device Info

        /// <summary>
        /// Reads the encrypted machine ID from the registry, Base64-decodes and decrypts it, and
        /// throws when the device is not registered. Nearly every server call sends this value.
        /// </summary>
        private static string GetDevice()
        {
            //Device ID is stored encrypted by RegisterDevice.
            object rtnDevice = GetRegistryValue(DeviceIDKey, true);
            // A missing key or value counts as unregistered, because MobileRegistryKey returns
            // null when the key does not exist.
            if (rtnDevice == null || String.IsNullOrEmpty(rtnDevice.ToString()))
            {
                throw new ComAuthenticationException("Device is not registered.");
            }

            tripleDES decKey = new tripleDES();
            // RegisterDevice stored the encrypted bytes as Base64, so they are decoded before
            // decrypting.
            byte[] tmp = Convert.FromBase64String(rtnDevice.ToString());
            return decKey.Decrypt(tmp);
            
        }


        #region Database PopulationHelpers
        /// <internal_function>
        /// <name>getNextTable</name>
        /// <description>Get flag of the next table to download based upon the value stored in the BSIL Mobile database.  No longer using file from local drive.</description>
        /// <returns>String containing next table to download complete DataTable data.</returns>
        /// </internal_function>
        private static string getNextTable()
        {
            // An empty string is returned when the column is NULL, because ExecuteScalar then
            // gives DBNull, which reads as "".
            string strNextTable = "";
            // ExecuteScalar returns null only when mobiledb_info has no row, and then the sentinel
            // "false" is written and returned.
            if (GetRegistryValue(DBProgressKey, false) != null)
            {
                strNextTable = GetRegistryValue(DBProgressKey, false).ToString();
            }
            else
            {
                // The UPDATE changes no rows when the table is empty, so this write has no lasting
                // effect in that case.
                SetRegistryValue(DBProgressKey, "false", false);
                strNextTable = "false";
            }
            //Write next Table
            return strNextTable;

        }

        /// <summary>
        /// Returns the saved percentage, or 0 when the value is missing or empty.
        /// </summary>
        private static Double getPercentComplete()
        {
            Double pComp = 0;
            object status = GetRegistryValue(PercentComplete, false);
            if (status != null && !status.ToString().Equals(""))
            {
                pComp = Convert.ToDouble(status.ToString());
            }

            return pComp;
        }

        private static int getNextScript()
        {
            // Returns the number of the last applied DDL script from mobiledb_info.
            if (GetRegistryValue(ScriptUpdateKey, false) != null)
            {
                return Convert.ToInt32(GetRegistryValue(ScriptUpdateKey, false).ToString());
            }
            else
            {
                SetRegistryValue(DBProgressKey, "false", false);
                // Without a saved value, script number 2 is reported to the server.
                return 2;
            }
        }
        /// <internal_function>
        /// <name>getTimestamp</name>
        /// <description>Returns timestamp of last update/processing of schema for MObile code table updates.  This is used to determine time ranges to send to evteZa Mobile Server to send updates that have occurred.</description>
        /// <returns>String value containing a date time format "MM.dd.yyyy.hh.mm.ss.fff".</returns>
        /// <example>
        /// </example>
        /// </internal_function>   
        private static string getTimestamp()
        {
            //Timestamp contains the delta of syncs for this version of the Mobile database
            if (GetRegistryValue(TimestampKey, false) != null)
            {
                // The saved value uses the MM.dd.yyyy.HH.mm.ss.fff format written by
                // ContinueConfigDownload and StartConfigurationUpdates.
                return GetRegistryValue(TimestampKey, false).ToString();
            }
            else
            {
                // A fixed default timestamp in the same format is sent when nothing is saved yet.
                return "07.01.2011.00.00.00.000";
            }
        }

        /// <summary>
        /// Reads the download batch size from the registry and falls back to 2, writing 2 back when
        /// the value is missing or not a number.
        /// </summary>
        private static int getPopulateBatchSize()
        {
            // With the default of 2, each FillLocalTables2 call carries two tables.
            int batchSize = 2;

            object xyz;

            try
            {
                // A missing value makes xyz null, so ToString throws and the catch writes the
                // default.
                xyz = GetRegistryValue(BatchSize, true);
                batchSize = Convert.ToInt32(xyz.ToString());
            }
            catch
            {
                // The default is written back so the value can be edited in the registry later.
                SetRegistryValue(BatchSize, batchSize, true);
            }


            return batchSize;
        }

        /// <internal_function>
        /// <name>getDBExistsKey</name>
        /// <description>Checks the Mobile local database for completion on setup and creation for key located in DBExistsKey.</description>
        /// <returns>String of completion Integer or "0" if failure.</returns>
        /// </internal_function>
        private static string getDBExistsKey()
        {
            // Returns the saved completion stage, or "0" when the database file is missing or the
            // value is null. The value is read twice, once for the null check and once to return
            // it.
            if (mobileCEDB.DatabaseExists() && GetRegistryValue(DBExistsKey, false) != null)
            {
                return GetRegistryValue(DBExistsKey, false).ToString();
            }
            else
            {
                return "0";
            }
        }

        #endregion Database PopulationHelpers
        #region Registry Logic
        
        /// <summary>
        /// With root true, writes a string value under the LocalMachine key, encrypting the device
        /// ID first. With root false, the key is a column name of mobiledb_info and the value goes
        /// into every row of that table as text. Database write errors, such as a missing column,
        /// are swallowed.
        /// </summary>
        private static void SetRegistryValue(string key, object val, Boolean root)
        {
            if (root)
            {
                // Only the device ID is encrypted; the name and batch size are stored in plain
                // text.
                if (key.Equals(DeviceIDKey))
                {
                    tripleDES encKey = new tripleDES();
                    val = Convert.ToBase64String(encKey.Encrypt(val.ToString(), false));
                }

                RegistryKey root1 = MobileRegistryKey();

                // Values are always stored as strings, so numbers such as the batch size come back
                // as text.
                root1.SetValue(key, val, RegistryValueKind.String);
                
            }
            else
            {
                // Each write opens its own connection, so it does not disturb a connection a
                // caller holds.
                using (SqlCeConnection cn = new SqlCeConnection(mobileCEDB.GetConnectionString()))
                {
                    cn.Open();
                    // The column name is spliced in while the value is a parameter. For example
                    // DBExistsKey with 100 runs UPDATE mobiledb_info SET DatabaseCreated = @val
                    // with "100".
                    string sql = string.Format("UPDATE mobiledb_info SET {0} = @val", key);
                    using (SqlCeCommand objCommand = new SqlCeCommand(sql, cn))
                    {
                        // Every value is converted to a string before it is stored.
                        objCommand.Parameters.AddWithValue("@val", Convert.ToString(val));
                        try
                        {
                            // An UPDATE with no WHERE sets the column in every row; with an empty
                            // table nothing is written.
                            objCommand.ExecuteNonQuery();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// With root true, returns the registry string or null. With root false, returns the
        /// mobiledb_info column through ExecuteScalar: null for an empty table, DBNull for a NULL
        /// column.
        /// </summary>
        private static object GetRegistryValue(string key, Boolean root)
        {
            if (root)
            {
                RegistryKey root1 = MobileRegistryKey();
                // A missing key and a missing value both give null.
                if (root1 == null || root1.GetValue(key) == null)
                    return null;
                else
                    return (String)root1.GetValue(key);
            }
            else
            {
                object returnValue;
                using (SqlCeConnection cn = new SqlCeConnection(mobileCEDB.GetConnectionString()))
                {
                    cn.Open();

                    // Reads the column named by key from the table's first row.
                    string sql = string.Format("SELECT {0} FROM mobiledb_info", key);
                    using (SqlCeCommand cmd = new SqlCeCommand(sql, cn))
                    {
                        // A missing column throws here; unlike the write path, the read does not
                        // catch it.
                        returnValue = cmd.ExecuteScalar();
                    }
                    cn.Close();
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Opens or creates the LocalMachine key that holds the encrypted device ID, name and batch
        /// size. Without create it opens the key for writing and returns null when the key does not
        /// exist.
        /// </summary>
        private static RegistryKey MobileRegistryKey(Boolean create=false)
        {
            // The key sits under LocalMachine, so it is shared by every user of the machine.
            RegistryKey reg = Registry.LocalMachine;
            string subRegKeyPath = string.Format("SOFTWARE\\evteZa\\telviRo\\3.0");
            RegistryKey subreg;
            if (create)
            {
                // A new key gets an access rule giving the local SID full control.
                RegistrySecurity regsecurity = new RegistrySecurity();
                SecurityIdentifier securityidentifier = new SecurityIdentifier(WellKnownSidType.LocalSid, (SecurityIdentifier)null);
                regsecurity.AddAccessRule(new RegistryAccessRule(securityidentifier, RegistryRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
                // CreateSubKey also opens the key when it already exists.
                subreg = reg.CreateSubKey(subRegKeyPath, RegistryKeyPermissionCheck.Default, regsecurity);
            }
            else
            {
                // Opened for writing so SetRegistryValue can use the same call.
                subreg = reg.OpenSubKey(subRegKeyPath, true);
            }
            return subreg;
        }
        #endregion Registry Logic

        #region Logging    
        /// <summary>
        /// Logs the process's memory and CPU figures through LogError, only when the LogDebug
        /// setting is "1".
        /// </summary>
        public static void LogMemory(string prefix)
        {
            if ((ConfigurationManager.AppSettings["LogDebug"]) != null
                && ConfigurationManager.AppSettings["LogDebug"] == "1")
            {
                Process proc = Process.GetCurrentProcess();
                string s = prefix;

                // The Working Set (physical memory usage) of the associated process.
                s += string.Format("  physical memory usage: {0}", proc.WorkingSet64);

                // The base priority of the associated process.
                s += string.Format("  base priority: {0}", proc.BasePriority);

                // Gets or sets the overall priority category for the associated process.
                s += string.Format("  priority class: {0}", proc.PriorityClass);

                // Gets the user processor time for the associated process.
                s += string.Format("  user processor time: {0}", proc.UserProcessorTime);

                // Gets the privileged processor time for this process. 
                s += string.Format("  privileged processor time: {0}", proc.PrivilegedProcessorTime);

                // Gets the CPU time spent on the associated process.
                s += string.Format("  total processor time: {0}", proc.TotalProcessorTime);

                // Gets the number of bytes allocated by the associated process that cannot be written
                // to the virtual memory paging file.
                s += string.Format("  PagedSystemMemorySize64: {0}", proc.PagedSystemMemorySize64);

                // Gets the number of bytes allocated by the associated process that can be written to
                // the virtual memory paging file.
                s += string.Format("  PagedMemorySize64: {0}", proc.PagedMemorySize64);

                // Gets the number of bytes allocated by a process that cannot be shared with other
                // processes.				 
                s += string.Format("  PrivateMemorySize {0}", proc.PrivateMemorySize64);

                LogError(null, s);
            }
        }

        /// <summary>
        /// Appends the time, the exception text and the message to GeneralErrorLog.txt in the
        /// current directory, only when the LogDebug setting is "1".
        /// </summary>
        public static void LogError(Exception e, string addlMessage = "")
        {
            if ((ConfigurationManager.AppSettings["LogDebug"]) != null
                && ConfigurationManager.AppSettings["LogDebug"] == "1")
            {
                // The writer opens the file in append mode for each entry and closes it
                // afterwards.
                TextWriter t = new StreamWriter("GeneralErrorLog.txt", true);

                t.WriteLine(System.DateTime.Now);
                if (e != null)
                    t.WriteLine(e.ToString());

                if (!addlMessage.Equals(""))
                    t.WriteLine(addlMessage);

                t.WriteLine(Environment.NewLine);
                t.Close();

                t.Dispose();
            }
        }
        #endregion

        #region Filesystem I/O

        /// <summary>
        /// Creates the Capture, Template, print and Print folders under the application base
        /// directory. CreateDirectory does nothing when a folder already exists.
        /// </summary>
        private static void CreateBSILDirectory()
        {
            string baseFolder = AppDomain.CurrentDomain.BaseDirectory;

            //Create the directory
            string DirToCreate = Path.Combine(baseFolder, "Capture");

            if (!Directory.Exists(DirToCreate))
                Directory.CreateDirectory(DirToCreate);

            //and then create the template directory
            DirToCreate = Path.Combine(baseFolder, "Template");

            if (!Directory.Exists(DirToCreate))
                Directory.CreateDirectory(DirToCreate);

            //and the print directory, which the code names both print and Print
            Directory.CreateDirectory(Path.Combine(baseFolder, "print"));
            // Both spellings are created because callers use both; on a case-insensitive file
            // system they are the same folder.
            Directory.CreateDirectory(Path.Combine(baseFolder, "Print"));
        }
        /// <summary>
        /// Optionally grants Everyone modify access on one file, then grants it on the whole
        /// application folder tree. Any failure throws ComConfigurationException.
        /// </summary>
        private static void SetDirectoryPermissions(string dbpath = "")
        {
            string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                // An empty path skips the single-file grant; CreateDatabase passes one.
                if (!dbpath.Equals(""))
                {
                    // Add the FileSystemAccessRule to the security settings. 
                    SecurityIdentifier securityidentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                    FileSecurity fSecurity = File.GetAccessControl(dbpath);
                    fSecurity.AddAccessRule(new FileSystemAccessRule(securityidentifier, FileSystemRights.Modify, 
                                    InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
                    File.SetAccessControl(dbpath, fSecurity);
                }
                // Starts the recursive grant at the application base directory.
                DirectoryInfo subDir = new DirectoryInfo(baseFolder);
                SetModifyPermission(subDir);
            }
            catch (Exception ex)
            {
                throw new ComConfigurationException("Problem setting directory permissions. " + ex.ToString());
            }
        }

        /// <summary>
        /// Grants Everyone modify access on this folder, recursing into subfolders, and adds an
        /// explicit rule on every file except .dll and .exe files.
        /// </summary>
        private static void SetModifyPermission(DirectoryInfo subDir)
        {
            SecurityIdentifier securityidentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            DirectorySecurity dSecurity = subDir.GetAccessControl();
            // ObjectInherit passes the rule on to files created later in this folder.
            dSecurity.AddAccessRule(new FileSystemAccessRule(securityidentifier, FileSystemRights.Modify,
                            InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
            subDir.SetAccessControl(dSecurity);

            // Subfolders are handled before this folder's files.
            foreach (DirectoryInfo dir in subDir.GetDirectories())
            {
                SetModifyPermission(dir); 
            }

            foreach (FileInfo file in subDir.GetFiles())
            {
                // The extension check is case-sensitive, so ".DLL" and ".EXE" files also get the
                // rule.
                if (!file.Extension.Equals(".dll") && !file.Extension.Equals(".exe"))
                {
                    FileSecurity fSecurity = file.GetAccessControl();
                    fSecurity.AddAccessRule(new FileSystemAccessRule(securityidentifier, FileSystemRights.Modify, AccessControlType.Allow));
                    file.SetAccessControl(fSecurity);
                }
            }
        }

        /// <summary>
        /// Saves one downloaded reference document to refDocs\PARENT_ID\FILENAME. The Base64
        /// FILEINFO is decoded and written, and an empty FILEINFO writes nothing. A reply with no
        /// child nodes is ignored, and any other failure throws with the reply XML.
        /// </summary>
        private static void WriteLocalDocument(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(xml));
            string baseSelectStr = "//RESULTS/RESULT/";
            string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
            //Create the directory
            string fileName = "";
            // A reply with an empty root element means there is no document to write.
            if (doc.DocumentElement.HasChildNodes)
            {
                try
                {
                    fileName = doc.SelectSingleNode(baseSelectStr + "FILENAME").InnerText;
                    string refDocsFolder = Path.Combine(baseFolder, "refDocs");
                    // Each parent ID gets its own subfolder under refDocs.
                    string DirToCreate = Path.Combine(refDocsFolder, doc.SelectSingleNode(baseSelectStr + "PARENT_ID").InnerText);
                    string attachPath = Path.Combine(DirToCreate, fileName);

                    // Both the folder and the file must stay inside refDocs, so names such as
                    // "..\x" are refused.
                    if (!IsWithinFolder(refDocsFolder, DirToCreate) || !IsWithinFolder(refDocsFolder, attachPath))
                        throw new ArgumentException("Document path is outside of the refDocs folder.");

                    if (!Directory.Exists(DirToCreate))
                        Directory.CreateDirectory(DirToCreate);
                    //Write the file
                    string stringBlob = doc.SelectSingleNode(baseSelectStr + "FILEINFO").InnerText;
                    // Only a non-empty blob is decoded and written.
                    if (!stringBlob.Equals(""))
                    {
                        byte[] byteBlob = Convert.FromBase64String(stringBlob);

                        WriteToDisk(attachPath, byteBlob);
                    }

                }
                catch (Exception ex)
                {
                    LogError(ex, "");
                    throw new ComConfigurationException("Problem writing " + fileName + " to: " + baseFolder + "." + xml);
                }

            }
        }

        /// <summary>
        /// Checks that path resolves to folder itself or something under it, ignoring case and
        /// trailing separators. With root base\refDocs, base\refDocs\12\a passes, base\x fails, and
        /// base\refDocsX\a fails because a separator must follow the root.
        /// </summary>
        private static Boolean IsWithinFolder(string folder, string path)
        {
            // GetFullPath resolves ".." segments, so relative tricks are compared after they are
            // resolved.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // Requiring the separator after the root stops a sibling folder that shares the prefix
            // from matching.
            return full.Equals(root, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks for a folder under the application base directory, not the current directory.
        /// </summary>
        private static Boolean DirectoryExists(string folder)
        {
            string folderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            
            if (Directory.Exists(folderPath))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Checks for a file in a folder under the application base directory; an empty folder
        /// means the base directory itself.
        /// </summary>
        private static Boolean FileExists(string folder, string filename)
        {
            string folderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            
            if (File.Exists(Path.Combine(folderPath, filename)))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Writes an object as XML to a file under the base directory. Any error is swallowed and
        /// the stream is closed in finally.
        /// </summary>
        private static void SerializeObjectToFile<T>(T template, string folder, string fileName)
        {
            string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
            string completePath = Path.Combine(baseFolder, folder);
            completePath = Path.Combine(completePath, fileName);
            FileStream myFileStream = null;
            try
            {
                XmlSerializer sr = new XmlSerializer(typeof(T));
                // FileMode.Create replaces an existing file.
                myFileStream = new FileStream(completePath, FileMode.Create, FileAccess.Write);
                sr.Serialize(myFileStream, template);
            }
            catch { }
            finally
            {
                if (myFileStream != null)
                    myFileStream.Close();
            }
        }

        /// <summary>
        /// Writes text content to a file in a folder under the base directory. Empty content writes
        /// nothing, and a file name that would leave the folder is refused. Errors throw
        /// ComConfigurationException with the path and the content.
        /// </summary>
        private static void WriteLocalTextDocument(string xml, string folder, string filename)
        {

            string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
            string completePath = Path.Combine(baseFolder, folder);

            try
            {
                // Empty content is skipped, so an empty stylesheet or template leaves any existing
                // file as it was.
                if (!xml.Equals(""))
                {
                    // Encoded with the system's default code page, not UTF-8.
                    byte[] byteBlob = System.Text.Encoding.Default.GetBytes(xml);
                    string targetFolder = completePath;
                    completePath = Path.Combine(completePath, filename);
                    // The check runs after combining, so a NAME value holding ".." cannot place
                    // the file outside the folder.
                    if (!IsWithinFolder(targetFolder, completePath))
                        throw new ArgumentException("Document path is outside of its folder.");
                    WriteToDisk(completePath, byteBlob);
                }

            }
            catch (Exception ex) {
                LogError(ex, "");
                throw new ComConfigurationException("Problem writing " + filename + " to: " + completePath + "." + xml); }
        }

        /// <summary>
        /// Replaces the file at path with the given bytes. A missing parent folder makes
        /// File.Create throw.
        /// </summary>
        public static void WriteToDisk(string path, byte[] bytes)
        {
            // The old file is deleted first, so a shorter new file leaves no old bytes behind.
            if (File.Exists(path))
                File.Delete(path);

            using (FileStream fs = File.Create(path))
            {
                using (BinaryWriter bw = new BinaryWriter(fs))
                {
                    bw.Write(bytes);
                }
            }
        }

        /// <summary>
        /// Downloads reference documents through the shared client: all of them when parentID is 0,
        /// with progress spread over 5 points, or only one entry's when it is positive. Any
        /// failure, including a reply without tables, is swallowed, so setup goes on without
        /// documents.
        /// </summary>
        private static void DownloadDocuments(int parentID = 0)
        {
            GenericReturnType gReturn = new GenericReturnType();
            string deviceID = GetDevice();
            try
            {

                // A positive parent ID comes from a TB_PDADOCVIEWER update and fetches only that
                // entry's documents.
                if (parentID > 0)
                    gReturn = mobileServer.GetDocumentListByParent(mobileCEDB.GetServiceID(), deviceID, parentID);
                else
                    gReturn = mobileServer.GetDocumentList(mobileCEDB.GetServiceID(), deviceID);

                if (gReturn.StatusCode != 0)
                {
                    throw new ComConfigurationException(gReturn.StatusMessage);
                }
                DataSet dsDocuments = GetDataSetFromXML(gReturn.ReturnData);
                // The 5 points are shared across the list; 10 documents give 0.5 each.
                double progressIncrement = (5D / dsDocuments.Tables[0].Rows.Count);

                foreach (DataRow dr in dsDocuments.Tables[0].Rows)
                {
                    // Progress is reported only for the full download during setup.
                    if (parentID == 0)
                    {
                        string docName = dr[1].ToString();
                        DBCreationProgress = DBCreationProgress + progressIncrement;
                        ConfigDownloadProgress(Convert.ToInt32(DBCreationProgress), "Loading Document: " + docName);
                    }
                    // Column 0 of each list row is the document ID; column 1 is the name shown in
                    // the progress message.
                    GenericReturnType gReturnDocument = mobileServer.GetDocumentData(Convert.ToInt32(dr[0].ToString()), deviceID, mobileCEDB.GetServiceID());

                    WriteLocalDocument(gReturnDocument.ReturnData);
                }

            }
            catch (Exception)
            {
                //no documents available for this administration/installation
            }

        }

        /// <summary>
        /// Writes every TB_XSL row to print\NAME, then writes complete.xsl, the marker
        /// VerifyDocuments looks for.
        /// </summary>
        private static void WritePrintDocuments()
        {
            using (SqlCeConnection cn = new SqlCeConnection(mobileCEDB.GetConnectionString()))
            {
                cn.Open();
                using (SqlCeCommand objCommand = new SqlCeCommand("SELECT * FROM TB_XSL", cn))
                {
                    DataTable dtXsl = new DataTable();
                    SqlCeDataAdapter cda = new SqlCeDataAdapter(objCommand);
                    // The adapter opens no connection of its own here, because the command's
                    // connection is already open.
                    cda.Fill(dtXsl);

                    foreach (DataRow dtRow in dtXsl.Rows)
                    {

                        string xslFile = dtRow["NAME"].ToString();


                        WriteLocalTextDocument(dtRow["CONTENTS"].ToString(),
                                                    "print",
                                                    xslFile);
                    }
                }

                //Write marker file so the program knows whether it should redownload
                WriteLocalTextDocument("<XML>DO NOT DELETE</XML>",
                                            "print",
                                            "complete.xsl");
                // The marker is written after the stylesheets, so its presence means every
                // stylesheet was written.
                cn.Close();
            }
        }

        /// <summary>
        /// Writes every TB_MDC_TEMPLATES row to Template\NAME.xml, then writes the
        /// templatecomplete.xsl marker in the base folder.
        /// </summary>
        private static void WriteTemplates()
        {
            using (SqlCeConnection cn = new SqlCeConnection(mobileCEDB.GetConnectionString()))
            {
                cn.Open();
                using (SqlCeCommand objCommand = new SqlCeCommand("SELECT * FROM TB_MDC_TEMPLATES", cn))
                {
                    DataTable dtXsl = new DataTable();
                    SqlCeDataAdapter cda = new SqlCeDataAdapter(objCommand);
                    cda.Fill(dtXsl);

                    //file name will be direct.
                    foreach (DataRow dtRow in dtXsl.Rows)
                    {

                        string xmlFile = dtRow["NAME"].ToString() + ".xml";


                        WriteLocalTextDocument(dtRow["CONTENTS"].ToString(),
                                                    "Template",
                                                    xmlFile);
                    }
                }

                //Write marker file so the program knows whether it should redownload
                WriteLocalTextDocument("<XML>DO NOT DELETE</XML>",
                                            "",
                                            "templatecomplete.xsl");
                cn.Close();
            }
        }
        #endregion Filesystem I/O

        #region Database DDL/DML
        /// <internal_function>
        /// <name>FinalizeLocalDB</name>
        /// <description>Gets the final DDL statements from the server and applies them to the local database, then marks setup complete.</description>
        /// <returns>Does not return data.  Throws an exception on error condition.</returns>
        /// </internal_function>
        private static void FinalizeLocalDB()
        {
            GenericReturnType gReturn = new GenericReturnType();

            string strDevice = GetDevice();
            try
            {
                // Uses the shared client still open from ContinueConfigDownload; the reply holds
                // the final DDL statements.
                gReturn = mobileServer.FinalizeLocalDatabase(strDevice);

                // Thrown inside the try and rewrapped below as ComCommunicationsException.
                if (gReturn.StatusCode != 0)
                {
                    throw new ComConfigurationException(gReturn.StatusMessage);
                }

            }
            catch (FaultException fEx)
            {

                throw new ComCommunicationsException("Problem getting constraints. Possibly increase allowable data size in config file." + fEx.Message);
            }
            catch (Exception ex)
            {
                throw new ComCommunicationsException(ex.Message);
            }

            try
            {
                XmlDocument docschema = new XmlDocument();
                // The root element's children each carry a DDL element, applied in order on one
                // connection.
                docschema.Load(new StringReader(gReturn.ReturnData));
                XmlNodeList schemaList = docschema.DocumentElement.ChildNodes;
                using (SqlCeConnection cn = new SqlCeConnection(mobileCEDB.GetConnectionString()))
                {
                    cn.Open();
                    foreach (XmlNode alterNode in schemaList)
                    {
                        // Unlike LoadDBSchema, a failing statement here aborts the finalize step.
                        string colStatement = alterNode["DDL"].InnerXml;
                        ProcessDBStatement(cn, colStatement);
                    }
                    cn.Close();
                }
                // 100 is reported only after every DDL statement has been applied.
                ConfigDownloadProgress(100, "Complete");
                // Marks setup complete; DatabaseComplete checks for exactly "100".
                SetRegistryValue(DBExistsKey, 100, false);
                // Writing the "false" sentinel keeps ContinueConfigDownload from downloading
                // again.
                SetRegistryValue(DBProgressKey, "false", false);
                SetRegistryValue(PercentComplete, 0, false);
                // The static progress goes back to 0 for the next setup in this process.
                DBCreationProgress = 0;
            }
            catch (Exception ex2)
            {
                // Failures while applying the DDL or saving the markers are reported with the
                // "Finalize DB" prefix.
                throw new ComAuthenticationException("Finalize DB: " + ex2.Message);
            }
        }
        /// <internal_function>
        /// <name>LoadSchema</name>
        /// <description>Loads XML containing schema standard SQL (manipulated to acceptable SQL Server Mobile process).</description>
        /// <param name="strDatabaseSchema">XML containing DDL statements to apply to tables on local db.</param>
        /// <returns>Does not return data.</returns>
        /// </internal_function>
        private static void LoadDBSchema(string strDatabaseSchema)
        {

            //Mobile Manipulation happens on the server side.
            XmlDocument docschema = new XmlDocument();
            // The whole schema XML is logged when the LogUpdate setting is "1".
            LogUpdate("strDatabaseScema " + strDatabaseSchema);
            try
            {
                // A parse failure is swallowed here.
                docschema.Load(new StringReader(strDatabaseSchema));
            }
            catch { }
            if (docschema != null)
            {
                XmlNodeList schemaList = docschema.DocumentElement.ChildNodes;
                string sId = "";
                using (SqlCeConnection cn = new SqlCeConnection(mobileCEDB.GetConnectionString()))
               {
                    cn.Open();
                    foreach (XmlNode alterNode in schemaList)
                    {
                        string sDDL = "";
                        try
                        {
                            // Each child must have DDL and ID elements; a node without them fails,
                            // is logged and skipped.
                            sDDL = alterNode["DDL"].InnerXml;
                            sId = alterNode["ID"].InnerXml;
                            LogUpdate(string.Format("Attempting {0}:{1}",sId,sDDL));
                            ProcessDBStatement(cn, sDDL);
                            // The script ID is saved after each success, so the next
                            // StartConfigurationUpdates asks only for later scripts.
                            if (!sId.Equals(""))
                                SetRegistryValue(ScriptUpdateKey, sId, false);
                        }
                        catch (Exception eX)
                        {
                            //falure is most likely that the script was already run and exists.
                            LogUpdate("LoadDBSchema Error with DDL: " + sDDL + " " + eX.Message);
                        }
                    }
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Runs a script made of batches separated by a line break and GO, one statement at a time
        /// on the given connection. Errors saying a table already exists or a column is listed
        /// twice are skipped, so scripts can be run again; any other error stops the script with
        /// the failing statement.
        /// </summary>
        private static void ProcessDBStatement(SqlCeConnection objConn, string ddlStatement)
        {
            string returnSQL = "";

            // Get statements to execute against local Mobile SDF.  Process them one by one.
            // separator is CR/LF + GO

            string[] ddlArray = ddlStatement.Split(new string[] { m_strCommandSeparator },
                StringSplitOptions.RemoveEmptyEntries);
            using (SqlCeCommand objCommand = new SqlCeCommand())
            {
                objCommand.Connection = objConn;
                foreach (string strStatement in ddlArray)
                {
                    // Splitting on "\r\nGO" turns "CREATE A\r\nGO\r\nCREATE B" into "CREATE A" and
                    // "\r\nCREATE B", and trimming removes the leftover line break.
                    string dStatement = strStatement.Trim();
                    if (!string.IsNullOrEmpty(dStatement))
                    {
                        returnSQL = dStatement;
                        objCommand.CommandText = dStatement;
                        try
                        {
                            objCommand.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            // Errors are recognised by their message text; any other failure
                            // throws with the statement that caused it.
                            if (ex.Message.Contains("table already exists"))
                            {
                                //SKIP - this is okay and means no code update was applied and we are starting/
                                //had a break in connectivity or something.
                            }
                            else if (ex.Message.Contains("A column ID occurred more than once in the specification"))
                            {
                                //SKIP - just to suppress error.
                            }
                            else
                                throw new ComConfigurationException("Problem with Database Scripting. " + returnSQL + ". " + ex.ToString());
                        }
                    }
                }
            }
        }
        #endregion Database DDL/DML

    }
}
