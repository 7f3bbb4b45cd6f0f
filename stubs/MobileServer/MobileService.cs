// Stand-in for the mobile server that meldaRel's Communications calls (a WCF service reached
// through the client endpoints XMLBasedMobileComm and MTOMBasedMobileComm). It serves what it holds
// and keeps what it is sent, both as tables:
//
// Held (given by a test or a run, see the table names below):
//   TB_MDT_DATABASE_POPULATE (TABNAME, READABLENAME)  the tables a new device downloads, in order;
//                                                     each named table is held under its own name
//                                                     as the local database has it (SERVICES,
//                                                     USERS, SERVICE_USER, SEC_ROLE, ...), with a
//                                                     TS_MODIFIED column where it takes part in the
//                                                     configuration updates (which send the changed
//                                                     rows; USERS and TB_MEDS_CMDFAC go whole)
//   USERS (USER_ID, USERNAME, PASSWORD)               PASSWORD as the client keeps it (base64 of
//                                                     the encrypted password)
//   SERVICES (SERVICE_ID, ...), SERVICE_USER (SERVICE_ID, USER_ID)  who may use which service
//   MOBILE_SCHEMA (ID, DDL)                           the local database's DDL scripts, in order
//   MOBILE_CONSTRAINTS (DDL)                          DDL run when a download finishes
//   MOBILE_DOCUMENTS (ID, PARENT_ID, FILENAME, FILEINFO)  reference documents
//   PT_MAIN (PTID, LNAME, FNAME, DOB, SSN, ...) and other PT_ tables with a PTID column: patients
//   SUBSCRIBERS (PTID, DT_START, DT_END)              membership of the patients
//   CAD_DISPATCH (SERVICE_ID, ...)                    the dispatches of each service
//   CENSUS_TRACTS (ADDRESS1, CITY, STATE, ZIP, TRACT) the tract of each known address
//   MOBILE_UPDATES (SERVICE_ID, VERSION, PATH)        client updates: version and where it lies
// Received:
//   DEVICES, CHARTS, CHART_IMAGES, TICKETS, TICKET_DOCUMENTS (see CreateReceived)
//
// A device must be registered (RegisterDevice) before it may download, upload or look up patients.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml;

