using System;

namespace Sellerix.Common
{
    /// <summary>
    /// UTC time in whole Unix seconds.
    /// </summary>
    public static class CustomDate
    {
        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public static DateTime DateTimeFromSeconds(long seconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;
        }
    }
}
