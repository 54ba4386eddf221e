using System;

namespace quabeRa.Helper
{
    /// <summary>
    /// One notice of the notification list, kept in storage as a list.
    /// </summary>
    [Serializable]
    public class NotificationData
    {
        /// <summary>
        /// The message id, or the incident id of a video notice; duplicates are not added.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The text.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The incident video, if any.
        /// </summary>
        public string VideoUrl { get; set; }

        /// <summary>
        /// When the notice arrived, in local time.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Whether the user has read it.
        /// </summary>
        public bool IsRead { get; set; }

        /// <summary>
        /// Whether it is an incident (video) notice.
        /// </summary>
        public bool IsIncidentNotification { get; set; }
    }
}
