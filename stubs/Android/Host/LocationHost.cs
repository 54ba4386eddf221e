// Stand-in for the location side of Google Play services on the phone: who listens to fused
// location updates, the geofences that are watched, and the transitions that a new position (set
// by the host) causes, sent through each geofence's PendingIntent as GMS does.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Location;
using Android.Locations;

namespace Android.StandIn
{
    /// <summary>
    /// Fused location listeners and geofences.
    /// </summary>
    internal static class LocationHost
    {
        /// <summary>
        /// Int extra of a geofence intent: the transition.
        /// </summary>
        internal const string TransitionExtra = "com.google.android.location.intent.extra.transition";

        /// <summary>
        /// String extra of a geofence intent: the key of its event in the table below.
        /// </summary>
        internal const string EventExtra = "com.google.android.location.intent.extra.standin_event";

        private sealed class Fence
        {
            public StandInGeofence Geofence;

            public Android.App.PendingIntent PendingIntent;

            public int InitialTrigger;

            public bool? Inside;
        }

        private static readonly object gate = new object();

        private static readonly List<Fence> fences = new List<Fence>();

        private static readonly List<LocationCallback> callbacks = new List<LocationCallback>();

        private static readonly Dictionary<string, GeofencingEvent> events = new Dictionary<string, GeofencingEvent>();

        /// <summary>
        /// A copy of the phone's position from the provider, or null.
        /// </summary>
        internal static Location Fix(string provider)
        {
            var location = HostState.CurrentLocation;
            if (location == null || !HostState.LocationOn)
            {
                return null;
            }
            return new Location(location) { Provider = provider };
        }

        internal static void AddCallback(LocationCallback callback)
        {
            lock (gate)
            {
                if (!callbacks.Contains(callback))
                {
                    callbacks.Add(callback);
                }
            }
            var fix = Fix("fused");
            if (fix != null)
            {
                HostState.Post(() => callback.OnLocationResult(new LocationResult(new List<Location> { fix })));
            }
        }

        internal static void RemoveCallback(LocationCallback callback)
        {
            lock (gate)
            {
                callbacks.Remove(callback);
            }
        }

        /// <summary>
        /// Adds the geofences (replacing ones with the same id); returns the error, or null.
        /// </summary>
        internal static Java.Lang.Exception AddGeofences(GeofencingRequest request, Android.App.PendingIntent pendingIntent)
        {
            if (!HostState.LocationOn)
            {
                return new Android.Gms.Common.Apis.ApiException(GeofenceStatusCodes.GeofenceNotAvailable, "GEOFENCE_NOT_AVAILABLE");
            }
            lock (gate)
            {
                foreach (StandInGeofence geofence in request.Geofences)
                {
                    fences.RemoveAll(f => f.Geofence.RequestId == geofence.RequestId);
                    fences.Add(new Fence { Geofence = geofence, PendingIntent = pendingIntent, InitialTrigger = request.InitialTrigger });
                }
            }
            var fix = Fix("fused");
            if (fix != null)
            {
                Radio.Later(0, () => Moved(fix));
            }
            return null;
        }

        internal static void RemoveGeofences(Android.App.PendingIntent pendingIntent)
        {
            lock (gate)
            {
                fences.RemoveAll(f => Equals(f.PendingIntent, pendingIntent));
            }
        }

        /// <summary>
        /// The phone is at a new position: location listeners get it, and each geofence whose side
        /// changed reports Enter or Exit (a new geofence reports what its initial trigger asks for).
        /// </summary>
        internal static void Moved(Location location)
        {
            List<LocationCallback> listeners;
            var transitions = new List<(Android.App.PendingIntent PendingIntent, int Transition, IGeofence Geofence)>();
            lock (gate)
            {
                listeners = callbacks.ToList();
                foreach (var fence in fences)
                {
                    var g = fence.Geofence;
                    bool inside = Location.Distance(location.Latitude, location.Longitude, g.Latitude, g.Longitude) <= g.Radius;
                    int transition = 0;
                    if (fence.Inside == null)
                    {
                        if (inside && (fence.InitialTrigger & GeofencingRequest.InitialTriggerEnter) != 0)
                        {
                            transition = Geofence.GeofenceTransitionEnter;
                        }
                        else if (!inside && (fence.InitialTrigger & GeofencingRequest.InitialTriggerExit) != 0)
                        {
                            transition = Geofence.GeofenceTransitionExit;
                        }
                    }
                    else if (fence.Inside != inside)
                    {
                        transition = inside ? Geofence.GeofenceTransitionEnter : Geofence.GeofenceTransitionExit;
                    }
                    fence.Inside = inside;
                    if (transition != 0 && (g.TransitionTypes & transition) != 0)
                    {
                        transitions.Add((fence.PendingIntent, transition, g));
                    }
                }
            }
            foreach (var callback in listeners)
            {
                var fix = new Location(location);
                HostState.Post(() => callback.OnLocationResult(new LocationResult(new List<Location> { fix })));
            }
            foreach (var group in transitions.GroupBy(t => (t.PendingIntent, t.Transition)))
            {
                var geofencingEvent = new GeofencingEvent(group.Key.Transition, group.Select(t => t.Geofence).ToList(), new Location(location));
                string key = Guid.NewGuid().ToString("N");
                lock (gate)
                {
                    events[key] = geofencingEvent;
                }
                var fillIn = new Android.Content.Intent();
                fillIn.PutExtra(TransitionExtra, group.Key.Transition);
                fillIn.PutExtra(EventExtra, key);
                Radio.Guard(() => group.Key.PendingIntent.Send(Android.App.Application.Context, 0, fillIn));
            }
        }

        /// <summary>
        /// The geofencing event an intent carries, or null.
        /// </summary>
        internal static GeofencingEvent EventOf(Android.Content.Intent intent)
        {
            var key = intent?.GetStringExtra(EventExtra);
            if (key == null)
            {
                return null;
            }
            lock (gate)
            {
                return events.TryGetValue(key, out var geofencingEvent) ? geofencingEvent : null;
            }
        }
    }
}
