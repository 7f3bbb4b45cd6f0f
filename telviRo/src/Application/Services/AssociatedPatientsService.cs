using System.Collections.Generic;
using System.Collections.ObjectModel;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Gets the patients that share one dispatch and removes a patient's rows; the lists come from
    /// IAssociatedPatientsGateway, single rows from TableRowStore.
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

        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            return TableRowStore.GetTableRow(tableName, criteria);
        }

        public bool DeleteRow(string tableName, string whereClause)
        {
            return this.associatedPatientsGateway.DeleteRow(tableName, whereClause);
        }
    }
}
