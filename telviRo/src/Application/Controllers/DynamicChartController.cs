/*
 * Abstract base for chart controllers that holds the chart's services, its cached lookup lists,
 * its table rows keyed by name, its table definitions and its page group names. The lookup helpers
 * turn a semicolon-separated list of codes into display text by matching each code against the
 * values of a named list in Lookups. LoadPageGroup finds the group that holds a page and passes
 * that group's id to LoadTable. The two Update methods refresh bound values by raising
 * property-changed events, with upper-cased names, on the view model's Properties.
 */
using System;
using telviRo.Framework.Dynamic.Views;
using System.Drawing.Printing;
using telviRo.Application.ViewModels;
using telviRo.Domain;

using System.Linq;
using telviRo.Framework;


using System.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MDTComm;
using System.Windows.Forms;
using System.Data.SqlTypes;
using telviRo.Data.Repositories;
using System.ServiceProcess;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.Views;
using log4net;

namespace telviRo.Application.Controllers
{
    public abstract partial class DynamicChartController<T, TView> : Controller
        where TView : IView
        where T : BaseViewModel<TView>
    {
        /// <summary>
        /// Crew of the current chart, filled by GetCrew from ChartDetails.PRID.
        /// </summary>
        private ObservableCollection<Crew> chartCrewList;

        private IChartService chartService;
        private ICrewService crewService;
        private IPatientInformationService patientInformationService;
        private IActivityLogService activityLogService;
        private System.Data.DataTable AllUnitType;
        private System.Collections.ObjectModel.Collection<Page> pagelist;
        /// <summary>
        /// Static, so one value is shared by every instance of the same closed generic type.
        /// GetEMSProcedureText clears it at the start of each call.
        /// </summary>
        private static string emsproceduretext;
        private System.Threading.Timer threadTimer;

        #region Properties

        protected Collection<Page> PageList
        {
            get { return pagelist; }
            set{ pagelist = value;}
        }

        protected IPatientInformationService PatientInformationService
        {
            get { return patientInformationService; }
            set { patientInformationService = value; }
        }

        protected ICrewService CrewService
        {
            get { return crewService; }
            set { crewService = value; }
        }

        protected IChartService ChartService
        {
            get { return chartService; }
            set { chartService = value; }
        }

        protected IActivityLogService ActivityLogService
        {
            get { return activityLogService; }
            set { activityLogService = value; }
        }

        protected ChartDetails ChartDetails { get; set; }

        private T model;

        private Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();

        private readonly object TablesLockObject = new object();

        private Dictionary<string, ObservableCollection<object>> lookups = new Dictionary<string, ObservableCollection<object>>();

        private Dictionary<string, ObservableCollection<DynamicTableDefinition>> tableDictionary = new Dictionary<string, ObservableCollection<DynamicTableDefinition>>();

        private Dictionary<string, string> pageGroupName = new Dictionary<string, string>();

        /// <summary>
        /// The lock covers only reading or replacing the dictionary reference. Reads and writes of
        /// entries made through the returned dictionary happen outside it.
        /// </summary>
        protected Dictionary<string, TableRow> Tables
        {
            get
            {
                lock (TablesLockObject)
                {
                    return tables;
                }
            }
            set
            {
                lock (TablesLockObject)
                {
                    tables = value;
                }
            }
        }

        protected Dictionary<string, ObservableCollection<object>> Lookups
        {
            get { return lookups; }
            set { lookups = value; }
        }

        protected Dictionary<string, ObservableCollection<DynamicTableDefinition>> TableDictionary
        {
            get { return tableDictionary; }
            set { tableDictionary = value; }
        }

        protected Dictionary<string, string> PageGroupName
        {
            get { return pageGroupName; }
            set { pageGroupName = value; }
        }

        protected T ViewModel
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }

        private DataTable allPrAssessSelectData;

        private bool haschartDiagnosisPermission = false;

        protected bool HasChartDiagnosisPermission
        {
            get { return haschartDiagnosisPermission; }
            set { haschartDiagnosisPermission = value; }
        }

