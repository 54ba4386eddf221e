using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// NONE is -1 so that 0 stays a real code for PRESENCE.
    /// </summary>
    [DataContract]
    public enum EntryLockoutCode
    {
        [EnumMember]
        
        NONE               = -1,
        
        [EnumMember]
        
        PRESENCE           =  0,
        
        [EnumMember]
        
        APP_AWAKE          =  1,

        /// <summary>
        /// Lockout codes run from 41 upward; the numbers are explicit, so order in the file does
        /// not matter.
        /// </summary>
        [EnumMember]
        
        LOCKOUT_BEGIN_ALERT     = 41,
        
        [EnumMember]
        
        LOCKOUT_URGENT_ALERT    = 42,
        
        [EnumMember]
        
        LOCKOUT_CANCEL_ALERT    = 43,
        
        [EnumMember]
        
        LOCKOUT_PRESENCE_EXIT   = 44,

        [EnumMember]
        
        LOCKOUT_EMERGENCY_INITIATE      = 45,
        
        [EnumMember]
        
        LOCKOUT_EMERGENCY_SAFE          = 46,
        
        [EnumMember]
        
        LOCKOUT_EMERGENCY_HELP          = 47,

        /// <summary>
        /// IC codes 48 to 51 follow the same explicit numbering as the other emergency codes.
        /// </summary>
        [EnumMember]
        
        LOCKOUT_EMERGENCY_IC_BELAY      = 48,
        
        [EnumMember]
        
        LOCKOUT_EMERGENCY_IC_APPROVE    = 49,
        
        [EnumMember]
        
        LOCKOUT_EMERGENCY_IC_TIMEOUT    = 50,
        
        [EnumMember]
        
        LOCKOUT_EMERGENCY_IC_SAFE       = 51,
        
        [EnumMember]
        
        LOCKOUT_PRESENCE_ENTRY = 52,

        /// <summary>
        /// Declared last but valued 35, below the lockout range; values are set by number, not
        /// position.
        /// </summary>
        [EnumMember]
        
        LOCKOUT_HIST_REC_TYPE_CONTACT = 35,

        /// <summary>
        /// Reader lockout alerts: the reader's alert action byte is 2 for entry-only, 3 for
        /// exit-only and 4 for a full lockout.
        /// </summary>
        [EnumMember]
        
        EntryOnlyLockout = 53,
        
        [EnumMember]
        
        ExitOnlyLockout = 54,
        
        [EnumMember]
        
        FullLockout = 55,

        /// <summary>
        /// The TLV readers' names for the same three lockout alerts.
        /// </summary>
        [EnumMember]
        
        Lockout_SoftLockAttempt = EntryOnlyLockout,
        
        [EnumMember]
        
        Lockout_HardLockAttempt = ExitOnlyLockout,
        
        [EnumMember]
        
        Lockout_TempLockAttempt = FullLockout,

        /// <summary>
        /// The alerts a tapped presence reader sends for the home screen's informal-access,
        /// duress and lockdown actions.
        /// </summary>
        [EnumMember]
        
        InformalAccess = EntryOnlyLockout,
        
        [EnumMember]
        
        Duress = ExitOnlyLockout,
        
        [EnumMember]
        
        Lockout = FullLockout,

        /// <summary>
        /// A help alert begins, and is cancelled again once the PIN is confirmed.
        /// </summary>
        [EnumMember]
        
        Enter = LOCKOUT_BEGIN_ALERT,
        
        [EnumMember]
        
        ReApproved = LOCKOUT_CANCEL_ALERT,

        /// <summary>
        /// The alert answer that follows a PIN entry.
        /// </summary>
        [EnumMember]
        
        EnterPin = 56,

        /// <summary>
        /// Geofence entry and exit; the exit report goes with minor 0xFFFF, the entry report with
        /// minor 0xFFFE.
        /// </summary>
        [EnumMember]
        
        Entry = LOCKOUT_PRESENCE_ENTRY,
        
        [EnumMember]
        
        AppCrashed = LOCKOUT_PRESENCE_ENTRY,
        
        [EnumMember]
        
        OutsideBuilding = LOCKOUT_PRESENCE_EXIT,

        /// <summary>
        /// A geofence report whose logged code is missing.
        /// </summary>
        [EnumMember]
        
        NotConnectedToDevice = 57,

        /// <summary>
        /// No lockout code: a granted PKOC access, or an emergency request with no code.
        /// </summary>
        [EnumMember]
        
        None = NONE,
        
        [EnumMember]
        
        NA = NONE,
        
        [EnumMember]
        
        Unknown = NONE,
        
        [EnumMember]
        
        DEFAULT_EMPTY_LOCKOUT_CODE = NONE,

        /// <summary>
        /// A PKOC reader denied access.
        /// </summary>
        [EnumMember]
        
        RedRing = 58,
        
        [EnumMember]
        
        GenericPKOCError = RedRing,

        /// <summary>
        /// Codes sent with an emergency that is created, rejected or ended.
        /// </summary>
        [EnumMember]
        
        flb_ActiveShooter = LOCKOUT_EMERGENCY_INITIATE,
        
        [EnumMember]
        
        Manual = LOCKOUT_EMERGENCY_INITIATE,
        
        [EnumMember]
        
        Normal = 59,
        
        [EnumMember]
        
        Deactivated = 60

    }
}
