/*
 * Keeps the app's single cloud session: it signs in with email and password, stores the returned
 * bearer token and its expiry in static fields, and signs out again. While signed in, a WPF input
 * hook restarts an idle stopwatch, and a dispatcher timer refreshes the token near its expiry.
 * Each refresh asks for a validity shortened by the idle time, so a user who stays idle is signed
 * out automatically. The send, confirm and device-rights calls reuse the stored token, and sending
 * can instead use a separate Vision login when the app is not cloud-dependent. Login, logout and
 * refresh serialize on loginLocker, and each change of IsLogin raises LoginChange.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using Melvitia.ServiceUtils;
using Melvitia.Exceptions;
using Melvitia.Turtle.Main.Containers;
using System.Diagnostics;
using Melvitia.Turtle.Main.Models.Managers;
using Melvitia.Turtle.Main.Models.Managers.MelvitiaCloudManager;
using JwtTokenDecode;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.ServiceUtils.EventHandlers;
using MelvitiaCloudCommLibrary.API.MelvitiaCloudActions;
using UriahCommon.VM;
using UriahCommon.Helpers;
using Newtonsoft.Json;
using MelvitiaCloudCommLibrary.API.Common;
using Melvitia.Turtle.Main.Resources;
using MelvitiaCloudCommLibrary.API.Models;
using Melvitia.Turtle.Main.Properties;

namespace Melvitia.Turtle.Main.Managers
{
    /// <summary>
    /// Static, so the token, the expiry, the stopwatch and the timer are shared process-wide by
    /// every caller of this class.
    /// </summary>
    public static class MelvitiaCloudManager
    {
        /// <summary>
        /// The cloud API's address: the CloudApi setting (appSettings), by default the cloud's own.
        /// </summary>
        private static string currentCCApiAdr = System.Configuration.ConfigurationManager.AppSettings["CloudApi"] ?? "https://api.cloud-backend.example";
        /// <summary>
        /// The cloud portal's address: the CloudPortal setting (appSettings), by default the cloud's own.
        /// </summary>
        public static string FrontendAddress = System.Configuration.ConfigurationManager.AppSettings["CloudPortal"] ?? "https://cloud-portal.example";
        /// <summary>
        /// Built once when the type initializes, from the API address and the program culture's
        /// two-letter language code (null when no culture is set). Every cloud call in this class
        /// goes through this one instance.
        /// </summary>
        private static MelvitiaCloudApi melvitiaCloudApi = new MelvitiaCloudApi(currentCCApiAdr, App.VisionData.ProgramCulture?.TwoLetterISOLanguageName);

        // fields for checking login session
        private static bool doCheckingLoginSession = false;
        /// <summary>
        /// Serializes the blocking sign-in, the clearing of session state on logout, and the token
        /// refresh in the timer tick, so a refresh never sees a half-written token.
        /// </summary>
        private static object loginLocker = new object();
        /// <summary>
        /// Guards the decision between starting and stopping session checking, so concurrent
        /// callers cannot both hook input or both create a timer.
        /// </summary>
        private static object startStopCheckingLoginSessionLocker = new object();
        private static double inacitivityTimerSeconds = 20;     // Inactivity mouse/keyboard timer event - rate to watching if they are not longtime idle
        /// <summary>
        /// With 20 s ticks and this 60 s reserve, a refresh happens on one of the roughly three
        /// ticks that fall inside the token's last minute.
        /// </summary>
        private static double timeToLoginExpiryReserveSeconds = 60; // Time to bearer token expiry reserve in seconds - to check and prolongation
        /// <summary>
        /// Set after a refresh that asked for a one-minute token. If the next refresh would again
        /// ask for one minute, it is skipped, so the token lapses and the session ends instead of
        /// being extended a minute at a time.
        /// </summary>
        private static bool lastMinuteLogin = false;

        /// <summary>
        /// Invoked only by the automatic sign-out in the timer tick, not by Logout.
        /// </summary>
        public static Action LogoutInactivityAction;

        #region Melvitia Cloud login informations

        /// <summary>
        /// ClientId and ClientName are sent with login, logout and StillAlive, so the server can
        /// tell which desktop client holds the session.
        /// </summary>
        public static string ClientId { get => Melvitia.Turtle.Main.Properties.Settings.Default.ClientId; }
        public static string ClientName { get => "desktop-MELVITIA Vision"; }
        /// <summary>
        /// Raised from the IsLogin setter, which the refresh path runs on a thread-pool thread, so
        /// handlers may be called off the UI thread.
        /// </summary>
        public static Action LoginChange;
        public static Action MelvitiaCloudDependChange;

        private static System.Diagnostics.Stopwatch inactivityStopwatch = null; // StopWatch to watch if mouse/keyboard is not in inactivity
        private static DispatcherTimer inactivityTimer = null;                  // Timer to check the status of inactivity mouse/keyboard & prolong the login session
        private static string bearerToken;                                      // Melvitia Cloud Session Token
        /// <summary>
        /// Null when the login response carries no expiry; the timer tick then never refreshes, and
        /// the session stays signed in until Logout.
        /// </summary>
        private static DateTime? bearerExpiryDt;                                // Melvitia Cloud Session Token - expiry datetime
        /// <summary>
        /// Set only at login, as expiry minus now, so every later refresh measures idle time
        /// against the first token's lifetime and not the refreshed one's.
        /// </summary>
        private static TimeSpan? bearerTokenDurationTs;                         // Melvitia Cloud Session Token - duration

        private static bool isLogin;
        public static bool IsLogin
        {
            get => isLogin;
            // Raises LoginChange only on a real change; repeated false assignments, as in Logout,
            // notify once.
            private set
            {
                if (isLogin != value)
                {
                    isLogin = value;
                    LoginChange?.Invoke();
                }
            }
        }        
        /// <summary>
        /// When true, sending without a signed-in user fails instead of falling back to the Vision
        /// login.
        /// </summary>
        public static bool IsMelvitiaCloudDepend
        {
            get => ProgramSettingsContainer.ProgramSettings.MelvitiaCloudDepend;
        }
        /// <summary>
        /// The property above only reads the program settings and raises nothing itself, so whoever
        /// changes that setting calls this to notify subscribers.
        /// </summary>
        public static void MelvitiaCloudDepenedChange()
        {
            MelvitiaCloudDependChange?.Invoke();
        }

        #endregion

        /// <summary>
        /// Set on a successful login and shown in the sign-in notification; Logout sets it to an
        /// empty string.
        /// </summary>
        public static string Email { get; private set; }

        #region Calling Melvitia Cloud API actions

        /// <summary>
        /// Must be awaited from the UI thread. The continuation sets IsLogin and calls
        /// CheckingLoginSession, which hooks WPF input and creates a DispatcherTimer on the current
        /// thread's dispatcher.
        /// </summary>
        public static async Task<LoginResultModel> LoginAsync(string email, string password)
        {
            LoginResultModel loginResult = new LoginResultModel();
            // The blocking HTTP login runs on a thread-pool thread under loginLocker, so it cannot
            // overlap a token refresh.
            await Task.Run(() =>
            {
                lock (loginLocker)
                {
                    try
                    {
                        // ServicePointManager is process-wide; every call here forces TLS 1.2
                        // before opening a connection.
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                        var apiResItem = melvitiaCloudApi.Login(email, password, ClientId, ClientName);
                        if (apiResItem != null && apiResItem.Response.Status == System.Net.HttpStatusCode.OK)
                        {
                            // An OK response whose token cannot be parsed is still a failure,
                            // reported as "Fail parse Token" and not as a wrong password.
                            if (DecodeBearer(apiResItem.Response.Data))
                            {
                                Email = email;
                                lastMinuteLogin = false;
                                loginResult.IsDone = true;
                                if (bearerExpiryDt.HasValue)
                                {
                                    // For example, a token expiring 30 minutes from now gives a
                                    // duration of just under 30:00, the budget that idle time is
                                    // later subtracted from.
                                    bearerTokenDurationTs = bearerExpiryDt.Value - DateTime.UtcNow;
                                }
                                NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, StrLocal.SignInCC, null) { Description = string.Format(StrLocal.SignInCCDesc, Email) });
                            }
                            else
                            {
                                loginResult.IsDone = false;
                                loginResult.FailReason = "Fail parse Token";
                                FileLog.Instance.Append(LogTypeEnum.ERROR, "MELVITIA Cloud - sign in: " + loginResult.FailReason);
                            }
                        }
                        else
                        {
                            loginResult.IsDone = false;
                            // A null response or any non-OK status lands here and gets the
                            // localized wrong-credentials message, with details taken from
                            // apiResItem by SetFailReason.
                            loginResult.SetFailReason(StrLocal.IncorrectEmailOrPassword, apiResItem);
                            FileLog.Instance.Append(LogTypeEnum.ERROR, "MELVITIA Cloud - sign in: " + loginResult.FailReason);
                        }
                    }
                    catch (Exception e)
                    {
                        // The full exception dump goes only to the log; the caller gets the short
                        // localized message.
                        string failReason = "Failed to log in to MELVITIA Cloud. Probably due to missing connectivity.\r\nError printout:\r\n" + new ExcExplorer(e).FullDebug;
                        FileLog.Instance.Append(LogTypeEnum.ERROR, "MELVITIA Cloud - sign in: " + failReason);
                        loginResult.IsDone = false;
                        loginResult.FailReason = StrLocal.UnableConnectCC;
                    }
                }
            });
            // A failed attempt made while already signed in also sets IsLogin to false and stops
            // session checking.
            IsLogin = loginResult.IsDone;
            // Starts checking on success, which restarts the idle stopwatch, and stops it on
            // failure.
            CheckingLoginSession();
            return loginResult;
        }

        /// <summary>
        /// Stores the token and expiry only when parsing succeeds; the validity in minutes is
        /// discarded, and on failure the previous token and expiry stay in place.
        /// </summary>
        private static bool DecodeBearer(string responseData)
        {
            if (Decode.ParseLoginResponse(responseData, out string bearer, out int bearerValidFor, out DateTime? bearerExpiresAtUTC))
            {
                bearerToken = bearer;
                bearerExpiryDt = bearerExpiresAtUTC;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Logout for actual MELVITIA Cloud account
        /// </summary>
        internal static void Logout()
        {
            // Cleared first, so LoginChange fires before the blocking logout request; the
            // assignment under the lock below then raises nothing.
            IsLogin = false;

            // The server logout is a synchronous call on the caller's thread; a failure is only
            // logged, and local state is cleared regardless.
            var apiResItem = melvitiaCloudApi.Logout(new LoginCheckingModel() { ClientId = ClientId, ClientName = ClientName }, bearerToken);
            if (apiResItem == null || apiResItem.Response.Status != System.Net.HttpStatusCode.OK)
            {
                FileLog.Instance.Append(LogTypeEnum.ERROR, "Failed to calling Logout of MELVITIA Cloud");
            }

            lock (loginLocker)
            {
                IsLogin = false;
                Email = "";
                bearerToken = null;
            }
            // IsLogin is now false, so this stops the input hook and the timer.
            CheckingLoginSession();
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, StrLocal.SignOutCC, null));
        }

        #endregion

        #region Checking of login session

        /// <summary>
        /// The lock plus the doCheckingLoginSession flag make start and stop idempotent: calling
        /// this repeatedly with the same IsLogin does nothing more.
        /// </summary>
        private static void CheckingLoginSession()
        {
            lock (startStopCheckingLoginSessionLocker)
            {
                if (IsLogin)
                {
                    StartCheckingLoginSession();
                }
                else
                {
                    EndCheckingLoginSession();
                }
            }
        }

        /// <summary>
        /// Must run on the UI thread, because InputManager.Current and the parameterless
        /// DispatcherTimer both bind to the current thread.
        /// </summary>
        private static void StartCheckingLoginSession()
        {
            if (doCheckingLoginSession)
                return;

            // Each keyboard or mouse input restarts the stopwatch, so its Elapsed value is the
            // time since the last user input.
            InputManager.Current.PreProcessInput += OnInput;
            doCheckingLoginSession = true;
            if (inactivityStopwatch == null)
            {
                inactivityStopwatch = new Stopwatch();
                inactivityStopwatch.Start();
            }
            else
            {
                inactivityStopwatch.Restart();
            }

            // A new timer is created on each start; EndCheckingLoginSession stops the old one and
            // drops it, so only one ticks at a time.
            inactivityTimer = new DispatcherTimer();
            inactivityTimer.Interval = TimeSpan.FromSeconds(inacitivityTimerSeconds);
            inactivityTimer.Tick += InactivityTimer_Elapsed;
            inactivityTimer.Start();
        }

        /// <summary>
        /// async void tick. The work runs on the thread pool, and the code after the await resumes
        /// on the dispatcher thread, where the notification and dialog below are shown.
        /// </summary>
        private static async void InactivityTimer_Elapsed(object sender, EventArgs e)
        {
            await Task.Run(() =>
            {
                if (bearerExpiryDt.HasValue)
                {
                    TimeSpan timeToTokenExpiry = bearerExpiryDt.Value - DateTime.UtcNow;
                    // Nothing happens until less than timeToLoginExpiryReserveSeconds remain
                    // before expiry.
                    if (timeToTokenExpiry.TotalSeconds < timeToLoginExpiryReserveSeconds)
                    {
                        lock (loginLocker)
                        {
                            // The token has already expired, for example after the last-minute
                            // skip below, so the session simply ends.
                            if (timeToTokenExpiry.TotalMilliseconds < 0)
                            {
                                IsLogin = false;
                                return;
                            }

                            int? desiredBearerValidFor = null;
                            if (bearerTokenDurationTs.HasValue && inactivityStopwatch != null)
                            {
                                // Remaining idle budget in whole minutes, rounded up. With a 30:00
                                // duration and 12:20 idle, 17:40 remains, so 18 minutes are
                                // requested. With 29:30 idle, 0:30 remains, so 1 minute is
                                // requested. With 30:10 idle, the value rounds up to 0 and the
                                // user is signed out.
                                desiredBearerValidFor = (int)Math.Ceiling((bearerTokenDurationTs.Value - inactivityStopwatch.Elapsed).TotalMinutes);
                                // A second one-minute request in a row is skipped. The current
                                // token runs out, and a later tick takes the expired branch above.
                                if (lastMinuteLogin && desiredBearerValidFor == 1)
                                {
                                    return;
                                }
                                if (desiredBearerValidFor <= 0)
                                {
                                    IsLogin = false;
                                    return;
                                }
                            }

                            try
                            {
                                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                                string query = "/auth/RefreshToken";
                                // Without a known duration or stopwatch, no validity is sent and
                                // the server decides it.
                                if (desiredBearerValidFor.HasValue)
                                {
                                    query += $"?validity={desiredBearerValidFor}";
                                }

                                var apiResItem = melvitiaCloudApi.Get(query, bearerToken);
                                if (apiResItem != null && apiResItem.Response.Status == System.Net.HttpStatusCode.OK)
                                {
                                    if (DecodeBearer(apiResItem.Response.Data))
                                    {
                                        IsLogin = true;
                                        // Remembers whether this refresh was the one-minute one,
                                        // for the skip check above on the next refresh.
                                        lastMinuteLogin = desiredBearerValidFor.HasValue && desiredBearerValidFor == 1;
                                        FileLog.Instance.Append(LogTypeEnum.NONSENSE, "Prolong login session of MELVITIA Cloud is done.");

                                        // Sent after each successful refresh; a failure here is
                                        // only logged and does not end the session.
                                        var stillAliveResult = melvitiaCloudApi.StillAlive(new LoginCheckingModel() { ClientId = ClientId, ClientName = ClientName }, bearerToken);
                                        if (stillAliveResult == null || stillAliveResult.Response.Status != System.Net.HttpStatusCode.OK)
                                        {
                                            FileLog.Instance.Append(LogTypeEnum.ERROR, "Failed to calling StillAlive of MELVITIA Cloud");
                                        }
                                    }
                                    else
                                    {
                                        IsLogin = false;
                                        FileLog.Instance.Append(LogTypeEnum.ERROR, "Failed to prolong login session of MELVITIA Cloud - fail parse token");
                                    }
                                }
                                else
                                {
                                    IsLogin = false;
                                    FileLog.Instance.Append(LogTypeEnum.ERROR, "Failed to prolong login session of MELVITIA Cloud - response was not OK");
                                }
                            }
                            catch (Exception ex)
                            {
                                string failReason = "Failed to prolong login session of MELVITIA Cloud - Probably due to missing connectivity.\r\nError printout:\r\n" + new ExcExplorer(ex).FullDebug;
                                FileLog.Instance.Append(LogTypeEnum.ERROR, failReason);
                                IsLogin = false;
                            }
                        }
                    }
                }
            });
            // If the refresh ended the session, this stops the input hook and the timer, so the
            // sign-out below runs once.
            CheckingLoginSession();

            if (!IsLogin)
            {
                NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, StrLocal.SignInCC, null) { Description = StrLocal.AutomaticLogoutDesc });

                // Uses the last stored token, which may already have expired.
                var apiResItem = melvitiaCloudApi.Logout(new LoginCheckingModel() { ClientId = ClientId, ClientName = ClientName }, bearerToken);
                if (apiResItem == null || apiResItem.Response.Status != System.Net.HttpStatusCode.OK)
                {
                    FileLog.Instance.Append(LogTypeEnum.ERROR, "Failed to calling Logout of MELVITIA Cloud (automated)");
                }

                LogoutInactivityAction?.Invoke();
                BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.Ok, StrLocal.AutomaticLogout, StrLocal.AutomaticLogoutDesc);
            }
        }

        /// <summary>
        /// Keeps running even during the blocking refresh, so input arriving then still counts as
        /// activity.
        /// </summary>
        private static void OnInput(object sender, PreProcessInputEventArgs e)
        {
            inactivityStopwatch?.Restart();
        }

        /// <summary>
        /// Stops and drops both the stopwatch and the timer, so the next start builds them fresh.
        /// </summary>
        private static void EndCheckingLoginSession()
        {
            if (!doCheckingLoginSession)
                return;

            InputManager.Current.PreProcessInput -= OnInput;
            doCheckingLoginSession = false;
            if (inactivityStopwatch != null)
            {
                inactivityStopwatch.Stop();
                inactivityStopwatch = null;
            }
            if (inactivityTimer != null)
            {
                inactivityTimer.Stop();
                inactivityTimer = null;
            }
        }

        #endregion

        #region Send to MELVITIA Cloud

        /// <summary>
        /// Three cases: a signed-in user sends with the session token; when not signed in and
        /// cloud-dependent, the method fails without contacting the server; otherwise it logs in as
        /// Vision to get a one-off token that is never stored. The returned ConfToken is what
        /// ConfirmConfigurationToMELVITIACloudAsync expects.
        /// </summary>
        public static async Task<SendDataResultModel> SendConfigurationToMELVITIACloudAsync(ConfigurationTransferVM data,LogMessageEventHandler logEventHandler)
        {
            SendDataResultModel result = new SendDataResultModel();

            await Task.Run(() =>
            {
                // The local variable shadows the static field; the field is read below through the
                // class name.
                string bearerToken = null;
                if (IsLogin)
                {
                    result.SendLikeVision = false; // By sign in token
                    bearerToken = MelvitiaCloudManager.bearerToken;
                }
                else if (MelvitiaCloudManager.IsMelvitiaCloudDepend)
                {
                    result.IsDone = false;
                    result.FailReason = StrLocal.NotSignedCC;
                    logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.ERROR, "MELVITIA Cloud - Send Configuration failed. " + result.FailReason + ". ", null));
                }
                else
                {
                    result.SendLikeVision = true; // As Vision by treated bearer
                    try
                    {
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                        // If this call returns a non-OK status or an unparsable token, the local
                        // token stays null, nothing is sent, and the result keeps its defaults.
                        var apiResItem = melvitiaCloudApi.LoginAsVision();
                        
                        if (apiResItem != null && apiResItem.Response.Status == System.Net.HttpStatusCode.OK 
                            && Decode.ParseLoginResponse(apiResItem.Response.Data, out string bearerAsVision, out int bearerValidFor, out DateTime? bearerExpiresAtUTC))
                        {
                            bearerToken = bearerAsVision;
                        }

                    }
                    catch (Exception e)
                    {
                        result.IsDone = false;
                        result.FailReason = StrLocal.UnableConnectCC;
                        logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.ERROR, $"MELVITIA Cloud - Send Configuration as Vision failed {result.FailReason}", e));
                    }
                }

                // Null here covers both the cloud-dependent refusal and a Vision login that
                // produced no token.
                if (bearerToken != null)
                {
                    try
                    {
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                        // The returned item is cast to ApiItem, and its Response is read without a
                        // null check; any exception here is caught below as a connection failure.
                        ApiItem sendConfigResItem = (ApiItem)melvitiaCloudApi.Post("/DeviceConfAdmin/ConfigureBySWWithSync", data, bearerToken);
                        if (sendConfigResItem.Response.Status == System.Net.HttpStatusCode.OK)
                        {
                            try
                            {
                                var resRoot = JsonConvert.DeserializeObject<ConfigurationTransferResponseVM>(sendConfigResItem.Response.Data);
                                result.IsDone = true;
                                // The configuration token from the response is handed back, so the
                                // caller can confirm the same transfer later.
                                result.ConfToken = resRoot.ConfigurationToken;
                                logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.NONSENSE, "MELVITIA Cloud - Send Configuration successfully.", null));
                            }
                            catch (Exception ex)
                            {
                                result.IsDone = false;
                                result.FailReason = "Fail parse data";
                                logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.ERROR, "MELVITIA Cloud - Send Configuration is not done: " + result.FailReason, ex));
                            }
                        }
                        else
                        {
                            result.SetFailReason(StrLocal.UnableConnectCC, sendConfigResItem);
                            logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.ERROR, $"MELVITIA Cloud - Send Configuration failed. The action was finished by answer: {sendConfigResItem.Response.Status} ({sendConfigResItem.Response.Data}", null));
                        }

                    }
                    catch (Exception ex)
                    {
                        result.IsDone = false;
                        result.FailReason = StrLocal.UnableConnectCC;
                        logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.ERROR, "MELVITIA Cloud - Send Configuration failed.", ex));
                    }
                }
            });

            return result;
        }

        /// <summary>
        /// Accepts only the signed-in session token, with no Vision fallback. confToken is the
        /// value returned by SendConfigurationToMELVITIACloudAsync, wrapped in the same response
        /// model for the request body.
        /// </summary>
        public static async Task<ConfirmConfigurationModel> ConfirmConfigurationToMELVITIACloudAsync(string confToken, LogMessageEventHandler logEventHandler)
        {
            ConfirmConfigurationModel result = new ConfirmConfigurationModel();

            await Task.Run(() =>
            {
                string bearerToken = null;
                // Not signed in: the method fails immediately with the localized not-signed-in
                // reason, without any request.
                if (IsLogin)
                {
                    bearerToken = MelvitiaCloudManager.bearerToken;
                    try
                    {
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                        var data = new ConfigurationTransferResponseVM()
                        {
                            ConfigurationToken = confToken
                        };
                        var apiResItem = melvitiaCloudApi.Post("/DeviceConfAdmin/ConfigureBySWWithSyncConfirm", data, bearerToken);
                        if (apiResItem.Response.Status == System.Net.HttpStatusCode.OK)
                        {
                            result.IsDone = true;
                            logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.NONSENSE, "MELVITIA Cloud - Confirm Configuration successfully.", null));
                        }
                        else
                        {
                            result.IsDone = false;
                            result.SetFailReason(StrLocal.UnableConnectCC, apiResItem);
                            logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.ERROR, $"MELVITIA Cloud - Confirm Configuration failed. The action was finished by answer: {apiResItem.Response.Status} ({apiResItem.Response.Data}", null));
                        }
                    }
                    catch (Exception ex)
                    {
                        result.IsDone = false;
                        result.FailReason = StrLocal.UnableConnectCC;
                        logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.ERROR, "MELVITIA Cloud - Confirm Configuration failed.", ex));
                    }
                }
                else
                {
                    result.IsDone = false;
                    result.FailReason = StrLocal.NotSignedCC;
                    logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.ERROR, "MELVITIA Cloud - Confirm Configuration failed. " + result.FailReason + ". ", null));
                }
            });

            return result;
        }
        #endregion
        public static async Task<DeviceRightsResultModel> CheckDeviceRightsAsync(UriahCommon.Enums.DeviceSerieEnum serieId, string keyIdent, LogMessageEventHandler logEventHandler)
        {
            DeviceRightsResultModel deviceRightsResult = new DeviceRightsResultModel();

            // When not signed in, the default result is returned without logging or a network
            // call.
            if (!IsLogin)
                return deviceRightsResult;

            await Task.Run(() =>
            {
                try
                {
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                    // The series enum is first converted to the cloud's series id by
                    // SqlDataHelper; keyIdent is passed through as given.
                    var apiResItem = (ApiItem)melvitiaCloudApi.CheckDeviceRights(bearerToken, SqlDataHelper.EnumToSerieId(serieId), keyIdent);
                    if (apiResItem != null && apiResItem.Response.Status == System.Net.HttpStatusCode.OK)
                    {
                        try
                        {
                            var resRoot = JsonConvert.DeserializeObject<DeviceRightsVM>(apiResItem.Response.Data);
                            deviceRightsResult.IsDone = true;
                            deviceRightsResult.DeviceId = resRoot.DeviceId;
                            deviceRightsResult.DeviceRights = resRoot.DeviceRights;
                            logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.NONSENSE, $"MELVITIA Cloud - Checkind device rights is not done: {resRoot.DeviceRights}", null));
                        }
                        catch (Exception)
                        {
                            deviceRightsResult.IsDone = false;
                            deviceRightsResult.FailReason = "Fail parse data";
                            logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.ERROR, "MELVITIA Cloud - Checkind device rights is not done: " + deviceRightsResult.FailReason, null));
                        }
                    }
                    else
                    {
                        deviceRightsResult.IsDone = false;
                        deviceRightsResult.SetFailReason("", apiResItem);
                        logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.ERROR, "MELVITIA Cloud - Checkind device rights is not done: " + deviceRightsResult.FailReason, null));
                    }
                }
                catch (Exception ex)
                {
                    deviceRightsResult.IsDone = false;
                    deviceRightsResult.FailReason = StrLocal.UnableConnectCC;
                    logEventHandler?.Invoke(null, new LogMessageEventArgs(LogTypeEnum.ERROR, "MELVITIA Cloud - Checkind device rights is not done: " + deviceRightsResult.FailReason, ex));
                }
            });

            return deviceRightsResult;
        }



    }
}
