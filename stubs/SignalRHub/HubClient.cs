// Stand-in for the SignalR hub of the local Windows service: one connected client and the hub
// messages waiting for it.
using System.Collections.Concurrent;
using System.Threading;

namespace SignalRHub
{
    /// <summary>
    /// A client connected to the hub.
    /// </summary>
    internal class HubClient
    {
        private int cursor;

        /// <summary>
        /// Initializes a new instance of the <see cref="HubClient"/> class.
        /// </summary>
        public HubClient(string id, string hubName)
        {
            this.Id = id;
            this.HubName = hubName;
            this.Messages = new BlockingCollection<string>();
            this.Closed = new CancellationTokenSource();
        }

        /// <summary>
        /// Gets the connection id (also its token).
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the hub the client asked for, as it wrote it.
        /// </summary>
        public string HubName { get; private set; }

        /// <summary>
        /// Gets the hub invocations (JSON) waiting to be sent.
        /// </summary>
        public BlockingCollection<string> Messages { get; private set; }

        /// <summary>
        /// Gets the token that is cancelled when the client aborts.
        /// </summary>
        public CancellationTokenSource Closed { get; private set; }

        /// <summary>
        /// Gets the next message id.
        /// </summary>
        public string NextCursor()
        {
            return "d-" + Interlocked.Increment(ref this.cursor);
        }
    }
}
