/*
 * Serializable profile of a cardholder, combining name, contact and image fields with enterprise,
 * building and app-version data; every property is a DataMember, so each one appears in the
 * serialized form.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class CardholderDetails
    {
        #region Properties

        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string ProfileImageUrl { get; set; }
        [DataMember]
        public string BuildingNumber { get; set; }
        [DataMember]
        public int CardholderInstId { get; set; }
        /// <summary>
        /// Flags here come in two forms: EnterpriseFlag and MobileVerificationFlag are ints while
        /// IsIc and IsBleEnabledInst are bools, so clients must read each by its own type.
        /// </summary>
        [DataMember]
        public int EnterpriseFlag { get; set; }
        [DataMember]
        public string EmailId { get; set; }
        [DataMember]
        public string MobileNumber { get; set; }
        [DataMember]
        public bool IsIc { get; set; }
        [DataMember]
        public int MobileVerificationFlag { get; set; }
        [DataMember]
        public string AppLatestVersion { get; set; }
        [DataMember]
        public int EnterpriseID { get; set; }
        [DataMember]
        public string EnterpriseName { get; set; }
        /// <summary>
        /// The date travels as a plain string, so its format is whatever the producer writes and is
        /// not checked here.
        /// </summary>
        [DataMember]
        public string LastUpdatedDate { get; set; }
        [DataMember]
        public int BuildingId { get; set; }
        [DataMember]
        public bool IsBleEnabledInst { get; set; }
        [DataMember]
        public string CountryCode { get; set; }
        [DataMember]
        public UserType UserType { get; set; }
        /// <summary>
        /// Empty when the user has not registered with the alert app.
        /// </summary>
        [DataMember]
        public string GaldarixAlertRegistrationTime { get; set; }
        [DataMember]
        public string CardHolderGUID { get; set; }

        #endregion Properties
    }
}
