/*
 * Backs the dispatch screens with a fixed list of sample calls, blank or first-found table rows,
 * and saves of a new chart, its recommended facilities and hospitals. CAD status, the dispatch-id
 * check and CAD audit entries go to the injected IDispatchGateway. Every other member queries
 * DataContext.Current directly, so those reads and writes bypass the gateway. Saving a chart is an
 * ordered chain: the patient row is inserted first, its PTID feeds the PR_MAIN row, and that row's
 * PRID then fills the parent link and both address rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.SqlServerCe;
using System.Data;
using telviRo.Data.Repositories;
using telviRo.Application.Services.Interfaces;
using telviRo.Domain;
using telviRo.Data.Gateways.Interfaces;

namespace telviRo.Application.Services
{
    public class DispatchService : IDispatchService
    {
        /// <summary>
        /// Set once by the constructor and used only by the three delegating methods.
        /// </summary>
        private IDispatchGateway dispatchGateway;
        public DispatchService(IDispatchGateway dispatchGateway)
        {
            this.dispatchGateway = dispatchGateway;
        }
        #region IDispatchService Members

        /// <summary>
        /// Builds a new collection on every read, holding three fixed calls. Nothing is read from
        /// the database or the gateway, and every timestamp is DateTime.Now at the moment of the
        /// get.
        /// </summary>
        public ObservableCollection<DispatchCallDetails> AllDispatchCallDetails
        {
            get
            {
                // Fixed decimal codes shared by the records below. Some are reused across records:
                // the second call takes referenceId as its ResponseCodeId and recievedType as its
                // CategoryId.
                decimal responseCodeIdOne = 1000;
                decimal responseCodeIdTwo = 10;
                decimal outcomeId = 100;
                decimal receivedId = 1L;
                decimal referenceId = 2L;
                decimal recievedType = 11L;
                decimal referenceType = 22L;
                decimal receivedMode = 111L;
                decimal referenceMode = 222L;
                decimal responseCodeIdThree = 3;
                decimal responseCodeIdFour = 12;
                ObservableCollection<DispatchCallDetails> dispatchCallDetailsCollection = new ObservableCollection<DispatchCallDetails>();
                System.Globalization.CultureInfo currentCulture = System.Globalization.CultureInfo.CurrentCulture;
                // Only this record fills the full set of timestamps, base, outcome, patient and
                // received/reference fields. The other two set only id, time, location, complaint,
                // unit, status, codes and three timestamps.
                DispatchCallDetails details1 = new DispatchCallDetails();
                details1.DispatchId = "46787";
                details1.DispatchTime = DateTime.Now.ToString("HH:mm:ss", currentCulture);
                details1.Location = "356 La Fontana blvd FlagsStaff AZ";
                details1.Complaint = "Cardiac Arrest";
                details1.UnitDetail = new Unit { UnitId = 0, UnitName = "Unit B" };
                details1.Status = "Enroute";
                details1.ResponseCodeId = responseCodeIdOne;
                details1.CategoryId = responseCodeIdTwo;
                details1.Received = DateTime.Now;
                details1.Dispatched = DateTime.Now;
                details1.Enroute = DateTime.Now;
                details1.AtReceiving = DateTime.Now;
                details1.AtReferring = DateTime.Now;
                details1.Available = DateTime.Now;
                details1.BaseDetail = new Base { BaseId = 1, BaseName = "Base" };
                details1.Canceled = DateTime.Now;
                details1.Comments = "Comments";
                details1.LeaveReferring = DateTime.Now;
                details1.OutcomeId = outcomeId;
                details1.PatientAddress = "356 La Fontana blvd FlagsStaff AZ";
                details1.PatientCity = "London";
                details1.PatientFirstName = "JOHN";
                details1.ReceivedId = receivedId;
                details1.ReferenceId = referenceId;
                details1.ReceivedType = recievedType;
                details1.ReferenceType = referenceType;
                details1.ReceivedMode = receivedMode;
                details1.ReferenceMode = referenceMode;

                DispatchCallDetails details2 = new DispatchCallDetails();
                details2.DispatchId = "50098";
                // "H" drops the hour's leading zero, so at 9:05:03 this shows "9:05:03" while the
                // other two records show "09:05:03".
                details2.DispatchTime = DateTime.Now.ToString("H:mm:ss", currentCulture);
                details2.Location = "10834 Main St Flagstaff AZ";
                details2.Complaint = "Respiratory Emergency";
                details2.UnitDetail = new Unit { UnitId = 0, UnitName = "Unit B" };
                details2.Status = string.Empty;
                details2.ResponseCodeId = referenceId;
                details2.CategoryId = recievedType;
                details2.Received = DateTime.Now;
                details2.Dispatched = DateTime.Now;
                details2.Enroute = DateTime.Now;

                DispatchCallDetails details3 = new DispatchCallDetails();
                details3.DispatchId = "51043";
                details3.DispatchTime = DateTime.Now.ToString("HH:mm:ss", currentCulture);
                details3.Location = "HWY 17 Cottonwood AZ";
                details3.Complaint = "Car Accident";
                details3.UnitDetail = new Unit { UnitId = 0, UnitName = "Unit B" };
                details3.Status = string.Empty;
                details3.ResponseCodeId = responseCodeIdThree;
                details3.CategoryId = responseCodeIdFour;
                details3.Received = DateTime.Now;
                details3.Dispatched = DateTime.Now;
                details3.Enroute = DateTime.Now;

                dispatchCallDetailsCollection.Add(details1);
                dispatchCallDetailsCollection.Add(details2);
                dispatchCallDetailsCollection.Add(details3);

                return dispatchCallDetailsCollection;
            }
        }

        public bool IsCADEnabled()
        {
            return dispatchGateway.IsCADEnabled();
        }
        /// <summary>
        /// Returns EmptyRow over all PR_MAIN columns rather than any stored record.
        /// </summary>
        public TableRow PRMainDetails
        {
            get
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_MAIN).SelectAllColumns().EmptyRow();
            }

        }
        /// <summary>
        /// Works like PRMainDetails for any table name; SaveRecommendedFacilities takes a fresh row
        /// from it for each insert.
        /// </summary>
        public TableRow GetTableRow(string tableName)
        {
            return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
        }

        /// <summary>
        /// Inserts one PR_RECOMMENDED_FACILITY row per distinct RECOMMENDED_HOSP_ID, each carrying
        /// prMain's PRID. Empty or DBNull ids are skipped and the set drops repeats, so ids 5,
        /// empty, 5, 7 give exactly two inserts, for 5 and 7. A non-integer id makes
        /// Convert.ToInt32 throw, and inserts made before it stay in place.
        /// </summary>
        public void SaveRecommendedFacilities(TableRow prMain, DataTable recommendedFacilities)
        {
            // Remembers only ids inserted during this call; ids stored by earlier calls are not
            // checked.
            HashSet<int> hashSetHospId = new HashSet<int>();
            foreach (DataRow dataRow in recommendedFacilities.Rows)
            {
                if (!string.IsNullOrEmpty(dataRow["RECOMMENDED_HOSP_ID"].ToString()))
                {
                    if (hashSetHospId.Contains(Convert.ToInt32(dataRow["RECOMMENDED_HOSP_ID"].ToString())))
                        continue;
                    TableRow prRecommendedFacilityRow = GetTableRow("PR_RECOMMENDED_FACILITY");
                    prRecommendedFacilityRow[ColumnStringDeclarations.PRID] = prMain[ColumnStringDeclarations.PRID];
                    prRecommendedFacilityRow[ColumnStringDeclarations.HOSP_ID] = Convert.ToInt32(dataRow["RECOMMENDED_HOSP_ID"].ToString());
                    DataContext.Current.Query(TableStringDeclarations.PR_RECOMMENDED_FACILITY).Insert(prRecommendedFacilityRow).AsNonQuery();
                    hashSetHospId.Add(Convert.ToInt32(dataRow["RECOMMENDED_HOSP_ID"].ToString()));
                }
            }
        }

        /// <summary>
        /// Inserts the patient, then PR_MAIN, then up to two addresses. Returns false with nothing
        /// else written when the patient insert gives no positive id, and true otherwise, even if
        /// neither address is stored.
        /// </summary>
        public bool SaveChart(TableRow prMain, TableRow prAddressRef, TableRow prAddressRec, TableRow ptMain)
        {
            decimal refreC, ptId;
            // PTID is passed to AsNonQuery as the column to report back, and that result decides
            // whether the rest runs.
            ptId = DataContext.Current.Query(TableStringDeclarations.PT_MAIN).Insert(ptMain).AsNonQuery(ColumnStringDeclarations.PTID);
            if (ptId > 0)
            {
                // The PR_MAIN row takes PTID from ptMain itself, not from the returned ptId.
                prMain[ColumnStringDeclarations.PTID] = ptMain[ColumnStringDeclarations.PTID];
                DataContext.Current.Query(TableStringDeclarations.PR_MAIN).Insert(prMain).AsNonQuery(ColumnStringDeclarations.PRID);
                // The parent link is set to the row's own PRID only after the insert, so the
                // follow-up Update is needed to store it.
                prMain["PARENT_PRID"] = prMain[ColumnStringDeclarations.PRID];
                DataContext.Current.Query(TableStringDeclarations.PR_MAIN).Update(prMain).AsNonQuery();

                // Each address row is stored only when its REFREC matches its role: 1 for the
                // referring row, 2 for the receiving row. Any other value skips that insert
                // silently.
                refreC = prAddressRef[ColumnStringDeclarations.REFREC].GetDecimal();
                if (refreC == 1m)
                {
                    prAddressRef[ColumnStringDeclarations.PRID] = prMain[ColumnStringDeclarations.PRID];
                    DataContext.Current.Query(TableStringDeclarations.PR_ADDRESS).Insert(prAddressRef).AsNonQuery();
                }
                refreC = prAddressRec[ColumnStringDeclarations.REFREC].GetDecimal();
                if (refreC == 2m)
                {
                    prAddressRec[ColumnStringDeclarations.PRID] = prMain[ColumnStringDeclarations.PRID];
                    DataContext.Current.Query(TableStringDeclarations.PR_ADDRESS).Insert(prAddressRec).AsNonQuery();
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Inserts only when no hospital with this HOSP_ID exists; an existing one is left
        /// untouched, so changed fields in the passed row are not written.
        /// </summary>
        public void SaveHospital(TableRow hospital)
        {
            TableRow hospitalRow = DataContext.Current.Query(TableStringDeclarations.HOSPITAL)
                                                      .SelectAllColumns()
                                                      .Where(new { HOSP_ID = hospital[ColumnStringDeclarations.HOSP_ID] })
                                                      .AsRows()
                                                      .FirstOrDefault();
            if (hospitalRow == null)
            {
                DataContext.Current.Query(TableStringDeclarations.HOSPITAL).Insert(hospital).AsNonQuery();
            }
        }

        /// <summary>
        /// Returns the first SERVICES row in query order, or a blank row when the table is empty,
        /// so the result is never null.
        /// </summary>
        public TableRow Services
        {
            get
            {
                TableRow servicesRow = null;
                servicesRow = DataContext.Current.Query(TableStringDeclarations.SERVICES)
                                                .SelectAllColumns()
                                                .AsRows()
                                                .FirstOrDefault();
                if (servicesRow == null)
                    return DataContext.Current.Query(TableStringDeclarations.SERVICES)
                                             .SelectAllColumns()
                                             .EmptyRow();
                return servicesRow;

            }
        }
        #endregion

        /// <summary>
        /// The answer comes entirely from the gateway.
        /// </summary>
        public bool GetDispatchDetailsFromPRMain(string dispatchId)
        {
            return dispatchGateway.GetDispatchDetailsFromPRMain(dispatchId);
        }


        /// <summary>
        /// The audit text is passed to the gateway unchanged.
        /// </summary>
        public void SaveAuditCAD(string description)
        {
            dispatchGateway.SaveAuditCAD(description);
        }
    }
}
