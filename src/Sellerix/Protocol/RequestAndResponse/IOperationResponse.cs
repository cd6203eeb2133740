using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.RequestAndResponse
{
    /// <summary>
    /// Decoded operation response. ReturnCode 0 is success; any other value is an error code with
    /// an optional DebugMessage.
    /// </summary>
    public interface IOperationResponse
    {
        short ReturnCode { get; }
        string DebugMessage { get; }

        T GetResponseFromParameters<T>() where T : IBaseResponse;
        T GetChangedFromParameters<T>() where T : IBaseDTO;
    }
}
