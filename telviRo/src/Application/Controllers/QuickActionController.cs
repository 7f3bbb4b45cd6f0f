/*
 * Drives a quick-action window for one chart: each selected action category loads a set of
 * buttons, and a click on a button records an entry in PR_VITALS and, for procedure buttons, a
 * matching PR_PROCEDURES row whose comment text is built by CommentGenerator. The Tables
 * dictionary holds one editable row per table and is shared by the saves, the comment generators,
 * the patient-detail bindings and the upload check. The main constructor has to run its setup
 * steps in order, because each step reads tables or lookups that an earlier step filled. Two
 * one-second timers run on thread-pool threads: one refreshes the elapsed time and enabled state
 * of each button, the other refreshes the ETE text. Edits to PT_MAIN, PR_MAIN and the expected
 * hospital time are saved as soon as they happen, through weak property-change listeners.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Messaging;
using telviRo.Data.Repositories;
using telviRo.Framework.Services.Interfaces;
using System.Collections.ObjectModel;

namespace telviRo.Application.Controllers
{
    public class QuickActionController : Controller
    {
        /// <summary>
        /// One working row per table name. PR_VITALS and PR_PROCEDURES are cleared and reused for
        /// every save, the patient tables are bound to the window, and the extra procedure tables
        /// are added on first use in SaveProcedure and kept for later saves.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        
        /// <summary>
        /// Lookup lists held by the controller. They are separate from model.Lookups, even for keys
        /// that both hold, and SaveProcedure hands them to CommentGenerator before any comment is
        /// built.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();

        private VitalController vitalController;
        /// <summary>
        /// Factory that builds a vitals controller for the current chartDetails. A new controller
        /// is created each time the vitals window opens.
        /// </summary>
        private Func<ChartDetails, VitalController> lazyLoadVitalController;
        private ILookupService lookupService;
        private IQuickActionService quickActionService;
        private QuickActionViewModel model;
        private ChartDetails chartDetails;
        /// <summary>
        /// Ticks every second with the model as state and calls UpdateButton on a thread-pool
        /// thread.
        /// </summary>
        private System.Threading.Timer threadTimer;
        /// <summary>
        /// Ticks every second and refreshes the ETE display only. Unlike the property-change
        /// overload of CalculateETE, it does not save anything.
        /// </summary>
        private System.Threading.Timer threadTimerETA;
        IMessenger messenger;
        /// <summary>
        /// Factory for the history dialog model, so each ShowHistory call gets a fresh view model.
        /// </summary>
        private Func<QuickActionHistoryViewModel> historyModel;
        private IPatientInformationService patientInformationService;
        /// <summary>
        /// Builds a chart controller for the current chartDetails. It is only used to run a partial
        /// upload.
        /// </summary>
        private Func<ChartDetails, ChartController> lazyLoadChartControllerForUpload;
        private IMessageBoxService messageBoxService;
        private ChartViewModel chartViewModel;
        private IActivityLogService activityLogService;
        private AuditController audit;

        /// <summary>
        /// Lookup keys needed by each procedure category, keyed by the lower-cased category name.
        /// CreateLookups loads every distinct key once, skipping keys it has already filled.
        /// </summary>
        private readonly Dictionary<string, string[]> ProcedureLookups = new Dictionary<string, string[]>
        {
            {"hosp. notify", new string[]{LookupStringDeclarations.ALERTTYPE, LookupStringDeclarations.CREWID}},
            {"airway", new string[]{LookupStringDeclarations.AIRWAYACTION, LookupStringDeclarations.CREWID}},
            {"cardiac", new string[]{LookupStringDeclarations.CARDIACACTION, LookupStringDeclarations.CREWID, LookupStringDeclarations.CARDIACCPRTYPE, LookupStringDeclarations.LEAD}},
            {"immobilization", new string[]{LookupStringDeclarations.IMMOBASSESSMENT, LookupStringDeclarations.IMMOBSITE, LookupStringDeclarations.IMMOBACTIONS, LookupStringDeclarations.CREWID}},
            {"initiate iv", new string[]{LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.IVTYPE, LookupStringDeclarations.IVSITE, LookupStringDeclarations.CREWID}},
            {"intubation", new string[]{LookupStringDeclarations.CREWID, LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.SECUREDVIA, LookupStringDeclarations.CUFFFILLQTY, LookupStringDeclarations.LARYGNGOSCOPBLADE}},
            {"labs", new string[]{LookupStringDeclarations.CREWID}},
            {"medical consult", new string[]{LookupStringDeclarations.FACILITY, LookupStringDeclarations.CREWID, LookupStringDeclarations.MDCONSULTMETHOD}},
            {"medication", new string[]{LookupStringDeclarations.MEDICATION, LookupStringDeclarations.CREWID, LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.RESPONSE, LookupStringDeclarations.MEDICATIONCOMPLICATION, LookupStringDeclarations.MEDICATIONUNIT, LookupStringDeclarations.MEDICATIONROUTE}},
            {"wasted medication", new string[]{LookupStringDeclarations.MEDICATION, LookupStringDeclarations.CREWID, LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.RESPONSE, LookupStringDeclarations.MEDICATIONCOMPLICATION, LookupStringDeclarations.MEDICATIONUNIT, LookupStringDeclarations.MEDICATIONROUTE}},
            {"titrate", new string[]{LookupStringDeclarations.TITRATEROUTE, LookupStringDeclarations.MEDICATIONUNIT, LookupStringDeclarations.MEDICATION, LookupStringDeclarations.CREWID}},
            {"ventilator", new string[]{LookupStringDeclarations.VENTMODE, LookupStringDeclarations.CREWID}},
            {"drain", new string[]{LookupStringDeclarations.DRAINACTION,LookupStringDeclarations.CREWID,LookupStringDeclarations.SUCCESSFUL,LookupStringDeclarations.DRAINACTION}},
            {"rescue", new string[]{LookupStringDeclarations.RESCUETYPES, LookupStringDeclarations.HYDRAULICS, LookupStringDeclarations.RESCUETOOLS, LookupStringDeclarations.RESCUEREHABS, LookupStringDeclarations.RESCUEACTIVATIONS}},
            {"wound care", new string[]{LookupStringDeclarations.WOUNDCARESITE, LookupStringDeclarations.WOUNDCAREACTION, LookupStringDeclarations.CREWID}},
            {"childbirth", new string[]{LookupStringDeclarations.CHILDBIRTHVARIABILITY, LookupStringDeclarations.CREWID, LookupStringDeclarations.DECELERATIONS, LookupStringDeclarations.CHILDBIRTHUCSTRENGTH}},
            {"critical care", new string[]{LookupStringDeclarations.CREWID, LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.RESPONSE, LookupStringDeclarations.CRITICALACTION}},
            {"operations", new string[]{LookupStringDeclarations.CREWID, LookupStringDeclarations.OPERATIONTIMEOUT, LookupStringDeclarations.OPERATIONWEIGHTTYPE}}
        };

        /// <summary>
        /// Extra table rows the comment generators need, keyed by the lower-cased category.
        /// SaveProcedure loads any that are missing before it builds a procedure row. An empty
        /// array means the category uses only the PR_PROCEDURES row.
        /// </summary>
        private readonly Dictionary<string, string[]> ProceduresTables = new Dictionary<string, string[]>
        {
            {"hosp. notify", new string[]{TableStringDeclarations.PR_REGISTRY_CANDIDATE}},
            {"airway", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"cardiac", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"immobilization", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS,TableStringDeclarations.PR_IMMOB_SITE, TableStringDeclarations.PR_IMMOB_SITE}},
            {"initiate iv", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"intubation", new string[]{TableStringDeclarations.PR_PROC_INTUBATION,TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"labs", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"medical consult", new string[]{}},
            {"medication", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"wasted medication", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"titrate", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"ventilator", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS, TableStringDeclarations.PR_VENT}},
            {"drain", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"extrication", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"rescue", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"wound care", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS, TableStringDeclarations.PR_WOUNDCARE_SITE}},
            {"childbirth", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS, TableStringDeclarations.PR_FETAL_ASSESSMENT}},
            {"critical care", new string[]{TableStringDeclarations.PR_PROC_COMPLICATIONS}},
            {"operations", new string[]{}}
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="QuickActionController"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public QuickActionController(QuickActionViewModel model, Func<QuickActionHistoryViewModel> historyModel, Func<ChartDetails, VitalController> lazyLoadVitalController, AuditController audit
                                    , ILookupService lookupService, IQuickActionService quickActionService, IPatientInformationService iPatientInformationService, ChartDetails chartDetails, IMessenger messenger,
                                    Func<ChartDetails, ChartController> loadChartController, IMessageBoxService messageBoxService, ChartViewModel loadChartViewModel)
        {
            this.model = model;
            this.historyModel = historyModel;
            this.lazyLoadVitalController = lazyLoadVitalController;
            this.audit = audit;
            this.lookupService = lookupService;
            this.quickActionService = quickActionService;
            // This must be assigned before CreateTable runs, because CreateTable loads the patient
            // tables only when the service is set.
            this.patientInformationService = iPatientInformationService;
            this.chartDetails = chartDetails;
            model.DisplayTitle = StringDeclarations.QuickActions;
            // The order matters. Lookups must exist before the comment generators use them,
            // CreateTable fills PT_MAIN and PR_MAIN, CreateNewPatient saves those rows when the
            // chart has no patient yet, and the model can only register tables that are already
            // loaded.
            CreateLookups();
            CreateTable();
            CreateNewPatient();
            AddTableLookupToModel();
            // Reloads the action buttons whenever the model raises a change for SelectedAction.
            AddWeakEventListener(model, OnChangedAction, "SelectedAction");
            // Both timers start one second after construction, with period one second. They may
            // fire before the rest of the constructor finishes.
            threadTimer = new System.Threading.Timer(UpdateButton, model, 1000, 1000);
            threadTimerETA = new System.Threading.Timer(CalculateETE, model, 1000, 1000);
            this.messenger = messenger;
            model.ShowVitalsActivityCommand = new RelayCommand<Object>(ShowVitalsWindow);
            model.UploadCommand = new RelayCommand<Object>(PartialUploadFromQuickAction);
            // Binds the patient combo boxes and the save listeners. It needs the PT_MAIN, PR_MAIN
            // and HOSPSTATUS_PR_DETAILS rows that CreateTable loaded.
            AttachModel(model);
            lazyLoadChartControllerForUpload = loadChartController;
            this.messageBoxService = messageBoxService;
            chartViewModel = loadChartViewModel;
        }
        /// <summary>
        /// Lightweight constructor for saving procedures without a window. Only PR_VITALS and
        /// PR_PROCEDURES get loaded, because patientInformationService is left null here, and
        /// model, messenger and the timers stay unset, so ActionCommand and the window handlers
        /// cannot be used from an instance built this way.
        /// </summary>
        public QuickActionController(ILookupService lookupService, ChartDetails chartDetails, IQuickActionService quickActionService)
        {
            this.chartDetails = chartDetails;
            this.lookupService = lookupService;
            this.quickActionService = quickActionService;
            CreateTable();
        }
        /// <summary>
        /// Not set anywhere in this class. ShowVitalsWindow uses it to reload the activity list, so
        /// whoever creates the controller has to assign it first.
        /// </summary>
        protected IActivityLogService ActivityLogService { get { return this.activityLogService; } set { this.activityLogService = value; } }
        /// <summary>
        /// Refreshes the elapsed time display of every action button.
        /// </summary>
        /// <param name="obj">The quick action view model.</param>
        private void UpdateButton(object obj)
        {
            // Runs on a timer thread. A null state or a model without buttons is skipped, so the
            // timer can tick before any action has been chosen.
            var model = obj as QuickActionViewModel;
            if (model != null && model.ActionButtons != null)
            {
                model.ActionButtons.ForEach(a =>
                {
                    updateTimeSince(a);
                });
            }
        }

        /// <summary>
        /// Refreshes one button from the time since it was last pressed. A button with no TimeLast
        /// keeps its current display, enabled state and colour.
        /// </summary>
        private static void updateTimeSince(QuickActionButton button)
        {
            // Elapsed seconds since the last press. It is negative only if TimeLast lies in the
            // future.
            var DiffSeconds = 0.0;
            if (button.TimeLast.HasValue)
            {
                DiffSeconds = (DateTime.Now.Subtract(button.TimeLast.Value)).TotalSeconds;
                var span = DateTime.Now.Subtract(button.TimeLast.Value);
                // Shows hours only once an hour has passed: 1 h 2 min 5 s shows as 01:02:05, and 4
                // min 7 s shows as 04:07. TotalHours is cast to int, so 26 hours shows as 26:...,
                // not as days.
                if (span.TotalHours >= 1)
                    button.SinceTimeDisplay = String.Format("{0}:{1}:{2}", ((int)span.TotalHours).ToString("00"), Convert.ToInt32(span.Minutes).ToString("00"), Convert.ToInt32(span.Seconds).ToString("00"));
                else
                    button.SinceTimeDisplay = String.Format("{0}:{1}", Convert.ToInt32(span.Minutes).ToString("00"), Convert.ToInt32(span.Seconds).ToString("00"));
                // "2" marks a button pressed more than once, and "0" marks one pressed once.
                button.RunningCondition = (button.ProcCount > 1) ? "2" : "0";
                // Once the press count reaches a positive MaxTime the button stays disabled, and
                // the early return leaves its colour unchanged. A MaxTime of 0 or less means no
                // limit. For example, MaxTime 3 with ProcCount 3 disables the button.
                if (button.ProcCount >= button.MaxTime && button.MaxTime > 0)
                {
                    button.IsEnable = false;
                    return;
                }
                // ActionCommand disables a button when it is clicked. The first tick after the
                // click sees a positive difference and enables it again, so a button is locked for
                // at most about one timer period.
                if (DiffSeconds > 0)
                {
                    button.IsEnable = true;
                }
                // TimeLimit is in seconds. With TimeLimit 300, a button last pressed 301 s ago
                // turns red. A TimeLimit of 0 or less keeps the button black.
                if (button.TimeLimit > 0 && (decimal)DiffSeconds >= button.TimeLimit)
                    button.ColorTimeLimit = StringDeclarations.Red;
                else
                    button.ColorTimeLimit = StringDeclarations.Black;
            }
        }

        /// <summary>
        /// Called when [changed action].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnChangedAction(object source, PropertyChangedEventArgs args)
        {
            // Also called directly with null arguments from ShowAsMainWindow. It does nothing
            // until an action has been selected.
            if (model != null && model.SelectedAction != null)
            {
                // Rebuilds the button list from the service for the selected action's decimal
                // value and this chart's PRID. The new buttons carry their own ProcCount and
                // TimeLast.
                model.ActionButtons = new ObservableCollection<QuickActionButton>(quickActionService.GetQuickActionDetails(model.SelectedAction.Value.GetDecimal(), chartDetails.PRID));
                // Resets the timer so the first refresh of the new buttons comes one second later
                // and then every second.
                threadTimer.Change(1000, 1000);
                model.View.UpdateView(model);
                // The commands are attached after the view update, to the same button objects the
                // view now shows. The history command is enabled only when CanShowHistory allows
                // it.
                model.ActionButtons.ForEach(a =>
                {
                    a.ShowHistory = new RelayCommand<QuickActionButton>(ShowHistory, CanShowHistory);
                    a.ActionClicked = new RelayCommand<QuickActionButton>(ActionCommand);
                });
            }
        }

        /// <summary>
        /// Shows the history window of the action.
        /// </summary>
        /// <param name="actionButton">The action button.</param>
        private void ShowHistory(QuickActionButton actionButton)
        {
            // Reads every recorded entry for this chart and for the button's category, action and
            // comment text.
            var data = new ObservableCollection<QuickActionHistoryButton>(quickActionService.GetQuickActionHistory(
                            chartDetails.PRID, actionButton.ProcedureCategory, actionButton.ProcedureAction, actionButton.ProcedureComments));
            // The factory returns a new dialog model on each call, so titles and items from an
            // earlier history window do not carry over.
            QuickActionHistoryViewModel historyViewModel = historyModel.Invoke();
            historyViewModel.MajorTitle = string.IsNullOrEmpty(actionButton.MajorTitle) ? string.Empty : "Major Title : " + actionButton.MajorTitle;
            historyViewModel.MinorTitle = string.IsNullOrEmpty(actionButton.MinorTitle) ? string.Empty : "Minor Title : " + actionButton.MinorTitle;
            // Buttons with no category get only their latest ProcCount entries, renumbered.
            // Category buttons show every entry the service returned, with its own numbers.
            if (string.IsNullOrEmpty(actionButton.ProcedureCategory))
            {
                // Keeps the ProcCount entries with the highest SrNo. With ProcCount 3 and entries
                // numbered 9, 7, 5 and 2, it keeps 9, 7 and 5.
                historyViewModel.ActionItems = new ObservableCollection<QuickActionHistoryButton>((data.OrderByDescending(c => c.SrNo).Select(c=>c).Take(Convert.ToInt32(actionButton.ProcCount))));
                // Renumbers the kept entries downward from ProcCount, so 9, 7 and 5 become 3, 2
                // and 1. The numbers then run without gaps, which UpdateHistoryCollection needs to
                // find each next entry.
                int i = Convert.ToInt32(actionButton.ProcCount);
                historyViewModel.ActionItems.ForEach(a => a.SrNo = i--);
                // Spans are computed in ascending order, and the list is then shown newest first.
                // The items are the same objects throughout, so the edits made inside
                // UpdateHistoryCollection carry through to the displayed list.
                historyViewModel.ActionItems = new ObservableCollection<QuickActionHistoryButton>((UpdateHistoryCollection(actionButton, historyViewModel.ActionItems.OrderBy(a => a.SrNo).Select(a => a))).OrderByDescending(c => c.SrNo).Select(c => c));
            }
            else
            {
                // Computes the spans on the original items, then shows them ordered by descending
                // SrNo.
                UpdateHistoryCollection(actionButton, data);
                historyViewModel.ActionItems = new ObservableCollection<QuickActionHistoryButton>(data.OrderByDescending(c => c.SrNo).Select(c => c));
            }
            historyViewModel.ShowDialog(model.View);
        }

        /// <summary>
        /// Sets the title, the span display and the formatted time on every entry, and returns the
        /// same sequence it was given.
        /// </summary>
        private IEnumerable<QuickActionHistoryButton> UpdateHistoryCollection(QuickActionButton actionButton, IEnumerable<QuickActionHistoryButton> collection)
        {
            collection.ForEach(c =>
            {
                c.Title = actionButton.MajorTitle;
                // Finds the entry whose SrNo is exactly one higher. With numbers 1, 2 and 3, entry
                // 1 measures to entry 2's time, and entry 3, which has no successor, measures to
                // now. A gap in the numbering also makes the span run to now.
                QuickActionHistoryButton nextButton = collection.FirstOrDefault(cs => cs.SrNo == c.SrNo + 1);
                TimeSpan span;
                if (nextButton != null)
                    span = nextButton.Dt.Subtract(c.Dt);
                else
                    span = DateTime.Now.Subtract(c.Dt);

                // Same format as the buttons: hh:mm:ss from one hour up, otherwise mm:ss.
                if (span.TotalHours >= 1)
                    c.SinceTimeDisplay = String.Format("{0}:{1}:{2}", ((int)span.TotalHours).ToString("00"), Convert.ToInt32(span.Minutes).ToString("00"), Convert.ToInt32(span.Seconds).ToString("00"));
                else
                    c.SinceTimeDisplay = String.Format("{0}:{1}", Convert.ToInt32(span.Minutes).ToString("00"), Convert.ToInt32(span.Seconds).ToString("00"));
                // Formats the time with the date-time format of the current culture setting on
                // FenveVoContext.
                c.LastTimeDisplay = c.Dt.ToString(FenveVoContext.Current.DateCulture.DateTimeFormat);
            });
            return collection;
        }
        /// <summary>
        /// History is offered only after more than one press, so a button pressed once has no
        /// history command.
        /// </summary>
        private bool CanShowHistory(QuickActionButton actionButton)
        {
            return actionButton != null && actionButton.ProcCount > (decimal)1;
        }

        /// <summary>
        /// Actions the command.
        /// </summary>
        /// <param name="actionButton">The action button.</param>
        internal void ActionCommand(QuickActionButton actionButton)
        {
            // Counts repeat presses while TimeLast lies in the past. The first press, when
            // TimeLast is empty, starts the count at 1.
            if (actionButton.TimeLast.HasValue && (DateTime.Now.Subtract(actionButton.TimeLast.Value)).TotalSeconds > 0)
                actionButton.ProcCount += 1;
            else
                actionButton.ProcCount = 1;

            // Stamping TimeLast and disabling the button here is what lets the timer re-enable it
            // and restart its elapsed-time display.
            actionButton.TimeLast = DateTime.Now;
            actionButton.IsEnable = false;
            // Saves before the message is sent, so the activity log controller that receives it
            // can find the new rows.
            SaveProcedure(actionButton);
            // Sends a null payload addressed to ActivityLogController. The message carries no
            // data.
            messenger.Send<object, ActivityLogController>(null);
        }


        /// <summary>
        /// Writes a PR_VITALS row for every click. For procedure buttons (ButtonType 1 with a
        /// category) it then writes a PR_PROCEDURES row whose EVENTID points at that vitals row.
        /// </summary>
        public void SaveProcedure(QuickActionButton actionButton)
        {
            decimal eventId = 0;
            // Clears every column of the shared row, then accepts the changes, so values from the
            // previous click are neither saved again nor seen as pending edits.
            Tables[TableStringDeclarations.PR_VITALS].PropertyNames.ForEach(p => { Tables[TableStringDeclarations.PR_VITALS][p] = null; });
            Tables[TableStringDeclarations.PR_VITALS].AcceptChanges();
            Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT] = DateTime.Now;
            Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_ACTION] = actionButton.ProcedureCategory;
            Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.VS_COMMENT] = actionButton.ProcedureComments;
            // A placeholder until the save below produces the row's id.
            Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID] = eventId;
            Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.PRID] = chartDetails.PRID;
            Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.SQL_PR_VITALS_ID] = null;
            // The key column is nulled just before this first save, and after it the code reads
            // the id the save left in SQL_PR_VITALS_ID and uses it as the event id.
            quickActionService.SaveTableRow(Tables[TableStringDeclarations.PR_VITALS], TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.SQL_PR_VITALS_ID, ColumnStringDeclarations.SQL_PR_VITALS_ID);
            // For example, if the save gives the row id 512, then eventId becomes 512.
            eventId = Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.SQL_PR_VITALS_ID].GetDecimal();
            Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID] = eventId;
            // The second save stores the row with EVENTID equal to its own id, 512 in the example,
            // and the procedure row below gets the same value.
            quickActionService.SaveTableRow(Tables[TableStringDeclarations.PR_VITALS], TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.SQL_PR_VITALS_ID, ColumnStringDeclarations.SQL_PR_VITALS_ID);

            // Buttons without a category, or with any ButtonType other than 1, record only the
            // vitals entry.
            if (string.IsNullOrEmpty(actionButton.ProcedureCategory) || actionButton.ButtonType != 1)
                return;
            // The map is keyed by the lower-cased category, so "Wound Care" finds "wound care".
            // Each table is fetched only once and is then kept in Tables for later clicks.
            if (ProceduresTables.ContainsKey(actionButton.ProcedureCategory.ToLower()))
                ProceduresTables[actionButton.ProcedureCategory.ToLower()].ForEach(l =>
                {
                    if (!Tables.ContainsKey(l))
                        Tables[l] = quickActionService.GetTableRow(l, new Dictionary<string, object>());
                });
            // The procedure row is cleared and its changes accepted in the same way as the vitals
            // row above.
            Tables[TableStringDeclarations.PR_PROCEDURES].PropertyNames.ForEach(p => { Tables[TableStringDeclarations.PR_PROCEDURES][p] = null; });
            Tables[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();
            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3] = actionButton.ProcedureAction;
            // FIELD4 gets a fixed code for both medication categories and another for Medical
            // Consult. Every other category leaves FIELD4 null.
            if (actionButton.ProcedureCategory == StringDeclarations.Medication || actionButton.ProcedureCategory == StringDeclarations.WastedMedication)
                Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = StringDeclarations.a;
            if (actionButton.ProcedureCategory == StringDeclarations.Medical_Consult)
                Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = StringDeclarations._0;
            // Defaults for S, U and SEQ. The Initiate IV branch below replaces S and U with values
            // from ProcedureInfo.
            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S] = 0;
            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.U] = 1;
            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.SEQ] = 1;
            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = actionButton.ProcedureCategory;
            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = chartDetails.PRID;
            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID] = FenveVoContext.Current.CurrentUser.UserId;
            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = eventId;
            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.SQL_PR_PROCEDURES_ID] = null;
            // CommentGenerator keeps lookups in a static property. They are set here before each
            // save because ShowVitalsWindow clears them after the vitals window closes.
            CommentGenerator.Lookups = Lookups;
            // Without ProcedureInfo the row is saved with no generated comment and no extra
            // fields, for every category.
            if (!string.IsNullOrEmpty(actionButton.ProcedureInfo))
            {
                // ProcedureInfo is a '|'-separated list, and each branch reads fixed positions
                // from it. Medication and Cardiac need at least 5 parts, and Ventilator,
                // Immobilization and Initiate IV need at least 3.
                var proData = actionButton.ProcedureInfo.Split('|');
                // The cases must match the category's exact casing, unlike the lower-cased keys in
                // the table maps. A category with no case here is saved without a comment.
                switch (actionButton.ProcedureCategory)
                {
                    case "Hosp. Notify":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetHospitalNotifyComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_REGISTRY_CANDIDATE]);
                        break;
                    case "Airway":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetAirwayComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS], null);
                        break;
                    case "Intubation":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetIntubationComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_INTUBATION], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS], null, null, null);
                        break;
                    case "Labs":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetLabComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS], new DataView());
                        break;
                    case "Medical Consult":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetMDConsultComment(Tables[TableStringDeclarations.PR_PROCEDURES]);
                        break;
                    case "Titrate":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetTitrateComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                        break;
                    case "Drain":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetDrainComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS], "Drain");
                        break;
                    case "Extrication":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetExtricationComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS], StringDeclarations.Extrication);
                        break;
                    case "Rescue":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetRescueComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                        break;
                    case "Wound Care":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetWoundCareComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS], Tables[TableStringDeclarations.PR_WOUNDCARE_SITE]);
                        break;
                    case "Childbirth":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetChildBirthComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_FETAL_ASSESSMENT], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS], "Childbirth");
                        break;
                    case "Critical Care":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetCriticalCareComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                        break;
                    case "Operations":
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetOperationsComment(Tables[TableStringDeclarations.PR_PROCEDURES]);
                        break;
                    case "Medication":
                    case "Wasted Medication":
                        // With ProcedureInfo "p0|p1|A|B|C", FIELD1 gets A, FIELD6 gets B and
                        // FIELD2 gets C. The fields are filled before GetMedicationComment runs
                        // because the comment reads them from the row.
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = proData[2];
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = proData[3];
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = proData[4];
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetMedicationComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                        break;
                    case "Ventilator":
                        // Only the third part is used, and it goes to FIELD5 before the comment is
                        // built.
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = proData[2];
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetVentilatorComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS], Tables[TableStringDeclarations.PR_VENT]);
                        break;
                    case "Immobilization":
                        // Only the third part is used, and it goes to FIELD1. The PR_IMMOB_SITE
                        // row is passed to the generator for both site arguments.
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = proData[2];
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetImmobilizationComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS], Tables[TableStringDeclarations.PR_IMMOB_SITE], Tables[TableStringDeclarations.PR_IMMOB_SITE]);
                        break;
                    case "Cardiac":
                        // The 12-Lead EKG action reads FIELD5 from the fourth part, and every
                        // other cardiac action reads it from the third. FIELD6 always comes from
                        // the fifth part.
                        if (actionButton.ProcedureAction == "12-Lead EKG")
                            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = proData[3];
                        else
                            Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = proData[2];
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = proData[4];
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetCardiacComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                        break;
                    case "Initiate IV":
                        // With "1|0|X", U becomes "1", S becomes "0" and FIELD1 becomes "X",
                        // replacing the defaults set above.
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.U] = proData[0];
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S] = proData[1];
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = proData[2];
                        Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = CommentGenerator.GetIVComment(Tables[TableStringDeclarations.PR_PROCEDURES], Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                        break;
                }
            }
            // The key was nulled above, as for the vitals row. The procedure row is saved for
            // every procedure button, whether or not a comment was generated.
            quickActionService.SaveTableRow(Tables[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
        }
        /// <summary>
        /// Creates the lookups.
        /// </summary>
        private void CreateLookups()
        {
            //Create Lookups for Quick Actions
            model.QuickActions = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.MDC_QUICK));

            //Add a Default NA Item to the Lookup
            Lookups[LookupStringDeclarations.CARDIACENERGYSETTING] = new ObservableCollection<object> {
                new LookupValue { Display = string.Empty, Value = -1 }};
            // Like the entry just above, this list holds only a blank item whose value is -1.
            // These two lists are not loaded from the lookup service.
            Lookups[LookupStringDeclarations.CARDIACTYPE] = new ObservableCollection<object> {
                new LookupValue { Display = string.Empty, Value = -1 }};

            //Add two required lookup for the left side window for updated Age Details
            Lookups[LookupStringDeclarations.Gender] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.Gender));
            // The model gets its own copy from a second service call. The combo-box properties in
            // AddPropertyForComboBox search the model's list, and the comment generators use the
            // controller's list.
            model.Lookups[LookupStringDeclarations.Gender] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.Gender));
            Lookups[LookupStringDeclarations.AgeType] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.AgeType));
            model.Lookups[LookupStringDeclarations.AgeType] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.AgeType));
            Lookups[LookupStringDeclarations.HOSPITALSRECEIVING] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.HOSPITALSRECEIVING));
            model.Lookups[LookupStringDeclarations.HOSPITALSRECEIVING] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.HOSPITALSRECEIVING));

            //create lookups for all procedures
            Lookups[LookupStringDeclarations.RESPONSE] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.RESPONSE));
            // The only item is a blank one whose value is null.
            Lookups[LookupStringDeclarations.AUTHORIZATION] = new ObservableCollection<object> {
                new LookupValue { Display = string.Empty, Value = null }};
            Lookups[LookupStringDeclarations.COMPLICATIONS] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.COMPLICATIONS));
            // The crew list holds only the current user, shown as first and last name with the
            // user id as the value.
            Lookups[LookupStringDeclarations.CREWID] = new ObservableCollection<object>(new[]{new LookupValue { Display = string.Format("{0} {1}",FenveVoContext.Current.CurrentUser.FirstName, FenveVoContext.Current.CurrentUser.LastName),
                                                                                          Value = FenveVoContext.Current.CurrentUser.UserId}});
            // Fills every lookup that any procedure category needs. The ContainsKey check leaves
            // the lists set above untouched, such as CREWID, RESPONSE and COMPLICATIONS, and skips
            // keys that appear more than once.
            ProcedureLookups.Values.ForEach(p =>
            {
                p.ForEach(l =>
                {
                    if (!Lookups.ContainsKey(l))
                        Lookups[l] = new ObservableCollection<object>(lookupService.GetLookupFor(l));
                });
            });
        }

        /// <summary>
        /// Creates the table.
        /// </summary>
        private void CreateTable()
        {
            // Loads the working rows for this chart's PRID. Both constructors call this, so
            // SaveProcedure always has these two rows.
            Tables[TableStringDeclarations.PR_VITALS] = quickActionService.GetTableRow(TableStringDeclarations.PR_VITALS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, chartDetails.PRID } });
            Tables[TableStringDeclarations.PR_PROCEDURES] = quickActionService.GetTableRow(TableStringDeclarations.PR_PROCEDURES, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, chartDetails.PRID } });
            // The patient tables and the model snapshot are loaded only when the service exists,
            // which is only for the main constructor. That keeps the lightweight constructor from
            // touching the null model.
            if (patientInformationService != null)
            {
                Tables[TableStringDeclarations.PT_MAIN] = patientInformationService.GetEditablePatientDetails(chartDetails.PTID);
                Tables[TableStringDeclarations.PR_MAIN] = patientInformationService.GetEditablePatientDetailsPRMain(chartDetails.PRID);
                Tables[TableStringDeclarations.HOSPSTATUS_PR_DETAILS] = patientInformationService.Get_HOSPSTATUS_PR_DETAILS(chartDetails.PRID);
                // Wraps the rows for binding in the window. AttachModel later adds the combo-box
                // properties to these wrappers.
                model.TablesNew[TableStringDeclarations.PT_MAIN] = new TableDynamicModel(Tables[TableStringDeclarations.PT_MAIN]);
                model.TablesNew[TableStringDeclarations.PR_MAIN] = new TableDynamicModel(Tables[TableStringDeclarations.PR_MAIN]);
                model.TablesNew[TableStringDeclarations.HOSPSTATUS_PR_DETAILS] = new TableDynamicModel(Tables[TableStringDeclarations.HOSPSTATUS_PR_DETAILS]);
                // These six values are a snapshot that PartialUploadFromQuickAction compares
                // against later to see whether anything changed. An empty age counts as 0.
                model.Age = !string.IsNullOrEmpty(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE].ToSafeString()) ? Convert.ToInt32(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE]) : 0;
                model.AgeType = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString();
                model.Gender = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SEX].ToSafeString();
                // Convert.ToDateTime returns DateTime.MinValue for a null value, and the
                // timer-driven CalculateETE shows "00:00" for exactly that value.
                model.ETA = Convert.ToDateTime(Tables[TableStringDeclarations.HOSPSTATUS_PR_DETAILS][ColumnStringDeclarations.DT_EXPECTED]);
                model.REC_ID = Convert.ToInt32(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID]);
                model.CC = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CC].ToSafeString();
            }
        }
        /// <summary>
        /// Registers each row loaded so far under its table name. The extra procedure rows are
        /// added to Tables later and are not registered.
        /// </summary>
        private void AddTableLookupToModel()
        {
            //Encapsulate each table
            Tables.ForEach(t => model.Tables.AddTableProperty(t.Key, t.Value));
        }

        /// <summary>
        ///  Shows the window by QUick Action 
        /// </summary>
        public void ShowAsMainWindow(IView parentWindow, ChartViewModel chartModel)
        {
            // Restores the action chosen the last time this chart's window was open. The handler
            // is then called directly, so the buttons load even if setting the property raises no
            // change.
            model.SelectedAction = chartModel.LastQuickSelection;
            OnChangedAction(null, null);
            // The chart's activity log, reloaded after vitals are entered from this window.
            model.ActivityLogView = chartModel.ActivityLogView;
            // After ShowDialog returns, the current choice is written back to the chart model for
            // the next opening.
            model.ShowDialog(parentWindow);
            chartModel.LastQuickSelection = model.SelectedAction;
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            // We dispose our timers when QuickActionController is disposed.
            if (disposing)
            {
                // Do actual cleanup
                base.Dispose(disposing);
                // Each timer is stopped with Infinite before it is disposed, and the field is then
                // nulled, so calling Dispose a second time skips both timers.
                if (threadTimer != null)
                {
                    threadTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                    threadTimer.Dispose();
                }
                threadTimer = null;
                if (threadTimerETA != null)
                {
                    threadTimerETA.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                    threadTimerETA.Dispose();
                }
                threadTimerETA = null;
            }
        }

        /// <summary>
        /// Runs only for a chart with no patient yet (PTID 0 or less). It saves PT_MAIN first to
        /// obtain a PTID, then links and saves PR_MAIN.
        /// </summary>
        private void CreateNewPatient()
        {
            if (chartDetails.PTID <= 0)
            {
                // Nulling the key before the save lets the save assign PTID. The code then copies
                // that PTID into PR_MAIN and into chartDetails, so later loads and saves use it.
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SQL_PT_MAIN_ID] = null;
                patientInformationService.SavePatientDetails(Tables[TableStringDeclarations.PT_MAIN], ColumnStringDeclarations.SQL_PT_MAIN_ID, TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID);
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID];
                chartDetails.PTID = Convert.ToDecimal(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID]);
                var primaryKeys = new Dictionary<string, object>();
                primaryKeys.Add("PTID", Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID]);
                // Reads the PT_MAIN row back by its new PTID to get SQL_PT_MAIN_ID, which the
                // in-memory row needs for later saves through Save_PT_Main_Details.
                var row = patientInformationService.GetTableRow("PT_MAIN", primaryKeys);
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SQL_PT_MAIN_ID] = row.Value("SQL_PT_MAIN_ID").ToSafeString();
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID];
                patientInformationService.SavePatientDetails(Tables[TableStringDeclarations.PR_MAIN], ColumnStringDeclarations.SQL_PR_MAIN_ID, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.PRID);
            }
        }
        /// <summary>
        /// Opens the vitals window for this chart. It writes an audit entry first and clears the
        /// selected event and procedure before the vitals controller is built from chartDetails.
        /// </summary>
        private void ShowVitalsWindow(Object sender)
        {
            audit.ChartDetails = chartDetails;
            audit.AddChartAuditLog("The user clicked on Vitals button.");
            chartDetails.SelectedEventId = 0;
            chartDetails.SelectedProcedure = null;
            vitalController = lazyLoadVitalController(chartDetails);
            // When the vitals window updates the label columns, they are copied into this
            // controller's PR_MAIN row with IsStopRaiseChange set, and the flag is reset
            // afterward. PR_MAIN's change listener would otherwise save the row for each copied
            // value.
            vitalController.UpdatePrMainFromAdvanceVital = delegate (TableRow prmain)
            {
                Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VS_OPT1_LABEL] = prmain[ColumnStringDeclarations.VS_OPT1_LABEL];
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VS_OPT2_LABEL] = prmain[ColumnStringDeclarations.VS_OPT2_LABEL];
                Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
            };
            // Clears CommentGenerator's static lookups after the vitals window returns.
            // SaveProcedure sets them again before every save.
            vitalController.ShowAsMainWindow(model.View); CommentGenerator.Lookups = null;
            // The activity list is refreshed only when ShowAsMainWindow has attached the chart's
            // log view. ActivityLogService must be set by then.
            if (this.model.ActivityLogView != null)
            {
                this.model.ActivityLogView.Activities = this.ActivityLogService.GetAllActivities(this.chartDetails.PRID);
            }
        }

        #region New Controls for Patient Detials
        /// <summary>
        /// Adds the combo-box values for sex, age type and receiving hospital. Each property maps a
        /// lookup item to and from one column of its table.
        /// </summary>
        private void AddComboBoxProperty(QuickActionViewModel model)
        {
            AddPropertyForComboBox(model.TablesNew, TableStringDeclarations.PT_MAIN, "SEXVALUE", LookupStringDeclarations.Gender, ColumnStringDeclarations.SEX);
            AddPropertyForComboBox(model.TablesNew, TableStringDeclarations.PT_MAIN, "AGETYPEVALUE", LookupStringDeclarations.AgeType, ColumnStringDeclarations.AGE_TYPE);
            AddPropertyForComboBox(model.TablesNew, TableStringDeclarations.PR_MAIN, "REC_IDVALUE", LookupStringDeclarations.HOSPITALSRECEIVING, ColumnStringDeclarations.REC_ID);
        }

        /// <summary>
        /// The getter returns the first item in the model's lookup list whose Value matches the
        /// column, or null when none matches. The setter writes the chosen item's Value into the
        /// column and keeps the current value when the selection is null.
        /// </summary>
        private void AddPropertyForComboBox(TableDynamicList tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            // Both lambdas read this.model and Tables when they run, not the model argument, so
            // they always see the controller's current rows.
            tables[tableName].Property(propertyName, typeof(LookupValue), () => model.Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault(),
                                        s => Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : Tables[tableName][lookupForProperty]);
        }

        /// <summary>
        /// Each listener is removed before it is added, so calling this more than once does not
        /// attach it twice.
        /// </summary>
        private void AttachModel(QuickActionViewModel model)
        {
            AddComboBoxProperty(model);
            // Any property change on PT_MAIN or PR_MAIN saves the whole row at once.
            RemoveWeakEventListener(Tables[TableStringDeclarations.PT_MAIN], Save_PT_Main_Details);
            AddWeakEventListener(Tables[TableStringDeclarations.PT_MAIN], Save_PT_Main_Details);
            RemoveWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], Save_PR_Main_Detials);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], Save_PR_Main_Detials);
            // For HOSPSTATUS_PR_DETAILS only changes to DT_EXPECTED are observed. They refresh the
            // ETE text and save the row.
            RemoveWeakEventListener(Tables[TableStringDeclarations.HOSPSTATUS_PR_DETAILS], CalculateETE, ColumnStringDeclarations.DT_EXPECTED);
            AddWeakEventListener(Tables[TableStringDeclarations.HOSPSTATUS_PR_DETAILS], CalculateETE, ColumnStringDeclarations.DT_EXPECTED);
        }

        /// <summary>
        /// Saves PT_MAIN after every change and copies the current sex into chartDetails.Gender, so
        /// other users of chartDetails see the edit.
        /// </summary>
        private void Save_PT_Main_Details(object sender, PropertyChangedEventArgs args)
        {
            using (new Tracer("PatientDetailsController-Save_PT_Main_Details"))
            {
                //Actual Patient Details
                double age = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE].GetDouble();
                string ageType = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString();
                if (chartDetails != null)
                {
                    chartDetails.Gender = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SEX].ToSafeString();
                }

                // PTID is passed as the key column, and in CreateNewPatient the same call produces
                // the PTID.
                patientInformationService.SavePatientDetails(Tables[TableStringDeclarations.PT_MAIN], ColumnStringDeclarations.SQL_PT_MAIN_ID, TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID);
            }
        }
        /// <summary>
        /// Saves PR_MAIN, keyed by PRID, after every change to it.
        /// </summary>
        private void Save_PR_Main_Detials(object sender, PropertyChangedEventArgs args)
        {
            using (new Tracer("PatientDetailsController-Save_PR_Main_Details"))
            {
                patientInformationService.SavePatientDetails(Tables[TableStringDeclarations.PR_MAIN], ColumnStringDeclarations.SQL_PR_MAIN_ID, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.PRID);
            }
        }
        /// <summary>
        /// Called only from the property-change overload of CalculateETE, so it runs only after
        /// DT_EXPECTED has changed.
        /// </summary>
        private void Save_HOSPSTATUS_PR_DETAILS(object sender, PropertyChangedEventArgs args)
        {
            using (new Tracer("PatientDetailsController-Save_HOSPSTATUS_PR_DETAILS"))
            {
                // Copies PR_MAIN's PRID into the row before saving, so the hospital-status row
                // always refers to the same record as PR_MAIN.
                Tables[TableStringDeclarations.HOSPSTATUS_PR_DETAILS][ColumnStringDeclarations.PRID] = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID];
                patientInformationService.SAVE_HOSPSTATUS_PR_DETAILS(Tables[TableStringDeclarations.HOSPSTATUS_PR_DETAILS], ColumnStringDeclarations.SQL_HOSPSTATUS_PR_DETAILS_ID,
                                                        TableStringDeclarations.HOSPSTATUS_PR_DETAILS, ColumnStringDeclarations.SQL_HOSPSTATUS_PR_DETAILS_ID);
            }
        }

        /// <summary>
        /// Computes the age from DOB and picks a unit: hours under 25 hours, days under one month,
        /// months under one year, otherwise whole years.
        /// </summary>
        private void OnDOBChanged(object sender, PropertyChangedEventArgs args)
        {
            // A missing DOB clears the age and age type.
            if (Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB] == null)
            {
                SetAge(0, string.Empty);
                return;
            }
            // The elapsed time is measured against the current time, while DateDifference below
            // uses today's date without a time.
            var dob = Convert.ToDateTime(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB]);
            var diff = DateTime.Now.Subtract(dob);
            var currentAge = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE].GetDouble();
            var currentAgeType = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString();
            //Test if the date is in the future -> then return age = 0
            if (diff.TotalHours < 0)
            {
                // A DOB in the future also clears the age.
                SetAge(0, string.Empty);
                return;
            }
            //Get the correct difference between two dates
            var d = new DateDifference(dob, DateTime.Now.Date);
            // From 0 to 25 hours the age is whole hours: a birth 10.5 hours ago gives 10 h. A DOB
            // at exactly midnight counts as having no time part and gives 0 h.
            if (diff.TotalHours >= 0 && diff.TotalHours < 25)
            {
                currentAge = Math.Floor(diff.TotalHours);
                if (dob.Hour == 0 && dob.Minute == 0 && dob.Second == 0)
                {
                    currentAge = 0;
                }
                currentAgeType = "h";
            }
            else if ((diff.TotalDays >= 1) && (d.Months <= 0) && (d.Years <= 0))
            {
                // From one day up to less than a month the age is the day count from
                // DateDifference, for example 12 d.
                currentAge = d.Days;
                currentAgeType = "d";
            }
            else if (d.Years <= 0)
            {
                // Under one year the age is the month count from DateDifference, for example 7 m.
                currentAge = d.Months;
                currentAgeType = "m";
            }
            else if (diff.TotalDays >= 365)
            {
                // Years are counted from total days with each leap day crossed removed first. If
                // DateDifference already shows a year but fewer than 365 days have passed, no
                // branch runs and the stored age is kept.
                currentAgeType = "y";
                var leap = 0;
                // The birth year adds a leap day only when the birth falls before March, that is,
                // before the 29th of February.
                if (DateTime.IsLeapYear(dob.Year) && dob.Month < 3)
                {
                    leap = 1;
                }
                // Every later leap year up to and including the current year adds one more day.
                for (int i = dob.Year + 1; i <= DateTime.Now.Year; i++)
                {
                    if (DateTime.IsLeapYear(i))
                        leap++;
                }
                // For example, 3653 days with 3 leap days gives floor(3650 / 365) = 10 years.
                currentAge = Math.Floor((diff.Days - leap) / 365.0);
            }
            SetAge(currentAge, currentAgeType);
        }

        /// <summary>
        /// Writes the age and the unit into PT_MAIN and tells the bound view that both the columns
        /// and their combo-box values changed.
        /// </summary>
        private void SetAge(Double currentAge, string CurrentAgeType)
        {
            // Accepting changes first means the new values are the only pending edits on the row.
            Tables[TableStringDeclarations.PT_MAIN].AcceptChanges();
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE] = CurrentAgeType;
            // An empty unit together with 0 stores a null age rather than "0", which is how the
            // DOB branches above clear the age.
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE] =
                string.IsNullOrEmpty(CurrentAgeType) && currentAge == 0 ? (object)null : Convert.ToString(currentAge);
            // Both the raw columns and the AGETYPEVALUE/AGEVALUE properties are raised, so text
            // fields and combo boxes both refresh.
            model.TablesNew[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.AGE_TYPE);
            model.TablesNew[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("AGETYPEVALUE");
            model.TablesNew[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.AGE);
            model.TablesNew[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("AGEVALUE");
        }
        /// <summary>
        /// Runs when DT_EXPECTED changes. It shows the time left as hours:minutes and then saves
        /// the hospital-status row.
        /// </summary>
        private void CalculateETE(object sender, PropertyChangedEventArgs args)
        {
            var ExpectedDateTime = Convert.ToDateTime(Tables[TableStringDeclarations.HOSPSTATUS_PR_DETAILS][ColumnStringDeclarations.DT_EXPECTED]);
            DateTime CurrDateTime = DateTime.Now;
            var span = ExpectedDateTime - CurrDateTime;
            // The parts are not zero-padded: 1 h 5 min shows as 1:5. A time in the past gives
            // negative parts, and whole days are not included in the hours.
            model.ModelETE = span.Hours + ":" + span.Minutes;
            Save_HOSPSTATUS_PR_DETAILS(sender, args);
        }
        /// <summary>
        /// Timer callback that only refreshes the display and saves nothing. It reads
        /// HOSPSTATUS_PR_DETAILS, which exists only when the main constructor loaded it.
        /// </summary>
        private void CalculateETE(object obj)
        {
            var ExpectedDateTime = Convert.ToDateTime(Tables[TableStringDeclarations.HOSPSTATUS_PR_DETAILS][ColumnStringDeclarations.DT_EXPECTED]);
            DateTime CurrDateTime = DateTime.Now;
            var span = ExpectedDateTime - CurrDateTime;
            // An empty expected time converts to DateTime.MinValue and shows as "00:00" rather
            // than a large negative span.
            if (ExpectedDateTime == DateTime.MinValue)
            {
                model.ModelETE = "00:00";
            }
            else
                model.ModelETE = span.Hours + ":" + span.Minutes;
        }



        #endregion

        #region PartialUpload from Quick Action
        /// <summary>
        /// Runs a partial chart upload from this window, but only when a receiving hospital is set
        /// and at least one of the snapshot values has changed.
        /// </summary>
        private void PartialUploadFromQuickAction(Object sender)
        {
            // A REC_ID that is null or 0 or less skips the upload silently, with no message.
            if (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID] != null && Convert.ToInt32(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID]) > 0)
            {
                // Compares age, age type, sex, expected time, receiving hospital and CC with the
                // values captured in CreateTable or after the last upload. An empty age counts as
                // 0 here too.
                if (model.Age != (!string.IsNullOrEmpty(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE].ToSafeString()) ? Convert.ToInt32(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE]) : 0) ||
                            model.AgeType != Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString() ||
                            model.Gender != Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SEX].ToSafeString() ||
                            model.ETA != Convert.ToDateTime(Tables[TableStringDeclarations.HOSPSTATUS_PR_DETAILS][ColumnStringDeclarations.DT_EXPECTED]) ||
                            model.REC_ID != Convert.ToInt32(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID]) ||
                            model.CC != Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CC].ToSafeString())
                {
                    // The upload runs through a freshly built chart controller for this chart.
                    lazyLoadChartControllerForUpload(chartDetails).UploadPartialChart();

                    // After the upload the snapshot is refreshed, so a second click with no new
                    // edits shows the information message instead of uploading again.
                    model.Age = !string.IsNullOrEmpty(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE].ToSafeString()) ? Convert.ToInt32(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE]) : 0;
                    model.AgeType = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString();
                    model.Gender = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SEX].ToSafeString();
                    model.ETA = Convert.ToDateTime(Tables[TableStringDeclarations.HOSPSTATUS_PR_DETAILS][ColumnStringDeclarations.DT_EXPECTED]);
                    model.REC_ID = Convert.ToInt32(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID]);
                    model.CC = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CC].ToSafeString();
                }
                else
                    this.messageBoxService.ShowOk(StringDeclarations.Information, StringDeclarations.UploadInformation, Framework.Services.Interfaces.CustomDialogIcon.Information);
            }
        }
        #endregion
    }
}
