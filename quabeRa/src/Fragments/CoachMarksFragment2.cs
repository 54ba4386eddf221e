/*
 * Builds the second tutorial page. It inflates CoachMarksLayout_2 and applies the same background,
 * description, fonts, heading, logo and navbar icons as the first page. It then wires Back to
 * SetFragment(0) and Next to SetFragment(2) on TutorialActivity. Unlike the first page, nothing
 * here is inside a try/catch, so a missing view or helper failure propagates out of OnCreateView.
 * The heading also stays plain text, with no two-colour span.
 */
using System;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Content;
using quabeRa.Helper;
using Android.Widget;

namespace quabeRa.Fragments
{
    public class CoachMarksFragment2 : Fragment
    {
        private ImageView _imgNext;
        private ImageView _imgBack;
        /// <summary>
        /// These statics are overwritten each time this page's view is created.
        /// </summary>
        public static ImageButton _imgHome;
        public static ImageButton _imgGlimpse;
        private FrameLayout _flbackground;
        private ImageView _imgBackground;
        private TextView _txtDoorsDescription;
        private ImageView _imgIcon;
        private TextView _txtActionBar;
        private static Context _context;
        private TextView txtViewReaderName;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.CoachMarksLayout_2, container, false);

            // The arrow ids here are imgNext and imgBack; the first page uses imgNextColor.
            _imgNext = view.FindViewById<ImageView>(Resource.Id.imgNext);
            _imgBack = view.FindViewById<ImageView>(Resource.Id.imgBack);
            _imgHome = view.FindViewById<ImageButton>(Resource.Id.main_screen_1);
            _imgGlimpse = view.FindViewById<ImageButton>(Resource.Id.multi_screen_1);
            _imgHome.SetBackgroundResource(Resource.Drawable.HomeColorIcon);
            _imgGlimpse.SetBackgroundResource((Resource.Drawable.GlipseNavbarIcon));

            _flbackground = view.FindViewById<FrameLayout>(Resource.Id.main_Form);
            EnterpriseHelper.SetBackgroundResource(_flbackground, Android.App.Application.Context, EnterpriseHelper.LightBGDict);
            _txtDoorsDescription = view.FindViewById<TextView>(Resource.Id.txtDoorsDescription);
            EnterpriseHelper.Text(_txtDoorsDescription, Android.App.Application.Context, Resource.String.lblDoorsDescription);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _txtDoorsDescription);
            _txtActionBar = view.FindViewById<TextView>(Resource.Id.title);
            _imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
            txtViewReaderName = view.FindViewById<TextView>(Resource.Id.readerName);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Book, txtViewReaderName);
            var imgMyGaldarix = view.FindViewById<ImageButton>(Resource.Id.persoanl_screen_1);
            TutorialActivity.HideMyGaldarixIcon(imgMyGaldarix);

            // The heading is set as plain resolved text, with no "GaldarixPresence" styling as on
            // the first page.
            EnterpriseHelper.Text(_txtActionBar, Android.App.Application.Context, Resource.String.headingDoors);
            EnterpriseHelper.SetImageResource(_imgIcon, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
            // Handlers attach to freshly inflated views on each OnCreateView, so they do not stack
            // across recreations.
            _imgNext.Click += (sender, e) =>
            {
                // Index 2 is the page after this one; 0 goes back to the first page.
                TutorialActivity.SetFragment(2);
            };

            _imgBack.Click += (sender, e) =>
            {
                TutorialActivity.SetFragment(0);
            };
            return view;
        }
    }
}
