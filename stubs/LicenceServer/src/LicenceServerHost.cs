// Stand-in for the licence servers (the SOAP services that 001_PrireNor calls) and the registration
// server (004's activation and deactivation pages): an HTTP listener on localhost that answers every
// request as a refusal. A SOAP call gets its method's result with ResultType Error; the activation
// page answers that the licence key is not known (-10, or 0 without a registration code) and the
// deactivation page that no such activation is known (5, or 0 without a deactivation code), neither
// with a key; the root page answers, so that the server counts as reachable; any other request
// gets 403 Forbidden.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LicenceServer
{
    /// <summary>
    /// An HTTP listener on localhost that refuses every request.
    /// </summary>
    public sealed class LicenceServerHost : IDisposable
    {
        #region Constants
        private const string REFUSAL = "Refused by the licence server stand-in";
        private const string SOAP_RESPONSE = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
            + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
            + "<{0}Response xmlns=\"{1}\"><{0}Result><ResultType>Error</ResultType><Message>{2}</Message></{0}Result></{0}Response>"
            + "</soap:Body></soap:Envelope>";
        private const string REGISTRATION_RESPONSE = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
            + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
            + "<{0}FullRegistrationResponse xmlns=\"http://schemas.example/Cwl{0}FullRegistrationResponse.xsd\"><{1}Result>{2}</{1}Result><{1}Key></{1}Key></{0}FullRegistrationResponse>"
            + "</soap:Body></soap:Envelope>";
        private const int NO_CODE = 0;
        private const int LIC_KEY_NOT_EXISTS = -10;
        private const int NO_SUBJECT_MACHINE_FOUND = 5;
        #endregion

        #region Variables
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts listening on http://localhost:port/; port 0 takes a free one.
        /// </summary>
        public LicenceServerHost(int port)
        {
            if (port == 0)
                port = FreePort();
            Url = "http://localhost:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "LicenceServer" };
            thread.Start();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The server's address, without a closing slash.
        /// </summary>
        public string Url { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Dispose()
        {
            listener.Close();
            thread.Join();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }

                using (HttpListenerResponse response = context.Response)
                {
                    new StreamReader(context.Request.InputStream).ReadToEnd();
                    string action = (context.Request.Headers["SOAPAction"] ?? string.Empty).Trim('"');
                    int slash = action.LastIndexOf('/');
                    string path = context.Request.Url.AbsolutePath;
                    if (slash < 0 && path == "/")
                    {
                        Write(response, "text/plain", REFUSAL);
                        continue;
                    }
                    if (slash < 0 && path.StartsWith("/Activate", StringComparison.OrdinalIgnoreCase))
                    {
                        int result = string.IsNullOrEmpty(context.Request.QueryString["reg_code"]) ? NO_CODE : LIC_KEY_NOT_EXISTS;
                        Write(response, "text/xml; charset=utf-8", string.Format(REGISTRATION_RESPONSE, "Activate", "Activation", result));
                        continue;
                    }
                    if (slash < 0 && path.StartsWith("/Deactivate", StringComparison.OrdinalIgnoreCase))
                    {
                        int result = string.IsNullOrEmpty(context.Request.QueryString["deact_code"]) ? NO_CODE : NO_SUBJECT_MACHINE_FOUND;
                        Write(response, "text/xml; charset=utf-8", string.Format(REGISTRATION_RESPONSE, "Deactivate", "Deactivation", result));
                        continue;
                    }
                    if (slash < 0)
                    {
                        response.StatusCode = (int)HttpStatusCode.Forbidden;
                        Write(response, "text/plain", REFUSAL);
                        continue;
                    }
                    Write(response, "text/xml; charset=utf-8", string.Format(SOAP_RESPONSE, action.Substring(slash + 1), action.Substring(0, slash + 1), REFUSAL));
                }
            }
        }

        private static void Write(HttpListenerResponse response, string contentType, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
        #endregion
    }
}
