/*
 * Builds one in-memory DataSet whose tables play the server's side for the tests, with the public
 * constants tying the service, the user and their link rows together. Create adds the tables in a
 * fixed order, and the Populated helper both creates a table and records it in the
 * TB_MDT_DATABASE_POPULATE list. That list table must therefore exist before the first Populated
 * call. Tables created with Tables.Add alone, such as the patient and dispatch tables, are left
 * out of that list.
 */
using System;
using System.Data;
using System.IO;
using MDTComm;

namespace telviRo.Tests.MeldaRel
{
    /// <summary>
    /// What the mobile server stand-in holds for the tests: one service with one user, the local
    /// database's schema (the client's own script, telviRo/src/Data/Schema/telviRo.sql), the
    /// configuration tables a new device downloads, and the patients, dispatches and census tracts
    /// the lookups find.
    /// </summary>
    internal static class ServerData
    {
        /// <summary>
        /// Service 7 is joined to command facility 70 in SERVICES, and 70 is the key the defaults,
        /// service hospitals and data points rows use.
        /// </summary>
        public const int ServiceId = 7;
        public const int UserId = 31;
        public const string UserName = "medic";
        public const string Password = "s3cret!";

        /// <summary>
        /// Builds what the server holds. The schema goes as one numbered script, the tables as the
        /// download list names them.
        /// </summary>
        public static DataSet Create()
        {
            var held = new DataSet("HELD");

            DataTable schema = held.Tables.Add("MOBILE_SCHEMA");
            schema.Columns.Add("ID", typeof(int));
            schema.Columns.Add("DDL", typeof(string));
            // The client's own schema script (copied beside the tests) is the one script: its
            // statements are joined by "\r\nGO" lines, which meldaRel splits them on.
            schema.Rows.Add(1, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "telviRo.sql")));

            DataTable constraints = held.Tables.Add("MOBILE_CONSTRAINTS");
            constraints.Columns.Add("DDL", typeof(string));
            constraints.Rows.Add("CREATE INDEX [IX_USERS_USERNAME] ON [USERS] ([USERNAME])");

            // Every Populated call appends a TABNAME/READABLENAME row here, so the rows follow the
            // order of the calls below.
            DataTable populate = held.Tables.Add("TB_MDT_DATABASE_POPULATE");
            populate.Columns.Add("TABNAME", typeof(string));
            populate.Columns.Add("READABLENAME", typeof(string));

            DataTable services = Populated(held, "SERVICES", "Services", "SERVICE_ID", typeof(decimal), "CMDFAC_ID", typeof(decimal), "REGION_ID", typeof(decimal),
                "NAME", typeof(string), "PRINT_EXAM_DRAWINGS", typeof(int), "PRINT_BURN_ANNOTATIONS", typeof(int), "TS_MODIFIED", typeof(DateTime));
            // The int arguments are stored in the decimal columns by DataTable's conversion, so
            // ServiceId 7 reads back as 7m.
            services.Rows.Add(ServiceId, 70, 700, "County EMS", 1, 1, new DateTime(2024, 1, 1));
            // Service 8 and user 32 are linked only to each other in SERVICE_USER, so they form a
            // second account kept apart from the constants'.
            services.Rows.Add(8, 80, 800, "City Fire", 1, 1, new DateTime(2024, 1, 1));

            DataTable users = Populated(held, "USERS", "Users", "USER_ID", typeof(decimal), "USERNAME", typeof(string), "PASSWORD", typeof(string),
                "FNAME", typeof(string), "LNAME", typeof(string), "TS_MODIFIED", typeof(DateTime));
            // The PASSWORD column holds Base64 text of the encrypted bytes, not the plain Password
            // constant.
            users.Rows.Add(UserId, UserName, Convert.ToBase64String(new tripleDES().Encrypt(Password, false)), "Pat", "Medic", new DateTime(2024, 1, 1));
            users.Rows.Add(32, "driver", Convert.ToBase64String(new tripleDES().Encrypt("other", false)), "Dee", "Driver", new DateTime(2024, 1, 1));

            DataTable serviceUser = Populated(held, "SERVICE_USER", "Service users", "SERVICE_ID", typeof(decimal), "USER_ID", typeof(decimal));
            serviceUser.Rows.Add(ServiceId, UserId);
            serviceUser.Rows.Add(8, 32);

