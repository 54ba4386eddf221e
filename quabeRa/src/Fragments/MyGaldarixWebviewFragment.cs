/*
 * Shows a login web page inside a WebView, passing the token given to the constructor as the mkt
 * query parameter. OnCreateView inflates the layout and sets the title, toolbar icon and footer of
 * the host MainActivity. It then configures the WebView, attaches a private client, loads the URL
 * and registers the fragment as key listener so that Back walks the WebView history. The client
 * keeps every navigation inside the WebView, shows a loading overlay until the first page
 * finishes, and cancels loads that hit SSL errors.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Net.Http;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidHUD;
using AndroidX.Fragment.App;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Fragments
{
    public class MyGaldarixWebviewFragment : Fragment, View.IOnKeyListener
    {
        WebView _myGaldarixWebView;
        string _mKMobileToken;

        /// <summary>
        /// With this constructor _mKMobileToken stays null, and concatenating null adds nothing, so
        /// the loaded URL ends with "mkt=".
        /// </summary>
        public MyGaldarixWebviewFragment() { }
        public MyGaldarixWebviewFragment(string token)
        {
            _mKMobileToken = token;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.MyGaldarixWebviewFragment, container, false);
            // Any exception during setup is logged to analytics and the inflated view is still
            // returned, so the WebView may be left unconfigured.
            try
            {
                base.OnCreate(savedInstanceState);
                PerpetualEngine.Storage.SimpleStorage.SetContext(Android.App.Application.Context);
                var getToken = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("SecurityToken");
                ((MainActivity)Activity)._textview.Text = "myGaldarix";
                MainActivity.SetIconToolbar(1);
                MainActivity.Footervisibility(false);
                _myGaldarixWebView = view.FindViewById<WebView>(Resource.Id.myGaldarixWebView);
                _myGaldarixWebView.ClearSslPreferences();
                _myGaldarixWebView.Settings.JavaScriptEnabled = true;
                _myGaldarixWebView.Settings.LoadWithOverviewMode = true;    //with this zoom-to-fit option is enabled, so that the content will be scaled to fit snugly in your WebView
                _myGaldarixWebView.VerticalScrollBarEnabled = true;
                _myGaldarixWebView.Settings.UseWideViewPort = true;

                _myGaldarixWebView.SetWebChromeClient(new WebChromeClient());
                // The client is attached before LoadMyGaldarixWebView so that its callbacks, and
                // the loading overlay, already apply to the first load.
                _myGaldarixWebView.SetWebViewClient(new MyGaldarixWebViewClient(Activity));
                LoadMyGaldarixWebView();
                _myGaldarixWebView.SetOnKeyListener(this);

            }
            catch(Exception ex)
            {
                DroidUtilities.LogAnalytics("MyGaldarixWebviewFragment:OnCreateView", ex.Message, LogType.Exception);
            }
            return view;
        }

        public bool OnKey(View v, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Only a Back key-down with history available is consumed. A key-up, or a Back with no
            // history, returns false so that the host handles it as usual.
            if (e.Action == KeyEventActions.Down && keyCode == Keycode.Back)
            {
                if (_myGaldarixWebView.CanGoBack())
                {
                    _myGaldarixWebView.GoBack();
                    return true;
                }
            }
            return false;
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The Up/Home button starts MainActivity through DroidUtilities instead of popping the
            // fragment.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                DroidUtilities.StartActivity(Activity, typeof(MainActivity));
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        private void LoadMyGaldarixWebView()
        {
            try
            {
                string mGaldarixUrl = "https://m.portal.example/Account/Login?mkt=" + _mKMobileToken;
                _myGaldarixWebView.LoadUrl(mGaldarixUrl);
            }
            catch(Exception ex)
            {
                DroidUtilities.ShowAlertBox(Activity, "Error", ex.Message);
            }
        }

        private class MyGaldarixWebViewClient : WebViewClient
        {
            Android.App.Activity _act;
            /// <summary>
            /// This flag is true only until the first OnPageFinished, so later navigations start
            /// without the overlay.
            /// </summary>
            private bool isShowLoading;
            public MyGaldarixWebViewClient(Android.App.Activity act)
            {
                _act = act;
                isShowLoading = true;
            }

            public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest webResourceRequest)
            {
                // Every requested URL is loaded in this same WebView and true is returned, so
                // links never open in an external browser.
                view.LoadUrl(webResourceRequest.Url.ToString());
                return true;
            }

            public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
            {
                // On any certificate error the load is cancelled, so that page is not shown.
                handler.Cancel();
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                if (isShowLoading)
                {
                    AndHUD.Shared.Show(_act, "Please Wait...", -1, MaskType.Black);
                }                
            }
            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                isShowLoading = false;
                // The dialog is hidden after every finished page, even when no overlay was shown
                // for it.
                DroidUtilities.HideCurrentDialog(_act);
            }
        }
    }
}
