/*
 * Runs one credential exchange between the phone and a BLE door or elevator reader as a chain of
 * Android GATT callbacks, where each step starts only from the callback of the step before.
 * Service discovery asks for a larger MTU. The MTU callback turns on notifications for the read
 * characteristic, and the descriptor-write callback then reads that characteristic. The read
 * callback answers the reader's nonce with a masked public key, a signature and TLVs chosen by
 * reader config, written to the write characteristic. The reader's verdict comes back as a
 * notification that is acted on, followed by a disconnect and a background report. The
 * BleReaderDetails object is shared with the base class, and its NotifyDoorOpen field is rewritten
 * while the message is built.
 */
using Android.Bluetooth;
using Android.Runtime;
using quabeRa.Helper;
using Java.Security;
using Java.Security.Spec;
using alraVo.Common;
using quabeRa.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace quabeRa.BleHelper
{
    public class KPBLEPKOCGattCallback : KPBLEReadersGattCallback
    {
        /// <summary>
        /// Service passed in by the caller; both the read and write characteristics are looked up
        /// from it, not from the connected gatt, so it must belong to this connection.
        /// </summary>
        private BluetoothGattService requiredService;
        private Java.Util.UUID characeristicUUIDRead = Java.Util.UUID.FromString("e5b1b3b5-3cca-3f76-cd86-a884cc239692");
        private Java.Util.UUID characteristicUUIDWrite = Java.Util.UUID.FromString("fe278a85-89ae-191f-5dde-841202693835");
        /// <summary>
        /// UUID of the Client Characteristic Configuration descriptor defined by the Bluetooth
        /// standard; writing it is what makes the reader send notifications.
        /// </summary>
        private Java.Util.UUID configUUID = Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");
        /// <summary>
        /// Encoded public key of the platform key, filled in OnCharacteristicRead; the hands-free
        /// elevator branch passes it whole, header included, to the kiosk TLV builder.
        /// </summary>
        byte[] pkwholeByte;
        byte[] secureMessage = new byte[80];
        private KeyStore.IEntry entry;
        private bool isSecureMessageSent = false;
        private const string BACKGROUND_DOOR_PROCESSOR_THREAD_NAME = "Background Door Processor";
        Java.Security.Signature s = Java.Security.Signature.GetInstance("SHA256withECDSA");
        /// <summary>
        /// Same object handed to the base constructor, so changes made here to NotifyDoorOpen are
        /// seen by the base class's write and processing code too.
        /// </summary>
        BleReaderDetails readerObj;
        public KPBLEPKOCGattCallback(BluetoothGattService requiredService, BleReaderDetails bleReaderDetails) : base(bleReaderDetails)
        {
            this.requiredService = requiredService;
            readerObj = bleReaderDetails;
        }
        /// <summary>
        /// Starts the chain; only the MTU request is made here, and the next step waits for
        /// OnMtuChanged.
        /// </summary>
        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            // The work is moved off the Bluetooth callback thread. Any exception, for example from
            // RequestMtu, is logged and ends the connection.
            Task.Run(() =>
            {
                try
                {
                    DroidUtilities.LogAnalytics(nameof(OnServicesDiscovered) + " : " + nameof(KPBLEPKOCGattCallback), "PKOC class discovered", LogType.Info);
                    // The negotiated value is not read back; OnMtuChanged moves on to registration
                    // whatever mtu or status it receives.
                    gatt.RequestMtu(247);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(nameof(OnServicesDiscovered) + " : " + nameof(KPBLEPKOCGattCallback), ex.StackTrace, LogType.Exception);
                    DisconnectGatt(gatt);
                }
            });

        }

        /// <summary>
        /// Second step: the MTU exchange is done, so the notification descriptor can now be
        /// written. Android's BluetoothGatt allows only one outstanding operation at a time.
        /// </summary>
        public override void OnMtuChanged(BluetoothGatt gatt, int mtu, GattStatus status)
        {
            Task.Run(() =>
            {
                DroidUtilities.LogAnalytics(nameof(OnMtuChanged) + " : " + nameof(KPBLEPKOCGattCallback), "received mtu changed response", LogType.Info);
                CharactersticRegistration(gatt);
            });
        }
        /// <summary>
        /// Subscribes to notifications on the read characteristic in two parts: the local
        /// SetCharacteristicNotification and the descriptor write that tells the reader. Failures
        /// are logged only and the connection stays open, so the chain simply stops.
        /// </summary>
        private void CharactersticRegistration(BluetoothGatt gatt)
        {
            try
            {
                DroidUtilities.LogAnalytics(nameof(CharactersticRegistration) + " : " + nameof(KPBLEPKOCGattCallback), "entered", LogType.Info);
                BluetoothGattCharacteristic readCharacteristics = requiredService.GetCharacteristic(characeristicUUIDRead);
                // This only routes incoming notifications to OnCharacteristicChanged on the phone;
                // the reader will not send any until the descriptor below is written.
                gatt.SetCharacteristicNotification(readCharacteristics, true);
                BluetoothGattDescriptor descriptor = readCharacteristics.GetDescriptor(configUUID);
                // EnableNotificationValue is exposed as a byte list by the binding and is copied
                // to an array for SetValue.
                descriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray());
                DroidUtilities.LogAnalytics(nameof(CharactersticRegistration) + " : " + nameof(KPBLEPKOCGattCallback), "descriptor value set", LogType.Info);
                readCharacteristics.AddDescriptor(descriptor);
                DroidUtilities.LogAnalytics(nameof(CharactersticRegistration) + " : " + nameof(KPBLEPKOCGattCallback), "add descriptor", LogType.Info);
                // Its completion arrives in OnDescriptorWrite, which starts the read of the nonce.
                gatt.WriteDescriptor(descriptor);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(CharactersticRegistration)}", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Third step: once the reader has accepted the subscription, the read characteristic is
        /// read to fetch the TLV data that holds the nonce. The write status is not checked before
        /// reading.
        /// </summary>
        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status)
        {
            Task.Run(() =>
            {
                try
                {
                    DroidUtilities.LogAnalytics(nameof(OnDescriptorWrite) + " : " + nameof(KPBLEPKOCGattCallback), "descriptor write", LogType.Info);
                    BluetoothGattCharacteristic readCharacteristics = requiredService.GetCharacteristic(characeristicUUIDRead);
                    DroidUtilities.LogAnalytics(nameof(OnDescriptorWrite) + " : " + nameof(KPBLEPKOCGattCallback), "before read characteristics", LogType.Info);
                    gatt.ReadCharacteristic(readCharacteristics);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnDescriptorWrite)}", ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Builds and sends the reply to the reader's challenge. It first sends a TLV with the
        /// public key XORed with a hash-derived mask, then a TLV with the signature of the nonce,
        /// then extra TLVs picked by readerObj.ConfigType. Every early exit and every exception
        /// disconnects the gatt. Success ends with the write and the start of the disconnect
        /// handler.
        /// </summary>
        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status)
        {
            try
            {
                byte[] charValue = characteristic.GetValue();
                // Splits the raw value into typed TLV entries; a nonce entry is required, and a
                // source GUID entry is looked up next to it.
                List<GATTTypeData> pkocData = TLVDataHelper.GetValues(charValue);
                DroidUtilities.LogAnalytics(nameof(OnCharacteristicRead) + " : " + nameof(KPBLEPKOCGattCallback) + " char data", CommonHelper.ByteArrayToHexString(charValue), LogType.Info);

                // A null parse or no nonce means there is nothing to sign, so the connection is
                // dropped here.
                if (pkocData == null || !pkocData.Any(x => x.GATTType == GATTTypes.Nonce))
                {
                    DroidUtilities.LogAnalytics(nameof(OnCharacteristicRead) + " : " + nameof(KPBLEPKOCGattCallback), "before return", LogType.Info);
                    DisconnectGatt(gatt);
                    return;
                }

                GATTTypeData nonceDetails = pkocData.Find(x => x.GATTType == GATTTypes.Nonce);
                GATTTypeData sourceGUIDDetails = pkocData.Find(x => x.GATTType == GATTTypes.SourceGUID);
                DroidUtilities.LogAnalytics(nameof(KPBLEPKOCGattCallback) + ": " + nameof(OnCharacteristicRead) + " - nonceDetails.Data", CommonHelper.ByteArrayToHexString(nonceDetails.Data), LogType.Info);
                DroidUtilities.LogAnalytics(nameof(KPBLEPKOCGattCallback) + ": " + nameof(OnCharacteristicRead) + " - sourceGUIDDetails.Data", CommonHelper.ByteArrayToHexString(sourceGUIDDetails.Data), LogType.Info);
                // Combines the reader's source GUID and nonce into the input that is hashed below;
                // a null result ends the exchange.
                byte[] arrResult = DataPKOCHelper.ByteArrayToCreateComputeHash(sourceGUIDDetails.Data, nonceDetails.Data);
                if (arrResult == null)
                {
                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "Arr is null, hence return.", LogType.Info);
                    DisconnectGatt(gatt);
                    return;
                }
                // Mask for the 65-byte key. SHA-256 always gives 32 bytes: index 0 stays zero,
                // bytes 1 to 32 get the hash and bytes 33 to 64 get it again, so 1 + 32 + 32 = 65.
                byte[] hashBytes = new byte[65];
                byte[] data = null;
                using (SHA256 sha256 = SHA256.Create())
                {
                    // The 32-byte hash in data is also reused later as an input to the open-door,
                    // overlay and elevator TLV builders.
                    data = sha256.ComputeHash(arrResult);
                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - computedHash", CommonHelper.ByteArrayToHexString(data), LogType.Info);

                    Array.Copy(data, 0, hashBytes, 1, data.Length);

                    Array.Copy(data, 0, hashBytes, data.Length + 1, data.Length);
                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - hashedData", CommonHelper.ByteArrayToHexString(data), LogType.Info);

                }

                // GetEncoded on a Java public key gives its X.509 encoding, so the ASN.1 header is
                // stripped next to leave the raw uncompressed key bytes.
                pkwholeByte = PlatformEncryptionKeyHelper.Instance?.GetPublicKey()?.GetEncoded();
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - pkwholeByte", CommonHelper.ByteArrayToHexString(pkwholeByte), LogType.Info);

                byte[] pkWithoutASNHeader = TLVHelper.GetUnCompressedPublicKeyBytes(pkwholeByte);
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - pkWithoutASNHeader", CommonHelper.ByteArrayToHexString(pkWithoutASNHeader), LogType.Info);

                // XOR with the mask: because hashBytes[0] is zero, the first key byte passes
                // through unchanged and bytes 1 to 64 are masked by the two hash copies. A reader
                // that can rebuild the same hash can undo it.
                byte[] pkBytes = CommonHelper.ExclusiveOR(hashBytes, pkWithoutASNHeader);
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - obfuscatedPK", CommonHelper.ByteArrayToHexString(pkBytes), LogType.Info);

                byte[] decryptedPk = CommonHelper.ExclusiveOR(hashBytes, pkBytes);
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - obfuscatedPK1", CommonHelper.ByteArrayToHexString(decryptedPk), LogType.Info);
                // Signs the reader's nonce with the platform key and returns the signature without
                // its ASN.1 wrapper, ready to place in a TLV.
                byte[] signature_without_asn = PlatformEncryptionKeyHelper.SignatureWithoutASN(nonceDetails.Data);
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - signature_without_asn", CommonHelper.ByteArrayToHexString(signature_without_asn), LogType.Info);
                byte[] tlvObfuscatedPK = TLVDataHelper.GetTLV(GATTTypes.ObfuscatedPublicKey, pkBytes);
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - tlvObfuscatedPK", CommonHelper.ByteArrayToHexString(tlvObfuscatedPK), LogType.Info);
                // Create the secure message
                secureMessage = TLVDataHelper.GetTLV(GATTTypes.SignatureOfSessionData, signature_without_asn);
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - secureMessage", CommonHelper.ByteArrayToHexString(secureMessage), LogType.Info);

                // Create the request to the BLE device as a single byte array
                byte[] secureData = tlvObfuscatedPK.Concat(secureMessage).ToArray();

                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - secureData", CommonHelper.ByteArrayToHexString(secureData), LogType.Info);

                // Set only by the default, open-door-credential and quad hands-free elevator
                // branches. The overlay, plain quad and OSDP_V7 branches append straight to
                // secureData, and an unmatched config type leaves the message as key plus
                // signature.
                byte[] openDoorCredentailsBytes = null;

                // Tapped to open button
                readerObj.NotifyDoorOpen = readerObj.IsIntentGiven || readerObj.ITappedToOpen ? DoorAction.AccessMessageAccessGrantedNotifyDoorOpen : readerObj.NotifyDoorOpen;

                // The config predicates are tried in this order and only the first match adds its
                // data, so a config type that passes several checks gets the earliest branch.
                if (CommonHelper.IsDefaultPKOCReader(readerObj.ConfigType))
                {
                    if (readerObj.NotifyDoorOpen == DoorAction.AccessMessageAccessGrantedDontNotifyDoorOpen)
                    {
                        // If  multifactor reader config for the reader and its access denied, then make it as Access Granted with Door Open Notification
                        readerObj.NotifyDoorOpen = DoorAction.AccessMessageAccessGrantedNotifyDoorOpen;
                    }

                    // Default reader: a manufacturer TLV followed by the action TLV, both kept in
                    // openDoorCredentailsBytes and appended after the switch.
                    byte[] msdaInStringTLV = TLVDataHelper.CreateMSDAForOSDPReader(readerObj.ManufacturerNumber);

                    // The action TLV carries the door action together with the intent flag,
                    // lockout code and sequence number taken from readerObj.
                    byte[] actionMSDInTLV = TLVDataHelper.GetActionTLVCodes(readerObj.NotifyDoorOpen,
                            readerObj.IsIntentGiven, readerObj.EntryLockoutCode, readerObj.SequenceNumber);

                    openDoorCredentailsBytes = msdaInStringTLV.Concat(actionMSDInTLV).ToArray();

                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "Reader type detected-DefaultPKOCReader", LogType.Info);
                }
                else if (CommonHelper.IsConfigTypeOpenDoorCredential(readerObj.ConfigType))
                {
                    if (readerObj.NotifyDoorOpen == DoorAction.AccessMessageAccessGrantedDontNotifyDoorOpen)
                    {
                        // If  multifactor reader config for the reader and its access denied, then make it as Access Granted with Door Open Notification
                        readerObj.NotifyDoorOpen = DoorAction.AccessMessageAccessGrantedNotifyDoorOpen;
                    }
                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "Reader type detected-opendoorcreds", LogType.Info);

                    // Builds the credential TLV from the 32-byte session hash, the configured
                    // open-door credential, the manufacturer number and the Wiegand bit count.
                    byte[] openDoorCredentailsInTLV = TLVHelper.GetTLL1VFormatOpenDoorCredentials(data, readerObj.OpenDoorCredential,
                        readerObj.ManufacturerNumber, readerObj.WiegandCredentialBits);

                    byte[] actionCodes = TLVDataHelper.GetActionTLVCodes(readerObj.NotifyDoorOpen, readerObj.IsIntentGiven, readerObj.EntryLockoutCode
                        , readerObj.SequenceNumber);
                    openDoorCredentailsBytes = openDoorCredentailsInTLV.Concat(actionCodes).ToArray();
                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - openDoorCredentailsBytes", CommonHelper.ByteArrayToHexString(openDoorCredentailsBytes), LogType.Info);
                }
                else if (CommonHelper.IsConfigReaderTypeOverlay(readerObj.ConfigType))
                {
                    // Overlay readers need a stored card whose source GUID matches the reader's,
                    // so an empty or missing card list ends the exchange.
                    if (DroidBleService.CardDetailsDataList == null || DroidBleService.CardDetailsDataList?.Count == 0)
                    {
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "PKOC_Reader_Overlay, CardDetailsDataList Array is Null, disconnecting the peripheral", LogType.Info);
                        DisconnectGatt(gatt);
                        return;
                    }

                    // Disconnects when the reader's source GUID gives no hex string.
                    if (CommonHelper.ByteArrayToHexString(sourceGUIDDetails.Data) == null)
                    {
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "PKOC_Reader_Overlay, source guid is Null, disconnecting the peripheral", LogType.Info);
                        DisconnectGatt(gatt);
                        return;
                    }
                    // remove "-"  from source GUID which has coming from Key Fob DB and convert byte[] to hexstring then compare
                    CardDetail cardDetails = DroidBleService.CardDetailsDataList?.Find(x => x.CardFormatID != (int)CardFormatTypesID.Ascom_6Bytes && x.CardFormatID != (int)CardFormatTypesID.KeyPadCode && string.Equals(x.SourceGuid.Replace("-", ""), CommonHelper.ByteArrayToHexString(sourceGUIDDetails.Data), StringComparison.OrdinalIgnoreCase));

                    // No stored card matches this reader, or only keypad and Ascom formats match,
                    // so there is no credential to send.
                    if (cardDetails == null)
                    {
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "PKOC_Reader_Overlay, Matching CardDetailsData is Null, disconnecting the peripheral", LogType.Info);

                        DisconnectGatt(gatt);
                        return;
                    }
                    if (cardDetails != null)
                    {
                        // The card is transformed first, and its three number parts are then
                        // packed into one hex string in the order HighCard2, HighCard, LowCard.
                        cardDetails = DataPKOCHelper.CardDetailTransformation(cardDetails);
                        String cardInHexString = TLVDataHelper.CreatingHexstringForCredential((uint)cardDetails.HighCard2, (uint)cardDetails.HighCard, (uint)cardDetails.LowCard);

                        // Same credential TLV builder as the open-door branch, fed the card's hex
                        // string and bit length in place of the reader's configured values.
                        byte[] openDoorCredentailsInTLV = TLVHelper.GetTLL1VFormatOpenDoorCredentials(data, cardInHexString, readerObj.ManufacturerNumber, cardDetails.Bits);
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - OverlayInTLV", CommonHelper.ByteArrayToHexString(openDoorCredentailsInTLV), LogType.Info);
                        if (readerObj.NotifyDoorOpen == DoorAction.AccessMessageAccessGrantedDontNotifyDoorOpen)
                        {
                            // If  multifactor reader config for the reader and its access denied, then make it as Access Granted with Door Open Notification
                            readerObj.NotifyDoorOpen = DoorAction.AccessMessageAccessGrantedNotifyDoorOpen;
                        }

                        byte[] actionCodes = TLVDataHelper.GetActionTLVCodes(readerObj.NotifyDoorOpen, readerObj.IsIntentGiven, readerObj.EntryLockoutCode, readerObj.SequenceNumber);
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - ActionCodes", CommonHelper.ByteArrayToHexString(actionCodes), LogType.Info);
                        byte[] overlayInTLVWithActionCodeInByte = CommonHelper.Combine(openDoorCredentailsInTLV, actionCodes);
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - OverlayInTLVWithActionCodes", CommonHelper.ByteArrayToHexString(overlayInTLVWithActionCodeInByte), LogType.Info);

                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - secureData", CommonHelper.ByteArrayToHexString(secureData), LogType.Info);
                        // The overlay data is joined onto secureData here and not through
                        // openDoorCredentailsBytes, so the null log after the switch fires for
                        // this branch.
                        byte[] _secureData = CommonHelper.Combine(secureData, overlayInTLVWithActionCodeInByte);
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - OverlayInTLVWithActionCodes", CommonHelper.ByteArrayToHexString(overlayInTLVWithActionCodeInByte), LogType.Info);

                        secureData = null;
                        secureData = _secureData;
                    }
                    else
                    {
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "Overlay CardCredential is null and not created", LogType.Info);
                        DisconnectGatt(gatt);
                        return;
                    }
                }
                else if (CommonHelper.IsConfigReaderTypeQuad(readerObj.ConfigType))
                {
                    //Hands Free Elevator
                    if (DroidUtilities.IsHandsFloorSelectionEnabledBldg(readerObj.BuildingId) && DroidElevatorHelper.IsDestinationDispatchHallwayReader(readerObj))
                    {
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "DestinationElevatorKiosk Reader", LogType.Info);
                        // The chosen destination floor, or null when none is found.
                        ElevatorDetails txtButtonValue = DroidElevatorHelper.GetDesitnationFloor(readerObj);
                        if (txtButtonValue != null)
                        {
                            DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "Detination Floor " + txtButtonValue?.ButtonLabel, LogType.Info);
                            // Kiosk TLV built from the full encoded public key, the session hash,
                            // the floor number and the manufacturer; the action TLV always uses
                            // the elevator confirmation action and never readerObj.NotifyDoorOpen.
                            byte[] destinationElevatorKioskInTLV = TLVDataHelper.CreateMSTypeTLVDataForDestinationElevatorKiosk(pkwholeByte, data, txtButtonValue.FloorNumber, readerObj.ManufacturerNumber);
                            byte[] actionCodes = TLVDataHelper.GetActionTLVCodes(DoorAction.ElevatorDestinationConfirmationActionCodes,
                                 readerObj.IsIntentGiven, readerObj.EntryLockoutCode, readerObj.SequenceNumber);
                            openDoorCredentailsBytes = destinationElevatorKioskInTLV.Concat(actionCodes).ToArray();
                        }
                        else
                        {
                            // With no destination floor the kiosk TLV is still sent, with the
                            // fixed value -999 in place of a floor number.
                            byte[] destinationElevatorKioskInTLV = TLVDataHelper.CreateMSTypeTLVDataForDestinationElevatorKiosk(pkwholeByte, data, -999, readerObj.ManufacturerNumber);
                            byte[] actionCodes = TLVDataHelper.GetActionTLVCodes(DoorAction.ElevatorDestinationConfirmationActionCodes,
                                   readerObj.IsIntentGiven, readerObj.EntryLockoutCode, readerObj.SequenceNumber);
                            openDoorCredentailsBytes = destinationElevatorKioskInTLV.Concat(actionCodes).ToArray();
                        }
                    }
                    else
                    {
                        //Default PKOC only Quad Reader with Lockset Connected to Reader Mfg as Allegion Schlage Relock Data as "AE B1 80 C5" for all action codes (0x01, 0x02, 0x03)
                        //Default PKOC only Quad Reader with Lockset NOT Connected to Reader Mfg as Allegion Schlage Relock Data as "AE B1" ONLY for action codes 0x02 and 0x03
                        //Therefore, if we encounter an action 0x01 from the API response AND the reader is not LEQ, then we must convert the response to 0x02.

                        if (!DroidBleService.ReaderLEQ(readerObj.ReaderType) && readerObj.NotifyDoorOpen == DoorAction.AccessMessageAccessGrantedDontNotifyDoorOpen)
                        {
                            // Example: a non-LEQ reader whose NotifyDoorOpen is
                            // AccessMessageAccessGrantedDontNotifyDoorOpen is sent
                            // AccessMessageAccessGrantedNotifyDoorOpen; an LEQ reader keeps the
                            // original action.
                            readerObj.NotifyDoorOpen = DoorAction.AccessMessageAccessGrantedNotifyDoorOpen;
                        }

                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "Reader type detected-only quad", LogType.Info);
                        // Plain quad reader: a quad-specific manufacturer TLV plus the action TLV,
                        // appended straight onto secureData.
                        byte[] manufactureSpecificTLVData = TLVDataHelper.CreateManufactureSpecificTLVDataForQuadReader(readerObj.ManufacturerNumber);
                        byte[] actionMSInTLV = TLVDataHelper.GetActionTLVCodes(readerObj.NotifyDoorOpen, readerObj.IsIntentGiven, readerObj.EntryLockoutCode, readerObj.SequenceNumber);
                        byte[] resultInBytes = manufactureSpecificTLVData.Concat(actionMSInTLV).ToArray();
                        secureData = secureData.Concat(resultInBytes).ToArray();
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "secureData ConfigReaderTypeQuad                " + CommonHelper.ByteArrayToHexString(secureData), LogType.Info);
                    }

                }
                else if (CommonHelper.IsConfigReaderTypeOSDP_V7(readerObj.ConfigType))
                {
                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "Reader type detected-ReaderTypeOSDP_V7", LogType.Info);
                    // Assigned on both paths below and then appended to secureData after them.
                    byte[] actionMSDInTLV;

                    //Hands Free Elevator
                    if (DroidUtilities.IsHandsFloorSelectionEnabledBldg(readerObj.BuildingId) && DroidElevatorHelper.IsDestinationDispatchHallwayReader(readerObj))
                    {
                        // The hands-free elevator path on OSDP_V7 uses the normal OSDP
                        // manufacturer TLV, not the kiosk TLV used for quad readers, with the
                        // elevator confirmation action.
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "Action type   HandsFreeElevator", LogType.Info);
                        byte[] msdaInStringTLV = TLVDataHelper.CreateMSDAForOSDPReader(readerObj.ManufacturerNumber);
                        byte[] actionCodesInTLV = TLVDataHelper.GetActionTLVCodes(DoorAction.ElevatorDestinationConfirmationActionCodes, readerObj.IsIntentGiven, readerObj.EntryLockoutCode, readerObj.SequenceNumber);
                        actionMSDInTLV = msdaInStringTLV.Concat(actionCodesInTLV).ToArray();
                    }
                    else
                    {
                        //Default PKOC only Quad Reader with Lockset Connected to Reader Mfg as Allegion Schlage Relock Data as "AE B1 80 C5" for all action codes (0x01, 0x02, 0x03)
                        //Default PKOC only Quad Reader with Lockset NOT Connected to Reader Mfg as Allegion Schlage Relock Data as "AE B1" ONLY for action codes 0x02 and 0x03
                        //Therefore, if we encounter an action 0x01 from the API response AND the reader is not LEQ, then we must convert the response to 0x02.

                        if (!DroidBleService.ReaderLEQ(readerObj.ReaderType) && readerObj.NotifyDoorOpen == DoorAction.AccessMessageAccessGrantedDontNotifyDoorOpen)
                        {
                            readerObj.NotifyDoorOpen = DoorAction.AccessMessageAccessGrantedNotifyDoorOpen;
                        }

                        byte[] msdaInStringTLV = TLVDataHelper.CreateMSDAForOSDPReader(readerObj.ManufacturerNumber);

                        byte[] actionCodesInTLV = TLVDataHelper.GetActionTLVCodes(readerObj.NotifyDoorOpen, readerObj.IsIntentGiven, readerObj.EntryLockoutCode, readerObj.SequenceNumber);
                        actionMSDInTLV = msdaInStringTLV.Concat(actionCodesInTLV).ToArray();
                    }
                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "actionMSDInTLV" + CommonHelper.ByteArrayToHexString(actionMSDInTLV), LogType.Info);
                    secureData = secureData.Concat(actionMSDInTLV).ToArray();
                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", "secureData ReaderTypeOSDP_V7                " + CommonHelper.ByteArrayToHexString(secureData), LogType.Info);
                }

                // Only the default, open-door-credential and quad elevator branches reach here
                // with data; for the other branches this null is expected and is only logged.
                if (openDoorCredentailsBytes != null)
                {
                    secureData = secureData.Concat(openDoorCredentailsBytes).ToArray();
                }
                else
                {
                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - ", "openDoorCredentailsBytes is null", LogType.Info);
                }
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - secureData", CommonHelper.ByteArrayToHexString(secureData), LogType.Info);

                // The whole reply goes out as a single write without response, so
                // OnCharacteristicWrite is the only sign that it left the phone. The reader's
                // verdict comes later as a notification.
                BluetoothGattCharacteristic reqCharacteristic = requiredService.GetCharacteristic(characteristicUUIDWrite);
                reqCharacteristic.WriteType = GattWriteType.NoResponse;
                reqCharacteristic.SetValue(secureData);
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - reqCharacteristic", "set value to secure data", LogType.Info);
                gatt.WriteCharacteristic(reqCharacteristic);
                // Set only after the write has been issued; an exception above leaves it false.
                isSecureMessageSent = true;
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - isSecureMessageSent", $"msg sent true", LogType.Info);
                // Started after the write; OnCharacteristicChanged calls DisposeGattHandler when
                // the reader's access response arrives.
                IntializeGattDisconnectHandler(gatt);
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)} - handler intialization", "Handler intialized", LogType.Info);

            }
            catch (Exception ex)
            {
                // Any exception while building or writing the reply, including a missing source
                // GUID entry, is logged with its stack trace and ends the connection.
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicRead)}", ex.StackTrace, LogType.Exception);
                DisconnectGatt(gatt);
            }
        }
        /// <summary>
        /// Write completion is handled by the shared base logic, which is given readerObj with any
        /// NotifyDoorOpen change made during the read.
        /// </summary>
        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            CharacteristicWrite(gatt, characteristic, status, readerObj);
        }
        /// <summary>
        /// Handles the reader's notification. Only a TLV of type AccessResponseMessage is acted on
        /// and anything else is ignored. The first value byte picks the outcome, the gatt is
        /// disconnected for every code, and the attempt is reported to the service in the
        /// background.
        /// </summary>
        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            try
            {
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)} ", "method called", LogType.Info);
                GATTTypes outGattType;
                // Parses one TLV from the notification, returning its value and giving its type
                // through outGattType.
                byte[] accessResponseCodeArray = Helper.TLVHelper.GetValue(characteristic.GetValue(), out outGattType);
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}- data", CommonHelper.ByteArrayToHexString(accessResponseCodeArray), LogType.Info);

                if (outGattType == GATTTypes.AccessResponseMessage)
                {
                    // The reader has answered, so the handler started after the secure write is
                    // disposed before going on.
                    DisposeGattHandler();
                    // Starts as RedRing and becomes None only on a grant; this value goes into the
                    // report built below.
                    Galdarix.Ble.DataContracts.EntryLockoutCode entryLockoutCode = Galdarix.Ble.DataContracts.EntryLockoutCode.RedRing;
                    // Recorded for every access response, whether granted or denied.
                    Helper.DroidBleManager.lastCredentialsWrittenTime = DateTime.Now;
                    DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}", "finally gatt disconnected", LogType.Info);
                    if (accessResponseCodeArray[0] == (byte)AccessResponseCode.AccessGranted)
                    {
                        entryLockoutCode = Galdarix.Ble.DataContracts.EntryLockoutCode.None;
                        // A grant looks up the elevator details for this device address and action
                        // RSSI, then passes them to the base reader processing before
                        // disconnecting.
                        DroidUtilities.GetCharacteristicData(gatt.Device.Address, (short)DroidBleService.ActionRssi, out ElevatorDetails elevatorDetails);
                        ProcessReader(gatt, elevatorDetails);

                    }
                    else if (accessResponseCodeArray[0] == (byte)AccessResponseCode.AccessDeniedUnknownFailure)
                    {
                        // The three denial codes are only logged; any other first byte falls
                        // through with no log and still leads to the disconnect and the report.
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}", "Failure (Unknown reason)", LogType.Info);
                    }
                    else if (accessResponseCodeArray[0] == (byte)AccessResponseCode.AccessDeniedNoPermission)
                    {
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}", "Failure (Signature Verified but Access denied)", LogType.Info);
                    }
                    else if (accessResponseCodeArray[0] == (byte)AccessResponseCode.AccessDeniedDeactivated)
                    {
                        DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}", "Failure (Signature not verified and Access denied)", LogType.Info);
                    }
                    // Disconnects before the report starts, so the report never holds up the BLE
                    // link.
                    DisconnectGatt(gatt);
                    // The report runs on its own task. Without a network connection or a reachable
                    // site it returns without sending anything, and apiResponse is only logged,
                    // never retried or stored.
                    Task.Run(async () =>
                    {
                        Galdarix.Ble.DataContracts.ServiceResponse<Galdarix.Ble.DataContracts.ResponseBase> apiResponse = new Galdarix.Ble.DataContracts.ServiceResponse<Galdarix.Ble.DataContracts.ResponseBase>();
                        try
                        {
                            if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                            {
                                apiResponse.IsSuccess = false;
                                apiResponse.Message = "Network connection unavailable.";
                                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}", "ApiResponse IsSuccess:   " + apiResponse.IsSuccess.ToString(), LogType.Info);
                                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}", "ApiResponse Message:   " + apiResponse.Message, LogType.Info);
                                return;
                            }
                            else if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                            {
                                apiResponse.IsSuccess = false;
                                apiResponse.Message = "Network connection unavailable.";
                                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}", "ApiResponse IsSuccess:   " + apiResponse.IsSuccess.ToString(), LogType.Info);
                                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}", "ApiResponse Message:   " + apiResponse.Message, LogType.Info);
                                return;
                            }

                            // The request carries the lockout code picked above and readerObj's
                            // current state.
                            Galdarix.Ble.DataContracts.Request.ReportableRequest reportableRequest = DataPKOCHelper.CreateRequest(entryLockoutCode, readerObj);
                            apiResponse = ServiceHelper.ReportableOfflineAccess(Android.App.Application.Context, reportableRequest);
                            DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}", "ApiResponse IsSuccess:   " + apiResponse.IsSuccess.ToString(), LogType.Info);
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}", ex.Message, LogType.Exception);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // An empty notification value makes the first-byte checks throw, which is caught
                // here, so the gatt is not disconnected on that path.
                DroidUtilities.LogAnalytics($"{nameof(KPBLEPKOCGattCallback)}: {nameof(OnCharacteristicChanged)}", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Always reports the message as handled and does nothing with it.
        /// </summary>
        public bool HandleMessage(Android.OS.Message msg) { return true; }




    }
}
