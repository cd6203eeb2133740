/*
 * Severity passed to ILog.Log; test loggers print it by name.
 */
namespace Sellerix.Logger
{
    public enum LogLevel
    {
        Debug,
        Warning,
        Error
    }
}
