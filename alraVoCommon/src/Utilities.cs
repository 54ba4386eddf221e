using Galdarix.Ble.DataContracts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace alraVo.Common
{
    /// <summary>
    /// Helpers shared by the service client and the app: the HTTP client, feature flags, time
    /// display, reader advertisements and live-update permissions.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Returns the HTTP client for the service. With isSysdevLocal, every request is sent to
        /// the local service named in Constants.LocalServerVariable, keeping its path and query.
        /// </summary>
        public static HttpClient HttpClientValue(bool isSysdevLocal)
        {
            if (!isSysdevLocal)
            {
                return new HttpClient();
            }
            return new HttpClient(new LocalServerHandler(new Uri(Environment.GetEnvironmentVariable(Constants.LocalServerVariable))));
        }

        /// <summary>
        /// True when the flag is among the features and is on for the enterprise.
        /// </summary>
        public static bool EvaluateFeatureFlag(List<Feature> features, FeatureFlagName featureFlagName, int enterpriseId)
        {
            // Several names stand for one flag, so names are compared by the flag they name.
            var feature = features?.FirstOrDefault(x => Enum.TryParse(x.FeatureFlagName, true, out FeatureFlagName name) && name == featureFlagName);
            return feature != null && (feature.EnterpriseIds == null || feature.EnterpriseIds.Contains(enterpriseId.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Shows a UTC time from the service as local time; a value that is no time is returned
        /// as it is.
        /// </summary>
        public static string GetLocalTime(string utcTime)
        {
            if (!DateTime.TryParse(utcTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime time))
            {
                return utcTime;
            }
            return time.ToLocalTime().ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a reader's advertisement: its service UUID (a 128-bit UUID list) and, in its
        /// manufacturer data after the company id, the TLVs ReaderAttribute (reader id, 4 bytes
        /// little-endian), TxPower (signed byte) and ReaderFlag (bit 0 EPAck, bit 1 REX, bit 2
        /// DPS). Returns null for an advertisement that can't be read.
        /// </summary>
        public static ScanRecord ScanData(byte[] scanRecord)
        {
            if (scanRecord == null)
            {
                return null;
            }
            var result = new ScanRecord { ServiceUUID = string.Empty };
            try
            {
                int i = 0;
                while (i < scanRecord.Length && scanRecord[i] != 0)
                {
                    int length = scanRecord[i];
                    byte type = scanRecord[i + 1];
                    int start = i + 2, end = i + 1 + length;
                    if ((type == 0x06 || type == 0x07) && length >= 17)
                    {
                        result.ServiceUUID = new Guid(scanRecord.Skip(start).Take(16).Reverse().ToArray(), true).ToString();
                    }
                    else if (type == 0xFF)
                    {
                        for (int j = start + 2; j + 1 < end; j += 2 + scanRecord[j + 1])
                        {
                            byte[] value = scanRecord.Skip(j + 2).Take(scanRecord[j + 1]).ToArray();
                            switch ((MSTypes)scanRecord[j])
                            {
                                case MSTypes.ReaderAttribute:
                                    result.ReaderId = BitConverter.ToInt32(value, 0);
                                    break;
                                case MSTypes.TxPower:
                                    result.TxPower = (sbyte)value[0];
                                    break;
                                case MSTypes.ReaderFlag:
                                    result.EPAckFlag = (value[0] & 0x01) != 0;
                                    result.REXFlag = (value[0] & 0x02) != 0;
                                    result.DPSFlag = (value[0] & 0x04) != 0;
                                    break;
                            }
                        }
                    }
                    i = end;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// True when the live-update bits of an emergency grant the permission.
        /// </summary>
        public static bool EmergencyLiveUpdatesPermission(int enableLiveUpdates, EmergencyLiveUpdatePermission permission)
        {
            return (enableLiveUpdates & (int)permission) == (int)permission;
        }

        /// <summary>
        /// Sends each request to the local service instead of the host it names.
        /// </summary>
        private class LocalServerHandler : DelegatingHandler
        {
            private readonly Uri localServer;

            public LocalServerHandler(Uri localServer) : base(new HttpClientHandler())
            {
                this.localServer = localServer;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                request.RequestUri = new Uri(localServer, request.RequestUri.PathAndQuery);
                return base.SendAsync(request, cancellationToken);
            }
        }
    }
}
