using System;

namespace NetProwler
{
    internal static class DateTimeHelperClass
    {
        private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Milliseconds since 1 January 1970 (UTC), as the throughput timing reads them.
        /// </summary>
        internal static long CurrentUnixTimeMillis()
        {
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }
    }
}
