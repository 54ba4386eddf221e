/*
 * Plain class, with no data-contract attributes, holding a cardholder's id, security token, card
 * external number, inst id, contact details and device details. Every member is an auto-property
 * with no checks, so strings stay null, ints 0 and bools false until set.
 */
using Galdarix.Ble.DataContracts;

namespace Galdarix.Ble.DataContracts
{    
    public class UserDetails
    {
        public int CardholderId
        {
            get;
            set;
        }

        public string SecurityToken
        {
            get;
            set;
        }

        public string CardExternalNumber
        {
            get;
            set;
        }

        public int InstID
        {
            get;
            set;
        }

        public string DeviceRegistrationID
        {
            get;
            set;
        }

        public string DeviceManufacturer
        {
            get;
            set;
        }

        public bool IsAppStoreBuild
        {
            get;
            set;
        }

        public string Email
        {
            get;
            set;
        }

        public string Mobile
        {
            get;
            set;
        }

        /// <summary>
        /// Kept apart from DeviceRegistrationID, so the two ids can hold different values.
        /// </summary>
        public string VOIPDeviceRegistrationID
        {
            get;
            set;
        }
    }
}
