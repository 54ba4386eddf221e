/*
 * Builds one tutorial page: it inflates the Fragment2 layout and looks up its views. It fills the
 * raise-alarm message and the launch label according to the current enterprise, and it applies the
 * enterprise background and header logo. It also shows or hides a header button through
 * TutorialActivity, based on the stored user type. The next and previous arrows call
 * TutorialActivity's static SetFragment to move the shared pager, so that activity must have set
 * up its pager first. Any exception during setup is logged to analytics, and the view is still
 * returned with only part of its wiring done.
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
    public class CoachMarksFragment2 : AndroidX.Fragment.App.Fragment
    {
        #region UI Defined
        ImageView _imgNext;
        ImageView _imgPrevious;
        /// <summary>
        /// Static, so each new instance of this fragment overwrites the reference, and other code
        /// can reach the home and glimpse buttons of the last-created page without holding the
        /// fragment.
        /// </summary>
        public static ImageButton _imgHome;
        public static ImageButton imgGlimpse;
        FrameLayout _flbackground;
        ImageView _imgIcon;
        TextView _txtActionBar;

        TextView txtRaiseAlarm;
        TextView txtNeedAlertPin;
        TextView txtEndTut;
        TextView txtAlrt;
        #endregion
        /// <summary>
        /// Every lookup, text and click assignment sits inside one try block: a failure at any step
        /// skips the remaining steps, but the inflated view is returned either way.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Fragment2, container, false);
            try
            {
                _imgNext = view.FindViewById<ImageView>(Resource.Id.imgNext);
                _imgPrevious = view.FindViewById<ImageView>(Resource.Id.imgPrevious);
                _imgHome = view.FindViewById<ImageButton>(Resource.Id.imgHomeBtn);
                txtRaiseAlarm = view.FindViewById<TextView>(Resource.Id.txtRaiseAlarm);
                txtNeedAlertPin = view.FindViewById<TextView>(Resource.Id.txtNeedAlertPin);
                txtEndTut = view.FindViewById<TextView>(Resource.Id.txtEndTut);
                txtAlrt = view.FindViewById<TextView>(Resource.Id.txtAlrt);
                imgGlimpse = view.FindViewById<ImageButton>(Resource.Id.imgGlimpseBtn);

                _imgHome.SetBackgroundResource(Resource.Drawable.home_background);
                imgGlimpse.SetBackgroundResource(Resource.Drawable.select_floor_background);

                // Obvemex gets the IA message and its own launch label; every other enterprise
                // falls back to the KMA text.
                if (EnterpriseHelper.GetCurrentEnterprise(Android.App.Application.Context) == Enterprises.Obvemex)
                {
                    EnterpriseHelper.Text(txtRaiseAlarm, Android.App.Application.Context, Resource.String.tutorial_raise_screen_message_IA);
                    txtAlrt.Text = "Launch ObvemexAlert";
                }
                else
                {
                    EnterpriseHelper.Text(txtRaiseAlarm, Android.App.Application.Context, Resource.String.tutorial_raise_screen_message_KMA);
                    txtAlrt.Text = "Launch GaldarixAlert";
                }

                if (EnterpriseHelper.GetCurrentEnterprise(Android.App.Application.Context) == Enterprises.Obvemex)
                {
                    EnterpriseHelper.Text(txtRaiseAlarm, Android.App.Application.Context, Resource.String.tutorial_raise_screen_message_IA);
                    txtAlrt.Text = "Launch ObvemexAlert";
                }
                else
                {
                    EnterpriseHelper.Text(txtRaiseAlarm, Android.App.Application.Context, Resource.String.tutorial_raise_screen_message_KMA);
                    txtAlrt.Text = "Launch GaldarixAlert";
                }

                _flbackground = view.FindViewById<FrameLayout>(Resource.Id.frameLayout1);
                EnterpriseHelper.SetBackgroundResource(_flbackground, Android.App.Application.Context, EnterpriseHelper.LightBGDict);
                _txtActionBar = view.FindViewById<TextView>(Resource.Id.txtActionBar);
                _imgIcon = view.FindViewById<ImageView>(Resource.Id.imgLogoHeader);
                EnterpriseHelper.Text(_txtActionBar, Android.App.Application.Context, Resource.String.msg_TutorialActionTitle);
                EnterpriseHelper.SetImageResource(_imgIcon, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                // Visibility depends on the UserType stored in MkMobileStorage: concierge valets
                // get the icon Invisible, public-parking valets get it Visible, and any other type
                // keeps the layout's default.
                TutorialActivity.HideMyGaldarixIcon(view.FindViewById<ImageButton>(Resource.Id.imgTutHomeGaldarix));

                // Both handlers go through TutorialActivity's static pager, so this fragment keeps
                // no reference to its host activity.
                _imgNext.Click += (s, e) =>
                        {
                            TutorialActivity.SetFragment(1);
                        };

                _imgPrevious.Click += (s, e) =>
                        {
                            TutorialActivity.SetFragment(4);
                        };

                SetFontTypeFace();

            }
            catch (Exception ex)
            {
                // Only the exception message is logged, under this method's tag; the exception is
                // swallowed so the tutorial page still appears.
                DroidUtilities.LogAnalytics("CoachMarksFragment2 :OncreateView", ex.Message, LogType.Exception);
            }

            return view;
        }


        /// <summary>
        /// Medium weight goes to the two body messages and Heavy to the end-tutorial text and the
        /// action-bar title; txtAlrt keeps the layout's font.
        /// </summary>
        void SetFontTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, txtRaiseAlarm);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, txtNeedAlertPin);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, txtEndTut);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, _txtActionBar);

        }
    }
}
