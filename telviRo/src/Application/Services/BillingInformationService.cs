/*
 * Loads and saves the billing-related rows for a prid: PT_NPP, PR_PAYMENT, PT_BILLING,
 * PR_PCS_REASON and PR_MAIN, plus the payment-method setting in SERVICES. Lists, history, lookup
 * values and payment-method inserts and updates go through the injected
 * IBillingInformationGateway. Single-row reads, saves and deletes build queries on
 * DataContext.Current. The GetEditable methods skip the query when the id is null and fall back to
 * the table's EmptyRow when nothing matches. SavePatientDetails chooses between insert and update
 * by whether the row's key column is null, and the deletes report success only when at least one
 * row was removed.
 */
namespace telviRo.Application.Services
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    using telviRo.Application.Services.Interfaces;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using System.Linq;



    /// <summary>
    /// Represents the service class for BillingInformation
    /// </summary>
    internal class BillingInformationService : IBillingInformationService
    {
        /// <summary>
        /// Handles the list, history and lookup queries and the payment-method writes; it is
        /// assigned only in the constructor.
        /// </summary>
        private IBillingInformationGateway billingInformationGateway;

        /// <summary>
        /// Initializes a new instance of the BillingInformationService class.
        /// </summary>
        /// <param name="billingInformationGateway">billingInformation passed</param>
        public BillingInformationService(IBillingInformationGateway billingInformationGateway)
        {
            this.billingInformationGateway = billingInformationGateway;
        }

        /// <summary>
        /// Gets the BillingInformation data. - Service Layer
        /// </summary>
        /// <returns>Collections of PatientBillingDetails</returns>
        public IEnumerable<PatientBillingDetails> GetBillingInformation(decimal? prid)
        {
            return this.billingInformationGateway.GetBillingInformation(prid);
        }

        /// <summary>
        /// History is keyed by ptid, not prid, and the gateway's DataTable is returned unchanged.
        /// </summary>
        public DataTable GetNPPHistoryInformation(decimal? ptid)
        {
            return this.billingInformationGateway.GetNPPHistoryInformation(ptid);
        }

        /// <summary>
        /// To Get Editable NPP Details
        /// </summary>
        /// <returns>Table Row</returns>
        public TableRow GetEditableNppDetails(decimal? prid)
        {
            TableRow tableRow = null;
            // Only a prid that has a value is queried; a null prid goes straight to the empty row.
            if (prid.HasValue)
            {
                tableRow = 
                    DataContext.Current.Query(TableStringDeclarations.PT_NPP).SelectAllColumns().Where(
                        new Dictionary<string, object> {
                                                           {
                                                               ColumnStringDeclarations.SQL_PRID,
                                                               prid.Value
                                                               }
                                                           }).AsRows().
                        FirstOrDefault();
            }

            // When several PT_NPP rows share one prid, FirstOrDefault keeps only the first one
            // returned. When there are none, the same table's EmptyRow is returned in place of
            // null.
            return tableRow == null
                ? DataContext.Current.Query(TableStringDeclarations.PT_NPP).SelectAllColumns().EmptyRow()
                : tableRow;
        }



        /// <summary>
        /// To Get Primary Payment Method Details
        /// </summary>
        /// <param name="prid">Prid</param>
        /// <returns>Table Row</returns>
        public TableRow GetPrimaryPaymentDetails(decimal? prid)
        {
            TableRow tableRow = null;
            // This is the same null-skip pattern as the NPP read, here against PR_PAYMENT; there
            // is no gateway call involved.
            if (prid.HasValue)
            {
                tableRow =
                    DataContext.Current.Query(TableStringDeclarations.PR_PAYMENT).SelectAllColumns().Where(
                        new Dictionary<string, object> {
                                                           {
                                                               ColumnStringDeclarations.SQL_PRID,
                                                               prid.Value
                                                               }
                                                           }).AsRows().
                        FirstOrDefault();
            }
            // An empty PR_PAYMENT row stands in when the prid has no payment record yet.
            return tableRow == null
                ? DataContext.Current.Query(TableStringDeclarations.PR_PAYMENT).SelectAllColumns().EmptyRow()
                : tableRow;
        }

        /// <summary>
        /// To Get Editable BillingDetails
        /// </summary>
        /// <returns>Table Row</returns>
        public TableRow GetEditableBillingDetails(decimal? billingId)
        {
            TableRow tableRow = null;
            // Billing rows are looked up by the billing id column rather than by prid.
            if (billingId.HasValue)
            {
                tableRow =
                    DataContext.Current.Query(TableStringDeclarations.PT_BILLING).SelectAllColumns().Where(
                        new Dictionary<string, object> {
                                                           {
                                                               ColumnStringDeclarations.SQL_PT_BILLING_ID,
                                                               billingId.Value
                                                               }
                                                           }).AsRows().
                        FirstOrDefault();
            }

            // A null or unmatched billing id yields the empty PT_BILLING row.
            return tableRow == null
               ? DataContext.Current.Query(TableStringDeclarations.PT_BILLING).SelectAllColumns().EmptyRow()
               : tableRow;
        }

        /// <summary>
        /// For Save NPP Details
        /// </summary>
        /// <param name="patientDetails"> NPPDetails as TableRow Contains NPP Informations</param>
        /// <param name="criteriaColumn">NPP Primary Key ColumnName</param>
        /// <param name="tableName">NPP TableName</param>
        /// <param name="columnToBeUpdatedWithIdentity">NPP Identity Column Name</param>
        /// <returns>Returns Boolean Value to represent Success/Failure</returns>
        public bool SavePatientDetails(
            TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int rowAffected;
            // The key column name is upper-cased before lookup. For example, criteriaColumn
            // "pt_billing_id" reads "PT_BILLING_ID", and if that value is null the row is
            // inserted; otherwise it is updated.
            if (patientDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    rowAffected = DataContext.Current.Query(tableName).Insert(patientDetails).AsNonQuery();
                }
                else
                {
                    // With an identity column name, the insert goes through the AsNonQuery
                    // overload that takes that column name.
                    rowAffected = DataContext.Current.Query(tableName).Insert(patientDetails).AsNonQuery(
                        columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                // The WHERE clause uses only the key column and the key value the row currently
                // holds, so no other column narrows the update.
                rowAffected = DataContext.Current.Query(tableName).Update(patientDetails).Where(
                    new Dictionary<string, object> {
                                                       {
                                                           criteriaColumn.ToUpper(),
                                                           patientDetails.Value(criteriaColumn.ToUpper())
                                                           }
                                                       }).AsNonQuery();
            }

            // Returns true when at least one row was affected; an update that matches no row gives
            // 0 and returns false.
            return rowAffected > 0 ? true : false;
        }

        /// <summary>
        /// To Get Insured Details
        /// </summary>
        /// <param name="prid">Prid</param>
        /// <returns>Insured Details as Lookup Values</returns>
        public IEnumerable<LookupValue> GetInsuredDetails(decimal? prid)
        {
            return this.billingInformationGateway.GetInsuredDetails(prid);
        }

        /// <summary>
        /// To Get PriorAuthorization Details
        /// </summary>
        /// <param name="prid">Prid</param>
        /// <returns>PriorAuthorization Details as Lookup Values</returns>
        public IEnumerable<LookupValue> GetPriorAuthorizationDetails(decimal? prid)
        {
            return this.billingInformationGateway.GetPriorAuthorizationDetails(prid);
        }

        /// <summary>
        /// Method to insert PaymentMethod details into the table - PT_PAYMENT
        /// </summary>
        /// <param name="prid">Prid</param>
        /// <param name="primaryPaymentMethod">Primary Payment</param>
        public void InsertPaymentDetails(decimal? prid, object primaryPaymentMethod)
        {
            // Insert and update are separate gateway calls, so choosing between them is left to
            // the caller.
            this.billingInformationGateway.InsertPaymentDetails(prid, primaryPaymentMethod);
        }

        /// <summary>
        /// Method to update PaymentMethod details into the table - PT_PAYMENT
        /// </summary>
        /// <param name="prid">Prid</param>
        /// <param name="primaryPaymentMethod">Primary Payment</param>
        public void UpdatePaymentDetails(decimal? prid, object primaryPaymentMethod)
        {
            this.billingInformationGateway.UpdatePaymentDetails(prid, primaryPaymentMethod);
        }

        /// <summary>
        /// Method to Delete Billing details from the table - PT_BILLING
        /// </summary>
        /// <param name="billingId">BillingId</param>
        /// <returns>Boolean Value to Represent Success/Failure</returns>
        public bool DeleteBillingDetails(decimal billingId)
        {
            // Deletes by billing id alone, with no prid check; the result is false when no row had
            // that id.
            int resultRow = DataContext.Current.Query(TableStringDeclarations.PT_BILLING)
                            .Delete()
                            .Where(new Dictionary<string, object> { { ColumnStringDeclarations.SQL_PT_BILLING_ID, billingId } })
                            .AsNonQuery();

            return resultRow > 0 ? true : false;
        }

        /// <summary>
        /// To Delete Row
        /// </summary>
        /// <returns>Boolean Value indicating delete row success/failure</returns>
        public bool DeleteRow(TableRow row)
        {
            // The table name comes from the row itself, so this works for a row from any table;
            // how the row is matched is decided by the Delete(row) overload.
            return DataContext.Current.Query(row.TableName).Delete(row).AsNonQuery() > 0 ? true : false;
        }

        /// <summary>
        /// For Get Pcs Reason
        /// </summary>
        /// <returns>Table Row</returns>
        public TableRow GetEditablePCSReason(decimal? prid)
        {
            TableRow tableRow = null;
            // A null prid skips the query and leads to the empty PR_PCS_REASON row.
            if (prid.HasValue)
            {
                tableRow =
                    DataContext.Current.Query(TableStringDeclarations.PR_PCS_REASON).SelectAllColumns().Where(
                        new Dictionary<string, object> {
                                                           {
                                                               ColumnStringDeclarations.SQL_PRID,
                                                               prid.Value
                                                               }
                                                           }).AsRows().
                        FirstOrDefault();
            }

            // Only the first matching reason row is returned here; GetPCSReason returns all of
            // them.
            return tableRow == null
               ? DataContext.Current.Query(TableStringDeclarations.PR_PCS_REASON).SelectAllColumns().EmptyRow()
               : tableRow;
        }

        public DataTable GetPCSReason(decimal? prid)
        {
            // Calling prid.Value throws InvalidOperationException when prid is null, so callers
            // must pass a value. Every matching row comes back in the DataTable, and none gives an
            // empty table.
            return
                DataContext.Current.Query(TableStringDeclarations.PR_PCS_REASON)
                    .SelectAllColumns()
                    .Where(new Dictionary<string, object> {
                                                              {
                                                                  ColumnStringDeclarations.SQL_PRID,
                                                                  prid.Value
                                                                  }
                                                              }).AsTable();
        }

        public bool DeletePCSReason(TableRow row)
        {
            // Always targets PR_PCS_REASON, whatever table the row was read from.
            return DataContext.Current.Query(TableStringDeclarations.PR_PCS_REASON).Delete(row).AsNonQuery() > 0 ? true : false;
        }

        public bool InsertPCSReason(TableRow row)
        {
            // A plain insert with no identity column and no key check; success means at least one
            // row was written.
            return DataContext.Current.Query(TableStringDeclarations.PR_PCS_REASON).Insert(row).AsNonQuery() > 0 ? true : false;
        }



        /// <summary>
        /// To Get Editable Patient Record Details
        /// </summary>
        /// <returns>Table Row</returns>
        public TableRow GetEditablePatientRecordDetails(decimal? prid)
        {
            TableRow tableRow = null;
            // A null prid leads straight to the empty PR_MAIN row.
            if (prid.HasValue)
            {
                tableRow =
                    DataContext.Current.Query(TableStringDeclarations.PR_MAIN).SelectAllColumns().Where(
                        new Dictionary<string, object> {
                                                           {
                                                               ColumnStringDeclarations.SQL_PRID,
                                                               prid.Value
                                                               }
                                                           }).AsRows().
                        FirstOrDefault();
            }

            // The first matching PR_MAIN row is returned, or the table's EmptyRow when there is
            // none.
            return tableRow == null
                ? DataContext.Current.Query(TableStringDeclarations.PR_MAIN).SelectAllColumns().EmptyRow()
                : tableRow;
        }

        #region Subscription

        /// <summary>
        /// Gets the payment method setting of the service
        /// </summary>
        /// <returns>Table Row</returns>
        public TableRow ServiceDetails
        {
            get
            {
                // The query runs again on every read of the property. Only the PT_METHODOFPAYMENT
                // column of the first SERVICES row is selected, and the result is null when no row
                // comes back.
                return DataContext.Current.Query("SERVICES").Select("PT_METHODOFPAYMENT").AsRows().FirstOrDefault();
            }
        }


        #endregion

    }
}
