// Stand-in for the mobile server: the message that carries one chart image (MTOM endpoint).
using System.Data;
using System.ServiceModel;

namespace MobileServerStandIn
{
    /// <summary>
    /// One image of an uploaded chart: the row it belongs to in the headers, the bytes in the body.
    /// </summary>
    [MessageContract(WrapperName = "FileTransferRequest64", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class FileTransferRequest64
    {
        [MessageHeader(Namespace = "http://tempuri.org/")]
        public string UTCOffSet64;

        [MessageHeader(Namespace = "http://tempuri.org/")]
        public string deviceID64;

        [MessageHeader(Namespace = "http://tempuri.org/")]
        public string imageColumnName64;

        [MessageHeader(Namespace = "http://tempuri.org/")]
        public ulong newPRID64;

        [MessageHeader(Namespace = "http://tempuri.org/")]
        public ulong origPRID64;

        [MessageHeader(Namespace = "http://tempuri.org/")]
        public DataTable tableData64;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public byte[] Data64;
    }
}
