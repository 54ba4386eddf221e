/*
 * Contracts for uploading device diagnostics. A DeviceLogRequest carries app, device, user and
 * permission details plus a list of DeviceLog entries, and each entry is tagged with a
 * MessageType. DeviceLogResponse has no members, so a reply built from it carries no data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class DeviceLogRequest
    {
        [DataMember]
        public string AppName { get; set; }

        [DataMember]
        public string DeviceManufacturer { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string EmailId { get; set; }

        [DataMember]
        public string CountryCode { get; set; }

        [DataMember]
        public string MobileNumber { get; set; }

        /// <summary>
        /// DateTime members are not nullable, so an unset time serializes as DateTime.MinValue
        /// instead of being left out.
        /// </summary>
        [DataMember]
        public DateTime AppRegistrationTime { get; set; }

        [DataMember]
        public string AppVersion { get; set; }

        [DataMember]
        public string OSVersion { get; set; }

        [DataMember]
        public string DeviceModel { get; set; }

        [DataMember]
        public DateTime WhiteListUpdateTime { get; set; }

        [DataMember]
        public string AssignedEnterpriseAndReaders { get; set; }

        [DataMember]
        public bool IsLocationServiceOn { get; set; }

        [DataMember]
        public string LocationPermission { get; set; }

        [DataMember]
        public bool IsBluetoothOn { get; set; }

        [DataMember]
        public string BuildingLocations { get; set; }
        /// <summary>
        /// Null unless entries are attached; each entry is a DeviceLog as declared below.
        /// </summary>
        [DataMember]
        public List<DeviceLog> DeviceLogs { get; set; }
    }

    [DataContract]
    public class DeviceLog
    {
        [DataMember]
        public int RowId { get; set; }

        [DataMember]
        public MessageType LogType { get; set; }

        [DataMember]
        public string MethodName { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public DateTime Date { get; set; }
    }
    [DataContract]
    public class DeviceLogResponse
    {

    }

    /// <summary>
    /// Info and Exception travel by the text in their EnumMember Value; DeviceLog.LogType uses this
    /// type, so an unset entry reads as Info, the zero value.
    /// </summary>
    [DataContract]
    public enum MessageType
    {
        [EnumMember(Value = "Info")]
        Info,

        [EnumMember(Value = "Exception")]
        Exception,
    }
}
