/*
 * Reacts to edits of the PR_MAIN row and to city or zip lookup selections in the
 * referring/receiving view. It copies county, zip and city values into the PR_ADDRESSREF and
 * PR_ADDRESSREC rows, refreshes the lookups that depend on them, and saves each touched row by
 * starting SaveTableRowThread on a new thread with the table name. OnPRMAINChanged is the main
 * entry point and first passes REF_ID/REC_ID changes to OnPrMainRefRecChanged, which routes them
 * to hospital or EMS detail updates depending on which section is visible. UpdateEMSDetails
 * removes the PR_MAIN and PR_ADDRESSREF listeners while it rewrites state, county and zip from the
 * matching EMS row, so those handlers are not invoked for its own writes, and then adds them back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Threading;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Extensions;
using telviRo.Framework.Messaging;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Application.Services;
using log4net;
using System.Threading.Tasks;
using System.Threading;

namespace telviRo.Application.Controllers
{
    public partial class ReferringReceivingController : Framework.Controller
    {
        /// <summary>
        /// Raises when any of the PR_MAIN's properties changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Event arguments which holds information about event and data</param>
        private void OnPR_MAIN_REF_COUNTYChanged(object sender, PropertyChangedEventArgs e)
        {
            // Acts only when the referring address state is "NY". The test never reads sender or
            // e, so every call runs the same check whatever property changed.
            if (Convert.ToString(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE]) == "NY")
            {
                // Reads the stored PR_REFREC row for this PRID rather than the in-memory table. A
                // null result, meaning no row, skips the delete.
                var data = chartService.GetTableRow(TableStringDeclarations.PR_REFREC, new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, chartDetails.PRID } });
                // Convert.ToString turns a null or DBNull LOCATION_TYPE into an empty string,
                // which does not match "4", so the row is kept.
                if (data != null && Convert.ToString(data[ColumnStringDeclarations.LOCATION_TYPE]).Equal("4", StringComparison.InvariantCultureIgnoreCase))
                {
                    chartService.DeleteRow(TableStringDeclarations.PR_REFREC, ColumnStringDeclarations.PRID + "  = " + chartDetails.PRID);
                }
            }
        }
        /// <summary>
        /// Raises when any of the PR_MAIN's properties changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Event arguments which holds information about event and data</param>
        private void OnPRMAINChanged(object sender, PropertyChangedEventArgs e)
        {
            // Nothing is refreshed or saved unless the current chart view is the
            // referring/receiving view model and no other popup window from the chart is open.
            if (!(chartModel.CurrentView is ReferringReceivingViewModel) || chartModel.AnotherPopupWindowFromChart != null)
            { return; }

            // Runs before the property-specific branches, so hospital and EMS details derived from
            // REF_ID/REC_ID are already written when PR_MAIN is saved further down.
            OnPrMainRefRecChanged(e);

            // Read once per change and used to decide whether the MCD lookup must be refilled when
            // the referring county changes.
            var IsmcdVisible = model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_REFREC).GetValue<bool>(ColumnStringDeclarations.ISMCDVISIBLE);

            if (e.PropertyName.ToUpper() == ColumnStringDeclarations.REF_COUNTY)
            {
                if (IsmcdVisible)
                {
                    // Refills the MCD lookup for the referring state and the newly chosen county.
                    FillMCDLookup(Convert.ToString(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE]), Tables[TableStringDeclarations.PR_MAIN].GetDecimal(ColumnStringDeclarations.REF_COUNTY));

                    string mcdValue = Convert.ToString(Tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.LOCATION_CODE]);
                    // An MCD code that is no longer in the refilled lookup is cleared. For
                    // example, a stored code "X" with no lookup entry of value "X" becomes null.
                    // An empty code is left as it is.
                    if (!string.IsNullOrEmpty(mcdValue) && Lookups[LookupStringDeclarations.MCD].Where(o => Convert.ToString((o as LookupValue).Value) == mcdValue).Count().Equals(0))
                    {
                        Tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.LOCATION_CODE] = null;
                    }
                }

                // The flag is set around the county copy and cleared straight after it. The save
                // thread started below then persists the copied county.
                Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = true;

                Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTY] = (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY]);

                Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = false;

                // PR_ADDRESSREF is saved on its own thread, separately from the PR_MAIN save that
                // every accepted change starts at the end of this method.
                new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
            }
            else if (e.PropertyName.ToUpper() == ColumnStringDeclarations.REF_STATEEMS)
            {
                // A change to the EMS referring state refills the county-with-state lookup from
                // the state held in PR_ADDRESSREF.
                FillCountyLookupFromState(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE], LookupStringDeclarations.COUNTYWITHSTATE, TableStringDeclarations.PR_ADDRESSREF);
            }
            else if (e.PropertyName.ToUpper() == ColumnStringDeclarations.REF_ZIP)
            {
                // Zip handling runs only when the other-referring or EMS-referring section is
                // shown. Otherwise the zip is just saved with PR_MAIN below.
                if ((model.IsOtherReferringVisible || model.IsEMSReferringVisible))
                {
                    // The country code decides which zip format IsValidZipCode accepts.
                    int country = (Tables[TableStringDeclarations.PR_ADDRESSREF].SafeConvert<int>(ColumnStringDeclarations.COUNTRY));
                    string zipCode = Tables[TableStringDeclarations.PR_MAIN].ToSafeString(ColumnStringDeclarations.REF_ZIP);
                    // A blank zip needs no validation here, but the change still reaches the
                    // PR_MAIN save at the end of the method.
                    if (string.IsNullOrWhiteSpace(zipCode))
                    {
                        // Zip Code TextBox is Blank - No Further Action Required
                    }
                    else
                    {
                        // An invalid zip is reported to the user in a message box and then removed
                        // from PR_MAIN.
                        if (!IsValidZipCode(zipCode, country))
                        {
                            messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.InvalidZip, Framework.Services.Interfaces.CustomDialogIcon.Information);
                            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ZIP] = null;
                        }
                        else
                        {
                            // The zip is stored in upper case with the flag set around the write.
                            // For example, "k1a0b1" is written back as "K1A0B1".
                            Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ZIP] = Tables[TableStringDeclarations.PR_MAIN].ToSafeString(ColumnStringDeclarations.REF_ZIP).ToUpper();
                            Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                            // Zip-to-county/city/state lookup runs only when COUNTRY converts to
                            // the string "1". The city handler below tests the same code as the
                            // integer 1.
                            if (Convert.ToString(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTRY]) == "1")
                            {
                                PopulateZIPToCountyCityState(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.REF_ZIP, LookupStringDeclarations.CITYWITHCOUNTY);
                            }
                            // The zip is copied into the referring address row only for the
                            // other-referring section, not for the EMS-referring section.
                            if (model.IsOtherReferringVisible)
                            {
                                Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = true;
                                Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.ZIP] = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ZIP];
                                Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = false;
                                new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                            }
                        }
                    }
                }
            }
            // Marks the location as changed in two cases: REF_ID changed while REF_TYPE is 2, or
            // LOCATION changed while the EMS referring section is visible.
            if (((e.PropertyName.ToUpper() == ColumnStringDeclarations.REF_ID && Tables[TableStringDeclarations.PR_MAIN].GetDecimal(ColumnStringDeclarations.REF_TYPE) == 2) || (e.PropertyName.ToUpper() == ColumnStringDeclarations.LOCATION && model.IsEMSReferringVisible)))
            {
                IsChangedLocation = true;
            }
            // PR_MAIN is saved for every change that passed the view guard, including blank or
            // cleared zips.
            new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_MAIN);
            // Highlighting runs as a thread-pool task, so it reads the PR_MAIN row and the
            // properties collection off the calling thread.
            Task.Factory.StartNew(() =>
            {
                if (chartModel != null && chartModel.CanInvokeHighlight(sender, e, properties))
                {
                    chartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_MAIN]);
                }
            });
            // Unlike the upper-cased comparisons above, this one ignores case directly. A REC_ID
            // change sends both the PR_MAIN and PR_ADDRESSREC rows to
            // CrewAndVisitingFacilitySignaturesController through the messenger.
            if (e.PropertyName.Equals(ColumnStringDeclarations.REC_ID, StringComparison.InvariantCultureIgnoreCase))
            {
                messenger.Send<Dictionary<string, TableRow>, CrewAndVisitingFacilitySignaturesController>(new Dictionary<string, TableRow>()
                {
                    {TableStringDeclarations.PR_MAIN,Tables[TableStringDeclarations.PR_MAIN]},
                    {TableStringDeclarations.PR_ADDRESSREC,Tables[TableStringDeclarations.PR_ADDRESSREC]}
                });
            }
        }
        /// <summary>
        /// Updates details of PCR 
        /// </summary>
        private void UpdateEMSDetails()
        {
            // The Tracer covers the whole update, including the time the listeners are detached.
            using (new Tracer("ReferringReceivingController-UpdateEMSDetails"))
            {
                // Both listeners stay detached until the end of the block. The state, county and
                // zip writes below therefore do not invoke OnPR_ADDRESSREFChanged or
                // OnPRMAINChanged.
                RemoveWeakEventListener(Tables[TableStringDeclarations.PR_ADDRESSREF], OnPR_ADDRESSREFChanged);
                RemoveWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);
                // The EMS row is matched by its whole ID, and the first match wins. The check
                // below also requires a non-empty REF_ID.
                var dr = allEMS.Select().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == Tables[TableStringDeclarations.PR_MAIN].ToSafeString(ColumnStringDeclarations.REF_ID)).FirstOrDefault();
                // The county lookup is emptied before the branch and is refilled only in the
                // matched-EMS branch.
                Lookups[LookupStringDeclarations.COUNTYWITHSTATE].Clear();
                {
                    // Taken only when an EMS row matched and REF_ID is not empty.
                    if (dr != null && !string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_MAIN].ToSafeString(ColumnStringDeclarations.REF_ID)))
                    {
                        // Selects the ALLSTATE entry whose value matches the EMS row's state, or
                        // null if there is none.
                        model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREF).SetValue(PropertyStringDeclarations.STATEOTHERVALUE, Lookups[LookupStringDeclarations.ALLSTATE].Cast<LookupValue>().Where(l => l.Value.Compare(dr[ColumnStringDeclarations.STATE])).FirstOrDefault());
                        // Must run before the county search on the next line, because that search
                        // reads the county-with-state lookup that was cleared above.
                        FillCountyLookupFromState(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE], LookupStringDeclarations.COUNTYWITHSTATE, TableStringDeclarations.PR_ADDRESSREF);
                        // Selects the county entry that matches the EMS row's county from the
                        // lookup just refilled, or null if there is none.
                        model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(PropertyStringDeclarations.REF_COUNTYEMSVALUE, Lookups[LookupStringDeclarations.COUNTYWITHSTATE].Cast<LookupValue>().Where(l => l.Value.Compare(dr[ColumnStringDeclarations.COUNTY])).FirstOrDefault());
                        // The EMS row's zip is cut to its five-character form before it is written
                        // to REF_ZIP.
                        model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.REF_ZIP, dr[ColumnStringDeclarations.ZIP].ToFiveCharZip());
                    }
                    else
                    {
                        // No EMS match: the state and county selections are searched with null.
                        // The county lookup was cleared above and not refilled, so FirstOrDefault
                        // yields null for the county.
                        model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREF).SetValue(PropertyStringDeclarations.STATEOTHERVALUE, Lookups[LookupStringDeclarations.ALLSTATE].Cast<LookupValue>().Where(l => l.Value.Compare(null)).FirstOrDefault());
                        model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(PropertyStringDeclarations.REF_COUNTYEMSVALUE, Lookups[LookupStringDeclarations.COUNTYWITHSTATE].Cast<LookupValue>().Where(l => l.Value.Compare(null)).FirstOrDefault());
                        // REF_ZIP is cleared because there is no EMS row to take it from.
                        model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.REF_ZIP, (string)null);
                    }
                    // Refills the multi-city lookup from whatever zip PR_MAIN now holds. A null
                    // zip is passed as an empty string.
                    FillLookupZip(Convert.ToString(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ZIP]), LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS);
                    // The MCD lookup is refreshed only when MCD is visible, using the state and
                    // county just written.
                    if (model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_REFREC).GetValue<bool>(ColumnStringDeclarations.ISMCDVISIBLE))
                        FillMCDLookup(Convert.ToString(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE]), Tables[TableStringDeclarations.PR_MAIN].GetDecimal(ColumnStringDeclarations.REF_COUNTY));
                    // Only PR_ADDRESSREF is saved here.
                    new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                }
                // Listeners are added back in the reverse order of their removal, once all writes
                // are done.
                AddWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);
                AddWeakEventListener(Tables[TableStringDeclarations.PR_ADDRESSREF], OnPR_ADDRESSREFChanged);
            }
        }
        #region EMS Referring - Receiving Functionalities
        /// <summary>
        /// Method to refresh details of EMS Referring from the drop down value
        /// </summary>
        private void OnCityZipRefRecLookupValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Treats a country code of 1 as the US case and gates the "other city" combo branches
            // on it.
            var isUS_Ref = (Tables[TableStringDeclarations.PR_ADDRESSREF].SafeConvert<int>(ColumnStringDeclarations.COUNTRY)) == 1;
            var isUS_Rec = (Tables[TableStringDeclarations.PR_ADDRESSREC].SafeConvert<int>(ColumnStringDeclarations.COUNTRY)) == 1;
            var ismcdVisible = model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_REFREC).GetValue<bool>(ColumnStringDeclarations.ISMCDVISIBLE);

            // Branches are tested in order and only the first match runs. The property names are
            // compared as exact, case-sensitive strings.
            if (Tables[TableStringDeclarations.PR_MAIN].GetDecimal(ColumnStringDeclarations.REF_TYPE) == 0 && e.PropertyName.Equals("CityZipRefLookupValue"))
            {
                Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = true;

                // A cleared selection stores an empty city rather than null.
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREF).SetValue(ColumnStringDeclarations.CITY, (model.CityZipRefLookupValue != null) ? model.CityZipRefLookupValue.Value.ToSafeString() : String.Empty);

                Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = false;
                // The model fills state, county, zip and city from the zip popup selection, using
                // the FIPS and county tables.
                model.SetStateCountyZipCityBasedOnZipPopupSelectionRefOther(LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS, model.CityZipRefLookupValue, Tables, Lookups, tb_Fips, allCounty);
                // The two rows are saved on separate threads with no ordering between them.
                new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_MAIN);
                if (ismcdVisible)
                {
                    FillMCDLookup(Convert.ToString(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE]), Tables[TableStringDeclarations.PR_MAIN].GetDecimal(ColumnStringDeclarations.REF_COUNTY));
                }
                // After a zip-popup choice the other-city input is hidden. The combo branch below
                // sets the same flag to true.
                model.IsReferringOtherCityVisible = false;
            }
            else if (Tables[TableStringDeclarations.PR_MAIN].GetDecimal(ColumnStringDeclarations.REC_TYPE) == 0 && e.PropertyName.Equals("CityZipReceivingLookupValue"))
            {
                Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = true;
                // The receiving side follows the referring steps but saves only PR_ADDRESSREC.
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREC).SetValue(ColumnStringDeclarations.CITY, (model.CityZipReceivingLookupValue != null) ? model.CityZipReceivingLookupValue.Value.ToSafeString() : String.Empty);
                Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = false;
                model.SetStateCountyZipCityBasedOnZipPopupSelectionRecOther(LookupStringDeclarations.ALLMULTICITYFROMTB_FIPSREC, model.CityZipReceivingLookupValue, Tables, Lookups, tb_Fips, allCounty);
                model.IsReceivingOtherCityVisible = false;
                new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREC);
            }
            else if (model.IsEMSReferringVisible && e.PropertyName.Equals("ReferringEmsCityValue"))
            {
                // Fills state, county and zip for the EMS referring side from the chosen city.
                SetStateCountyZipBasedOnCityRefEMS("CITYWITHCOUNTY", model.ReferringEmsCityValue, true);
                // Only the EMS referring branch refreshes MCD. The EMS receiving branch does not.
                if (ismcdVisible)
                {
                    FillMCDLookup(Convert.ToString(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE]), Tables[TableStringDeclarations.PR_MAIN].GetDecimal(ColumnStringDeclarations.REF_COUNTY));
                }
            }
            else if (model.IsEMSReceivingVisible && e.PropertyName.Equals("ReceivingEmsCityValue"))
            {
                // The receiving EMS counterpart, with no MCD refresh.
                SetStateCountyZipBasedOnCityRecEMS("CITYWITHCOUNTY", model.ReceivingEmsCityValue, true);
            }
            else if ((Tables[TableStringDeclarations.PR_MAIN].GetDecimal(ColumnStringDeclarations.REF_TYPE) == 0 || Tables[TableStringDeclarations.PR_MAIN].GetDecimal(ColumnStringDeclarations.REF_TYPE) == 1) && e.PropertyName.Equals("RefOtherCityComboValue") && model.RefOtherCityComboValue != null && isUS_Ref)
            {
                // Reached only for REF_TYPE 0 or 1, a non-null combo value and a US referring
                // country.
                Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = true;
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREF).SetValue(ColumnStringDeclarations.CITY, (model.RefOtherCityComboValue != null) ? model.RefOtherCityComboValue.Value.ToSafeString() : String.Empty);
                Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = false;
                // Unlike the zip popup path, this uses the city table to fill state, county and
                // zip.
                model.SetStateCountyZipCityBasedOnCityPopupSelectionRefOther(model.RefOtherCityComboValue, Tables, Lookups, allTB_PrCity, tb_Fips, allCounty);
                new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_MAIN);
                // Keeps the other-city input shown after a choice is made from the city combo.
                model.IsReferringOtherCityVisible = true;
            }
            else if ((Tables[TableStringDeclarations.PR_MAIN].GetDecimal(ColumnStringDeclarations.REC_TYPE) == 0 || Tables[TableStringDeclarations.PR_MAIN].GetDecimal(ColumnStringDeclarations.REC_TYPE) == 1) && e.PropertyName.Equals("RecOtherCityComboValue") && model.RecOtherCityComboValue != null && isUS_Rec)
            {

                // Mirror of the referring combo branch, for REC_TYPE 0 or 1 and a US receiving
                // country.
                Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = true;
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREC).SetValue(ColumnStringDeclarations.CITY, (model.RecOtherCityComboValue != null) ? model.RecOtherCityComboValue.Value.ToSafeString() : String.Empty);
                Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = false;
                // Fills receiving state, county, zip and city from the chosen city, using the
                // city, FIPS and county tables.
                model.SetStateCountyZipCityBasedOnCityPopupSelectionRecOther(model.RecOtherCityComboValue, Tables, Lookups, allTB_PrCity, tb_Fips, allCounty);
                // Sets the flag before the rows are saved, whereas the referring branch sets it
                // after.
                model.IsReceivingOtherCityVisible = true;
                new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREC);
                new Thread(new ParameterizedThreadStart(SaveTableRowThread)).Start(TableStringDeclarations.PR_MAIN);
            }
        }
        #endregion

        #region Populate Hospital and EMS Referring - Receiving Details
        /// <summary>
        /// Method to handle event when value get changed from  the Main data entry grid
        /// </summary>
        /// <param name="e">Event arguments which holds information about event and data</param>
        private void OnPrMainRefRecChanged(PropertyChangedEventArgs e)
        {
            // Hospital branches are tested before EMS branches, so if both sections are visible
            // only the hospital update runs.
            if (e.PropertyName.ToUpper() == ColumnStringDeclarations.REF_ID && this.model.IsHospitalReferringVisible == true)
            {
                // Refreshes the referring hospital details for the new REF_ID before deciding
                // whether its name dropdown is shown.
                UpdateHospitalDetails(TableStringDeclarations.HOSPITALREFERRING, ColumnStringDeclarations.REF_ID);
                // Visibility is recomputed only while the dropdown is hidden. It is true when
                // REF_ID is 0 or a lookup entry with a non-empty display has that value. For
                // example, REF_ID 15 with no entry of value 15 keeps it hidden.
                if (!Convert.ToBoolean(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ISHOSPITALREFNAMEDROPDOWNVISIBLE]))
                {
                    var visibility = (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ID].GetDecimal() == 0) ||
                        (Lookups[LookupStringDeclarations.HOSPITALSREFERRING].Cast<LookupValue>().Where((l) => !string.IsNullOrEmpty(l.Display) && (l.Value.GetDecimal() == Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ID].GetDecimal())).Count() > 0);
                    model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.ISHOSPITALREFNAMEDROPDOWNVISIBLE, visibility);
                }
            }
            else if (e.PropertyName.ToUpper() == ColumnStringDeclarations.REC_ID && this.model.IsHospitalReceivingVisible == true)
            {
                // Refreshes the receiving hospital details for the new REC_ID, then applies the
                // same rule to the receiving dropdown.
                UpdateHospitalDetails(TableStringDeclarations.HOSPITALRECEIVING, ColumnStringDeclarations.REC_ID);
                if (!Convert.ToBoolean(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ISHOSPITALRECNAMEDROPDOWNVISIBLE]))
                {
                    var visibility = (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].GetDecimal() == 0) ||
                        (Lookups[LookupStringDeclarations.HOSPITALSRECEIVING].Cast<LookupValue>().Where((l) => !string.IsNullOrEmpty(l.Display) && (l.Value.GetDecimal() == Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].GetDecimal())).Count() > 0);
                    model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.ISHOSPITALRECNAMEDROPDOWNVISIBLE, visibility);
                }
            }
            else if (e.PropertyName.ToUpper() == ColumnStringDeclarations.REF_ID && this.model.IsEMSReferringVisible == true)
            {
                // Rewrites referring state, county and zip from the chosen EMS agency before the
                // dropdown check.
                UpdateEMSDetails();
                if (!Convert.ToBoolean(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ISEMSREFNAMEDROPDOWNVISIBLE]))
                {
                    var visibility = (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ID].GetDecimal() == 0) ||
                        (Lookups[LookupStringDeclarations.EMSNAMEREF].Cast<LookupValue>().Where((l) => !string.IsNullOrEmpty(l.Display) && (l.Value.GetDecimal() == Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ID].GetDecimal())).Count() > 0);
                    model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.ISEMSREFNAMEDROPDOWNVISIBLE, visibility);
                }
                // The referring census tract is cleared whenever the EMS referring ID changes.
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREF).SetValue("CENSUS_TRACT", (string)null);
            }
            else if (e.PropertyName.ToUpper() == ColumnStringDeclarations.REC_ID && this.model.IsEMSReceivingVisible == true)
            {
                // Refreshes the receiving EMS details for the new REC_ID before the dropdown
                // check.
                UpdateReceivingEMSDetails();
                if (!Convert.ToBoolean(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ISEMSRECNAMEDROPDOWNVISIBLE]))
                {
                    bool visibility;
                    // Same rule as the other branches, written as if/else: ID 0 shows the
                    // dropdown, and any other ID needs a displayed lookup entry.
                    if (!(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].GetDecimal() == 0))
                        visibility = (Lookups[LookupStringDeclarations.EMSNAMEREC].Cast<LookupValue>().Where((l) => !string.IsNullOrEmpty(l.Display) && (l.Value.GetDecimal() == Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].GetDecimal())).Count() > 0);
                    else
                        visibility = true;
                    model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.ISEMSRECNAMEDROPDOWNVISIBLE, visibility);
                }
            }
        }
        #endregion
    }
}
