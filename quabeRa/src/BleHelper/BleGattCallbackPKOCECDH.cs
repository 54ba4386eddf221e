/*
 * Carries out a signed ECDH exchange with a BLE reader, driven only by Android GATT callbacks in a
 * fixed order: services discovered, MTU changed, notifications enabled, descriptor written, then a
 * read of the reader's nonce. The read handler makes a fresh key pair and derives a shared secret
 * with the reader's configured public key. It then writes the new public key and a new nonce. A
 * later notification holds one of two things. If it is the reader's signature over that nonce, the
 * code answers with an AES-encrypted credential payload built for the reader's configuration. If
 * it is a final Response, the session ends and the outcome is reported in the background.
 */
namespace quabeRa.BleHelper
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Android.Bluetooth;
    using Java.Util;
    using Galdarix.Ble.DataContracts;
    using Galdarix.Ble.DataContracts.Request;
    using alraVo.Common;
    using quabeRa.Helper;
    using quabeRa.Model;
    using CommonHelper = alraVo.Common.CommonHelper;
    using ElevatorDetails = quabeRa.Helper.ElevatorDetails;

    /// <summary>
    /// Holds per-session state in fields because values set during the nonce read are used in later
    /// notification callbacks; each new nonce read replaces the nonces and keys.
    /// </summary>
    public class BleGattCallbackPKOCECDH : KPBLEReadersGattCallback
    {
        /// <summary>
        /// Shared secret set by createSecretKeyInBackground and used as the AES key for the
        /// credential payload. It is declared with new, so code in this class uses this property
        /// and not any inherited member with the same name.
        /// </summary>
        private new byte[] secretKey { get; set; }

        /// <summary>
        /// Key pair created again for each nonce read. Its public half is sent to the reader, and
        /// its private half goes into the secret derivation.
        /// </summary>
        private Java.Security.KeyPair cardKeyPair { get; set; }

        /// <summary>
        /// The reader's public key, parsed from readerObj.PublicKey. It is used both to derive the
        /// secret and to verify the reader's signature.
        /// </summary>
        private Java.Security.IPublicKey publicKey { get; set; }

        private BluetoothGattService requiredService;

        private Java.Security.Signature s = Java.Security.Signature.GetInstance("SHA256withECDSA");

        /// <summary>
        /// Characteristic whose notifications are enabled and which is read to get the reader's
        /// nonce message.
        /// </summary>
        private Java.Util.UUID characeristicUUIDRead = Java.Util.UUID.FromString("e5b1b3b5-3cca-3f76-cd86-a884cc239692");

        /// <summary>
        /// Characteristic that both outgoing messages are written to, each without response.
        /// </summary>
        private Java.Util.UUID characteristicUUIDWrite = Java.Util.UUID.FromString("fe278a85-89ae-191f-5dde-841202693835");

        /// <summary>
        /// Descriptor on the read characteristic that is written with EnableNotificationValue, so
        /// the reader's changes arrive in OnCharacteristicChanged.
        /// </summary>
        private UUID configUUID = Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");

        private BleReaderDetails readerObj;

        /// <summary>
        /// Nonce this side creates on each read. The reader must sign it, and the signature check
        /// uses this exact value.
        /// </summary>
        private byte[] generatedNonce;

        /// <summary>
        /// Nonce received from the reader. It stays null until a nonce read succeeds, and the
        /// signature reply path does not run while it is null.
        /// </summary>
        private byte[] tempNonce;

        /// <summary>
        /// Optional SourceGUIDDetails value from the read. Overlay readers need it to pick a card,
        /// and destination-dispatch readers hash it.
        /// </summary>
        private byte[] sourceGuidDetails;

        /// <summary>
        /// Only stores the service and reader details; no GATT traffic starts here, and the first
        /// callback this class acts on is OnServicesDiscovered.
        /// </summary>
        public BleGattCallbackPKOCECDH(BluetoothGattService requiredService, BleReaderDetails bleReaderDetails)
            : base(bleReaderDetails)
        {
            this.requiredService = requiredService;
            this.readerObj = bleReaderDetails;
        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            try
            {
                DroidUtilities.LogAnalytics("OnServicesDiscovered : KPBLEECDHEPKOCGattCallback", "ECDHEPKOC class discovered", LogType.Info);

                // The handshake continues only from OnMtuChanged, so this request links discovery
                // to every later step. The discovery status is not checked, and any exception
                // disconnects.
                gatt.RequestMtu(241);

            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnServicesDiscovered : KPBLEECDHEPKOCGattCallback", ex.Message, LogType.Exception);

                this.DisconnectGatt(gatt);
            }
        }

        public override void OnMtuChanged(BluetoothGatt gatt, int mtu, GattStatus status)
        {
            DroidUtilities.LogAnalytics("OnMtuChanged : KPBLEECDHEPKOCGattCallback", "received mtu changed response", LogType.Info);

            // Moves on to registration whatever mtu or status is reported, so a rejected MTU
            // request still proceeds.
            this.CharactersticRegistration(gatt);
        }

        /// <summary>
        /// Enables notifications both locally and at the peripheral. SetCharacteristicNotification
        /// only affects local delivery, and writing the descriptor informs the reader. Exceptions
        /// here are only logged, and the connection stays open.
        /// </summary>
        void CharactersticRegistration(BluetoothGatt gatt)
        {
            try
            {
                DroidUtilities.LogAnalytics("CharactersticRegistration : KPBLEECDHEGattCallback", "entered", LogType.Info);

                var reqCharacteristic = this.requiredService.GetCharacteristic(this.characeristicUUIDRead);

                gatt.SetCharacteristicNotification(reqCharacteristic, true);

                var descriptor = reqCharacteristic.GetDescriptor(this.configUUID);

                // Copies the platform's enable-notification bytes into a new array before storing
                // them on the descriptor.
                descriptor.SetValue(System.Linq.Enumerable.ToArray(BluetoothGattDescriptor.EnableNotificationValue));

                DroidUtilities.LogAnalytics("CharactersticRegistration : KPBLEECDHEGattCallback", "descriptor value set", LogType.Info);

                reqCharacteristic.AddDescriptor(descriptor);

                DroidUtilities.LogAnalytics("CharactersticRegistration : KPBLEECDHEGattCallback", "add descriptor", LogType.Info);

                // Completion of this write arrives in OnDescriptorWrite, which continues the
                // handshake.
                gatt.WriteDescriptor(descriptor);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: CharactersticRegistration", ex.Message, LogType.Exception);
            }
        }


        /// <summary>
        /// Runs once the notification descriptor write completes, without checking status. It reads
        /// the notifying characteristic, so the reader's current nonce message comes back in
        /// OnCharacteristicRead. Exceptions are logged without disconnecting.
        /// </summary>
        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            try
            {
                DroidUtilities.LogAnalytics("OnDescriptorWrite : KPBLEECDHEGattCallback", "descriptor write", LogType.Info);

                var reqCharacteristic = this.requiredService.GetCharacteristic(this.characeristicUUIDRead);

                DroidUtilities.LogAnalytics("OnDescriptorWrite : KPBLEECDHEGattCallback", "before read characteristics", LogType.Info);

                gatt.ReadCharacteristic(reqCharacteristic);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnDescriptorWrite", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Validates the reader's first message and answers it. The message must contain a
        /// NonceCredential TLV, and the Android key store must hold the named entry; otherwise the
        /// connection is closed. The method keeps the reader's nonce, creates its own nonce, key
        /// pair and secret, and writes the key and nonce back. Any exception logs and disconnects.
        /// </summary>
        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [Android.Runtime.GeneratedEnum] GattStatus status)
        {
            try
            {
                var data = characteristic.GetValue();

                var allvalues = TLVDataHelper.GetValues(data);

                DroidUtilities.LogAnalytics("OnCharacteristicRead : KPBLEECDHEGattCallback", CommonHelper.ByteArrayToHexString(data), LogType.Info);

                if (allvalues == null || !allvalues.Any(x => x.GATTType == GATTTypes.NonceCredential))
                {
                    DroidUtilities.LogAnalytics("OnCharacteristicRead : KPBLEECDHEGattCallback", "before return", LogType.Info);

                    this.DisconnectGatt(gatt);

                    return;
                }

                // Only whether the entry exists matters; its value is not used anywhere else in
                // this method.
                var askEntry = PlatformEncryptionKeyHelper._androidKeyStore.GetEntry(
                    PlatformEncryptionKeyHelper._keyName,
                    null);

                // If the keystore entry does not exist we manually disconnect the device

                if (askEntry == null)
                {
                    this.DisconnectGatt(gatt);

                    return;
                }

                // Find returns the first matching TLV. SourceGUIDDetails may be absent, which
                // leaves sourceGuidDetails null for the reader-type branches to handle.
                var sourceGUIDObj = allvalues.Find(x => x.GATTType == GATTTypes.NonceCredential);

                var sourceGUIDDetails = allvalues.Find(x => x.GATTType == GATTTypes.SourceGUIDDetails);

                this.sourceGuidDetails = sourceGUIDDetails?.Data;

                DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead - sourceGUIDDetails.Data", CommonHelper.ByteArrayToHexString(sourceGUIDObj.Data), LogType.Info);

                DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead - sourceGUIDDetails.Data", CommonHelper.ByteArrayToHexString(sourceGUIDDetails?.Data), LogType.Info);

                if (sourceGUIDObj != null)
                {
                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead", "nonce details not null", LogType.Info);

                    this.tempNonce = sourceGUIDObj.Data;

                    // A new nonce for each read, so a later signature verifies only against the
                    // nonce sent in this exchange.
                    this.generatedNonce = CommonHelper.CreateInitialNonce();

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead - generatedNonce", CommonHelper.ByteArrayToHexString(this.generatedNonce), LogType.Info);

                    byte[] nonceTLVBytes = TLVDataHelper.GetTLV(GATTTypes.NonceCredential, this.generatedNonce);

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead - nonceTLVBytes", CommonHelper.ByteArrayToHexString(nonceTLVBytes), LogType.Info);

                    // Runs synchronously on this callback despite its name, so publicKey,
                    // cardKeyPair and secretKey are already replaced when the next check reads
                    // them. If it throws, the catch below disconnects.
                    this.createSecretKeyInBackground(this.readerObj);

                    // If the SecretKey and cardKeyPair is null we disconnect

                    if (this.secretKey == null && this.cardKeyPair == null)
                    {
                        DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead", "secretKey or cardKeyPair is null", LogType.Info);

                        this.DisconnectGatt(gatt);

                        return;
                    }
                    else
                    {
                        DroidUtilities.LogAnalytics("OnCharacteristicRead : KPBLEECDHEGattCallback", "Secret Key Already Created", LogType.Info);
                    }

                    // GetEncoded returns the key in its encoded ASN.1 structure. The header is
                    // then removed so that only the raw key bytes go into the TLV.
                    byte[] publicKeyBytes = this.cardKeyPair.Public.GetEncoded();

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead - publicKeyBytes", CommonHelper.ByteArrayToHexString(publicKeyBytes), LogType.Info);

                    publicKeyBytes = TLVHelper.RemoveASNHeaderFromPublicKeyBytes(publicKeyBytes);

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead - publicKeyBytes after ASN removed", CommonHelper.ByteArrayToHexString(publicKeyBytes), LogType.Info);

                    byte[] tlvPublicKeyBytes = TLVDataHelper.GetTLV(GATTTypes.CredentialPublicKeyEccPrime256V1, publicKeyBytes);

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead - tlvPublicKeyBytes", CommonHelper.ByteArrayToHexString(tlvPublicKeyBytes), LogType.Info);

                    // The outgoing message is the public key TLV followed by the nonce TLV, in
                    // that order.
                    byte[] dataBytes = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(tlvPublicKeyBytes, nonceTLVBytes));

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead - dataBytes", CommonHelper.ByteArrayToHexString(dataBytes), LogType.Info);

                    var reqCharacteristic = this.requiredService.GetCharacteristic(this.characteristicUUIDWrite);

                    // The write expects no acknowledgement; the reader's answer comes as a
                    // notification on the read characteristic.
                    reqCharacteristic.WriteType = GattWriteType.NoResponse;

                    reqCharacteristic.SetValue(dataBytes);

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead - reqCharacteristic", "set value to dataBytes", LogType.Info);

                    gatt.WriteCharacteristic(reqCharacteristic);

                    // Intialize a timer to disconnect when the peripheral is not responding.
                    this.IntializeGattDisconnectHandler(gatt);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnCharacteristicChanged", ex.Message, LogType.Exception);

                this.DisconnectGatt(gatt);
            }
        }

        /// <summary>
        /// Write completions are passed to the base class together with this reader's details.
        /// </summary>
        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            base.CharacteristicWrite(gatt, characteristic, status, this.readerObj);
        }

        /// <summary>
        /// Handles each notification from the reader. A Response TLV ends the session: the pending
        /// disconnect handler is disposed, the connection is closed, and the outcome is reported in
        /// the background. A message holding exactly one TLV, a DigitalSignature, is verified
        /// against generatedNonce. If it verifies, a payload is encrypted with secretKey and
        /// written. The payload holds this device's public key, the processed reader nonce and data
        /// for the reader's type. Exceptions log and disconnect.
        /// </summary>
        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            try
            {
                DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged ", "method called", LogType.Info);

                var charData = characteristic.GetValue();

                var allValues = TLVDataHelper.GetValues(charData);

                DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged- charData", CommonHelper.ByteArrayToHexString(charData), LogType.Info);

                if (allValues != null)
                {
                    if (allValues.Any(x => x.GATTType == GATTTypes.Response))
                    {
                        // A Response ends the wait begun by IntializeGattDisconnectHandler after
                        // the key write, so that handler is disposed first.
                        this.DisposeGattHandler();

                        DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged", "GATTTypes.Response is true", LogType.Info);

                        // Starts as a failure code; only the success byte below replaces it, and
                        // the background report sends whichever code remains.
                        EntryLockoutCode entryLockoutCode = EntryLockoutCode.GenericPKOCError;

                        // Stored in a static field, so this time is visible through
                        // DroidBleManager beyond this connection.
                        DroidBleManager.lastCredentialsWrittenTime = DateTime.Now;

                        this.DisconnectGatt(gatt);

                        // Reads the first byte of the first parsed TLV. A value of 1 sets the code
                        // to NA and passes the device's elevator details to ProcessReader; any
                        // other value is only logged.
                        if (allValues[0].Data[0] == 1)
                        {
                            entryLockoutCode = EntryLockoutCode.NA;

                            DroidUtilities.GetCharacteristicData(gatt.Device.Address, (short)DroidBleService.ActionRssi, out ElevatorDetails elevatorDetails);

                            this.ProcessReader(gatt, elevatorDetails);
                        }
                        else
                        {
                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged", "Failure", LogType.Info);
                        }

                        // Reporting runs on the thread pool after the disconnect. It returns
                        // without reporting when there is no network or IsSiteReachable is false,
                        // and its exceptions are only logged. The local apiResponse only feeds
                        // those log lines.
                        Task.Run(async () =>
                        {
                            ServiceResponse<ResponseBase> apiResponse = new ServiceResponse<ResponseBase>();

                            try
                            {
                                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                                {
                                    apiResponse.IsSuccess = false;

                                    apiResponse.Message = "Network connection unavailable.";

                                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged", $"ApiResponse IsSuccess:   {apiResponse.IsSuccess}", LogType.Info);

                                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged", $"ApiResponse Message:   {apiResponse.Message}", LogType.Info);

                                    return;

                                }

                                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                                {
                                    apiResponse.IsSuccess = false;

                                    apiResponse.Message = "Network connection unavailable.";

                                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged", $"ApiResponse IsSuccess:   {apiResponse.IsSuccess}", LogType.Info);

                                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged", $"ApiResponse Message:   {apiResponse.Message}", LogType.Info);

                                    return;
                                }

                                // The request carries the code chosen above together with this
                                // reader's details.
                                ReportableRequest request = DataPKOCHelper.CreateRequest(entryLockoutCode, this.readerObj);

                                var response = ServiceHelper.ReportableOfflineAccess(Android.App.Application.Context, request);

                                DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged", $"ApiResponse IsSuccess:   {response.IsSuccess}", LogType.Info);


                            }
                            catch (Exception ex)
                            {
                                DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged", ex.Message, LogType.Exception);
                            }
                        });
                    }
                }

                // success becomes true only through a verified signature below. A message holding
                // only a Response TLV has a count of 1 but no signature, so success stays false
                // and nothing more is sent.
                bool success = false;

                // Only a notification with exactly one TLV is treated as a possible signature
                // message.
                if (allValues?.Count == 1)
                {
                    bool digSigObjFound = false;

                    if (allValues != null)
                    {
                        if (allValues.Any(x => x.GATTType == GATTTypes.DigitalSignature))
                        {
                            digSigObjFound = true;
                        }
                    }

                    if (digSigObjFound)
                    {
                        byte[] digitalSignature = allValues.Find(x => x.GATTType == GATTTypes.DigitalSignature).Data;

                        // The signature bytes from the TLV pass through AddASNHeaderInSignature
                        // before they are verified.
                        digitalSignature = TLVHelper.AddASNHeaderInSignature(digitalSignature);

                        DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - digitalSignature", CommonHelper.ByteArrayToHexString(digitalSignature), LogType.Info);

                        // Verified with the reader's public key over the nonce this side
                        // generated. A signature from an earlier exchange therefore fails once
                        // generatedNonce has been replaced. On failure the connection closes, and
                        // the step below is skipped because success is false.
                        success = TLVHelper.VerifySignature(digitalSignature, this.generatedNonce, this.publicKey);

                        DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged", "isverified  " + success, LogType.Info);

                        if (!success)
                        {
                            this.DisconnectGatt(gatt);
                        }
                    }
                }

                // tempNonce is set only by a nonce read that succeeded, so this reply requires
                // OnCharacteristicRead to have run first on this instance.
                if (this.tempNonce != null && success)
                {
                    // The reader's nonce goes through SignatureWithoutASN, and the result becomes
                    // the NonceSignature TLV.
                    var TNwithoutAsn = PlatformEncryptionKeyHelper.SignatureWithoutASN(this.tempNonce);

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - digSignatureBytes_without_asn", CommonHelper.ByteArrayToHexString(TNwithoutAsn), LogType.Info);

                    byte[] signatureTLVBytes = TLVDataHelper.GetTLV(GATTTypes.NonceSignature, TNwithoutAsn);

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - signatureTLVBytes", CommonHelper.ByteArrayToHexString(signatureTLVBytes), LogType.Info);

                    // Either conditional access can yield null. This value serves as this device's
                    // public key here and again for destination-dispatch data.
                    var loginuser = PlatformEncryptionKeyHelper.Instance?.GetPublicKey()?.GetEncoded();

                    byte[] publicKeyBytes = TLVHelper.GetUnCompressedPublicKeyBytes(loginuser);

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - publicKeyBytes", CommonHelper.ByteArrayToHexString(publicKeyBytes), LogType.Info);

                    byte[] publicKeyTLVBytes = TLVDataHelper.GetTLV(GATTTypes.PublicKeyEccPrime256V1, publicKeyBytes);

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - publicKeyTLVBytes", CommonHelper.ByteArrayToHexString(publicKeyTLVBytes), LogType.Info);

                    // secureData begins as the public key TLV followed by the nonce signature TLV.
                    // Each reader-type branch below adds its data either directly to secureData or
                    // through overlayAll.
                    byte[] secureData = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(publicKeyTLVBytes, signatureTLVBytes));

                    byte[] overlayAll = null;

                    // Given intent or a tap forces DoOpenDoor; otherwise the existing value stays.
                    // Several branches below also turn Notify into DoOpenDoor.
                    this.readerObj.NotifyDoorOpen = this.readerObj.IsIntentGiven || this.readerObj.ITappedToOpen
                                                        ? DoorAction.DoOpenDoor
                                                        : this.readerObj.NotifyDoorOpen;

                    // Config types are tested in order, and only the first match adds data. If
                    // none matches, only the key and signature are encrypted and sent.
                    if (CommonHelper.IsDefaultPKOCReader(this.readerObj.ConfigType))
                    {
                        if (this.readerObj.NotifyDoorOpen == DoorAction.Notify)
                        {
                            this.readerObj.NotifyDoorOpen = DoorAction.DoOpenDoor;
                        }

                        byte[] MSDATLVBytes = TLVDataHelper.CreateMSDAForOSDPReader(this.readerObj.ManufacturerNumber);

                        byte[] actionTLVCodesBytes = TLVDataHelper.GetActionTLVCodes(
                            this.readerObj.NotifyDoorOpen,
                            this.readerObj.IsIntentGiven,
                            this.readerObj.EntryLockoutCode,
                            this.readerObj.SequenceNumber);

                        // The default reader data goes into overlayAll, which is appended after
                        // the branch chain.
                        overlayAll = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(MSDATLVBytes, actionTLVCodesBytes));

                        DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead", "Reader type detected-DefaultPKOCReader", LogType.Info);
                    }
                    else if (CommonHelper.IsConfigTypeOpenDoorCredential(this.readerObj.ConfigType))
                    {
                        if (this.readerObj.NotifyDoorOpen == DoorAction.Notify)
                        {
                            this.readerObj.NotifyDoorOpen = DoorAction.DoOpenDoor;
                        }

                        DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead", "Reader type detected-opendoorcreds", LogType.Info);

                        // The open-door credential comes from readerObj's hex string, combined
                        // with its Wiegand bit count and manufacturer number.
                        var openDoorCredentail = TLVDataHelper.AddrandomBytesToCredential(
                            CommonHelper.HexStringToByteArray(
                                this.readerObj.OpenDoorCredential),
                            this.readerObj.WiegandCredentialBits,
                            this.readerObj.ManufacturerNumber);

                        var openDoorActionbytes = TLVDataHelper.GetActionTLVCodes(
                            this.readerObj.NotifyDoorOpen,
                            this.readerObj.IsIntentGiven,
                            this.readerObj.EntryLockoutCode,
                            this.readerObj.SequenceNumber);

                        overlayAll = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(openDoorCredentail, openDoorActionbytes));

                        DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead - openDoorCredentailsBytes", $"{overlayAll?.Length} bytes", LogType.Info);
                    }
                    else if (CommonHelper.IsConfigReaderTypeOverlay(this.readerObj.ConfigType))
                    {
                        // Overlay readers need both the card list and a source GUID; missing
                        // either one disconnects without sending anything.
                        if (DroidBleService.CardDetailsDataList == null || DroidBleService.CardDetailsDataList?.Count == 0)
                        {
                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged", "PKOC_Reader_ECDHE_Overlay, CardDetailsDataList Array is Null, disconnecting the peripheral", LogType.Info);

                            this.DisconnectGatt(gatt);

                            return;
                        }

                        if (CommonHelper.ByteArrayToHexString(this.sourceGuidDetails) == null)
                        {
                            DroidUtilities.LogAnalytics("KPBLEPKOCGattCallback: OnCharacteristicRead", "PKOC_Reader_ECDHE_Overlay, source guid is Null, disconnecting the peripheral", LogType.Info);

                            this.DisconnectGatt(gatt);

                            return;
                        }

                        // Cards with format ID 53 or 32 are skipped. Dashes are removed from
                        // SourceGuid and case is ignored, so "0a1b-2c3d" is compared as "0a1b2c3d"
                        // and matches a hex rendering "0A1B2C3D".
                        CardDetail matchingCardDetailsData = DroidBleService.CardDetailsDataList?.Find(x => (x.CardFormatID != 53) && (x.CardFormatID != 32) && string.Equals(x.SourceGuid.Replace("-", ""), CommonHelper.ByteArrayToHexString(this.sourceGuidDetails), StringComparison.OrdinalIgnoreCase));

                        if (matchingCardDetailsData == null)
                        {
                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged", "PKOC_Reader_ECDHE_Overlay, Matching CardDetailsData is Null, disconnecting the peripheral", LogType.Info);

                            this.DisconnectGatt(gatt);

                            return;
                        }

                        if (matchingCardDetailsData != null)
                        {
                            // The card detail is transformed first. Its HighCard2, HighCard and
                            // LowCard values, cast to uint in that order, then form the credential
                            // hex string.
                            matchingCardDetailsData = DataPKOCHelper.CardDetailTransformation(matchingCardDetailsData);

                            byte[] cardCredentailTLV = TLVDataHelper.AddrandomBytesToCredential
                                (CommonHelper.HexStringToByteArray(
                                    TLVDataHelper.CreatingHexstringForCredential(
                                        (uint)matchingCardDetailsData.HighCard2,
                                        (uint)matchingCardDetailsData.HighCard,
                                        (uint)matchingCardDetailsData.LowCard)),
                                matchingCardDetailsData.Bits,
                                this.readerObj.ManufacturerNumber);

                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - OverlayInTLV", $"{cardCredentailTLV?.Length} bytes", LogType.Info);

                            if (this.readerObj.NotifyDoorOpen == DoorAction.Notify)
                            {
                                this.readerObj.NotifyDoorOpen = DoorAction.DoOpenDoor;
                            }

                            var actionBytes = TLVDataHelper.GetActionTLVCodes(this.readerObj.NotifyDoorOpen, this.readerObj.IsIntentGiven, this.readerObj.EntryLockoutCode, this.readerObj.SequenceNumber);

                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - ActionCodes", CommonHelper.ByteArrayToHexString(actionBytes), LogType.Info);

                            byte[] overlayBytes = CommonHelper.Combine(cardCredentailTLV, actionBytes);

                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - OverlayInTLVWithActionCodes", $"{overlayBytes?.Length} bytes", LogType.Info);

                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - secureData", CommonHelper.ByteArrayToHexString(secureData), LogType.Info);

                            // The card credential and actions follow the key and signature
                            // directly and replace secureData; overlayAll stays null on this
                            // branch.
                            byte[] final = CommonHelper.Combine(secureData, overlayBytes);

                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - OverlayInTLVWithActionCodes", $"{overlayBytes?.Length} bytes", LogType.Info);

                            secureData = null;

                            secureData = final;
                        }
                    }
                    else if (CommonHelper.IsConfigReaderTypeQuad(this.readerObj.ConfigType))
                    {
                        // Destination-dispatch hallway readers in hands-free floor-selection
                        // buildings get WillNotOpenCab instead of the reader's door action.
                        if (DroidUtilities.IsHandsFloorSelectionEnabledBldg(this.readerObj.BuildingId) && DroidElevatorHelper.IsDestinationDispatchHallwayReader(this.readerObj))
                        {
                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead", "DestinationElevatorKiosk Reader", LogType.Info);

                            // The hash input is built from the source GUID and the reader's nonce.
                            // A null result disconnects before anything is sent.
                            var cardDetails = DataPKOCHelper.ByteArrayToCreateComputeHash(this.sourceGuidDetails, this.tempNonce);

                            if (cardDetails == null)
                            {
                                DroidUtilities.LogAnalytics("KPBLEPKOCGattCallback: OnCharacteristicRead", "Arr is null, hence return.", LogType.Info);

                                this.DisconnectGatt(gatt);

                                return;
                            }

                            byte[] hashedData = null;

                            using (var sha = new System.Security.Cryptography.SHA256Managed())
                            {
                                // SHA-256 always produces 32 bytes, whatever the length of
                                // cardDetails.
                                hashedData = sha.ComputeHash(cardDetails);

                                DroidUtilities.LogAnalytics("KPBLEPKOCGattCallback: OnCharacteristicRead - computedHash", CommonHelper.ByteArrayToHexString(hashedData), LogType.Info);

                                DroidUtilities.LogAnalytics("KPBLEPKOCGattCallback: OnCharacteristicRead - hashedData", CommonHelper.ByteArrayToHexString(hashedData), LogType.Info);
                            }

                            var destinationRelay = DroidElevatorHelper.GetDesitnationFloor(this.readerObj);

                            if (destinationRelay != null)
                            {
                                DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead", "Detination Floor " + destinationRelay?.ButtonLabel, LogType.Info);

                                var creatingMSTypeTLVValues = TLVDataHelper.CreateMSTypeTLVDataForDestinationElevatorKiosk(loginuser, hashedData, destinationRelay.FloorNumber, this.readerObj.ManufacturerNumber);

                                var actionTLV = TLVDataHelper.GetActionTLVCodes(DoorAction.WillNotOpenCab, this.readerObj.IsIntentGiven, this.readerObj.EntryLockoutCode, this.readerObj.SequenceNumber);

                                overlayAll = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(creatingMSTypeTLVValues, actionTLV));
                            }
                            else
                            {
                                // With no destination floor found, the same data is built with
                                // -999 in place of a floor number.
                                var creatingMSTypeTLVValues = TLVDataHelper.CreateMSTypeTLVDataForDestinationElevatorKiosk(loginuser, hashedData, -999, this.readerObj.ManufacturerNumber);

                                var actionTLV = TLVDataHelper.GetActionTLVCodes(DoorAction.WillNotOpenCab, this.readerObj.IsIntentGiven, this.readerObj.EntryLockoutCode, this.readerObj.SequenceNumber);

                                overlayAll = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(creatingMSTypeTLVValues, actionTLV));
                            }
                        }
                        else
                        {
                            // Notify is promoted to DoOpenDoor only when ReaderLEQ returns false
                            // for this reader type.
                            if (!DroidBleService.ReaderLEQ(this.readerObj.ReaderType) && this.readerObj.NotifyDoorOpen == DoorAction.Notify)
                            {
                                this.readerObj.NotifyDoorOpen = DoorAction.DoOpenDoor;
                            }

                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead", "Reader type detected-only quad", LogType.Info);

                            byte[] manufactureSpecificTLV = TLVDataHelper.CreateManufactureSpecificTLVDataForQuadReader(this.readerObj.ManufacturerNumber);

                            byte[] actionTLVs = TLVDataHelper.GetActionTLVCodes(this.readerObj.NotifyDoorOpen, this.readerObj.IsIntentGiven, this.readerObj.EntryLockoutCode, this.readerObj.SequenceNumber);

                            byte[] overlayBytes = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(manufactureSpecificTLV, actionTLVs));

                            // Quad data is appended directly to secureData rather than through
                            // overlayAll.
                            secureData = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(secureData, overlayBytes));

                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead", "secureData ConfigReaderTypeQuad                " + CommonHelper.ByteArrayToHexString(secureData), LogType.Info);
                        }
                    }
                    else if (CommonHelper.IsConfigReaderTypeOSDP_V7(this.readerObj.ConfigType))
                    {
                        DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead", "Reader type detected-ReaderTypeOSDP_V7", LogType.Info);

                        byte[] OSDPSettings;

                        // Uses the same dispatch test as the quad branch, and uses WillNotOpenCab
                        // when it holds.
                        if (DroidUtilities.IsHandsFloorSelectionEnabledBldg(this.readerObj.BuildingId) && DroidElevatorHelper.IsDestinationDispatchHallwayReader(this.readerObj))
                        {
                            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead", "Action type   HandsFreeElevator", LogType.Info);

                            byte[] MSDATLVBytes = TLVDataHelper.CreateMSDAForOSDPReader(this.readerObj.ManufacturerNumber);

                            byte[] actionTLVCodesBytes = TLVDataHelper.GetActionTLVCodes(DoorAction.WillNotOpenCab, this.readerObj.IsIntentGiven, this.readerObj.EntryLockoutCode, this.readerObj.SequenceNumber);

                            OSDPSettings = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(MSDATLVBytes, actionTLVCodesBytes));
                        }
                        else
                        {
                            if (!DroidBleService.ReaderLEQ(this.readerObj.ReaderType) && this.readerObj.NotifyDoorOpen == DoorAction.Notify)
                            {
                                this.readerObj.NotifyDoorOpen = DoorAction.DoOpenDoor;
                            }

                            byte[] MSDATLVBytes = TLVDataHelper.CreateMSDAForOSDPReader(this.readerObj.ManufacturerNumber);

                            byte[] actionTLVCodesBytes = TLVDataHelper.GetActionTLVCodes(this.readerObj.NotifyDoorOpen, this.readerObj.IsIntentGiven, this.readerObj.EntryLockoutCode, this.readerObj.SequenceNumber);

                            OSDPSettings = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(MSDATLVBytes, actionTLVCodesBytes));
                        }

                        secureData = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(secureData, OSDPSettings));

                        DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicRead", "secureData ReaderTypeOSDP_V7                " + CommonHelper.ByteArrayToHexString(secureData), LogType.Info);
                    }

                    // overlayAll is set only by the default, open-door and destination-dispatch
                    // branches.
                    if (overlayAll != null)
                    {
                        secureData = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(secureData, overlayAll));
                    }

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - secureData", $"{secureData?.Length} bytes", LogType.Info);

                    // Encrypted with the secret derived during the nonce read of this same
                    // exchange.
                    byte[] encryptedData = CommonHelper.AESEncrypt(secureData, this.secretKey);

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - encryptedSecureData", CommonHelper.ByteArrayToHexString(encryptedData), LogType.Info);

                    byte[] secureDataFinalOutput = TLVDataHelper.CreateEncryptedTLVTypeData(encryptedData);

                    DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: OnCharacteristicChanged - secureDataFinalOutput", CommonHelper.ByteArrayToHexString(secureDataFinalOutput), LogType.Info);

                    // A null wrapped output closes the connection instead of writing.
                    if (secureDataFinalOutput != null)
                    {
                        var reqCharacteristicsObj = this.requiredService.GetCharacteristic(this.characteristicUUIDWrite);

                        reqCharacteristicsObj.WriteType = GattWriteType.NoResponse;

                        reqCharacteristicsObj.SetValue(secureDataFinalOutput);

                        gatt.WriteCharacteristic(reqCharacteristicsObj);
                    }
                    else
                    {
                        this.DisconnectGatt(gatt);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnCharacteristicChanged", ex.Message, LogType.Exception);

                this.DisconnectGatt(gatt);
            }
        }

        /// <summary>
        /// Runs on the calling thread. It first clears the secret and key pair, so an exception
        /// while parsing or generating leaves them null and propagates to the caller's catch, which
        /// disconnects.
        /// </summary>
        private void createSecretKeyInBackground(BleReaderDetails readerObj)
        {
            var start = DateTime.Now;

            this.secretKey = null;

            this.cardKeyPair = null;

            var publicKeyBytes = CommonHelper.HexStringToByteArray(readerObj?.PublicKey);

            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: createSecretKeyInBackground - publicKeyBytes", CommonHelper.ByteArrayToHexString(publicKeyBytes), LogType.Info);

            TLVHelper.PrintByteArray(publicKeyBytes);

            // Parses the key from the hex string in readerObj.PublicKey. A null readerObj reaches
            // the hex conversion as a null string.
            this.publicKey = TLVHelper.GetPublicKeyFromBytes91B(publicKeyBytes);

            this.cardKeyPair = TLVHelper.GenerateKeyPair();

            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: createSecretKeyInBackground", "cardKeyPair created", LogType.Info);

            // Combines the private half of the new pair with the reader's key; the result becomes
            // the AES key for the encrypted reply.
            this.secretKey = TLVHelper.GenerateSecretKey(this.cardKeyPair?.Private, this.publicKey);

            // The try block covers only the timing log line.
            try
            {
                DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: createSecretKeyInBackground", "secretKey created time" + (DateTime.Now - start).TotalMilliseconds, LogType.Info);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: createSecretKeyInBackground", ex.StackTrace, LogType.Exception);
            }

            DroidUtilities.LogAnalytics("KPBLEECDHEGattCallback: createSecretKeyInBackground", "secretKey created", LogType.Info);
        }
    }
}
