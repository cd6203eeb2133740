/*
 * Two HTTP-layer error codes with fixed numeric values, one for invalid request headers and one
 * for an invalid request model.
 */
namespace Sellerix.Protocol.Http.Enums
{
    public enum HttpErrorCode
    {
        InvalidRequestHeaders = 32668,
        InvalidRequestModel = 32667,
    }
}
