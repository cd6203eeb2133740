/*
 * Tests request building and sending on the recording LoginOperation. GetRequestData must
 * serialize the body, build the URL, fill required headers from configuration and session, sign
 * the request, and throw without configuration. SendRequest must hand the operation, body, session
 * and callbacks to the static RequestAction, and throw when none is installed.
 */
using System;
using System.Globalization;
using Sellerix.Extensions;
using Sellerix.Protocol.BaseNetwork;
using Sellerix.Protocol.CustomOperations;
using Sellerix.Protocol.Http.Operations;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.Http.Security;
using Xunit;

namespace Sellerix.Protocol.Http.Tests
{
    public class RequestTests
    {
        [Fact]
        public void GetRequestData_BuildsBodyUrlAndSignedHeaders()
        {
            var log = new TestLog();
            InternalLog.Init(log);
            BaseHttpOperation.Configurations = new TestConfigurations();
            var operation = new LoginOperation();
            var request = new LoginRequest { Name = "alice" };

            RequestData data = operation.GetRequestData(request, new TestSession());

            // Server URL, then api, then controller user, route login and TestCode.Login, which is
            // 7.
            Assert.Equal("http://localhost/api/user/login/7", data.Url);
            Assert.Equal("alice", Serializer.Deserialize<LoginRequest>(data.DataBytes).Name);
            var headers = data.Headers;
            Assert.Equal("app", headers["X-APP-ID"]);
            Assert.Equal("1.0", headers["X-APP-V"]);
            Assert.Equal("application/json", headers["Content-Type"]);
            Assert.Equal("identity", headers["Content-Encoding"]);
            Assert.Equal("token-1", headers["X-SESSION"]);
            // X-MISSING is required but neither configuration nor session fills it, so it is
            // dropped and a warning ending with its name is logged.
            Assert.False(headers.ContainsKey("X-MISSING"));
            Assert.Contains(log.Lines, line => line.StartsWith("Warning") && line.EndsWith("X-MISSING"));

            // x-pva carries the hex hash of the exact body bytes.
            string hash = PVA4.Hash(data.DataBytes).Hex();
            Assert.Equal(hash, headers["x-pva"]);
            string date = headers["x-pva-date"];
            // The signing time is read back from x-pva-date so the signature can be recomputed
            // here.
            var signedAt = DateTime.ParseExact(date, "yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
            // AuthorizationApp holds only the bare signature, not the full header form PVA4Tests
            // checks. The signature is recomputed with the lower-case content-type, host and date
            // as canonical headers and the configured AppKey as secret.
            Assert.Equal(PVA4.GetSignature(signedAt, "Post", "user/login",
                    $"content-type:application/json\nhost:http://localhost/\nx-pva-date:{date}\n",
                    "Content-Type;host;x-pva-date", hash, "PVA4-HMAC-SHA256", "api", "1.0", "secret"),
                headers["AuthorizationApp"]);
            // Seven required names minus X-MISSING leaves six; adding x-pva and x-pva-date makes
            // eight.
            Assert.Equal(8, headers.Count);

            // The overload taking the base request type gives the same URL and body.
            RequestData untyped = operation.GetRequestData((BaseHttpRequest)request, new TestSession());
            Assert.Equal(data.Url, untyped.Url);
            Assert.Equal(data.DataBytes, untyped.DataBytes);

            BaseHttpOperation.Configurations = null;
            Assert.Throws<InvalidOperationException>(() => operation.GetRequestData(request, new TestSession()));
        }

        [Fact]
        public void SendRequest_HandsRequestToRequestAction()
        {
            var operation = new LoginOperation();
            var session = new TestSession();
            OperationResponseHandler<LoginResponse> onResponse = r => { };
            FailHandler onFail = (code, message) => { };
            SuccessHandler onSuccess = () => { };
            object[] sent = null;
            // Captures what SendRequest passes instead of sending anything.
            BaseHttpOperation.RequestAction = (op, bytes, s, callbacks) =>
            {
                sent = new object[] { op, Serializer.Deserialize<LoginRequest>(bytes).Name, s, callbacks };
                return true;
            };

            operation.SendRequest(new LoginRequest { Name = "bob" }, session, onResponse, onFail, onSuccess);

            Assert.Same(operation, sent[0]);
            Assert.Equal("bob", sent[1]);
            Assert.Same(session, sent[2]);
            // The three callbacks arrive bundled in one BaseHttpCallbacks holding the very same
            // delegate instances.
            var callbacks = (BaseHttpCallbacks)sent[3];
            Assert.Same(onResponse, callbacks.OperationResponseHandler);
            Assert.Same(onFail, callbacks.FailHandler);
            Assert.Same(onSuccess, callbacks.SuccessHandler);

            BaseHttpOperation.RequestAction = null;
            // With no transport installed SendRequest throws; the callbacks are optional
            // arguments.
            Assert.Throws<InvalidOperationException>(() => operation.SendRequest(new LoginRequest(), session));
        }
    }
}
