/*
 * Serializable records of user counts over time windows. GlimpseInfo gives a count between a start
 * and an end time, and GlimpseData groups a list of such windows under one object id.
 */
using System;
using System.Collections.Generic;

namespace quabeRa.Helper
{
    [Serializable]
    public class GlimpseInfo
    {
        public DateTime EndTime { get; set; }
        public DateTime StartTime { get; set; }
        public int UserCount { get; set; }
    }

    [Serializable]
    public class GlimpseData
    {
        public List<GlimpseInfo> GlimpseInfoList { get; set; }
        public int vObjectId { get; set; }
    }
}
