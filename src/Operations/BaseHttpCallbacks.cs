/*
 * Groups the three handlers that travel with a request to BaseHttpOperation.RequestAction: an
 * untyped response handler, a failure handler and a success handler, each a public mutable field.
 */
using Sellerix.Protocol.CustomOperations;

namespace Sellerix.Protocol.Http.Operations
{
    public class BaseHttpCallbacks
    {
        public object OperationResponseHandler;
        public FailHandler FailHandler;
        public BaseNetwork.SuccessHandler SuccessHandler;

        public BaseHttpCallbacks(object operationResponseHandler, FailHandler failHandler,
            BaseNetwork.SuccessHandler successHandler)
        {
            OperationResponseHandler = operationResponseHandler;
            FailHandler = failHandler;
            SuccessHandler = successHandler;
        }
    }
}
