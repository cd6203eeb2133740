/*
 * Shared string and byte constants for HTTP requests: header names, the JSON content type, gzip
 * encoding, and the names and algorithm label used when signing requests.
 */
namespace Sellerix.Protocol.Http.Helpers
{
    public static class Constants
    {
        public const string HeaderContentType = "Content-Type";
        public const string HeaderAcceptEncoding = "Accept-Encoding";

        public const string ContentType = "application/json";

        public const string HeaderContentEncoding = "Content-Encoding";
        public const string ContentEncodingGzip = "gzip";

        public const string HeaderAuth = "Authorization";

        public const string HeaderX_APP_ID = "X-APP-ID";
        public const string HeaderX_APP_V = "X-APP-V";
        public const string HeaderX_APP_KEY = "X-APP-KEY";
        public const string HeaderAcceptLanguage = "Accept-Language";
        public const string HeaderX_APP_PLATFORM = "X-APP-PLATFORM";
        public const string HeaderX = "X";
        public const string HeaderWWW_Authenticate = "WWW-Authenticate";

        /// <summary>
        /// Header names defined here but not read by any of the code that builds or signs requests.
        /// </summary>
        public const string HeaderX_STATUS = "X_STATUS";
        public const string HeaderX_BODY = "X_BODY";

        public const string HeaderAuthorizationApp = "AuthorizationApp";
        /// <summary>
        /// Carries the request date in the same text form that is signed, so the receiver can
        /// rebuild the canonical headers.
        /// </summary>
        public const string HeaderDate = "x-pva-date";
        /// <summary>
        /// Holds the hex hash of the serialized request body, sent alongside the signature that
        /// also covers it.
        /// </summary>
        public const string HeaderContentSHA256 = "x-pva";
        public const string Algorithm = "PVA4-HMAC-SHA256";

        public const string HeaderHost = "host";

        /// <summary>
        /// Evaluates to "Content-Type;host;x-pva-date", the same three keys that the
        /// AuthorizationApp branch puts into its sorted signed-header map.
        /// </summary>
        public static readonly string SignedHeaders = $"{HeaderContentType};{HeaderHost};{HeaderDate}";
        
        public const byte ChangedPropertiesDTOParamKey = 0;
        public const byte ResponseParamKey = 1;
    }
}
