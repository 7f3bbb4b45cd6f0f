/*
 * Drives a modal lab-entry dialog for one lab record. It loads that record's PR_LABS row and a
 * TB_DATAPOINTS settings row, exposes both to the view model, and wires save, cancel and two
 * blood-gas calculations. Construction runs AttachModel, which fetches the rows, accepts the
 * loaded PR_LABS values as the baseline, binds visibility flags and an access combo box, and
 * installs the commands. ShowNewWindow then hooks change tracking and shows the dialog, and edits
 * go straight into the shared Tables rows. Save writes that row through the layout service, while
 * Cancel compares it with the baseline and rolls it back on confirmation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Controllers
{
    public class PatientChartEnzymesPopupController : Controller
    {
        private PatientChartLabViewModel model;
        
        private IStandardLayoutService standardLayoutService;
        
        private ILookupService lookupService;

        /// <summary>
        /// Row handed in by the caller. Its PRID and SQL_PR_LABS_ID pick which PR_LABS record is
        /// loaded, and its PRID is copied back onto the record on save.
        /// </summary>
        private TableRow labRow;
		
        /// <summary>
        /// Rows keyed by table name. The same instances are registered on the view model, so dialog
        /// edits, the calculations and the save all read and write one copy.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        
        private IMessageBoxService messageBoxService;

        private Dictionary<string, ObservableCollection<Object>> lookups = new Dictionary<string, ObservableCollection<Object>>();
        
        /// <summary>
        /// List handed to the chart model's highlight checks on every PR_LABS change; it is created
        /// empty here.
        /// </summary>
        private List<string> properties = new List<string>();
        
        public PatientChartEnzymesPopupController(PatientChartLabViewModel model,IStandardLayoutService standardLayoutService,IMessageBoxService messageBoxService,TableRow labRow,ILookupService lookupService)
        {
            this.model = model;
            this.standardLayoutService = standardLayoutService;
            this.messageBoxService = messageBoxService;
            this.labRow = labRow;
            this.properties =new List<string>();
            this.lookupService = lookupService;
            // AttachModel must run here because the commands and bound properties the dialog uses
            // are all created there.
            AttachModel(this.model);
        }


        private void AttachModel(PatientChartLabViewModel model)
        {
          lookups[LookupStringDeclarations.ACCESS] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.ACCESS));
          // The datapoints row is fetched with no key values; its DP_* columns only steer which
          // controls are shown.
          Tables[TableStringDeclarations.TB_DATAPOINTS] = standardLayoutService.GetTableRow(TableStringDeclarations.TB_DATAPOINTS, new Dictionary<string, dynamic>());
          // Loads the lab record itself, keyed by the caller row's PRID and SQL_PR_LABS_ID.
          Tables[TableStringDeclarations.PR_LABS] = standardLayoutService.GetTableRow(TableStringDeclarations.PR_LABS, new Dictionary<string, dynamic>
              {
                  {ColumnStringDeclarations.PRID, labRow[ColumnStringDeclarations.PRID].SafeConvert<decimal>()},
                  {ColumnStringDeclarations.SQL_PR_LABS_ID, labRow[ColumnStringDeclarations.SQL_PR_LABS_ID].SafeConvert<decimal>()}
              });
          // Marks the freshly loaded values as original, so IsRowModified and RejectChanges
          // measure edits against what was loaded rather than against an empty row.
          Tables[TableStringDeclarations.PR_LABS].AcceptChanges();
          Tables.ForEach(t => this.model.Tables.AddTableProperty(t.Key, t.Value));
          // A column counts as visible only when it converts to 1, and the standard variant only
          // when it converts to 0, so a value such as 2 hides both.
          Func<string, string,bool> isControlVisble = (string t, string c) => { return (Convert.ToInt32(Tables[t][c]) == 1); };
          Func<string, string,bool> isControlVisbleStandard = (string t, string c) => { return (Convert.ToInt32(Tables[t][c]) == 0); };
          
          if (model != null)
            {
                   // These are read-only flags: the getters re-read the datapoints row on every
                   // call and the setters ignore writes. With DP_FISHBONE_LAB = 1 the fishbone
                   // view shows and the standard one hides; with 0 it is the reverse.
                   model.Properties.Property(PropertyStringDeclarations.IsFishboneVisible, () => isControlVisble(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_FISHBONE_LAB), value => { });
                   model.Properties.Property(PropertyStringDeclarations.IsStandardVisible, () =>isControlVisbleStandard(TableStringDeclarations.TB_DATAPOINTS, ColumnStringDeclarations.DP_FISHBONE_LAB), value => { });
            }
          model.Properties.Property("IsTroponinVisible", () => isControlVisble(TableStringDeclarations.TB_DATAPOINTS, "DP_LAB_TROP"), value => { });
          model.Properties.Property("IsSatVisible", () => isControlVisble(TableStringDeclarations.TB_DATAPOINTS, "DP_LAB_SAT"), value => { });
          model.Properties.Property("IsBeVisible", () => isControlVisble(TableStringDeclarations.TB_DATAPOINTS, "DP_LAB_BE"), value => { });
       
            // Each calculation is enabled only while its inputs are non-null, as decided by the
            // matching CanCalculate method.
            model.CalculateHco3Command = new RelayCommand<PatientChartLabViewModel>(o => CalculateHydroCommand(), (o) => CanCalculateHCO3());
            model.CalculateBECommand = new RelayCommand<PatientChartLabViewModel>(o => CalculateBeCommand(), (o) => CanCalculateBE());

            model.SaveCommand = new RelayCommand<PatientChartLabViewModel>(o => SaveCommand());
            model.CancelCommand = new RelayCommand<PatientChartLabViewModel>(o => CancelCommand());
            // OnValueChanged later uses ChartModel for highlighting and checks it for null there.
            model.ChartModel = FenveVoContext.Current.GetChartModel(labRow[ColumnStringDeclarations.PRID].SafeConvert<decimal>());
            lookups.ForEach(t => this.model.Lookups.AddLookupsProperty(t.Key, t.Value));
            // Adds the ACCESSVALUE combo property onto the PR_LABS dynamic table, mapping the
            // ABG_ACCESS column to an ACCESS lookup entry.
            AddComboBoxProperty();
        }
   

        private void AddComboBoxProperty()
        {
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_LABS, PropertyStringDeclarations.ACCESSVALUE, LookupStringDeclarations.ACCESS, ColumnStringDeclarations.ABG_ACCESS);
        }

        /// <summary>
        /// Adds a LookupValue-typed property to the named dynamic table, whose getter and setter
        /// translate between a lookup entry and the raw column value. The names are upper-cased
        /// first, so the Tables and lookups dictionaries must hold upper-case keys for the indexers
        /// below to find them.
        /// </summary>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            using (new Tracer(@"PatientChartEnzymesPopupController-AddPropertyForComboBox"))
            {
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();

                var tableProperty = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
                var table = tableProperty.Getter(tables) as DynamicModel;
                table.Property(propertyName, typeof(LookupValue), () =>
                {
                    // Returns the first lookup entry whose Value compares equal to the stored
                    // column value, or null when none matches.
                    return lookups[lookupType]
                        .Where(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty]))
                        .FirstOrDefault();
                }, s =>
                {
                    
                    // Clearing the combo writes null into the column; otherwise the entry's Value
                    // is stored. Raising change events for both the combo property and the raw
                    // column keeps either binding current.
                    Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                    table.RaisePropertyChangedEvent(propertyName);
                    table.RaisePropertyChangedEvent(lookupForProperty);
                });
          
            }
        }

        /// <summary>
        /// Blocks until the dialog closes and returns true only when the dialog result is true; a
        /// false result returns false.
        /// </summary>
        public bool? ShowNewWindow(IView parentWindow, string chartTitle)
        {
            AddWeakEventListener();
            this.model.DisplayTitle = chartTitle;
            if (this.model.ShowDialog(parentWindow).Value)
            {
                return true;
            }

            return false;
        }

        private void AddWeakEventListener()
        {
            // Removing the handler first keeps a second ShowNewWindow call on the same controller
            // from attaching it twice.
            RemoveWeakEventListener(Tables[TableStringDeclarations.PR_LABS], OnValueChanged);
            AddWeakEventListener(Tables[TableStringDeclarations.PR_LABS], OnValueChanged);
        }

        private void OnValueChanged(object sender, PropertyChangedEventArgs args)
        {
            // Highlight checks run on a thread-pool task, and from that thread they read the
            // shared PR_LABS row and the properties list.
            Task.Factory.StartNew(() =>
            {
                if (this.model.ChartModel != null && this.model.ChartModel.CanInvokeHighlight(sender, args, this.properties))
                {
                    this.model.ChartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_LABS]);
                }
            });
        }


        void SaveCommand()
        {
            // PRID is taken from the caller's row and PTA is set to 1 before saving. The labs list
            // only lets rows with PTA 1 be deleted.
            Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.PRID] = labRow[ColumnStringDeclarations.PRID];
			Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.PTA] = 1;
            // The service is given the id column and the SEQ column along with the row. The dialog
            // closes only after this call returns, so an exception here leaves it open.
            standardLayoutService.SavePatientDetails(Tables[TableStringDeclarations.PR_LABS], ColumnStringDeclarations.SQL_PR_LABS_ID, TableStringDeclarations.PR_LABS, ColumnStringDeclarations.SEQ);
            this.model.Close();          
        }
	
        private void CancelCommand()
        {
            // An unchanged row closes at once. With changes, Yes rolls the row back to the loaded
            // values and closes, while No keeps the dialog open with the edits in place.
            if (IsRowModified())
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    Tables[TableStringDeclarations.PR_LABS].RejectChanges();
                    this.model.Close();
                }
            }
            else
            {
                this.model.Close();
            }
        }

        /// <summary>
        /// Compares each column's current value with its original by string form and stops at the
        /// first difference. Columns whose current value is null or a DateTime are never counted,
        /// so clearing a field or changing only a date leaves the row reported as unmodified.
        /// </summary>
        private bool IsRowModified()
        {
            object originalValue = null;
            object modifiedValue = null;
            for (int index = 0; index < Tables[TableStringDeclarations.PR_LABS].PropertyNames.Length; index++)
            {
                originalValue = Tables[TableStringDeclarations.PR_LABS].GetOriginalValue(Tables[TableStringDeclarations.PR_LABS].PropertyNames[index]);
                modifiedValue = Tables[TableStringDeclarations.PR_LABS][Tables[TableStringDeclarations.PR_LABS].PropertyNames[index]];
                if (modifiedValue != null && modifiedValue.GetType() != typeof(System.DateTime) && originalValue.ToSafeString() != modifiedValue.ToSafeString())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Computes HCO3 as 0.03 × PCO2 × 10^(pH − 6.1), reading PCO2 and PH from the row; a value
        /// that does not parse counts as 0. For PCO2 40 and pH 7.4: 0.03 × 40 × 10^1.3 ≈ 1.2 ×
        /// 19.953 ≈ 23.943, stored as "23.943".
        /// </summary>
        public void CalculateHydroCommand()
        {
            double hco3;
            double be = 0;
            Double.TryParse(Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.PCO2].ToSafeString(), out hco3);
            Double.TryParse(Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.PH].ToSafeString(), out be);
            be=0.03 * hco3 * Math.Pow(10, be - 6.1);
            decimal result=0;
            // Rounds through an invariant-culture string with three decimals into a decimal. The
            // string then written back uses the current culture's decimal separator, because that
            // format call passes no provider.
            decimal.TryParse(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", be), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result);
            model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_LABS).SetValue(ColumnStringDeclarations.HCO3, string.Format("{0:0.000}", result));
        }

        /// <summary>
        /// Computes base excess as 0.9287 × HCO3 + 13.77 × pH − 124.58, with unparsable inputs
        /// taken as 0. For HCO3 24 and pH 7.4: 22.2888 + 101.898 − 124.58 = −0.3932, stored as
        /// "-0.393". HCO3 may itself come from CalculateHydroCommand.
        /// </summary>
        private void CalculateBeCommand()   
        {
            double excess;
            double hco3;
            double ph;
            Double.TryParse(Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.HCO3].ToSafeString(), out hco3);
            Double.TryParse(Tables[TableStringDeclarations.PR_LABS][ColumnStringDeclarations.PH].ToSafeString(), out ph);
            excess = 0.9287 * hco3 + 13.77 * ph - 124.58;
            decimal result = 0;
            decimal.TryParse(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", excess), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result);
            model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_LABS).SetValue(ColumnStringDeclarations.BE, string.Format("{0:0.000}",result));
        }

        /// <summary>
        /// Only checks for null, so a non-numeric value still enables the command and is then
        /// treated as 0 by the calculation.
        /// </summary>
        private bool CanCalculateHCO3()
        {
            return Tables[TableStringDeclarations.PR_LABS]["PH"] != null &&
                   Tables[TableStringDeclarations.PR_LABS]["PCO2"] != null;
        }

        /// <summary>
        /// Becomes true once PH and HCO3 are non-null, so running the HCO3 calculation first can
        /// enable it.
        /// </summary>
        private bool CanCalculateBE()
        {
            return (Tables[TableStringDeclarations.PR_LABS]["PH"] != null &&
                    Tables[TableStringDeclarations.PR_LABS]["HCO3"] != null);
        }
    }
}
