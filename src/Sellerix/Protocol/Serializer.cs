using System;
using Newtonsoft.Json;
using Sellerix.Extensions;

namespace Sellerix.Protocol
{
    /// <summary>
    /// Wire format: UTF-8 JSON. [DataContract] and [DataMember] are honoured, and property names
    /// are matched without regard to case when reading.
    /// </summary>
    public static class Serializer
    {
        public static byte[] Serialize<T>(T value)
        {
            return Serialize(value, typeof(T));
        }

        public static byte[] Serialize(object value, Type type)
        {
            return JsonConvert.SerializeObject(value, type, null).GetUTF8Bytes();
        }

        /// <summary>
        /// Empty bytes give the default value of T.
        /// </summary>
        public static T Deserialize<T>(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return default;
            }

            return JsonConvert.DeserializeObject<T>(System.Text.Encoding.UTF8.GetString(bytes));
        }
    }
}
