/*
 * Turns a string into UTF-8 bytes, the form Serializer writes JSON in.
 */
using System.Text;

namespace Sellerix.Extensions
{
    public static class StringExtensions
    {
        public static byte[] GetUTF8Bytes(this string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }
    }
}
