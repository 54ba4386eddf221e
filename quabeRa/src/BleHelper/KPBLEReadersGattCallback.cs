/*
 * Handles the outcome of a BLE exchange with one door reader. ProcessReader updates the reader's
 * flags, shared service state and local storage depending on whether presence or credentials were
 * signalled, then runs elevator-specific cleanup and disconnects the GATT connection.
 * CharacteristicWrite records the building and the last opened door on a background task after the
 * credential characteristic is written. A delayed main-looper handler can disconnect the
 * connection after a timeout, and DisposeGattHandler cancels it. Much of this state lives in
 * static DroidBleService members and the "MkMobileStorage" storage group, so these methods affect
 * other readers as well as the one held here.
 */
using Android.Bluetooth;
using alraVo.Common;
using quabeRa.Helper;
using quabeRa.Model;
using System;
using System.Threading.Tasks;
using Constants = quabeRa.Helper.Constants;

namespace quabeRa.BleHelper
{
    public class KPBLEReadersGattCallback : BleGattCallback
    {
        /// <summary>
        /// Reader passed to the constructor; ProcessReader reads and mutates it, while
        /// CharacteristicWrite uses its own parameter of the same name instead.
        /// </summary>
        private BleReaderDetails readerObj;
        /// <summary>
        /// Handler and runnable for the pending timed disconnect. Only the latest pair set by
        /// IntializeGattDisconnectHandler is kept, so DisposeGattHandler can only cancel that one.
        /// </summary>
        Android.OS.Handler mHandler;
        Java.Lang.IRunnable runnable;
        public KPBLEReadersGattCallback(BleReaderDetails bleReaderDetails) : base(bleReaderDetails)
        {
            readerObj = bleReaderDetails;
        }

