namespace telviRo.Application.Controllers
{
    using System.Collections.Generic;
    using System.Linq;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Services.Interfaces;
    using System.Collections.ObjectModel;
    using System;
    using telviRo.Data.Repositories;
    using System.ComponentModel;

    /// <summary>
    /// Represents presentor for managing patient billing details.
    /// </summary>
    public class PatientBillingDetailsController : telviRo.Framework.Controller
    {
        /// <summary>
        /// The default guarantor value for patient.
        /// </summary>
        private const decimal DefaultGuarantor = 0;

        /// <summary>
        /// The model containing all the data for this controller
        /// </summary>
        private PatientBillingDetailsViewModel model;

        /// <summary>
        /// The instance of Billing Information service to perform the operations related to patient's billing information.
        /// </summary>
        private IBillingInformationService billingInformationService;

        /// <summary>
        /// The instances of localized billing value
        /// </summary>
        private PatientBillingDetails patientBillingDetails;

        /// <summary>
        /// The lookup service instance.
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// The patient record Id for which billing information state is created.
        /// </summary>
        private decimal? patientId;

        /// <summary>
        /// The patient record id.
        /// </summary>
        private decimal? patientRecordId;

        /// <summary>
        /// the default value for patient. whether its active or inActive
        /// </summary>
        private const int defaultActive = 1;

        /// <summary>
        /// The default value for patient. Used for indicating the guarantor.
        /// </summary>
        private const int defaultGuarantor = 0;

        /// <summary>
        /// IMessage dialog service which will perform the operation in a UI level. Write a message based on the button click.
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// Dictionary contains all the tables.
        /// </summary>
        private Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// Dictionary contains all the lookups that are required for the this form.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>
                                                                 {
                                                                     { LookupStringDeclarations.BILLPAYORS, LookupStringDeclarations.BILLPAYORS },
                                                                     { LookupStringDeclarations.BILLINGPRIORITY, LookupStringDeclarations.BILLINGPRIORITY },
                                                                 };      
        
        /// <summary>
        /// Initializes a new instance of the PatientBillingDetailsController class.
        /// </summary>
        /// <param name="billingInformationViewModel">Billing Information View Model reference</param>
        /// <param name="model">Patient Billing details model</param>
        /// <param name="patientBillingDetails">Patient Billing entity with PatientID, PatientRecordID,BillingId</param>
        /// <param name="billingInformationService">Instance of billing information service.</param>
        /// <param name="lookupService">lookup service instance</param>
        /// <param name="messageBoxService">instance of messase box service</param>
        internal PatientBillingDetailsController(BillingInformationViewModel billingInformationViewModel, PatientBillingDetailsViewModel model, PatientBillingDetails patientBillingDetails, IBillingInformationService billingInformationService, ILookupService lookupService, IMessageBoxService messageBoxService)
        {
            // Dependencies are stored before AttachModel, which uses the service, the lookup
            // service and the billing details.
            this.billingInformationService = billingInformationService;
            this.lookupService = lookupService;
            this.model = model;
            this.patientBillingDetails = patientBillingDetails;
            this.messageBoxService = messageBoxService;

            this.AttachModel();
        }

        /// <summary>
        /// Shows the patient billing details contact window.
        /// </summary>
        /// <param name="title">The title of the patient billing details window.</param>
        /// <param name="parentWindow">The parent window of the patient billing details window.</param>
        /// <returns>True if the user performs a valid operation; else, false.</returns>
        public bool? ShowWindow(string title, IView parentWindow)
        {
            // The title is set on every call, so each opening can name its own purpose.
            model.DisplayTitle = title;
            return model.ShowDialog(parentWindow);
        }

        private void CreateConstantLookups()
        {
            // Only a blank and an Active entry are offered. Choosing blank writes null into
            // ACTIVE.
            model.Lookups[LookupStringDeclarations.ACTIVE] = new ObservableCollection<object> 
            {
                new LookupValue { Display = string.Empty, Value = null },
                new LookupValue { Display = "Active", Value = 1 }
            };
        }

