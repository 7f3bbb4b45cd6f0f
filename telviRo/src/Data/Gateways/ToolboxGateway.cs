/*
 * Reads Broselow reference data and report lookup values through the injected IDatabase, mapping
 * each result row to a domain model by column position. The color lookup switches between a height
 * query and a weight query, and the procedure data is filtered by a color id. The three report
 * value lookups build SQL text from caller-supplied table and column names and bind only the
 * compared value as @VALUE. They catch query errors and return null or false instead of throwing.
 */
using System;
using System.Data;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Data.Gateways
{
    class ToolboxGateway : IToolboxGateway
    {
        private readonly IDatabase database;

        public ToolboxGateway(IDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// Rows are mapped by fixed index, so the resource query must return its columns in
        /// ordinals 0 to 8. ValueUnit joins Value and Unit with a space: "5" and "mg" give "5 mg",
        /// both null or empty give "N/A", and "5" with an empty unit gives "5 " with a trailing
        /// space.
        /// </summary>
        public BroselowToolModel[] GetAllProcedureSectionData(decimal colorId)
        {
            return database.CreateCommand(GatewayQueriesResource.GetAllProcedureSectionData)
                .AddParameter("@COLORID", SqlDbType.Decimal, colorId)
                .AsResult(
                    p => new BroselowToolModel
                        {
                            ProcedureId = p.GetValue<string>(0),
                            MedEnergy = p.GetValue<string>(1),
                            SectionId = p.GetValue<decimal>(2),
                            SectionName = p.GetValue<string>(3),
                            ColorId = p.GetValue<decimal>(4),
                            UnitId = p.GetValue<decimal>(5),
                            Name = p.GetValue<string>(6),
                            Value = p.GetValue<string>(7),
                            Unit = p.GetValue<string>(8),
                            ValueUnit =
                                string.IsNullOrEmpty(p.GetValue<string>(7)) && string.IsNullOrEmpty(p.GetValue<string>(8))
                                    ? "N/A"
                                    : p.GetValue<string>(7) + " " + p.GetValue<string>(8)
                        })
                .ToArray();
        }

        /// <summary>
        /// A weight of exactly zero is treated as unknown and the height query runs; any other
        /// weight, negative included, uses the weight query and ignores height. Only the first row
        /// is taken, and null comes back when nothing matches.
        /// </summary>
        public BroselowColorModel GetBroselowColorModel(decimal height, decimal weight)
        {
            if (weight == 0)
            {
                return database.CreateCommand(GatewayQueriesResource.GetBroselowColorByHeight)
                    .AddParameter("@HEIGHT", SqlDbType.Decimal, height)
                    .AsResult(
                        p =>
                        new BroselowColorModel
                            {Id = p.GetValue<decimal>(0), Name = p.GetValue<string>(1), ColorImage = p.GetValue<byte[]>(2)})
                    .FirstOrDefault();
            }
            return database.CreateCommand(GatewayQueriesResource.GetBroselowColorByWeight)
                    .AddParameter("@WEIGHT", SqlDbType.Decimal, weight)
                    .AsResult(
                        p =>
                        new BroselowColorModel
                            { Id = p.GetValue<decimal>(0), Name = p.GetValue<string>(1), ColorImage = p.GetValue<byte[]>(2) })
                    .FirstOrDefault();
        }

        /// <summary>
        /// One ReportData per row, read from positions 0 to 6; only the definition properties are
        /// filled, so Name stays unset.
        /// </summary>
        public ReportData[] GetReportData()
        {
            return database.CreateCommand(GatewayQueriesResource.GetReportDataQuery)
                .AsResult(p => new ReportData()
                { 
                    Id = p.GetValue<int>(0),
                    TableName = p.GetValue<string>(1),
                    ColumnName = p.GetValue<string>(2),
                    DataType = p.GetValue<string>(3),
                    CodeTable = p.GetValue<string>(4),
                    CustomWhere = p.GetValue<string>(5),
                    CodeTableDriver = p.GetValue < string>(6)

                })
                .ToArray();
        }

        /// <summary>
        /// Names are upper-cased and concatenated into the SELECT, and a null value is sent as an
        /// empty string. '||' becomes '+', so "fname||lname" turns into "FNAME+LNAME". A null name
        /// throws before the try block; query errors and empty results both give null.
        /// </summary>
        public ReportData GetReportValue(string tableName, string whereField, string nameField, string value)
        {
            nameField = nameField.Replace("||", "+");
            string query = "SELECT " + nameField.ToUpper() + " FROM " + tableName.ToUpper() + " WHERE " + whereField.ToUpper() + " = @VALUE";
            try
            {
                return database.CreateCommand(query)
                .AddParameter("@VALUE", SqlDbType.NVarChar, value ?? string.Empty)
                .AsResult(p => new ReportData()
                {
                    Name = p.GetValue<string>(0)
                })
                .FirstOrDefault();
            }
            catch
            {
                return null;
            }
        }

        public ReportData GetReportValue(string tableName, string value)
        {
            string query = "SELECT NAME FROM " + tableName.ToUpper() + " WHERE ID = @VALUE";
            try
            {
                return database.CreateCommand(query)
                .AddParameter("@VALUE", SqlDbType.NVarChar, value ?? string.Empty)
                .AsResult(p => new ReportData()
                {
                    Name = p.GetValue<string>(0)
                })
                .FirstOrDefault();
            }
            catch
            {
                return null;
            }
        }

        public bool GetReportValueForTypeCWithCustomWhere(string tableName, string whereColumn, string value, string customeWhere, string fieldValue)
        {
            string query = "SELECT * FROM " + tableName.ToUpper() + " WHERE " + whereColumn + " = @VALUE AND " + customeWhere;
            try
            {
                DataTable table = database.CreateCommand(query)
                    .AddParameter("@VALUE", SqlDbType.NVarChar, value ?? string.Empty)
                    .AsDataTable();
                // An empty result, a scan with no match and any exception all give false, so a
                // failed query looks like a non-match.
                if (table.Rows.Count > 0)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        if (table.Rows[i][0].ToSafeString() == fieldValue)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    return false;
                }
                
            }
            catch
            {
                return false;
            }
        }

        public void CloseDatabaseConnection()
        {
            database.CloseConnection();
        }

        /// <summary>
        /// On any exception the initial empty string is returned, so a failure reads the same as
        /// empty data.
        /// </summary>
        public string GetMedicalReportXslData()
        {
            string fileData = "";
            try
            {
                fileData = database.CreateCommand(GatewayQueriesResource.GetMedicalReportXslData).AsScalar<string>();
                return fileData;
            }
            catch
            {
                return fileData;
            }
           
        }
    }
}
