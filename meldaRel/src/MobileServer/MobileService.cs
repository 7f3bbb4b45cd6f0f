namespace meldaRel.MobileServer {
    using System.Data;
    using System.Diagnostics;
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    
    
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

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IMobileService/GetPatientInfo2_S", ReplyAction = "http://tempuri.org/IMobileService/GetPatientInfo2_SResponse")]
        string GetPatientInfo2_S(int serviceID, int ptid, string deviceID);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IMobileService/GetCensusTract_S", ReplyAction = "http://tempuri.org/IMobileService/GetCensusTract_SResponse")]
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
        GenericReturnType FillLocalSchema(string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FillLocalSchemaByVersion", ReplyAction="http://tempuri.org/IMobileService/FillLocalSchemaByVersionResponse")]
        GenericReturnType FillLocalSchemaByVersion(string deviceID, string version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPopulateTables", ReplyAction="http://tempuri.org/IMobileService/GetPopulateTablesResponse")]
        GenericReturnType GetPopulateTables(int serviceID, string table);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FillLocalTables", ReplyAction="http://tempuri.org/IMobileService/FillLocalTablesResponse")]
        GenericReturnType FillLocalTables(int serviceID, System.Data.DataTable tables);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FillLocalTables2", ReplyAction="http://tempuri.org/IMobileService/FillLocalTables2Response")]
        GenericReturnType FillLocalTables2(int serviceID, System.Data.DataTable tables, string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetDocumentList", ReplyAction="http://tempuri.org/IMobileService/GetDocumentListResponse")]
        GenericReturnType GetDocumentList(int serviceID, string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetDocumentListByParent", ReplyAction="http://tempuri.org/IMobileService/GetDocumentListByParentResponse")]
        GenericReturnType GetDocumentListByParent(int serviceID, string deviceID, int parentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetDocumentData", ReplyAction="http://tempuri.org/IMobileService/GetDocumentDataResponse")]
        GenericReturnType GetDocumentData(int docID, string deviceID, int serviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FinalizeLocalDatabase", ReplyAction="http://tempuri.org/IMobileService/FinalizeLocalDatabaseResponse")]
        GenericReturnType FinalizeLocalDatabase(string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/RegisterDevice", ReplyAction="http://tempuri.org/IMobileService/RegisterDeviceResponse")]
        GenericReturnType RegisterDevice(string deviceName, string deviceID, int serviceID, int createdBy, string lastOS, string lastVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetIDFromDevice", ReplyAction="http://tempuri.org/IMobileService/GetIDFromDeviceResponse")]
        int GetIDFromDevice(string deviceID, int serviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/LogFailure", ReplyAction="http://tempuri.org/IMobileService/LogFailureResponse")]
        void LogFailure(string code, string[] messages);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientDetails", ReplyAction="http://tempuri.org/IMobileService/GetPatientDetailsResponse")]
        GenericReturnType GetPatientDetails(int serviceID, string lname, string fname, System.DateTime dob, string ssn);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientDetails2", ReplyAction="http://tempuri.org/IMobileService/GetPatientDetails2Response")]
        GenericReturnType GetPatientDetails2(int serviceID, string lname, string fname, System.DateTime dob, string ssn, string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientInfo", ReplyAction="http://tempuri.org/IMobileService/GetPatientInfoResponse")]
        GenericReturnType GetPatientInfo(int serviceID, int ptid);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IMobileService/GetPatientInfo2", ReplyAction = "http://tempuri.org/IMobileService/GetPatientInfo2Response")]
        GenericReturnType GetPatientInfo2(int serviceID, int ptid, string deviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/IsSubscriber", ReplyAction="http://tempuri.org/IMobileService/IsSubscriberResponse")]
        int IsSubscriber(int ptid, string dtDisp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientDataSet", ReplyAction="http://tempuri.org/IMobileService/GetPatientDataSetResponse")]
        GenericReturnType GetPatientDataSet(int serviceID, int ptid, int userID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetPatientDataSet2", ReplyAction="http://tempuri.org/IMobileService/GetPatientDataSet2Response")]
        GenericReturnType GetPatientDataSet2(int serviceID, int ptid, int userID, string deviceID, string DLLVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UploadChart", ReplyAction="http://tempuri.org/IMobileService/UploadChartResponse")]
        GenericReturnType UploadChart(string chartXML, string deviceID, string sourceVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UploadChartBySource", ReplyAction="http://tempuri.org/IMobileService/UploadChartBySourceResponse")]
        GenericReturnType UploadChartBySource(string chartXML, string deviceID, string source, string sourceVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FinalizeUpload", ReplyAction="http://tempuri.org/IMobileService/FinalizeUploadResponse")]
        string FinalizeUpload(int serviceID, int webPRID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/FinalizeUpload64", ReplyAction="http://tempuri.org/IMobileService/FinalizeUpload64Response")]
        string FinalizeUpload64(int serviceID, ulong webPRID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/TimeTest", ReplyAction="http://tempuri.org/IMobileService/TimeTestResponse")]
        string TimeTest(string timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UploadChartImageBin", ReplyAction="http://tempuri.org/IMobileService/UploadChartImageBinResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UploadChartImageBinResponse UploadChartImageBin(FileTransferRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UploadChartImageBin64", ReplyAction="http://tempuri.org/IMobileService/UploadChartImageBin64Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UploadChartImageBin64Response UploadChartImageBin64(FileTransferRequest64 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UpdateDeviceStatus", ReplyAction="http://tempuri.org/IMobileService/UpdateDeviceStatusResponse")]
        void UpdateDeviceStatus(string deviceID, int serviceID, string version, int userID, int numCharts, string OS);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/StartConfigurationUpdates", ReplyAction="http://tempuri.org/IMobileService/StartConfigurationUpdatesResponse")]
        GenericReturnType StartConfigurationUpdates(string deviceID, int serviceID, string nextScript, string timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/ContinueConfigurationUpdates", ReplyAction="http://tempuri.org/IMobileService/ContinueConfigurationUpdatesResponse")]
        GenericReturnType ContinueConfigurationUpdates(string deviceID, int serviceID, string timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/SubmitSupportTicket", ReplyAction="http://tempuri.org/IMobileService/SubmitSupportTicketResponse")]
        GenericReturnType SubmitSupportTicket(System.Data.DataTable dtSupportInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/SubmitSupportTicket2", ReplyAction="http://tempuri.org/IMobileService/SubmitSupportTicket2Response")]
        GenericReturnType SubmitSupportTicket2(System.Data.DataTable dtSupportInfo, string deviceName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetCensusTract", ReplyAction="http://tempuri.org/IMobileService/GetCensusTractResponse")]
        GenericReturnType GetCensusTract(string address1, string address2, string city, string state, string zip);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/SpeedTest", ReplyAction="http://tempuri.org/IMobileService/SpeedTestResponse")]
        double SpeedTest(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/AttachSupportDoc", ReplyAction="http://tempuri.org/IMobileService/AttachSupportDocResponse")]
        bool AttachSupportDoc(int ticket_id, byte[] newfile, string filename);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetMobileAutomaticUpdateConfig", ReplyAction="http://tempuri.org/IMobileService/GetMobileAutomaticUpdateConfigResponse")]
        string GetMobileAutomaticUpdateConfig(int serviceId, System.Version version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/ConfigurationUpdatesTablet", ReplyAction="http://tempuri.org/IMobileService/ConfigurationUpdatesTabletResponse")]
        GenericReturnType ConfigurationUpdatesTablet(string username, string password, string timestamp, int serviceID, string lastTable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/ConfigurationUserUpdatesTablet", ReplyAction="http://tempuri.org/IMobileService/ConfigurationUserUpdatesTabletResponse")]
        GenericReturnType ConfigurationUserUpdatesTablet(string username, string password, string timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/UploadChartTabletTest", ReplyAction="http://tempuri.org/IMobileService/UploadChartTabletTestResponse")]
        string UploadChartTabletTest(string chartXML, string deviceID, string source, string sourceVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/SubmitTicketTablet", ReplyAction="http://tempuri.org/IMobileService/SubmitTicketTabletResponse")]
        string SubmitTicketTablet(string username, string password, string SupportRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/SubmitErrorTablet", ReplyAction="http://tempuri.org/IMobileService/SubmitErrorTabletResponse")]
        string SubmitErrorTablet(string username, string password, int serviceID, int userID, string XMLData, string errorMessage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetCAD_Summary", ReplyAction="http://tempuri.org/IMobileService/GetCAD_SummaryResponse")]
        GenericReturnType GetCAD_Summary(int ServiceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetCAD_Tablet", ReplyAction="http://tempuri.org/IMobileService/GetCAD_TabletResponse")]
        GenericReturnType GetCAD_Tablet(string username, string password, int ServiceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetCAD_TabletS", ReplyAction="http://tempuri.org/IMobileService/GetCAD_TabletSResponse")]
        string GetCAD_TabletS(string username, string password, int ServiceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMobileService/GetCAD_Mobile", ReplyAction="http://tempuri.org/IMobileService/GetCAD_MobileResponse")]
        GenericReturnType GetCAD_Mobile(string deviceID, int ServiceID);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FileTransferRequest64", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    internal class FileTransferRequest64 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string UTCOffSet64;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string deviceID64;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string imageColumnName64;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public ulong newPRID64;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public ulong origPRID64;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public System.Data.DataTable tableData64;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public byte[] Data64;
        
        public FileTransferRequest64() {
        }
        
        public FileTransferRequest64(string UTCOffSet64, string deviceID64, string imageColumnName64, ulong newPRID64, ulong origPRID64, System.Data.DataTable tableData64, byte[] Data64) {
            this.UTCOffSet64 = UTCOffSet64;
            this.deviceID64 = deviceID64;
            this.imageColumnName64 = imageColumnName64;
            this.newPRID64 = newPRID64;
            this.origPRID64 = origPRID64;
            this.tableData64 = tableData64;
            this.Data64 = Data64;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal class UploadChartImageBin64Response {
        
        public UploadChartImageBin64Response() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal interface IMobileServiceChannel : meldaRel.MobileServer.IMobileService, System.ServiceModel.IClientChannel {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class MobileServiceClient : System.ServiceModel.ClientBase<meldaRel.MobileServer.IMobileService>, meldaRel.MobileServer.IMobileService {
        
        public MobileServiceClient() {
        }
        
        public MobileServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MobileServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MobileServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MobileServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetServiceList_S(int userID, int source) {
            return base.Channel.GetServiceList_S(userID, source);
        }

        public int GetUserID_S(string username, string password) {
            return base.Channel.GetUserID_S(username, password);
        }
        
        public string GetServiceListAll_S(string username, string password, string timeStamp) {
            return base.Channel.GetServiceListAll_S(username, password, timeStamp);
        }
        
        public string GetUserListAll_S(string username, string password, string timeStamp) {
            return base.Channel.GetUserListAll_S(username, password, timeStamp);
        }
        
        public string ConfigurationUpdatesTablet_S(string username, string password, string timestamp, int serviceID, string lastTable) {
            return base.Channel.ConfigurationUpdatesTablet_S(username, password, timestamp, serviceID, lastTable);
        }
        
        public string ConfigurationUserUpdatesTablet_S(string username, string password, string timestamp) {
            return base.Channel.ConfigurationUserUpdatesTablet_S(username, password, timestamp);
        }
        
        public string GetPatientDetails2_S(int serviceID, string lname, string fname, System.DateTime dob, string ssn, string deviceID) {
            return base.Channel.GetPatientDetails2_S(serviceID, lname, fname, dob, ssn, deviceID);
        }
        
        public string GetPatientDataSet2_S(int serviceID, int ptid, int userID, string deviceID, string DLLversion) {
            return base.Channel.GetPatientDataSet2_S(serviceID, ptid, userID, deviceID, DLLversion);
        }

        public string GetPatientInfo2_S(int serviceID, int ptid, string deviceID) {
            return base.Channel.GetPatientInfo2_S(serviceID, ptid, deviceID);
        }
        
        public string GetCensusTract_S(string address1, string address2, string city, string state, string zip) {
            return base.Channel.GetCensusTract_S(address1, address2, city, state, zip);
        }
        
        public string GetDatabaseDate() {
            return base.Channel.GetDatabaseDate();
        }
        
        public int GetUserID(string username, byte[] password) {
            return base.Channel.GetUserID(username, password);
        }

        public string EncryptPassword(string password) {
            return base.Channel.EncryptPassword(password);
        }
        
        public System.Xml.Linq.XElement GetServiceListAll(string username, string password, string timeStamp) {
            return base.Channel.GetServiceListAll(username, password, timeStamp);
        }
        
        public System.Xml.Linq.XElement GetUserListAll(string username, string password, string timeStamp) {
            return base.Channel.GetUserListAll(username, password, timeStamp);
        }
        
        public System.Data.DataTable GetServiceList(int userID, int source) {
            return base.Channel.GetServiceList(userID, source);
        }
        
        public string[] GetServiceNames(string serviceIDs) {
            return base.Channel.GetServiceNames(serviceIDs);
        }
        
        public GenericReturnType FillLocalSchema(string deviceID) {
            return base.Channel.FillLocalSchema(deviceID);
        }
        
        public GenericReturnType FillLocalSchemaByVersion(string deviceID, string version) {
            return base.Channel.FillLocalSchemaByVersion(deviceID, version);
        }
        
        public GenericReturnType GetPopulateTables(int serviceID, string table) {
            return base.Channel.GetPopulateTables(serviceID, table);
        }
        
        public GenericReturnType FillLocalTables(int serviceID, System.Data.DataTable tables) {
            return base.Channel.FillLocalTables(serviceID, tables);
        }
        
        public GenericReturnType FillLocalTables2(int serviceID, System.Data.DataTable tables, string deviceID) {
            return base.Channel.FillLocalTables2(serviceID, tables, deviceID);
        }
        
        public GenericReturnType GetDocumentList(int serviceID, string deviceID) {
            return base.Channel.GetDocumentList(serviceID, deviceID);
        }
        
        public GenericReturnType GetDocumentListByParent(int serviceID, string deviceID, int parentID) {
            return base.Channel.GetDocumentListByParent(serviceID, deviceID, parentID);
        }
        
        public GenericReturnType GetDocumentData(int docID, string deviceID, int serviceID) {
            return base.Channel.GetDocumentData(docID, deviceID, serviceID);
        }
        
        public GenericReturnType FinalizeLocalDatabase(string deviceID) {
            return base.Channel.FinalizeLocalDatabase(deviceID);
        }
        
        public GenericReturnType RegisterDevice(string deviceName, string deviceID, int serviceID, int createdBy, string lastOS, string lastVersion) {
            return base.Channel.RegisterDevice(deviceName, deviceID, serviceID, createdBy, lastOS, lastVersion);
        }
        
        public int GetIDFromDevice(string deviceID, int serviceID) {
            return base.Channel.GetIDFromDevice(deviceID, serviceID);
        }
        
        public void LogFailure(string code, string[] messages) {
            base.Channel.LogFailure(code, messages);
        }
        
        public GenericReturnType GetPatientDetails(int serviceID, string lname, string fname, System.DateTime dob, string ssn) {
            return base.Channel.GetPatientDetails(serviceID, lname, fname, dob, ssn);
        }

        public GenericReturnType GetPatientDetails2(int serviceID, string lname, string fname, System.DateTime dob, string ssn, string deviceID) {
            return base.Channel.GetPatientDetails2(serviceID, lname, fname, dob, ssn, deviceID);
        }
        
        public GenericReturnType GetPatientInfo(int serviceID, int ptid) {
            return base.Channel.GetPatientInfo(serviceID, ptid);
        }

        public GenericReturnType GetPatientInfo2(int serviceID, int ptid, string deviceID) {
            return base.Channel.GetPatientInfo2(serviceID, ptid, deviceID);
        }
        
        public int IsSubscriber(int ptid, string dtDisp) {
            return base.Channel.IsSubscriber(ptid, dtDisp);
        }
        
        public GenericReturnType GetPatientDataSet(int serviceID, int ptid, int userID) {
            return base.Channel.GetPatientDataSet(serviceID, ptid, userID);
        }
        
        public GenericReturnType GetPatientDataSet2(int serviceID, int ptid, int userID, string deviceID, string DLLVersion) {
            return base.Channel.GetPatientDataSet2(serviceID, ptid, userID, deviceID, DLLVersion);
        }
        
        public GenericReturnType UploadChart(string chartXML, string deviceID, string sourceVersion) {
            return base.Channel.UploadChart(chartXML, deviceID, sourceVersion);
        }
        
        public GenericReturnType UploadChartBySource(string chartXML, string deviceID, string source, string sourceVersion) {
            return base.Channel.UploadChartBySource(chartXML, deviceID, source, sourceVersion);
        }
        
        public string FinalizeUpload(int serviceID, int webPRID) {
            return base.Channel.FinalizeUpload(serviceID, webPRID);
        }
        
        public string FinalizeUpload64(int serviceID, ulong webPRID) {
            return base.Channel.FinalizeUpload64(serviceID, webPRID);
        }
        
        public string TimeTest(string timestamp) {
            return base.Channel.TimeTest(timestamp);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        meldaRel.MobileServer.UploadChartImageBinResponse meldaRel.MobileServer.IMobileService.UploadChartImageBin(meldaRel.MobileServer.FileTransferRequest request) {
            return base.Channel.UploadChartImageBin(request);
        }
        
        public void UploadChartImageBin(string UTCOffSet, string deviceID, string imageColumnName, int newPRID, int origPRID, System.Data.DataTable tableData, byte[] Data) {
            meldaRel.MobileServer.FileTransferRequest inValue = new meldaRel.MobileServer.FileTransferRequest();
            inValue.UTCOffSet = UTCOffSet;
            inValue.deviceID = deviceID;
            inValue.imageColumnName = imageColumnName;
            inValue.newPRID = newPRID;
            inValue.origPRID = origPRID;
            inValue.tableData = tableData;
            inValue.Data = Data;
            meldaRel.MobileServer.UploadChartImageBinResponse retVal = ((meldaRel.MobileServer.IMobileService)(this)).UploadChartImageBin(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        meldaRel.MobileServer.UploadChartImageBin64Response meldaRel.MobileServer.IMobileService.UploadChartImageBin64(meldaRel.MobileServer.FileTransferRequest64 request) {
            return base.Channel.UploadChartImageBin64(request);
        }
        
        public void UploadChartImageBin64(string UTCOffSet64, string deviceID64, string imageColumnName64, ulong newPRID64, ulong origPRID64, System.Data.DataTable tableData64, byte[] Data64) {
            meldaRel.MobileServer.FileTransferRequest64 inValue = new meldaRel.MobileServer.FileTransferRequest64();
            inValue.UTCOffSet64 = UTCOffSet64;
            inValue.deviceID64 = deviceID64;
            inValue.imageColumnName64 = imageColumnName64;
            inValue.newPRID64 = newPRID64;
            inValue.origPRID64 = origPRID64;
            inValue.tableData64 = tableData64;
            inValue.Data64 = Data64;
            meldaRel.MobileServer.UploadChartImageBin64Response retVal = ((meldaRel.MobileServer.IMobileService)(this)).UploadChartImageBin64(inValue);
        }
        
        public void UpdateDeviceStatus(string deviceID, int serviceID, string version, int userID, int numCharts, string OS) {
            base.Channel.UpdateDeviceStatus(deviceID, serviceID, version, userID, numCharts, OS);
        }
        
        public GenericReturnType StartConfigurationUpdates(string deviceID, int serviceID, string nextScript, string timestamp) {
            return base.Channel.StartConfigurationUpdates(deviceID, serviceID, nextScript, timestamp);
        }
        
        public GenericReturnType ContinueConfigurationUpdates(string deviceID, int serviceID, string timestamp) {
            return base.Channel.ContinueConfigurationUpdates(deviceID, serviceID, timestamp);
        }
        
        public GenericReturnType SubmitSupportTicket(System.Data.DataTable dtSupportInfo) {
            return base.Channel.SubmitSupportTicket(dtSupportInfo);
        }
        
        public GenericReturnType SubmitSupportTicket2(System.Data.DataTable dtSupportInfo, string deviceName) {
            return base.Channel.SubmitSupportTicket2(dtSupportInfo, deviceName);
        }
        
        public GenericReturnType GetCensusTract(string address1, string address2, string city, string state, string zip) {
            return base.Channel.GetCensusTract(address1, address2, city, state, zip);
        }
        
        public double SpeedTest(string xml) {
            return base.Channel.SpeedTest(xml);
        }
        
        public bool AttachSupportDoc(int ticket_id, byte[] newfile, string filename) {
            return base.Channel.AttachSupportDoc(ticket_id, newfile, filename);
        }
        
        public string GetMobileAutomaticUpdateConfig(int serviceId, System.Version version) {
            return base.Channel.GetMobileAutomaticUpdateConfig(serviceId, version);
        }
        
        public GenericReturnType ConfigurationUpdatesTablet(string username, string password, string timestamp, int serviceID, string lastTable) {
            return base.Channel.ConfigurationUpdatesTablet(username, password, timestamp, serviceID, lastTable);
        }
        
        public GenericReturnType ConfigurationUserUpdatesTablet(string username, string password, string timestamp) {
            return base.Channel.ConfigurationUserUpdatesTablet(username, password, timestamp);
        }

        public string UploadChartTabletTest(string chartXML, string deviceID, string source, string sourceVersion) {
            return base.Channel.UploadChartTabletTest(chartXML, deviceID, source, sourceVersion);
        }

        public string SubmitTicketTablet(string username, string password, string SupportRequest) {
            return base.Channel.SubmitTicketTablet(username, password, SupportRequest);
        }

        public string SubmitErrorTablet(string username, string password, int serviceID, int userID, string XMLData, string errorMessage) {
            return base.Channel.SubmitErrorTablet(username, password, serviceID, userID, XMLData, errorMessage);
        }

        public GenericReturnType GetCAD_Summary(int ServiceID) {
            return base.Channel.GetCAD_Summary(ServiceID);
        }
        
        public GenericReturnType GetCAD_Tablet(string username, string password, int ServiceID) {
            return base.Channel.GetCAD_Tablet(username, password, ServiceID);
        }
        
        public string GetCAD_TabletS(string username, string password, int ServiceID) {
            return base.Channel.GetCAD_TabletS(username, password, ServiceID);
        }
        
        public GenericReturnType GetCAD_Mobile(string deviceID, int ServiceID) {
            return base.Channel.GetCAD_Mobile(deviceID, ServiceID);
        }
    }
}
