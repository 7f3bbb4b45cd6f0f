/*
 * Exposes a single lazily created wrapper around a MonitorImport importer and relays the
 * importer's progress callbacks to the application as public events. The constructor reads the
 * configured import type from FenveVoContext.Current. For types 1 to 3 it builds the importer with
 * the configured data set and the application's configuration file path. It then subscribes the
 * eight private handlers, and each of them re-raises the matching public event. A caller starts
 * listening for one record id with ListenForImport and can stop it with StopListeningForImport.
 * The case, event, report and binary getters and ImportComplete pass straight through to the
 * shared importer.
 */
using evteZaEKGInterface;
using telviRo.Application;
using telviRo.Application.ViewModels;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlServerCe;


namespace telviRo.Wrappers
{
    public class EKGMonitorImport
    {
        #region Events

        public delegate void DownloadingCaseCompleteEventHandler();
        public delegate void DownloadingCaseEventHandler();
        public delegate void DownloadingCaseProgressEventHandler(int percent);
        public delegate void ImportDetectedEventHandler();
        public delegate void ImportingCaseCompleteEventHandler();
        public delegate void ImportingCaseEventHandler();
        public delegate void ImportingCaseProgressEventHandler(int percent);
        public delegate void NeedToConfirmImportEventHandler();
        public delegate void NeedToSelectCaseEventHandler();
        public delegate void ProcessingCaseCompleteEventHandler();
        public delegate void ProcessingCaseEventHandler();
        public delegate void ProcessingCaseProgressEventHandler(int percent);
        public event ImportDetectedEventHandler ImportDetected;
        public event NeedToSelectCaseEventHandler NeedToSelectCase;
        public event DownloadingCaseEventHandler DownloadingCase;
        public event DownloadingCaseProgressEventHandler DownloadingCaseProgress;
        public event DownloadingCaseCompleteEventHandler DownloadingCaseComplete;
        public event ProcessingCaseEventHandler ProcessingCase;
        public event ProcessingCaseProgressEventHandler ProcessingCaseProgress;
        public event ProcessingCaseCompleteEventHandler ProcessingCaseComplete;

        #endregion

        #region Fields

        /// <summary>
        /// The single instance; it is created on the first read of Current and reused after that.
        /// </summary>
        private static EKGMonitorImport current;

        /// <summary>
        /// Stays null when the import type is not 1, 2 or 3, and IsEKGMonitorReadyToUse reports
        /// exactly whether it was set.
        /// </summary>
        private static MonitorImport ekgMonitorImport;

        #endregion Fields

        #region Constructors

        private EKGMonitorImport()
        {
            // This starting value only matters once monitorSupported turns true, and each branch
            // that sets that flag also assigns its own monitor type.
            MonitorImport.MonitorType monitorType = MonitorImport.MonitorType.Carrie;
            bool monitorSupported = false;

            // Type 1 maps to Carrie, 2 to Lifepak12 and 3 to ZOLL; any other value, for example 0,
            // leaves monitorSupported false, so no importer is built and no events are wired.
            if (FenveVoContext.Current.EkgImportType == 1)
            {
                monitorType = MonitorImport.MonitorType.Carrie;
                monitorSupported = true;
            }
            else if (FenveVoContext.Current.EkgImportType == 2)
            {
                monitorType = MonitorImport.MonitorType.Lifepak12;
                monitorSupported = true;
            }
            else if (FenveVoContext.Current.EkgImportType == 3)
            {
                monitorType = MonitorImport.MonitorType.ZOLL;
                monitorSupported = true;
            }

            // Create Import object to Create events
            if (monitorSupported)
            {                
                // The running application's configuration file path is passed to the importer
                // together with the configured data set.
                string path = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;                
                ekgMonitorImport = new MonitorImport(monitorType, FenveVoContext.Current.EkgImportDataSet, path);                
                // Each importer callback goes to a private handler below, which forwards it to the
                // public event of the same meaning.
                ekgMonitorImport.importDetected += new MonitorImport.importDetectedEventHandler(ekgMonitorImport_importDetected);
                ekgMonitorImport.needToSelectCase += new MonitorImport.needToSelectCaseEventHandler(ekgMonitorImport_needToSelectCase);
                ekgMonitorImport.downloadingCase += new MonitorImport.downloadingCaseEventHandler(ekgMonitorImport_downloadingCase);
                ekgMonitorImport.downloadingCaseProgress += new MonitorImport.downloadingCaseProgressEventHandler(ekgMonitorImport_downloadingCaseProgress);
                ekgMonitorImport.downloadingCaseComplete += new MonitorImport.downloadingCaseCompleteEventHandler(ekgMonitorImport_downloadingCaseComplete);
                ekgMonitorImport.processingCase += new MonitorImport.processingCaseEventHandler(ekgMonitorImport_processingCase);
                ekgMonitorImport.processingCaseProgress += new MonitorImport.processingCaseProgressEventHandler(ekgMonitorImport_processingCaseProgress);
                ekgMonitorImport.processingCaseComplete += new MonitorImport.processingCaseCompleteEventHandler(ekgMonitorImport_processingCaseComplete);
            }
        }

