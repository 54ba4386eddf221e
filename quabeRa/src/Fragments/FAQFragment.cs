/*
 * Fills the location-services FAQ screen. It inflates the layout and sets the shared toolbar title
 * and style through MainActivity's static helpers. It then writes fourteen TextViews from string
 * resources chosen by GetCurrentEnterprise: Rentlink gets the rentlink_ strings and every other
 * stored value gets the keyping_ strings. The seven Q and A views get the Heavy Avenir face and
 * the seven Ans views the Medium face. Text sizes are then scaled from the screen height in dp. An
 * exception in this setup is logged through LogAnalytics, and the view is still returned, possibly
 * only partly filled.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Fragment.App;
using alraVo.Common;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Faq Fragment.
    /// </summary>
    [Activity(Label = "TermsAndConditionsActivity", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, Exported = false)]
    public class FAQFragment : AndroidX.Fragment.App.Fragment
    {
        ScrollView scrollViewTermsConditions;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.faq_main, container, false);
            // These lookups and the scroll wiring sit outside the try, so a failure here leaves
            // OnCreateView instead of being logged.
            scrollViewTermsConditions = view.FindViewById<ScrollView>(Resource.Id.scrollViewTermsConditions);
            scrollViewTermsConditions.ScrollChange += ScrollView1_ScrollChange;
            try
            {
                ((Activities.MainActivity)Activity)._textview.Text = "Location Services FAQs";
                // Storage is bound to the application context here; GetCurrentEnterprise rebinds
                // it to the activity before it reads.
                SimpleStorage.SetContext(Android.App.Application.Context);

                Activities.MainActivity.SetIconToolbar(2);
                Activities.MainActivity.SetLightBg(true);
                Activities.MainActivity.Toolbarcolor(false);
                // IsShowPopUp is a static on ApplicationStartup, so the cleared value lasts beyond
                // this fragment.
                ApplicationStartup.IsShowPopUp = false;
                // This makes the host call this fragment's options-menu callbacks.
                HasOptionsMenu = true;

                TextView tvLS1Q = view.FindViewById<TextView>(Resource.Id.tvLS1Q);
                TextView tvLS1A = view.FindViewById<TextView>(Resource.Id.tvLS1A);
                TextView tvLS2Q = view.FindViewById<TextView>(Resource.Id.tvLS2Q);
                TextView tvLS2A = view.FindViewById<TextView>(Resource.Id.tvLS2A);
                TextView tvLS3Q = view.FindViewById<TextView>(Resource.Id.tvLS3Q);
                TextView tvLS3A = view.FindViewById<TextView>(Resource.Id.tvLS3A);
                TextView tvLS4Q = view.FindViewById<TextView>(Resource.Id.tvLS4Q);
                TextView tvLS1Ans1 = view.FindViewById<TextView>(Resource.Id.tvLS1Ans1);
                TextView tvLS1Ans2 = view.FindViewById<TextView>(Resource.Id.tvLS1Ans2);
                TextView tvLS2Ans1 = view.FindViewById<TextView>(Resource.Id.tvLS2Ans1);
                TextView tvLS2Ans2 = view.FindViewById<TextView>(Resource.Id.tvLS2Ans2);
                TextView tvLS3Ans1 = view.FindViewById<TextView>(Resource.Id.tvLS3Ans1);
                TextView tvLS3Ans2 = view.FindViewById<TextView>(Resource.Id.tvLS3Ans2);
                TextView tvLS3Ans3 = view.FindViewById<TextView>(Resource.Id.tvLS3Ans3);

                // Exactly one branch below runs, and each sets all fourteen views, so every view
                // gets a string for the current enterprise.
                Enterprises currentEnterprise = GetCurrentEnterprise(Activity);
                if (currentEnterprise == Enterprises.Rentlink)
                {
                    tvLS1Q.SetText(Resource.String.rentlink_tvLS1Q);
                    tvLS1A.SetText(Resource.String.rentlink_tvLS1A);
                    tvLS2Q.SetText(Resource.String.rentlink_tvLS2Q);
                    tvLS2A.SetText(Resource.String.rentlink_tvLS2A);
                    tvLS3Q.SetText(Resource.String.rentlink_tvLS3Q);
                    tvLS3A.SetText(Resource.String.rentlink_tvLS3A);
                    tvLS4Q.SetText(Resource.String.rentlink_tvLS4Q);
                    tvLS1Ans1.SetText(Resource.String.rentlink_tvLS1Ans1);
                    tvLS1Ans2.SetText(Resource.String.rentlink_tvLS1Ans2);
                    tvLS2Ans1.SetText(Resource.String.rentlink_tvLS2Ans1);
                    tvLS2Ans2.SetText(Resource.String.rentlink_tvLS2Ans2);
                    tvLS3Ans1.SetText(Resource.String.rentlink_tvLS3Ans1);
                    tvLS3Ans2.SetText(Resource.String.rentlink_tvLS3Ans2);
                    tvLS3Ans3.SetText(Resource.String.rentlink_tvLS3Ans3);
                }
                else
                {
                    tvLS1Q.SetText(Resource.String.keyping_tvLS1Q);
                    tvLS1A.SetText(Resource.String.keyping_tvLS1A);
                    tvLS2Q.SetText(Resource.String.keyping_tvLS2Q);
                    tvLS2A.SetText(Resource.String.keyping_tvLS2A);
                    tvLS3Q.SetText(Resource.String.keyping_tvLS3Q);
                    tvLS3A.SetText(Resource.String.keyping_tvLS3A);
                    tvLS4Q.SetText(Resource.String.keyping_tvLS4Q);
                    tvLS1Ans1.SetText(Resource.String.keyping_tvLS1Ans1);
                    tvLS1Ans2.SetText(Resource.String.keyping_tvLS1Ans2);
                    tvLS2Ans1.SetText(Resource.String.keyping_tvLS2Ans1);
                    tvLS2Ans2.SetText(Resource.String.keyping_tvLS2Ans2);
                    tvLS3Ans1.SetText(Resource.String.keyping_tvLS3Ans1);
                    tvLS3Ans2.SetText(Resource.String.keyping_tvLS3Ans2);
                    tvLS3Ans3.SetText(Resource.String.keyping_tvLS3Ans3);
                }



                // Fonts are applied through the application context rather than the activity, so
                // this does not depend on the activity's theme.
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, tvLS1Q);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, tvLS1A);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, tvLS2Q);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, tvLS2A);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, tvLS3Q);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, tvLS3A);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, tvLS4Q);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, tvLS1Ans1);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, tvLS1Ans2);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, tvLS2Ans1);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, tvLS2Ans2);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, tvLS3Ans1);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, tvLS3Ans2);
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, tvLS3Ans3);


                // Dividing pixels by Density gives the height in dp: a screen 1920 px high at
                // density 3.0 gives 640.
                int _displayHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
                int _displayWidth = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);


                // Headings use 0.0205 of the dp height, truncated to an int: 640 dp gives 13.12,
                // so 13. TextSize is taken in scaled pixels, so the size follows the screen height
                // instead of the layout's fixed size.
                tvLS1Q.TextSize = (int)(0.0205 * _displayHeight);
                tvLS1A.TextSize = (int)(0.0205 * _displayHeight);
                tvLS4Q.TextSize = (int)(0.0205 * _displayHeight);
                tvLS2Q.TextSize = (int)(0.0205 * _displayHeight);
                tvLS3Q.TextSize = (int)(0.0205 * _displayHeight);
                tvLS2A.TextSize = (int)(0.0205 * _displayHeight);
                tvLS3A.TextSize = (int)(0.0205 * _displayHeight);

                // Answer paragraphs use the smaller factor 0.0192: 640 dp gives 12.288, so 12, one
                // step below the headings on that screen.
                tvLS1Ans1.TextSize = (int)(0.0192 * _displayHeight);
                tvLS1Ans2.TextSize = (int)(0.0192 * _displayHeight);
                tvLS2Ans1.TextSize = (int)(0.0192 * _displayHeight);
                tvLS2Ans2.TextSize = (int)(0.0192 * _displayHeight);
                tvLS3Ans1.TextSize = (int)(0.0192 * _displayHeight);
                tvLS3Ans2.TextSize = (int)(0.0192 * _displayHeight);
                tvLS3Ans3.TextSize = (int)(0.0192 * _displayHeight);

            }
            catch (Exception ex)
            {
                // The try covers the enterprise lookup, font changes and sizing. A failure in any
                // of them leaves the later views with their layout defaults.
                DroidUtilities.LogAnalytics("FAQFargment", ex.Message, LogType.Exception);
            }

            // The view is returned whether or not the setup finished.
            return view;
        }

        private void ScrollView1_ScrollChange(object sender, EventArgs e)
        {
            var scrollView = sender as ScrollView;
            var content = scrollView.GetChildAt(0);
            var diff = content.Height - scrollView.Height;
            var scroll = scrollView.ScrollY;
        }

        /// <summary>
        /// This is static and public, so it can be called without a fragment instance, given any
        /// activity. It reads the int stored under "CurrentEnterprise" in the "MkMobileStorage"
        /// group. When nothing is stored, the default 0 is cast to Enterprises. FAQFragment
        /// compares the result only with Rentlink.
        /// </summary>
        public static Enterprises GetCurrentEnterprise(Activity context)
        {
            SimpleStorage.SetContext(context);
            return (Enterprises)SimpleStorage.EditGroup("MkMobileStorage").Get("CurrentEnterprise", 0);
        }

    }
}
