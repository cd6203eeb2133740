namespace Sellerix.Protocol.RequestAndResponse
{
    /// <summary>
    /// Request data contract, serialized as the request body.
    /// </summary>
    public interface IBaseRequest
    {
    }
}
