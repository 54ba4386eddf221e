/*
 * Builds the elevator tutorial page. OnCreateView inflates the Fragment3 layout, binds its
 * controls and gives the header the current enterprise's background, title and logo through
 * EnterpriseHelper. It then applies Avenir fonts and wires Next and Previous to the static
 * TutorialActivity.SetFragment, so navigation acts on whichever pager that activity last stored.
 * Any exception in these steps is logged to analytics, and the inflated view is still returned, so
 * a failure shows a partly set-up page rather than crashing.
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
    /// Elevator and floor-selection coach-mark page; it hides the select-floor button that the
    /// other pages show.
    /// </summary>
    public class CoachMarksFragment3 : AndroidX.Fragment.App.Fragment
    {
        #region UI Defined
        /// <summary>
        /// Bound in OnCreateView; their click handlers are the page's only navigation.
        /// </summary>
        ImageView _imgNext;
        ImageView _imgPrevious;
        /// <summary>
        /// Static, so each new instance of this page replaces the reference held for the previous
        /// one.
        /// </summary>
        public static ImageButton _imgHome;
        /// <summary>
        /// Also static and reassigned on each OnCreateView, so it holds the glimpse button of the
        /// most recently created instance of this page class.
        /// </summary>
        public static ImageButton imgGlimpse;
        /// <summary>
        /// Header views filled by EnterpriseHelper, so their look depends on the enterprise rather
        /// than on this page.
        /// </summary>
        FrameLayout _flbackground;
        ImageView _imgIcon;
        TextView _txtActionBar;

        /// <summary>
        /// This page sets no text on these views; it only binds them and gives them fonts in
        /// SetFontTypeFace.
        /// </summary>
        TextView txtIfYourElevators;
        TextView txtJustChoose;
        TextView txtIfThereAre;
        TextView textEnable;
        TextView textElevatorHelp;
        TextView select_dest;
        TextView SelectFloor;
        #endregion
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing false leaves attaching to the fragment host, which adds the returned view
            // itself.
            var view = inflater.Inflate(Resource.Layout.Fragment3, container, false);
            try
            {
                // FindViewById returns null for an id that is absent from Fragment3; the first
                // member call on such a null throws, and the catch skips every later step.
                _imgNext = view.FindViewById<ImageView>(Resource.Id.imgNext);
                _imgPrevious = view.FindViewById<ImageView>(Resource.Id.imgPrevious);
                _imgHome = view.FindViewById<ImageButton>(Resource.Id.imgHomeBtn);
                imgGlimpse = view.FindViewById<ImageButton>(Resource.Id.imgGlimpseBtn);

                // Same home background as the raise-alarm page, while the settings pages use
                // setting_background.
                _imgHome.SetBackgroundResource(Resource.Drawable.home_background);
                imgGlimpse.SetBackgroundResource(Resource.Drawable.select_floor_background);
                // The button keeps its background but takes no layout space on this page.
                imgGlimpse.Visibility = ViewStates.Gone;

                _flbackground = view.FindViewById<FrameLayout>(Resource.Id.frameLayout1);
                // Receives the light background dictionary, the same one the tutorial activity
                // reapplies on resume.
                EnterpriseHelper.SetBackgroundResource(_flbackground, Android.App.Application.Context, EnterpriseHelper.LightBGDict);
                _txtActionBar = view.FindViewById<TextView>(Resource.Id.txtActionBar);

                txtIfYourElevators = view.FindViewById<TextView>(Resource.Id.txtIfYourElevators);
                txtJustChoose = view.FindViewById<TextView>(Resource.Id.txtJustChoose);
                txtIfThereAre = view.FindViewById<TextView>(Resource.Id.txtIfThereAre);
                textEnable = view.FindViewById<TextView>(Resource.Id.textEnable);
                textElevatorHelp = view.FindViewById<TextView>(Resource.Id.textElevatorHelp);
                select_dest = view.FindViewById<TextView>(Resource.Id.select_dest);
                SelectFloor = view.FindViewById<TextView>(Resource.Id.SelectFloor);

                _imgIcon = view.FindViewById<ImageView>(Resource.Id.imgLogoHeader);
                EnterpriseHelper.Text(_txtActionBar, Android.App.Application.Context, Resource.String.msg_TutorialActionTitle);
                EnterpriseHelper.SetImageResource(_imgIcon, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                // The stored user type decides this: ValetConcierge hides the icon but keeps its
                // space, ValetPublicParking shows it, and any other type leaves the layout's own
                // visibility.
                TutorialActivity.HideMyGaldarixIcon(view.FindViewById<ImageButton>(Resource.Id.imgTutHomeGaldarix));

                // Fonts are set before the click handlers, so a font failure also leaves Next and
                // Previous unwired.
                SetFontTypeFace();

                _imgNext.Click += (s, e) =>
                        {
                            // Moves the pager to page 2, the last page SetFragment can select.
                            TutorialActivity.SetFragment(2);
                        };

                _imgPrevious.Click += (s, e) =>
                {
                    // Moves the pager back to page 0.
                    TutorialActivity.SetFragment(0);
                };

            }
            catch (Exception ex)
            {
                // Only the exception message is logged, under a tag naming this page.
                DroidUtilities.LogAnalytics("CoachMarksFragment3 :OncreateView", ex.Message, LogType.Exception);
            }


            // Returned even after a failure, so the pager always gets a view for this page.
            return view;
        }

        /// <summary>
        /// Uses Medium for the explanatory text and Heavy only for the enable label.
        /// </summary>
        void SetFontTypeFace()
        {
            // Seven views get fonts; the calls run in the order the views were bound.
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, txtIfYourElevators);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, txtJustChoose);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, txtIfThereAre);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, textEnable); ;
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, textElevatorHelp);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, select_dest);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, SelectFloor);

        }

    }
}
