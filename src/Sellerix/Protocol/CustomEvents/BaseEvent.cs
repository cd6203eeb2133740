using System;
using Sellerix.Protocol.BaseNetwork;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.CustomEvents
{
    /// <summary>
    /// Base of every pushed event: its code, and the event data made from a response.
    /// </summary>
    public abstract class BaseEvent<T, TCodeType, TR1> : IBaseEvent, INetworkAction
        where T : IBaseResponse, new()
        where TCodeType : struct
        where TR1 : IBaseDTO, new()
    {
        /// <summary>
        /// The event's code; Code is its byte value and CodeName its name.
        /// </summary>
        protected abstract TCodeType EventCode { get; }

        public byte Code => Convert.ToByte(EventCode);
        public string CodeName => EventCode.ToString();

        /// <summary>
        /// The response goes in at key 1 and the changed DTO at key 0; a null DTO is skipped.
        /// </summary>
        public TEventData ProcessResponse<TEventData>(T dataContract, TR1 changePropertiesDTO)
            where TEventData : IEventData, new()
        {
            TEventData eventData = new TEventData { Code = Code };
            eventData.SetParameters(dataContract);
            eventData.AddToParameters(changePropertiesDTO);
            return eventData;
        }
    }
}
