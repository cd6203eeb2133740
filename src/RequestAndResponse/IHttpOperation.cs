/*
 * Contract for an operation envelope that carries headers and typed parameters. Responses and
 * changed DTOs are stored in it and read back by type; the boxed variants accept values typed only
 * by interface.
 */
using System.Collections.Generic;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    public interface IHttpOperation : IOperation
    {
        Dictionary<string, string> Headers { get; set; }
        void SetParameters<T>(T dataContract) where T : IBaseResponse;
        void SetBoxedParameters(IBaseResponse dataContract);
        void AddToParameters<T>(T dataContract) where T : IBaseDTO;
        void AddBoxedToParameters(IBaseDTO dataContract);

        T GetResponseFromParameters<T>() where T : IBaseResponse;
        T GetChangedFromParameters<T>() where T : IBaseDTO;
    }
}