            // meldaRel keeps each table's key and name columns in TB_TB under its abbreviation.
            DataTable tables = Populated(held, "TB_TB", "Tables", "ID", typeof(decimal), "NAME", typeof(string), "ABBR", typeof(string),
                "PK_FIELD", typeof(string), "NAME_FIELD", typeof(string));
            // The row maps the HOSPITAL table below to its key column HOSP_ID and display column
            // NAME.
            tables.Rows.Add(1, "Hospitals", "HOSPITAL", "HOSP_ID", "NAME");

            DataTable xsl = Populated(held, "TB_XSL", "Print designs", "ID", typeof(int), "NAME", typeof(string), "CONTENTS", typeof(string));
            xsl.Rows.Add(1, "pcroutput_mobile.xslt",
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:output method='html'/>" +
                "<xsl:template match='/PCR'><html><body><h1><xsl:value-of select='PR_PTMAIN/LNAME'/></h1>" +
                "<xsl:for-each select='PR_FORMS_CUSTOM_PDF[IMAGEPATH]'><p class='form'><xsl:value-of select='IMAGEPATH'/></p></xsl:for-each>" +
                "<p class='service'><xsl:value-of select='CONFIG/SERVICES/NAME'/></p></body></html></xsl:template></xsl:stylesheet>");

            // The command facility's default findings, which configuration updates keep current.
            DataTable defaults = Populated(held, "PR_DEFAULTS", "Defaults", "CMDFAC_ID", typeof(decimal), "HEAD", typeof(decimal), "TS_MODIFIED", typeof(DateTime));
            defaults.Rows.Add(70, 1, new DateTime(2024, 1, 1));

            DataTable templates = Populated(held, "TB_MDC_TEMPLATES", "Templates", "ID", typeof(int), "NAME", typeof(string), "CONTENTS", typeof(string));
            templates.Rows.Add(1, "cardiac", "<TEMPLATE><NAME>cardiac</NAME></TEMPLATE>");

            // The hospitals and those of the service (TB_PRHOSPITALS); the agency's filter of them,
            // which is not on the mobile install, comes only with configuration updates.
            DataTable hospitals = Populated(held, "HOSPITAL", "Hospitals", "HOSP_ID", typeof(decimal), "NAME", typeof(string));
            foreach (object[] hospital in new[] { new object[] { 1, "Memorial" }, new object[] { 2, "St. Luke" }, new object[] { 3, "County General" } })
                hospitals.Rows.Add(hospital);
            // REFREC 70 is service 7's command facility, so only hospital 1 of the three is tied
            // to the service.
            Populated(held, "TB_PRHOSPITALS", "Service hospitals", "HOSP_ID", typeof(decimal), "REFREC", typeof(decimal), "TS_MODIFIED", typeof(DateTime)).Rows.Add(1, 70, new DateTime(2024, 1, 1));
            // The agency filter is listed for download but given no rows.
            Populated(held, "SERVICE_MDT_FILTER_AGENCY", "Agency filter", "HOSP_METHOD", typeof(int), "EMS_METHOD", typeof(int), "TS_MODIFIED", typeof(DateTime));
            // The monitor events the EKG import takes, and the facility's medications.
            Populated(held, "SERVICE_MDT_EKGIMPORT_EVENTS", "EKG events", "EVENT_TYPE", typeof(decimal), "TS_MODIFIED", typeof(DateTime)).Rows.Add(1, new DateTime(2024, 1, 1));
            Populated(held, "TB_MEDS_CMDFAC", "Medications", "ID", typeof(decimal), "NAME", typeof(string), "TS_MODIFIED", typeof(DateTime)).Rows.Add(5, "Aspirin", new DateTime(2024, 1, 1));

            // These five names are listed with the table name also serving as the readable name.
            // Their tables are then built by hand below, because some have no rows and one needs a
            // data row.
            foreach (string empty in new[] { "TB_RPT_COLUMNS", "TB_MDT_DATABASE_VIEWS", "TB_DATAPOINTS", "SERVICES_LOGO", "HOSPITAL_NAME_HISTORY" })
                populate.Rows.Add(empty, empty);
            held.Tables.Add("TB_RPT_COLUMNS").Columns.Add("ID", typeof(int));
            held.Tables.Add("TB_MDT_DATABASE_VIEWS").Columns.Add("NAME", typeof(string));
            // The service's data points, with the one that shows intubation's extended inputs.
            DataTable dataPoints = held.Tables.Add("TB_DATAPOINTS");
            dataPoints.Columns.Add("ID", typeof(decimal));
            dataPoints.Columns.Add("CMDFAC_ID", typeof(decimal));
            dataPoints.Columns.Add("DP_EXTENDED_INTUBATION", typeof(decimal));
            // CMDFAC_ID 70 ties this data point to service 7, and the value 1 in
            // DP_EXTENDED_INTUBATION is the setting the comment above describes.
            dataPoints.Rows.Add(1, 70, 1);
            held.Tables.Add("SERVICES_LOGO").Columns.Add("SERVICE_ID", typeof(decimal));
            held.Tables.Add("HOSPITAL_NAME_HISTORY").Columns.Add("HOSP_ID", typeof(decimal));

