// Stand-in for Google Play services Location (Android.Gms.Location): the fused location provider,
// location requests and callbacks, and geofencing. Fixes and geofence transitions follow the
// position the host sets (Android.StandIn.HostState.SetLocation; see Host/LocationHost.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.StandIn;

namespace Android.Gms.Location
{
    /// <summary>
    /// Entry points of the location APIs.
    /// </summary>
    public static partial class LocationServices
    {
        /// <summary>
        /// The fused location provider.
        /// </summary>
        public static FusedLocationProviderClient GetFusedLocationProviderClient(Android.Content.Context context)
        {
            return new FusedLocationProviderClient();
        }

        /// <summary>
        /// The geofencing API.
        /// </summary>
        public static GeofencingClient GetGeofencingClient(Android.Content.Context context)
        {
            return new GeofencingClient();
        }
    }

    /// <summary>
    /// What location updates are wanted.
    /// </summary>
    public sealed partial class LocationRequest : Java.Lang.Object
    {
        /// <summary>
        /// Most accurate.
        /// </summary>
        public const int PriorityHighAccuracy = 100;

        /// <summary>
        /// About 100 m.
        /// </summary>
        public const int PriorityBalancedPowerAccuracy = 102;

        /// <summary>
        /// About 10 km.
        /// </summary>
        public const int PriorityLowPower = 104;

        private LocationRequest()
        {
        }

        /// <summary>
        /// A request with default values.
        /// </summary>
        public static LocationRequest Create()
        {
            return new LocationRequest();
        }

        /// <summary>
        /// Accuracy wanted.
        /// </summary>
        public int Priority { get; private set; } = PriorityBalancedPowerAccuracy;

        /// <summary>
        /// Desired interval between updates in ms.
        /// </summary>
        public long Interval { get; private set; } = 3600000;

        /// <summary>
        /// Shortest interval between updates in ms.
        /// </summary>
        public long FastestInterval { get; private set; } = 600000;

        /// <summary>
        /// How long the updates last in ms.
        /// </summary>
        public long ExpirationDuration { get; private set; } = long.MaxValue;

        /// <summary>
        /// Sets the accuracy wanted.
        /// </summary>
        public LocationRequest SetPriority(int priority)
        {
            Priority = priority;
            return this;
        }

        /// <summary>
        /// Sets the desired interval.
        /// </summary>
        public LocationRequest SetInterval(long millis)
        {
            Interval = millis;
            return this;
        }

        /// <summary>
        /// Sets the shortest interval.
        /// </summary>
        public LocationRequest SetFastestInterval(long millis)
        {
            FastestInterval = millis;
            return this;
        }

        /// <summary>
        /// Sets how long the updates last.
        /// </summary>
        public LocationRequest SetExpirationDuration(long millis)
        {
            ExpirationDuration = millis;
            return this;
        }
    }

    /// <summary>
    /// Receives location updates.
    /// </summary>
    public partial class LocationCallback : Java.Lang.Object
    {
        /// <summary>
        /// New fixes arrived.
        /// </summary>
        public virtual void OnLocationResult(LocationResult result)
        {
        }
    }

    /// <summary>
    /// Fixes delivered to a LocationCallback.
    /// </summary>
    public sealed partial class LocationResult : Java.Lang.Object
    {
        internal LocationResult(IList<Android.Locations.Location> locations)
        {
            Locations = locations;
        }

        /// <summary>
        /// The fixes, oldest first.
        /// </summary>
        public IList<Android.Locations.Location> Locations { get; }

        /// <summary>
        /// The newest fix.
        /// </summary>
        public Android.Locations.Location LastLocation
        {
            get { return Locations.LastOrDefault(); }
        }
    }

    /// <summary>
    /// The fused location provider.
    /// </summary>
    public partial class FusedLocationProviderClient : Java.Lang.Object
    {
        internal FusedLocationProviderClient()
        {
        }

        /// <summary>
        /// A task whose result is the last known position (null if none).
        /// </summary>
        public Android.Gms.Tasks.Task LastLocation
        {
            get { return new Android.Gms.Tasks.Task(LocationHost.Fix("fused"), null); }
        }

