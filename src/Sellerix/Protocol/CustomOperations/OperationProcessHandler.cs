namespace Sellerix.Protocol.CustomOperations
{
    /// <summary>
    /// Runs on the changed DTO before and after the response handlers.
    /// </summary>
    public delegate void OperationProcessHandler<T>(T dto);
}
