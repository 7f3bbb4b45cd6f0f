/*
 * Prepares a support request. It reads the service id from the Services table and stops with false
 * when that id is zero. Otherwise it lays out one row of request details with the user's id, the
 * OS name and version, and the running assembly's version. The service id property runs its query
 * afresh on every read.
 */
namespace telviRo.Data.Gateways
{
    using System;
    using System.Data;
    using System.Reflection;

    using telviRo.Application;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Extensions;
    using telviRo.Framework.Data.SqlCE;

    internal class SupportGateway : ISupportGateway
    {
        #region Constants

        private const string GetServiceIdQuery = @"Select 
                                                Service_id 
                                          FROM 
                                                Services";

        #endregion
    
        #region Fields

        private IDatabase dataBase;

        #endregion

        #region Constructors and Destructors

        public SupportGateway(IDatabase dataBase)
        {
            this.dataBase = dataBase;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Runs the query on each access; the query has no filter, so it reads Service_id from the
        /// Services table as a whole.
        /// </summary>
        public decimal GetServiceId
        {
            get
            {
                using (new Tracer("SupportGateway-GetServiceId"))
                {
                    return this.dataBase.CreateCommand(GetServiceIdQuery).AsScalar<decimal>();
                }
            }
        }

        #endregion

        #region Public Methods and Operators

        public bool SaveSupportTicket(User user, Support support)
        {
            using (new Tracer("SupportGateway-SaveSupportTicket"))
            {
                DataTable dataTable = new DataTable();
                decimal serviceId = this.GetServiceId;
                // A zero service id ends the method with false before any column or row is built.
                if (serviceId == decimal.Zero)
                {
                    return false;
                }

                // Joins the OS name and version with " - " into one string for the os column.
                string osVersion = string.Format("{0} - {1}", OSVersion.GetOSName, OSVersion.GetOSVersion);
                // Columns and row values match by position, and both arrays are declared with size
                // 10, so adding a field means changing both sizes and both lists in the same
                // order.
                dataTable.Columns.AddRange(new DataColumn[10]
                    {
                        new DataColumn("requester_id", typeof(int)), new DataColumn("define_id", typeof(int)),
                        new DataColumn("define_level", typeof(string)), new DataColumn("dt_requested", typeof(DateTime)),
                        new DataColumn("question", typeof(string)), new DataColumn("email", typeof(string)),
                        new DataColumn("contact_method", typeof(int)), new DataColumn("phone_number", typeof(string)),
                        new DataColumn("os", typeof(string)), new DataColumn("MOBILEVER", typeof(string))
                    });
                dataTable.Rows.Add(new object[10]
                    {
                        user.UserId, serviceId, ColumnStringDeclarations.S, DateTime.Now, support.QuestionOrProblem,
                        support.EmailAddress, support.ContactOption.Id, support.PhoneNumber, osVersion, 
                        Assembly.GetExecutingAssembly().GetName().Version
                    });

                return true;
            }
        }

        #endregion
    }
}
