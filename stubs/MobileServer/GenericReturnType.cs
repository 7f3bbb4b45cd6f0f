// Stand-in for the mobile server: the reply most of its operations give (status, message, data).
using System.Runtime.Serialization;

namespace MobileServerStandIn
{
    /// <summary>
    /// A reply: StatusCode 0 for success, StatusMessage why not, ReturnData the data (mostly XML).
    /// </summary>
    [DataContract(Name = "GenericReturnType", Namespace = "http://schemas.datacontract.org/2004/07/meldaRelServer")]
    public class GenericReturnType
    {
        [DataMember]
        public string ReturnData { get; set; }

        [DataMember]
        public int StatusCode { get; set; }

        [DataMember]
        public string StatusMessage { get; set; }
    }
}
