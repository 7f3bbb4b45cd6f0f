using System;

namespace telviRo.Framework
{
    /// <summary>
    /// One message of a chart between the crew and the ER, as the ER message service gives it.
    /// </summary>
    public class MobileMessage
    {
        public int ID { get; set; }

        /// <summary>
        /// Who sent it, the crew or the ER.
        /// </summary>
        public string MESSAGE_TYPE { get; set; }

        public string MESSAGE { get; set; }

        public DateTimeOffset DT_SENT { get; set; }

        /// <summary>
        /// When the message was read; empty until then.
        /// </summary>
        public DateTimeOffset? DT_ACK { get; set; }

        /// <summary>
        /// The sent time as the message list shows it ("MM-dd-yyyy HH:mm:ss").
        /// </summary>
        public string DT_RECEIVED_Converted { get; set; }
    }
}
