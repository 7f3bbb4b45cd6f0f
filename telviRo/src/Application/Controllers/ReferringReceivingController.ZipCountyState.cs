/*
 * Keeps the referring and receiving address sections in step. The chosen country sets the state
 * list, the labels and the enable flags. A typed ZIP is matched against rows of tb_Fips to build a
 * city list, and a single match goes on to fill city, county and state. A chosen city is handed to
 * the view model to fill the remaining fields. All of this reads and writes shared controller
 * state (the Tables rows, the Lookups collections and model), so the order of writes matters.
 * Three ID-change handlers save a description row and refresh a chart highlight value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.Controllers
{
    public partial class ReferringReceivingController : Controller
    {
        /// <summary>
        /// isRefOtherTable picks the referring side (PR_ADDRESSREF) or the receiving side
        /// (PR_ADDRESSREC). isFormLoad true keeps the values already in the rows. False clears the
        /// address fields that depend on country, because they may not belong to the newly chosen
        /// country.
        /// </summary>
        private void EnableDisableCountyZipState(bool isRefOtherTable, bool isFormLoad)
        {
            // Every branch below assigns this flag. It ends up in PR_MAIN as the county-enabled
            // column for the side being handled.
            bool isCountyEnabled;
            if (isRefOtherTable)
            {
                // COUNTRY is read as an int. Only the values 1 and 37 enable state and zip, and
                // only 1 also enables county.
                if ((Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTRY].SafeConvert<int>() == 1))
                {
                    isCountyEnabled = true;
                    model.ISREFSTATEENABLE = true;
                    model.ISREFZIPENABLE = true;
                    model.REFSTATELABLE = "State";
                    model.REFZIPLABLE = "Zip:";
                    // The state lookup is cleared and then refilled in place rather than replaced,
                    // so anything bound to this collection sees the new items.
                    Lookups[LookupStringDeclarations.ALLSTATE].Clear();
                    Lookups[LookupStringDeclarations.ALLSTATE].AddRange(lookupAllstate);
                }
                else if ((Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTRY].SafeConvert<int>() == 37))
                {
                    isCountyEnabled = false;
                    model.ISREFSTATEENABLE = true;
                    model.ISREFZIPENABLE = true;
                    // The 37 branch keeps state and zip enabled but relabels them Province and
                    // Postal, and loads lookupCanadaAllstate into the same ALLSTATE lookup.
                    model.REFSTATELABLE = "Province";
                    model.REFZIPLABLE = "Postal:";
                    Lookups[LookupStringDeclarations.ALLSTATE].Clear();
                    Lookups[LookupStringDeclarations.ALLSTATE].AddRange(lookupCanadaAllstate);
                }
                else
                {
                    // Any other country disables state, zip and county. The state lookup is left
                    // with whatever items it last held.
                    isCountyEnabled = false;
                    model.ISREFSTATEENABLE = false;
                    model.ISREFZIPENABLE = false;
                    model.REFSTATELABLE = "State";
                    model.REFZIPLABLE = "Zip:";
                }

                // This runs only on a user change, not on form load. Clearing city, state, zip and
                // county here means a country switch drops any address parts left from the earlier
                // choice.
                if (!isFormLoad)
                {
                    model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREF).SetValue("STATEOTHERVALUE", (LookupValue) null);
                    model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREF).SetValue("CITY", (string) null);

                    // On the referring side the zip and the county-other value are stored in
                    // PR_MAIN as REF_ZIP and REF_COUNTYOTHERVALUE. The receiving side keeps them
                    // in its own address row instead.
                    model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue("REF_ZIP", (string) null);
                    model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue("REF_COUNTYOTHERVALUE", (LookupValue) null);
                    Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTY] = null;
                }

                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.ISREFCOUNTYENABLE, isCountyEnabled);
                // The early return stops the receiving-side code below from also running for a
                // referring call.
                return;
            }

            //Receiving

            if ((Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY].SafeConvert<int>() == 1))
            {
                isCountyEnabled = true;
                model.ISRECSTATEENABLE = true;
                model.ISRECZIPENABLE = true;
                model.RECSTATELABLE = "State";
                model.RECZIPLABLE = "Zip:";
                Lookups[LookupStringDeclarations.RECALLSTATE].Clear();
                Lookups[LookupStringDeclarations.RECALLSTATE].AddRange(lookupAllstate);
            }
            else if ((Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY].SafeConvert<int>() == 37))
            {
                isCountyEnabled = false;
                model.ISRECSTATEENABLE = true;
                model.ISRECZIPENABLE = true;
                model.RECSTATELABLE = "Province";
                model.RECZIPLABLE = "Postal:";
                Lookups[LookupStringDeclarations.RECALLSTATE].Clear();
                Lookups[LookupStringDeclarations.RECALLSTATE].AddRange(lookupCanadaAllstate);
            }
            else
            {
                isCountyEnabled = false;
                model.ISRECSTATEENABLE = false;
                model.ISRECZIPENABLE = false;
                model.RECSTATELABLE = "State";
                model.RECZIPLABLE = "Zip:";
            }

            if (!isFormLoad)
            {
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREC).SetValue("STATEOTHERVALUE", (LookupValue) null);
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREC).SetValue("CITY", (string) null);

                // Unlike the referring side, the receiving zip and county-other value live in
                // PR_ADDRESSREC itself.
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREC).SetValue("ZIP", (string) null);
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_ADDRESSREC).SetValue("REC_COUNTYOTHERVALUE", (LookupValue) null);
                Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTY] = null;
            }

            // Both sides write their county flag into PR_MAIN, not into their own address row.
            model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.ISRECCOUNTYENABLE, isCountyEnabled);
        }

        /// <summary>
        /// Only a change to the ID property is handled; other property names fall through the
        /// switch. The new row is saved first, and then the chart highlight is refreshed if a chart
        /// model exists and agrees to highlight.
        /// </summary>
        private void OnPR_RESPONSEMODEChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ID":
                    this.SaveTableRowThread(TableStringDeclarations.PR_RESPONSEMODE_DESCR);
                    if (chartModel != null && chartModel.CanInvokeHighlight(sender, e, properties))
                    {
                        // The Count check makes sure First on the next line has a match. First
                        // would throw if no property name contained the table name.
                        if (properties.Where(p => p.ToUpper().Contains(TableStringDeclarations.PR_RESPONSEMODE_DESCR)).Count() > 0)
                        {
                            string column = properties.First(p => p.ToUpper().Contains(TableStringDeclarations.PR_RESPONSEMODE_DESCR));
                            chartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR]);
                            // HIGHLIGHTVALUE is stored as the string form of the int that the
                            // chart model holds for the first matching property.
                            model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_RESPONSEMODE_DESCR).SetValue("HIGHLIGHTVALUE", chartModel.Properties.GetValue<int>(column).ToString());
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Same flow as the response-mode handler, for the transport-mode description table: save
        /// on ID change, then refresh the highlight when allowed.
        /// </summary>
        private void OnPR_TRANSPORTMODEChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ID":
                    this.SaveTableRowThread(TableStringDeclarations.PR_TRANSPORTMODE_DESCR);
                    if (chartModel != null && chartModel.CanInvokeHighlight(sender, e, properties))
                    {
                        if (properties.Where(p => p.ToUpper().Contains(TableStringDeclarations.PR_TRANSPORTMODE_DESCR)).Count() > 0)
                        {
                            string column = properties.First(p => p.ToUpper().Contains(TableStringDeclarations.PR_TRANSPORTMODE_DESCR));
                            chartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR]);
                            model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_TRANSPORTMODE_DESCR).SetValue("HIGHLIGHTVALUE", chartModel.Properties.GetValue<int>(column).ToString());
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Same flow again, for the destination-basis table.
        /// </summary>
        private void OnPR_DESTINATIONBASISChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ID":
                    this.SaveTableRowThread(TableStringDeclarations.PR_DESTINATION_BASIS);
                    if (chartModel != null && chartModel.CanInvokeHighlight(sender, e, properties))
                    {
                        if (properties.Where(p => p.ToUpper().Contains(TableStringDeclarations.PR_DESTINATION_BASIS)).Count() > 0)
                        {
                            string column = properties.First(p => p.ToUpper().Contains(TableStringDeclarations.PR_DESTINATION_BASIS));
                            chartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_DESTINATION_BASIS]);
                            model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_DESTINATION_BASIS).SetValue("HIGHLIGHTVALUE", chartModel.Properties.GetValue<int>(column).ToString());
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Matches the ZIP in Tables[table][zipColumn] against tb_Fips, lists the matching cities
        /// in ALLMULTICITYFROMTB_FIPS, and fills the address itself when exactly one row matches.
        /// </summary>
        private void PopulateZIPToCountyCityState(string table, string zipColumn, string cityLookupName)
        {
            // The PR_ADDRESSREF and PR_MAIN listeners are detached whatever table is passed, so
            // writes made below do not re-enter their change handlers. There is no early return,
            // so every path reaches the re-attach at the end.
            RemoveWeakEventListener(Tables[TableStringDeclarations.PR_ADDRESSREF], OnPR_ADDRESSREFChanged);
            RemoveWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);

            // Only the part before the first dash is used, so "12345-6789" is matched as 12345.
            string[] zip = Tables[table][zipColumn].ToSafeString().Split('-');

            // zipCode holds the length of the trimmed ZIP, not its value. A length of 0 skips
            // matching and leaves the city lookup cleared.
            int zipCode = zip[0].Replace("-", "").Trim().Length;
            decimal zipValue = zip[0].Replace("-", "").Trim().GetDecimal();
            Lookups[LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS].Clear();
            if (zipCode != 0)
            {
                var dr = tb_Fips.Select().Where(r =>
                    {
                        string zipCodeAll = r[ColumnStringDeclarations.ZIP_CODE].ToSafeString().Replace("-", "");
                        // zipCodeMax is the upper end of the row's range: its last characters are
                        // swapped for ZIP_CODE_RANGE. For example, ZIP_CODE "12300" with range
                        // "99" gives "12399".
                        string zipCodeMax = zipCodeAll.Substring(0, zipCodeAll.Length - r[ColumnStringDeclarations.ZIP_CODE_RANGE].ToSafeString().Length) + r[ColumnStringDeclarations.ZIP_CODE_RANGE].ToSafeString();
                        // A row matches when zipValue is between ZIP_CODE and zipCodeMax. A range
                        // that is empty or not above zero means zipValue must equal ZIP_CODE
                        // exactly. With the example above, 12345 matches and 12400 does not.
                        return (zipValue >= zipCodeAll.GetDecimal() && zipValue <= (r[ColumnStringDeclarations.ZIP_CODE_RANGE].GetDecimal() > decimal.Zero
                            && r[ColumnStringDeclarations.ZIP_CODE_RANGE].ToSafeString().Length > 0 ? zipCodeMax.GetDecimal() : zipCodeAll.GetDecimal()));
                    }).ToArray();
                if (dr != null && dr.Length != 0)
                {
                    // The matches are sorted by NAME. Each one is shown as "NAME, STATE_ABBR zip",
                    // with the zip formatted by ToFiveCharZip, and the city NAME is stored as the
                    // lookup value.
                    dr.OrderBy(t => t["NAME"]).ToArray().ForEach(r =>
                    {
                        string display = string.Format("{0}, {1} {2}", r[ColumnStringDeclarations.NAME].ToSafeString(),
                            r[ColumnStringDeclarations.STATE_ABBR].ToSafeString(), r[ColumnStringDeclarations.ZIP_CODE].GetDecimal().ToFiveCharZip());
                        Lookups[LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS]
                            .Add(new LookupValue()
                            {
                                Display = display,
                                Value = r[ColumnStringDeclarations.NAME]
                            });
                    });

                    // With a single match the city is unambiguous. PR_MAIN with the
                    // other-referring section visible is filled by the view model; otherwise the
                    // EMS referring section is filled if it is visible.
                    if (dr.Length == 1)
                    {
                        if (table.Equals(TableStringDeclarations.PR_MAIN) && model.IsOtherReferringVisible)
                        {
                            model.SetCityCountyStatefromRefOtherZipBasedOnfipRow(dr[0], Lookups, Tables, tb_Fips, allCounty);
                        }
                        else if (model.IsEMSReferringVisible)
                        {
                            // IsStopRaiseChange is held true only for the span of this fill and is
                            // reset right after it.
                            Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = true;
                            // The selected city is the lookup entry whose value equals the matched
                            // row's NAME. The CITYWITHCOUNTY call below then fills state, county
                            // and zip from it.
                            model.ReferringEmsCityValue = Lookups[LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS]
                                .Cast<LookupValue>().Where(l =>
                                    l.Value.ToSafeString().Equals(dr[0][ColumnStringDeclarations.NAME].ToSafeString())).FirstOrDefault();

                            SetStateCountyZipBasedOnCityRefEMS("CITYWITHCOUNTY", null, true);
                            Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = false;
                        }
                    }
                }
            }

            // The listeners are re-attached in the same pair that was removed at the start.
            AddWeakEventListener(Tables[TableStringDeclarations.PR_ADDRESSREF], OnPR_ADDRESSREFChanged);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_MAIN], OnPRMAINChanged);
        }

        /// <summary>
        /// Refills the city list lookupName with the FIPS rows whose ZIP range holds zip (the part
        /// before a dash), without choosing a city.
        /// </summary>
        private void FillLookupZip(string zip, string lookupName)
        {
            // The value before any dash is parsed, so "12345-6789" yields 12345. The list is
            // cleared even when no row matches.
            decimal zipValue = zip.ToSafeString().Split('-')[0].Trim().GetDecimal();
            Lookups[lookupName].Clear();
            tb_Fips.Select().Where(r => ReferringReceivingViewModel.IsZipInFipsRange(zipValue, r)).OrderBy(t => t["NAME"]).ToArray().ForEach(r =>
                {
                    string display = string.Format("{0}, {1} {2}", r[ColumnStringDeclarations.NAME].ToSafeString(),
                        r[ColumnStringDeclarations.STATE_ABBR].ToSafeString(), r[ColumnStringDeclarations.ZIP_CODE].GetDecimal().ToFiveCharZip());
                    Lookups[lookupName].Add(new LookupValue() { Display = display, Value = r[ColumnStringDeclarations.NAME] });
                });
        }
        /// <summary>
        /// The view model fills state, county and zip for the referring-other section. Both rows
        /// are then saved on new threads that are started and not awaited, so this method returns
        /// before the saves finish.
        /// </summary>
        private void SetStateCountyZipBasedOnCityRefOther(string cityCollectionLookup, LookupValue cityZipPopupValue, bool isRaisedFromCity)
        {
            model.SetStateCountyZipBasedOnCityRefOther(cityCollectionLookup, cityZipPopupValue, isRaisedFromCity, Tables, Lookups, tb_Fips, allCounty);
            new System.Threading.Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREF);
            new System.Threading.Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_MAIN);
            // The MCD list is rebuilt only when PR_REFREC marks it visible. It is keyed by the
            // referring STATE and by REF_COUNTY from PR_MAIN, so it must run after the view model
            // has set them.
            if (model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_REFREC).GetValue<bool>(ColumnStringDeclarations.ISMCDVISIBLE))
            {
                FillMCDLookup(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE].ToSafeString(), Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY].GetDecimal());
            }
        }

        /// <summary>
        /// Same sequence as the referring-other method, with the EMS variant of the view-model
        /// fill.
        /// </summary>
        private void SetStateCountyZipBasedOnCityRefEMS(string cityCollectionLookup, LookupValue cityZipPopupValue, bool isRaisedFromCity)
        {
            model.SetStateCountyZipBasedOnCityRefEMS(cityCollectionLookup, cityZipPopupValue, isRaisedFromCity, Tables, Lookups, tb_Fips, allCounty);
            new System.Threading.Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREF);
            new System.Threading.Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_MAIN);
            if (model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_REFREC).GetValue<bool>(ColumnStringDeclarations.ISMCDVISIBLE))
            {
                FillMCDLookup(Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE].ToSafeString(), Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY].GetDecimal());
            }
        }

        /// <summary>
        /// The receiving fill saves PR_ADDRESSREC and PR_MAIN on unawaited threads and has no MCD
        /// step.
        /// </summary>
        private void SetStateCountyZipBasedOnCityRecEMS(string cityCollectionLookup, LookupValue cityZipPopupValue, bool isRaisedFromCity)
        {
            model.SetStateCountyZipBasedOnCityRecEMS(cityCollectionLookup, cityZipPopupValue, isRaisedFromCity, Tables, Lookups, tb_Fips, allCounty);
            new System.Threading.Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_ADDRESSREC);
            new System.Threading.Thread(SaveTableRowThread).Start(TableStringDeclarations.PR_MAIN);
        }

        /// <summary>
        /// This forwards to the view model, passing along the shared tables, lookups, tb_Fips and
        /// allCounty.
        /// </summary>
        private void FillCountyLookupFromState(object state, string lookupValue, string tableName)
        {
            model.FillCountyLookupFromState(state, lookupValue, tableName, Tables, Lookups, tb_Fips, allCounty);
        }
    }
}
