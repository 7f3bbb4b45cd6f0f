#region References

using System;
using System.Data;
using meldaRel;
using System.Windows;
using telviRo.Application;
using System.IO;
using telviRo.Framework;
using telviRo.Application.ViewModels;
using telviRo.Validations;
using System.Xml;

#endregion

namespace telviRo.Wrappers
{
    /// <summary>
    /// Defines the <see cref="Communications" />
    /// </summary>
    public class Communications
    {
        #region Fields

        /// <summary>
        /// Defines the isEmsConnectionAvailable
        /// </summary>
        private bool isEmsConnectionAvailable;

        /// <summary>
        /// Defines the communication
        /// </summary>
        private static Communications communication = null;

        /// <summary>
        /// Defines the connectionException
        /// </summary>
        private Exception connectionException = null;

        /// <summary>
        /// The flag is set during upload, print and XML export, and cleared in their finally
        /// blocks.
        /// </summary>
        private bool isChartUploading = false;

        /// <summary>
        /// The value -1 means no PRID has been received from the server yet.
        /// </summary>
        private int newPrid = -1;

        #endregion

        #region Events

        /// <summary>
        /// Defines the ConfigDownloadProgressEvent
        /// </summary>
        internal event ConfigDownloadProgressEventHandler ConfigDownloadProgressEvent;

        internal event ChartUploadProgressEventHandler ChartUploadProgressEvent;

        internal event UpdatedCADDataEventHandler UpdatedCadData;

        internal event UploadStatusEventHandler ChartUploadStatusEvent;

        #region Notificationss

        public event EventHandler UpdateStarted;

        public event EventHandler UpdateFinished;

        internal event CADLostEventHandler CommunicationCADLost;

        public event EventHandler CommunicationCADOpen;

        [CLSCompliant(false)]
        public event meldaRel.Communications.newEMSChartIDHandler NewEmsChartIdEvent;

        /// <summary>
        /// Defines the EmsConnectionOpened
        /// </summary>
        public event EventHandler EmsConnectionOpened;

        /// <summary>
        /// Defines the EmsConnectionLost
        /// </summary>
        public event EventHandler EmsConnectionLost;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether IsEmsConnectionAlive
        /// </summary>
        public bool IsEmsConnectionAlive
        {
            // The flag changes only through the commOpened and commLost handlers, never through a
            // direct result from Open.
            get { return isEmsConnectionAvailable; }
        }

        /// <summary>
        /// Gets or sets the CurrentServiceId
        /// </summary>
        public int? CurrentServiceId
        {
            get { return meldaRel.Communications.CurrentServiceID; }
            set
            {
                // A null service id is stored as 0, because SafeConvert returns default(int) for
                // null.
                meldaRel.Communications.CurrentServiceID = value.SafeConvert<int>();
            }
        }

        /// <summary>
        /// Gets or sets the CurrentUserId
        /// </summary>
        public int CurrentUserId
        {
            get { return meldaRel.Communications.CurrentUserID; }
            set
            {
                meldaRel.Communications.CurrentUserID = value;
            }
        }

        public bool IsChartUploading
        {
            get { return isChartUploading; }
            set { isChartUploading = value; }
        }

        /// <summary>
        /// Gets or sets the NewCPRID - Company Prid
        /// </summary>
        public int NewPrid
        {
            get { return newPrid; }
            set { newPrid = value; }
        }

