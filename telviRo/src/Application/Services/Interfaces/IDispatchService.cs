/*
 * Declares dispatch operations: exposing call details and the current PRMain row, checking whether
 * CAD is enabled, loading PRMain data by dispatch id, and saving a chart from four TableRows,
 * recommended facilities from a DataTable, CAD audit text and hospital rows.
 */
using System.Collections.ObjectModel;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    public interface IDispatchService
    {
        TableRow Services { get; }
        ObservableCollection<DispatchCallDetails> AllDispatchCallDetails { get; }

        bool IsCADEnabled();

        TableRow PRMainDetails { get; }

        bool SaveChart(TableRow prMain, TableRow prAddressRef, TableRow prAddressRec, TableRow ptMain);
        void SaveRecommendedFacilities(TableRow prMain, System.Data.DataTable prRecommendedFacilities);

        bool GetDispatchDetailsFromPRMain(string dispatchId);

        void SaveAuditCAD(string description);

        TableRow GetTableRow(string tableName);
        void SaveHospital(TableRow hospital);
    }
}
