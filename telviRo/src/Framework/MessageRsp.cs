using System.Collections.Generic;

namespace telviRo.Framework
{
    /// <summary>
    /// The answer of the ER message service with the messages of a chart.
    /// </summary>
    public class MessageRsp
    {
        public List<MobileMessage> value { get; set; }
    }
}
