/*
 * Hosts the web viewer and hands it the login token. OnCreate takes the token from the intent and
 * loads the viewer page. The first finished load writes the token into the page's localStorage,
 * marks the activity initialized and reloads; later finished loads hide the logo and reveal the
 * WebView. After initialization, request paths containing "logout" clear the stored login and go
 * back to the login screen.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using MaxPID.Droid.Data;
using MaxPID.Droid.Views;
using MaxPID.Helpers;

namespace MaxPID.Droid.Activities
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Landscape)]
    public partial class WebViewActivity : Activity
    {
        private WebView _webView;
        private string _accessToken;

        /// <summary>
        /// Stays false until the token has been written. It decides whether OnPageFinished
        /// initializes or reveals the page, and whether logout paths are acted on.
        /// </summary>
        private bool _webViewInitialized = false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.WebViewer);
            _accessToken = Intent.GetStringExtra("account.token");
            LoadWebView();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Back steps through the page's own history via JavaScript instead of closing the
        /// activity.
        /// </summary>
        public override void OnBackPressed()
        {
            _webView.LoadUrl("javascript: window.history.back();");
        }

        // This section is here to render WebView on Activity load, and setting basic javascript allowed
        private void LoadWebView()
        {

            _webView = FindViewById<WebView>(Resource.Id.webView);
            _webView.Settings.JavaScriptEnabled = true;
            // DOM storage must be on for the page's localStorage, which carries the token.
            _webView.Settings.DomStorageEnabled = true;
            var client = new MyWebViewClient();
            client.PageFinished += OnPageFinished;
            client.PageStarted += OnPageStarted;
            _webView.SetWebViewClient(client);
            _webView.AddJavascriptInterface(new JSInterface(this), "Android");
            _webView.LoadUrl("https://viewer.example");

        }


        private void OnPageStarted(Android.Views.View sender, string url)
        {
            if (string.IsNullOrEmpty(url)) return;

            var shouldLogout = url.ToLower().Contains("logout");

            // This handler is raised from ShouldInterceptRequest, which runs off the UI thread, so
            // the work hops to RunOnUiThread before touching the activity.
            if (shouldLogout && _webViewInitialized)
            {
                RunOnUiThread(() =>
                                {
                                    HelperMethods.Logout(this);
                                    Finish();
                                });
            }
        }

        private async void OnPageFinished(Android.Views.View sender, string url)
        {
            if (_webViewInitialized)
            {
                var splash = FindViewById(Resource.Id.logo);
                splash.Visibility = Android.Views.ViewStates.Gone;
                _webView.Visibility = Android.Views.ViewStates.Visible;
                return;
            }

            // The value read here is discarded; the call only awaits one script round-trip.
            await GetValueFromLocalStorage("account.token");

            if (!string.IsNullOrEmpty(_accessToken))
            {
                // Backslashes are doubled before quotes are escaped, so the backslash added for a
                // quote is not doubled again: it's becomes it\'s, and a\b becomes a\\b.
                var storedValue = await WriteValueToLocalStorage("account.token", _accessToken.Replace("\\", "\\\\").Replace("'", "\\'"));
                this._webViewInitialized = true;
                // The page reloads only when the script returned a non-empty value, and that
                // reload's finish takes the initialized branch above.
                if (!string.IsNullOrEmpty(storedValue))
                {
                    _webView.Reload();
                }
            }
            else
            {
                Toast.MakeText(this, "Could not initialize viewer", ToastLength.Short).Show();
                this.Finish();
            }
        }

        /// <summary>
        /// Both storage helpers substitute the key (and value) into a script template, run it, and
        /// await the callback, which yields the script's value as a string or null.
        /// </summary>
        public async Task<string> WriteValueToLocalStorage(string key, string value)
        {
            var result = new JavascriptResult();
            var jsFunction = Javascript.SetValueToStorage.Replace("{key}", key).Replace("{value}", value);
            _webView.EvaluateJavascript(jsFunction, result);

            return  await result.JsResult;
        }

        public async  Task<string> GetValueFromLocalStorage(string key)
        {
            var result = new JavascriptResult();
            var jsFunction = Javascript.GetValueFromStorage.Replace("{key}", key);
            _webView.EvaluateJavascript(jsFunction, result);
            return await result.JsResult;
        }

        private partial class JavascriptResult : Java.Lang.Object, IValueCallback
        {
            /// <summary>
            /// Turns the one-shot IValueCallback into an awaitable Task; TrySetResult ignores any
            /// call after the first.
            /// </summary>
            TaskCompletionSource<string> source;

            public JavascriptResult()
            {
                source = new TaskCompletionSource<string>();
            }

            public Task<string> JsResult => source.Task;

            public void OnReceiveValue(Java.Lang.Object value)
            {
                source.TrySetResult(value?.ToString());
            }
        }
    }
}
