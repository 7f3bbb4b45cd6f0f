/*
 * Reacts to edits on the patient's main row and keeps the patient details model in step with them.
 * It builds computed properties from the service settings, derives the county and ZIP when the
 * state changes, offers cities for a typed ZIP, and keeps the typed city and the city list in
 * step. It also handles the name-unknown and address-unknown toggles, works out age from the date
 * of birth, and resets the address when the country changes. For rows flagged PT_FROM_WEB, most
 * handlers first ask importPatientDetailsOverwrite or a Yes/No prompt, and the answer lands in the
 * shared PatientUpdated field that decides whether they go on. Batches of writes are wrapped in
 * IsStopRaiseChange set to true and then back to false, followed by explicit
 * RaisePropertyChangedEvent calls where bindings must refresh.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Data;
using telviRo.Framework.Services.Interfaces;
using System.Collections.Generic;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Application.Services.Interfaces;
using telviRo.Domain;
using telviRo.Data.Repositories;
using telviRo.Application.Views;
using telviRo.Application.ViewModels;

namespace telviRo.Application.Controllers
{
    public partial class PatientDetailsController: Controller
    {
        #region --------- PRIVATE Methods ------------

        private void AddProperty()
        {
            // Reads a SERVICES setting by column name; a value that doesn't parse counts as 0. A
            // setting of 1 or 2 makes a label visible, but only 1 enables a control (next line): a
            // setting of 2 shows the label while the control stays disabled.
            Func<string, bool> isLabelVisible = (p) => { int value = 0; int.TryParse(Tables[TableStringDeclarations.SERVICES][p].ToSafeString(), out value); return value == 1 || value == 2; };
            Func<string, bool> isControlEnabled = (p) => { int value = 0; int.TryParse(Tables[TableStringDeclarations.SERVICES][p].ToSafeString(), out value); return value == 1; };

            if (patientsDetails.IsPatient)
            {
                // Each property is computed: its getter reads SERVICES when it is called and its
                // setter ignores the value, so the UI cannot write these back.
                model.Tables[TableStringDeclarations.PT_MAIN].Property<bool>("IsServicePatientLabelVisible", () => isLabelVisible(ColumnStringDeclarations.PR_PT_ID), s => { return; });
                model.Tables[TableStringDeclarations.PT_MAIN].Property<bool>("IsPatientRunIdLabelVisible", () => isLabelVisible(ColumnStringDeclarations.PR_PTRUN_ID), s => { return; });
                // An empty label setting falls back to the built-in text; otherwise the setting is
                // followed by " :", so a setting X shows as "X :".
                model.Tables[TableStringDeclarations.PT_MAIN].Property<string>("ServicePatientIdLabel", () => { return String.IsNullOrEmpty(Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PT_ID_LABEL].ToSafeString()) ? "Service Patient Id :" : string.Format("{0} :", Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PT_ID_LABEL].ToSafeString()); }, s => { return; });
                model.Tables[TableStringDeclarations.PT_MAIN].Property<string>("PatientRunIdLabel", () => { return String.IsNullOrEmpty(Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PTRUN_ID_LABEL].ToSafeString()) ? "Patient Run Id :" : string.Format("{0} :", Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PTRUN_ID_LABEL].ToSafeString()); }, s => { return; });

                // The triage colour shows only when both DP_TRIAGE and MASS_CAS trim to exactly
                // "1"; any other value hides it.
                if (Tables[TableStringDeclarations.TB_DATAPOINTS]["DP_TRIAGE"].ToSafeString().Trim().Equals("1") && Tables[TableStringDeclarations.PR_MAIN]["MASS_CAS"].ToSafeString().Trim().Equals("1"))
                {
                    model.IsTriageColorVisible = true;
                }
                else
                {
                    model.IsTriageColorVisible = false;
                }

                if (Tables[TableStringDeclarations.SERVICES]["PR_PTRESIDENT"].ToSafeString().Trim().Equals("1"))
                {
                    model.IsResidentVisible = true;
                }
                else
                {
                    model.IsResidentVisible = false;
                }

                // Patients see the transfer address and patient fields but not the relative
                // section; the else branch gives the opposite.
                model.IsRelativeVisible = false;
                model.IsTransferAddressVisible = true;
                model.IsPatientFieldVisible = true;
            }
            else
            {
                // For non-patients both ID labels are fixed to false and do not consult SERVICES.
                model.Tables[TableStringDeclarations.PT_MAIN].Property<bool>("IsServicePatientLabelVisible", () => { return false; }, s => { return; });
                model.Tables[TableStringDeclarations.PT_MAIN].Property<bool>("IsPatientRunIdLabelVisible", () => { return false; }, s => { return; });
                model.IsRelativeVisible = true;
                model.IsTransferAddressVisible = false;
                model.IsPatientFieldVisible = false;
            }

            // These enabled flags are registered in both branches and use the stricter rule that
            // only a setting of 1 enables.
            model.Tables[TableStringDeclarations.PT_MAIN].Property<bool>("IsBloodTypeEnabled", () => isControlEnabled(ColumnStringDeclarations.PR_PTBLOOD_TYPE), s => { return; });
            model.Tables[TableStringDeclarations.PT_MAIN].Property<bool>("IsCitizenEnabled", () => isControlEnabled(ColumnStringDeclarations.PR_PTCITIZENSHIP), s => { return; });
            model.Tables[TableStringDeclarations.PT_MAIN].Property<bool>("IsDriverLicense", () => isControlEnabled("PR_PTDRIVERS_LICENSE"), s => { return; });

        }

        private void OnStateChanged(object source, PropertyChangedEventArgs args)
        {

            // For web-imported rows, importPatientDetailsOverwrite decides whether the change goes
            // ahead; its result is stored in the shared PatientUpdated that other handlers read.
            if (Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PT_FROM_WEB].ToSafeString() == "1")
            {
                PatientUpdated = importPatientDetailsOverwrite(source, args);
            }
            else
            {
                PatientUpdated = true;
            }

            if (PatientUpdated == true)
            {
                // The county list is rebuilt for the new state and sorted by display text, and the
                // stored county is cleared because it may belong to the old state.
                model.Lookups["COUNTY"].Clear();
                model.Lookups["COUNTY"].AddRange(lookupService.GetFilteredLookupFor("County", Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE]).OrderBy(l => l.Display));
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTY] = null;

                // state.Value is compared below with the STATE_ABBR column of FIPS rows and the
                // STATE column of county rows.
                LookupValue state = model.Tables[TableStringDeclarations.PT_MAIN].GetValue<LookupValue>("STATEVALUE");

                // County and ZIP are derived only when both a city and a state are present.
                if (Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITY] != null && state != null)
                {
                    // Change events stay stopped for the writes below and are turned back on at
                    // the end of this block.
                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                    string zip = null;
                    // The matching city entry's Display is expected to end in "ST ZIP" after its
                    // last comma. For "Springfield, IL 62701" the last piece is "IL 62701", and
                    // its second space-separated token gives "62701".
                    LookupValue v = model.Lookups[LookupStringDeclarations.ALLCITYFROMTB_PRCITY].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().Equals(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITY].ToSafeString(), StringComparison.InvariantCultureIgnoreCase));
                    if (v != null && v.Display.Split(',') != null)
                    {
                        string t = v.Display.Split(',')[v.Display.Split(',').Count() - 1].Trim();
                        if (!string.IsNullOrEmpty(t) && t.Split(' ') != null && t.Split(' ').Count() > 1)
                        {
                            // The token goes through GetDecimal before ToSafeString, so the zip
                            // used for matching is the numeric form of that token.
                            zip = t.Split(' ')[1].GetDecimal().ToSafeString().Trim();
                        }
                    }
                    // FIPS rows must match the city name ignoring case, the state abbreviation,
                    // and, when a zip was found, the ZIP_CODE with dashes removed.
                    DataRow[] dt = tb_Fips.Rows.Cast<DataRow>().Where(r =>
                    {
                        if (r[ColumnStringDeclarations.NAME].ToSafeString().Equals(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITY].ToSafeString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (string.IsNullOrEmpty(zip) || r[ColumnStringDeclarations.ZIP_CODE].ToSafeString().Replace("-", "").Equals(zip, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return (r[ColumnStringDeclarations.STATE_ABBR].Equals(state.Value));
                            }
                        }
                        return false;
                    }).ToArray();
                    // Only one unambiguous FIPS row is used; zero or several matches leave the
                    // county and ZIP as they are.
                    if (dt != null && dt.Length == 1)
                    {
                        // The county row is found by state and FIPS county code, and its ID picks
                        // the entry in the county lookup.
                        DataRow drCounty = allCounty.Rows.Cast<DataRow>().Where(r => { return (r[ColumnStringDeclarations.STATE].Compare(state.Value) && r[ColumnStringDeclarations.FIPS_CO].Compare(dt[0][ColumnStringDeclarations.FIPS_CO])); }).FirstOrDefault();
                        // Canadian addresses skip setting the county.
                        if (drCounty != null && !model.IsCanadianAddress)
                        {
                            LookupValue v1 = model.Lookups[LookupStringDeclarations.County.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => { return l.Value != null && l.Value.Equals(drCounty[ColumnStringDeclarations.ID]); });
                            model.Tables[TableStringDeclarations.PT_MAIN].SetValue<LookupValue>("COUNTYVALUE", v1);
                        }

                        // The typed ZIP is kept when it lies in the matched row's range; otherwise
                        // the row's own ZIP_CODE replaces it.
                        if (IsUserEnteredZipInSeletedRange(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ZIP].GetDecimal().ToFiveCharZip(), dt[0][ColumnStringDeclarations.ZIP_CODE].GetDecimal().ToFiveCharZip(), dt[0][ColumnStringDeclarations.ZIP_CODE_RANGE].GetDecimal()))
                        {
                            string z = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ZIP].ToFiveCharZip();
                            model.Tables[TableStringDeclarations.PT_MAIN].SetValue<string>(ColumnStringDeclarations.ZIP, z);
                        }
                        else
                        {
                            model.Tables[TableStringDeclarations.PT_MAIN].SetValue<string>(ColumnStringDeclarations.ZIP, dt[0][ColumnStringDeclarations.ZIP_CODE].ToFiveCharZip());
                        }
                    }
                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                }
            }
        }

        /// <summary>
        /// A typed ZIP lists the cities of its FIPS rows for the ZIP popup; when only one row holds
        /// the ZIP, its city, state and county are taken at once.
        /// </summary>
        private void OnZIPChanged(object source, PropertyChangedEventArgs args)
        {
            var cities = model.Lookups[LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS];
            cities.Clear();
            // Only the part before the first dash is used, so "12345-6789" matches as "12345". An
            // empty ZIP or a missing FIPS table leaves the city list empty.
            string zip = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ZIP].ToSafeString().Split('-')[0].Trim();
            if (zip.Length == 0 || tb_Fips == null)
            {
                return;
            }

            // Every FIPS row whose ZIP range covers the typed ZIP is offered, ordered by city
            // name.
            DataRow[] rows = tb_Fips.Rows.Cast<DataRow>().Where(r => IsUserEnteredZipInSeletedRange(zip, r[ColumnStringDeclarations.ZIP_CODE].ToSafeString().Replace("-", ""), r[ColumnStringDeclarations.ZIP_CODE_RANGE].GetDecimal()))
                .OrderBy(r => r[ColumnStringDeclarations.NAME].ToSafeString()).ToArray();
            // Entries read "City, County, ST ZIP" and carry the city name as their value.
            rows.ForEach(r => cities.Add(new LookupValue
            {
                Display = string.Format("{0}, {1}, {2} {3}", r[ColumnStringDeclarations.NAME].ToSafeString(), r["CO_NAME"].ToSafeString(), r[ColumnStringDeclarations.STATE_ABBR].ToSafeString(), r[ColumnStringDeclarations.ZIP_CODE].GetDecimal().ToFiveCharZip()),
                Value = r[ColumnStringDeclarations.NAME]
            }));

            // A single match is applied at once through the same path the popup uses; several
            // matches wait for the user to pick one.
            if (rows.Length == 1)
            {
                model.PopupZipSelection = cities[0] as LookupValue;
                model.UpdateZipCityFromPopupSelection();
            }
        }

        /// <summary>
        /// A typed city that the city list holds is shown chosen in the list.
        /// </summary>
        private void OnCITYChanged(object source, PropertyChangedEventArgs args)
        {
            SetCityComboSelectedItemIfExist(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITY].ToSafeString());
        }

        /// <summary>
        /// A city chosen in the list becomes the patient's city.
        /// </summary>
        private void OnComboCityChanged(object source, PropertyChangedEventArgs args)
        {
            // Only a city that differs from the stored one is written, so re-choosing the same
            // entry does not write CITY.
            if (model.ComboCity != null && !model.ComboCity.Value.ToSafeString().Equals(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITY].ToSafeString()))
            {
                model.Tables[TableStringDeclarations.PT_MAIN].SetValue(ColumnStringDeclarations.CITY, model.ComboCity.Value.ToSafeString());
            }
        }

        /// <summary>
        /// Shows the city list with the city chosen when the list holds it; any other city is
        /// shown as free text.
        /// </summary>
        private void SetCityComboSelectedItemIfExist(string city)
        {
            // Matching ignores case, so a typed "springfield" selects the "Springfield" entry.
            LookupValue cityValue = model.Lookups[LookupStringDeclarations.ALLCITYFROMTB_PRCITY].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().Equals(city, StringComparison.InvariantCultureIgnoreCase));
            model.IsCityDropDownVisible = cityValue != null;
            // Assigning only on a difference leaves an unchanged selection alone.
            if (model.ComboCity != cityValue)
            {
                model.ComboCity = cityValue;
            }
        }

        /// <summary>
        /// Tells whether a ZIP lies in the ZIP range of a FIPS row: from its ZIP_CODE to the
        /// ZIP_CODE whose last digits are the range, e.g. 12300 with range 99 holds 12300 to 12399.
        /// </summary>
        private bool IsUserEnteredZipInSeletedRange(string zip, string fipsZip, decimal zipCodeRange)
        {
            // An empty ZIP on either side never counts as being in range.
            if (string.IsNullOrEmpty(zip) || string.IsNullOrEmpty(fipsZip))
            {
                return false;
            }

            // A range of zero or less becomes empty, so the maximum equals fipsZip and only an
            // exact ZIP matches.
            string range = zipCodeRange > decimal.Zero ? zipCodeRange.ToSafeString() : string.Empty;
            // The range digits replace the same number of trailing digits: fipsZip "12300" with
            // range 5 gives "1230" + "5" = "12305". A range longer than fipsZip leaves the maximum
            // at fipsZip.
            string fipsZipMax = range.Length > 0 && range.Length <= fipsZip.Length ? fipsZip.Substring(0, fipsZip.Length - range.Length) + range : fipsZip;
            // The comparison is numeric through GetDecimal, so leading zeros and text form do not
            // affect it.
            return zip.GetDecimal() >= fipsZip.GetDecimal() && zip.GetDecimal() <= fipsZipMax.GetDecimal();
        }

        private void OnNameUnknownChanged(object source, PropertyChangedEventArgs args)
        {

            // For web-imported rows the overwrite prompt appears only while nothing has been
            // agreed yet (PatientUpdated false) and no revert is under way.
            if (Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PT_FROM_WEB].ToSafeString() == "1")
            {
                if (this.PatientUpdated == false && this.nameUnknownChanged == false)
                {
                    if (messageBoxService.ShowYesNo("Information", MessageDeclarations.ImportPatientOverwrite, CustomDialogIcon.Information) == CustomDialogResult.Yes)
                    {
                        this.PatientUpdated = true;
                    }
                    else
                    {
                        // On "No", the nameUnknownChanged flag makes any re-entry of this handler
                        // skip the prompt while IsNameUnknown is flipped back to its previous
                        // state with change events stopped.
                        this.PatientUpdated = false;
                        this.nameUnknownChanged = true;
                        this.Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                        if (this.model.IsNameUnknown == true)
                        {
                            this.model.IsNameUnknown = false;
                        }
                        else
                        {
                            this.model.IsNameUnknown = true;
                        }
                        this.Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                        this.nameUnknownChanged = false;
                    }
                }

            }
            else
            {
                PatientUpdated = true;
            }

            // The name fields are reworked only once the change is allowed. A declined web row
            // leaves PatientUpdated false, so nothing below runs.
            if (PatientUpdated == true)
            {
                if (model.IsNameUnknown == true)
                {
                    this.NameUnknownChecked();
                }
                else
                {
                    this.NameUnknownUnchecked();
                }

                // The four name columns are raised explicitly so their bindings refresh after the
                // checked or unchecked handling.
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.LNAME);
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.FNAME);
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.MNAME);
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.SUFFIX);
            }
        }

        private void NameUnknownUnchecked()
        {
            // The row is rolled back first. Outside loading (blnIsLoad false), the last name and
            // suffix are then emptied so the placeholder name does not stay.
            Tables[TableStringDeclarations.PT_MAIN].RejectChanges();
            if (!blnIsLoad)
            {
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SUFFIX] = string.Empty;
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.LNAME] = string.Empty;
            }
            // ANON is set to 0 here and to 1 when checked, mirroring the toggle in the stored row.
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ANON] = 0;
            model.Lookups[LookupStringDeclarations.Suffix.ToUpper()].Clear();
            model.Lookups[LookupStringDeclarations.Suffix.ToUpper()].AddRange(lookupService.GetLookupFor(LookupStringDeclarations.Suffix.ToUpper()));
            model.IsEnabledNameTextBox = true;
            model.IsLastNameEnabled = true;
            model.IsFirstNameEnabled = true;

        }
        private void NameUnknownChecked()
        {
            // Changes are accepted before and after the placeholder writes. RowState is set to
            // Updated last so the row is still marked as changed after the second accept.
            Tables[TableStringDeclarations.PT_MAIN].AcceptChanges();
            // The last name becomes "Unknown", the first and middle names are emptied, and the
            // name boxes are locked.
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.LNAME] = "Unknown";
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.FNAME] = string.Empty;
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.MNAME] = string.Empty;
            model.IsEnabledNameTextBox = false;
            model.IsLastNameEnabled = false;
            model.IsFirstNameEnabled = false;
            model.Lookups[LookupStringDeclarations.Suffix.ToUpper()].Clear();
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ANON] = 1;
            model.Lookups[LookupStringDeclarations.Suffix.ToUpper()].AddRange(lookupService.GetLookupFor(LookupStringDeclarations.Suffix));
            Tables[TableStringDeclarations.PT_MAIN].AcceptChanges();
            Tables[TableStringDeclarations.PT_MAIN].RowState = TableRowState.Updated;

        }
        private void OnAddressUnknownChanged(object source, PropertyChangedEventArgs args)
        {

            if (Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PT_FROM_WEB].ToSafeString() == "1")
            {
                if (this.PatientUpdated == false && this.addressUnknownChanged == false)
                {
                    if (messageBoxService.ShowYesNo("Information", MessageDeclarations.ImportPatientOverwrite, CustomDialogIcon.Information) == CustomDialogResult.Yes)
                    {
                        this.PatientUpdated = true;
                    }
                    else
                    {
                        this.PatientUpdated = false;
                        // On "No", IsAddressUnknownChecked is set to match IsAddressUnknown, with
                        // addressUnknownChanged set so a re-entry meanwhile skips the prompt.
                        this.addressUnknownChanged = true;
                        if (this.model.IsAddressUnknown == true)
                        {
                            this.model.IsAddressUnknownChecked = true;
                        }
                        else
                        {
                            this.model.IsAddressUnknownChecked = false;
                        }
                        this.addressUnknownChanged = false;
                    }
                }
            }
            else
            {
                PatientUpdated = true;
            }


            if (PatientUpdated == true)
            {
                // Same-residence is hidden while the address is unknown and is always unchecked on
                // either toggle.
                model.IsVisibleSameResidence = !model.IsAddressUnknown;
                model.IsSameResidenceChecked = false;
                if (model.IsAddressUnknown == true)
                {
                    // Every address column is nulled with events stopped. The STATEVALUE,
                    // COUNTRYVALUE and COUNTYVALUE events are then raised by hand so the bound
                    // lists show the empty values.
                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.UNK_ADDR] = 1;
                    model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY] = null; ;
                    model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTY] = null;
                    model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ADDR1] = null;
                    model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ADDR2] = null;
                    model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CENSUS_TRACT] = null;
                    model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITY] = null;
                    model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE] = null;
                    model.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ZIP] = null;
                    model.ComboCity = null;
                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("STATEVALUE");
                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("COUNTRYVALUE");
                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("COUNTYVALUE");
                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                    // With no address the labels switch to the combined forms, and state and
                    // county are disabled.
                    model.StateZipLabel = "State/Zip";
                    model.CityCountryLabel = "City/Country:";
                    model.IsEnabledState = false;
                    model.IsEnabledCounty = false;
                }
                else
                {
                    // With a known address, an empty country defaults to the service's country, or
                    // to 1 when the service has none.
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.UNK_ADDR] = 0;
                    TableRow services = this.patientInformationService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
                    if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY].ToSafeString()))
                    {
                        Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY] = string.IsNullOrEmpty(services[ColumnStringDeclarations.COUNTRY].ToSafeString()) ? 1 : services[ColumnStringDeclarations.COUNTRY];
                        model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("COUNTRYVALUE");
                    }
                    else
                    {
                        // When a country is already set, the international check is run with null
                        // arguments. It clears the address fields and reapplies the domestic or
                        // international layout.
                        this.OnInternationalAddressChanged(null, null);
                    }
                }
               
            }
        }

        private void OnDOBChanged(object sender, PropertyChangedEventArgs args)
        {
            // For web-imported rows with event arguments, importPatientDetailsOverwrite is called
            // but its result is not kept here. The age is recomputed either way.
            if (Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PT_FROM_WEB].ToSafeString() == "1")
            {
                if (args != null)
                {
                    importPatientDetailsOverwrite(sender, args);
                }
            }
            else
            {
                PatientUpdated = true;
            }

            // A missing date of birth clears the age: SetAge(0, "") stores a null AGE.
            if (null == Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB])
            {
                this.SetAge(0, string.Empty);
                return;
            }
            DateTime birthTime = Convert.ToDateTime(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB]);
            // The span uses the current time of day, so the hour branch below sees real elapsed
            // hours.
            TimeSpan timeSpan = DateTime.Now.Subtract(birthTime);
            double age = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE].GetDouble();
            string ageType = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString();
            // A date of birth in the future clears the age.
            if (0 > timeSpan.TotalHours)
            {
                this.SetAge(0,  string.Empty);
                return;
            }
            // Calendar parts (years, months, days) are measured to today's date without the time.
            DateDifference dd = new DateDifference(birthTime, DateTime.Now.Date);
            // Under 25 hours the age is whole hours: born 23.5 hours ago gives 23 "h". A birth
            // time of exactly midnight is taken as having no time, and gives 0.
            if (0 <= timeSpan.TotalHours && timeSpan.TotalHours < 25)
            {
                age = Math.Floor(timeSpan.TotalHours);
                if (birthTime.Hour == 0 && birthTime.Minute == 0 && birthTime.Second == 0)
                {
                    age = 0;
                }
                ageType = "h";
            }
            else if (1 <= timeSpan.TotalDays && dd.Months <= 0 && dd.Years <= 0)
            {
                age = dd.Days;
                ageType = "d";
            }
            else if (dd.Years <= 0)
            {
                age = dd.Months;
                ageType = "m";
            }
            else if (365 <= timeSpan.TotalDays)
            {
                ageType = "y";
                int leapCount = 0;
                if (DateTime.IsLeapYear(birthTime.Year) && birthTime.Month < 3)
                {
                    leapCount = 1;
                }
                for (int i = birthTime.Year + 1; i <= DateTime.Now.Year; i++)
                {
                    if (DateTime.IsLeapYear(i))
                    {
                        leapCount++;
                    }
                }
                // For example, 3650 elapsed days with 3 leap days counted gives (3650 - 3) / 365 =
                // 9.99, floored to 9.
                age = Math.Floor((timeSpan.Days - leapCount) / 365.0);

            }
            this.SetAge(age, ageType);

        }

        private void SetAge(double currentAge, string CurrentAgeType)
        {
            // Earlier edits are accepted before the age is written. An empty type with zero age
            // stores AGE as null; anything else stores the number as text.
            Tables[TableStringDeclarations.PT_MAIN].AcceptChanges();
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE] = CurrentAgeType;
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE] = string.IsNullOrEmpty(CurrentAgeType) && currentAge == 0 ? null : Convert.ToString(currentAge);
            // Both the raw columns and their AGETYPEVALUE and AGEVALUE counterparts are raised so
            // every bound age control refreshes.
            model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.AGE_TYPE);
            model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("AGETYPEVALUE");
            model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.AGE);
            model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("AGEVALUE");
        }

        private void OnValueChanged(object sender, PropertyChangedEventArgs args)
        {
            // Any change wired to this handler marks the main row as updated for saving.
            Tables[TableStringDeclarations.PT_MAIN].RowState = TableRowState.Updated;
        }

        private void ClearAddressFields()
        {
            // Text fields are set to empty strings, while state and county become null along with
            // their lookup values, all with change events stopped.
            Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
            model.Tables[TableStringDeclarations.PT_MAIN].SetValue<string>(ColumnStringDeclarations.ADDR1, string.Empty);
            model.Tables[TableStringDeclarations.PT_MAIN].SetValue<string>(ColumnStringDeclarations.ADDR2, string.Empty);
            model.Tables[TableStringDeclarations.PT_MAIN].SetValue<string>(ColumnStringDeclarations.CITY, string.Empty);
            model.Tables[TableStringDeclarations.PT_MAIN].SetValue<string>(ColumnStringDeclarations.ZIP, string.Empty);
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE] = null;
            Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTY] = null;
            model.Tables[TableStringDeclarations.PT_MAIN].SetValue<LookupValue>("STATEVALUE", null);
            model.Tables[TableStringDeclarations.PT_MAIN].SetValue<LookupValue>("COUNTYVALUE", null);
            Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
        }

        private void OnInternationalAddressChanged(object source, PropertyChangedEventArgs args)
        {
            // blnImported starts true so rows not imported from the web always go on; for web rows
            // the overwrite answer decides.
            bool blnImported = true;
            if (Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PT_FROM_WEB].ToSafeString() == "1")
            {
                blnImported = importPatientDetailsOverwrite(source, args);
            }
            else
            {
                PatientUpdated = true;
            }

            if (blnImported)
            {

                model.IsCanadianAddress = false;
                // The Canadian flag and the address fields are reset before deciding between a
                // domestic and an international layout.
                ClearAddressFields();
                TableRow ServiceTr = this.patientInformationService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
                // The service's country defaults to 1. A patient country that is empty or equal to
                // it counts as domestic; any other value counts as international.
                int servicecountry = (string.IsNullOrEmpty(ServiceTr[ColumnStringDeclarations.COUNTRY].ToSafeString())) ? 1 : Convert.ToInt32(ServiceTr[ColumnStringDeclarations.COUNTRY]);
                if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY].ToSafeString()) || Convert.ToInt32(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY]) == servicecountry)
                {
                    model.IsInternationalAddress = false;
                }
                else
                {
                    model.IsInternationalAddress = true;
                }

                if (!model.IsInternationalAddress)
                {
                    // For a domestic layout, state and county are enabled unless the address is
                    // unknown, INTERNATIONAL is set to 0 and the state list is reloaded sorted.
                    Tables[TableStringDeclarations.PT_MAIN].AcceptChanges();
                    model.StateZipLabel = "State/Zip";
                    model.IsEnabledCounty = !model.IsAddressUnknown;
                    model.IsEnabledState = !model.IsAddressUnknown;
                    model.CityCountryLabel = "City:";
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.INTERNATIONAL] = 0;
                    model.Lookups[LookupStringDeclarations.State.ToUpper()].Clear();
                    model.Lookups[LookupStringDeclarations.State.ToUpper()].AddRange(lookupService.GetLookupFor(LookupStringDeclarations.State.ToUpper()).OrderBy(l => l.Display));

                    model.Lookups["COUNTY"].Clear();
                    // The county list is filtered by the current STATE, which ClearAddressFields
                    // has just set to null.
                    model.Lookups["COUNTY"].AddRange(lookupService.GetFilteredLookupFor("County", Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE]).OrderBy(l => l.Display));

                    // The address columns are raised by hand because ClearAddressFields wrote them
                    // with events stopped.
                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.ADDR1);
                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.ADDR2);
                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.CITY);
                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.STATE);
                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.COUNTY);
                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.ZIP);

                }
                else
                {
                    // A country other than the service's hands over to ConfirmAddressLocation.
                    this.ConfirmAddressLocation();
                }
            }
        }

        #endregion
    }
}
