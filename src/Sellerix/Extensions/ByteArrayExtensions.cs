using System.Text;

namespace Sellerix.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Lower-case hex, two digits a byte, as the request signature needs.
        /// </summary>
        public static string Hex(this byte[] bytes)
        {
            var builder = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                builder.Append(b.ToString("x2"));
            }

            return builder.ToString();
        }
    }
}