        /// <summary>
        /// Sends fixes to the callback (the current one first, then each new position).
        /// </summary>
        public System.Threading.Tasks.Task RequestLocationUpdatesAsync(LocationRequest request, LocationCallback callback, Android.OS.Looper looper)
        {
            LocationHost.AddCallback(callback);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Stops fixes to the callback.
        /// </summary>
        public System.Threading.Tasks.Task RemoveLocationUpdatesAsync(LocationCallback callback)
        {
            LocationHost.RemoveCallback(callback);
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }

    /// <summary>
    /// A circular region to watch.
    /// </summary>
    public partial interface IGeofence : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The app's id of the region.
        /// </summary>
        string RequestId { get; }
    }

    /// <summary>
    /// Constants of geofences.
    /// </summary>
    public static partial class Geofence
    {
        /// <summary>
        /// The phone entered the region.
        /// </summary>
        public const int GeofenceTransitionEnter = 1;

        /// <summary>
        /// The phone left the region.
        /// </summary>
        public const int GeofenceTransitionExit = 2;

        /// <summary>
        /// The phone stayed in the region.
        /// </summary>
        public const int GeofenceTransitionDwell = 4;

        /// <summary>
        /// The region never expires.
        /// </summary>
        public const long NeverExpire = -1;
    }

    /// <summary>
    /// A geofence as built by GeofenceBuilder.
    /// </summary>
    internal sealed class StandInGeofence : Java.Lang.Object, IGeofence
    {
        public string RequestId { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public float Radius { get; set; }

        public int TransitionTypes { get; set; }

        public long ExpirationDuration { get; set; }
    }

    /// <summary>
    /// Builds an IGeofence.
    /// </summary>
    public sealed partial class GeofenceBuilder : Java.Lang.Object
    {
        private readonly StandInGeofence geofence = new StandInGeofence { ExpirationDuration = Geofence.NeverExpire };

        /// <summary>
        /// The app's id of the region.
        /// </summary>
        public GeofenceBuilder SetRequestId(string requestId)
        {
            geofence.RequestId = requestId;
            return this;
        }

        /// <summary>
        /// The circle: centre in degrees and radius in metres.
        /// </summary>
        public GeofenceBuilder SetCircularRegion(double latitude, double longitude, float radius)
        {
            geofence.Latitude = latitude;
            geofence.Longitude = longitude;
            geofence.Radius = radius;
            return this;
        }

        /// <summary>
        /// How long the region lasts in ms (Geofence.NeverExpire for ever).
        /// </summary>
        public GeofenceBuilder SetExpirationDuration(long durationMillis)
        {
            geofence.ExpirationDuration = durationMillis;
            return this;
        }

        /// <summary>
        /// Which transitions to report (Geofence.GeofenceTransition* or-ed).
        /// </summary>
        public GeofenceBuilder SetTransitionTypes(int transitionTypes)
        {
            geofence.TransitionTypes = transitionTypes;
            return this;
        }

        /// <summary>
        /// The geofence.
        /// </summary>
        public IGeofence Build()
        {
            if (geofence.RequestId == null)
            {
                throw new ArgumentException("Request ID not set.");
            }
            if (geofence.TransitionTypes == 0)
            {
                throw new ArgumentException("Transitions types not set.");
            }
            return geofence;
        }
    }

    /// <summary>
    /// Geofences to add, and the initial trigger.
    /// </summary>
    public sealed partial class GeofencingRequest : Java.Lang.Object
    {
        /// <summary>
        /// Report Enter at once if the phone is already inside.
        /// </summary>
        public const int InitialTriggerEnter = 1;

        /// <summary>
        /// Report Exit at once if the phone is already outside.
        /// </summary>
        public const int InitialTriggerExit = 2;

        /// <summary>
        /// Report Dwell at once if the phone is already inside.
        /// </summary>
        public const int InitialTriggerDwell = 4;

        private GeofencingRequest(IList<IGeofence> geofences, int initialTrigger)
        {
            Geofences = geofences;
            InitialTrigger = initialTrigger;
        }

