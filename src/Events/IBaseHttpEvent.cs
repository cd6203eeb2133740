/*
 * Contract for events that turn an untyped response plus changed-properties DTO into event data.
 * The generic method lets the caller choose the event data type, which must have a parameterless
 * constructor; the non-generic form is obsolete.
 */
using Sellerix.Protocol.BaseNetwork;
using Sellerix.Protocol.CustomEvents;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Events
{
    public interface IBaseHttpEvent : IBaseEvent, INetworkAction
    {
        [System.Obsolete("Please use generic method: " + nameof(ProcessResponse) + "<TEventData>")]
        IEventData ProcessResponse(IBaseResponse dataContract, IBaseDTO changePropertiesDTO);

        TEventData ProcessResponse<TEventData>(IBaseResponse dataContract, IBaseDTO changePropertiesDTO)
            where TEventData : IEventData, new();
    }
}