        /// <summary>
        /// The finally block disconnects gatt on every path, including a null reader and an
        /// exception in the door or elevator steps.
        /// </summary>
        public void ProcessReader(BluetoothGatt gatt, ElevatorDetails destinationFloor)
        {
            try
            {
                if (readerObj == null)
                {
                    DroidUtilities.LogAnalytics("KPBLEReadersGattCallback: ProcessReader", $"reader null", LogType.Info);
                }
                if (readerObj != null)
                {
                    #region DoorOpen
                    // Presence branch: stamps the open and presence-write times, marks presence
                    // and persists the presence time. For a VKK reader whose VKK has not yet been
                    // given, it also tells the service to start looking for VKK and raises the
                    // presence notification; isVkkGiven on the reader is then cleared either way.
                    if (readerObj.NotifyDoorOpen == DoorAction.DoorOpenPresence)
                    {
                        readerObj.DoorOpenTime = DateTime.Now;
                        readerObj.PresenceWriteTime = DateTime.Now;
                        if (readerObj.isVkkReader && !readerObj.isVkkGiven)
                        {
                            DroidBleService.isVkkGiven = false;
                            DroidBleService.StartLookingForVKK = true;
                            DroidUtilities.Notify(Android.App.Application.Context, "", ActionType.PresenceVirtualKey);
                        }
                        readerObj.isVkkGiven = false;
                        // The storage context is set before the group is edited a few lines below.
                        PerpetualEngine.Storage.SimpleStorage.SetContext(Android.App.Application.Context);
                        readerObj.PresenceStatus = true;
                        PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<DateTime>("BeaconPresenceTime", DateTime.Now);
                        DroidUtilities.LogAnalytics("KPBLEReadersGattCallback: ProcessReader", $"NotifyDoorOpen Presence", LogType.Info);
                    }
                    #endregion
                    #region DoorClose
                    else if (readerObj.NotifyDoorOpen == DoorAction.CredentialsSent)
                    {
                        // Credentials branch: the tap, intent flags and intent counter are reset,
                        // and DoorOpenTime marks this access.
                        readerObj.ITappedToOpen = false;
                        readerObj.IsIntentGiven = false;
                        readerObj.DoorOpenTime = DateTime.Now;
                        readerObj.IntentStartedCounter = 0;
                        // The access confirmation notification is suppressed while the phone is
                        // off-hook.
                        if (!DroidBleService.IsPhoneOffhook)
                            DroidUtilities.Notify(Android.App.Application.Context, Constants.Characteristicwritten, ActionType.DoorAccessConfirmation);
                        try

                        {
                            // A failure here is logged but does not skip the elevator and
                            // whitelist steps that follow.
                            DroidBleService.UpdateCarouselList(readerObj, readerObj.CurrentRssi, true, true);
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics(DroidLogMethod.ONSERVICESDISCOVERED, $"{ex.Message}", LogType.Exception);
                        }
                        bool isElevatorReader = DroidUtilities.ElevatorReader(readerObj);
                        // Each credential send at an elevator reader increments its counter, and
                        // the flag is set once the counter reaches 2. For example, going from 0 to
                        // 1 leaves the flag unchanged, while going from 1 to 2 sets it.
                        if (isElevatorReader) { readerObj.ElevatorCounter = readerObj.ElevatorCounter + 1; if (readerObj.ElevatorCounter >= 2) { readerObj.ElevatorReaderFlag = true; } DroidUtilities.LogAnalytics("KPBLEReadersGattCallback: ProcessReader", $"isELevatorReader true", LogType.Info); }
                        // Every whitelisted reader loses its presence status. When this reader is
                        // not an elevator reader, their elevator counters and flags are also
                        // reset, undoing any progress built up by the step above.
                        foreach (var item in DroidBleService.CustomReaderWhiteList)
                        {
                            if (!isElevatorReader)
                            {
                                item.ElevatorReaderFlag = false;
                                item.ElevatorCounter = 0;
                            }
                            readerObj.IsIntentGiven = false;
                            item.PresenceStatus = false;
                        }
                        if (readerObj.IsKPKReader) { readerObj.KPKNotifyAT = DateTime.MinValue; } // clear the KPK Notification flag.
                        PerpetualEngine.Storage.SimpleStorage.SetContext(Android.App.Application.Context);
                        PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("SelectedReaderId", 0);
                        DroidUtilities.LogAnalytics("KPBLEReadersGattCallback: ProcessReader", $"NotifyDoorOpen Door Credentials", LogType.Info);
                    }
                    #endregion
                    // Elevator handling runs for any NotifyDoorOpen value, including one that
                    // matches neither branch above.
                    processSmartElevators(readerObj, destinationFloor);
                }
                DroidUtilities.LogAnalytics("ProcessReader", $"completely called", LogType.Info);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ProcessReader - Common", ex.Message, LogType.Exception);
            }
            finally
            {
                try { DisconnectGatt(gatt); } catch (Exception ex) { DroidUtilities.LogAnalytics("DisconnectGatt - ProcessReader", ex.Message, LogType.Exception); }
            }
        }
        /// <summary>
        /// Branches are tested in order and only the first match runs: Destination Dispatch
        /// hallway, then Type CI hallway, then Type CI car; any other reader changes nothing.
        /// Errors are logged, not rethrown, so ProcessReader still reaches its disconnect.
        /// </summary>
        void processSmartElevators(BleReaderDetails readerObj,ElevatorDetails elevatorDetails)
        {
            try
            {
                if (readerObj.IsDDHallwayReader) // reader is Destination Dispatch Hallway reader
                {
                    // After the reader's elevator data is saved, the stored destination, current
                    // floor, CI-type destination and UI state keys are deleted, and both
                    // destination selections on the service are cleared.
                    DroidElevatorHelper.SaveFirstElevatorData(readerObj);
                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Delete("SelectedDestinationFloorDetails");
                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Delete("SelectedCurrentFloorDetails");
                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Delete("SelectedDestinationFloorCITypeDetails");
                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Delete("CurrentUIState");
                    DroidBleService.SelectedDestinationFloor = null;
                    DroidBleService.SelectedDestinationCITypeFloor = null;
                }
                else if (readerObj.IsTypeCIHallwayReader)
                {
                    // The Type CI hallway case keeps any stored floor selections and only saves
                    // the elevator data.
                    DroidElevatorHelper.SaveFirstElevatorData(readerObj);
                }
                else if (DroidElevatorHelper.IsTypeCIElevatorCarReader(readerObj))  // reader is Type CI elevator car reader
                {
                    // When a floor was chosen, its FloorId is stored as the go-back label before
                    // the go-back screen is shown.
                    if (elevatorDetails != null)
                    {
                        PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("GoBackScreenLabel", elevatorDetails.FloorId);
                        Fragments.HomeFragment.ShowGoBackScreen();
                    }
                    // The last discovered floor is saved only when its FloorId is positive. A
                    // failure is logged at Info level, and the clearing below still happens.
                    if (DroidBleService.LastFloorDiscovered != null && DroidBleService.LastFloorDiscovered.FloorId > 0)
                    {
                        try {
                            DroidElevatorHelper.SaveFirstElevatorData(readerObj.ReaderId, DroidBleService.LastFloorDiscovered.FloorId);
                        } catch (Exception ex) {
                            DroidUtilities.LogAnalytics("processSmartElevators", ex.Message, LogType.Info);
                        }
                    }
                    // Unlike the Destination Dispatch branch, CurrentUIState is kept, but the
                    // current-floor selection on the service is also cleared.
                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Delete("SelectedDestinationFloorDetails");
                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Delete("SelectedCurrentFloorDetails");
                    PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Delete("SelectedDestinationFloorCITypeDetails");
                    DroidBleService.SelectedDestinationFloor = null;
                    DroidBleService.SelectedDestinationCITypeFloor = null;
                    DroidBleService.SelectedCurrentFloor = null;
                }               
            }
            catch(Exception ex)
            {
                DroidUtilities.LogAnalytics("KPBLEReadersGattCallback: processSmartElevators", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Returns at once because the work runs on a separate task; its failures are only logged,
        /// never surfaced to the caller. Storage is written only for a reader with a positive id
        /// whose written characteristic UUID equals the credential UUID, ignoring case. For
        /// example, Description "Lobby" and ReaderId 12 store LastOpenDoor as "Lobby (12)".
        /// </summary>
        public void CharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status, BleReaderDetails readerObj)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (readerObj != null && readerObj.ReaderId > 0 && characteristic.Uuid.ToString().Equals(Constants.CredentialCharacteristicUuid, StringComparison.InvariantCultureIgnoreCase))
                    {
                        PerpetualEngine.Storage.SimpleStorage.SetContext(Android.App.Application.Context);
                        PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<int>("BuildingId", readerObj.BuildingId);
                        PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsUpdatedLocation", false);
                        PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put<string>("LastOpenDoor", $"{readerObj?.Description} ({readerObj?.ReaderId})");
                    }
                    DroidUtilities.LogAnalytics("CharacteristicWrite", $" called", LogType.Info);

                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.ONCHARACTERISTICWRITE, $"{ex.Message}", LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Posts a disconnect of gatt to the main looper after Constants.GattDisconnectTimeOut
        /// milliseconds, and the runnable also disposes the handler. A second call replaces the
        /// stored handler and runnable without cancelling the earlier posting.
        /// </summary>
        protected void IntializeGattDisconnectHandler(BluetoothGatt gatt)
        {
            try
            {
                mHandler = new Android.OS.Handler(Android.OS.Looper.MainLooper);
                runnable = new Java.Lang.Runnable(() => {
                    try
                    {
                        DisconnectGatt(gatt);
                        mHandler.Dispose();
                    }
                    catch (Exception ex) { DroidUtilities.LogAnalytics("KPBLEReadersGattCallback: IntializeGattDisconnectHandler ", $"handler exception while disconnecting gatt." + ex?.Message, LogType.Info); }
                });
                mHandler.PostDelayed(runnable, Constants.GattDisconnectTimeOut);
                DroidUtilities.LogAnalytics("IntializeGattDisconnectHandler: IntializeGattDisconnectHandler ", $"handler intialized for disconnecting gatt after " + Constants.GattDisconnectTimeOut + " ms.", LogType.Info);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("IntializeGattDisconnectHandler: IntializeGattDisconnectHandler ", $"handlerIntializationException while disconnecting gatt." + ex?.Message , LogType.Exception);
            }
        }

        /// <summary>
        /// Cancels the pending disconnect, if any, and releases the handler. Because of the null
        /// check, a repeat call does nothing.
        /// </summary>
        protected void DisposeGattHandler()
        {
            try
            {
                if (mHandler != null)
                {
                    mHandler.RemoveCallbacks(runnable);
                    runnable = null;
                    mHandler.Dispose();
                    mHandler = null;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("KPBLEReadersGattCallback: IntializeGattDisconnectHandler ", $"handlerDisposeException while disconnecting gatt." + ex?.Message, LogType.Exception);
            }
        }


    }
}
