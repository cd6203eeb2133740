using Sellerix.Protocol.Http.Attributes;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    /// <summary>
    /// Базовый запрос для сериализации/десериализации
    /// Использует строковые параметры запроса для регистронезависимого соответствия модели
    /// </summary>
    /// <inheritdoc cref="IBaseRequest"/>
    [Preserve]
    public abstract class BaseHttpRequest : Protocol.RequestAndResponse.IBaseRequest
    {
        /// <summary>
        /// Always valid with no error message; derived requests get no validation from this base.
        /// </summary>
        public bool IsValid => true;

        public string GetErrorMessage()
        {
            return null;
        }
    }
}
