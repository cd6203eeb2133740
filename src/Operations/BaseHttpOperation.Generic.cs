/*
 * Builds signed HTTP requests for one typed operation and routes the server's response envelope
 * into handlers. GetRequestData serializes the request, forms the URL from the current server URL,
 * "api/", the controller/route pair and Code, and GetRequestRequiredHeaders fills each required
 * header from the static BaseHttpOperation.Configurations, signs with PVA4 when AuthorizationApp
 * is required and asks the session for the rest. SendRequest instead hands the serialized bytes to
 * the static BaseHttpOperation.RequestAction. On the way back, OnOperationResponse runs handlers
 * at once, while OperationResponseAction checks the envelope now and returns a closure to run
 * later; both share CallHandler and CallFailHandler. Configurations, or RequestAction for
 * SendRequest, must be set before any request is built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Sellerix.Common;
using Sellerix.Extensions;
using Sellerix.Logger;
using Sellerix.Protocol.BaseNetwork;
using Sellerix.Protocol.CustomOperations;
using Sellerix.Protocol.Http.Events;
using Sellerix.Protocol.Http.Helpers;
using Sellerix.Protocol.Http.Interfaces;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.Http.Security;
using Sellerix.Protocol.Http.Attributes;
using Sellerix.Protocol.Http.Enums;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Operations
{
    public abstract class BaseHttpOperation<TRequest, TResponse, TCodeType, TErrorType, TSession, TR1> : BaseOperation<TRequest, TResponse, TCodeType, TErrorType, TR1>, IBaseHttpOperation
        where TRequest : BaseHttpRequest
        where TResponse : BaseHttpResponse
        where TCodeType : struct
        where TErrorType : struct
        where TSession : ISessionPersistence
        where TR1 : IBaseDTO
    {
        /// <summary>
        /// Handler fed by OnProcessResponseSubscribe; it runs after the per-call handler on every
        /// successful response.
        /// </summary>
        protected OperationResponseHandler<TResponse> OnProcessResponseHandler;
        /// <summary>
        /// Typed pre- and post-process hooks, exposed to the base class through
        /// GetPreProcessHandler and GetPostProcessHandler as IBaseDTO wrappers.
        /// </summary>
        protected OperationProcessHandler<TR1> OnPreProcessHandler;
        protected OperationProcessHandler<TR1> OnPostProcessHandler;

        public abstract HttpMethodType HttpMethod { get; }
        protected abstract string ControllerName { get; }
        protected abstract string RouteName { get; }

        public abstract bool IsConcurred { get; }
        public abstract bool IsAsync { get; }
        private IList<string> _requiredRequestHeaders;
        /// <summary>
        /// The list is copied from RequiredRequestHeadersEnumerable on first read and cached, so
        /// later reads return the same mutable instance and edits to it affect every later request
        /// from this operation.
        /// </summary>
        public IList<string> RequiredRequestHeaders => _requiredRequestHeaders ??= new List<string>(RequiredRequestHeadersEnumerable);
        protected abstract IEnumerable<string> RequiredRequestHeadersEnumerable { get; }

        private IList<string> _requiredResponseHeaders;
        /// <summary>
        /// Cached the same way as the request header list: copied once on first read, then shared.
        /// </summary>
        public IList<string> RequiredResponseHeaders => _requiredResponseHeaders ??= new List<string>(RequiredResponseHeadersEnumerable);
        protected abstract IEnumerable<string> RequiredResponseHeadersEnumerable { get; }

        private string _canonicalUrl;

        /// <summary>
        /// Cached after the first read; with ControllerName "Cart" and RouteName "Add" it is
        /// "Cart/Add", which is both the URL path segment and the canonical URI that gets signed.
        /// </summary>
        public string GetCanonicalUrl => _canonicalUrl ??= $"{ControllerName}/{RouteName}";


        public void OnProcessResponseSubscribe(OperationResponseHandler<TResponse> @delegate)
        {
            // Delegate.Combine appends to the invocation list, so subscribing the same delegate
            // twice makes it run twice per response; null is ignored.
            if (@delegate != null) OnProcessResponseHandler = (OperationResponseHandler<TResponse>)Delegate.Combine(OnProcessResponseHandler, @delegate);
        }

        public void OnProcessResponseUnsubscribe(OperationResponseHandler<TResponse> @delegate)
        {
            // Delegate.Remove drops the last matching entry; a delegate that was never subscribed
            // leaves the list unchanged.
            if (@delegate != null) OnProcessResponseHandler = (OperationResponseHandler<TResponse>)Delegate.Remove(OnProcessResponseHandler, @delegate);
        }

        protected override OperationProcessHandler<IBaseDTO> GetPreProcessHandler()
        {
            // Returns null rather than a wrapper when no hook is set; the lambda reads the field
            // when it is called, so a hook replaced later is the one that runs, and a DTO of
            // another type throws at the cast.
            return OnPreProcessHandler == null ? null : r => OnPreProcessHandler((TR1)r);
        }

        protected override OperationProcessHandler<IBaseDTO> GetPostProcessHandler()
        {
            return OnPostProcessHandler == null ? null : r => OnPostProcessHandler((TR1)r);
        }

        /// <summary>
        /// Passes the verb's enum name (for example "Post"), the canonical URI, canonical header
        /// block, signed-header list, body hash, algorithm label, the literal "api", AppVersion and
        /// AppKey to PVA4.GetSignature, whose result becomes the header value.
        /// </summary>
        private string GenerateAuthorizationHeader(string canonicalUri, DateTime date, string canonicalHeaders, string hashedRequestPayload, IConfigurationsPersistence configurations)
        {
            return PVA4.GetSignature(date, HttpMethod.ToString(), canonicalUri, canonicalHeaders, Constants.SignedHeaders, hashedRequestPayload, Constants.Algorithm,
                "api", configurations.AppVersion, configurations.AppKey);
        }

        public Dictionary<string, string> GetHeaders(ISessionPersistence session, byte[] dataBytes, string canonicalUri)
        {
            return GetRequestRequiredHeaders(session, dataBytes, canonicalUri);
        }

        /// <summary>
        /// Throws InvalidOperationException when Configurations is unset. Listing a known header
        /// twice makes Dictionary.Add throw ArgumentException. Names this method cannot resolve and
        /// the session does not fill are only logged, and the headers are returned without them.
        /// </summary>
        private Dictionary<string, string> GetRequestRequiredHeaders(ISessionPersistence session, byte[] dataBytes, string canonicalUri)
        {
            if (BaseHttpOperation.Configurations == null)
            {
                throw new InvalidOperationException($"{nameof(BaseHttpOperation)}.{nameof(BaseHttpOperation.Configurations)} is not set");
            }

            Dictionary<string, string> headers = new Dictionary<string, string>();

            // Collects the required names that no case below handles, so the session can supply
            // their values.
            HashSet<string> personalHeaders = new HashSet<string>();
            foreach (string headerName in RequiredRequestHeaders)
            {
                switch (headerName)
                {
                    case Constants.HeaderX_APP_V:
                        headers.Add(headerName, BaseHttpOperation.Configurations.AppVersion);
                        break;
                    case Constants.HeaderX_APP_ID:
                        headers.Add(headerName, BaseHttpOperation.Configurations.AppId);
                        break;
                    case Constants.HeaderContentType:
                        headers.Add(headerName, BaseHttpOperation.Configurations.ContentType);
                        break;
                    case Constants.HeaderContentEncoding:
                        headers.Add(headerName, BaseHttpOperation.Configurations.ContentEncoding);
                        break;
                    case Constants.HeaderAuthorizationApp:
                        // One timestamp feeds both the x-pva-date header and the signature, so the
                        // header and the signed date always match.
                        DateTime date = CustomDate.DateTimeFromSeconds(CustomDate.Now);
                        string dateRequest = PVA4.RequestDate(date);

                        // The default string comparer orders these keys as Content-Type, host,
                        // x-pva-date, the same order as Constants.SignedHeaders.
                        SortedDictionary<string, string> signedHeaders = new SortedDictionary<string, string>();
                        signedHeaders.Add(Constants.HeaderContentType, BaseHttpOperation.Configurations.ContentType);
                        // The signed host value is the full current server URL from configuration,
                        // not a bare host name.
                        signedHeaders.Add(Constants.HeaderHost, BaseHttpOperation.Configurations.GetCurrentServerUrl());
                        signedHeaders.Add(Constants.HeaderDate, dateRequest);

                        headers.Add(Constants.HeaderDate, dateRequest);

                        // The hex hash of the exact bytes that will be sent goes into the x-pva
                        // header and into the signature; changing the body after this point would
                        // break the match.
                        string hashedRequestPayload = PVA4.Hash(dataBytes).Hex();
                        headers.Add(Constants.HeaderContentSHA256, hashedRequestPayload);

                        StringBuilder sb = new StringBuilder();
                        foreach (KeyValuePair<string, string> signedHeader in signedHeaders)
                        {
                            // Each line is "name:value\n" with the name lowercased and the value
                            // trimmed, for example "content-type:application/json\n" when
                            // ContentType is application/json.
                            sb.AppendFormat("{0}:{1}\n", signedHeader.Key.ToLowerInvariant(), signedHeader.Value.Trim());
                        }

                        // The signature goes under the AuthorizationApp name, in addition to the
                        // date and hash headers added above.
                        headers.Add(headerName, GenerateAuthorizationHeader(canonicalUri, date, sb.ToString(), hashedRequestPayload, BaseHttpOperation.Configurations));
                        break;
                    default:
                        personalHeaders.Add(headerName);
                        break;
                }
            }

            // The session writes into the same dictionary, so it can add values for the collected
            // names and can also see every header already set.
            session.GetRequestRequiredHeaderValues(personalHeaders, headers);

            // Removes every name the session filled; each one still missing is logged as a warning
            // for this operation's Code and CodeName.
            personalHeaders.ExceptWith(headers.Keys);
            foreach (string header in personalHeaders)
            {
                InternalLog.Log.ByLevel(LogLevel.Warning, "[{0}] '{1}' GetRequestRequiredHeaders: please add case for header: {2}",
                    Code, CodeName, header);
            }

            return headers;
        }

        /// <summary>
        /// Logs before checking Configurations, so a request is logged even when building it then
        /// throws.
        /// </summary>
        public RequestData GetRequestData<T>(T request, ISessionPersistence sessionPersistence) where T : BaseHttpRequest
        {
            LogRequest(request);
            if (BaseHttpOperation.Configurations == null)
            {
                throw new InvalidOperationException($"{nameof(BaseHttpOperation)}.{nameof(BaseHttpOperation.Configurations)} is not set");
            }

            // These bytes serve as both the request body and the payload that gets hashed for the
            // signature.
            byte[] dataBytes = Serializer.Serialize(request);
            string canonicalUrl = GetCanonicalUrl;
            // The server URL is joined to "api/" with no separator, so with canonical "Cart/Add"
            // the tail is "api/Cart/Add/" followed by Code's string form.
            string url = $"{BaseHttpOperation.Configurations.GetCurrentServerUrl()}api/{canonicalUrl}/{Code}";
            // Only controller/route is signed as the canonical URI; the server URL, "api/" and
            // Code are left out of it.
            Dictionary<string, string> headers = GetHeaders(sessionPersistence, dataBytes, canonicalUrl);
            return new RequestData(dataBytes, url, headers);
        }

        public RequestData GetRequestData(BaseHttpRequest baseRequest, ISessionPersistence sessionPersistence)
        {
            // A request of any other type throws InvalidCastException here, before serialization.
            TRequest request = (TRequest)baseRequest;
            return GetRequestData<TRequest>(request, sessionPersistence);
        }

        /// <summary>
        /// Builds no URL or headers here; the static transport delegate receives this operation,
        /// the serialized bytes, the session and the three callbacks bundled together.
        /// </summary>
        public void SendRequest(TRequest request, ISessionPersistence sessionPersistence, OperationResponseHandler<TResponse> onProcessResponse = null, FailHandler onFail = null, SuccessHandler onSuccess = null)
        {
            LogRequest(request);
            // Checked after logging, so the request is logged even when no transport has been set.
            if (BaseHttpOperation.RequestAction == null) throw new InvalidOperationException($"{nameof(BaseHttpOperation)}.{nameof(BaseHttpOperation.RequestAction)} is not set");
            BaseHttpOperation.RequestAction(this, Serializer.Serialize(request), sessionPersistence, new BaseHttpCallbacks(onProcessResponse, onFail, onSuccess));
        }

        protected override IOperationResponse ResponseInstance()
        {
            return new CustomHttpOperationResponse();
        }

        /// <summary>
        /// Handles the response at once. A null envelope throws. An envelope for another operation
        /// code is logged and dropped without calling any callback. A nonzero ReturnCode takes the
        /// fail path; zero takes the success path.
        /// </summary>
        public void OnOperationResponse(byte[] bytes, ISessionPersistence sessionPersistence, Dictionary<string, string> headers, BaseHttpCallbacks callbacks)
        {
            CustomHttpOperationResponse operationResponse = Serializer.Deserialize<CustomHttpOperationResponse>(bytes) 
                                                            ?? throw new Exception("Failed to deserialize CustomHttpOperationResponse");

            if (operationResponse.OperationCode != Code)
            {
                InternalLog.Log.ByLevel(LogLevel.Warning, "[{0}] '{1}' OnOperationResponse different response operationCode: {2}",
                    Code, CodeName, operationResponse.OperationCode);
                return;
            }
            
            if (operationResponse.ReturnCode != 0)
            {
                // Logged as Error when the caller supplied a fail handler, and as Warning
                // otherwise.
                InternalLog.Log.ByLevel(callbacks.FailHandler == null ? LogLevel.Warning : LogLevel.Error, 
                    "[{0}] '{1}' OnOperationResponse errorCode: {2} debugMessage: \"{3}\"",
                    Code, CodeName, operationResponse.ReturnCode, operationResponse.DebugMessage);
                CallFailHandler(operationResponse, callbacks.FailHandler);
                return;
            }

            // The session and the stored handler are cast to this operation's types; a mismatch
            // throws InvalidCastException.
            CallHandler(operationResponse, (TSession)sessionPersistence, headers, (OperationResponseHandler<TResponse>)callbacks.OperationResponseHandler, callbacks.SuccessHandler);
        }

        /// <summary>
        /// Deferred variant of OnOperationResponse: deserialization, code checks and parameter
        /// extraction all run now, and only the handler calls are returned as a closure. A
        /// mismatched operation code becomes a fail action here instead of being dropped silently.
        /// </summary>
        public Action OperationResponseAction(byte[] bytes, ISessionPersistence sessionPersistence, Dictionary<string, string> headers, BaseHttpCallbacks callbacks)
        {
            CustomHttpOperationResponse operationResponse = Serializer.Deserialize<CustomHttpOperationResponse>(bytes)
                                                            ?? throw new Exception("Failed to deserialize CustomHttpOperationResponse");

            if (operationResponse.OperationCode != Code)
            {
                InternalLog.Log.ByLevel(LogLevel.Warning, "[{0}] '{1}' OnOperationResponse different response operationCode: {2}",
                    Code, CodeName, operationResponse.OperationCode);
                // No changed DTO is read from an envelope of another operation, so pre- and
                // post-processing receive default(TR1).
                TR1 changedDTO = default;
                // Callbacks are copied into locals so the returned closure does not read the
                // callbacks object when it runs later.
                FailHandler callbacksFailHandler = callbacks.FailHandler;
                return () => CallFailHandler(operationResponse, callbacksFailHandler, changedDTO);
            }
            
            if (operationResponse.ReturnCode != 0)
            {
                InternalLog.Log.ByLevel(callbacks.FailHandler == null ? LogLevel.Warning : LogLevel.Error, 
                    "[{0}] '{1}' OnOperationResponse errorCode: {2} debugMessage: \"{3}\"",
                    Code, CodeName, operationResponse.ReturnCode, operationResponse.DebugMessage);
                // The changed DTO is extracted even on failure, so the deferred fail path still
                // runs pre- and post-processing with it.
                TR1 changedDTO = operationResponse.GetChangedFromParameters<TR1>();
                FailHandler callbacksFailHandler = callbacks.FailHandler;
                return () => CallFailHandler(operationResponse, callbacksFailHandler, changedDTO);
            }

            
            TResponse response = operationResponse.GetResponseFromParameters<TResponse>();

            // A missing response throws at once rather than inside the returned action.
            if (response == null)
            {
                throw new Exception("Failed to deserialize response");
            }
            
            TR1 changeDTO = operationResponse.GetChangedFromParameters<TR1>();
            OperationResponseHandler<TResponse> responseHandler = (OperationResponseHandler<TResponse>)callbacks.OperationResponseHandler;
            SuccessHandler successHandler = callbacks.SuccessHandler;
            TSession persistence = (TSession)sessionPersistence;
            // Captures the already extracted response and DTO, so running the action does not
            // touch the envelope again.
            return () => CallHandler(persistence, headers, responseHandler, successHandler, changeDTO, response);
        }

        /// <summary>
        /// Pulls the response and changed DTO from the envelope and delegates; the response is not
        /// null-checked here, unlike in OperationResponseAction.
        /// </summary>
        protected virtual void CallHandler(IOperationResponse operationResponse, TSession sessionPersistence,
            Dictionary<string, string> headers, OperationResponseHandler<TResponse> onProcessResponseHandler,
            SuccessHandler onSuccess)
        {
            TResponse response = operationResponse.GetResponseFromParameters<TResponse>();
            TR1 changedDTO = operationResponse.GetChangedFromParameters<TR1>();
            
            CallHandler(sessionPersistence, headers, onProcessResponseHandler, onSuccess, changedDTO, response);
        }
        
        /// <summary>
        /// Success order: pre-process with the DTO, header hook, response logging and hooks,
        /// post-process, onSuccess, then Success; reordering would change what each hook sees, for
        /// example response handlers running before pre-processing.
        /// </summary>
        public virtual void CallHandler(TSession sessionPersistence, Dictionary<string, string> headers, OperationResponseHandler<TResponse> onProcessResponseHandler, SuccessHandler onSuccess, [AllowNull] TR1 changedDTO, TResponse response)
        {
            PreProcessResponse(changedDTO);

            OnResponseHeadersInner(headers, sessionPersistence);
            
            ProcessResponse(sessionPersistence, onProcessResponseHandler, response);

            PostProcessResponse(changedDTO);

            onSuccess?.Invoke();
            
            Success();
        }

        private void ProcessResponse(TSession sessionPersistence,
            OperationResponseHandler<TResponse> onProcessResponseHandler, TResponse response)
        {
            // Logs the response, then runs the subclass hook, then the per-call handler, then
            // subscribers, so subclasses see the response before any outside handler.
            LogResponse(response);
            
            OnResponseInner(response, sessionPersistence);
            
            onProcessResponseHandler?.Invoke(response);
            OnProcessResponseHandler?.Invoke(response);
        }

        /// <summary>
        /// Reads the changed DTO from the envelope, then takes the shared fail path below.
        /// </summary>
        public override void CallFailHandler(IOperationResponse operationResponse, FailHandler onFail = null)
        {
            TR1 changedDTO = operationResponse.GetChangedFromParameters<TR1>();
            CallFailHandler(operationResponse, onFail, changedDTO);
        }

        /// <summary>
        /// Failure still runs pre- and post-processing with the changed DTO but skips every
        /// response handler, then calls onFail with ReturnCode and DebugMessage before Fail.
        /// </summary>
        public virtual void CallFailHandler(IOperationResponse operationResponse, FailHandler onFail, [AllowNull] TR1 changedDTO)
        {
            PreProcessResponse(changedDTO);
            PostProcessResponse(changedDTO);
            
            onFail?.Invoke(operationResponse.ReturnCode, operationResponse.DebugMessage);
            
            Fail(operationResponse);
        }

        /// <summary>
        /// Empty hook for subclasses; it runs before any response handler sees the response.
        /// </summary>
        protected virtual void OnResponseInner(TResponse response, TSession sessionPersistence)
        {
        }

        /// <summary>
        /// Empty hook for subclasses; it gets the response headers before the response body is
        /// processed.
        /// </summary>
        protected virtual void OnResponseHeadersInner(Dictionary<string, string> headers, TSession sessionPersistence)
        {
        }
    }
}
