/*
 * Closes NetworkActions over IBaseHttpEvent and adds no members, giving HTTP event groups one
 * shared abstract base type.
 */
using Sellerix.Protocol.CustomEvents;
using Sellerix.Protocol.BaseNetwork;
using Sellerix.Protocol.Http.Attributes;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Events
{
    public abstract class BaseHttpEvents : NetworkActions<IBaseHttpEvent>
    {
    }
}
