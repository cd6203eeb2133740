/*
 * Session hook that fills header values the operation did not supply, writing them into the shared
 * dictionary.
 */
using System.Collections.Generic;

namespace Sellerix.Protocol.Http.Interfaces
{
    public interface ISessionPersistence
    {
        void GetRequestRequiredHeaderValues(HashSet<string> requestRequiredHeader, Dictionary<string, string> headerValues);
    }
}
