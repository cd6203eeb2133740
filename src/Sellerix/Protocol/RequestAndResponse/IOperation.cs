using System.Collections.Generic;

namespace Sellerix.Protocol.RequestAndResponse
{
    /// <summary>
    /// Operation code and its serialized parameters, keyed by parameter key.
    /// </summary>
    public interface IOperation
    {
        byte OperationCode { get; set; }
        Dictionary<byte, List<byte>> Parameters { get; set; }
    }
}