namespace MobileServerStandIn
{
    /// <summary>
    /// The mobile server's operations, over the tables it holds and receives.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class MobileService : IMobileService
    {
        #region Fields

        private const string NotRegistered = "Device is not registered.";

        private const string TimestampFormat = "MM.dd.yyyy.HH.mm.ss.fff";

        /// <summary>
        /// The tables a configuration update sends whole: the client deletes the rows they do not
        /// list (USERS its users, TB_MEDS_CMDFAC its TB_MEDS).
        /// </summary>
        private static readonly string[] FullLists = { "USERS", "TB_MEDS_CMDFAC" };

        private readonly object sync = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MobileService"/> class.
        /// </summary>
        /// <param name="held">The tables the server serves.</param>
        public MobileService(DataSet held)
        {
            this.Held = held;
            this.Received = CreateReceived();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the tables the server serves.
        /// </summary>
        public DataSet Held { get; private set; }

        /// <summary>
        /// Gets the tables of what the server was sent.
        /// </summary>
        public DataSet Received { get; private set; }

        #endregion

        #region Users, services and devices

        public string GetDatabaseDate()
        {
            return DateTime.Now.ToString(TimestampFormat, CultureInfo.InvariantCulture);
        }

        public int GetUserID(string username, byte[] password)
        {
            lock (this.sync)
            {
                DataRow user = this.Rows("USERS").FirstOrDefault(r =>
                    string.Equals(r["USERNAME"].ToString(), username, StringComparison.OrdinalIgnoreCase)
                    && r["PASSWORD"].ToString() == Convert.ToBase64String(password ?? new byte[0]));
                return user == null ? 0 : Convert.ToInt32(user["USER_ID"]);
            }
        }

        public DataTable GetServiceList(int userID, int source)
        {
            lock (this.sync)
            {
                DataRow[] services = this.Rows("SERVICES").Where(s => this.MayUse(userID, Convert.ToInt32(s["SERVICE_ID"]))).ToArray();
                if (services.Length == 0)
                    return null;

                DataTable list = this.Held.Tables["SERVICES"].Clone();
                foreach (DataRow service in services)
                    list.ImportRow(service);
                return list;
            }
        }

        public GenericReturnType RegisterDevice(string deviceName, string deviceID, int serviceID, int createdBy, string lastOS, string lastVersion)
        {
            lock (this.sync)
            {
                if (!this.MayUse(createdBy, serviceID))
                    return Refuse(string.Format("User {0} may not register devices for service {1}.", createdBy, serviceID));

                DataTable devices = this.Received.Tables["DEVICES"];
                DataRow device = this.Device(deviceID);
                if (device == null)
                {
                    device = devices.NewRow();
                    device["ID"] = devices.Rows.Count + 1;
                    devices.Rows.Add(device);
                }

                device["DEVICE_NAME"] = deviceName;
                device["MACHINE_ID"] = deviceID;
                device["SERVICE_ID"] = serviceID;
                device["CREATED_BY"] = createdBy;
                device["LAST_OS"] = lastOS;
                device["LAST_VERSION"] = lastVersion;
                return Reply(device["ID"].ToString());
            }
        }

        public int GetIDFromDevice(string deviceID, int serviceID)
        {
            lock (this.sync)
            {
                DataRow device = this.Device(deviceID);
                return device != null && Convert.ToInt32(device["SERVICE_ID"]) == serviceID ? Convert.ToInt32(device["ID"]) : 0;
            }
        }

        public void UpdateDeviceStatus(string deviceID, int serviceID, string version, int userID, int numCharts, string OS)
        {
            lock (this.sync)
            {
                DataRow device = this.Device(deviceID);
                if (device == null)
                    return;

                device["LAST_VERSION"] = version;
                device["USER_ID"] = userID;
                device["NUM_CHARTS"] = numCharts;
                device["LAST_OS"] = OS;
            }
        }

        #endregion

        #region Local database

        public GenericReturnType FillLocalSchemaByVersion(string deviceID, string version)
        {
            lock (this.sync)
            {
                if (this.Device(deviceID) == null)
                    return Refuse(NotRegistered);
                return Reply(this.Scripts(0));
            }
        }

        public GenericReturnType GetPopulateTables(int serviceID, string table)
        {
            lock (this.sync)
            {
                DataTable populate = this.Held.Tables["TB_MDT_DATABASE_POPULATE"];
                DataTable list = new DataTable("TB_MDT_DATABASE_POPULATE");
                list.Columns.Add("TABNAME", typeof(string));
                list.Columns.Add("READABLENAME", typeof(string));

                // The client names the last table it has; the list goes on after it.
                bool after = string.IsNullOrEmpty(table) || populate == null
                    || !populate.Rows.Cast<DataRow>().Any(r => string.Equals(r["TABNAME"].ToString(), table, StringComparison.OrdinalIgnoreCase));
                foreach (DataRow row in this.Rows("TB_MDT_DATABASE_POPULATE"))
                {
                    if (after)
                        list.Rows.Add(row["TABNAME"], row["READABLENAME"]);
                    else if (string.Equals(row["TABNAME"].ToString(), table, StringComparison.OrdinalIgnoreCase))
                        after = true;
                }

                return Reply(ToXml(InSet("RESULTS", list), false));
            }
        }

        public GenericReturnType FillLocalTables2(int serviceID, DataTable tables, string deviceID)
        {
            lock (this.sync)
            {
                if (this.Device(deviceID) == null)
                    return Refuse(NotRegistered);

                DataSet results = new DataSet("RESULTS");
                foreach (DataRow row in tables.Rows)
                {
                    DataTable table = this.Held.Tables[row["TABNAME"].ToString()];
                    if (table == null)
                        return Refuse("Table " + row["TABNAME"] + " is not held.");
                    results.Tables.Add(table.Copy());
                }

                return Reply(ToXml(results, true));
            }
        }

        public GenericReturnType FinalizeLocalDatabase(string deviceID)
        {
            lock (this.sync)
            {
                if (this.Device(deviceID) == null)
                    return Refuse(NotRegistered);

                DataTable result = new DataTable("RESULT");
                result.Columns.Add("DDL", typeof(string));
                foreach (DataRow row in this.Rows("MOBILE_CONSTRAINTS"))
                    result.Rows.Add(row["DDL"]);
                return Reply(ToXml(InSet("RESULTS", result), false));
            }
        }

        public GenericReturnType StartConfigurationUpdates(string deviceID, int serviceID, string nextScript, string timestamp)
        {
            lock (this.sync)
            {
                if (this.Device(deviceID) == null)
                    return Refuse(NotRegistered);
                return Reply(this.Scripts(Convert.ToInt32(nextScript)));
            }
        }

        public GenericReturnType ContinueConfigurationUpdates(string deviceID, int serviceID, string timestamp)
        {
            lock (this.sync)
            {
                if (this.Device(deviceID) == null)
                    return Refuse(NotRegistered);

                DateTime since = DateTime.ParseExact(timestamp, TimestampFormat, CultureInfo.InvariantCulture);
                DataSet updates = new DataSet("RESULTS");
                foreach (DataRow populate in this.Rows("TB_MDT_DATABASE_POPULATE"))
                {
                    DataTable table = this.Held.Tables[populate["TABNAME"].ToString()];
                    if (table == null || !table.Columns.Contains("TS_MODIFIED"))
                        continue;

                    DataTable changed = table.Clone();
                    foreach (DataRow row in table.Rows)
                    {
                        if (FullLists.Contains(table.TableName) || (!Convert.IsDBNull(row["TS_MODIFIED"]) && Convert.ToDateTime(row["TS_MODIFIED"]) > since))
                            changed.ImportRow(row);
                    }

                    if (changed.Rows.Count > 0)
                        updates.Tables.Add(changed);
                }

                return Reply(ToXml(updates, true));
            }
        }

        public GenericReturnType GetDocumentList(int serviceID, string deviceID)
        {
            return this.Documents(deviceID, null);
        }

        public GenericReturnType GetDocumentListByParent(int serviceID, string deviceID, int parentID)
        {
            return this.Documents(deviceID, parentID);
        }

        public GenericReturnType GetDocumentData(int docID, string deviceID, int serviceID)
        {
            lock (this.sync)
            {
                if (this.Device(deviceID) == null)
                    return Refuse(NotRegistered);

                DataTable result = new DataTable("RESULT");
                result.Columns.Add("FILENAME", typeof(string));
                result.Columns.Add("PARENT_ID", typeof(string));
                result.Columns.Add("FILEINFO", typeof(byte[]));
                foreach (DataRow row in this.Rows("MOBILE_DOCUMENTS").Where(r => Convert.ToInt32(r["ID"]) == docID))
                    result.Rows.Add(row["FILENAME"], row["PARENT_ID"], row["FILEINFO"]);
                return Reply(ToXml(InSet("RESULTS", result), false));
            }
        }

        #endregion

        #region Charts

        public double SpeedTest(string xml)
        {
            // The packet carries the time it was made: bytes per second since then.
            XmlDocument packet = new XmlDocument();
            packet.LoadXml(xml);
            long sent = Convert.ToInt64(packet.SelectSingleNode("/TEST/TIME").InnerText);
            double seconds = Math.Max(TimeSpan.FromTicks(DateTime.UtcNow.Ticks - sent).TotalSeconds, 0.001);
            return xml.Length / seconds;
        }

        public GenericReturnType UploadChart(string chartXML, string deviceID, string sourceVersion)
        {
            lock (this.sync)
            {
                if (this.Device(deviceID) == null)
                    return Refuse(NotRegistered);

                DataTable charts = this.Received.Tables["CHARTS"];
                DataRow chart = charts.NewRow();
                chart["WEB_PRID"] = charts.Rows.Count + 1;
                chart["DEVICE_ID"] = deviceID;
                chart["SOURCE_VERSION"] = sourceVersion;
                chart["CHART_XML"] = chartXML;
                chart["FINALIZED"] = false;
                charts.Rows.Add(chart);
                return Reply(chart["WEB_PRID"].ToString());
            }
        }

        public UploadChartImageBin64Response UploadChartImageBin64(FileTransferRequest64 request)
        {
            lock (this.sync)
            {
                if (this.Device(request.deviceID64) == null)
                    throw new FaultException(NotRegistered);
                if (this.Chart(request.newPRID64) == null)
                    throw new FaultException("Chart " + request.newPRID64 + " was not uploaded.");

                this.Received.Tables["CHART_IMAGES"].Rows.Add(
                    (long)request.newPRID64, (long)request.origPRID64, request.deviceID64, request.UTCOffSet64,
                    request.imageColumnName64, ToXml(request.tableData64), request.Data64);
                return new UploadChartImageBin64Response();
            }
        }

        public string FinalizeUpload64(int serviceID, ulong webPRID)
        {
            lock (this.sync)
            {
                DataRow chart = this.Chart(webPRID);
                if (chart == null)
                    return "Chart " + webPRID + " was not uploaded.";

                chart["FINALIZED"] = true;
                return string.Empty;
            }
        }

        #endregion

        #region Patients

        public GenericReturnType GetPatientDetails2(int serviceID, string lname, string fname, DateTime dob, string ssn, string deviceID)
        {
            lock (this.sync)
            {
                if (this.Device(deviceID) == null)
                    return Refuse(NotRegistered);

                DataTable found = this.Held.Tables.Contains("PT_MAIN") ? this.Held.Tables["PT_MAIN"].Clone() : new DataTable("PT_MAIN");
                foreach (DataRow patient in this.Rows("PT_MAIN"))
                {
                    if (Matches(patient, "LNAME", lname) && Matches(patient, "FNAME", fname)
                        && (dob == DateTime.MinValue || (!Convert.IsDBNull(patient["DOB"]) && Convert.ToDateTime(patient["DOB"]).Date == dob.Date))
                        && (string.IsNullOrEmpty(ssn) || patient["SSN"].ToString() == ssn))
                        found.ImportRow(patient);
                }

                return Reply(ToXml(InSet("PATIENTS", found), true));
            }
        }

        public GenericReturnType GetPatientInfo2(int serviceID, int ptid, string deviceID)
        {
            return this.Patient(ptid, deviceID);
        }

        public GenericReturnType GetPatientDataSet2(int serviceID, int ptid, int userID, string deviceID, string DLLVersion)
        {
            return this.Patient(ptid, deviceID);
        }

        public int IsSubscriber(int ptid, string dtDisp)
        {
            DateTime dispatched;
            if (!DateTime.TryParse(dtDisp, out dispatched))
                return 0;

            lock (this.sync)
            {
                return this.Rows("SUBSCRIBERS").Any(r => Convert.ToInt32(r["PTID"]) == ptid
                    && Convert.ToDateTime(r["DT_START"]) <= dispatched && dispatched <= Convert.ToDateTime(r["DT_END"])) ? 1 : 0;
            }
        }

        #endregion

        #region Census, support, dispatches and updates

        public GenericReturnType GetCensusTract(string address1, string address2, string city, string state, string zip)
        {
            lock (this.sync)
            {
                DataRow tract = this.Rows("CENSUS_TRACTS").FirstOrDefault(r => Matches(r, "ADDRESS1", address1, true)
                    && (Matches(r, "ZIP", zip, true) || (Matches(r, "CITY", city, true) && Matches(r, "STATE", state, true))));
                if (tract == null)
                    return new GenericReturnType { StatusCode = 0, StatusMessage = "No census tract found for the address." };
                return new GenericReturnType { StatusCode = 1, ReturnData = tract["TRACT"].ToString() };
            }
        }

        public GenericReturnType SubmitSupportTicket2(DataTable dtSupportInfo, string deviceName)
        {
            lock (this.sync)
            {
                DataTable tickets = this.Received.Tables["TICKETS"];
                int id = tickets.Rows.Count + 1;
                tickets.Rows.Add(id, deviceName, ToXml(dtSupportInfo));
                return Reply(id.ToString());
            }
        }

        public bool AttachSupportDoc(int ticket_id, byte[] newfile, string filename)
        {
            lock (this.sync)
            {
                if (!this.Received.Tables["TICKETS"].Rows.Cast<DataRow>().Any(r => Convert.ToInt32(r["TICKET_ID"]) == ticket_id))
                    return false;

                this.Received.Tables["TICKET_DOCUMENTS"].Rows.Add(ticket_id, filename, newfile);
                return true;
            }
        }

        public GenericReturnType GetCAD_Mobile(string deviceID, int ServiceID)
        {
            lock (this.sync)
            {
                if (this.Device(deviceID) == null)
                    return Refuse(NotRegistered);

                DataTable dispatches = this.Held.Tables.Contains("CAD_DISPATCH") ? this.Held.Tables["CAD_DISPATCH"].Clone() : new DataTable("CAD_DISPATCH");
                foreach (DataRow row in this.Rows("CAD_DISPATCH").Where(r => Convert.ToInt32(r["SERVICE_ID"]) == ServiceID))
                    dispatches.ImportRow(row);
                return Reply(ToXml(InSet("CAD", dispatches), false));
            }
        }

        public string GetMobileAutomaticUpdateConfig(int serviceId, Version version)
        {
            lock (this.sync)
            {
                DataRow highest = this.Rows("MOBILE_UPDATES")
                    .Where(r => Convert.ToInt32(r["SERVICE_ID"]) == serviceId && new Version(r["VERSION"].ToString()) > version)
                    .OrderByDescending(r => new Version(r["VERSION"].ToString()))
                    .FirstOrDefault();
                if (highest == null)
                    return null;

                DataTable row = new DataTable("CurrentHighestRow");
                row.Columns.Add("VERSION", typeof(string));
                row.Columns.Add("PATH", typeof(string));
                row.Rows.Add(highest["VERSION"], highest["PATH"]);
                return ToXml(row);
            }
        }

        #endregion

        #region Helpers

        private static DataSet CreateReceived()
        {
            DataSet received = new DataSet("RECEIVED");

            DataTable devices = received.Tables.Add("DEVICES");
            devices.Columns.Add("ID", typeof(int));
            devices.Columns.Add("DEVICE_NAME", typeof(string));
            devices.Columns.Add("MACHINE_ID", typeof(string));
            devices.Columns.Add("SERVICE_ID", typeof(int));
            devices.Columns.Add("CREATED_BY", typeof(int));
            devices.Columns.Add("LAST_OS", typeof(string));
            devices.Columns.Add("LAST_VERSION", typeof(string));
            devices.Columns.Add("USER_ID", typeof(int));
            devices.Columns.Add("NUM_CHARTS", typeof(int));

            DataTable charts = received.Tables.Add("CHARTS");
            charts.Columns.Add("WEB_PRID", typeof(long));
            charts.Columns.Add("DEVICE_ID", typeof(string));
            charts.Columns.Add("SOURCE_VERSION", typeof(string));
            charts.Columns.Add("CHART_XML", typeof(string));
            charts.Columns.Add("FINALIZED", typeof(bool));

            DataTable images = received.Tables.Add("CHART_IMAGES");
            images.Columns.Add("WEB_PRID", typeof(long));
            images.Columns.Add("ORIG_PRID", typeof(long));
            images.Columns.Add("DEVICE_ID", typeof(string));
            images.Columns.Add("UTC_OFFSET", typeof(string));
            images.Columns.Add("COLUMN_NAME", typeof(string));
            images.Columns.Add("TABLE_XML", typeof(string));
            images.Columns.Add("DATA", typeof(byte[]));

            DataTable tickets = received.Tables.Add("TICKETS");
            tickets.Columns.Add("TICKET_ID", typeof(int));
            tickets.Columns.Add("DEVICE_NAME", typeof(string));
            tickets.Columns.Add("INFO_XML", typeof(string));

            DataTable documents = received.Tables.Add("TICKET_DOCUMENTS");
            documents.Columns.Add("TICKET_ID", typeof(int));
            documents.Columns.Add("FILENAME", typeof(string));
            documents.Columns.Add("DATA", typeof(byte[]));

            return received;
        }

        private static GenericReturnType Reply(string data)
        {
            return new GenericReturnType { StatusCode = 0, ReturnData = data };
        }

        private static GenericReturnType Refuse(string message)
        {
            return new GenericReturnType { StatusCode = 1, StatusMessage = message };
        }

        private static bool Matches(DataRow row, string column, string value, bool whole = false)
        {
            if (string.IsNullOrEmpty(value))
                return !whole;
            string held = row[column].ToString();
            return whole ? string.Equals(held, value, StringComparison.OrdinalIgnoreCase)
                         : held.StartsWith(value, StringComparison.OrdinalIgnoreCase);
        }

        private static DataSet InSet(string name, DataTable table)
        {
            DataSet set = new DataSet(name);
            set.Tables.Add(table);
            return set;
        }

        /// <summary>
        /// Writes tables as XML with line breaks as character references, so the "\r\nGO" between
        /// DDL statements reaches the client as written.
        /// </summary>
        private static string ToXml(DataSet set, bool schema)
        {
            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { NewLineHandling = NewLineHandling.Entitize, OmitXmlDeclaration = true }))
            {
                set.WriteXml(writer, schema ? XmlWriteMode.WriteSchema : XmlWriteMode.IgnoreSchema);
            }
            return text.ToString();
        }

