/*
 * Loads a patient or relative record into the patient details view model and wires the screen's
 * commands. AttachModel fills the controller's Tables from the patient information service, wraps
 * them in TableDynamicModel objects on the model, builds lookups and derived properties, and then
 * sets enabled and visible flags from the loaded values. It also installs the ZIP popup handler,
 * which matches the chosen city against the FIPS table and writes state, county, ZIP and city back
 * to PT_MAIN. The three GetFiltered helpers turn the saved barrier, race and DNR rows into
 * delimited strings for the multi-selection columns.
 */
namespace telviRo.Application.Controllers
{
    #region namespace using

    using System;
    using System.Linq;
    using System.Data;
    using System.Windows;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using log4net;
    using Data.Repositories;
    #endregion namespace using

    /// <summary>
    /// The Patient Details Controller class.
    /// </summary>
    public partial class PatientDetailsController : Controller
    {
        #region AttachView Methods

        /// <summary>
        /// Verifies and assigns the model. Initializes tables in model.
        /// </summary>
        /// <param name="model">the patient details view model object</param>
        /// <param name="patientsDetails">Instance of PatientDetails</param>
        private void AttachModel(PatientDetailsViewModel model, PatientDetails patientsDetails)
        {

            // The whole load runs inside a Tracer scope named for this method. The address-unknown
            // and country handling at the end runs after that scope has closed.
            using (new Tracer("PatientDetailsController-AttachModel"))
            {
                // blnIsLoad is true for the whole load and is cleared just before the city combo
                // is resolved further down.
                blnIsLoad = true;
                this.model = model;
                // A missing details object becomes an empty PatientDetails, so the service calls
                // below receive its default PTID, PRID and RelativeId.
                if (patientsDetails == null)
                { 
                    patientsDetails = new PatientDetails();
                }

                // The FIPS and city tables come from the shared context. tb_Fips is read later by
                // the ZIP popup handler.
                tb_Fips = FenveVoContext.Current.TbfipsDataTable;
                tb_PrCity = FenveVoContext.Current.AllTBPrCityDataTable;
                // PT_MAIN must be loaded first, because the MOLST visibility, the age and gender
                // snapshot, the height default and the anonymity and address flags below all read
                // it.
                this.Tables[TableStringDeclarations.PT_MAIN] = this.patientInformationService.GetEditablePatientDetails(patientsDetails.PTID); 
                SetMOLSTFieldVisibility();

                // This step runs only when chart details exist. It records the injury assessment
                // state and the gender and body type the record had at load time. The age passed
                // to GetBodyType comes from the AGE, AGE_TYPE and DOB columns.
                if (this.chartDetails != null)
                {
                    this.injuryAssessmentPerformed = this.patientInformationService.IsInjuryAssessmentPerformed(this.chartDetails.PRID);
                    originalGender = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SEX].ToSafeString();
                    double? age = FenveVoContext.GetDayFromPtMain(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE], Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString(), Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB]);
                    originalBodyType = GetBodyType(originalGender, age);
                }

                this.Tables[TableStringDeclarations.PR_MAIN] = this.patientInformationService.GetEditablePatientDetailsPRMain(patientsDetails.PRID);
                this.Tables[TableStringDeclarations.PT_RELATIVES] = this.patientInformationService.GetEditablePatientRelative(patientsDetails.RelativeId);

                #region PatientTabOnlyCollections

