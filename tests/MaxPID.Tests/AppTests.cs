using System;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Android;
using Android.Content;
using Android.Preferences;
using MaxPID.Droid.Activities;
using MaxPID.Helpers;
using Xunit;

namespace MaxPID.Tests
{
    /// <summary>
    /// What the app does, started from the launcher and used as a person would on the stand-in device.
    /// </summary>
    public class AppTests
    {
        public AppTests()
        {
            Api.Use();
            Device.DataFolder = Directory.CreateTempSubdirectory().FullName;
            Device.NetworkOn = true;
        }

        static void Launch()
        {
            Device.Launch(typeof(SplashActivity).Assembly);
            Settle();
        }

        /// <summary>
        /// Device.Run gives false on its 30-second timeout, so a hang or an endless stream of posts
        /// fails the test here instead of blocking it.
        /// </summary>
        static void Settle() => Assert.True(Device.Run(() => Device.Idle));

        static void Submit(string button, params string[] fields)
        {
            for (var i = 0; i < fields.Length; i += 2)
                Assert.True(Device.Type(fields[i], fields[i + 1]));
            Assert.True(Device.Tap(button));
            Settle();
        }

        static void SignIn(string password = "secret1") =>
            Submit("login_button", "email_input", "user@example.com", "password_input", password);

        /// <summary>
        /// Each call reads the preferences file anew, so it sees what the app last applied. The
        /// null context is ignored by GetDefaultSharedPreferences.
        /// </summary>
        static string Pref(string key) => PreferenceManager.GetDefaultSharedPreferences(null).GetString(key, null);

        static void StorePref(string key, string value) =>
            PreferenceManager.GetDefaultSharedPreferences(null).Edit().PutString(key, value).Apply();

        static void AssertFront<T>() => Assert.IsType<T>(Device.Front);

        static void AssertShown(string line) => Assert.Contains(line, Device.Screen);

        [Fact]
        public void Start_WithoutAnUnexpiredToken_OpensLogin()
        {
            Launch();
            AssertFront<LoginActivity>();

            // An expiry one hour in the past must still lead to login, even though a token is
            // stored.
            StorePref("account.token", "{}");
            StorePref("account.token.expiration", DateTime.Now.AddHours(-1).ToString(Constants.DateFormat, CultureInfo.InvariantCulture));
            Launch();
            AssertFront<LoginActivity>();
        }

        [Fact]
        public void Start_WithAnUnexpiredToken_OpensTheViewerWithIt()
        {
            StorePref("account.token", "{\"access_token\":\"abc\"}");
            StorePref("account.token.expiration", DateTime.Now.AddHours(1).ToString(Constants.DateFormat, CultureInfo.InvariantCulture));
            Launch();
            AssertFront<WebViewActivity>();
            Assert.Equal("{\"access_token\":\"abc\"}", Device.Front.Intent.GetStringExtra("account.token"));
        }

        [Fact]
        public void SignIn_WithARightPassword_StoresTheTokenAndOpensTheViewer()
        {
            // The sign-in below stores the expiry while the culture is en-US, and the relaunch
            // runs under th-TH, whose calendar counts years differently; the viewer must still
            // open.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Launch();
            SignIn();
            AssertFront<WebViewActivity>();
            // The login screen must have left the stack, not just be covered by the viewer.
            Assert.DoesNotContain(Device.Activities, activity => activity is LoginActivity);
            Assert.Contains("access_token", Pref("account.token"));
            Assert.True(DateTime.ParseExact(Pref("account.token.expiration"), Constants.DateFormat, CultureInfo.InvariantCulture) > DateTime.Now);
            Assert.Equal(Pref("account.token"), Device.Front.Intent.GetStringExtra("account.token"));

            // The phone's locale changes before the next start: the stored expiry still reads the same.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            Launch();
            AssertFront<WebViewActivity>();
        }