        /// <summary>
        /// Gets or sets the ConnectionException
        /// </summary>
        public Exception ConnectionException
        {
            get { return connectionException; }
            set { connectionException = value; }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="Communications"/> class from being created.
        /// </summary>
        private Communications()
        {
            // These handlers attach to static events once, when the single instance is created, so
            // each server event is forwarded exactly once.
            meldaRel.Communications.ConfigDownloadProgress += Communications_ConfigDownloadProgress;
            meldaRel.Communications.ChartUploadProgress += Communications_ChartUploadProgress;
            meldaRel.Communications.updateStarted += Communications_updateStarted;
            meldaRel.Communications.updateFinished += Communications_updateFinished;
            meldaRel.Communications.updatedCADData += Communications_UpdatedCADData;
            meldaRel.Communications.commCADLost += Communications_commCADLost;
          
            meldaRel.Communications.commCADOpen += Communications_commCADOpen;
            meldaRel.Communications.newEMSChartPRID += NewEMSChartPRID;
            meldaRel.Communications.commOpened += Communications_commOpened;
            meldaRel.Communications.commLost += Communications_commLost;
        }

        private void Communications_ChartUploadProgress(int status, string message)
        {
            if (ChartUploadProgressEvent != null)
            {
                ChartUploadProgressEvent(status, message);
            }
        }

        private void Communications_commCADLost(CADEventArgs e)
        {
            if (CommunicationCADLost != null)
            {
                CommunicationCADLost(e);
            }
        }

        private void Communications_commCADOpen(object sender, EventArgs e)
        {
            if (CommunicationCADOpen != null)
            {
                CommunicationCADOpen(sender, e);
            }
        }

        private void Communications_UpdatedCADData(DataTable CADData)
        {
            if (UpdatedCadData != null)
            {
                UpdatedCadData(CADData);
            }
        }

        private void Communications_updateFinished(object sender, EventArgs e)
        {
            if (UpdateFinished != null)
            {
                UpdateFinished(sender, e);
            }
        }

        private void Communications_updateStarted(object sender, EventArgs e)
        {
            if (UpdateStarted != null)
            {
                UpdateStarted(sender, e);
            }
        }

        /// <summary>
        /// Gets the GetInstanceOfEmsCommunication
        /// </summary>
        public static Communications GetInstanceOfEmsCommunication
        {
            get
            {
                // This lazy singleton has no lock, so two threads that arrive first together could
                // each create an instance and double-subscribe the static events.
                if (communication == null)
                    communication = new Communications();
                return communication;
            }
        }

        /// <summary>
        /// The CADAccessAllowed
        /// </summary>
        /// <param name="databaseFilePath">The databaseFilePath<see cref="string"/></param>
        /// <param name="userId">The userId<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool CADAccessAllowed(string databaseFilePath, int userId)
        {
            return meldaRel.Communications.CADAccessAllowed(databaseFilePath, userId);
        }

        /// <summary>
        /// The Communications_ConfigDownloadProgress
        /// </summary>
        /// <param name="status">The status<see cref="int"/></param>
        /// <param name="message">The message<see cref="string"/></param>
        private void Communications_ConfigDownloadProgress(int status, string message)
        {
            if (ConfigDownloadProgressEvent != null)
            {
                ConfigDownloadProgressEvent(status, message);
            }
        }

        /// <summary>
        /// The StartConfigurationUpdates
        /// </summary>
        /// <param name="databaseFilePath">The databaseFilePath<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool StartConfigurationUpdates(string databaseFilePath)
        {
            try
            {
                return meldaRel.Communications.StartConfigurationUpdates(databaseFilePath);
            }
            catch (Exception ex)
            {
                // Failures are logged and reported as false instead of thrown.
                new FileLogger().LogCommunicationError(ex);
                return false;
            }
        }

        public bool ContinueConfigDownload(string databaseFilePath)
        {
            return meldaRel.Communications.ContinueConfigDownload(databaseFilePath);
        }

        /// <summary>
        /// The OpenConnection
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool OpenConnection()
        {
            if (!isEmsConnectionAvailable)
            {
                try
                {
                    // Success is not read from Open; the return value below depends on whether
                    // commOpened has already fired by the time this call returns.
                    meldaRel.Communications.Open();
                }
                catch (Exception ex)
                {
                    // The exception is kept so callers can show why the connection failed.
                    connectionException = ex;
                    new FileLogger().LogCommunicationError(ex);
                }
            }

            return isEmsConnectionAvailable;
        }

        /// <summary>
        /// The Communications_commLost
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void Communications_commLost(object sender, EventArgs e)
        {
            isEmsConnectionAvailable = false;

            if (EmsConnectionLost != null)
                EmsConnectionLost(sender, e);
        }

        /// <summary>
        /// The Communications_commOpened
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void Communications_commOpened(object sender, EventArgs e)
        {
            isEmsConnectionAvailable = true;

            if (EmsConnectionOpened != null)
                EmsConnectionOpened(sender, e);
        }

        /// <summary>
        /// The DatabaseExists
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool DatabaseExists()
        {
            return File.Exists(FenveVoContext.Current.CurrentDatabaseName);
        }

        /// <summary>
        /// The CreateDatabase
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool CreateDatabase()
        {
            return meldaRel.Communications.CreateDatabase();
        }

        /// <summary>
        /// The VerifyUserAccount
        /// </summary>
        /// <param name="userName">The userName<see cref="string"/></param>
        /// <param name="password">The password<see cref="string"/></param>
        /// <returns>The <see cref="DataTable"/></returns>
        public DataTable VerifyUserAccount(string userName, string password)
        {
            return meldaRel.Communications.VerifyUserAccount(userName, password);
        }

        /// <summary>
        /// The GetCensusTract
        /// </summary>
        /// <param name="address1">The address1<see cref="string"/></param>
        /// <param name="address2">The address2<see cref="string"/></param>
        /// <param name="city">The city<see cref="string"/></param>
        /// <param name="state">The state<see cref="string"/></param>
        /// <param name="zip">The zip<see cref="string"/></param>
        /// <returns>The <see cref="string"/></returns>
        public static string GetCensusTract(string address1, string address2, string city, string state, string zip)
        {
            return meldaRel.Communications.GetCensusTract(address1, address2, city, state, zip);
        }

        public void UploadChart(int prid, string databaseFilePath)
        {
            try
            {
                // The status event and flag are raised before the blocking upload, so the UI can
                // show progress while it runs.
                isChartUploading = true;
                if (ChartUploadStatusEvent != null)
                {
                    ChartUploadStatusEvent(true);
                }

                // Convert.ToUInt64 throws OverflowException for a negative prid, which reaches the
                // catch block and is rethrown.
                meldaRel.Communications.UploadChart(Convert.ToUInt64(prid), databaseFilePath);
            }
            catch (Exception ex)
            {
                // The one-second pause runs before the failure is logged, and the finally block
                // pauses again, so a failed upload waits two seconds before the caller sees the
                // exception.
                System.Threading.Thread.Sleep(1000);
                new FileLogger().LogCommunicationError(ex);

                throw;
            }
            finally
            {
                // The final status event is held back for one second on every path.
                System.Threading.Thread.Sleep(1000);
                if (ChartUploadStatusEvent != null)
                {
                    ChartUploadStatusEvent(false);
                }
                isChartUploading = false;

                // This is written through the application error log on every path, including
                // failures, so a logged entry does not prove the chart was uploaded.
                new FileLogger().LogApplicationError(new System.Exception("Chart # " + prid + " has been uploaded."));
            }
        }
  
        private void NewEMSChartPRID(int prid)
        {
            // The latest PRID is kept in NewPrid before subscribers are told about it.
            NewPrid = prid;

            if (NewEmsChartIdEvent != null)
                NewEmsChartIdEvent(prid);
        }

        public int SubmitSupportTicket(DataTable dtSupportInfo, byte[] appErrorLog, byte[] commErrorLog)
        {
            return meldaRel.Communications.SubmitSupportTicket(dtSupportInfo, appErrorLog, commErrorLog);
        }

        /// <summary>
        /// The RegisterDevice
        /// </summary>
        /// <param name="deviceName">The deviceName<see cref="string"/></param>
        /// <param name="exception">The exception<see cref="Exception"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool RegisterDevice(string deviceName, ref Exception exception)
        {
            // The exception argument is cleared first, so callers can check it for null after a
            // successful call.
            exception = null;
            try
            {
                return meldaRel.Communications.RegisterDevice(deviceName);
            }
            catch (Exception Ex)
            {
                new FileLogger().LogCommunicationError(Ex);
                exception = Ex;
                return false;
            }
        }

        /// <summary>
        /// The RegisterDevice
        /// </summary>
        /// <param name="deviceName">The deviceName<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool RegisterDevice(string deviceName, string deviceId)
        {
            return meldaRel.Communications.RegisterDevice(deviceName, deviceId);
        }
        /// <summary>
        /// The LookupPatientName
        /// </summary>
        /// <param name="lname">The lname<see cref="string"/></param>
        /// <param name="fname">The fname<see cref="string"/></param>
        /// <param name="dob">The dob<see cref="DateTime"/></param>
        /// <returns>The <see cref="DataTable"/></returns>
        public DataTable LookupPatientName(string lname, string fname, DateTime dob)
        {
            return meldaRel.Communications.LookupPatientName(lname, fname, dob);
        }

        /// <summary>
        /// The LookupPatientName
        /// </summary>
        /// <param name="lname">The lname<see cref="string"/></param>
        /// <param name="fname">The fname<see cref="string"/></param>
        /// <returns>The <see cref="DataTable"/></returns>
        public DataTable LookupPatientName(string lname, string fname)
        {
            return meldaRel.Communications.LookupPatientName(lname, fname);
        }

        /// <summary>
        /// The LookupPatientName
        /// </summary>
        /// <param name="lname">The lname<see cref="string"/></param>
        /// <returns>The <see cref="DataTable"/></returns>
        public DataTable LookupPatientName(string lname)
        {
            return meldaRel.Communications.LookupPatientName(lname);
        }

        /// <summary>
        /// The LookupPatientSSN
        /// </summary>
        /// <param name="ssn">The ssn<see cref="string"/></param>
        /// <param name="lname">The lname<see cref="string"/></param>
        /// <param name="fname">The fname<see cref="string"/></param>
        /// <param name="dob">The dob<see cref="DateTime"/></param>
        /// <returns>The <see cref="DataTable"/></returns>
        public DataTable LookupPatientSSN(string ssn, string lname, string fname, DateTime dob)
        {
            return meldaRel.Communications.LookupPatientSSN(ssn, lname, fname, dob);
        }

        /// <summary>
        /// The LookupPatientSSN
        /// </summary>
        /// <param name="ssn">The ssn<see cref="string"/></param>
        /// <param name="lname">The lname<see cref="string"/></param>
        /// <param name="fname">The fname<see cref="string"/></param>
        /// <returns>The <see cref="DataTable"/></returns>
        public DataTable LookupPatientSSN(string ssn, string lname, string fname)
        {
            return meldaRel.Communications.LookupPatientSSN(ssn, lname, fname);
        }

        /// <summary>
        /// The LookupPatientSSN
        /// </summary>
        /// <param name="ssn">The ssn<see cref="string"/></param>
        /// <returns>The <see cref="DataTable"/></returns>
        public DataTable LookupPatientSSN(string ssn)
        {
            return meldaRel.Communications.LookupPatientSSN(ssn);
        }

        /// <summary>
        /// The ImportPatient
        /// </summary>
        /// <param name="ptid">The ptid<see cref="int"/></param>
        /// <param name="prid">The prid<see cref="int"/></param>
        /// <param name="databasePath">The databasePath<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool ImportPatient(int ptid, int prid, string databasePath)
        {
            return meldaRel.Communications.ImportPatient(ptid, prid, databasePath);
        }

        /// <summary>
        /// The GetPatientInfo
        /// </summary>
        /// <param name="ptid">The ptid<see cref="int"/></param>
        /// <returns>The <see cref="DataSet"/></returns>
        public DataSet GetPatientInfo(int ptid)
        {
            return meldaRel.Communications.GetPatientInfo(ptid);
        }

        public void RefreshCAD()
        {            
            meldaRel.Communications.refreshCAD();
        }


        /// <summary>
        /// Print the chart(.pdf) file to a specific port.
        /// </summary>
        /// <param name="prid">The prid<see cref="int"/></param>
        /// <returns>The <see cref="string"/></returns>
        public string PrintChart(int prid, int serviceId, string dbPath)
        {
            string result = string.Empty;
            try
            {
                // Unlike UploadChart, the status event fires here before the flag is set.
                if (ChartUploadStatusEvent != null)
                {
                    ChartUploadStatusEvent(true);
                }
                isChartUploading = true;

                // A negative prid throws OverflowException during the conversion; it is logged and
                // rethrown.
                result = meldaRel.Communications.PrintChart(Convert.ToUInt64(prid), dbPath);
            }
            catch (Exception ex)
            {
                new FileLogger().LogCommunicationError(ex);
                throw;
            }
            finally
            {
                System.Threading.Thread.Sleep(1000);
                if (ChartUploadStatusEvent != null)
                {
                    ChartUploadStatusEvent(false);
                }
                isChartUploading = false;
            }

            return result;
        }

        public XmlDocument GetXmlDocument(int prid, string dbPath)
        {
            try
            {
                return meldaRel.Communications.GetXMLDocument(Convert.ToUInt64(prid), dbPath);
            }
            catch (Exception ex)
            {
                new FileLogger().LogCommunicationError(ex);
                throw;
            }
            finally
            {
                // The status event is sent as false and the flag is cleared even though this
                // method never set them to true, so it also ends any upload or print status
                // already shown.
                System.Threading.Thread.Sleep(1000);
                if (ChartUploadStatusEvent != null)
                {
                    ChartUploadStatusEvent(false);
                }
                isChartUploading = false;                
            }
        }
        public bool IsDataBaseComplete(string dbPath)
        {
            try
            {
                return meldaRel.Communications.DatabaseComplete(dbPath);
            }
            catch (Exception ex)
            {
                new FileLogger().LogCommunicationError(ex);
                // Errors are logged and rethrown, unlike StartConfigurationUpdates, which swallows
                // them.
                throw;
            }
        }
        public bool IsPartialUploadAllowed(string strCEDatabaseFilePath, int userID)
        {
            try
            {
                return meldaRel.Communications.PartialUploadAllowed(strCEDatabaseFilePath, userID);
            }
            catch (Exception ex)
            {
                new FileLogger().LogCommunicationError(ex);
                throw;
            }
        }
        #endregion

        internal delegate void ConfigDownloadProgressEventHandler(int status, string message);

        internal delegate void UpdatedCADDataEventHandler(DataTable CADData);

        internal delegate void ChartUploadProgressEventHandler(int status, string message);

        /// <summary>
        /// A value of true means an upload or print has started, and false means it has finished.
        /// </summary>
        internal delegate void UploadStatusEventHandler(bool isUploadStarted);

        internal delegate void CADLostEventHandler(EventArgs e);
    }

}