        /// <summary>
        /// The geofences.
        /// </summary>
        public IList<IGeofence> Geofences { get; }

        /// <summary>
        /// Which transitions are reported at once.
        /// </summary>
        public int InitialTrigger { get; }

        /// <summary>
        /// Builds a GeofencingRequest.
        /// </summary>
        public sealed partial class Builder : Java.Lang.Object
        {
            private readonly List<IGeofence> geofences = new List<IGeofence>();

            private int initialTrigger = InitialTriggerEnter | InitialTriggerDwell;

            /// <summary>
            /// Which transitions are reported at once.
            /// </summary>
            public Builder SetInitialTrigger(int initialTrigger)
            {
                this.initialTrigger = initialTrigger;
                return this;
            }

            /// <summary>
            /// Adds geofences.
            /// </summary>
            public Builder AddGeofences(IList<IGeofence> geofences)
            {
                this.geofences.AddRange(geofences);
                return this;
            }

            /// <summary>
            /// The request; it must hold at least one geofence.
            /// </summary>
            public GeofencingRequest Build()
            {
                if (geofences.Count == 0)
                {
                    throw new ArgumentException("No geofence has been added to this request.");
                }
                return new GeofencingRequest(geofences.ToList(), initialTrigger);
            }
        }
    }

    /// <summary>
    /// Status codes of the geofencing API.
    /// </summary>
    public static partial class GeofenceStatusCodes
    {
        /// <summary>
        /// Geofencing is not available now (e.g. location off).
        /// </summary>
        public const int GeofenceNotAvailable = 1000;

        /// <summary>
        /// More than 100 geofences.
        /// </summary>
        public const int GeofenceTooManyGeofences = 1001;

        /// <summary>
        /// More than 5 PendingIntents.
        /// </summary>
        public const int GeofenceTooManyPendingIntents = 1002;
    }

    /// <summary>
    /// The geofencing API.
    /// </summary>
    public partial class GeofencingClient : Java.Lang.Object
    {
        internal GeofencingClient()
        {
        }

        /// <summary>
        /// Watches the geofences; transitions are sent through the PendingIntent.
        /// </summary>
        public Android.Gms.Tasks.Task AddGeofences(GeofencingRequest geofencingRequest, Android.App.PendingIntent pendingIntent)
        {
            return new Android.Gms.Tasks.Task(null, LocationHost.AddGeofences(geofencingRequest, pendingIntent));
        }

        /// <summary>
        /// Stops watching the geofences added with the PendingIntent.
        /// </summary>
        public Android.Gms.Tasks.Task RemoveGeofences(Android.App.PendingIntent pendingIntent)
        {
            LocationHost.RemoveGeofences(pendingIntent);
            return new Android.Gms.Tasks.Task(null, null);
        }
    }

    /// <summary>
    /// A geofence transition, read from the intent it came with.
    /// </summary>
    public partial class GeofencingEvent : Java.Lang.Object
    {
        internal GeofencingEvent(int transition, IList<IGeofence> triggeringGeofences, Android.Locations.Location triggeringLocation)
        {
            GeofenceTransition = transition;
            TriggeringGeofences = triggeringGeofences;
            TriggeringLocation = triggeringLocation;
        }

        /// <summary>
        /// The event in the intent, or null if the intent holds none.
        /// </summary>
        public static GeofencingEvent FromIntent(Android.Content.Intent intent)
        {
            return LocationHost.EventOf(intent);
        }

        /// <summary>
        /// Whether the event is an error.
        /// </summary>
        public bool HasError
        {
            get { return ErrorCode != 0; }
        }

        /// <summary>
        /// The error (a GeofenceStatusCodes value), or 0.
        /// </summary>
        public int ErrorCode { get; internal set; }

        /// <summary>
        /// Geofence.GeofenceTransitionEnter or Exit, or -1 for an error.
        /// </summary>
        public int GeofenceTransition { get; }

        /// <summary>
        /// The geofences that had this transition.
        /// </summary>
        public IList<IGeofence> TriggeringGeofences { get; }

        /// <summary>
        /// The position that caused it.
        /// </summary>
        public Android.Locations.Location TriggeringLocation { get; }
    }
}
