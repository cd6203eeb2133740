using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.RequestAndResponse
{
    /// <summary>
    /// Data of a pushed event: the event's code, the response and the changed DTO.
    /// </summary>
    public interface IEventData
    {
        byte Code { get; set; }
        void SetParameters<T>(T dataContract) where T : IBaseResponse;
        void AddToParameters<T>(T dataContract) where T : IBaseDTO;
    }
}
