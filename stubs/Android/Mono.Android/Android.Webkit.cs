// Stand-in for Mono.Android's Android.Webkit namespace: a WebView that records what it was asked
// to load, keeps a back history, and calls its WebViewClient's OnPageStarted/OnPageFinished on the
// UI thread for each load (ShouldOverrideUrlLoading when a link is followed with FollowLink).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Android.Webkit
{
    /// <summary>
    /// A view showing web pages.
    /// </summary>
    public partial class WebView : Android.Widget.AbsoluteLayout
    {
        private readonly List<string> history = new List<string>();
        private WebViewClient client = new WebViewClient();

        /// <summary>
        /// Creates a web view in the context.
        /// </summary>
        public WebView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates a web view in the context with XML attributes (ignored).
        /// </summary>
        public WebView(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        /// <summary>
        /// The page's settings.
        /// </summary>
        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>
        /// The URL shown, or null.
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// The HTML data last loaded with LoadData/LoadDataWithBaseURL, or null.
        /// </summary>
        public string Data { get; private set; }

        /// <summary>
        /// The page title.
        /// </summary>
        public string Title => Url;

        /// <summary>
        /// The content height in CSS pixels.
        /// </summary>
        public int ContentHeight => 0;

        /// <summary>
        /// The zoom scale.
        /// </summary>
        public float Scale => 1f;

        /// <summary>
        /// Whether the horizontal scroll bar is drawn.
        /// </summary>
        public bool HorizontalScrollBarEnabled { get; set; } = true;

        /// <summary>
        /// The scripts run with EvaluateJavascript, in order.
        /// </summary>
        public List<string> Scripts { get; } = new List<string>();

        /// <summary>
        /// Sets the client told of page loads.
        /// </summary>
        public void SetWebViewClient(WebViewClient client)
        {
            this.client = client ?? new WebViewClient();
        }

        /// <summary>
        /// Sets the client told of page events (titles, progress).
        /// </summary>
        public void SetWebChromeClient(WebChromeClient client)
        {
        }

        /// <summary>
        /// Loads the URL.
        /// </summary>
        public void LoadUrl(string url)
        {
            Data = null;
            Load(url, true);
        }

        /// <summary>
        /// Loads HTML data.
        /// </summary>
        public void LoadData(string data, string mimeType, string encoding)
        {
            Data = data;
            Load("data:" + mimeType + "," + data, true);
        }

        /// <summary>
        /// Loads HTML data with a base URL.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Data = data;
            Load(baseUrl ?? "about:blank", true);
        }

        /// <summary>
        /// Follows a link on the page, as a tap would: the client may take it over
        /// (ShouldOverrideUrlLoading); otherwise the view loads it.
        /// </summary>
        public void FollowLink(string url)
        {
            if (!client.ShouldOverrideUrlLoading(this, new WebResourceRequest(url)))
            {
                Load(url, true);
            }
        }

        /// <summary>
        /// Whether there is a page to go back to.
        /// </summary>
        public bool CanGoBack()
        {
            return history.Count > 1;
        }

        /// <summary>
        /// Goes back to the previous page.
        /// </summary>
        public void GoBack()
        {
            if (CanGoBack())
            {
                history.RemoveAt(history.Count - 1);
                Load(history[history.Count - 1], false);
            }
        }

        /// <summary>
        /// Reloads the page.
        /// </summary>
        public void Reload()
        {
            if (Url != null)
            {
                Load(Url, false);
            }
        }

        /// <summary>
        /// Stops loading.
        /// </summary>
        public void StopLoading()
        {
        }

        /// <summary>
        /// Forgets the SSL choices made.
        /// </summary>
        public void ClearSslPreferences()
        {
        }

        /// <summary>
        /// Clears the cache.
        /// </summary>
        public void ClearCache(bool includeDiskFiles)
        {
        }

        /// <summary>
        /// Clears the back history.
        /// </summary>
        public void ClearHistory()
        {
            history.Clear();
            if (Url != null)
            {
                history.Add(Url);
            }
        }

        /// <summary>
        /// Runs a script on the page (recorded; the result is null).
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            Scripts.Add(script);
            if (resultCallback != null)
            {
                Post(() => resultCallback.OnReceiveValue(null));
            }
        }

        private void Load(string url, bool addToHistory)
        {
            Url = url;
            if (addToHistory)
            {
                history.Add(url);
            }
            WebViewClient c = client;
            Post(() =>
            {
                c.OnPageStarted(this, url, null);
                c.OnPageFinished(this, url);
            });
        }

        private sealed class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
        {
            public WebResourceRequest(string url)
            {
                Url = Android.Net.Uri.Parse(url);
            }

            public Android.Net.Uri Url { get; }

            public bool IsForMainFrame => true;

            public string Method => "GET";
        }
    }

    /// <summary>
    /// Receives the result of a script.
    /// </summary>
    public partial interface IValueCallback : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The value arrived.
        /// </summary>
        void OnReceiveValue(Java.Lang.Object value);
    }

    /// <summary>
    /// A request the page makes.
    /// </summary>
    public partial interface IWebResourceRequest : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The URL requested.
        /// </summary>
        Android.Net.Uri Url { get; }

        /// <summary>
        /// Whether it is for the main frame.
        /// </summary>
        bool IsForMainFrame { get; }

        /// <summary>
        /// The HTTP method.
        /// </summary>
        string Method { get; }
    }

    /// <summary>
    /// Told of a web view's page loads.
    /// </summary>
    public partial class WebViewClient : Java.Lang.Object
    {
        /// <summary>
        /// Creates the client.
        /// </summary>
        public WebViewClient()
        {
        }

        /// <summary>
        /// Whether the app takes over loading the URL (false: the web view loads it).
        /// </summary>
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return false;
        }

        /// <summary>
        /// A page started loading.
        /// </summary>
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        /// <summary>
        /// A page finished loading.
        /// </summary>
        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        /// <summary>
        /// The page's certificate has an error; by default the load is cancelled.
        /// </summary>
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            handler.Cancel();
        }
    }

    /// <summary>
    /// Told of a web view's page events (title, progress, dialogs).
    /// </summary>
    public partial class WebChromeClient : Java.Lang.Object
    {
        /// <summary>
        /// Creates the client.
        /// </summary>
        public WebChromeClient()
        {
        }
    }

    /// <summary>
    /// Decides about a page with a certificate error.
    /// </summary>
    public partial class SslErrorHandler : Java.Lang.Object
    {
        /// <summary>
        /// Whether Proceed (true), Cancel (false) or nothing (null) was chosen.
        /// </summary>
        public bool? Proceeded { get; private set; }

        /// <summary>
        /// Loads the page anyway.
        /// </summary>
        public virtual void Proceed()
        {
            Proceeded = true;
        }

        /// <summary>
        /// Doesn't load the page.
        /// </summary>
        public virtual void Cancel()
        {
            Proceeded = false;
        }
    }

    /// <summary>
    /// A web view's settings.
    /// </summary>
    public partial class WebSettings : Java.Lang.Object
    {
        /// <summary>Whether scripts run.</summary>
        public bool JavaScriptEnabled { get; set; }

        /// <summary>Whether pages are zoomed out to fit.</summary>
        public bool LoadWithOverviewMode { get; set; }

        /// <summary>Whether the viewport meta tag is honoured.</summary>
        public bool UseWideViewPort { get; set; }

        /// <summary>Whether DOM storage is on.</summary>
        public bool DomStorageEnabled { get; set; }

        /// <summary>Whether the built-in zoom controls are on.</summary>
        public bool BuiltInZoomControls { get; set; }

        /// <summary>Whether the zoom controls are shown.</summary>
        public bool DisplayZoomControls { get; set; }

        /// <summary>Whether images load by themselves.</summary>
        public bool LoadsImagesAutomatically { get; set; } = true;

        /// <summary>Whether file pages may read other files.</summary>
        public bool AllowFileAccessFromFileURLs { get; set; }

        /// <summary>Whether file pages may read any origin.</summary>
        public bool AllowUniversalAccessFromFileURLs { get; set; }

        /// <summary>Whether file access is allowed.</summary>
        public bool AllowFileAccess { get; set; }

        private PluginState pluginState = PluginState.Off;

        /// <summary>Whether plug-ins run.</summary>
        public PluginState GetPluginState()
        {
            return pluginState;
        }

        /// <summary>Sets whether plug-ins run.</summary>
        public void SetPluginState(PluginState state)
        {
            pluginState = state;
        }

        /// <summary>Turns zoom support on or off.</summary>
        public void SetSupportZoom(bool support)
        {
        }

        /// <summary>
        /// Whether plug-ins run.
        /// </summary>
        public sealed partial class PluginState : Java.Lang.Object
        {
            private PluginState()
            {
            }

            /// <summary>Plug-ins run.</summary>
            public static PluginState On { get; } = new PluginState();

            /// <summary>Plug-ins run on demand.</summary>
            public static PluginState OnDemand { get; } = new PluginState();

            /// <summary>Plug-ins don't run.</summary>
            public static PluginState Off { get; } = new PluginState();
        }
    }
}

namespace Android.Widget
{
    /// <summary>
    /// A layout placing children at fixed positions (the base of WebView).
    /// </summary>
    public partial class AbsoluteLayout : Android.Views.ViewGroup
    {
        /// <summary>
        /// Creates the layout in the context.
        /// </summary>
        public AbsoluteLayout(Context context) : base(context)
        {
        }
    }
}
