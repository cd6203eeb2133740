namespace Sellerix.Types.Interfaces
{
    /// <summary>
    /// Marker of every data contract that is serialized into requests, responses and parameters.
    /// </summary>
    public interface IBaseDTO
    {
    }
}