        private void AttachModel()
        {
            // A typed COMPANY name wins. Only when it is blank is the display text of the coded
            // payor looked up, and with neither set the result is empty.
            Func<string> localGetCompanyName = () =>
            {
                string companyName = string.Empty;

                if (string.IsNullOrEmpty(tables[TableStringDeclarations.PT_BILLING]["COMPANY"].ToSafeString()))
                {
                    if (!string.IsNullOrEmpty(tables[TableStringDeclarations.PT_BILLING]["COMPANY_CODED"].ToSafeString()))
                    {
                        companyName =
                            model.Lookups[LookupStringDeclarations.BILLPAYORS].Cast<LookupValue>().FirstOrDefault(l => l.Value.Equals(tables[TableStringDeclarations.PT_BILLING][ColumnStringDeclarations.COMPANY_CODED])).Display.ToSafeString();
                    }
                }
                else
                {
                    companyName = tables[TableStringDeclarations.PT_BILLING]["COMPANY"].ToSafeString();
                }

                return companyName;
            };

            using (new Tracer("PatientBillingDetailsController-AttachModel"))
            {
                this.patientRecordId = this.patientBillingDetails.PatientRecordId;
                this.patientId = this.patientBillingDetails.PatientId;

                // A new record starts from an empty editable row seeded with the patient ids,
                // active = 1 and guarantor = 0. AcceptChanges then makes these seeds the baseline,
                // so Cancel on an untouched new entry closes without asking.
                if (patientBillingDetails.IsNewBillingRecord)
                {
                    tables[TableStringDeclarations.PT_BILLING] = billingInformationService.GetEditableBillingDetails(null);                    
                    tables[TableStringDeclarations.PT_BILLING][ColumnStringDeclarations.PTID] = this.patientId;
                    tables[TableStringDeclarations.PT_BILLING][ColumnStringDeclarations.PRID] = this.patientRecordId;
                    tables[TableStringDeclarations.PT_BILLING][ColumnStringDeclarations.ACTIVE] = defaultActive;
                    tables[TableStringDeclarations.PT_BILLING][ColumnStringDeclarations.GUARANTOR] = defaultGuarantor;
                    tables[TableStringDeclarations.PT_BILLING].AcceptChanges();
                }
                else
                {
                    // An existing entry is loaded by its BillingId, and its stored values become
                    // the baseline.
                    tables[TableStringDeclarations.PT_BILLING] = billingInformationService.GetEditableBillingDetails(patientBillingDetails.BillingId);
                    tables[TableStringDeclarations.PT_BILLING].AcceptChanges();
                }

                // Order matters here. Tables must be registered before AddComboBoxProperty looks
                // each one up by name in model.Tables. Lookups must also be filled before the
                // combo getters and the company-name function read them.
                this.RegisterTables();

                this.FillLookUps();

                this.AddComboBoxProperty();

                this.model.SaveCommand = new RelayCommand<PatientNeonatalViewModel>(o => this.SaveCommand());

                this.model.CancelCommand = new RelayCommand<PatientNeonatalViewModel>(o => this.CancelCommand());
                // Runs after FillLookUps because a coded payor is resolved through the BILLPAYORS
                // list.
                this.model.CompanyName = localGetCompanyName();

                // Removing before adding keeps a single COMPANY_CODED listener even if this code
                // runs more than once on the same row.
                this.RemoveWeakEventListener(tables[TableStringDeclarations.PT_BILLING], this.OnSelectAll, "COMPANY_CODED");
                this.AddWeakEventListener(tables[TableStringDeclarations.PT_BILLING], this.OnSelectAll, "COMPANY_CODED");
            }
        }

