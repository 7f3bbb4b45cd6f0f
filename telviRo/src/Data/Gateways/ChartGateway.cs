/*
 * Loads the chart list for the chart screen and provides a mix of lookup, update and delete
 * helpers, all over one injected IDatabase. GetCharts runs one of two inline SQL queries, choosing
 * all charts for privileged users or only charts whose crew includes the current user. It maps
 * each row into a Chart, builds a comma-separated list of chart ids, and sends that list through
 * GetAPICount to a REST summary service. Message counts from the service then replace the counts
 * taken from the database. The other members are single commands, either resource queries with
 * parameters or SQL text built by concatenation. Connection lifetime is left to callers through
 * OpenConnection and CloseConnection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using telviRo.Application;
using Newtonsoft.Json;

namespace telviRo.Data.Gateways
{
    internal class ChartGateway : IChartGateway
    {
        /// <summary>
        /// Every member uses this one database object, so callers that manage the connection with
        /// OpenConnection and CloseConnection affect all queries.
        /// </summary>
        private IDatabase database;

        public ChartGateway(IDatabase database)
        {
            this.database = database;
        }

        #region query
        const string GetChartsQuery = @"SELECT        m.PRID, 
        CONVERT(NVARCHAR(10), m.DT_DISP, 101) AS Date, CONVERT(NVARCHAR(10), m.DT_DISP, 108) AS Time, 
        CASE 
	WHEN m.REF_TYPE = 1 THEN mm.LOCATION 
	        WHEN m.REF_TYPE = 2 THEN h.NAME  
	        WHEN m.REF_TYPE NOT IN (1, 2) THEN a.ADDRESS
        END AS Location, 
        m.CC, COALESCE(pt.LNAME,'') + ', ' + COALESCE(pt.FNAME,'') as PT_Name, m.DISPID, m.PTID ,
        RC.REQACTIONDESC AS ROOMASSIGNED,
        RC.ISRESPONSED AS ISRESPONSED,
        RC.ISREASSIGNED AS ISREASSIGNED, 
        ER.REQACTIONDESC AS PRIDERChatCount ,m.evteza_prid AS IsPartial, m.rec_id as RECHOSPID 
FROM PR_MAIN AS m 
LEFT JOIN PT_MAIN pt ON pt.PTID = m.PTID 
LEFT JOIN PR_MAIN mm ON mm.PRID = m.PARENT_PRID 
LEFT JOIN HOSPITAL h ON h.HOSP_ID = m.REF_ID 
LEFT JOIN (SELECT PRID, CAST(ADDR1 AS NVARCHAR(500)) AS ADDRESS FROM PR_ADDRESS WHERE REFREC = 1) a ON a.PRID = m.PARENT_PRID
LEFT JOIN REQUESTRESPONSE_COMMANDS RC ON SUBSTRING(RC.REQACTIONDESC, 0, CHARINDEX('|', RC.REQACTIONDESC)) = m.PRID AND RC.REQACTION = 'ASSIGNROOM'
LEFT JOIN REQUESTRESPONSE_COMMANDS ER ON SUBSTRING(ER.REQACTIONDESC, 0, CHARINDEX('|', ER.REQACTIONDESC)) = m.PRID AND ER.REQACTION = 'ERCHAT'
WHERE @USER_ID IN (m.CREW1, m.CREW2, m.CREW3, m.CREW4)
ORDER BY m.DT_DISP DESC";

        /// <summary>
        /// Same columns, joins and order as GetChartsQuery but without the crew filter, so it
        /// returns every chart. The two queries must keep their column order in step, because
        /// GetCharts reads both with identical position-based mapping.
        /// </summary>
        const string GetAllChartsQuery = @"SELECT        m.PRID, 
        CONVERT(NVARCHAR(10), m.DT_DISP, 101) AS Date, CONVERT(NVARCHAR(10), m.DT_DISP, 108) AS Time, 
        CASE 
	WHEN m.REF_TYPE = 1 THEN mm.LOCATION 
	        WHEN m.REF_TYPE = 2 THEN h.NAME  
	        WHEN m.REF_TYPE NOT IN (1, 2) THEN a.ADDRESS
        END AS Location, 
        m.CC, COALESCE(pt.LNAME,'') + ', ' + COALESCE(pt.FNAME,'') as PT_Name, m.DISPID, m.PTID  ,
        RC.REQACTIONDESC AS ROOMASSIGNED,
        RC.ISRESPONSED AS ISRESPONSED,
        RC.ISREASSIGNED AS ISREASSIGNED ,
        ER.REQACTIONDESC AS PRIDERChatCount, m.evteza_prid AS IsPartial, m.rec_id as RECHOSPID
FROM PR_MAIN AS m 
LEFT JOIN PT_MAIN pt ON pt.PTID = m.PTID 
LEFT JOIN PR_MAIN mm ON mm.PRID = m.PARENT_PRID 
LEFT JOIN HOSPITAL h ON h.HOSP_ID = m.REF_ID 
LEFT JOIN (SELECT PRID, CAST(ADDR1 AS NVARCHAR(500)) AS ADDRESS FROM PR_ADDRESS WHERE REFREC = 1) a ON a.PRID = m.PARENT_PRID
LEFT JOIN REQUESTRESPONSE_COMMANDS RC ON SUBSTRING(RC.REQACTIONDESC, 0, CHARINDEX('|', RC.REQACTIONDESC)) = m.PRID AND RC.REQACTION = 'ASSIGNROOM'
LEFT JOIN REQUESTRESPONSE_COMMANDS ER ON SUBSTRING(ER.REQACTIONDESC, 0, CHARINDEX('|', ER.REQACTIONDESC)) = m.PRID AND ER.REQACTION = 'ERCHAT'
ORDER BY m.DT_DISP DESC";
        #endregion

        #region public methods

        /// <summary>
        /// Sends the comma-separated id list to RestClient.SummarySearchByPRIDLIST, with the URL
        /// from the RestAPIURL setting and the key from the EncodedBasicKey setting. Any exception
        /// is logged through FileLogger and the method returns an empty string. It never returns
        /// null, and it does not throw.
        /// </summary>
        public string GetAPICount(string PRIDs)
        {

            string URL = ConfigurationManager.AppSettings["RestAPIURL"];
            string UserName = ConfigurationManager.AppSettings["EncodedBasicKey"];
            string response = string.Empty;
            try
            {
                RestClient rst = new RestClient();
                response = rst.SummarySearchByPRIDLIST(PRIDs, URL, UserName);

            }
            catch (Exception ex)
            {
                new FileLogger().LogApplicationError("SummarySearch API", ex);
            }
            return response;
        }


        public ObservableCollection<Chart> GetCharts(bool isPrivilageUser)
        {
           
            using (new Tracer("ChartGateway-GetCharts"))
            {
                // Collects the chart ids sent to the service. With no charts it stays empty, and
                // the service is still called with an empty list.
                string PrIdValues = string.Empty;
                if (isPrivilageUser)
                {
                    string QueryText = GetAllChartsQuery;
                    // The mapping blanks a Time of exactly "00:00:00", and blanks a PatientName of
                    // "," (both name parts missing). Column 8 "57|Room 3" gives AssignRoom "Room
                    // 3". Column 11 "57|2|9" gives 2 unread and 9 total messages, and an empty
                    // column 11 gives 0 for both. Null flag columns become false. IsPartial
                    // converts a non-null value to true when it is nonzero.
                    ObservableCollection<Chart> Charts = new ObservableCollection<Chart>(database.CreateCommand(QueryText)
                        .AsResult(d => new Chart
                        {
                            ChartId = d.GetValue<decimal>(0),
                            Date = d.GetValue<string>(1),
                            Time = d.GetValue<string>(2).ToSafeString().Trim() == "00:00:00" ? string.Empty : d.GetValue<string>(2),
                            Location = d.GetValue<string>(3),
                            Complaint = d.GetValue<string>(4),
                            PatientName = d.GetValue<string>(5).ToSafeString().Trim() == "," ? string.Empty : d.GetValue<string>(5),
                            DispatchId = d.GetValue<string>(6),
                            PTID = d.GetValue<decimal>(7),
                            AssignRoom = d.GetValue<string>(8).ToSafeString().Trim() == "" ? string.Empty : d.GetValue<string>(8).Split('|')[1],
                            IsAssignRoomResponded = Convert.ToBoolean(d.GetValue<object>(9) != null ? d.GetValue<bool>(9) : false),
                            IsReAssignRoom = Convert.ToBoolean(d.GetValue<object>(10) != null ? d.GetValue<bool>(10) : false),
                            UnreadMobileMessageCount = Convert.ToInt64(d.GetValue<string>(11).ToSafeString().Trim() == "" ? "0" : d.GetValue<string>(11).Split('|')[1]),
                            TotalMessageCount = Convert.ToInt64(d.GetValue<string>(11).ToSafeString().Trim() == "" ? "0" : d.GetValue<string>(11).Split('|')[2]),

                            IsPartial = Convert.ToBoolean(d.GetValue<object>(12) != null ? d.GetValue<object>(12) : 0),
                            RecHospId = d.GetValue<decimal>(13)
                        }).ToList());
                    // Builds a list such as "12,15,20," with a trailing comma, which the next step
                    // removes.
                    foreach (Chart Chart in Charts)
                    {
                        PrIdValues = PrIdValues + Chart.ChartId + ",";
                    }
                    // LastIndexOf finds the trailing comma, and Remove drops it to give
                    // "12,15,20". The Insert of an empty string changes nothing. With no charts
                    // the index is -1 and the string stays empty.
                    int index = PrIdValues.LastIndexOf(",");
                    if (index != -1)
                    {
                        PrIdValues = PrIdValues.Remove(index, ",".Length).Insert(index, "");
                    }
                    try
                    {
                        // If the response cannot be deserialized, or gives a null object or value
                        // list, the exception is swallowed and the counts read from the database
                        // stay as they were. A failure partway through leaves earlier charts
                        // updated and later ones unchanged.
                        PatientRsp Patientrsp = JsonConvert.DeserializeObject<PatientRsp>(GetAPICount(PrIdValues));
                        foreach (var patient in Charts)
                        {
                            // A chart the service does not return gets 0 from DefaultIfEmpty. The
                            // service result therefore overrides even a nonzero database count.
                            patient.TotalMessageCount = Patientrsp.value.Where(x => x.ID == patient.ChartId).Select(x => x.MessageCount).DefaultIfEmpty(0).First();
                            patient.UnreadMobileMessageCount = Patientrsp.value.Where(x => x.ID == patient.ChartId).Select(x => x.UnreadMobileMessageCount).DefaultIfEmpty(0).First();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    return Charts;
                }
                else
                {
                    // The current user's id from FenveVoContext must be available here, because it
                    // is bound as @USER_ID.
                    string QueryText = GetChartsQuery;
                    ObservableCollection<Chart> Charts = new ObservableCollection<Chart>(database.CreateCommand(QueryText)
                        .AddParameter("@USER_ID", SqlDbType.Decimal,FenveVoContext.Current.CurrentUser.UserId)
                        .AsResult(d => new Chart
                        {
                            ChartId = d.GetValue<decimal>(0),
                            Date = d.GetValue<string>(1),
                            Time = d.GetValue<string>(2).ToSafeString().Trim() == "00:00:00" ? string.Empty : d.GetValue<string>(2),
                            Location = d.GetValue<string>(3),
                            Complaint = d.GetValue<string>(4),
                            PatientName = d.GetValue<string>(5).ToSafeString().Trim() == "," ? string.Empty : d.GetValue<string>(5),
                            DispatchId = d.GetValue<string>(6),
                            PTID = d.GetValue<decimal>(7),
                            AssignRoom = d.GetValue<string>(8).ToSafeString().Trim() == "" ? string.Empty : d.GetValue<string>(8).Split('|')[1],
                            IsAssignRoomResponded = Convert.ToBoolean(d.GetValue<object>(9) != null ? d.GetValue<bool>(9) : false),
                            IsReAssignRoom =  Convert.ToBoolean(d.GetValue<object>(10) != null ? d.GetValue<bool>(10) : false),
                            UnreadMobileMessageCount = Convert.ToInt64(d.GetValue<string>(11).ToSafeString().Trim() == "" ? "0" : d.GetValue<string>(11).Split('|')[1]),
                            TotalMessageCount = Convert.ToInt64(d.GetValue<string>(11).ToSafeString().Trim() == "" ? "0" : d.GetValue<string>(11).Split('|')[2]),
                            IsPartial= Convert.ToBoolean(d.GetValue<object>(12) != null ? d.GetValue<object>(12) : 0),
                            RecHospId=d.GetValue<decimal>(13)
                        }).ToList());
                    foreach (Chart Chart in Charts)
                    {
                        PrIdValues = PrIdValues + Chart.ChartId + ",";
                    }
                    int index = PrIdValues.LastIndexOf(",");
                    if (index != -1)
                    {
                        PrIdValues = PrIdValues.Remove(index, ",".Length).Insert(index, "");
                    }
                    try
                    {
                        PatientRsp Patientrsp = JsonConvert.DeserializeObject<PatientRsp>(GetAPICount(PrIdValues));
                        foreach (var patient in Charts)
                        {
                            patient.TotalMessageCount = Patientrsp.value.Where(x => x.ID == patient.ChartId).Select(x => x.MessageCount).DefaultIfEmpty(0).First();
                            patient.UnreadMobileMessageCount = Patientrsp.value.Where(x => x.ID == patient.ChartId).Select(x => x.UnreadMobileMessageCount).DefaultIfEmpty(0).First();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    return Charts;
                }
            }
        }

        /// <summary>
        /// These three members always throw NotSupportedException, so callers must not reach them
        /// through this gateway.
        /// </summary>
        public void DeleteCharts(Chart[] charts)
        {
            throw new NotSupportedException();
        }

        public bool UploadCharts(Chart[] charts)
        {
            throw new NotSupportedException();
        }

        public ChartDetails GetChartDetails(decimal chartId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs the query again on every read of the property, with no caching.
        /// </summary>
        public DataTable DataTableUnitType
        {
            get
            {
                using (new Tracer("ChartGateway-GetDataTableUnitType"))
                    return database.CreateCommand(GatewayQueriesResource.GetDataTableUnitType).AsDataTable();
            }
        }

        public DataTable DataTableUnits
        {
            get
            {
                using (new Tracer("ChartGateway-GetDataTableUnits"))
                    return database.CreateCommand(GatewayQueriesResource.GetUnitsForService).AsDataTable();
            }
        }

        /// <summary>
        /// Builds the SQL text from tableName and whereClause exactly as given. It returns true
        /// when at least one row was deleted.
        /// </summary>
        public bool DeleteRow(string tableName,string whereClause)
        {
            return database.CreateCommand("Delete from "+tableName+" where "+whereClause).AsNonQuery() > 0;
        }
        /// <summary>
        /// The scalar is read as int? and widened to decimal?, so a null result stays null.
        /// </summary>
        public decimal? GetAlsAssess(decimal responsecode)
        {
            return database.CreateCommand(GatewayQueriesResource.GetAlsAssess)
                    .AddParameter("@ID", SqlDbType.Decimal, responsecode).AsScalar<int?>();
        }

        /// <summary>
        /// Returns the scalar from the permission query for the given user as a decimal.
        /// </summary>
        public decimal HasChartDiagnosisPermission(decimal userId)
        {
            return database.CreateCommand(GatewayQueriesResource.HasChartDiagnosisPermission)
                   .AddParameter("@USER_ID", SqlDbType.Decimal, userId)
                   .AsScalar<decimal>();
        }

       /// <summary>
       /// These two methods only delegate to the database, so callers must pair them around work
       /// that needs the connection held open.
       /// </summary>
       public void CloseConnection()
       {
           database.CloseConnection();
       }
        public void OpenConnection()
        {
            database.OpenConnection();
        }


        public IEnumerable<LookupValue> GetPatientsBasedOnParentPridId(decimal parent_prid,decimal prid)
        {
            using (new Tracer("AssociatedPatientsGateway-GetPatientsBasedOnDispatchedId"))
            {                
                    return database.CreateCommand(GatewayQueriesResource.GetPatientBasedOnDispatchedId)
                        .AddParameter("@PARENT_PRID", SqlDbType.Decimal, parent_prid)
                        .AddParameter("@PRID", SqlDbType.NVarChar, prid)
                        .AsResult(d =>
                                   new LookupValue
                                          {
                                              Display = d.GetValue<string>(0).ToSafeString().Trim() == "," ? string.Empty : d.GetValue<string>(0) ,
                                              Value = d.GetValue<decimal>(1)
                                          }).ToArray();
                
            }
        }
        /// <summary>
        /// Writes newPrid into the PRID column of the named table for every row holding oldPrId.
        /// Both the table name and the values are joined straight into the SQL text.
        /// </summary>
        public void UpdatePrId(string tableName, int oldPrId, int newPrid)
        {
            database.CreateCommand("Update "+tableName+" set PRID = " + newPrid + " where PRID = " + oldPrId).AsNonQuery();
        }
        /// <summary>
        /// Moves every child chart from the old parent id to the new one, so it is used alongside
        /// UpdatePrId when a chart's id changes.
        /// </summary>
        public void UpdateParentPrId(int oldParentPrId, int newParentPrid)
        {
            database.CreateCommand("Update PR_MAIN set PARENT_PRID = " + newParentPrid + " where PARENT_PRID = " + oldParentPrId).

                                        AsNonQuery();
        }
        /// <summary>
        /// Joins UNITS to PR_MAIN on unit_id and returns the unit type of the chart's unit. The
        /// prid is appended as text, so a null prid leaves the SQL text ending at "p.PRID =".
        /// </summary>
        public decimal GetUnitType(decimal? prid)
        {
            return database.CreateCommand("select u.unit_type from UNITS u, PR_MAIN p where u.unit_id = p.unit_id and p.PRID =" + prid).AsScalar<decimal>();
        }
        /// <summary>
        /// Counts every PR_MAIN row for the patient id, which is the number of charts that patient
        /// has.
        /// </summary>
        public int GetPatientChartCount(decimal ptid)
        {
            return database.CreateCommand("Select count(*) from PR_MAIN where PTID = " + ptid).AsScalar<int>();
        }
        public decimal GetLightsValueOnUnitID(int unitId)
        {
            return database.CreateCommand(GatewayQueriesResource.GetLightsValueOnUnitID)
                .AddParameter("@UNITID", SqlDbType.Int, unitId)
                .AsScalar<decimal>();
        }
        public DataTable GetSystemAndImpressionForCategory(decimal categoryID)
        {
            return database.CreateCommand(GatewayQueriesResource.GetSystemAndImpressionForCategory)
                .AddParameter("@ID", SqlDbType.Decimal, categoryID).AsDataTable();
        }
        
        /// <summary>
        /// Runs the resource update for the given prid and returns nothing about how many rows it
        /// changed.
        /// </summary>
        public void UpdateParentPridAfterDeletionChart(decimal prid)
        {
            database.CreateCommand(GatewayQueriesResource.UpdateParentPridAfterDeletionChart)
                .AddParameter("@PRID", SqlDbType.Decimal, prid).AsNonQuery();
        }
        /// <summary>
        /// Runs the same resource query and parameters as
        /// AutomatedCollisionGateway.InsertPaymentDetails.
        /// </summary>
        public void InsertPaymentDetails(decimal? prid, object primaryPaymentMethod)
        {
            using (new Tracer("ChartGateway-InsertPaymentDetails"))
            {
                database.CreateCommand(GatewayQueriesResource.InsertPrimaryPayMethod)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@PRIMARYPAYMENTMETHOD", SqlDbType.Decimal, primaryPaymentMethod)
                    .AsNonQuery();
            }
        }
        /// <summary>
        /// Runs whatever SQL text the caller supplies. Column 0 becomes the display text and column
        /// 1 the untyped value.
        /// </summary>
        public IEnumerable<LookupValue> GetLookup(string query)
        {
            using (new Tracer("ChartGateway-GetLookup"))
                return database.CreateCommand(query).AsResult(r => new LookupValue
                {
                    Display = r.GetValue<string>(0),
                    Value = r.GetValue(1)
                }).ToArray();
        }
        /// <summary>
        /// All three values are bound as NVarChar parameters to the resource update query.
        /// </summary>
        public void UpdateAssignRoom(string RESPACTION,string RESPACTIONDESC,string REQUESTEDBY)
        {
            using (new Tracer("ChartGateway-UpdateAssignRoom"))
            {
                database.CreateCommand(GatewayQueriesResource.UpdateAssignRoom).AddParameter("@RESPACTION", SqlDbType.NVarChar, RESPACTION)
                    .AddParameter("@RESPACTIONDESC", SqlDbType.NVarChar, RESPACTIONDESC)
                    .AddParameter("@REQUESTEDBY", SqlDbType.NVarChar, REQUESTEDBY)
                    .AsNonQuery();
            }
        }
        /// <summary>
        /// Any exception, including a failed query, is turned into an empty string, so callers
        /// cannot tell a failure apart from an empty path.
        /// </summary>
        public string GetMobileSignOn()
        {
            try
            {
                return database.CreateCommand( GatewayQueriesResource.GetServiceMobileSignOnPath).AsScalar<string>();
            }
            catch (Exception)
            {
                return "";
            }
        }
        #endregion
    }
}
