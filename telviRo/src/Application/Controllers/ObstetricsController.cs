namespace telviRo.Application.Controllers
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using Data.Repositories;
    using Domain;
    using telviRo.Application.ViewModels;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using Services.Interfaces;

    #endregion

    /// <summary>
    /// Controller for the obstetrics panel.
    /// </summary>
    public class ObstetricsController : telviRo.Framework.Controller
    {
        #region Private Variables

        /// <summary>
        /// Instance of counter variable to use as lock.  Allow only one thread for write at one time.
        /// </summary>
        private int threadCount;

        /// <summary>
        /// Variable to represent the Model.
        /// </summary>
        private ObstetricsViewModel obstetricsViewModel;

        /// <summary>
        /// Chart Details.
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// Variable to represent secondary survey servie interface.
        /// </summary>
        private ISecondarySurveyService secondarySurveyService;

        /// <summary>
        /// Variable to represent lookup service interface.
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// Variable to hold the tables for data.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// Variable to hold the lookups for data.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();

        /// <summary>
        /// List properties to send to highlight.
        /// </summary>
        private List<string> properties = new List<string>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ObstetricsController class.
        /// </summary>
        /// <param name="chartDetails">Chart Details.</param>
        /// <param name="secondarySurveyService">Secondary survey service.</param>
        /// <param name="lookupService">Lookup Service</param>
        public ObstetricsController(ChartDetails chartDetails, ISecondarySurveyService secondarySurveyService, ILookupService lookupService)
        {
            // The chart's PRID keys both the chart model lookup and the PR_OBGYN row that is
            // loaded.
            this.chartDetails = chartDetails;
            this.secondarySurveyService = secondarySurveyService;
            this.lookupService = lookupService;
            this.properties = new List<string>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Method to attach view model to controller.
        /// </summary>
        /// <param name="model">Model of type ObstetricsViewModel</param>
        /// <param name="tables">Table represented as Dictionary.</param>
        /// <param name="lookups">Lookup represented as Dictionary.</param>
        public void AttachModel(ObstetricsViewModel model, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups)
        {
            using (new Tracer("ObstetricsController-AttachModel"))
            {
                this.obstetricsViewModel = model;
                this.obstetricsViewModel.ChartModel = FenveVoContext.Current.GetChartModel(this.chartDetails.PRID);
                this.Tables = tables;
                this.Lookups = lookups;

                // This is read from the PR_OBGYN row in the passed-in tables, before the row is
                // reloaded below. The current pregnancy value can then be kept in the list even if
                // its entry is hidden.
                var gestation = this.Tables[TableStringDeclarations.PR_OBGYN][ColumnStringDeclarations.PREGNANT].ToSafeString();

                this.Tables[TableStringDeclarations.SERVICES] = this.secondarySurveyService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
                // When PR_PERTNEG is 1, the pregnancy list includes every non-hidden entry.
                // Otherwise it drops entries whose nemsis3 code is listed in TB_NEMSIS3_NEGATIVES
                // and adds back IDs -25 to -5.
                var pertneg = Convert.ToInt32(this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PERTNEG]);

                if (pertneg == 1)
                {
                    if (!string.IsNullOrEmpty(gestation))
                    {
                        // The leading blank row lets the user clear the selection. The final UNION
                        // keeps the saved value selectable so the combo box can still display it.
                        this.Lookups["PREGNANT"] = new ObservableCollection<object>(this.secondarySurveyService.GetLookup(@"SELECT '' AS Display, null AS [Value]
                                                                                                            UNION
                                                                                                            SELECT NAME as Display, ID as [Value] FROM TB_PREGNANT where hidden !=1  
                                                                                                            UNION
                                                                                                            SELECT NAME as Display, ID as [Value] FROM TB_PREGNANT where id = '" + gestation.Replace("'", "''") + "'"));
                    }
                    else
                    {
                        this.Lookups["PREGNANT"] = new ObservableCollection<object>(this.secondarySurveyService.GetLookup(@"SELECT '' AS Display, null AS [Value]
                                                                                                            UNION
                                                                                                            SELECT NAME as Display, ID as [Value] FROM TB_PREGNANT where hidden !=1"));
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(gestation))
                    {
                        this.Lookups["PREGNANT"] = new ObservableCollection<object>(this.secondarySurveyService.GetLookup(@"SELECT '' AS Display, null AS [Value] UNION 
                                                                SELECT NAME as Display, ID as [Value] FROM TB_PREGNANT where nemsis3 not in (select ID from TB_NEMSIS3_NEGATIVES) and hidden !=1
                                                                UNION
                                                                SELECT NAME as Display, ID as [Value] FROM TB_PREGNANT where id between -25 and -5
                                                                UNION
                                                                SELECT NAME as Display, ID as [Value] FROM TB_PREGNANT where id = '" + gestation.Replace("'", "''") + "'"));
                    }
                    else
                    {
                        this.Lookups["PREGNANT"] = new ObservableCollection<object>(this.secondarySurveyService.GetLookup(@"SELECT '' AS Display, null AS [Value] UNION 
                                                                SELECT NAME as Display, ID as [Value] FROM TB_PREGNANT where nemsis3 not in (select ID from TB_NEMSIS3_NEGATIVES) and hidden !=1
                                                                UNION
                                                                SELECT NAME as Display, ID as [Value] FROM TB_PREGNANT where id between -25 and -5"));
                    }
                }

                this.Lookups[LookupStringDeclarations.YESNONA] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.YESNONA));

                // This replaces the passed-in PR_OBGYN row with the one stored for this chart.
                // Everything after this point binds to the reloaded row.
                this.Tables[TableStringDeclarations.PR_OBGYN] = this.secondarySurveyService.GetTableRow(TableStringDeclarations.PR_OBGYN, new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, this.chartDetails.PRID } });
                this.Lookups[LookupStringDeclarations.PRENATALCARE] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.PRENATALCARE));

                // Gestation days offers a blank entry followed by 1 to 6.
                this.Lookups["DAYS"] = new ObservableCollection<object> { new LookupValue { Display = string.Empty, Value = null } };
                if (this.Lookups["DAYS"].Count() == 1)
                {
                    this.Lookups["DAYS"].AddRange(new ObservableCollection<object>() { new LookupValue { Display = "1", Value = 1 }, new LookupValue { Display = "2", Value = 2 }, new LookupValue { Display = "3", Value = 3 }, new LookupValue { Display = "4", Value = 4 }, new LookupValue { Display = "5", Value = 5 }, new LookupValue { Display = "6", Value = 6 } });
                }

                // The PRID is stamped on the row so that a background save writes it against this
                // chart.
                this.Tables[TableStringDeclarations.PR_OBGYN][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                // Tables and lookups are copied onto the model before the combo box properties are
                // created, because those properties look up the table by name on the model.
                this.Tables.ForEach(t => model.Tables.AddTableProperty(t.Key, t.Value));
                this.Lookups.ForEach(t => ((IDynamicModel)model.Lookups).AddLookupsProperty(t.Key, t.Value));

                this.AddComboBoxProperty(model);

                //// Remove event listener if exists and add new event listener

                this.RemoveWeakEventListener(this.Tables[TableStringDeclarations.PR_OBGYN], this.OnChangedPR_OBGYN);

                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_OBGYN], this.OnChangedPR_OBGYN);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Method to add combobox property for obstetrics.
        /// </summary>
        /// <param name="model">Obstreytics Model.</param>
        private void AddComboBoxProperty(ObstetricsViewModel model)
        {
            this.AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_OBGYN, PropertyStringDeclarations.PREGNANTVALUE, LookupStringDeclarations.PREGNANT, ColumnStringDeclarations.PREGNANT);
            this.AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_OBGYN, PropertyStringDeclarations.MEMBRANE_INTACTVALUE, LookupStringDeclarations.YESNONA, ColumnStringDeclarations.MEMBRANE_INTACT);
            this.AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_OBGYN, PropertyStringDeclarations.BLOODY_SHOWVALUE, LookupStringDeclarations.YESNONA, ColumnStringDeclarations.BLOODY_SHOW);
            this.AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_OBGYN, PropertyStringDeclarations.PRENATALCAREVALUE, LookupStringDeclarations.PRENATALCARE, ColumnStringDeclarations.PRENATAL_CARE);
            this.AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_OBGYN, "DAYSVALUE", "DAYS", "GESTATION_DAYS");
        }

        /// <summary>
        /// Method to run when Obstetrics panel is changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Arguments.</param>
        private void OnChangedPR_OBGYN(object sender, PropertyChangedEventArgs args)
        {
            // Every change starts its own save thread. SaveTableRowThread lets only one of them
            // write at a time.
            new System.Threading.Thread(this.SaveTableRowThread).Start();

            // The highlight check runs off the UI thread, using the shared properties list.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                if (this.obstetricsViewModel.ChartModel.CanInvokeHighlight(sender, args, this.properties))
                {
                    this.obstetricsViewModel.ChartModel.OnChangeHighlightProperty.Invoke(this.properties, this.Tables[TableStringDeclarations.PR_OBGYN]);
                }
            });
        }

        /// <summary>
        /// Method to add combo boxes.
        /// </summary>
        /// <param name="tables">Tables of type <see cref="DynamicModelBase"/></param>
        /// <param name="tableName">Name of table to add.</param>
        /// <param name="propertyName">Property name to access.</param>
        /// <param name="lookupType">LookupType of type <see cref="LookupStringDeclarations"/></param>
        /// <param name="lookupForProperty">Property of table row lookup is for.</param>
        protected void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            // The table and lookup names are upper-cased before use, so callers may pass them in
            // any case. The stored column name is not changed.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            var prop = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            var table = prop.Getter(tables) as DynamicModel;
            // The getter returns the first lookup entry whose value matches the stored column, or
            // null when none matches. The setter stores the selected entry's value, or null, and
            // raises a change for both the combo property and the column.
            table.Property(propertyName, typeof(LookupValue), () => this.Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(this.Tables[tableName][lookupForProperty])).FirstOrDefault(), s =>
            {
                this.Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                table.RaisePropertyChangedEvent(propertyName);
                table.RaisePropertyChangedEvent(lookupForProperty);
            });
        }

        /// <summary>
        /// Method to invoke when thread is launched.
        /// </summary>
        /// <param name="obj">Thread object is called within.</param>
        private void SaveTableRowThread(object obj)
        {
            using (new Tracer("ObstetricsController-SaveTableRowThread"))
            {
                // Only a thread that raises the count from 0 to 1 saves. A change arriving while a
                // save is running starts a thread that skips its save, and the saving thread then
                // saves again so that change is written.
                if (System.Threading.Interlocked.Increment(ref threadCount) == 1)
                {
                    do
                    {
                        System.Threading.Interlocked.Exchange(ref threadCount, 1);
                        this.secondarySurveyService.SaveTableRow(this.Tables[TableStringDeclarations.PR_OBGYN], TableStringDeclarations.PR_OBGYN, TableStringDeclarations.SQL_PR_OBGYN_ID, TableStringDeclarations.SQL_PR_OBGYN_ID);
                    }
                    // The count returns to 0 once no change arrived during the last save.
                    while (System.Threading.Interlocked.Decrement(ref threadCount) != 0);
                }
            }
        }

        #endregion
    }
}
