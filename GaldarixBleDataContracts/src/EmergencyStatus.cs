using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Values are powers of two, so they can be tested as bits, though the enum has no Flags
    /// attribute.
    /// </summary>
    [DataContract]
    public enum EmergencyStatus
    {
        [EnumMember]
        Initiated = 0,

        [EnumMember]

        Approved = 2,

        [EnumMember]

        Rejected = 4,

        [EnumMember]

        Processed = 8,

        [EnumMember]

        Restored = 16,

        /// <summary>
        /// A report that still waits for (or is sent for) IC approval, and the statuses the app
        /// sends when it creates an emergency.
        /// </summary>
        [EnumMember]
        WaitingForApproval = Initiated,

        [EnumMember]
        Created = Initiated,

        [EnumMember]
        NEW = Initiated,

        [EnumMember]
        Occured = Initiated,

        [EnumMember]
        EmergencyInitiated = Initiated,

        [EnumMember]
        Initiation = Initiated,

        [EnumMember]
        Normal = Initiated,

        /// <summary>
        /// An approved emergency, live for everyone in the building.
        /// </summary>
        [EnumMember]
        ReadyTomPresent = Approved,

        [EnumMember]
        Resolving = Approved,

        [EnumMember]
        Notified = Approved,

        [EnumMember]
        Live = Approved,

        [EnumMember]
        Active = Approved,

        [EnumMember]
        InProgress = Approved,

        [EnumMember]
        ActiveShooterMode = Approved,

        /// <summary>
        /// Another IC has already acted on the emergency.
        /// </summary>
        [EnumMember]
        Escalated = Processed,

        /// <summary>
        /// The emergency is over and the building is back to normal.
        /// </summary>
        [EnumMember]
        NormalOperation = Restored,

        [EnumMember]
        Resolved = Restored,

        [EnumMember]
        Closed = Restored,

        /// <summary>
        /// A report sent by a bot.
        /// </summary>
        [EnumMember]
        BotReport = 32,

        /// <summary>
        /// Operations has started purging the emergency.
        /// </summary>
        [EnumMember]
        OpsPurgeInitiated = 64
    }
}
