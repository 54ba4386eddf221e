// Stand-in for Mono.Android's Java.Util (UUID is in Java.Util.UUID.cs, area "ble"): calendar,
// random numbers, array helpers and the enumeration interface.
using System;

namespace Java.Util
{
    /// <summary>
    /// Calendar fields (java.util.Calendar's field numbers).
    /// </summary>
    public enum CalendarField
    {
        /// <summary>The hour of the day, 0–23.</summary>
        HourOfDay = 11,
    }

    /// <summary>
    /// A moment in the local time zone, read and changed field by field (java.util.Calendar).
    /// </summary>
    public partial class Calendar : Java.Lang.Object
    {
        private DateTimeOffset time;

        private Calendar(DateTimeOffset time)
        {
            this.time = time;
        }

        /// <summary>
        /// A calendar set to now.
        /// </summary>
        public static Calendar Instance
        {
            get { return new Calendar(DateTimeOffset.Now); }
        }

        /// <summary>
        /// The moment in milliseconds since 1970-01-01 UTC.
        /// </summary>
        public long TimeInMillis
        {
            get { return time.ToUnixTimeMilliseconds(); }
            set { time = TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeMilliseconds(value), TimeZoneInfo.Local); }
        }

        /// <summary>
        /// Sets one field, keeping the others.
        /// </summary>
        public void Set(CalendarField field, int value)
        {
            switch (field)
            {
                case CalendarField.HourOfDay:
                    var local = time.DateTime.Date.AddHours(value).Add(new TimeSpan(0, time.Minute, time.Second)).AddMilliseconds(time.Millisecond);
                    time = new DateTimeOffset(local, TimeZoneInfo.Local.GetUtcOffset(local));
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(field));
            }
        }
    }

    /// <summary>
    /// Pseudo-random numbers (java.util.Random).
    /// </summary>
    public partial class Random : Java.Lang.Object
    {
        private readonly System.Random random = new System.Random();

        /// <summary>
        /// A generator with a fresh seed.
        /// </summary>
        public Random()
        {
        }

        /// <summary>
        /// A random long (any value, negative ones included).
        /// </summary>
        public long NextLong()
        {
            var bytes = new byte[8];
            random.NextBytes(bytes);
            return BitConverter.ToInt64(bytes, 0);
        }
    }

    /// <summary>
    /// Array helpers (java.util.Arrays).
    /// </summary>
    public partial class Arrays : Java.Lang.Object
    {
        private Arrays()
        {
        }

        /// <summary>
        /// The bytes from <paramref name="from"/> up to <paramref name="to"/> (padded with zeros
        /// past the end of <paramref name="original"/>).
        /// </summary>
        public static byte[] CopyOfRange(byte[] original, int from, int to)
        {
            if (from < 0 || from > original.Length)
            {
                throw new IndexOutOfRangeException();
            }

            if (from > to)
            {
                throw new ArgumentException($"{from} > {to}");
            }

            var copy = new byte[to - from];
            Array.Copy(original, from, copy, 0, Math.Min(original.Length - from, to - from));
            return copy;
        }
    }

    /// <summary>
    /// Objects handed out one after the other (java.util.Enumeration).
    /// </summary>
    public partial interface IEnumeration : Android.Runtime.IJavaObject
    {
    }
}
