/*
 * Base for HTTP operations that carry an operation code, optional headers and a byte-keyed map of
 * serialized payloads. A response contract goes under Constants.ResponseParamKey and a
 * changed-properties DTO under Constants.ChangedPropertiesDTOParamKey; the Set and Add methods
 * serialize into those slots and the Get methods deserialize back out of them. The map is created
 * on the first write, and derived classes supply the storage behind OperationCode and Parameters.
 */
using Sellerix.Protocol.Http.Attributes;
using Sellerix.Protocol.Http.Helpers;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    /// <inheritdoc />
    public abstract class CustomHttpOperation : IHttpOperation
    {
        protected CustomHttpOperation()
        {
        }

        protected CustomHttpOperation(byte operationCode)
        {
            OperationCode = operationCode;
        }

        protected CustomHttpOperation(
            byte operationCode,
            IBaseResponse dataContract)
            : this(operationCode)
        {
            SetBoxedParameters(dataContract);
        }

        /// <summary>
        /// Chains through the code-and-response constructor, so the response slot is written before
        /// the changed-DTO slot; a null argument in either place is skipped.
        /// </summary>
        protected CustomHttpOperation(
            byte operationCode,
            IBaseResponse dataContract,
            IBaseDTO changedDataContract)
            : this(operationCode, dataContract)
        {
            AddBoxedToParameters(changedDataContract);
        }

        protected CustomHttpOperation(byte operationCode,
            Dictionary<byte, List<byte>> parameters) : this(operationCode)
        {
            // Stores the caller's dictionary reference as given, so later Add calls write into
            // that same dictionary.
            Parameters = parameters;
        }

        public abstract byte OperationCode { get; set; }

        public Dictionary<string, string> Headers { get; set; }

        /// <inheritdoc />
        public abstract Dictionary<byte, List<byte>> Parameters { get; set; }

        /// <inheritdoc />
        public void SetParameters<T>(
            T dataContract)
            where T : IBaseResponse
        {
            AddTo(dataContract, Constants.ResponseParamKey);
        }


        /// <inheritdoc />
        public void SetBoxedParameters(
            IBaseResponse dataContract)
        {
            AddBoxed(dataContract, Constants.ResponseParamKey);
        }

        /// <inheritdoc />
        public void AddToParameters<T>(
            T dataContract)
            where T : IBaseDTO
        {
            AddTo(dataContract);
        }

        /// <summary>
        /// Calls the Serialize overload without an explicit type, whereas AddBoxed passes
        /// dataContract.GetType(). Dictionary.Add throws ArgumentException when the key already
        /// exists, so each slot can be filled once per operation; calling AddToParameters twice
        /// throws on the second call.
        /// </summary>
        private void AddTo<T>(
               T dataContract,
               byte key = Constants.ChangedPropertiesDTOParamKey)
            where T : IBaseDTO
        {
            // A null contract returns before Parameters is touched, so it does not create the map
            // either.
            if (dataContract == null)
            {
                return;
            }

            Parameters ??= new Dictionary<byte, List<byte>>();

            Parameters.Add(key, new List<byte>(Serializer.Serialize(dataContract)));
        }

        /// <inheritdoc />
        public void AddBoxedToParameters(
            IBaseDTO dataContract)
        {
            AddBoxed(dataContract);
        }

        private void AddBoxed(
               IBaseDTO dataContract,
               byte key = Constants.ChangedPropertiesDTOParamKey)
        {
            if (dataContract == null)
            {
                return;
            }

            Parameters ??= new Dictionary<byte, List<byte>>();

            // Passing the runtime type means an object held as IBaseDTO is serialized as its
            // concrete type.
            Parameters.Add(key, new List<byte>(Serializer.Serialize(dataContract, dataContract.GetType())));
        }

        /// <inheritdoc />
        [return: MaybeNull]
        public T GetResponseFromParameters<T>()
            where T : IBaseResponse
        {
            return GetFromParameters<T>(Constants.ResponseParamKey);
        }

        /// <inheritdoc />
        [return: MaybeNull]
        public T GetChangedFromParameters<T>() where T : IBaseDTO
        {
            return GetFromParameters<T>();
        }

        [return: MaybeNull]
        private T GetFromParameters<T>(
            byte key = Constants.ChangedPropertiesDTOParamKey)
            where T : IBaseDTO
        {
            byte[] bytes;

            // A null map, a missing key or a null list all become an empty byte array, leaving the
            // result to Serializer.Deserialize; MaybeNull allows that result to be default.
            if (Parameters != null && Parameters.TryGetValue(key, out var data) && data != null)
            {
                bytes = data.ToArray();
            }
            else
            {
                bytes = new byte[0];
            }

            return Serializer.Deserialize<T>(bytes);
        }
    }
}
