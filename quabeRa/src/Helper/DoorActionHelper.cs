using System;
using System.Collections.Generic;
using System.Linq;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using quabeRa.Model;

namespace quabeRa.Helper
{
    /// <summary>
    /// Reads what a reader does when the app meets it, and which enterprise modules switch on
    /// door-related features, from the reader list the service returns.
    /// </summary>
    public static class DoorActionHelper
    {
        /// <summary>
        /// Bits 0 to 4 of the reader type carry the reader's mode of operation. Bits 5 to 8 hold
        /// the reader category (elevator, garage) and the bits above them LEQ and RRR.
        /// </summary>
        private const int ModeOfOperationMask = 0b000011111;

        /// <summary>
        /// Returns the mode of operation coded in the low bits of the reader type. A plain
        /// hands-free reader (type 0) gives None.
        /// </summary>
        public static DoorModeOfOperation ModeOfOperation(int readerType)
        {
            return (DoorModeOfOperation)(readerType & ModeOfOperationMask);
        }

        /// <summary>
        /// A KPK reader opens only when the user taps "Open Gate" on the notification the app
        /// shows near it, which is the AppTap mode of operation.
        /// </summary>
        public static bool IsKPKReader(int readerType)
        {
            return ModeOfOperation(readerType) == DoorModeOfOperation.AppTap;
        }

        /// <summary>
        /// Returns the enterprise's emergency (EMC) module subscription, found by its module name,
        /// or null when the enterprise has none.
        /// </summary>
        public static Galdarix.Ble.DataContracts.EnterpriseSubscription EmergencyFlag(List<Galdarix.Ble.DataContracts.EnterpriseSubscription> enterpriseSubscriptions)
        {
            try
            {
                return enterpriseSubscriptions?.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.ModuleName)
                    && (x.ModuleName.IndexOf("EMC", StringComparison.OrdinalIgnoreCase) >= 0
                    || x.ModuleName.IndexOf("Emergency", StringComparison.OrdinalIgnoreCase) >= 0));
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(EmergencyFlag), ex.Message, LogType.Exception);
            }
            return null;
        }

        /// <summary>
        /// Builds the Glimpse (occupancy) reader list from the authorized readers; null when the
        /// response has no data.
        /// </summary>
        public static List<GlimpseReader> FillGlimpseReaderList(ServiceResponse<AuthorizedReadersResponse> authorizedReadersResponse)
        {
            return DroidUtilities.FillGlimpseReaderList(authorizedReadersResponse);
        }
    }
}