        /// <summary>
        /// Registers the viewmodel tables to the model
        /// </summary>
        private void RegisterTables()
        {
            using (new Tracer("PatientBillingDetailsController-RegisterTables"))
            {
                this.tables.ForEach(t => this.model.Tables.AddTableProperty(t.Key, t.Value));
            }
        }

        /// <summary>
        /// Set the text box based on the selected value in combo box
        /// </summary>
        /// <param name="source">source that raise the event</param>
        /// <param name="e">Property changed event argument</param>
        private void OnSelectAll(object source, PropertyChangedEventArgs e)
        {
            // When the coded payor changes, the text field shows that payor's display name.
            this.model.CompanyName = (model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PT_BILLING).GetValue<LookupValue>(PropertyStringDeclarations.BILLPAYORSVALUE)).Display;
        }

        /// <summary>
        /// Loads the lookup against its type
        /// </summary>
        private void FillLookUps()
        {
            using (new Tracer("PatientBillingDetailsController-FillLookUps"))
            {
                // The insured list is specific to this patient record rather than a shared lookup.
                this.model.Lookups[LookupStringDeclarations.INSURED] = new System.Collections.ObjectModel.ObservableCollection<object>(this.billingInformationService.GetInsuredDetails(this.patientRecordId));

                // Keys are upper-cased because AddPropertyForComboBox upper-cases the lookup type
                // before indexing Lookups.
                this.lookupsRequired.ForEach(l => this.model.Lookups[l.Key.ToUpper()] = new System.Collections.ObjectModel.ObservableCollection<object>(this.lookupService.GetLookupFor(l.Value.ToUpper())));
                // Runs after the service lookups, so the constant ACTIVE list is the one used.
                this.CreateConstantLookups();
            }
        }
     
