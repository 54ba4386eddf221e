/*
 * Shares discovered devices across threads in one static concurrent bag: scan results are added,
 * All hands over a snapshot and empties the bag, and Clear discards everything.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace quabeRa.Helper
{
    public static class DiscoverDeviceList
    {
        private static readonly ConcurrentBag<DeviceDiscoveredEventArgs> discoveredDevices = new ConcurrentBag<DeviceDiscoveredEventArgs>();

        private static List<DeviceDiscoveredEventArgs> tempList;
        public static void Add(DeviceDiscoveredEventArgs device)
        {            discoveredDevices.Add(device);
        }
        /// <summary>
        /// Copy and clear are separate steps, so a device added between them is dropped.
        /// </summary>
        public static List<DeviceDiscoveredEventArgs> All()
        {
            tempList = discoveredDevices?.ToList();
            discoveredDevices?.Clear();
            return tempList;
        }
        public static void Clear()
        {
            if (discoveredDevices != null)
            {
                discoveredDevices.Clear();
            }

        }
    }
}
