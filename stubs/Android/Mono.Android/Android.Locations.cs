// Stand-in for Mono.Android's Android.Locations: a location fix and the location system service
// ("location"). The phone's position is what the host sets (Android.StandIn.HostState.SetLocation).
using System;
using Android.StandIn;

namespace Android.Locations
{
    /// <summary>
    /// A geographic fix.
    /// </summary>
    public partial class Location : Java.Lang.Object
    {
        /// <summary>
        /// Mean Earth radius in metres, for great-circle distances.
        /// </summary>
        private const double EarthRadius = 6371008.8;

        /// <summary>
        /// An empty fix from the provider.
        /// </summary>
        public Location(string provider)
        {
            Provider = provider;
        }

        /// <summary>
        /// A copy of another fix.
        /// </summary>
        public Location(Location l)
        {
            Provider = l.Provider;
            Latitude = l.Latitude;
            Longitude = l.Longitude;
            Accuracy = l.Accuracy;
            Time = l.Time;
        }

        /// <summary>
        /// The provider that made it ("gps", "fused"…).
        /// </summary>
        public string Provider { get; set; }

        /// <summary>
        /// Latitude in degrees.
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Longitude in degrees.
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// Estimated horizontal accuracy in metres (0 if unknown).
        /// </summary>
        public float Accuracy { get; set; }

        /// <summary>
        /// Whether it has an accuracy.
        /// </summary>
        public bool HasAccuracy
        {
            get { return Accuracy > 0; }
        }

        /// <summary>
        /// UTC time of the fix in milliseconds since 1970.
        /// </summary>
        public long Time { get; set; }

        /// <summary>
        /// Distance in metres to another fix.
        /// </summary>
        public float DistanceTo(Location dest)
        {
            return (float)Distance(Latitude, Longitude, dest.Latitude, dest.Longitude);
        }

        /// <summary>
        /// Distance in metres between two points into results[0].
        /// </summary>
        public static void DistanceBetween(double startLatitude, double startLongitude, double endLatitude, double endLongitude, float[] results)
        {
            if (results == null || results.Length < 1)
            {
                throw new ArgumentException("results is null or has length < 1");
            }
            results[0] = (float)Distance(startLatitude, startLongitude, endLatitude, endLongitude);
        }

        /// <summary>
        /// Great-circle (haversine) distance in metres.
        /// </summary>
        internal static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double p1 = lat1 * Math.PI / 180;
            double p2 = lat2 * Math.PI / 180;
            double dp = p2 - p1;
            double dl = (lon2 - lon1) * Math.PI / 180;
            double a = Math.Sin(dp / 2) * Math.Sin(dp / 2) + Math.Cos(p1) * Math.Cos(p2) * Math.Sin(dl / 2) * Math.Sin(dl / 2);
            return 2 * EarthRadius * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }
    }

    /// <summary>
    /// The location system service ("location").
    /// </summary>
    public partial class LocationManager : Java.Lang.Object
    {
        /// <summary>
        /// The GPS provider.
        /// </summary>
        public const string GpsProvider = "gps";

        /// <summary>
        /// The network provider.
        /// </summary>
        public const string NetworkProvider = "network";

        internal LocationManager()
        {
        }

        /// <summary>
        /// Whether location is on (as the host says).
        /// </summary>
        public bool IsProviderEnabled(string provider)
        {
            return HostState.LocationOn;
        }

        /// <summary>
        /// The phone's last position, or null if it has none.
        /// </summary>
        public Location GetLastKnownLocation(string provider)
        {
            var location = HostState.CurrentLocation;
            if (location == null || !HostState.LocationOn)
            {
                return null;
            }
            return new Location(location) { Provider = provider };
        }
    }
}
