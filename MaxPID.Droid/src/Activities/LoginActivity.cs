/*
 * Signs the user in and opens the web viewer. OnLoginClick checks connectivity and that both
 * fields are filled, and requests a token while the progress dialog blocks input. It then saves
 * the raw JSON response and its computed expiry to shared preferences, where SplashActivity reads
 * them on later launches.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using MaxPID.Droid.Data;
using MaxPID.Helpers;
using MaxPID.Services;
using Newtonsoft.Json;
using static MaxPID.Droid.Data.HelperMethods;

namespace MaxPID.Droid.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Landscape)]
    public class LoginActivity : Activity
    {
        EditText _userNameInput;
        EditText _passwordInput;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Login);
            UiBindings();
        }

        private void UiBindings()
        {
            _userNameInput = FindViewById<EditText>(Resource.Id.email_input);
            _passwordInput = FindViewById<EditText>(Resource.Id.password_input);
            FindViewById(Resource.Id.forgot_pass_button).Click += OnForgotPasswordClick;
            var loginButton = FindViewById<Button>(Resource.Id.login_button);
            loginButton.Click += OnLoginClick;
        }

        /// <summary>
        /// ReorderToFront reuses an existing ForgotPasswordActivity in the task instead of stacking
        /// a second one.
        /// </summary>
        private void OnForgotPasswordClick(object sender, EventArgs e)
        {
            ReorderActivityToFront(this, typeof(ForgotPasswordActivity));
        }

        private async void OnLoginClick(object sender, EventArgs e)
        {
            if (!IsOnline(this, GetString(Resource.String.error_no_internet)))
                return;

            if (!ValidateEmpty(_userNameInput) || !ValidateEmpty(_passwordInput))
                return;

            BlockUi(this);
            var response = await WebServices.GetToken(_userNameInput.Text, _passwordInput.Text);
            UnBlockUi();

            // A null or empty response is the only failure checked here, and it is reported as
            // unauthorized.
            if (!string.IsNullOrEmpty(response))
            {
                var tokenResult = JsonConvert.DeserializeObject<AccessTokenResponse>(response);

                // Expiry is stored as local time plus expires_in seconds: a login at 10:00 with
                // expires_in 3600 stores 11:00. It uses the same format and culture that
                // SplashActivity parses with.
                ChangeSharedPref(this, "account.token.expiration", DateTime.Now.AddSeconds(tokenResult.expires_in).ToString(Constants.DateFormat, CultureInfo.InvariantCulture));
                // The whole JSON response, not one field of it, is what gets stored and handed to
                // the viewer as the token.
                ChangeSharedPref(this, "account.token", response);
                var intent = new Intent(this, typeof(WebViewActivity));
                intent.PutExtra("account.token", response);
                ReorderActivityToFront(this, intent);
                // Finishing removes the login screen from the task once the viewer has been
                // started.
                Finish();
            }
            else
            {
                Toast.MakeText(this, GetString(Resource.String.error_unauthorized), ToastLength.Short).Show();
            }
        }

        public bool IsInputValid()
        {
            return !string.IsNullOrEmpty(_userNameInput.Text) && !string.IsNullOrEmpty(_passwordInput.Text);
        }
    }
}
