/*
 * These handlers keep the patient-details form consistent when fields change. Pertinent-negative
 * codes for name, DOB and weight switch input fields on or off and clear the matching PT_MAIN
 * columns. For patients imported from the web, an edit to a patient field can prompt the user to
 * overwrite the imported data or revert the edit. Toggling same residence copies or clears the
 * address. The AddProperty helpers bind lookup-backed dynamic properties for combo boxes and
 * multi-selection. The handlers share the model, Tables, PatientUpdated,
 * ImportPatientchangedDetails and sameResidenceChanged, and every restore is done while
 * IsStopRaiseChange is set.
 */
#region

using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using Funq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using telviRo.Framework.Dynamic.Models;
using System.Threading.Tasks;
using telviRo.Data.Repositories;

#endregion

namespace telviRo.Application.Controllers
{
    public partial class PatientDetailsController : Controller
    {
        /// <summary>
        /// Recomputes whether last name may be edited, and on disable wipes the dependent name
        /// data. Last name is editable only when the PR_NEGATIVE_PATIENT_LNAME row has no CODE and
        /// the name text boxes are enabled overall. For example, a code of "X" turns
        /// IsLastNameEnabled off, clears the Unknown flags, blanks LNAME to an empty string, nulls
        /// SUFFIX and returns early.
        /// </summary>
        private void OnLastNameChanged(object source, PropertyChangedEventArgs args)
        {
            // Convert.ToString on a null object yields an empty string, so a missing code counts
            // the same as an empty one.
            var lnameCode = System.Convert.ToString(model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME][ColumnStringDeclarations.CODE]);
            model.IsLastNameEnabled = string.IsNullOrEmpty(lnameCode) && model.IsEnabledNameTextBox;

