using System;
using System.Text;
using Sellerix.Logger;
using Sellerix.Protocol.BaseNetwork;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.CustomOperations
{
    /// <summary>
    /// Base of every operation: its code, request and response logging, the pre- and post-process
    /// steps on the changed DTO, and the Success and Fail hooks that run last.
    /// </summary>
    public abstract class BaseOperation<TRequest, TResponse, TCodeType, TErrorType, TR1> : IBaseOperation, INetworkAction
        where TRequest : IBaseRequest
        where TResponse : IBaseResponse
        where TCodeType : struct
        where TErrorType : struct
        where TR1 : IBaseDTO
    {
        /// <summary>
        /// The operation's code; Code is its byte value and CodeName its name.
        /// </summary>
        protected abstract TCodeType OperationCode { get; }

        public byte Code => Convert.ToByte(OperationCode);
        public string CodeName => OperationCode.ToString();

        protected abstract OperationProcessHandler<IBaseDTO> GetPreProcessHandler();
        protected abstract OperationProcessHandler<IBaseDTO> GetPostProcessHandler();
        protected abstract IOperationResponse ResponseInstance();

        protected void LogRequest(IBaseRequest request)
        {
            Http.InternalLog.Log.ByLevel(LogLevel.Debug, "[{0}] '{1}' request: {2}", Code, CodeName, Encoding.UTF8.GetString(Serializer.Serialize(request)));
        }

        protected void LogResponse(IBaseResponse response)
        {
            Http.InternalLog.Log.ByLevel(LogLevel.Debug, "[{0}] '{1}' response: {2}", Code, CodeName, Encoding.UTF8.GetString(Serializer.Serialize(response)));
        }

        /// <summary>
        /// A null handler or a null DTO skips the step.
        /// </summary>
        protected void PreProcessResponse(TR1 changedDTO)
        {
            if (changedDTO != null) GetPreProcessHandler()?.Invoke(changedDTO);
        }

        protected void PostProcessResponse(TR1 changedDTO)
        {
            if (changedDTO != null) GetPostProcessHandler()?.Invoke(changedDTO);
        }

        public virtual void CallFailHandler(IOperationResponse operationResponse, FailHandler onFail = null)
        {
            onFail?.Invoke(operationResponse.ReturnCode, operationResponse.DebugMessage);
            Fail(operationResponse);
        }

        /// <summary>
        /// Hook for derived types. It runs last on the success path.
        /// </summary>
        protected virtual void Success()
        {
        }

        /// <summary>
        /// Hook for derived types. It runs last on the fail path.
        /// </summary>
        protected virtual void Fail(IOperationResponse operationResponse)
        {
        }
    }
}
