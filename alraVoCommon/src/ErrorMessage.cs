using System.Runtime.Serialization;
namespace alraVo.Common
{
    /// <summary>
    /// Serialized through DataContract, so only Message, marked DataMember, goes over the wire.
    /// </summary>
    [DataContract]
    public class ErrorMessage
    {
        /// <summary>
        /// Response Status Message (could be SUCCESS or Error Messsage)
        /// </summary>
      [DataMember]
        public string Message { get; set; }
    }
}
