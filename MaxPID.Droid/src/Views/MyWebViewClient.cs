/*
 * Turns WebView callbacks into two events: PageStarted for every resource request, and
 * PageFinished for completed page loads while no redirect is flagged.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace MaxPID.Droid.Views
{
    [Activity(Label = "MyWebView")]
    public class MyWebViewClient : WebViewClient
    {
        bool loadingFinished = true;
        bool redirect;

        public delegate void PageFinishEvent(View sender, string url);
        public event PageFinishEvent PageFinished;

        public delegate void PageStartEvent(View sender, string url);
        public event PageStartEvent PageStarted;

        public override WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request)
        {
            // Fires for every resource, not only for page navigations, and off the UI thread. It
            // passes only the URL path, so host and query are not included.
            PageStarted?.Invoke(view, request.Url.Path);
            return base.ShouldInterceptRequest(view, request);
        }

        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
            // Cleared here and set again in OnPageFinished.
            loadingFinished = false;
        }

        public override void OnPageFinished(WebView view, string url)
        {
            if (!redirect)
                loadingFinished = true;

            if (loadingFinished && !redirect)
            {
                PageFinished?.Invoke(view, url);
            }
            else
            {
                redirect = false;
            }
        }
    }
}
