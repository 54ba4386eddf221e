/*
 * PassState is a plain string here, not the PassStateEnum type.
 */
namespace Galdarix.Ble.DataContracts.Request
{
    public class UpdatePassRequest
    {
        public int CardHolderId { get; set; }
        public string PassState { get; set; }
        public int CardId { get; set; }
    }
}
