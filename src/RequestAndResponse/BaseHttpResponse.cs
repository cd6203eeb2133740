using Sellerix.Protocol.Http.Attributes;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    /// <summary>
    /// Базовый ответ для сериализации/десериализации
    /// Использует строковые параметры запроса для регистронезависимого соответствия модели
    /// </summary>
    /// <inheritdoc cref="IBaseResponse"/>
    [Preserve]
    public abstract class BaseHttpResponse : Protocol.RequestAndResponse.IBaseResponse
    {
    }
}
