/*
 * Reacts to edits of the receiving-address row and keeps its dependent fields, lookups and
 * location data in step, then saves rows on background threads. OnPR_ADDRESSRECChanged dispatches
 * on the changed property name. Picking a stored address copies its fields in, and a state or zip
 * change derives county, city and zip from the FIPS and county tables. Most branches then start
 * SaveTableRowThread with the table name. Derived writes are wrapped in IsStopRaiseChange
 * true/false pairs, or the handler is detached and reattached, so they do not re-enter the change
 * handlers. The helpers share the controller's Tables, Lookups, model, tb_Fips and allCounty, and
 * also handle census-tract requests, hospital details, the MCD lookup and GPS values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using meldaRel;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;
using System.Data;
using System.Threading.Tasks;
using telviRo.Framework.Dynamic.Models;
using System.Threading;
using telviRo.Application.Services;
using System.Text.RegularExpressions;

namespace telviRo.Application.Controllers
{
    public partial class ReferringReceivingController : Controller
    {
        #region methods

        /// <summary>
        /// Handles every property change on the receiving-address row. The switch updates dependent
        /// fields and usually starts a save. After it, a highlight task is queued for every
        /// property name, including ones the switch ignores. Only NAME and COMMON_ID changes are
        /// also sent on to the signatures controller.
        /// </summary>
        private void OnPR_ADDRESSRECChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "COMMON_ID":
                    // Both handlers are detached here so that copying a whole stored address does
                    // not fire this handler, or OnPRMAINChanged, once per column. They are
                    // reattached at the end of this case.
                    RemoveWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);
                    RemoveWeakEventListener(Tables[TableStringDeclarations.PR_ADDRESSREC], OnPR_ADDRESSRECChanged);
                    // The selected address id is read from the OTHERLOCATIONRECVALUE lookup
                    // property, not from the COMMON_ID column itself, and is converted to decimal
                    // for the ID comparison below.
                    var commom_id = model.Tables[TableStringDeclarations.PR_ADDRESSREC].GetValue<LookupValue>(PropertyStringDeclarations.OTHERLOCATIONRECVALUE).Value.GetDecimal();
                    // A null result means no stored address has that id, and the row is cleared in
                    // the else branch.
                    var dr = tb_praddress.Select().FirstOrDefault(r => r[ColumnStringDeclarations.ID].GetDecimal() == commom_id);
                    if (dr != null)
                    {
                        // Notifications are suppressed while the stored address is copied in, so
                        // the NAME, ADDR1, CITY and other writes do not raise their own change
                        // events one by one.
                        Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = true;
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.NAME] = dr[ColumnStringDeclarations.NAME].ToSafeString();
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ADDR1] = dr[ColumnStringDeclarations.ADDR1].ToSafeString();
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ADDR2] = dr[ColumnStringDeclarations.ADDR2].ToSafeString();
                        // The county flag on PR_MAIN is set from the row's current COUNTRY, not
                        // from the stored address. It is true only for code 1, the same code that
                        // IsValidZipCode checks against the five-digit pattern.
                        if (Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY].SafeConvert<int>() == 1)
                        {
                            model.Tables[TableStringDeclarations.PR_MAIN].SetValue(ColumnStringDeclarations.ISRECCOUNTYENABLE, true);
                        }
                        else
                        {
                            model.Tables[TableStringDeclarations.PR_MAIN].SetValue(ColumnStringDeclarations.ISRECCOUNTYENABLE, false);
                        }
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.CITY] = dr[ColumnStringDeclarations.CITY].ToSafeString();

                        // Finds the state lookup entry whose Value equals the stored STATE. If
                        // none matches, null is written, which leaves the state selection empty.
                        var stateLookup = Lookups[LookupStringDeclarations.RECALLSTATE].Cast<LookupValue>().FirstOrDefault(l =>
                        {
                            return l.Value != null && l.Value.Equals(dr[ColumnStringDeclarations.STATE]);
                        });
                        model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue(PropertyStringDeclarations.STATEOTHERVALUE, stateLookup);
                        // The county lookup must be refilled for the row's STATE before it is
                        // searched. Otherwise the search below would run against the counties of
                        // the previous state.
                        FillCountyLookupFromState(Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.STATE], LookupStringDeclarations.COUNTYWITHSTATEOTHERREC, TableStringDeclarations.PR_ADDRESSREC);
                        var countyLookup = Lookups[LookupStringDeclarations.COUNTYWITHSTATEOTHERREC].Cast<LookupValue>().FirstOrDefault(l =>
                        {
                            return l.Value != null && l.Value.Equals(dr[ColumnStringDeclarations.COUNTY]);
                        });
                        model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue(PropertyStringDeclarations.REC_COUNTYOTHERVALUE, countyLookup);
                        // The zip is stored in its five-character form, but the city lookup is
                        // filled from the raw stored text.
                        model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue(ColumnStringDeclarations.ZIP, dr[ColumnStringDeclarations.ZIP].ToFiveCharZip());
                        FillLookupZip(dr[ColumnStringDeclarations.ZIP].ToSafeString(), LookupStringDeclarations.ALLMULTICITYFROMTB_FIPSREC);
                        // The city combo stays visible only when the stored city is found among
                        // the county's cities.
                        model.IsReceivingOtherCityVisible = model.SetRecCityComboSelectedItemIfExist(Lookups["CITYWITHCOUNTYOTHERREC"]);
                        // Notifications come back on before CENSUS_TRACT is cleared, so the
                        // cleared tract is reported as a normal change.
                        Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = false;
                        model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue("CENSUS_TRACT", null);
                    }
                    else
                    {
                        // With no matching stored address, every address column is nulled. This
                        // handler is detached at this point, so these writes do not re-enter it.
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.NAME] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ADDR1] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ADDR2] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.STATE] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTY] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.CITY] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ZIP] = null;
                    }
                    // dr can be null here, when no stored address matched. It is passed with isRef
                    // false, which marks it as the receiving side.
                    GetGps(dr, false);
                    // Raises a change for every view-model property so bound controls refresh
                    // after the notification-free writes above.
                    model.Tables[TableStringDeclarations.PR_ADDRESSREC].Properties.ForEach(p => { p.Model.RaisePropertyChangedEvent(p.Name); });
                    // SaveTableRowThread gets the table name as its thread start argument. The
                    // thread is not joined, so saves from successive changes can run at the same
                    // time.
                    new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREC);
                    AddWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);
                    AddWeakEventListener(Tables[TableStringDeclarations.PR_ADDRESSREC], OnPR_ADDRESSRECChanged);
                    break;
                case Constants.ColumnStringDeclarations.STATE:
                    // Refills the county choices for the new state before any county is picked
                    // from them.
                    FillCountyLookupFromState(Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.STATE], LookupStringDeclarations.COUNTYWITHSTATEOTHERREC, TableStringDeclarations.PR_ADDRESSREC);
                    // Looks for a FIPS row whose NAME equals the current CITY and whose STATE_ABBR
                    // equals the new STATE, ignoring case. When CITY is null the predicate is
                    // false for every row, so drstate is null and only the save runs.
                    var drstate = tb_Fips.Select().Where(r => Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.CITY] != null && r[ColumnStringDeclarations.NAME].ToSafeString().Equals(Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.CITY].ToSafeString(), StringComparison.InvariantCultureIgnoreCase) && r[ColumnStringDeclarations.STATE_ABBR].ToSafeString().Equals(Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.STATE].ToSafeString(), StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                    if (drstate != null && model.IsOtherReceivingVisible)
                    {
                        Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = true;
                        // The county row is matched on STATE and on the FIPS county code of the
                        // found city. If no county row matches, the county selection is left
                        // unchanged.
                        var drCounty = allCounty.Select().Where(r => r[ColumnStringDeclarations.STATE].Compare(Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.STATE]) && r[ColumnStringDeclarations.FIPS_CO].Compare(drstate[ColumnStringDeclarations.FIPS_CO])).FirstOrDefault();
                        if (drCounty != null)
                        {
                            var cityCountyLookup = Lookups[LookupStringDeclarations.COUNTYWITHSTATEOTHERREC].Cast<LookupValue>().FirstOrDefault(l =>
                            {
                                return l.Value != null && l.Value.Equals(drCounty[ColumnStringDeclarations.ID]);
                            });
                            model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue(PropertyStringDeclarations.REC_COUNTYOTHERVALUE, cityCountyLookup);
                        }
                        // The FIPS ZIP_CODE goes through GetDecimal before ToFiveCharZip, so the
                        // zip is formatted from its numeric value rather than its stored text.
                        model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue(ColumnStringDeclarations.ZIP, ((Object)drstate[ColumnStringDeclarations.ZIP_CODE].GetDecimal()).ToFiveCharZip());
                        Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = false;
                    }
                    new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREC);
                    break;
                case Constants.ColumnStringDeclarations.COUNTY:
                    new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREC);
                    break;
                case Constants.ColumnStringDeclarations.COUNTRY:
                    // An empty COUNTRY is filled with the SERVICES row's COUNTRY, or with 1 when
                    // that is empty too. For example, if both are empty, COUNTRY becomes 1.
                    if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY].ToSafeString()))
                    {
                        // The default is written with notifications off so it does not re-enter
                        // this case. REC_COUNTRYOTHERVALUE is then raised by hand so the bound
                        // country control shows it.
                        Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = true;
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY] = string.IsNullOrEmpty(Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.COUNTRY].ToSafeString()) ? 1 : Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.COUNTRY];
                        Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = false;
                        model.Tables[TableStringDeclarations.PR_ADDRESSREC].RaisePropertyChangedEvent(PropertyStringDeclarations.REC_COUNTRYOTHERVALUE);
                    }
                    new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREC);
                    EnableDisableCountyZipState(false, false);
                    break;
                case Constants.ColumnStringDeclarations.ZIP:
                    // Country codes other than those handled in IsValidZipCode accept any zip
                    // text.
                    var COUNTRY = Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY].SafeConvert<int>();
                    var zipCode = Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ZIP].ToSafeString();
                    // Clearing the zip ends here without a save. This branch also absorbs the
                    // change raised when an invalid zip is nulled below.
                    if (string.IsNullOrWhiteSpace(zipCode))
                    {
                        break;
                    }
                    if (!IsValidZipCode(zipCode, COUNTRY))
                    {
                        messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.InvalidZip, CustomDialogIcon.Information);
                        // This write is not suppressed, so it raises ZIP again. That second pass
                        // sees an empty value and stops at the whitespace check above.
                        Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ZIP] = null;
                        break;
                    }
                    Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                    // The validated zip text is copied into REF_ZIP on the receiving row.
                    Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.REF_ZIP] = Convert.ToString(zipCode);
                    Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;

                    // City, county and state are derived from the zip only for country "1". Other
                    // countries keep whatever was entered.
                    if (Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY].ToSafeString() == "1")
                    {
                        PopulateZIPToCountyCityStateInRec(TableStringDeclarations.PR_ADDRESSREC, ColumnStringDeclarations.ZIP, "");
                    }
                    new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREC);
                    break;
                case Constants.ColumnStringDeclarations.CITY:
                    if (Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY].ToSafeString() == "1")
                    {
                        // This call already starts saves for PR_ADDRESSREC and PR_MAIN, so a CITY
                        // change for country "1" starts two saves of the receiving row.
                        SetStateCountyZipBasedOnCityInRec("CITYWITHCOUNTYOTHERREC", null, true);
                    }
                    new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREC);
                    break;
                case Constants.ColumnStringDeclarations.NAME:
                case Constants.ColumnStringDeclarations.ADDR1:
                case Constants.ColumnStringDeclarations.ADDR2:
                    new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREC);
                    break;
                case LookupStringDeclarations.CENSUS_TRACT:
                    new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREC);
                    break;
            }
            // Runs on a thread-pool task so highlighting does not hold up the UI thread. It does
            // nothing when chartModel is null or the change is not one it highlights.
            Task.Factory.StartNew(() =>
            {
                if (chartModel != null && chartModel.CanInvokeHighlight(sender, e, properties))
                    chartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_ADDRESSREC]);
            });
            // Sends both rows only for NAME or COMMON_ID, compared ignoring case, because these
            // are the values the signatures controller receives.
            if (e.PropertyName.Equal(ColumnStringDeclarations.NAME, StringComparison.InvariantCultureIgnoreCase) || e.PropertyName.Equal(ColumnStringDeclarations.COMMON_ID, StringComparison.InvariantCultureIgnoreCase))
            {
                messenger.Send<Dictionary<string, TableRow>, CrewAndVisitingFacilitySignaturesController>(new Dictionary<string, TableRow>() {
                    {TableStringDeclarations.PR_MAIN, Tables[TableStringDeclarations.PR_MAIN]},
                    {TableStringDeclarations.PR_ADDRESSREC, Tables[TableStringDeclarations.PR_ADDRESSREC]}
                });
            }
        }

        /// <summary>
        /// Code 1 requires five digits with an optional dash and four digits, so "12345" and
        /// "12345-6789" pass and "1234" fails. Code 37 requires letter, digit, letter, space,
        /// digit, letter, digit, with the first letter from a fixed set, so "K1A 0B1" passes and
        /// "K1A0B1" fails. Any other code leaves the pattern empty, and an empty pattern matches
        /// every string.
        /// </summary>
        private static bool IsValidZipCode(string value, int type)
        {
            string regex = string.Empty;
            switch (type)
            {
                case 1:
                    regex = @"^\d{5}(\-\d{4})?$";
                    break;
                case 37:
                    regex = @"^[ABCEGHJKLMNPRSTVXYabceghjklmnprstvxy]\d[A-Za-z] \d[A-Za-z]\d$";
                    break;

            }
            return Regex.IsMatch(value, regex);
        }
        /// <summary>
        /// based on address get the census tracts
        /// </summary>
        private void GetCensusTractRef(ReferringReceivingViewModel model)
        {
            // Inside this method, this.model is the controller's field; the parameter of the same
            // name is a separate value.
            string censusTracts = null;
            try
            {
                string addr1 = Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.ADDR1].ToSafeString();
                string addr2 = Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.ADDR2].ToSafeString();
                string city = Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.CITY].ToSafeString();
                string state = Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE].ToSafeString();
                string zip = Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.ZIP].ToSafeString();

                // Sends the referring address parts to the census-tract service and stores its
                // answer in CENSUS_TRACT on the referring row.
                censusTracts = Communications.GetCensusTract(addr1, addr2, city, state, zip);

                this.model.Tables[TableStringDeclarations.PR_ADDRESSREF].SetValue(LookupStringDeclarations.CENSUS_TRACT, censusTracts);
            }
            catch (Exception ex)
            {
                // Any failure restores the default cursor, shows the exception message, and clears
                // the tract so no stale value remains.
                Cursor.Current = Cursors.Default;
                messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);
                this.model.Tables[TableStringDeclarations.PR_ADDRESSREF].SetValue(LookupStringDeclarations.CENSUS_TRACT, null);
            }
        }
        /// <summary>
        /// based on address get the census tracts
        /// </summary>
        private void GetCensusTractRec(ReferringReceivingViewModel model)
        {
            // Mirrors the referring version, but reads the address from the receiving row and
            // writes the tract back to it.
            string censusTracts = null;
            try
            {
                string addr1 = Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ADDR1].ToSafeString();
                string addr2 = Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ADDR2].ToSafeString();
                string city = Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.CITY].ToSafeString();
                string state = Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.STATE].ToSafeString();
                string zip = Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ZIP].ToSafeString();

                censusTracts = Communications.GetCensusTract(addr1, addr2, city, state, zip);

                this.model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue(LookupStringDeclarations.CENSUS_TRACT, censusTracts);
            }
            catch (Exception ex)
            {
                // On failure the cursor is restored, the exception message is shown, and the
                // receiving tract is cleared.
                Cursor.Current = Cursors.Default;
                messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);
                this.model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue(LookupStringDeclarations.CENSUS_TRACT, null);
            }
        }
        /// <summary>
        /// Fills the city choices for the current zip and, when only one FIPS range contains it,
        /// sets city, county and state directly. Receiving-row notifications are off for the whole
        /// run, whatever table is passed. cityLookupName is not read.
        /// </summary>
        private void PopulateZIPToCountyCityStateInRec(string table, string zipColumn, string cityLookupName)
        {
            Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = true;
            // Only the part before the first dash is used, so "12345-6789" becomes "12345", and
            // then the number 12345.
            string[] zip = Tables[table][zipColumn].ToSafeString().Split('-');
            var zipCode = Convert.ToString(zip[0]).ToFiveCharZip().Replace("-", "").Trim().GetDecimal();
            // The city lookup is cleared before searching, so a zip with no match, or a zero
            // value, leaves it empty rather than stale.
            Lookups[LookupStringDeclarations.ALLMULTICITYFROMTB_FIPSREC].Clear();
            if (zipCode != 0)
            {
                var drSelect = tb_Fips.Select().Where(r =>
                {
                    // Each FIPS row covers a zip range. The upper bound is formed by overwriting
                    // the last characters of ZIP_CODE with ZIP_CODE_RANGE. For example, ZIP_CODE
                    // "12300" with range "99" gives "12399", so 12345 matches.
                    var fipsZip = r[ColumnStringDeclarations.ZIP_CODE].ToSafeString().Replace("-", "");
                    var fipsZipMax = fipsZip.Substring(0, fipsZip.Length - r[ColumnStringDeclarations.ZIP_CODE_RANGE].ToSafeString().Length) + r[ColumnStringDeclarations.ZIP_CODE_RANGE].ToSafeString();
                    // When the range is empty or not positive, the row matches only its exact
                    // ZIP_CODE.
                    return zipCode >= fipsZip.GetDecimal() &&
                        zipCode <= (r[ColumnStringDeclarations.ZIP_CODE_RANGE].GetDecimal() > 0 && r[ColumnStringDeclarations.ZIP_CODE_RANGE].ToSafeString().Length > 0 ? fipsZipMax.GetDecimal() : fipsZip.GetDecimal());
                }).ToArray();
                if (drSelect != null && drSelect.Length > 0)
                {
                    // Entries are sorted by NAME and shown as "name, state zip", for example "X,
                    // AB 12300", with the plain name as the value.
                    drSelect.OrderBy(t => t["NAME"]).ForEach(r =>
                    {
                        var cityZip = string.Format("{0}, {1} {2}", r[ColumnStringDeclarations.NAME].ToSafeString(), r[ColumnStringDeclarations.STATE_ABBR].ToSafeString(),
                           r[ColumnStringDeclarations.ZIP_CODE].ToSafeString());
                        Lookups[LookupStringDeclarations.ALLMULTICITYFROMTB_FIPSREC].Add(new LookupValue { Display = cityZip, Value = r[ColumnStringDeclarations.NAME] });
                    });
                    // Exactly one match sets city, county and state straight from that row.
                    // Several matches instead go to IsNeedToChangeCityStateCounty, along with the
                    // row's current state, county and city.
                    if (drSelect.Length == 1)
                    {
                        if (table.Equals(TableStringDeclarations.PR_ADDRESSREC))
                            model.SetCityCountyStatefromRecZipBasedOnfipRow(drSelect[0], Lookups, Tables, tb_Fips, allCounty);
                    }
                    else
                    {
                        model.IsNeedToChangeCityStateCounty(zipCode.ToSafeString(), Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.STATE].ToSafeString(), Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTY].ToSafeString(), Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.CITY].ToSafeString(), tb_Fips, allCounty);
                    }
                }
            }
            Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = false;
        }

        /// <summary>
        /// Delegates the derivation to the view model, then saves both the receiving row and
        /// PR_MAIN, each on its own thread.
        /// </summary>
        private void SetStateCountyZipBasedOnCityInRec(string cityZipLookupName, LookupValue cityZipPopupValue, bool isRaisedFromCity)
        {
            model.SetStateCountyZipBasedOnCityInRec(cityZipLookupName, cityZipPopupValue, isRaisedFromCity, Tables, Lookups, tb_Fips, allCounty);
            new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREC);
            new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_MAIN);
        }

        private void UpdateHospitalDetails(string tableName, string columnName)
        {
            // Detaches OnHOSPITALREFERRINGChanged while the hospital fields are written, then
            // reattaches it after every property has been re-raised.
            using (Tracer tracer = new Tracer("ReferringReceivingController-UpdateHospitalDetails"))
            {
                RemoveWeakEventListener(Tables[tableName], OnHOSPITALREFERRINGChanged);
                string targetstate = string.Empty;
                string target = string.Empty;
                // Returns the chosen hospital's data row, which may be null, and returns through
                // the ref parameters the state and county used for the MCD lookup.
                var DataRow = model.UpdateHospitalDetailsSubMethod(tableName, columnName, Tables, allHospitals, Lookups, ref targetstate, ref target);
                var mcd = model.Tables[TableStringDeclarations.PR_REFREC].GetValue<bool>(ColumnStringDeclarations.ISMCDVISIBLE);
                // Only the referring hospital refreshes the MCD lookup, sets REF_ZIP and saves
                // PR_MAIN. Any other table only updates the receiving GPS values.
                if (tableName == TableStringDeclarations.HOSPITALREFERRING)
                {
                    if (mcd)
                        FillMCDLookup(targetstate, target.GetDecimal());
                    GetGps(DataRow, true);
                    Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                    // REF_ZIP takes the hospital's five-character zip, or null when no hospital
                    // row was returned. The write is made with PR_MAIN notifications off.
                    if (DataRow != null)
                        Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ZIP] = ((object)DataRow[ColumnStringDeclarations.ZIP].ToSafeString()).ToFiveCharZip();
                    else
                        Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ZIP] = null;
                    new Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_MAIN);
                    Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                }
                else
                {
                    GetGps(DataRow, false);
                }

                model.Tables[tableName].Properties.ForEach(p => { p.Model.RaisePropertyChangedEvent(p.Name); });
                AddWeakEventListener(Tables[tableName], OnHOSPITALREFERRINGChanged);
            }
        }

        private void FillMCDLookup(string state, decimal county)
        {
            // The PR_REFREC handler is detached so that writing LOCATION_CODE back below does not
            // trigger it.
            RemoveWeakEventListener(Tables[TableStringDeclarations.PR_REFREC], OnPR_REFRECChanged);
            // The current LOCATION_CODE is captured before the MCD list is replaced and written
            // back afterward, so the row keeps its selection across the refill.
            object locationmcs = Tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.LOCATION_CODE];
            Lookups[LookupStringDeclarations.MCD].Clear();
            Lookups[LookupStringDeclarations.MCD].AddRange(new ObservableCollection<object>(referringReceivingService.GetLookupForMcd(state, county)));
            Tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.LOCATION_CODE] = locationmcs;
            AddWeakEventListener(Tables[TableStringDeclarations.PR_REFREC], OnPR_REFRECChanged);
        }

        private void GetGps(DataRow drow, bool isRef)
        {
            // Skips GPS when the geocode table or view model is missing. PR_MAIN notifications are
            // off while SetGPS writes, and drow may be null.
            if (tb_GeoCode != null && model != null)
            {
                Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                model.SetGPS(drow, isRef, tb_GeoCode);
                Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
            }

        }
        #endregion
    }
}
