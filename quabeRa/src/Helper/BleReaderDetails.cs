/*
 * Data-contract record holding what is known about one BLE reader. This covers its identity and
 * ownership numbers, credentials and valid keys, RSSI thresholds and their changed values,
 * counters, and timestamps for presence, door-open, discovery and notifications. It also carries
 * flags for reader variants and hallway kinds. It has no behavior; other code fills and reads it.
 * The class is marked DataContract, so a data-contract serializer writes only the members that
 * carry DataMember.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Galdarix.Ble.DataContracts;
using alraVo.Common;

namespace quabeRa.Helper
{
    [Serializable]
    [DataContract]
    public class BleReaderDetails
    {
        [DataMember]
        public string PublicKey { get; set; }
        [DataMember]
        public int ConfigType { get; set; }
        [DataMember]
        public int IntentStartedCounter { get; set; }
        [DataMember]
        public string OpenDoorCredential { get; set; }
        [DataMember]
        public string TamperCredential { get; set; }
        [DataMember]
        public int EnterpriseId { get; set; }
        [DataMember]
        public int OwnerInstID { get; set; }
        [DataMember]
        public string ManufacturerNumber { get; set; }
        [DataMember]
        public int WiegandCredentialBits { get; set; }
        [DataMember]
        public int RemoteUnlock { get; set; }
        [DataMember]
        public string ReaderNumber { get; set; }
        [DataMember]
        public string LockType { get; set; }
        [DataMember]
        public string SerialNumber { get; set; }
        [DataMember]
        public int ReaderId { get; set; }
        [DataMember]
        public int CompanyId { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int ReaderType { get; set; }
        [DataMember]
        public bool IsAssigned { get; set; }
        /// <summary>
        /// Each ValidKey pairs a key string with a date. The list is not created here, so it is
        /// null until assigned.
        /// </summary>
        [DataMember]
        public List<ValidKey> ValidKeys { get; set; }
        [DataMember]
        public short PresenceRssi { get; set; }
        [DataMember]
        public short FastScanRssi { get; set; }
        [DataMember]
        public short ActionRssi { get; set; }
        [DataMember]
        public short Sensitivity { get; set; }
        /// <summary>
        /// The DbmChanged properties keep a second value for the same thresholds, paired by name:
        /// PresenceRssi with DbmChangedPresenceRssi, FastScanRssi with DbmChangedFastScanRssi, and
        /// ActionRssi with DbmChangedActionRssi.
        /// </summary>
        [DataMember]
        public short DbmChangedActionRssi { get; set; }
        [DataMember]
        public short DbmChangedFastScanRssi { get; set; }
        [DataMember]
        public int ReaderActionCounter { get; set; }
        [DataMember]
        public DateTime PresenceWriteTime { get; set; }
        [DataMember]
        public DateTime DoorOpenTime { get; set; }
        [DataMember]
        public bool PresenceStatus { get; set; }
        [DataMember]
        public bool PresenceFlag { get; set; }
        /// <summary>
        /// This is the only property without DataMember. A data-contract serializer skips it, so it
        /// reads false after such a round trip.
        /// </summary>
        public bool IsPKOCReader { get; set; }
        [DataMember]
        public string BleOfflineGuid { get; set; }
        [DataMember]
        public bool NCBLEIntentRequired { get; set; }
        [DataMember]
        public string ReaderMacAddress { get; set; }
        [DataMember]
        public int CurrentRssi { get; set; }
        [DataMember]
        public ReaderZone ReaderZone { get; set; }
        [DataMember]
        public DateTime CarouselUpdateTime { get; set; }
        [DataMember]
        public DoorAction NotifyDoorOpen { get; set; }
        [DataMember]
        public short DbmChangedPresenceRssi { get; set; }
        [DataMember]
        public bool GarageLoop { get; set; }
        /// <summary>
        /// Nullable, unlike the other identifiers, so "no value" can be told apart from zero.
        /// </summary>
        [DataMember]
        public int? VObjectID { get; set; }
        [DataMember]
        public int SequenceNumber { get; set; }
        [DataMember]
        public bool ElevatorReaderFlag { get; set; }
        [DataMember]
        public bool IsNotify { get; set; }
        [DataMember]
        public bool PersistTile { get; set; }
        [DataMember]
        public int ElevatorCounter { get; set; }
        [DataMember]
        public int BuildingId { get; set; }
        [DataMember]
        public bool ITappedToOpen { get; set; }
        [DataMember]
        public bool isVkkReader { get; set; }
        [DataMember]
        public bool isVkkGiven { get; set; }
        /// <summary>
        /// Raw bytes; no length or layout is set here.
        /// </summary>
        [DataMember]
        public byte[] TimeBytes { get; set; }
        [DataMember]
        public DateTime VkkBeepTime { get; set; }
        [DataMember]
        public EntryLockoutCode EntryLockoutCode { get; set; }
        [DataMember]
        public DateTime LastDiscovered { get; set; }
        [DataMember]
        public int GattErrorCount { get; set; }
        [DataMember]
        public string ReaderDesignator { get; set; }
        [DataMember]
        public DoorModeOfOperation ModeOfOperation { get; set; }
        [DataMember]
        public int EPAckFailedCounter { get; set; }
        [DataMember]
        public string FloorDescription { get; set; }
        [DataMember]
        public bool IsIntentGiven { get; set; }

        /// <summary>
        /// The initializer equals the DateTime default, so an unset time reads as DateTime.MinValue
        /// either way. The same holds for KPKNotifyAT.
        /// </summary>
        [DataMember]
        public DateTime LastActionRssiAt { get; set; } = DateTime.MinValue;

        [DataMember]
        public DateTime ActionStartTime { get; set; }

        [DataMember]
        public bool IsRemoteUnlock { get; set; }

        [DataMember]
        public bool IsKPKReader { get; set; }

        [DataMember]
        public DateTime KPKNotifyAT { get; set; } = DateTime.MinValue;

        [DataMember]
        public int FloorId { get; set; }

        [DataMember]
        public bool IsDDHallwayReader { get; set; }
        [DataMember]
        public bool IsTypeCIHallwayReader { get; set; }
    }
}
