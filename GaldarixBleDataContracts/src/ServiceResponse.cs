using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Wraps any payload type with the base outcome fields; the serialized contract name depends on
    /// T.
    /// </summary>
    [DataContract]
    public class ServiceResponse<T> : ResponseBase
    {
        /// <summary>
        /// Gets or sets data.
        /// </summary>
        [DataMember]
        public T Data { get; set; }
    }
}
