using System;

namespace telviRo.Framework.Services.Interfaces
{
    /// <summary>
    /// This interface provides methods related to the network services.
    /// </summary>
    public interface INetworkStatusService
    {
        /// <summary>
        /// Gets the current state of the network.
        /// </summary>
        NetworkStatus GetCurrentNetworkStatus { get; }

        /// <summary>
        /// Indicates a change in the state of the network.
        /// </summary>
        event EventHandler<EventArgs<NetworkStatus>> NetworkStatusChanged;

        /// <summary>
        /// Event which will be raised for Internet connection status changed.
        /// </summary>
        event InternetConnectionStatusEventHandler InternetConnectionStatusEvent;

        /// <summary>
        /// Event which will be raised for EvteZa connection status changed.
        /// </summary>
        event EvteZaConnectionStatusEventHandler EvteZaConnectionStatusEvent;

        /// <summary>
        /// Indicates Internet connection is available or not.
        /// </summary>
        bool IsNetConnectionAvailable { get; }

        /// <summary>
        /// Indicates EvteZa connection is available or not.
        /// </summary>
        bool IsEvteZaConnectionAvailable { get; }

        /// <summary>
        /// Starts the EvteZa and Internet connection monitoring.
        /// </summary>
        /// <param name="netConnUrl">Net connection url.</param>
        /// <param name="netCheckInterval">Net check interval.</param>
        void StartConnectionMonitor(string netConnUrl, int netCheckInterval);
    }

    /// <summary>
    /// Specifies the network status state values.
    /// </summary>
    public enum NetworkStatus
    {
        /// <summary>
        /// EvteZa and Internet connections are available.
        /// </summary>
        ConnectedToNetwork,
        /// <summary>
        /// EvteZa connection is available but Internet connection is unavailable.
        /// </summary>
        ConnectedToEvteZa,
        /// <summary>
        /// EvteZa and Internet connections are both unavailable.
        /// </summary>
        Disconnected
    }
}
