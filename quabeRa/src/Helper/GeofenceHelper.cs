/*
 * Registers Android geofences around a short list of buildings so the app is told when the device
 * enters or leaves them. A lazily created singleton reads stored building locations, a reader
 * whitelist and a default building, and picks up to ten buildings. It compares them and the app
 * version with what was stored at the last successful add, and stops if nothing changed. Otherwise
 * it builds circular regions, removes geofences tied to the cached pending intent if one exists,
 * and adds the new set. A completion listener writes the registered ids, an added flag and the app
 * version to the "MkMobileStorage" group, which the next run reads back.
 */
using Android.Content;
using System;
using System.Collections.Generic;
using Android.Gms.Location;
using Android.Gms.Common;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Util;
using Xamarin.Essentials;
using System.Threading.Tasks;
using PerpetualEngine.Storage;
using Java.Util.Concurrent;

namespace quabeRa.Helper
{
    public class GeofenceHelper : Java.Lang.Object
    {
        /// <summary>
        /// Rebuilt on each registration run: filled by PopulateGeofenceList and read by the
        /// GeofencingRequest getter, so it must be populated before that getter is used.
        /// </summary>
        List<IGeofence> geofenceList;
        /// <summary>
        /// Stays null if location permission was missing when the singleton was built;
        /// CreateGeofenceRegion fills it in later.
        /// </summary>
        GeofencingClient mGeofencingClient;
        const string TAG = "galdarix";
        private static GeofenceHelper objGeofenceHelper;
        /// <summary>
        /// Buildings chosen by the latest run. Each listener keeps the list it was given, because a
        /// later run assigns a new list here rather than clearing this one.
        /// </summary>
        List<BuildingLocations> tempBuildings;
        /// <summary>
        /// Null until the first add. After that it keeps the same intent for the life of the
        /// process, so a later run can remove geofences with it.
        /// </summary>
        static PendingIntent mGeofencePendingIntent = null;
        private static object geoLocker = new object();

        /// <summary>
        /// Exceptions are logged and swallowed, so the instance is still created, possibly with a
        /// null client and empty lists.
        /// </summary>
        private GeofenceHelper()
        {
            try
            {
                geofenceList = new List<IGeofence>();
                tempBuildings = new List<BuildingLocations>();
                if (CheckPermissions())
                {
                    SimpleStorage.SetContext(Application.Context);
                    mGeofencingClient = LocationServices.GetGeofencingClient(Application.Context);
                }
                DroidUtilities.LogAnalytics("GeofenceHelper: constructor", "Geofence helper instance created", quabeRa.Model.LogType.Info);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("GeofenceHelper: constructor", "Error in creating Geofence helper instance : " + ex.Message, quabeRa.Model.LogType.Info);
            }
        }

        /// <summary>
        /// Double-checked locking: the outer check skips the lock once the instance exists, and the
        /// inner check stops two threads that both saw null from building two instances.
        /// </summary>
        public static GeofenceHelper Instance
        {
            get
            {
                if (objGeofenceHelper == null)
                {
                    lock (geoLocker)
                    {
                        if (objGeofenceHelper == null)
                        {
                            objGeofenceHelper = new GeofenceHelper();
                        }
                    }
                }
                return objGeofenceHelper;
            }
        }

        /// <summary>
        /// Work runs on a background task and the method returns at once. Callers can't await the
        /// result, and failures only reach the analytics log.
        /// </summary>
        public void CreateGeofenceRegion()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (!CheckPermissions())
                    {
                        return;
                    }
                    // The permission may have been granted after the constructor ran without it.
                    mGeofencingClient = mGeofencingClient ?? LocationServices.GetGeofencingClient(Application.Context);

                    SimpleStorage.SetContext(Application.Context);

                    // Ids stored by the last successful add. The empty default makes every
                    // selected id count as new on a first run.
                    var oldGeofenceBuildingIds = SimpleStorage.EditGroup("MkMobileStorage").Get("GeofenceBldgIds", new List<int> { });

                    var buildings = SimpleStorage.EditGroup("MkMobileStorage").Get("BuildingLocations", new List<BuildingLocations>());

