/*
 * Shows a quick reference guide inside a WebView. OnCreateView inflates the layout, sets up the
 * shared MainActivity chrome (light background, toolbar icon, hidden footer and title), configures
 * the WebView and then loads the document through OpenPdfFile. OnResume reloads the page through a
 * JavaScript URL and OnPause clears the WebView cache, so webView must be assigned in OnCreateView
 * before either lifecycle callback runs. Load failures are logged to analytics and not rethrown.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using AndroidX.Fragment.App;

using alraVo.Common;
using quabeRa.Helper;
using quabeRa.Model;
using Galdarix.Ble.DataContracts;

namespace quabeRa.Fragments
{
	public class QuickReferenceGuideFragment : AndroidX.Fragment.App.Fragment
	{
		private WebView webView;

		public override View OnCreateView(Android.Views.LayoutInflater inflater,Android.Views.ViewGroup container,Android.OS. Bundle savedInstanceState)
		{
			ApplicationStartup.IsShowPopUp = false;

			View v = inflater.Inflate(Resource.Layout.QickReferenceGuideFragment, container, false);
			Activities.MainActivity.SetLightBg(true);
			Activities.MainActivity.Toolbarcolor(false);

			Activities.MainActivity.SetIconToolbar(3);
			Activities.MainActivity.Footervisibility(false);
			((Activities.MainActivity)Activity)._textview.Text = "Quick Reference Guide";
			webView = v.FindViewById<WebView>(Resource.Id.webViewQriginal);
          
            // JavaScript must stay enabled because OnResume reloads through a javascript: URL. The
            // file-URL settings let pages loaded from file URLs reach other resources.
            WebSettings settings = webView.Settings;
            settings.JavaScriptEnabled = true;
            settings.AllowFileAccessFromFileURLs = true;
            settings.AllowUniversalAccessFromFileURLs = true;
            settings.BuiltInZoomControls = true;
			webView.SetWebChromeClient(new WebChromeClient());
            OpenPdfFile();
			return v;
		}
		public override void OnResume()
		{
			base.OnResume();
			// Runs window.location.reload(true) in the current page, so the document is fetched
			// again each time the fragment resumes.
			webView.LoadUrl("javascript:window.location.reload( true )");
		}

		public override void OnPause()
		{
			base.OnPause();
			// Passing true also removes the disk cache files, not only the in-memory cache.
			webView.ClearCache(true);
		}

		private void OpenPdfFile()
        {
			try
			{
				var isLocalStoragePresent = Resources.Assets.List("file:///android_asset/QuickReferenceUserGuide.pdf");					
                webView.Settings.JavaScriptEnabled = true;
				webView.Settings.LoadsImagesAutomatically = true;
                webView.LoadUrl("https://documents.example/ActiveShooterDocuments/500000036/375000004/FloorPlan88858b56-5956-4f8a-959b-827e83772c3b.pdf_20160718113337.pdf?Policy=POLICY_PLACEHOLDER&Signature=SIGNATURE_PLACEHOLDER&Key-Pair-Id=KEY_PAIR_ID_PLACEHOLDER");
            }
			catch(Exception ex){
				// Any exception from the asset lookup or the load ends up here, and the screen
				// keeps whatever the WebView already shows.
				DroidUtilities.LogAnalytics("OpenPDFFile", ex.Message, LogType.Exception);
			}
            
		}
	}
}
