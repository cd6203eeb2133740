/*
 * App identity, content type, content encoding and environment values, plus a lookup from an
 * environment to its server URL, read when request headers and URLs are built.
 */
namespace Sellerix.Protocol.Http.Interfaces
{
    public interface IConfigurationsPersistence
    {
        string AppId { get; }
        string AppVersion { get; }
        string AppKey { get; }
        string ContentEncoding { get; }

        string ContentType { get; }

        string Environment { get; }

        string GetServerUrl(string environment);
    }
}
