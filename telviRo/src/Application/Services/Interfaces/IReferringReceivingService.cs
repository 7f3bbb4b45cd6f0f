/*
 * Declares referring and receiving data access. Three multi-select categories each have an
 * editable TableRow getter, a DataTable getter, and single-row insert and delete, all keyed by a
 * nullable ptid. Generic TableRow read and save and an Mcd lookup complete it.
 */
using System.Collections.Generic;
using telviRo.Domain;
using telviRo.Data.Repositories;
using System.Data;


namespace telviRo.Application.Services.Interfaces
{
    public interface IReferringReceivingService
    {


        TableRow GetTableRow(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);


        bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);

        /// <summary>
        /// Mixes types: state is a string while county is a decimal.
        /// </summary>
        IEnumerable<LookupValue> GetLookupForMcd(string state, decimal county);


        /// <summary>
        /// Each category repeats the GetEditable, Get, Insert and Delete set that follows.
        /// </summary>
        TableRow GetEditableRefModeDescriptors(decimal? ptid);


        DataTable GetRefModeDescriptors(decimal? ptid);


        bool InsertRefModeDescriptor(TableRow row);


        bool DeleteRefModeDescriptor(TableRow row);


        TableRow GetEditableDestinationBasis(decimal? ptid);


        DataTable GetDestinationBasis(decimal? ptid);


        bool InsertDestinationBasis(TableRow row);


        bool DeleteDestinationBasis(TableRow row);


        TableRow GetEditableTransportModeDescriptors(decimal? ptid);


        DataTable GetTransportModeDescriptors(decimal? ptid);


        bool InsertTransportModeDescriptor(TableRow row);


        bool DeleteTransportModeDescriptor(TableRow row);
    }
}
