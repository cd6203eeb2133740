/*
 * Callback given a failed response's return code and debug message.
 */
namespace Sellerix.Protocol.CustomOperations
{
    public delegate void FailHandler(short returnCode, string debugMessage);
}
