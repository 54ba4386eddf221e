/*
 * Declares the serializable shapes for registering a user, for validating a user by email or
 * mobile number, and for the reply that carries only a Status. Only properties marked [DataMember]
 * take part in DataContractSerializer output. Their property names become the wire names, so
 * renaming one changes the contract both sides must share.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class RegisterRequest
    {
        [DataMember]
        public string EmailId { get; set; }
        [DataMember]
        public string TemporaryPin { get; set; }
        [DataMember]
        public string SecondaryTemproryPin { get; set; }
        [DataMember]
        public string NewPin { get; set; }
     
        [DataMember]
        public string UserType { get; set; }

        [DataMember]
        public string MobileNumber { get; set; }

        [DataMember]
        public string DeviceModel { get; set; }

        [DataMember]
        public string DeviceBuildId { get; set; }

        [DataMember]
        public string DeviceManufacturer { get; set; }

        [DataMember]
        public string AppVersion { get; set; }

        [DataMember]
        public string WebApiVersion { get; set; }

        [DataMember]
        public string DeviceRegistrationID { get; set; }

        [DataMember]
        public string DeviceOS { get; set; }

        [DataMember]
        public string MobileCarrier { get; set; }

        /// <summary>
        /// Value-typed members are never null: a missing IsAppStoreBuild reads back as false and a
        /// missing CountryId as 0.
        /// </summary>
        [DataMember]
        public bool IsAppStoreBuild { get; set; }

        [DataMember]
        public string VOIPDeviceRegistrationID { get; set; }

        [DataMember]
        public int CountryId { get; set; }

        [DataMember]
        public string CountryCode { get; set; }

        /// <summary>
        /// The phone's public key, uppercase hex of 04, X, Y.
        /// </summary>
        [DataMember]
        public string PKOC { get; set; }
    }
    [DataContract]
    public class ValidateUserRequest
    {
        [DataMember]
        public string EmailId { get; set; }

        [DataMember]
        public string MobileNumber { get; set; }

        [DataMember]
        public string CountryCode { get; set; }
    }
    [DataContract]
    public class AuthUserResponse
    {
        [DataMember]
        public Status Status { get; set; }
    }
}
