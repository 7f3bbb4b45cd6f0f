/*
 * Drives a protocol flowchart panel for one chart. It builds category, protocol and step view
 * models from the cached protocol and button tables, restores saved progress from the chart's
 * PT_PROTOCOL_ACTION rows, and writes a row back each time a step is acted on. Categories raise
 * OpenProcedure, AddProtocol and FindProtocol events that this controller handles: it opens the
 * vital window, asks to confirm comments, or chains a decision protocol into the selected
 * procedure, and each path saves through SaveProtocolActionTableRow. A one-second timer posts to
 * the captured synchronization context to refresh the elapsed-time text of recurring commands and
 * the four that are shown.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Threading;

    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Messaging;
    using telviRo.Framework.Services.Interfaces;

    /// <summary>
    /// One TableRow buffer is reused by every save and fully cleared each time, so saves run one
    /// after another against the same object.
    /// </summary>
    public class ProtocolController : Controller
    {
        #region Private Variables
        IProtocolService protocolService;
        /// <summary>
        /// Created in Initialize when saved rows exist, otherwise on the first save; it first fires
        /// after 1000 ms and then every 1000 ms until Dispose.
        /// </summary>
        System.Threading.Timer updateElapsedTimer;
        ChartDetails chartDetails;
        /// <summary>
        /// Protocol and button tables taken from FenveVoContext.Current in LoadFromDatabase; button
        /// rows become flowchart nodes, and category rows give names to decision protocols.
        /// </summary>
        DataTable allCategory;        DataTable allButton;
        IMessageBoxServiceView messageBoxService;
        IView parentView;
        /// <summary>
        /// Row buffer holding the action table's columns; SaveProtocolActionTableRow nulls every
        /// property before filling it, so no value from an earlier save carries over.
        /// </summary>
        TableRow protocol_action_table;
        /// <summary>
        /// All action rows for this chart (PRID equal to ChartId), read once in the constructor and
        /// used both to rebuild procedures and to restore each step's saved state.
        /// </summary>
        DataTable allProceduresFromDataBase;
        public delegate void ToolboxEventHandler(object sender);
        /// <summary>
        /// Raised again from the vital controller's ToolboxOpen, so the panel's owner gets that
        /// event without holding the vital controller.
        /// </summary>
        public event ToolboxEventHandler ToolboxOpen;
        /// <summary>
        /// Button-type lookup; GetNode maps each row's BUTTON_TYPE to one of these, and a row with
        /// no matching type yields no node.
        /// </summary>
        List<LookupValue> protocolButtonTypes;
        IMessenger messenger;
        /// <summary>
        /// Set when a recurring command finishes in OpenProcedureOrVital; the next timer tick
        /// rebuilds the recurring list and clears it.
        /// </summary>
        bool IsUpadteRecurringCollection;
        IConfigurationService configurationService;
        /// <summary>
        /// Called on demand; OpenProcedureOrVital asks for a VitalController on every procedure or
        /// vitals open.
        /// </summary>
        Func<ChartDetails, VitalController> lazyLoadVitalController;
        Func<DocumentViewController> lazyLoadDocumentViewController;
        /// <summary>
        /// Result of FindProcessedProtocolCommandInChart during restore: a processed protocol-type
        /// command whose DecisionProtocol names the protocol to append to the restored chain.
        /// </summary>
        ProtocolCommandViewModel lastProcessedCommand;
        /// <summary>
        /// Result of GetCommandModelBasedOnDecisionProtocol: the command in the previous protocol
        /// that leads to the selected protocol. The search never resets it, so when nothing matches
        /// it keeps its earlier value.
        /// </summary>
        ProtocolCommandViewModel lastProtocolCommand;
        /// <summary>
        /// Timer callbacks arrive on a pool thread and are posted here; when the constructor runs
        /// on a thread without a context this is null, and ticks update the model directly.
        /// </summary>
        SynchronizationContext uiContext;
        #endregion

        #region Constructor
        public ProtocolController(
            ProtocolControlViewModel model,
            ChartDetails chartDetails,
            IProtocolService protocolService,
            IMessageBoxServiceView messageBoxService,
            Func<ChartDetails, VitalController> lazyLoadVitalController,
            Func<DocumentViewController> lazyLoadDocumentViewController,
            IView parentView,
            IMessenger messenger,
            IConfigurationService configurationService)
        {
            this.Model = model;
            this.uiContext = SynchronizationContext.Current;
            this.chartDetails = chartDetails;
            this.protocolService = protocolService;
            this.messageBoxService = messageBoxService;
            this.lazyLoadVitalController = lazyLoadVitalController;
            this.lazyLoadDocumentViewController = lazyLoadDocumentViewController;
            this.parentView = parentView;
            this.messenger = messenger;

            // An empty filter is used only to get a row shaped like the table, which serves as the
            // save buffer.
            protocol_action_table = this.protocolService.GetTableRow(TableStringDeclarations.PT_PROTOCOL_ACTION, new Dictionary<string, object>());
            // Only rows whose PRID equals the chart id are loaded, so restore sees this chart's
            // history alone.
            allProceduresFromDataBase = this.protocolService.GetDataTable(TableStringDeclarations.PT_PROTOCOL_ACTION, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.ChartId } });
            this.configurationService = configurationService;
            int limit;
            // The setting is trimmed before parsing: " 30 " sets a limit of 30, while text such as
            // "abc" or an empty value sets 0.
            if (Int32.TryParse(this.configurationService.GetSetting(StringDeclarations.ProtocolTimeLimitInMinutes).Trim(), out limit))
            {
                FenveVoContext.Current.ProtocolTimeLimit = limit;
            }
            else
            {
                FenveVoContext.Current.ProtocolTimeLimit = 0;
            }
            // Runs last because restoring needs allProceduresFromDataBase and every service
            // assigned above.
            this.Initialize();
        }
        #endregion

        #region Properties

        public ProtocolControlViewModel Model { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            // Loaded before LoadFromDatabase, since GetNode looks up each button row's type in
            // this list.
            protocolButtonTypes = this.protocolService.ProtocolButtonTypes(LookupStringDeclarations.PROTOCOLBUTTONTYPES).ToList();

            // The collections are created before LoadFromDatabase fills ProtocolCategories and
            // before any restore adds procedures.
            this.Model.ProtocolCategories = new ObservableCollection<ProtocolCategoryViewModel>();
            this.Model.Procedures = new ObservableCollection<ProtocolProcedureViewModel>();
            this.Model.RecurringCommands = new ObservableCollection<RecurringProtocolCommandViewModel>();
            this.Model.ProtocolsPerCategory = new ObservableCollection<ProtocolViewModel>();
            // SelectProtocol can run only while a protocol is chosen in the per-category list.
            this.Model.SelectProtocol = new RelayCommand<object>(this.OnClickSelectProtocol, this.CanClickSelectProtocol);
            this.Model.OnChangeProtocolOld = new RelayCommand<object>(this.OnChangeProtocolOld);
            this.Model.OpenDocs = new RelayCommand<object>(this.OpenDocsCommand);
            this.Model.AllProtocols = new Collection<FilteredLookupValue>();
            LoadFromDatabase();

            // With saved rows the chain is rebuilt and the timer starts at once; with none, a
            // fresh procedure with a new Guid becomes the target for the first save.
            if (allProceduresFromDataBase != null && allProceduresFromDataBase.Rows.Count > 0)
            {
                this.UpdateProtocolActionData();
                this.updateElapsedTimer = new System.Threading.Timer(new TimerCallback(this.OnElapsedTimerTick), null, 1000, 1000);
                this.Model.IsNeedtoStartProtocolTimer = true;
            }
            else
            {
                Model.SelectedProcedure = new ProtocolProcedureViewModel { ProcessId = Guid.NewGuid() };
                this.Model.Procedures.Add(this.Model.SelectedProcedure);
            }

            // Built after restore so processed recurring commands from saved procedures are listed
            // immediately.
            this.AddRecurringCommands();
            
            // Each listener is removed before it is added, so a repeated registration does not
            // leave two subscriptions.
            this.RemoveWeakEventListener(Model, this.OnChangeCategory, PropertyStringDeclarations.SelectedCategory);
            this.RemoveWeakEventListener(Model, this.OnSelectedProtocol, PropertyStringDeclarations.SelectedProtocol);
            // Attached only after restore: setting SelectedCategory inside
            // UpdateProtocolActionData therefore does not run OnChangeCategory, which would
            // discard the restored selection and start a new procedure.
            this.AddWeakEventListener(Model, this.OnChangeCategory, PropertyStringDeclarations.SelectedCategory);
            this.AddWeakEventListener(Model, this.OnSelectedProtocol, PropertyStringDeclarations.SelectedProtocol);            
        }

        /// <summary>
        /// Rebuilds one procedure per distinct PROCESSID, restores step state and chained decision
        /// protocols, then selects the procedure that holds the newest row.
        /// </summary>
        private void UpdateProtocolActionData()
        {
            IEnumerable<ProtocolCategoryViewModel> allCategories = this.Model.ProtocolCategories;
            // Processes are visited in the DATETIME order of the row Distinct keeps for each; with
            // B's kept row at 09:00 and A's at 10:00, B is added to Procedures before A.
            this.allProceduresFromDataBase.Select().Distinct(new GuidComparer(ColumnStringDeclarations.PROCESSID)).OrderBy(r => r[ColumnStringDeclarations.DATETIME]).ForEach(r =>
                {
                    // Within one process this yields one row per PROTOCOL_INDEX_IN_PROCESS,
                    // ascending, which is the chain order: index 0 is the category's starting
                    // protocol and index 1 the first chained decision protocol.
                    var allProcedures = this.allProceduresFromDataBase.Select().Where(r1 => r1[ColumnStringDeclarations.PROCESSID].Compare(r[ColumnStringDeclarations.PROCESSID])).Distinct(new GuidComparer(ColumnStringDeclarations.PROTOCOL_INDEX_IN_PROCESS)).OrderBy(r3 => r3[ColumnStringDeclarations.PROTOCOL_INDEX_IN_PROCESS]).ToArray();
                    ObservableCollection<ProtocolViewModel> protcolsData = new ObservableCollection<ProtocolViewModel>();

                    allProcedures.ForEach(r2 =>
                    {
                        // Both the category id and the protocol id must match the metadata; a
                        // saved pair that no longer exists is left out of the chain.
                        var selected =
                            allCategories.Where(c => c.Id == Convert.ToInt32(r2[ColumnStringDeclarations.PROTOCOL_CATEGORY_ID]))
                                         .SelectMany(pc => pc.ProtocolMetadata)
                                         .Where(p => p.Id == Convert.ToInt32(r2[ColumnStringDeclarations.PROTOCOL_ID]))
                                         .FirstOrDefault();
                        if (selected != null)
                        {
                            protcolsData.Add(selected.Clone());
                        }
                        return;
                    });

                    // The procedure takes the process Guid from the row so its ProcessId matches
                    // the PROCESSID values used for the state lookups below.
                    var procedure = new ProtocolProcedureViewModel { ProcessId = Guid.Parse(r[ColumnStringDeclarations.PROCESSID].ToString()), Protocols = protcolsData };
                    procedure.Protocols.ForEach(p =>
                    {
                        // Walks every node of each protocol and copies saved state from rows with
                        // the same process, button, protocol and index in the chain.
                        this.SetProcessStateinModel(procedure, p.Block, r[ColumnStringDeclarations.PROCESSID].ToString());
                        p.Category.AttachEventWithProtocol(p);
                        return;
                    });

                    // LastOrDefault returns null when no saved protocol matched; such a process
                    // is dropped instead of failing the restore.
                    ProtocolViewModel lastProcedure = procedure.Protocols.LastOrDefault();
                    if (lastProcedure == null)
                    {
                        return;
                    }

                    // lastProcessedCommand is a field, so it is cleared before each procedure's
                    // search.
                    this.lastProcessedCommand = null;
                    // Only the last protocol is searched. A processed protocol command there means
                    // a next protocol was chosen, and that protocol is appended even though none
                    // of its own steps has a row yet.
                    FindProcessedProtocolCommandInChart(lastProcedure.Block);
                    if (lastProcessedCommand != null)
                    {
                        // The decision protocol is looked up only in the category of the chain's
                        // first protocol.
                        ProtocolViewModel decisionProcedure = allCategories.Where(c => c.Id == procedure.Protocols.FirstOrDefault().Category.Id).SelectMany(pc => pc.ProtocolMetadata).Where(p => p.Id == lastProcessedCommand.DecisionProtocol).FirstOrDefault();
                        if (decisionProcedure != null)
                        {
                            decisionProcedure = decisionProcedure.Clone();
                            decisionProcedure.Category.AttachEventWithProtocol(decisionProcedure);
                            // The appended protocol takes the process id of the last protocol so
                            // later saves from it are stored under the same process.
                            decisionProcedure.ProcessId = lastProcedure.ProcessId;
                            procedure.Protocols.Add(decisionProcedure);
                        }
                    }

                    // Runs after the chain is final, so each processed protocol command can be
                    // linked to the protocol that follows its own.
                    procedure.Protocols.ForEach(p =>
                    {
                        this.SetDecisionProtocolInCommandModelForUpdate(procedure, p.Block);
                        return;
                    });

                    this.Model.Procedures.Add(procedure);
                    return;
                });

            // The newest row by DATETIME decides which procedure is selected on reopen; this path
            // runs only when rows exist, so ElementAt(0) has an element. When that process was
            // dropped the last restored one is selected, or a new empty one when none was kept.
            this.Model.SelectedProcedure = this.Model.Procedures.FirstOrDefault(p => p.ProcessId.Compare(this.allProceduresFromDataBase.Select(string.Empty, ColumnStringDeclarations.DATETIME).OrderByDescending(r => r[ColumnStringDeclarations.DATETIME]).ElementAt(0)[ColumnStringDeclarations.PROCESSID])) ?? this.Model.Procedures.LastOrDefault();
            if (this.Model.SelectedProcedure == null)
            {
                this.Model.SelectedProcedure = new ProtocolProcedureViewModel { ProcessId = Guid.NewGuid() };
                this.Model.Procedures.Add(this.Model.SelectedProcedure);
                return;
            }

            this.Model.SelectedProtocol = this.Model.SelectedProcedure.Protocols.LastOrDefault();
            this.Model.SelectedCategory = this.Model.SelectedProtocol.Category;
            this.FillProtocolBasedOnCategory(this.Model.SelectedCategory);
        }

        /// <summary>
        /// Depth-first search. A match stops descent into that branch, but sibling branches are
        /// still visited, so with several matches the last one in depth-first order is kept.
        /// </summary>
        private void FindProcessedProtocolCommandInChart(ProtocolStepViewModel model)
        {
            ProtocolCommandViewModel mod = model as ProtocolCommandViewModel;
            if (mod != null && mod.Command.Equals("protocol", StringComparison.InvariantCultureIgnoreCase) && mod.State == BlockState.Processed)
            {
                this.lastProcessedCommand = mod;
                return;
            }

            model.Childrens.ForEach(c =>
            {
                this.FindProcessedProtocolCommandInChart(c);
                return;
            });
        }

        /// <summary>
        /// Visits every descendant of the root, but not the root itself. With chain [P0, P1], a
        /// processed protocol command in P0 gets Protocol = P1, and one in P1 gets null because
        /// index 2 equals Count.
        /// </summary>
        private void SetDecisionProtocolInCommandModelForUpdate(ProtocolProcedureViewModel procedure, ProtocolStepViewModel model)
        {
            model.Childrens.ForEach(c =>
            {
                ProtocolCommandViewModel mod = c as ProtocolCommandViewModel;
                if (mod != null && c.State == BlockState.Processed && mod.DecisionProtocol > 0 && mod.Command.Equals(StringDeclarations.Protocol, StringComparison.InvariantCultureIgnoreCase))
                {
                    var index = procedure.Protocols.IndexOf(mod.Chart) + 1;
                    mod.Protocol = index < procedure.Protocols.Count ? procedure.Protocols[index] : null;
                }

                this.SetDecisionProtocolInCommandModelForUpdate(procedure, c);
                return;
            });
        }

        /// <summary>
        /// Applies saved state to the node before its children (pre-order); the bool from the
        /// lookup is not used here.
        /// </summary>
        private void SetProcessStateinModel(ProtocolProcedureViewModel procedure, ProtocolStepViewModel model, string processId)
        {
            this.IsProtocolStepModelExistInPrtocolActionData(procedure, model, processId);
            model.Childrens.ForEach(c =>
            {
                this.SetProcessStateinModel(procedure, c, processId);
                return;
            });
        }

        /// <summary>
        /// Decision nodes are always marked processed, and their protocol saved, without any row
        /// lookup; other nodes take their state from the newest matching row, and return false when
        /// none matches.
        /// </summary>
        private bool IsProtocolStepModelExistInPrtocolActionData(ProtocolProcedureViewModel procedure, ProtocolStepViewModel model, string processId)
        {
            if (model is ProtocolDecisionViewModel)
            {
                model.State = BlockState.Processed;
                model.Chart.IsSaved = true;
                return true;
            }

            // Sorted newest first so that a button with several rows for the same process,
            // protocol and index restores from its latest row.
            var rows = this.allProceduresFromDataBase.Rows.Cast<DataRow>().OrderByDescending(rw => rw[ColumnStringDeclarations.DATETIME]);
            // A row matches only when all four keys agree, including the protocol's current
            // position in this procedure's chain.
            DataRow selectRow = rows.FirstOrDefault(r => r[ColumnStringDeclarations.PROCESSID].Compare(processId) && r[ColumnStringDeclarations.BUTTON_ID].Compare(model.Id) && r[ColumnStringDeclarations.PROTOCOL_ID].Compare(model.Chart.Id) && r[ColumnStringDeclarations.PROTOCOL_INDEX_IN_PROCESS].Compare(procedure.Protocols.IndexOf(model.Chart)));
            if (selectRow != null)
            {
                model.ProcedureEventId = selectRow[ColumnStringDeclarations.PROCEDURE_PROTOCOL_ID].GetDecimal();
                model.DateTimeDatabase = Convert.ToDateTime(selectRow[ColumnStringDeclarations.DATETIME]);
                model.ProcessId = selectRow[ColumnStringDeclarations.PROCESSID].ToSafeString();
                model.Chart.ProcessId = Guid.Parse(model.ProcessId);
                // Unboxing with (int) requires the column to hold an Int32 value.
                model.SqlPTProtocolActionId = (int)selectRow[ColumnStringDeclarations.SQL_PT_PROTOCOL_ACTION_ID];
                model.DatabaseState = selectRow[ColumnStringDeclarations.PROCESS_STATUS].ToSafeString();

                // Status text is compared without regard to case; statuses other than skip or
                // later are kept only in DatabaseState.
                if (selectRow[ColumnStringDeclarations.PROCESS_STATUS].ToSafeString().Equals("skip", StringComparison.InvariantCultureIgnoreCase))
                {
                    model.SetSkip();
                }
                else if (selectRow[ColumnStringDeclarations.PROCESS_STATUS].ToSafeString().Equals("later", StringComparison.InvariantCultureIgnoreCase))
                {
                    model.SetLater();
                }

                (model as ProtocolCommandViewModel).Save();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles a category's OpenProcedure event. Skip or later is saved with that state,
        /// Procedure and Vitals commands open the vital window, and comment commands ask for
        /// confirmation; true means a row was written.
        /// </summary>
        private bool OpenProcedure(object sender, EventArgs<string> e)
        {
            // Cleared first so the flag is true afterwards only when this call completed a
            // recurring step.
            this.IsUpadteRecurringCollection = false;
            var lastSqlId = 0;
            var lastProcedureId = 0;
            var procedure = sender as ProtocolCommandViewModel;
            if (procedure != null)
            {
                if (e.Data.ToSafeString().Equals("skip", StringComparison.InvariantCultureIgnoreCase) || e.Data.ToSafeString().Equals("later", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A step without a process id inherits the selected procedure's Guid, so its
                    // row joins the current chain.
                    if (string.IsNullOrEmpty(procedure.ProcessId))
                    {
                        procedure.ProcessId = this.Model.SelectedProcedure.ProcessId.ToString();
                    }

                    // When the step's protocol is unsaved, is not the category's starting protocol
                    // (whose id equals the category id), and the selected protocol is not first in
                    // the chain, the previous protocol's command that points to the selected
                    // protocol is saved as processed. For example, in chain [P10, P25], the first
                    // action in P25 also saves the P10 command whose DecisionProtocol is 25.
                    if (!procedure.Chart.IsSaved && procedure.Chart.Id != this.Model.SelectedCategory.Id && this.Model.SelectedProcedure.Protocols.IndexOf(this.Model.SelectedProtocol) > 0)
                    {
                        ProtocolViewModel filteredDecisionProtocol = this.Model.SelectedProcedure.Protocols.ElementAt(this.Model.SelectedProcedure.Protocols.IndexOf(this.Model.SelectedProtocol) - 1);
                        this.GetCommandModelBasedOnDecisionProtocol(filteredDecisionProtocol.Block);
                        // For this link row, ProcedureEventId holds the id of the protocol that
                        // was chosen, not an event id.
                        this.lastProtocolCommand.ProcedureEventId = procedure.Chart.Id;
                        this.lastProtocolCommand.DatabaseState = BlockState.Processed.ToString();
                        this.SaveProtocolActionTableRow(this.lastProtocolCommand);
                    }

                    // "skip" maps to BlockState.Skip; any other value that reached this point,
                    // which is only "later", maps to BlockState.Later.
                    procedure.DatabaseState = e.Data.ToSafeString().Equals("skip", StringComparison.InvariantCultureIgnoreCase) ? BlockState.Skip.ToString() : BlockState.Later.ToString();
                    this.SaveProtocolActionTableRow(procedure);
                    return true;
                }
            }

            if (procedure != null)
            {
                // This Command comparison is ordinal and case-sensitive, unlike the skip and later
                // checks above.
                if (procedure.Command.Equals(StringDeclarations.Procedure) || procedure.Command.Equals(StringDeclarations.Vitals))
                {
                    return this.OpenProcedureOrVital(sender, ref lastSqlId, ref lastProcedureId, procedure);
                }
            }

            var comment = sender as ProtocolCommentViewModel;
            if (comment != null && procedure.Command.Equals(StringDeclarations.COMMENT, StringComparison.InvariantCultureIgnoreCase))
            {
                return this.OpenCommentTypeProcedure(procedure, comment);
            }

            return false;
        }

        /// <summary>
        /// Shows the node's question text as a Yes/No dialog; only Yes saves the step as processed,
        /// including the same link save as above, and No writes nothing and returns false.
        /// </summary>
        private bool OpenCommentTypeProcedure(ProtocolCommandViewModel procedure, ProtocolCommentViewModel commentModel)
        {
            var result = this.messageBoxService.ShowMessage(StringDeclarations.Confirmation, CustomDialogButton.YesNo, "Yes", "No", commentModel.Comments);
            if (result == CustomDialogResult.Yes)
            {
                if (!procedure.Chart.IsSaved && procedure.Chart.Id != this.Model.SelectedCategory.Id && this.Model.SelectedProcedure.Protocols.IndexOf(this.Model.SelectedProtocol) > 0)
                {
                    ProtocolViewModel filteredDecisionProtocol = this.Model.SelectedProcedure.Protocols.ElementAt(this.Model.SelectedProcedure.Protocols.IndexOf(this.Model.SelectedProtocol) - 1);
                    this.GetCommandModelBasedOnDecisionProtocol(filteredDecisionProtocol.Block);
                    this.lastProtocolCommand.ProcedureEventId = procedure.Chart.Id;
                    this.lastProtocolCommand.DatabaseState = BlockState.Processed.ToString();
                    this.SaveProtocolActionTableRow(this.lastProtocolCommand);
                }

                procedure.DatabaseState = BlockState.Processed.ToString();

                if (string.IsNullOrEmpty(procedure.ProcessId))
                {
                    procedure.ProcessId = this.Model.SelectedProcedure.ProcessId.ToString();
                }

                this.SaveProtocolActionTableRow(procedure);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the vital window for a procedure or vitals step and saves the step when the window
        /// produces a new event. sqlId and lastProcedureId capture the step's earlier row id and
        /// event id before they can be cleared, so a recurring step can close its previous row or
        /// get its ids back.
        /// </summary>
        private bool OpenProcedureOrVital(object sender, ref int sqlId, ref int lastProcedureId, ProtocolCommandViewModel procedure)
        {
            // The step's PROCEDURE_ID text becomes the chart's selected procedure; a vitals step
            // opens with no selected procedure or action.
            chartDetails.SelectedProcedure = procedure.CommandParameter;
            if (procedure.Command.Equals(StringDeclarations.Vitals))
            {
                this.chartDetails.SelectedProcedure = null;
                procedure.ProcedureAction = null;
            }

            chartDetails.SelectedEventId = procedure.ProcedureEventId;

            sqlId = procedure.SqlPTProtocolActionId;
            lastProcedureId = (int)procedure.ProcedureEventId;
            var recurring = sender as RecurringProtocolCommandViewModel;
            if (recurring != null)
            {
                // A recurring step in the Inform or Warning state opens with event id 0, so the
                // window starts a new entry rather than reopening the previous one.
                if (recurring.AlternateState == RecurringState.Inform || recurring.AlternateState == RecurringState.Warning)
                {
                    chartDetails.SelectedEventId = 0;
                    procedure.ProcedureEventId = 0;
                }
            }

            // A new VitalController is requested for each open, and its ToolboxOpen is forwarded
            // through this controller.
            VitalController vitalController = this.lazyLoadVitalController(this.chartDetails);

            vitalController.ToolboxOpen += this.vitalController_ToolboxOpen;
            // The returned id is the event the window produced; the code treats 0 as no new event.
            var eventId = vitalController.ShowAsMainWindowFromProtocol(this.parentView, procedure);
            // Sent whether or not the window produced an event.
            this.messenger.Send<object, ActivityLogController>(StringDeclarations.UpdateRecords);
            // The chart's selection is cleared so it does not carry over to the next open.
            chartDetails.SelectedEventId = 0;
            this.chartDetails.SelectedProcedure = null;
            // Only a step without an event that got a new one is saved; a non-recurring step that
            // already has an event returns false and writes nothing.
            if (procedure.ProcedureEventId == 0 && eventId != 0)
            {
                if (!procedure.Chart.IsSaved && procedure.Chart.Id != this.Model.SelectedCategory.Id && this.Model.SelectedProcedure.Protocols.IndexOf(this.Model.SelectedProtocol) > 0)
                {
                    ProtocolViewModel filteredDecisionProtocol = this.Model.SelectedProcedure.Protocols.ElementAt(this.Model.SelectedProcedure.Protocols.IndexOf(this.Model.SelectedProtocol) - 1);
                    this.GetCommandModelBasedOnDecisionProtocol(filteredDecisionProtocol.Block);
                    this.lastProtocolCommand.ProcedureEventId = procedure.Chart.Id;
                    this.lastProtocolCommand.DatabaseState = BlockState.Processed.ToString();
                    this.SaveProtocolActionTableRow(this.lastProtocolCommand);
                }

                if (recurring != null)
                {
                    if (recurring.AlternateState == RecurringState.Inform || recurring.AlternateState == RecurringState.Warning)
                    {
                        // Closes the earlier occurrence. For example, with row 57 and event 900
                        // and a new event 950, row 57 is first saved with event 900 and a closed
                        // time, then SqlPTProtocolActionId is reset to 0, so the save below sends
                        // event 950 without a row id.
                        procedure.ProcedureEventId = (decimal)lastProcedureId;
                        recurring.DateTimeWhenRecurringButtonClosed = DateTime.Now;
                        procedure.SqlPTProtocolActionId = sqlId;
                        this.SaveProtocolActionTableRow(procedure);
                        recurring.DateTimeDatabase = DateTime.MinValue;
                        procedure.SqlPTProtocolActionId = 0;
                        recurring.DateTimeWhenRecurringButtonClosed = null;
                    }
                }

                procedure.ProcedureEventId = eventId;

                if (string.IsNullOrEmpty(procedure.ProcessId))
                {
                    procedure.ProcessId = this.Model.SelectedProcedure.ProcessId.ToString();
                }

                procedure.DatabaseState = BlockState.Processed.ToString();
                this.SaveProtocolActionTableRow(procedure);
                
                if (recurring != null)
                {
                    // Tells the next timer tick to rebuild the recurring list with the new
                    // occurrence.
                    this.IsUpadteRecurringCollection = true;
                }

                return true;
            }

            // The window produced no event, so a recurring step gets back the ids it had before
            // opening.
            if (recurring != null)
            {
                if (recurring.AlternateState == RecurringState.Inform || recurring.AlternateState == RecurringState.Warning)
                {
                    procedure.ProcedureEventId = (decimal)lastProcedureId;
                    procedure.SqlPTProtocolActionId = sqlId;
                }
            }

            return false;
        }

        private void vitalController_ToolboxOpen(object sender)
        {
            if (this.ToolboxOpen != null)
            {
                this.ToolboxOpen(sender);
            }
        }

        /// <summary>
        /// Depth-first over the root's descendants. A match stops descent into that branch, but
        /// sibling branches continue, so the last match in depth-first order is kept.
        /// </summary>
        private void GetCommandModelBasedOnDecisionProtocol(ProtocolStepViewModel model)
        {
            model.Childrens.ForEach(c =>
            {
                var mod = c as ProtocolCommandViewModel;
                // A match is a command whose DecisionProtocol equals the id of the currently
                // selected protocol.
                if (mod != null && mod.DecisionProtocol.Compare(this.Model.SelectedProtocol.Id))
                {
                    this.lastProtocolCommand = mod;
                    return;
                }

                this.GetCommandModelBasedOnDecisionProtocol(c);
                return;
            });
        }

        /// <summary>
        /// Writes one action row for a step and stores the row's id back on the model; each save
        /// also makes sure the elapsed-time timer is running.
        /// </summary>
        private void SaveProtocolActionTableRow(ProtocolCommandViewModel model)
        {
            this.Model.IsNeedtoStartProtocolTimer = true;
            if (this.updateElapsedTimer == null)
            {
                this.updateElapsedTimer = new System.Threading.Timer(new TimerCallback(this.OnElapsedTimerTick), null, 1000, 1000);
            }

            // Every column is nulled first, so a model without a row id sends a null key and
            // nothing from the previous save remains.
            this.protocol_action_table.PropertyNames.ForEach(P => this.protocol_action_table[P] = null);

            if (model.SqlPTProtocolActionId > 0)
            {
                this.protocol_action_table[ColumnStringDeclarations.SQL_PT_PROTOCOL_ACTION_ID] = model.SqlPTProtocolActionId;
            }

            if (string.IsNullOrEmpty(model.ProcessId))
            {
                model.ProcessId = this.Model.SelectedProcedure.ProcessId.ToSafeString();
            }

            // A recurring close keeps the occurrence's original DATETIME; any other save stamps
            // DateTime.Now. The Year > 1 test treats DateTime.MinValue, which has year 1, as no
            // close time.
            model.DateTimeDatabase = model.DateTimeWhenRecurringButtonClosed != null && model.DateTimeWhenRecurringButtonClosed.Value.Year > 1 ? model.DateTimeDatabase : DateTime.Now;
            this.protocol_action_table[ColumnStringDeclarations.PRID] = chartDetails.ChartId;
            this.protocol_action_table[ColumnStringDeclarations.PROTOCOL_CATEGORY_ID] = model.Chart.Category.Id;
            this.protocol_action_table[ColumnStringDeclarations.PROTOCOL_ID] = model.Chart.Id;
            this.protocol_action_table[ColumnStringDeclarations.BUTTON_ID] = model.Id;
            this.protocol_action_table[ColumnStringDeclarations.PROCEDURE_PROTOCOL_ID] = model.ProcedureEventId;
            this.protocol_action_table[ColumnStringDeclarations.DATETIME] = model.DateTimeDatabase;
            // DATETIME_RECURRING_CLOSED is written only for a real close time and is null
            // otherwise.
            this.protocol_action_table[ColumnStringDeclarations.DATETIME_RECURRING_CLOSED] = model.DateTimeWhenRecurringButtonClosed != null && model.DateTimeWhenRecurringButtonClosed.Value.Year > 1 ? model.DateTimeWhenRecurringButtonClosed.Value : (DateTime?)null;
            this.protocol_action_table[ColumnStringDeclarations.PROCESSID] = model.ProcessId;
            this.protocol_action_table[ColumnStringDeclarations.PROCESS_STATUS] = model.DatabaseState;
            // The index is taken from the selected procedure, so a step must be saved while its
            // procedure is selected, and restore matches rows on this same index.
            this.protocol_action_table[ColumnStringDeclarations.PROTOCOL_INDEX_IN_PROCESS] = this.Model.SelectedProcedure.Protocols.IndexOf(model.Chart);
            this.protocolService.SaveTableRow(protocol_action_table, TableStringDeclarations.PT_PROTOCOL_ACTION, ColumnStringDeclarations.SQL_PT_PROTOCOL_ACTION_ID, ColumnStringDeclarations.SQL_PT_PROTOCOL_ACTION_ID);
            // Read back after the save, so the next save of this model sends the same row id.
            model.SqlPTProtocolActionId = (int)this.protocol_action_table[ColumnStringDeclarations.SQL_PT_PROTOCOL_ACTION_ID];
        }

        /// <summary>
        /// Answers FindProtocol for a protocol command by returning the protocol its
        /// DecisionProtocol names: the selected category is searched first, then every category,
        /// where a later match replaces an earlier one.
        /// </summary>
        private object ProtocolCategory_FindProtocol(object sender, EventArgs e)
        {
            ProtocolCommandViewModel command = sender as ProtocolCommandViewModel;
            ProtocolViewModel model = null;
            if (this.Model.SelectedCategory.ProtocolMetadata.Where(p => p.Id.Compare(command.DecisionProtocol)).Count() > 0)
            {
                model = this.Model.SelectedCategory.ProtocolMetadata.FirstOrDefault(p => p.Id.Compare(command.DecisionProtocol));
            }
            else
            {
                this.Model.ProtocolCategories.ForEach(c =>
                {
                    if (c.ProtocolMetadata.Where(p => p.Id.Compare(command.DecisionProtocol)).Count() > 0)
                    {
                        model = c.ProtocolMetadata.FirstOrDefault(p => p.Id.Compare(command.DecisionProtocol));
                    }

                    return;
                });
            }

            if (model != null && model.Block != null)
            {
                // Only on the first lookup does the command record the chosen protocol id and the
                // current process.
                if (command.ProcedureEventId == 0)
                {
                    command.ProcedureEventId = model.Id;
                    command.ProcessId = this.Model.SelectedProcedure.ProcessId.ToString();
                }
            }

            model.ProcessId = this.Model.SelectedProcedure.ProcessId;
            // When the command's protocol is not last and the next protocol is unsaved, every
            // protocol after it is removed from the end backwards. In chain [P0, P1, P2] with the
            // command in P0 and P1 unsaved, P2 is dropped and then P1; a saved next protocol keeps
            // the chain.
            var index = this.Model.SelectedProcedure.Protocols.IndexOf(command.Chart);
            if (index < this.Model.SelectedProcedure.Protocols.Count - 1 && !this.Model.SelectedProcedure.Protocols[index + 1].IsSaved)
            {
                for (var i = this.Model.SelectedProcedure.Protocols.Count - 1; i > index; i--)
                {
                    // Also removed from the category's own Protocols, so they leave the category
                    // view along with the chain.
                    command.Chart.Category.Protocols.Remove(this.Model.SelectedProcedure.Protocols[i]);
                    this.Model.SelectedProcedure.Protocols.RemoveAt(i);
                }
            }

            // The link row for the previous protocol's command is written as soon as an unsaved
            // protocol is reached from a non-first selected protocol.
            if (this.Model.SelectedProcedure.Protocols.IndexOf(this.Model.SelectedProtocol) > 0 && !command.Chart.IsSaved)
            {
                ProtocolViewModel filteredDecisionProtocol = this.Model.SelectedProcedure.Protocols.ElementAt(this.Model.SelectedProcedure.Protocols.IndexOf(this.Model.SelectedProtocol) - 1);
                this.GetCommandModelBasedOnDecisionProtocol(filteredDecisionProtocol.Block);
                this.lastProtocolCommand.ProcedureEventId = this.Model.SelectedProtocol.Id;
                this.lastProtocolCommand.DatabaseState = BlockState.Processed.ToString();
                this.lastProtocolCommand.Save();
                this.SaveProtocolActionTableRow(this.lastProtocolCommand);
            }

            return model;
        }

        /// <summary>
        /// Handles AddProtocol. With e.Data "1", an unsaved protocol is appended to the selected
        /// procedure, while a saved protocol is never appended again; SelectedProtocol is then set
        /// to the sender, or null when the sender is not a ProtocolViewModel.
        /// </summary>
        private void ProtocolCategory_AddProtocol(object sender, EventArgs<string> e)
        {
            ProtocolViewModel protocol = sender as ProtocolViewModel;
            if (protocol != null)
            {
                protocol.ProcessId = this.Model.SelectedProcedure.ProcessId;
                if (!protocol.IsSaved)
                {
                    if (e.Data == "1")
                    {
                        this.Model.SelectedProcedure.Protocols.Add(protocol);
                    }
                }

                this.AddRecurringCommands();
            }

            // Setting SelectedProtocol also runs OnSelectedProtocol, which rebuilds the recurring
            // list once more.
            this.Model.SelectedProtocol = protocol;
        }

        /// <summary>
        /// Runs when SelectedCategory changes. Unless IsStopOnChangeCategoryListener is set,
        /// unsaved procedures are discarded and a new procedure starts at the category's starting
        /// protocol; the per-category list is refilled in both cases.
        /// </summary>
        private void OnChangeCategory(object sender, PropertyChangedEventArgs e)
        {
            if (this.Model.SelectedCategory != null && this.Model.SelectedCategory.Protocols.Count > 0)
            {
                if (!this.Model.IsStopOnChangeCategoryListener)
                {
                    this.RemoveProcedureNotExecuted();
                    ProtocolProcedureViewModel procedureGroup = new ProtocolProcedureViewModel { ProcessId = Guid.NewGuid() };
                    this.Model.Procedures.Add(procedureGroup);
                    this.Model.SelectedProcedure = procedureGroup;

                    // The starting protocol is the entry whose id equals the category id, as
                    // GetAllProtocolPerCategory lists the category itself first.
                    ProtocolViewModel defaultProtocol = this.Model.SelectedCategory.Protocols.FirstOrDefault(p => p.Id.Compare(this.Model.SelectedCategory.Id));
                    this.Model.SelectedCategory.SetProtocol(defaultProtocol);
                    this.ProtocolCategory_AddProtocol(defaultProtocol, new EventArgs<string>("1"));
                }

                this.FillProtocolBasedOnCategory(this.Model.SelectedCategory);
            }
        }

        private void OnSelectedProtocol(object sender, PropertyChangedEventArgs e)
        {
            this.AddRecurringCommands();
        }

        /// <summary>
        /// Rebuilds the recurring list from every protocol of every procedure; the shown list is
        /// the four entries with the smallest CommandExecutedOn, so with six processed recurring
        /// commands only the four earliest appear.
        /// </summary>
        private void AddRecurringCommands()
        {
            this.Model.RecurringCommands.Clear();
            this.Model.Procedures.SelectMany(p => p.Protocols).ForEach(p =>
            {
                if (p.Block != null)
                {
                    this.AddRecurringCommand(p.Block);
                }

                return;
            });
            this.Model.DisplayRecurringCommands = new ObservableCollection<RecurringProtocolCommandViewModel>(this.Model.RecurringCommands.OrderBy(r => r.CommandExecutedOn).Take(4));
        }

        /// <summary>
        /// Adds only processed recurring commands, skips a second command with the same Id and
        /// ProcedureEventId, and then visits the children in order.
        /// </summary>
        private void AddRecurringCommand(ProtocolStepViewModel p)
        {
            RecurringProtocolCommandViewModel mod = p as RecurringProtocolCommandViewModel;
            if (mod != null && this.Model.RecurringCommands != null && mod.State == BlockState.Processed && this.Model.RecurringCommands.Where(r => r.Id.Compare(p.Id) && r.ProcedureEventId.Compare(p.ProcedureEventId)).Count() == 0)
            {
                this.Model.RecurringCommands.Add(mod);
            }

            if (p.Childrens.Count() > 0)
            {
                for (int i = 0; i < p.Childrens.Count(); i++)
                {
                    this.AddRecurringCommand(p.Childrens[i]);
                }
            }
        }

        /// <summary>
        /// Runs on a pool thread; Post queues the update on the UI context without waiting for it.
        /// </summary>
        private void OnElapsedTimerTick(object obj)
        {
            if (this.uiContext != null)
            {
                this.uiContext.Post(this.UpdateElapsedTime, obj);
            }
            else
            {
                this.UpdateElapsedTime(obj);
            }
        }

        /// <summary>
        /// Runs every second, on the UI thread when one was captured at construction.
        /// </summary>
        private void UpdateElapsedTime(object obj)
        {
            // Nothing updates until the first procedure has at least one protocol.
            if (this.Model != null && this.Model.Procedures != null && this.Model.Procedures.Count > 0 && this.Model.Procedures[0].Protocols != null && this.Model.Procedures[0].Protocols.Count > 0)
            {
                this.Model.Procedures.SelectMany(p => p.Protocols).ForEach(p =>
                {
                    if (p.Block != null)
                    {
                        this.UpdateRecurringCommandElapsedTime(p.Block);
                    }

                    return;
                });

                if (this.IsUpadteRecurringCollection)
                {
                    this.AddRecurringCommands();
                    this.IsUpadteRecurringCollection = false;                    
                }

                // A new collection is assigned each tick, so the shown four follow any change in
                // CommandExecutedOn order.
                this.Model.DisplayRecurringCommands = new ObservableCollection<RecurringProtocolCommandViewModel>(this.Model.RecurringCommands.OrderBy(r => r.CommandExecutedOn).Take(4));
            }
        }

        private void UpdateRecurringCommandElapsedTime(ProtocolStepViewModel p)
        {
            RecurringProtocolCommandViewModel mod = p as RecurringProtocolCommandViewModel;
            if (mod != null && mod.AlternateState != RecurringState.None)
            {
                // The minus signs are stripped and, for a negative difference, a single "- "
                // prefix is added: -1 minute 5 seconds gives "00 : 01 : 05" and then "- 00 : 01 :
                // 05".
                mod.ElapsedTime = string.Format("{0} : {1} : {2}", mod.TimeDifference.Hours.ToString("00"), mod.TimeDifference.Minutes.ToString("00"), mod.TimeDifference.Seconds.ToString("00")).Replace("-", "");
                if (mod.TimeDifference.Seconds < 0 || mod.TimeDifference.Minutes < 0 || mod.TimeDifference.Hours < 0)
                {
                    mod.ElapsedTime = "- " + mod.ElapsedTime;
                }
            }

            if (p.Childrens.Count() > 0)
            {
                for (int i = 0; i < p.Childrens.Count(); i++)
                {
                    this.UpdateRecurringCommandElapsedTime(p.Childrens[i]);
                }
            }
        }

        /// <summary>
        /// Starts a new procedure from the protocol chosen in the per-category list, after unsaved
        /// procedures have been discarded.
        /// </summary>
        private void OnClickSelectProtocol(object obj)
        {
            if (this.Model.SelectedProtocolPerCategory != null)
            {
                this.RemoveProcedureNotExecuted();
                ProtocolProcedureViewModel procedureGroup = new ProtocolProcedureViewModel { ProcessId = Guid.NewGuid() };
                this.Model.Procedures.Add(procedureGroup);
                this.Model.SelectedProcedure = procedureGroup;
                // SetProtocol returns the protocol that is passed on; "1" makes AddProtocol append
                // it to the new procedure.
                this.ProtocolCategory_AddProtocol(this.Model.SelectedCategory.SetProtocol(this.Model.SelectedProtocolPerCategory), new EventArgs<string>("1"));
            }
        }

        /// <summary>
        /// Keeps only procedures with at least one saved protocol and assigns a new collection
        /// instead of changing the old one.
        /// </summary>
        private void RemoveProcedureNotExecuted()
        {
            this.Model.Procedures = new ObservableCollection<ProtocolProcedureViewModel>(this.Model.Procedures.Where(pg => pg.Protocols.Any(p => p.IsSaved)));
        }

        private bool CanClickSelectProtocol(object obj)
        {
            return this.Model != null && this.Model.SelectedProtocolPerCategory != null;
        }

        /// <summary>
        /// Selects a protocol from the history: its procedure is found by process id compared as
        /// text ignoring case. The flag is set around SelectedCategory, so OnChangeCategory only
        /// refills the list and keeps the existing procedure.
        /// </summary>
        private void OnChangeProtocolOld(object obj)
        {
            if (obj != null)
            {
                this.Model.SelectedProtocol = obj as ProtocolViewModel;
                if (this.Model.SelectedProtocol != null)
                {
                    this.Model.SelectedProcedure = this.Model.Procedures.FirstOrDefault(p => p.ProcessId.ToSafeString().Equals(this.Model.SelectedProtocol.ProcessId.ToSafeString(), StringComparison.InvariantCultureIgnoreCase));
                    this.Model.IsStopOnChangeCategoryListener = true;
                    this.Model.SelectedCategory = this.Model.ProtocolCategories.FirstOrDefault(c => c.Id == this.Model.SelectedProtocol.Category.Id);
                    this.Model.IsStopOnChangeCategoryListener = false;
                }
            }
        }

        private void OpenDocsCommand(object obj)
        {
            using (var tracer = new Tracer("HomeController-SetDocumentView"))
            {
                // Shows the document view controller; the Tracer instance lasts for the Show call.
                this.lazyLoadDocumentViewController().Show();
            }
        }

        /// <summary>
        /// The list is sorted by Name, and the entry whose Id matches SelectedProtocol is selected.
        /// </summary>
        private void FillProtocolBasedOnCategory(ProtocolCategoryViewModel category)
        {
            Model.ProtocolsPerCategory.Clear();
            if (category != null)
            {
                this.Model.ProtocolsPerCategory.AddRange(category.ProtocolMetadata.OrderBy(p => p.Name));
                this.Model.SelectedProtocolPerCategory = this.Model.ProtocolsPerCategory.FirstOrDefault(p => p.Id == this.Model.SelectedProtocol.Id);
            }
        }

        /// <summary>
        /// The timer is disposed before Model is set to null; a tick already posted still checks
        /// Model for null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the disposing path stops the timer and releases the model.
                base.Dispose(disposing);
                if (this.updateElapsedTimer != null)
                {
                    this.updateElapsedTimer.Dispose();
                    this.updateElapsedTimer = null;
                }

                this.Model = null;
            }
        }
        #endregion

        #region Load Data
        /// <summary>
        /// Reads both tables from the shared context, then creates one category view model per
        /// lookup row in lookup order.
        /// </summary>
        private void LoadFromDatabase()
        {
            this.allCategory = FenveVoContext.Current.TBPrProtocolDataTable;
            this.allButton = FenveVoContext.Current.TBPrProtocolButtonDataTable;

            var categories = this.protocolService.GetFilteredLookupFor(LookupStringDeclarations.GETALLPROTOCOLCATEGORIES);
            this.Model.ProtocolCategories.AddRange(categories.Select(c => this.GetCategory(c)).ToList());
        }

        /// <summary>
        /// Builds the category's protocol metadata, adds its protocols to AllProtocols, and wires
        /// the three category events to this controller before SetDefaultProtocol runs.
        /// </summary>
        private ProtocolCategoryViewModel GetCategory(FilteredLookupValue category)
        {
            var pc = new ProtocolCategoryViewModel { Name = category.Display, Id = Convert.ToInt32(category.Value) };
            var protocols = GetAllProtocolPerCategory(pc);

            protocols.ForEach(p =>
                {
                    pc.ProtocolMetadata.Add(this.GetProtocol(pc, p));                    
                });

            this.Model.AllProtocols.AddRange(protocols);
            pc.OpenProcedure += this.OpenProcedure;
            pc.AddProtocol += this.ProtocolCategory_AddProtocol;
            pc.FindProtocol += this.ProtocolCategory_FindProtocol;
            pc.SetDefaultProtocol();
            return pc;
        }

        /// <summary>
        /// The first entry is the category itself, which serves as its starting protocol. A button
        /// row adds its DECISION_PROTOCOL_ID only when the row's PROTOCOL_ID is already listed: for
        /// category 10, a button in protocol 10 with decision 25 adds 25, named from the category
        /// row whose ID is 25, or given an empty name when no such row exists.
        /// </summary>
        private IEnumerable<FilteredLookupValue> GetAllProtocolPerCategory(ProtocolCategoryViewModel category)
        {
            List<FilteredLookupValue> ptotocols = new List<FilteredLookupValue>();
            ptotocols.Add(new FilteredLookupValue { Display = category.Name, Value = category.Id, Criteria = category.Id });
            ptotocols.AddRange(this.allButton.Rows.Cast<DataRow>().Where(r => !string.IsNullOrEmpty(r[ColumnStringDeclarations.DECISION_PROTOCOL_ID].ToSafeString())).Where(r => ptotocols.Exists(p => p.Value.Compare(r[ColumnStringDeclarations.PROTOCOL_ID]))).Select(p => new FilteredLookupValue { Value = p[ColumnStringDeclarations.DECISION_PROTOCOL_ID], Display = this.allCategory.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].Compare(p[ColumnStringDeclarations.DECISION_PROTOCOL_ID])).Count() > 0 ? this.allCategory.Rows.Cast<DataRow>().FirstOrDefault(r => r[ColumnStringDeclarations.ID].Compare(p[ColumnStringDeclarations.DECISION_PROTOCOL_ID]))[ColumnStringDeclarations.NAME].ToSafeString() : string.Empty, Criteria = category.Id }));
            return ptotocols;
        }

        /// <summary>
        /// Creates one node per button row of the protocol, links parents and children through
        /// ParentId, and takes the first node without a parent as Block.
        /// </summary>
        private ProtocolViewModel GetProtocol(ProtocolCategoryViewModel category, FilteredLookupValue protocol)
        {
            ProtocolViewModel pt = new ProtocolViewModel
            {
                Id = Convert.ToInt32(protocol.Value),
                Name = protocol.Display,
                Category = category
            };

            ObservableCollection<ProtocolStepViewModel> Nodes = new ObservableCollection<ProtocolStepViewModel>();
            // GetNode returns null for an unknown button type; such entries stay in Nodes but are
            // skipped by the null checks below.
            Nodes.AddRange(new ObservableCollection<ProtocolStepViewModel>(this.allButton.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.PROTOCOL_ID] != null && r[ColumnStringDeclarations.PROTOCOL_ID].Compare(protocol.Value)).Select(n => this.GetNode(n, pt))));

            Nodes.ForEach(n =>
            {
                ProtocolStepViewModel model = n as ProtocolStepViewModel;
                if (model != null)
                {
                    // A node id of 0 never counts as a parent. A node whose ParentId matches no
                    // node, for example 0, stays a root.
                    model.Parent = Nodes.Cast<ProtocolStepViewModel>().FirstOrDefault(f => f != null && f.Id != 0 && model.ParentId.Compare(f.Id));
                    model.Childrens.AddRange(Nodes.Cast<ProtocolStepViewModel>().Where(f => f != null && f.ParentId.Compare(model.Id)));
                }

                return;
            });
            pt.Block = Nodes.FirstOrDefault(b => b.Parent == null);
            
            return pt;
        }                    

        /// <summary>
        /// Chooses the node class from the button type: Decision and Comment types get their own
        /// view models; any other type is a command, recurring when TIME_TO_WARN has a value.
        /// </summary>
        private ProtocolStepViewModel GetNode(DataRow node, ProtocolViewModel chart)
        {
            ProtocolStepViewModel model = null;
            LookupValue value = this.protocolButtonTypes.FirstOrDefault(l => l.Value.Compare(node[ColumnStringDeclarations.BUTTON_TYPE]));

            if (value == null)
            {
                return model;
            }

            if (value.Display.Equals(StringDeclarations.Decision, StringComparison.InvariantCultureIgnoreCase))
            {
                model = new ProtocolDecisionViewModel(chart)
                {
                    Id = Convert.ToInt32(node[ColumnStringDeclarations.SQL_TB_PRPROTOCOL_BUTTON_ID]),
                    NodeType = node[ColumnStringDeclarations.BUTTON_TYPE].ToSafeString(),
                    Text = node[ColumnStringDeclarations.NAME].ToSafeString(),
                    Height = Convert.ToInt32(node[ColumnStringDeclarations.HEIGHT]),
                    Width = Convert.ToInt32(node[ColumnStringDeclarations.WIDTH]),
                    State = BlockState.Unprocessed,
                    ParentId = Convert.ToInt32(node[ColumnStringDeclarations.PARENT_ID]),
                };
            }
            else if (value.Display.Equals(StringDeclarations.COMMENT, StringComparison.InvariantCultureIgnoreCase))
            {
                model = new ProtocolCommentViewModel(chart)
                {
                    Id = Convert.ToInt32(node[ColumnStringDeclarations.SQL_TB_PRPROTOCOL_BUTTON_ID]),
                    NodeType = node[ColumnStringDeclarations.BUTTON_TYPE].ToSafeString(),
                    Text = node[ColumnStringDeclarations.NAME].ToSafeString(),
                    Height = Convert.ToInt32(node[ColumnStringDeclarations.HEIGHT]),
                    Width = Convert.ToInt32(node[ColumnStringDeclarations.WIDTH]),
                    State = BlockState.Unprocessed,
                    ParentId = Convert.ToInt32(node[ColumnStringDeclarations.PARENT_ID]),
                    Command = StringDeclarations.COMMENT,
                    Comments = node[ColumnStringDeclarations.COMMENTBUTTONQUESTION].ToSafeString(),
                    ProcedureComments = node[ColumnStringDeclarations.COMMENTS].ToSafeString()
                };
            }
            else
            {
                // Button types other than Procedure, Vitals and Protocol leave Command empty, so
                // OpenProcedure's Procedure/Vitals branch and the protocol-command searches never
                // select such a node.
                string progress = string.Empty;
                if (value.Display.Equals(StringDeclarations.Procedure, StringComparison.InvariantCultureIgnoreCase))
                {
                    progress = StringDeclarations.Procedure;
                }
                else if (value.Display.Equals(StringDeclarations.Vitals, StringComparison.InvariantCultureIgnoreCase))
                {
                    progress = StringDeclarations.Vitals;
                }
                else if (value.Display.Equals(StringDeclarations.Protocol, StringComparison.InvariantCultureIgnoreCase))
                {
                    progress = StringDeclarations.Protocol;
                }

                if (!node.IsNull(ColumnStringDeclarations.TIME_TO_WARN))
                {
                    model = new RecurringProtocolCommandViewModel(chart)
                    {
                        Id = Convert.ToInt32(node[ColumnStringDeclarations.SQL_TB_PRPROTOCOL_BUTTON_ID]),
                        NodeType = node[ColumnStringDeclarations.BUTTON_TYPE].ToSafeString(),
                        Text = node[ColumnStringDeclarations.NAME].ToSafeString(),
                        Command = progress,
                        CommandParameter = node[ColumnStringDeclarations.PROCEDURE_ID].ToSafeString(),
                        ProcedureAction = this.GetMedIdForMedicationProcedure(node) != null ? GetMedIdForMedicationProcedure(node) : node[ColumnStringDeclarations.PROCEDURE_ACTION].ToSafeString(),
                        DecisionProtocol = Convert.ToInt32(node.IsNull(ColumnStringDeclarations.DECISION_PROTOCOL_ID) ? 0 : node[ColumnStringDeclarations.DECISION_PROTOCOL_ID]),
                        Height = Convert.ToInt32(node[ColumnStringDeclarations.HEIGHT]),
                        Width = Convert.ToInt32(node[ColumnStringDeclarations.WIDTH]),
                        State = BlockState.Unprocessed,
                        WarningLimit = Convert.ToInt32((node[ColumnStringDeclarations.TIME_TO_WARN].GetDouble() * 60) * 1000),
                        InformLimit = 60000,
                        ParentId = Convert.ToInt32(node[ColumnStringDeclarations.PARENT_ID]),
                        ProcedureComments = node[ColumnStringDeclarations.COMMENTS].ToSafeString()
                    };
                }
                else
                {
                    model = new ProtocolCommandViewModel(chart)
                    {
                        Id = Convert.ToInt32(node[ColumnStringDeclarations.SQL_TB_PRPROTOCOL_BUTTON_ID]),
                        NodeType = node[ColumnStringDeclarations.BUTTON_TYPE].ToSafeString(),
                        Text = node[ColumnStringDeclarations.NAME].ToSafeString(),
                        Command = progress,
                        CommandParameter = node[ColumnStringDeclarations.PROCEDURE_ID].ToSafeString(),
                        ProcedureAction = this.GetMedIdForMedicationProcedure(node) != null ? GetMedIdForMedicationProcedure(node) : node[ColumnStringDeclarations.PROCEDURE_ACTION].ToSafeString(),
                        DecisionProtocol = Convert.ToInt32(node.IsNull(ColumnStringDeclarations.DECISION_PROTOCOL_ID) ? 0 : node[ColumnStringDeclarations.DECISION_PROTOCOL_ID]),
                        Height = Convert.ToInt32(node[ColumnStringDeclarations.HEIGHT]),
                        Width = Convert.ToInt32(node[ColumnStringDeclarations.WIDTH]),
                        State = BlockState.Unprocessed,
                        ParentId = Convert.ToInt32(node[ColumnStringDeclarations.PARENT_ID]),
                        ProcedureComments = node[ColumnStringDeclarations.COMMENTS].ToSafeString()
                    };
                }
            }

            return model;
        }

        /// <summary>
        /// Returns MED_ID text only when PROCEDURE_ID is "Medication" in any case, the table has a
        /// MED_ID column and the value is not empty; otherwise null.
        /// </summary>
        private string GetMedIdForMedicationProcedure(DataRow dr)
        {
            if (dr[ColumnStringDeclarations.PROCEDURE_ID].ToSafeString().Equals("Medication", StringComparison.InvariantCultureIgnoreCase) && dr.Table.Columns.Contains("MED_ID") && !string.IsNullOrEmpty(dr["MED_ID"].ToSafeString()))
            {
                return dr["MED_ID"].ToSafeString();
            }

            return null;
        }
        #endregion
    }
}
