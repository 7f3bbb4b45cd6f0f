-- The local database of telviRo (SQL Server Compact): the tables the gateways, the table and
-- column declarations and the chart screens use. Statements are separated by lines holding GO.
-- The mobile server hands out these statements and meldaRel runs them on a new database.

CREATE TABLE [MOBILEDB_INFO] (
    [DATABASECREATED] int NULL,
    [LASTUPDATE] nvarchar(50) NULL,
    [NEXTSCRIPT] int NULL,
    [NEXTTABLE] nvarchar(100) NULL,
    [PERCENTCOMPLETE] int NULL,
    [DEVICEID] int NULL
)
GO
CREATE TABLE [REQUESTRESPONSE_COMMANDS] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [REQACTION] nvarchar(50) NULL,
    [REQACTIONDESC] nvarchar(500) NULL,
    [REQUESTEDBY] nvarchar(100) NULL,
    [GUID] nvarchar(50) NULL,
    [RESPACTION] nvarchar(50) NULL,
    [RESPACTIONDESC] nvarchar(500) NULL,
    [ISREQUESTED] bit NULL,
    [ISRESPONSED] bit NULL,
    [ISREASSIGNED] bit NULL,
    [DT_REQUESTED] datetime NULL
)
GO
CREATE TABLE [SERVICES] (
    [SERVICE_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [REGION_ID] numeric(18,0) NULL,
    [CMDFAC_ID] numeric(18,0) NULL,
    [PMHX_LAYOUT] numeric(18,0) NULL,
    [MEDS_LAYOUT] numeric(18,0) NULL,
    [MOBILE_SIGNON_PATH] nvarchar(500) NULL,
    [MEDICAL_REPORT_XSL] ntext NULL,
    [DEFAULT_IL_RESOURCE] numeric(18,0) NULL,
    [ICD9_LAYOUT] numeric(18,0) NULL,
    [CITIZEN_DEFAULT] numeric(18,0) NULL,
    [COUNTRY] numeric(18,0) NULL,
    [CUSTOM_TIME1] numeric(18,0) NULL,
    [CUSTOM_TIME2] numeric(18,0) NULL,
    [CUSTOM_TIME3] numeric(18,0) NULL,
    [CUSTOM_TIME4] numeric(18,0) NULL,
    [DEST_CONDITION_OR_FINAL_ACUITY] numeric(18,0) NULL,
    [DT_RANGE_FUTURE] datetime NULL,
    [DT_RANGE_PAST] datetime NULL,
    [FORCE_PT_SEARCH] numeric(18,0) NULL,
    [MASSCAS_DEFAULT] numeric(18,0) NULL,
    [PR_BILLING] numeric(18,0) NULL,
    [PR_COMPDURATION] numeric(18,0) NULL,
    [PR_COMPLICATION_DEFAULT] numeric(18,0) NULL,
    [PR_DT_ACKNOWLEDGED] numeric(18,0) NULL,
    [PR_DT_ARRIVE] numeric(18,0) NULL,
    [PR_DT_ARVREC] numeric(18,0) NULL,
    [PR_DT_CALL_COMPLETED] numeric(18,0) NULL,
    [PR_DT_CANCEL] numeric(18,0) NULL,
    [PR_DT_ENROUTE] numeric(18,0) NULL,
    [PR_DT_LVREF] numeric(18,0) NULL,
    [PR_DT_NOTIFY] numeric(18,0) NULL,
    [PR_DT_REC] numeric(18,0) NULL,
    [PR_DT_STANDBY] numeric(18,0) NULL,
    [PR_DT_TRANS_SCENE] numeric(18,0) NULL,
    [PR_GRID_LOOKUP] numeric(18,0) NULL,
    [PR_HOSP_DESIGNATION] numeric(18,0) NULL,
    [PR_LPM] numeric(18,0) NULL,
    [PR_MD_LOOKUP] numeric(18,0) NULL,
    [PR_MODE_DESCRIPTORS] numeric(18,0) NULL,
    [PR_NEMSIS_INJURY] numeric(18,0) NULL,
    [PR_ODOM] numeric(18,0) NULL,
    [PR_PERTNEG] numeric(18,0) NULL,
    [PR_PG6] numeric(18,0) NULL,
    [PR_PG7] numeric(18,0) NULL,
    [PR_PMHX_LAYOUT] numeric(18,0) NULL,
    [PR_PRIORS_DOSEUNIT] numeric(18,0) NULL,
    [PR_PRIORS_OUTCOME] numeric(18,0) NULL,
    [PR_PRIORS_PERFBY] numeric(18,0) NULL,
    [PR_PTBLOOD_TYPE] numeric(18,0) NULL,
    [PR_PTCAT_DISP_MAP] numeric(18,0) NULL,
    [PR_PTCITIZENSHIP] numeric(18,0) NULL,
    [PR_PTDRIVERS_LICENSE] numeric(18,0) NULL,
    [PR_PTRESIDENT] numeric(18,0) NULL,
    [PR_PTS_ONSCENE] numeric(18,0) NULL,
    [PR_PT_CONDITION] numeric(18,0) NULL,
    [PT_METHODOFPAYMENT] numeric(18,0) NULL,
    [RECTYPE_DEFAULT] numeric(18,0) NULL,
    [RECUNIT_DEFAULT] numeric(18,0) NULL,
    [REFTYPE_DEFAULT] numeric(18,0) NULL,
    [SHOW_PG8_V3_PROCEDURES] numeric(18,0) NULL,
    [SHOW_REPEAT_VITALS] numeric(18,0) NULL,
    [IS_CCT] numeric(18,0) NULL,
    [PR_PT_ID] numeric(18,0) NULL,
    [PR_PTRUN_ID] numeric(18,0) NULL,
    [PR_CREW_PS] numeric(18,0) NULL,
    [PR_CREW_ROLE] numeric(18,0) NULL,
    [PR_CREWROLES_VERSION] numeric(18,0) NULL,
    [NEMSIS_FINAL] numeric(18,0) NULL,
    [PR_DISPATCH_ID] numeric(18,0) NULL,
    [PR_LOCAL_ID] numeric(18,0) NULL,
    [STAFF_DEFAULT] numeric(18,0) NULL,
    [PR_PT_ID_LABEL] nvarchar(50) NULL,
    [PR_PTRUN_ID_LABEL] nvarchar(50) NULL,
    [PR_DISPATCH_ID_LABEL] nvarchar(50) NULL,
    [PR_LOCAL_ID_LABEL] nvarchar(50) NULL,
    [CUSTOM_TIME1_LABEL] nvarchar(50) NULL,
    [CUSTOM_TIME2_LABEL] nvarchar(50) NULL,
    [CUSTOM_TIME3_LABEL] nvarchar(50) NULL,
    [CUSTOM_TIME4_LABEL] nvarchar(50) NULL,
    [PRINT_EXAM_DRAWINGS] numeric(18,0) NULL,
    [PRINT_BURN_ANNOTATIONS] numeric(18,0) NULL,
    [PR_DISPATCH_ID_UNIQUE] numeric(18,0) NULL,
    [MAX_PT] numeric(18,0) NULL,
    [SESS_TIMEOUT] numeric(18,0) NULL,
    [FORM_SIGNATURESBILL] numeric(18,0) NULL
)
GO
CREATE TABLE [SERVICES_LOGO] (
    [SERVICE_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [LOGO] image NULL
)
GO
CREATE TABLE [SERVICES_MODULES] (
    [DEFINE_ID] numeric(18,0) NULL,
    [DEFINE_TYPE] nvarchar(10) NULL,
    [MODULE_ID] numeric(18,0) NULL,
    [EXPIRES] datetime NULL
)
GO
CREATE TABLE [USERS] (
    [USER_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [USERNAME] nvarchar(100) NULL,
    [FNAME] nvarchar(100) NULL,
    [LNAME] nvarchar(100) NULL,
    [MNAME] nvarchar(100) NULL,
    [PASSWORD] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [LOGGED_IN] numeric(18,0) NULL,
    [EMAIL] nvarchar(255) NULL,
    [FOLLOWUP_EMAIL] numeric(18,0) NULL
)
GO
CREATE TABLE [SERVICE_USER] (
    [SERVICE_ID] numeric(18,0) NOT NULL,
    [USER_ID] numeric(18,0) NOT NULL
)
GO
CREATE TABLE [USERS_EXPORT] (
    [USER_ID] numeric(18,0) NOT NULL,
    [STATE] nvarchar(50) NOT NULL,
    PRIMARY KEY ([USER_ID], [STATE])
)
GO
CREATE TABLE [SEC_PRIV] (
    [PRIV_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [PRIV_NAME] nvarchar(100) NULL
)
GO
CREATE TABLE [SEC_ROLE] (
    [ROLE_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [ROLE_NAME] nvarchar(100) NULL
)
GO
CREATE TABLE [SEC_ROLE_PRIV] (
    [ROLE_ID] numeric(18,0) NULL,
    [PRIV_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [SEC_ROLE_USER] (
    [ROLE_ID] numeric(18,0) NULL,
    [USER_ID] numeric(18,0) NULL,
    [DEFINE_ID] numeric(18,0) NULL,
    [DEFINE_TYPE] nvarchar(10) NULL
)
GO
CREATE TABLE [AUDIT_ALL_MOBILE] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [USER_ID] numeric(18,0) NULL,
    [DT] datetime NULL,
    [TEMPLATE] nvarchar(500) NULL,
    [PRID] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL,
    [DEVICE_ID] nvarchar(50) NULL,
    [DESCR] nvarchar(500) NULL
)
GO
CREATE TABLE [REGION] (
    [REGION_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL
)
GO
CREATE TABLE [CMDFAC] (
    [CMDFAC_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [CUSTOM_TIME1] numeric(18,0) NULL,
    [CUSTOM_TIME2] numeric(18,0) NULL,
    [CUSTOM_TIME3] numeric(18,0) NULL,
    [CUSTOM_TIME4] numeric(18,0) NULL,
    [PR_DT_ACKNOWLEDGED] numeric(18,0) NULL,
    [PR_DT_ARRIVE] numeric(18,0) NULL,
    [PR_DT_ARVREC] numeric(18,0) NULL,
    [PR_DT_ATPT] numeric(18,0) NULL,
    [PR_DT_CALL_COMPLETED] numeric(18,0) NULL,
    [PR_DT_CANCEL] numeric(18,0) NULL,
    [PR_DT_ENROUTE] numeric(18,0) NULL,
    [PR_DT_FRESP] numeric(18,0) NULL,
    [PR_DT_INJURY] numeric(18,0) NULL,
    [PR_DT_INQTRS] numeric(18,0) NULL,
    [PR_DT_LVPT] numeric(18,0) NULL,
    [PR_DT_LVREF] numeric(18,0) NULL,
    [PR_DT_NOTIFY] numeric(18,0) NULL,
    [PR_DT_REC] numeric(18,0) NULL,
    [PR_DT_STANDBY] numeric(18,0) NULL,
    [PR_DT_TRANS_SCENE] numeric(18,0) NULL,
    [PR_DT_TXCARE] numeric(18,0) NULL,
    [CUSTOM_TIME1_LABEL] nvarchar(50) NULL,
    [CUSTOM_TIME2_LABEL] nvarchar(50) NULL,
    [CUSTOM_TIME3_LABEL] nvarchar(50) NULL,
    [CUSTOM_TIME4_LABEL] nvarchar(50) NULL
)
GO
CREATE TABLE [BASES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL
)
GO
CREATE TABLE [UNITS] (
    [UNIT_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [UNIT_LOCAL_ID] nvarchar(50) NULL,
    [UNIT_TYPE] numeric(18,0) NULL,
    [BASE_ID] numeric(18,0) NULL,
    [RESTRICT_UNIT_TO_BASE_SITE] numeric(18,0) NULL,
    [UNIT_REGISTRATION] nvarchar(50) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [RESPONSECODE] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_UNIT_TYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [LIGHTS] numeric(18,0) NULL,
    [MAXALT] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_UNIT_STAFFING] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [CHARTABLE] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRSHIFT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_MAIN] (
    [SQL_PR_MAIN_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL,
    [PARENT_PRID] numeric(18,0) NULL,
    [EVTEZA_PRID] numeric(18,0) NULL,
    [DISPID] nvarchar(50) NULL,
    [DT_DISP] datetime NULL,
    [REF_TYPE] numeric(18,0) NULL,
    [REF_ID] numeric(18,0) NULL,
    [REC_TYPE] numeric(18,0) NULL,
    [REC_ID] numeric(18,0) NULL,
    [RESPONSE_CODE] numeric(18,0) NULL,
    [LOCATION] nvarchar(500) NULL,
    [CC] nvarchar(500) NULL,
    [CATEGORY] numeric(18,0) NULL,
    [UNIT_ID] numeric(18,0) NULL,
    [BASE_ID] numeric(18,0) NULL,
    [SERVICE_ID] numeric(18,0) NULL,
    [CMDFAC_ID] numeric(18,0) NULL,
    [REGION_ID] numeric(18,0) NULL,
    [CREW1] numeric(18,0) NULL,
    [CREW2] numeric(18,0) NULL,
    [CREW3] numeric(18,0) NULL,
    [CREW4] numeric(18,0) NULL,
    [CREW_OTHER] nvarchar(255) NULL,
    [CREATED_BY] numeric(18,0) NULL,
    [CREATED_WHEN] datetime NULL,
    [PARTIAL_CHART] numeric(18,0) NULL,
    [HPI] ntext NULL,
    [EMERG_INFO_FORM] numeric(18,0) NULL,
    [LASTORALINTAKE] datetime NULL,
    [IMMUNESTATUS] numeric(18,0) NULL,
    [PRIMARY_PAYMETHOD] numeric(18,0) NULL,
    [OUTCOME] numeric(18,0) NULL,
    [INSTRUCTIONS] numeric(18,0) NULL,
    [ALS_ASSESSMENT] numeric(18,0) NULL,
    [CCDURATION] numeric(18,0) NULL,
    [DESTGPS] nvarchar(50) NULL,
    [DEST_BASIS] numeric(18,0) NULL,
    [DISPCOMP] numeric(18,0) NULL,
    [EMD_CARD] nvarchar(50) NULL,
    [EXPOSURE_VERSION] numeric(18,0) NULL,
    [GRID_LOOKUP] numeric(18,0) NULL,
    [LOCKLEVEL] numeric(18,0) NULL,
    [LOCKLEVEL_LEVEL] nvarchar(10) NULL,
    [LPM_ATREC] numeric(18,0) NULL,
    [LPM_ATREF] numeric(18,0) NULL,
    [LPM_END] numeric(18,0) NULL,
    [LPM_LPM] numeric(18,0) NULL,
    [LPM_ODOM] numeric(18,0) NULL,
    [LPM_PT] numeric(18,0) NULL,
    [LPM_START] numeric(18,0) NULL,
    [LPM_TOT] numeric(18,0) NULL,
    [MASS_CAS] numeric(18,0) NULL,
    [MD_LOOKUP] numeric(18,0) NULL,
    [PMHX_FROM] numeric(18,0) NULL,
    [PTRUN_ID] numeric(18,0) NULL,
    [PT_MOVED_VIA] numeric(18,0) NULL,
    [PT_POSITION] numeric(18,0) NULL,
    [REC_MODE] numeric(18,0) NULL,
    [REC_UNIT] numeric(18,0) NULL,
    [REF_COUNTY] numeric(18,0) NULL,
    [REF_MODE] numeric(18,0) NULL,
    [REF_ZIP] nvarchar(20) NULL,
    [SCENEGPS] nvarchar(50) NULL,
    [SCENEGRID] nvarchar(255) NULL,
    [SECDURATION] numeric(18,0) NULL,
    [SHIFT_ID] numeric(18,0) NULL,
    [SOURCE] numeric(18,0) NULL,
    [SPEC_EQUIP] nvarchar(255) NULL,
    [SQL_PRID] numeric(18,0) NULL,
    [TRIAGE_CODE] numeric(18,0) NULL,
    [TRIAGE_COLOR] numeric(18,0) NULL,
    [UNIT_STAFF] numeric(18,0) NULL,
    [VEHCGPS] nvarchar(50) NULL,
    [VS_CUSTOMVITALS] numeric(18,0) NULL,
    [DT_ARRIVE] datetime NULL,
    [DT_ARVREC] datetime NULL,
    [DT_AVAILABLE] datetime NULL,
    [DT_CANCEL] datetime NULL,
    [DT_CUSTOM_TIME1] datetime NULL,
    [DT_CUSTOM_TIME2] datetime NULL,
    [DT_CUSTOM_TIME3] datetime NULL,
    [DT_CUSTOM_TIME4] datetime NULL,
    [DT_ENROUTE] datetime NULL,
    [DT_FRESP] datetime NULL,
    [DT_INQTRS] datetime NULL,
    [DT_LVPT] datetime NULL,
    [DT_LVREF] datetime NULL,
    [DT_NOTIFY] datetime NULL,
    [DT_REC] datetime NULL,
    [DT_STANDBY] datetime NULL,
    [DT_TXCARE] datetime NULL,
    [CCDURUNITS] numeric(18,0) NULL,
    [SECDURUNITS] numeric(18,0) NULL,
    [CMN_CONSENT] numeric(18,0) NULL,
    [HIPAA_CONSENT] numeric(18,0) NULL,
    [DESTGRID] nvarchar(255) NULL,
    [FIRST_ON_SCENE] numeric(18,0) NULL,
    [REC_HOSP_DESIGNATION] numeric(18,0) NULL,
    [REC_MD] numeric(18,0) NULL,
    [REF_MD] nvarchar(255) NULL,
    [SUBSCRIBER] numeric(18,0) NULL,
    [IFR] numeric(18,0) NULL,
    [IH] numeric(18,0) NULL,
    [SCHED] numeric(18,0) NULL,
    [FIRENUM] nvarchar(50) NULL,
    [LAWNUM] nvarchar(50) NULL,
    [LOCALID] nvarchar(50) NULL,
    [TAIL_NUMBER] nvarchar(50) NULL,
    [CUSTOM_TIME1_LABEL] nvarchar(50) NULL,
    [CUSTOM_TIME2_LABEL] nvarchar(50) NULL,
    [CUSTOM_TIME3_LABEL] nvarchar(50) NULL,
    [CUSTOM_TIME4_LABEL] nvarchar(50) NULL,
    [REF_RN] numeric(18,0) NULL,
    [REC_RN] numeric(18,0) NULL,
    [DT_INJURY] datetime NULL,
    [DT_ATPT] datetime NULL,
    [DT_TRANS_SCENE] datetime NULL,
    [DT_DESCENT] datetime NULL,
    [SCENEUSNG] nvarchar(50) NULL,
    [DESTUSNG] nvarchar(50) NULL,
    [VEHCUSNG] nvarchar(50) NULL,
    [VS_OPT1_LABEL] nvarchar(255) NULL,
    [VS_OPT2_LABEL] nvarchar(255) NULL
)
GO
CREATE TABLE [PT_MAIN] (
    [SQL_PT_MAIN_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [LNAME] nvarchar(100) NULL,
    [FNAME] nvarchar(100) NULL,
    [MNAME] nvarchar(100) NULL,
    [DOB] datetime NULL,
    [AGE] numeric(18,0) NULL,
    [SSN] nvarchar(20) NULL,
    [ADDR1] nvarchar(255) NULL,
    [ADDR2] nvarchar(255) NULL,
    [CITY] nvarchar(100) NULL,
    [STATE] nvarchar(50) NULL,
    [ZIP] nvarchar(20) NULL,
    [COUNTY] numeric(18,0) NULL,
    [COUNTRY] numeric(18,0) NULL,
    [IMMUNE_STATUS] numeric(18,0) NULL,
    [IMMUNE_INCOMPLETE_REASON] nvarchar(255) NULL,
    [SUFFIX] nvarchar(20) NULL,
    [AGE_TYPE] nvarchar(20) NULL,
    [SEX] nvarchar(20) NULL,
    [PHONE] nvarchar(50) NULL,
    [WEIGHT] nvarchar(20) NULL,
    [RACE] nvarchar(50) NULL,
    [ANON] numeric(18,0) NULL,
    [BLOOD_TYPE] numeric(18,0) NULL,
    [CENSUS_TRACT] nvarchar(50) NULL,
    [CITIZENSHIP] numeric(18,0) NULL,
    [DL] numeric(18,0) NULL,
    [DL_STATE] numeric(18,0) NULL,
    [DNR] numeric(18,0) NULL,
    [HEIGHT_TYPE] nvarchar(10) NULL,
    [INTERNATIONAL] numeric(18,0) NULL,
    [PT_FROM_WEB] numeric(18,0) NULL,
    [UNK_ADDR] nvarchar(255) NULL,
    [WEIGHT_TYPE] nvarchar(10) NULL,
    [RESIDENT] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PTMAIN] (
    [SQL_PR_PTMAIN_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL,
    [LNAME] nvarchar(100) NULL,
    [FNAME] nvarchar(100) NULL,
    [MNAME] nvarchar(100) NULL,
    [DOB] datetime NULL,
    [AGE] numeric(18,0) NULL,
    [SSN] nvarchar(20) NULL,
    [ADDR1] nvarchar(255) NULL,
    [ADDR2] nvarchar(255) NULL,
    [CITY] nvarchar(100) NULL,
    [STATE] nvarchar(50) NULL,
    [ZIP] nvarchar(20) NULL,
    [COUNTY] numeric(18,0) NULL,
    [COUNTRY] numeric(18,0) NULL,
    [IMMUNE_STATUS] numeric(18,0) NULL,
    [IMMUNE_INCOMPLETE_REASON] nvarchar(255) NULL,
    [SUFFIX] nvarchar(20) NULL,
    [AGE_TYPE] nvarchar(20) NULL,
    [SEX] nvarchar(20) NULL,
    [PHONE] nvarchar(50) NULL,
    [WEIGHT] nvarchar(20) NULL,
    [RACE] nvarchar(50) NULL,
    [ANON] numeric(18,0) NULL,
    [BLOOD_TYPE] numeric(18,0) NULL,
    [CENSUS_TRACT] nvarchar(50) NULL,
    [CITIZENSHIP] numeric(18,0) NULL,
    [DL] numeric(18,0) NULL,
    [DL_STATE] numeric(18,0) NULL,
    [DNR] numeric(18,0) NULL,
    [HEIGHT_TYPE] nvarchar(10) NULL,
    [INTERNATIONAL] numeric(18,0) NULL,
    [PT_FROM_WEB] numeric(18,0) NULL,
    [UNK_ADDR] nvarchar(255) NULL,
    [WEIGHT_TYPE] nvarchar(10) NULL,
    [RESIDENT] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_ADDRESS] (
    [SQL_PR_ADDRESS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [REFREC] numeric(18,0) NULL,
    [ADDR1] nvarchar(255) NULL,
    [ADDR2] nvarchar(255) NULL,
    [CITY] nvarchar(100) NULL,
    [STATE] nvarchar(50) NULL,
    [ZIP] nvarchar(20) NULL,
    [COUNTY] numeric(18,0) NULL,
    [COUNTRY] numeric(18,0) NULL,
    [NAME] nvarchar(255) NULL,
    [REF_ZIP] nvarchar(20) NULL,
    [COMMON_ID] numeric(18,0) NULL,
    [APT_SUITE_ROOM] nvarchar(255) NULL,
    [MILE_POST_MAJOR_ROADWAY] nvarchar(255) NULL,
    [CROSS_STREET] nvarchar(255) NULL,
    [CENSUS_TRACT] nvarchar(50) NULL,
    [PHONE] nvarchar(50) NULL
)
GO
CREATE TABLE [HOSPITAL] (
    [HOSP_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [ADDR1] nvarchar(255) NULL,
    [CITY] nvarchar(100) NULL,
    [STATE] nvarchar(50) NULL,
    [ZIP] nvarchar(20) NULL,
    [COUNTY] numeric(18,0) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [COUNTRY] numeric(18,0) NULL,
    [ADDR2] nvarchar(255) NULL
)
GO
CREATE TABLE [HOSPITAL_NAME_HISTORY] (
    [HOSP_ID] numeric(18,0) NULL,
    [NAME] nvarchar(255) NULL
)
GO
CREATE TABLE [TB_PRHOSPITALS] (
    [HOSP_ID] numeric(18,0) NOT NULL,
    [REFREC] numeric(18,0) NOT NULL,
    PRIMARY KEY ([HOSP_ID], [REFREC])
)
GO
CREATE TABLE [HOSPITAL_STATE_EXPORT] (
    [HOSP_ID] numeric(18,0) NOT NULL,
    [STATE] nvarchar(50) NOT NULL
)
GO
CREATE TABLE [PR_PAYMENT] (
    [SQL_PR_PAYMENT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PRIMARY_PAYMETHOD] numeric(18,0) NULL,
    [SQL_PRID] numeric(18,0) NULL,
    [AUTHORIZATION_PAYOR] numeric(18,0) NULL,
    [PHYSICIAN_CERT_SIGNED_BY] numeric(18,0) NULL,
    [X12_PAYER_TYPE] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRCATEGORY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [SYSTEM] numeric(18,0) NULL,
    [IMPRESSION] numeric(18,0) NULL,
    [SHOW_CARDIAC] numeric(18,0) NULL,
    [SHOW_MVI] numeric(18,0) NULL,
    [SHOW_INJDETAILS] numeric(18,0) NULL,
    [SHOW_MECH] numeric(18,0) NULL,
    [SHOW_ANALOC] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRRESPONSE_CODE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [ALS_ASSESS] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CREW] (
    [SQL_PR_CREW_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL,
    [CREWLEVEL] nvarchar(50) NULL,
    [LEVELSTATE] nvarchar(50) NULL,
    [PS] nvarchar(1) NULL,
    [ROLE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CREW_ROLES] (
    [SQL_PR_CREW_ROLES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CREW_ID] numeric(18,0) NULL,
    [ROLE] numeric(18,0) NULL
)
GO
CREATE TABLE [USERS_CERTIFICATION] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [USER_ID] numeric(18,0) NULL,
    [USER_EXPORT_ID] int NULL,
    [CERT_ID] nvarchar(50) NULL,
    [CERT_NAME] nvarchar(255) NULL,
    [CERT_STATE] nvarchar(50) NULL
)
GO
CREATE TABLE [TB_BROSELOW_COLOR] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [COLOR_IMAGE] image NULL,
    [MIN_HEIGHT] numeric(18,4) NULL,
    [MAX_HEIGHT] numeric(18,4) NULL,
    [MIN_WEIGHT] numeric(18,4) NULL,
    [MAX_WEIGHT] numeric(18,4) NULL
)
GO
CREATE TABLE [TB_BROSELOW_SECTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BROSELOW_UNIT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BROSELOW_PROCEDURE] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PROCEDURE_ID] nvarchar(50) NULL,
    [MED_ENERGY] nvarchar(50) NULL,
    [SECTION_ID] numeric(18,0) NULL,
    [COLOR_ID] numeric(18,0) NULL,
    [UNIT_ID] numeric(18,0) NULL,
    [NAME] nvarchar(255) NULL,
    [VALUE] nvarchar(50) NULL
)
GO
CREATE TABLE [TB_RPT_COLUMNS] (
    [ID] int NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [TABLE_NAME] nvarchar(100) NULL,
    [COLUMN_NAME] nvarchar(100) NULL,
    [DATA_TYPE] nvarchar(10) NULL,
    [CODE_TABLE] nvarchar(100) NULL,
    [CUSTOM_WHERE] nvarchar(500) NULL,
    [CODE_TABLE_DRIVER] nvarchar(100) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [DATA_IN_PARENT] numeric(18,0) NULL,
    [PRINT_FLAG] numeric(18,0) NULL,
    [DISP_NAME] nvarchar(255) NULL
)
GO
CREATE TABLE [TB_REQUIRED_RULES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL
)
GO
CREATE TABLE [TB_REQUIRED_CRITERIA] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [RULE_ID] numeric(18,0) NULL,
    [FIELD_ID] numeric(18,0) NULL,
    [TABLE_NAME] nvarchar(100) NULL,
    [COLUMN_NAME] nvarchar(100) NULL,
    [COMP_OP] nvarchar(20) NULL,
    [COMP_VALUE] nvarchar(255) NULL,
    [DIFF_VALUE] nvarchar(50) NULL,
    [CUSTOM_WHERE] nvarchar(500) NULL
)
GO
CREATE TABLE [TB_REQUIRED_FIELDS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [CRITERIA_RULE_ID] nvarchar(255) NULL,
    [FIELD_ID] numeric(18,0) NULL,
    [TABLE_NAME] nvarchar(100) NULL,
    [COLUMN_NAME] nvarchar(100) NULL,
    [COMP_OP] nvarchar(20) NULL,
    [COMP_VALUE] nvarchar(255) NULL,
    [DIFF_VALUE] nvarchar(50) NULL,
    [DATA_TYPE] nvarchar(10) NULL,
    [CODE_TABLE] nvarchar(100) NULL,
    [CUSTOM_WHERE] nvarchar(500) NULL,
    [ON_FAIL] nvarchar(10) NULL,
    [ALT_TEXT] nvarchar(255) NULL
)
GO
CREATE TABLE [TB_REQUIRED_FIELDS_QUICK] (
    [COLUMN_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [TABLE_NAME] nvarchar(100) NULL,
    [COLUMN_NAME] nvarchar(100) NULL
)
GO
CREATE TABLE [TB_REQUIRED_ACTIONS] (
    [ID] nvarchar(10) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL
)
GO
CREATE TABLE [TB_XSL] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [CONTENTS] ntext NULL
)
GO
CREATE TABLE [TB_MDC_TEMPLATES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [CONTENTS] ntext NULL
)
GO
CREATE TABLE [TB_PDADOCVIEWER] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [TB_ZONES_MILEAGE] (
    [ZONE_ID] numeric(18,0) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [TB_PRPROCEDURE] (
    [ID] nvarchar(50) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [TB_PRPROCEDURE_ACTION] (
    [ID] nvarchar(50) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [TB_PRBROSELOW] (
    [ID] nvarchar(50) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [TB_PRMVI_POSITION] (
    [ID] nvarchar(50) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [TB_MDC_QUICK] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_MDC_QUICK_BUTTON] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ACTION_ID] numeric(18,0) NULL,
    [BUTTON_ROW] numeric(18,0) NULL,
    [BUTTON_COLUMN] numeric(18,0) NULL,
    [MAJOR_TITLE] nvarchar(255) NULL,
    [MINOR_TITLE] nvarchar(255) NULL,
    [PROCEDURE_CATEGORY] nvarchar(100) NULL,
    [PROCEDURE_ACTION] nvarchar(100) NULL,
    [PROCEDURE_COMMENTS] nvarchar(500) NULL,
    [PROCEDURE_INFO] nvarchar(500) NULL,
    [TIME_LIMIT] numeric(18,0) NULL,
    [MAX_TIME] numeric(18,0) NULL,
    [BUTTON_TYPE] numeric(18,0) NULL,
    [HIDDEN] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PROCEDURES] (
    [SQL_PR_PROCEDURES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [PTA] numeric(18,0) NULL,
    [DT] datetime NULL,
    [PROCEDURE] nvarchar(100) NULL,
    [ID] numeric(18,0) NULL,
    [ATTEMPTS] nvarchar(50) NULL,
    [SUCCESSFUL] nvarchar(50) NULL,
    [RESPONSE] numeric(18,0) NULL,
    [FIELD1] nvarchar(255) NULL,
    [FIELD2] nvarchar(255) NULL,
    [FIELD3] nvarchar(255) NULL,
    [FIELD4] nvarchar(255) NULL,
    [FIELD5] nvarchar(255) NULL,
    [FIELD6] nvarchar(255) NULL,
    [FIELD7] nvarchar(255) NULL,
    [FIELD8] nvarchar(255) NULL,
    [FIELD9] nvarchar(255) NULL,
    [S] nvarchar(10) NULL,
    [U] nvarchar(10) NULL,
    [COMMENTS] nvarchar(4000) NULL,
    [USER_COMMENTS] nvarchar(4000) NULL,
    [CONSULT_EVENTID] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_VITALS] (
    [SQL_PR_VITALS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [DT] datetime NULL,
    [VS_HR] numeric(18,4) NULL,
    [VS_BPS] numeric(18,4) NULL,
    [VS_BPD] nvarchar(20) NULL,
    [VS_SAO2] numeric(18,4) NULL,
    [VS_RESP] numeric(18,4) NULL,
    [VS_EFFORT] numeric(18,0) NULL,
    [GCS_E] numeric(18,0) NULL,
    [GCS_V] numeric(18,0) NULL,
    [GCS_M] numeric(18,0) NULL,
    [PAIN] numeric(18,0) NULL,
    [VS_COMMENT] nvarchar(4000) NULL,
    [VS_ETCO2] nvarchar(20) NULL,
    [VS_MAP] numeric(18,4) NULL,
    [APGAR] nvarchar(20) NULL,
    [VS_ACTION] nvarchar(100) NULL,
    [VS_SAO2_ROOM] numeric(18,0) NULL,
    [VS_STROKESCALE] numeric(18,0) NULL,
    [VS_TEMP] numeric(18,4) NULL,
    [VS_TEMP_DEGREES] nvarchar(10) NULL,
    [VS_THROM] numeric(18,0) NULL,
    [ASSESSED_BY] numeric(18,0) NULL,
    [BP_METHOD] numeric(18,0) NULL,
    [HR_METHOD] numeric(18,0) NULL,
    [VS_ECGTYPE] numeric(18,0) NULL,
    [VS_LEVELCON] numeric(18,0) NULL,
    [VS_PULSE_RHY] numeric(18,0) NULL,
    [VS_RESP_EFFORT] numeric(18,0) NULL,
    [VS_TEMP_METHOD] numeric(18,0) NULL,
    [RHY_CODED] numeric(18,0) NULL,
    [PAINSCALE_COMMENTS] nvarchar(4000) NULL,
    [MAP] numeric(18,4) NULL,
    [APGARTOTAL] numeric(18,0) NULL,
    [ISEKGIMPORT] numeric(18,0) NULL,
    [VS_SPCO] numeric(18,4) NULL,
    [VS_SPMET] numeric(18,4) NULL,
    [VS_GLU] numeric(18,4) NULL,
    [VS_TRAUMA_SCORE] numeric(18,4) NULL,
    [VS_PEDTRAUMA_SCORE] numeric(18,0) NULL,
    [PROTOCOL] nvarchar(50) NULL
)
GO
CREATE TABLE [TB_SEDATION_SCALE] (
    [ID] int NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_SEDATION_SCALE_VALUES] (
    [ID] int NOT NULL PRIMARY KEY,
    [SCALE_ID] int NULL,
    [NAME] nvarchar(255) NULL,
    [FIELD_NAME] nvarchar(255) NULL,
    [FIELD_VALUE] nvarchar(255) NULL,
    [FIELD_NUMERIC] int NULL
)
GO
CREATE TABLE [PR_SEDATION] (
    [SQL_PR_SEDATION_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENT_ID] numeric(18,0) NULL,
    [SEDATIONSCALE_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CBE_CATEGORY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CBE_DEFAULTS] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CATEGORY] int NULL,
    [LISTBOXTEXT] nvarchar(500) NULL,
    [ADDED_DT] datetime NULL
)
GO
CREATE TABLE [PR_PRIOR_IVS] (
    [SQL_PR_PRIOR_IVS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [SEQ_ORIGINAL] numeric(18,0) NULL,
    [DT] datetime NULL,
    [GAUGE] nvarchar(20) NULL,
    [SITE] numeric(18,0) NULL,
    [SOLUTION] numeric(18,0) NULL,
    [RATE] nvarchar(50) NULL,
    [PERFORMED_BY] numeric(18,0) NULL,
    [OUTCOME] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PRIOR_MEDS] (
    [SQL_PR_PRIOR_MEDS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [MEDSEQ] numeric(18,0) NULL,
    [DT] datetime NULL,
    [MED_ID] numeric(18,0) NULL,
    [MEDICATION] nvarchar(1000) NULL,
    [CONCENTRATION] nvarchar(50) NULL,
    [DOSE] nvarchar(50) NULL,
    [ROUTE_CODED] numeric(18,0) NULL,
    [PERFORMED_BY] numeric(18,0) NULL,
    [OUTCOME] numeric(18,0) NULL,
    [DRIP] nvarchar(50) NULL,
    [DOSEUNIT] numeric(18,0) NULL,
    [ROUTE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_BLOOD_PRODUCTS] (
    [SQL_PR_BLOOD_PRODUCTS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [PTA] numeric(18,0) NULL,
    [DT] datetime NULL,
    [PT_VERIFIED] nvarchar(10) NULL,
    [WITNESS1] numeric(18,0) NULL,
    [WITNESS2] numeric(18,0) NULL,
    [BLOOD_PRODUCT] numeric(18,0) NULL,
    [PERFORMED_BY] numeric(18,0) NULL,
    [TRANSFUSION_CONSENT] nvarchar(10) NULL,
    [UNIT_COMPLETE] nvarchar(10) NULL,
    [CROSS_MATCHED] nvarchar(10) NULL,
    [BLOOD_TYPE] numeric(18,0) NULL,
    [BLOOD_PRODUCT_COMMENTS] nvarchar(4000) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ACTION_SEQ] numeric(18,0) NULL,
    [CLINICAL_INDICATOR] numeric(18,0) NULL,
    [SITE_ADMINISTERED_TEXT] numeric(18,0) NULL,
    [TRANSFUSION_BY] numeric(18,0) NULL,
    [TRANSFUSION_ORDER] numeric(18,0) NULL,
    [TRANSFUSION_CONSENT_DATE] datetime NULL,
    [TRANSFUSION_START_DATE] datetime NULL,
    [TRANSFUSION_END_DATE] datetime NULL,
    [BLOOD_ID] nvarchar(50) NULL,
    [VOLUME_INFUSED] nvarchar(50) NULL
)
GO
CREATE TABLE [TB_IVSITE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_IVSOLUTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRRESPONSE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_MEDS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [PERTINENT] numeric(18,0) NULL,
    [SCODE] nvarchar(50) NULL
)
GO
CREATE TABLE [TB_MEDS_CMDFAC] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [PERTINENT] numeric(18,0) NULL,
    [SCODE] nvarchar(50) NULL
)
GO
CREATE TABLE [TB_MEDS_ROUTE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_MEDS_DOSEUNIT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BLOOD_PRODUCT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_MVI_ACN_CALLBACK] (
    [SQL_PR_MVI_ACN_CALLBACK_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL,
    [PHONE_TYPE] numeric(18,0) NULL,
    [PHONE_NUMBER] nvarchar(50) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_MVI_ACN_DELTAV] (
    [SQL_PR_MVI_ACN_DELTAV_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [FORCE] numeric(18,0) NULL,
    [UNIT] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_MVI_ACN_SEAT_GROUP] (
    [SQL_PR_MVI_ACN_SEAT_GROUP_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [SEAT_LOCATION] numeric(18,0) NULL,
    [SEAT_OCCUPIED] nvarchar(1) NULL,
    [SEATBELT_USE] nvarchar(1) NULL,
    [AIRBAG_DEPLOYED] nvarchar(1) NULL
)
GO
CREATE TABLE [TB_PHONE_TYPES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_MEASUREDIN] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_SEATLOCATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_COMPLAINT] (
    [SQL_PR_COMPLAINT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [COMPLAINT] nvarchar(500) NULL,
    [DURATION] numeric(18,0) NULL,
    [DURUNIT] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_COMPLAINT_DUR_UNIT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_DISPO_INSTRUCTIONS] (
    [SQL_PR_DISPO_INSTRUCTIONS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL,
    [DESCR] nvarchar(4000) NULL
)
GO
CREATE TABLE [TB_PROUTCOME] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [AT_REC_FIELDS] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_OTHER_EMS] (
    [SQL_PR_OTHER_EMS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENT_ID] numeric(18,0) NULL,
    [CODED] numeric(18,0) NULL,
    [EMS_NAME] nvarchar(255) NULL,
    [UNIT_ID] numeric(18,0) NULL,
    [AGENCY_NUMBER] nvarchar(50) NULL,
    [TYPE_OF_SERVICE] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PREMS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [SCODE] nvarchar(10) NULL
)
GO
CREATE TABLE [TB_NHTSA_OTHERSVC] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_OTHER_AGENCIES] (
    [SQL_PR_OTHER_AGENCIES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_IMMUNE] (
    [SQL_PT_IMMUNE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [IMMUNE_TYPE] numeric(18,0) NULL,
    [YEAR] numeric(18,0) NULL,
    [STATUS] numeric(18,0) NULL,
    [OTHER_NAME] nvarchar(255) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_MEDDETAILS] (
    [SQL_PT_MEDDETAILS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [DR_FNAME] nvarchar(100) NULL,
    [DR_LNAME] nvarchar(100) NULL,
    [DR_MNAME] nvarchar(100) NULL,
    [PHYSICIAN_TYPE] numeric(18,0) NULL,
    [OTHER_NAME] nvarchar(255) NULL,
    [TYPE] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_IMMUNIZATION_STATUS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_IMMUNIZATION_TYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PHYSICIAN_TYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_FIPS] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FIPS] nvarchar(10) NULL,
    [STATE] nvarchar(50) NULL,
    [STATE_NAME] nvarchar(255) NULL,
    [COUNTY] nvarchar(100) NULL,
    [COUNTY_FIPS] nvarchar(10) NULL,
    [CITY] nvarchar(100) NULL,
    [ZIP] nvarchar(10) NULL,
    [COUNTRY] numeric(18,0) NULL,
    [NAME] nvarchar(100) NULL,
    [STATE_ABBR] nvarchar(10) NULL,
    [CO_NAME] nvarchar(100) NULL,
    [FIPS_CO] nvarchar(10) NULL,
    [ZIP_CODE] nvarchar(10) NULL,
    [ZIP_CODE_RANGE] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_GEOCODE] (
    [ZIP] nvarchar(10) NULL,
    [LATITUDE] nvarchar(50) NULL,
    [LONGITUDE] nvarchar(50) NULL
)
GO
CREATE TABLE [TB_STATE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [ABBR] nvarchar(10) NULL,
    [COUNTRY] numeric(18,0) NULL,
    [FIPS] nvarchar(10) NULL
)
GO
CREATE TABLE [TB_COUNTY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [STATE] nvarchar(10) NULL,
    [FIPS] nvarchar(10) NULL,
    [FIPS_CO] nvarchar(10) NULL
)
GO
CREATE TABLE [PR_HOSP_UPDATE] (
    [SQL_PR_HOSP_UPDATE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [TYPE] nvarchar(10) NULL,
    [DT] datetime NULL,
    [INJURY_CAUSE] numeric(18,0) NULL,
    [MODIFIED_DT] datetime NULL,
    [MODIFIED_USER_ID] numeric(18,0) NULL,
    [USER_ID] numeric(18,0) NULL,
    [EMERDISPO] numeric(18,0) NULL,
    [HOSPDISPO] numeric(18,0) NULL,
    [HOSP_OUTCOME] numeric(18,0) NULL,
    [NEURO_OUTCOME] numeric(18,0) NULL,
    [TRAUMACODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_HOSP_UPDATE_REPORTS] (
    [SQL_PR_HOSP_UPDATE_REPORTS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [REPORT_TYPE] numeric(18,0) NULL,
    [REPORT_NUMBER] nvarchar(100) NULL,
    [OTHER_REGISTRY] nvarchar(100) NULL
)
GO
CREATE TABLE [TB_EXTERNAL_REPORT_TYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PT_FOLLOWUP] (
    [SQL_PR_PT_FOLLOWUP_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [DT] datetime NULL,
    [USER_ID] numeric(18,0) NULL,
    [COMMENT] nvarchar(4000) NULL,
    [TYPE] nvarchar(10) NULL,
    [COMMENT_DT] datetime NULL,
    [HOSP_UNIT_ID] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_HOSPITAL_UNIT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [LOCAL_LOCATION_REF] (
    [PRID] numeric(18,0) NULL,
    [STATE] nvarchar(10) NULL
)
GO
CREATE TABLE [LOCAL_LOCATION_REC] (
    [PRID] numeric(18,0) NULL,
    [STATE] nvarchar(10) NULL
)
GO
CREATE TABLE [TB_TRAUMA_CODE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [STATE] nvarchar(10) NULL
)
GO
CREATE TABLE [TB_ICD9] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [PARENT_ID] numeric(18,0) NULL,
    [SCODE] nvarchar(20) NULL,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ICD10] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [SCODE] nvarchar(20) NULL,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ICD10_ECODES] (
    [SCODE] nvarchar(20) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_EMER_DIAGNOSIS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [SCODE] nvarchar(20) NULL
)
GO
CREATE TABLE [TB_HOSP_PROCEDURES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [SCODE] nvarchar(20) NULL,
    [TYPE] nvarchar(10) NULL
)
GO
CREATE TABLE [PR_DIAGNOSIS] (
    [SQL_PR_DIAGNOSIS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL,
    [RANK] numeric(18,0) NULL,
    [INFIELD] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_HOSP_UPDATE_ED_INJURY] (
    [SQL_PR_HOSP_UPDATE_ED_INJURY_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CAUSE_ICD10] nvarchar(20) NULL,
    [SQL_PR_HOSP_UPDATE_ED_INJ_ID] int NULL
)
GO
CREATE TABLE [PR_HOSP_UPDATE_DIAGNOSIS] (
    [SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_HOSP_UPDATE_PROCEDURES] (
    [SQL_PR_HOSP_UPDATE_PROCEDURES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL,
    [TYPE] nvarchar(10) NULL,
    [PROCTYPE] nvarchar(10) NULL
)
GO
CREATE TABLE [PT_PMHX] (
    [SQL_PT_PMHX_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODED] numeric(18,0) NULL,
    [PMHX_NAME] nvarchar(255) NULL,
    [PTID] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_PMHX_ICD9] (
    [SQL_PT_PMHX_ICD9_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL,
    [TYPE] nvarchar(1) NULL
)
GO
CREATE TABLE [PT_MEDS] (
    [SQL_PT_MEDS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL,
    [CODED] numeric(18,0) NULL,
    [MED_NAME] nvarchar(255) NULL,
    [DOSE] numeric(18,4) NULL,
    [DOSEUNIT] numeric(18,0) NULL,
    [ROUTE] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_ALLERGIES] (
    [SQL_PT_ALLERGIES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODED] numeric(18,0) NULL,
    [ALLERGY_NAME] nvarchar(255) NULL,
    [PTID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PMHX] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ALLERGIES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_BILLING] (
    [SQL_PT_BILLING_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL,
    [ACTIVE] numeric(18,0) NULL,
    [PRIORITY] numeric(18,0) NULL,
    [COMPANY] nvarchar(255) NULL,
    [COMPANY_NAME] nvarchar(255) NULL,
    [GROUP_NUMBER] nvarchar(50) NULL,
    [GROUP_NAME] nvarchar(255) NULL,
    [ID] nvarchar(50) NULL,
    [INSURED_NAME] nvarchar(255) NULL,
    [COMPANY_CODED] numeric(18,0) NULL,
    [GUARANTOR] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BILLPAYORS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BILLING_PRIORITY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PRIOR_AUTH] (
    [SQL_PR_PRIOR_AUTH_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [AUTH_NUMBER] nvarchar(50) NULL
)
GO
CREATE TABLE [PT_NPP] (
    [SQL_PT_NPP_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [PRID] numeric(18,0) NULL,
    [DT] datetime NULL,
    [NPP_ID] numeric(18,0) NULL,
    [NPP_NAME] nvarchar(255) NULL,
    [DT_GIVEN] datetime NULL,
    [ID] numeric(18,0) NULL,
    [SQL_PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEMSIS3_EXAM_VALUES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [LOCATION_ID] numeric(18,0) NULL,
    [EXAM_AREA] nvarchar(1) NULL
)
GO
CREATE TABLE [PR_EXAM] (
    [SQL_PR_EXAM_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EXAM_VALUE_ID] numeric(18,0) NULL,
    [LOCATION_ID] numeric(18,0) NULL,
    [ASSESS_DT] datetime NULL
)
GO
CREATE TABLE [PR_EXAM_NEGATIVE] (
    [SQL_PR_EXAM_NEGATIVE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EXAM_VALUE_ID] numeric(18,0) NULL,
    [LOCATION_ID] numeric(18,0) NULL,
    [ASSESS_DT] datetime NULL
)
GO
CREATE TABLE [PR_EXAM_FINDINGS] (
    [SQL_PR_EXAM_FINDINGS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EXAM_LOCATION_ID] numeric(18,0) NULL,
    [ASSESS_DT] datetime NULL,
    [COMMENTS] nvarchar(4000) NULL
)
GO
CREATE TABLE [PR_EXAM_DRAWING] (
    [SQL_PR_EXAM_DRAWING_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [DRAWING] image NULL,
    [IMAGEDATA_TOP] image NULL,
    [IMAGEDATA_BOTTOM] image NULL,
    [IMAGEDATA_FRONT] image NULL,
    [IMAGEDATA_BACK] image NULL,
    [IMAGEDATA_LEFTSIDE] image NULL,
    [IMAGEDATA_RIGHTSIDE] image NULL,
    [IMAGEDATA_FRONTLEFTANGLE] image NULL,
    [IMAGEDATA_FRONTRIGHTANGLE] image NULL,
    [IMAGEDATA_BACKLEFTANGLE] image NULL,
    [IMAGEDATA_BACKRIGHTANGLE] image NULL
)
GO
CREATE TABLE [PR_BURNS] (
    [SQL_PR_BURNS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ARMS_ANTERIOR] numeric(18,4) NULL,
    [ARMS_POSTERIOR] numeric(18,4) NULL,
    [CARBON] numeric(18,0) NULL,
    [CO] nvarchar(50) NULL,
    [FIRST_DEGREE] numeric(18,4) NULL,
    [HEAD_ANTERIOR] numeric(18,4) NULL,
    [HEAD_POSTERIOR] numeric(18,4) NULL,
    [LEGS_ANTERIOR] numeric(18,4) NULL,
    [LEGS_POSTERIOR] numeric(18,4) NULL,
    [NASAL] numeric(18,0) NULL,
    [POOR_VENT] numeric(18,0) NULL,
    [SECOND_DEGREE] numeric(18,4) NULL,
    [TBSA] numeric(18,4) NULL,
    [THIRD_DEGREE] numeric(18,4) NULL,
    [TRUNK_ANTERIOR] numeric(18,4) NULL,
    [TRUNK_POSTERIOR] numeric(18,4) NULL,
    [TYPE] nvarchar(10) NULL,
    [IS_TBSA] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_BURNS_ANNOTATION] (
    [SQL_PR_BURNS_ANNOTATION_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [TYPE] nvarchar(10) NULL,
    [CONTENTS] image NULL,
    [IMAGEDATA] image NULL
)
GO
CREATE TABLE [PR_EXAM_BURNS] (
    [SQL_PR_EXAM_BURNS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [NEMSIS_EXAM_AREA] numeric(18,0) NULL,
    [BURN_TYPE] numeric(18,0) NULL,
    [TYPE] nvarchar(10) NULL,
    [BURN_PERCENTAGE] numeric(18,4) NULL
)
GO
CREATE TABLE [PR_INJURY_ASSESSMENT] (
    [SQL_PR_INJURY_ASSESSMENT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [LOCATION_ID] numeric(18,0) NULL,
    [ASSESS_DT] datetime NULL,
    [AREA] nvarchar(500) NULL,
    [SUBAREA] nvarchar(500) NULL,
    [ASSESSMENTS] nvarchar(4000) NULL,
    [BURNS] nvarchar(500) NULL,
    [FINDINGS] nvarchar(4000) NULL,
    [PRESENT] nvarchar(4000) NULL,
    [NOT_PRESENT] nvarchar(4000) NULL
)
GO
CREATE TABLE [CMDFAC_EXAM_DEFAULTS] (
    [CMDFAC_ID] numeric(18,0) NULL,
    [EXAM_VALUE_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [CMDFAC_STROKE_SCALE] (
    [CMDFAC_ID] numeric(18,0) NULL,
    [STROKE_SCALE_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [CMDFAC_PAIN] (
    [CMDFAC_ID] numeric(18,0) NULL,
    [PAINSCALE] numeric(18,0) NULL
)
GO
CREATE TABLE [SERVICE_MDT_CONFIG] (
    [SERVICE_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [EKG_IMPORT] numeric(18,0) NULL,
    [EKG_ATTACH_CAT] numeric(18,0) NULL
)
GO
CREATE TABLE [SERVICE_MDT_EKGIMPORT_EVENTS] (
    [EVENT_TYPE] numeric(18,0) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [SERVICE_MDT_EKGIMPORT_REPORTS] (
    [REPORT_TYPE] numeric(18,0) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE [TB_STROKE_SCALE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3_EVITALS29] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NHTSA_THROMSCREEN] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PREGNANT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_FLUIDS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [UNIT] nvarchar(50) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [CMDFAC_ID] numeric(18,0) NULL,
    [INTAKE_OUTPUT] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_EFFORT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_SUCCESSFUL] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PAINSCALE] (
    [SQL_PR_PAINSCALE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [PAINSCALE_ID] numeric(18,0) NULL,
    [SCALE_ID] numeric(18,0) NULL,
    [COMMENTS] nvarchar(4000) NULL,
    [GROUPNUM] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PAIN_QUALITY] (
    [SQL_PR_PAIN_QUALITY_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ONSET] numeric(18,0) NULL,
    [ONSET_UNITS] numeric(18,0) NULL,
    [DROPDOWN1] numeric(18,0) NULL,
    [DROPDOWN2] numeric(18,0) NULL,
    [DROPDOWN3] numeric(18,0) NULL,
    [DROPDOWN4] numeric(18,0) NULL,
    [DROPDOWN5] numeric(18,0) NULL,
    [DROPDOWN6] numeric(18,0) NULL,
    [DROPDOWN7] numeric(18,0) NULL,
    [COMMENTS] nvarchar(4000) NULL,
    [AUTO_COMMENTS] nvarchar(4000) NULL
)
GO
CREATE TABLE [PR_GCS_QUALIFIER] (
    [SQL_PR_GCS_QUALIFIER_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_VITALS_ECGMETHOD] (
    [SQL_PR_VITALS_ECGMETHOD_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_GCS_QUALIFIER] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ECGMETHOD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PROC_COMPLICATIONS_AIRWAY] (
    [SQL_PR_PROC_COMPLICATIONS_AIRWAY_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PROC_AIRWAY_FAIL] (
    [SQL_PR_PROC_AIRWAY_FAIL_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PROC_COMPLICATIONS] (
    [SQL_PR_PROC_COMPLICATIONS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [COMPLICATION] numeric(18,0) NULL,
    [MEDFIELD] nvarchar(10) NULL
)
GO
CREATE TABLE [PR_FETAL_ASSESSMENT] (
    [SQL_PR_FETAL_ASSESSMENT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ACCELERATIONS] numeric(18,0) NULL,
    [DECELERATIONS] numeric(18,0) NULL,
    [DTR] numeric(18,0) NULL,
    [STRENGTH] numeric(18,0) NULL,
    [VARIABILITY] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_IMMOB_ASSESSMENT] (
    [SQL_PR_IMMOB_ASSESSMENT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_IMMOB_SITE] (
    [SQL_PR_IMMOB_SITE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PROC_INTUBATION] (
    [SQL_PR_PROC_INTUBATION_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [MALLAMPATI] numeric(18,0) NULL,
    [SELLICK_MANUEVER] numeric(18,0) NULL,
    [LARYNGOSCOPIC] numeric(18,0) NULL,
    [STYLET] numeric(18,0) NULL,
    [CUFF_FILL] numeric(18,0) NULL,
    [LARYNGOSCOPIC_BLADE] numeric(18,0) NULL,
    [CUFF_FILL_QUANTITY] nvarchar(50) NULL
)
GO
CREATE TABLE [PR_REGISTRY_CANDIDATE] (
    [SQL_PR_REGISTRY_CANDIDATE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_VENT] (
    [SQL_PR_VENT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ACTION] numeric(18,0) NULL,
    [PROCEDURE_ID] numeric(18,0) NULL,
    [PTA] numeric(18,0) NULL,
    [VERSION] numeric(18,0) NULL,
    [VENT_MODE] numeric(18,0) NULL,
    [RATE] nvarchar(50) NULL,
    [TIDAL_VOLUME] nvarchar(50) NULL,
    [PEEP] nvarchar(50) NULL,
    [FIO2] nvarchar(50) NULL,
    [BREATH_TYPE] numeric(18,0) NULL,
    [AUTO_PEEP] nvarchar(50) NULL,
    [DELTAP] nvarchar(50) NULL,
    [FLOW_RATE] nvarchar(50) NULL,
    [HERTZ] nvarchar(50) NULL,
    [IE_RATIO] nvarchar(50) NULL,
    [INO] nvarchar(50) NULL,
    [INSP_PRESSURE] nvarchar(50) NULL,
    [ITIME] nvarchar(50) NULL,
    [MEAN_AIRWAY_PRESSURE] nvarchar(50) NULL,
    [MV] nvarchar(50) NULL,
    [PIP] nvarchar(50) NULL,
    [PLAT_PRESSURE] nvarchar(50) NULL,
    [PRESSURE_SUPPORT] nvarchar(50) NULL,
    [RESP_RATEM] nvarchar(50) NULL,
    [SENSITIVITY] nvarchar(50) NULL,
    [TV] nvarchar(50) NULL
)
GO
CREATE TABLE [PR_WOUNDCARE_SITE] (
    [SQL_PR_WOUNDCARE_SITE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_JC_TIMEOUT] (
    [SQL_PR_JC_TIMEOUT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_SAFETYBRIEF] (
    [SQL_PR_SAFETYBRIEF_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [WEIGHT_TYPE] nvarchar(10) NULL
)
GO
CREATE TABLE [PR_CRITICAL_CARE] (
    [SQL_PR_CRITICAL_CARE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [DT] datetime NULL,
    [ID] numeric(18,0) NULL,
    [ACTION] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_PROTOCOL_ACTION] (
    [SQL_PT_PROTOCOL_ACTION_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PTA] numeric(18,0) NULL,
    [ACTION_SEQ] numeric(18,0) NULL,
    [PROCEDURE_PROTOCOL_ID] numeric(18,0) NULL,
    [PROTOCOL_ID] numeric(18,0) NULL,
    [PROTOCOL_CATEGORY_ID] numeric(18,0) NULL,
    [BUTTON_ID] numeric(18,0) NULL,
    [DATETIME] datetime NULL,
    [DATETIME_RECURRING_CLOSED] datetime NULL,
    [PROCESSID] nvarchar(50) NULL,
    [PROCESS_STATUS] nvarchar(20) NULL,
    [PROTOCOL_INDEX_IN_PROCESS] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRFORMS_CUSTOM] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [BLANKFORM] numeric(18,0) NULL,
    [TEXT] ntext NULL
)
GO
CREATE TABLE [TB_PRFORM_CUSTOM_PDF] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [PDF] image NULL,
    [BLANKFORM] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRFORM_STANDARD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [ACK_TEXT] ntext NULL,
    [HEADER_TEXT] ntext NULL,
    [SECTION_III_TEXT] ntext NULL,
    [SECTION_II_TEXT] ntext NULL,
    [SECTION_I_TEXT] ntext NULL
)
GO
CREATE TABLE [PR_FORMS_CUSTOM] (
    [SQL_PR_FORMS_CUSTOM_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [FORM_ID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [DT] datetime NULL,
    [LOCKFORM] numeric(18,0) NULL,
    [TEXT] ntext NULL
)
GO
CREATE TABLE [PR_FORMS_SIGNATURE] (
    [SQL_PR_FORMS_SIGNATURE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [FORM_ID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [SIGNATURE_ID] numeric(18,0) NULL,
    [SIGNATURE] image NULL,
    [DT] datetime NULL,
    [LOCKFORM] numeric(18,0) NULL,
    [IMAGEDATA] image NULL
)
GO
CREATE TABLE [PR_FORMS_CUSTOM_PDF] (
    [SQL_PR_FORMS_CUSTOM_PDF_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [FORM_ID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [IMAGE] image NULL,
    [IMAGEDATA] image NULL,
    [DT] datetime NULL,
    [LOCKFORM] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_NEGATIVE] (
    [SQL_PR_NEGATIVE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [SQL_PR_PROCEDURES_ID] int NULL,
    [ELEMENT] nvarchar(50) NULL,
    [CODE] numeric(18,0) NULL,
    [PROC_ID] numeric(18,0) NULL,
    [NAME] nvarchar(255) NULL,
    [MED_ID] numeric(18,0) NULL,
    [MED_DOSE] nvarchar(50) NULL,
    [MED_DOSEUNIT] numeric(18,0) NULL,
    [MED_ROUTE] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PAINSCALE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [FIELD_NAME] nvarchar(255) NULL,
    [SCALE_ID] numeric(18,0) NULL,
    [FIELDNUMERIC] numeric(18,0) NULL,
    [LOOKUP] nvarchar(50) NULL
)
GO
CREATE TABLE [TB_PAIN_QUALITY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [DROPDOWN] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEMSIS3_PROCEDURES_LOOKUP] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PROCEDURE] nvarchar(100) NULL,
    [FIELD1] nvarchar(255) NULL,
    [FIELD2] nvarchar(255) NULL,
    [FIELD3] nvarchar(255) NULL,
    [FIELD4] nvarchar(255) NULL,
    [FIELD5] nvarchar(255) NULL,
    [FIELD6] nvarchar(255) NULL,
    [FIELD7] nvarchar(255) NULL,
    [FIELD8] nvarchar(255) NULL,
    [FIELD9] nvarchar(255) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [NAME] nvarchar(255) NULL
)
GO
CREATE TABLE [TB_VENT_RATIONALE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [CMDFAC_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PERTINENT_PROCEDURE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEMSIS3_NEGATIVES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [LOOKUP] nvarchar(50) NULL
)
GO
CREATE TABLE [TB_OPERATION_ACTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRINJ_SYSTEM] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRINJ_SYMPTOM] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRIMPRESSION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_INJURY_SYSTEM] (
    [SQL_PR_INJURY_SYSTEM_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL,
    [RANK] numeric(18,0) NULL,
    [SELECTED_SYS_TEXT] nvarchar(255) NULL
)
GO
CREATE TABLE [PR_INJURY_SITE] (
    [SQL_PR_INJURY_SITE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_INJURY] (
    [SQL_PR_INJURY_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [DT_INJURY] datetime NULL,
    [NEMSIS_INJURY] numeric(18,0) NULL,
    [ALCOHOL] nvarchar(255) NULL
)
GO
CREATE TABLE [TB_PRPROTOCOL] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [CATEGORY_ID] numeric(18,0) NULL,
    [SORT_ORDER] int NULL,
    [HIDDEN] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRPROTOCOL_BUTTON] (
    [SQL_TB_PRPROTOCOL_BUTTON_ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [PROTOCOL_ID] numeric(18,0) NULL,
    [NAME] nvarchar(255) NULL,
    [BUTTON_TYPE] numeric(18,0) NULL,
    [DECISION_PROTOCOL_ID] numeric(18,0) NULL,
    [SORT_ORDER] int NULL,
    [HIDDEN] numeric(18,0) NULL,
    [PARENT_ID] numeric(18,0) NULL,
    [PROCEDURE_ID] numeric(18,0) NULL,
    [PROCEDURE_ACTION] nvarchar(255) NULL,
    [COMMENTS] nvarchar(4000) NULL,
    [COMMENTBUTTONQUESTION] nvarchar(255) NULL,
    [TIME_TO_WARN] numeric(18,0) NULL,
    [HEIGHT] numeric(18,0) NULL,
    [WIDTH] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DOCUMENTS] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PARENT_ID] numeric(18,0) NULL,
    [FILENAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_LABS] (
    [SQL_PR_LABS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [PTA] numeric(18,0) NULL,
    [DT] datetime NULL,
    [HCO3] nvarchar(50) NULL,
    [PCO2] nvarchar(50) NULL,
    [PH] nvarchar(50) NULL,
    [ABG_ACCESS] numeric(18,0) NULL,
    [ALB] nvarchar(50) NULL,
    [ALCOHOL_BLOOD] nvarchar(50) NULL,
    [ALCOHOL_BREATH] nvarchar(50) NULL,
    [ALT] nvarchar(50) NULL,
    [AMYLASE] nvarchar(50) NULL,
    [APHI] nvarchar(50) NULL,
    [AST] nvarchar(50) NULL,
    [BE] nvarchar(50) NULL,
    [BILI] nvarchar(50) NULL,
    [BNP] nvarchar(50) NULL,
    [BUN] nvarchar(50) NULL,
    [CA] nvarchar(50) NULL,
    [CL] nvarchar(50) NULL,
    [CO2] nvarchar(50) NULL,
    [CPK] nvarchar(50) NULL,
    [CPK_MB] nvarchar(50) NULL,
    [CR] nvarchar(50) NULL,
    [DDIMER] nvarchar(50) NULL,
    [GGT] nvarchar(50) NULL,
    [GLU] nvarchar(50) NULL,
    [HCG_SERUM] nvarchar(50) NULL,
    [HCG_URINE] nvarchar(50) NULL,
    [HCT] nvarchar(50) NULL,
    [HGB] nvarchar(50) NULL,
    [ICA] nvarchar(50) NULL,
    [INR] nvarchar(50) NULL,
    [K] nvarchar(50) NULL,
    [LACTATE_ARTERIAL] nvarchar(50) NULL,
    [LACTATE_VENOUS] nvarchar(50) NULL,
    [LDH] nvarchar(50) NULL,
    [LIPASE] nvarchar(50) NULL,
    [MG] nvarchar(50) NULL,
    [NA] nvarchar(50) NULL,
    [NH4] nvarchar(50) NULL,
    [OTHER] nvarchar(50) NULL,
    [PLTS] nvarchar(50) NULL,
    [PO2] nvarchar(50) NULL,
    [PT] nvarchar(50) NULL,
    [PTT] nvarchar(50) NULL,
    [RBC] nvarchar(50) NULL,
    [SAT] nvarchar(50) NULL,
    [SVO2] nvarchar(50) NULL,
    [TBILI] nvarchar(50) NULL,
    [TROPONIN] nvarchar(50) NULL,
    [WBC] nvarchar(50) NULL,
    [WBC_DIFF] nvarchar(50) NULL
)
GO
CREATE TABLE [TB_MCD] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [STATE] nvarchar(10) NULL,
    [COUNTY] numeric(18,0) NULL,
    [NAME] nvarchar(255) NULL
)
GO
CREATE TABLE [PR_PT_EMAIL] (
    [SQL_PR_PT_EMAIL_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL,
    [EMAIL] nvarchar(255) NULL,
    [EMAIL_TYPE] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PT_PHONE] (
    [SQL_PR_PT_PHONE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL,
    [PHONE_NUMBER] nvarchar(50) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_EMAIL_TYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PT_RELATIVES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [REVERSED] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_RELATIVES] (
    [SQL_PT_RELATIVES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [RELATED_PTID] numeric(18,0) NULL,
    [RELATED_TYPE] numeric(18,0) NULL,
    [NOK] numeric(18,0) NULL,
    [SAME_RESIDENCE] numeric(18,0) NULL,
    [PT_FROM_WEB] numeric(18,0) NULL,
    [PT_RELATIVES_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PTRELATIVES] (
    [SQL_PR_PTRELATIVES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL,
    [RELATED_PTID] numeric(18,0) NULL,
    [RELATED_TYPE] numeric(18,0) NULL,
    [NOK] numeric(18,0) NULL,
    [SAME_RESIDENCE] numeric(18,0) NULL,
    [LNAME] nvarchar(100) NULL,
    [FNAME] nvarchar(100) NULL,
    [PT_FROM_WEB] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_NEO_APGAR] (
    [SQL_PT_NEO_APGAR_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [INTERVAL] numeric(18,0) NULL,
    [APGAR] nvarchar(20) NULL,
    [APGAR_TOTAL] numeric(18,0) NULL,
    [PT_NEO_ROWID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PT_MOLST] (
    [SQL_PR_PT_MOLST_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL,
    [NAME] nvarchar(255) NULL
)
GO
CREATE TABLE [TB_MOLST] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_BLOB] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [NAME] nvarchar(255) NULL,
    [CAT_ID] numeric(18,0) NULL,
    [CONTENTS] image NULL,
    [ATTACHMENTPATH] nvarchar(500) NULL,
    [FILE_SIZE] numeric(18,0) NULL,
    [DELETED] numeric(18,0) NULL,
    [UPLOADED_BY] numeric(18,0) NULL,
    [UPLOADED_DT] datetime NULL,
    [PTID] numeric(18,0) NULL,
    [DEFINE_LEVEL] nvarchar(1) NULL,
    [ISEKGIMPORT] numeric(18,0) NULL,
    [DELETED_DT] datetime NULL,
    [DELETED_BY] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ACCELERATIONS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ACCESS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_AIRWAYACTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [PROCEDURE_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_HOSP_ALERT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [POTENTIAL_REGISTRY] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ALSASSESSMENT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ANATOMICLOCATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ATTACHMENTCATEGORY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRFORM_STANDARD_SECTION2] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_AGETYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BILLINGSIGAUTHORIZATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BILLINGSIGSOURCE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BREATHTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BARRIERSTOCARE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BLOODTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CARDIACACTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [PROCEDURE_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CARDIACCARDIOVERSIONTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CARDIACCPRTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CARDIACMECHANICALCPRTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CHILDBIRTHACTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CHILDBIRTHDTR] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CHILDBIRTHUCSTRENGTH] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CHILDBIRTHVARIABILITY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CLINICALINDICATOR] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_COLOSTOMY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_COMPLICATIONAIRWAYINTUBATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_COMPLICATIONS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_COMPRESSIONRATE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CONSENT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CONSENTREASON] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CSFCOLOR] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRCUFF_FILL] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DECELERATIONS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DEFIBTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DELIVERYPRESENTATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DESIGNATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DESTBASIS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DISPINSTRUCT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DISPOSITION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DNR] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DRAINACTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DRAINSIDE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DRAINSIZEUNITS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_DRAINSUCTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NHTSA_CCDURUNITS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NHTSA_SECDURUNITS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_FACILITY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_FIRSTAGENCY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_FOLEYCOLOR] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_GASLEAKALARM] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_GENDER] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [ABBR] nvarchar(10) NULL
)
GO
CREATE TABLE [TB_HEMATURIA] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_HIGHPROBINJ] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_HOSPDISPOSITION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_HOSPOUTCOME] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_HR] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_HRMETHOD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_HYDRAULICS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_IABPFREQUENCY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_IABPTIMING] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ILEOSTOMY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ILRESOURCE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_IMMOBACTIONS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_IMMOBASSESSMENT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_IMMOBILIZATIONACTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_IMMOBSITE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_INDICATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_INDUSTRY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_INSERTIONSITE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_INTUBATIONMETHOD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_IVOTHERROUTE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRLARYNGOSCOPE_BLADE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_LEAD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_LOC] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_MATERNALDISEASE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_MD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_MDCONSULTMETHOD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_MEDICATIONCOMPLICATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_MULTIPLEIMPACT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEOEYECARE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEOMEMBRANES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEONATALBLOODTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEONATALCOMPLICATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEONATALDELIVERYTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEONATALFATALHR] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEOTOCOLYTICS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEUROOUTCOME] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NPP] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_OCCUPATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_OHIOTRIAGE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_ONSETUNITS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_OPERATIONTIMEOUT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_OPERATIONWEIGHTTYPE] (
    [ID] nvarchar(10) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_OTHERLOCATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_OTHERROUTE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PACINGMODE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PCSPROVIDER] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PCSREASON] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NHTSA_REGCAND] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRENATALCARE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRIMARYCAUSEINJURY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRIMARYPAYMETHOD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRMODES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_RACE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_REASONFAIL] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_REFMD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_REFMODEDESC] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_REGULARITY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_RESCUEACTIVATIONS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_RESCUEREHABS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_RESCUETOOLS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_RESCUETYPES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_RESIDENT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_RHYTHM] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_SECUREDVIA] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRSTYLET_USED] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_SUBSCRIBER] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_SUCTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_SUCTIONCHESTTUBE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_SUFFIX] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_TASK] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_TEMPMETHOD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_TITRATEROUTE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_TRANSDUCER] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_TRANSFUSIONBY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_TRANSFUSIONORDER] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_TRANSPORTMODEDESCR] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_TRIAGECOLOR] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_TRIGGER] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_VENTMODE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_VERIFICATION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_VIA] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_WOUNDCAREACTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_WOUNDCARESITE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_WEIGHTTYPE] (
    [ID] nvarchar(10) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_X12PAYERTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_YESNONA] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BACKGROUNDIMAGE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_VEHICALBODYTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_VEHICALMFG] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_UTIL_YESNO] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_COUNTRY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PMHX_FROM] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRPROTOCOL_CATEGORY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRPROTOCOL_BUTTON_TYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NHTSA_DISASTER] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRPROCEDURE_AUTH] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BODYPARTS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRGCS_ADULT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [AREA] nvarchar(1) NULL,
    [VALUE] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRGCS_PEDI] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [AREA] nvarchar(1) NULL,
    [VALUE] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_BPMETHOD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEMESIS3_ECGTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_VEHICALMAKE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [MFG_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_VEHICALMODEL] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [MAKE_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRADDRESS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [TYPE] numeric(18,0) NULL,
    [ADDR1] nvarchar(255) NULL,
    [CITY] nvarchar(100) NULL,
    [STATE] nvarchar(10) NULL,
    [ZIP] nvarchar(20) NULL,
    [COUNTY] numeric(18,0) NULL,
    [REFCOMMON_ID] numeric(18,0) NULL,
    [ADDR2] nvarchar(255) NULL
)
GO
CREATE TABLE [TB_PRCITY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [STATE] nvarchar(10) NULL,
    [COUNTY] numeric(18,0) NULL,
    [ZIP] nvarchar(20) NULL
)
GO
CREATE TABLE [TB_SCENEGRID] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NYLOCCODE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [CODE] nvarchar(20) NULL
)
GO
CREATE TABLE [TB_SITEADMINISTERED] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CRITICAL_ACTION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [STAFF_TYPE] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRPROCEDURES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [CATEGORY] nvarchar(50) NULL,
    [HIDE_BY_STAFF] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CARDIAC_ENERGY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [LOOKUP] nvarchar(50) NULL,
    [VALUE] numeric(18,0) NULL
)
GO
CREATE TABLE [CMDFAC_PAIN_QUALITY_LABELS] (
    [SQL_CMDFAC_PAIN_QUALITY_LABELS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [LABEL1] nvarchar(255) NULL,
    [LABEL2] nvarchar(255) NULL,
    [LABEL3] nvarchar(255) NULL,
    [LABEL4] nvarchar(255) NULL,
    [LABEL5] nvarchar(255) NULL,
    [LABEL6] nvarchar(255) NULL,
    [LABEL7] nvarchar(255) NULL
)
GO
CREATE TABLE [EMS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [STATE] nvarchar(50) NULL,
    [COUNTY] numeric(18,0) NULL,
    [ZIP] nvarchar(20) NULL
)
GO
CREATE TABLE [HOSPSTATUS_PR_DETAILS] (
    [SQL_HOSPSTATUS_PR_DETAILS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [DT_EXPECTED] datetime NULL
)
GO
CREATE TABLE [MOBILE_CUSTOM_FORM_QUERY] (
    [SQL_MOBILE_CUSTOM_FORM_QUERY_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [TABLE_NAME] nvarchar(100) NULL,
    [COLUMN_NAME] nvarchar(100) NULL,
    [CODE_TABLE] nvarchar(100) NULL,
    [CODE_TABLE_COLUMN] nvarchar(100) NULL,
    [CODE_TABLE_ID_COLUMN] nvarchar(100) NULL
)
GO
CREATE TABLE [PR_AIR_MODIFIER] (
    [SQL_PR_AIR_MODIFIER_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_AIRWAY_ASSESS] (
    [SQL_PR_AIRWAY_ASSESS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_ASSESS] (
    [SQL_PR_ASSESS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_ASSESS_SELECT] (
    [SQL_PR_ASSESS_SELECT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [OLDVALUEMENTAL] nvarchar(4000) NULL,
    [OLDVALUENEUROLOGICAL] nvarchar(4000) NULL,
    [TYPE] nvarchar(50) NULL,
    [VALUEMENTAL] nvarchar(4000) NULL,
    [VALUENEUROLOGICAL] nvarchar(4000) NULL,
    [CODE] numeric(18,0) NULL,
    [ASSESS_TYPE] nvarchar(50) NULL,
    [VALUE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_ASSESS_SELECT_NEGATIVE] (
    [SQL_PR_ASSESS_SELECT_NEGATIVE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL,
    [ASSESS_TYPE] nvarchar(50) NULL
)
GO
CREATE TABLE [PR_ASSESSNEURO_SELECT] (
    [SQL_PR_ASSESSNEURO_SELECT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_ASSESSNEURO_SELECT_NEGATIVE] (
    [SQL_PR_ASSESSNEURO_SELECT_NEGATIVE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_BARRIERS] (
    [SQL_PR_BARRIERS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_BLOOD_PRODUCTS_SITE] (
    [SQL_PR_BLOOD_PRODUCTS_SITE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SITE_ADMINISTERED_TEXT] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CARDIAC_AEDUSE_WHO] (
    [SQL_PR_CARDIAC_AEDUSE_WHO_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CARDIAC_ARREST] (
    [SQL_PR_CARDIAC_ARREST_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [DT_ALS] datetime NULL,
    [DT_CIRC] datetime NULL,
    [DT_CPR] datetime NULL,
    [DT_DEFIB] datetime NULL,
    [DT_DISC] datetime NULL,
    [DT_VENT] datetime NULL,
    [DT_WITNESSED] datetime NULL,
    [UNK_ALS] numeric(18,0) NULL,
    [UNK_CIRC] numeric(18,0) NULL,
    [UNK_CPR] numeric(18,0) NULL,
    [UNK_DEFIB] numeric(18,0) NULL,
    [UNK_DISC] numeric(18,0) NULL,
    [UNK_VENT] numeric(18,0) NULL,
    [UNK_WITNESSED] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CARDIAC_CIRC_RETURN] (
    [SQL_PR_CARDIAC_CIRC_RETURN_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CARDIAC_CPR_BY] (
    [SQL_PR_CARDIAC_CPR_BY_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CARDIAC_CPRTYPE] (
    [SQL_PR_CARDIAC_CPRTYPE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CARDIAC_RHYTHM] (
    [SQL_PR_CARDIAC_RHYTHM_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CARDIAC_WHO_WITNESSED] (
    [SQL_PR_CARDIAC_WHO_WITNESSED_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CMS_AMB_CONDITION_IND] (
    [SQL_PR_CMS_AMB_CONDITION_IND_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CMS_CODING] (
    [SQL_PR_CMS_CODING_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL,
    [MODIFIER] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CMS_TRANSPORT_REASON] (
    [SQL_PR_CMS_TRANSPORT_REASON_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_CV_ASSESS] (
    [SQL_PR_CV_ASSESS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_DEFAULTS] (
    [SQL_PR_DEFAULTS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CHEST] numeric(18,0) NULL,
    [EXTREMITIES] numeric(18,0) NULL,
    [HEAD] numeric(18,0) NULL,
    [NECK] numeric(18,0) NULL,
    [SKIN] numeric(18,0) NULL,
    [CMDFAC_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_DESTINATION_BASIS] (
    [SQL_PR_DESTINATION_BASIS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_DISASTER] (
    [SQL_PR_DISASTER_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_DNR] (
    [SQL_PR_DNR_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_DRUGALC_INDICATORS] (
    [SQL_PR_DRUGALC_INDICATORS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SELECTED_IND_TEXT] nvarchar(255) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_DRUGALC_INDICATORS_NEGATIVE] (
    [SQL_PR_DRUGALC_INDICATORS_NEGATIVE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_EXAM_EXTREMITIES] (
    [SQL_PR_EXAM_EXTREMITIES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EXAM_VALUE_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_EXAM_EXTREMITIES_FINDINGS] (
    [SQL_PR_EXAM_EXTREMITIES_FINDINGS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ASSESS_DT] datetime NULL,
    [EXAM_LOCATION_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_EXAM_NEGATIVE_EXTREMITIES] (
    [SQL_PR_EXAM_NEGATIVE_EXTREMITIES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EXAM_VALUE_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_EXPOSURE] (
    [SQL_PR_EXPOSURE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CREW_ID] numeric(18,0) NULL,
    [EXPOSEDTO] numeric(18,0) NULL,
    [FLUIDCONTACT] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_EXPOSURE_CREW] (
    [SQL_PR_EXPOSURE_CREW_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [OTHER_NAMES] nvarchar(255) NULL
)
GO
CREATE TABLE [PR_EXPOSURE_EQUIPMENT] (
    [SQL_PR_EXPOSURE_EQUIPMENT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CREW_ID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_EXPOSURE_FLUIDTYPE] (
    [SQL_PR_EXPOSURE_FLUIDTYPE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CREW_ID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_EXT_EMSIRS2_TRIAGE_PRID] (
    [SQL_PR_EXT_EMSIRS2_TRIAGE_PRID_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL,
    [SQL_PR_HOSP_UPDATE_PROCEDURES_ID] int NULL
)
GO
CREATE TABLE [PR_EXT_IL2_RESOURCES_PRID] (
    [SQL_PR_EXT_IL2_RESOURCES_PRID_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_FACTORS] (
    [SQL_PR_FACTORS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [FACTOR_ID] numeric(18,0) NULL,
    [FACTOR_TYPE] nvarchar(50) NULL
)
GO
CREATE TABLE [PR_FACTORS_DF] (
    [SQL_PR_FACTORS_DF_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_FACTORS_RF] (
    [SQL_PR_FACTORS_RF_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_FACTORS_SF] (
    [SQL_PR_FACTORS_SF_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_FACTORS_TRNF] (
    [SQL_PR_FACTORS_TRNF_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_FACTORS_TURF] (
    [SQL_PR_FACTORS_TURF_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_FLUIDS] (
    [SQL_PR_FLUIDS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [FL_OUT_BEFORE_BM] numeric(18,0) NULL,
    [FL_OUT_DURING_BM] numeric(18,0) NULL,
    [FL_IN_BEFORE_COLL] nvarchar(50) NULL,
    [FL_IN_BEFORE_CRYS] nvarchar(50) NULL,
    [FL_IN_BEFORE_FEEDINGS] nvarchar(50) NULL,
    [FL_IN_BEFORE_OTHER] nvarchar(50) NULL,
    [FL_IN_DURING_COLL] nvarchar(50) NULL,
    [FL_IN_DURING_CRYS] nvarchar(50) NULL,
    [FL_IN_DURING_FEEDINGS] nvarchar(50) NULL,
    [FL_IN_DURING_OTHER] nvarchar(50) NULL,
    [FL_OUT_BEFORE_EBL] nvarchar(50) NULL,
    [FL_OUT_BEFORE_OTHER] nvarchar(50) NULL,
    [FL_OUT_BEFORE_UO] nvarchar(50) NULL,
    [FL_OUT_DURING_EBL] nvarchar(50) NULL,
    [FL_OUT_DURING_OTHER] nvarchar(50) NULL,
    [FL_OUT_DURING_UO] nvarchar(50) NULL
)
GO
CREATE TABLE [PR_FLUIDS_V2] (
    [SQL_PR_FLUIDS_V2_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [BEFORE_DURING] numeric(18,0) NULL,
    [INTAKE_OUTPUT] numeric(18,0) NULL,
    [AMOUNT] nvarchar(50) NULL,
    [UNITS] nvarchar(50) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_FORM_STANDARD] (
    [SQL_PR_FORM_STANDARD_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ACK] numeric(18,0) NULL,
    [ACK_TEXT] ntext NULL,
    [AUTHORIZED_REP] numeric(18,0) NULL,
    [HEADER_TEXT] ntext NULL,
    [SECTION] numeric(18,0) NULL,
    [SECTION_TEXT] ntext NULL,
    [UNABLE_TO_SIGN] nvarchar(4000) NULL
)
GO
CREATE TABLE [PR_FORM_STANDARD_SIG] (
    [SQL_PR_FORM_STANDARD_SIG_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ADDRESS] nvarchar(255) NULL,
    [CREW] numeric(18,0) NULL,
    [DT] datetime NULL,
    [ID] numeric(18,0) NULL,
    [LOCKFORM] numeric(18,0) NULL,
    [MARK] numeric(18,0) NULL,
    [NAME] nvarchar(255) NULL,
    [PHONE] nvarchar(255) NULL,
    [SECTION_TEST] ntext NULL,
    [SIGNATURE] image NULL,
    [TITLE] nvarchar(255) NULL,
    [TYPE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_IABP] (
    [SQL_PR_IABP_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PTA] numeric(18,0) NULL,
    [SEQ] numeric(18,0) NULL,
    [SEQUENCE] numeric(18,0) NULL,
    [TASK] numeric(18,0) NULL,
    [AUGMENTATION] numeric(18,0) NULL,
    [TIMING] numeric(18,0) NULL,
    [FREQUENCY] numeric(18,0) NULL,
    [ZEROED_PRE] numeric(18,0) NULL,
    [ZEROED_POST] numeric(18,0) NULL,
    [TRIGGER_PRE] numeric(18,0) NULL,
    [TRIGGER_POST] numeric(18,0) NULL,
    [FREQ_PRE] numeric(18,0) NULL,
    [FREQ_POST] numeric(18,0) NULL,
    [AUGMENT_PRE] numeric(18,0) NULL,
    [AUGMENT_POST] numeric(18,0) NULL,
    [SLOWGAS_PRE] numeric(18,0) NULL,
    [SLOWGAS_POST] numeric(18,0) NULL,
    [TIMING_PRE] numeric(18,0) NULL,
    [TIMING_POST] numeric(18,0) NULL,
    [FILL_PRE] numeric(18,0) NULL,
    [FILL_POST] numeric(18,0) NULL,
    [AUGALARM_PRE] numeric(18,0) NULL,
    [AUGALARM_POST] numeric(18,0) NULL,
    [BRACHPULSE_PRE] numeric(18,0) NULL,
    [BRACHPULSE_POST] numeric(18,0) NULL,
    [DISTALPULSE_PRE] numeric(18,0) NULL,
    [DISTALPULSE_POST] numeric(18,0) NULL,
    [RESTRAIN_PRE] numeric(18,0) NULL,
    [RESTRAIN_POST] numeric(18,0) NULL,
    [INS_PRE] numeric(18,0) NULL,
    [INS_POST] numeric(18,0) NULL,
    [TIME1_PRE] nvarchar(50) NULL,
    [TIME1_POST] nvarchar(50) NULL,
    [TIME2_PRE] nvarchar(50) NULL,
    [TIME2_POST] nvarchar(50) NULL,
    [TIME3_PRE] nvarchar(50) NULL,
    [TIME3_POST] nvarchar(50) NULL,
    [TIME4_PRE] nvarchar(50) NULL,
    [TIME4_POST] nvarchar(50) NULL,
    [TIME5_PRE] nvarchar(50) NULL,
    [TIME5_POST] nvarchar(50) NULL,
    [INFLATION_PRE] nvarchar(50) NULL,
    [INFLATION_POST] nvarchar(50) NULL,
    [DEFLATION_PRE] nvarchar(50) NULL,
    [DEFLATION_POST] nvarchar(50) NULL
)
GO
CREATE TABLE [PR_PM] (
    [SQL_PR_PM_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_IMPRESSION] (
    [SQL_PR_IMPRESSION_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL,
    [RANK] numeric(18,0) NULL,
    [SELECTED_IMP_TEXT] nvarchar(255) NULL
)
GO
CREATE TABLE [PR_INJURY_CAUSE] (
    [SQL_PR_INJURY_CAUSE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CAUSE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_INJURY_LOCATION] (
    [SQL_PR_INJURY_LOCATION_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [LOCATION_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_INJURY_MECH] (
    [SQL_PR_INJURY_MECH_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_INJURY_SYMPTOMS] (
    [SQL_PR_INJURY_SYMPTOMS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL,
    [RANK] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_INJURY_TRAUMA_CRITERIA] (
    [SQL_PR_INJURY_TRAUMA_CRITERIA_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_MVI] (
    [SQL_PR_MVI_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ACN_VEHICLE_MAKE] nvarchar(255) NULL,
    [ACN_VEHICLE_MFG] nvarchar(255) NULL,
    [ACN_VEHICLE_MODEL] nvarchar(255) NULL,
    [POSITION] numeric(18,0) NULL,
    [SEATROW] numeric(18,0) NULL,
    [SQL_PRID] numeric(18,0) NULL,
    [ACN_INJURY_PROBABILITY] numeric(18,0) NULL,
    [ACN_MULTIPLE_IMPACT] numeric(18,0) NULL,
    [ACN_PRINCIPAL_FORCE] numeric(18,0) NULL,
    [ACN_ROLLOVER] numeric(18,0) NULL,
    [ACN_VEHICLE_TYPE_ID] numeric(18,0) NULL,
    [ACN_VEHICLE_YEAR] numeric(18,0) NULL,
    [IS_ACN] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_MVI_AIRBAG] (
    [SQL_PR_MVI_AIRBAG_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_MVI_IMPACT] (
    [SQL_PR_MVI_IMPACT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_MVI_IMPACT_NEGATIVE] (
    [SQL_PR_MVI_IMPACT_NEGATIVE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_MVI_SAFETY] (
    [SQL_PR_MVI_SAFETY_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_MVI_VEHIMPACT] (
    [SQL_PR_MVI_VEHIMPACT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_NABC] (
    [SQL_PR_NABC_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CV_TEMP] numeric(18,0) NULL,
    [CV_TEMP_DEGREES] numeric(18,0) NULL,
    [GCS_EYE] numeric(18,0) NULL,
    [GCS_VERBAL] numeric(18,0) NULL,
    [GCS_MOTOR] numeric(18,0) NULL,
    [GCS_TOTAL] nvarchar(50) NULL,
    [RTS] nvarchar(50) NULL,
    [PRTS] nvarchar(50) NULL,
    [BROSELOW_COLOR] numeric(18,0) NULL,
    [PUPIL_LEFT] nvarchar(50) NULL,
    [PUPIL_RIGHT] nvarchar(50) NULL,
    [PUPIL_COMMENTS] nvarchar(255) NULL,
    [MOTOR_COMMENTS] nvarchar(255) NULL,
    [SENSORY_COMMENTS] nvarchar(255) NULL,
    [BREATH_TYPE] numeric(18,0) NULL,
    [EFFORT] numeric(18,0) NULL,
    [AIRWAY_COMMENTS] nvarchar(255) NULL,
    [ARTLINE_SITE] nvarchar(50) NULL,
    [CVP] nvarchar(50) NULL,
    [PAP] nvarchar(50) NULL,
    [PCWP] nvarchar(50) NULL,
    [CV_ART] nvarchar(255) NULL
)
GO
CREATE TABLE [PR_OBGYN] (
    [SQL_PR_OBGYN_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PREGNANT] numeric(18,0) NULL,
    [BLOODY_SHOW] numeric(18,0) NULL,
    [MEMBRANE_INTACT] numeric(18,0) NULL,
    [PRENATAL_CARE] numeric(18,0) NULL,
    [GESTATION_DAYS] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PAPERWORK] (
    [SQL_PR_PAPERWORK_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PCS_REASON] (
    [SQL_PR_PCS_REASON_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL,
    [SQL_PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PREVIOUS_VENT] (
    [SQL_PR_PREVIOUS_VENT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PROC_ABANDON] (
    [SQL_PR_PROC_ABANDON_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PROC_AIRWAY_INDICATOR] (
    [SQL_PR_PROC_AIRWAY_INDICATOR_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PROC_DECISION] (
    [SQL_PR_PROC_DECISION_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL,
    [DECISION_DT] datetime NULL
)
GO
CREATE TABLE [PR_PROC_DECISION_ABD] (
    [SQL_PR_PROC_DECISION_ABD_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PROC_DECISION_TO_MANAGE] (
    [SQL_PR_PROC_DECISION_TO_MANAGE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PT_ACTIVITY] (
    [SQL_PR_PT_ACTIVITY_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PT_EMPLOYER] (
    [SQL_PR_PT_EMPLOYER_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [COUNTRY] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL,
    [INDUSTRY] numeric(18,0) NULL,
    [OCCUPATION] numeric(18,0) NULL,
    [STATE] nvarchar(50) NULL,
    [ZIP] nvarchar(50) NULL
)
GO
CREATE TABLE [PR_PT_PMHX_OBTAINED_FROM] (
    [SQL_PR_PT_PMHX_OBTAINED_FROM_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL,
    [PRMAIN_PRID] numeric(18,0) NULL,
    [PTID] numeric(18,0) NULL,
    [SQL_PR_PT_PMHX_OBT_FROM_ID] int NULL
)
GO
CREATE TABLE [PR_PT_POSITION] (
    [SQL_PR_PT_POSITION_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PTMOVED_VIA] (
    [SQL_PR_PTMOVED_VIA_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_PTRACE] (
    [SQL_PR_PT_RACE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [RACE_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_RECOMMENDED_FACILITY] (
    [SQL_PR_RECOMMENDED_FACILITY_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [HOSP_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_REFREC] (
    [SQL_PR_REFREC_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [LOCATION_CODE] numeric(18,0) NULL,
    [LOCATION_TYPE] numeric(18,0) NULL,
    [REFREC] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_RESP_ASSESS] (
    [SQL_PR_RESP_ASSESS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CODE] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_RESPONSEMODE_DESCR] (
    [SQL_PR_RESPONSEMODE_DESCR_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_RESUSCITATION] (
    [SQL_PR_RESUSCITATION_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_RSQ911] (
    [SQL_PR_RSQ_911_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_SIGNATURES_BILLING] (
    [SQL_PR_SIGNATURES_BILLING_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [SIGNATURE_AUTH] numeric(18,0) NULL,
    [SIGNATURE_SOURCE] numeric(18,0) NULL,
    [UNABLE_TO_SIGN] nvarchar(4000) NULL
)
GO
CREATE TABLE [PR_TEMPLATE_APPLIED] (
    [SQL_PR_TEMPLATE_APPLIED_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [TEMPLATE_APPLIED] nvarchar(4000) NULL
)
GO
CREATE TABLE [PR_TRANSPORT_ASSESS] (
    [SQL_PR_TRANSPORT_ASSESS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_TRANSPORTMODE_DESCR] (
    [SQL_PR_TRANSPORTMODE_DESCR_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_TUBES] (
    [SQL_PR_TUBES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [PEG_CAPPED] numeric(18,0) NULL,
    [COLOSTOMY] numeric(18,0) NULL,
    [ILEOSTOMY] numeric(18,0) NULL,
    [VENTRICULOSTOMY_COLOR] numeric(18,0) NULL,
    [NG_SUCTION] numeric(18,0) NULL,
    [OG_SUCTION] numeric(18,0) NULL,
    [CHEST_SUCTION_L] numeric(18,0) NULL,
    [CHEST_SUCTION_R] numeric(18,0) NULL,
    [HEMATURIA] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_VENT_CHANGE_RATIONALE] (
    [SQL_PR_VENT_CHANGE_RATIONALE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_VITALS_RHYTHM] (
    [SQL_PR_VITALS_RHYTHM_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [EVENTID] numeric(18,0) NULL,
    [RHY_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_DELIVERY_COMP] (
    [SQL_PT_DELIVERY_COMP_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_DELIVERY_PRESENTATION] (
    [SQL_PT_DELIVERY_PRESENTATION_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_HISTORY] (
    [SQL_PT_HISTORY_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_MATERNAL_DISEASE] (
    [SQL_PT_MATERNAL_DISEASE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_NEO_EYECARE] (
    [SQL_PT_NEO_EYECARE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_NEO_MEMBRANES] (
    [SQL_PT_NEO_MEMBRANES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_NEO_TOCOLYTICS] (
    [SQL_PT_NEO_TOCOLYTICS_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [ID] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_NEONATAL] (
    [SQL_PT_NEONATAL_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL,
    [BIRTHTIME] datetime NULL,
    [BIRTHWEIGHT] numeric(18,0) NULL,
    [BIRTHWEIGHT_UNIT] nvarchar(10) NULL,
    [LABORTIME] datetime NULL,
    [DELIVERY_TYPE] numeric(18,0) NULL,
    [FETAL_HR] numeric(18,0) NULL,
    [GESTAGE] numeric(18,0) NULL,
    [GESTAGE_DAYS] numeric(18,0) NULL,
    [PARENT_BLOOD_TYPE] numeric(18,0) NULL
)
GO
CREATE TABLE [PT_SUMMARY] (
    [SQL_PT_SUMMARY_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PTID] numeric(18,0) NULL
)
GO
CREATE TABLE [SERVICES_BILLING] (
    [SQL_SERVICES_BILLING_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ALS_ASSESS] numeric(18,0) NULL
)
GO
CREATE TABLE [SERVICES_BILLING_PTCATEGORIES] (
    [SQL_SERVICES_BILLING_PTCATEGORIES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [CATEGORY_ID] numeric(18,0) NULL,
    [SERVICE_ID] numeric(18,0) NULL,
    [ALS_ASSESS] numeric(18,0) NULL
)
GO
CREATE TABLE [SERVICES_EXPORT] (
    [SQL_SERVICES_EXPORT_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [STATE] nvarchar(255) NULL
)
GO
CREATE TABLE [TB_COMMAND_MDS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [MD_NUMBER] nvarchar(50) NULL
)
GO
CREATE TABLE [TB_DATAPOINTS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [CMDFAC_ID] numeric(18,0) NULL,
    [DP_AIRWAY_FAILURE] numeric(18,0) NULL,
    [DP_ARTLINE] numeric(18,0) NULL,
    [DP_ASSESSEDBY] numeric(18,0) NULL,
    [DP_CARDIACARREST] numeric(18,0) NULL,
    [DP_CARDIACARREST_TIMES_UNKNOWN] numeric(18,0) NULL,
    [DP_CATDEFAULTS] numeric(18,0) NULL,
    [DP_CBE] numeric(18,0) NULL,
    [DP_COMPDURATION] numeric(18,0) NULL,
    [DP_CUSTOMVITALS] numeric(18,0) NULL,
    [DP_DISASTER] numeric(18,0) NULL,
    [DP_HIDE_FIELDS_BY_STAFF] int NULL,
    [DP_IFR] numeric(18,0) NULL,
    [DP_INVASIVE_AIR_INDICATIONS] numeric(18,0) NULL,
    [DP_MAXALT] numeric(18,0) NULL,
    [DP_MODES] numeric(18,0) NULL,
    [DP_NEONATE_EVAL] numeric(18,0) NULL,
    [DP_OPT1_NAME] nvarchar(255) NULL,
    [DP_OPT2_NAME] nvarchar(255) NULL,
    [DP_OTHER_AGENCIES] numeric(18,0) NULL,
    [DP_OTHER_COMPLAINT] numeric(18,0) NULL,
    [DP_PG6] numeric(18,0) NULL,
    [DP_PG7] numeric(18,0) NULL,
    [DP_PREGNANT] numeric(18,0) NULL,
    [DP_RTSCALC] numeric(18,0) NULL,
    [DP_SECCOMPLAINT] numeric(18,0) NULL,
    [DP_SWAN] numeric(18,0) NULL,
    [DP_TRAUMA_SCORE] numeric(18,0) NULL,
    [DP_TRIAGE] numeric(18,0) NULL,
    [DP_VENT] numeric(18,0) NULL,
    [DP_BP_METHOD] numeric(18,0) NULL,
    [DP_CREW_PS] numeric(18,0) NULL,
    [DP_FISHBONE_LAB] numeric(18,0) NULL,
    [DP_FLUIDS_COLL] numeric(18,0) NULL,
    [DP_FLUIDS_OTHER] numeric(18,0) NULL,
    [DP_GCS] numeric(18,0) NULL,
    [DP_GCS_QUAL] numeric(18,0) NULL,
    [DP_LAST_ORAL_INTAKE] numeric(18,0) NULL,
    [DP_MAP] numeric(18,0) NULL,
    [DP_PAIN] numeric(18,0) NULL,
    [DP_PAIN_QUALITY] numeric(18,0) NULL,
    [DP_PAIN_QUALITY_REQ] numeric(18,0) NULL,
    [DP_PR_DISP_DELAY] numeric(18,0) NULL,
    [DP_PR_TURNAROUND_DELAY] numeric(18,0) NULL,
    [DP_VS_GLU] numeric(18,0) NULL,
    [DP_OXYGEN_SAT_LABEL] nvarchar(50) NULL,
    [DP_EXTENDED_INTUBATION] numeric(18,0) NULL,
    [DP_LAB_BE] numeric(18,0) NULL,
    [DP_LAB_SAT] numeric(18,0) NULL,
    [DP_LAB_TROP] numeric(18,0) NULL,
    [DP_MOTOR_COMMENTS] numeric(18,0) NULL,
    [DP_MOTOR_PICKLIST] numeric(18,0) NULL,
    [DP_PUPIL_COMMENTS] numeric(18,0) NULL,
    [DP_PUPIL_PICKLIST] numeric(18,0) NULL,
    [DP_PUPIL_SIZELIST] numeric(18,0) NULL,
    [DP_SEDATION] numeric(18,0) NULL,
    [DP_SENSORY_COMMENTS] numeric(18,0) NULL,
    [DP_SENSORY_PICKLIST] numeric(18,0) NULL,
    [DP_VS_LEVELCON] numeric(18,0) NULL,
    [DP_VS_PG8TEMP] numeric(18,0) NULL,
    [DP_VS_SPCO] numeric(18,0) NULL,
    [DP_VS_SPMET] numeric(18,0) NULL,
    [DP_VS_STROKESCALE] numeric(18,0) NULL,
    [DP_VS_THROM] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_EMD] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [CATEGORY_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_LABS_ABG_ACCESS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEMSIS3_DISPO] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_RECOMMENDED_FACILITY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [SCENEGRID] numeric(18,0) NULL,
    [RECOMMENDED_HOSP_ID] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_TB] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [ABBR] nvarchar(100) NULL,
    [PK_FIELD] nvarchar(100) NULL,
    [NAME_FIELD] nvarchar(100) NULL
)
GO
CREATE TABLE [PR_CBE] (
    [SQL_PR_CBE_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [ACCESSED_DT] datetime NULL,
    [CBE_CATEGORY] numeric(18,0) NULL
)
GO
CREATE TABLE [PR_INKNOTES] (
    [SQL_PR_INKNOTES_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PRID] numeric(18,0) NULL,
    [INKNOTES] image NULL,
    [IMAGEDATA] image NULL
)
GO
CREATE TABLE [TB_MDT_DATABASE_VIEWS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [VIEW_TEXT] ntext NULL,
    [EXPORT_TYPE] int NULL,
    [HIDDEN] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NEMSIS3_REPORTTYPE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [OTHER_FLAG] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NHTSA_RESPONSETO] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRINK_NOTES_BACKGROUND] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [IMAGE_ID] numeric(18,0) NULL,
    [IMAGE] image NULL
)
GO
CREATE TABLE [TB_PRRESPONSE_CODES] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL,
    [DEFAULTITEM] numeric(18,0) NULL,
    [EMERGENCY] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_CMS_CONDITION_CODE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NHTSA_DRUGUSE] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NHTSA_EQUIPMENT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_NHTSA_FLUIDEXP] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRAIRWAY_ASSESS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRCARE_FACTORS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRCV_ASSESS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PREXPOSURE_TO] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRINJ_MECH] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRMENTAL_ASSESS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRMVI_AIRBAG] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRMVI_IMPACT] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRMVI_SAFETY] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRNEURO_ASSESS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRPT_POSITION] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRRESP_ASSESS] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
CREATE TABLE [TB_PRTRAUMA_CRITERIA] (
    [ID] numeric(18,0) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(255) NULL,
    [HIDDEN] numeric(18,0) NULL,
    [NEMSIS3] numeric(18,0) NULL
)
GO
