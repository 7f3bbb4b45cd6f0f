/*
 * Tracks connectivity in two ways. An OS network-availability change raises NetworkStatusChanged
 * through the weak event with a Connected or Disconnected snapshot. Separately, polling loops ping
 * a host at a fixed interval and report every result, changed or not, on the UI thread, where the
 * matching flag is set and the event fired. StartConnectionMonitor starts only the internet loop
 * on a background thread, and the flags change only while a handler is attached.
 */
namespace telviRo.Framework.Services
{
    using System;
    using System.Net.NetworkInformation;
    using System.Threading;
    using telviRo.Framework.Services.Interfaces;

    internal class NetworkStatusService : INetworkStatusService
    {
        /// <summary>
        /// Stays false until a ping result arrives while InternetConnectionStatusEvent has a
        /// subscriber; see RaiseNetStatusChanged.
        /// </summary>
        private bool isNetAvailable = false;
        private bool isEvteZaConnectionAvailable = false;

        public event InternetConnectionStatusEventHandler InternetConnectionStatusEvent;
        public event EvteZaConnectionStatusEventHandler EvteZaConnectionStatusEvent;

        /// <summary>
        /// Holds the subscribers added and removed through the NetworkStatusChanged accessors
        /// below.
        /// </summary>
        private WeakEvent<EventArgs<NetworkStatus>> networkStatusChanged = new WeakEvent<EventArgs<NetworkStatus>>();

        public NetworkStatusService()
        {
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
        }

        public void StartConnectionMonitor(string netConnUrl, int netCheckInterval)
        {
            // A background thread, so the endless loop does not keep the process running at exit.
            new Thread(() => InternetConnectionMonitor(netConnUrl, netCheckInterval)) { IsBackground = true }.Start();
        }

        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            // Reports only whether the machine has a usable network connection, not whether a host
            // is reachable; the ping loops check reachability.
            NetworkStatus status = GetCurrentNetworkStatus;
            networkStatusChanged.Raise(this, new EventArgs<NetworkStatus>(status));
        }

        public NetworkStatus GetCurrentNetworkStatus
        {
            get
            {
                NetworkStatus status = NetworkStatus.Disconnected;
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    status = NetworkStatus.ConnectedToNetwork;
                }

                return status;
            }
        }

        public event EventHandler<EventArgs<NetworkStatus>> NetworkStatusChanged
        {
            add
            {
                networkStatusChanged.Add(value);
            }

            remove
            {
                networkStatusChanged.Remove(value);
            }
        }

        /// <summary>
        /// Never returns. Each pass sends one ping, reports Success as true and any other status or
        /// a PingException as false, then sleeps interval milliseconds. With interval 5000, a
        /// result arrives about every five seconds plus the ping time. Other exceptions propagate
        /// out of the loop.
        /// </summary>
        public void InternetConnectionMonitor(string netConnUrl, int interval)
        {
            while (true)
            {
                try
                {
                    using (Ping ping = new Ping())
                    {
                        PingReply reply = ping.Send(netConnUrl);
                        if (reply.Status == IPStatus.Success)
                        {
                            this.RaiseNetStatusChanged(true);
                        }
                        else
                        {
                            this.RaiseNetStatusChanged(false);
                        }
                    }                    
                }
                catch (PingException)
                {
                    this.RaiseNetStatusChanged(false);
                }
                Thread.Sleep(interval);
            }
        }

        /// <summary>
        /// Uses the same pattern as InternetConnectionMonitor for a second host, but runs on the
        /// caller's thread and never returns, so it blocks whatever thread calls it.
        /// </summary>
        public void EvteZaConnectionMonitor(string emsConnUrl, int interval)
        {
            while (true)
            {
                try
                {
                    using (Ping ping = new Ping())
                    {
                        PingReply reply = ping.Send(emsConnUrl);
                        if (reply.Status == IPStatus.Success)
                        {
                            this.RaiseEvteZaConnectionStatusChanged(true);
                        }
                        else
                        {
                            this.RaiseEvteZaConnectionStatusChanged(false);
                        }
                    }
                }
                catch (PingException)
                {
                    this.RaiseEvteZaConnectionStatusChanged(false);
                }
                Thread.Sleep(interval);
            }
        }

        private void RaiseNetStatusChanged(bool status)
        {
            // The flag is updated and the event raised only inside the UI-thread callback and only
            // when a handler exists. The sender passed is null.
            ExecuteAction.OnUIThread(() =>
            {
                if (InternetConnectionStatusEvent != null)
                {
                    this.isNetAvailable = status;
                    this.InternetConnectionStatusEvent(null, status);
                }
            }, true);
        }

        private void RaiseEvteZaConnectionStatusChanged(bool status)
        {
            ExecuteAction.OnUIThread(() =>
            {
                if (EvteZaConnectionStatusEvent != null)
                {
                    this.isEvteZaConnectionAvailable = status;
                    this.EvteZaConnectionStatusEvent(null, status);
                }
            }, true);
        }

        public bool IsNetConnectionAvailable
        {
            get { return this.isNetAvailable; }
        }

        public bool IsEvteZaConnectionAvailable
        {
            get { return this.isEvteZaConnectionAvailable; }
        }
    }
}
