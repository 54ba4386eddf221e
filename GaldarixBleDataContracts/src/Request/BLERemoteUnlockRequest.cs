/*
 * Remote unlock request naming the user, reader and card; it is a plain class with no
 * data-contract attributes.
 */
namespace Galdarix.Ble.DataContracts.Request
{
    public class BLERemoteUnlockRequest
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ReaderDesignator { get; set; }
        public string ExternalNumber { get; set; }
        public int CardId { get; set; }
    }
}
