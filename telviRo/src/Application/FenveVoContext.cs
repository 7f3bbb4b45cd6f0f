/*
 * Holds application-wide state in one lazily created instance reached through Current. That state
 * covers settings read from the application config, cached lookup and rule DataTables,
 * screen-to-page mappings for static screen rules, the signed-in user and chart view models.
 * Building the instance also sets the calling thread's culture to en-US with fixed US-style date
 * and 24-hour time patterns, so the first access to Current decides which thread gets it. Most
 * members are plain get/set storage filled and read by other code; only IsApplicationIdle and
 * ChartViewModels take a lock. The few methods look up a chart view model, poll whether the
 * database file can be opened, convert a patient age to days and build row filter criteria for
 * dynamic tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Views;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Reflection;
using System.Windows;
using System.Threading;
using System.IO;
using System.Globalization;
using telviRo.Application.ViewModels;
using telviRo.Framework.Data.Metadata;
using telviRo.Framework.Services;

namespace telviRo.Application
{
    public class FenveVoContext
    {
        /// <summary>
        /// Keys are the view model objects and values are what GetChartModel matches against; only
        /// replacing the reference goes through syncRootChartModel, not changes to the entries.
        /// </summary>
        private Dictionary<object, object> chartViewModels = new Dictionary<object,object>();
        /// <summary>
        /// Backing field for Current; set on first access and never cleared.
        /// </summary>
        static FenveVoContext _instance;
        /// <summary>
        /// The config-backed fields here are read once when the instance is built; Convert.ToInt32
        /// turns a missing key (null) into 0, while a non-numeric value throws FormatException out
        /// of the first Current access.
        /// </summary>
        private int getKeyboardBehavior = Convert.ToInt32(ConfigurationManager.AppSettings["KeyboardBehavior"]);
        private bool isNiteMode;
        /// <summary>
        /// Returned as-is by DatabasePassword; unlike the neighbouring settings it is not read from
        /// the config file.
        /// </summary>
        private string getDatabasePassword = "<database-password>";
        private int getDispatchAutoRefershInterval = Convert.ToInt32(ConfigurationManager.AppSettings["DispatchAutoRefershInterval"]);
        private int getUploadWaitTime = Convert.ToInt32(ConfigurationManager.AppSettings["UploadWaitTime"]);
        private int getUploadWaitAttempts = Convert.ToInt32(ConfigurationManager.AppSettings["UploadWaitAttempts"]);
        private bool isApplicationIdle;
        private object activeWindow;
        /// <summary>
        /// File name only; CheckIfDatabaseFileIsBeingUsed joins it to the application base
        /// directory, so changing it changes which file that check opens.
        /// </summary>
        private string currentDatabaseName = "telviRo.sdf";
        /// <summary>
        /// Not guarded by syncRoot or syncRootChartModel, unlike IsApplicationIdle and
        /// ChartViewModels.
        /// </summary>
        internal Dictionary<int, int> ChartsPrintUploadStatus = new Dictionary<int, int>();
        private bool isICD9FileCreated;
        private DataTable allHospitalsDataTable;
        private DataTable allEMSDataTable;
        private DataTable allTB_PrCityDataTable;
        private DataTable allCountyDataTable;
        private DataTable addressDataTable;
        private DataTable dataHighlightQuickRules;
        private DataTable dataHighlightRules;
        private DataTable dataHighlightRulesCriteria;
        private DataTable datahighlightrulesaction;
        private DataTable dataHighlightRulesRequiredFields;
        private DataTable tb_prprotocol_buttondatatable;
        private DataTable tB_PRPROTOCOLDataTable;
        private DataTable dataHighlightRulesAllTableColumn;
        private DataTable tbGeoCode;
        private DataTable prMain;
        private DataTable prCategory;

        /// <summary>
        /// Nineteen table names mixing PT_ and PR_ prefixes; the array is public and its elements
        /// can be reassigned, so a change by one caller is seen by all.
        /// </summary>
        public string[] TablesToDeleteRelatedToPtid = new string[]
        {
            "PT_MAIN",
            "PT_ADDR",
            "PT_DELIVERY_COMP",
            "PT_DELIVERY_PRESENTATION",
            "PR_PT_EMPLOYER",
            "PT_IMMUNE",
            "PT_MATERNAL_DISEASE",
            "PT_MEDDETAILS",
            "PT_NAME",
            "PT_NEONATAL",
            "PT_NEO_APGAR",
            "PT_NEO_EYECARE",
            "PT_NEO_MEMBRANES",
            "PT_NEO_TOCOLYTICS",
            "PT_RELATIVES",
            "PT_SUBSCRIBE",
            "PR_PT_EMAIL",
            "PR_PTRACE",
            "PR_PT_PHONE"
        };

        public Dictionary<string, string> UserDefinedBindingToTableColumnNameMapping = new Dictionary<string, string>();

        #region Variables For Static Screen Rules

        /// <summary>
        /// Starts empty and is only exposed through StaticScreenRulesPath; IsLoadedStaticFilesRules
        /// is a separate flag that this class never sets.
        /// </summary>
        private Dictionary<string, List<string>> staticScreenRulesPath = new Dictionary<string, List<string>>();
        /// <summary>
        /// Keyed by List&lt;string&gt; instances, so lookups match by reference: a new list holding
        /// the same strings finds nothing.
        /// </summary>
        private Dictionary<List<string>, double> staticScreenRulesCollections = new Dictionary<List<string>, double>();
        /// <summary>
        /// Maps a screen or window name to a page id; several names share an id (the six referring
        /// and receiving controls all use 1.5), and a name not listed here makes a plain indexer
        /// lookup throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, double> staticScreenNameAndRelatedPageId = new Dictionary<string, double>()
        {
            {"CrewViewControl",1.4},
            {"ReferringEMSViewControl",1.5},
            {"ReferringHospitalViewControl",1.5},
            {"ReferringOtherViewControl",1.5},
            {"ReceivingEMSViewControl",1.5},
            {"ReceivingHospitalViewControl",1.5},
            {"ReceivingOtherViewControl",1.5},
            {"PatientDetailsViewWindow",2.1},
            {"OtherPatientInformationViewControl",2.2},
            {"PatientInformationPMHXMedsAllergyViewControl",2.3},
            {"PatientBillingInformationViewControl",2.4},
            {"AutomatedCollisionViewControl",3.12},
            {"AcnUsedViewControl",3.13},
            {"SecondarySurveyDrainandTubesViewControl",6.2},
            {"SecondarySurveyObstetricsViewControl",6.3},
            {"SecondarySurveySkinsViewControl",6.4},
            {"SecondarySurveyExtremitiesViewControl",6.5},
            {"FluidsIntakeOutputViewControl",8.1},
            {"PatientChartFishBoneSimpleViewViewControl",7.1},
            {"PatientChartArterialBloodViewSimpleViewControl",7.1},
            {"Times",0},
            {"VitalHeader",0.1},
            {"AdvanceVital",0.2},
            {"BasicVitals",0.3},
            {"PatientChartMedicationInitiatedPriorAssessmentPopupWindow",9.1},
            {"PatientChartInitiatedPriorAssessmentPopupWindow",9.1},
            {"PatientChartLabViewWindow",7.1},
            {"AcnPhoneCallBackPopupWindow",3.13},
            {"AcnDeltaForcePopupWindow",3.13},
            {"AcnSeatLocationPopupWindow",3.13},
            {"NPPHistoryPopupWindow",2},
            {"CCSCHPIViewControl",3.1},
            {"OtherComplaintPopupWindow",3.1},
            {"ExternalReportPopupWindow",10.1},
            {"FollowupCommentPopupWindow",10.1},
            {"SceneViewWindow",3.6}
        };// static screens with respective page Id

        #endregion

        public string CurrentDatabaseName
        {
            get { return currentDatabaseName; }
            set { currentDatabaseName = value; }
        }

        /// <summary>
        /// Reads and writes go through the static syncRoot so a value set on one thread is seen by
        /// another; the lock covers only this flag.
        /// </summary>
        public bool IsApplicationIdle
        {
            get
            {
                lock (syncRoot)
                {
                    return isApplicationIdle;
                }
            }
            set
            {
                lock (syncRoot)
                {
                    isApplicationIdle = value;
                }
            }
        }

        /// <summary>
        /// The lock covers swapping the dictionary reference, not its contents: adding, removing or
        /// enumerating entries on the returned dictionary happens outside the lock.
        /// </summary>
        public Dictionary<object, object> ChartViewModels
        {
            get
            {
                lock (syncRootChartModel)
                {
                    return chartViewModels;
                }
            }
            set
            {
                lock (syncRootChartModel)
                {
                    chartViewModels = value;
                }
            }
        }
        /// <summary>
        /// Static lock objects, shared across the class rather than owned by the instance.
        /// </summary>
        private static object syncRoot = new object();
        private static object syncRootChartModel = new object();

        public readonly string ApplicationVersion;

        public System.Globalization.CultureInfo DateCulture { get; set; }
        public System.Globalization.DateTimeStyles DateTimeStyles { get; set; }

        /// <summary>
        /// Private so the only instance comes through Current.
        /// </summary>
        private FenveVoContext()
        {
            // Created empty here so AllDynamicControls is not null until a caller replaces it.
            AllDynamicControls = new Collection<DynamicControlData>();
            // Four-part version string of the executing assembly, captured once at construction.
            ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            DateTimeStyles = DateTimeStyles.None;
            CultureInfo cultureInfo = new CultureInfo("en-US");
            // A new DateTimeFormatInfo starts culture-independent, so names such as months come
            // from the invariant culture and only the patterns set below are customised.
            DateTimeFormatInfo dateTimeFormatInfo = new DateTimeFormatInfo();
            dateTimeFormatInfo.DateSeparator = "/";
            dateTimeFormatInfo.LongDatePattern = "dddd, MMMM dd, yyyy";
            dateTimeFormatInfo.ShortDatePattern = "MM/dd/yyyy";
            // Long and short time patterns are the same 24-hour form with seconds, so 2:05:09 PM
            // formats as 14:05:09 either way.
            dateTimeFormatInfo.LongTimePattern = "HH:mm:ss";
            dateTimeFormatInfo.ShortTimePattern = "HH:mm:ss";
            cultureInfo.DateTimeFormat = dateTimeFormatInfo;

            // Only the thread running the constructor gets this culture; other threads can use
            // DateCulture to format or parse dates the same way.
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            DateCulture = cultureInfo;
        }

        /// <summary>
        /// Creates the instance on first access with no lock, so the constructor and its culture
        /// change run on whichever thread calls first.
        /// </summary>
        public static FenveVoContext Current
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FenveVoContext();
                }
                return _instance;
            }
        }

        public int KeyboardBehavior
        {
            get
            {
                return getKeyboardBehavior;
            }
        }

        public bool IsNightMode
        {
            get
            {
                return isNiteMode;
            }
            set
            {
                isNiteMode = value;
            }
        }

        public int DispatchAutoRefreshInterval
        {
            get
            {
                return getDispatchAutoRefershInterval;
            }
        }

        public int UploadWaitTime
        {
            get
            {
                return getUploadWaitTime;
            }
        }

        public int UploadWaitAttempts
        {
            get
            {
                return getUploadWaitAttempts;
            }
        }

        public string DatabasePassword
        {
            get
            {
                return getDatabasePassword;
            }
        }

        /// <summary>
        /// Must be set before GetCriteriaForDynamicRows meets a CREW_ID criterion, which reads
        /// CurrentUser.UserId.
        /// </summary>
        public User CurrentUser { get; set; }

        public bool IsICD9FileCreated
        {
            get
            {
                return isICD9FileCreated;
            }
            set
            {
                isICD9FileCreated = value;
            }
        }

        public DataTable AllHospitalsDataTable
        {
            get
            {
                return allHospitalsDataTable;
            }
            set
            {
                allHospitalsDataTable = value;
            }
        }

        public DataTable AllEMSDataTable
        {
            get
            {
                return allEMSDataTable;
            }
            set
            {
                allEMSDataTable = value;
            }
        }

        public DataTable AllTBPrCityDataTable
        {
            get
            {
                return allTB_PrCityDataTable;
            }
            set
            {
                allTB_PrCityDataTable = value;
            }
        }

        public DataTable AllCountyDataTable
        {
            get
            {
                return allCountyDataTable;
            }
            set
            {
                allCountyDataTable = value;
            }
        }

        public DataTable AddressDataTable
        {
            get
            {
                return addressDataTable;
            }
            set
            {
                addressDataTable = value;
            }
        }

        public DataTable DataHighlightQuickRules
        {
            get
            {
                return dataHighlightQuickRules;
            }
            set
            {
                dataHighlightQuickRules = value;
            }
        }

        public DataTable DataHighlightRules
        {
            get
            {
                return dataHighlightRules;
            }
            set
            {
                dataHighlightRules = value;
            }
        }

        public DataTable DataHighlightRulesCriteria
        {
            get
            {
                return dataHighlightRulesCriteria;
            }
            set
            {
                dataHighlightRulesCriteria = value;
            }
        }

        public DataTable DataHighlightRulesAction
        {
            get
            {
                return datahighlightrulesaction;
            }
            set
            {
                datahighlightrulesaction = value;
            }
        }

        public DataTable DataHighlightRulesRequiredFields
        {
            get
            {
                return dataHighlightRulesRequiredFields;
            }
            set
            {
                dataHighlightRulesRequiredFields = value;
            }
        }

        public DataTable TBPrProtocolButtonDataTable
        {
            get
            {
                return tb_prprotocol_buttondatatable;
            }
            set
            {
                tb_prprotocol_buttondatatable = value;
            }
        }

        public DataTable TBPrProtocolDataTable
        {
            get
            {
                return tB_PRPROTOCOLDataTable;
            }
            set
            {
                tB_PRPROTOCOLDataTable = value;
            }
        }

        public DataTable DataHighlightRulesAllTableColumn
        {
            get
            {
                return dataHighlightRulesAllTableColumn;
            }
            set
            {
                dataHighlightRulesAllTableColumn = value;
            }
        }

        public DataTable TbGeoCode
        {
            get
            {
                return tbGeoCode;
            }
            set
            {
                tbGeoCode = value;
            }
        }

        public DataTable PrMainDataTable
        {
            get
            {
                return prMain;
            }
            set
            {
                prMain = value;
            }
        }

        public DataTable PRCategory
        {
            get
            {
                return prCategory;
            }
            set
            {
                prCategory = value;
            }
        }

        public ObservableCollection<object> PMHXSearchDetails
        {
            get;
            set;
        }

        /// <summary>
        /// The window in front. Kept in an object field, so that the context loads where WPF does
        /// not (the services and gateways that read the context run under Mono).
        /// </summary>
        public Window ActiveWindow
        {
            get { return (Window)this.activeWindow; }
            set { this.activeWindow = value; }
        }

        public DataTable TbfipsDataTable { get; set; }

        public Double ProtocolTimeLimit { get; set; }

        public IEnumerable<PMHX> PMHXSearchDetailsAsPmhxObject
        {
            get;
            set;
        }

        public ObservableCollection<PmhxXmlNode> PmhxXmlNodeSearchDetails
        {
            get;
            set;
        }

        public Collection<DataValidationRuleModel> ValidationRules
        {
            get;
            set;
        }

        public Collection<DataTable> PrintUploadValidationDataTables
        {
            get;
            set;
        }

        public Dictionary<String, List<string>> StaticScreenRulesPath
        {
            get
            {
                return staticScreenRulesPath;
            }
            set
            {
                staticScreenRulesPath = value;
            }
        }

        public Dictionary<List<string>, double> StaticScreenRulesCollections
        {
            get
            {
                return staticScreenRulesCollections;
            }
            set
            {
                staticScreenRulesCollections = value;
            }
        }

        public bool IsLoadedStaticFilesRules
        {
            get;
            set;
        }

        public Dictionary<string, double> StaticScreenNameAndRelatedPageId
        {
            get
            {
                return staticScreenNameAndRelatedPageId;
            }
            set
            {
                staticScreenNameAndRelatedPageId = value;
            }
        }

        public Collection<TableMetadata> MetadataTables { get; set; }

        /// <summary>
        /// Scans ChartViewModels for an entry whose value Compare reports as matching prid and
        /// returns that entry's key; the dictionary is walked once to count matches and again to
        /// fetch the first.
        /// </summary>
        public ChartViewModel GetChartModel(object prid)
        {
            // No matching entry returns null.
            if (ChartViewModels.Count(c => c.Value.Compare(prid)) <= 0)
            {
                return null;
            }

            // If several entries match, the first in dictionary enumeration order wins; a matching
            // key that is not a ChartViewModel also yields null through the as cast.
            return ChartViewModels.Where(c => c.Value.Compare(prid)).FirstOrDefault().Key as ChartViewModel;
        }

        public bool IsChartUploading { get; set; }

        /// <summary>
        /// Starts true, while the other flags in the class default to false.
        /// </summary>
        private bool isIdleForChartUploading = true;

        public bool IsIdleForChartUploading
        {
            get
            {
                return isIdleForChartUploading;
            }
            set
            {
                isIdleForChartUploading = value;
            }
        }

        public Collection<DynamicControlData> AllDynamicControls { get; set; }

        /// <summary>
        /// Polls whether the database file in the base directory can be opened, trying at most
        /// retryCount times and sleeping waitDuration milliseconds after each IOException; returns
        /// false as soon as one open succeeds and true if every attempt failed.
        /// </summary>
        public bool CheckIfDatabaseFileIsBeingUsed(int retryCount, int waitDuration)
        {
            FileStream sqlFileStream;
            bool isbeingUsed = true;
            int tryToOpenDatabaseFileCounter = 0;
            // The pre-increment makes the counter 1 on the first test, so retryCount 3 gives
            // attempts 1, 2 and 3, and retryCount 0 or less skips the loop and reports the file as
            // in use; with waitDuration 500 and three failures the call blocks about 1.5 seconds.
            while (retryCount >= ++tryToOpenDatabaseFileCounter && isbeingUsed)
            {
                try
                {
                    // OpenOrCreate creates an empty file if none exists, so a missing database
                    // counts as free; this constructor asks for read-write access and lets others
                    // only read, so a conflicting open handle elsewhere raises IOException.
                    sqlFileStream = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CurrentDatabaseName),
                        FileMode.OpenOrCreate);
                    sqlFileStream.Close();
                    sqlFileStream.Dispose();
                    isbeingUsed = false;
                }
                catch (IOException)
                {
                    // Only IOException is retried; other exceptions such as
                    // UnauthorizedAccessException leave the method.
                    isbeingUsed = true;
                    Thread.Sleep(waitDuration);
                }
            }
            return isbeingUsed;
        }

        /// <summary>
        /// Converts a patient age to an approximate day count using 365-day years, 30-day months
        /// and 24-hour days; e.g. age 2 with type m gives 60 and age 36 with type h gives 1.5.
        /// </summary>
        internal static double? GetDayFromPtMain(object age, string ageType, object dob)
        {
            double day = 0;

            // No age but a date of birth gives 0 rather than null; with neither, the result is
            // null.
            if (age == null && dob != null)
            {
                return 0;
            }
            if (age == null)
            {
                return null;
            }
            double ptAge = age.GetDouble();

            // ageType is read only once age is non-null, and a null ageType then throws; an
            // unrecognised type falls through every branch and returns 0.
            if (ageType.Equals("y", StringComparison.InvariantCultureIgnoreCase))
            {
                day = ptAge * 365;
            }
            else if (ageType.Equals("m", StringComparison.InvariantCultureIgnoreCase))
            {
                day = ptAge * 30;
            }
            else if (ageType.Equals("d", StringComparison.InvariantCultureIgnoreCase))
            {
                day = ptAge;
            }
            else if (ageType.Equals("h", StringComparison.InvariantCultureIgnoreCase))
            {
                day = ptAge / 24;
            }

            return day;
        }

        /// <summary>
        /// Builds a column-to-value filter from the table's FilterCriteria for one chart: the PRID
        /// column takes the given prid, CREW_ID takes the signed-in user's id, and any other value
        /// spelled null in any letter case becomes a real null; an empty dictionary comes back when
        /// FilterCriteria is null.
        /// </summary>
        internal static Dictionary<string, object> GetCriteriaForDynamicRows(DynamicTableDefinition table, string prid)
        {
            Dictionary<string, object> criteria = new Dictionary<string, object>();

            if (table.FilterCriteria != null)
            {
                table.FilterCriteria.ForEach(c =>
                {
                    // The key is upper-cased only for this comparison; the stored key keeps its
                    // original casing.
                    if (c.Key.ToUpper() == ColumnStringDeclarations.PRID)
                    {
                        criteria[c.Key] = prid;
                    }
                    else
                    {
                        // Writing by indexer means a repeated key overwrites the earlier entry, so
                        // the last criterion for a key wins.
                        criteria[c.Key] = c.Value.ToSafeString().Equals("null", StringComparison.InvariantCultureIgnoreCase) ? null : c.Value;
                    }

                    // Checked after the first branch, so it overrides whatever value was just
                    // stored for a CREW_ID key; CurrentUser must be set or this throws.
                    if (c.Key.ToUpper() == "CREW_ID")
                    {
                        criteria[c.Key] = Current.CurrentUser.UserId;
                    }
                });
            }

            return criteria;
        }

        /// <summary>
        /// EkgImportType and EkgImportDataSet are internal, so only code in this assembly sets or
        /// reads them.
        /// </summary>
        internal int EkgImportType { get; set; }

        internal DataSet EkgImportDataSet { get; set; }

        public bool IsEKGMonitorReadyToUse { get; set; }

        public bool IsPartialUploadAllowed { get; set; }

        public bool IsVisibleRsq911Missioncode { get; set; }
    }
}
