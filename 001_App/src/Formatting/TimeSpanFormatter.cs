/*
 * Formats a TimeSpan as hh:mm:ss.f; any whole days are dropped.
 */
using System;

namespace Formatting
{
    public static class TimeSpanFormatter
    {
        public static string ToDisplayString(this TimeSpan ts)
        {
            string b = ts.ToString(@"hh\:mm\:ss\.f");
            return b;
        }
    }
}