                // Barriers, race and DNR are loaded only for the patient tab. The same three
                // tables get their multi-selection properties further down. Each one is handled
                // the same way: load the editable row, stamp the chart's PRID, accept changes,
                // load every saved row, then put the delimited list of codes into the row's code
                // column.
                if (this.patientsDetails.IsPatient)
                {
                    this.Tables[TableStringDeclarations.PR_BARRIERS] = this.patientInformationService.GetEditableBarriersDetails(this.chartDetails.PRID);
                    this.Tables[TableStringDeclarations.PR_BARRIERS][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                    // AcceptChanges is called right after the PRID is stamped, so that value is
                    // taken as the row's baseline and not as a pending edit.
                    this.Tables[TableStringDeclarations.PR_BARRIERS].AcceptChanges();
                    allBarriersToCareTable = this.patientInformationService.GetBarriersDetails(this.chartDetails.PRID);
                    // GetFilteredBarriers reads allBarriersToCareTable, so the table must be
                    // fetched on the line before this one.
                    this.Tables[TableStringDeclarations.PR_BARRIERS][ColumnStringDeclarations.CODE] = this.GetFilteredBarriers();
                    this.model.Tables[TableStringDeclarations.PR_BARRIERS] = new TableDynamicModel(this.Tables[TableStringDeclarations.PR_BARRIERS]);
                    this.Tables[TableStringDeclarations.PR_PTRACE] = this.patientInformationService.GetEditableRaceDetails(this.chartDetails.PRID);
                    this.Tables[TableStringDeclarations.PR_PTRACE][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                    this.Tables[TableStringDeclarations.PR_PTRACE].AcceptChanges();
                    allRaceValueTable = this.patientInformationService.GetRaceDetails(this.chartDetails.PRID);                    
                    // This follows the barrier pattern. GetFilteredRaces needs allRaceValueTable,
                    // which is loaded just above.
                    this.Tables[TableStringDeclarations.PR_PTRACE][ColumnStringDeclarations.RACE_ID] = this.GetFilteredRaces();
                    this.model.Tables[TableStringDeclarations.PR_PTRACE] = new TableDynamicModel(this.Tables[TableStringDeclarations.PR_PTRACE]);                    
                    this.Tables[TableStringDeclarations.PR_DNR] = this.patientInformationService.GetEditableDnrDetails(this.chartDetails.PRID);
                    this.Tables[TableStringDeclarations.PR_DNR][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                    this.Tables[TableStringDeclarations.PR_DNR].AcceptChanges();
                    allDnrValueTable = this.patientInformationService.GetDnrDetails(this.chartDetails.PRID);                    
                    // This follows the barrier pattern. GetFilteredDnr needs allDnrValueTable,
                    // which is loaded just above.
                    this.Tables[TableStringDeclarations.PR_DNR][ColumnStringDeclarations.ID] = this.GetFilteredDnr();
                    this.model.Tables[TableStringDeclarations.PR_DNR] = new TableDynamicModel(this.Tables[TableStringDeclarations.PR_DNR]);
                   
                }

                #endregion PatientTabOnlyCollections

                this.Tables[TableStringDeclarations.SERVICES] = this.patientInformationService.ServiceDetails;
                // PR_PERTNEG in the services row is converted to an integer. Only the value 1
                // turns on the per-element negative rows for last name, first name, DOB and
                // weight.
                this.model.IsPRNEGATIVEApplied = Convert.ToInt32(this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PERTNEG]) == 1;

                if (this.model.IsPRNEGATIVEApplied)
                {
                    // Each negative row is fetched from PR_NEGATIVE by PRID and its element
                    // constant. It is stamped with the PRID and accepted, the same way as the
                    // patient-tab tables.
                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME] = this.patientInformationService.GetTableRow(TableStringDeclarations.PR_NEGATIVE, new Dictionary<string, object> { { "PRID", this.chartDetails.PRID }, { "ELEMENT", LASTNAME_ELEMENT } });
                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME].AcceptChanges();

                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME] = this.patientInformationService.GetTableRow(TableStringDeclarations.PR_NEGATIVE, new Dictionary<string, object> { { "PRID", this.chartDetails.PRID }, { "ELEMENT", FIRSTNAME_ELEMENT } });
                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME].AcceptChanges();

                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_DOB] = this.patientInformationService.GetTableRow(TableStringDeclarations.PR_NEGATIVE, new Dictionary<string, object> { { "PRID", this.chartDetails.PRID }, { "ELEMENT", DOB_ELEMENT } });
                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_DOB][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_DOB].AcceptChanges();

                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_WEIGHT] = this.patientInformationService.GetTableRow(TableStringDeclarations.PR_NEGATIVE, new Dictionary<string, object> { { "PRID", this.chartDetails.PRID }, { "ELEMENT", WEIGHT_ELEMENT } });
                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_WEIGHT][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                    this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_WEIGHT].AcceptChanges();
                }

                // Passing a null ID asks for a MOLST row that matches no saved record.
                // GetMOLSTDetails reads it later.
                this.Tables[TableStringDeclarations.PR_PT_MOLST] = this.patientInformationService.GetTableRow(TableStringDeclarations.PR_PT_MOLST, new Dictionary<string, object> { { ColumnStringDeclarations.SQL_PR_PT_MOLST_ID, null } });

                // The blank email and phone rows are kept in fields, not in Tables. Both are
                // marked IsSaved false.
                this.blankRowPrPTEMAIL = this.patientInformationService.GetTableRow(TableStringDeclarations.PR_PT_EMAIL, new Dictionary<string, object> { { ColumnStringDeclarations.SQL_PR_PT_EMAIL_ID, null } });

                this.blankRowPrPTPHONE = this.patientInformationService.GetTableRow(TableStringDeclarations.PR_PT_PHONE, new Dictionary<string, object> { { ColumnStringDeclarations.SQL_PR_PT_PHONE_ID, null } });
                this.blankRowPrPTPHONE["IsSaved"] = false;
                this.blankRowPrPTEMAIL["IsSaved"] = false;

                // An empty filter dictionary is passed for TB_DATAPOINTS.
                this.Tables[TableStringDeclarations.TB_DATAPOINTS] = this.patientInformationService.GetTableRow(TableStringDeclarations.TB_DATAPOINTS, new Dictionary<string, object> { });

                // An empty height unit defaults to "in".
                if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.HEIGHT_TYPE].ToSafeString()))
                {
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.HEIGHT_TYPE] = "in";
                }

                GetMOLSTDetails();

                // The email list is keyed by the chart's PRID and the PTID converted to decimal.
                // copyOfCollectionEmail is a separate array holding the items present at load
                // time, so adding or removing items in the observable collection later does not
                // change it.
                this.model.CollectionEmail = new ObservableCollection<EmailDetail>(this.patientInformationService.GetEmailInformation(this.chartDetails.PRID, this.patientsDetails.PTID.SafeConvert<decimal>()));
                copyOfCollectionEmail = new EmailDetail[this.model.CollectionEmail.Count];
                this.model.CollectionEmail.CopyTo(copyOfCollectionEmail, 0);
                this.model.SelectedEmailDetail = null;

                // The phone list is loaded the same way as the email list, with
                // copyOfCollectionPhone as its load-time array.
                this.model.CollectionPhone = new ObservableCollection<PhoneDetails>(this.patientInformationService.GetPhoneInformation(this.chartDetails.PRID, this.patientsDetails.PTID.SafeConvert<decimal>()));
                copyOfCollectionPhone = new PhoneDetails[this.model.CollectionPhone.Count];
                this.model.CollectionPhone.CopyTo(copyOfCollectionPhone, 0);
                this.model.SelectedPhoneDetail = null;

                // The double-click command calls the same OpenEmailDetailsCommand handler as the
                // Open command, but without the CanOpen check.
                this.model.NewEmailDetailsCommand = new RelayCommand<object>(this.NewEmailDetailsCommand);
                this.model.OpenEmailDetailsCommand = new RelayCommand<object>(this.OpenEmailDetailsCommand, this.CanOpenEmailDetailsCommand);
                this.model.MouseDoubleClickEmailCommand = new RelayCommand<PatientDetailsViewModel>(this.OpenEmailDetailsCommand);
                this.model.DeleteEmailDetailsCommand = new RelayCommand<object>(this.DeleteEmailDetailsCommand, this.CanDeleteEmailDetailsCommand);

                // The phone commands mirror the email ones. Open and Delete have can-execute
                // checks, and double-click reuses the Open handler.
                this.model.NewPhoneDetailsCommand = new RelayCommand<object>(this.NewPhoneDetailsCommand);
                this.model.OpenPhoneDetailsCommand = new RelayCommand<object>(this.OpenPhoneDetailsCommand, this.CanOpenPhoneDetailsCommand);
                this.model.MouseDoubleClickPhoneCommand = new RelayCommand<PatientDetailsViewModel>(this.OpenPhoneDetailsCommand);
                this.model.DeletePhoneDetailsCommand = new RelayCommand<object>(this.DeletePhoneDetailsCommand, this.CanDeletePhoneDetailsCommand);
                
                // The model's views over PT_MAIN, PR_MAIN and PT_RELATIVES are created only after
                // every default and stamp above has been applied to the underlying rows.
                this.model.Tables[TableStringDeclarations.PT_MAIN] = new TableDynamicModel(this.Tables[TableStringDeclarations.PT_MAIN]);
                this.model.Tables[TableStringDeclarations.PR_MAIN] = new TableDynamicModel(this.Tables[TableStringDeclarations.PR_MAIN]);
                this.model.Tables[TableStringDeclarations.PT_RELATIVES] = new TableDynamicModel(this.Tables[TableStringDeclarations.PT_RELATIVES]);

                // The negative-row views exist only when PR_PERTNEG is applied. The name, DOB and
                // weight enabling further down reads them only under the same condition.
                if (this.model.IsPRNEGATIVEApplied)
                {
                    this.model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME] = new TableDynamicModel(this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME]);
                    this.model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME] = new TableDynamicModel(this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME]);
                    this.model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_DOB] = new TableDynamicModel(this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_DOB]);
                    this.model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_WEIGHT] = new TableDynamicModel(this.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_WEIGHT]);
                }

                // allCounty holds every county row. The ZIP popup handler uses it to turn a FIPS
                // county code into a county lookup.
                allCounty = this.patientInformationService.GetDataTable(TableStringDeclarations.TB_COUNTY, new Dictionary<string, object> { });
                
                // Lookups are filled before the combo and multi-selection properties are added,
                // because those properties are built against lookup keys.
                this.FillLookUps(model);
                this.AddComboBoxProperty(model);
                if (this.patientsDetails.IsPatient)
                {
                    // Each multi-selection property, such as COMM_BARVALUE, is bound to its table,
                    // its lookup and the column that holds the delimited codes set above.
                    this.AddPropertyForMultipleSelection(model.Tables, TableStringDeclarations.PR_BARRIERS, "COMM_BARVALUE", LookupStringDeclarations.BarriersToCare, ColumnStringDeclarations.CODE);
                    this.AddPropertyForMultipleSelection(model.Tables, TableStringDeclarations.PR_PTRACE, "RACEVALUE", LookupStringDeclarations.Race, ColumnStringDeclarations.RACE_ID);
                    this.AddPropertyForMultipleSelection(model.Tables, TableStringDeclarations.PR_DNR, "DNRVALUE", LookupStringDeclarations.DNR, ColumnStringDeclarations.ID);
                }

                this.AddProperty();

                // ANON equal to 1 marks the name as unknown. Each branch also runs its checked or
                // unchecked handler, so the dependent state is applied on load as well as on user
                // action.
                if (Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ANON].GetDecimal() == 1)
                {
                    this.model.IsNameUnknown = true;
                    this.NameUnknownChecked();
                }
                else
                {
                    this.model.IsNameUnknown = false;
                    this.NameUnknownUnchecked();
                }

                // When the name is known and negative rows apply, any non-empty CODE on a row
                // disables that field. For example, a CODE on the last-name negative row makes
                // IsLastNameEnabled false. Name fields also need IsEnabledNameTextBox to be true.
                if (!this.model.IsNameUnknown)
                {
                    if (this.model.IsPRNEGATIVEApplied)
                    {
                        string negativeLastName = Convert.ToString(this.model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME][ColumnStringDeclarations.CODE]);
                        this.model.IsLastNameEnabled = string.IsNullOrEmpty(negativeLastName) && this.model.IsEnabledNameTextBox;

                        string negativeFirstName = Convert.ToString(this.model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME][ColumnStringDeclarations.CODE]);
                        this.model.IsFirstNameEnabled = string.IsNullOrEmpty(negativeFirstName) && this.model.IsEnabledNameTextBox;

                        string negativeDOB = Convert.ToString(this.model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_DOB][ColumnStringDeclarations.CODE]);
                        this.model.IsDOBEnabled = string.IsNullOrEmpty(negativeDOB);

                        string negativeWeight = Convert.ToString(this.model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_WEIGHT][ColumnStringDeclarations.CODE]);
                        this.model.IsWeightEnabled = string.IsNullOrEmpty(negativeWeight);
                    }
                    else
                    {
                        this.model.IsLastNameEnabled = this.model.IsEnabledNameTextBox;
                        this.model.IsFirstNameEnabled = this.model.IsEnabledNameTextBox;
                        this.model.IsDOBEnabled = true;
                        this.model.IsWeightEnabled = true;
                    }

                    // If either name field ends up disabled, the unknown-name option is disabled
                    // too. Nothing here sets it back to true.
                    if (!this.model.IsFirstNameEnabled || !this.model.IsLastNameEnabled)
                    {
                        this.model.IsUnknownEnabled = false;
                    }
                }

                // UNK_ADDR equal to 1 marks the address as unknown. The same-residence option is
                // shown only when it is not.
                if (Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.UNK_ADDR].GetDecimal() == 1)
                {
                    this.model.IsAddressUnknown = true;
                }
                else
                {
                    this.model.IsAddressUnknown = false;
                }

                this.model.IsVisibleSameResidence = !this.model.IsAddressUnknown; 
                this.model.CensusTractCommand = new RelayCommand<PatientDetailsViewModel>(this.GetCensusTract);
                this.model.SearchMOLST = new RelayCommand<PatientDetailsViewModel>(this.SearchMOLSTField);
                this.model.SaveCommand = new RelayCommand<PatientDetailsViewModel>(this.SavePatientDetails);
                this.model.CancelCommand = new RelayCommand<PatientDetailsViewModel>(this.CancelCommand);
                this.model.TransferAddressCommand = new RelayCommand<PatientDetailsViewModel>(this.TransferAddressCommand, this.CanTransferAddressCommand);
                this.model.ToggleCityDropDownVisibleCommand = new RelayCommand<PatientDetailsViewModel>(this.ToggleCityDropdownCommand);
                // The city chosen in the ZIP popup, when a ZIP holds several, sets the city, state and county.
                this.model.ZipButtonCommand = new RelayCommand<PatientDetailsViewModel>(m => this.model.UpdateZipCityFromPopupSelection());

                // Relative-only values are applied only when the details are not for a patient.
                if (!this.patientsDetails.IsPatient)
                {
                    this.SetRelativeValues();
                }
                
                // The county lookup is rebuilt from the counties of PT_MAIN's state, sorted by
                // display text.
                this.model.Lookups["COUNTY"].Clear();
                this.model.Lookups["COUNTY"].AddRange(this.lookupService.GetFilteredLookupFor("County", Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE]).OrderBy(l => l.Display));

                LookupValue cityValue;

                // A PTID of 0 on the chart means a new patient. Citizenship defaults from the
                // chart and the weight unit defaults to "k". The change events are raised on the
                // VALUE properties so the bound combos refresh.
                if (this.chartDetails != null && this.chartDetails.PTID == 0)
                {
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITIZENSHIP] = this.chartDetails.CitizenOf;
                    this.model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("CITIZENSHIPVALUE");
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.WEIGHT_TYPE] = "k";
                    this.model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("WEIGHT_TYPEVALUE");
                }

                blnIsLoad = false;

                // The saved city is looked up by exact Value in the full city lookup. A match
                // shows the city dropdown with that entry selected. No match leaves free text in
                // use.
                cityValue = this.model.Lookups[LookupStringDeclarations.ALLCITYFROMTB_PRCITY].Cast<LookupValue>().FirstOrDefault(l => l.Value.Equals(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITY].ToSafeString()));

                if (cityValue != null)
                {
                    this.model.IsCityDropDownVisible = true;
                    this.model.ComboCity = cityValue;
                }
                else
                {
                    this.model.IsCityDropDownVisible = false;
                }

                ////Setting this as the row will have all default values set.
                this.Tables[TableStringDeclarations.PT_MAIN].RowState = TableRowState.Original;
                // PT_RELATIVES is reset to Original in the same way, so the defaults applied
                // during load do not count as user edits.
                this.Tables[TableStringDeclarations.PT_RELATIVES].RowState = TableRowState.Original;
                // The weak event listener is added only after every table and property is in
                // place.
                this.AddWeakEventListener();

                model.UpdateZipCityFromPopupSelection = new Action(() =>
                {
                    // All parsed parts start as null and stay null unless the selection's display
                    // text splits into more than two comma-separated parts.
                    string zip = null;
                    string cityDisplay = null;
                    string stateZip = null;
                    string countyDisplay = null;
                    string stateSelected = null;

                    // For example, a display of "Springfield, Sangamon, IL 62701" splits into
                    // three parts. The city comes from the selection's Value, "IL 62701" splits on
                    // a space into state "IL" and ZIP "62701", and with exactly three parts the
                    // middle one becomes the county. With four or more parts the county stays
                    // empty.
                    if (model.PopupZipSelection != null && model.PopupZipSelection.Display.Split(new char[] { ',' }) != null && model.PopupZipSelection.Display.Split(new char[] { ',' }).Count() > 2)
                    {
                        countyDisplay = string.Empty;
                        string[] ar = this.model.PopupZipSelection.Display.Split(new char[] { ',' });

                        cityDisplay = this.model.PopupZipSelection.Value.ToSafeString().Trim();
                        stateZip = ar[ar.Count() - 1].Trim();

                        if (stateZip != null && stateZip.Split(new char[] { ' ' }).Count() > 0)
                        {
                            stateSelected = stateZip.Split(new char[] { ' ' })[0].ToString().Trim();
                            zip = stateZip.Split(new char[] { ' ' })[1].GetDecimal().ToString().Trim();
                        }

                        if (ar.Count() == 3)
                        {
                            countyDisplay = ar[ar.Count() - 2].ToString().Replace(",", "").Trim();
                        }
                    }

                    // This takes the first FIPS row whose name and state abbreviation match the
                    // selection, ignoring case. County and ZIP restrict the match only when they
                    // are non-empty, and the ZIP is compared with dashes removed from the row's
                    // ZIP_CODE.
                    DataRow dr = tb_Fips.Rows.Cast<DataRow>().Where(r => ((r[ColumnStringDeclarations.NAME].ToSafeString().Equals(cityDisplay, StringComparison.InvariantCultureIgnoreCase) && r[ColumnStringDeclarations.STATE_ABBR].ToSafeString().Equals(stateSelected, StringComparison.InvariantCultureIgnoreCase)) && ((string.IsNullOrEmpty(countyDisplay) || r["CO_NAME"].ToSafeString().Equals(countyDisplay, StringComparison.InvariantCultureIgnoreCase)) && (string.IsNullOrEmpty(zip) || r[ColumnStringDeclarations.ZIP_CODE].ToSafeString().Replace("-", "").Equals(zip, StringComparison.InvariantCultureIgnoreCase))))).FirstOrDefault();

                    if (dr != null)
                    {
                        // The state lookup entry whose Value equals the FIPS row's state
                        // abbreviation is required. Without it, nothing in PT_MAIN is changed.
                        LookupValue state = this.model.Lookups[LookupStringDeclarations.State.ToUpper()].Cast<LookupValue>().Where(l => l.Value != null && l.Value.Equals(dr[ColumnStringDeclarations.STATE_ABBR])).FirstOrDefault();

                        if (state != null)
                        {
                            this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue("STATEVALUE", state);

                            // The county is found by matching both the state and the FIPS county
                            // code in allCounty. It is written only for non-Canadian addresses.
                            DataRow drCounty = allCounty.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.STATE].Compare(state.Value) && r[ColumnStringDeclarations.FIPS_CO].Compare(dr[ColumnStringDeclarations.FIPS_CO])).FirstOrDefault();

                            if (drCounty != null && !this.model.IsCanadianAddress)
                            {
                                LookupValue county = this.model.Lookups[LookupStringDeclarations.County.ToUpper()].Cast<LookupValue>().Where(l => l.Value != null && l.Value.Equals(drCounty[ColumnStringDeclarations.ID])).FirstOrDefault();
                                this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue("COUNTYVALUE", county);
                            }

                            // Change raising on PT_MAIN is switched off while the ZIP and city are
                            // written, and switched back on after the city dropdown is reset.
                            Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;

                            // If the ZIP already in PT_MAIN falls within the FIPS row's ZIP and
                            // ZIP_CODE_RANGE, it is kept, reformatted to five characters.
                            // Otherwise it is replaced with the row's ZIP_CODE.
                            if (this.IsUserEnteredZipInSeletedRange(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ZIP].GetDecimal().ToFiveCharZip(), dr[ColumnStringDeclarations.ZIP_CODE].GetDecimal().ToFiveCharZip(), dr[ColumnStringDeclarations.ZIP_CODE_RANGE].GetDecimal()))
                            {
                                string zipValue = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ZIP].ToFiveCharZip();
                                this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.ZIP, zipValue);
                            }
                            else
                            {
                                this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.ZIP, dr[ColumnStringDeclarations.ZIP_CODE].ToFiveCharZip());
                            }

                            // The city is taken from the FIPS row's name. The city dropdown is
                            // hidden and cleared, because the value now comes from the popup.
                            this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.CITY, dr[ColumnStringDeclarations.NAME].ToSafeString());
                            this.model.IsCityDropDownVisible = false;
                            this.model.ComboCity = null;
                            Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                        }
                    }
                });
            }

            // With an unknown address, state and county are locked and the country is not
            // examined.
            if (this.model.IsAddressUnknown)
            {
                this.model.IsEnabledState = false;
                this.model.IsEnabledCounty = false;
            }
            else
            {
                telviRo.Data.Repositories.TableRow servicesRow = this.patientInformationService.GetTableRow(
                    TableStringDeclarations.SERVICES, new Dictionary<string, object> { });

                // This branch handles an empty country on a saved record. That record is treated
                // as domestic and its country stays empty.
                if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY].ToSafeString()) && !string.IsNullOrEmpty(Tables[TableStringDeclarations.PT_MAIN]["SQL_PT_MAIN_ID"].ToSafeString()))
                {
                    this.model.IsInternationalAddress = false;
                }
                else if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY].ToSafeString()))
                {
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY] = string.IsNullOrEmpty(servicesRow[ColumnStringDeclarations.COUNTRY].ToSafeString()) ? 1 : servicesRow[ColumnStringDeclarations.COUNTRY];
                }
                else if (Convert.ToInt32(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY]) == Convert.ToInt32(string.IsNullOrEmpty(servicesRow[ColumnStringDeclarations.COUNTRY].ToSafeString()) ? 1 : servicesRow[ColumnStringDeclarations.COUNTRY]))
                {
                    this.model.IsInternationalAddress = false;
                }
                else if (Convert.ToInt32(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY]) == 37)
                {
                    this.CanadianAddress();
                    this.model.IsInternationalAddress = true;
                }
                else
                {
                    this.NonCanadianAddress();
                    this.model.IsInternationalAddress = true;
                }
            }
        }


        /// <summary>
        /// Get Filtered Barriers
        /// </summary>
        /// <returns>List of Barriers</returns>
        private string GetFilteredBarriers()
        {
            // The field is reset on each call, so codes from an earlier load are not carried over.
            this.filterBarriers = string.Empty;
            if (allBarriersToCareTable != null)
            {
                // Every code is followed by the delimiter, so rows "A" and "B" produce "A",
                // delimiter, "B", delimiter. A null table or a table with no rows gives an empty
                // string.
                foreach (DataRow dr in allBarriersToCareTable.Rows)
                {
                    this.filterBarriers = this.filterBarriers + dr[ColumnStringDeclarations.CODE].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }

            return filterBarriers;
        }

        /// <summary>
        /// Get Filters Race
        /// </summary>
        /// <returns>List of Race</returns>
        private string GetFilteredRaces()
        {
            // This works like GetFilteredBarriers, using RACE_ID from allRaceValueTable and
            // storing the result in filterRaceValue.
            this.filterRaceValue = string.Empty;
            if (allRaceValueTable != null)
            {
                foreach (DataRow dr in allRaceValueTable.Rows)
                {
                    this.filterRaceValue = this.filterRaceValue + dr[ColumnStringDeclarations.RACE_ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }

            return filterRaceValue;
        }

        /// <summary>
        /// Get Filtered DNR
        /// </summary>
        /// <returns>List of DNR</returns>
        private string GetFilteredDnr()
        {
            // This works like GetFilteredBarriers, using ID from allDnrValueTable and storing the
            // result in filterDnrValue.
            this.filterDnrValue = string.Empty;
            if (allDnrValueTable != null)
            {
                foreach (DataRow dr in allDnrValueTable.Rows)
                {
                    this.filterDnrValue = this.filterDnrValue + dr[ColumnStringDeclarations.ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }

            return filterDnrValue;
        }

        #endregion CRUD related methods 
    }
}
