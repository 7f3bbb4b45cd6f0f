using telviRo.Data.Repositories;

namespace telviRo.Application.Services.Interfaces
{
    /// <summary>
    /// Service contract for the automated collision notification (MVI) screen of a chart.
    /// </summary>
    public interface IAutomatedCollisionService
    {
        /// <summary>
        /// The chart's PR_MVI row, or an empty one for a new entry.
        /// </summary>
        TableRow GetEditableMVIDetails(decimal? prid);

        /// <summary>
        /// A null key inserts, a set key updates; true only if a row was affected.
        /// </summary>
        bool SaveMVIDetails(TableRow mviDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);
    }
}
