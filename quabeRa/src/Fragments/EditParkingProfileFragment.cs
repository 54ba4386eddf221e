/*
 * Shows a web page inside the host activity, taking its URL from the constructor or from the "URL"
 * fragment argument. The page loads in a WebView with JavaScript and wide-viewport settings. A
 * nested client keeps every link inside the WebView, cancels loads that hit SSL errors and shows a
 * blocking progress HUD only until the first page finishes. OnCreateView sets the host header and
 * toolbar, checks the network and then loads the page. The fragment listens for keys on the
 * WebView so the back key walks the page history first, while the Home menu item starts
 * MainActivity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using static Android.Views.View;

namespace quabeRa.Fragments
{
    public class EditParkingProfileFragment : AndroidX.Fragment.App.Fragment, IOnKeyListener
    {
        private class MyGaldarixWebViewClient : Android.Webkit.WebViewClient 
        {
            private Activity _act;
            /// <summary>
            /// It starts true and is cleared by the first OnPageFinished, so only redirects before
            /// that first finish bring up the HUD.
            /// </summary>
            private bool isShowLoading;

            public MyGaldarixWebViewClient(Activity act) 
            {
                 _act = act;
                 isShowLoading = true;
            }

            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView? view, Android.Webkit.IWebResourceRequest? webResourceRequest)
            {
                view.LoadUrl(webResourceRequest.Url.ToString());
                // Returning true after loading the URL manually keeps navigation in this WebView
                // instead of passing the link to another app.
                return true;
            }

            public override void OnReceivedSslError(Android.Webkit.WebView view, Android.Webkit.SslErrorHandler handler, Android.Net.Http.SslError error)
            {
                    base.OnReceivedSslError(view, handler, error);
                    // Cancel stops the page from loading instead of continuing past the
                    // certificate error.
                    handler.Cancel();
            }

            public override void OnPageStarted(Android.Webkit.WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                base.OnPageStarted(view, url,favicon);
                if (isShowLoading)
                {
                    // A progress of -1 shows a spinner without a percentage, and MaskType.Black
                    // blocks touches on the screen behind it.
                    AndHUD.Shared.Show(_act, "Please Wait...", -1, MaskType.Black, null, null, true, null, null, null);
                }
            }

            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                isShowLoading = false;
                // The HUD is hidden on every finished page, including pages that did not show one.
                quabeRa.Helper.DroidUtilities.HideCurrentDialog(_act);
            }
        }


        private Android.Webkit.WebView _myGaldarixWebView;
        string URL;

        /// <summary>
        /// The URL is kept in a field and in the fragment arguments, so a fragment recreated with
        /// the default constructor reads it back from the arguments.
        /// </summary>
        public EditParkingProfileFragment(string URL)
        {
            this.URL=URL;
            Arguments = new Bundle();
            Arguments.PutString("URL", URL);
        }

        /// <summary>
        /// The system uses this constructor when it recreates the fragment; URL then stays null and
        /// LoadMyGaldarixWebView reads it back from Arguments.
        /// </summary>
        public EditParkingProfileFragment()
        {
        }

       

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_my_galdarix, container, false);
            string popUpMsg;
            try {
                SimpleStorage.SetContext(Android.App.Application.Context);

                //set Header text.
                MainActivity main = (MainActivity)this.Activity;
                // The cast assumes the host is MainActivity, and the header text is written into
                // that activity's toolbar label.
                main._textview.Text = "Galdarix Park";

                MainActivity.SetIconToolbar(2);
                MainActivity.SetLightBg(false);
                MainActivity.Footervisibility(false);
                // true means light colore=true, false means dark
                MainActivity.Toolbarcolor(true);
            
                _myGaldarixWebView = view.FindViewById<Android.Webkit.WebView>(Resource.Id.myGaldarixWebView);
                _myGaldarixWebView.Settings.JavaScriptEnabled = true;
                _myGaldarixWebView.Settings.LoadWithOverviewMode = true;
                _myGaldarixWebView.Settings.UseWideViewPort = true;
                _myGaldarixWebView.SetWebChromeClient(new Android.Webkit.WebChromeClient());
                _myGaldarixWebView.SetWebViewClient(new MyGaldarixWebViewClient(Activity));
                // With no network an error alert is shown and the view is returned early, so no
                // page loads and the key listener is never attached.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    popUpMsg = GetString(Resource.String.msginternetempty);

                    Activity.RunOnUiThread(() => {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.title_error), popUpMsg);
                    });
                        return view;
                }
                LoadMyGaldarixWebView();
                _myGaldarixWebView.SetOnKeyListener(this);
            }
            catch (Exception ex)
            {
                // Setup errors are logged and the partly set up view is still returned.
                DroidUtilities.LogAnalytics("EditParkingProfileFragment:OnCreateView", ex.Message, quabeRa.Model.LogType.Exception);
            }
            return view;
        }

        private bool StartMainActivity()
        {
            DroidUtilities.StartActivity(Application.Context, typeof(MainActivity));
            return true;
        }

        /// <summary>
        /// Only the key-down event of Back is handled. If the WebView has history, it goes back one
        /// page and the event is consumed. Otherwise false lets the activity handle back as usual.
        /// </summary>
        public bool OnKey(View? v, [Android.Runtime.GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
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
            
            // Android.Resource.Id.Home is the toolbar's up button.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Helper.DroidUtilities.StartActivity(Activity, typeof(MainActivity));
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

       
        private void LoadMyGaldarixWebView()
        {
            try
            {
               
                // Example: after recreation URL is null, so the value stored under "URL" in the
                // arguments is used instead.
                var url = URL ?? Arguments?.GetString("URL");
                
                
                _myGaldarixWebView.LoadUrl(url);
            }
            catch (Exception ex)
            {
                // Load errors are shown to the user in an alert instead of being logged.
                DroidUtilities.ShowAlertBox(Activity, "Error", ex.Message);
            }
        }
    }
}
