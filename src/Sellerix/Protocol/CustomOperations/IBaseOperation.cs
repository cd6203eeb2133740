namespace Sellerix.Protocol.CustomOperations
{
    /// <summary>
    /// Marker of every operation.
    /// </summary>
    public interface IBaseOperation
    {
    }
}