            if (!model.IsLastNameEnabled)
            {
                model.IsNameUnknown = false;
                model.IsUnknownEnabled = false;
                model.IsLastNameEnabled = false;
                // First name is re-derived from its own negative code in this branch, because the
                // method returns before the shared check below.
                var fnameCode = System.Convert.ToString(model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME][ColumnStringDeclarations.CODE]);
                model.IsFirstNameEnabled = string.IsNullOrEmpty(fnameCode) && model.IsEnabledNameTextBox;
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.LNAME] = string.Empty;
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SUFFIX] = null;
                // The change events are raised by hand after both values are written, so bound
                // views pick up the blanked LNAME and the null SUFFIX.
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.LNAME);
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.SUFFIX);
                return;
            }
            // The Unknown option is turned on only when both names are editable. If only last name
            // is editable, IsUnknownEnabled keeps whatever value it already had.
            if (model.IsFirstNameEnabled && model.IsLastNameEnabled)
            {
                model.IsUnknownEnabled = true;
            }
        }


        /// <summary>
        /// Mirror of OnLastNameChanged for the first name. It uses the PR_NEGATIVE_PATIENT_FNAME
        /// code, re-derives the last-name flag, and on disable clears only FNAME, since the first
        /// name has no suffix column.
        /// </summary>
        private void OnFirstNameChanged(object source, PropertyChangedEventArgs args)
        {
            var fnameCode = System.Convert.ToString(model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_FNAME][ColumnStringDeclarations.CODE]);
            model.IsFirstNameEnabled = string.IsNullOrEmpty(fnameCode) && model.IsEnabledNameTextBox;

            if (!model.IsFirstNameEnabled)
            {
                model.IsNameUnknown = false;
                model.IsUnknownEnabled = false;
                model.IsFirstNameEnabled = false;
                var lnameCode = System.Convert.ToString(model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_LNAME][ColumnStringDeclarations.CODE]);
                model.IsLastNameEnabled = string.IsNullOrEmpty(lnameCode) && model.IsEnabledNameTextBox;
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.FNAME] = string.Empty;
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.FNAME);
                return;
            }
            if (model.IsFirstNameEnabled && model.IsLastNameEnabled)
            {
                model.IsUnknownEnabled = true;
            }
        }

        /// <summary>
        /// DOB is editable only when the PR_NEGATIVE_PATIENT_DOB row has no CODE; unlike the name
        /// flags, this one ignores IsEnabledNameTextBox. When a code is present, DOB is set to null
        /// and its change event is raised.
        /// </summary>
        private void OnDOBPertinentChanged(object source, PropertyChangedEventArgs args)
        {
            var dobCode = System.Convert.ToString(model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_DOB][ColumnStringDeclarations.CODE]);
            model.IsDOBEnabled = string.IsNullOrEmpty(dobCode);

            if (!model.IsDOBEnabled)
            {
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB] = null;
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.DOB);
            }
        }

        /// <summary>
        /// Reads the CODE of the PR_NEGATIVE_PATIENT_WEIGHT row. Any non-empty code disables weight
        /// entry and nulls both WEIGHT and WEIGHT_TYPEVALUE, raising a change event after each
        /// write.
        /// </summary>
        private void OnWeightPertinentChanged(object source, PropertyChangedEventArgs args)
        {
            var ageCode = System.Convert.ToString(model.Tables[TableStringDeclarations.PR_NEGATIVE_PATIENT_WEIGHT][ColumnStringDeclarations.CODE]);
            model.IsWeightEnabled = string.IsNullOrEmpty(ageCode);

            if (!model.IsWeightEnabled)
            {
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.WEIGHT] = null;
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.WEIGHT);
                Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.WEIGHT_TYPEVALUE] = null;
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.WEIGHT_TYPEVALUE);                
            }
        }

        /// <summary>
        /// General change handler for PT_MAIN fields. When PT_FROM_WEB is "1"
        /// (Convert.ToString('1') gives the string "1"), the edit goes to the import-overwrite
        /// check. Otherwise the patient is simply marked as updated. In both cases a chart
        /// highlight may follow.
        /// </summary>
        private void OnChanged(object source, PropertyChangedEventArgs args)
        {
            if(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PT_FROM_WEB].ToSafeString() == Convert.ToString('1'))
            {
                importPatientDetailsOverwrite(source, args);
            }
            else
            {
                PatientUpdated = true;
            }
            // The highlight check and update run on a thread-pool task, so the condition is
            // evaluated when the task runs, not when the change happened. They run only for real
            // patients whose ChartModel exists and accepts the change.
            Task.Factory.StartNew(() => {
                if (patientsDetails.IsPatient && model.ChartModel != null && model.ChartModel.CanInvokeHighlight(source, args, properties))
                {
                    model.ChartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PT_MAIN]);
                }
            });
        }

        /// <summary>
        /// Decides whether an edit to an imported patient should stand. It fetches the imported
        /// values, counts how many of them differ from the current PT_MAIN row, and may ask the
        /// user once. Yes keeps the edit and records the property name. No writes the imported
        /// value back into the edited column. The result is the PatientUpdated flag after these
        /// steps.
        /// </summary>
        private Boolean importPatientDetailsOverwrite(object source, PropertyChangedEventArgs args)
        {
            Object actualvalue = null;
            int differencesfoundinproperty=0;
            // The imported values are fetched again on every call, keyed by the patient's PTID
            // converted to decimal.
            ImportPtDetails = patientInformationService.GetImportPatientdetails(patientsDetails.PTID.GetDecimal());
            //To Check Given PropertyName Exist in Actual PatientRelatedDetails.
            if (PatientRelatedDetails.Contains(args.PropertyName.ToSafeString()))
            {

                #region To Implement Overwrite Functionality for Import COMPLETED Patient Details

                // Every imported property is compared with the same-named PT_MAIN column. Both
                // sides are compared as strings, so values of different types with the same text
                // count as equal.
                for (int i = 0; i < ImportPtDetails.PropertyNames.Length; i++)
                {
                    Object importedvalue=ImportPtDetails.GetOriginalValue(ImportPtDetails.PropertyNames[i]);
                    actualvalue= Tables[TableStringDeclarations.PT_MAIN][ImportPtDetails.PropertyNames[i]];

                    // Example: if the user has changed only FNAME, the loop ends with a count of
                    // 1; after changing FNAME and then SSN, it ends with 2.
                    if (importedvalue.ToSafeString()!=actualvalue.ToSafeString())
                    {
                        differencesfoundinproperty++;
                    }

                }

                //If ImportPatientchangedDetails is empty and actual differencesfoundinproperty is length 1 then apply current property messsagebox.
                if ((differencesfoundinproperty==1 && !ImportPatientchangedDetails.Contains((args.PropertyName.ToSafeString()))) || (differencesfoundinproperty > 1 && ImportPatientchangedDetails.Count==0))
                {
                    //If PatientUpdate is false then only proceed with this block. => This block will be executed only once for each Patient details
                    if ((!PatientUpdated)) {
                        // The prompt is shown only while PatientUpdated is false, and only when
                        // either exactly one value differs and that property was not accepted
                        // before, or several differ and none has been accepted yet. For example, a
                        // first FNAME edit gives a count of 1 with an empty list, so the prompt
                        // appears.
                        if (messageBoxService.ShowYesNo("Information", MessageDeclarations.ImportPatientOverwrite, telviRo.Framework.Services.Interfaces.CustomDialogIcon.Information) == CustomDialogResult.Yes)
                        {   //If User needs Overwrite then dont proceed with below steps only update properties details which are changed after.(To revert changed items)
                            //But Before that Chk current iterated property with actual properties that do not needed to revert.                            
                            if (!ImportPatientchangedDetails.Contains((args.PropertyName.ToSafeString())))
                            {
                                // Recording the accepted property and setting PatientUpdated stops
                                // further prompts. Later edits skip the dialog until
                                // PatientUpdated is set back to false.
                                ImportPatientchangedDetails.Add((args.PropertyName.ToSafeString()));
                                PatientUpdated = true;
                            }
                        }
                        else
                        {
                            String changedValue = (ImportPtDetails[args.PropertyName]).ToSafeString();
                            // Declining reverts the edited column to its imported value. Text
                            // fields are written as strings. DOB, ZIP, STATE, COUNTY, COUNTRY and
                            // SEX are written as the raw imported object. A property name with no
                            // case here keeps the user's edit.
                            switch (args.PropertyName.ToSafeString())
                            {
                                case "FNAME":
                                    // Each case raises IsStopRaiseChange before writing and lowers
                                    // it after. The restore is made with the flag set, and the
                                    // flag is clear again once the case ends.
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]).ToSafeString();
                                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("FNAME");
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    differencesfoundinproperty = 0; break;
                                case "LNAME":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]).ToSafeString();
                                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("LNAME");
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    differencesfoundinproperty = 0; break;
                                case "MNAME":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]).ToSafeString();
                                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("MNAME");
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    differencesfoundinproperty = 0; break;
                                case "ADDR1":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]).ToSafeString();
                                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("ADDR1");
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    differencesfoundinproperty = 0; break;
                                case "ADDR2":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]).ToSafeString();
                                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("ADDR2");
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    differencesfoundinproperty = 0; break;
                                case "AGE":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]).ToSafeString();
                                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("AGE");
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    differencesfoundinproperty = 0; break;
                                case "DOB":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]);
                                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("DOB");
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    differencesfoundinproperty = 0; break;
                                case "SSN":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]).ToSafeString();
                                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("SSN");
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    differencesfoundinproperty = 0; break;
                                case "STATE":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    // For STATE the lookup list is reloaded from lookupService
                                    // before the imported code is written. STATEVALUE is then set
                                    // to the first entry whose Value matches that code, ignoring
                                    // case under the invariant culture, or to null when nothing
                                    // matches.
                                    model.Lookups[LookupStringDeclarations.State.ToUpper()].Clear();
                                    model.Lookups[LookupStringDeclarations.State.ToUpper()].AddRange(lookupService.GetLookupFor(LookupStringDeclarations.State.ToUpper()));
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]);
                                    model.Tables[TableStringDeclarations.PT_MAIN].SetValue("STATEVALUE",model.Lookups[LookupStringDeclarations.State.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().Equals((ImportPtDetails[ColumnStringDeclarations.STATE]).ToSafeString(), StringComparison.InvariantCultureIgnoreCase)));
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    differencesfoundinproperty = 0; break;
                                case "COUNTY":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    // Same pattern as STATE, using the County lookup and setting
                                    // COUNTYVALUE.
                                    model.Lookups[LookupStringDeclarations.County.ToUpper()].Clear();
                                    model.Lookups[LookupStringDeclarations.County.ToUpper()].AddRange(lookupService.GetLookupFor(LookupStringDeclarations.County.ToUpper()));
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]);
                                    model.Tables[TableStringDeclarations.PT_MAIN].SetValue("COUNTYVALUE", model.Lookups[LookupStringDeclarations.County.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().Equals((ImportPtDetails[ColumnStringDeclarations.COUNTY]).ToSafeString(), StringComparison.InvariantCultureIgnoreCase)));
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    differencesfoundinproperty = 0; break;
                                case "COUNTRY":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    // Same pattern as STATE, using the Country lookup and setting
                                    // COUNTRYVALUE.
                                    model.Lookups[LookupStringDeclarations.Country.ToUpper()].Clear();
                                    model.Lookups[LookupStringDeclarations.Country.ToUpper()].AddRange(lookupService.GetLookupFor(LookupStringDeclarations.Country.ToUpper()));
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]);
                                    model.Tables[TableStringDeclarations.PT_MAIN].SetValue("COUNTRYVALUE", model.Lookups[LookupStringDeclarations.Country.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().Equals((ImportPtDetails[ColumnStringDeclarations.COUNTRY]).ToSafeString(), StringComparison.InvariantCultureIgnoreCase)));
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    break;
                                case "CITY":
                                    var city = (model.Lookups[LookupStringDeclarations.ALLCITYFROMTB_PRCITY.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().Equals((ImportPtDetails[ColumnStringDeclarations.CITY]).ToSafeString(), StringComparison.InvariantCultureIgnoreCase)));
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    // CITY is restored as a string and its change event is raised.
                                    // The city lookup list is not reloaded here.
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName].ToSafeString());
                                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("CITY");
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    break;
                                case "ZIP":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]);
                                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("ZIP");
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    break;
                                case "SEX":
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                                    // SEX follows the STATE pattern, using the Gender lookup and
                                    // setting SEXVALUE.
                                    model.Lookups[LookupStringDeclarations.Gender.ToUpper()].Clear();
                                    model.Lookups[LookupStringDeclarations.Gender.ToUpper()].AddRange(lookupService.GetLookupFor(LookupStringDeclarations.Gender.ToUpper()));
                                    Tables[TableStringDeclarations.PT_MAIN][args.PropertyName] = (ImportPtDetails[args.PropertyName]);
                                    model.Tables[TableStringDeclarations.PT_MAIN].SetValue("SEXVALUE", model.Lookups[LookupStringDeclarations.Gender.ToUpper()].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().Equals((ImportPtDetails[ColumnStringDeclarations.SEX]).ToSafeString(), StringComparison.InvariantCultureIgnoreCase)));
                                    Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                                    break;
                            }
                            // After a revert, PatientUpdated goes back to false, so the next
                            // differing edit can prompt again.
                            PatientUpdated = false;
                        }
                    }
                }
                #endregion
            }
            return PatientUpdated;
}

        /// <summary>
        /// Handles the same-residence checkbox. For web-imported patients the user is asked first,
        /// unless an update was already accepted or a revert is in progress. Declining flips the
        /// checkbox back and changes no address fields. Otherwise the address is copied from the
        /// relative when the box is checked, or cleared and given a default country when it is not.
        /// </summary>
        private void onSameResidenceChanged(object source, PropertyChangedEventArgs args)
        {
            // Non-imported patients skip the dialog; the else branch below marks them as updated
            // directly.
            if (Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PT_FROM_WEB].ToSafeString() == Convert.ToString('1'))
            {
                if (!PatientUpdated && !sameResidenceChanged)
                {
                    if (messageBoxService.ShowYesNo("Information", MessageDeclarations.ImportPatientOverwrite, telviRo.Framework.Services.Interfaces.CustomDialogIcon.Information) == CustomDialogResult.Yes)
                    {
                        PatientUpdated = true;
                    }
                    else
                    {
                        PatientUpdated = false;
                        // sameResidenceChanged is held true while the checkbox is flipped back. If
                        // setting IsSameResidenceChecked re-enters this handler, the nested call
                        // sees the guard and skips the prompt, and PatientUpdated stays false so
                        // no address is written.
                        sameResidenceChanged = true;
                        Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
                        if (model.IsSameResidenceChecked)
                        {
                            model.IsSameResidenceChecked = false;
                        }
                        else
                        {
                            model.IsSameResidenceChecked = true;
                        }
                        Tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = false;
                        sameResidenceChanged = false;
                    }
                }
            }
            else 
            {
                PatientUpdated = true;
            }

            // The address is written only when PatientUpdated is true at this point: the user said
            // Yes, an update was accepted earlier, or the patient is not web-imported.
            if(PatientUpdated)
            {
                if (model.IsSameResidenceChecked)
                {
                    // With no relative details loaded, nothing is copied, but the change events
                    // below are still raised.
                    if (relativesPatientDetails != null)
                    {
                        Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY] = relativesPatientDetails.Country;
                        Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ADDR1] = relativesPatientDetails.Address1;
                        Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ADDR2] = relativesPatientDetails.Address2;
                        Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITY] = relativesPatientDetails.City;
                        Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE] = relativesPatientDetails.State;
                        // The relative's ZIP is passed through ToFiveCharZip before it is stored.
                        Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ZIP] = relativesPatientDetails.Zip.ToFiveCharZip();
                        Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTY] = relativesPatientDetails.County;
                    }

                }
                else
                {
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ADDR1] = null;
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ADDR2] = null;
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITY] = null;
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.STATE] = null;
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.ZIP] = null;
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTY] = null;
                    TableRow data = patientInformationService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
                    // The default country comes from the SERVICES row read with an empty filter;
                    // an empty value falls back to 1. For example, a blank SERVICES COUNTRY stores
                    // 1 in PT_MAIN.
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.COUNTRY] = string.IsNullOrEmpty(data[ColumnStringDeclarations.COUNTRY].ToSafeString()) ? 1 : data[ColumnStringDeclarations.COUNTRY];
                    model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("COUNTRYVALUE");
                }
                // Events are raised only after all columns are written, including the
                // lookup-backed *VALUE properties, so combo boxes re-read the final values.
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.ADDR1);
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.ADDR2);
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.CITY);
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.STATE);
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("STATEVALUE");
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.ZIP);
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.COUNTY);
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("COUNTYVALUE");
                model.Tables[TableStringDeclarations.PT_MAIN].RaisePropertyChangedEvent("COUNTRYVALUE");
                // Selects the city combo entry matching the new CITY text, which is empty after a
                // clear.
                SetCityComboSelectedItemIfExist(Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITY].ToSafeString());
            }
        }

        /// <summary>
        /// Convenience overload that forwards null for dependentProperties and nullValue.
        /// </summary>
        protected void AddPropertyForMultipleSelection(TableDynamicList tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            AddPropertyForMultipleSelection(tables, tableName, propertyName, lookupType, lookupForProperty, null, null);
        }

        /// <summary>
        /// Adds a dynamic IEnumerable property to the table model for multi-select lists. The
        /// selection is stored in the lookupForProperty column as delimited lookup codes. The table
        /// and lookup names are upper-cased first; propertyName and lookupForProperty are used as
        /// given.
        /// </summary>
        protected void AddPropertyForMultipleSelection(TableDynamicList tables, string tableName, string propertyName, string lookupType, string lookupForProperty, string[] dependentProperties, object nullValue)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            tables.GetValue<TableDynamicModel>(tableName).
                Property(
                    propertyName,
                    typeof(System.Collections.IEnumerable),
                    delegate
                    {
                        // The getter parses the stored codes. An empty value yields an empty list.
                        // Otherwise the text is split on StringDelimiter with empty entries
                        // dropped, each code is trimmed, and the first lookup with a matching
                        // Value is taken. For example, codes "3", " 7" and an unknown "9" give an
                        // array of two LookupValues, because unmatched codes are filtered out.
                        var value = Tables[tableName].Value<object>(lookupForProperty).ToSafeString();
                        if (string.IsNullOrEmpty(value))
                            return new List<LookupValue>();

                        // Because the list of selected lookup values is stored as a set of codes
                        // delimited by a special character, we need to convert them into LookupValue 
                        // objects and then return them as an array.
                        return value.Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(v => v.Trim())
                            .Select(v => model.Lookups[lookupType].FirstOrDefault(l => (l as LookupValue).Value.Compare(v)))
                            .Where(l => l != null)
                            .ToArray();
                    },
                    s =>
                    {
                        // The setter joins the Value of each selected LookupValue with
                        // StringDelimiter, skipping null values; a null selection stores an empty
                        // string. The query syntax casts every element to LookupValue, so any
                        // other element type throws InvalidCastException.
                        Tables[tableName][lookupForProperty] = s != null
                            ? (from LookupValue l in s as System.Collections.IEnumerable
                               select l.Value)
                                .Where(v => v != null)
                                .Select(v => v.ToString())
                                .Join(StringDeclarations.StringDelimiter)
                            : string.Empty;
                    }
                );
        }

        /// <summary>
        /// Binds a single-select combo property. The getter returns the first lookup entry whose
        /// Value matches the current column value, or null. Setting null leaves the column
        /// unchanged, because it writes back the existing value.
        /// </summary>
        private void AddPropertyForComboBox(TableDynamicList tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            tables[tableName].
                Property(
                    propertyName,
                    typeof(LookupValue),
                    delegate
                    {
                        return model.Lookups[lookupType]
                            .Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty]))
                            .FirstOrDefault();
                    },
                    s => { Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : Tables[tableName][lookupForProperty]; }
                );
        }

        /// <summary>
        /// Same binding as the private overload, except that a null selection stores nullValue in
        /// the column instead of keeping the old value. tableName and lookupType are used as given,
        /// not upper-cased.
        /// </summary>
        protected void AddPropertyForComboBox(TableDynamicList tables, string tableName, string propertyName, string lookupType, string lookupForProperty, string[] dependentProperties, object nullValue)
        {
            tables[tableName].
                Property(
                    propertyName,
                    typeof(LookupValue),
                    delegate
                    {
                        return model.Lookups[lookupType]
                            .Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty]))
                            .FirstOrDefault();
                    },
                    s => { Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : nullValue; }
                );
        }
    }
}
