/*
 * A serializable data contract for one log entry: method name, message, log type as text, and the
 * time as both a string and a DateTime.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Model
{
	[Serializable]
	[DataContract]
	public class LogInfo
	{
		[DataMember]
		public string LogTime { get; set; }

        [DataMember]
        public DateTime LogDateTime { get; set; }

        [DataMember]
        public string MethodName { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string LogType { get; set; }
    }
}
