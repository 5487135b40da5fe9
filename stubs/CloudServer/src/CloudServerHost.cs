// Stand-in for the cloud API server that libs/MelvitiaCloudCommLibrary talks to: an HTTP listener
// on localhost. Accounts and the devices they see come from a small file (accounts.txt); sign-in
// issues a JWT-shaped token (HS256 with a key made at start, its exp claim the expiry) that the
// server keeps until sign-out or expiry; a wrong e-mail or password, or a missing, unknown or
// expired token, answers 401. It keeps in memory the configurations sent and confirmed and the
// devices' user recalculations.
// A confirmed configuration counts as handed to its device: its token ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using MelvitiaCloudCommLibrary.API;
using MelvitiaCloudCommLibrary.API.MelvitiaCloudActions;
using MelvitiaCloudCommLibrary.API.Models;
using MelvitiaCloudCommLibrary.Entities.BodyContent.Responses;
using Newtonsoft.Json;
using UriahCommon.Enums;
using UriahCommon.VM;

namespace CloudServer
{
    /// <summary>
    /// An HTTP listener on localhost that serves the cloud API.
    /// </summary>
    public sealed class CloudServerHost : IDisposable
    {
        #region Constants
        private const int DEFAULT_VALIDITY_MINUTES = 30;
        private const string VISION = "vision";
        #endregion

        #region Variables
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;
        private readonly byte[] signingKey = new byte[32];
        private readonly Dictionary<string, string> passwords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Device> devices = new List<Device>();
        /// <summary>The tokens issued and not ended: token, its account and expiry.</summary>
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        /// <summary>The configurations sent and not yet confirmed, by their token.</summary>
        private readonly Dictionary<string, ConfigurationTransferVM> sentConfigurations = new Dictionary<string, ConfigurationTransferVM>();
        private readonly Dictionary<string, DeviceUserRecalculationVM> recalculations = new Dictionary<string, DeviceUserRecalculationVM>();
        #endregion

        #region Constructors
        /// <summary>
        /// Reads the accounts file and starts listening on http://localhost:port/; port 0 takes a
        /// free one.
        /// </summary>
        public CloudServerHost(int port, string accountsFile)
        {
            ReadAccounts(accountsFile);
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(signingKey);
            }
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://localhost:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "CloudServer" };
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

