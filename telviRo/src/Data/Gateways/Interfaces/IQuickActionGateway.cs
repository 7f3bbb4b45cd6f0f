using System;
using System.Collections.Generic;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Data access for quick action buttons and their history on a chart.
    /// </summary>
    public interface IQuickActionGateway
    {
        /// <summary>
        /// Buttons for one action on one chart.
        /// </summary>
        QuickActionButton[] GetQuickActionDetails(decimal actionId, decimal prid);

        /// <summary>
        /// Same as above, looked up by button id instead of action id.
        /// </summary>
        QuickActionButton[] GetQuickActionDetailsByID(decimal Id, decimal prid);

        //To get count per Procedure
        decimal GetCountPerProcedure(decimal prid, string procedureName, string procedureAction);

        //To get Maximum date per Procedure
        DateTime? GetMaxDatePerProcedure(decimal prid, string procedureName, string procedureAction);

        //To get max EventID for a particular procedure
        decimal GetMaxEventIdPrVitals(decimal prid);

        //To get the quick action history
        IEnumerable<QuickActionHistoryButton> GetQuickActionHistory(decimal prid, string procedureName, string procedureAction, string comments);        
    }
}
