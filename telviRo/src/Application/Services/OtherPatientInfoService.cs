/*
 * Serves immunization and physician records for one patient and writes generic table rows for the
 * patient-info screens. Typed reads and deletes go through the injected gateway, and the list
 * readers keep only records whose Ptid equals the requested id. The row helpers skip the gateway
 * and build queries on DataContext.Current directly. GetTableRow fetches a row or an empty
 * template, and SavePatientDetails inserts or updates a row depending on whether its key column is
 * filled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using telviRo.Domain;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;

namespace telviRo.Application.Services
{
    public class OtherPatientInfoService : IOtherPatientInfoService
    {
        #region Constructor

        public OtherPatientInfoService(IOtherPatientInfoGateway otherPatientInfoGateway)
        {
            this.otherPatientInfoGateway = otherPatientInfoGateway;
        }
        #endregion

        #region Implementation of IOtherPatientInfoService

        public ObservableCollection<OtherPatientInfoImmunization> GetPatientDetails(decimal patientId)
        {
            // Materializes the gateway result and keeps only items whose Ptid matches, so any
            // records for other patients are dropped; the caller gets a fresh collection.
            return new ObservableCollection<OtherPatientInfoImmunization>(otherPatientInfoGateway.GetPatientDetails(patientId).ToList().Where(
                                                        o => o.Ptid == patientId));
        }

        public ObservableCollection<OtherPatientInfoPhysician> GetPatientPhysicianDetails(decimal patientId)
        {
            return new ObservableCollection<OtherPatientInfoPhysician>(otherPatientInfoGateway.GetPatientDetailsPhysician(patientId).ToList().Where(
                                                        o => o.Ptid == patientId));
        }

        public bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName)
        {
            // Passes null for the identity column, which sends an insert down the plain AsNonQuery
            // path.
            return SavePatientDetails(patientDetails, criteriaColumn, tableName, null);
        }

        public bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int value;
            // The key column decides insert versus update. With criteriaColumn "seq", the row's
            // "SEQ" value is read: null means a new row, and any other value updates the rows with
            // that SEQ. A null criteriaColumn throws on ToUpper.
            if (patientDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    value = DataContext.Current.Query(tableName)
                    .Insert(patientDetails)
                    .AsNonQuery();
                }
                else
                {
                    // Used only when a column name is given; the name is handed to the AsNonQuery
                    // overload that accepts it.
                    value = DataContext.Current.Query(tableName)
                    .Insert(patientDetails)
                    .AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                var criteria = new Dictionary<string, object>
                { 
                {
                   criteriaColumn.ToUpper(), 
                   patientDetails.Value(criteriaColumn.ToUpper()) 
                }};
                value = DataContext.Current.Query(tableName)
                .Update(patientDetails)
                .Where(criteria)
                .AsNonQuery();
            }
            // True when the query reports at least one affected row; zero, as for an update whose
            // key matches nothing, gives false.
            return (value > 0);

        }

        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow row;
            // Empty criteria read the first row of the whole table unfiltered; a null dictionary
            // throws here.
            if (criteria.Keys.Count > 0)
            {
                row = DataContext.Current.Query(tableName)
                        .SelectAllColumns()
                        .Where(criteria)
                        .AsRows().FirstOrDefault();
            }
            else
            {
                row = DataContext.Current.Query(tableName)
                         .SelectAllColumns()                        
                         .AsRows().FirstOrDefault();
            }
            if (row != null)
                return row;
            // When nothing matches, returns an empty row built from the table's columns rather
            // than null.
            return DataContext.Current.Query(tableName)
                        .SelectAllColumns()
                        .EmptyRow();
        }

        public bool DeletePatientDetails(OtherPatientInfoImmunization otherPatientInfo)
        {
            return otherPatientInfoGateway.DeletePatientDetails(otherPatientInfo);
        }

        public bool DeletePatientDetailsPhysician(OtherPatientInfoPhysician otherPatientInfo)
        {
            return otherPatientInfoGateway.DeletePatientDetailsPhysician(otherPatientInfo);
        }



        public int GetMaxSeq(decimal ptid)
        {
            return otherPatientInfoGateway.GetMaxSeq(ptid);
        }

        public void UpdatePTMain(decimal ptid, object immuneStatus, string incompleteReason)
        {
            otherPatientInfoGateway.UpdatePTMain(ptid, immuneStatus, incompleteReason);
        }

        public LookupValue[] GetStateLookup(decimal CountryId)
        {
            return otherPatientInfoGateway.GetStateLookup(CountryId);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set once by the constructor; every typed read, delete, sequence, update and lookup call
        /// goes through it.
        /// </summary>
        private IOtherPatientInfoGateway otherPatientInfoGateway;

        #endregion
    }
}
