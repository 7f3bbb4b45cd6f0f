using System;
using System.Data;
using MDTComm;

namespace telviRo.Tests.MeldaRel
{
    /// <summary>
    /// What the mobile server stand-in holds for the tests: one service with one user, the local
    /// database's schema as SQL Server Compact DDL, the configuration tables a new device downloads,
    /// and the patients, dispatches and census tracts the lookups find.
    /// </summary>
    internal static class ServerData
    {
        public const int ServiceId = 7;
        public const int UserId = 31;
        public const string UserName = "medic";
        public const string Password = "s3cret!";

        private static readonly string[] Schema =
        {
            "CREATE TABLE [SERVICES] ([SERVICE_ID] numeric(18,0) NOT NULL, [CMDFAC_ID] numeric(18,0) NULL, [REGION_ID] numeric(18,0) NULL, [NAME] nvarchar(50) NULL, " +
                "[PRINT_EXAM_DRAWINGS] int NULL, [PRINT_BURN_ANNOTATIONS] int NULL, [TS_MODIFIED] datetime NULL, CONSTRAINT [PK_SERVICES] PRIMARY KEY ([SERVICE_ID]))",
            "CREATE TABLE [USERS] ([USER_ID] numeric(18,0) NOT NULL, [USERNAME] nvarchar(50) NULL, [PASSWORD] nvarchar(100) NULL, [FNAME] nvarchar(50) NULL, [LNAME] nvarchar(50) NULL, " +
                "[TS_MODIFIED] datetime NULL, CONSTRAINT [PK_USERS] PRIMARY KEY ([USER_ID]))",
            "CREATE TABLE [SERVICE_USER] ([SERVICE_ID] numeric(18,0) NOT NULL, [USER_ID] numeric(18,0) NOT NULL)",
            "CREATE TABLE [TB_XSL] ([ID] int NOT NULL, [NAME] nvarchar(100) NULL, [CONTENTS] ntext NULL, CONSTRAINT [PK_TB_XSL] PRIMARY KEY ([ID]))",
            "CREATE TABLE [TB_MDC_TEMPLATES] ([ID] int NOT NULL, [NAME] nvarchar(100) NULL, [CONTENTS] ntext NULL, CONSTRAINT [PK_TB_MDC_TEMPLATES] PRIMARY KEY ([ID]))",
            "CREATE TABLE [TB_FIPS] ([NAME] nvarchar(50) NULL, [STATE_ABBR] nvarchar(2) NULL, [CO_NAME] nvarchar(50) NULL, [FIPS_CO] nvarchar(3) NULL, [ZIP_CODE] nvarchar(5) NULL, [ZIP_CODE_RANGE] nvarchar(5) NULL)",
            "CREATE TABLE [TB_RPT_COLUMNS] ([ID] int NOT NULL, [TABLE_NAME] nvarchar(50) NULL, [COLUMN_NAME] nvarchar(50) NULL, [DATA_TYPE] nvarchar(1) NULL, [CODE_TABLE] nvarchar(50) NULL, " +
                "[CUSTOM_WHERE] nvarchar(100) NULL, [DATA_IN_PARENT] int NULL, [CODE_TABLE_DRIVER] nvarchar(50) NULL, [PRINT_FLAG] int NULL)",
            "CREATE TABLE [TB_MDT_DATABASE_VIEWS] ([NAME] nvarchar(50) NULL, [VIEW_TEXT] ntext NULL, [EXPORT_TYPE] int NULL)",
            "CREATE TABLE [TB_DATAPOINTS] ([CMDFAC_ID] numeric(18,0) NULL, [NAME] nvarchar(50) NULL)",
            "CREATE TABLE [SERVICES_LOGO] ([SERVICE_ID] numeric(18,0) NULL, [LOGO] image NULL)",
            "CREATE TABLE [HOSPITAL_NAME_HISTORY] ([HOSP_ID] numeric(18,0) NULL, [NAME] nvarchar(50) NULL)",
            "CREATE TABLE [PR_MAIN] ([PRID] int IDENTITY (1,1) NOT NULL, [PTID] numeric(18,0) NULL, [PARENT_PRID] numeric(18,0) NULL, [SERVICE_ID] numeric(18,0) NULL, " +
                "[CMDFAC_ID] numeric(18,0) NULL, [REGION_ID] numeric(18,0) NULL, [BASE_ID] numeric(18,0) NULL, [UNIT_ID] numeric(18,0) NULL, [CREW1] numeric(18,0) NULL, " +
                "[CREW2] numeric(18,0) NULL, [CREW3] numeric(18,0) NULL, [CREW4] numeric(18,0) NULL, [DT_DISP] datetime NULL, [CREATED_WHEN] datetime NULL, " +
                "[CREATED_BY] numeric(18,0) NULL, [EVTEZA_PRID] numeric(18,0) NULL, [SUBSCRIBER] int NULL, [PARTIAL_CHART] int NULL, CONSTRAINT [PK_PR_MAIN] PRIMARY KEY ([PRID]))",
            "CREATE TABLE [PR_PTMAIN] ([PRID] numeric(18,0) NOT NULL, [PTID] numeric(18,0) NULL, [LNAME] nvarchar(50) NULL, [FNAME] nvarchar(50) NULL, [DOB] datetime NULL, [SSN] nvarchar(11) NULL, [PT_FROM_WEB] int NULL)",
            "CREATE TABLE [PR_PTRELATIVES] ([SQLPR_PTRELATIVESID] int IDENTITY (1,1) NOT NULL, [PRID] numeric(18,0) NULL, [PTID] numeric(18,0) NULL, [RELATED_PTID] numeric(18,0) NULL, " +
                "[LNAME] nvarchar(50) NULL, [FNAME] nvarchar(50) NULL, [PT_FROM_WEB] int NULL)",
            "CREATE TABLE [PT_MAIN] ([PTID] numeric(18,0) NOT NULL, [LNAME] nvarchar(50) NULL, [FNAME] nvarchar(50) NULL, [DOB] datetime NULL, [SSN] nvarchar(11) NULL, [PT_FROM_WEB] int NULL, CONSTRAINT [PK_PT_MAIN] PRIMARY KEY ([PTID]))",
            "CREATE TABLE [PT_RELATIVES] ([PTID] numeric(18,0) NULL, [RELATED_PTID] numeric(18,0) NULL, [PT_FROM_WEB] int NULL)",
            "CREATE TABLE [PT_BILLING] ([PRID] numeric(18,0) NULL, [PTID] numeric(18,0) NULL, [INSURER] nvarchar(50) NULL, [PT_FROM_WEB] int NULL)",
            "CREATE TABLE [PT_ALLERGIES] ([SQLPT_ALLERGIESID] int IDENTITY (1,1) NOT NULL, [PRID] numeric(18,0) NULL, [PTID] numeric(18,0) NULL, [ALLERGY] nvarchar(50) NULL, [PT_FROM_WEB] int NULL)",
            "CREATE TABLE [PR_BLOB] ([ID] int NULL, [PRID] numeric(18,0) NULL, [NAME] nvarchar(100) NULL, [CONTENTS] image NULL, [FILE_SIZE] int NULL, [DEFINE_LEVEL] nvarchar(1) NULL, " +
                "[DELETED] int NULL, [CAT_ID] int NULL, [UPLOADED_BY] numeric(18,0) NULL, [UPLOADED_DT] datetime NULL, [ISEKGIMPORT] int NULL, [DELETED_DT] datetime NULL, [DELETED_BY] numeric(18,0) NULL)",
            "CREATE TABLE [PR_BURNS_ANNOTATION] ([PRID] numeric(18,0) NULL, [TYPE] int NULL, [CONTENTS] image NULL, [IMAGEDATA] image NULL)",
            "CREATE TABLE [PR_EXAM_DRAWING] ([PRID] numeric(18,0) NULL, [DRAWING] image NULL, [IMAGEDATA_TOP] image NULL, [IMAGEDATA_BOTTOM] image NULL, [IMAGEDATA_FRONT] image NULL, " +
                "[IMAGEDATA_BACK] image NULL, [IMAGEDATA_LEFTSIDE] image NULL, [IMAGEDATA_RIGHTSIDE] image NULL, [IMAGEDATA_FRONTLEFTANGLE] image NULL, [IMAGEDATA_FRONTRIGHTANGLE] image NULL, " +
                "[IMAGEDATA_BACKLEFTANGLE] image NULL, [IMAGEDATA_BACKRIGHTANGLE] image NULL)",
            "CREATE TABLE [PR_FORMS_CUSTOM_PDF] ([PRID] numeric(18,0) NULL, [FORM_ID] int NULL, [LOCKFORM] int NULL, [DT] datetime NULL, [SEQ] int NULL, [IMAGE] image NULL, [IMAGEDATA] image NULL)",
            "CREATE TABLE [PR_FORMS_SIGNATURE] ([PRID] numeric(18,0) NULL, [FORM_ID] int NULL, [SIGNATURE_ID] int NULL, [LOCKFORM] int NULL, [SEQ] int NULL, [DT] datetime NULL, [SIGNATURE] image NULL, [IMAGEDATA] image NULL)",
            "CREATE TABLE [PR_INKNOTES] ([PRID] numeric(18,0) NULL, [INKNOTES] image NULL, [IMAGEDATA] image NULL)",
            "CREATE TABLE [PR_FORM_STANDARD_SIG] ([ID] int NULL, [PRID] numeric(18,0) NULL, [TYPE] int NULL, [TITLE] nvarchar(50) NULL, [ADDRESS] nvarchar(100) NULL, [NAME] nvarchar(50) NULL, " +
                "[DT] datetime NULL, [SIGNATURE] image NULL, [MARK] int NULL, [PHONE] nvarchar(20) NULL, [CREW] numeric(18,0) NULL, [LOCKFORM] int NULL)",
        };

