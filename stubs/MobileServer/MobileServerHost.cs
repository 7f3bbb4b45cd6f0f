// Stand-in for the mobile server: hosts the service on the two bindings the client's endpoints name,
// basicHttpBinding with text encoding (XMLBasedMobileComm) at the address, and MTOM over HTTP
// (MTOMBasedMobileComm) at the address + "/mtom": a custom binding of MtomEncoder and the HTTP
// transport, since Mono's basicHttpBinding cannot read MTOM (see MtomEncoder).
using System;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;

namespace MobileServerStandIn
{
    /// <summary>
    /// The mobile server stand-in, listening.
    /// </summary>
    public class MobileServerHost : IDisposable
    {
        private readonly ServiceHost host;

        /// <summary>
        /// Starts serving the tables held at the address.
        /// </summary>
        /// <param name="address">The service address, e.g. http://127.0.0.1:8080/MobileService.svc.</param>
        /// <param name="held">The tables the server serves.</param>
        public MobileServerHost(string address, DataSet held)
        {
            this.Service = new MobileService(held);
            this.host = new ServiceHost(this.Service, new Uri(address));
            // The MTOM endpoint goes first: Mono hands a request to the first endpoint whose address
            // starts its path.
            HttpTransportBindingElement transport = new HttpTransportBindingElement();
            transport.MaxReceivedMessageSize = int.MaxValue;
            transport.MaxBufferSize = int.MaxValue;
            this.host.AddServiceEndpoint(typeof(IMobileService), new CustomBinding(new MtomEncodingBindingElement(), transport), "mtom");
            this.host.AddServiceEndpoint(typeof(IMobileService), CreateBinding(), string.Empty);
            // Opened on a thread of its own: Mono's ServiceHost.Open leaves a transaction scope
            // current on the thread that opens it, which database connections would then join.
            Exception failure = null;
            Thread opening = new Thread(() =>
            {
                try
                {
                    this.host.Open();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            opening.Start();
            opening.Join();
            if (failure != null)
                throw failure;
        }

        /// <summary>
        /// Gets the service, with what it holds and what it received.
        /// </summary>
        public MobileService Service { get; private set; }

        public void Dispose()
        {
            try
            {
                this.host.Close();
            }
            catch (CommunicationException)
            {
                this.host.Abort();
            }
        }

        private static BasicHttpBinding CreateBinding()
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxDepth = 64;
            return binding;
        }
    }
}
