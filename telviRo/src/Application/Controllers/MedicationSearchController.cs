using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Application.Services.Interfaces;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Controller class for the MedicationSearch user control.
    /// </summary>
    /// <seealso cref="telviRo.Framework.Controller" />
    public class MedicationSearchController : Controller
    {
        #region Private Members

        /// <summary>
        /// To hold the reference for MedicationSearchViewModel
        /// </summary>
        private MedicationSearchViewModel medicationSearchViewModel;

        /// <summary>
        /// To hold the reference for PMHXMedsAllergyService
        /// </summary>
        private IPMHXMedsAllergyService pmhxMedsAllergyService;

        /// <summary>
        /// unique PRId of the record.
        /// </summary>
        private decimal prid;

        /// <summary>
        /// To Hold the Reference for selected Medication Record.
        /// </summary>
        private Meds selectedMedicationRecord;

        /// <summary>
        /// To hold the collection of Medication's.
        /// </summary>
        private ObservableCollection<object> lookupForMedicationSearch;

        /// <summary>
        /// To hold the collection of Units.
        /// </summary>
        private ObservableCollection<object> lookupForDoseUnitSearch;

        /// <summary>
        /// To hold the collection of Routes.
        /// </summary>
        private ObservableCollection<object> lookupForRouteSearch;

        /// <summary>
        /// To Check whether the record is added or modifed.
        /// False is modifed..True is Added.
        /// </summary>
        private bool isAdded;

        /// <summary>
        /// To hold selectedMedication
        /// </summary>
        private decimal? coded;

        /// <summary>
        /// To hold selectedDoseUnit
        /// </summary>
        private decimal? doseUnit;

        /// <summary>
        /// To hold  SelectedRoute
        /// </summary>
        private decimal? route;

        /// <summary>
        /// To hold SelectedDose
        /// </summary>
        private decimal? dose;

        /// <summary>
        /// _messageBoxService field.
        /// </summary>
        IMessageBoxService messageBoxService;
        #endregion

        /// <summary>
        /// Event to update the Grid records.
        /// </summary>
        public Action UpdateRecord = delegate { };

        #region methods

        /// <summary>
        /// Initializes a new instance of the <see cref="MedicationSearchController"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="pmhxMedsAllergyService">The service.</param>
        public MedicationSearchController(MedicationSearchViewModel model, IPMHXMedsAllergyService pmhxMedsAllergyService,
            decimal prid, Meds selectedMedicationRecord, ObservableCollection<object> lookupForMedicationSearch,
            ObservableCollection<object> lookupForDoseUnitSearch, ObservableCollection<object> lookupForRouteSearch, IMessageBoxService messageBoxService)
        {
            // AttachModel runs inside the constructor, so the dialog commands are wired before
            // ShowWindow can be called.
            medicationSearchViewModel = model;
            this.pmhxMedsAllergyService = pmhxMedsAllergyService;
            this.prid = prid;
            this.selectedMedicationRecord = selectedMedicationRecord;
            this.lookupForMedicationSearch = lookupForMedicationSearch;
            this.lookupForDoseUnitSearch = lookupForDoseUnitSearch;
            this.lookupForRouteSearch = lookupForRouteSearch;
            this.messageBoxService = messageBoxService;
            AttachModel();
        }

        /// <summary>
        /// To Show Medication Search dialog in Edit or New mode.
        /// </summary>
        /// <param name="parentWindow">
        /// Parent window.
        /// </param>
        public void ShowWindow(IView parentWindow, string displayTitle)
        {
            using (var t = new Tracer("MedicationSearchController-ShowWindow"))
            {
                medicationSearchViewModel.DisplayTitle = displayTitle;
                medicationSearchViewModel.LookupForMedicationSearch = this.lookupForMedicationSearch;
                medicationSearchViewModel.LookupForDoseUnitSearch = this.lookupForDoseUnitSearch;
                medicationSearchViewModel.LookupForRouteSearch = this.lookupForRouteSearch;
                //A  record is Added or Edited based on SelectedMedication Record
                if (this.selectedMedicationRecord != null)
                {
                    // Edit mode: each stored name is matched by name against the lookup lists. A
                    // name with no match leaves that selection null.
                    isAdded = false;
                    //If the Medication is in the list,then IsMedsDropDownVisible should be True
                    medicationSearchViewModel.SelectedMedication = medicationSearchViewModel.LookupForMedicationSearch.Cast<BasePMHXMedsAllergy>().FirstOrDefault(m => m.Name == this.selectedMedicationRecord.CodedName);
                    if (medicationSearchViewModel.SelectedMedication != null)
                    {
                        medicationSearchViewModel.IsMedsDropDownVisible = true;
                    }// It Means, The Medication is not in the List and is to be shown in the modified textbox.
                    else if (medicationSearchViewModel.SelectedMedication == null && this.selectedMedicationRecord.CodedName != null)
                    {
                        medicationSearchViewModel.IsMedsDropDownVisible = false;
                        medicationSearchViewModel.ModifiedMedicationValue = this.selectedMedicationRecord.CodedName;
                    }
                    else
                    {
                        medicationSearchViewModel.IsMedsDropDownVisible = true;
                    }

                    medicationSearchViewModel.SelectedDose = this.selectedMedicationRecord.Dose;
                    medicationSearchViewModel.SelectedDoseUnit = medicationSearchViewModel.LookupForDoseUnitSearch.Cast<BasePMHXMedsAllergy>().FirstOrDefault(d => d.Name == this.selectedMedicationRecord.DoseUnitName);
                    medicationSearchViewModel.SelectedRoute = medicationSearchViewModel.LookupForRouteSearch.Cast<BasePMHXMedsAllergy>().FirstOrDefault(r => r.Name == this.selectedMedicationRecord.RouteName);

                    // These are snapshots of what the dialog opened with. ConfirmClose compares
                    // against them to detect edits. The lookup id is used when a match exists, and
                    // the stored id otherwise.
                    this.coded = medicationSearchViewModel.SelectedMedication != null ? medicationSearchViewModel.SelectedMedication.SafeConvert<BasePMHXMedsAllergy>().Id : this.selectedMedicationRecord.Coded;
                    this.doseUnit = medicationSearchViewModel.SelectedDoseUnit != null ? medicationSearchViewModel.SelectedDoseUnit.SafeConvert<BasePMHXMedsAllergy>().Id : this.selectedMedicationRecord.DoseUnit;
                    this.route = medicationSearchViewModel.SelectedRoute != null ? medicationSearchViewModel.SelectedRoute.SafeConvert<BasePMHXMedsAllergy>().Id : this.selectedMedicationRecord.Route;
                    this.dose = medicationSearchViewModel.SelectedDose != null ? medicationSearchViewModel.SelectedDose : null;
                }
                else
                {
                    //The Record is Newly added.
                    isAdded = true;
                    //Records to be Saved in this.medicationSearchRecord
                    this.selectedMedicationRecord = new Meds();
                    // New mode starts from an empty record with empty snapshots, so any selection
                    // counts as a change.
                    this.coded = null;
                    this.doseUnit = null;
                    this.route = null;
                    this.dose = null;

                    medicationSearchViewModel.IsMedsDropDownVisible = true;
                }
                medicationSearchViewModel.ShowDialog(parentWindow);
            }
        }

        /// <summary>
        /// Called when any textboxes are changed.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        public void OnValueChanged(object source, PropertyChangedEventArgs args)
        {
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// To attach the model
        /// </summary>
        private void AttachModel()
        {
            medicationSearchViewModel.SaveCommand = new RelayCommand<MedicationSearchViewModel>(SaveAddAnotherCommand);
            medicationSearchViewModel.SaveCloseCommand = new RelayCommand<MedicationSearchViewModel>(SaveCloseCommand);
            medicationSearchViewModel.CancelCommand = new RelayCommand<MedicationSearchViewModel>(CancelCommand);
            medicationSearchViewModel.ToggleMedsDropDownVisibleCommand = new RelayCommand<MedicationSearchViewModel>(ToggleMedsDropdownCommand);
        }
        /// <summary>
        /// To Save a Medication to the Database.
        /// </summary>
        /// <param name="model">The model.</param>
        private void SaveAddAnotherCommand(MedicationSearchViewModel model)
        {

            using (var t = new Tracer("MedicationSearchController-SaveCommand"))
            {

                //Init all fields to null for every save.
                selectedMedicationRecord.Coded = null;
                // The fields are cleared first, so a value left from a prior save is never
                // written. The unit and route fallbacks below use the values the dialog opened
                // with, so an unmatched stored unit or route is kept.
                selectedMedicationRecord.DoseUnit = null;
                selectedMedicationRecord.Route = null;
                selectedMedicationRecord.Dose = null;
                selectedMedicationRecord.MedName = null;

                //To handle Modified Meds
                if (!model.IsMedsDropDownVisible)
                {
                    selectedMedicationRecord.MedName = model.ModifiedMedicationValue;
                    selectedMedicationRecord.CodedName = model.ModifiedMedicationValue;
                    // A free-text medication is stored with Coded set to 0 and its typed name also
                    // used as the coded name.
                    selectedMedicationRecord.Coded = 0m;
                }
                else
                {
                    //If the Medication is Selected from the Dropdown.
                    selectedMedicationRecord.MedName = medicationSearchViewModel.SelectedMedication != null ? medicationSearchViewModel.SelectedMedication.SafeConvert<BasePMHXMedsAllergy>().Name : selectedMedicationRecord.MedName;
                    selectedMedicationRecord.Coded = medicationSearchViewModel.SelectedMedication != null ? medicationSearchViewModel.SelectedMedication.SafeConvert<BasePMHXMedsAllergy>().Id : this.selectedMedicationRecord.Coded;
                }
                selectedMedicationRecord.DoseUnit = medicationSearchViewModel.SelectedDoseUnit != null ? medicationSearchViewModel.SelectedDoseUnit.SafeConvert<BasePMHXMedsAllergy>().Id : this.doseUnit;
                selectedMedicationRecord.Route = medicationSearchViewModel.SelectedRoute != null ? medicationSearchViewModel.SelectedRoute.SafeConvert<BasePMHXMedsAllergy>().Id : this.route;
                selectedMedicationRecord.Dose = medicationSearchViewModel.SelectedDose != null ? medicationSearchViewModel.SelectedDose : null;

                if (isAdded)
                {
                    // Insert uses the dialog's PRID. Update uses the record's MedsId, which must
                    // be set on any record being edited.
                    pmhxMedsAllergyService.InsertMedsDetailsForExtendedLayout(this.selectedMedicationRecord.MedName, this.selectedMedicationRecord.Coded, this.selectedMedicationRecord.Dose, this.selectedMedicationRecord.DoseUnit, this.prid, this.selectedMedicationRecord.Route);
                }
                else
                {
                    pmhxMedsAllergyService.UpdateMedsDetailsForExtendedLayout((decimal)this.selectedMedicationRecord.MedsId, this.selectedMedicationRecord.MedName, this.selectedMedicationRecord.Coded, this.selectedMedicationRecord.Dose, this.selectedMedicationRecord.DoseUnit, this.selectedMedicationRecord.Route);
                }
            
                
                // After Save and Add Another, the dialog always switches to add mode with a fresh
                // record. A second save therefore inserts a new row instead of updating the one
                // just edited.
                isAdded = true;
                this.selectedMedicationRecord = new Meds();
                //To update the Grids.
                UpdateRecord();
                //to refresh the values for editing again.
                medicationSearchViewModel.SelectedMedication = null;
                // Both the selections and the snapshots are reset together, so ConfirmClose sees
                // an unchanged form after a save.
                medicationSearchViewModel.SelectedDose = null;
                medicationSearchViewModel.SelectedDoseUnit = null;
                medicationSearchViewModel.SelectedRoute = null;
                medicationSearchViewModel.ModifiedMedicationValue = null;
                coded = null;
                doseUnit = null;
                route = null;
                dose = null;


            }
        }

        private void SaveCloseCommand(MedicationSearchViewModel model)
        {
            // This repeats the Save and Add Another steps, but closes the dialog instead of
            // resetting it. Keep the two in step when changing the field mapping.
            using (var t = new Tracer("MedicationSearchController-SaveCommand"))
            {

                //Init all fields to null for every save.
                selectedMedicationRecord.Coded = null;
                selectedMedicationRecord.DoseUnit = null;
                selectedMedicationRecord.Route = null;
                selectedMedicationRecord.Dose = null;
                selectedMedicationRecord.MedName = null;

                //To handle Modified Meds
                if (!model.IsMedsDropDownVisible)
                {
                    selectedMedicationRecord.MedName = model.ModifiedMedicationValue;
                    selectedMedicationRecord.CodedName = model.ModifiedMedicationValue;
                    selectedMedicationRecord.Coded = 0m;
                }
                else
                {
                    //If the Medication is Selected from the Dropdown.
                    selectedMedicationRecord.MedName = medicationSearchViewModel.SelectedMedication != null ? medicationSearchViewModel.SelectedMedication.SafeConvert<BasePMHXMedsAllergy>().Name : selectedMedicationRecord.MedName;
                    selectedMedicationRecord.Coded = medicationSearchViewModel.SelectedMedication != null ? medicationSearchViewModel.SelectedMedication.SafeConvert<BasePMHXMedsAllergy>().Id : this.selectedMedicationRecord.Coded;
                }
                selectedMedicationRecord.DoseUnit = medicationSearchViewModel.SelectedDoseUnit != null ? medicationSearchViewModel.SelectedDoseUnit.SafeConvert<BasePMHXMedsAllergy>().Id : this.doseUnit;
                selectedMedicationRecord.Route = medicationSearchViewModel.SelectedRoute != null ? medicationSearchViewModel.SelectedRoute.SafeConvert<BasePMHXMedsAllergy>().Id : this.route;
                selectedMedicationRecord.Dose = medicationSearchViewModel.SelectedDose != null ? medicationSearchViewModel.SelectedDose : null;

                if (isAdded)
                {
                    pmhxMedsAllergyService.InsertMedsDetailsForExtendedLayout(this.selectedMedicationRecord.MedName, this.selectedMedicationRecord.Coded, this.selectedMedicationRecord.Dose, this.selectedMedicationRecord.DoseUnit, this.prid, this.selectedMedicationRecord.Route);
                }
                else
                {
                    pmhxMedsAllergyService.UpdateMedsDetailsForExtendedLayout((decimal)this.selectedMedicationRecord.MedsId, this.selectedMedicationRecord.MedName, this.selectedMedicationRecord.Coded, this.selectedMedicationRecord.Dose, this.selectedMedicationRecord.DoseUnit, this.selectedMedicationRecord.Route);
                }

                // The close happens only after the insert or update call returns.
                medicationSearchViewModel.Close();

            }
        }

        /// <summary>
        /// To close the Window.
        /// </summary>
        /// <param name="model">The model.</param>
        private void CancelCommand(MedicationSearchViewModel model)
        {
            // A confirmation is shown only when ConfirmClose finds an edit. An unchanged form
            // closes at once.
            if (ConfirmClose())
            {
                if (messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    medicationSearchViewModel.Close();
                }
            }
            else
            {
                medicationSearchViewModel.Close();
            }
        }

        /// <summary>
        /// To Check whether the Values of the MedicationSearch are Modified or not.
        /// </summary>
        /// <returns></returns>
        private bool ConfirmClose()
        {
            // A selection cleared back to null is not counted as a change for the medication, unit
            // or route. Free text typed into the medication box is not compared either.
            if (medicationSearchViewModel.SelectedMedication != null && coded != medicationSearchViewModel.SelectedMedication.SafeConvert<BasePMHXMedsAllergy>().Id)
            {
                return true;
            }
            if (medicationSearchViewModel.SelectedDoseUnit != null && doseUnit != medicationSearchViewModel.SelectedDoseUnit.SafeConvert<BasePMHXMedsAllergy>().Id)
            {
                return true;
            }
            if (medicationSearchViewModel.SelectedRoute != null && route != medicationSearchViewModel.SelectedRoute.SafeConvert<BasePMHXMedsAllergy>().Id)
            {
                return true;
            }
            // Dose is compared even when null, so clearing a dose that had been loaded does count
            // as a change.
            if (dose != medicationSearchViewModel.SelectedDose)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// To Toggle the Checkbox State.
        /// </summary>
        /// <param name="model">The model.</param>
        private void ToggleMedsDropdownCommand(MedicationSearchViewModel model)
        {
            // This only switches between dropdown and free text. Neither entry is cleared, and the
            // save step reads whichever one is visible at that moment.
            this.medicationSearchViewModel.IsMedsDropDownVisible = !this.medicationSearchViewModel.IsMedsDropDownVisible;
        }
        #endregion
    }
}