        /// <summary>
        /// Builds what the server holds. The schema goes as numbered scripts, the tables as the
        /// download list names them.
        /// </summary>
        public static DataSet Create()
        {
            var held = new DataSet("HELD");

            DataTable schema = held.Tables.Add("MOBILE_SCHEMA");
            schema.Columns.Add("ID", typeof(int));
            schema.Columns.Add("DDL", typeof(string));
            // The first script holds two statements, as the server joins them: "\r\nGO" between.
            schema.Rows.Add(1, Schema[0] + "\r\nGO\r\n" + Schema[1]);
            for (int i = 2; i < Schema.Length; i++)
                schema.Rows.Add(i, Schema[i]);

            DataTable constraints = held.Tables.Add("MOBILE_CONSTRAINTS");
            constraints.Columns.Add("DDL", typeof(string));
            constraints.Rows.Add("CREATE INDEX [IX_USERS_USERNAME] ON [USERS] ([USERNAME])");

            DataTable populate = held.Tables.Add("TB_MDT_DATABASE_POPULATE");
            populate.Columns.Add("TABNAME", typeof(string));
            populate.Columns.Add("READABLENAME", typeof(string));

            DataTable services = Populated(held, "SERVICES", "Services", "SERVICE_ID", typeof(decimal), "CMDFAC_ID", typeof(decimal), "REGION_ID", typeof(decimal),
                "NAME", typeof(string), "PRINT_EXAM_DRAWINGS", typeof(int), "PRINT_BURN_ANNOTATIONS", typeof(int), "TS_MODIFIED", typeof(DateTime));
            services.Rows.Add(ServiceId, 70, 700, "County EMS", 1, 1, new DateTime(2024, 1, 1));
            services.Rows.Add(8, 80, 800, "City Fire", 1, 1, new DateTime(2024, 1, 1));

            DataTable users = Populated(held, "USERS", "Users", "USER_ID", typeof(decimal), "USERNAME", typeof(string), "PASSWORD", typeof(string),
                "FNAME", typeof(string), "LNAME", typeof(string), "TS_MODIFIED", typeof(DateTime));
            users.Rows.Add(UserId, UserName, Convert.ToBase64String(new tripleDES().Encrypt(Password, false)), "Pat", "Medic", new DateTime(2024, 1, 1));
            users.Rows.Add(32, "driver", Convert.ToBase64String(new tripleDES().Encrypt("other", false)), "Dee", "Driver", new DateTime(2024, 1, 1));

            DataTable serviceUser = Populated(held, "SERVICE_USER", "Service users", "SERVICE_ID", typeof(decimal), "USER_ID", typeof(decimal));
            serviceUser.Rows.Add(ServiceId, UserId);
            serviceUser.Rows.Add(8, 32);

            DataTable xsl = Populated(held, "TB_XSL", "Print designs", "ID", typeof(int), "NAME", typeof(string), "CONTENTS", typeof(string));
            xsl.Rows.Add(1, "pcroutput_mobile.xslt",
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:output method='html'/>" +
                "<xsl:template match='/PCR'><html><body><h1><xsl:value-of select='PR_PTMAIN/LNAME'/></h1>" +
                "<xsl:for-each select='PR_FORMS_CUSTOM_PDF[IMAGEPATH]'><p class='form'><xsl:value-of select='IMAGEPATH'/></p></xsl:for-each>" +
                "<p class='service'><xsl:value-of select='CONFIG/SERVICES/NAME'/></p></body></html></xsl:template></xsl:stylesheet>");

            DataTable templates = Populated(held, "TB_MDC_TEMPLATES", "Templates", "ID", typeof(int), "NAME", typeof(string), "CONTENTS", typeof(string));
            templates.Rows.Add(1, "cardiac", "<TEMPLATE><NAME>cardiac</NAME></TEMPLATE>");

            foreach (string empty in new[] { "TB_RPT_COLUMNS", "TB_MDT_DATABASE_VIEWS", "TB_DATAPOINTS", "SERVICES_LOGO", "HOSPITAL_NAME_HISTORY" })
                populate.Rows.Add(empty, empty);
            held.Tables.Add("TB_RPT_COLUMNS").Columns.Add("ID", typeof(int));
            held.Tables.Add("TB_MDT_DATABASE_VIEWS").Columns.Add("NAME", typeof(string));
            held.Tables.Add("TB_DATAPOINTS").Columns.Add("CMDFAC_ID", typeof(decimal));
            held.Tables.Add("SERVICES_LOGO").Columns.Add("SERVICE_ID", typeof(decimal));
            held.Tables.Add("HOSPITAL_NAME_HISTORY").Columns.Add("HOSP_ID", typeof(decimal));

            DataTable patients = held.Tables.Add("PT_MAIN");
            patients.Columns.Add("PTID", typeof(decimal));
            patients.Columns.Add("LNAME", typeof(string));
            patients.Columns.Add("FNAME", typeof(string));
            patients.Columns.Add("DOB", typeof(DateTime));
            patients.Columns.Add("SSN", typeof(string));
            patients.Rows.Add(501, "Rivera", "Ana", new DateTime(1980, 3, 4), "123-45-6789");
            patients.Rows.Add(502, "Rivera", "Luis", new DateTime(2010, 6, 7), "987-65-4321");
            patients.Rows.Add(503, "Smith", "Ann", new DateTime(1955, 1, 2), "555-55-5555");

            DataTable relatives = held.Tables.Add("PT_RELATIVES");
            relatives.Columns.Add("PTID", typeof(decimal));
            relatives.Columns.Add("RELATED_PTID", typeof(decimal));
            relatives.Rows.Add(501, 502);

            DataTable allergies = held.Tables.Add("PT_ALLERGIES");
            allergies.Columns.Add("PTID", typeof(decimal));
            allergies.Columns.Add("ALLERGY", typeof(string));
            allergies.Rows.Add(501, "Penicillin");
            allergies.Rows.Add(501, "Latex");
            allergies.Rows.Add(503, "Sulfa");

            DataTable subscribers = held.Tables.Add("SUBSCRIBERS");
            subscribers.Columns.Add("PTID", typeof(int));
            subscribers.Columns.Add("DT_START", typeof(DateTime));
            subscribers.Columns.Add("DT_END", typeof(DateTime));
            subscribers.Rows.Add(501, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));

            DataTable dispatches = held.Tables.Add("CAD_DISPATCH");
            dispatches.Columns.Add("SERVICE_ID", typeof(int));
            dispatches.Columns.Add("INCIDENT", typeof(string));
            dispatches.Columns.Add("ADDRESS", typeof(string));
            dispatches.Rows.Add(ServiceId, "24-0117", "12 Oak St");
            dispatches.Rows.Add(8, "24-0999", "1 Elm St");

            DataTable tracts = held.Tables.Add("CENSUS_TRACTS");
            foreach (string column in new[] { "ADDRESS1", "CITY", "STATE", "ZIP", "TRACT" })
                tracts.Columns.Add(column, typeof(string));
            tracts.Rows.Add("12 Oak St", "Springfield", "IL", "62701", "0012.03");

            return held;
        }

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
