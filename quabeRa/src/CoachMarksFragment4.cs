/*
 * Builds the settings tutorial page. OnCreateView inflates the Fragment4 layout and binds its
 * controls. It gives the home button the settings background and the header the enterprise's
 * background, title and logo, and applies the regular font to the settings caption. It then wires
 * Previous to pager position 1 and Next to position 3. Failures are logged and the inflated view
 * is still returned.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;

using Galdarix.Ble.DataContracts;

using Microsoft.AppCenter.Analytics;
using alraVo.Common;

using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;

using PerpetualEngine.Storage;

using System;
using Unity;
using quabeRa.Base;
using AndroidX.AppCompat.App;
using Android.Content;
using Android.Speech.Tts;
using static Android.Speech.Tts.TextToSpeech;
using Square.Picasso;

namespace quabeRa
{
    /// <summary>
    /// Settings coach-mark page; the home button uses the settings background.
    /// </summary>
    public class CoachMarksFragment4 : AndroidX.Fragment.App.Fragment
    {
        #region UI Defined
        /// <summary>
        /// Caption view; it gets the regular font only, with no text set here.
        /// </summary>
        ImageView _imgPrevious;
        TextView _txtSettingCoach;
        /// <summary>
        /// Static, so each new instance of this page replaces the reference held for the previous
        /// one.
        /// </summary>
        public static ImageButton _imgHome;
        /// <summary>
        /// A static separate from the like-named fields in the other page classes; each new
        /// instance of this page replaces it.
        /// </summary>
        public static ImageButton _imgGlimpse;
        ImageView _imgNext;
        FrameLayout _flbackground;
        ImageView _imgIcon;
        TextView _txtActionBar;
        #endregion
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Fragment4, container, false);
            try
            {
                _imgPrevious = view.FindViewById<ImageView>(Resource.Id.imgPrevious);
                _txtSettingCoach = view.FindViewById<TextView>(Resource.Id.txtSettingCoach);
                _imgHome = view.FindViewById<ImageButton>(Resource.Id.imgHomeBtn);
                _imgGlimpse = view.FindViewById<ImageButton>(Resource.Id.imgGlimpseBtn);
                // setting_background instead of the home_background that Fragments 2 and 3 use,
                // which marks the button as the settings entry on this page.
                _imgHome.SetBackgroundResource(Resource.Drawable.setting_background);
                _imgGlimpse.SetBackgroundResource(Resource.Drawable.select_floor_background);
                // Bound only after the button backgrounds are set, so a missing home or glimpse
                // button throws first and leaves Next and Previous unwired.
                _imgNext = view.FindViewById<ImageView>(Resource.Id.imgNext);
                _flbackground = view.FindViewById<FrameLayout>(Resource.Id.frameLayout1);
                EnterpriseHelper.SetBackgroundResource(_flbackground, Android.App.Application.Context, EnterpriseHelper.LightBGDict);
                _txtActionBar = view.FindViewById<TextView>(Resource.Id.txtActionBar);
                _imgIcon = view.FindViewById<ImageView>(Resource.Id.imgLogoHeader);
                EnterpriseHelper.Text(_txtActionBar, Android.App.Application.Context, Resource.String.msg_TutorialActionTitle);
                EnterpriseHelper.SetImageResource(_imgIcon, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                TutorialActivity.HideMyGaldarixIcon(view.FindViewById<ImageButton>(Resource.Id.imgTutHomeGaldarix));
                // Uses the regular font through the Activity context, unlike the Avenir overrides
                // on the other pages.
                DroidUtilities.OverrideFonts(Activity, FontNameEnum.Regular, _txtSettingCoach);

                // Previous goes to position 1, not 0, so it skips the first page.
                _imgPrevious.Click += (s, e) =>
                        {
                            // Moves the pager to page 1.
                            TutorialActivity.SetFragment(1);
                        };
                _imgNext.Click += (s, e) =>
                        {
                            // SetFragment ignores 3, so tapping Next here does nothing.
                            TutorialActivity.SetFragment(3);
                        };
            }
            catch (Exception ex)
            {
                // Only the message is logged; the page keeps whatever was set before the throw.
                DroidUtilities.LogAnalytics("CoachMarksFragment4 :OncreateView", ex.Message, LogType.Exception);
            }
            // Returned whether or not setup finished.
            return view;
        }
    }
}
