namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A message of the ER chat of a chart, as the chat list shows it.
    /// </summary>
    public class ERMobileChatModel
    {
        /// <summary>
        /// Gets or sets the chart of the message.
        /// </summary>
        public string PRID { get; set; }

        /// <summary>
        /// Gets or sets the message id.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the message type (sent or received).
        /// </summary>
        public string MessageType { get; set; }

        /// <summary>
        /// Gets or sets the time the message was sent, as MM-dd-yyyy HH:mm:ss.
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the first 20 characters of the message.
        /// </summary>
        public string MessagePreview { get; set; }

        /// <summary>
        /// Gets or sets the time the message was acknowledged.
        /// </summary>
        public string AckDate { get; set; }
    }
}
