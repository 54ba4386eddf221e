/*
 * Serializable data holder with an integer ReaderId, an optional vObjectID, a description, a
 * location and a flag marking a fitness center.
 */
using System;
using System.Runtime.Serialization;

namespace alraVo.Common
{
     [Serializable]
    public class GlimpseReader
    {
         [DataMember]
         public int  ReaderId { get; set; }
         [DataMember]
         public int?  vObjectID { get; set; }
         [DataMember]
         public string  Description { get; set; }
         [DataMember]
         public bool FitnessCenter { get; set; }
         [DataMember]
         public string Location { get; set; }
    }
}
