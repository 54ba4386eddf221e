/*
 * Plain notification payload: cardholder ID as a string, title, message and integer content value.
 */
namespace Galdarix.Ble.DataContracts
{
    public class UserDetailsForNotifications
    {
        public string CardholderId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public int ContentValue { get; set; }
    }
}