        /// <summary>
        /// Lines "account e-mail password" and "device serieId key deviceId e-mail rights"; # starts
        /// a comment.
        /// </summary>
        private void ReadAccounts(string accountsFile)
        {
            foreach (string line in File.ReadAllLines(accountsFile))
            {
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 3 && parts[0] == "account")
                    passwords[parts[1]] = parts[2];
                else if (parts.Length == 6 && parts[0] == "device")
                    devices.Add(new Device { SerieId = int.Parse(parts[1]), KeyIdent = parts[2], DeviceId = int.Parse(parts[3]), Email = parts[4], Rights = (DeviceRightsEnum)Enum.Parse(typeof(DeviceRightsEnum), parts[5]) });
            }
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
                    HttpStatusCode status;
                    object answer;
                    try
                    {
                        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        status = Answer(context.Request, body, out answer);
                    }
                    catch (JsonException exc)
                    {
                        status = HttpStatusCode.BadRequest;
                        answer = exc.Message;
                    }
                    response.StatusCode = (int)status;
                    // Mono's listener may shut a kept-alive connection that the client is about to reuse.
                    response.KeepAlive = false;
                    byte[] bytes = Encoding.UTF8.GetBytes(answer is string text ? text : JsonConvert.SerializeObject(answer));
                    response.ContentType = answer is string ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
                    response.ContentLength64 = bytes.Length;
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        /// <summary>
        /// Serves one request: the status and the answer (a string as text, anything else as JSON).
        /// </summary>
        private HttpStatusCode Answer(HttpListenerRequest request, string body, out object answer)
        {
            string path = request.Url.AbsolutePath.ToLowerInvariant();
            if (path == MelvitiaCloudApi.LOGIN.ToLowerInvariant())
            {
                LoginModel login = JsonConvert.DeserializeObject<LoginModel>(body);
                if (login?.Email == null || !passwords.TryGetValue(login.Email, out string password) || password != login.Password)
                {
                    answer = "Wrong e-mail or password";
                    return HttpStatusCode.Unauthorized;
                }
                answer = Issue(login.Email, DEFAULT_VALIDITY_MINUTES);
                return HttpStatusCode.OK;
            }
            if (path == MelvitiaCloudApi.LOGIN_AS_VISION.ToLowerInvariant())
            {
                answer = Issue(VISION, DEFAULT_VALIDITY_MINUTES);
                return HttpStatusCode.OK;
            }

            string bearer = (request.Headers["Authorization"] ?? string.Empty).Replace("Bearer ", string.Empty);
            if (!sessions.TryGetValue(bearer, out Session session) || session.Expiry < DateTime.UtcNow)
            {
                sessions.Remove(bearer);
                answer = "Not signed in";
                return HttpStatusCode.Unauthorized;
            }

            switch (path)
            {
                case "/auth/logout":
                    sessions.Remove(bearer);
                    answer = true;
                    return HttpStatusCode.OK;
                case "/auth/stillalive":
                    answer = true;
                    return HttpStatusCode.OK;
                case "/auth/refreshtoken":
                    sessions.Remove(bearer);
                    answer = Issue(session.Email, int.TryParse(request.QueryString["validity"], out int validity) && validity > 0 ? validity : DEFAULT_VALIDITY_MINUTES);
                    return HttpStatusCode.OK;
                case "/devicesadmin/checkdevicerights":
                    Device device = devices.FirstOrDefault(d => d.Email.Equals(session.Email, StringComparison.OrdinalIgnoreCase)
                        && d.SerieId.ToString() == request.QueryString["serieId"] && d.KeyIdent == request.QueryString["keyIdent"]);
                    answer = new DeviceRightsVM { DeviceId = device?.DeviceId, DeviceRights = device == null ? DeviceRightsEnum.None : device.Rights };
                    return HttpStatusCode.OK;
                case "/deviceconfadmin/configurebyswwithsync":
                    string confToken = Guid.NewGuid().ToString("N");
                    sentConfigurations[confToken] = JsonConvert.DeserializeObject<ConfigurationTransferVM>(body);
                    answer = new ConfigurationTransferResponseVM { ConfigurationToken = confToken };
                    return HttpStatusCode.OK;
                case "/deviceconfadmin/configurebyswwithsyncconfirm":
                    string confirmed = JsonConvert.DeserializeObject<ConfigurationTransferResponseVM>(body)?.ConfigurationToken ?? string.Empty;
                    if (!sentConfigurations.Remove(confirmed))
                    {
                        answer = "No configuration waits under this token";
                        return HttpStatusCode.NotFound;
                    }
                    answer = true;
                    return HttpStatusCode.OK;
                case "/devicesadmin/getuserrecalculation":
                    DeviceIdentVM ident = JsonConvert.DeserializeObject<DeviceIdentVM>(body);
                    if (ident == null || !recalculations.TryGetValue(ident.SerieId + "/" + ident.KeyIdent, out DeviceUserRecalculationVM recalculation))
                    {
                        answer = "No user recalculation of this device";
                        return HttpStatusCode.NotFound;
                    }
                    answer = recalculation;
                    return HttpStatusCode.OK;
                case "/devicesadmin/setuserrecalculation":
                    DeviceUserRecalculationVM set = JsonConvert.DeserializeObject<DeviceUserRecalculationVM>(body);
                    recalculations[set.SerieId + "/" + set.KeyIdent] = set;
                    answer = true;
                    return HttpStatusCode.OK;
                default:
                    answer = "Not found";
                    return HttpStatusCode.NotFound;
            }
        }

        /// <summary>
        /// A new token of the account, valid for the given minutes: the answer to a sign-in.
        /// </summary>
        private object Issue(string email, int validForMinutes)
        {
            DateTime expiry = DateTime.UtcNow.AddMinutes(validForMinutes);
            string header = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            string payload = Base64Url(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { sub = email, exp = new DateTimeOffset(expiry).ToUnixTimeSeconds() })));
            string token;
            using (var hmac = new HMACSHA256(signingKey))
            {
                token = header + "." + payload + "." + Base64Url(hmac.ComputeHash(Encoding.ASCII.GetBytes(header + "." + payload)));
            }
            sessions[token] = new Session { Email = email, Expiry = expiry };
            return new { Token = token, ValidFor = validForMinutes };
        }

        private static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
        #endregion

        #region Classes
        private class Session
        {
            public string Email;
            public DateTime Expiry;
        }

        private class Device
        {
            public int SerieId;
            public string KeyIdent;
            public int DeviceId;
            public string Email;
            public DeviceRightsEnum Rights;
        }
        #endregion
    }
}
