namespace Sellerix.Logger
{
    /// <summary>
    /// The application's logger, registered with InternalLog.Init.
    /// </summary>
    public interface ILog
    {
        void Log(LogLevel level, string message);
    }
}
