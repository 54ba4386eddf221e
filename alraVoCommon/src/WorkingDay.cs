using System;

namespace alraVo.Common
{
    /// <summary>
    /// Flags, so several days can be combined in one value; Monday through Friday is 0x1F and the
    /// whole week is 0x7F.
    /// </summary>
    [Flags()]
    public enum WorkingDay
    {
        Monday = 0x01,
        Tuesday = 0x02,
        Wednesday = 0x04,
        Thursday = 0x08,
        Friday = 0x10,
        Saturday = 0x20,
        Sunday = 0x40,

        /// <summary>
        /// The work-days preference, as the settings screen stores it and the daily schedule reads
        /// it: one bit per day from Sunday (1 &lt;&lt; DayOfWeek), so Monday through Friday is 62.
        /// These numbers coincide with the members above, so read their names with nameof.
        /// </summary>
        Sun = 0x01,
        Mon = 0x02,
        Tue = 0x04,
        Wed = 0x08,
        Thu = 0x10,
        Fri = 0x20,
        Sat = 0x40
    }

}
