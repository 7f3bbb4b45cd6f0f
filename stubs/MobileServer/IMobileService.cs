// Stand-in for the mobile server: the part of its service contract that meldaRel's Communications
// calls, with the actions and parameter names the client sends. (Not in a namespace MobileServer:
// the client's configuration names its own contract MobileServer.IMobileService, and Mono's WCF looks
// that name up in every loaded assembly.)
using System;
using System.Data;
using System.ServiceModel;

namespace MobileServerStandIn
{
    /// <summary>
    /// The mobile server's operations that the client calls.
    /// </summary>
    [ServiceContract(Name = "IMobileService", Namespace = "http://tempuri.org/")]
    public interface IMobileService
    {
        [OperationContract(Action = "http://tempuri.org/IMobileService/GetDatabaseDate", ReplyAction = "http://tempuri.org/IMobileService/GetDatabaseDateResponse")]
        string GetDatabaseDate();

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetUserID", ReplyAction = "http://tempuri.org/IMobileService/GetUserIDResponse")]
        int GetUserID(string username, byte[] password);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetServiceList", ReplyAction = "http://tempuri.org/IMobileService/GetServiceListResponse")]
        DataTable GetServiceList(int userID, int source);

        [OperationContract(Action = "http://tempuri.org/IMobileService/FillLocalSchemaByVersion", ReplyAction = "http://tempuri.org/IMobileService/FillLocalSchemaByVersionResponse")]
        GenericReturnType FillLocalSchemaByVersion(string deviceID, string version);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetPopulateTables", ReplyAction = "http://tempuri.org/IMobileService/GetPopulateTablesResponse")]
        GenericReturnType GetPopulateTables(int serviceID, string table);

        [OperationContract(Action = "http://tempuri.org/IMobileService/FillLocalTables2", ReplyAction = "http://tempuri.org/IMobileService/FillLocalTables2Response")]
        GenericReturnType FillLocalTables2(int serviceID, DataTable tables, string deviceID);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetDocumentList", ReplyAction = "http://tempuri.org/IMobileService/GetDocumentListResponse")]
        GenericReturnType GetDocumentList(int serviceID, string deviceID);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetDocumentListByParent", ReplyAction = "http://tempuri.org/IMobileService/GetDocumentListByParentResponse")]
        GenericReturnType GetDocumentListByParent(int serviceID, string deviceID, int parentID);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetDocumentData", ReplyAction = "http://tempuri.org/IMobileService/GetDocumentDataResponse")]
        GenericReturnType GetDocumentData(int docID, string deviceID, int serviceID);

        [OperationContract(Action = "http://tempuri.org/IMobileService/FinalizeLocalDatabase", ReplyAction = "http://tempuri.org/IMobileService/FinalizeLocalDatabaseResponse")]
        GenericReturnType FinalizeLocalDatabase(string deviceID);

        [OperationContract(Action = "http://tempuri.org/IMobileService/RegisterDevice", ReplyAction = "http://tempuri.org/IMobileService/RegisterDeviceResponse")]
        GenericReturnType RegisterDevice(string deviceName, string deviceID, int serviceID, int createdBy, string lastOS, string lastVersion);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetIDFromDevice", ReplyAction = "http://tempuri.org/IMobileService/GetIDFromDeviceResponse")]
        int GetIDFromDevice(string deviceID, int serviceID);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetPatientDetails2", ReplyAction = "http://tempuri.org/IMobileService/GetPatientDetails2Response")]
        GenericReturnType GetPatientDetails2(int serviceID, string lname, string fname, DateTime dob, string ssn, string deviceID);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetPatientInfo2", ReplyAction = "http://tempuri.org/IMobileService/GetPatientInfo2Response")]
        GenericReturnType GetPatientInfo2(int serviceID, int ptid, string deviceID);

        [OperationContract(Action = "http://tempuri.org/IMobileService/IsSubscriber", ReplyAction = "http://tempuri.org/IMobileService/IsSubscriberResponse")]
        int IsSubscriber(int ptid, string dtDisp);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetPatientDataSet2", ReplyAction = "http://tempuri.org/IMobileService/GetPatientDataSet2Response")]
        GenericReturnType GetPatientDataSet2(int serviceID, int ptid, int userID, string deviceID, string DLLVersion);

        [OperationContract(Action = "http://tempuri.org/IMobileService/UploadChart", ReplyAction = "http://tempuri.org/IMobileService/UploadChartResponse")]
        GenericReturnType UploadChart(string chartXML, string deviceID, string sourceVersion);

        [OperationContract(Action = "http://tempuri.org/IMobileService/FinalizeUpload64", ReplyAction = "http://tempuri.org/IMobileService/FinalizeUpload64Response")]
        string FinalizeUpload64(int serviceID, ulong webPRID);

        // The client serializes this message with XmlSerializer; the data contract serializer reads
        // the same XML here, and Mono's service side fills no XmlSerializer message headers.
        [OperationContract(Action = "http://tempuri.org/IMobileService/UploadChartImageBin64", ReplyAction = "http://tempuri.org/IMobileService/UploadChartImageBin64Response")]
        UploadChartImageBin64Response UploadChartImageBin64(FileTransferRequest64 request);

        [OperationContract(Action = "http://tempuri.org/IMobileService/UpdateDeviceStatus", ReplyAction = "http://tempuri.org/IMobileService/UpdateDeviceStatusResponse")]
        void UpdateDeviceStatus(string deviceID, int serviceID, string version, int userID, int numCharts, string OS);

        [OperationContract(Action = "http://tempuri.org/IMobileService/StartConfigurationUpdates", ReplyAction = "http://tempuri.org/IMobileService/StartConfigurationUpdatesResponse")]
        GenericReturnType StartConfigurationUpdates(string deviceID, int serviceID, string nextScript, string timestamp);

        [OperationContract(Action = "http://tempuri.org/IMobileService/ContinueConfigurationUpdates", ReplyAction = "http://tempuri.org/IMobileService/ContinueConfigurationUpdatesResponse")]
        GenericReturnType ContinueConfigurationUpdates(string deviceID, int serviceID, string timestamp);

        [OperationContract(Action = "http://tempuri.org/IMobileService/SubmitSupportTicket2", ReplyAction = "http://tempuri.org/IMobileService/SubmitSupportTicket2Response")]
        GenericReturnType SubmitSupportTicket2(DataTable dtSupportInfo, string deviceName);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetCensusTract", ReplyAction = "http://tempuri.org/IMobileService/GetCensusTractResponse")]
        GenericReturnType GetCensusTract(string address1, string address2, string city, string state, string zip);

        [OperationContract(Action = "http://tempuri.org/IMobileService/SpeedTest", ReplyAction = "http://tempuri.org/IMobileService/SpeedTestResponse")]
        double SpeedTest(string xml);

        [OperationContract(Action = "http://tempuri.org/IMobileService/AttachSupportDoc", ReplyAction = "http://tempuri.org/IMobileService/AttachSupportDocResponse")]
        bool AttachSupportDoc(int ticket_id, byte[] newfile, string filename);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetMobileAutomaticUpdateConfig", ReplyAction = "http://tempuri.org/IMobileService/GetMobileAutomaticUpdateConfigResponse")]
        string GetMobileAutomaticUpdateConfig(int serviceId, Version version);

        [OperationContract(Action = "http://tempuri.org/IMobileService/GetCAD_Mobile", ReplyAction = "http://tempuri.org/IMobileService/GetCAD_MobileResponse")]
        GenericReturnType GetCAD_Mobile(string deviceID, int ServiceID);
    }
}
