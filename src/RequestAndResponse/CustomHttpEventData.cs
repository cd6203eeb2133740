using Sellerix.Protocol.Http.Attributes;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    /// <summary>
    /// Событие, инициированное сервером (рассылка)
    /// Содержит код операции события, которая функционирует на клиенте,
    /// и словарь параметров, сериализованных и преобразованных в представление JSON.
    /// Параметры события, отправленного с сервера, будут десериализованы и доступны
    /// как общие объекты или массив байтов. Целевой метод OnEvent отвечает за обработку
    /// кода / класса операции и передачу каждого параметра по отдельности классу, в котором
    /// реализован код операции. OnEvent получает контроллер ответа, сериализованный и десериализованный
    /// классом ResponseController, который реализует контроллер ответа.
    /// </summary>
    [DataContract]
    [Preserve]
    public class CustomHttpEventData : CustomHttpOperation, IEventData
    {
        public CustomHttpEventData()
        {
        }

        public CustomHttpEventData(byte operationCode) : base(operationCode)
        {
        }

        public CustomHttpEventData(
            byte operationCode,
            IBaseResponse dataContract) : base(operationCode, dataContract)
        {
        }

        public CustomHttpEventData(
            byte operationCode,
            IBaseResponse dataContract,
            IBaseDTO changedDataContract) : base(operationCode, dataContract, changedDataContract)
        {
        }

        public CustomHttpEventData(byte operationCode, Dictionary<byte, List<byte>> parameters) : base(operationCode,
            parameters)
        {
        }

        /// <summary>
        /// Order and IsRequired define the wire layout; keep them in step with
        /// CustomHttpOperationResponse.
        /// </summary>
        [Preserve]
        [DataMember(Order = 0, IsRequired = true)]
        public override byte OperationCode { get; set; }

        [Preserve]
        [DataMember(Order = 1, IsRequired = false)]
        public override Dictionary<byte, List<byte>> Parameters { get; set; }

        /// <summary>
        /// Alias of OperationCode, so both names read and write the same value.
        /// </summary>
        public byte Code
        {
            get => OperationCode;

            set => OperationCode = value;
        }
    }
}
