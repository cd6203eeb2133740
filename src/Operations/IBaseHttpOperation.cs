/*
 * Untyped contract for an HTTP operation, used without knowing its request or response types. It
 * exposes the verb, the required headers, the canonical URL and request building as RequestData.
 * Responses come in through two entry points: OnOperationResponse runs handlers at once, while
 * OperationResponseAction checks the bytes immediately and returns an Action that runs them later.
 * The generic BaseHttpOperation implements it.
 */
using System;
using System.Collections.Generic;
using Sellerix.Protocol.BaseNetwork;
using Sellerix.Protocol.CustomOperations;
using Sellerix.Protocol.Http.Enums;
using Sellerix.Protocol.Http.Interfaces;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Operations
{
    public interface IBaseHttpOperation : IBaseOperation, INetworkAction
    {
        bool IsConcurred { get; }
        bool IsAsync { get; }
        IList<string> RequiredRequestHeaders { get; }
        IList<string> RequiredResponseHeaders { get; }

        string GetCanonicalUrl { get; }

        Dictionary<string, string> GetHeaders(ISessionPersistence session, byte[] dataBytes, string canonicalUri);

        RequestData GetRequestData<T>(T request, ISessionPersistence sessionPersistence) where T : BaseHttpRequest;
        /// <summary>
        /// The untyped overload relies on the implementation casting the request to its own request
        /// type.
        /// </summary>
        RequestData GetRequestData(BaseHttpRequest request, ISessionPersistence sessionPersistence);

        void OnOperationResponse(
            byte[] bytes,
            ISessionPersistence sessionPersistence,
            Dictionary<string, string> headers,
            BaseHttpCallbacks callbacks);
        
        Action OperationResponseAction(
            byte[] bytes,
            ISessionPersistence sessionPersistence,
            Dictionary<string, string> headers,
            BaseHttpCallbacks callbacks);

        HttpMethodType HttpMethod { get; }
    }
}