        private IQuickActionService quickActionService;

        protected IQuickActionService QuickActionService
        {
            get { return quickActionService; }
            set { quickActionService = value; }
        }

        private ILookupService lookupService;

        #endregion Properties

        /// <summary>
        /// Maps each code to the Display of the first HOSPUPDATEPROCEURES entry whose Value string
        /// equals it. For example, with codes "A;B" and entries A to Alpha and B to Beta, the
        /// result is "Alpha;Beta". Codes that have no match are dropped. A missing
        /// HOSPUPDATEPROCEURES key throws KeyNotFoundException, and a null codelist throws on
        /// Split.
        /// </summary>
        public string GetEMSProcedureText(string codelist)
        {
            emsproceduretext = string.Empty;
            foreach (string proc in codelist.Split(';'))
            {
                foreach (LookupValue lv in Lookups["HOSPUPDATEPROCEURES"].ToList())
                {
                    if (lv.Value.ToSafeString() == proc)
                    {
                        emsproceduretext += (lv.Display + ";");
                        // Stops at the first match, so a duplicate lookup value adds its text only
                        // once per code.
                        break;
                    }
                }
            }
            // Removes the separator left after the last matched entry. If nothing matched, the
            // result is empty.
            return emsproceduretext.TrimEnd(';');
        }


        /// <summary>
        /// Works the same way as GetEMSProcedureText but on the lookup list named by the caller. It
        /// builds its text in a local variable and leaves the static field alone.
        /// </summary>
        public string GetLookupText(string lookup, string codelist)
        {
            string resText = string.Empty;
            foreach (string item in codelist.Split(';'))
            {
                foreach (LookupValue lv in Lookups[lookup].ToList())
                {
                    if (lv.Value.ToSafeString() == item)
                    {
                        resText += (lv.Display + ";");
                        break;
                    }
                }
            }
            return resText.TrimEnd(';');
        }

        protected void LoadPageGroup(string pageId, ChartViewModel model)
        {
            string pageGrp = string.Empty;
            // Checks every group without stopping. If the page is in several groups, the last one
            // wins. If it is in none, pageGrp stays empty and LoadTable gets an empty string.
            model.PageGroups.ForEach((g) =>
            {
                if (g.Pages.Where((p) => p.PageId == pageId).Count() > 0)
                {
                    pageGrp = g.PageGroupId;
                }
            });

            LoadTable(pageGrp);         
        }

        /// <summary>
        /// Refreshes the highlight of the validation rules and extra properties that a change
        /// touched: each is a computed property of the view model, re-read when it is raised.
        /// </summary>
        /// <param name="invokedProperties">The rule ids and property names the change touched.</param>
        /// <param name="updatedRow">The changed row.</param>
        protected virtual void UpdateHighlightProperties(List<string> invokedProperties, TableRow updatedRow)
        {
            // Names are upper-cased before they are raised, so "ruleA" is raised as "RULEA". The
            // view model's property names must match that casing, or no binding refreshes.
            invokedProperties.ToList().ForEach(p => ViewModel.Properties.RaisePropertyChangedEvent(p.ToUpper()));
        }

        /// <summary>
        /// Refreshes the properties that depend on PR_MAIN after a change of PR_MAIN made outside
        /// the chart window's own pages.
        /// </summary>
        /// <param name="invokedProperties">The property names the change touched.</param>
        /// <param name="updatedRow">The changed PR_MAIN row.</param>
        protected virtual void UpdatePR_MAINProperties(List<string> invokedProperties, TableRow updatedRow)
        {
            // ToList iterates over a copy, so handlers that change the caller's list do not
            // disturb the loop.
            invokedProperties.ToList().ForEach(p => ViewModel.Properties.RaisePropertyChangedEvent(p.ToUpper()));
        }

        /// <summary>
        /// ChartDetails and crewService must be set before this call. Otherwise the call throws
        /// NullReferenceException.
        /// </summary>
        private void GetCrew()
        {
            chartCrewList = crewService.GetCrew(ChartDetails.PRID);
        }
    }
}
