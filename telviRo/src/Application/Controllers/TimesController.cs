/*
 * Runs the Times dialog for one chart. It reads the chart's main row and the CMDFAC and SERVICES
 * rows, and turns their numeric codes into show, hide and highlight flags for each timestamp and
 * mileage field. AttachModel does this setup, wires the commands, subscribes OnChangedPrmain to
 * the main row and saves once. After that, each property change on the row recalculates odometer
 * mileage, starts a save on a new thread and queues a highlight check. SaveTableRowThread's static
 * counter merges overlapping saves across all instances, and each save also copies dispatch
 * columns to sibling charts that share the same PARENT_PRID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using telviRo.Application.Services;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Each instance binds one TimesViewModel to one PR_MAIN row. The constructor does all its
    /// setup by calling AttachModel, so every dependency that AttachModel and its helpers read must
    /// be assigned before that call.
    /// </summary>
    public class TimesController : Framework.Controller
    {
        private readonly IMessageBoxService _messageBoxService;
        /// <summary>
        /// Not readonly because AttachModel replaces it when a model is attached again.
        /// </summary>
        private TimesViewModel _model;
        /// <summary>
        /// Used for the unit-type lookup in IsAtLandingVisible and handed to the audit controller
        /// in Show.
        /// </summary>
        private ChartDetails _chartDetails;
        private IChartService _chartService;
        private AuditController _audit;
        /// <summary>
        /// Shared by every instance and changed only through Interlocked. It counts save requests
        /// not yet carried out, and 0 means no save loop is running anywhere.
        /// </summary>
        private static int _threadCount=0;
        private readonly IMessenger _messenger;
        /// <summary>
        /// Holds the rows this controller works on, keyed by table name. PR_MAIN is the chart row
        /// passed in, and CMDFAC and SERVICES are loaded in AttachModel. Every setting lookup below
        /// reads from here.
        /// </summary>
        private readonly Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        /// <summary>
        /// The four odometer readings, in the order they must rise. CalculateMileage reacts only to
        /// these names, and IsOdometerValid compares neighbours in this order.
        /// </summary>
        private readonly string[] odometerColumns = new[] { ColumnStringDeclarations.LPM_START, ColumnStringDeclarations.LPM_ATREF, ColumnStringDeclarations.LPM_ATREC, ColumnStringDeclarations.LPM_END };
        /// <summary>
        /// Passed to the chart model's highlight check and highlight update on each change of the
        /// main row. Nothing in this class adds to it.
        /// </summary>
        private List<string> properties = new List<string>();
        /// <summary>
        /// Dependencies are stored before AttachModel runs because it uses _chartService at once,
        /// reads _chartDetails through IsAtLandingVisible and ends with a save.
        /// </summary>
        internal TimesController(TimesViewModel model, IMessageBoxService messageBoxService, ChartDetails chartDetails, IChartService chartService, TableRow prmain, AuditController audit, IMessenger messenger)
        {
            _messageBoxService = messageBoxService;
            _model = model;
            _chartDetails = chartDetails;
            _chartService = chartService;
            _audit = audit;
            _messenger = messenger;
            properties = new List<string>();
            AttachModel(_model, prmain);
        }



        /// <summary>
        /// Binds the controller to a view model and main row. It loads the two settings rows, turns
        /// their codes into visibility and highlight flags, resolves the custom-time labels,
        /// subscribes to row changes, wires commands and saves the row. Because it ends with a
        /// save, every attach writes PR_MAIN even when nothing changed.
        /// </summary>
        internal void AttachModel(TimesViewModel model, TableRow prmain)
        {
            _model = model;
            // PR_MAIN goes into Tables first, because the chart model lookup and every later step
            // read the row through the dictionary.
            Tables[TableStringDeclarations.PR_MAIN] = prmain;
            // The chart model is looked up by the row's PRID. OnChangedPrmain later calls it for
            // highlighting.
            _model.ChartModel = FenveVoContext.Current.GetChartModel(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID]);

            // An empty filter dictionary is passed, so the chart service alone decides which
            // CMDFAC and SERVICES rows come back.
            Tables[TableStringDeclarations.CMDFAC] = _chartService.GetTableRow(TableStringDeclarations.CMDFAC, new Dictionary<string, object>());
            Tables[TableStringDeclarations.SERVICES] = _chartService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());

            // Exposes all three rows to the view through the model's Tables, so bindings see the
            // same TableRow instances this controller edits.
            Tables.ForEach(t => this._model.Tables.AddTableProperty(t.Key, t.Value));

            // PR_ODOM code: 0 hides all four odometer boxes, 1 shows only the at-receiving and
            // at-scene boxes, and 2 shows all four. Any other value leaves the visibility flags as
            // the model had them.
            if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_ODOM].SafeConvert<int>() == 0)
            {
                VisibilityTextBox(false, false, false, false);
            }
            else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_ODOM].SafeConvert<int>() == 1)
            {
                VisibilityTextBox(true, true, false, false);
            }
            else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_ODOM].SafeConvert<int>() == 2)
            {
                VisibilityTextBox(true, true, true, true);
            }

            // PR_LPM code: 0 hides both mileage fields, 1 shows load miles only, and 2 shows load
            // and total miles. Any other value changes neither flag.
            if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_LPM].SafeConvert<int>() == 0)
            {
                _model.IsLoadMiles = false;
                _model.IsTotalMiles = false;
            }
            else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_LPM].SafeConvert<int>() == 1)
            {
                _model.IsLoadMiles = true;
                _model.IsTotalMiles = false;
            }
            else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_LPM].SafeConvert<int>() == 2)
            {
                _model.IsLoadMiles = true;
                _model.IsTotalMiles = true;
            }
            //Injury
            this._model.IsBackgroundColorInjury = false;
            // The listed highlight flags start false, so a highlight appears below only where a
            // code of 1 sets it.
            this._model.IsBackgroundColoratpt = false;
            this._model.IsBackgroundColorlvpt = false;
            this._model.IsBackgroundColorTXCare = false;
            this._model.IsBackgroundColorfresp = false;
            this._model.IsBackgroundColorinqtrs = false;
            this._model.IsBackgroundColorTransScene = false;
            this._model.IsBackgroundColorEnroute = false;
            this._model.IsBackgroundColorAtScene = false;
            this._model.IsBackgroundColorDepartReferring = false;
            this._model.IsBackgroundColorAtReceiving = false;
            this._model.IsBackgroundColorReceived = false;
            this._model.IsBackgroundColorStandBy = false;
            this._model.IsBackgroundColorCancelled = false;
            this._model.IsBackgroundColorNotified = false;
            this._model.IsBackgroundColorCustomTime1 = false;
            this._model.IsBackgroundColorCustomTime2 = false;
            this._model.IsBackgroundColorCustomTime3 = false;
            this._model.IsBackgroundColorCustomTime4 = false;
            // Each timestamp column in CMDFAC uses the same code: 0 shows the field, 1 shows and
            // highlights it, and 2 hides it. Any other value leaves the visibility flag untouched.
            // The six fields handled inline here have no code 3, so SERVICES is never consulted
            // for them.
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_INJURY].SafeConvert<int>() == 0)
            {
                this._model.IsInjury = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_INJURY].SafeConvert<int>() == 1)
            {
                this._model.IsInjury = true;
                this._model.IsBackgroundColorInjury = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_INJURY].SafeConvert<int>() == 2)
            {
                this._model.IsInjury = false;
            }
            //At Patient

            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ATPT].SafeConvert<int>() == 0)
            {
                this._model.IsAtPatient = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ATPT].SafeConvert<int>() == 1)
            {
                this._model.IsAtPatient = true;
                this._model.IsBackgroundColoratpt = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ATPT].SafeConvert<int>() == 2)
            {
                this._model.IsAtPatient = false;
            }
            //Without Patient
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_LVPT].SafeConvert<int>() == 0)
            {
                this._model.IsWithoutPatient = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_LVPT].SafeConvert<int>() == 1)
            {
                this._model.IsWithoutPatient = true;
                this._model.IsBackgroundColorlvpt = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_LVPT].SafeConvert<int>() == 2)
            {
                this._model.IsWithoutPatient = false;
            }
            //Transfer Care
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_TXCARE].SafeConvert<int>() == 0)
            {
                this._model.IsTransferCare = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_TXCARE].SafeConvert<int>() == 1)
            {
                this._model.IsTransferCare = true;
                this._model.IsBackgroundColorTXCare = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_TXCARE].SafeConvert<int>() == 2)
            {
                this._model.IsTransferCare = false;
            }
            //First Responder

            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_FRESP].SafeConvert<int>() == 0)
            {
                this._model.IsFirstResponder = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_FRESP].SafeConvert<int>() == 1)
            {
                this._model.IsFirstResponder = true;
                this._model.IsBackgroundColorfresp = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_FRESP].SafeConvert<int>() == 2)
            {
                this._model.IsFirstResponder = false;
            }
            //In Quarters
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_INQTRS].SafeConvert<int>() == 0)
            {
                this._model.IsQuarters = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_INQTRS].SafeConvert<int>() == 1)
            {
                this._model.IsQuarters = true;
                this._model.IsBackgroundColorinqtrs = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_INQTRS].SafeConvert<int>() == 2)
            {
                this._model.IsQuarters = false;
            }
            // These helpers add code 3, which hands the decision to the same column of the
            // SERVICES row with the same 0/1/2 meanings. They run after the highlight reset above;
            // run before it, their highlights would be cleared.
            IsTransSceneVisible();
            IsEnrouteVisible();
            IsAtSceneVisible();
            IsDepartReferringVisible();
            IsAtReceivingVisible();
            IsReceivedVisible();
            IsStandByVisible();
            IsCancelledVisible();
            IsNotifiedVisible();
            IsAcknowledgedVisible();
            // At-landing depends on the unit type from the chart service, not on a CMDFAC code.
            IsAtLandingVisible();
            IsCallCompletedVisible();
            IsCustomTime1();
            IsCustomTime2();
            IsCustomTime3();
            IsCustomTime4();
            // These are static on TimesViewModel, so they are shared with every other model
            // instance. CloseApplication clears the window flag again.
            TimesViewModel.IsTimesWindowChecked = true;
            // The past and future range limits come from SERVICES only and are stored as decimals.
            TimesViewModel.IsRangePast = Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.DT_RANGE_PAST].SafeConvert<decimal>();
            TimesViewModel.IsRangeFuture = Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.DT_RANGE_FUTURE].SafeConvert<decimal>();

            // For each custom time, a non-blank SERVICES label wins; otherwise the CMDFAC label is
            // taken as it is. For example, a blank SERVICES label and a CMDFAC label of "Lift"
            // give "Lift".
            if (string.IsNullOrWhiteSpace(Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME1_LABEL].SafeConvert<string>()))
            {
                // The CMDFAC value is used even when it is empty too; the next block supplies a
                // default caption in that case.
                _model.CustomTime1 = Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME1_LABEL].SafeConvert<string>();
            }
            else
            {
                _model.CustomTime1 = Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME1_LABEL].SafeConvert<string>();
            }
            if (string.IsNullOrWhiteSpace(Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME2_LABEL].SafeConvert<string>()))
            {
                _model.CustomTime2 = Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME2_LABEL].SafeConvert<string>();
            }
            else
            {
                _model.CustomTime2 = Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME2_LABEL].SafeConvert<string>();
            }
            if (string.IsNullOrWhiteSpace(Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME3_LABEL].SafeConvert<string>()))
            {
                _model.CustomTime3 = Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME3_LABEL].SafeConvert<string>();
            }
            else
            {
                _model.CustomTime3 = Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME3_LABEL].SafeConvert<string>();
            }
            if (string.IsNullOrWhiteSpace(Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME4_LABEL].SafeConvert<string>()))
            {
                _model.CustomTime4 = Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME4_LABEL].SafeConvert<string>();
            }
            else
            {
                _model.CustomTime4 = Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME4_LABEL].SafeConvert<string>();
            }
            // An empty label falls back to a fixed caption and PR_MAIN is left as it was. A
            // non-empty label is copied into PR_MAIN so the saved row carries the caption shown.
            // This test is IsNullOrEmpty while the one above is IsNullOrWhiteSpace, so a
            // whitespace-only CMDFAC label is written to PR_MAIN and not replaced.
            if (string.IsNullOrEmpty(_model.CustomTime1))
            {
                _model.CustomTime1 = "Custom Time 1";
            }
            else
            {
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CUSTOM_TIME1_LABEL]
                        = _model.CustomTime1;
            }
            if (string.IsNullOrEmpty(_model.CustomTime2))
            {
                _model.CustomTime2 = "Custom Time 2";
            }
            else
            {
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CUSTOM_TIME2_LABEL]
                        = _model.CustomTime2;
            }
            if (string.IsNullOrEmpty(_model.CustomTime3))
            {
                _model.CustomTime3 = "Custom Time 3";
            }
            else
            {
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CUSTOM_TIME3_LABEL]
                        = _model.CustomTime3;
            }
            if (string.IsNullOrEmpty(_model.CustomTime4))
            {
                _model.CustomTime4 = "Custom Time 4";
            }
            else
            {

                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CUSTOM_TIME4_LABEL]
                        = _model.CustomTime4;
            }
            // The listener is attached only after the label writes above, so those writes do not
            // fire OnChangedPrmain. Removing it first stops a repeated AttachModel on the same row
            // from subscribing the handler twice.
            RemoveWeakEventListener(prmain, OnChangedPrmain);
            AddWeakEventListener(prmain, OnChangedPrmain);

            // Close takes the same path as Cancel: it clears the static window flag and closes the
            // model.
            _model.CloseCommand = new RelayCommand<TimesViewModel>(CloseApplication);
            // Save writes the row as every edit does, then closes; Cancel closes, since each edit
            // is already saved.
            _model.SaveCommand = new RelayCommand<TimesViewModel>(m => { SaveTableRowThread(TableStringDeclarations.PR_MAIN); CloseApplication(m); });
            _model.CancelCommand = new RelayCommand<TimesViewModel>(CloseApplication);
            // Runs on the calling thread, unlike the per-edit saves. SaveTableRowThread does not
            // read its argument and always saves Tables[PR_MAIN].
            SaveTableRowThread(prmain);
        }

        /// <summary>
        /// Resolves the trans-scene field. CMDFAC code 0, 1 or 2 decides directly, and code 3
        /// defers to the same column of SERVICES. Example: CMDFAC 3 with SERVICES 1 shows and
        /// highlights the field, while CMDFAC 3 with SERVICES 5 changes nothing.
        /// </summary>
        private void IsTransSceneVisible()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_TRANS_SCENE].SafeConvert<int>() == 0)
            {
                _model.IsTransScene = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_TRANS_SCENE].SafeConvert<int>() == 1)
            {
                _model.IsTransScene = true;
                _model.IsBackgroundColorTransScene = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_TRANS_SCENE].SafeConvert<int>() == 2)
            {
                _model.IsTransScene = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_TRANS_SCENE].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_TRANS_SCENE].SafeConvert<int>() == 0)
                {
                    _model.IsTransScene = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_TRANS_SCENE].SafeConvert<int>() == 1)
                {
                    _model.IsTransScene = true;
                    _model.IsBackgroundColorTransScene = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_TRANS_SCENE].SafeConvert<int>() == 2)
                {
                    _model.IsTransScene = false;
                }
            }
        }
        /// <summary>
        /// Same scheme as IsTransSceneVisible for PR_DT_ENROUTE. It sets IsEnroute, a different
        /// flag from the IsEnrouteVisible set from PR_ODOM.
        /// </summary>
        private void IsEnrouteVisible()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ENROUTE].SafeConvert<int>() == 0)
            {
                _model.IsEnroute = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ENROUTE].SafeConvert<int>() == 1)
            {
                _model.IsEnroute = true;
                _model.IsBackgroundColorEnroute = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ENROUTE].SafeConvert<int>() == 2)
            {
                _model.IsEnroute = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ENROUTE].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ENROUTE].SafeConvert<int>() == 0)
                {
                    _model.IsEnroute = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ENROUTE].SafeConvert<int>() == 1)
                {
                    _model.IsEnroute = true;
                    _model.IsBackgroundColorEnroute = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ENROUTE].SafeConvert<int>() == 2)
                {
                    _model.IsEnroute = false;
                }
            }
        }
        /// <summary>
        /// Reads the PR_DT_ARRIVE column but drives the at-scene flags. IsAtScene here is separate
        /// from the IsAtSceneVisible set from PR_ODOM.
        /// </summary>
        private void IsAtSceneVisible()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ARRIVE].SafeConvert<int>() == 0)
            {
                _model.IsAtScene = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ARRIVE].SafeConvert<int>() == 1)
            {
                _model.IsAtScene = true;
                _model.IsBackgroundColorAtScene = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ARRIVE].SafeConvert<int>() == 2)
            {
                _model.IsAtScene = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ARRIVE].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ARRIVE].SafeConvert<int>() == 0)
                {
                    _model.IsAtScene = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ARRIVE].SafeConvert<int>() == 1)
                {
                    _model.IsAtScene = true;
                    _model.IsBackgroundColorAtScene = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ARRIVE].SafeConvert<int>() == 2)
                {
                    _model.IsAtScene = false;
                }
            }
        }

        /// <summary>
        /// Same scheme for the PR_DT_LVREF column, driving the depart-referring flags.
        /// </summary>
        private void IsDepartReferringVisible()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_LVREF].SafeConvert<int>() == 0)
            {
                _model.IsDepartReferring = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_LVREF].SafeConvert<int>() == 1)
            {
                _model.IsDepartReferring = true;
                _model.IsBackgroundColorDepartReferring = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_LVREF].SafeConvert<int>() == 2)
            {
                _model.IsDepartReferring = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_LVREF].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_LVREF].SafeConvert<int>() == 0)
                {
                    _model.IsDepartReferring = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_LVREF].SafeConvert<int>() == 1)
                {
                    _model.IsDepartReferring = true;
                    _model.IsBackgroundColorDepartReferring = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_LVREF].SafeConvert<int>() == 2)
                {
                    _model.IsDepartReferring = false;
                }
            }
        }
        /// <summary>
        /// Same scheme for PR_DT_ARVREC. It sets IsAtReceiving, which is separate from the
        /// IsAtReceivingVisible odometer flag set in VisibilityTextBox.
        /// </summary>
        private void IsAtReceivingVisible()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ARVREC].SafeConvert<int>() == 0)
            {
                _model.IsAtReceiving = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ARVREC].SafeConvert<int>() == 1)
            {
                _model.IsAtReceiving = true;
                _model.IsBackgroundColorAtReceiving = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ARVREC].SafeConvert<int>() == 2)
            {
                _model.IsAtReceiving = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ARVREC].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ARVREC].SafeConvert<int>() == 0)
                {
                    _model.IsAtReceiving = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ARVREC].SafeConvert<int>() == 1)
                {
                    _model.IsAtReceiving = true;
                    _model.IsBackgroundColorAtReceiving = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ARVREC].SafeConvert<int>() == 2)
                {
                    _model.IsAtReceiving = false;
                }
            }
        }
        /// <summary>
        /// Same scheme for PR_DT_REC, driving the received flags.
        /// </summary>
        private void IsReceivedVisible()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_REC].SafeConvert<int>() == 0)
            {
                _model.IsReceived = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_REC].SafeConvert<int>() == 1)
            {
                _model.IsReceived = true;
                _model.IsBackgroundColorReceived = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_REC].SafeConvert<int>() == 2)
            {
                _model.IsReceived = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_REC].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_REC].SafeConvert<int>() == 0)
                {
                    _model.IsReceived = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_REC].SafeConvert<int>() == 1)
                {
                    _model.IsReceived = true;
                    _model.IsBackgroundColorReceived = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_REC].SafeConvert<int>() == 2)
                {
                    _model.IsReceived = false;
                }
            }
        }
        /// <summary>
        /// Same scheme for PR_DT_STANDBY.
        /// </summary>
        private void IsStandByVisible()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_STANDBY].SafeConvert<int>() == 0)
            {
                _model.IsStandBy = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_STANDBY].SafeConvert<int>() == 1)
            {
                _model.IsStandBy = true;
                _model.IsBackgroundColorStandBy = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_STANDBY].SafeConvert<int>() == 2)
            {
                _model.IsStandBy = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_STANDBY].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_STANDBY].SafeConvert<int>() == 0)
                {
                    _model.IsStandBy = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_STANDBY].SafeConvert<int>() == 1)
                {
                    _model.IsStandBy = true;
                    _model.IsBackgroundColorStandBy = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_STANDBY].SafeConvert<int>() == 2)
                {
                    _model.IsStandBy = false;
                }
            }
        }
        /// <summary>
        /// Same scheme for PR_DT_CANCEL.
        /// </summary>
        private void IsCancelledVisible()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_CANCEL].SafeConvert<int>() == 0)
            {
                _model.IsCancelled = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_CANCEL].SafeConvert<int>() == 1)
            {
                _model.IsCancelled = true;
                _model.IsBackgroundColorCancelled = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_CANCEL].SafeConvert<int>() == 2)
            {
                _model.IsCancelled = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_CANCEL].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_CANCEL].SafeConvert<int>() == 0)
                {
                    _model.IsCancelled = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_CANCEL].SafeConvert<int>() == 1)
                {
                    _model.IsCancelled = true;
                    _model.IsBackgroundColorCancelled = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_CANCEL].SafeConvert<int>() == 2)
                {
                    _model.IsCancelled = false;
                }
            }
        }
        /// <summary>
        /// Same scheme for PR_DT_NOTIFY.
        /// </summary>
        private void IsNotifiedVisible()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_NOTIFY].SafeConvert<int>() == 0)
            {
                _model.IsNotified = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_NOTIFY].SafeConvert<int>() == 1)
            {
                _model.IsNotified = true;
                _model.IsBackgroundColorNotified = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_NOTIFY].SafeConvert<int>() == 2)
            {
                _model.IsNotified = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_NOTIFY].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_NOTIFY].SafeConvert<int>() == 0)
                {
                    _model.IsNotified = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_NOTIFY].SafeConvert<int>() == 1)
                {
                    _model.IsNotified = true;
                    _model.IsBackgroundColorNotified = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_NOTIFY].SafeConvert<int>() == 2)
                {
                    _model.IsNotified = false;
                }
            }
        }
        /// <summary>
        /// Same scheme for PR_DT_ACKNOWLEDGED.
        /// </summary>
        private void IsAcknowledgedVisible()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ACKNOWLEDGED].SafeConvert<int>() == 0)
            {
                _model.IsAcknowledged = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ACKNOWLEDGED].SafeConvert<int>() == 1)
            {
                _model.IsAcknowledged = true;
                _model.IsBackgroundColorAcknowledged = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ACKNOWLEDGED].SafeConvert<int>() == 2)
            {
                _model.IsAcknowledged = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_ACKNOWLEDGED].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ACKNOWLEDGED].SafeConvert<int>() == 0)
                {
                    _model.IsAcknowledged = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ACKNOWLEDGED].SafeConvert<int>() == 1)
                {
                    _model.IsAcknowledged = true;
                    _model.IsBackgroundColorAcknowledged = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_ACKNOWLEDGED].SafeConvert<int>() == 2)
                {
                    _model.IsAcknowledged = false;
                }
            }
        }
        /// <summary>
        /// Shows at-landing only when the unit type converts to 5 or 6 and hides it for any other
        /// value. The lookup uses _chartDetails.PRID, not the PRID in the PR_MAIN row.
        /// </summary>
        private void IsAtLandingVisible()
        {
            var unitType = _chartService.GetUnitType(_chartDetails.PRID);
            if (unitType.SafeConvert<int>() == 5 || unitType.SafeConvert<int>() == 6)
            {
                _model.IsAtLandingVisible = true;
            }
            else
            {
                _model.IsAtLandingVisible = false;
            }
        }
        /// <summary>
        /// Same scheme for PR_DT_CALL_COMPLETED.
        /// </summary>
        private void IsCallCompletedVisible()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_CALL_COMPLETED].SafeConvert<int>() == 0)
            {
                _model.IsCallCompleted = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_CALL_COMPLETED].SafeConvert<int>() == 1)
            {
                _model.IsCallCompleted = true;
                _model.IsBackgroundColorCallCompleted = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_CALL_COMPLETED].SafeConvert<int>() == 2)
            {
                _model.IsCallCompleted = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.PR_DT_CALL_COMPLETED].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_CALL_COMPLETED].SafeConvert<int>() == 0)
                {
                    _model.IsCallCompleted = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_CALL_COMPLETED].SafeConvert<int>() == 1)
                {
                    _model.IsCallCompleted = true;
                    _model.IsBackgroundColorCallCompleted = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_DT_CALL_COMPLETED].SafeConvert<int>() == 2)
                {
                    _model.IsCallCompleted = false;
                }
            }
        }
        /// <summary>
        /// The CUSTOM_TIME1 column holds the visibility code, and CUSTOM_TIME1_LABEL supplies the
        /// caption in AttachModel. The same code scheme applies, including 3 for deferring to
        /// SERVICES.
        /// </summary>
        private void IsCustomTime1()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME1].SafeConvert<int>() == 0)
            {
                _model.IsCustomTime1 = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME1].SafeConvert<int>() == 1)
            {
                _model.IsCustomTime1 = true;
                _model.IsBackgroundColorCustomTime1 = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME1].SafeConvert<int>() == 2)
            {
                _model.IsCustomTime1 = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME1].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME1].SafeConvert<int>() == 0)
                {
                    _model.IsCustomTime1 = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME1].SafeConvert<int>() == 1)
                {
                    _model.IsCustomTime1 = true;
                    _model.IsBackgroundColorCustomTime1 = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME1].SafeConvert<int>() == 2)
                {
                    _model.IsCustomTime1 = false;
                }
            }
        }
        /// <summary>
        /// Same scheme for CUSTOM_TIME2.
        /// </summary>
        private void IsCustomTime2()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME2].SafeConvert<int>() == 0)
            {
                _model.IsCustomTime2 = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME2].SafeConvert<int>() == 1)
            {
                _model.IsCustomTime2 = true;
                _model.IsBackgroundColorCustomTime2 = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME2].SafeConvert<int>() == 2)
            {
                _model.IsCustomTime2 = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME2].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME2].SafeConvert<int>() == 0)
                {
                    _model.IsCustomTime2 = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME2].SafeConvert<int>() == 1)
                {
                    _model.IsCustomTime2 = true;
                    _model.IsBackgroundColorCustomTime2 = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME2].SafeConvert<int>() == 2)
                {
                    _model.IsCustomTime2 = false;
                }
            }
        }
        /// <summary>
        /// Same scheme for CUSTOM_TIME3.
        /// </summary>
        private void IsCustomTime3()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME3].SafeConvert<int>() == 0)
            {
                _model.IsCustomTime3 = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME3].SafeConvert<int>() == 1)
            {
                _model.IsCustomTime3 = true;
                _model.IsBackgroundColorCustomTime3 = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME3].SafeConvert<int>() == 2)
            {
                _model.IsCustomTime3 = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME3].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME3].SafeConvert<int>() == 0)
                {
                    _model.IsCustomTime3 = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME3].SafeConvert<int>() == 1)
                {
                    _model.IsCustomTime3 = true;
                    _model.IsBackgroundColorCustomTime3 = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME3].SafeConvert<int>() == 2)
                {
                    _model.IsCustomTime3 = false;
                }
            }
        }
        /// <summary>
        /// Same scheme for CUSTOM_TIME4.
        /// </summary>
        private void IsCustomTime4()
        {
            if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME4].SafeConvert<int>() == 0)
            {
                _model.IsCustomTime4 = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME4].SafeConvert<int>() == 1)
            {
                _model.IsCustomTime4 = true;
                _model.IsBackgroundColorCustomTime4 = true;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME4].SafeConvert<int>() == 2)
            {
                _model.IsCustomTime4 = false;
            }
            else if (Tables[TableStringDeclarations.CMDFAC][ColumnStringDeclarations.CUSTOM_TIME4].SafeConvert<int>() == 3)
            {
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME4].SafeConvert<int>() == 0)
                {
                    _model.IsCustomTime4 = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME4].SafeConvert<int>() == 1)
                {
                    _model.IsCustomTime4 = true;
                    _model.IsBackgroundColorCustomTime4 = true;
                }
                else if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CUSTOM_TIME4].SafeConvert<int>() == 2)
                {
                    _model.IsCustomTime4 = false;
                }
            }
        }

        /// <summary>
        /// The model parameter is not used; the controller's own _model is closed.
        /// </summary>
        private void CloseApplication(TimesViewModel model)
        {
            // Cleared before closing, so code that reads TimesViewModel.IsTimesWindowChecked sees
            // the window as shut.
            TimesViewModel.IsTimesWindowChecked = false;
            _model.Close();
        }

        /// <summary>
        /// Sets the four odometer box flags in one call. The argument order is receiving, at-scene,
        /// in-quarters, en-route, and the PR_ODOM branches in AttachModel depend on it.
        /// </summary>
        private void VisibilityTextBox(bool blnReceiving, bool blnAtScene, bool blnInQuarters, bool blnEnroute)
        {
            _model.IsAtReceivingVisible = blnReceiving;
            _model.IsAtSceneVisible = blnAtScene;
            _model.IsInQuartersVisible = blnInQuarters;
            _model.IsEnrouteVisible = blnEnroute;
        }
        /// <summary>
        /// Blocks until the dialog closes, since the model is shown with ShowDialog. The audit
        /// controller receives this chart's details just before display.
        /// </summary>
        public void Show(IView parentWindow)
        {
            // The Tracer scope covers the whole modal session and ends when the dialog closes.
            using (new Tracer("TimesController-Show"))
            {
                _audit.ChartDetails = _chartDetails;
                _model.DisplayTitle = "Times";
                _model.ShowDialog(parentWindow);
            }
        }

        /// <summary>
        /// Runs on every property change of the main row. It recalculates mileage with the row's
        /// IsStopRaiseChange set, because CalculateMileage writes back into this same row. It then
        /// starts a save on a new thread, queues the highlight check as a task and, for DT_ARVREC,
        /// sends the row on. Neither the save nor the highlight is awaited, so the handler returns
        /// before either finishes.
        /// </summary>
        private void OnChangedPrmain(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
            // The property name is uppercased before matching, so the column names compared in
            // CalculateMileage must be uppercase to match.
            CalculateMileage(args.PropertyName.ToUpper());
            Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
            // Each change starts its own thread, but SaveTableRowThread's counter folds
            // overlapping requests into the one save loop already running.
            new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_MAIN);

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // The highlight update runs only when CanInvokeHighlight returns true, and both
                // calls receive the shared properties list.
                if (this._model.ChartModel.CanInvokeHighlight(sender, args, properties))
                    this._model.ChartModel.OnChangeHighlightProperty(properties,
                                                                         null);
            });

            // InvariantCultureIgnoreCase matches the name in any casing. The message carries only
            // the PR_MAIN row, keyed by its table name.
            if (args.PropertyName.Equal("DT_ARVREC", StringComparison.InvariantCultureIgnoreCase))
            {
                _messenger.Send<Dictionary<string, TableRow>, CrewAndVisitingFacilitySignaturesController>(
                         new Dictionary<string, TableRow> {{TableStringDeclarations.PR_MAIN, Tables[TableStringDeclarations.PR_MAIN]}});
            }
        }

        /// <summary>
        /// Builds the formatter for odometer and mileage values. A positive value whose text has no
        /// '.' comes back as a string with two decimals in invariant culture. Anything else,
        /// including null, zero, negatives and values already showing a fraction, comes back
        /// unchanged. Examples: 125 gives "125.00", 125.5 stays 125.5, and -3 stays -3.
        /// </summary>
        private static Func<double?, object> GetValueRound()
        {
            return value =>
            {
                // A null value fails the first test, so the Value access below is reached only for
                // a real number.
                if (value != null && !value.ToSafeString().Contains(".") && value > 0)
                {
                    return value.Value.ToString("0.00", CultureInfo.InvariantCulture);
                }

                return value;
            };
        }

        /// <summary>
        /// Called with the uppercased name of the changed column. A change to an odometer reading
        /// recomputes both totals, reformats the four readings, notifies the view and the dispatch
        /// chart, and then checks the order of the readings. Every change also goes through
        /// UpdateOdometerTotalValue, and a change to LPM_TOT or LPM_PT sends the times update
        /// message.
        /// </summary>
        private void CalculateMileage(string columnName)
        {
            if (odometerColumns.Contains(columnName))
            {
                var fnOdometerRoundValue = GetValueRound();

                // LPM_PT is filled from ATREC minus ATREF, and LPM_TOT from END minus START.
                // Example: START 100, ATREF 110, ATREC 135 and END 150 give LPM_PT 25, stored as
                // "25.00", and LPM_TOT 50, stored as "50.00".
                var DestinationMiles = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREC].GetDecimal() -
                                       Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREF].GetDecimal();
                var PatientMiles = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_END].GetDecimal() -
                                    Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_START].GetDecimal();
                // A negative difference is stored as 0 without formatting. With ATREF 140 and
                // ATREC 135 the difference is -5, so LPM_PT becomes 0.
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_PT] = DestinationMiles < 0 ? 0 : fnOdometerRoundValue((double?)DestinationMiles);
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_TOT] = PatientMiles < 0 ? 0 : fnOdometerRoundValue((double?)PatientMiles);
                // Each reading is read back as text and passed through the same formatter. A whole
                // reading such as 100 is stored again as "100.00", while 100.4 stays the number
                // 100.4.
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREC] = fnOdometerRoundValue(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREC].ToSafeString().GetValueOrNull<double>());
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREF] = fnOdometerRoundValue(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREF].ToSafeString().GetValueOrNull<double>());
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_END] = fnOdometerRoundValue(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_END].ToSafeString().GetValueOrNull<double>());
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_START] = fnOdometerRoundValue(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_START].ToSafeString().GetValueOrNull<double>());

                // Change events are raised on the PR_MAIN dynamic model for the four readings and
                // both totals, so the view rereads the values written above.
                odometerColumns.ForEach(c => _model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent(c.ToUpper()));

                _model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("LPM_PT");
                _model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("LPM_TOT");
                // Tells the dispatch chart controller, through the messenger, that mileage data
                // changed.
                _messenger.Send<object, DispatchChartController>("UpadeData");

                // Validation runs after the reformatting, so it compares the values as now stored.
                IsOdometerValid(columnName);
            }
            // Runs for every change, not only odometer ones, so a direct edit of a total is
            // reformatted there.
            UpdateOdometerTotalValue(columnName);

            // String.Equals here is ordinal and case-sensitive. It matches the uppercased name
            // against the constants exactly.
            if (columnName.Equals(ColumnStringDeclarations.LPM_TOT) || columnName.Equals(ColumnStringDeclarations.LPM_PT))
            {
                _messenger.Send<object, DispatchChartController>("UpadeDataTimes");
            }
        }

        /// <summary>
        /// Reformats a total the user typed in directly, using the same rule as the readings, and
        /// raises its change event. The names are string literals, and LPM_OOC is handled here
        /// although CalculateMileage never computes it.
        /// </summary>
        private void UpdateOdometerTotalValue(string columnName)
        {
            if (new[] { "LPM_PT", "LPM_TOT", "LPM_OOC" }.Contains(columnName))
            {
                var fnOdometerRoundValue = GetValueRound();
                Tables[TableStringDeclarations.PR_MAIN][columnName] = fnOdometerRoundValue(Tables[TableStringDeclarations.PR_MAIN][columnName].ToSafeString().GetValueOrNull<double>());
                _model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent(columnName);
            }
        }

        /// <summary>
        /// Warns when the readings are out of order, that is when START &gt; ATREF, ATREF &gt;
        /// ATREC or ATREC &gt; END. A comparison of nullable decimals is false when either side is
        /// null. Example: 100, 90, 120 and 130 show the warning; 100, 90, null and 130 do not,
        /// because all four must be non-null.
        /// </summary>
        private void IsOdometerValid(string columnName)
        {
            // Tests the raw column value for null, with no conversion.
            Func<string, bool> checkIfNull = column => Tables[TableStringDeclarations.PR_MAIN][column] == null;

            if (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_START].GetNullableDecimal() > Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREF].GetNullableDecimal()
                    || Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREF].GetNullableDecimal() > Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREC].GetNullableDecimal()
                    || Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREC].GetNullableDecimal() > Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_END].GetNullableDecimal())
            {
                // The Contains test always passes when the call comes from CalculateMileage, which
                // has already checked the name.
                if (odometerColumns.Contains(columnName) && odometerColumns.Where(c => checkIfNull(c)).Count() == 0)
                {
                    // Shown as an OK-only box with a warning icon. It only informs; the readings
                    // stay as entered.
                    _messageBoxService.ShowOk(StringDeclarations.Information,
                                             MessageDeclarations.OdometerMessage, CustomDialogIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Saves the main row and then pushes dispatch data to the linked patients' charts. The
        /// static counter is shared by every instance of this controller. Only a caller that raises
        /// it from 0 to 1 performs the save. Any thread that enters while another is still saving
        /// leaves its request counted, and the saving thread saves again before it finishes.
        /// </summary>
        private void SaveTableRowThread(object obj)
        {
            using (new Tracer("TimesController-SaveTableRowThread"))
            {
                // Only the caller that moves the counter from 0 to 1 goes in. Every other caller
                // has already left its increment as a pending request and returns at once without
                // waiting.
                if (Interlocked.Increment(ref _threadCount) == 1)
                {
                    // Counts the requests the current pass answers; the first pass covers this
                    // thread's own request.
                    var pending = 1;
                    // The loop stops only when the subtraction leaves 0 or less, so a normal exit
                    // ends with pending at 0 or below. A positive pending in finally therefore
                    // means a save threw.
                    try
                    {
                        // Each pass subtracts the requests it answered, and any remainder becomes
                        // the next pass's pending. Example: A raises the counter from 0 to 1 and
                        // saves; B and C raise it to 3 and return. A subtracts 1, gets 2 and saves
                        // again; subtracting 2 leaves 0 and the loop ends.
                        do
                        {
                            // The obj argument is never read; this instance's PR_MAIN is saved
                            // with its contents at the moment of the call. One pass therefore
                            // covers the edits of every request counted before it began.
                            _chartService.SaveTableRow(Tables[TableStringDeclarations.PR_MAIN], TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SQL_PR_MAIN_ID, String.Empty);

                            // Siblings are updated after every pass, so they receive the values
                            // that were just saved.
                            UpdateAssociatedPatientsDetails(Tables[TableStringDeclarations.PR_MAIN]);
                        }
                        while ((pending = Interlocked.Add(ref _threadCount, -pending)) > 0);
                    }
                    finally
                    {
                        // On an exception the counter is reset so later saves are not blocked.
                        if (pending > 0)
                            Interlocked.Exchange(ref _threadCount, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Copies this chart's dispatch columns to each other chart in the context's
        /// PrMainDataTable with the same PARENT_PRID but a different PRID. It saves each copy and
        /// refreshes any open chart view for it. If the table is null or has no such rows, it does
        /// nothing.
        /// </summary>
        private void UpdateAssociatedPatientsDetails(TableRow currentPrmain)
        {
            // The current row's ids. Siblings are matched by comparing PARENT_PRID with GetDecimal
            // on both sides.
            var prid = currentPrmain[ColumnStringDeclarations.PRID].GetDecimal();
            var parent_prid = currentPrmain["PARENT_PRID"].GetDecimal();
            // The sibling filter runs twice: once for this count and again for the loop below.
            if (FenveVoContext.Current.PrMainDataTable != null && FenveVoContext.Current.PrMainDataTable.Select().Where(dr => dr[ColumnStringDeclarations.PRID].GetDecimal() != prid && dr["PARENT_PRID"].GetDecimal().Equals(parent_prid)).Count() > 0)
            {
                FenveVoContext.Current.PrMainDataTable.Select()
                .Where(dr => dr[ColumnStringDeclarations.PRID].GetDecimal() != prid && dr["PARENT_PRID"].GetDecimal().Equals(parent_prid))
                .ForEach(p =>
                {
                    TableRow associatedTableRow = null;
                    // Each sibling is reloaded through the chart service by its PRID, not taken
                    // from the in-memory DataRow.
                    associatedTableRow = _chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>
                                        { { ColumnStringDeclarations.PRID, p[ColumnStringDeclarations.PRID] }, });



                    // A sibling that the chart service does not return is not copied or saved
                    // here.
                    if (associatedTableRow != null)
                    {
                        // The column list comes from a comma-separated string. Line breaks are
                        // removed and empty entries dropped, so wrapped lines or a trailing comma
                        // do no harm.
                        string[] columnNames = StringDeclarations.PRMAIN_DISPATCH_COLUMNNAME.Replace("\r\n", "").Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        // Passes the current row, the reloaded sibling, a fixed list of identity
                        // and ownership columns and the parsed dispatch list. The fixed list
                        // covers the row ids, parent link, partial-chart flag, creation fields and
                        // the service, facility and region ids.
                        ChartControllerHelper.UpdateTableRow(currentPrmain,
                            associatedTableRow,
                            new[]
                            {
                                ColumnStringDeclarations.SQL_PR_MAIN_ID, ColumnStringDeclarations.PRID,
                                ColumnStringDeclarations.PTID, "PARENT_PRID", "PARTIAL_CHART",
                                "EMSCHARTS_PRID", "CREATED_WHEN", "CREATED_BY",
                                "SERVICE_ID", "CMDFAC_ID", "REGION_ID"
                            },
                            columnNames);
                        // Unlike the main save, this call also passes SQL_PR_MAIN_ID as the fourth
                        // argument.
                        _chartService.SaveTableRow(associatedTableRow, TableStringDeclarations.PR_MAIN, 
                            ColumnStringDeclarations.SQL_PR_MAIN_ID,
                            ColumnStringDeclarations.SQL_PR_MAIN_ID);
                    }

                    // ChartViewModels is searched by value for the sibling's PRID. The matching
                    // entry's key is the open ChartViewModel, which is told to update its PR_MAIN
                    // dispatch columns from the reloaded row.
                    if (FenveVoContext.Current.ChartViewModels.Where(c => c.Value.Compare(p[ColumnStringDeclarations.PRID])).Count() > 0)
                    {
                        (FenveVoContext.Current.ChartViewModels.Where(c => c.Value.Compare(p[ColumnStringDeclarations.PRID])).FirstOrDefault().Key as ChartViewModel)
                                                                     .UpdateDispatchTableColumnsData("PR_MAIN", associatedTableRow);
                    }
                });
            }
        }

        /// <summary>
        /// Only the disposing path does anything. Base disposal runs first, then the weak listener
        /// is removed from the PR_MAIN row held in Tables.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(disposing);
                RemoveWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], OnChangedPrmain);
            }
        }
    }
}
