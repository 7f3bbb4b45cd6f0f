/*
 * Declares the chart data operations: listing, deleting and uploading charts, reading chart
 * details and unit tables, changing prid and parent prid values, and recording payment and
 * room-assignment responses. The connection is also exposed through OpenConnection and
 * CloseConnection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    public interface IChartGateway
    {
        /// <summary>
        /// isPrivilegeUser is the only input a caller can pass to shape the list. The
        /// ObservableCollection lets bound views see later additions and removals.
        /// </summary>
        ObservableCollection<Chart> GetCharts(bool isPrivilegeUser);
        void DeleteCharts(Chart[] charts);
        bool UploadCharts(Chart[] charts);

        ChartDetails GetChartDetails(decimal chartId);
        DataTable DataTableUnitType { get;}

        DataTable DataTableUnits { get; }

        decimal GetLightsValueOnUnitID(int unitId);

        DataTable GetSystemAndImpressionForCategory(decimal categoryID);

        /// <summary>
        /// Both the table name and the where clause are passed in as plain strings.
        /// </summary>
        bool DeleteRow(string tableName, string whereClause);

        void CloseConnection();
       
        IEnumerable<LookupValue> GetPatientsBasedOnParentPridId(decimal parentPrid, decimal prid);

        decimal? GetAlsAssess(decimal responseCode);

        decimal HasChartDiagnosisPermission(decimal userId);

        void UpdatePrId(string tableName, int oldPrId, int newPrid);
        void OpenConnection();
        void UpdateParentPrId(int oldParentPrId, int newParentPrid);

        decimal GetUnitType(decimal? prid);

        int GetPatientChartCount(decimal ptid);
        void UpdateParentPridAfterDeletionChart(decimal parent_prid);

        void InsertPaymentDetails(decimal? prid, object primaryPaymentMethod);
        IEnumerable<LookupValue> GetLookup(string query);
        void UpdateAssignRoom(string RESPACTION, string RESPACTIONDESC, string REQUESTEDBY);

        string GetMobileSignOn();
    }
}
