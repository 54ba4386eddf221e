/*
 * Declares a memberless response type that carries no data when serialized.
 */
namespace Galdarix.Ble.DataContracts.Response
{
    public class EmergencyReportApprovalResponse
    {
    }
}
