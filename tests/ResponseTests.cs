/*
 * Tests how an operation handles a serialized response. The recording LoginOperation and callbacks
 * append one line per step, so each test compares the exact order of steps. OnOperationResponse
 * takes the success or fail path at once, or ignores another operation's code with a warning.
 * OperationResponseAction returns the same work as a deferred action.
 */
using System;
using System.Collections.Generic;
using Sellerix.Protocol.CustomOperations;
using Sellerix.Protocol.Http.Enums;
using Sellerix.Protocol.Http.Operations;
using Sellerix.Protocol.Http.RequestAndResponse;
using Xunit;

namespace Sellerix.Protocol.Http.Tests
{
    public class ResponseTests
    {
        /// <summary>
        /// Response headers handed in; OnResponseHeadersInner records the value of X.
        /// </summary>
        private static readonly Dictionary<string, string> Headers = new Dictionary<string, string> { ["X"] = "h" };

        /// <summary>
        /// Success order: pre-process on the DTO, response headers, OnResponseInner, the callback,
        /// subscribed handlers, post-process, onSuccess, and the Success hook last.
        /// </summary>
        private static readonly string[] SuccessSequence =
            { "pre 3", "headers h", "inner t", "handler t", "subscribed t", "post 3", "onSuccess", "Success" };

        /// <summary>
        /// Level 3 makes the lines read pre 3 and post 3. Any code other than 7 belongs to another
        /// operation.
        /// </summary>
        private static byte[] Success(byte code = 7) =>
            Serializer.Serialize(new CustomHttpOperationResponse(code, new LoginResponse { Token = "t" }, new PlayerDTO { Level = 3 }));

        private static BaseHttpCallbacks Callbacks(LoginOperation operation) => new BaseHttpCallbacks(
            (OperationResponseHandler<LoginResponse>)(r => operation.Calls.Add($"handler {r.Token}")),
            (code, message) => operation.Calls.Add($"onFail {code} {message}"),
            () => operation.Calls.Add("onSuccess"));

        private static LoginOperation Subscribed()
        {
            var operation = new LoginOperation();
            operation.OnProcessResponseSubscribe(r => operation.Calls.Add($"subscribed {r.Token}"));
            return operation;
        }

        [Fact]
        public void OnOperationResponse_RoutesToSuccessOrFailPath()
        {
            var operation = Subscribed();
            operation.OnOperationResponse(Success(), new TestSession(), Headers, Callbacks(operation));
            Assert.Equal(SuccessSequence, operation.Calls);

            operation = Subscribed();
            // Error code and no response contract. The DTO is still added, so pre- and
            // post-process run, but the response steps are skipped and onFail gets 32667 and the
            // message before the Fail hook.
            var failed = new CustomHttpOperationResponse(7, (short)HttpErrorCode.InvalidRequestModel, null) { DebugMessage = "bad" };
            failed.AddToParameters(new PlayerDTO { Level = 3 });
            operation.OnOperationResponse(Serializer.Serialize(failed), new TestSession(), Headers, Callbacks(operation));
            Assert.Equal(new[] { "pre 3", "post 3", "onFail 32667 bad", "Fail 32667" }, operation.Calls);
        }

        [Fact]
        public void OnOperationResponse_OtherOperationsCode_LogsWarningAndCallsNothing()
        {
            var log = new TestLog();
            InternalLog.Init(log);
            var operation = Subscribed();

            // Code 9 is not this operation's 7.
            operation.OnOperationResponse(Success(9), new TestSession(), Headers, Callbacks(operation));

            Assert.Empty(operation.Calls);
            // The warning names the operation's code and name and the response's code.
            Assert.Equal("Warning [7] 'Login' OnOperationResponse different response operationCode: 9", Assert.Single(log.Lines));
        }

        [Fact]
        public void OperationResponseAction_RunsSequenceWhenInvoked()
        {
            var operation = Subscribed();
            // Nothing runs until the returned action is invoked.
            Action action = operation.OperationResponseAction(Success(), new TestSession(), Headers, Callbacks(operation));
            Assert.Empty(operation.Calls);
            action();
            Assert.Equal(SuccessSequence, operation.Calls);

            operation = Subscribed();
            // Through the action a mismatched code is not ignored: it takes the fail path with
            // return code 0 and no message text.
            operation.OperationResponseAction(Success(9), new TestSession(), Headers, Callbacks(operation))();
            Assert.Equal(new[] { "onFail 0 ", "Fail 0" }, operation.Calls);

            byte[] noResponse = Serializer.Serialize(new CustomHttpOperationResponse(7));
            // A response without a response contract throws as soon as the action is built, before
            // anything runs.
            Assert.Throws<Exception>(() => operation.OperationResponseAction(noResponse, new TestSession(), Headers, Callbacks(operation)));
        }

        [Fact]
        public void UnsubscribedHandler_NoLongerRuns()
        {
            var operation = new LoginOperation();
            OperationResponseHandler<LoginResponse> handler = r => operation.Calls.Add("subscribed");
            operation.OnProcessResponseSubscribe(handler);
            // Unsubscribing the same delegate instance removes it, while the onResponse callback
            // still runs.
            operation.OnProcessResponseUnsubscribe(handler);

            operation.OnOperationResponse(Success(), new TestSession(), Headers, Callbacks(operation));

            Assert.DoesNotContain("subscribed", operation.Calls);
            Assert.Contains("handler t", operation.Calls);
        }
    }
}
