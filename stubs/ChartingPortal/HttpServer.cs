// The HttpListener loop the stand-ins of this program share: each request is handed to Handle on a
// task of its own and answered 400 when Handle throws.
using System;
using System.Net;
using System.Threading.Tasks;

namespace ChartingPortal
{
    /// <summary>
    /// A server on HttpListener that answers each request with Handle.
    /// </summary>
    public abstract class HttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpServer"/> class.
        /// </summary>
        /// <param name="url">The address to listen on.</param>
        protected HttpServer(string url)
        {
            this.listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
        }

        /// <summary>
        /// Starts listening.
        /// </summary>
        public void Start()
        {
            this.listener.Start();
            this.listener.BeginGetContext(this.OnContext, null);
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Dispose()
        {
            this.listener.Close();
        }

        /// <summary>
        /// Answers one request.
        /// </summary>
        protected abstract void Handle(HttpListenerContext context);

        private void OnContext(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = this.listener.EndGetContext(result);
                this.listener.BeginGetContext(this.OnContext, null);
            }
            catch (Exception)
            {
                // The listener was closed.
                return;
            }

            Task.Run(() =>
            {
                try
                {
                    this.Handle(context);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 400;
                }
                finally
                {
                    context.Response.Close();
                }
            });
        }
    }
}
