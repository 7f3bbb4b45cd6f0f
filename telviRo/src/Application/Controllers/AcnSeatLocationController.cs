/*
 * Builds and drives a dialog that edits one seat-group row belonging to a parent row. The
 * constructor stores the services and the parent row, then AttachModel loads a seat-location
 * lookup and three Yes/No lookups, fetches the seat-group row keyed by the parent's PRID and SEQ,
 * and publishes both the row and the lookups to the view model. Combo-box properties added to the
 * model read and write the row's columns through the shared Lookups and Tables dictionaries. Save
 * stamps the parent's keys on the row and hands it to the service. Cancel asks for confirmation
 * only when some column other than PRID has changed.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;
using System.Collections.Generic;
using telviRo.Data.Repositories;
using System.Collections.ObjectModel;
using Funq;
using System.ComponentModel;
using System;
using System.Linq;


namespace telviRo.Application.Controllers
{
    public class AcnSeatLocationController : Controller
    {
        private AcnSeatLocationViewModel model;
        private IMessageBoxService messageBoxService;
        private ILookupService lookupService;
        private IAcnUsedService patientChartMedsIVService;
        /// <summary>
        /// Keyed by lookup name and filled in AttachModel; the combo-box getters read these lists
        /// every time they are evaluated.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        /// <summary>
        /// Parent row whose PRID and SEQ are used both to load the seat-group row and to key it
        /// again on save.
        /// </summary>
        private TableRow patientChartMedsIV;
        /// <summary>
        /// Holds only the seat-group row, keyed by table name, and every handler indexes it
        /// directly.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// Consturctor for Acn seat location
        /// </summary>
        public AcnSeatLocationController(AcnSeatLocationViewModel model, ILookupService lookupService, IAcnUsedService patientChartMedsIVService, IMessageBoxService messageBoxService, TableRow patientChartMedsIV)
        {
            this.model = model;
            this.messageBoxService = messageBoxService;
            this.lookupService = lookupService;
            this.patientChartMedsIVService = patientChartMedsIVService;
            this.patientChartMedsIV = patientChartMedsIV;
            // Runs last, so every field it reads has already been assigned.
            AttachModel();
        }

        /// <summary>
        ///Attaches lookup , commands and object to the model
        /// </summary>
        internal void AttachModel()
        {
            //Looking up for seat location
            Lookups[LookupStringDeclarations.SEATLOCATION] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.SEATLOCATION));
            //Lookup for Yes and No
            Lookups[LookupStringDeclarations.SEATOCCUPIED] = CreatelookupforYESNO();
            // Each Yes/No lookup comes from a separate call, so the three combos get separate
            // collections.
            Lookups[LookupStringDeclarations.SEATBELTUSE] = CreatelookupforYESNO();
            Lookups[LookupStringDeclarations.AIRBAGDEPLOYED] = CreatelookupforYESNO();

            // The row is requested with a key dictionary holding the parent's PRID and SEQ, both
            // converted to decimal.
            Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP] = patientChartMedsIVService.GetTableRow(TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, patientChartMedsIV[ColumnStringDeclarations.PRID].SafeConvert<decimal>() }, { ColumnStringDeclarations.SEQ, patientChartMedsIV[ColumnStringDeclarations.SEQ].SafeConvert<decimal>() } });
      
            // IsRowModified skips PRID, so this write alone never makes Cancel prompt.
            Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP][ColumnStringDeclarations.PRID] = patientChartMedsIV[ColumnStringDeclarations.PRID].SafeConvert<decimal>();
            
            // AddPropertyForComboBox later finds the row among the model's properties by name, so
            // this registration has to come before it.
            Tables.ForEach(t => model.Tables.AddTableProperty(t.Key, t.Value));

            //Adding lookup for model
            Lookups.ForEach(t => model.Lookups.AddLookupsProperty(t.Key, t.Value));

            //Adding combo box properties
            AddComboBoxProperty(model);

            #region Command
            //Save Command
            model.SaveCommand = new RelayCommand<PatientChartPtaIVViewModel>(o => SaveCommand(), CanSaveEnable);

            //Cancel Command
            model.CancelCommand = new RelayCommand<PatientChartPtaIVViewModel>(o => CancelCommand());
            #endregion Command

            AddWeakEventListener();
        }

        /// <summary>
        /// Validates if the  conditions to save button is enable
        /// </summary> 
        private bool CanSaveEnable(PatientChartPtaIVViewModel model)
        {
            //Checking conditions to enable Save button
            if (string.IsNullOrEmpty((this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP)[PropertyStringDeclarations.SEATLOCATIONVALUE] as LookupValue)?.Value.ToSafeString()))
            {
                // No seat-location selection means no Save; for example, when no lookup item
                // matches the stored column, the getter yields null, the null-conditional gives
                // null and this branch is taken. Only this.model is read, not the parameter.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the lookup for Yes and No
        /// </summary>      
        private static ObservableCollection<object> CreatelookupforYESNO()
        {
            // The blank entry carries a null Value, so choosing it clears the column; the other
            // Values are the chars 'N' and 'Y', which the combo getters compare against the stored
            // column.
            ObservableCollection<object> collection = new ObservableCollection<object>
            {
                new LookupValue{ Display = "", Value = null},
                new LookupValue{ Display = "No", Value = 'N'},
                new LookupValue{ Display = "Yes", Value = 'Y'}
            };

            return collection;
        }

        /// <summary>
        /// Weakly attaches the event to the seat group row
        /// </summary>
        private void AddWeakEventListener()
        {
            // Only the seat-group row is observed, and OnValueChanged handles its property
            // changes.
            AddWeakEventListener(Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP], OnValueChanged);
        }

        /// <summary>
        /// datachange notification
        /// </summary>
        private void OnValueChanged(object sender, PropertyChangedEventArgs args)
        {
            Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP].RowState = TableRowState.Original;
        }

        private void SaveCommand()
        {
            // Save copies the raw parent values here, unlike AttachModel, which converted them to
            // decimal.
            Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP][ColumnStringDeclarations.PRID] = patientChartMedsIV[ColumnStringDeclarations.PRID];
            Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP][ColumnStringDeclarations.SEQ] = patientChartMedsIV[ColumnStringDeclarations.SEQ];
            // The same SQL id column name is passed as both the second and the last argument.
            patientChartMedsIVService.SaveMVIDetails(Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP], ColumnStringDeclarations.SQL_PR_MVI_ACN_SEAT_GROUP_ID, TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP, ColumnStringDeclarations.SQL_PR_MVI_ACN_SEAT_GROUP_ID);
            // The dialog closes right after the service call returns.
            model.Close();
        }

        private void CancelCommand()
        {
            // A modified row prompts; Yes rolls the row back and closes, while No leaves the
            // dialog open with its edits.
            if (IsRowModified())
            {
                if (messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP].RejectChanges();
                    model.Close();
                }
                // Returning here also covers the No answer, which keeps the window open.
                return;
            }
            else
            {
                model.Close();
            }
        }

        private bool IsRowModified()
        {
            // Walks every property name of the seat-group row. A column counts as changed only
            // when its current value is non-null, it is not PRID, and its string form differs from
            // the original, e.g. original 'N' and current 'Y' gives true. A column cleared to null
            // is never counted as a change.
            object orginalvalue = null;
            object presentvalue = null;
            for (int i = 0; i < Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP].PropertyNames.Length; i++)
            {
                orginalvalue = Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP].GetOriginalValue(Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP].PropertyNames[i]);
                presentvalue = Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP][Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP].PropertyNames[i]];
                if (presentvalue != null)
                {
                    if (Tables[TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP].PropertyNames[i] != ColumnStringDeclarations.PRID)
                    {
                        if (orginalvalue.ToSafeString() != presentvalue.ToSafeString())
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a combobox property bound to a lookup
        /// </summary>     
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            // The table name and lookup type are uppercased, and the same uppercased strings then
            // index Tables and Lookups, so those keys only match when stored in uppercase.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            // The table is found among the model's dynamic properties by exact name and unwrapped
            // through its getter.
            IPropertyDefinition property = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            DynamicModel table = property.Getter(tables) as DynamicModel;

            table.Property(propertyName, typeof(LookupValue), () =>
            {
                // The getter rescans the lookup on each read for the item whose Value compares
                // equal to the stored column; no match yields null, which shows as no selection.
                return Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])).FirstOrDefault();
            }, s =>
            {
                // The setter stores only the item's Value, or null when the selection is cleared,
                // so the row keeps raw codes rather than LookupValue objects.
                Tables[tableName][lookupForProperty] = (s != null ? (s as LookupValue).Value : null);

                // Both the combo property and the underlying column raise change events, so
                // bindings to either one refresh.
                table.RaisePropertyChangedEvent(propertyName);
                table.RaisePropertyChangedEvent(lookupForProperty);
            });
        }

        /// <summary>
        /// Adding comboBox Properties
        /// </summary>     
        private void AddComboBoxProperty(AcnSeatLocationViewModel model)
        {
            //Adding combo box properties
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP, PropertyStringDeclarations.SEATLOCATIONVALUE, LookupStringDeclarations.SEATLOCATION, ColumnStringDeclarations.SEAT_LOCATION);
            // Each call maps one combo property to its lookup list and to the row column it
            // writes.
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP, PropertyStringDeclarations.SEATOCCUPIEDVALUE, LookupStringDeclarations.SEATOCCUPIED, ColumnStringDeclarations.SEAT_OCCUPIED);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP, PropertyStringDeclarations.SEATBELTUSEVALUE, LookupStringDeclarations.SEATBELTUSE, ColumnStringDeclarations.SEATBELT_USE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP, PropertyStringDeclarations.AIRBAGDEPLOYEDVALUE, LookupStringDeclarations.AIRBAGDEPLOYED, ColumnStringDeclarations.AIRBAG_DEPLOYED);
        }

        public bool? ShowNewWindow(IView parentWindow, string chartTitle)
        {
            model.DisplayTitle = chartTitle;

            // Returns true only when the dialog result is true; any other result returns false.
            if (model.ShowDialog(parentWindow).Value)
            {
                return true;
            }
            return false;
        }
    }
}
