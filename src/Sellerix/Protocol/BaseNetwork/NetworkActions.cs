namespace Sellerix.Protocol.BaseNetwork
{
    /// <summary>
    /// Base of the containers that group network actions of one kind.
    /// </summary>
    public abstract class NetworkActions<T>
    {
    }
}
