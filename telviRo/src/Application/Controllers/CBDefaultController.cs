namespace telviRo.Application.Controllers
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Configuration;
    using Data.Repositories;
    using Domain;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using Framework;
    using Framework.Dynamic.Models;
    using Framework.Messaging;
    using Framework.Services.Interfaces;
    using System;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// The CBDefaultController controller
    /// </summary>
    public class CBDefaultController : Controller
    {
        /// <summary>
        /// The table
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// The cb default view model
        /// </summary>
        internal CBDefaultViewModel defaultViewModel;

        /// <summary>
        /// The display page name
        /// </summary>
        private string pageDisplayName;

        /// <summary>
        /// The display page id
        /// </summary>
        private string pageDisplayId;

        /// <summary>
        /// The Selected Page Id
        /// </summary>
        public static int SelectedPageId;

        /// <summary>
        /// The cb default view service interface
        /// </summary>
        private ICBDefaultService defaultService;

        /// <summary>
        /// The chart details
        /// </summary>
        private ChartDetails chartDetails;
       
        /// <summary>
        /// The system messenger
        /// </summary>
        private IMessenger messenger;

        /// <summary>
        /// The lock that guards the shared row
        /// </summary>
        private readonly object saveLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="CBDefaultController" /> class.
        /// </summary>      
        /// <param name="defaultViewModel">CB default view model</param>
        /// <param name="pageDisplayId">The display page id</param>
        /// <param name="defaultService">Default service class object</param>
        /// <param name="chartDetails">chart details object</param>
        /// <param name="messenger">Messenger object</param>
        public CBDefaultController(CBDefaultViewModel defaultViewModel, string pageDisplayId, ICBDefaultService defaultService, ChartDetails chartDetails, IMessenger messenger)
        {
            this.defaultViewModel = defaultViewModel;
            this.pageDisplayId = pageDisplayId;
            this.defaultService = defaultService;
            this.chartDetails = chartDetails;
            this.messenger = messenger;
            // Any object message on the messenger triggers SaveRole. The payload is stored as
            // CBE_CATEGORY. Dispose unregisters this handler.
            this.messenger.Register<object>(this, this.SaveRole);
            // Only the text "True" in any case selects the night mode image. A missing setting
            // selects the normal image.
            if (ConfigurationManager.AppSettings["IsNightMode"].ToSafeString().Equals("True", StringComparison.InvariantCultureIgnoreCase))
            {
                defaultViewModel.CBEArroeImagePath = "/telviRo;component/NiteModeImages/ProtocolArrow.png";
            }
            else
            {
                defaultViewModel.CBEArroeImagePath = "/telviRo;component/Images/ProtocolArrow.png";
            }
            this.AttachModel(this.defaultViewModel);

        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                messenger.Unregister<object>(this);
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Attaches the model.
        /// </summary>
        /// <param name="defaultViewModel">The base view model.</param>
        public void AttachModel(CBDefaultViewModel defaultViewModel)
        {
            // To display correct title names
            if (pageDisplayId.Equals("5.3"))
            {
                pageDisplayName = "Cardiac";
            }
            else if (pageDisplayId.Equals("6.4") || pageDisplayId.Equals("6.2") || pageDisplayId.Equals("6.3") || pageDisplayId.Equals("6.1"))
            {
                pageDisplayName = "Secondary Exam";
            }
            else if (pageDisplayId.Equals("4.5"))
            {
                pageDisplayName = "Airway";
            }
            else if (pageDisplayId.Equals("4.1"))
            {
                pageDisplayName = "Neuro";
            }
            else if (pageDisplayId.Equals("5.1"))
            {
                pageDisplayName = "Respiratory";
            }

            if (defaultViewModel != null && pageDisplayName != null)
            {
                // Static, so every instance shares the most recently loaded page id.
                SelectedPageId = defaultService.GetSelectedPageId(pageDisplayName).SafeConvert<int>();
                
                // Retriving table rows value
                Tables["PR_CBE"] = defaultService.GetTableRow(
                    "PR_CBE",
                    new Dictionary<string, object>
                        {
                            { ColumnStringDeclarations.PRID, chartDetails.PRID },
                            { "CBE_CATEGORY", SelectedPageId }
                        });
                // The row is loaded by PRID plus category, one row per exam page per chart.
                Tables.ForEach(t => this.defaultViewModel.Tables.AddTableProperty(t.Key, t.Value));               

                // To store the null value in DB for first time
                if (Tables["PR_CBE"]["PRID"] == null)
                {
                    this.defaultViewModel.ListBoxUp = new ObservableCollection<CBDefault>(defaultService.GetValuesForSelectedId(SelectedPageId));
                    this.defaultViewModel.TextUp = pageDisplayName;
                    SaveRole(SelectedPageId);
                }
                else
                {
                    // On a later visit, only checklist items added up to the last access time are
                    // shown. Items added after that stay hidden.
                    DateTime added_date = Tables["PR_CBE"]["ACCESSED_DT"].SafeConvert<DateTime>();
                    this.defaultViewModel.ListBoxUp = new ObservableCollection<CBDefault>(defaultService.GetValuesForSelectedId(SelectedPageId).Where(c => c.Added_DT <= added_date).ToList());
                    this.defaultViewModel.TextUp = defaultService.GetPreviousSelectedPageName(SelectedPageId);
                }
            }
        }

        /// <summary>
        /// Check if row is modified or not.
        /// </summary>
        /// <returns>True or false whether the row is modified or not.</returns>
        private bool IsRowModified()
        {
            object previousValue, currentValue;
            for (int item = 0; item < Tables["PR_CBE"].PropertyNames.Length; item++)
            {
                previousValue = Tables["PR_CBE"].GetOriginalValue(Tables["PR_CBE"].PropertyNames[item]);
                currentValue = Tables["PR_CBE"][Tables["PR_CBE"].PropertyNames[item]];
                if ((Tables["PR_CBE"].PropertyNames[item] != ColumnStringDeclarations.PRID && 
                    previousValue.ToSafeString() != currentValue.ToSafeString()))
                {
                    return true;
                }
            }

            return false;
        }       

        /// <summary>
        /// Saves the table row in another thread
        /// </summary>
        /// <param name="obj">The passed parameter</param>
        private void SaveTableRowThread(object obj)
        {
            using (new Tracer("CBEDefaultController-SaveTableRowThread"))
            {
                // Saves write the row one at a time. A save started while another is still running
                // waits for it.
                lock (this.saveLock)
                {
                defaultService.SaveTableRow(Tables["PR_CBE"], "PR_CBE", "SQL_PR_CBE_ID", "SQL_PR_CBE_ID");
                }

            }
        }

        /// <summary>
        /// Save CBE left list value into database
        /// </summary>
        private void SaveRole(object intSelectedPageId)
        {
            // After selection save the CBE listbox and value to database
            lock (this.saveLock)
            {
            Tables["PR_CBE"]["CBE_CATEGORY"] = intSelectedPageId;
            // The access time marks which checklist items were present for this chart. On a later
            // open, AttachModel shows only items added up to this time.
            Tables["PR_CBE"]["ACCESSED_DT"] = DateTime.Now;
            Tables["PR_CBE"]["PRID"] = chartDetails.PRID;
            }
            // The save runs on a new thread so the page does not wait for the database. The row is
            // shared, so it is modified and written only under the same lock.
            Thread t1 = new Thread(new ParameterizedThreadStart(this.SaveTableRowThread));
            t1.Start();
        }
    }
}
