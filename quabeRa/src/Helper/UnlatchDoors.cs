/*
 * Serializable view record for one door tile in an unlatch list. It holds the cardholder's name,
 * reader id and designator, external number, card id, door name and floor, lock text and its
 * color, integer tile and image values, the door's mode of operation, a reader type, and flags for
 * favorite and recent.
 */
using System;
using alraVo.Common;

namespace quabeRa.Helper
{
    [Serializable]
    public class UnlatchDoors
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public int ReaderId { get; set; }

        public string ReaderDesignator { get; set; }

        public string ExternalNumber { get; set; }

        public int CardId { get; set; }

        public string DoorName { get; set; }

        public string LockText { get; set; }

        public string LockTextColor { get; set; }

        public int BGTile { get; set; }

        public int ImageName { get; set; }

        public DoorModeOfOperation ModeOfOperation { get; set; }

        public string FloorDescription { get; set; }

        public int ReaderType { get; set; }

        public bool IsFav { get; set; }

        public bool IsRecent { get; set; }

    }
}
