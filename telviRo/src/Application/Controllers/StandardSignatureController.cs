/*
 * Drives a three-section signature form for one chart, keyed by the chart's PRID. AttachModel
 * loads a template row, the saved form row and the saved signature rows, then wires the save,
 * lock, clear and delete commands. It builds a child view model and controller for whichever
 * section is selected. Saving or locking first writes the form row, then deletes every signature
 * row for the PRID and rewrites one row per signature. After each save, lock or delete the
 * signature snapshot is reloaded, so child views built later read what was just stored.
 */
namespace telviRo.Application.Controllers
{
    using Domain;
    using Framework;
    using Framework.Dynamic.Models;
    using Framework.Services.Interfaces;
    using log4net;
    using Services.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Linq;
    using System.Windows;
    using ViewModels;
    using Data.Repositories;

    /// <summary>
    /// Holds per-chart state between commands: the loaded rows in Tables, the signature snapshot
    /// and the attached view model. AttachModel must run before any command or handler, because
    /// they all dereference the model and the Tables entries.
    /// </summary>
    public class StandardSignatureController : Controller
    {
        private IChartService ChartService;
        private IMessageBoxService messageBoxService;
        private IActivityLogService activityLogService;

        /// <summary>
        /// Supplies the PRID that keys every query, delete and saved row in this controller, and is
        /// handed to each child controller factory.
        /// </summary>
        private ChartDetails chartDetails;
        private decimal? patientId;
        /// <summary>
        /// Snapshot of the stored signature rows for this PRID, passed to every child controller's
        /// AttachModel. It is reloaded after save, lock and delete, so a child view rebuilt
        /// afterwards sees the stored state.
        /// </summary>
        private DataTable dtPatientSig;

        /// <summary>
        /// Keyed by table name. The TB_PRFORM_STANDARD entry is fetched with an empty filter and
        /// supplies header, acknowledgement and section texts. The PR_FORM_STANDARD_SIG entry is
        /// one row object that the save methods refill and save once per signature.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        private StandardSignatureViewModel model;

        /// <summary>
        /// Factories that take the chart details and return a child controller; each time a section
        /// view is built, one is invoked and its AttachModel is called.
        /// </summary>
        private Func<ChartDetails, PatientSignatureController> patientSignatureController;
        private Func<ChartDetails, AuthorizedRepresentativeSignatureController> authorizedRepresentativeSignatureController;
        private Func<ChartDetails, CrewAndVisitingFacilitySignaturesController> crewAndVisitingFacilitySignaturesController;

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardSignatureController"/> class.
        /// </summary>
        /// <param name="patientController">The patient controller.</param>
        /// <param name="authorizedRepresentativeController">The authorized representative controller.</param>
        /// <param name="crewAndVisitingFacilitySignaturesController">The crew and visiting facility signatures controller.</param>
        /// <param name="chartService">The chart service.</param>
        /// <param name="messageBoxService">The message box service.</param>
        /// <param name="activityLogService">The activity log service.</param>
        /// <param name="chartDetails">The chart details.</param>
        public StandardSignatureController(Func<ChartDetails, PatientSignatureController> patientController, Func<ChartDetails, AuthorizedRepresentativeSignatureController> authorizedRepresentativeController, Func<ChartDetails, CrewAndVisitingFacilitySignaturesController> crewAndVisitingFacilitySignaturesController, IChartService chartService, IMessageBoxService messageBoxService, IActivityLogService activityLogService, ChartDetails chartDetails)
        {
            // Only stores the dependencies; nothing is loaded until AttachModel runs.
            this.patientSignatureController = patientController;
            this.authorizedRepresentativeSignatureController = authorizedRepresentativeController;
            this.crewAndVisitingFacilitySignaturesController = crewAndVisitingFacilitySignaturesController;
            this.ChartService = chartService;
            this.messageBoxService = messageBoxService;
            this.activityLogService = activityLogService;
            this.chartDetails = chartDetails;
        }

        /// <summary>
        /// Attaches the model.
        /// </summary>
        /// <param name="model">The model.</param>
        public void AttachModel(StandardSignatureViewModel model)
        {
            // Sets up everything else: the signature snapshot, the four commands, the three rows
            // and the initial section. Clear is wired to IsLockEnable, so Clear is available
            // exactly when Lock is.
            this.model = model;

            this.patientId = this.chartDetails.PRID;

            //Fetch Data From PR_FORM_STANDARD_SIG For All Cases
            this.dtPatientSig = this.activityLogService.GetDataTable(TableStringDeclarations.PR_FORM_STANDARD_SIG, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.PRID } });

            //Save Command
            this.model.SaveCommand = new RelayCommand<StandardSignatureViewModel>(SaveCommand, IsSaveEnable);

            //Sign&Lock Command
            this.model.LockCommand = new RelayCommand<StandardSignatureViewModel>(LockCommand, IsLockEnable);

            //Clear Command
            this.model.ClearCommand = new RelayCommand<StandardSignatureViewModel>(ClearCommand, IsLockEnable);

            //Delete Command
            this.model.DeleteCommand = new RelayCommand<StandardSignatureViewModel>(DeleteCommad, IsDeleteEnable);

