// Stand-in for the phone itself (area "misc"): what the balloon tooltips, the progress overlay,
// media playback and text-to-speech have shown or played, for the host console to print.
using System.Collections.Generic;

namespace Android.StandIn
{
    public static partial class HostState
    {
        /// <summary>
        /// The balloon tooltips being shown, the last on top (each has its ContentView and Anchor).
        /// </summary>
        public static List<Balloon.JavaBalloon> Balloons { get; } = new List<Balloon.JavaBalloon>();

        /// <summary>
        /// The message of the progress overlay (AndHUD) being shown, or null when none is.
        /// </summary>
        public static string Progress { get; set; }

        /// <summary>
        /// What the media players played, oldest first ("raw:ID" for a raw resource, else the
        /// file path or URL).
        /// </summary>
        public static List<string> Played { get; } = new List<string>();

        /// <summary>
        /// The phone's ringer setting, as AudioManager reports it.
        /// </summary>
        public static Android.Media.RingerMode RingerMode { get; set; } = Android.Media.RingerMode.Normal;
    }
}
