/*
 * Holds two integer settings for the in-app rating prompt: a frequency and a flag.
 */
using System;

namespace quabeRa.Model
{
    [Serializable]
    public class AppReviewSettings
    {
        public int InAppRatingFrequency { get; set; }
        public int InAppRatingFlag { get; set; }
    }
}
