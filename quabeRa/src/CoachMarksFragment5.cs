/*
 * Builds the final tutorial page. OnCreateView inflates the Fragment5 layout, binds a seek bar and
 * the header views, and gives the home and glimpse buttons their backgrounds. It applies the
 * enterprise's title and logo, disables the seek bar and wires only Previous, which sends the
 * pager to position 2. No Next control is bound here. Failures are logged and the view is still
 * returned.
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
    /// This attribute declares a fragment as a non-exported activity.
    /// </summary>
    [Activity(Label = "CoachMarksFragment5", Exported = false)]
    public class CoachMarksFragment5 : AndroidX.Fragment.App.Fragment
    {
        #region UI Defined
        ImageView _imgPrevious;
        /// <summary>
        /// Static, so the latest instance of this page overwrites it; the glimpse field below works
        /// the same way.
        /// </summary>
        public static ImageButton _imgHome;
        public static ImageButton _imgGlimpse;
        /// <summary>
        /// The seek bar is only illustrative and is disabled so the user cannot drag it.
        /// </summary>
        SeekBar _seekBar;
        /// <summary>
        /// Frame that receives the dark enterprise background.
        /// </summary>
        FrameLayout _flbackground;
        ImageView _imgIcon;
        TextView _txtActionBar;
        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Fragment5, container, false);

            try
            {
                // Bound first, but first used only after all header setup, so a missing seek bar
                // throws late, after the header is styled.
                _seekBar = view.FindViewById<SeekBar>(Resource.Id.seek_bar);
                _imgPrevious = view.FindViewById<ImageView>(Resource.Id.imgPrevious);
                _imgHome = view.FindViewById<ImageButton>(Resource.Id.imgHomeBtn);
                _imgGlimpse = view.FindViewById<ImageButton>(Resource.Id.imgGlimpseBtn);
                // The same settings background as the Fragment4 home button.
                _imgHome.SetBackgroundResource(Resource.Drawable.setting_background);
                _imgGlimpse.SetBackgroundResource(Resource.Drawable.select_floor_background);
                _flbackground = view.FindViewById<FrameLayout>(Resource.Id.frameLayout1);
                // Uses the dark background, while the other tutorial pages use the light one.
                EnterpriseHelper.SetBackgroundResource(_flbackground, Android.App.Application.Context, EnterpriseHelper.DarkBGDict);
                _txtActionBar = view.FindViewById<TextView>(Resource.Id.txtActionBar);
                _imgIcon = view.FindViewById<ImageView>(Resource.Id.imgLogoHeader);
                EnterpriseHelper.Text(_txtActionBar, Android.App.Application.Context, Resource.String.msg_TutorialActionTitle);
                // The logo comes from the same header dictionary as on the other pages; only the
                // page background differs.
                EnterpriseHelper.SetImageResource(_imgIcon, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                TutorialActivity.HideMyGaldarixIcon(view.FindViewById<ImageButton>(Resource.Id.imgTutHomeGaldarix));

                // Set after the header steps, so an earlier throw leaves the seek bar draggable.
                _seekBar.Enabled = false;

                // The only handler on this page; nothing here leads forward.
                _imgPrevious.Click += (s, e) =>
                    {
                        // Moves the pager to page 2.
                        TutorialActivity.SetFragment(2);
                    };

            }
            catch (Exception ex)
            {
                // Only the message is logged, under this page's tag.
                DroidUtilities.LogAnalytics("CoachMarksFragment5 :OncreateView", ex.Message, LogType.Exception);
            }
            // Returned even when setup stopped early.
            return view;
        }



    }
}
