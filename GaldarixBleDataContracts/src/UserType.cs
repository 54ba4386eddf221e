using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// None is 0, so an unset value reads as None.
    /// </summary>
    [DataContract]
    public enum UserType
    {
        [EnumMember]
        None,

        [EnumMember]
        Cardholder,

        [EnumMember]
        Authorizer,

        /// <summary>
        /// A service user; the home screen hides the card-holder shortcut from them.
        /// </summary>
        [EnumMember]
        Service = 3,

        /// <summary>
        /// A visitor whose registration is not finished; ForgotPin sends it when no user type is
        /// stored.
        /// </summary>
        [EnumMember]
        VisitorPendingRegistration = 4,

        /// <summary>
        /// No user was found for the request.
        /// </summary>
        [EnumMember]
        NoRelation = None,

        [EnumMember]
        NotFound = None,

        [EnumMember]
        Invalid = None,

        /// <summary>
        /// A card holder without the authorizer's tools (MyGaldarix stays hidden).
        /// </summary>
        [EnumMember]
        BLE = Cardholder,

        [EnumMember]
        BleCardholder = Cardholder,

        [EnumMember]
        ValetConcierge = Cardholder,

        /// <summary>
        /// The app's own registered users, who hold the authorizer's tools (MyGaldarix shows).
        /// </summary>
        [EnumMember]
        TORRAVIO = Authorizer,

        [EnumMember]
        ValetPublicParking = Authorizer,

        [EnumMember]
        Employee = Authorizer,

        [EnumMember]
        Resident = Authorizer,

        [EnumMember]
        RegisteredTenant = Authorizer
    }
}
