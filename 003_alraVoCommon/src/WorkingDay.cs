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
        /// Short names of the days above.
        /// </summary>
        Mon = Monday,
        Tue = Tuesday,
        Wed = Wednesday,
        Thu = Thursday,
        Fri = Friday,
        Sat = Saturday,
        Sun = Sunday
    }

}
