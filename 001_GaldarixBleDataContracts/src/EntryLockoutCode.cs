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
        
        LOCKOUT_HIST_REC_TYPE_CONTACT = 35

    }
}
