using System;
using System.Runtime.Serialization;

namespace quabeRa.Model
{
    /// <summary>
    /// Records whether each permission prompt has been shown, plus counters for how many times the
    /// background-location and precise-location prompts appeared. All values start at false or 0
    /// and change only through their setters, and no limit on the counts is enforced here.
    /// </summary>
    [Serializable]
    public class PermissionsSimpleStorage
    {
        [DataMember]
        public int BackgroundLocationPopupCount { get; set; }
        [DataMember]
        public int PreciseLocationPopupCount { get; set; }
        [DataMember]
        public bool LocationPopupShown { get; set; }
        [DataMember]
        public bool ActivityPopupShown { get; set; }
        [DataMember]
        public bool ReadPhoneStatePopupShown { get; set; }
        [DataMember]
        public bool CameraPopupShown { get; set; }
        [DataMember]
        public bool BackgroundLocationPopupShown { get; set; }
        public bool PreciseLocationPopupShown { get; set; }
        [DataMember]
        public bool BluetoothPopupShown { get; set; }
        [DataMember]
        public bool NotificationPopupShown { get; set; }
    }
}
