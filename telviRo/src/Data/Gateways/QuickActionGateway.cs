/*
 * Reads quick action button definitions and a patient record's procedure history through the
 * shared IDatabase command builder, which is set once in the constructor. Each button row read by
 * GetQuickActionDetails or GetQuickActionDetailsByID can trigger up to two more queries,
 * GetCountPerProcedure and GetMaxDatePerProcedure. Those queries are keyed by prid plus the row's
 * category and action columns, so n buttons can cost up to 1 + 2n round trips. The history and
 * event-id methods are independent single queries that take prid as their filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Data.Gateways
{
    /// <summary>
    /// The Gateway is repository classes, responsible for Encapsulating logic for data access and manipulation.
    /// </summary>
    internal  class QuickActionGateway : IQuickActionGateway
    {
        /// <summary>
        /// Command source for every query in the class; assigned only in the constructor.
        /// </summary>
        private IDatabase database;

        #region Constructor
        
        /// <summary>
        /// Initializes object database by passing in a
        /// IDatabase object.
        /// </summary>
        /// <param name="database"></param>
        public QuickActionGateway(IDatabase database)
        {
            this.database = database;
        }

        #endregion

        #region Quick Action

        /// <summary>
        /// Gets the quick action buttons of an action.
        /// </summary>
        /// <returns>quick action buttons</returns>
        public QuickActionButton[] GetQuickActionDetails(decimal actionId, decimal prid)
        {
            // Columns are read by ordinal 0 to 10, so the query's column order must match this
            // mapping. TimeLimit is multiplied by 60 (a stored 5 becomes 300), while MaxTime at
            // column 9 is copied unchanged. prid does not filter the button query; it only keys
            // the per-row count and last-date lookups. ToArray materialises the result, so those
            // lookups have all run before the method returns.
            return
               database.CreateCommand(GatewayQueriesResource.GetAllQuickActionDetails).AddParameter("@ACTIONID", SqlDbType.Decimal, actionId).
                   AsResult(q =>
                   new QuickActionButton
                   {
                       ButtonRow = q.GetValue<decimal>(0),
                       ButtonColumn = q.GetValue<decimal>(1),
                       MajorTitle = q.GetValue<string>(2),
                       MinorTitle = q.GetValue<string>(3),
                       ProcedureCategory = q.GetValue<string>(4),
                       ProcedureAction = q.GetValue<string>(5),
                       ProcedureComments = q.GetValue<string>(6),
                       ProcedureInfo = q.GetValue<string>(7),
                       TimeLimit = q.GetValue<decimal>(8) * 60,
                       MaxTime = q.GetValue<decimal>(9),
                       ProcCount = GetCountPerProcedure(prid, q.GetValue<string>(4), q.GetValue<string>(5)),
                       TimeLast = GetMaxDatePerProcedure(prid, q.GetValue<string>(4), q.GetValue<string>(5)),
                       ButtonType = q.GetValue<decimal>(10)
                   }).
                   ToArray();
        }

        public QuickActionButton[] GetQuickActionDetailsByID(decimal Id, decimal prid)
        {
            return
                database.CreateCommand(GatewayQueriesResource.GetAllQuickActionDetailsByID).AddParameter("@ID", SqlDbType.Decimal, Id).
                    AsResult(q =>
                    new QuickActionButton
                    {
                        ButtonRow = q.GetValue<decimal>(0),
                        ButtonColumn = q.GetValue<decimal>(1),
                        MajorTitle = q.GetValue<string>(2),
                        MinorTitle = q.GetValue<string>(3),
                        ProcedureCategory = q.GetValue<string>(4),
                        ProcedureAction = q.GetValue<string>(5),
                        ProcedureComments = q.GetValue<string>(6),
                        ProcedureInfo = q.GetValue<string>(7),
                        TimeLimit = q.GetValue<decimal>(8) * 60,
                        MaxTime = q.GetValue<decimal>(9),
                        ProcCount = GetCountPerProcedure(prid, q.GetValue<string>(4), q.GetValue<string>(5)),
                        TimeLast = GetMaxDatePerProcedure(prid, q.GetValue<string>(4), q.GetValue<string>(5)),
                        ButtonType = q.GetValue<decimal>(10)
                    }).
                    ToArray();
        }

        public decimal GetCountPerProcedure(decimal prid, string procedureName, string procedureAction)
        {
            // A button with an empty or null category or action gets a count of zero without
            // touching the database.
            if (string.IsNullOrEmpty(procedureName) || string.IsNullOrEmpty(procedureAction)) return decimal.Zero;
            // The scalar is read as int and then widened to decimal for the button's ProcCount.
            return (decimal)database.CreateCommand(GatewayQueriesResource.GetCountPerProcedure)
                                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                .AddParameter("@PROCEDURENAME", SqlDbType.NVarChar, procedureName)
                                .AddParameter("@PROCEDUREACTION", SqlDbType.NVarChar, procedureAction)
                                .AsScalar<int>();
        }

        public IEnumerable<QuickActionHistoryButton> GetQuickActionHistory(decimal prid, string procedureName, string procedureAction, string comments)
        {
            // serial is captured by the row lambda, so rows get SrNo 1, 2, 3 and so on in the
            // order the reader returns them.
            int serial = 0;
            // An empty procedureName selects the vitals history query filtered by comments, and
            // procedureAction is ignored. Otherwise the query is filtered by name and action, and
            // comments is ignored.
            if (string.IsNullOrEmpty(procedureName))
            {
                return database.CreateCommand(GatewayQueriesResource.GetProcedurePerQuickActionByVitals)
                                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                .AddParameter("@COMMENTS", SqlDbType.NText, comments.ToSafeString())
                                .AsResult(r => new QuickActionHistoryButton { Dt = r.GetValue<DateTime>(0), SrNo = ++serial });
            }
            else
            {
                return database.CreateCommand(GatewayQueriesResource.GetProcedurePerQuickAction)
                                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                .AddParameter("@PROCEDURENAME", SqlDbType.NVarChar, procedureName.ToSafeString())
                                .AddParameter("@PROCEDUREACTION", SqlDbType.NVarChar, procedureAction.ToSafeString())
                                .AsResult(r => new QuickActionHistoryButton { Dt = r.GetValue<DateTime>(0), SrNo = ++serial });
            }
        }


        public DateTime? GetMaxDatePerProcedure(decimal prid, string procedureName, string procedureAction)
        {
            // Empty or null category or action yields no last date, and no query is run.
            if (string.IsNullOrEmpty(procedureName) || string.IsNullOrEmpty(procedureAction)) return null;

            DateTime tempDateTime;
            // The scalar is read as an object and converted to text, then parsed. When parsing
            // fails, tempDateTime is left as DateTime.MinValue.
            DateTime.TryParse(database.CreateCommand(GatewayQueriesResource.GetMaxDatePerProcedure)
                               .AddParameter("@PRID", SqlDbType.Decimal, prid)
                               .AddParameter("@PROCEDURENAME", SqlDbType.NVarChar, procedureName)
                               .AddParameter("@PROCEDUREACTION", SqlDbType.NVarChar, procedureAction)
                               .AsScalar<object>().ToString(), out tempDateTime);

            // Year 1 is treated as "no date", which covers a failed parse; for example, unparsable
            // text gives MinValue, whose year is 1, so the result is null.
            return (tempDateTime.Year == 1) ? new DateTime?() : tempDateTime;
        }

        /// <summary>
        /// The highest event id for the record is read as an object scalar and converted with
        /// GetDecimal.
        /// </summary>
        public decimal GetMaxEventIdPrVitals(decimal prid)
        {
            return database.CreateCommand(GatewayQueriesResource.GetMaxEventIdPrVitals)
                                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                .AsScalar<object>().GetDecimal();
        }
        #endregion
    }
}
