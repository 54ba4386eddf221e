/*
 * Describes the reply listing the readers a cardholder may use, together with the building,
 * enterprise, card and elevator data sent alongside it. AuthorizedReadersResponse nests
 * ReaderDetails lists. ReaderDetails and ReaderValidKeys both carry ValidKey lists, so a reader's
 * keys can come inside its details or grouped by a string ReaderID. Reference members keep their
 * null default when the payload omits them, so check lists before iterating. A P-256 PublicKey
 * written as 04, X and Y is 1 + 32 + 32 = 65 bytes, which is 130 hex characters.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class AuthorizedReadersResponse
    {
        [DataMember]
        public string ServiceUUID { get; set; }
        [DataMember]
        public List<DeviceAttribute> DeviceAttribute { get; set; }
        [DataMember]
        public CardholderDetails CardholderDetails { get; set; }
        [DataMember]
        public List<ReaderDetails> AuthorizedReadersList { get; set; }
        [DataMember]
        public bool InstAlertEnabled { get; set; }
        [DataMember]
        public string Pin { get; set; }
        [DataMember]
        public int InstId { get; set; }
        [DataMember]
        public List<BuildingLocation> BuildingLocations { get; set; }
        [DataMember]
        public List<EnterpriseSubscription> EnterpriseSubscriptions { get; set; }
        [DataMember]
        public List<EnterpriseConfiguration> EnterpriseConfiguration { get; set; }
        /// <summary>
        /// CardDetails holds one card and CardDetailsList holds many; they are separate members and
        /// nothing in this type keeps them in step.
        /// </summary>
        [DataMember]
        public CardDetails CardDetails { get; set; }
        [DataMember]
        public List<CardDetails> CardDetailsList { get; set; }
        [DataMember]
        public List<EncryptionGuid> EncryptionGuidList { get; set; }
        [DataMember]
        public List<ElevatorDetails> ElevatorDetails { get; set; }
        [DataMember]
        public List<BuildingFloor> DefaultFloors { get; set; }
        [DataMember]
        public List<InstitutionSubscription> ReaderInstSubscription { get; set; }
        [DataMember]
        public List<BuildingDetails> BuildingDetailsList { get; set; }
        /// <summary>
        /// ParkerFlags is carried as a plain int with no meaning assigned in this type.
        /// </summary>
        [DataMember]
        public int ParkerFlags { get; set; }
        [DataMember]
        public bool IsSymPark { get; set; }
        [DataMember]
        public AppReviewSetting AppReviewSetting { get; set; }


    }
    [DataContract]
    public class ReaderDetails
    {
        [DataMember]
        public int ReaderId { get; set; }
        [DataMember]
        public int ReaderType { get; set; }
        [DataMember]
        public int CompanyID { get; set; }
        [DataMember]
        public bool IsAssigned { get; set; }
        [DataMember]
        public List<ValidKey> ValidKeys { get; set; }

        /// <summary>
        /// The RSSI thresholds and Sensitivity are signed shorts, which can hold the negative dBm
        /// values BLE RSSI readings normally take, such as -70.
        /// </summary>
        [DataMember]
        public short PresenceRssi { get; set; }

        [DataMember]
        public short FastScanRssi { get; set; }

        [DataMember]
        public short ActionRssi { get; set; }

        [DataMember]
        public string BLEOfflineGuid { get; set; }

        [DataMember]
        public bool NCBLEIntentRequired { get; set; }

        [DataMember]
        public short Sensitivity { get; set; }

        /// <summary>
        /// vObjectID is the only nullable number in this type, so null and 0 stay distinct after a
        /// round trip.
        /// </summary>
        [DataMember]
        public int? vObjectID { get; set; }

        [DataMember]
        public int BuildingId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ReaderDesignator { get; set; }

        [DataMember]
        public string FloorDescription { get; set; }

        [DataMember]
        public bool IsRemoteUnlock { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string LockType { get; set; }

        [DataMember]
        public string ReaderNumber { get; set; }

        /// <summary>
        /// RemoteUnlock is an int held apart from the IsRemoteUnlock flag above; this type does not
        /// tie the two together.
        /// </summary>
        [DataMember]
        public int RemoteUnlock { get; set; }

        [DataMember]
        public int OwnerInstID { get; set; }

        [DataMember]
        public int EnterpriseId { get; set; }

        [DataMember]
        public string TamperCredential { get; set; }

        [DataMember]
        public string OpenDoorCredential { get; set; }

        /// <summary>
        /// Hex of the reader's P-256 public key (04, X, Y); set for PKOC ECDHE readers.
        /// </summary>
        [DataMember]
        public string PublicKey { get; set; }

        [DataMember]
        public string ManufacturerNumber { get; set; }

        [DataMember]
        public int WiegandCredentialBits { get; set; }

        [DataMember]
        public int ReaderConfigType { get; set; }

        [DataMember]
        public int FloorId { get; set; }
    }

    [DataContract]
    public class ReaderValidKeys
    {
        [DataMember]
        public string ReaderID { get; set; }

        [DataMember]
        public List<ValidKey> ValidKeys { get; set; }
    }
}
