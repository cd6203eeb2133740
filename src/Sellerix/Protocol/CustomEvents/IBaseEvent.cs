namespace Sellerix.Protocol.CustomEvents
{
    /// <summary>
    /// Marker of every pushed event.
    /// </summary>
    public interface IBaseEvent
    {
    }
}
