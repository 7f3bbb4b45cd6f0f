/*
 * Backs a billing information view for one patient record. AttachModel loads lookup lists and
 * editable table rows from the billing and lookup services and registers them on the view model.
 * It then adds derived combo-box and multi-select properties that translate between stored codes
 * and lookup entries, subscribes to row changes and wires the commands. Each row change starts a
 * new thread that saves that row under a static lock, while a task drives chart highlighting.
 * Commands open child windows for billing records and NPP history, and after each dialog or
 * deletion they reload the billing list and prior-authorization lookup. AttachModel must run
 * first, because every handler and command reads the model, tables, lookups and ids it sets.
 */
#region The Namespaces
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Collections.ObjectModel;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Application.Services.Interfaces;
using telviRo.Application;
using telviRo.Domain;
using telviRo.Data.Repositories;
using System.Threading.Tasks;
#endregion


namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Holds per-record state set by AttachModel: the row dictionary, the lookup dictionary, the
    /// cached PCS reasons and the ids used by every service call.
    /// </summary>
    public class BillingInformationController : Controller
    {
        #region Class Variable declaration

        /// <summary>
        /// Read by OnChangedPR_MAIN, so PR_MAIN edits are saved only while this chart's current
        /// view is the billing view.
        /// </summary>
        private ChartViewModel chartViewModel;

        /// <summary>
        /// The model
        /// </summary>
        private BillingInformationViewModel model;

        /// <summary>
        /// The BillingInformation service
        /// </summary>
        private IBillingInformationService billingInformationService;

        /// <summary>
        /// The LookupBaseService service
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// The factory for patient BillingInformation details controller
        /// </summary>
        private Func<BillingInformationViewModel, PatientBillingDetails, PatientBillingDetailsController> lazyPatientBillingDetailsController;

        /// <summary>
        /// The patient BillingInformation detail controller
        /// </summary>
        private PatientBillingDetailsController patientBillingDetailsController;

        /// <summary>
        /// Set from a non-null decimal in AttachModel and written into the PT_NPP row as PTID on
        /// every NPP save.
        /// </summary>
        private decimal? patientId;

        /// <summary>
        /// Set from a non-null decimal in AttachModel, passed to every service query here and
        /// stamped as PRID into rows before they are saved.
        /// </summary>
        private decimal? patientRecordId;

        /// <summary>
        /// Owner passed to every child window this controller opens.
        /// </summary>
        IView parentWindow;

        /// <summary>
        /// The messagebox service
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// Private variable declarations
        /// </summary>
        private Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// Keyed by lookup name. The combo and multi-select getters read this dictionary each time
        /// they run, so replacing the PRIORAUTH entry later changes what those properties resolve
        /// against.
        /// </summary>
        private Dictionary<string, ObservableCollection<dynamic>> lookups = new Dictionary<string, ObservableCollection<dynamic>>();

        /// <summary>
        /// Stored PCS reason rows for the record; reloaded before and after each PCS save and read
        /// by GetAllPcsReason.
        /// </summary>
        private DataTable allPCSReasons;

        /// <summary>
        /// Builds an NPP history controller from a history table fetched at the time the command
        /// runs.
        /// </summary>
        private Func<DataTable, NPPHistoryController> lazyNPPHistoryController;
         private NPPHistoryController nppHistoryController;

         /// <summary>
         /// One list shared by all highlight tasks; it is passed both to CanInvokeHighlight and to
         /// the highlight callbacks.
         /// </summary>
         private List<string> properties = new List<string>();

        /// <summary>
        /// Static, so saves from every instance of this controller run one at a time.
        /// </summary>
        private static readonly object saveLock = new object();
        #endregion Class Variable declaration

        #region Construction and Cleanup

        /// <summary>
        /// Initializes a new instance of the <see cref="BillingInformationController"/> class.
        /// </summary>
        /// <param name="billingInformationService">The BillingInformation service.</param>
        /// <param name="lookupService">The lookup service.</param>
        /// <param name="parentWindow">The parentWindow.</param>
        /// <param name="messageBoxService">The messagebox service.</param>
        /// <param name="lazyPatientBillingDetailsController">The factory for patient BillingInformation detail controller.</param>
        internal BillingInformationController(IBillingInformationService billingInformationService, ILookupService lookupService, IView parentWindow, IMessageBoxService messageBoxService, Func<BillingInformationViewModel, PatientBillingDetails, PatientBillingDetailsController> lazyPatientBillingDetailsController, Func<DataTable, NPPHistoryController> lazyNPPHistoryController)
        {
            this.billingInformationService = billingInformationService;
            this.lookupService = lookupService;
            this.lazyPatientBillingDetailsController = lazyPatientBillingDetailsController;
            this.parentWindow = parentWindow;
            this.messageBoxService = messageBoxService;
            this.lazyNPPHistoryController = lazyNPPHistoryController;
        }

        /// <summary>
        /// Attaches the model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="patientId">The patient id.</param>
        /// <param name="prid">The pr id.</param>
        public void AttachModel(BillingInformationViewModel model, decimal patientId, decimal prid, TableRow prMain, ChartViewModel chartViewModel)
        {
            using (Tracer tracer = new Tracer("BillingInformationController-AttachModel"))
            {
                this.model = model;
                // The chart model is looked up by record id; every highlight task below goes
                // through it.
                model.ChartModel = FenveVoContext.Current.GetChartModel((object)prid);

                this.patientId = patientId;
                this.patientRecordId = prid;
                this.chartViewModel = chartViewModel;
                // Each lookup is copied into a new ObservableCollection. PRIORAUTH comes from the
                // billing service instead of the lookup service because it depends on the record's
                // billing entries.
                lookups[LookupStringDeclarations.NPP] = new ObservableCollection<dynamic>(lookupService.GetLookupFor(LookupStringDeclarations.NPP));
                lookups[LookupStringDeclarations.CONSENT] = new ObservableCollection<dynamic>(lookupService.GetLookupFor(LookupStringDeclarations.CONSENT));
                lookups[LookupStringDeclarations.PRIMARYPAYMETHOD] = new ObservableCollection<dynamic>(lookupService.GetLookupFor(LookupStringDeclarations.PRIMARYPAYMETHOD));
                lookups[LookupStringDeclarations.PCSPROVIDER] = new ObservableCollection<dynamic>(lookupService.GetLookupFor(LookupStringDeclarations.PCSPROVIDER));
                lookups[LookupStringDeclarations.PCSREASON] = new ObservableCollection<dynamic>(lookupService.GetLookupFor(LookupStringDeclarations.PCSREASON));
                lookups[LookupStringDeclarations.X12PAYERTYPE] = new ObservableCollection<dynamic>(lookupService.GetLookupFor(LookupStringDeclarations.X12PAYERTYPE));
                lookups[LookupStringDeclarations.PRIORAUTH] = new ObservableCollection<dynamic>(billingInformationService.GetPriorAuthorizationDetails(patientRecordId));
                // SERVICES is only read here, for the pay method check, and gets no change
                // listener.
                tables[TableStringDeclarations.SERVICES] = billingInformationService.ServiceDetails;
                tables[TableStringDeclarations.PT_NPP] = billingInformationService.GetEditableNppDetails(patientRecordId);
                tables[TableStringDeclarations.PR_MAIN] = prMain;
                tables[TableStringDeclarations.PR_PAYMENT] = billingInformationService.GetPrimaryPaymentDetails(patientRecordId);
                tables[TableStringDeclarations.PR_PCS_REASON] = billingInformationService.GetEditablePCSReason(patientRecordId);
                // PRID is written and committed, and the ID column filled, before any listener is
                // attached further down, so these writes start no save thread.
                tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.PRID] = patientRecordId;
                tables[TableStringDeclarations.PR_PCS_REASON].AcceptChanges();
                allPCSReasons = billingInformationService.GetPCSReason(patientRecordId);
                // The ID column holds all stored reason ids, each followed by the delimiter: rows
                // with ids 3 and 7 give "3", delimiter, "7", delimiter. The multi-select property
                // parses this string.
                tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.ID] = GetAllPcsReason();

                // Rows and lookups must be registered on the model before AddComboBoxProperty and
                // AddMultipleSelectionProperty run, because those fetch each row's DynamicModel by
                // table name.
                tables
                    .ForEach((t) =>
                    {
                        this.model.Tables.AddTableProperty(t.Key, t.Value);
                    });
                lookups
                    .ForEach((t) =>
                    {
                        this.model.Lookups.AddLookupsProperty(t.Key, t.Value);
                    });


                // The NPP selector is shown only when the lookup has two or more entries; a single
                // entry hides it.
                if (lookups[LookupStringDeclarations.NPP] != null)
                {
                    model.IsNppVisible = lookups[LookupStringDeclarations.NPP].Count > 1;
                }

                GetBillingDetails();
                AddComboBoxProperty();
                AddMultipleSelectionProperty();

                // Listeners are attached after every row is filled, so loading the rows does not
                // trigger saves.
                AddWeakEventListener(tables[TableStringDeclarations.PT_NPP], OnChangedPT_NPP);
                AddWeakEventListener(tables[TableStringDeclarations.PR_MAIN], OnChangedPR_MAIN);
                AddWeakEventListener(tables[TableStringDeclarations.PR_PAYMENT], OnChangedPR_PAYMENT);
                AddWeakEventListener(tables[TableStringDeclarations.PR_PCS_REASON], OnChangedPR_PCSREASON);

               

                // Visible only when the trimmed value is exactly "1"; a null value becomes an
                // empty string through ToSafeString and hides it.
                if (tables[TableStringDeclarations.SERVICES]["PT_METHODOFPAYMENT"].ToSafeString().Trim().Equals("1")) 
                {
                    this.model.IsPrimaryPayMethodVisible = true;
                }
                else
                {
                    this.model.IsPrimaryPayMethodVisible = false;
                }

                // Open and Delete are enabled only with a selected billing record. The NPP history
                // command's enable check calls the service each time it is evaluated.
                this.model.NewBillingInformationCommand = new RelayCommand<BillingInformationViewModel>(o => NewBillingInformationCommand());
                this.model.OpenBillingInformationCommand = new RelayCommand<PatientNeonatalViewModel>(o => OpenBillingInformationCommand(), o => CanOpenBillingInformationCommand());
                this.model.DeleteBillingInformationCommand = new RelayCommand<PatientNeonatalViewModel>(o => DeleteBillingInformationCommand(), o => CanDeleteBillingInformationCommand());
                this.model.DeleteBillingInformationCommand = new RelayCommand<PatientNeonatalViewModel>(o => DeleteBillingInformationCommand(), o => CanDeleteBillingInformationCommand());
                this.model.MouseDoubleClickCommand = new RelayCommand<OtherPatientInfoViewModel>(o => MouseDoubleClickCommand());
                this.model.NppHistoryCommand = new RelayCommand<BillingInformationViewModel>(o => OpenNPPHistoryInformationCommand(), o => CanShowNppHistoryInformationCommand());
            }
        }

        /// <summary>
        /// Mirrors CanOpenBillingInformationCommand, because a double-click does not pass through
        /// the command's enable check.
        /// </summary>
        void MouseDoubleClickCommand()
        {
            if (model.SelectedPatientBillingInformation != null)
            {
                OpenBillingInformationCommand();
            }
        }

        /// <summary>
        /// If in the PT_NPP table the propert/column value changes
        /// </summary>
        /// <param name="Args">EventArgs</param>
        private void OnChangedPT_NPP(object sender, PropertyChangedEventArgs args)
        {
            // Each edit starts its own thread. The threads queue on saveLock, so quick successive
            // edits are saved one after another, while the highlight task runs without waiting for
            // the save.
            new Thread(SaveNppTableRowThread).Start();
          
            #region Highlight
            Task.Factory.StartNew(() =>
            {
                // Highlighting runs only when CanInvokeHighlight accepts this sender and property;
                // the callback gets the shared property list and the NPP row.
                if (model.ChartModel.CanInvokeHighlight(sender, args, properties))
                {
                    model.ChartModel.OnChangeHighlightProperty.Invoke(properties, tables[TableStringDeclarations.PT_NPP]);
                }
            });
            #endregion Highlight
        }

        /// <summary>
        /// If in the PR_MAIN table the propert/column value changes
        /// </summary>
        /// <param name="Args">EventArgs</param>
        private void OnChangedPR_MAIN(object sender, PropertyChangedEventArgs args)
        {
            // PR_MAIN is handed in by the caller instead of loaded here. Its changes are saved and
            // highlighted only while the chart's current view is a BillingInformationViewModel;
            // otherwise this handler does nothing.
            if (chartViewModel.CurrentView is BillingInformationViewModel)
            {
                new Thread(SavePatientRecordTableRowThread).Start();

                #region Highlight
                Task.Factory.StartNew(() =>
                {
                    if (model.ChartModel.CanInvokeHighlight(sender, args, properties))
                    {
                        model.ChartModel.OnChangeHighlightProperty.Invoke(properties, tables[TableStringDeclarations.PR_MAIN]);
                    }
                    else
                    {
                        // When no highlight applies, the chart is still told about the PR_MAIN
                        // change through OnPR_MAINUpdate with the same arguments.
                        model.ChartModel.OnPR_MAINUpdate.Invoke(properties, tables[TableStringDeclarations.PR_MAIN]);
                    }
                });
                #endregion Highlight
            }
        }
        
        /// <summary>
        /// If in the PR_PAYMENT table the propert/column value changes
        /// </summary>
        /// <param name="Args">EventArgs</param>
        private void OnChangedPR_PAYMENT(object sender, PropertyChangedEventArgs args)
        {
            new Thread(SavePrimaryPayMethodTableRowThread).Start();

            #region Highlight
            Task.Factory.StartNew(() =>
            {
                if (model.ChartModel.CanInvokeHighlight(sender, args, properties))
                {
                    model.ChartModel.OnChangeHighlightProperty.Invoke(properties, tables[TableStringDeclarations.PR_PAYMENT]);
                }
            });

            #endregion
        }

        /// <summary>
        /// If in the PR_PCSREASON table the propert/column value changes
        /// </summary>
        /// <param name="Args">EventArgs</param>
        private void OnChangedPR_PCSREASON(object sender, PropertyChangedEventArgs args)
        {
            // PCS reason edits are only saved; they raise no chart highlight.
            new Thread(SavePCSReason).Start();
        }

        void SaveNppTableRowThread(object obj)
        {
            // The static lock is shared by every save thread of every instance, so a change made
            // while another save runs waits for it to finish.
            lock (saveLock)
            {
                // Three cases: an ID of 0 with a nonzero stored key deletes the stored row; a
                // nonzero ID saves the row; an ID of 0 with a key of 0 does nothing. Clearing the
                // NPP selection (ID 0) after it was stored therefore removes the record instead of
                // saving a blank one.
                if (tables[TableStringDeclarations.PT_NPP][ColumnStringDeclarations.ID].GetDecimal() == 0 && tables[TableStringDeclarations.PT_NPP][ColumnStringDeclarations.SQL_PT_NPP_ID].GetDecimal() != 0)
                {
                    billingInformationService.DeleteRow(tables[TableStringDeclarations.PT_NPP]);
                    tables[TableStringDeclarations.PT_NPP].IsStopRaiseChange = true;
                    // After deletion the row no longer carries the deleted record's key.
                    tables[TableStringDeclarations.PT_NPP][ColumnStringDeclarations.SQL_PT_NPP_ID] = null;
                    tables[TableStringDeclarations.PT_NPP].IsStopRaiseChange = false;
                }
                else if (tables[TableStringDeclarations.PT_NPP][ColumnStringDeclarations.ID].GetDecimal() != 0)
                {
                    tables[TableStringDeclarations.PT_NPP].IsStopRaiseChange = true;
                    tables[TableStringDeclarations.PT_NPP][ColumnStringDeclarations.PTID] = patientId;
                    tables[TableStringDeclarations.PT_NPP][ColumnStringDeclarations.PRID] = patientRecordId;
                    // Patient id, record id and the local time are written into the row on every
                    // save, not just the first one.
                    tables[TableStringDeclarations.PT_NPP][ColumnStringDeclarations.DT_GIVEN] = DateTime.Now;
                    // The last argument is empty here, while the PR_MAIN save passes its key
                    // column name in that position.
                    billingInformationService.SavePatientDetails(tables[TableStringDeclarations.PT_NPP], ColumnStringDeclarations.SQL_PT_NPP_ID, TableStringDeclarations.PT_NPP, string.Empty);
                    tables[TableStringDeclarations.PT_NPP].IsStopRaiseChange = false;
                }
            }
        }

        void SavePrimaryPayMethodTableRowThread(object obj)
        {
            lock (saveLock)
            {
                tables[TableStringDeclarations.PR_PAYMENT].IsStopRaiseChange = true;
                tables[TableStringDeclarations.PR_PAYMENT][ColumnStringDeclarations.PRID] = patientRecordId;
                // Saved on every change with no condition on the row's values, after PRID is
                // written into the row.
                billingInformationService.SavePatientDetails(tables[TableStringDeclarations.PR_PAYMENT], "SQL_PR_PAYMENT_ID", TableStringDeclarations.PR_PAYMENT, "");
                tables[TableStringDeclarations.PR_PAYMENT].IsStopRaiseChange = false;
            }
        }

         void SavePatientRecordTableRowThread(object obj)
         {
             lock (saveLock)
             {
                 // Unlike the other saves, this one writes no ids into the row and does not touch
                 // IsStopRaiseChange.
                 billingInformationService.SavePatientDetails(tables[TableStringDeclarations.PR_MAIN], ColumnStringDeclarations.SQL_PR_MAIN_ID, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SQL_PR_MAIN_ID);
             }
         }

        /// <summary>
        /// Pcses the reason.
        /// </summary>
        private void SavePCSReason(object obj)
        {
            lock (saveLock)
            {
                tables[TableStringDeclarations.PR_PCS_REASON].IsStopRaiseChange = true;
                using (Tracer tracer = new Tracer("PatientNeonatalController-SaveNeoEyecare"))
                {
                    // Reconciles the selection with storage. The stored reasons are reloaded and
                    // the selected ids are split from the row's ID column. Stored reasons that are
                    // not selected are deleted, and selected ids that are not stored are inserted.
                    // Example: stored 3 and 7, selected "7", delimiter, "9" gives a delete of 3
                    // and an insert of 9.
                    allPCSReasons = billingInformationService.GetPCSReason(patientRecordId);
                    string[] pcsReason = tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                    tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.PRID] = patientRecordId;
                    // The single PR_PCS_REASON row serves as the argument for each delete and
                    // insert: its key and ID columns are overwritten before every service call.
                    allPCSReasons.Rows.Cast<DataRow>()
                            .ForEach((r) =>
                            {
                                // A stored row is deleted only when its id is absent from the
                                // selection and its key column is not null.
                                if (pcsReason.Where((n) => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PR_PCS_REASON_ID] != null)
                                {
                                    tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.SQL_PR_PCS_REASON_ID] = r[ColumnStringDeclarations.SQL_PR_PCS_REASON_ID];
                                    tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                                    billingInformationService.DeletePCSReason(tables[TableStringDeclarations.PR_PCS_REASON]);
                                }
                            }
                            );
                    pcsReason.ForEach((v) =>
                        {
                            if (allPCSReasons.Rows.Cast<DataRow>().Where((r) => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                            {
                                tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.ID] = v;
                                // The key is cleared before each insert so it does not carry the
                                // key of a row deleted in the loop above.
                                tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.SQL_PR_PCS_REASON_ID] = null;
                                billingInformationService.InsertPCSReason(tables[TableStringDeclarations.PR_PCS_REASON]);
                            }
                        });
                }
                // After reconciling, the ID column is rebuilt from storage order. REASONVALUE
                // change is then raised so the multi-select reads the stored set again, for
                // example "7", delimiter, "9", delimiter.
                allPCSReasons = billingInformationService.GetPCSReason(patientRecordId);
                tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.ID] = GetAllPcsReason();
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PCS_REASON).RaisePropertyChangedEvent(PropertyStringDeclarations.REASONVALUE);
                tables[TableStringDeclarations.PR_PCS_REASON].IsStopRaiseChange = false;
            }
        }

        /// <summary>
        /// Seven single-choice properties are built. The CONSENT lookup serves two different
        /// PR_MAIN columns, HIPAA_CONSENT and CMN_CONSENT.
        /// </summary>
        private void AddComboBoxProperty()
        {
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PT_NPP, PropertyStringDeclarations.NPPVALUE, LookupStringDeclarations.NPP, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.CONSENTVALUE, LookupStringDeclarations.CONSENT, ColumnStringDeclarations.HIPAA_CONSENT);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.MEDICALNECESSITYVALUE, LookupStringDeclarations.CONSENT, ColumnStringDeclarations.CMN_CONSENT);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PAYMENT, PropertyStringDeclarations.PRIMARYPAYMETHODVALUE, LookupStringDeclarations.PRIMARYPAYMETHOD, ColumnStringDeclarations.PRIMARY_PAYMETHOD);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PAYMENT, PropertyStringDeclarations.PCSPROVIDERVALUE, LookupStringDeclarations.PCSPROVIDER, ColumnStringDeclarations.PHYSICIAN_CERT_SIGNED_BY);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PAYMENT, PropertyStringDeclarations.PRIORAUTHVALUE, LookupStringDeclarations.PRIORAUTH, ColumnStringDeclarations.AUTHORIZATION_PAYOR);
            AddPropertyForComboBox(model.Tables, TableStringDeclarations.PR_PAYMENT, PropertyStringDeclarations.X12PAYERTYPEVALUE, LookupStringDeclarations.X12PAYERTYPE, ColumnStringDeclarations.X12_PAYER_TYPE);
        }

        private void AddMultipleSelectionProperty()
        {
            AddPropertyForMultipleSelection(model.Tables, TableStringDeclarations.PR_PCS_REASON, PropertyStringDeclarations.REASONVALUE, LookupStringDeclarations.PCSREASON, ColumnStringDeclarations.ID);
        }

        /// <summary>
        /// Every id is followed by the delimiter, including the last one; an empty table gives an
        /// empty string.
        /// </summary>
        private string GetAllPcsReason()
        {
            using (Tracer tracer = new Tracer("BillingInformationController-GetAllPcsReason"))
            {
                StringBuilder value = new StringBuilder();
                foreach (DataRow row in allPCSReasons.Rows)
                {
                    value.Append(row[ColumnStringDeclarations.ID].ToSafeString());
                    value.Append(StringDeclarations.StringDelimiter);
                }
                return value.ToString();
            }
        }
            

        /// <summary>
        /// Adds the property for multiple selection.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="lookupType">Type of the lookup.</param>
        /// <param name="lookupForProperty">The lookup for property.</param>
        private void AddPropertyForMultipleSelection(
            DynamicModelBase tables,
            string tableName,
            string propertyName,
            string lookupType,
            string lookupForProperty)
        {
            // The getter and setter index this.tables and lookups with the uppercased names. A
            // declared key that is not already uppercase would therefore throw
            // KeyNotFoundException when the property is read or written.
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();
            tables
                .GetValue<DynamicModel>(tableName)
                .Property(propertyName, typeof(System.Collections.IEnumerable),
                () =>
                {
                    // The getter splits the stored string on the delimiter, trims each part and
                    // maps it to the first lookup entry whose Value compares equal. Parts with no
                    // matching entry are dropped, so "3", delimiter, "x" yields only the entry for
                    // 3.
                    string value = this.tables[tableName].Value<object>(lookupForProperty).ToSafeString();
                    if (string.IsNullOrEmpty(value))
                        return new List<LookupValue>();
                    else
                        return value.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                            .Select((v) => { return v.Trim(); })
                            .Select((v) =>
                            {
                                return lookups[lookupType]
                                    .FirstOrDefault((l) => { return (l as LookupValue).Value.Compare(v); });
                            }).Where((l) => { return l != null; }).ToArray();
                },
                (s) =>
                {
                    // The setter joins the Value of each selected entry, skipping null values,
                    // with the delimiter and adds no trailing delimiter; a null selection stores
                    // an empty string. SavePCSReason later splits this column.
                    this.tables[tableName][lookupForProperty] = s != null
                        ? (s as System.Collections.IEnumerable)
                            .Cast<LookupValue>()
                            .Select((l) => { return l.Value; })
                            .Where((v) => { return v != null; })
                            .Select((v) => { return v.ToString(); }).Join(StringDeclarations.StringDelimiter)
                        : string.Empty;
                });
        }

        /// <summary>
        /// Adds the property for combo box.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="lookupType">Type of the lookup.</param>
        /// <param name="lookupForProperty">The lookup for property.</param>
        private void AddPropertyForComboBox(
            DynamicModelBase tables,
            string tableName,
            string propertyName,
            string lookupType,
            string lookupForProperty)
        {
            using (Tracer tracer = new Tracer("BillingInformationController-AddPropertyForComboBox"))
            {
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();
                // The table's property is found by name among the model's properties, so the table
                // must already be registered in AttachModel.
                IPropertyDefinition tablesPath = tables.Properties
                  .Where((p) => { return p.Name == tableName; }).FirstOrDefault();
                DynamicModel table = tablesPath.Getter(tables) as DynamicModel;
                table.Property(propertyName, typeof(LookupValue),
                  () =>
                  {
                      // Returns the first lookup entry whose Value compares equal to the column's
                      // current value, or null when none matches.
                      return lookups[lookupType]
                           .Where((l) => { return (l as LookupValue).Value.Compare(this.tables[tableName][lookupForProperty]); })
                           .FirstOrDefault();
                  },
                  (s) =>
                  {
                      // Both the display property and the raw column raise a change, so bindings
                      // on either one refresh after a selection.
                      this.tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                      table.RaisePropertyChangedEvent(propertyName);
                      table.RaisePropertyChangedEvent(lookupForProperty);
                  });
            }
        }
       
        /// <summary>
        /// Creates a new billing information record.
        /// </summary>
        private void NewBillingInformationCommand()
        {
            // The child controller gets a details object marked as new and carrying the patient
            // and record ids. After ShowWindow returns, the billing list and the
            // prior-authorization lookup are reloaded.
            using (Tracer tracer = new Tracer("BillingInformationController-NewBillingInformationCommand"))
            {
                PatientBillingDetails Details = new PatientBillingDetails();
                Details.PatientId = patientId;
                Details.PatientRecordId = patientRecordId;
                Details.IsNewBillingRecord = true;
                patientBillingDetailsController = lazyPatientBillingDetailsController.Invoke(model, Details);
                patientBillingDetailsController.ShowWindow(StringDeclarations.BillingInformationTitle + "New", parentWindow);
                GetBillingDetails();
                ObservableCollection<dynamic> tempItemReason = new ObservableCollection<dynamic>(billingInformationService.GetPriorAuthorizationDetails(patientRecordId));
                lookups[LookupStringDeclarations.PRIORAUTH] = tempItemReason;
                // The new prior-authorization list replaces the old one both in the dictionary,
                // where the combo getter reads it, and on the model. PRIORAUTHVALUE is raised so
                // the combo resolves its selection against the new list.
                model.Lookups.SetValue(LookupStringDeclarations.PRIORAUTH, tempItemReason);
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PAYMENT).RaisePropertyChangedEvent(PropertyStringDeclarations.PRIORAUTHVALUE);
            }
               
        }

        private void GetBillingDetails()
        {
            using (Tracer tracer = new Tracer("BillingInformationController-GetBillingDetails"))
            {
                // The whole collection is replaced on each call rather than updated in place.
                ObservableCollection<PatientBillingDetails> BillingInformations = new ObservableCollection<PatientBillingDetails> (billingInformationService.GetBillingInformation(patientRecordId));
                model.PatientBillingInformation = BillingInformations;
            }
               

        }

        private DataTable GetNPPHistoryDetails()
        {
            using (Tracer tracer = new Tracer("BillingInformationController-GetBillingDetails"))
            {
                // Used both by the history command and by its enable check, so the service is
                // queried on every call.
                return billingInformationService.GetNPPHistoryInformation(patientRecordId);
            }


        }

        /// <summary>
        /// Gets the display value.
        /// </summary>
        /// <param name="lookUpTableName">Name of the lookup table.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private string GetDisplayValue(string lookUpTableName, string value)
        {
            using (Tracer tracer = new Tracer("BillingInformationController-GetDisplayValue"))
            {
                // Matching here uses exact string equality on the Value's string form, unlike the
                // Compare matching used by the property getters. A null or empty value returns an
                // empty string.
                if (!string.IsNullOrEmpty(value.ToSafeString()))

                    return (lookups[lookUpTableName].SingleOrDefault((l) => { return (l as LookupValue).Value.ToSafeString() == value; }) as LookupValue).Display;
                else
                    return string.Empty;
            }
                
        }
        /// <summary>
        /// Opens the billing information command.
        /// </summary>
        private void OpenBillingInformationCommand()
        {
            using (Tracer tracer = new Tracer("BillingInformationController-OpenBillingInformationCommand"))
            {
                // Opens the selected record. The command's enable check and the double-click
                // handler both require a selection.
                patientBillingDetailsController = lazyPatientBillingDetailsController.Invoke(model, model.SelectedPatientBillingInformation);
                patientBillingDetailsController.ShowWindow(StringDeclarations.BillingInformationTitle + "Open/Edit", parentWindow);
                GetBillingDetails();
                ObservableCollection<dynamic> tempItemReason = new ObservableCollection<dynamic>(billingInformationService.GetPriorAuthorizationDetails(patientRecordId));
                lookups[LookupStringDeclarations.PRIORAUTH] = tempItemReason;
                model.Lookups.SetValue(LookupStringDeclarations.PRIORAUTH, tempItemReason);
                model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PAYMENT).RaisePropertyChangedEvent(PropertyStringDeclarations.PRIORAUTHVALUE);
            }
                
        }

        /// <summary>
        /// Opens the NPP HistoryInformation command.
        /// </summary>
        private void OpenNPPHistoryInformationCommand()
        {
            using (Tracer tracer = new Tracer("BillingInformationController-OpenNPPHistoryInformationCommand"))
            {
                // The history table is fetched when the command runs, not reused from the enable
                // check.
                nppHistoryController = lazyNPPHistoryController.Invoke(GetNPPHistoryDetails());
                nppHistoryController.ShowNewWindow(parentWindow, "NPP History");
            }
                
        }

        /// <summary>
        /// Determines whether this instance [can open billing information command].
        /// </summary>
        /// <returns>
        /// Returns true if this instance is Can open billing information command; otherwise, false.
        /// </returns>
        private bool CanOpenBillingInformationCommand()
        {
            return model.SelectedPatientBillingInformation != null;
        }


        /// <summary>
        /// Confirm the billing info deletion
        /// </summary>
        private void DeleteBillingInformationCommand()
        {
            using (Tracer tracer = new Tracer("BillingInformationController-DeleteBillingInformationCommand"))
            {
                // Deletion and the reloads that follow run only on a Yes answer; any other answer
                // leaves the list and lookups as they were.
                if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information) == CustomDialogResult.Yes)
                {
                    // After the record is deleted, the list and prior-authorization lookup are
                    // refreshed in the same way as after the billing dialogs.
                    billingInformationService.DeleteBillingDetails(model.SelectedPatientBillingInformation.BillingId.Value);
                    GetBillingDetails();
                    ObservableCollection<dynamic> tempItemReason = new ObservableCollection<dynamic>(billingInformationService.GetPriorAuthorizationDetails(patientRecordId));
                    lookups[LookupStringDeclarations.PRIORAUTH] = tempItemReason;
                    model.Lookups.SetValue(LookupStringDeclarations.PRIORAUTH, tempItemReason);
                    model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PAYMENT).RaisePropertyChangedEvent(PropertyStringDeclarations.PRIORAUTHVALUE);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance [can delete billing information command].
        /// </summary>
        /// <returns>
        /// Returns true if this instance is Can delete billing information command; otherwise, false.
        /// </returns>
        private bool CanDeleteBillingInformationCommand()
        {
            return model.SelectedPatientBillingInformation != null;
        }

        /// <summary>
        /// Determines whether this instance [can open NPP History information command].
        /// </summary>
        /// <returns>
        /// Returns true if this instance is Can open NPP History information command; otherwise, false.
        /// </returns>
        private bool CanShowNppHistoryInformationCommand()
        {
            // Besides returning the result, this sets ISShowNPPHistory, so that flag follows each
            // evaluation of the command's enable check: true only when the history table is
            // non-null and has at least one row.
            DataTable dt = GetNPPHistoryDetails();
            model.ISShowNPPHistory = (dt != null && dt.Rows.Count > 0);
            return model.ISShowNPPHistory;
        }
        #endregion Construction and Cleanup


        #region Cleanup
        /// <summary>
        /// Clean Up all the resource
        /// </summary>
        /// <param name="disposing">True if this object is being disposed, false if it is being finalized</param>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed only when disposing is true; the most recently opened
            // billing details controller is disposed if one exists.
            if (disposing)
            {
                base.Dispose(disposing);
                if (patientBillingDetailsController !=null)
                patientBillingDetailsController.Dispose();
            }
        }
        #endregion Cleanup
    }
}
