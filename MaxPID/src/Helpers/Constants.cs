using System;

namespace MaxPID.Helpers
{
    public class Constants
    {
        /// <summary>
        /// format: {Protocol}://{Address}; [example=http://192.168.0.1 or http://localhost]
        /// The environment variable MAXPID_BASE_URL sets it when present.
        /// </summary>
        public static string BaseUrl = Environment.GetEnvironmentVariable("MAXPID_BASE_URL") ?? "https://api.example";

        /// <summary>
        /// Storage key for the token's expiry, stored beside AccountTokenKey.
        /// </summary>
        public const string AccountTokenKeyExpiration = "account.token.expiration";
        public const string AccountTokenKey = "account.token";
        /// <summary>
        /// {0} is filled by string.Format.
        /// </summary>
        public const string CachedVersionFormat = "MaxPIDApp.cachedversion.{0}";

        /// <summary>
        /// Key for settings saved to local storage [MaxPIDApp.db.version]
        /// </summary>
        public const string DatabaseVersionKey = "MaxPIDApp.db.version";
        /// <summary>
        /// Prefix for embedded resource names; the file name is appended.
        /// </summary>
        public const string ImageResourcePath = "MaxPIDApp.Resources.";

        /// <summary>
        /// Format of date used in the app
        /// use this string when converting dates to string
        /// </summary>
        public const string DateFormat = "dd/MM/yyyy HH:mm:ss";
    }
}
