using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Galdarix.Ble.DataContracts.Request;
using quabeRa.Activities;
using quabeRa.Model;
using PerpetualEngine.Storage;
using CallElavatorDirection = Galdarix.Ble.DataContracts.CallElavatorDirection;

namespace quabeRa.Helper
{
    /// <summary>
    /// Smart elevator handling: which readers are hallway or car readers, which floor the user is
    /// sent to, the first floor of the day, calling a Type CI elevator and the reminder to set a
    /// default floor.
    /// </summary>
    public static class DroidElevatorHelper
    {
        /// <summary>
        /// Bits 5 to 8 of the reader type hold the reader category (see DroidUtilities.ElevatorReader
        /// and GarageReader).
        /// </summary>
        private const int ReaderCategoryMask = 0b111100000;

        /// <summary>
        /// Category 0010: a destination dispatch hallway kiosk, which takes the destination floor
        /// with the credential.
        /// </summary>
        private const int DestinationDispatchHallwayCategory = 0b001000000;

        /// <summary>
        /// Category 0011: a Type CI hallway reader, which calls the elevator through the service.
        /// </summary>
        private const int TypeCIHallwayCategory = 0b001100000;

        /// <summary>
        /// Id of the notification that asks the user to set a default floor.
        /// </summary>
        private const int DefaultFloorNotificationId = 1003;

        /// <summary>
        /// True when the reader type marks a destination dispatch hallway reader.
        /// </summary>
        public static bool IsDestinationDispatchHallwayReader(int readerType)
        {
            return (readerType & ReaderCategoryMask) == DestinationDispatchHallwayCategory;
        }

        /// <summary>
        /// True when the reader is a destination dispatch hallway reader.
        /// </summary>
        public static bool IsDestinationDispatchHallwayReader(BleReaderDetails readerDetails)
        {
            return readerDetails != null && (readerDetails.IsDDHallwayReader || IsDestinationDispatchHallwayReader(readerDetails.ReaderType));
        }

        /// <summary>
        /// True when the reader type marks a Type CI hallway reader.
        /// </summary>
        public static bool IsTypeCIHallwayReader(int readerType)
        {
            return (readerType & ReaderCategoryMask) == TypeCIHallwayCategory;
        }

        /// <summary>
        /// A Type CI car reader is an elevator reader in a building whose hallways have Type CI
        /// readers.
        /// </summary>
        public static bool IsTypeCIElevatorCarReader(BleReaderDetails readerDetails)
        {
            if (readerDetails == null || !DroidUtilities.ElevatorReader(readerDetails))
            {
                return false;
            }
            return DroidBleService.CustomReaderWhiteList?.Any(x => x.IsTypeCIHallwayReader && x.BuildingId == readerDetails.BuildingId) == true;
        }

        /// <summary>
        /// Refreshes the hallway flags of a reader from its reader type before the reader is
        /// processed.
        /// </summary>
        public static void GetElevatorReaderDetails(BleReaderDetails readerDetails)
        {
            if (readerDetails == null)
            {
                return;
            }
            readerDetails.IsDDHallwayReader = IsDestinationDispatchHallwayReader(readerDetails.ReaderType);
            readerDetails.IsTypeCIHallwayReader = IsTypeCIHallwayReader(readerDetails.ReaderType);
        }

        /// <summary>
        /// The floor a hallway reader sends the user to: the floor the user picked, otherwise the
        /// floor worked out from the reader's floor and the building's default floors.
        /// </summary>
        public static ElevatorDetails GetDesitnationFloor(BleReaderDetails readerDetails)
        {
            try
            {
                var selectedFloor = DroidBleService.SelectedDestinationFloor;
                if (selectedFloor != null && selectedFloor.BuildingId == readerDetails.BuildingId)
                {
                    return selectedFloor;
                }
                return DroidUtilities.GetPossibleDestinationFloor(readerDetails, readerDetails.BuildingId);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(GetDesitnationFloor), ex.Message, LogType.Exception);
            }
            return null;
        }

