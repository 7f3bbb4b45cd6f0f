/*
 * Loads one blood product administration record for a chart into a dialog view model, lets the
 * user edit it through combo boxes bound to lookup lists, and saves or discards it. The
 * constructor runs AttachModel once, which fetches the rows into Tables, builds Lookups, publishes
 * both to the model and then adds the combo properties, which need those tables to be present
 * already. Change listeners on three columns toggle the witness and implied-reason areas and build
 * the comments text. SaveCommand stamps and writes the main row, and CancelCommand asks before
 * rejecting edits.
 */
namespace telviRo.Application.Controllers
{
    using Application.ViewModels;
    using Domain;
    using Framework;
    using Framework.Dynamic.Models;
    using Framework.Services.Interfaces;
    using Data.Repositories;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using Application.Services.Interfaces;
    using telviRo.Application.Services;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
	using System.Windows;   

    // -----------------------------------------------------------------------
    // <summary>
    // Implements the BloodProductAdminController
    // </summary>
    // -----------------------------------------------------------------------
    public class BloodProductAdminController : Controller
    {
        /// <summary>
        /// Rows keyed by table name. The combo properties built in AddPropertyForComboBox look rows
        /// up here with an upper-cased name, so keys must be upper case to be found.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        private BloodProductAdminViewModel model;

        /// <summary>
        /// The message box
        /// </summary>
        private IMessageBoxService messageBoxService;

        private ILookupService lookupService;

        private IPatientChartMedsIVService patientChartMedsIVService;

        /// <summary>
        /// Source row for this dialog; its PRID and SEQ pick the blood product row, and its PRID
        /// also picks the chart and the site-administered lookup.
        /// </summary>
        private TableRow BloodProductAdminPta;

        /// <summary>
        /// Dictionary of lookup for combo box
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
  
        /// <summary>
        /// Initializes a new instance of the <see cref="Application.Controllers.BloodProductAdminController" /> class.
        /// </summary>
        /// <param name="model">MedsIvController model.</param>
        /// <param name="lookupService">Lookup service</param>
        /// <param name="patientChartMedsIVService">Med IV service</param>
        /// <param name="messageBoxService">messageBoxService object.</param>
        public BloodProductAdminController(BloodProductAdminViewModel model, ILookupService lookupService, IPatientChartMedsIVService patientChartMedsIVService, IMessageBoxService messageBoxService, TableRow BloodProductAdminPta)
        {
            this.model = model;
            this.messageBoxService = messageBoxService;
            this.lookupService = lookupService;
            this.patientChartMedsIVService = patientChartMedsIVService;
            this.BloodProductAdminPta = BloodProductAdminPta;  
            // Runs last because AttachModel reads the services and BloodProductAdminPta assigned
            // above.
            this.AttachModel();
        }

        internal void AttachModel()
        {
            // Main row, fetched by the PRID and SEQ of the source row, both converted to decimal.
            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS] = patientChartMedsIVService.GetTableRow(
                TableStringDeclarations.PR_BLOOD_PRODUCTS,
                new Dictionary<string, object> { { ColumnStringDeclarations.PRID, BloodProductAdminPta[ColumnStringDeclarations.PRID].SafeConvert<decimal>() },{ ColumnStringDeclarations.SEQ, BloodProductAdminPta[ColumnStringDeclarations.SEQ].SafeConvert<decimal>() } });
            // Fetched with the same keys but stored under its own key. The implied-reason combo
            // and its listener use this row's SITE_ADMINISTERED_TEXT, so that choice stays apart
            // from the site-administered combo bound to the main row's column of the same name.
            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS_SITE] = patientChartMedsIVService.GetTableRow(
                TableStringDeclarations.PR_BLOOD_PRODUCTS,
                new Dictionary<string, object> { { ColumnStringDeclarations.PRID, BloodProductAdminPta[ColumnStringDeclarations.PRID].SafeConvert<decimal>() }, { ColumnStringDeclarations.SEQ, BloodProductAdminPta[ColumnStringDeclarations.SEQ].SafeConvert<decimal>() } });   
       
