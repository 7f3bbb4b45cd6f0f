/*
 * Drives a chart's patient information panel. It loads the record's service settings, datapoint
 * flags, patient, Apgar data and relatives into a PatientInformationViewModel, and it wires the
 * panel's commands for adding, editing, searching and deleting patients and relatives. AttachModel
 * must run before any command or can-execute predicate, because they all read patientViewModel and
 * the Tables dictionary it fills. Edits and deletions go through patientInformationService and
 * chartService. After them, refresh messages go out through the messenger to the associated
 * patients, patient record, chart and patient information controllers. The UpdateRecords handler
 * is registered in the constructor and removed on dispose, and it reloads the patient, the PT_MAIN
 * row and relatives.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;
using telviRo.Wrappers;

namespace telviRo.Application.Controllers
{
    public class PatientInformationController : Framework.Controller
    {
        /// <summary>
        /// Raised by SearchPatientCommand with the string "PatientInformation" as sender; when
        /// nothing is subscribed, a search press only sets IsHitSearchButton.
        /// </summary>
        public delegate void ToolboxEventHandler(object sender);
        public event ToolboxEventHandler ToolboxOpen;
        private ChartDetails chartDetails;
        private PatientInformationViewModel patientViewModel;
        private IPatientInformationService patientInformationService;
        /// <summary>
        /// Rows keyed by table name (PR_MAIN, SERVICES, TB_DATAPOINTS, PT_MAIN), filled by
        /// AttachModel and read by the can-execute predicates; UpdateRecords replaces PT_MAIN, so
        /// the predicates see the latest PTID after a refresh.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        /// <summary>
        /// Factories that build a fresh dialog controller on each call, so every add, edit or
        /// relative action gets its own window controller.
        /// </summary>
        private readonly Func<PatientDetails, ChartDetails, IView, PatientDetailsController> lazyPatientDetailsController;
        private readonly Func<PatientDetails, IView, PatientNeonatalController> lazyPatientNeonatalController;
        private readonly IMessageBoxService messageBoxService;
        /// <summary>
        /// PRID of the patient record shown; stays 0 when the one-argument AttachModel is used.
        /// </summary>
        private decimal patientRecordId;
        private readonly IView parentWindow;
        private readonly IMessenger messenger;
        private Communications communication = null;
        /// <summary>
        /// True when the TB_DATAPOINTS row has DP_NEONATE_EVAL equal to 1; it gates the age-based
        /// checks in ShowNeonatal.
        /// </summary>
        private bool IsDataPoint;
        private ChartViewModel chartModel;
        /// <summary>
        /// Set by SearchPatientCommand and never cleared in this class, so after one search press
        /// CanAddEditPatientCommand no longer blocks on the forced-search rule.
        /// </summary>
        private bool IsHitSearchButton = false;
        /// <summary>
        /// These start as no-op delegates so they can be invoked without null checks; being
        /// internal, the owner may assign real callbacks.
        /// </summary>
        internal Action UpdateLeftPanel = () => { };
        internal Action<string[],string[],bool> UpdateChartsTableAfterDeletePatient = (ptidTables, pridTables, isNeedToClearPTIDTables) => { };
        /// <summary>
        /// Neonatal age limits, each about two years in its unit: 730 days, 17520 hours (730 × 24),
        /// 24 months, 2 years.
        /// </summary>
        private static readonly decimal numberOfDays = 730;
        private static readonly decimal numberOfHours = 17520;
        private static readonly decimal numberOfMonths = 24;
        private static readonly decimal numberOfYears = 2;
        private IChartService chartService;


        /// <summary>
        /// Registers UpdateRecords for object messages so that refresh broadcasts reach this
        /// instance; Dispose removes the registration.
        /// </summary>
        public PatientInformationController(ChartDetails chartDetails, IPatientInformationService patientInformationService, Func<PatientDetails, ChartDetails, IView, PatientDetailsController> lazyPatientDetailsController, Func<PatientDetails, IView, PatientNeonatalController> lazyPatientNeonatalController, IMessageBoxService messageBoxService, IView parentWindow, IMessenger messenger, IChartService chartService)
        {
            this.chartDetails = chartDetails;
            this.patientInformationService = patientInformationService;
            this.lazyPatientDetailsController = lazyPatientDetailsController;
            this.lazyPatientNeonatalController = lazyPatientNeonatalController;
            this.messageBoxService = messageBoxService;
            this.parentWindow = parentWindow;
            this.messenger = messenger;
            this.chartService = chartService;
            messenger.Register<object>(this, UpdateRecords);
            // Reads chartDetails.PRID, so chartDetails must be non-null when the controller is
            // constructed.
            this.chartModel = FenveVoContext.Current.GetChartModel(this.chartDetails.PRID);
            // Shared EMS communication object whose IsEmsConnectionAlive is consulted by
            // CanAddEditPatientCommand.
            this.communication = Communications.GetInstanceOfEmsCommunication;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the constructor's registration so the messenger stops calling
                // UpdateRecords on this instance.
                messenger.Unregister<object>(this);
                base.Dispose(disposing);
            }
        }
        public void AttachModel(PatientInformationViewModel model)
        {
            // Delegates with patient id 0 and no PR_MAIN row, so lookups use record id 0 and the
            // PR_MAIN entry in Tables is null.
            this.AttachModel(model, 0, null);
        }
        /// <summary>
        /// Sets patientRecordId and patientViewModel, fills Tables, computes IsDataPoint and builds
        /// the commands that every other method relies on, so it must come first.
        /// </summary>
        public void AttachModel(PatientInformationViewModel model, decimal patientId, TableRow prMain)
        {
            using (new Tracer("PatientInformationController-AttachModel"))
            {
                patientRecordId = patientId;
                patientViewModel = model;
                // Keys are assigned rather than added, so a second AttachModel call replaces the
                // earlier rows instead of throwing on duplicates.
                Tables[TableStringDeclarations.PR_MAIN] = prMain;
                Tables[TableStringDeclarations.SERVICES] = patientInformationService.ServiceDetails;
                Tables[TableStringDeclarations.TB_DATAPOINTS] = patientInformationService.GetTableRow(TableStringDeclarations.TB_DATAPOINTS, new Dictionary<string, object>());
                // Uses PTID 0 when chartDetails is null.
                Tables[TableStringDeclarations.PT_MAIN] = patientInformationService.GetEditablePatientDetails(chartDetails != null ? chartDetails.PTID : 0);

                // Publishes each row to the view model only after all four are stored; a row put
                // into Tables later, as UpdateRecords does, is not republished here.
                Tables.ForEach(t => patientViewModel.Tables.AddTableProperty(t.Key, t.Value));
                // Computed before the commands are created, because CanNeonatalCommand reads it
                // through ShowNeonatal.
                if (Tables[TableStringDeclarations.TB_DATAPOINTS]["DP_NEONATE_EVAL"].SafeConvert<int>() == 1)
                {
                    this.IsDataPoint = true;
                }
                else
                {
                    this.IsDataPoint = false;
                }
                patientViewModel.Patient = patientInformationService.GetPatientDetails(patientRecordId);

                patientViewModel.PatientNeonatalApgarDetails = patientInformationService.GetPatientNeonatalApgarDetails(patientRecordId);
                // With no saved Apgar data, an empty PatientNeonatalApgar tied to this record is
                // supplied so the view has an object to bind.
                if (patientViewModel.PatientNeonatalApgarDetails == null)
                {
                    patientViewModel.PatientNeonatalApgarDetails = new PatientNeonatalApgar();
                    patientViewModel.PatientNeonatalApgarDetails.PatientId = patientRecordId;
                }
                // Service flags: a value of 1 enables the blood type and driver's license fields,
                // and any other value disables them.
                if (Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PTBLOOD_TYPE].SafeConvert<int>() == 1)
                {
                    patientViewModel.IsBloodTypeEnabled = true;
                }
                else
                {
                    patientViewModel.IsBloodTypeEnabled = false;
                }
                if (Tables[TableStringDeclarations.SERVICES]["PR_PTDRIVERS_LICENSE"].SafeConvert<int>() == 1)
                {
                    patientViewModel.IsDriverLicense = true;
                }
                else
                {
                    patientViewModel.IsDriverLicense = false;
                }

                patientViewModel.AddEditPatientCommand = new RelayCommand<PatientInformationViewModel>(AddEditPatientCommand, CanAddEditPatientCommand);
                patientViewModel.DeletePatientCommand = new RelayCommand<PatientInformationViewModel>(DeletePatientCommand, CanDeletePatientCommand);
                patientViewModel.PatientSearchCommand = new RelayCommand<PatientInformationViewModel>(SearchPatientCommand, CanSearchPatientCommand);
                patientViewModel.NewRelativeCommand = new RelayCommand<PatientInformationViewModel>(NewRelativeCommand, CanNewRelativeCommand);
                patientViewModel.OpenEditRelativeCommand = new RelayCommand<PatientInformationViewModel>(OpenEditRelativeCommand, CanOpenEditRelativeCommand);
                patientViewModel.DeleteRelativeCommand = new RelayCommand<PatientInformationViewModel>(DeleteRelativeCommand, CanDeleteRelativeCommand);
                // The neonatal command ignores its parameter, and its can-execute check also
                // refreshes IsNeonatalVisible.
                patientViewModel.NeonatalCommand = new RelayCommand<PatientNeonatalViewModel>(o => { NeonatalCommand(); }, o => CanNeonatalCommand());
                // Double-click reuses OpenEditRelativeCommand but is built with no can-execute
                // predicate.
                patientViewModel.MouseDoubleClickCommand = new RelayCommand<PatientInformationViewModel>(OpenEditRelativeCommand);
                // Relatives and label visibility are loaded last, once the patient and service
                // rows are in place.
                GetRelativeInformation();
                ShowHideControl();
            }
        }

        /// <summary>
        /// Decides whether the neonatal button shows. With a known age, the age must be within the
        /// limit for its unit and IsDataPoint must be true; an unknown unit returns false. Example:
        /// age 18 with type "m" gives 18 &lt;= 24, so true when IsDataPoint is set; age 3 with type
        /// "y" gives false.
        /// </summary>
        private bool ShowNeonatal(decimal? age, string ageType, object dob)
        {
            bool returnValue = false;
            DateTime birthdate;
            // Without an age, the date of birth decides alone: it must parse to a year above 1 and
            // lie fewer than 730 days back, e.g. a birth 400 days ago gives true. IsDataPoint is
            // not consulted on this path.
            if (age == null)
            {
                if (dob != null && DateTime.TryParse(dob.ToSafeString(), out birthdate) && birthdate.Year>1 )
                {
                    return DateTime.Now.Subtract(birthdate).TotalDays.GetDecimal() < numberOfDays;
                }
                return false;
            }
            // Unit codes match case-sensitively, and these limits use <= while the birth-date path
            // uses a strict <.
            if (!string.IsNullOrEmpty(ageType))
            {
                switch (ageType)
                {
                    case "d":
                        if (age.Value <= numberOfDays && this.IsDataPoint)
                        {
                            returnValue = true;
                        }
                        break;
                    case "h":
                        if (age.Value <= numberOfHours && this.IsDataPoint)
                        {
                            returnValue = true;
                        }
                        break;
                    case "m":
                        if (age.Value <= numberOfMonths && this.IsDataPoint)
                        {
                            returnValue = true;
                        }
                        break;
                    case "y":
                        if (age.Value <= numberOfYears && this.IsDataPoint)
                        {
                            returnValue = true;
                        }
                        break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Rebuilds RelativeInformation from the service on each call, replacing the previous
        /// collection, then appends next-of-kin links only when at least one direct relative
        /// exists.
        /// </summary>
        private void GetRelativeInformation()
        {
            patientViewModel.RelativeInformation = new ObservableCollection<PatientDetails>(patientInformationService.GetRelativeInformation(patientRecordId));
            if (patientViewModel.RelativeInformation != null && patientViewModel.RelativeInformation.Count > 0)
            {
                GetRelatedNOKInformation();
            }
        }

        private void GetRelatedNOKInformation()
        {
            // The lookup is fetched once per call and reused for each linked record.
            var relativeLookup = patientInformationService.GetRelativeLookup();
            if (patientViewModel.Patient != null)
            {
                // Records are added only when Relatednok is 1, and their Relationship text comes
                // from the lookup entry whose Value equals ReversedRelationship.
                var relatedInformation = patientInformationService.GetRelatednokInformation(patientViewModel.Patient.PTID);
                if (relatedInformation != null)
                {
                    relatedInformation.ForEach(r =>
                    {
                        if (r.Relatednok == 1)
                        {
                            r.Relationship = relativeLookup.FirstOrDefault(l => l.Value.GetDecimal() == r.ReversedRelationship).Display;
                            patientViewModel.RelativeInformation.Add(r);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Messenger handler for any object message; the payload is ignored. It does nothing until
        /// AttachModel has set the view model, then reloads the patient, the PT_MAIN row used by
        /// the predicates, and relatives.
        /// </summary>
        private void UpdateRecords(object obj)
        {
            if (this.patientViewModel != null)
            {
                this.patientViewModel.Patient = this.patientInformationService.GetPatientDetails(this.patientRecordId);
                // Only the Tables entry is replaced; the view model's table properties set in
                // AttachModel are not republished here.
                Tables[TableStringDeclarations.PT_MAIN] = patientInformationService.GetEditablePatientDetails(chartDetails != null ? chartDetails.PTID : 0);

                this.GetRelativeInformation();
            }
        }

        /// <summary>
        /// Label visibility comes from service settings. PR_PT_ID and PR_PTRUN_ID values 1 or 2
        /// show their labels, while any other or unparsable value (TryParse leaves 0) hides them.
        /// Empty label text falls back to the built-in captions.
        /// </summary>
        private void ShowHideControl()
        {
            TableRow serviceRow = this.patientInformationService.ServiceDetails;
            if (serviceRow != null)
            {
                int showIFMissing = 0;
                int showPatientRunID = 0;
                Int32.TryParse(serviceRow[ColumnStringDeclarations.PR_PT_ID].ToSafeString(), out showIFMissing);
                Int32.TryParse(serviceRow[ColumnStringDeclarations.PR_PTRUN_ID].ToSafeString(), out showPatientRunID);
                this.patientViewModel.IsServicePatientLabelVisible = showIFMissing == 1 || showIFMissing == 2;
                this.patientViewModel.IsPatientRunIdLabelVisible = showPatientRunID == 1 || showPatientRunID == 2;
                this.patientViewModel.ServicePatientIdLabel = !string.IsNullOrEmpty(serviceRow[ColumnStringDeclarations.PR_PT_ID_LABEL].ToSafeString()) ? serviceRow[ColumnStringDeclarations.PR_PT_ID_LABEL].ToString() : "Service Patient Id";
                this.patientViewModel.PatientRunIdLabel = !string.IsNullOrEmpty(serviceRow[ColumnStringDeclarations.PR_PTRUN_ID_LABEL].ToSafeString()) ? serviceRow[ColumnStringDeclarations.PR_PTRUN_ID_LABEL].ToString() : "Patient Run Id";
            }
        }

        /// <summary>
        /// Opens the patient dialog, then reloads the patient and broadcasts refreshes. With no
        /// patient, a new PatientDetails bound to this record is edited and the command model goes
        /// as the last argument. Otherwise the existing patient is edited, model.Patient is passed
        /// third and the last argument is null.
        /// </summary>
        internal void AddEditPatientCommand(PatientInformationViewModel model)
        {
            using (new Tracer("PatientInformationController-AddEditPatientCommand"))
            {
                if (this.patientViewModel.Patient == null)
                {
                    this.patientViewModel.Patient = new PatientDetails();
                    this.patientViewModel.Patient.PRID = this.patientRecordId;
                    this.patientViewModel.Patient.IsPatient = true;
                    lazyPatientDetailsController(this.patientViewModel.Patient, chartDetails, parentWindow).ShowWindow("Patient Information - Add/Edit", parentWindow, null, chartModel, Tables[TableStringDeclarations.PR_MAIN], model);
                }
                else
                {
                    this.patientViewModel.Patient.IsPatient = true;
                    lazyPatientDetailsController(this.patientViewModel.Patient, chartDetails, parentWindow).ShowWindow("Patient Information - Add/Edit", parentWindow, model.Patient, chartModel, Tables[TableStringDeclarations.PR_MAIN], null);
                }
                // Reloaded after ShowWindow returns, so what the dialog saved replaces the object
                // it was given.
                this.patientViewModel.Patient = this.patientInformationService.GetPatientDetails(this.patientRecordId);
                // Broadcast order: associated patients, patient record, chart title, then this
                // controller type, whose registration runs UpdateRecords; UpdateLeftPanel follows.
                messenger.Send<object, AssociatedPatientsController>(null);
                messenger.Send<object, PatientRecordController>(null);
                messenger.Send<object, ChartController>(StringDeclarations.UpdateChartTitle);
                messenger.Send<object, PatientInformationController>(null);
                this.UpdateLeftPanel();
            }
        }

        /// <summary>
        /// Each relative is handled first, then this record is unlinked. For a relative who is also
        /// a patient, Yes clears PTID, PTRUN_ID and TRIAGE_CODE on that patient's PR_MAIN row. It
        /// then removes the patient and the link only when no charts remain, and resets dependent
        /// tables. No removes only the link. A relative who is not a patient is deleted, and the
        /// link goes only if that delete succeeds.
        /// </summary>
        private void DeletePatientCommand(PatientInformationViewModel model)
        {
            using (new Tracer("PatientInformationController-DeletePatientCommand"))
            {
                TableRow prMain = null;
                if (this.patientViewModel.RelativeInformation != null)
                {
                    for (int i = 0; i < this.patientViewModel.RelativeInformation.Count; i++)
                    {
                        PatientDetails selectedRelative = this.patientViewModel.RelativeInformation[i];
                        // A confirmation dialog appears once for each relative who is also a
                        // patient.
                        if (this.patientInformationService.IsPatient(selectedRelative.PTID.Value))
                        {
                            if (messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeletePatientRelative, CustomDialogIcon.Information) == CustomDialogResult.Yes)
                            {
                                prMain = this.patientInformationService.GetAssociatedPatientDetailsPRMain(selectedRelative.PTID.Value);
                                prMain[ColumnStringDeclarations.PTID] = null;
                                prMain[ColumnStringDeclarations.PTRUN_ID] = null;
                                prMain[ColumnStringDeclarations.TRIAGE_CODE] = null;
                                this.patientInformationService.SavePatientDetails(prMain, ColumnStringDeclarations.SQL_PR_MAIN_ID, TableStringDeclarations.PR_MAIN);

                                // The chart count is read after the PR_MAIN save.
                                if (this.chartService.GetPatientChartCount(selectedRelative.PTID.Value) == 0)
                                {
                                    this.patientInformationService.DeletePatientDetails(selectedRelative.PTID.Value);
                                    this.patientInformationService.DeleteRelativeDetails((decimal)selectedRelative.RelativeId);

                                }
                                // The PRID for the reset comes from the relative's own PR_MAIN
                                // row, not from this chart.
                                this.ResetTableBasedOnPatientDeletion(selectedRelative.PTID.Value, prMain[ColumnStringDeclarations.PRID].GetDecimal());
                            }
                            else
                            {
                                this.patientInformationService.DeleteRelativeDetails((decimal)selectedRelative.RelativeId);
                            }
                        }
                        else
                        {
                            if (this.patientInformationService.DeletePatientDetails(selectedRelative.PTID.Value))
                            {
                                this.patientInformationService.DeleteRelativeDetails((decimal)selectedRelative.RelativeId);
                            }
                        }
                    }
                    // Cleared after the loop rather than rebuilt; the later
                    // PatientInformationController broadcast goes to the type whose handler
                    // reloads relatives.
                    this.patientViewModel.RelativeInformation = null;
                }


                // This record's own PR_MAIN row is then unlinked from the patient in the same way.
                prMain = this.patientInformationService.GetEditablePatientDetailsPRMain(patientRecordId);
                if (prMain != null)
                {
                    prMain[ColumnStringDeclarations.PTID] = null;
                    prMain[ColumnStringDeclarations.PTRUN_ID] = null;
                    prMain[ColumnStringDeclarations.TRIAGE_CODE] = null;
                }
                this.patientInformationService.SavePatientDetails(prMain, ColumnStringDeclarations.SQL_PR_MAIN_ID, TableStringDeclarations.PR_MAIN);
                // Tables are reset before the patient row itself is considered;
                // ResetTableBasedOnPatientDeletion makes its own chart-count check for the
                // PTID-scoped tables.
                this.ResetTableBasedOnPatientDeletion(this.patientViewModel.Patient.PTID.Value, chartDetails.PRID);
                // The patient row is removed only when no chart refers to it; otherwise the
                // patient stays and only this record is unlinked.
                if (this.chartService.GetPatientChartCount(this.patientViewModel.Patient.PTID.Value) == 0)
                {
                    this.patientInformationService.DeletePatientDetails(this.patientViewModel.Patient.PTID.Value);
                    this.patientViewModel.Patient = null;
                }
                messenger.Send<object, AssociatedPatientsController>(null);
                messenger.Send<object, PatientRecordController>(null);
                messenger.Send<object, ChartController>(StringDeclarations.UpdateChartTitle);
                messenger.Send<object, PatientInformationController>(null);
            }
        }

        /// <summary>
        /// Deletion needs a loaded patient and is blocked when FORCE_PT_SEARCH is "1" while the
        /// PT_MAIN row's PTID is 0. Unlike add/edit, the EMS connection and search flag are not
        /// consulted.
        /// </summary>
        private bool CanDeletePatientCommand(PatientInformationViewModel model)
        {
            if (this.patientViewModel.Patient != null)
            {
                if (Tables[TableStringDeclarations.SERVICES]["FORCE_PT_SEARCH"].ToSafeString() == "1" && Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal() == 0)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Records the search press, raises ToolboxOpen and broadcasts refreshes; without a
        /// subscriber only the flag is set.
        /// </summary>
        private void SearchPatientCommand(PatientInformationViewModel model)
        {
            IsHitSearchButton = true;
            if (ToolboxOpen != null)
            {
                ToolboxOpen("PatientInformation");
                messenger.Send<object, AssociatedPatientsController>(null);
                messenger.Send<object, PatientRecordController>(null);
                messenger.Send<object, ChartController>(StringDeclarations.UpdateChartTitle);
                messenger.Send<object, PatientInformationController>(null);
                this.UpdateLeftPanel();
            }
        }

        private bool CanSearchPatientCommand(PatientInformationViewModel model)
        {
            return true;
        }

        /// <summary>
        /// Refused only when all four hold: FORCE_PT_SEARCH is "1", PT_MAIN has PTID 0, the EMS
        /// connection is alive, and no search has been pressed. Example: forced search on, PTID 0
        /// and the connection down gives true, so entry is still allowed offline.
        /// </summary>
        private bool CanAddEditPatientCommand(PatientInformationViewModel model)
        {
            if ((Tables[TableStringDeclarations.SERVICES]["FORCE_PT_SEARCH"].ToSafeString() == "1" && Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal() == 0) &&
                this.communication.IsEmsConnectionAlive && !IsHitSearchButton)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts a non-patient PatientDetails linked to the current patient through ParentPtid,
        /// shows it in the relative dialog, then reloads the relative list once ShowWindow returns.
        /// </summary>
        private void NewRelativeCommand(PatientInformationViewModel model)
        {
            PatientDetails relativeInformation = new PatientDetails();
            relativeInformation.IsPatient = false;
            relativeInformation.ParentPtid = this.patientViewModel.Patient.PTID;
            lazyPatientDetailsController(relativeInformation, chartDetails, parentWindow).ShowWindow("Relative Information - New", parentWindow, this.patientViewModel.Patient, chartModel, null, null);
            this.GetRelativeInformation();
        }

        /// <summary>
        /// A new relative needs a saved patient whose PTID is above 0; a null PTID compares false
        /// and disables the command.
        /// </summary>
        private bool CanNewRelativeCommand(PatientInformationViewModel model)
        {
            if (this.patientViewModel.Patient != null && this.patientViewModel.Patient.PTID > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Marks the selected relative as a non-patient linked to the current patient before
        /// showing it, then refreshes relatives and broadcasts, with the chart-title message sent
        /// last here.
        /// </summary>
        private void OpenEditRelativeCommand(PatientInformationViewModel model)
        {
            this.patientViewModel.SelectedRelativeInformation.IsPatient = false;
            this.patientViewModel.SelectedRelativeInformation.ParentPtid = this.patientViewModel.Patient.PTID;
            lazyPatientDetailsController(this.patientViewModel.SelectedRelativeInformation, chartDetails, parentWindow).ShowWindow("Relative Information - Open/Edit", parentWindow, this.patientViewModel.Patient, chartModel, null, null);
            this.GetRelativeInformation();
            messenger.Send<object, AssociatedPatientsController>(null);
            messenger.Send<object, PatientRecordController>(null);
            messenger.Send<object, PatientInformationController>(null);
            messenger.Send<object, ChartController>(StringDeclarations.UpdateChartTitle);
        }

        private bool CanOpenEditRelativeCommand(PatientInformationViewModel model)
        {
            return this.patientViewModel.SelectedRelativeInformation != null;
        }

        /// <summary>
        /// Asks once to delete the relative. If the relative is also a patient, it asks again
        /// whether to remove the patient. Yes on the second unlinks and possibly deletes that
        /// patient as in DeletePatientCommand, then removes the link and the associated relative
        /// via RelatedPTID. No removes only the link.
        /// </summary>
        private void DeleteRelativeCommand(PatientInformationViewModel model)
        {
            if (messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRelativeDetails, CustomDialogIcon.Information) == CustomDialogResult.Yes)
            {
                using (new Tracer("PatientInformationController-DeleteRelativeCommand"))
                {
                    if (this.patientInformationService.IsPatient(this.patientViewModel.SelectedRelativeInformation.PTID.Value))
                    {
                        if (messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeletePatientRelative, CustomDialogIcon.Information) == CustomDialogResult.Yes)
                        {
                            TableRow prMain = this.patientInformationService.GetAssociatedPatientDetailsPRMain(this.patientViewModel.SelectedRelativeInformation.PTID.Value);
                            prMain[ColumnStringDeclarations.PTID] = null;
                            prMain[ColumnStringDeclarations.PTRUN_ID] = null;
                            prMain[ColumnStringDeclarations.TRIAGE_CODE] = null;
                            this.patientInformationService.SavePatientDetails(prMain, ColumnStringDeclarations.SQL_PR_MAIN_ID, TableStringDeclarations.PR_MAIN);
                            if (this.chartService.GetPatientChartCount(this.patientViewModel.SelectedRelativeInformation.PTID.Value) == 0)
                            {
                                this.patientInformationService.DeletePatientDetails(this.patientViewModel.SelectedRelativeInformation.PTID.Value);
                            }
                            this.ResetTableBasedOnPatientDeletion(this.patientViewModel.SelectedRelativeInformation.PTID.Value, prMain[ColumnStringDeclarations.PRID].GetDecimal());
                            // The list reloads only when both deletes succeed; && skips the
                            // associated-relative delete when the first one fails.
                            if (this.patientInformationService.DeleteRelativeDetails((decimal)this.patientViewModel.SelectedRelativeInformation.RelativeId) && this.patientInformationService.DeleteAssociatedRelativeDetails(this.patientViewModel.SelectedRelativeInformation.RelatedPTID))
                            {
                                this.GetRelativeInformation();
                            }
                            // These broadcasts run whether or not the deletes above succeeded.
                            messenger.Send<object, AssociatedPatientsController>(null);
                            messenger.Send<object, PatientRecordController>(null);
                            messenger.Send<object, ChartController>(StringDeclarations.UpdateChartTitle);
                            messenger.Send<object, PatientInformationController>(null);
                        }
                        else
                        {
                            if (this.patientInformationService.DeleteRelativeDetails((decimal)this.patientViewModel.SelectedRelativeInformation.RelativeId))
                            {
                                this.GetRelativeInformation();
                            }
                        }
                    }
                    else
                    {
                        // A relative who is not a patient is deleted as a patient row first, and
                        // the link is removed only if that succeeds.
                        if (this.patientInformationService.DeletePatientDetails(this.patientViewModel.SelectedRelativeInformation.PTID.Value) && this.patientInformationService.DeleteRelativeDetails((decimal)this.patientViewModel.SelectedRelativeInformation.RelativeId))
                        {
                            this.GetRelativeInformation();
                        }
                    }
                }
            }
        }

        private bool CanDeleteRelativeCommand(PatientInformationViewModel model)
        {
            return this.patientViewModel.SelectedRelativeInformation != null;
        }

        /// <summary>
        /// Opens the neonatal dialog for the current patient; the command reaches this only when
        /// CanNeonatalCommand allowed it.
        /// </summary>
        private void NeonatalCommand()
        {
            lazyPatientNeonatalController(this.patientViewModel.Patient, parentWindow).ShowWindow(parentWindow);
        }

        /// <summary>
        /// Each can-execute evaluation also recomputes IsNeonatalVisible from age, age type and
        /// date of birth, so the button's visibility follows the command's state.
        /// </summary>
        private bool CanNeonatalCommand()
        {
            if (this.patientViewModel.Patient != null)
            {
                this.patientViewModel.IsNeonatalVisible = ShowNeonatal(this.patientViewModel.Patient.Age, this.patientViewModel.Patient.AgeType.ToSafeString(), this.patientViewModel.Patient.DOB);
                return this.patientViewModel.IsNeonatalVisible;
            }
            return false;
        }

        /// <summary>
        /// Removes data tied to a deleted patient. PTID-scoped tables listed by the context are
        /// purged only when the patient has no charts left, while the fixed PRID-scoped tables are
        /// purged on every call. Only tables the metadata lists, compared case-insensitively, are
        /// touched. The filter joins the column name, two spaces, "= " and the id, so id 42 ends in
        /// "  = 42".
        /// </summary>
        private void ResetTableBasedOnPatientDeletion(decimal ptid, decimal prid)
        {
            var ptidTables = FenveVoContext.Current.TablesToDeleteRelatedToPtid;
            var pridTables = new string[] { "PT_BILLING", "PT_ALLERGIES", "PT_PMHX", "PT_MEDS", "PT_PMHX_ICD9", "PR_BARRIERS" };
            var isNeedToClearPTIDTables = this.chartService.GetPatientChartCount(ptid) == 0;
            if (isNeedToClearPTIDTables)
            {
                ptidTables.ForEach(t =>
                {
                    if (FenveVoContext.Current.MetadataTables.Where(tb => tb.TableName.Equals(t, StringComparison.InvariantCultureIgnoreCase)).Count() > 0)
                        this.chartService.DeleteRow(t, ColumnStringDeclarations.PTID + "  = " + ptid);
                });
            }
            pridTables.ForEach(p =>
            {
                if (FenveVoContext.Current.MetadataTables.Where(tb => tb.TableName.Equals(p, StringComparison.InvariantCultureIgnoreCase)).Count() > 0)
                    this.chartService.DeleteRow(p, ColumnStringDeclarations.PRID + "  = " + prid);
            });
            // The cached PR_MAIN table is reloaded after the deletes, so the context reflects the
            // cleared links.
            FenveVoContext.Current.PrMainDataTable = this.chartService.GetDataTable(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>());
            // The chart callback fires only when the reset concerns the chart this controller
            // shows, and it receives the same table lists and purge decision.
            if (this.chartDetails.PRID.Equals(prid))
                this.UpdateChartsTableAfterDeletePatient(ptidTables, pridTables, isNeedToClearPTIDTables);
        }
    }
}
