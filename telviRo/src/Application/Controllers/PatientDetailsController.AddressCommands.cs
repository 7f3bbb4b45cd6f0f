/*
 * Handles the address commands of the patient details screen, working on the controller's shared
 * Tables rows and the view model's lookups. TransferAddressCommand copies an address into the
 * PT_MAIN row from a PR_ADDRESS row or a HOSPITAL row, chosen by the PR_MAIN REF_TYPE value, and
 * then rebuilds the state and county selections. ConfirmAddressLocation sends an international
 * address to CanadianAddress or NonCanadianAddress, which reset labels, enabled flags and the
 * State and County lookup lists to match. IsvalidPhoneNumber and CancelCommand guard saving and
 * closing with message boxes from messageBoxService.
 */
using System;
using System.Collections.Generic;
using telviRo.Application.Services;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using telviRo.Data;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services;
using telviRo.Framework.Services.Interfaces;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Application.Views;
using telviRo.Application.Views.ValidationRules;
using System.Linq;
using telviRo.Data.Repositories;

namespace telviRo.Application.Controllers
{
    public partial class PatientDetailsController : Controller
    {
        /// <summary>
        /// Returns false after showing an information message when the PT_MAIN PHONE value fails
        /// PhoneNumberValidationRule, and returns true otherwise.
        /// </summary>
        private bool IsvalidPhoneNumber()
        {
            // Only domestic or Canadian addresses are checked; any other international address
            // passes without validation.
            if (!model.IsInternationalAddress || model.IsCanadianAddress)
            {
                if (!PhoneNumberValidationRule.Validate(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PHONE].ToSafeString()))
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.ValidPhoneNumber, CustomDialogIcon.Information);
                    return false;
                }
            }
            return true;
        }

        //***********Event for Cancel Command
        private void CancelCommand(PatientDetailsViewModel model)
        {
            // Asks for confirmation only when PT_MAIN or PT_RELATIVES reports
            // TableRowState.Updated. A No answer leaves the window open, and unchanged tables
            // close straight away. The parameter is ignored in favour of the controller's own
            // model field.
            if (Tables[TableStringDeclarations.PT_MAIN].RowState == TableRowState.Updated || Tables[TableStringDeclarations.PT_RELATIVES].RowState == TableRowState.Updated)
            {
                var result = messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Question);
                if (result == CustomDialogResult.Yes)
                {
                    this.model.Close();
                }
            }
            else
            {
                this.model.Close();
            }
        }

        /// <summary>
        /// Fills the PT_MAIN address fields from a source picked by REF_TYPE. A value of 0 copies
        /// street lines, city, zip, state and county using the PR_ADDRESS row. A value of 1 uses
        /// the same row but copies only zip, state and county. A value of 2 copies from the
        /// HOSPITAL row found by REF_ID. Any other REF_TYPE, or a missing row, leaves the patient
        /// untouched.
        /// </summary>
        private void TransferAddressCommand(PatientDetailsViewModel model)
        {
            // Starts true, so the transfer goes ahead in every case except the prompt below
            // answered with No.
            bool isTransfer = true;
            // A patient whose PT_FROM_WEB is "1" and who is not yet marked as updated needs the
            // user's consent before the address is overwritten. The answer is stored in
            // PatientUpdated, so a Yes prevents a second prompt on later transfers.
            if (Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PT_FROM_WEB].ToSafeString() == "1" && !PatientUpdated)
            {
                var result = messageBoxService.ShowYesNo("Information", MessageDeclarations.ImportPatientOverwrite, CustomDialogIcon.Information);
                if (result == CustomDialogResult.Yes)
                {
                    PatientUpdated = true;
                    isTransfer = true;
                }
                else
                {
                    PatientUpdated = false;
                    isTransfer = false;
                }
            }

            // Because isTransfer is true unless the prompt was declined, this is false only when
            // the user answered No.
            if (PatientUpdated || isTransfer)
            {
                if (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE].GetDecimal() == 0)
                {
                    // The address row is keyed by the PR_MAIN PRID with REFREC fixed at 1; a null
                    // result skips the copy.
                    TableRow address = patientInformationService.GetTableRow(TableStringDeclarations.PR_ADDRESS,
                        new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID].GetDecimal() }, { ColumnStringDeclarations.REFREC, 1 } });
                    if (address != null)
                    {
                        // COUNTRY is written and COUNTRYVALUE raised before IsStopRaiseChange is
                        // switched on, so this change still notifies. The copies after it run with
                        // change raising stopped until the flag is switched back off at the end.
                        this.model.Tables[TableStringDeclarations.PT_MAIN]["COUNTRY"] = address[ColumnStringDeclarations.COUNTRY];
                        this.model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("COUNTRYVALUE");
                        this.Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.ADDR1, address[ColumnStringDeclarations.ADDR1].ToSafeString());
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.ADDR2, address[ColumnStringDeclarations.ADDR2].ToSafeString());
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.CITY, address[ColumnStringDeclarations.CITY].ToSafeString());
                        SetCityComboSelectedItemIfExist(address[ColumnStringDeclarations.CITY].ToSafeString());
                        // The zip comes from the PR_MAIN REF_ZIP column, not from the address row,
                        // and is passed through ToFiveCharZip.
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.ZIP, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ZIP].ToFiveCharZip());
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue<LookupValue>("STATEVALUE", null);
                        // STATEVALUE becomes the State lookup entry whose Value equals the address
                        // STATE. When none matches, FirstOrDefault yields null and the state
                        // selection is left empty.
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue("STATEVALUE", this.model.Lookups[LookupStringDeclarations.State.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.Equals(address[ColumnStringDeclarations.STATE])));
                        // The County list is rebuilt from the PT_MAIN STATE column after
                        // STATEVALUE is set, sorted by Display, so the county match below searches
                        // the refreshed list.
                        this.model.Lookups["COUNTY"].Clear();
                        this.model.Lookups["COUNTY"].AddRange(lookupService.GetFilteredLookupFor("County", Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE]).OrderBy(l => l.Display));
                        // Canadian addresses get no county; otherwise the county is matched
                        // against the PR_MAIN REF_COUNTY value read as a decimal.
                        if (!this.model.IsCanadianAddress)
                            this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue("COUNTYVALUE", this.model.Lookups[LookupStringDeclarations.County.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.Equals(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY].GetDecimal())));
                        this.Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                    }
                }
                else if (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE].GetDecimal() == 1)
                {
                    TableRow address = patientInformationService.GetTableRow(TableStringDeclarations.PR_ADDRESS,
                        new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID].GetDecimal() }, { ColumnStringDeclarations.REFREC, 1 } });
                    if (address != null)
                    {
                        this.model.Tables[TableStringDeclarations.PT_MAIN]["COUNTRY"] = address[ColumnStringDeclarations.COUNTRY];
                        this.model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("COUNTRYVALUE");
                        this.Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                        // Unlike REF_TYPE 0, street lines and city are not copied here; only
                        // country, zip, state and county change.
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.ZIP, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ZIP].ToFiveCharZip());
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue<LookupValue>("STATEVALUE", null);
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue("STATEVALUE", this.model.Lookups[LookupStringDeclarations.State.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.Equals(address[ColumnStringDeclarations.STATE])));
                        this.model.Lookups["COUNTY"].Clear();
                        this.model.Lookups["COUNTY"].AddRange(lookupService.GetFilteredLookupFor("County", Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE]).OrderBy(l => l.Display));
                        if (!this.model.IsCanadianAddress)
                            this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue("COUNTYVALUE", this.model.Lookups[LookupStringDeclarations.County.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.Equals(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY].GetDecimal())));
                        this.Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;

                    }
                }
                else if (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE].GetDecimal() == 2)
                {
                    // The hospital is looked up by the PR_MAIN REF_ID, and here zip and county
                    // come from the hospital row itself rather than from PR_MAIN.
                    TableRow hospital = patientInformationService.GetTableRow(TableStringDeclarations.HOSPITAL, new Dictionary<string, object>() { { ColumnStringDeclarations.HOSP_ID, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ID].GetDecimal() } });
                    if (hospital != null)
                    {
                        this.model.Tables[TableStringDeclarations.PT_MAIN]["COUNTRY"] = hospital[ColumnStringDeclarations.COUNTRY];
                        this.model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("COUNTRYVALUE");
                        this.Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.ADDR1, hospital[ColumnStringDeclarations.ADDR1].ToSafeString());
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.ADDR2, hospital[ColumnStringDeclarations.ADDR2].ToSafeString());
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.CITY, hospital[ColumnStringDeclarations.CITY].ToSafeString());
                        SetCityComboSelectedItemIfExist(hospital[ColumnStringDeclarations.CITY].ToSafeString());
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.ZIP, hospital[ColumnStringDeclarations.ZIP].ToFiveCharZip());
                        LookupValue state = this.model.Lookups[LookupStringDeclarations.State.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.Equals(hospital[ColumnStringDeclarations.STATE]));
                        this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue("STATEVALUE", state);
                        this.model.Lookups["COUNTY"].Clear();
                        this.model.Lookups["COUNTY"].AddRange(lookupService.GetFilteredLookupFor("County", Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE]).OrderBy(l => l.Display));
                        if (!this.model.IsCanadianAddress)
                        {
                            LookupValue county = this.model.Lookups[LookupStringDeclarations.County.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.Equals(hospital[ColumnStringDeclarations.COUNTY]));
                            this.model.Tables[TableStringDeclarations.PT_MAIN].SetValue("COUNTYVALUE", county);
                        }
                        this.Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                    }
                }
            }
        }

        /// <summary>
        /// Enables the transfer only for a domestic address that is not marked unknown; like the
        /// other handlers, it reads the controller's model field, not its parameter.
        /// </summary>
        private bool CanTransferAddressCommand(PatientDetailsViewModel model)
        {
            return !this.model.IsInternationalAddress && !this.model.IsAddressUnknown;
        }

        private void ToggleCityDropdownCommand(PatientDetailsViewModel model)
        {
            this.model.IsCityDropDownVisible = !this.model.IsCityDropDownVisible;
        }

        /// <summary>
        /// Does nothing for a domestic address. An international one is split on the PT_MAIN
        /// COUNTRY value read with Convert.ToInt32: 37 takes the CanadianAddress path and any other
        /// value the NonCanadianAddress path.
        /// </summary>
        private void ConfirmAddressLocation()
        {
            // The Tracer sits in a using block, so it is disposed when the method leaves,
            // including on an exception.
            using (new Tracer("PatientDetailsController-ConfirmAddressLocation"))
            {
                if (model.IsInternationalAddress)
                {
                    bool isCanada = Convert.ToInt32(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY]) == 37;

                    if (model.IsInternationalAddress & isCanada)
                    {
                        // ADDR1 and ADDR2 change notifications are raised before CanadianAddress
                        // resets the lookups.
                        model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.ADDR1);
                        model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.ADDR2);
                        CanadianAddress();
                    }
                    else
                    {
                        NonCanadianAddress();
                    }
                }
            }
        }

        /// <summary>
        /// Turns the screen into a free international address. State and county are disabled, the
        /// ZIP and STATE columns are emptied, INTERNATIONAL is set to 1, and the State lookup is
        /// refilled with the unfiltered list sorted by Display.
        /// </summary>
        private void NonCanadianAddress()
        {
            model.IsEnabledState = false;
            model.IsEnabledCounty = false;
            model.StateZipLabel = "State/Zip";
            model.CityCountryLabel = "City/Country:";
            this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ZIP] = string.Empty;
            model.Lookups[LookupStringDeclarations.State.ToUpper()].Clear();
            model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.ZIP);

            this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.INTERNATIONAL] = 1;
            this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE] = string.Empty;
            model.Lookups[LookupStringDeclarations.State.ToUpper()].Clear();
            model.Lookups[LookupStringDeclarations.State.ToUpper()].AddRange(
                  lookupService.GetLookupFor(LookupStringDeclarations.State.ToUpper()).OrderBy(l => l.Display));
            // STATEVALUE and STATE are raised last, so bindings see the emptied state only after
            // the lookup list has been refilled.
            model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("STATEVALUE");
            model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.STATE);
        }

        /// <summary>
        /// Switches the screen to a Canadian address. IsCanadianAddress is set, the state box stays
        /// enabled unless the address is unknown, county is disabled, and INTERNATIONAL is set to
        /// 1.
        /// </summary>
        private void CanadianAddress()
        {
            model.StateZipLabel = "Province/Postal";
            model.IsCanadianAddress = true;
            model.IsEnabledState = !model.IsAddressUnknown;
            model.IsEnabledCounty = false;
            model.Lookups[LookupStringDeclarations.State.ToUpper()].Clear();
            // Citizenship is set to the Country lookup entry whose Value, as a string, is "37", or
            // to null if the list has no such entry.
            model.Tables[TableStringDeclarations.PT_MAIN].SetValue("CITIZENSHIPVALUE", model.Lookups[LookupStringDeclarations.Country.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().Equals("37")));
            // The State lookup is refilled with only the entries filtered by 37, sorted by
            // Display, replacing the list loaded before.
            model.Lookups[LookupStringDeclarations.State.ToUpper()].AddRange(lookupService.GetFilteredLookupFor(LookupStringDeclarations.State, 37).OrderBy(l => l.Display));
            model.Lookups["COUNTY"].Clear();
            // County is rebuilt from the current STATE value even though county entry stays
            // disabled, and ZIP and COUNTY are then raised so bound controls refresh.
            model.Lookups["COUNTY"].AddRange(lookupService.GetFilteredLookupFor("County", Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE]).OrderBy(l => l.Display));
            model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.ZIP);
            model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.COUNTY);
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.INTERNATIONAL] = 1;
        }
    }
}
