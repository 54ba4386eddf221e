/*
 * Builds the first tutorial page. It inflates CoachMarksLayout_1 and fills the background,
 * description, heading, logo and navbar icons through EnterpriseHelper and DroidUtilities, using
 * the application context throughout. It then wires the Next arrow to TutorialActivity. All of
 * this runs inside one try block, so any failure is sent to DroidUtilities.LogAnalytics and the
 * view is still returned, possibly only partly set up. A nested try wraps the title styling, so a
 * span failure is logged locally and the remaining setup continues.
 */
using System;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Content;
using quabeRa.Helper;
using Android.Widget;
using alraVo.Common;
using quabeRa.Model;
using Android.Graphics;
using Android.Graphics.Drawables;
using Square.Picasso;
using Android.Nfc;
using Android.Gms.Extensions;
using Android.Provider;
using Android.Graphics.Fonts;
using Android.Media;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Text.Method;
using Android.Net;
using Android.Telephony;
using Android.Telephony.Gsm;
using Android.Webkit;
using AndroidX.AppCompat.Widget;

namespace quabeRa.Fragments
{
    /// <summary>
    /// First tutorial page. Its Next arrow calls SetFragment(1).
    /// </summary>
    public class CoachMarksFragment1 : Fragment
    {
        private ImageView _imgNext;
        /// <summary>
        /// These buttons are static, so each new instance of this page overwrites them.
        /// CoachMarksFragment2 keeps its own static fields with the same names, and these are not
        /// shared with it.
        /// </summary>
        public static ImageButton _imgHome;
        public static ImageButton _imgGlimpse;
        private FrameLayout _flbackground;
        private TextView _txtDoorsDescription;
        private ImageView _imgIcon;
        private TextView _txtActionBar;
        private static Context _context;
        private TextView txtViewReaderName;



        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            var view = inflater.Inflate(Resource.Layout.CoachMarksLayout_1, container, false);

            try
            {
                _imgNext = view.FindViewById<ImageView>(Resource.Id.imgNextColor);
                _imgHome = view.FindViewById<ImageButton>(Resource.Id.main_screen_1);
                _imgGlimpse = view.FindViewById<ImageButton>(Resource.Id.multi_screen_1);
                // Both navbar buttons get their coloured backgrounds here, before any theme
                // helpers run.
                _imgHome.SetBackgroundResource(Resource.Drawable.HomeColorIcon);
                _imgGlimpse.SetBackgroundResource((Resource.Drawable.GlipseNavbarIcon));

                _flbackground = view.FindViewById<FrameLayout>(Resource.Id.main_Form);
                // The background comes from EnterpriseHelper.LightBGDict, the same dictionary the
                // second page uses.
                EnterpriseHelper.SetBackgroundResource(_flbackground, Android.App.Application.Context, EnterpriseHelper.LightBGDict);
                // This page looks up txtDoorsDescriptionColor, while the second page's layout uses
                // txtDoorsDescription.
                _txtDoorsDescription = view.FindViewById<TextView>(Resource.Id.txtDoorsDescriptionColor);
                EnterpriseHelper.Text(_txtDoorsDescription, Android.App.Application.Context, Resource.String.lblDoorsDescription);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _txtDoorsDescription);
                _txtActionBar = view.FindViewById<TextView>(Resource.Id.title);
                _imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
                txtViewReaderName = view.FindViewById<TextView>(Resource.Id.readerName);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Book, txtViewReaderName);
                var imgMyGaldarix = view.FindViewById<ImageButton>(Resource.Id.persoanl_screen_1);
                // TutorialActivity decides how the personal-screen button is hidden; this page
                // only passes the view in.
                TutorialActivity.HideMyGaldarixIcon(imgMyGaldarix);
                // The heading must be set before the span check below, because that check compares
                // against this resolved text.
                EnterpriseHelper.Text(_txtActionBar, Android.App.Application.Context, Resource.String.headingDoors);
                try
                {
                    // The two-colour title applies only when the resolved heading equals exactly
                    // "GaldarixPresence"; other headings keep their plain text.
                    if(_txtActionBar.Text == "GaldarixPresence")
                    {
                        // SetText replaces the heading with "Galdarix" in dark red, then Append
                        // adds "Presence" in black. The result is one title in two colours.
                        // ExclusiveExclusive spans do not grow over text appended at their end, so
                        // "Presence" keeps only its own black span.
                        SpannableString sppGaldarix = new SpannableString("Galdarix");
                        sppGaldarix.SetSpan(new ForegroundColorSpan(Color.DarkRed), 0, sppGaldarix.Length(), SpanTypes.ExclusiveExclusive);
                        _txtActionBar.SetText(sppGaldarix, TextView.BufferType.Normal);
                        SpannableString sppPresence = new SpannableString("Presence");
                        sppPresence.SetSpan(new ForegroundColorSpan(Color.Black), 0, sppPresence.Length(), SpanTypes.ExclusiveExclusive);
                        _txtActionBar.Append(sppPresence);
                    }
                }
                catch (Exception spanEx)
                {
                    // Only the exception message is logged, under the tag "Error". The outer setup
                    // then goes on to the logo and the Next handler.
                    Log.Debug("Error", spanEx.Message);
                }
                EnterpriseHelper.SetImageResource(_imgIcon, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                // Next calls SetFragment(1), the second page; the second page's Back uses 0.
                _imgNext.Click += (sender, e) =>
                {
                    TutorialActivity.SetFragment(1);
                };
            }
            catch (Exception ex)
            {
                // The analytics entry is tagged "CoachMarksFragment1 :OncreateView" with the
                // exception message. The stack trace is not passed on.
                DroidUtilities.LogAnalytics("CoachMarksFragment1 :OncreateView", ex.Message, Model.LogType.Exception);
            }

            // The view is returned even after a caught failure, so the tutorial still shows a
            // page.
            return view;
        }
    }
}
