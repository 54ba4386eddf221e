// Stand-in for Mono.Android's Android.Content.PM: the package manager reads the app's package
// name, version and meta-data from quabeRa's Properties/AndroidManifest.xml when there is one (see
// Host/AppModel.cs); other packages are those the host declares installed. Permissions are granted.
using System;
using System.Collections.Generic;
using Android.StandIn;

namespace Android.Content.PM
{
    /// <summary>
    /// Whether a permission is held.
    /// </summary>
    public enum Permission
    {
        /// <summary>Denied.</summary>
        Denied = -1,
        /// <summary>Granted.</summary>
        Granted = 0,
    }

    /// <summary>
    /// What to fetch with a package query.
    /// </summary>
    [Flags]
    public enum PackageInfoFlags
    {
        /// <summary>The meta-data bundle.</summary>
        MetaData = 0x80,
        /// <summary>Only activities of the default category.</summary>
        MatchDefaultOnly = 0x10000,
    }

    /// <summary>
    /// Configuration changes an activity handles itself.
    /// </summary>
    [Flags]
    public enum ConfigChanges
    {
        /// <summary>The keyboard was hidden or shown.</summary>
        KeyboardHidden = 0x20,
        /// <summary>The orientation changed.</summary>
        Orientation = 0x80,
        /// <summary>The screen size changed.</summary>
        ScreenSize = 0x400,
    }

    /// <summary>
    /// The orientation an activity asks for.
    /// </summary>
    public enum ScreenOrientation
    {
        /// <summary>No preference.</summary>
        Unspecified = -1,
        /// <summary>Portrait.</summary>
        Portrait = 1,
        /// <summary>As the sensor says.</summary>
        Sensor = 4,
    }

    /// <summary>
    /// Types of foreground service.
    /// </summary>
    [Flags]
    public enum ForegroundService
    {
        /// <summary>None.</summary>
        TypeNone = 0,
        /// <summary>Uses location.</summary>
        TypeLocation = 8,
    }

    /// <summary>
    /// Common fields of package items.
    /// </summary>
    public partial class PackageItemInfo : Java.Lang.Object
    {
        /// <summary>The item's name.</summary>
        public string Name { get; set; }
        /// <summary>The package's name.</summary>
        public string PackageName { get; set; }
        /// <summary>The meta-data (asked for with PackageInfoFlags.MetaData).</summary>
        public Android.OS.Bundle MetaData { get; set; }
    }

    /// <summary>
    /// An application of a package.
    /// </summary>
    public partial class ApplicationInfo : PackageItemInfo
    {
    }

    /// <summary>
    /// A package.
    /// </summary>
    public partial class PackageInfo : Java.Lang.Object
    {
        /// <summary>The package's name.</summary>
        public string PackageName { get; set; }
        /// <summary>The version name.</summary>
        public string VersionName { get; set; }
        /// <summary>The version code.</summary>
        public long LongVersionCode { get; set; }
        /// <summary>When it was installed, in milliseconds since 1970.</summary>
        public long FirstInstallTime { get; set; }
        /// <summary>When it was last updated, in milliseconds since 1970.</summary>
        public long LastUpdateTime { get; set; }
        /// <summary>The application.</summary>
        public ApplicationInfo ApplicationInfo { get; set; }
    }

    /// <summary>
    /// An activity that handles an intent.
    /// </summary>
    public partial class ResolveInfo : Java.Lang.Object
    {
        /// <summary>The component.</summary>
        internal ComponentName Component { get; set; }
    }

    /// <summary>
    /// What is installed on the phone.
    /// </summary>
    public abstract partial class PackageManager : Java.Lang.Object
    {
        /// <summary>Feature: Bluetooth Low Energy.</summary>
        public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";
        /// <summary>Feature: a StrongBox key store.</summary>
        public const string FeatureStrongboxKeystore = "android.hardware.strongbox_keystore";

        internal PackageManager()
        {
        }

        /// <summary>
        /// A package by name; throws NameNotFoundException if it is not installed.
        /// </summary>
        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return HostState.GetPackageInfo(packageName) ?? throw new NameNotFoundException(packageName);
        }

        /// <summary>
        /// A package by name; throws NameNotFoundException if it is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (PackageInfoFlags)flags);

        /// <summary>
        /// The application of a package; throws NameNotFoundException if it is not installed.
        /// </summary>
        public virtual ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            return GetPackageInfo(packageName, flags).ApplicationInfo;
        }

        /// <summary>
        /// Whether the phone has a feature (set from the host; BLE is there).
        /// </summary>
        public virtual bool HasSystemFeature(string name) => HostState.SystemFeatures.Contains(name);

        /// <summary>
        /// The activities that would handle an intent.
        /// </summary>
        public virtual IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var list = new List<ResolveInfo>();
            var cn = intent.ResolveActivity(this);
            if (cn != null)
            {
                list.Add(new ResolveInfo { Component = cn });
            }
            return list;
        }

        /// <summary>
        /// Thrown when a package is not installed.
        /// </summary>
        public partial class NameNotFoundException : Android.Util.AndroidException
        {
            /// <summary>
            /// Creates the exception naming the package.
            /// </summary>
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    /// <summary>
    /// The stand-in's package manager.
    /// </summary>
    internal sealed class StandInPackageManager : PackageManager
    {
    }
}

namespace Android.Content
{
    /// <summary>
    /// Receives broadcasts.
    /// </summary>
    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        /// <summary>
        /// Creates a receiver.
        /// </summary>
        protected BroadcastReceiver()
        {
        }

        /// <summary>
        /// Called on the UI thread with each matching broadcast.
        /// </summary>
        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>
    /// Declares a broadcast receiver (the manifest entry); its [IntentFilter] says what it receives.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class BroadcastReceiverAttribute : Attribute
    {
        /// <summary>The Java class name.</summary>
        public string Name { get; set; }
        /// <summary>Whether other apps may send to it.</summary>
        public bool Exported { get; set; }
        /// <summary>Whether it can be created.</summary>
        public bool Enabled { get; set; } = true;
    }
}

namespace Android.Util
{
    /// <summary>
    /// Base of Android's checked exceptions (e.g. PackageManager.NameNotFoundException).
    /// </summary>
    public partial class AndroidException : Java.Lang.Exception
    {
        /// <summary>
        /// Creates the exception with a message.
        /// </summary>
        public AndroidException(string message) : base(message)
        {
        }
    }
}
