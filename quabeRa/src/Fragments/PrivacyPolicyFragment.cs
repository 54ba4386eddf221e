/*
 * Displays a privacy policy HTML file bundled with the app in a WebView, after setting the host
 * MainActivity's title, light background, toolbar colour, icon and hidden footer. On each scroll
 * change a handler reads the rendered content height and the view height, and it swallows any
 * exception.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Fragment.App;
using quabeRa.Activities;

namespace quabeRa.Fragments
{
    public class PrivacyPolicyFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.privacy_policy_fragment, container, false);
            ((MainActivity)Activity)._textview.Text = "Privacy Policy";
            MainActivity.SetLightBg(true);
            MainActivity.Toolbarcolor(false);
            MainActivity.Footervisibility(false);
            MainActivity.SetIconToolbar(2);
            var webview = view.FindViewById<WebView>(Resource.Id.pp_webview);
            webview.LoadUrl("file:///android_asset/privacy-policy.html");
            webview.ScrollChange += Control_ScrollChange;
            return view;
        }
        private void Control_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            try
            {
                // If sender is not a WebView, the as cast gives null and the following exception
                // is caught silently.
                WebView senderWebview = sender as WebView;
                // ContentHeight is multiplied by Scale to get on-screen pixels, then floored. For
                // example, 1000 × 2.5 gives 2500.
                int webViewContentHeight = (int)Math.Floor(senderWebview.ContentHeight * senderWebview.Scale);
                int webViewHeight = senderWebview.Height;
            }
            catch (Exception)
            {

            }

        }
    }
}