                    // May be null; the null-conditional chain below then yields null, which is
                    // replaced with an empty list.
                    var whiteList = DroidBleService.CustomReaderWhiteList;

                    // Buildings are ranked by descending DoorOpenTime, so the latest open times
                    // come first. Distinct runs after the sort, so each building keeps its first
                    // position; Take(9) then caps the list at nine, leaving room for the default
                    // building as a tenth region.
                    List<int> bldgIdsWithFrequentPing = whiteList?.OrderByDescending(x => x.DoorOpenTime).Select(x => x.BuildingId).Distinct().Take(9).ToList();


                    var defaultBuildingId = SimpleStorage.EditGroup("MkMobileStorage").Get("DefaultBuildingId", 0);

                    bldgIdsWithFrequentPing = bldgIdsWithFrequentPing ?? new List<int>();

                    // Zero means no default building. For example, nine whitelisted ids plus
                    // default 7 give ten ids, but if 7 is already among the nine, the list stays
                    // at nine.
                    if (defaultBuildingId != 0 && !bldgIdsWithFrequentPing.Contains(defaultBuildingId))
                    {
                        bldgIdsWithFrequentPing.Add(defaultBuildingId);
                    }

                    tempBuildings = new List<BuildingLocations>();
                    if (bldgIdsWithFrequentPing.Count > 0)
                    {
                        foreach (int buildingId in bldgIdsWithFrequentPing)
                        {
                            // Ids with no stored location are skipped, so fewer buildings than ids
                            // can remain.
                            if (buildings.FirstOrDefault(x => x.BuildingId == buildingId) != null)
                            {
                                var tempBuild = buildings.FirstOrDefault(x => x.BuildingId == buildingId);
                                tempBuildings.Add(tempBuild);
                            }
                        }
                    }

                    // With nothing to register, the stored flags and existing geofences are left
                    // as they are.
                    if (tempBuildings.Count == 0)
                    {
                        return;
                    }

                    var newGeofenceBuildingIds = tempBuildings?.Select(x => x.BuildingId).ToList();

                    var oldAppVersion = SimpleStorage.EditGroup("MkMobileStorage").Get("GeofenceAddedVersion", string.Empty);

                    var deviceInfo = DroidUtilities.GetDeviceInfo();

                    // An app version change forces re-registration. A null device info also counts
                    // as a change, since Equals(null) is false.
                    if (string.IsNullOrEmpty(oldAppVersion) || !oldAppVersion.Equals(deviceInfo?.AppVersion))
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put("GeofenceAdded", false);
                    }

                    // if newGeofenceBuildingIds and oldGeofenceBuildingIds have different items, need to remove existing geofences
                    if (newGeofenceBuildingIds.Except(oldGeofenceBuildingIds).Any() || oldGeofenceBuildingIds.Except(newGeofenceBuildingIds).Any())
                    {
                        SimpleStorage.EditGroup("MkMobileStorage").Put("GeofenceAdded", false);
                    }

                    // True only if a successful add stored it and neither check above has reset it
                    // during this run.
                    var IsCreated = SimpleStorage.EditGroup("MkMobileStorage").Get("GeofenceAdded", false);

                    if (IsCreated || !IsGooglePlayServicesAvailable)
                    {
                        DroidUtilities.LogAnalytics("CreateGeofenceRegion", string.Format("Geofence IsCreated : {0} and IsGooglePlayServicesAvailable :{1} ", IsCreated, IsGooglePlayServicesAvailable), quabeRa.Model.LogType.Info);
                        return;
                    }

                    geofenceList = new List<IGeofence>();

                    PopulateGeofenceList();

                    // Remove and add are both started without waiting for each other. The remove
                    // listener only logs, so the list passed to it is unused.
                    if (mGeofencePendingIntent != null)
                    {
                        mGeofencingClient.RemoveGeofences(mGeofencePendingIntent).AddOnCompleteListener(new GeofenceTaskResult(TaskType.Remove, tempBuildings));
                    }