        /// <summary>
        /// To perform the combinational operation of ViewModel object and table object to the readonly models
        /// </summary>
        private void AddComboBoxProperty()
        {
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PT_BILLING, PropertyStringDeclarations.ACTIVEVALUE, LookupStringDeclarations.ACTIVE, ColumnStringDeclarations.ACTIVE);
            // The insured combo stores its choice in the GUARANTOR column.
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PT_BILLING, PropertyStringDeclarations.INSUREDVALUE, LookupStringDeclarations.INSURED, ColumnStringDeclarations.GUARANTOR);
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PT_BILLING, PropertyStringDeclarations.BILLPAYORSVALUE, LookupStringDeclarations.BILLPAYORS, ColumnStringDeclarations.COMPANY_CODED);
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PT_BILLING, PropertyStringDeclarations.PRIORITYVALUE, LookupStringDeclarations.BILLINGPRIORITY, ColumnStringDeclarations.PRIORITY);
        }

        /// <summary>
        /// Adding a property for dropdown in view model
        /// </summary>
        /// <param name="tables">model which contains dynamic model</param>
        /// <param name="tableName">Name of the table to fetch the table from the table dictionary</param>
        /// <param name="propertyName">Name of the combobox property</param>
        /// <param name="lookupType">lookup collection property in the view model</param>
        /// <param name="lookupForProperty">The value for the lookup</param>
        /// <param name="nullValue">null value of the property</param>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty, object nullValue = null)
        {
            // Upper-cased to match the registered table and lookup names. For example,
            // "pt_billing" and "PT_BILLING" reach the same table.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            var tablePropertyDefinition = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();

            var table = tablePropertyDefinition.Getter(tables) as DynamicModel;

            // The getter returns the lookup entry whose Value matches the column. The setter
            // writes that Value, or nullValue when cleared, then raises both names so the combo
            // and anything watching the column refresh. For COMPANY_CODED this raise is what fires
            // OnSelectAll.
            table.Property(propertyName, typeof(LookupValue), () => this.model.Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(this.tables[tableName][lookupForProperty])).FirstOrDefault(), (s) =>
            {
                this.tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : nullValue;
                table.RaisePropertyChangedEvent(propertyName);
                table.RaisePropertyChangedEvent(lookupForProperty);
            });
        }

        /// <summary>
        /// To perform the save operation in the controller
        /// </summary>
        private void SaveCommand()
        {
            // A blank guarantor is saved as 0.
            if (string.IsNullOrEmpty(tables[TableStringDeclarations.PT_BILLING][ColumnStringDeclarations.GUARANTOR].ToSafeString()))
            {
                tables[TableStringDeclarations.PT_BILLING][ColumnStringDeclarations.GUARANTOR] = PatientBillingDetailsController.DefaultGuarantor;
            }

            // Null display texts become empty so the Equals call in the search below can run on
            // every entry.
            foreach (var v in model.Lookups[LookupStringDeclarations.BILLPAYORS].Cast<LookupValue>())
            { 
                if (v.Display == null)
                {
                    v.Display = "";
                }
            }

            // The typed name is matched to a payor ignoring case, so "acme" finds "ACME". On a
            // match, the code is stored and the free text cleared. With no match and a non-empty
            // name, the free text is stored and the code cleared. With an empty name and no match,
            // both columns are left as they are.
            LookupValue itemCodedCompany = model.Lookups[LookupStringDeclarations.BILLPAYORS].Cast<LookupValue>().FirstOrDefault(l => l.Display.Equals(this.model.CompanyName, StringComparison.InvariantCultureIgnoreCase));

            if (itemCodedCompany == null)
            {
                if (!string.IsNullOrEmpty(this.model.CompanyName))
                {
                    tables[TableStringDeclarations.PT_BILLING]["COMPANY"] = this.model.CompanyName;
                    tables[TableStringDeclarations.PT_BILLING][ColumnStringDeclarations.COMPANY_CODED] = null;
                }
            }           
            else
            {
                tables[TableStringDeclarations.PT_BILLING]["COMPANY"] = null;
                tables[TableStringDeclarations.PT_BILLING][ColumnStringDeclarations.COMPANY_CODED] = itemCodedCompany.Value;
            }

            // The row is passed together with its table name and the id column name used for the
            // save.
            this.billingInformationService.SavePatientDetails(this.tables[TableStringDeclarations.PT_BILLING], ColumnStringDeclarations.SQL_PT_BILLING_ID, TableStringDeclarations.PT_BILLING, ColumnStringDeclarations.SQL_PT_BILLING_ID);

            this.model.Close();
        }

        /// <summary>
        /// To perform the cancel operation in the controller.
        /// </summary>
        private void CancelCommand()
        {
            using (new Tracer("PatientBillingDetailsController-CancelCommand"))

            if (this.IsRowModified())
            {
                var answer = this.messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No);

                if (answer == CustomDialogResult.Yes)
                {
                    this.tables[TableStringDeclarations.PT_BILLING].RejectChanges();
                    this.model.Close();
                }
            }
            else
            {
                this.model.Close();
            }
        }
       
        /// <summary> 
        /// Determines whether value is modified in the Patient Billing Details model and returns true.
        /// </summary>
        /// <returns>Row Is modified - returns true else false</returns>
        private bool IsRowModified()
        {
            using (new Tracer("PatientBillingDetailsController-IsRowModified"))
            {
                object changedValue = null;

                for (int i = 0; i < this.tables[TableStringDeclarations.PT_BILLING].PropertyNames.Length; i++)
                {
                    var e = this.tables[TableStringDeclarations.PT_BILLING].GetOriginalValue(this.tables[TableStringDeclarations.PT_BILLING].PropertyNames[i]);
                    {
                        changedValue = this.tables[TableStringDeclarations.PT_BILLING][this.tables[TableStringDeclarations.PT_BILLING].PropertyNames[i]];
                    }

                    // Values are trimmed before comparing, so a difference only in surrounding
                    // spaces does not trigger the discard prompt.
                    if (e.ToSafeString().Trim() != changedValue.ToSafeString().Trim())
                    {
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
