using System;
using System.Text;
using Newtonsoft.Json.Linq;

namespace JwtTokenDecode
{
    /// <summary>
    /// Reads the cloud's answer to a sign-in: the bearer token (a JWT), how long it is valid for,
    /// and its expiry (the token's exp claim).
    /// </summary>
    public static class Decode
    {
        #region Methods

        /// <summary>
        /// Reads the answer (JSON with Token and ValidFor, in minutes). False when it holds no
        /// token; the expiry is null when the token carries none.
        /// </summary>
        public static bool ParseLoginResponse(string responseData, out string bearer, out int bearerValidFor, out DateTime? bearerExpiresAtUTC)
        {
            bearer = null;
            bearerValidFor = 0;
            bearerExpiresAtUTC = null;
            try
            {
                JObject answer = JObject.Parse(responseData);
                bearer = (string)answer["Token"];
                if (string.IsNullOrEmpty(bearer))
                    return false;
                bearerValidFor = (int?)answer["ValidFor"] ?? 0;
                bearerExpiresAtUTC = ExpiresAtUTC(bearer);
                return true;
            }
            catch (Exception)
            {
                bearer = null;
                return false;
            }
        }

        /// <summary>
        /// The exp claim (seconds since 1970, UTC) of the token's payload, null when there is none.
        /// </summary>
        private static DateTime? ExpiresAtUTC(string token)
        {
            string[] parts = token.Split('.');
            if (parts.Length != 3)
                return null;
            string payload = parts[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            long? exp = (long?)JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)))["exp"];
            return exp.HasValue ? DateTimeOffset.FromUnixTimeSeconds(exp.Value).UtcDateTime : (DateTime?)null;
        }

        #endregion
    }
}
