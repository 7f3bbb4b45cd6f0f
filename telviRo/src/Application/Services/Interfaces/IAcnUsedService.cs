using System.Collections.Generic;
using System.Collections.ObjectModel;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    /// <summary>
    /// To save and get the data related to ACN used: the MVI row, its phone callbacks, delta
    /// velocities and seat groups, keyed by prid.
    /// </summary>
    public interface IAcnUsedService
    {
        TableRow GetEditableMVIDetails(decimal? prid);

        /// <summary>
        /// A null key inserts, a set key updates by that key.
        /// </summary>
        bool SaveMVIDetails(TableRow mviDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);

        TableRow GetTableRow(string tableName, Dictionary<string, object> criteria);

        ObservableCollection<AcnPhoneDetail> GetAcnPhoneDataView(decimal? patientId);

        ObservableCollection<AcnDeltaDetail> GetAcnDeltaDataView(decimal? patientId);

        decimal GetMaxSeq(decimal prid);

        decimal GetMaxDeltaSeq(decimal prid);

        bool DeleteTableRowBySqlPhoneId(decimal prid, object sqlId);

        bool DeleteTableRowBySqlDeltaId(decimal prid, object sqlId);

        ObservableCollection<AcnSeatLocation> GetAcnSeatGroupDataView(decimal? patientId);

        bool DeleteTableRowBySqlSeatGroupId(decimal prid, object sqlId);

        decimal GetMaxSeatGroupSeq(decimal prid);
    }
}
