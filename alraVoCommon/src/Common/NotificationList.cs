/*
 * Holds one notification: its id, message text and time received.
 */
using System;

namespace alraVo.Common.Common
{
    public class NotificationList
    {
        public int Id { get; set; }
        public string Message { get; set; }
        public DateTime Receivetime { get; set; }
    }
}