            // From here on, tables are left out of the download list and are reached only by the
            // lookups, keyed by PTID.
            DataTable patients = held.Tables.Add("PT_MAIN");
            patients.Columns.Add("PTID", typeof(decimal));
            patients.Columns.Add("LNAME", typeof(string));
            patients.Columns.Add("FNAME", typeof(string));
            patients.Columns.Add("DOB", typeof(DateTime));
            patients.Columns.Add("SSN", typeof(string));
            patients.Rows.Add(501, "Rivera", "Ana", new DateTime(1980, 3, 4), "123-45-6789");
            // Two patients share the last name Rivera, so a lookup by last name alone returns
            // both, and the relatives row below links 501 to 502.
            patients.Rows.Add(502, "Rivera", "Luis", new DateTime(2010, 6, 7), "987-65-4321");
            patients.Rows.Add(503, "Smith", "Ann", new DateTime(1955, 1, 2), "555-55-5555");

            DataTable relatives = held.Tables.Add("PT_RELATIVES");
            relatives.Columns.Add("PTID", typeof(decimal));
            relatives.Columns.Add("RELATED_PTID", typeof(decimal));
            relatives.Rows.Add(501, 502);

            // Patient 501 has two allergies, 503 has one and 502 has none, which covers the many,
            // single and empty cases.
            DataTable allergies = held.Tables.Add("PT_ALLERGIES");
            allergies.Columns.Add("PTID", typeof(decimal));
            allergies.Columns.Add("ALLERGY_NAME", typeof(string));
            allergies.Rows.Add(501, "Penicillin");
            allergies.Rows.Add(501, "Latex");
            allergies.Rows.Add(503, "Sulfa");

            DataTable history = held.Tables.Add("PT_PMHX");
            history.Columns.Add("PTID", typeof(decimal));
            history.Columns.Add("PMHX_NAME", typeof(string));
            history.Rows.Add(501, "Asthma");

            DataTable subscribers = held.Tables.Add("SUBSCRIBERS");
            // PTID here is int, while the other patient tables use decimal.
            subscribers.Columns.Add("PTID", typeof(int));
            subscribers.Columns.Add("DT_START", typeof(DateTime));
            subscribers.Columns.Add("DT_END", typeof(DateTime));
            subscribers.Rows.Add(501, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));

            DataTable dispatches = held.Tables.Add("CAD_DISPATCH");
            // There is one dispatch per service, so filtering on SERVICE_ID 7 leaves only incident
            // 24-0117.
            dispatches.Columns.Add("SERVICE_ID", typeof(int));
            dispatches.Columns.Add("INCIDENT", typeof(string));
            dispatches.Columns.Add("ADDRESS", typeof(string));
            dispatches.Rows.Add(ServiceId, "24-0117", "12 Oak St");
            dispatches.Rows.Add(8, "24-0999", "1 Elm St");

            DataTable tracts = held.Tables.Add("CENSUS_TRACTS");
            foreach (string column in new[] { "ADDRESS1", "CITY", "STATE", "ZIP", "TRACT" })
                tracts.Columns.Add(column, typeof(string));
            // The tract's address equals that of service 7's dispatch, so an address lookup from
            // that dispatch finds this row.
            tracts.Rows.Add("12 Oak St", "Springfield", "IL", "62701", "0012.03");

            return held;
        }

        /// <summary>
        /// Takes column definitions as name/type pairs, e.g. "ID", typeof(int), "NAME",
        /// typeof(string) gives i = 0 and 2 and two columns. An odd count throws at columns[i + 1],
        /// and a pair in the wrong order fails the casts. The list row is added before Tables.Add,
        /// so a duplicate table name throws only after the name has already been listed once more.
        /// </summary>
        private static DataTable Populated(DataSet held, string name, string readable, params object[] columns)
        {
            held.Tables["TB_MDT_DATABASE_POPULATE"].Rows.Add(name, readable);
            DataTable table = held.Tables.Add(name);
            for (int i = 0; i < columns.Length; i += 2)
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            return table;
        }
    }
}
