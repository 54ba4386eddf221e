/*
 * Turns reader, elevator and subscription data from server responses into lists kept in the
 * SimpleStorage group AlraVoStorage, and loads them back into static fields of DroidBleService. It
 * also picks a door action for a scanned reader, works out a likely elevator destination floor,
 * queues log entries, uploads saved log files, and starts activities and services and registers
 * broadcast receivers. Order matters: the Set methods write storage and the Initialize methods
 * read it into DroidBleService. GetPossibleDestinationFloor reads only those static fields, so
 * elevator data must be initialized first. Most methods call SimpleStorage.SetContext themselves.
 * The three methods that take an AuthorizedReadersResponse do not, so a context must already be
 * set when they run.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using Android.Views;
using Android.Widget;
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Plugin.Connectivity;
using System.Threading.Tasks;
using Android.Util;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using StorageConstant = alraVo.Common.StorageConstants;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using quabeRa.Activities;
using PerpetualEngine.Storage;
using Android.Content.PM;
using quabeRa.BleHelper;
using static Android.Provider.ContactsContract;
using Android.Bluetooth;
using Xamarin.Essentials;
using Permission = Android.Content.PM.Permission;
using Application = Android.App.Application;
using AlertDialog = Android.App.AlertDialog;
using LogType = quabeRa.Model.LogType;

using quabeRa.Fragments;
using quabeRa.Model;
using static Android.App.ActivityManager;
using Android.Media;
using Activity = Android.App.Activity;

namespace quabeRa.Helper
{
    public static partial class DroidUtilities
    {
        /// <summary>
        /// The checks run in a fixed order and the first match wins. An elevator reader, a reader
        /// with intent given, or an automatic reader always gets Evelavor, whatever the scan says.
        /// Next a DPS flag in the scan forces Hold, even if the signal would count as SureShot. A
        /// SureShot RSSI then gives Evelavor, a set ReaderLEQ bit gives Hold, and anything else
        /// falls back to Evelavor. Example: a non-elevator reader of type 0x0801, no DPS flag and
        /// RSSI not SureShot reaches the bit test and returns Hold.
        /// </summary>
        public static DoorAction ReaderFlagLogic(BleReaderDetails readerDetail, ScanRecord scanAction, BleHelper.RSSIStatus rSSIStatus)
        {
            if (ElevatorReader(readerDetail) || readerDetail.IsIntentGiven || IsAutomaticReader(readerDetail))
                return DoorAction.Evelavor;

            if (scanAction.DPSFlag)
                return DoorAction.Hold;

            if (rSSIStatus == BleHelper.RSSIStatus.SureShot)
                return DoorAction.Evelavor;

            if (ReaderLEQ(readerDetail.ReaderType))
                return DoorAction.Hold;

            return DoorAction.Evelavor;
        }
        /// <summary>
        /// True only when bit 0x0800 of the reader type is set, and all other bits are ignored. For
        /// example 0x0C00 gives true and 0x0400 gives false.
        /// </summary>
        private static bool ReaderLEQ(int readerType)
        {
            return (readerType & 0x0800) == 0x0800;
        }
        /// <summary>
        /// Uploads each saved presence log file through ServiceHelper.BleLogger, one request per
        /// file, with the whole file content as the message. Files are sent oldest first by
        /// creation time. A file is deleted only after a successful response, so any file that
        /// failed is picked up again on the next call. Calls run one after another on the calling
        /// thread.
        /// </summary>
        public static void PushBleLogsToDb(Context context)
        {
            // The search covers only the MyDocuments special folder and names starting with the
            // GALDARIXPresenceLog_ prefix.
            FileInfo[] files = new DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments)).GetFiles("GALDARIXPresenceLog_*").OrderBy(x => x.CreationTime).ToArray();
            if (!files.Any())
            {
                return;
            }
            foreach (FileInfo file in files)
            {
                // The directory listing is a snapshot, so a file can be gone by the time it is
                // reached. Such a file is only written to the debug log and skipped.
                if (File.Exists(file.FullName))
                {
                    using (StreamReader sr = new StreamReader(file.FullName))
                    {
                        string log = sr.ReadToEnd();
                        var response = ServiceHelper.BleLogger(context, new BleLogRequest
                        {
                            Message = log
                        });
                        // On a failed response the file stays on disk unchanged, and the loop goes
                        // on with the next file.
                        if (response.IsSuccess)
                        {
                            File.Delete(file.FullName);
                        }
                    }
                }
                else
                {
                    Log.Debug("LogFile", $"Log File : '{file.FullName}' do not exists");
                }
            }
        }

        /// <summary>
        /// Returns true only when the stored reader-list update time falls within the last seven
        /// days and the stored installed version matches the running version name. Example: a time
        /// stored three days ago with the same version gives true. A time eight days old, a time
        /// later than now, or the DateTime.MinValue default when nothing was stored gives false.
        /// </summary>
        public static bool IsReaderListUpdated(Context appContext)
        {

            SimpleStorage.SetContext(appContext);

            DateTime _readerListUpdateTime = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage).Get(StorageConstant.ReaderListUpdateTime, DateTime.MinValue);
            string deviceInstalledVersion = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage).Get(StorageConstant.InstalledAppVersion, string.Empty);
            DateTime _currentApiCallTime = DateTime.Now;
            // The version name is read through Application.Context, not the appContext argument.
            // That argument is used only to set the storage context.
            string _presentVersion = Application.Context.PackageManager
                                  .GetPackageInfo(Application.Context.PackageName, 0).VersionName;


            // As a side effect, a version mismatch stores the NeeToUpdatePK flag as true. The
            // stored InstalledAppVersion is not changed here, so the flag is set again on each
            // call until another part of the code updates that version.
            if (!deviceInstalledVersion.Equals(_presentVersion))
                SimpleStorage.EditGroup(StorageConstant.AlraVoStorage).Put(StorageConstant.NeeToUpdatePK, true);

            // The lower bound is strict and the upper bound inclusive. A time exactly seven days
            // old therefore counts as out of date, while a time equal to now counts as current.
            return _readerListUpdateTime > _currentApiCallTime.AddDays(-7) && _readerListUpdateTime <= _currentApiCallTime && deviceInstalledVersion.Equals(_presentVersion);
        }

        /// <summary>
        /// Fire-and-forget: the work is queued with Task.Factory.StartNew and the method returns at
        /// once, so callers can neither wait for the entry nor see any failure. Entries are only
        /// enqueued here. Whatever drains DroidBleService.logQueue decides when they are written.
        /// </summary>
        public static void LogAnalytics(string methodName, string message, LogType logType = LogType.Info)
        {

            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // While ContactFragment.IsWritingLog is true, the entry is dropped, not
                    // delayed, and does not even reach logcat.
                    if (ContactFragment.IsWritingLog)
                    {
                        return;
                    }

                    Log.Debug("galdarix", message);
                    var now = DateTime.Now;
                    // If logQueue is null the entry is silently lost after the logcat line.
                    // LogTime uses the 12-hour hh field with no AM/PM marker, so 2:05:09 PM prints
                    // as 02.05.09. LogDateTime keeps the full value for ordering.
                    DroidBleService.logQueue?.Enqueue(new LogInfo
                    {
                        LogTime = now.ToString("MM/dd/yyyy hh.mm.ss.ffffff"),
                        LogDateTime = now,
                        LogType = logType.ToString(),
                        Message = message,
                        MethodName = methodName
                    });
                }
                catch (Exception ex)
                {
                    // Because the task is never awaited, this catch is the only place an error
                    // inside it is seen. Without it the exception would go unobserved.
                    Log.Debug("galdarix", ex.Message);
                }
            });
        }

        public static void LogAnalytics1(string methodName, string message, LogType logType = LogType.Info)
        {
        }

        public static void DebugAnalytics(string methodName, string message, LogType logType = LogType.Info)
        {
        }

        /// <summary>
        /// Opens the target activity without a transition animation and then finishes the calling
        /// activity, so the caller does not stay in the back stack. NewTask lets the start work
        /// from a context that is not an Activity. In that case the cast yields null and nothing is
        /// finished.
        /// </summary>
        public static void StartActivity(Context context, Type type)
        {
            Intent intent = new Intent(context, type);            
            intent.SetFlags(ActivityFlags.NoAnimation | ActivityFlags.NewTask);                       
            context.StartActivity(intent);           
            // Only the finish step is guarded. A failure inside StartActivity itself happens
            // before the try block and reaches the caller.
            try
            {
                if (context != null)
                {
                    Activity activity = context as Activity;
                    if (activity != null)
                    {
                       activity.Finish();
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(StartActivity), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Unlike StartActivity, the caller is not finished. ClearTop removes any activities above
        /// an existing instance of the target in the same task. Only one string extra can be
        /// passed.
        /// </summary>
        public static void StartActivityWithExtra(Context context, Type type, string key, string value)
        {
            Intent intent = new Intent(context, type);
            intent.PutExtra(key, value);
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
			context.StartActivity(intent);
        }

        /// <summary>
        /// Rebuilds the BLE scanning state in DroidBleService from storage: virtual card, service
        /// UUIDs, device calibration, reader whitelist with its per-reader counters, and authorized
        /// beacons. The work runs under LockObject so two calls cannot interleave their resets of
        /// these shared fields. An exception stops the remaining steps. Fields set before the
        /// failure keep their new values, later ones keep their old values, and the error reaches
        /// only logcat.
        /// </summary>
        public static void InitializeBleServiceData(Context context)
        {
            lock (LockObject)
            {
                try
                {
                    // The counter map is replaced first, so every reader's count starts again at
                    // zero after each initialization.
                    Constants.DicReaderCounter = new Dictionary<int, int>();
                    SimpleStorage.SetContext(context);

                    DroidBleService.UserVirtualCard = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage).Get(StorageConstant.VirtualCard, string.Empty);
                    // The stored value is a comma-separated list and duplicates are removed. For
                    // example "A,B,A" becomes A and B. Entries are not trimmed, so "A" and " A"
                    // stay as two separate entries.
                    DroidBleService.ServiceUUIDs = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                        .Get(StorageConstant.ServiceUUID, string.Empty)
                            .Split(new[] { ',' })
                                .Distinct()
                                    .ToList();

                    // Presence is tested with a substring match, so any entry that contains the
                    // UUID counts. Both beacon UUIDs are appended at the end when missing, so the
                    // list holds them whenever this step completes.
                    if (!DroidBleService.ServiceUUIDs.Any(x => x.Contains(Constants.PresenceBeaconUUID)))
                        DroidBleService.ServiceUUIDs.Add(Constants.PresenceBeaconUUID);

                    if (!DroidBleService.ServiceUUIDs.Any(x => x.Contains(Constants.WiredPresenceBeaconUUID)))
                        DroidBleService.ServiceUUIDs.Add(Constants.WiredPresenceBeaconUUID);

                    var deviceAttributes = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage).Get(StorageConstant.DeviceAttributes, new List<DeviceAttribute>());

                    // An attribute with Id 1 overrides the calibration. Its Value goes through
                    // Convert.ToInt16, so a value outside the short range, or one that cannot be
                    // converted, throws and stops the rest of the initialization.
                    if (deviceAttributes != null && deviceAttributes.Exists(x => x.Id == 1))
                    {
                        DroidBleService.DeviceCalibration = Convert.ToInt16(deviceAttributes.First(y => y.Id == 1).Value);
                    }
                    else
                    {                           
                        DeviceInfo deviceInfo = DroidUtilities.GetDeviceInfo();
                        // The manufacturer match ignores case, so "Samsung" and "SAMSUNG" both
                        // select -6. Any other or missing manufacturer gets 0.
                        if (deviceInfo != null && !string.IsNullOrWhiteSpace(deviceInfo.Manufacturer) && deviceInfo.Manufacturer
                            .Equals("samsung", StringComparison.CurrentCultureIgnoreCase))
                        {
                            DroidBleService.DeviceCalibration = -6;
                        }
                        else
                        {
                            DroidBleService.DeviceCalibration = 0;//default value                               
                        }
                    }

                    var readerDetailsList = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage).Get(StorageConstant.BleReaderDetailsList, new List<BleReaderDetails>());
                    // The stored list is copied into a new ConcurrentBag, which then replaces the
                    // whitelist reference in one assignment. Code still holding the old bag is not
                    // affected by the rebuild.
                    var readerWhiteList = new ConcurrentBag<BleReaderDetails>();
                    foreach (var readerDetail in readerDetailsList)
                    {
                        readerWhiteList.Add(readerDetail);
                    }
                    DroidBleService.CustomReaderWhiteList = readerWhiteList;

                    foreach (var readerDetail in DroidBleService.CustomReaderWhiteList)
                    {
                        // The key check keeps duplicate reader IDs in the whitelist from making
                        // Add throw. Each distinct ID gets exactly one counter, starting at 0.
                        if (!Constants.DicReaderCounter.ContainsKey(readerDetail.ReaderId))
                            Constants.DicReaderCounter.Add(readerDetail.ReaderId, 0);
                    }

                    DroidBleService.AuthorizedBeacons = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                        .Get(StorageConstant.BeaconDescription, new List<BeaconDescription>());

                }
                catch (Exception ex)
                {
                    Log.Debug("Error", ex.Message);
                }
            }
        }

        /// <summary>
        /// Converts server reader records into BleReaderDetails and stores the whole list under
        /// BleReaderDetailsList, replacing the previous one. The new list reaches DroidBleService
        /// only when InitializeBleServiceData reloads it. A null input stores an empty list. An
        /// exception partway through is logged and the readers converted so far are still stored.
        /// </summary>
        public static void SetBleReaderDetails(Context context, List<ReaderDetails> readerDetailsList)
        {
            SimpleStorage.SetContext(context);
            var bleReaderDetailList = new List<BleReaderDetails>();
            try
            {
                var readerConfig = new BleReaderDetails();

                if (readerDetailsList != null)
                {
                    foreach (var item in readerDetailsList)
                    {
                        // The match by ReaderId is used only to carry over PresenceWriteTime and
                        // DoorOpenTime, so a refresh does not reset them for known readers. When
                        // FirstOrDefault finds no match, both become DateTime.MinValue.
                        if (DroidBleService.CustomReaderWhiteList != null)
                            readerConfig = DroidBleService.CustomReaderWhiteList.FirstOrDefault(x => x.ReaderId == item.ReaderId);

                        var validKeys = new List<ValidKey>();

                        // Keys are copied only for positive reader IDs. Any other ID gets an empty
                        // key list. A null ValidKeys on a positive ID throws and ends the
                        // conversion at that reader.
                        if (item.ReaderId > 0)
                        {
                            foreach (var key in item.ValidKeys)
                            {
                                var validKey = new ValidKey
                                {
                                    BleKey = key.BleKey,
                                    ValidDate = key.ValidDate
                                };
                                validKeys.Add(validKey);
                            }
                        }
                        // Runtime fields start fresh on each save: zone None, empty MAC address,
                        // MinValue carousel time, NotifyDoorOpen Hold, sequence 0 and IsNotify
                        // false. ModeOfOperation, the KPK flag and both hallway flags are worked
                        // out once here from ReaderType, so they change only when the list is
                        // saved again.
                        var readerDetail = new BleReaderDetails
                        {
                            ReaderId = item.ReaderId,
                            ReaderDesignator = item.ReaderDesignator,
                            CompanyId = item.CompanyID,
                            SerialNumber = item.SerialNumber,
                            LockType = item.LockType,
                            ReaderNumber = item.ReaderNumber,
                            RemoteUnlock = item.RemoteUnlock,
                            OwnerInstID = item.OwnerInstID,
                            EnterpriseId = item.EnterpriseId,
                            TamperCredential = item.TamperCredential,
                            OpenDoorCredential = item.OpenDoorCredential,
                            PublicKey = item.PublicKey,
                            ManufacturerNumber = item.ManufacturerNumber,
                            WiegandCredentialBits = item.WiegandCredentialBits,
                            Description = item.Description,
                            ConfigType = item.ReaderConfigType,
                            IsAssigned = item.IsAssigned,
                            ReaderType = item.ReaderType,
                            ValidKeys = validKeys,
                            BleOfflineGuid = item.BLEOfflineGuid,
                            NCBLEIntentRequired = item.NCBLEIntentRequired,
                            ReaderZone = ReaderZone.None,
                            FastScanRssi = item.FastScanRssi,
                            ActionRssi = item.ActionRssi,
                            PresenceRssi = item.PresenceRssi,
                            Sensitivity = item.Sensitivity,
                            PresenceWriteTime = readerConfig != null ? readerConfig.PresenceWriteTime : DateTime.MinValue,
                            DoorOpenTime = readerConfig != null ? readerConfig.DoorOpenTime : DateTime.MinValue,
                            ReaderMacAddress = string.Empty,
                            CarouselUpdateTime = DateTime.MinValue,
                            NotifyDoorOpen = alraVo.Common.DoorAction.Hold,
                            VObjectID = item.vObjectID,
                            SequenceNumber = 0,
                            IsNotify = false,
                            BuildingId = item.BuildingId,
                            ModeOfOperation = DoorActionHelper.ModeOfOperation(item.ReaderType),
                            FloorDescription = item.FloorDescription,
                            IsRemoteUnlock = item.IsRemoteUnlock,
                            IsKPKReader = DoorActionHelper.IsKPKReader(item.ReaderType),
                            FloorId = item.FloorId,
                            IsDDHallwayReader = DroidElevatorHelper.IsDestinationDispatchHallwayReader(item.ReaderType),
                            IsTypeCIHallwayReader = DroidElevatorHelper.IsTypeCIHallwayReader(item.ReaderType)
                        };
                        bleReaderDetailList.Add(readerDetail);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics($"{nameof(DroidUtilities)} {nameof(SetBleReaderDetails)} ", ex.Message, LogType.Info);
            }
            // The write sits outside the try block, so it always runs and always overwrites the
            // stored list, even with an empty or partial one.
            SimpleStorage.EditGroup(StorageConstant.AlraVoStorage).Put(StorageConstant.BleReaderDetailsList, bleReaderDetailList);
        }

        /// <summary>
        /// Loads the elevator-related lists and selections from storage into DroidBleService.
        /// GetPossibleDestinationFloor depends on this having run: without it ElevatorDetails is
        /// not loaded and that method returns null. The list fields are given empty lists as
        /// fallback values, while the three single-object entries are read with no fallback.
        /// </summary>
        public static void InitializeElevatorDataDetials(Context context)
        {
            try
            {
                SimpleStorage.SetContext(context);

                DroidBleService.ElevatorDetails = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                        .Get(StorageConstant.ElevatorDetailsList, new List<ElevatorDetails>());

                DroidBleService.DefaultFloors = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                        .Get(StorageConstant.DefaultFloorsList, new List<BuildingFloor>());

                DroidBleService.ReaderInstModeSubscription = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                        .Get(StorageConstant.ReaderInstSubscriptionList, new List<InstitutionSubscription>());

                DroidBleService.FirstSmartElevatorDataDetails = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                               .Get<FirstSmartElevatorData>(StorageConstant.FirstSmartElevatorDataDetails);

                DroidBleService.SelectedDestinationFloor = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                      .Get<ElevatorDetails>(StorageConstant.SelectedDestinationFloorDetails);

                DroidBleService.SelectedCurrentFloor = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                        .Get<CurrentFloorDetails>(StorageConstant.SelectedCurrentFloorDetails);

                DroidBleService.DefaultFloorNotifications = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                     .Get(StorageConstant.DefaultFloorNotifications, new List<DefaultFloorNotifications>());

                DroidBleService.DefaultDownFloorNotifications = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                     .Get(StorageConstant.DefaultDownFloorNotifications, new List<DefaultFloorNotifications>());
            }
            catch (Exception ex)
            {
                LogAnalytics("SetElevatorDetials", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Loads the encryption GUID list and the card detail list into DroidBleService. Unlike the
        /// elevator lists, no fallback list is passed here. A failure is logged as an exception,
        /// and any field assigned before it keeps its new value.
        /// </summary>
        public static void InitializePKOCData(Context context)
        {
            try
            {
                SimpleStorage.SetContext(context);

                DroidBleService.EncryptionGuidList = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                        .Get<List<Model.EncryptionGuid>>(StorageConstant.EncryptionGuidList);

                DroidBleService.CardDetailsDataList = SimpleStorage.EditGroup(StorageConstant.AlraVoStorage)
                        .Get<List<CardDetail>>(StorageConstant.CardDetailsList);
            }
            catch (Exception ex)
            {
                LogAnalytics(nameof(InitializePKOCData), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Picks the elevator entry the user most likely wants from this reader. It returns null
        /// when the reader is null, no elevator details or default floors are loaded, no match
        /// exists, or any step throws. The building comes from the reader's own BuildingId. Example
        /// with default floor 10 and default-down floor 3: a reader on floor 5 gets floor 10. A
        /// reader on floor 10 gets floor 3 when today's first detection was on floor 10 or there
        /// was no detection today. It gets floor 7 when today's first detection was on floor 7.
        /// </summary>
        public static ElevatorDetails GetPossibleDestinationFloor(BleReaderDetails reader, int buildingId)
        {
            try
            {
                if (reader == null || DroidBleService.ElevatorDetails == null || !DroidBleService.ElevatorDetails.Any())
                {
                    return null;
                }
                if ((DroidBleService.DefaultFloors == null || !DroidBleService.DefaultFloors.Any()) && reader != null)
                {
                    return null;
                }
                var defaultFloorId = 0;
                var firstSmartElevatorFloorId = 0;
                var destinationFloorId = 0;
                var defaultDownFloorId = 0;

                if (reader != null)
                {
                    buildingId = reader.BuildingId;
                }
                //Get Default&secondary Floor Info
                if (buildingId != 0)
                {
                    var defaultFloor = DroidBleService.DefaultFloors.FirstOrDefault(x => x.BuildingId == buildingId);
                    if (defaultFloor != null)
                    {
                        defaultFloorId = defaultFloor.FloorId;
                        defaultDownFloorId = defaultFloor.DefaultDownFloorId;
                    }
                }
                if (DroidBleService.FirstSmartElevatorDataDetails != null)
                {
                    // Only a detection from the current local day counts. An older detection falls
                    // back to the default-down floor, as does having no detection at all.
                    if (DroidBleService.FirstSmartElevatorDataDetails.DetectedDateTime.Date == DateTime.Now.Date)
                    {
                        firstSmartElevatorFloorId = DroidBleService.FirstSmartElevatorDataDetails.FloorId;
                    }
                    else
                    {
                        firstSmartElevatorFloorId = defaultDownFloorId;
                    }
                }
                else
                {
                    firstSmartElevatorFloorId = defaultDownFloorId;
                }

                // Get Possible DestionFloorId , Source== Sencondary Floor then When first Smart Is Default Floor Then Move To DefDownId
                // If Not Move to Default Floor
                if (reader == null)
                {
                    destinationFloorId = defaultFloorId;
                }
                else 
                { 
                    var readerFloorId = reader.FloorId;
                    if (readerFloorId == defaultFloorId)
                    {
                        // Going down needs a positive default-down ID. With default-down 0 and
                        // today's first detection on the reader's own floor, the destination is
                        // that same floor.
                        if (readerFloorId==firstSmartElevatorFloorId && defaultDownFloorId>0 )
                        {
                            destinationFloorId = defaultDownFloorId;  //go to seconday, from default floor tap at seconday
                        }
                        else
                        {
                            destinationFloorId = firstSmartElevatorFloorId; //goto primary, from default floor tap at primary
                        }
                    }
                    else
                    {
                        destinationFloorId = defaultFloorId;
                    }
                }
                // Logs the chosen destination along with each input it was derived from, to help
                // trace a wrong floor choice.
                DroidUtilities.LogAnalytics(nameof(DroidUtilities) + " " + nameof(GetPossibleDestinationFloor), "destination floor:" + destinationFloorId.ToString() + ", first Smart Elevator FloorId:" + firstSmartElevatorFloorId.ToString() + ", source floor:" + (reader != null ? reader.FloorId.ToString(): null) + ", default floor:" + defaultFloorId.ToString(), LogType.Info);

                // Get DestinationFloor Details
                return DroidBleService.ElevatorDetails.FirstOrDefault(x => x.FloorId == destinationFloorId);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics($"{nameof(DroidUtilities)} {nameof(GetPossibleDestinationFloor)}", ex.Message, LogType.Info);
            }
            return null;
        }

        /// <summary>
        /// Same choice as the reader overload, but driven by a floor ID and an explicit buildingId.
        /// A source floor of 0 returns null at once. Today's first detection is used only if it is
        /// on a different floor from the source. So with default floor 10, default-down 0 and
        /// today's detection on 10, a tap on floor 10 gives destination 0 and returns null. The
        /// reader overload would return floor 10 instead.
        /// </summary>
        public static ElevatorDetails GetPossibleDestinationFloor(int sourceFloorId, int buildingId)
        {        
            try
            {
                if(sourceFloorId == 0 || DroidBleService.ElevatorDetails == null || !DroidBleService.ElevatorDetails.Any())
                {
                    return null;
                }
                if ((DroidBleService.DefaultFloors == null || !DroidBleService.DefaultFloors.Any()) && sourceFloorId!= 0)
                {
                    return null;
                }
                var possibleDestinationFloorId = 0;
                var defaultFloorId = 0;
                var firstSmartElevatorFloorId = 0;
                var defaultDownId = 0;
                //Get Default&secondary Floor Info
                if (buildingId != 0)
                {
                    // A buildingId of 0 skips the lookup and leaves the default floor at 0, so
                    // every nonzero source maps to destination 0.
                    var defaultFloor = DroidBleService.DefaultFloors.FirstOrDefault(x => x.BuildingId == buildingId);
                    if (defaultFloor != null)
                    {
                        defaultFloorId = defaultFloor.FloorId;
                        defaultDownId = defaultFloor.DefaultDownFloorId;
                    }
                }

                if (DroidBleService.FirstSmartElevatorDataDetails != null)
                {
                    // Excluding a detection on the source floor means a same-day return to the
                    // detection floor falls back to the default-down floor.
                    if (DroidBleService.FirstSmartElevatorDataDetails.DetectedDateTime.Date == DateTime.Now.Date && DroidBleService.FirstSmartElevatorDataDetails.FloorId != sourceFloorId)
                    {
                        firstSmartElevatorFloorId = DroidBleService.FirstSmartElevatorDataDetails.FloorId;
                    }
                    else
                    {
                        firstSmartElevatorFloorId = defaultDownId;
                    }
                }
                else
                {
                    firstSmartElevatorFloorId = defaultDownId;
                }

                // Get Possible DestionFloorId , Source== Sencondary Floor then When first Smart Is Default Floor Then Move To DefDownId
                // If Not Move to Default Floor
                if (sourceFloorId == 0)
                {
                    possibleDestinationFloorId = defaultFloorId;
                }
                else
                {
                    if (sourceFloorId == defaultFloorId)
                    {
                        if (sourceFloorId == firstSmartElevatorFloorId && defaultDownId>0)
                        {
                            possibleDestinationFloorId = defaultDownId;  //go to seconday, from default floor tap at seconday
                        }
                        else
                        {
                            possibleDestinationFloorId = firstSmartElevatorFloorId; //goto primary, from default floor tap at primary
                                                                             
                        }
                    }
                    else
                    {
                        possibleDestinationFloorId = defaultFloorId;
                    }
                }
                DroidUtilities.LogAnalytics(nameof(DroidUtilities) + " " + nameof(GetPossibleDestinationFloor), "destination floor:" + possibleDestinationFloorId.ToString() + ", first Smart Elevator FloorId:" + firstSmartElevatorFloorId.ToString() + ", source floor:" + sourceFloorId.ToString() + ", default floor:" + defaultFloorId.ToString(), LogType.Info);
                // Get DestinationFloor Details
                return DroidBleService.ElevatorDetails.FirstOrDefault(x => x.FloorId == possibleDestinationFloorId);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics($"{nameof(DroidUtilities)} {nameof(GetPossibleDestinationFloor)}", ex.Message, LogType.Info);
            }
            return null;
        }


        /// <summary>
        /// Flattens each elevator entry and its FloorDetails into one ElevatorDetails row and
        /// stores the list under ElevatorDetailsList. It does not set the storage context itself. A
        /// null Data or FloorDetails throws inside the try block. The rows built before that point,
        /// or an empty list, then replace the stored list, because the write runs after the catch.
        /// </summary>
        public static void SetElevatorDetails(ServiceResponse<AuthorizedReadersResponse> authorizedReadersResponse)
        {
            var elevatorList = new List<ElevatorDetails>();
            try
            {

                if (authorizedReadersResponse.Data.ElevatorDetails != null && authorizedReadersResponse.Data.ElevatorDetails.Count > 0)
                {
                    foreach (var elevator in authorizedReadersResponse.Data.ElevatorDetails)
                    {
                        var elevatorDetail = new ElevatorDetails
                        {
                            BuildingId = elevator.BuildingId,
                            BuildingNumber = elevator.BuildingNumber,
                            FloorId = elevator.FloorDetails.FloorId,
                            FloorCode = elevator.FloorDetails.FloorCode,
                            FloorNumber = elevator.FloorDetails.FloorNumber,
                            ButtonLabel = elevator.FloorDetails.ButtonLabel,
                            ElevatorType = elevator.FloorDetails.ElevatorType
                        };
                        elevatorList.Add(elevatorDetail);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics($"{nameof(DroidUtilities)} {nameof(SetElevatorDetails)}", ex.Message, LogType.Info);
            }
            SimpleStorage.EditGroup(StorageConstant.AlraVoStorage).Put(StorageConstant.ElevatorDetailsList, elevatorList);
        }
        /// <summary>
        /// Stores one BuildingFloor per default-floor entry, with the building, the default floor
        /// and the default-down floor. The destination lookups take the first entry for a building,
        /// so with duplicate building IDs the earlier entry wins. As with the other Set methods,
        /// the stored list is replaced even when the conversion fails partway.
        /// </summary>
        public static void SetDefaultFloors(ServiceResponse<AuthorizedReadersResponse> authorizedReadersResponse)
        {
            var defaultFloorsList = new List<BuildingFloor>();
            try
            {

                if (authorizedReadersResponse.Data.DefaultFloors != null && authorizedReadersResponse.Data.DefaultFloors.Count > 0)
                {
                    foreach (var floor in authorizedReadersResponse.Data.DefaultFloors)
                    {
                        var defaultFloor = new BuildingFloor
                        {
                            FloorId = floor.FloorId,
                            BuildingId = floor.BuildingId,
                            DefaultDownFloorId = floor.DefaultDownFloorId
                        };
                        defaultFloorsList.Add(defaultFloor);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics($"{nameof(DroidUtilities)} {nameof(SetDefaultFloors)}", ex.Message, LogType.Info);
            }
            SimpleStorage.EditGroup(StorageConstant.AlraVoStorage).Put(StorageConstant.DefaultFloorsList, defaultFloorsList);
        }

        /// <summary>
        /// Stores the institution module subscriptions per building. InitializeElevatorDataDetials
        /// later loads this list into ReaderInstModeSubscription. An empty or missing response
        /// field still overwrites the stored list with an empty one.
        /// </summary>
        public static void SetReaderInstSubscription(ServiceResponse<AuthorizedReadersResponse> authorizedReadersResponse)
        {
            var subscriptionList = new List<InstitutionSubscription>();
            try
            {
                if (authorizedReadersResponse.Data.ReaderInstSubscription != null && authorizedReadersResponse.Data.ReaderInstSubscription.Count > 0)
                {
                    foreach (var module in authorizedReadersResponse.Data.ReaderInstSubscription)
                    {
                        var prtInstSubModule = new InstitutionSubscription
                        {
                            BuildingId = module.BuildingId,
                            InstId = module.InstId,
                            ModuleId = module.ModuleId,
                            ModuleName = module.ModuleName
                        };
                        subscriptionList.Add(prtInstSubModule);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics($"{nameof(DroidUtilities)} {nameof(SetDefaultFloors)}", ex.Message, LogType.Info);
            }
            SimpleStorage.EditGroup(StorageConstant.AlraVoStorage).Put(StorageConstant.ReaderInstSubscriptionList, subscriptionList);
        }

        /// <summary>
        /// Saves readers that are handled outside BLE under NonBleReaders, keeping only identity,
        /// type, building and remote-unlock fields. BLE fields such as keys and RSSI thresholds
        /// stay at their defaults. The method returns the same list it stored, so callers see
        /// exactly what was persisted, including a partial list after an error.
        /// </summary>
        public static List<BleReaderDetails> SetNonBleReaderDetails(Context context, List<ReaderDetails> readerDetailsList)
        {
            SimpleStorage.SetContext(context);
            var bleReaderDetailList = new List<BleReaderDetails>();
            try
            {
                var readerConfig = new BleReaderDetails();

                if (readerDetailsList != null)
                {
                    foreach (var item in readerDetailsList)
                    {
                        var readerDetail = new BleReaderDetails
                        {
                            ReaderId = item.ReaderId,
                            ReaderDesignator = item.ReaderDesignator,
                            CompanyId = item.CompanyID,
                            Description = item.Description,
                            IsAssigned = item.IsAssigned,
                            ReaderType = item.ReaderType,
                            BuildingId = item.BuildingId,
                            ModeOfOperation = DoorActionHelper.ModeOfOperation(item.ReaderType),
                            FloorDescription = item.FloorDescription,
                            IsRemoteUnlock = item.IsRemoteUnlock
                        };
                        bleReaderDetailList.Add(readerDetail);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug(nameof(SetNonBleReaderDetails), ex.Message);
            }
            SimpleStorage.EditGroup(StorageConstant.AlraVoStorage).Put(StorageConstant.NonBleReaders, bleReaderDetailList);
            return bleReaderDetailList;
        }

        /// <summary>
        /// Extension method that starts the service of type T with the optional bundle copied into
        /// the intent's extras. From API level 26 on, Android requires StartForegroundService for a
        /// service started from the background. A service started that way must call
        /// StartForeground soon after, or the system stops it. Older versions use a plain
        /// StartService. Failures go only to logcat.
        /// </summary>
        public static void StartForegroundServiceComapt<T>(this Context context, Bundle args = null) where T : Android.App.Service
        {
            try
            {
                Intent intent = new Intent(context, typeof(T));
                if (args != null)
                {
                    intent.PutExtras(args);
                }
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    context.StartForegroundService(intent);
                }
                else
                {
                    context.StartService(intent);
                }
            }
            catch (Exception ex)
            {
                Log.Debug("galdarix", ex.Message);
            }
        }

        /// <summary>
        /// Keeps a single receiver instance in a static field of MainActivity for the notification
        /// data broadcast. A new receiver is registered only when none exists, so repeated calls do
        /// not register duplicates. The receiver stays tied to the activity that registered it.
        /// </summary>
        public static void RegisterNotificationReciever(Activity activity)
        {
            try
            {
                if (MainActivity.NotificationReciever == null && activity != null)
                {
                    MainActivity.NotificationReciever = new MainActivity.PushNotificationReciever();
                    activity.RegisterReceiver(MainActivity.NotificationReciever, new IntentFilter(Constants.NotificationDataBroadcast));
                }
            }
            catch (Exception ex)
            {
                LogAnalytics(nameof(RegisterNotificationReciever), ex.Message, LogType.Exception);
            }
        }

        public static void UnRegisterNotificationReciever(Activity activity)
        {
            try
            {
                // Android requires unregistering on the context that registered the receiver. If
                // UnregisterReceiver throws, the empty catch hides it, and the static field keeps
                // its value because the reset comes after the call.
                if (MainActivity.NotificationReciever != null && activity != null)
                {
                    activity.UnregisterReceiver(MainActivity.NotificationReciever);
                    MainActivity.NotificationReciever = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// Registers the given receiver for Bluetooth adapter state changes such as turning on or
        /// off. Nothing is registered when either the receiver or the context is null. The caller
        /// keeps the receiver reference and is responsible for unregistering it later.
        /// </summary>
        public static void RegisterBluetoothReceiver(Context context, BluetoothStatusReceiver bluetoothStatusReceiver)
        {
            try
            {
                if (bluetoothStatusReceiver != null && context != null)
                {
                    context.RegisterReceiver(bluetoothStatusReceiver, new IntentFilter(BluetoothAdapter.ActionStateChanged));
                }
            }
            catch (Exception ex)
            {
                LogAnalytics(nameof(RegisterBluetoothReceiver), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// General form of the registration above, with a filter supplied by the caller. The filter
        /// is passed through unchecked.
        /// </summary>
        public static void RegisterBroadcastReceiver(Context context, BroadcastReceiver broadcastReceiver, IntentFilter intentFilter)
        {
            try
            {
                if (broadcastReceiver != null && context != null)
                {
                    context.RegisterReceiver(broadcastReceiver, intentFilter);
                }
            }
            catch (Exception ex)
            {
                LogAnalytics(nameof(RegisterBroadcastReceiver), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Unregisters the receiver from the given context. Unregistering a receiver that is not
        /// registered with that context throws, and the error is logged as an exception, not passed
        /// to the caller.
        /// </summary>
        public static void UnRegisterBrodcastReceiver(Context context, BroadcastReceiver broadcastReceiver)
        {
            try
            {
                if (broadcastReceiver != null && context != null)
                {
                    context.UnregisterReceiver(broadcastReceiver);
                    broadcastReceiver = null;
                }
            }
            catch (Exception ex)
            {
                LogAnalytics("UnRegisterBroadcastReceiver", ex.Message, LogType.Exception);
            }
        }
    }
}
