/*
 * Records one scheduled job: a position index, a job id and a job name as strings, and the
 * DateTime at which it is due.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Model
{
    [Serializable]
    [DataContract]
    public class ScheduledJob
    {
        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public string JObId { get; set; }

        [DataMember]
        public string JObName { get; set; }

        [DataMember]
        public DateTime ScheduledTime { get; set; }
    }
}
