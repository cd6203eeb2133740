/*
 * Test doubles for the library: a byte code enum, request, response and DTO contracts, fixed
 * configuration, a session filling one header, and a logger keeping lines. It also defines a
 * LoginOperation that records every step of the response sequence. The tests drive that operation
 * through GetRequestData and OnOperationResponse, then compare its Calls list and the logger's
 * Lines with expected sequences.
 */
using System.Collections.Generic;
using Sellerix.Logger;
using Sellerix.Protocol.Http.Enums;
using Sellerix.Protocol.Http.Helpers;
using Sellerix.Protocol.Http.Interfaces;
using Sellerix.Protocol.Http.Operations;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;
using Xunit;

// The library's configuration, transport hook and logger are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sellerix.Protocol.Http.Tests
{
    /// <summary>
    /// Login is 7 and appears in the URL; LevelUp is 8 and becomes the event Code.
    /// </summary>
    public enum TestCode : byte { Login = 7, LevelUp = 8 }

    public class LoginRequest : BaseHttpRequest
    {
        public string Name { get; set; }
    }

    public class LoginResponse : BaseHttpResponse
    {
        public string Token { get; set; }
    }

    public class PlayerDTO : IBaseDTO
    {
        /// <summary>
        /// Level is the only property, so recorded lines read like pre 3.
        /// </summary>
        public int Level { get; set; }
    }

    public class TestConfigurations : IConfigurationsPersistence
    {
        public string AppId => "app";
        public string AppVersion => "1.0";
        /// <summary>
        /// RequestTests recomputes the signature with this value as the secret.
        /// </summary>
        public string AppKey => "secret";
        public string ContentEncoding => "identity";
        public string ContentType => Constants.ContentType;
        public string Environment => "local";
        /// <summary>
        /// Only the local environment has a server URL; any other gives null.
        /// </summary>
        public string GetServerUrl(string environment) => environment == "local" ? "http://localhost/" : null;
    }

    /// <summary>
    /// Fills X-SESSION and leaves every other name out.
    /// </summary>
    public class TestSession : ISessionPersistence
    {
        public void GetRequestRequiredHeaderValues(HashSet<string> requestRequiredHeader, Dictionary<string, string> headerValues)
        {
            if (requestRequiredHeader.Contains("X-SESSION")) headerValues.Add("X-SESSION", "token-1");
        }
    }

    public class TestLog : ILog
    {
        public readonly List<string> Lines = new List<string>();

        /// <summary>
        /// Each line is the level name, a space and the message, which tests match with StartsWith,
        /// EndsWith or equality.
        /// </summary>
        public void Log(LogLevel level, string message) => Lines.Add($"{level} {message}");
    }

    /// <summary>
    /// Records every step of the response sequence in Calls.
    /// </summary>
    public class LoginOperation : BaseHttpOperation<LoginRequest, LoginResponse, TestCode, HttpErrorCode, TestSession, PlayerDTO>
    {
        /// <summary>
        /// Filled by the handlers, the overrides and the tests' callbacks, so one list shows the
        /// full order of steps.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        public LoginOperation()
        {
            OnPreProcessHandler = dto => Calls.Add($"pre {dto.Level}");
            OnPostProcessHandler = dto => Calls.Add($"post {dto.Level}");
        }

        protected override TestCode OperationCode => TestCode.Login;
        public override HttpMethodType HttpMethod => HttpMethodType.Post;
        protected override string ControllerName => "user";
        protected override string RouteName => "login";
        public override bool IsConcurred => false;
        public override bool IsAsync => false;

        /// <summary>
        /// Nobody fills X-MISSING, which tests that it is dropped with a warning; TestSession fills
        /// X-SESSION.
        /// </summary>
        protected override IEnumerable<string> RequiredRequestHeadersEnumerable => new[]
        {
            Constants.HeaderX_APP_ID, Constants.HeaderX_APP_V, Constants.HeaderContentType,
            Constants.HeaderContentEncoding, Constants.HeaderAuthorizationApp, "X-SESSION", "X-MISSING"
        };

        protected override IEnumerable<string> RequiredResponseHeadersEnumerable => new string[0];

        /// <summary>
        /// Reads header X, so the headers passed in must contain that key.
        /// </summary>
        protected override void OnResponseHeadersInner(Dictionary<string, string> headers, TestSession sessionPersistence) => Calls.Add($"headers {headers["X"]}");
        protected override void OnResponseInner(LoginResponse response, TestSession sessionPersistence) => Calls.Add($"inner {response.Token}");
        /// <summary>
        /// Success and Fail record the last step of each path.
        /// </summary>
        protected override void Success() => Calls.Add("Success");
        protected override void Fail(IOperationResponse operationResponse) => Calls.Add($"Fail {operationResponse.ReturnCode}");
    }
}
