/*
 * Handles the receiving EMS search dialog, the referring and receiving other-city toggles, the
 * section resets and the multi-select lookup properties for the referring/receiving form. Changes
 * go into the PR_MAIN dynamic model, or into the tables named by the reset calls. Each affected
 * table is then saved by starting a new thread on SaveTableRowThread with the table name.
 * Multi-select properties keep their selections in a table column as one delimited string, and
 * they rebuild the LookupValue list from the matching lookup each time the property is read.
 */
namespace telviRo.Application.Controllers {
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic;
    using telviRo.Framework.Dynamic.Models;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading;

    public partial class ReferringReceivingController : Controller {
        /// <summary>
        /// Acts only when the dialog returns true. If the returned emsId is 0, the EMS name
        /// dropdown is shown. Otherwise the name is taken from the allEMS row whose ID matches, or
        /// it is left empty when no row matches.
        /// </summary>
        private void ReceivingEMSSearchCommand(ReferringReceivingViewModel model) {
            EMSSearchController emsSearchController = this.lazyEMSSearchController.Invoke();

            decimal emsId = default(decimal);
            if(emsSearchController.ShowDialog(this.parentWindow, out emsId, this.allEMS).Value) {
                // Change raising on PR_MAIN is turned off while the values below are set. It is
                // turned back on before the save thread starts.
                this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;

                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<bool>(ColumnStringDeclarations.ISEMSRECNAMEDROPDOWNVISIBLE, emsId == 0);
                // The stored EMS lookup value is cleared twice, once in the table and once in the
                // model, so neither keeps the previous selection.
                this.Tables[TableStringDeclarations.PR_MAIN][PropertyStringDeclarations.REC_IDEMSVALUE] = null;
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<LookupValue>(PropertyStringDeclarations.REC_IDEMSVALUE, null);
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<decimal?>(ColumnStringDeclarations.REC_ID, emsId);

                // Select() with no filter returns every row, and the first row whose ID compares
                // equal to emsId is used.
                DataRow selectedEMSRow = this.allEMS.Select().FirstOrDefault(r => r[ColumnStringDeclarations.ID].Compare(emsId));
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<string>(ColumnStringDeclarations.REC_IDEMSNAME, selectedEMSRow != null ? selectedEMSRow[ColumnStringDeclarations.NAME].ToSafeString() : string.Empty);

                this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;

                new Thread(this.SaveTableRowThread).Start(TableStringDeclarations.PR_MAIN);
            }
        }

        private void ToggleReferringCityCommand(ReferringReceivingViewModel model) {
            this.model.IsReferringOtherCityVisible = !this.model.IsReferringOtherCityVisible;
        }

        private void ToggleReceivingCityCommand(ReferringReceivingViewModel model) {
            this.model.IsReceivingOtherCityVisible = !this.model.IsReceivingOtherCityVisible;
        }

        /// <summary>
        /// Does nothing when the lookup name is missing or its collection is already empty.
        /// </summary>
        private void ResetTbFipLookups(string lookupName) {
            if(this.Lookups.ContainsKey(lookupName) && this.Lookups[lookupName].Count > 0) {
                this.Lookups[lookupName].Clear();
            }
        }

        private void ResetValuesReceivingSection() {
            // The model resets its receiving fields and returns the names of the tables it
            // changed. Each table is saved on its own thread, with its name upper-cased.
            this.model.ResetValuesReceivingSection(this.Tables).ForEach(r => {
                new Thread(this.SaveTableRowThread).Start(r.ToUpper());
            });
        }

        private void ResetValuesReferringSection() {
            this.model.ResetValuesReferringSection(this.Tables).ForEach(r => {
                new Thread(this.SaveTableRowThread).Start(r.ToUpper());
            });
        }

        /// <summary>
        /// Adds an IEnumerable property named propertyName to the table's dynamic model, backed by
        /// the lookupForProperty column. It also adds a HIGHLIGHTVALUE string property. The table
        /// name and lookup type are upper-cased first, and the closures below use the upper-cased
        /// values.
        /// </summary>
        private void AddPropertyForMultipleSelection(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty) {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            var table = tables.GetValue<DynamicModel>(tableName);
            table
                .Property(
                    name: propertyName,
                    propertyType: typeof(IEnumerable),
                    getter: () => {
                        // If "A" and "B" are joined by StringDelimiter, reading yields the
                        // LookupValues whose Value compares equal to A and to B. Parts are trimmed
                        // and empty parts are skipped. Parts with no matching lookup are dropped,
                        // and a null or empty column yields an empty list.
                        var data = this.Tables[tableName].Value<object>(lookupForProperty).ToSafeString();
                        if(string.IsNullOrEmpty(data)) {
                            return new List<LookupValue>();
                        }
                        else {
                            return data
                                .Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                                .Select(v => v.Trim())
                                    .Select(v => this.Lookups[lookupType].FirstOrDefault(l => (l as LookupValue).Value.Compare(v)))
                                        .Where(l => l != null)
                                            .ToArray();
                        }
                    },
                    setter: s => {
                        // A null value writes an empty string. Otherwise each non-null
                        // LookupValue.Value is turned into a string and joined with
                        // StringDelimiter, which is the form the getter splits.
                        this.Tables[tableName][lookupForProperty] = s != null
                            ? (s as IEnumerable).Cast<LookupValue>().Select(l => l.Value).Where(v => v != null).Select(v => v.ToString()).Join(StringDeclarations.StringDelimiter)
                            : string.Empty;
                    });
            table
                .Property("HIGHLIGHTVALUE", typeof(string), () => {
                    // Reads the column only when the table has one named HIGHLIGHTVALUE, and
                    // returns null otherwise.
                    if(this.Tables[tableName].PropertyNames.Contains("HIGHLIGHTVALUE")) {
                        return this.Tables[tableName]["HIGHLIGHTVALUE"];
                    }

                    return null;
                },
                s => {
                    this.Tables[tableName]["HIGHLIGHTVALUE"] = s != null ? s as string : null;
                    // The setter raises the change event itself, so bindings on the model are
                    // notified of the new highlight.
                    table.RaisePropertyChangedEvent("HIGHLIGHTVALUE");
                });
        }
    }
}
