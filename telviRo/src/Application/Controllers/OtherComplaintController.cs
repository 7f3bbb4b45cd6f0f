/*
 * Backs a modal dialog that edits one complaint row. The constructor fetches that row by the PRID
 * and SEQ of the row it is given, plus the datapoint and service rows that decide whether the
 * duration field is shown. It publishes all rows and the duration-unit lookup to the view model
 * and binds the save and cancel commands. On save it copies the key and duration back, requires a
 * complaint text and saves. On cancel it compares current values with original ones and asks for
 * confirmation only when something changed.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace telviRo.Application.Controllers
{
    public class OtherComplaintController : Controller
    {
        private OtherComplientViewModel model;
        private IMessageBoxService messageBoxService;
        private ILookupService lookupService;
        private ICCSCHPIService ccschpiService;
        private TableRow otherComplaint;
        Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        /// <summary>
        /// Decides whether the duration field is visible. A datapoint value of "0" hides it and "1"
        /// shows it. "2" defers to the service row's value, so "2" with a service value of "1"
        /// shows it. Any other value, including "2" with a service value other than "0" or "1",
        /// hides it.
        /// </summary>
        private Func<Dictionary<string, TableRow>, bool> isVisibleComDuration = (alltables) =>
        {
            if (alltables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_COMPDURATION].ToSafeString() == "0")
            {
                return false;
            }

            if (alltables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_COMPDURATION].ToSafeString() == "1")
            {
                return true;
            }

            if (alltables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_COMPDURATION].ToSafeString() == "2")
            {
                if (alltables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_COMPDURATION].ToSafeString() == "0")
                {
                    return false;
                }

                if (alltables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_COMPDURATION].ToSafeString() == "1")
                {
                    return true;
                }
                return false;
            }

            return false;
        };

        public OtherComplaintController(OtherComplientViewModel model, ILookupService lookupService, ICCSCHPIService ccschpiService,
            IMessageBoxService messageBoxService, TableRow otherComplaint)
        {
            this.model = model;
            this.messageBoxService = messageBoxService;
            this.lookupService = lookupService;
            this.ccschpiService = ccschpiService;
            this.otherComplaint = otherComplaint;
            // All setup happens here, so the tables and commands are ready as soon as the
            // controller is built.
            AttachModel();
        }

        internal void AttachModel()
        {
            Lookups[LookupStringDeclarations.COMPLAINTDURUNIT] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.COMPLAINTDURUNIT));

            // The complaint row is fetched by PRID and SEQ from the row passed in, with both
            // converted to decimal for the query.
            Tables[TableStringDeclarations.PR_COMPLAINT] = ccschpiService.GetTableRow(TableStringDeclarations.PR_COMPLAINT, new Dictionary<string, object>
                {
                    { ColumnStringDeclarations.PRID,this.otherComplaint[ColumnStringDeclarations.PRID].SafeConvert<decimal>() },
                    { ColumnStringDeclarations.SEQ, this.otherComplaint[ColumnStringDeclarations.SEQ].SafeConvert<decimal>()}
                });
            // PRID is written back from the passed row after the fetch, so the edited row carries
            // this key whatever the fetch returned.
            Tables[TableStringDeclarations.PR_COMPLAINT][ColumnStringDeclarations.PRID] = this.otherComplaint[ColumnStringDeclarations.PRID].SafeConvert<decimal>();
            // DURATIONNULLABLE holds the duration as a string for editing. SaveCommand turns it
            // back into a nullable decimal and writes it to DURATION.
            Tables[TableStringDeclarations.PR_COMPLAINT].Add(ColumnStringDeclarations.DURATIONNULLABLE, Tables[TableStringDeclarations.PR_COMPLAINT][ColumnStringDeclarations.DURATION].ToSafeString());
            // The datapoint and service rows are fetched with an empty key dictionary; they are
            // only read by the visibility rule.
            Tables[TableStringDeclarations.TB_DATAPOINTS] = ccschpiService.GetTableRow(TableStringDeclarations.TB_DATAPOINTS, new Dictionary<string, object>());
            Tables[TableStringDeclarations.SERVICES] = ccschpiService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
            Tables.ForEach(t => {
                model.Tables.AddTableProperty(t.Key, t.Value);
            });

            Lookups.ForEach(t =>
            {
                model.Lookups.AddLookupsProperty(t.Key, t.Value);
            });

            // This has to run after the tables are published, because AddPropertyForComboBox finds
            // the complaint table through model.Tables.
            AddComboBoxProperty(model);
            model.SaveCommand = new RelayCommand<OtherComplientViewModel>((o) =>
            {
                this.SaveCommand();
            });
            model.CancelCommand = new RelayCommand<OtherComplientViewModel>((o) =>
            {
                this.CancelCommand();
            });
            AddWeakEventListener();

            // This runs last because it reads the datapoint and service rows loaded above.
            SetDurationOfComplaintVisibility();
        }

        private void SetDurationOfComplaintVisibility()
        {
            model.ISVISIBLEDURATIONOFCOMPLAINT = isVisibleComDuration.Invoke(this.Tables);
                        
        }

        private static ObservableCollection<object> CreatelookupforYESNO()
        {
           // The list starts with a blank entry whose value is null, then entries whose values are
           // the chars 'N' and 'Y'.
           return new ObservableCollection<object> {     
                new LookupValue
                {
                       Display="",
                       Value=null
                },               
                new LookupValue
                {
                   Display="No",
                   Value='N'
                },
                  new LookupValue
                {
                   Display="Yes",
                   Value='Y'
                }
            };
        }

        private void AddWeakEventListener()
        {
            this.AddWeakEventListener(Tables[TableStringDeclarations.PR_COMPLAINT], OnValueChanged);
        }

        private void OnValueChanged(Object sender, PropertyChangedEventArgs args)
        {
            // Any property change on the complaint row sets its RowState to Original.
            Tables[TableStringDeclarations.PR_COMPLAINT].RowState = TableRowState.Original;
        }

        private void SaveCommand()
        {
            // PRID and SEQ are copied back raw, without the decimal conversion used when the row
            // was loaded.
            Tables[TableStringDeclarations.PR_COMPLAINT][ColumnStringDeclarations.PRID] = this.otherComplaint[ColumnStringDeclarations.PRID];
            Tables[TableStringDeclarations.PR_COMPLAINT][ColumnStringDeclarations.SEQ] = this.otherComplaint[ColumnStringDeclarations.SEQ];
            Tables[TableStringDeclarations.PR_COMPLAINT][ColumnStringDeclarations.DURATION] = Tables[TableStringDeclarations.PR_COMPLAINT][ColumnStringDeclarations.DURATIONNULLABLE].GetNullableDecimal();
            // An empty complaint text shows a warning and returns, and the window stays open. The
            // key and duration writes above have already been applied to the row.
            if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_COMPLAINT][ColumnStringDeclarations.COMPLAINT].ToSafeString()))
            {
                this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.OtherComplaint, CustomDialogIcon.Warning);
                return;
            }
            ccschpiService.SaveMainDetails(Tables[TableStringDeclarations.PR_COMPLAINT], ColumnStringDeclarations.SQL_PR_COMPLAINT_ID, TableStringDeclarations.PR_COMPLAINT, ColumnStringDeclarations.SQL_PR_COMPLAINT_ID);
            model.Close();

        }

        private void CancelCommand()
        {
            // When the row is unchanged, the window closes with no prompt. When it has changed,
            // "Yes" rejects the edits and closes, and "No" leaves the dialog open with the edits
            // in place.
            if (IsRowModified())
            {
                if (messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    Tables[TableStringDeclarations.PR_COMPLAINT].RejectChanges();
                    model.Close();
                }
            }
            else
                model.Close();
        }

        private bool IsRowModified()
        {
            object orginalValue = null;
            object currValue = null;
            // Each property's original and current values are compared as strings, so a stored 5
            // and a current "5" count as equal. PRID is skipped, as are properties whose current
            // value is null. The first difference found returns true.
            for (int i = 0; i < Tables[TableStringDeclarations.PR_COMPLAINT].PropertyNames.Count(); i++)
            {
                orginalValue = Tables[TableStringDeclarations.PR_COMPLAINT].GetOriginalValue(Tables[TableStringDeclarations.PR_COMPLAINT].PropertyNames[i]);
                currValue = Tables[TableStringDeclarations.PR_COMPLAINT][Tables[TableStringDeclarations.PR_COMPLAINT].PropertyNames[i]];
                if ((currValue != null) && (Tables[TableStringDeclarations.PR_COMPLAINT].PropertyNames[i] != ColumnStringDeclarations.PRID) && orginalValue.ToSafeString() != currValue.ToSafeString())
                {
                    return true;
                }
            }

            return false;
        }


        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            // The table name and lookup type are upper-cased before use, so the keys in Tables and
            // Lookups must already be upper case for these lookups to match.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            var tableProperty = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            var table = tableProperty.Getter(tables) as DynamicModel;
            (table as IDynamicModel)
            .Property(propertyName, typeof(LookupValue),
            () =>
            {
                // The getter returns the first lookup entry whose Value matches the raw column
                // value, or null when none matches.
                return Lookups[lookupType].Where(l =>
                (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault();
            },
            s =>
            {
                // The setter stores the chosen entry's Value, or null when nothing is selected, in
                // the raw column. It then raises change events for both the combo property and the
                // column so bindings on either refresh.
                Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                table.RaisePropertyChangedEvent(propertyName);
                table.RaisePropertyChangedEvent(lookupForProperty);
            }
            );
        }

        private void AddComboBoxProperty(OtherComplientViewModel model)
        {

            // This exposes the DURUNIT column of the complaint table as a LookupValue bound to the
            // duration-unit lookup.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_COMPLAINT, PropertyStringDeclarations.COMPLAINTDURUNITVALUE, LookupStringDeclarations.COMPLAINTDURUNIT, ColumnStringDeclarations.DURUNIT);

        }

        public bool? ShowNewWindow(IView parentWindow, string chartTitle)
        {
            model.DisplayTitle = chartTitle;
            // This returns true only when the dialog result is true, otherwise false; it never
            // returns null even though the return type allows it.
            return (model.ShowDialog(parentWindow).Value) ? true : false;
        }
    }
}
