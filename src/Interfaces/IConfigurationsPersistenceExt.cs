/*
 * Resolves the active server URL by passing the configuration's own Environment into GetServerUrl;
 * a null configuration throws NullReferenceException on that read.
 */
using Sellerix.Protocol.Http.Interfaces;

namespace Sellerix.Protocol.Http.Interfaces
{
    public static class IConfigurationsPersistenceExt { 
        public static string GetCurrentServerUrl(this IConfigurationsPersistence configurationsPersistence)
        {
            return configurationsPersistence.GetServerUrl(configurationsPersistence.Environment);
        }
    }
}
