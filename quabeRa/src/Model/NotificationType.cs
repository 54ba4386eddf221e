/*
 * Integer codes for notification kinds, kept as const so they can be used as switch case labels.
 * Const values are copied into the code that uses them, so changing one needs that code rebuilt.
 * The first two constants share the value 0, and the numbers are not contiguous.
 */
namespace quabeRa.Model
{
    public class NotificationType
    {
        public const int PRESENCE = 0;
        public const int MYKASTLEPUSH = 0;
        public const int SILENTAPPAWAKE = 1;
        public const int NONSILENTAPPAWAKE = 2;
        public const int EMERGENCY = 7;
        public const int EMERGENCYRESTORE = 8;
        public const int READERREFRESH = 9;
        public const int NOTIFYUSERSSILENT = 10;
        public const int EMERGENCYINITIATED = 13;
        public const int EMERGENCYREJECTED = 14;
        public const int VIDEOINCIDENT = 15;
        public const int REQUESTSAFETYSTATUS = 16;
        public const int VISITOR = 17;
        public const int SENDMESSAGE = 18;
        public const int PERMISSIONCHANGEDREFRESHREADERLIST = 22;
        public const int REGISTEREDONKASTLEALERT = 40;
    }
}
