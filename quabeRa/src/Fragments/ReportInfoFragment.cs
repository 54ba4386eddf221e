/*
 * Shows a static report information screen. OnCreateView inflates its layout and sets the
 * ActiveShooterActivity toolbar icon to index 1. No controls are bound and no events are wired.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using quabeRa.Activities;

namespace quabeRa.Fragments
{
	public class ReportInfoFragment : AndroidX.Fragment.App.Fragment
	{
		public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			View v = inflater.Inflate(Resource.Layout.ActiveShooter_ReportInfoFragment, container, false);
            ActiveShooterActivity.SetToolbarIcon(1);
			return v;
		}
    }
}