        [Fact]
        public void SignIn_RefusedOrNotSent_ShowsWhy()
        {
            Launch();
            SignIn("wrong");
            AssertShown("toast: Wrong email or password.");

            Device.Screen.Clear();
            // An empty password is refused before any request is made, so no progress dialog line
            // may appear.
            Submit("login_button", "email_input", "user@example.com", "password_input", "");
            AssertShown("error password_input: This field is required.");
            Assert.DoesNotContain("progress: Working...", Device.Screen);

            // With the switch off, ActiveNetworkInfo is null, and the app must say so and stay on
            // the login screen.
            Device.NetworkOn = false;
            SignIn();
            AssertShown("toast: No internet connection.");
            AssertFront<LoginActivity>();
        }

        [Fact]
        public void ForgotPassword_ForAKnownEmail_SendsTheMailAndGoesBackToLogin()
        {
            Launch();
            Submit("forgot_pass_button");
            AssertFront<ForgotPasswordActivity>();
            Submit("forgot_pass_button", "email_input", "user@example.com");
            AssertShown("toast: An email with a reset link was sent.");
            AssertFront<LoginActivity>();
        }

        [Fact]
        public void ForgotPassword_MalformedOrUnknownEmail_ShowsWhy()
        {
            Launch();
            Submit("forgot_pass_button");
            Submit("forgot_pass_button", "email_input", "user.example.com");
            AssertShown("error email_input: This is not a valid email address.");

            // For an unknown email the server still answers 200, with Success false. The app must
            // show that as a failure and stay on this screen.
            Submit("forgot_pass_button", "email_input", "nobody@example.com");
            AssertShown("toast: The request failed.");
            AssertFront<ForgotPasswordActivity>();
        }

        [Fact]
        public void Viewer_HandsTheTokenToThePageAndShowsIt()
        {
            Launch();
            SignIn();
            Assert.Equal(Pref("account.token"), JsonSerializer.Deserialize<string>(Device.RunScript("window.localStorage.getItem('account.token')")));
            Assert.Equal(2, Device.Screen.FindAll(line => line == "page: https://viewer.example").Count);
            AssertShown("view logo: Gone");
            AssertShown("view webView: Visible");
        }

        [Fact]
        public void Viewer_WithoutAToken_SaysSoAndCloses()
        {
            Launch();
            // Starting the viewer by hand with no token extra must show the failure and fall back
            // to the login screen beneath it.
            Device.Front.StartActivity(new Intent(Device.Front, typeof(WebViewActivity)));
            Settle();
            AssertShown("toast: Could not initialize viewer");
            AssertFront<LoginActivity>();
        }

        [Fact]
        public void Logout_ClearsTheTokenAndRestartsAtLogin()
        {
            Launch();
            SignIn();
            // Loading the logout URL in the page signs the user out. Afterwards only the login
            // activity remains, and both preferences hold empty strings rather than being absent.
            Device.Page.LoadUrl("https://viewer.example/account/logout");
            Settle();
            AssertFront<LoginActivity>();
            Assert.Single(Device.Activities);
            Assert.Equal("", Pref("account.token"));
            Assert.Equal("", Pref("account.token.expiration"));
            Launch();
            AssertFront<LoginActivity>();
        }

        [Fact]
        public void Back_InTheViewer_GoesBackAPage()
        {
            Launch();
            SignIn();
            Device.Page.LoadUrl("https://viewer.example/reports");
            Settle();
            // Back reaches the viewer's OnBackPressed, which must step the page back to the root
            // URL instead of finishing the activity.
            Device.Back();
            Settle();
            Assert.Equal("page: https://viewer.example", Device.Screen.FindLast(line => line.StartsWith("page: ")));
            AssertFront<WebViewActivity>();
        }

        [Fact]
        public void OpenUrl_FromThePage_OpensTheBrowser()
        {
            Launch();
            SignIn();
            // Android.OpenUrl must be an interface the viewer added to the page. The call is
            // posted so that it runs on the main looper, as the page's own code would.
            Device.Post(() => Device.RunScript("Android.OpenUrl('https://example.org/help')"));
            Settle();
            AssertShown("browser: https://example.org/help");
        }
    }
}
