/*
 * Pairs a building id with a DateTime; no logic is attached.
 */
using System;

namespace quabeRa.Model
{
    [Serializable]
    public class DefaultFloorNotifications
    {
        public int BuildingId { get; set; }
        public DateTime DateTime { get; set; }
    }
}
