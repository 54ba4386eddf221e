// Stand-in for Mono.Android's Java.Util.UUID: a 128-bit UUID as two longs, parsed from and printed
// as the usual 8-4-4-4-12 lowercase hex form.
using System;
using System.Globalization;

namespace Java.Util
{
    /// <summary>
    /// An immutable 128-bit universally unique identifier.
    /// </summary>
    public sealed partial class UUID : Java.Lang.Object
    {
        /// <summary>
        /// Creates a UUID from its two halves.
        /// </summary>
        public UUID(long mostSigBits, long leastSigBits)
        {
            MostSignificantBits = mostSigBits;
            LeastSignificantBits = leastSigBits;
        }

        /// <summary>
        /// The upper 64 bits.
        /// </summary>
        public long MostSignificantBits { get; }

        /// <summary>
        /// The lower 64 bits.
        /// </summary>
        public long LeastSignificantBits { get; }

        /// <summary>
        /// Parses "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx"; anything else throws.
        /// </summary>
        public static UUID FromString(string name)
        {
            var parts = name?.Split('-');
            if (parts == null || parts.Length != 5)
            {
                throw new ArgumentException("Invalid UUID string: " + name);
            }
            var values = new long[5];
            for (int i = 0; i < 5; i++)
            {
                if (parts[i].Length == 0 || parts[i].Length > 16 || !long.TryParse(parts[i], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out values[i]))
                {
                    throw new ArgumentException("Invalid UUID string: " + name);
                }
            }
            long msb = (values[0] << 32) | ((values[1] & 0xFFFF) << 16) | (values[2] & 0xFFFF);
            long lsb = ((values[3] & 0xFFFF) << 48) | (values[4] & 0xFFFFFFFFFFFFL);
            return new UUID(msb, lsb);
        }

        /// <summary>
        /// A random (version 4) UUID.
        /// </summary>
        public static UUID RandomUUID()
        {
            var bytes = new byte[16];
            System.Security.Cryptography.RandomNumberGenerator.Fill(bytes);
            bytes[6] = (byte)((bytes[6] & 0x0F) | 0x40);
            bytes[8] = (byte)((bytes[8] & 0x3F) | 0x80);
            long msb = 0;
            long lsb = 0;
            for (int i = 0; i < 8; i++)
            {
                msb = (msb << 8) | bytes[i];
                lsb = (lsb << 8) | bytes[8 + i];
            }
            return new UUID(msb, lsb);
        }

        /// <summary>
        /// The lowercase 8-4-4-4-12 form.
        /// </summary>
        public override string ToString()
        {
            ulong msb = unchecked((ulong)MostSignificantBits);
            ulong lsb = unchecked((ulong)LeastSignificantBits);
            return string.Format(CultureInfo.InvariantCulture, "{0:x8}-{1:x4}-{2:x4}-{3:x4}-{4:x12}",
                msb >> 32, (msb >> 16) & 0xFFFF, msb & 0xFFFF, lsb >> 48, lsb & 0xFFFFFFFFFFFFUL);
        }

        /// <summary>
        /// Equal when both halves are.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is UUID other && other.MostSignificantBits == MostSignificantBits && other.LeastSignificantBits == LeastSignificantBits;
        }

        /// <summary>
        /// Hash of both halves.
        /// </summary>
        public override int GetHashCode()
        {
            long x = MostSignificantBits ^ LeastSignificantBits;
            return (int)(x >> 32) ^ (int)x;
        }
    }
}
