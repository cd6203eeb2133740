/*
 * Adapts the generic BaseEvent to the untyped IBaseHttpEvent contract. Callers pass a response and
 * a changed-properties DTO as interfaces; each overload casts them to T and TR1 and ends in the
 * base generic ProcessResponse, so a value of the wrong runtime type fails at the cast.
 */
using System;
using Sellerix.Protocol.CustomEvents;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.Http.Attributes;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Events
{
    public abstract class BaseHttpEvent<T, TCodeType, TR1> : BaseEvent<T, TCodeType, TR1>, IBaseHttpEvent where T : IBaseResponse, new() where TCodeType : struct where TR1 : IBaseDTO, new()
    {
        [Obsolete("Please use generic method: " + nameof(ProcessResponse) + "<TEventData>")]
        public IEventData ProcessResponse(T dataContract, TR1 changePropertiesDTO)
        {
            // The obsolete typed overload fixes the event data type to CustomHttpEventData and
            // reuses the generic path.
            return ProcessResponse<CustomHttpEventData>(dataContract, changePropertiesDTO);
        }

        [Obsolete("Please use generic method: " + nameof(ProcessResponse) + "<TEventData>")]
        public IEventData ProcessResponse(IBaseResponse dataContract, IBaseDTO changePropertiesDTO)
        {
            // Casts first, then binds to the typed obsolete overload above, so it also yields
            // CustomHttpEventData.
            return ProcessResponse((T)dataContract, (TR1)changePropertiesDTO);
        }

        public TEventData ProcessResponse<TEventData>(IBaseResponse dataContract, IBaseDTO changePropertiesDTO)
            where TEventData : IEventData, new()
        {
            // The caller picks TEventData, which the base creates through its parameterless
            // constructor.
            return base.ProcessResponse<TEventData>((T)dataContract, (TR1)changePropertiesDTO);
        }
    }
}
