using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.RequestAndResponse
{
    /// <summary>
    /// Response data contract, stored in the parameters at the response key.
    /// </summary>
    public interface IBaseResponse : IBaseDTO
    {
    }
}