            // Set grid visibility for Sig 2 & 3
            this.model.ISGridWithButtonsVisible = true;
            // These grid flags are set to true here and not changed anywhere else in this
            // controller.
            this.model.ISGridWithCheckBoxVisible = true;
            this.model.ISGridWithComboVisible = true;

            //Fetch Data From TB_PRFORM_STANDARD
            this.Tables[TableStringDeclarations.TB_PRFORM_STANDARD] = this.ChartService.GetTableRow(TableStringDeclarations.TB_PRFORM_STANDARD, new Dictionary<string, object>());

            //Fetch Data From PR_FORM_STANDARD
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD] = this.ChartService.GetTableRow(TableStringDeclarations.PR_FORM_STANDARD, new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, this.chartDetails.PRID } });

            //Fetch Data From PR_FORM_STANDARD_SIG
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG] = this.ChartService.GetTableRow(TableStringDeclarations.PR_FORM_STANDARD_SIG, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.PRID } });

            //Expose the table rows to the view model
            this.Tables.ForEach(t => this.model.Tables.AddTableProperty(t.Key, t.Value));

            // ACK is compared as text, so a stored 1 or "1" checks the box and a null or 0 leaves
            // it clear. The checkbox is shown only when the template has ACK_TEXT.
            this.model.IsAckChecked = this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["ACK"].ToSafeString().Equal("1", System.StringComparison.InvariantCultureIgnoreCase);
            this.model.FormAckChkVisibility = !string.IsNullOrEmpty(this.Tables[TableStringDeclarations.TB_PRFORM_STANDARD]["ACK_TEXT"].ToSafeString()) ? Visibility.Visible : Visibility.Collapsed;
            this.model.HeaderText = this.Tables[TableStringDeclarations.TB_PRFORM_STANDARD]["HEADER_TEXT"].ToSafeString();

            //Load Look Up Values
            this.FillLookup();

            // The listener is registered before SectionValue is assigned below. A change
            // notification from that assignment therefore reaches
            // OnSignatureSectionPropertyChanged and builds the child view for a saved section.
            this.AddWeakEventListener(this.model, this.OnSignatureSectionPropertyChanged, "SectionValue");

            // FillLookup must have run first, because this search reads StandardSignatureSections.
            // Example: a stored SECTION of "2" matches the entry with Value 2. An empty or
            // unmatched SECTION leaves SectionValue null, so no child view is built.
            this.model.SectionValue = this.model.StandardSignatureSections.Cast<LookupValue>().FirstOrDefault((LookupValue s) =>
            {
                return s.Value.ToSafeString().Equal(this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["SECTION"].ToSafeString(), StringComparison.InvariantCultureIgnoreCase);
            });

            // Both flags default to editable; they only change below when a saved section exists.
            this.model.IsSignatureSectionSelectedEnabled = true;
            this.model.IsSignatureSectionEnabled = true;

            // All three flags come from LOCKFORM of the saved signature row. LOCKFORM 1 gives:
            // dropdown disabled, section disabled, delete enabled. LOCKFORM 0 gives: dropdown
            // disabled (the value "0" is not empty), section editable, delete enabled. An empty
            // LOCKFORM leaves the dropdown editable and delete disabled. If the column is missing,
            // everything stays editable and delete stays disabled.
            if (model.SectionValue != null)
            {
                //Enable/Disable IsSignatureSection Export Dropdown tab to  Edit Signature Section
                this.model.IsSignatureSectionSelectedEnabled = this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG].PropertyNames.Contains(ColumnStringDeclarations.LOCKFORM) ? string.IsNullOrEmpty(this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.LOCKFORM].ToSafeString()) : true;

                //Enable/Disable Signature Section Tab control 
                this.model.IsSignatureSectionEnabled = this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG].PropertyNames.Contains(ColumnStringDeclarations.LOCKFORM) ? this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.LOCKFORM].GetDecimal() == 0 : true;

                //Enable/Disable Delete button
                this.model.IsDeleteEnabled = this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG].PropertyNames.Contains(ColumnStringDeclarations.LOCKFORM) ? !string.IsNullOrEmpty(this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.LOCKFORM].ToSafeString()) : false;
            }

        }

        /// <summary>
        /// fill look up
        /// </summary>
        private void FillLookup()
        {
            // The Value numbers 1, 2 and 3 are what every switch in this controller matches after
            // converting with ToSafeString. The same number is stored in the SECTION column by
            // SaveStandardSignature.
            this.model.StandardSignatureSections = new System.Collections.ObjectModel.ObservableCollection<object>()
            {
                new LookupValue(){ Display = "Section I - Patient Signature", Value = 1 },
                new LookupValue(){ Display = "Section II - Authorized Representative Signature", Value = 2 },
                new LookupValue(){ Display = "Section III - Crew and Receiving Facility Signatures", Value = 3 }
            };
        }
        /// <summary>
        /// Checks if the signature section view should display.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="args"></param>
        private void OnSignatureSectionPropertyChanged(object s, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Any other value, or a null selection, leaves SectionText and CurrentView as they
            // were.
            if (this.model.SectionValue != null)
            {
                // SectionText is set before the view is built, because each Set…View method copies
                // it into the new child view model.
                switch (this.model.SectionValue.Value.ToSafeString())
                {
                    case "1":
                        this.model.SectionText = this.Tables[TableStringDeclarations.TB_PRFORM_STANDARD]["SECTION_I_TEXT"].ToSafeString();
                        this.SetPatientSignatureView(this.model);
                        break;

                    case "2":
                        this.model.SectionText = this.Tables[TableStringDeclarations.TB_PRFORM_STANDARD]["SECTION_II_TEXT"].ToSafeString();
                        this.SetAuthorizedRepresentativeSignatureView(this.model);
                        break;

                    case "3":
                        this.model.SectionText = this.Tables[TableStringDeclarations.TB_PRFORM_STANDARD]["SECTION_III_TEXT"].ToSafeString();
                        this.SetCRFacilitySignatureView(this.model);
                        break;
                }
            }
        }
        /// <summary>
        /// Sets the patient signature view.
        /// </summary>
        /// <param name="standardsignatureModel"></param>
        private void SetPatientSignatureView(StandardSignatureViewModel standardsignatureModel)
        {
            // The Tracer is disposed when the using block ends, so it spans the whole view
            // construction.
            using (var t = new Framework.Tracer("StandardSignatureController-SetPatientSignatureView"))
            {
                // A new view model is created on every call, so switching sections discards any
                // unsaved strokes in the previous view.
                var instance = new PatientSignatureViewModel() { SectionText = this.model.SectionText };
                // The child controller fills the view model from the current signature snapshot;
                // dtPatientSig must already hold the stored rows.
                this.patientSignatureController.Invoke(this.chartDetails).AttachModel(instance, dtPatientSig);
                standardsignatureModel.PatientSignatureView = instance;
                // Set again after AttachModel, so this controller's section text is what shows
                // even if AttachModel changed it.
                instance.SectionText = this.model.SectionText;
                standardsignatureModel.CurrentView = standardsignatureModel.PatientSignatureView;
            }
        }
        /// <summary>
        /// Sets the authorized representative signature view.
        /// </summary>
        /// <param name="standardsignatureModel"></param>
        private void SetAuthorizedRepresentativeSignatureView(StandardSignatureViewModel standardsignatureModel)
        {
            using (var t = new Framework.Tracer("StandardSignatureController-SetAuthorizedRepresentativeSignatureView"))
            {
                // Besides the signature snapshot, this child also receives the live
                // PR_FORM_STANDARD row, which holds the AUTHORIZED_REP and UNABLE_TO_SIGN values.
                var instance = new AuthorizedRepresentativeSignatureViewModel() { SectionText = this.model.SectionText };
                this.authorizedRepresentativeSignatureController.Invoke(this.chartDetails).AttachModel(instance, dtPatientSig, this.Tables[TableStringDeclarations.PR_FORM_STANDARD]);
                standardsignatureModel.AuthorizedRepresentativeSignatureView = instance;
                instance.SectionText = this.model.SectionText;
                standardsignatureModel.CurrentView = standardsignatureModel.AuthorizedRepresentativeSignatureView;
            }
        }
        /// <summary>
        /// Sets the CR facility signature view.
        /// </summary>
        /// <param name="standardsignatureModel"></param>
        private void SetCRFacilitySignatureView(StandardSignatureViewModel standardsignatureModel)
        {
            using (var t = new Framework.Tracer("StandardSignatureController-SetCRFacilitySignatureView"))
            {
                // This child also gets the live form row and the chart service.
                var instance = new CrewAndVisitingFacilitySignaturesViewModel() { SectionText = this.model.SectionText };
                this.crewAndVisitingFacilitySignaturesController.Invoke(this.chartDetails).AttachModel(instance, dtPatientSig, this.Tables[TableStringDeclarations.PR_FORM_STANDARD],this.ChartService);
                standardsignatureModel.CrewAndVisitingFacilitySignaturesView = instance;
                standardsignatureModel.CrewAndVisitingFacilitySignaturesView.SectionText = this.model.SectionText;
                standardsignatureModel.CurrentView = standardsignatureModel.CrewAndVisitingFacilitySignaturesView;
            }
        }
        /// <summary>
        /// Function For IsSaveEnable , CanExecute function
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool IsSaveEnable(StandardSignatureViewModel model)
        {
            // Save needs a chosen section, because SaveCommand switches on SectionValue without a
            // null check.
            if (this.model.SectionValue == null)
            {
                return false;
            }

            // Returns false once a lock has set IsSignatureSectionEnabled to false, so a locked
            // section cannot be saved again until it is deleted.
            return this.model.IsSignatureSectionEnabled;
        }
        /// <summary>
        /// Function For IsLockEnable , CanExecute function
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool IsLockEnable(StandardSignatureViewModel model)
        {
            // A locked section (IsSignatureSectionEnabled false) disables both Lock and Clear,
            // since both commands use this check.
            if (!this.model.IsSignatureSectionEnabled) {
                return false;
            }

            if (this.model.SectionValue == null)
            {
                return false;
            }

            // For sections 1 and 3 the check uses the selected tab. Section 2 checks its single
            // RepresentativeSignature instead. A missing view, tab or stroke collection gives
            // false.
            SignatureTabItem selectedTab = null;

            switch (this.model.SectionValue.Value.ToSafeString())
            {
                case "1":
                    if (this.model.PatientSignatureView != null)
                    {
                        // Example: a selected, enabled tab with 3 strokes enables Lock. After a
                        // section 1 lock disables that tab, Lock turns off.
                        selectedTab = this.model.PatientSignatureView.SignatureTab.FirstOrDefault(tb => tb.IsTabItemSelected);
                        if (selectedTab != null && selectedTab.Signature != null)
                        {
                            return SetClearLockEnabled(selectedTab.Signature.Count, selectedTab.IsTabItemSelected, selectedTab.IsTabItemEnabled);
                        }
                    }
                    return false;

                case "2":
                    if (this.model.AuthorizedRepresentativeSignatureView != null)
                    {
                        var representative = this.model.AuthorizedRepresentativeSignatureView.RepresentativeSignature;
                        if (representative != null && representative.Signature != null)
                        {
                            return SetClearLockEnabled(representative.Signature.Count, representative.IsTabItemSelected, representative.IsTabItemEnabled);
                        }
                    }
                    return false;

                case "3":
                    if (this.model.CrewAndVisitingFacilitySignaturesView != null)
                    {
                        selectedTab = this.model.CrewAndVisitingFacilitySignaturesView.SignatureTab.FirstOrDefault(tb => tb.IsTabItemSelected);
                        if (selectedTab != null && selectedTab.Signature != null)
                        {
                            return SetClearLockEnabled(selectedTab.Signature.Count, selectedTab.IsTabItemSelected, selectedTab.IsTabItemEnabled);
                        }
                    }
                    return false;
            }
            return false;
        }
        /// <summary>
        /// Function For IsClearEnable , CanExecute function
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool IsClearEnable(StandardSignatureViewModel model)
        {
            return false;
        }
        /// <summary>
        /// Enables or disables the Lock header appropriately.
        /// </summary>
        /// <param name="strokesCount"></param>
        /// <param name="isSelectedTab"></param>
        /// <param name="isEnabled"></param>
        /// <returns></returns>
        private static bool SetClearLockEnabled(int strokesCount, bool isSelectedTab, bool isEnabled)
        {
            // All three conditions are required. A selected, enabled tab with zero strokes returns
            // false, so an empty signature cannot be locked.
            if (strokesCount > 0 && isSelectedTab && isEnabled)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Designates that the delete button is enabled/disabled when a set of tabs are collected and locked.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool IsDeleteEnable(StandardSignatureViewModel model)
        {
            // Only reflects the flag kept by AttachModel, the save methods and Clear; nothing is
            // recomputed here.
            return this.model.IsDeleteEnabled;
        }
        /// <summary>
        /// The action to determine what to do with the save command once the form and its signatures are ready.
        /// </summary>
        /// <param name="model"></param>
        private void SaveCommand(StandardSignatureViewModel model)
        {
            // Relies on IsSaveEnable having kept SectionValue non-null. The false argument stores
            // LOCKFORM as 0, so the section stays editable.
            switch (this.model.SectionValue.Value.ToSafeString())
            {
                case "1":
                    this.SavePatientSignature(false);
                    break;

                case "2":
                    this.SaveAuthorizedRepresentativeSignature(false);
                    break;

                case "3":
                    this.SetCRFacilitySignature(false);
                    break;
            }

            // Runs even when the save method stopped at a validation message. In every case the
            // snapshot ends up matching the database.
            this.dtPatientSig = this.activityLogService.GetDataTable(TableStringDeclarations.PR_FORM_STANDARD_SIG, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.PRID } });
        }
        /// <summary>
        /// Locks the command.
        /// </summary>
        /// <param name="model"></param>
        private void LockCommand(StandardSignatureViewModel model)
        {
            // Same dispatch as SaveCommand, but the true argument stores LOCKFORM as 1 and
            // disables further editing.
            switch (this.model.SectionValue.Value.ToSafeString())
            {
                case "1":
                    this.SavePatientSignature(true);
                    break;

                case "2":
                    this.SaveAuthorizedRepresentativeSignature(true);
                    break;

                case "3":
                    this.SetCRFacilitySignature(true);
                    break;
            }

            // Reloaded so views rebuilt later, for example after switching sections, see the
            // locked rows.
            this.dtPatientSig = this.activityLogService.GetDataTable(TableStringDeclarations.PR_FORM_STANDARD_SIG, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.PRID } });
        }
        /// <summary>
        /// Clears the command.
        /// </summary>
        /// <param name="model"></param>
        private void ClearCommand(StandardSignatureViewModel model)
        {
            // Only resets the on-screen strokes and tab state; no row is deleted or saved. The
            // model argument is ignored, so Clear can pass null.
            if (this.model.SectionValue != null) {
                switch (this.model.SectionValue.Value.ToSafeString()) {
                    case "1":
                        if (this.model.PatientSignatureView != null) {
                            // Each tab gets a new empty StrokeCollection and is re-enabled. This
                            // also undoes the tab disabling done by a section 1 lock.
                            this.model.PatientSignatureView.SignatureTab.ForEach(s => {
                                s.IsTabItemEnabled = true;
                                s.Signature = new System.Windows.Ink.StrokeCollection();
                                s.IsTabSignatureChanged = false;
                            });
                        }
                        break;

                    case "2":
                        if (this.model.AuthorizedRepresentativeSignatureView != null) {
                            // Section 2 resets the representative signature as well as every tab
                            // in SignatureTab.
                            this.model.AuthorizedRepresentativeSignatureView.RepresentativeSignature.Signature = new System.Windows.Ink.StrokeCollection();
                            this.model.AuthorizedRepresentativeSignatureView.RepresentativeSignature.IsTabItemEnabled = true;

                            this.model.AuthorizedRepresentativeSignatureView.SignatureTab.ForEach(s => {
                                s.IsTabItemEnabled = true;
                                s.Signature = new System.Windows.Ink.StrokeCollection();
                                s.IsTabSignatureChanged = false;
                            });

                            this.model.AuthorizedRepresentativeSignatureView.RepresentativeSignature.Signature = new System.Windows.Ink.StrokeCollection();
                        }
                        break;

                    case "3":
                        if (this.model.CrewAndVisitingFacilitySignaturesView != null) {
                            this.model.CrewAndVisitingFacilitySignaturesView.SignatureTab.ForEach(s => {
                                s.IsTabItemEnabled = true;
                                s.Signature = new System.Windows.Ink.StrokeCollection();
                                s.IsTabSignatureChanged = false;
                            });
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Clears this instance.
        /// </summary>
        private void Clear()
        {
            // Resets the view to an unsigned state: strokes are wiped, views dropped, editing
            // re-enabled and delete disabled. The current section's view is then rebuilt from the
            // refreshed snapshot. SectionValue must be non-null, because the switch below
            // dereferences it.
            this.ClearCommand(null);
            this.model.PatientSignatureView = null;
            this.model.AuthorizedRepresentativeSignatureView = null;
            this.model.CrewAndVisitingFacilitySignaturesView = null;
            this.model.IsDeleteEnabled = false;
            //Enable/Disable IsSignatureSection Export Dropdown tab to  Edit Signature Section
            this.model.IsSignatureSectionSelectedEnabled = true;

            //Enable/Disable Signature Section Tab control 
            this.model.IsSignatureSectionEnabled = true;

            // The rebuilt view reads dtPatientSig and the Tables rows, so callers must refresh
            // them before calling Clear.
            switch (this.model.SectionValue.Value.ToSafeString()) {
                case "1": SetPatientSignatureView(model); break;
                case "2": SetAuthorizedRepresentativeSignatureView(model); break;
                case "3": SetCRFacilitySignatureView(model); break;
            }
        }
        /// <summary>
        /// Deletes the command.
        /// </summary>
        /// <param name="model"></param>
        private void DeleteCommad(StandardSignatureViewModel model)
        {
            // Removes every signature row for this PRID by a text filter, then the form row
            // itself.
            this.ChartService.DeleteRow(TableStringDeclarations.PR_FORM_STANDARD_SIG, "PRID = " + this.chartDetails.PRID);
            this.ChartService.DeleteRow(this.Tables[TableStringDeclarations.PR_FORM_STANDARD], TableStringDeclarations.PR_FORM_STANDARD);
            this.model.CurrentView = null;
            // The snapshot and both rows are re-fetched after the deletes and before Clear. This
            // way the child view rebuilt by Clear, and the next save, start from the post-delete
            // state instead of the deleted rows.
            this.dtPatientSig = this.activityLogService.GetDataTable(TableStringDeclarations.PR_FORM_STANDARD_SIG, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.PRID } });

            this.Tables[TableStringDeclarations.PR_FORM_STANDARD] = this.ChartService.GetTableRow(TableStringDeclarations.PR_FORM_STANDARD, new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, this.chartDetails.PRID } });
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG] = this.ChartService.GetTableRow(TableStringDeclarations.PR_FORM_STANDARD_SIG, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.PRID } });

            // Clear leaves SectionValue as it was, so the user stays on the same section with an
            // empty, editable view.
            this.Clear();
        }
        /// <summary>
        /// Saves the standard signature.
        /// </summary>
        private void SaveStandardSignature()
        {
            // Writes the form-level columns for the chosen section. Section 1 clears both
            // representative columns. Section 2 stores the reason and the selected option's value,
            // or null when no option is chosen. Section 3 stores its own reason and clears
            // AUTHORIZED_REP.
            if (this.model.SectionValue.Value.ToSafeString() == "1")
            {
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["AUTHORIZED_REP"] = null;
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["UNABLE_TO_SIGN"] = null;
            }
            else if (this.model.SectionValue.Value.ToSafeString() == "2")
            {
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["UNABLE_TO_SIGN"]
                    = this.model.AuthorizedRepresentativeSignatureView.ReasonText;

                this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["AUTHORIZED_REP"]
                    = this.model.AuthorizedRepresentativeSignatureView.SelectedAuthorizeOption != null ? this.model.AuthorizedRepresentativeSignatureView.SelectedAuthorizeOption.Value : null;
            }
            else if (this.model.SectionValue.Value.ToSafeString() == "3")
            {
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["UNABLE_TO_SIGN"]
                    = this.model.CrewAndVisitingFacilitySignaturesView.ReasonText;

                this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["AUTHORIZED_REP"] = null;
            }

            // HEADER_TEXT and ACK_TEXT are copied from the template row, so the stored form
            // carries the texts shown at signing time.
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["HEADER_TEXT"] = this.Tables[TableStringDeclarations.TB_PRFORM_STANDARD]["HEADER_TEXT"];
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["SECTION_TEXT"] = this.model.SectionText;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["SECTION"] = this.model.SectionValue != null ? this.model.SectionValue.Value : null;
            // Stored as 1 or 0, which AttachModel reads back by comparing the text with "1".
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["ACK"] = this.model.IsAckChecked ? 1 : 0;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD][ColumnStringDeclarations.ACK_TEXT] = this.Tables[TableStringDeclarations.TB_PRFORM_STANDARD]["ACK_TEXT"];
            // The save methods call this before writing any signature row, because each signature
            // row copies this row's SQL_PR_FORM_STANDARD_ID into its ID column.
            this.activityLogService.SaveTable(this.Tables[TableStringDeclarations.PR_FORM_STANDARD], TableStringDeclarations.PR_FORM_STANDARD, "SQL_PR_FORM_STANDARD_ID", string.Empty);
        }
        /// <summary>
        /// Saves the patient signature.
        /// </summary>
        /// <param name="isLocked">if set to <c>true</c> [is locked].</param>
        private void SavePatientSignature(bool isLocked)
        {
            // SignatureId 1 marks the patient's own signature tab; every other tab is treated as
            // the witness.
            int i = 1;

            // When the patient signs with a mark, a witness name and strokes on the second tab
            // (index 1) are required. Without them nothing is saved.
            if (this.model.PatientSignatureView.IsSignatureMark.Equals(true))
            {
                if (string.IsNullOrEmpty(this.model.PatientSignatureView.Name) || this.model.PatientSignatureView.SignatureTab[1].Signature.Count == 0)
                {
                    this.messageBoxService.ShowOk("Information", MessageDeclarations.RequiredWitnessSigAndName, CustomDialogIcon.Warning);
                    return;
                }
            }

            // The form row is saved first. Then all signature rows for the PRID are deleted, so
            // the loop below writes the full set again instead of adding to old rows.
            this.SaveStandardSignature();
            this.ChartService.DeleteRow(TableStringDeclarations.PR_FORM_STANDARD_SIG, "PRID = " + this.chartDetails.PRID);

            // The one shared signature row is refilled and saved once per tab. Every column that
            // differs between tabs is therefore assigned on each pass. Example: tabs with ids 1
            // and 2 produce a TYPE 1 patient row and a TYPE 2 witness row.
            foreach (SignatureTabItem s in this.model.PatientSignatureView.SignatureTab)
            {
                // The patient row stores MARK "1" for a mark and no contact details. The witness
                // branch stores MARK null and the witness name, address and phone.
                if (s.SignatureId == i)
                {
                    if (this.model.PatientSignatureView.IsSignatureMark.Equals(true))
                    {
                        this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["MARK"] = "1";
                    }
                    else
                    {
                        this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["MARK"] = null;
                    }

                    // The key is nulled on every pass, and the old rows were deleted above, so
                    // SaveTable always receives a row without a key.
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["SQL_PR_FORM_STANDARD_SIG_ID"] = null;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.TYPE] = 1;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.NAME] = null;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["ADDRESS"] = null;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.PHONE] = null;
                }
                else
                {
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["SQL_PR_FORM_STANDARD_SIG_ID"] = null;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["MARK"] = null;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.TYPE] = 2;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.NAME] = this.model.PatientSignatureView.Name;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["ADDRESS"] = this.model.PatientSignatureView.Address;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.PHONE] = this.model.PatientSignatureView.Phone;
                }

                // StrokeCollection.Save writes the strokes in Ink Serialized Format. A tab without
                // strokes stores null, so it does not inherit the previous tab's bytes from the
                // shared row.
                if (s.Signature != null && s.Signature.Count > 0)
                {
                    using (var stream = new System.IO.MemoryStream())
                    {
                        s.Signature.Save(stream);
                        this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.SIGNATURE] = stream.ToArray();
                        stream.Close();
                    }
                }
                else
                {
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.SIGNATURE] = null;
                }

                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["TITLE"] = null;
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["CREW"] = null;
                // The section text goes into the column named SECTION_TEST as it stands.
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["SECTION_TEST"] = this.model.SectionText;
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.ID] = this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["SQL_PR_FORM_STANDARD_ID"];
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.DT] = DateTime.Now;
                // Every row of one save gets the same LOCKFORM, 1 for lock and 0 for save.
                // AttachModel reads it back to set the editing flags.
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.LOCKFORM] = isLocked ? 1 : 0;
                this.activityLogService.SaveTable(this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG], TableStringDeclarations.PR_FORM_STANDARD_SIG, "SQL_PR_FORM_STANDARD_SIG_ID", "SQL_PR_FORM_STANDARD_SIG_ID");
                s.IsTabSignatureChanged = false;
            }

            // After a plain save the section stays editable and delete becomes available. The
            // section dropdown is disabled, so the user cannot switch sections before deleting.
            if (!isLocked)
            {
                this.model.IsDeleteEnabled = true;
                this.model.IsSignatureSectionEnabled = true;
                this.model.IsSignatureSectionSelectedEnabled = false;
            }
            else
            {
                this.model.IsSignatureSectionSelectedEnabled = false;
                this.model.IsSignatureSectionEnabled = false;
                this.model.IsDeleteEnabled = true;
                // Only the selected tab is disabled on lock. IsLockEnable then returns false for
                // it, and ClearCommand can re-enable it.
                this.model.PatientSignatureView.SignatureTab.ForEach(tb => {
                    if (tb.IsTabItemSelected)
                    {
                        tb.IsTabItemEnabled = false;
                    }
                });
            }
        }
        /// <summary>
        /// Saves the authorized representative signature.
        /// </summary>
        /// <param name="isLocked">if set to <c>true</c> [is locked].</param>
        private void SaveAuthorizedRepresentativeSignature(bool isLocked)
        {
            // The representative signature, printed name, address and reason are required; phone
            // is optional. Nothing is written when any of them is missing.
            if (this.model.AuthorizedRepresentativeSignatureView.RepresentativeSignature == null || this.model.AuthorizedRepresentativeSignatureView.RepresentativeSignature.Signature == null || string.IsNullOrEmpty(this.model.AuthorizedRepresentativeSignatureView.PrintedName) || string.IsNullOrEmpty(this.model.AuthorizedRepresentativeSignatureView.Address) || string.IsNullOrEmpty(this.model.AuthorizedRepresentativeSignatureView.ReasonText))
            {
                this.messageBoxService.ShowOk("Information", MessageDeclarations.RequiredAuthorizedRepresentativeMessage, CustomDialogIcon.Warning);
                return;
            }

            // Same order as the patient save: form row first, then all signature rows for the PRID
            // are deleted before the single representative row is written.
            this.SaveStandardSignature();
            this.ChartService.DeleteRow(TableStringDeclarations.PR_FORM_STANDARD_SIG, "PRID = " + this.chartDetails.PRID);
            // With no strokes, the SIGNATURE column is set to null so the reused row carries no
            // earlier signature.
            if (this.model.AuthorizedRepresentativeSignatureView.RepresentativeSignature.Signature != null && this.model.AuthorizedRepresentativeSignatureView.RepresentativeSignature.Signature.Count > 0)
            {
                using (var stream = new System.IO.MemoryStream())
                {
                    this.model.AuthorizedRepresentativeSignatureView.RepresentativeSignature.Signature.Save(stream);
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.SIGNATURE] = stream.ToArray();
                    stream.Close();
                }
            }
            else
            {
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.SIGNATURE] = null;
            }

            // Nulling the key hands SaveTable a row without a key. The MARK, TITLE and CREW
            // columns from other sections are cleared so they do not carry into this row.
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["SQL_PR_FORM_STANDARD_SIG_ID"] = null;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["MARK"] = null;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["TITLE"] = null;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["CREW"] = null;
            // Representative rows are TYPE 3: one row with the printed name, address and phone.
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.TYPE] = 3;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.NAME] = this.model.AuthorizedRepresentativeSignatureView.PrintedName;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["ADDRESS"] = this.model.AuthorizedRepresentativeSignatureView.Address;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.PHONE] = this.model.AuthorizedRepresentativeSignatureView.Phone;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.ID] = this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["SQL_PR_FORM_STANDARD_ID"];
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.DT] = DateTime.Now;
            this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.LOCKFORM] = isLocked ? 1 : 0;

            this.activityLogService.SaveTable(this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG], TableStringDeclarations.PR_FORM_STANDARD_SIG, "SQL_PR_FORM_STANDARD_SIG_ID", "SQL_PR_FORM_STANDARD_SIG_ID");
            this.model.AuthorizedRepresentativeSignatureView.RepresentativeSignature.IsTabSignatureChanged = false;

            // Lock here only disables the section and dropdown. Unlike section 1, no tab is
            // disabled, but IsLockEnable still turns off because the section is no longer enabled.
            if (!isLocked)
            {
                this.model.IsDeleteEnabled = true;
                this.model.IsSignatureSectionEnabled = true;
                this.model.IsSignatureSectionSelectedEnabled = false;
            }
            else
            {
                // Locked state: Save, Lock and Clear turn off through IsSignatureSectionEnabled,
                // and only Delete remains.
                this.model.IsSignatureSectionSelectedEnabled = false;
                this.model.IsSignatureSectionEnabled = false;
                this.model.IsDeleteEnabled = true;
            }
        }
        /// <summary>
        /// Sets the CRF acility signature.
        /// </summary>
        /// <param name="isLocked">if set to <c>true</c> [is locked].</param>
        private void SetCRFacilitySignature(bool isLocked)
        {
            // SignatureId 4 is the crew tab and 5 is the receiving facility tab; they become TYPE
            // 4 and TYPE 5 rows.
            int i = 4;
            int j = 5;

            // Receiving location and time are checked only when locking, so a plain save may leave
            // them empty.
            if (isLocked)
            {
                if (string.IsNullOrEmpty(this.model.CrewAndVisitingFacilitySignaturesView.ReceivingFacility) || string.IsNullOrEmpty(this.model.CrewAndVisitingFacilitySignaturesView.ReceivingFacilityTime))
                {
                    this.messageBoxService.ShowOk("Information", "Receiving location and Receiving Time are required to lock the signatures.", CustomDialogIcon.Warning);
                    return;
                }
            }

            // Every tab must have at least one stroke. With tabs 4 and 5, an empty facility tab
            // blocks both save and lock.
            if (this.model.CrewAndVisitingFacilitySignaturesView.SignatureTab.Where(s => s.Signature.Count == 0).Count() > 0)
            {
                this.messageBoxService.ShowOk("Information", "Both Signatures are required.", CustomDialogIcon.Warning);
                return;
            }

            // Crew selection, printed name, title and reason are checked last. Each failed check
            // shows its message and returns before anything is written.
            if (this.model.CrewAndVisitingFacilitySignaturesView.SelectedCrew == null || string.IsNullOrEmpty(this.model.CrewAndVisitingFacilitySignaturesView.PrintedName) || string.IsNullOrEmpty(this.model.CrewAndVisitingFacilitySignaturesView.Title) || string.IsNullOrEmpty(this.model.CrewAndVisitingFacilitySignaturesView.ReasonText))
            {
                this.messageBoxService.ShowOk("Information", MessageDeclarations.RequiredCrewSignatureMessage, CustomDialogIcon.Warning);
                return;
            }

            // The form row is saved before the old signature rows for the PRID are deleted and
            // rewritten.
            this.SaveStandardSignature();
            this.ChartService.DeleteRow(TableStringDeclarations.PR_FORM_STANDARD_SIG, "PRID = " + this.chartDetails.PRID);

            foreach (SignatureTabItem s in this.model.CrewAndVisitingFacilitySignaturesView.SignatureTab)
            {
                // The crew row stores the selected crew value and no name or title. The facility
                // row below stores the printed name and title and no crew.
                if (s.SignatureId == i)
                {
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.NAME] = null;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["TITLE"] = null;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.TYPE] = 4;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["CREW"]
                        = this.model.CrewAndVisitingFacilitySignaturesView.SelectedCrew != null ? this.model.CrewAndVisitingFacilitySignaturesView.SelectedCrew.Value : null;
                }
                else if (s.SignatureId == j)
                {
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.NAME] = this.model.CrewAndVisitingFacilitySignaturesView.PrintedName;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["TITLE"] = this.model.CrewAndVisitingFacilitySignaturesView.Title;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["CREW"] = null;
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.TYPE] = 5;
                }

                // Strokes are serialised into the shared row; with no strokes the column is set to
                // null.
                if (s.Signature != null && s.Signature.Count > 0)
                {
                    using (var stream = new System.IO.MemoryStream())
                    {
                        s.Signature.Save(stream);
                        this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.SIGNATURE] = stream.ToArray();
                        stream.Close();
                    }
                }
                else
                {
                    this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.SIGNATURE] = null;
                }

                // Columns that belong to the patient and representative rows are cleared on every
                // pass, because the shared row object is reused for each save.
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["SQL_PR_FORM_STANDARD_SIG_ID"] = null;
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["MARK"] = null;
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG]["ADDRESS"] = null;
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.PHONE] = null;
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.ID] = this.Tables[TableStringDeclarations.PR_FORM_STANDARD]["SQL_PR_FORM_STANDARD_ID"];
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.DT] = DateTime.Now;
                this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG][ColumnStringDeclarations.LOCKFORM] = isLocked ? 1 : 0;
                // One SaveTable call per tab, so a two-tab section writes two rows.
                this.activityLogService.SaveTable(this.Tables[TableStringDeclarations.PR_FORM_STANDARD_SIG], TableStringDeclarations.PR_FORM_STANDARD_SIG, "SQL_PR_FORM_STANDARD_SIG_ID", "SQL_PR_FORM_STANDARD_SIG_ID");
                s.IsTabSignatureChanged = false;
            }

            // After a save the section remains editable and only the dropdown is locked.
            if (!isLocked)
            {
                this.model.IsDeleteEnabled = true;
                this.model.IsSignatureSectionEnabled = true;
                this.model.IsSignatureSectionSelectedEnabled = false;
            }
            else
            {
                // Locked: the section and dropdown are disabled, and Delete is the only way back
                // to an editable state.
                this.model.IsSignatureSectionSelectedEnabled = false;
                this.model.IsSignatureSectionEnabled = false;
                this.model.IsDeleteEnabled = true;
            }
        }
    }
}
