/*
 * Drives MelvitiaCloudApi against a CloudServerHost that is built for each test from a temporary
 * accounts file holding one account and one device of that account. The tests cover sign-in, token
 * refresh and logout, an address nothing listens on, device rights lookup, and a configuration
 * exchange that is sent and then confirmed. Each test gets its own server and file, and Dispose
 * removes both.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CloudServer;
using JwtTokenDecode;
using MelvitiaCloudCommLibrary.API.Common;
using MelvitiaCloudCommLibrary.API.MelvitiaCloudActions;
using MelvitiaCloudCommLibrary.API.Models;
using Newtonsoft.Json;
using UriahCommon.Enums;
using UriahCommon.Helpers;
using UriahCommon.VM;
using Xunit;

namespace MelvitiaTurtle.Tests.Cloud
{
    /// <summary>
    /// The cloud API as the program's cloud manager calls it, against the stand-in server.
    /// </summary>
    public class MelvitiaCloudApiTests : IDisposable
    {
        private const string EMAIL = "user@localhost";
        private const string PASSWORD = "secret";

        /// <summary>
        /// Temporary file the server reads as its accounts; the constructor fills it and Dispose
        /// deletes it.
        /// </summary>
        private readonly string accounts = Path.GetTempFileName();
        private readonly CloudServerHost server;
        private readonly MelvitiaCloudApi api;
        private readonly LoginCheckingModel client = new LoginCheckingModel { ClientId = "CV_test", ClientName = "desktop" };

        public MelvitiaCloudApiTests()
        {
            // One account line with the email and password that SignIn uses, and one device line
            // that the device-rights test expects back as DeviceId 42 with Write rights for key
            // 0011223344.
            File.WriteAllLines(accounts, new[] { "account " + EMAIL + " " + PASSWORD, "device 1 0011223344 42 " + EMAIL + " Write" });
            server = new CloudServerHost(0, accounts);
            api = new MelvitiaCloudApi(server.Url, "en");
        }

        public void Dispose()
        {
            server.Dispose();
            File.Delete(accounts);
        }

        /// <summary>
        /// Signs in with the account's own credentials and returns the bearer token, failing the
        /// calling test if the answer can't be parsed.
        /// </summary>
        private string SignIn()
        {
            ApiItem answer = api.Login(EMAIL, PASSWORD, client.ClientId, client.ClientName);
            Assert.True(Decode.ParseLoginResponse(answer.Response.Data, out string bearer, out _, out _));
            return bearer;
        }

        [Fact]
        public void SignInGivesATokenWithItsExpiryAndAWrongPasswordIsRefused()
        {
            ApiItem answer = api.Login(EMAIL, PASSWORD, client.ClientId, client.ClientName);
            Assert.Equal(HttpStatusCode.OK, answer.Response.Status);
            Assert.True(Decode.ParseLoginResponse(answer.Response.Data, out string bearer, out int validFor, out DateTime? expiry));
            Assert.Equal(30, validFor);
            // The 30-minute validity is checked against the clock with a minute's slack on each
            // side, so a slow run still passes.
            Assert.InRange(expiry.Value, DateTime.UtcNow.AddMinutes(29), DateTime.UtcNow.AddMinutes(31));

            // Refreshing with validity=2 gives a token that expires in about two minutes and, as
            // the next asserts show, retires the old bearer; logout then retires the new one too.
            ApiItem refreshed = api.Get("/auth/RefreshToken?validity=2", bearer);
            Assert.True(Decode.ParseLoginResponse(refreshed.Response.Data, out string newBearer, out _, out expiry));
            Assert.InRange(expiry.Value, DateTime.UtcNow.AddMinutes(1), DateTime.UtcNow.AddMinutes(3));
            Assert.Equal(HttpStatusCode.Unauthorized, api.StillAlive(client, bearer).Response.Status);
            Assert.Equal(HttpStatusCode.OK, api.StillAlive(client, newBearer).Response.Status);
            Assert.Equal(HttpStatusCode.OK, api.Logout(client, newBearer).Response.Status);
            Assert.Equal(HttpStatusCode.Unauthorized, api.StillAlive(client, newBearer).Response.Status);

            // A wrong password gets 401 and a body the login parser rejects.
            ApiItem refused = api.Login(EMAIL, "wrong", client.ClientId, client.ClientName);
            Assert.Equal(HttpStatusCode.Unauthorized, refused.Response.Status);
            Assert.False(Decode.ParseLoginResponse(refused.Response.Data, out _, out _, out _));
        }

        [Fact]
        public void ACloudThatCantBeReachedAnswersNull()
        {
            // Binding to port 0 lets the system pick a free port, and stopping the listener leaves
            // nothing on it, so calls on unreachable can't connect and the API answers null
            // instead of throwing.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            MelvitiaCloudApi unreachable = new MelvitiaCloudApi("http://localhost:" + port, "en");

            Assert.Null(unreachable.Logout(client, "token"));
            Assert.Null(unreachable.CheckDeviceRights("token", 1, "0011223344"));
        }

        [Fact]
        public void DeviceRightsAndIdComeForTheAccountsDevicesOnly()
        {
            string bearer = SignIn();
            int serieId = SqlDataHelper.EnumToSerieId(DeviceSerieEnum.Vision3);

            DeviceRightsVM known = JsonConvert.DeserializeObject<DeviceRightsVM>(api.CheckDeviceRights(bearer, serieId, "0011223344").Response.Data);
            Assert.Equal(42, known.DeviceId);
            Assert.Equal(DeviceRightsEnum.Write, known.DeviceRights);

            // An unknown key still gets a parsed answer rather than an error: no device id and no
            // rights.
            DeviceRightsVM unknown = JsonConvert.DeserializeObject<DeviceRightsVM>(api.CheckDeviceRights(bearer, serieId, "9999").Response.Data);
            Assert.Null(unknown.DeviceId);
            Assert.Equal(DeviceRightsEnum.None, unknown.DeviceRights);

            // Without a bearer the same lookup is refused with 401.
            Assert.Equal(HttpStatusCode.Unauthorized, api.CheckDeviceRights(null, serieId, "0011223344").Response.Status);
        }

        [Fact]
        public void ASentConfigurationIsConfirmedOnceByItsToken()
        {
            // The configuration is sent under the token from LoginAsVision and is confirmed later
            // under the account's token.
            Assert.True(Decode.ParseLoginResponse(api.LoginAsVision().Response.Data, out string visionBearer, out _, out _));
            var configuration = new ConfigurationTransferVM { SerieId = 1, KeyIdent = "0011223344", Configuration = new { Interval = 60 } };
            ApiItem sent = api.Post("/DeviceConfAdmin/ConfigureBySWWithSync", configuration, visionBearer);
            Assert.Equal(HttpStatusCode.OK, sent.Response.Status);
            var confToken = JsonConvert.DeserializeObject<ConfigurationTransferResponseVM>(sent.Response.Data);
            Assert.False(string.IsNullOrEmpty(confToken.ConfigurationToken));

            string bearer = SignIn();
            Assert.Equal(HttpStatusCode.OK, api.Post("/DeviceConfAdmin/ConfigureBySWWithSyncConfirm", confToken, bearer).Response.Status);
            // The first confirm uses up the configuration token, so a second confirm with it finds
            // nothing.
            Assert.Equal(HttpStatusCode.NotFound, api.Post("/DeviceConfAdmin/ConfigureBySWWithSyncConfirm", confToken, bearer).Response.Status);
        }
    }
}
