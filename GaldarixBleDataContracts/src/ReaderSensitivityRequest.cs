/*
 * Serializable request wrapping a list of ReaderSensitivity entries under the member name
 * ReaderSensitivity. The list is null until assigned.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class ReaderSensitivityRequest
    {
        private List<ReaderSensitivity> _ReaderSensitivityHTTP;
        [DataMember]
        public List<ReaderSensitivity> ReaderSensitivity
        {
            get { return this._ReaderSensitivityHTTP; }
            set { this._ReaderSensitivityHTTP = value; }
        }
    }
}
