/*
 * Displays a document URL taken from the fragment's arguments in an embedded WebView, under the
 * ImpDocument toolbar and footer of ActiveShooterActivity. OnCreateView configures the WebView,
 * attaches ImpDocumentViewClient and loads the "pdfUrl" argument through LoadImpDocumentWebView.
 * The client keeps every followed link inside the same WebView and covers each page load with a
 * progress overlay that it hides when the page finishes.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using AndroidHUD;
using AndroidX.Fragment.App;
using quabeRa.Activities;
using quabeRa.Helper;
using System;

namespace quabeRa.Fragments
{
    public class ImpDocumentWebViewFragment : AndroidX.Fragment.App.Fragment
    {
        #region Variables
        private WebView _impDocumentWebView;
        #endregion


        #region Public Methods
        /// <summary>
        /// Called when [create view].
        /// </summary>
        /// <param name="inflater">The inflater.</param>
        /// <param name="container">The container.</param>
        /// <param name="savedInstanceState">State of the saved instance.</param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.webViewPdf, container, false);
            ActiveShooterActivity.SetToolbarIcon((int)eToolbarImg.ImpDocument);
            ActiveShooterActivity.SetFooter((int)eToolbarImg.ImpDocument);
            _impDocumentWebView = view.FindViewById<WebView>(Resource.Id.webView_pdf_viewer);
            _impDocumentWebView.Settings.JavaScriptEnabled = true;
            // Together with UseWideViewPort, pages are zoomed out to fit the WebView's width on
            // first load.
            _impDocumentWebView.Settings.LoadWithOverviewMode = true;
            _impDocumentWebView.Settings.UseWideViewPort = true;
            _impDocumentWebView.Settings.SetPluginState(WebSettings.PluginState.On);
            _impDocumentWebView.VerticalScrollBarEnabled = true;
            _impDocumentWebView.HorizontalScrollBarEnabled = true;

            // get the PDF url
            savedInstanceState = Arguments; 
            string pdfUrl = null;

            if (savedInstanceState != null)
            {
                pdfUrl = savedInstanceState.GetString("pdfUrl", null);
            }
            _impDocumentWebView.SetWebViewClient(new ImpDocumentViewClient(Activity));
            LoadImpDocumentWebView(pdfUrl);
            return view;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Loads the imp document web view.
        /// </summary>
        /// <param name="pdfUrl">The PDF URL.</param>
        private void LoadImpDocumentWebView(string pdfUrl)
        {
            try
            {
                // A missing or empty pdfUrl leaves the WebView blank, and no overlay appears
                // because no page starts loading.
                if (!string.IsNullOrEmpty(pdfUrl))
                {
                    _impDocumentWebView.LoadUrl(pdfUrl);                    
                }
            }
            catch (Exception ex)
            {
                // Load errors are shown to the user in an alert carrying the exception message.
                DroidUtilities.ShowAlertBox(Activity, "Error", ex.Message);
            }
        }

        #endregion


        public class ImpDocumentViewClient : WebViewClient
        {
            private Activity _act;

            #region super
            public ImpDocumentViewClient(Activity act)
            {
                _act = act;
            }
            #endregion

            #region public Methods

            public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest webResourceRequest)
            {
                // Loading the request URL here and returning true keeps navigation in this WebView
                // instead of handing it to another app.
                view.LoadUrl(webResourceRequest.Url.ToString());
                return true;
            }

            public override void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
            {
                base.OnReceivedSslError(view, handler, error);
                // Any SSL certificate error cancels the load, so such pages are not shown.
                handler.Cancel();
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                // The overlay is shown with a black mask over the activity and stays until
                // OnPageFinished calls HideCurrentDialog with the same activity.
                AndHUD.Shared.Show(_act, "Please Wait...", -1, MaskType.Black);
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                DroidUtilities.HideCurrentDialog(_act);
            }
            #endregion
        }
    }
}
