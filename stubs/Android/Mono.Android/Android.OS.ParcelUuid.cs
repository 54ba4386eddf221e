// Stand-in for Mono.Android's Android.OS.ParcelUuid: a parcelable wrapper of a Java.Util.UUID, as
// scan filters and scan records use it.
namespace Android.OS
{
    /// <summary>
    /// A UUID that can be put in a parcel.
    /// </summary>
    public sealed partial class ParcelUuid : Java.Lang.Object
    {
        /// <summary>
        /// Wraps a UUID.
        /// </summary>
        public ParcelUuid(Java.Util.UUID uuid)
        {
            Uuid = uuid;
        }

        /// <summary>
        /// The UUID.
        /// </summary>
        public Java.Util.UUID Uuid { get; }

        /// <summary>
        /// Parses the 8-4-4-4-12 form; anything else throws.
        /// </summary>
        public static ParcelUuid FromString(string uuid)
        {
            return new ParcelUuid(Java.Util.UUID.FromString(uuid));
        }

        /// <summary>
        /// The UUID's string form.
        /// </summary>
        public override string ToString()
        {
            return Uuid.ToString();
        }

        /// <summary>
        /// Equal when the UUIDs are.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ParcelUuid other && Uuid.Equals(other.Uuid);
        }

        /// <summary>
        /// Hash of the UUID.
        /// </summary>
        public override int GetHashCode()
        {
            return Uuid.GetHashCode();
        }
    }
}
