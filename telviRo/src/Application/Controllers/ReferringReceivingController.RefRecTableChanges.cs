/*
 * Keeps the referring and receiving address rows in step with each other and with the lookup
 * tables, and saves the rows as fields change. The property-change handlers switch on the changed
 * column, refill the dependent lookups (counties, cities by ZIP, MCD) and copy matching values
 * from the in-memory data tables. They then start a background save of the affected table row by
 * name. Cascading writes are shielded in two ways: weak listeners are removed and re-added around
 * them, and IsStopRaiseChange suppresses change events while fields are copied. After each
 * handler's work, a separate task asks chartModel whether to highlight the changed property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Data.Repositories;
using telviRo.Application.ViewModels;
using System.ComponentModel;
using telviRo.Application.Services.Interfaces;
using System.Threading.Tasks;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Represents the controller for the referring and receiving form.
    /// </summary>
    public partial class ReferringReceivingController : Controller
    {
        /// <summary>
        /// Loads the Receiving EMS Details .
        /// </summary>
        private void UpdateReceivingEMSDetails()
        {
            // Refills the receiving address from the EMS row whose ID equals PR_MAIN.REC_ID,
            // or clears state, county and ZIP when no row matches or REC_ID is empty.
            using (new Tracer("ReferringReceivingController-UpdateEMSDetails"))
            {
                // Both listeners are removed so that the writes below do not re-enter
                // OnPR_ADDRESSRECChanged or OnPRMAINChanged; they are added back at the end of the
                // Tracer block, in reverse order.
                this.RemoveWeakEventListener(Tables[TableStringDeclarations.PR_ADDRESSREC], this.OnPR_ADDRESSRECChanged);
                this.RemoveWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);

                // An exact match on the ID text. The first row wins. The check below also requires
                // REC_ID, so an empty REC_ID never fills the address.
                DataRow dr = (from r in allEMS.Select()
                              where r[ColumnStringDeclarations.ID].ToSafeString().Equals(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].ToSafeString())
                              select r).FirstOrDefault();

                if ((dr != null) && !string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].ToSafeString()))
                {
                    // Picks the first ALLSTATE entry whose value compares equal to the EMS row's
                    // STATE; if none matches, the property is set to null.
                    this.model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue(PropertyStringDeclarations.STATEOTHERVALUE, (from l in Lookups[LookupStringDeclarations.ALLSTATE].Cast<LookupValue>()
                                                                                                                                   where l.Value.Compare(dr[ColumnStringDeclarations.STATE])
                                                                                                                                   select l).FirstOrDefault());

                    // Counties are filled from the state just set, into COUNTYWITHSTATEOTHERREC,
                    // and the county value is then matched in that same lookup.
                    this.FillCountyLookupFromState(this.Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.STATE], LookupStringDeclarations.COUNTYWITHSTATEOTHERREC, TableStringDeclarations.PR_ADDRESSREC);
                    // This lookup has only just been refilled for the new state, so a county from
                    // another state finds no entry and the property becomes null.
                    this.model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue(PropertyStringDeclarations.REC_COUNTYOTHERVALUE, (from l in Lookups[LookupStringDeclarations.COUNTYWITHSTATEOTHERREC].Cast<LookupValue>()
                                                                                                                                          where l.Value.Compare(dr[ColumnStringDeclarations.COUNTY])
                                                                                                                                          select l).FirstOrDefault());

                    // The EMS ZIP is passed through ToFiveCharZip before it is stored, so the ZIP
                    // column always receives that method's form of the value.
                    this.model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue<String>(ColumnStringDeclarations.ZIP, dr[ColumnStringDeclarations.ZIP].ToFiveCharZip());
                }
                else
                {
                    // With no EMS match, the first entry whose value compares equal to null is
                    // chosen, or null if the lookup has no such entry.
                    this.model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue(PropertyStringDeclarations.STATEOTHERVALUE, (from l in Lookups[LookupStringDeclarations.ALLSTATE].Cast<LookupValue>()
                                                                                                                                   where l.Value.Compare(null)
                                                                                                                                   select l).FirstOrDefault());

                    // The county here is taken from the COUNTYWITHSTATE lookup, not from
                    // COUNTYWITHSTATEOTHERREC as in the matched branch.
                    this.model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue(PropertyStringDeclarations.REC_COUNTYOTHERVALUE, (from l in Lookups[LookupStringDeclarations.COUNTYWITHSTATE].Cast<LookupValue>()
                                                                                                                                          where l.Value.Compare(null)
                                                                                                                                          select l).FirstOrDefault());

                    this.model.Tables[TableStringDeclarations.PR_ADDRESSREC].SetValue<String>(ColumnStringDeclarations.ZIP, null);
                }

                // Runs in both branches, so after clearing, the city lookup is refilled from an
                // empty ZIP string.
                this.FillLookupZip(Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ZIP].ToSafeString(), LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS);
                // The MCD lookup is refilled only while ISMCDVISIBLE on PR_REFREC is true; the
                // county is passed as a decimal read from REC_COUNTYOTHERVALUE.
                if (model.Tables[TableStringDeclarations.PR_REFREC].GetValue<Boolean>(ColumnStringDeclarations.ISMCDVISIBLE))
                    this.FillMCDLookup(Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.STATE].ToSafeString(), Tables[TableStringDeclarations.PR_ADDRESSREC][PropertyStringDeclarations.REC_COUNTYOTHERVALUE].GetDecimal());

                // The row is saved on its own thread, with the table name as the thread parameter.
                // The save starts before the listeners are attached again and runs alongside the
                // rest of this method.
                new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREC);

                this.AddWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);
                this.AddWeakEventListener(Tables[TableStringDeclarations.PR_ADDRESSREC], this.OnPR_ADDRESSRECChanged);
            }
        }

        /// <summary>
        /// Every property change on PR_REFREC triggers a background save of that row, whichever
        /// column changed.
        /// </summary>
        private void OnPR_REFRECChanged(object sender, PropertyChangedEventArgs e)
        {
            new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_REFREC);
            Task.Factory.StartNew(() =>
            {
                // The highlight check runs on a task-pool thread after the save thread has been
                // started; it is skipped when no chart model is set.
                if (chartModel != null && chartModel.CanInvokeHighlight(sender, e, properties))
                    chartModel.OnChangeHighlightProperty.Invoke(properties, Tables[TableStringDeclarations.PR_REFREC]);
            });
        }

        private void OnHOSPITALREFERRINGChanged(object sender, PropertyChangedEventArgs e)
        {
            string strHosp = string.Empty;
            string strTableName = string.Empty;
            if (Tables.ContainsValue((sender as TableRow)))
            {
                strTableName = Tables.Where(t => t.Value == (sender as TableRow)).FirstOrDefault().Key;
                if (strTableName == TableStringDeclarations.HOSPITALREFERRING)
                {
                    strHosp = LookupStringDeclarations.HOSPITALSREFERRING;
                }
                else if (strTableName == TableStringDeclarations.HOSPITALRECEIVING)
                {
                    strHosp = LookupStringDeclarations.HOSPITALSRECEIVING;
                }
            }

        }

        private void OnPR_ADDRESSREFChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyName is upper-cased here but not in the switch below. A lower-case "addr1",
            // for example, sets the flag yet matches no case.
            if ((e.PropertyName.ToUpper() == ColumnStringDeclarations.ADDR1 && !string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.ADDR1].ToSafeString())) || e.PropertyName.ToUpper() == ColumnStringDeclarations.COMMON_ID)
            {
                this.IsChangedLocation = true;
            }

            // Read once before the switch and used by both the STATE and COMMON_ID branches.
            var isMCDVisible = this.model.Tables[TableStringDeclarations.PR_REFREC].GetValue<bool>(ColumnStringDeclarations.ISMCDVISIBLE);
            switch (e.PropertyName)
            {
                case "STATE":
                    // The county lookup is refilled first because the checks below test the
                    // current county against it.
                    FillCountyLookupFromState(this.Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE], LookupStringDeclarations.COUNTYWITHSTATE, TableStringDeclarations.PR_ADDRESSREF);

                    // Finds the FIPS row whose NAME equals the current CITY and whose STATE_ABBR
                    // equals the new STATE, ignoring case. For example, CITY "albany" with STATE
                    // "NY" matches NAME "Albany" with STATE_ABBR "ny". A null CITY matches
                    // nothing.
                    var refZip = tb_Fips.Select().Where(r => Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.CITY] != null && r[ColumnStringDeclarations.NAME].ToSafeString().Equals(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.CITY].ToSafeString(), StringComparison.InvariantCultureIgnoreCase) && r[ColumnStringDeclarations.STATE_ABBR].ToSafeString().Equals(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE].ToSafeString(), StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                    // The county and ZIP are filled from the FIPS row only when such a row exists
                    // and the other-referring section is visible.
                    if (refZip != null && this.model.IsOtherReferringVisible)
                    {
                        // The county row must share both the state and the FIPS_CO code of the
                        // matched FIPS row.
                        var selCounty = allCounty.Select().Where(r => r[ColumnStringDeclarations.STATE].Compare(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE]) && r[ColumnStringDeclarations.FIPS_CO].Compare(refZip[ColumnStringDeclarations.FIPS_CO])).FirstOrDefault();
                        if (selCounty != null)
                        {
                            // The lookup value and the county ID are compared with object Equals,
                            // so an entry only matches when both the boxed type and the value
                            // agree; otherwise null is stored.
                            var lookupValCounty = Lookups[LookupStringDeclarations.COUNTYWITHSTATE].Cast<LookupValue>().Where(l => l.Value != null && l.Value.Equals(selCounty[ColumnStringDeclarations.ID])).FirstOrDefault();
                            this.model.Tables[TableStringDeclarations.PR_MAIN].SetValue("REF_COUNTYOTHERVALUE", lookupValCounty);
                            Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTY] = selCounty[ColumnStringDeclarations.ID];
                        }
                        // REF_ZIP is set from the FIPS ZIP_CODE even when no county row was found.
                        // The code is read as a decimal before it is shortened.
                        this.model.Tables[TableStringDeclarations.PR_MAIN].SetValue<string>("REF_ZIP", refZip[ColumnStringDeclarations.ZIP_CODE].GetDecimal().ToFiveCharZip());
                    }

                    var countyValue = Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTY].ToSafeString();
                    // If a county is set but its text matches no value in the refilled lookup, the
                    // county no longer belongs to the new state. Both the column and
                    // REF_COUNTYOTHERVALUE are then cleared. An empty county is left alone.
                    if (!string.IsNullOrEmpty(countyValue) && (Lookups[LookupStringDeclarations.COUNTYWITHSTATE] as ObservableCollection<object>).Where(o => (o as LookupValue).Value.ToSafeString() == countyValue).Count() == 0)
                    {
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTY] = null;
                        this.model.Tables[TableStringDeclarations.PR_MAIN].SetValue<LookupValue>("REF_COUNTYOTHERVALUE", null);
                    }

                    if (isMCDVisible)
                    {
                        // The MCD lookup is filled from PR_MAIN's REF_COUNTY, not from the address
                        // row's COUNTY column.
                        FillMCDLookup(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE].ToSafeString(), Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY].GetDecimal());

                        var mcdValue = Tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.LOCATION_CODE].ToSafeString();
                        // As with the county, a LOCATION_CODE missing from the refilled MCD lookup
                        // is cleared; an empty code is kept.
                        if (!string.IsNullOrEmpty(mcdValue) && (Lookups[LookupStringDeclarations.MCD] as ObservableCollection<object>).Where(o => (o as LookupValue).Value.ToSafeString() == mcdValue).Count() == 0)
                        {
                            Tables[TableStringDeclarations.PR_REFREC][ColumnStringDeclarations.LOCATION_CODE] = null;
                        }
                    }

                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);

                    // LOCATION_TYPE is read from the stored PR_REFREC row that chartService
                    // fetches by PRID, not from the in-memory table. That stored row is deleted
                    // when the state is not "NY" and the type is "4".
                    if ((Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE].ToSafeString() != "NY") && (Convert.ToString(chartService.GetTableRow(TableStringDeclarations.PR_REFREC, new Dictionary<String, Object>() { { ColumnStringDeclarations.PRID, chartDetails.PRID } })[ColumnStringDeclarations.LOCATION_TYPE]).Equal("4", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // The delete condition is built as text: the PRID column name, "  = ",
                        // then the chart's PRID.
                        chartService.DeleteRow(TableStringDeclarations.PR_REFREC, string.Concat(ColumnStringDeclarations.PRID, "  = ", chartDetails.PRID));
                    }
                    break;
                case "COMMON_ID":
                    // Both listeners are detached and PR_MAIN stops raising changes, so the many
                    // writes below do not re-enter this handler or OnPRMAINChanged.
                    RemoveWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);
                    RemoveWeakEventListener(Tables[TableStringDeclarations.PR_ADDRESSREF], OnPR_ADDRESSREFChanged);
                    Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;

                    // When OTHERLOCATIONREFVALUE holds no LookupValue, a null value is converted,
                    // so no address row matches and the fields are cleared.
                    LookupValue otherLocationRef = model.Tables[TableStringDeclarations.PR_ADDRESSREF].GetValue<LookupValue>(PropertyStringDeclarations.OTHERLOCATIONREFVALUE);
                    // The selected location's value is turned into a decimal so it can be matched
                    // against address IDs by number rather than by boxed type.
                    decimal commom_id = (otherLocationRef != null ? otherLocationRef.Value : null).GetDecimal();
                    DataRow dr = tb_praddress.Select().Where(r => r[ColumnStringDeclarations.ID].GetDecimal() == commom_id).FirstOrDefault();
                    if (dr != null)
                    {
                        // REF_IDOTHERVALUE becomes the OTHERREFERRINGNAME entry whose value equals
                        // the row's REFCOMMON_ID as a decimal, or null if none.
                        model.Tables[TableStringDeclarations.PR_MAIN].SetValue("REF_IDOTHERVALUE", (from l in Lookups[LookupStringDeclarations.OTHERREFERRINGNAME].Cast<LookupValue>() where l.Value.Equals(dr["REFCOMMON_ID"].GetDecimal()) select l).FirstOrDefault());

                        // PR_ADDRESSREF also stops raising changes while the stored address is
                        // copied field by field.
                        Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = true;

                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.NAME] = dr[ColumnStringDeclarations.NAME].ToSafeString();
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.ADDR1] = dr[ColumnStringDeclarations.ADDR1].ToSafeString();
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.ADDR2] = dr[ColumnStringDeclarations.ADDR2].ToSafeString();
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.ZIP] = dr[ColumnStringDeclarations.ZIP].ToFiveCharZip();
                        // The state must be set before FillCountyLookupFromState, and that lookup
                        // must be filled before the county is matched.
                        var selState = (from l in Lookups[LookupStringDeclarations.ALLSTATE].Cast<LookupValue>() where l.Value != null && l.Value.Equals(dr[ColumnStringDeclarations.STATE]) select l).FirstOrDefault();
                        model.Tables[TableStringDeclarations.PR_ADDRESSREF].SetValue("STATEOTHERVALUE", selState);
                        this.FillCountyLookupFromState(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE], LookupStringDeclarations.COUNTYWITHSTATE, TableStringDeclarations.PR_ADDRESSREF);

                        Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                        var selCounty = (from l in Lookups[LookupStringDeclarations.COUNTYWITHSTATE].Cast<LookupValue>() where l.Value != null && l.Value.Equals(dr[ColumnStringDeclarations.COUNTY]) select l).FirstOrDefault();
                        model.Tables[TableStringDeclarations.PR_MAIN].SetValue("REF_COUNTYOTHERVALUE", selCounty);
                        // The raw county ID is written after REF_COUNTYOTHERVALUE, so the column
                        // holds the stored value even when no lookup entry matched.
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTY] = dr[ColumnStringDeclarations.COUNTY];
                        model.Tables[TableStringDeclarations.PR_MAIN].SetValue("REF_ZIP", dr[ColumnStringDeclarations.ZIP].ToFiveCharZip());
                        // Cities are loaded for the stored ZIP before CITY is set. The city
                        // combo's selection is then tried against CITYWITHCOUNTY, and the result
                        // sets whether the other-city field is visible.
                        this.FillLookupZip(dr[ColumnStringDeclarations.ZIP].ToSafeString(), LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS);
                        model.Tables[TableStringDeclarations.PR_ADDRESSREF].SetValue("CITY", dr[ColumnStringDeclarations.CITY].ToSafeString());
                        model.IsReferringOtherCityVisible = model.SetRefCityComboSelectedItemIfExist(Lookups["CITYWITHCOUNTY"]);
                        Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                        Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = false;
                        // Raising is enabled again before CENSUS_TRACT is cleared, but this
                        // handler is still detached, so it does not run for that change.
                        model.Tables[TableStringDeclarations.PR_ADDRESSREF].SetValue<string>("CENSUS_TRACT", null);

                    }
                    else
                    {
                        // With no matching address, the referring name, address, state, county,
                        // city, ID and ZIP are cleared in both tables. In this branch
                        // PR_ADDRESSREF still raises change events.
                        model.Tables[TableStringDeclarations.PR_MAIN].SetValue<LookupValue>("REF_IDOTHERVALUE", null);
                        Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ID] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.NAME] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.ADDR1] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.ADDR2] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE] = null;
                        Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTY] = null;
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.CITY] = null;
                        Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ZIP] = null;
                    }

                    // Called in both branches with the matched row, or with null when nothing
                    // matched.
                    GetGps(dr, true);

                    Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                    if (isMCDVisible)
                    {
                        FillMCDLookup(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE].ToSafeString(), Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY].GetDecimal());
                    }
                    // Raises a change for every property of the PR_ADDRESSREF model, so bound
                    // views pick up the values that were written silently above; this handler is
                    // still detached, so it does not re-enter.
                    this.model.Tables[TableStringDeclarations.PR_ADDRESSREF].Properties.ForEach(p => { p.Model.RaisePropertyChangedEvent(p.Name); });
                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                    // These PR_MAIN notifications go out while OnPRMAINChanged is still detached,
                    // so they refresh bindings without running that handler.
                    this.model.Tables[TableStringDeclarations.PR_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.REF_ZIP);

                    this.model.Tables[TableStringDeclarations.PR_MAIN].RaisePropertyChangedEvent(PropertyStringDeclarations.REF_COUNTYOTHERVALUE);
                    this.model.Tables[TableStringDeclarations.PR_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.REF_COUNTY);
                    this.model.Tables[TableStringDeclarations.PR_MAIN].RaisePropertyChangedEvent(ColumnStringDeclarations.REF_ID);
                    // PR_MAIN is saved separately from PR_ADDRESSREF, each on its own thread, so
                    // the two saves may finish in either order.
                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_MAIN);
                    // Listeners are attached again only after every write and notification above,
                    // which ends the guarded section.
                    this.AddWeakEventListener(Tables[TableStringDeclarations.PR_ADDRESSREF], OnPR_ADDRESSREFChanged);
                    this.AddWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);
                    break;
                case "CITY":
                    // City-driven filling of state, county and ZIP happens only when COUNTRY is
                    // "1". REF_TYPE "0" uses the other-referring path and "1" the EMS path; any
                    // other type only saves the row.
                    if (Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTRY].ToSafeString() == "1")
                    {
                        if (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE].ToSafeString().Equals("0"))
                        {
                            SetStateCountyZipBasedOnCityRefOther("CITYWITHCOUNTY", null, true);
                        }
                        else if (Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE].ToSafeString().Equals("1"))
                        {
                            SetStateCountyZipBasedOnCityRefEMS("CITYWITHCOUNTY", null, true);
                        }
                    }
                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                    break;
                // Plain text fields need no derived values, so each of these cases only starts a
                // background save of the address row.
                case "NAME":
                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                    break;
                case "ADDR1":
                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                    break;
                case "ADDR2":
                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                    break;

                case "APT_SUITE_ROOM":
                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                    break;

                case "MILE_POST_MAJOR_ROADWAY":
                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                    break;

                case "CROSS_STREET":
                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                    break;

                case "CENSUS_TRACT":
                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                    break;

                case "COUNTRY":
                    // A cleared COUNTRY is refilled at once: it takes the SERVICES row's country,
                    // or 1 when that is empty. For example, an empty SERVICES country gives
                    // COUNTRY 1.
                    if (string.IsNullOrEmpty(this.Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTRY].ToSafeString()))
                    {
                        Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = true;
                        // The default is written with raising suppressed, so this handler does not
                        // run again for its own write. REF_COUNTRYOTHERVALUE is then raised by
                        // hand so the view shows the new country.
                        Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTRY] = string.IsNullOrEmpty(Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.COUNTRY].ToSafeString()) ? 1 : Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.COUNTRY];
                        Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = false;
                        model.Tables[TableStringDeclarations.PR_ADDRESSREF].RaisePropertyChangedEvent("REF_COUNTRYOTHERVALUE");
                    }

                    new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_ADDRESSREF);
                    // Runs after every COUNTRY change, whether or not a default was filled in.
                    EnableDisableCountyZipState(true, false);
                    break;

            }

            // Runs after the switch for every changed property, including names with no case
            // above.
            Task.Factory.StartNew(() =>
            {
                if (chartModel != null && chartModel.CanInvokeHighlight(sender, e, properties))
                    chartModel.OnChangeHighlightProperty.Invoke(properties, Tables[TableStringDeclarations.PR_ADDRESSREF]);
            });
        }
    }
}