        /// <summary>
        /// The floor a Type CI car reader sends the user to: the floor chosen when the elevator
        /// was called, otherwise the floor worked out from the floor the user was last seen on.
        /// </summary>
        public static ElevatorDetails GetDesitnationFloorForCIElevator(BleReaderDetails readerDetails)
        {
            try
            {
                var selectedFloor = DroidBleService.SelectedDestinationCITypeFloor;
                if (selectedFloor != null && selectedFloor.BuildingId == readerDetails.BuildingId)
                {
                    return selectedFloor;
                }
                var sourceFloorId = DroidBleService.LastFloorDiscovered?.FloorId ?? 0;
                return DroidUtilities.GetPossibleDestinationFloor(sourceFloorId, readerDetails.BuildingId);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(GetDesitnationFloorForCIElevator), ex.Message, LogType.Exception);
            }
            return null;
        }

        /// <summary>
        /// Records the reader's floor as the first smart elevator floor of the day.
        /// </summary>
        public static void SaveFirstElevatorData(BleReaderDetails readerDetails)
        {
            if (readerDetails == null)
            {
                return;
            }
            SaveFirstElevatorData(readerDetails.ReaderId, readerDetails.FloorId);
        }

        /// <summary>
        /// Records the floor as the first smart elevator floor of the day; a floor already
        /// recorded today is kept.
        /// </summary>
        public static void SaveFirstElevatorData(int readerId, int floorId)
        {
            try
            {
                if (floorId <= 0)
                {
                    return;
                }
                var firstElevatorData = DroidBleService.FirstSmartElevatorDataDetails;
                if (firstElevatorData != null && firstElevatorData.DetectedDateTime.Date == DateTime.Now.Date)
                {
                    return;
                }
                DroidBleService.FirstSmartElevatorDataDetails = new FirstSmartElevatorData { FloorId = floorId, ReaderId = readerId, DetectedDateTime = DateTime.Now };
                SimpleStorage.SetContext(Application.Context);
                SimpleStorage.EditGroup("MkMobileStorage").Put("FirstSmartElevatorDataDetails", DroidBleService.FirstSmartElevatorDataDetails);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(SaveFirstElevatorData), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Calls the elevator for a Type CI hallway reader through the service, going from the
        /// reader's floor to the destination floor. The destination is kept for the car reader.
        /// </summary>
        public static void CallElevator(BleReaderDetails readerDetails)
        {
            try
            {
                var destinationFloor = GetDesitnationFloor(readerDetails);
                if (destinationFloor == null)
                {
                    DroidUtilities.LogAnalytics(nameof(CallElevator), "no destination floor", LogType.Info);
                    return;
                }
                var sourceFloor = DroidBleService.ElevatorDetails?.FirstOrDefault(x => x.FloorId == readerDetails.FloorId);
                SimpleStorage.SetContext(Application.Context);
                var callElevatorRequest = new CallElevatorRequest
                {
                    FirstName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserFirstName", string.Empty),
                    LastName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserLastName", string.Empty),
                    DestinationFloorLabel = destinationFloor.ButtonLabel,
                    BuildingNumber = destinationFloor.BuildingNumber,
                    CallElavatorDirection = sourceFloor != null && sourceFloor.FloorNumber > destinationFloor.FloorNumber ? CallElavatorDirection.Down : CallElavatorDirection.Up,
                    FloorID = readerDetails.FloorId,
                    DestinationFloorID = destinationFloor.FloorId
                };
                var response = ServiceHelper.CallElevator(Application.Context, callElevatorRequest);
                if (response != null && response.IsSuccess)
                {
                    DroidBleService.SelectedDestinationCITypeFloor = destinationFloor;
                    SimpleStorage.EditGroup("MkMobileStorage").Put("SelectedDestinationFloorCITypeDetails", destinationFloor);
                }
                DroidUtilities.LogAnalytics(nameof(CallElevator), $"floor {readerDetails.FloorId} to {destinationFloor.FloorId}: {response?.IsSuccess}", LogType.Info);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(CallElevator), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// A floor beacon tells the floor the user stands on; with hands-free floor selection in
        /// that building it becomes the current floor and, unless one is chosen, the destination
        /// worked out from it is kept for the car reader.
        /// </summary>
        public static void SendDestinationFloor(BeaconDetails beaconDetails)
        {
            try
            {
                var beaconDescription = beaconDetails?.BeaconDescription;
                if (beaconDescription == null || beaconDescription.FloorId <= 0 || !DroidUtilities.IsHandsFloorSelectionEnabledBldg(beaconDescription.BuildingId))
                {
                    return;
                }
                var currentFloor = DroidBleService.ElevatorDetails?.FirstOrDefault(x => x.FloorId == beaconDescription.FloorId);
                if (currentFloor == null)
                {
                    return;
                }
                SimpleStorage.SetContext(Application.Context);
                DroidBleService.SelectedCurrentFloor = new CurrentFloorDetails { ElevatorDetail = currentFloor, SelectionTime = DateTime.Now };
                SimpleStorage.EditGroup("MkMobileStorage").Put("SelectedCurrentFloorDetails", DroidBleService.SelectedCurrentFloor);
                if (DroidBleService.SelectedDestinationCITypeFloor == null)
                {
                    var destinationFloor = DroidUtilities.GetPossibleDestinationFloor(currentFloor.FloorId, beaconDescription.BuildingId);
                    if (destinationFloor != null)
                    {
                        DroidBleService.SelectedDestinationCITypeFloor = destinationFloor;
                        SimpleStorage.EditGroup("MkMobileStorage").Put("SelectedDestinationFloorCITypeDetails", destinationFloor);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(SendDestinationFloor), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Once a day per building, reminds a user of a smart elevator building who has no default
        /// floor there to set one; tapping the notification opens the elevator preferences.
        /// </summary>
        public static void ShowNotificationToSetDefaultFloor(BeaconDescription beaconDescription)
        {
            try
            {
                if (beaconDescription == null || !DroidUtilities.IsHandsFloorSelectionEnabledBldg(beaconDescription.BuildingId))
                {
                    return;
                }
                if (DroidBleService.DefaultFloors?.Any(x => x.BuildingId == beaconDescription.BuildingId && x.FloorId > 0) == true)
                {
                    return;
                }
                var notifications = DroidBleService.DefaultFloorNotifications ?? new List<DefaultFloorNotifications>();
                if (notifications.Any(x => x.BuildingId == beaconDescription.BuildingId && x.DateTime.Date == DateTime.Now.Date))
                {
                    return;
                }
                notifications.RemoveAll(x => x.BuildingId == beaconDescription.BuildingId);
                notifications.Add(new DefaultFloorNotifications { BuildingId = beaconDescription.BuildingId, DateTime = DateTime.Now });
                DroidBleService.DefaultFloorNotifications = notifications;
                SimpleStorage.SetContext(Application.Context);
                SimpleStorage.EditGroup("MkMobileStorage").Put("DefaultFloorNotifications", notifications);

                var context = Application.Context;
                var intent = new Intent(context, typeof(MainActivity));
                intent.PutExtra("IsElevatorPreference", true);
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                var pendingIntent = PendingIntent.GetActivity(context, DefaultFloorNotificationId, intent, PendingIntentFlags.UpdateCurrent | DroidUtilities.PendingIntentsFlag());
                var text = context.GetString(Resource.String.secure_my_elevator_txt);
                new NotificationHelper(context).ShowNotification(new NotificationEntity
                {
                    Id = DefaultFloorNotificationId,
                    ContentTitle = EnterpriseHelper.GetTextForCurrentEnterprise(context, Resource.String.app_name),
                    ContentText = text,
                    BigText = text,
                    IsAutoCancel = true,
                    SmallIcon = Resource.Drawable.mkNotificationIcon,
                    ContentIntent = pendingIntent
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(ShowNotificationToSetDefaultFloor), ex.Message, LogType.Exception);
            }
        }
    }
}
