// Stand-in for the charting portal's sign-in services, on HttpListener:
//   POST API/1.0/Security.asmx   the token service: getLoginUsernameToken(ApiName, SerialNumber,
//                                Username) answers a one-time token for the user in <data>
//   GET  pub/ssoLogin.cfm?api=&P= the single sign-on page: P is the DES-encrypted
//                                "username=..&token=..&stype=..&sid=..&path=.." that telviRo builds;
//                                the sign-in passes when the token is the one issued to that user
//   GET  pub/cfprobe.cfm          the internet probe: answers 200
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml;

namespace ChartingPortal
{
    /// <summary>
    /// The charting portal's sign-in services.
    /// </summary>
    public class PortalServer : HttpServer
    {
        private readonly ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private readonly string encryptionKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="PortalServer"/> class.
        /// </summary>
        /// <param name="url">The address to listen on, e.g. http://127.0.0.1:8086/.</param>
        /// <param name="encryptionKey">The single sign-on key, as in telviRo's SSo_EncriptionKey.</param>
        public PortalServer(string url, string encryptionKey)
            : base(url)
        {
            this.encryptionKey = encryptionKey;
        }

        /// <summary>
        /// Raised on each sign-in: the user name and whether it passed.
        /// </summary>
        public event Action<string, bool> SignedIn;

        protected override void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.ToLowerInvariant();
            if (path.EndsWith("/security.asmx"))
            {
                var request = new XmlDocument { XmlResolver = null };
                request.Load(context.Request.InputStream);
                string user = request.GetElementsByTagName("Username")[0].InnerText;
                string token = Guid.NewGuid().ToString("N");
                this.tokens[user] = token;
                Write(context, "text/xml; charset=utf-8",
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                    "<getLoginUsernameTokenResponse><getLoginUsernameTokenResult><data>" + token + "</data></getLoginUsernameTokenResult></getLoginUsernameTokenResponse>" +
                    "</soap:Body></soap:Envelope>");
            }
            else if (path.EndsWith("/ssologin.cfm"))
            {
                var fields = HttpUtility.ParseQueryString(this.Decrypt(context.Request.QueryString["P"]));
                string user = fields["username"], issued;
                bool passed = user != null && this.tokens.TryRemove(user, out issued) && issued == fields["token"];
                if (this.SignedIn != null)
                    this.SignedIn(user, passed);
                context.Response.StatusCode = passed ? 200 : 403;
                Write(context, "text/html", passed ? "<html><body>Signed in as " + HttpUtility.HtmlEncode(user) + ": " + HttpUtility.HtmlEncode(fields["path"]) + "</body></html>" : "<html><body>Sign-in refused</body></html>");
            }
            else if (path.EndsWith("/cfprobe.cfm"))
            {
                Write(context, "text/plain", "OK");
            }
            else
            {
                context.Response.StatusCode = 404;
            }
        }

        /// <summary>
        /// Decrypts P the way telviRo's PatientRecordController.Encrypt encrypts it.
        /// </summary>
        private string Decrypt(string value)
        {
            byte[] data = Convert.FromBase64String(value);
            using (var des = new DESCryptoServiceProvider())
            using (var decryptor = des.CreateDecryptor(Encoding.UTF8.GetBytes(this.encryptionKey), new byte[8]))
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static void Write(HttpListenerContext context, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
