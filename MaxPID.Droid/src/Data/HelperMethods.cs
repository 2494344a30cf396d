/*
 * Static helpers shared by the activities: navigation, logout, a single app-wide progress dialog,
 * default shared preferences access, a connectivity check, and input validation that marks a
 * failing EditText with an error.
 */
using System;
using Android.Content;
using Android.Preferences;
using Android.Util;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Net;
using Android.App;
using MaxPID.Droid.Activities;

namespace MaxPID.Droid.Data
{
    class HelperMethods
    {
        /// <summary>
        /// Only one dialog exists at a time. BlockUi does nothing while this is set, so each
        /// BlockUi must be paired with UnBlockUi, which clears it.
        /// </summary>
        static ProgressDialog _progressDialog;

        public static void ReorderActivityToFront(Context context, Type activityType)
        {
            var intent = new Intent(context, activityType);
            ReorderActivityToFront(context, intent);
        }

        public static void ReorderActivityToFront(Context context, Intent intent)
        {
            // ReorderToFront brings an existing instance of the target activity to the top of the
            // task instead of creating another one.
            intent.SetFlags(ActivityFlags.ReorderToFront);
            context.StartActivity(intent);
        }

        public static void RestartApp(Context context)
        {
            var intent = new Intent(context, typeof(LoginActivity));
            // ClearTask together with NewTask empties the current task and starts the login screen
            // as its only activity.
            intent.AddFlags(ActivityFlags.ClearTask);
            intent.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
        }

        public static void Logout(Context context)
        {

            // These are blanked values, not removed keys; GetStringFromSharedPref returns empty
            // either way, so SplashActivity treats the user as logged out.
            ChangeSharedPref(context, "account.token", "");
            ChangeSharedPref(context, "account.token.expiration", "");
            RestartApp(context);
        }

        public static void BlockUi(Context context,string message = null)
        {
            if (_progressDialog != null)
                return;

            if (string.IsNullOrEmpty(message))
                message = context.GetString(Resource.String.working);

            _progressDialog = new ProgressDialog(context);
            _progressDialog.SetCancelable(false);
            _progressDialog.SetCanceledOnTouchOutside(false);
            _progressDialog.Indeterminate = true;
            _progressDialog.SetMessage(message);
            _progressDialog.Show();
        }

        public static void UnBlockUi()
        {
            if (_progressDialog != null)
            {
                _progressDialog.Dismiss();
                _progressDialog.Dispose();
                _progressDialog = null;
            }
        }

        public static void ChangeSharedPref(Context context, string key, string val)
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(context).Edit();
            prefs.PutString(key, val);
            // Apply updates the in-memory preferences at once and writes them to disk in the
            // background.
            prefs.Apply();
        }

        public static string GetStringFromSharedPref(Context context, string prefKey)
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(context);
            return prefs.GetString(prefKey, string.Empty);
        }
        
        public static bool IsOnline(Context context,string toastMessage = null)
        {
            // Any exception is logged and reported as offline, without a toast.
            try
            {
                ConnectivityManager cm = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
                NetworkInfo netInfo = cm.ActiveNetworkInfo;
                var isOnline =netInfo != null && netInfo.IsConnected;
                // The toast appears only when offline and a message was given.
                if (!isOnline && !string.IsNullOrEmpty(toastMessage))
                    Toast.MakeText(context, toastMessage, ToastLength.Short).Show();
                return isOnline;
            }
            catch (Exception e)
            {
                Log.Error("IsOnline", e.Message);
                return false;
            }
        }

        public static bool ValidateEmpty(EditText editText)
        {
            // Sets the field's error text so the widget displays it, then returns false. Any
            // non-empty text, even spaces, passes.
            if (string.IsNullOrEmpty(editText.Text))
            {
                editText.Error = editText.Context.GetString(Resource.String.error_empty_field);
                return false;
            }
            return true;
        }

        public static bool ValidateEmail(EditText email)
        {
            // The empty check runs first, so an empty field shows the empty-field error rather
            // than the invalid-email one. The rest is Android's built-in e-mail address pattern.
            if (!ValidateEmpty(email))
                return false;
            var emailAddress = Patterns.EmailAddress.Matcher(email.Text);
            if (!emailAddress.Matches())
            {
                email.Error = email.Context.GetString(Resource.String.error_invalid_email);
                return false;
            }
            return true;

        }
    }
}
