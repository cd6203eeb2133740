namespace Sellerix.Protocol.BaseNetwork
{
    /// <summary>
    /// An operation or event known by its code; the code goes into the URL and is compared with
    /// the response's OperationCode.
    /// </summary>
    public interface INetworkAction
    {
        byte Code { get; }
        string CodeName { get; }
    }
}
