/*
 * Sends a password reset request for the typed e-mail address. The submit button runs OnSubmit,
 * which checks connectivity and the address format, shows the shared progress dialog during the
 * web call, and then either toasts success and closes the screen or toasts a failure and leaves
 * the form open for another try.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using MaxPID.Droid.Data;
using MaxPID.Services;
using static MaxPID.Droid.Data.HelperMethods;

namespace MaxPID.Droid.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Landscape)]
    public class ForgotPasswordActivity : Activity
    {
        private EditText _emailEntry;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ForgotPassword);
            UiBindings();
        }

        private void UiBindings()
        {
            _emailEntry = FindViewById<EditText>(Resource.Id.email_input);
            var okButton = FindViewById<Button>(Resource.Id.forgot_pass_button);
            okButton.Click += OnSubmit;
        }

        /// <summary>
        /// Each guard returns before BlockUi, so a failed check never shows the progress dialog.
        /// UnBlockUi runs before the result is inspected, so both branches below start with the
        /// dialog gone.
        /// </summary>
        public async void OnSubmit(object sender, EventArgs e)
        {
            if (!IsOnline(this, GetString(Resource.String.error_no_internet)))
                return;

            if (!ValidateEmail(_emailEntry))
                return;

            BlockUi(this);

            var response = await WebServices.ForgotPassword(_emailEntry.Text);
            
            UnBlockUi();


            // A null response counts as a failure, the same as Success being false.
            if (response != null && response.Success)
            {
                Toast.MakeText(this, GetString(Resource.String.email_sent), ToastLength.Short)
                    .Show();

                Finish();
            }
            else
            {
                Toast.MakeText(this, GetString(Resource.String.error_request_failed), ToastLength.Short)
                    .Show();
            }
        }

        private bool HasEmptyFields()
        {
            return !string.IsNullOrEmpty(_emailEntry.Text);
        }
    }
}
