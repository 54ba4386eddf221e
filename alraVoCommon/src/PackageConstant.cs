/*
 * Holds the Android names, qualified by package, for the BLE service start and stop jobs and the
 * file provider, plus the widget's display name.
 */
namespace alraVo.Common
{
    public static class PackageConstant
    {
        public const string StartBleServiceJobPkg = "com.galdarix.galdarixPresence.StartBleServiceJob";
        public const string StopBleServiceJobPkg = "com.galdarix.galdarixPresence.StopBleServiceJob";
        public const string GaldarixFileProviderPkg = "com.galdarix.galdarixPresence.fileprovider";
        public const string WidgetName = "Galdarix Presence Widget";
    }
}
