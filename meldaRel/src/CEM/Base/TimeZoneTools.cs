// Stand-in for CEM.Base.TimeZoneTools of an outside library that no registry serves: the members meldaRel calls.
using System;

namespace CEM.Base
{
    /// <summary>
    /// Time zone figures written into a record for upload.
    /// </summary>
    public static class TimeZoneTools
    {
        /// <summary>
        /// Gets the local time zone's current offset from UTC, in ticks.
        /// </summary>
        public static long UtcOffsetTicks
        {
            get { return TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).Ticks; }
        }
    }
}
