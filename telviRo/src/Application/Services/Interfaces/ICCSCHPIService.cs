using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    /// <summary>
    /// Service contract for the chief complaint and HPI screen: the main row, injury locations,
    /// disposition instructions and other complaints of one patient record.
    /// </summary>
    public interface ICCSCHPIService
    {
        TableRow GetEditableInjuryLocationDetails(decimal? prid);

        TableRow GetEditableInstruction(decimal? prid);

        DataTable GetInjuryLocation(decimal? prid);

        DataTable GetInstruction(decimal? prid);

        bool DeleteInjuryLocation(TableRow row);

        void UpdateHpi(decimal prid, string HPI);

        decimal GetMaxOtherComplaint(decimal prid);

        bool InsertInjuryLocation(TableRow row);

        bool DeleteInstruction(TableRow row);

        bool InsertInstruction(TableRow row);

        /// <summary>
        /// A null value in the criteria column inserts the row, any other value updates it.
        /// </summary>
        bool SaveMainDetails(TableRow mainDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);

        TableRow GetTableRow(string tableName, Dictionary<string, object> criteria);

        ObservableCollection<CCSCHPIComplaint> GetOtherComplaintDataView(decimal? patientId);

        bool DeleteTableRowBySqlOtherComplaintId(decimal prid, object sqlId);

        decimal? GetAlsAssess(decimal responseCode);

        string GetInstructionDescription(decimal prid);

        decimal? GetNemsisDispInfo(decimal? outcomeid);
    }
}
