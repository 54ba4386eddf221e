/*
 * Wraps phone calibration entries in one list, which is null when the payload omits it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class GetPhoneCalibrationResponse
    {
        [DataMember]
        public List<PhoneCalibration> PhoneCalibration { get; set; }
    }
}
