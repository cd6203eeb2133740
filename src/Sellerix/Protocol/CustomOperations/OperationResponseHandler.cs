/*
 * Callback given the typed response contract when an operation succeeds.
 */
namespace Sellerix.Protocol.CustomOperations
{
    public delegate void OperationResponseHandler<T>(T response);
}
