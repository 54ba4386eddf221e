using Galdarix.Ble.DataContracts;
using System;
using System.Collections.Generic;

namespace alraVo.Common
{
    /// <summary>
    /// Values shared by the service client and the app: where the client sends its requests,
    /// common formats and timings, and the cardholder list handed between directory screens.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Environment variable that holds the address of a local service (for example
        /// http://127.0.0.1:5080). When it is set, requests go there instead of the app's own
        /// address.
        /// </summary>
        public const string LocalServerVariable = "SYSDEV_LOCAL_URL";

        /// <summary>
        /// True when a local service address is given in <see cref="LocalServerVariable"/>.
        /// </summary>
        public static bool isSysdevLocal
        {
            get { return !string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable(LocalServerVariable)); }
        }

        /// <summary>
        /// Date and time format used for stored and logged times.
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Milliseconds an emergency popup stays before it closes itself.
        /// </summary>
        public const int EmergencyPopupTime = 10000;

        /// <summary>
        /// Milliseconds before the demo approves an emergency on its own.
        /// </summary>
        public const int DemoEmergencyAutoApprovePopup = 5000;

        /// <summary>
        /// Milliseconds before the demo resolves an emergency on its own.
        /// </summary>
        public const int DemoEmergencyAutoResolvePopup = 10000;

        /// <summary>
        /// Milliseconds between scans and door checks while scanning fast.
        /// </summary>
        public const int FastScanInterval = 100;

        /// <summary>
        /// The cardholders of the building chosen on the status screen, handed to the directory.
        /// </summary>
        public static List<GetAllCardHolder> getAllCardHolderList { get; set; }

        /// <summary>
        /// Which cardholder list the directory shows (the tab chosen on the status screen).
        /// </summary>
        public static int BNameFlag { get; set; }

        /// <summary>
        /// Name of the building chosen on the status screen.
        /// </summary>
        public static string bName { get; set; }
    }
}