        private void ekgMonitorImport_processingCaseComplete()
        {
            // The null check skips raising when nobody has subscribed, since invoking a null
            // delegate would throw NullReferenceException.
            if (ProcessingCaseComplete != null) ProcessingCaseComplete();
        }

        private void ekgMonitorImport_processingCaseProgress(int pct)
        {
            if (ProcessingCaseProgress != null) ProcessingCaseProgress(pct);
        }

        private void ekgMonitorImport_processingCase()
        {
            if (ProcessingCase != null) ProcessingCase();
        }

        private void ekgMonitorImport_downloadingCaseComplete()
        {
            if (DownloadingCaseComplete != null) DownloadingCaseComplete();
        }

        private void ekgMonitorImport_downloadingCaseProgress(int pct)
        {
            if (DownloadingCaseProgress != null) DownloadingCaseProgress(pct);
        }

        private void ekgMonitorImport_downloadingCase()
        {
            if (DownloadingCase != null) DownloadingCase();
        }

        private void ekgMonitorImport_needToSelectCase()
        {
            if (NeedToSelectCase != null) NeedToSelectCase();
        }

        private void ekgMonitorImport_importDetected()
        {
            if (ImportDetected != null) ImportDetected();
        }

        #endregion Constructors

        #region Properties

        public static EKGMonitorImport Current
        {
            get
            {
                if (current == null)
                {
                    current = new EKGMonitorImport();
                    // The context flag is true for import types 1, 2 and 3, the same condition
                    // under which the constructor creates the importer. It is set only on first
                    // creation, so a later change to EkgImportType has no effect here.
                    int importType = FenveVoContext.Current.EkgImportType;
                    FenveVoContext.Current.IsEKGMonitorReadyToUse = importType == 1 || importType == 2 || importType == 3;
                }
                return current;
            }
        }

        public bool IsEKGMonitorReadyToUse
        {
            // This instance property reads the static importer field, so every access sees the
            // same result.
            get { return ekgMonitorImport != null; }
        }

        /// <summary>
        /// Holds the record id being listened for, and reads 0 after StopListeningForImport.
        /// </summary>
        public decimal CurrentPrid { get; set; }

        #endregion

        #region intrnal Methods

        internal void InvokeEKGMonitorImport()
        {
        }

        internal void ListenForImport(int prid)
        {
            if (ekgMonitorImport != null)
            {
                // if currently listening for a different import, stop that listener first
                StopListeningForImport();
                // Call importer.listenForImport
                ekgMonitorImport.listenForImport(prid);

                // This is set only after listenForImport returns. If that call throws, CurrentPrid
                // keeps the 0 written by the earlier stop call.
                CurrentPrid = prid;
            }
        }

        internal void StopListeningForImport()
        {
            if (ekgMonitorImport != null)
            {
                // Call importer.stopListeningForImport
                ekgMonitorImport.stopListeningForImport();

                // A value of 0 signals that no import is being listened for.
                CurrentPrid = 0;
            }
        }

        internal List<EKGCase> GetCases()
        {
            // Unlike the listen methods, this and the following pass-throughs do not check for a
            // null importer. Callers should check IsEKGMonitorReadyToUse first.
            return ekgMonitorImport.getCases();
        }

        internal List<EKGEvent> GetEvents(EKGCase selectedCase)
        {
            return ekgMonitorImport.getEvents(selectedCase);
        }

        internal List<EKGReport> GetReports(EKGCase selectedCase)
        {
            return ekgMonitorImport.getReports(selectedCase);
        }

        internal EKGBinary GetEKGBinary(EKGCase selectedCase)
        {
            return ekgMonitorImport.getBinary(selectedCase);
        }

        internal void ImportComplete(EKGCase selectedCase)
        {
            // This passes the selected case back to the importer's importComplete and has the same
            // requirement that the importer exists.
            ekgMonitorImport.importComplete(selectedCase);
        }

        #endregion
    }
}
