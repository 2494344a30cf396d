/*
 * Exposes OpenUrl to page script, registered as "Android" by WebViewActivity. It opens the given
 * URL in another app through a browsable VIEW intent.
 */
using System;
using Android.Content;
using Android.Webkit;
using Java.Interop;
using Android.Net;

namespace MaxPID.Droid.Views
{
    public class JSInterface : Java.Lang.Object
    {
        private Context context;
        public JSInterface(Context context)
        {
            this.context = context;
        }

        [Android.Webkit.JavascriptInterface, Export]
        public void OpenUrl(string url)
        {
            var uri = Android.Net.Uri.Parse(url);
            var intent = new Intent(Intent.ActionView, uri);
            intent.AddCategory(Intent.CategoryBrowsable);
            // Clearing the component and selector leaves the choice of handler to the system.
            intent.SetComponent(null);
            intent.Selector = null;
            context.StartActivity(intent);
        }
    }
}
