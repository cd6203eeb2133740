/*
 * Process-wide static hooks: a replaceable request delegate taking an operation, its bytes,
 * session persistence and callbacks, plus one shared configuration store.
 */
using System;
using Sellerix.Protocol.Http.Interfaces;
using Sellerix.Protocol.RequestAndResponse;

namespace Sellerix.Protocol.Http.Operations
{
    public static class BaseHttpOperation
    {
        public static Func<IBaseHttpOperation, byte[], ISessionPersistence, BaseHttpCallbacks, bool> RequestAction { get; set; }
        public static IConfigurationsPersistence Configurations;
    }
}