            // Makes the main row's PRID equal the source PRID whatever the fetch returned;
            // IsRowModified skips PRID, so this write never counts as a user edit.
            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.PRID] = BloodProductAdminPta[ColumnStringDeclarations.PRID].SafeConvert<decimal>();
            
                // Taken from the service's current ServiceDetails rather than fetched by key.
                Tables[TableStringDeclarations.SERVICES] = patientChartMedsIVService.ServiceDetails;
                Tables[TableStringDeclarations.PR_MAIN] = patientChartMedsIVService.GetTableRow(
                    TableStringDeclarations.PR_MAIN,
                    new Dictionary<string, object> { { ColumnStringDeclarations.PRID, BloodProductAdminPta[ColumnStringDeclarations.PRID].SafeConvert<decimal>() } });
                 // Must follow the PR_MAIN fetch, because the patient row is keyed by the PTID
                 // read from it.
                 Tables[TableStringDeclarations.PT_MAIN] = patientChartMedsIVService.GetTableRow(
                     TableStringDeclarations.PT_MAIN,
                     new Dictionary<string, object> { { ColumnStringDeclarations.PTID, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID].SafeConvert<decimal>() } });

                 // Defaults the record's blood type from the patient's blood type, but only when
                 // the record has none, the chart has a PTID and the patient has a blood type; an
                 // existing value is never overwritten.
                 if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.BLOOD_TYPE].ToSafeString()) && Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID]!=null && Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.BLOOD_TYPE] != null)
                     {
                         Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.BLOOD_TYPE] = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.BLOOD_TYPE];
                }
           
          

            //Lookup table for different comboxes
                Lookups[LookupStringDeclarations.SITEADMINISTERED] = new ObservableCollection<object>(patientChartMedsIVService.GetLookupForSiteAdministered(BloodProductAdminPta[ColumnStringDeclarations.PRID].SafeConvert<decimal>()));
           
                // The lists are loaded once here; only CONSENTREASON is later reloaded, in
                // OnImpliedReasonSelect.
                Lookups[LookupStringDeclarations.BLOODTYPE] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.BLOODTYPE));
                Lookups[LookupStringDeclarations.YESNO] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.YESNO));
                Lookups[LookupStringDeclarations.TRANSFUSIONBY] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.TRANSFUSIONBY));
                Lookups[LookupStringDeclarations.BLOODPRODUCT] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.BLOODPRODUCT));
                Lookups[LookupStringDeclarations.CLINICALINDICATOR] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.CLINICALINDICATOR));
                Lookups[LookupStringDeclarations.TRANSFUSIONORDER] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.TRANSFUSIONORDER));
                Lookups[LookupStringDeclarations.CONSENTREASON] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.CONSENTREASON));


                // Add throws on a duplicate key, so AttachModel can run only once per controller.
                // The list starts with a blank entry whose Value is null, so the combo can show no
                // choice.
                Lookups.Add(LookupStringDeclarations.TRANSFUSIONCONSENT, new ObservableCollection<object> { new LookupValue { Display = "", Value = null } });
                // Yes maps to 1 and Implied/Emergent to -1; OnTransfusionConsentChanged tests the
                // column for "-1".
                Lookups[LookupStringDeclarations.TRANSFUSIONCONSENT].AddRange(new ObservableCollection<object> 
                { 
                    new LookupValue { Display = "Yes", Value = 1 }, 
                    new LookupValue {Display = "Implied/Emergent", Value = -1} 
                });

            // Must come before AddComboBoxProperty, which finds each table among the model's
            // properties and would get no table for a name not added here.
            Tables.ForEach(t => model.Tables.AddTableProperty(t.Key, t.Value));
            Lookups.ForEach(t => model.Lookups.AddLookupsProperty(t.Key, t.Value));

            this.AddComboBoxProperty(model);

            // Both commands ignore their parameter.
            this.model.SaveCommand = new RelayCommand<PatientChartPtaIVViewModel>((o) => this.SaveCommand());
            this.model.CancelCommand = new RelayCommand<PatientChartPtaIVViewModel>((o) => this.CancelCommand());
            // Listeners are attached only after the initial values are in place, so the defaulting
            // above does not trigger the handlers.
            this.AddWeakEventListener();
            // The null arguments set the initial visibility from the loaded values.
            // OnActionChanged still clears both witnesses when PT_VERIFIED is not "1", while
            // OnTransfusionConsentChanged leaves the comments alone because args is null.
            OnActionChanged(null, null);
            OnTransfusionConsentChanged(null, null);

            // Compared as text, so a stored 1 of any numeric type and the string "1" both tick the
            // box.
            if (Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.UNIT_COMPLETE].ToSafeString() == "1")
            {
                model.IsUnitCompleted = true;
            }

        }

        private void AddWeakEventListener()
        {
            // PT_VERIFIED drives the witness fields and TRANSFUSION_CONSENT drives the
            // implied-reason area, both on the main row; the third listener watches the separate
            // site row.
            this.AddWeakEventListener(Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS], this.OnActionChanged, ColumnStringDeclarations.PT_VERIFIED);
            this.AddWeakEventListener(Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS], this.OnTransfusionConsentChanged, ColumnStringDeclarations.TRANSFUSION_CONSENT);
            this.AddWeakEventListener(Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS_SITE], this.OnImpliedReasonSelect, ColumnStringDeclarations.SITE_ADMINISTERED_TEXT);
        }

        /// <summary>
        /// Triggers when value is changed for combo box
        /// </summary>
        /// <param name="source">Event source</param>
        /// <param name="args">Event arguments</param>
        private void OnActionChanged(object source, PropertyChangedEventArgs args)
        {
            // Hidden first and shown again only for "1", so null, "0" or any other value leaves it
            // hidden.
            model.IsWitnessVisible = false;
            if (Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.PT_VERIFIED].ToSafeString() == "1")
            {
                model.IsWitnessVisible = true;
            }
            else
            {
                // The site row's change raising is switched off around the clearing and switched
                // back on after.
                Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS_SITE].IsStopRaiseChange = true;
                Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.WITNESS1] = null;
                // Each witness is cleared both in the row and in the model's table, so the row
                // data and the bound view agree.
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOOD_PRODUCTS).SetValue<string>(ColumnStringDeclarations.WITNESS1, null);
                Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.WITNESS2] = null;
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOOD_PRODUCTS).SetValue<string>(ColumnStringDeclarations.WITNESS2, null);
                Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS_SITE].IsStopRaiseChange = false;
            }
        }

        /// <summary>
        /// Runs when an implied reason is chosen. It turns the chosen value into its display text
        /// and adds it to the record's comments.
        /// </summary>
        private void OnImpliedReasonSelect(object source, PropertyChangedEventArgs args)
        {
            StringBuilder BloodProductcomments = new StringBuilder();
            string label = string.Empty;

            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS_SITE].IsStopRaiseChange = true;
            // Finds the CONSENTREASON entry whose Value equals the chosen value; with no match the
            // null-conditional operator yields null instead of a display text.
            label = Lookups[LookupStringDeclarations.CONSENTREASON].Cast<LookupValue>().FirstOrDefault(l => l.Value.Equals(Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS_SITE][ColumnStringDeclarations.SITE_ADMINISTERED_TEXT]))?.Display.ToSafeString();
            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS_SITE].IsStopRaiseChange = false;
      
            // Three cases, with label "X": empty comments become "Implied/Emergent Reason :\nX";
            // comments "abc" without that heading become "abc ,\nImplied/Emergent Reason :\nX";
            // comments that already hold the heading get " ,\nX" appended. Each new selection
            // appends again, so repeated choices add to the text and do not replace it.
            if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.BLOOD_PRODUCT_COMMENTS].ToSafeString()))
            {
                BloodProductcomments = BloodProductcomments.Append("Implied/Emergent Reason :\n" + label.ToSafeString());
            }
            else if (!Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.BLOOD_PRODUCT_COMMENTS].ToSafeString().Contains("Implied/Emergent Reason :"))
            {
                BloodProductcomments = BloodProductcomments.Append(Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.BLOOD_PRODUCT_COMMENTS].ToSafeString() + " ,\nImplied/Emergent Reason :\n" + label.ToSafeString());
            }
            else
            {
                BloodProductcomments = BloodProductcomments.Append(Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.BLOOD_PRODUCT_COMMENTS].ToSafeString() + " ,\n" + label.ToSafeString());
            }
            // The row and the model both receive the built string.
            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.BLOOD_PRODUCT_COMMENTS] = BloodProductcomments.ToString();
            // The model is set as well as the row, so the bound comments field shows the new text.
            model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOOD_PRODUCTS).SetValue<string>("BLOOD_PRODUCT_COMMENTS", BloodProductcomments.ToSafeString());

            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS_SITE].IsStopRaiseChange = true;
            // Cleared and refilled in place rather than replaced, so the dictionary entry, which
            // the IMPLIEDREASONVALUE getter reads on each call, still points to the same
            // collection.
            Lookups[LookupStringDeclarations.CONSENTREASON].Clear();
            Lookups[LookupStringDeclarations.CONSENTREASON].AddRange(new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.CONSENTREASON)));
            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS_SITE].IsStopRaiseChange = false;
        }

        private void OnTransfusionConsentChanged(object source, PropertyChangedEventArgs args)
        {
            // Hidden unless consent is "-1" (Implied/Emergent).
            model.IsImpliedReasonVisible = false;

            if (Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.TRANSFUSION_CONSENT].ToSafeString() == "-1")
            {
                model.IsImpliedReasonVisible = true;
            }
            else if (args != null)
            {
                // Only a real change event (args not null) clears the comments, so opening a
                // record keeps any saved text. The clear removes all comment text, not only the
                // implied-reason part.
                Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS].IsStopRaiseChange = true;
                Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.BLOOD_PRODUCT_COMMENTS] = null;
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOOD_PRODUCTS).SetValue<string>("BLOOD_PRODUCT_COMMENTS", null);
                Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS].IsStopRaiseChange = false;

            }
        }

        /// <summary>
        /// Call to save data when save button click.
        /// </summary>
        private void SaveCommand()
        {
            // Passed to GetBloodAdminSequence as its second argument; it is 1 on every save.
            int sequence = 1;
           
            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.PRID] = BloodProductAdminPta[ColumnStringDeclarations.PRID];
            // PTA is set to 1 and UNIT_COMPLETE is reset to 0 before the tick box sets it to 1, so
            // the column always ends as 0 or 1.
            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.PTA] = 1;
            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.UNIT_COMPLETE] = 0;
            if (model.IsUnitCompleted == true)
            {
                Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.UNIT_COMPLETE] = 1;
            }
            // SEQ is replaced on every save with the value the service returns for this PRID, not
            // kept from the row loaded in AttachModel.
            Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS]["SEQ"] =patientChartMedsIVService.GetBloodAdminSequence(Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][ColumnStringDeclarations.PRID].SafeConvert<decimal>(), sequence);

                     
            // Only the main row is written; the site row and the chart and patient rows are not
            // saved here.
            patientChartMedsIVService.SavePatientDetails(Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS], ColumnStringDeclarations.SQL_PR_BLOOD_PRODUCTS_ID, TableStringDeclarations.PR_BLOOD_PRODUCTS, ColumnStringDeclarations.SQL_PR_BLOOD_PRODUCTS_ID);
            // Closes right after the save call, with no check of its result.
            model.Close();
         
        }

        /// <summary>
        /// This method closes the ePCR window
        /// </summary>
        private void CancelCommand()
        {
            // With no edits the dialog closes at once. With edits it closes only on Yes, after
            // rejecting the main row's changes; No leaves the dialog open.
            if (this.IsRowModified())
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS].RejectChanges();
                    model.Close();
                }
            }
            else
            {
                model.Close();
            }
        }

        /// <summary>
        /// Check if row is modified or not.
        /// </summary>
        /// <returns>true if row is modified, else false.</returns>
        private bool IsRowModified()
        {
            object Prev_Value;
            object Curnt_Value;
            // Compares each column's original and current values as strings, so an original
            // decimal 5 and a current "5" count as unchanged.
            for (int item = 0; item < Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS].PropertyNames.Length; item++)
            {
                Prev_Value = Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS].GetOriginalValue(Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS].PropertyNames[item]);
                Curnt_Value = Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS][Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS].PropertyNames[item]];
                // PRID is skipped, as are columns whose current value is null, so clearing a field
                // to null alone does not make the row count as modified.
                if (Curnt_Value != null && (Tables[TableStringDeclarations.PR_BLOOD_PRODUCTS].PropertyNames[item] != ColumnStringDeclarations.PRID && Prev_Value.ToSafeString() != Curnt_Value.ToSafeString()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Add property for combo box.
        /// </summary>
        /// <param name="tables">Tables model.</param>
        /// <param name="tableName">Table name</param>
        /// <param name="propertyName">Table name</param>
        /// <param name="lookupType">Lookup context object</param>
        /// <param name="lookupForProperty">Property from DB.</param>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            // Upper-cased so it matches the model's table property names and the Tables keys.
            tableName = tableName.ToUpper();
            // The model table must already have been added; with no match the key is null and the
            // next line throws.
            IPropertyDefinition key = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
            DynamicModel table = key.Getter(tables) as DynamicModel;
            // Adds a LookupValue property to the model table. The getter returns the first lookup
            // entry whose Value matches the row column under ObjectExtensions.Compare. The setter
            // stores that entry's Value, or null for no choice, in the row and raises change
            // events for both the combo property and the raw column.
            table.Property(propertyName, typeof(LookupValue),
            () => Lookups[lookupType].Where(l => ObjectExtensions.Compare((l as LookupValue).Value, Tables[tableName][lookupForProperty])).FirstOrDefault(), (s) =>
            {
                Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                table.RaisePropertyChangedEvent(propertyName);
                table.RaisePropertyChangedEvent(lookupForProperty);
            });
        }

        /// <summary>
        /// Ten combo properties. YESNO backs both PT_VERIFIED and CROSS_MATCHED.
        /// SITE_ADMINISTERED_TEXT is bound twice: on the site row for the implied reason and on the
        /// main row for the site administered.
        /// </summary>
        private void AddComboBoxProperty(BloodProductAdminViewModel model)
        {
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "BLOODTYPEVALUE", LookupStringDeclarations.BLOODTYPE, ColumnStringDeclarations.BLOOD_TYPE);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "PTVERIFIEDVALUE", LookupStringDeclarations.YESNO, ColumnStringDeclarations.PT_VERIFIED);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "BLOODPRODUCTVALUE", LookupStringDeclarations.BLOODPRODUCT, ColumnStringDeclarations.BLOOD_PRODUCT);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "CLINICALINDICATORVALUE", LookupStringDeclarations.CLINICALINDICATOR, ColumnStringDeclarations.CLINICAL_INDICATOR);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "CROSSMATCHEDVALUE", LookupStringDeclarations.YESNO, ColumnStringDeclarations.CROSS_MATCHED);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "TRANSFUSIONORDERVALUE", LookupStringDeclarations.TRANSFUSIONORDER, ColumnStringDeclarations.TRANSFUSION_ORDER);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "TRANSFUSIONCONSENTVALUE", LookupStringDeclarations.TRANSFUSIONCONSENT, ColumnStringDeclarations.TRANSFUSION_CONSENT);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS_SITE, "IMPLIEDREASONVALUE", LookupStringDeclarations.CONSENTREASON, ColumnStringDeclarations.SITE_ADMINISTERED_TEXT);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "TRANSFUSIONBYVALUE", LookupStringDeclarations.TRANSFUSIONBY, ColumnStringDeclarations.TRANSFUSION_BY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_BLOOD_PRODUCTS, "SITEADMINISTEREDVALUE", LookupStringDeclarations.SITEADMINISTERED, ColumnStringDeclarations.SITE_ADMINISTERED_TEXT);
        }    

        /// <summary>
        /// Shows the blood product admin window.
        /// </summary>
        /// <param name="parentWindow">Parent window for this window.</param>
        /// <param name="chartTitle">Display title string</param>
        /// <param name="chartModel">ChartModel object</param>
        /// <returns>Return true or false whether either OK is clicked or close.</returns>
        public bool? ShowNewWindow(IView parentWindow, string chartTitle, ChartViewModel chartModel)
        {
            model.DisplayTitle = chartTitle;
            model.ChartModel = chartModel;
            // Returns true only when the dialog result is true, so the nullable return here is
            // never null.
            if (this.model.ShowDialog(parentWindow).Value)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks whether the given column of the given table holds 1.
        /// </summary>
        /// <param name="tableName">Table name</param>
        /// <param name="columnName">Column name</param>
        /// <returns>true if the column value is 1, else false.</returns>
        private bool IsColumnSet(string tableName, string columnName)
        {
            // Convert.ToInt32 maps null to 0, so an empty column gives false; "1" or a numeric 1
            // gives true, and a non-numeric string throws FormatException.
            return Convert.ToInt32(Tables[tableName][columnName]) == 1;
        }
	

    }
}
