namespace Sellerix.Logger
{
    /// <summary>
    /// Writes formatted lines to the registered ILog; before Init they go nowhere.
    /// </summary>
    public class InternalLog
    {
        private ILog _logger;

        public void Init(ILog logger)
        {
            _logger = logger;
        }

        public void ByLevel(LogLevel level, string format, params object[] args)
        {
            _logger?.Log(level, string.Format(format, args));
        }
    }
}
