/*
 * Serializable record of one stored preference, made of a numeric Id, a Name and an integer Value.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Helper
{
    [Serializable]
    public class AppPreferences
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Value { get; set; }
    }
}
