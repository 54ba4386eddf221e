/*
 * Declares a memberless response type that carries no data when serialized.
 */
namespace Galdarix.Ble.DataContracts
{
	public class AutoApprovedEmergencyReportsResponse
	{
	}
}