        private static string ToXml(DataTable table)
        {
            if (table == null)
                return null;
            StringWriter text = new StringWriter();
            table.WriteXml(text);
            return text.ToString();
        }

        private DataRow[] Rows(string table)
        {
            return this.Held.Tables.Contains(table) ? this.Held.Tables[table].Rows.Cast<DataRow>().ToArray() : new DataRow[0];
        }

        private bool MayUse(int userID, int serviceID)
        {
            return this.Rows("SERVICES").Any(s => Convert.ToInt32(s["SERVICE_ID"]) == serviceID)
                && this.Rows("SERVICE_USER").Any(r => Convert.ToInt32(r["USER_ID"]) == userID && Convert.ToInt32(r["SERVICE_ID"]) == serviceID);
        }

        private DataRow Device(string deviceID)
        {
            return this.Received.Tables["DEVICES"].Rows.Cast<DataRow>().FirstOrDefault(r => r["MACHINE_ID"].ToString() == deviceID);
        }

        private DataRow Chart(ulong webPRID)
        {
            return this.Received.Tables["CHARTS"].Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToUInt64(r["WEB_PRID"]) == webPRID);
        }

        private string Scripts(int after)
        {
            DataTable result = new DataTable("RESULT");
            result.Columns.Add("ID", typeof(int));
            result.Columns.Add("DDL", typeof(string));
            foreach (DataRow row in this.Rows("MOBILE_SCHEMA").Where(r => Convert.ToInt32(r["ID"]) > after))
                result.Rows.Add(row["ID"], row["DDL"]);
            return ToXml(InSet("RESULTS", result), false);
        }

        private GenericReturnType Documents(string deviceID, int? parentID)
        {
            lock (this.sync)
            {
                if (this.Device(deviceID) == null)
                    return Refuse(NotRegistered);

                DataTable list = new DataTable("DOCUMENT");
                list.Columns.Add("ID", typeof(int));
                list.Columns.Add("FILENAME", typeof(string));
                foreach (DataRow row in this.Rows("MOBILE_DOCUMENTS").Where(r => parentID == null || Convert.ToInt32(r["PARENT_ID"]) == parentID))
                    list.Rows.Add(row["ID"], row["FILENAME"]);
                return Reply(ToXml(InSet("DOCUMENTS", list), false));
            }
        }

        /// <summary>
        /// The patient's rows of every held PT_ table, and as PT_MAIN_RELATIVES the PT_MAIN rows of
        /// the relatives its PT_RELATIVES rows name, when there are any (the client imports every
        /// other table it is sent into the local table of that name, and has no PT_MAIN_RELATIVES).
        /// </summary>
        private GenericReturnType Patient(int ptid, string deviceID)
        {
            lock (this.sync)
            {
                if (this.Device(deviceID) == null)
                    return Refuse(NotRegistered);

                DataSet patient = new DataSet("PATIENT");
                foreach (DataTable table in this.Held.Tables)
                {
                    if (!table.TableName.StartsWith("PT_") || !table.Columns.Contains("PTID"))
                        continue;

                    DataTable rows = table.Clone();
                    foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => !Convert.IsDBNull(r["PTID"]) && Convert.ToInt32(r["PTID"]) == ptid))
                        rows.ImportRow(row);
                    patient.Tables.Add(rows);
                }

                if (patient.Tables.Contains("PT_RELATIVES") && patient.Tables.Contains("PT_MAIN") && patient.Tables["PT_RELATIVES"].Columns.Contains("RELATED_PTID"))
                {
                    DataTable relatives = this.Held.Tables["PT_MAIN"].Clone();
                    relatives.TableName = "PT_MAIN_RELATIVES";
                    foreach (DataRow link in patient.Tables["PT_RELATIVES"].Rows)
                    {
                        foreach (DataRow row in this.Rows("PT_MAIN").Where(r => r["PTID"].ToString() == link["RELATED_PTID"].ToString()))
                            relatives.ImportRow(row);
                    }
                    if (relatives.Rows.Count > 0)
                        patient.Tables.Add(relatives);
                }

                return Reply(ToXml(patient, true));
            }
        }

        #endregion
    }
}
