using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace evteZaEKGInterface
{
    /// <summary>
    /// Imports the cases a cardiac monitor exports. The monitor (or its transfer software) writes
    /// each case into a folder of its own under the import folder:
    /// <code>
    /// &lt;import folder&gt;/&lt;case folder&gt;/case.xml         the case, its events, reports and recording
    /// &lt;import folder&gt;/&lt;case folder&gt;/&lt;report files&gt;   one image per report
    /// &lt;import folder&gt;/&lt;case folder&gt;/&lt;recording file&gt; the raw recording
    /// </code>
    /// case.xml reads:
    /// <code>
    /// &lt;Case CaseID="" DeviceType="" PowerOnTime="" PatientRecordID="" IncidentID="" LastName="" FirstName=""&gt;
    ///   &lt;Event Type="" DT="" Procedure="" HR="" BPS="" BPD="" BPM="" BPSource="" Resp="" SaO2="" EtCO2=""
    ///          SpCO="" SpMet="" Temp="" TempDegree="" TempMethod="" Attempts="" Success="" Comment=""
    ///          Field1="" ... Field8="" /&gt;
    ///   &lt;Report Type="" File="" Name="" /&gt;
    ///   &lt;Recording File="" /&gt;
    /// &lt;/Case&gt;
    /// </code>
    /// While listening, the import folder is looked at every second; a new case is read (downloading),
    /// then its events and report images are decoded (processing), and then the chart is asked to
    /// let the user pick a case.
    /// </summary>
    public class MonitorImport
    {
        #region Enums and delegates

        /// <summary>
        /// The monitors the import reads.
        /// </summary>
        public enum MonitorType
        {
            Carrie,
            Lifepak12,
            ZOLL
        }

        public delegate void importDetectedEventHandler();
        public delegate void needToSelectCaseEventHandler();
        public delegate void downloadingCaseEventHandler();
        public delegate void downloadingCaseProgressEventHandler(int percent);
        public delegate void downloadingCaseCompleteEventHandler();
        public delegate void processingCaseEventHandler();
        public delegate void processingCaseProgressEventHandler(int percent);
        public delegate void processingCaseCompleteEventHandler();

        #endregion

        #region Events

        public event importDetectedEventHandler importDetected;
        public event needToSelectCaseEventHandler needToSelectCase;
        public event downloadingCaseEventHandler downloadingCase;
        public event downloadingCaseProgressEventHandler downloadingCaseProgress;
        public event downloadingCaseCompleteEventHandler downloadingCaseComplete;
        public event processingCaseEventHandler processingCase;
        public event processingCaseProgressEventHandler processingCaseProgress;
        public event processingCaseCompleteEventHandler processingCaseComplete;

        #endregion

        #region Fields

        /// <summary>
        /// The file that marks a case folder as completely exported.
        /// </summary>
        private const string CaseFileName = "case.xml";

        /// <summary>
        /// The setting that holds the import folder for each monitor: the one the admin screen
        /// saves for the import type number that telviRo maps to the monitor (3 to ZOLL, 2 to
        /// Lifepak12). Carrie has none.
        /// </summary>
        private static readonly Dictionary<MonitorType, string> FolderSettings = new Dictionary<MonitorType, string>
        {
            { MonitorType.ZOLL, "PhilipsImportDirectory" },
            { MonitorType.Lifepak12, "ZollDrive" }
        };

        private readonly MonitorType monitorType;

        private readonly string importFolder;

        /// <summary>
        /// The event types whose events are selected for import; null selects every event.
        /// </summary>
        private readonly HashSet<string> eventTypes;

        /// <summary>
        /// The report types whose reports are selected for import; null selects every report.
        /// </summary>
        private readonly HashSet<string> reportTypes;

        /// <summary>
        /// The cases read and processed, ready to be picked.
        /// </summary>
        private readonly List<EKGCase> cases = new List<EKGCase>();

        /// <summary>
        /// 1 while the import folder is being looked at.
        /// </summary>
        private int looking;

        private readonly object sync = new object();

        private Timer timer;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorImport"/> class.
        /// </summary>
        /// <param name="monitorType">The monitor whose exports are read.</param>
        /// <param name="dataSet">The service's EKG import tables; the *_EVENTS tables list the
        /// EVENT_TYPEs and the *_REPORTS tables the REPORT_TYPEs that are imported.</param>
        /// <param name="configurationFile">The application's configuration file, which holds the
        /// import settings.</param>
        /// <exception cref="MonitorConfgiurationException">No usable import folder is set.</exception>
        public MonitorImport(MonitorType monitorType, DataSet dataSet, string configurationFile)
        {
            this.monitorType = monitorType;
            var map = new ExeConfigurationFileMap { ExeConfigFilename = configurationFile };
            KeyValueConfigurationCollection settings = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings;
            Func<string, string> setting = key => settings[key] == null ? null : settings[key].Value;

            string folderSetting;
            if (!FolderSettings.TryGetValue(monitorType, out folderSetting))
                throw new MonitorConfgiurationException("No import folder can be set for the " + monitorType + " monitor.");

            // Lifepak12 exports to a drive only with the Drive transmit method (the admin screen
            // saves the method's name); the others are links to the monitor itself.
            if (monitorType == MonitorType.Lifepak12 && !string.Equals(setting("ZollTransmitMethod"), "Drive", StringComparison.OrdinalIgnoreCase))
                throw new MonitorConfgiurationException("The monitor's transmit method must be Drive to import its cases.");

            this.importFolder = setting(folderSetting);
            if (string.IsNullOrEmpty(this.importFolder) || !Directory.Exists(this.importFolder))
                throw new MonitorConfgiurationException("The EKG import folder '" + this.importFolder + "' does not exist. Please set it in the application settings.");

            this.eventTypes = TypesOf(dataSet, "_EVENTS", "EVENT_TYPE");
            this.reportTypes = TypesOf(dataSet, "_REPORTS", "REPORT_TYPE");
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts looking for new cases in the import folder, for the chart with the given patient
        /// record id.
        /// </summary>
        /// <param name="prid">The chart's patient record id.</param>
        /// <exception cref="MonitorListenException">The import folder cannot be read.</exception>
        public void listenForImport(int prid)
        {
            try
            {
                Directory.GetDirectories(this.importFolder);
            }
            catch (Exception ex)
            {
                throw new MonitorListenException("The EKG import folder '" + this.importFolder + "' cannot be read: " + ex.Message, ex);
            }

            lock (this.sync)
            {
                if (this.timer == null)
                    this.timer = new Timer(state => this.LookForCases(), null, 0, 1000);
            }
        }

        /// <summary>
        /// Stops looking for new cases; the cases already read stay.
        /// </summary>
        public void stopListeningForImport()
        {
            lock (this.sync)
            {
                if (this.timer != null)
                {
                    this.timer.Dispose();
                    this.timer = null;
                }
            }
        }

        /// <summary>
        /// Gets the cases read and not yet imported, oldest first.
        /// </summary>
        public List<EKGCase> getCases()
        {
            lock (this.cases)
            {
                return this.cases.OrderBy(c => c.PowerOnTime).ToList();
            }
        }

        /// <summary>
        /// Gets the events of a case.
        /// </summary>
        public List<EKGEvent> getEvents(EKGCase ekgCase)
        {
            return ekgCase == null ? null : ekgCase.Events;
        }

        /// <summary>
        /// Gets the reports of a case.
        /// </summary>
        public List<EKGReport> getReports(EKGCase ekgCase)
        {
            return ekgCase == null ? null : ekgCase.Reports;
        }

        /// <summary>
        /// Gets the raw recording of a case, or null when it has none.
        /// </summary>
        public EKGBinary getBinary(EKGCase ekgCase)
        {
            return ekgCase == null ? null : ekgCase.Binary;
        }

        /// <summary>
        /// Marks a case as imported: it is removed from the import folder and no longer offered.
        /// </summary>
        public void importComplete(EKGCase ekgCase)
        {
            if (ekgCase == null)
                return;
            // The case file goes first, so that a look in between does not read the case again.
            File.Delete(Path.Combine(ekgCase.Folder, CaseFileName));
            Directory.Delete(ekgCase.Folder, true);
            lock (this.cases)
            {
                this.cases.Remove(ekgCase);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the key column of the tables whose names end with the suffix; null when there is
        /// no such table.
        /// </summary>
        private static HashSet<string> TypesOf(DataSet dataSet, string suffix, string column)
        {
            if (dataSet == null)
                return null;
            var tables = dataSet.Tables.Cast<DataTable>().Where(t => t.TableName.EndsWith(suffix, StringComparison.OrdinalIgnoreCase) && t.Columns.Contains(column)).ToList();
            if (tables.Count == 0)
                return null;
            return new HashSet<string>(tables.SelectMany(t => t.Rows.Cast<DataRow>()).Select(r => Convert.ToString(r[column], CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Reads every case folder not read yet; runs on the timer, one run at a time. The chart is
        /// asked to pick a case only after the run, since its handler may wait for the whole import.
        /// </summary>
        private void LookForCases()
        {
            if (Interlocked.CompareExchange(ref this.looking, 1, 0) != 0)
                return;
            bool found = false;
            try
            {
                foreach (string folder in Directory.GetDirectories(this.importFolder))
                {
                    lock (this.cases)
                    {
                        if (!File.Exists(Path.Combine(folder, CaseFileName)) || this.cases.Any(c => c.Folder == folder))
                            continue;
                    }

                    if (this.importDetected != null) this.importDetected();
                    Dictionary<string, byte[]> files = this.Download(folder);
                    EKGCase ekgCase = this.Process(folder, files);
                    lock (this.cases)
                    {
                        this.cases.Add(ekgCase);
                    }

                    found = true;
                }
            }
            catch (Exception)
            {
                // A case folder still being written, or a drive taken out, is read again on the
                // next look; an exception must not leave the timer thread.
            }
            finally
            {
                this.looking = 0;
            }

            if (found && this.needToSelectCase != null) this.needToSelectCase();
        }

        /// <summary>
        /// Reads every file of a case folder.
        /// </summary>
        private Dictionary<string, byte[]> Download(string folder)
        {
            if (this.downloadingCase != null) this.downloadingCase();
            string[] paths = Directory.GetFiles(folder);
            var files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < paths.Length; i++)
            {
                files[Path.GetFileName(paths[i])] = File.ReadAllBytes(paths[i]);
                if (this.downloadingCaseProgress != null) this.downloadingCaseProgress((i + 1) * 100 / paths.Length);
            }

            if (this.downloadingCaseComplete != null) this.downloadingCaseComplete();
            return files;
        }

        /// <summary>
        /// Reads the case, its events, reports and recording from the files of its folder.
        /// </summary>
        private EKGCase Process(string folder, Dictionary<string, byte[]> files)
        {
            if (this.processingCase != null) this.processingCase();
            XElement root;
            using (var stream = new MemoryStream(files[CaseFileName]))
            {
                root = XDocument.Load(stream).Root;
            }

            Func<XElement, string, string> text = (e, name) => (string)e.Attribute(name) ?? string.Empty;
            var ekgCase = new EKGCase
            {
                Folder = folder,
                CaseID = text(root, "CaseID"),
                DeviceType = root.Attribute("DeviceType") != null ? text(root, "DeviceType") : this.monitorType.ToString(),
                PowerOnTime = DateTime.Parse(text(root, "PowerOnTime"), CultureInfo.InvariantCulture),
                PatientRecordID = text(root, "PatientRecordID"),
                IncidentID = text(root, "IncidentID"),
                LastName = text(root, "LastName"),
                FirstName = text(root, "FirstName"),
                Events = new List<EKGEvent>(),
                Reports = new List<EKGReport>()
            };

            List<XElement> events = root.Elements("Event").ToList();
            List<XElement> reports = root.Elements("Report").ToList();
            int total = events.Count + reports.Count, done = 0;
            Action progress = () =>
            {
                done++;
                if (this.processingCaseProgress != null) this.processingCaseProgress(done * 100 / total);
            };

            foreach (XElement e in events)
            {
                ekgCase.Events.Add(new EKGEvent
                {
                    selected = this.eventTypes == null || this.eventTypes.Contains(text(e, "Type")),
                    dt = DateTime.Parse(text(e, "DT"), CultureInfo.InvariantCulture),
                    procedure = text(e, "Procedure"),
                    hr = text(e, "HR"),
                    bps = text(e, "BPS"),
                    bpd = text(e, "BPD"),
                    bpm = text(e, "BPM"),
                    vs_bp_source = text(e, "BPSource"),
                    resp = text(e, "Resp"),
                    sao2 = text(e, "SaO2"),
                    etco2 = text(e, "EtCO2"),
                    spco = text(e, "SpCO"),
                    spmet = text(e, "SpMet"),
                    temp = text(e, "Temp"),
                    tempDegree = text(e, "TempDegree"),
                    tempMethod = text(e, "TempMethod"),
                    attempts = text(e, "Attempts"),
                    success = text(e, "Success"),
                    comment = text(e, "Comment"),
                    field1 = text(e, "Field1"),
                    field2 = text(e, "Field2"),
                    field3 = text(e, "Field3"),
                    field4 = text(e, "Field4"),
                    field5 = text(e, "Field5"),
                    field6 = text(e, "Field6"),
                    field7 = text(e, "Field7"),
                    field8 = text(e, "Field8")
                });
                progress();
            }

            foreach (XElement r in reports)
            {
                string fileName = text(r, "File");
                ekgCase.Reports.Add(new EKGReport
                {
                    FileName = fileName,
                    DisplayName = r.Attribute("Name") != null ? text(r, "Name") : Path.GetFileNameWithoutExtension(fileName),
                    Image = Image.FromStream(new MemoryStream(files[fileName])),
                    Selected = this.reportTypes == null || this.reportTypes.Contains(text(r, "Type"))
                });
                progress();
            }

            XElement recording = root.Element("Recording");
            if (recording != null)
                ekgCase.Binary = new EKGBinary { FileName = text(recording, "File"), Contents = files[text(recording, "File")] };

            if (this.processingCaseComplete != null) this.processingCaseComplete();
            return ekgCase;
        }

        #endregion
    }
}
