/*
 * Declares fixed scan cycle time constants for several scan modes, and a static App class whose
 * file, directory and bitmap fields are process-wide shared state with no logic.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using quabeRa.Base;
using quabeRa.BleHelper;
using quabeRa.Fragments;
using quabeRa.Helper;
using Xamarin.Essentials;

public static class ScanCycleTime
{
    public const int MarshmallowAndBelow = 1000;

    public const int NougatNormalScan = 8000;

    /// <summary>
    /// Same value as NougatNormalScan, so choosing between the two Nougat modes does not change the
    /// cycle time.
    /// </summary>
    public const int NougatBigScan = 8000;

    public const int LowPowerShortScan = 2000;
}

namespace quabeRa.Activities
{
     public static class App
    {

		public static Java.IO.File _file;
		public static Java.IO.File _dir;
		public static Android.Graphics.Bitmap bitmap;

    }
}