                    // GeofencingRequest builds a new request on each read and returns null if
                    // building fails.
                    if (geofenceList.Count > 0 && GeofencingRequest != null && mGeofencingClient != null)
                    {
                        // GeofencingRequest is read again here, which builds a second request. If
                        // the add fails, GeofenceAdded stays false, so the next call tries again.
                        mGeofencingClient.AddGeofences(GeofencingRequest, GeofenceTransitionPendingIntent).AddOnCompleteListener(new GeofenceTaskResult(TaskType.Add, tempBuildings));
                        DroidUtilities.LogAnalytics("CreateGeofenceRegion", "Adding geofence area " + string.Join(",", tempBuildings?.Select(x => x.BuildingNumber)), quabeRa.Model.LogType.Info);
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("CreateGeofenceRegion", ex.Message, quabeRa.Model.LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Below API 23, permissions are granted at install, so no runtime check is needed. Only
        /// fine location is checked.
        /// </summary>
        private bool CheckPermissions()
        {
            if ((int)Build.VERSION.SdkInt < 23)
            {
                return true;
            }
            var permission = Application.Context.ApplicationContext.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation);
            DroidUtilities.LogAnalytics("CheckPermissions()", "Location Permission :" + permission.ToString(), quabeRa.Model.LogType.Info);

            return (permission == Android.Content.PM.Permission.Granted);
        }

        /// <summary>
        /// The request id is the building id as text, so a transition can be traced back to its
        /// building. If one building throws, the loop stops, and buildings already added stay in
        /// the list.
        /// </summary>
        void PopulateGeofenceList()
        {
            try
            {
                SimpleStorage.SetContext(Application.Context);
                foreach (var Building in tempBuildings)
                {
                    // A radius of 0 falls back to 800 metres. An expiration of -1 means the
                    // geofence never expires.
                    geofenceList.Add(new GeofenceBuilder().SetRequestId(Building.BuildingId.ToString())

                    .SetCircularRegion(Convert.ToDouble(Building.Latitude),
                            Convert.ToDouble(Building.Longitude), (float)(Building.AndroidRadius == 0 ? 800 : Building.AndroidRadius))
                    .SetExpirationDuration(-1)
                    .SetTransitionTypes(Android.Gms.Location.Geofence.GeofenceTransitionEnter | Android.Gms.Location.Geofence.GeofenceTransitionExit)
                    .Build());
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("PopulateGeofenceList", ex.Message, quabeRa.Model.LogType.Exception);
            }
        }

        /// <summary>
        /// Only ConnectionResult.Success counts as available. Every other code, including ones the
        /// user could resolve, returns false.
        /// </summary>
        bool IsGooglePlayServicesAvailable
        {
            get
            {
                int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Application.Context);
                if (resultCode == ConnectionResult.Success)
                {
                    // The success message is logged only when debug logging is enabled for the
                    // TAG.
                    if (Log.IsLoggable(TAG, LogPriority.Debug))
                    {
                        DroidUtilities.LogAnalytics("IsGooglePlayServicesAvailable", "Google Play services is available", quabeRa.Model.LogType.Info);
                    }
                    return true;
                }
                else
                {
                    DroidUtilities.LogAnalytics("IsGooglePlayServicesAvailable", "oogle Play services is unavailable", quabeRa.Model.LogType.Info);
                    return false;
                }
            }
        }

        GeofencingRequest GeofencingRequest
        {
            get
            {
                try
                {
                    GeofencingRequest.Builder builder = new GeofencingRequest.Builder();
                    // With an enter trigger, a device already inside a region gets an enter event
                    // as soon as the geofence is registered.
                    builder.SetInitialTrigger(GeofencingRequest.InitialTriggerEnter);
                    builder.AddGeofences(geofenceList);
                    return builder.Build();
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("GeofencingRequest", ex.Message, quabeRa.Model.LogType.Exception);
                    return null;
                }
            }
        }



        /// <summary>
        /// The PendingIntent is cached in a static field so the remove call targets the same intent
        /// the geofences were added with. It is Mutable, as Android 12 and later require a
        /// mutability flag and location services fill in the geofencing event.
        /// </summary>
        PendingIntent GeofenceTransitionPendingIntent
        {
            get
            {
                // Returning the cached intent keeps add and remove using the same PendingIntent
                // object.
                if (mGeofencePendingIntent != null)
                {
                    return mGeofencePendingIntent;
                }
                Intent intent = new Intent(Application.Context, typeof(GeofenceTransitionsIntentService));

                // Request code 0 with UpdateCurrent means a matching existing pending intent is
                // reused and its extras are updated instead of a new one being created.
                mGeofencePendingIntent = PendingIntent.GetService(Application.Context,
                    0,
                    intent,
                        PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable);
                return mGeofencePendingIntent;
            }
        }

        /// <summary>
        /// Completion listener for the remove and add tasks. Only a successful add changes stored
        /// state.
        /// </summary>
        public class GeofenceTaskResult : Java.Lang.Object, Android.Gms.Tasks.IOnCompleteListener
        {
            TaskType taskType;
            List<BuildingLocations> buildingLocations;

            public GeofenceTaskResult(TaskType taskType, List<BuildingLocations> tempLocations)
            {
                this.taskType = taskType;
                buildingLocations = tempLocations;
            }

            public void OnComplete(Android.Gms.Tasks.Task task)
            {
                try
                {
                    if (task.IsSuccessful)
                    {
                        switch (taskType)
                        {
                            case TaskType.Add:
                                DroidBleService.IsGeofenceCreated = true;
                                DroidUtilities.LogAnalytics("Geofence", "Geofence Created", quabeRa.Model.LogType.Info);
                                SimpleStorage.SetContext(Application.Context);
                                // Ids is null only if no list was passed. The old stored ids are
                                // then kept, but the added flag is still set to true.
                                var Ids = buildingLocations?.Select(x => x.BuildingId).ToList();
                                if (Ids != null)
                                {
                                    SimpleStorage.EditGroup("MkMobileStorage").Put("GeofenceBldgIds", Ids);
                                }
                                // Together with the ids and version stored next to it, this flag
                                // lets the next CreateGeofenceRegion call skip re-registration.
                                SimpleStorage.EditGroup("MkMobileStorage").Put("GeofenceAdded", true);
                                var info = DroidUtilities.GetDeviceInfo();
                                SimpleStorage.EditGroup("MkMobileStorage").Put("GeofenceAddedVersion", info.AppVersion);
                                break;
                            // A successful removal is only logged; no stored values change.
                            case TaskType.Remove:
                                DroidUtilities.LogAnalytics("Geofence", "Geofence removed", quabeRa.Model.LogType.Info);
                                break;
                        }
                    }
                    else
                    {
                        // Get the error code with a static method
                        string errorMessage = GeofenceErrorMessages.GetErrorString(Application.Context, task.Exception);
                        DroidUtilities.LogAnalytics("OnComplete:task.IsSuccessful=>false is due to :", errorMessage, quabeRa.Model.LogType.Info);
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("OnComplete", ex.Message, quabeRa.Model.LogType.Exception);
                }
            }
        }

        /// <summary>
        /// Tells the completion listener whether the task was a removal or an add.
        /// </summary>
        public enum TaskType
        {
            Add,
            Remove
        }

        /// <summary>
        /// Turns a failed task's exception into log text. Anything that isn't an ApiException gets
        /// the generic message.
        /// </summary>
        public static class GeofenceErrorMessages
        {
            public static string GetErrorString(Context context, Exception ex)
            {
                if (ex is Android.Gms.Common.Apis.ApiException)
                {
                    return GetErrorString(context, ((Android.Gms.Common.Apis.ApiException)ex).StatusCode);
                }
                return "Unknown error: the Geofence service is not available now";
            }
            public static string GetErrorString(Context context, int errorCode)
            {
                var mResources = context.Resources;
                // The not-available code and the default branch return the same text, so an
                // unlisted code can't be told apart from it in the log.
                switch (errorCode)
                {
                    case GeofenceStatusCodes.GeofenceNotAvailable:
                        return "Unknown error: the Geofence service is not available now";
                    case GeofenceStatusCodes.GeofenceTooManyGeofences:
                        return "Your app has registered too many geofences";
                    case GeofenceStatusCodes.GeofenceTooManyPendingIntents:
                        return "You have provided too many PendingIntents to the addGeofences() call";

                    default:
                        return "Unknown error: the Geofence service is not available now";

                }
            }
        }
    }
}
