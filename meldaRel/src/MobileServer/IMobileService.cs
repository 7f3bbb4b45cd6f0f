namespace meldaRel.MobileServer {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="MobileServer.IMobileService")]
    internal interface IMobileService {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetServiceList_S", ReplyAction="http://tempuri.org/IMobileService/GetServiceList_SResponse")]
        string GetServiceList_S(int userID, int source);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetUserID_S", ReplyAction="http://tempuri.org/IMobileService/GetUserID_SResponse")]
        int GetUserID_S(string username, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetServiceListAll_S", ReplyAction="http://tempuri.org/IMobileService/GetServiceListAll_SResponse")]
        string GetServiceListAll_S(string username, string password, string timeStamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetUserListAll_S", ReplyAction="http://tempuri.org/IMobileService/GetUserListAll_SResponse")]
        string GetUserListAll_S(string username, string password, string timeStamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/ConfigurationUpdatesTablet_S", ReplyAction="http://tempuri.org/IMobileService/ConfigurationUpdatesTablet_SResponse")]
        string ConfigurationUpdatesTablet_S(string username, string password, string timestamp, int serviceID, string lastTable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/ConfigurationUserUpdatesTablet_S", ReplyAction="http://tempuri.org/IMobileService/ConfigurationUserUpdatesTablet_SResponse")]
        string ConfigurationUserUpdatesTablet_S(string username, string password, string timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientDetails2_S", ReplyAction="http://tempuri.org/IMobileService/GetPatientDetails2_SResponse")]
        string GetPatientDetails2_S(int serviceID, string lname, string fname, System.DateTime dob, string ssn, string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientDataSet2_S", ReplyAction="http://tempuri.org/IMobileService/GetPatientDataSet2_SResponse")]
        string GetPatientDataSet2_S(int serviceID, int ptid, int userID, string deviceID, string DLLversion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientInfo2_S", ReplyAction="http://tempuri.org/IMobileService/GetPatientInfo2_SResponse")]
        string GetPatientInfo2_S(int serviceID, int ptid, string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetCensusTract_S", ReplyAction="http://tempuri.org/IMobileService/GetCensusTract_SResponse")]
        string GetCensusTract_S(string address1, string address2, string city, string state, string zip);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetDatabaseDate", ReplyAction="http://tempuri.org/IMobileService/GetDatabaseDateResponse")]
        string GetDatabaseDate();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetUserID", ReplyAction="http://tempuri.org/IMobileService/GetUserIDResponse")]
        int GetUserID(string username, byte[] password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/EncryptPassword", ReplyAction="http://tempuri.org/IMobileService/EncryptPasswordResponse")]
        string EncryptPassword(string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetServiceListAll", ReplyAction="http://tempuri.org/IMobileService/GetServiceListAllResponse")]
        System.Xml.Linq.XElement GetServiceListAll(string username, string password, string timeStamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetUserListAll", ReplyAction="http://tempuri.org/IMobileService/GetUserListAllResponse")]
        System.Xml.Linq.XElement GetUserListAll(string username, string password, string timeStamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetServiceList", ReplyAction="http://tempuri.org/IMobileService/GetServiceListResponse")]
        System.Data.DataTable GetServiceList(int userID, int source);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetServiceNames", ReplyAction="http://tempuri.org/IMobileService/GetServiceNamesResponse")]
        string[] GetServiceNames(string serviceIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FillLocalSchema", ReplyAction="http://tempuri.org/IMobileService/FillLocalSchemaResponse")]
        meldaRel.MobileServer.GenericReturnType FillLocalSchema(string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FillLocalSchemaByVersion", ReplyAction="http://tempuri.org/IMobileService/FillLocalSchemaByVersionResponse")]
        meldaRel.MobileServer.GenericReturnType FillLocalSchemaByVersion(string deviceID, string version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPopulateTables", ReplyAction="http://tempuri.org/IMobileService/GetPopulateTablesResponse")]
        meldaRel.MobileServer.GenericReturnType GetPopulateTables(int serviceID, string table);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FillLocalTables", ReplyAction="http://tempuri.org/IMobileService/FillLocalTablesResponse")]
        meldaRel.MobileServer.GenericReturnType FillLocalTables(int serviceID, System.Data.DataTable tables);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FillLocalTables2", ReplyAction="http://tempuri.org/IMobileService/FillLocalTables2Response")]
        meldaRel.MobileServer.GenericReturnType FillLocalTables2(int serviceID, System.Data.DataTable tables, string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetDocumentList", ReplyAction="http://tempuri.org/IMobileService/GetDocumentListResponse")]
        meldaRel.MobileServer.GenericReturnType GetDocumentList(int serviceID, string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetDocumentListByParent", ReplyAction="http://tempuri.org/IMobileService/GetDocumentListByParentResponse")]
        meldaRel.MobileServer.GenericReturnType GetDocumentListByParent(int serviceID, string deviceID, int parentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetDocumentData", ReplyAction="http://tempuri.org/IMobileService/GetDocumentDataResponse")]
        meldaRel.MobileServer.GenericReturnType GetDocumentData(int docID, string deviceID, int serviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FinalizeLocalDatabase", ReplyAction="http://tempuri.org/IMobileService/FinalizeLocalDatabaseResponse")]
        meldaRel.MobileServer.GenericReturnType FinalizeLocalDatabase(string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/RegisterDevice", ReplyAction="http://tempuri.org/IMobileService/RegisterDeviceResponse")]
        meldaRel.MobileServer.GenericReturnType RegisterDevice(string deviceName, string deviceID, int serviceID, int createdBy, string lastOS, string lastVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetIDFromDevice", ReplyAction="http://tempuri.org/IMobileService/GetIDFromDeviceResponse")]
        int GetIDFromDevice(string deviceID, int serviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/LogFailure", ReplyAction="http://tempuri.org/IMobileService/LogFailureResponse")]
        void LogFailure(string code, string[] messages);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientDetails", ReplyAction="http://tempuri.org/IMobileService/GetPatientDetailsResponse")]
        meldaRel.MobileServer.GenericReturnType GetPatientDetails(int serviceID, string lname, string fname, System.DateTime dob, string ssn);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientDetails2", ReplyAction="http://tempuri.org/IMobileService/GetPatientDetails2Response")]
        meldaRel.MobileServer.GenericReturnType GetPatientDetails2(int serviceID, string lname, string fname, System.DateTime dob, string ssn, string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientInfo", ReplyAction="http://tempuri.org/IMobileService/GetPatientInfoResponse")]
        meldaRel.MobileServer.GenericReturnType GetPatientInfo(int serviceID, int ptid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientInfo2", ReplyAction="http://tempuri.org/IMobileService/GetPatientInfo2Response")]
        meldaRel.MobileServer.GenericReturnType GetPatientInfo2(int serviceID, int ptid, string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/IsSubscriber", ReplyAction="http://tempuri.org/IMobileService/IsSubscriberResponse")]
        int IsSubscriber(int ptid, string dtDisp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientDataSet", ReplyAction="http://tempuri.org/IMobileService/GetPatientDataSetResponse")]
        meldaRel.MobileServer.GenericReturnType GetPatientDataSet(int serviceID, int ptid, int userID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientDataSet2", ReplyAction="http://tempuri.org/IMobileService/GetPatientDataSet2Response")]
        meldaRel.MobileServer.GenericReturnType GetPatientDataSet2(int serviceID, int ptid, int userID, string deviceID, string DLLVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UploadChart", ReplyAction="http://tempuri.org/IMobileService/UploadChartResponse")]
        meldaRel.MobileServer.GenericReturnType UploadChart(string chartXML, string deviceID, string sourceVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UploadChartBySource", ReplyAction="http://tempuri.org/IMobileService/UploadChartBySourceResponse")]
        meldaRel.MobileServer.GenericReturnType UploadChartBySource(string chartXML, string deviceID, string source, string sourceVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FinalizeUpload", ReplyAction="http://tempuri.org/IMobileService/FinalizeUploadResponse")]
        string FinalizeUpload(int serviceID, int webPRID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FinalizeUpload64", ReplyAction="http://tempuri.org/IMobileService/FinalizeUpload64Response")]
        string FinalizeUpload64(int serviceID, ulong webPRID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/TimeTest", ReplyAction="http://tempuri.org/IMobileService/TimeTestResponse")]
        string TimeTest(string timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UploadChartImageBin", ReplyAction="http://tempuri.org/IMobileService/UploadChartImageBinResponse")]
        meldaRel.MobileServer.UploadChartImageBinResponse UploadChartImageBin(meldaRel.MobileServer.FileTransferRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UploadChartImageBin64", ReplyAction="http://tempuri.org/IMobileService/UploadChartImageBin64Response")]
        meldaRel.MobileServer.UploadChartImageBin64Response UploadChartImageBin64(meldaRel.MobileServer.FileTransferRequest64 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UpdateDeviceStatus", ReplyAction="http://tempuri.org/IMobileService/UpdateDeviceStatusResponse")]
        void UpdateDeviceStatus(string deviceID, int serviceID, string version, int userID, int numCharts, string OS);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/StartConfigurationUpdates", ReplyAction="http://tempuri.org/IMobileService/StartConfigurationUpdatesResponse")]
        meldaRel.MobileServer.GenericReturnType StartConfigurationUpdates(string deviceID, int serviceID, string nextScript, string timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/ContinueConfigurationUpdates", ReplyAction="http://tempuri.org/IMobileService/ContinueConfigurationUpdatesResponse")]
        meldaRel.MobileServer.GenericReturnType ContinueConfigurationUpdates(string deviceID, int serviceID, string timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/SubmitSupportTicket", ReplyAction="http://tempuri.org/IMobileService/SubmitSupportTicketResponse")]
        meldaRel.MobileServer.GenericReturnType SubmitSupportTicket(System.Data.DataTable dtSupportInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/SubmitSupportTicket2", ReplyAction="http://tempuri.org/IMobileService/SubmitSupportTicket2Response")]
        meldaRel.MobileServer.GenericReturnType SubmitSupportTicket2(System.Data.DataTable dtSupportInfo, string deviceName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetCensusTract", ReplyAction="http://tempuri.org/IMobileService/GetCensusTractResponse")]
        meldaRel.MobileServer.GenericReturnType GetCensusTract(string address1, string address2, string city, string state, string zip);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/SpeedTest", ReplyAction="http://tempuri.org/IMobileService/SpeedTestResponse")]
        double SpeedTest(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/AttachSupportDoc", ReplyAction="http://tempuri.org/IMobileService/AttachSupportDocResponse")]
        bool AttachSupportDoc(int ticket_id, byte[] newfile, string filename);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetMobileAutomaticUpdateConfig", ReplyAction="http://tempuri.org/IMobileService/GetMobileAutomaticUpdateConfigResponse")]
        string GetMobileAutomaticUpdateConfig(int serviceId, System.Version version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/ConfigurationUpdatesTablet", ReplyAction="http://tempuri.org/IMobileService/ConfigurationUpdatesTabletResponse")]
        meldaRel.MobileServer.GenericReturnType ConfigurationUpdatesTablet(string username, string password, string timestamp, int serviceID, string lastTable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/ConfigurationUserUpdatesTablet", ReplyAction="http://tempuri.org/IMobileService/ConfigurationUserUpdatesTabletResponse")]
        meldaRel.MobileServer.GenericReturnType ConfigurationUserUpdatesTablet(string username, string password, string timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UploadChartTabletTest", ReplyAction="http://tempuri.org/IMobileService/UploadChartTabletTestResponse")]
        string UploadChartTabletTest(string chartXML, string deviceID, string source, string sourceVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/SubmitTicketTablet", ReplyAction="http://tempuri.org/IMobileService/SubmitTicketTabletResponse")]
        string SubmitTicketTablet(string username, string password, string SupportRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/SubmitErrorTablet", ReplyAction="http://tempuri.org/IMobileService/SubmitErrorTabletResponse")]
        string SubmitErrorTablet(string username, string password, int serviceID, int userID, string XMLData, string errorMessage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetCAD_Summary", ReplyAction="http://tempuri.org/IMobileService/GetCAD_SummaryResponse")]
        meldaRel.MobileServer.GenericReturnType GetCAD_Summary(int ServiceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetCAD_Tablet", ReplyAction="http://tempuri.org/IMobileService/GetCAD_TabletResponse")]
        meldaRel.MobileServer.GenericReturnType GetCAD_Tablet(string username, string password, int ServiceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetCAD_TabletS", ReplyAction="http://tempuri.org/IMobileService/GetCAD_TabletSResponse")]
        string GetCAD_TabletS(string username, string password, int ServiceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetCAD_Mobile", ReplyAction="http://tempuri.org/IMobileService/GetCAD_MobileResponse")]
        meldaRel.MobileServer.GenericReturnType GetCAD_Mobile(string deviceID, int ServiceID);
    }
}
