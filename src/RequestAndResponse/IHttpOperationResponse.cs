using Sellerix.Protocol.RequestAndResponse;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    /// <summary>
    /// HTTP operation that is also a decoded operation response.
    /// </summary>
    public interface IHttpOperationResponse : IHttpOperation, IOperationResponse
    {
    }
}
