/*
 * Shows the splash layout for 1.5 seconds, then opens either the web viewer with a still-valid
 * stored token or, if there is none, the login screen. The token is read once in OnCreate, before
 * the delay starts.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using MaxPID.Droid.Data;
using MaxPID.Helpers;

namespace MaxPID.Droid.Activities
{
    [Activity(MainLauncher = true, Icon = "@mipmap/ic_launcher", ScreenOrientation = ScreenOrientation.Landscape)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            SetContentView(Resource.Layout.SplashScreen);
            var token = GetActiveToken();
            using (Handler handler = new Handler(Looper.MainLooper))
            {
                // The callback runs on the main looper after 1500 ms, and an empty token string is
                // what selects the login route.
                handler.PostDelayed(() =>
                                                {
                                                    if (string.IsNullOrEmpty(token))
                                                    {
                                                        HelperMethods.ReorderActivityToFront(this, typeof(LoginActivity));
                                                    }
                                                    else
                                                    {
                                                        var intent = new Intent(this, typeof(WebViewActivity));
                                                        intent.PutExtra("account.token", token);
                                                        HelperMethods.ReorderActivityToFront(this, intent);
                                                    }
                                                }, 1500);
            }

        }

        /// <summary>
        /// Returns the stored token only if the expiry preference is present, parses exactly with
        /// Constants.DateFormat, and is later than now; otherwise it returns an empty string. For
        /// example, an expiry of 11:00 gives the token at 10:30 and "" at 11:05. After Logout both
        /// preferences are blank, so the result is "" too.
        /// </summary>
        private string GetActiveToken()
        {
            var expirationDateTime = HelperMethods.GetStringFromSharedPref(this, "account.token.expiration");
            if (!string.IsNullOrEmpty(expirationDateTime) && DateTime.TryParseExact(expirationDateTime, Constants.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var expiration) && expiration > DateTime.Now)
            {
                return HelperMethods.GetStringFromSharedPref(this, "account.token");
            }

            return "";
        }
    }
}
