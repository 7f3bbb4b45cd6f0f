using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Gets the patients that share one dispatch and removes a patient's rows; the lists come from
    /// IAssociatedPatientsGateway, single rows from DataContext.
    /// </summary>
    internal class AssociatedPatientsService : IAssociatedPatientsService
    {
        private readonly IAssociatedPatientsGateway associatedPatientsGateway;

        public AssociatedPatientsService(IAssociatedPatientsGateway associatedPatientsGateway)
        {
            this.associatedPatientsGateway = associatedPatientsGateway;
        }

        /// <summary>
        /// Wraps the gateway result in a new ObservableCollection for binding.
        /// </summary>
        public ObservableCollection<LookupValue> GetPatientsBasedOnDispatchedId(decimal parentPrid, decimal prid)
        {
            return new ObservableCollection<LookupValue>(this.associatedPatientsGateway.GetPatientsBasedOnDispatchedId(parentPrid, prid));
        }

        /// <summary>
        /// Never returns null: empty criteria reads the table's first row, and no match gives an
        /// empty row with the table's columns.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow row = criteria.Keys.Count > 0
                ? DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows().FirstOrDefault()
                : DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();

            return row ?? DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
        }

        public bool DeleteRow(string tableName, string whereClause)
        {
            return this.associatedPatientsGateway.DeleteRow(tableName, whereClause);
        }
    }
}
