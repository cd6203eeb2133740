using Sellerix.Logger;

namespace Sellerix.Protocol.Http
{
    /// <summary>
    /// Holds the logger used inside this library; Init must run before anything writes to Log.
    /// </summary>
    public static class InternalLog
    {
        /// <summary>
        /// Регистрация логгера, в который будет выполняться запись
        /// </summary>
        /// <param name="logger"></param>
        public static void Init(ILog logger)
        {
            Log.Init(logger);
        }

        internal static readonly Logger.InternalLog Log = new Logger.InternalLog();
    }
}
