/*
 * Four HTTP verbs stored as a byte; the member name's text is what goes into the request
 * signature.
 */
namespace Sellerix.Protocol.Http.Enums
{
    public enum HttpMethodType : byte
    {
        Get,
        Post,
        Put,
        Delete
    }
}
