/*
 * Declares an empty type whose only member is an explicit parameterless constructor.
 */
namespace Galdarix.Ble.DataContracts.Response
{
    public class PhoneCalibrationResponse
    {
        public PhoneCalibrationResponse() { }
    }
}
