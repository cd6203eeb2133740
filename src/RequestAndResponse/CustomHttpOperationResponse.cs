using Sellerix.Protocol.Http.Attributes;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    /// <summary>
    /// Ответ операции. Ответ будет содержать код операции, код ответа, параметры и отладочное сообщение
    /// в случае, если произошла ошибка.
    /// При получении ответа чтение осуществляется агрессивно, и все входящие параметры сразу преобразуются
    /// из строкового представления в соответствующий тип полей объекта.
    /// Код 0 обозначает отсутствие ошибок с сервера. Все остальные коды прописаны на сервере и отображают
    /// различные типы ошибок. В случае ошибки может быть отправлено DebugMessage, которое будет содержать
    /// информацию об ошибке.
    /// </summary>
    [DataContract]
    [Preserve]
    public class CustomHttpOperationResponse : CustomHttpOperation, IHttpOperationResponse
    {
        public CustomHttpOperationResponse()
        {
        }

        public CustomHttpOperationResponse(byte operationCode) : base(operationCode)
        {
        }

        public CustomHttpOperationResponse(
            byte operationCode,
            IBaseResponse dataContract) : base(operationCode, dataContract)
        {
        }

        public CustomHttpOperationResponse(
            byte operationCode,
            IBaseResponse dataContract,
            IBaseDTO changedDataContract) : base(operationCode, dataContract, changedDataContract)
        {
        }


        /// <summary>
        /// ReturnCode 0 means no server error; other values are error codes set by the server.
        /// </summary>
        public CustomHttpOperationResponse(byte operationCode, short returnCode,
            Dictionary<byte, List<byte>> parameters) : base(operationCode, parameters)
        {
            ReturnCode = returnCode;
        }

        /// <summary>
        /// Without an explicit code the response counts as successful, code 0.
        /// </summary>
        public CustomHttpOperationResponse(byte operationCode, Dictionary<byte, List<byte>> parameters) : this(
            operationCode, 0, parameters)
        {
        }

        /// <inheritdoc />
        [Preserve]
        [DataMember(Order = 0, IsRequired = true)]
        public override byte OperationCode { get; set; }

        /// <summary>
        /// Required, with order 1 placing it between OperationCode and Parameters on the wire.
        /// </summary>
        [Preserve]
        [DataMember(Order = 1, IsRequired = true)]
        public short ReturnCode { get; set; }

        [Preserve]
        [DataMember(Order = 2, IsRequired = false)]
        public override Dictionary<byte, List<byte>> Parameters { get; set; }

        /// <summary>
        /// Filled mostly on errors; may be null when ReturnCode is 0.
        /// </summary>
        [Preserve]
        [DataMember(Order = 3, IsRequired = false)]
        public string DebugMessage { get; set; }
    }
}
