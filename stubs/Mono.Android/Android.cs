// A plain stand-in for Xamarin's Mono.Android, not Android itself: only the members that
// MaxPID.Droid calls. What the phone does behind them is in Device.cs.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        readonly string _text;

        public Object() { }

        internal Object(string text) { _text = text; }

        public void Dispose() { }

        public override string ToString() => _text ?? base.ToString();
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExportAttribute : Attribute { }
}

namespace Java.Util.Regex
{
    public class Pattern
    {
        readonly System.Text.RegularExpressions.Regex _regex;

        internal Pattern(string regex) { _regex = new System.Text.RegularExpressions.Regex("^(?:" + regex + ")$"); }

        public Matcher Matcher(string input) => new Matcher(_regex.IsMatch(input));
    }

    public class Matcher
    {
        readonly bool _matches;

        internal Matcher(bool matches) { _matches = matches; }

        public bool Matches() => _matches;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label;
        public string Icon;
        public bool MainLauncher;
        public ScreenOrientation ScreenOrientation;
        public ConfigChanges ConfigurationChanges;
    }

    public class Activity : Context
    {
        internal readonly Dictionary<int, Views.View> Views = new();

        public Intent Intent { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnResume() { }

        public virtual void OnBackPressed() => Finish();

        public void SetContentView(int layoutResID) => Android.Device.Inflate(this, layoutResID);

        public Views.View FindViewById(int id) => Views.GetValueOrDefault(id);

        public T FindViewById<T>(int id) where T : Views.View => (T)FindViewById(id);

        public void Finish() => Android.Device.Finish(this);

        public void RunOnUiThread(Action action) => Android.Device.Post(action);

        internal void Create()
        {
            OnCreate(null);
            OnResume();
        }

        internal void Resume() => OnResume();
    }

    public class ProgressDialog : Java.Lang.Object
    {
        string _message;

        public ProgressDialog(Context context) { }

        public bool Indeterminate { get; set; }

        /// <summary>
        /// Both cancel flags are ignored in this stub, whereas Android records them on the dialog.
        /// </summary>
        public void SetCancelable(bool flag) { }

        public void SetCanceledOnTouchOutside(bool cancel) { }

        public void SetMessage(string message) => _message = message;

        public void Show() => Android.Device.Show("progress: " + _message);

        public void Dismiss() => Android.Device.Show("progress: closed");
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";

        public string GetString(int resId) => Android.Device.GetString(resId);

        public void StartActivity(Intent intent) => Android.Device.StartActivity(intent);

        /// <summary>
        /// Only the connectivity name gives a service here. Any other name, the input method one
        /// included, gives null, unlike Android.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) => name == ConnectivityService ? new Net.ConnectivityManager() : null;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        internal readonly Type ActivityType;
        internal readonly string Action;
        internal readonly Net.Uri Data;
        internal ActivityFlags Flags;
        readonly Dictionary<string, string> _extras = new();

        public Intent(Context packageContext, Type type) { ActivityType = type; }

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent Selector { get; set; }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => _extras.GetValueOrDefault(name);

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags) => SetFlags(Flags | flags);

        /// <summary>
        /// The category is ignored in this stub, and so is the component in SetComponent below;
        /// Android records both on the intent.
        /// </summary>
        public Intent AddCategory(string category) => this;

        public Intent SetComponent(ComponentName component) => this;
    }

    public class ComponentName : Java.Lang.Object { }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        ReorderToFront = 0x20000,
        NewTask = 0x10000000
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Landscape }

    [Flags]
    public enum ConfigChanges
    {
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        /// <summary>
        /// The looper is ignored: every handler posts to the stub's single main looper.
        /// </summary>
        public Handler(Looper looper) { }

        public bool PostDelayed(Action r, long delayMillis)
        {
            Android.Device.Post(r, delayMillis);
            return true;
        }
    }
}

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class View : Java.Lang.Object
    {
        internal string Name;
        internal ViewStates State;

        public Content.Context Context { get; internal set; }

        public event EventHandler Click;

        public ViewStates Visibility
        {
            get => State;
            set
            {
                if (State != value)
                    Android.Device.Show($"view {Name}: {value}");
                State = value;
            }
        }

        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager { }
}

namespace Android.Widget
{
    public class EditText : Views.View
    {
        string _error;

        public string Text { get; set; } = "";

        public string Error
        {
            get => _error;
            set
            {
                _error = value;
                if (value != null)
                    Android.Device.Show($"error {Name}: {value}");
            }
        }
    }

    public class Button : Views.View { }

    public class ImageView : Views.View { }

    public enum ToastLength { Short, Long }

    public class Toast : Java.Lang.Object
    {
        readonly string _text;

        Toast(string text) { _text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Android.Device.Show("toast: " + _text);
    }
}

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public class JavascriptInterfaceAttribute : Attribute { }

    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public interface IWebResourceRequest
    {
        Net.Uri Url { get; }
    }

    public class WebResourceResponse : Java.Lang.Object { }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => null;

        public virtual void OnPageStarted(WebView view, string url, Graphics.Bitmap favicon) { }

        public virtual void OnPageFinished(WebView view, string url) { }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly System.Uri _uri;

        Uri(System.Uri uri) { _uri = uri; }

        public static Uri Parse(string uriString) => new Uri(new System.Uri(uriString));

        public string Path => _uri.AbsolutePath;

        public override string ToString() => _uri.OriginalString;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => Android.Device.NetworkOn ? new NetworkInfo() : null;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        /// <summary>
        /// Always true in this stub; a missing connection shows only as a null ActiveNetworkInfo.
        /// </summary>
        public bool IsConnected => true;
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        /// <summary>
        /// The context is ignored, and each call gives a new object read from the file. Values put
        /// but not applied on one object are therefore not seen through another, unlike Android,
        /// where every call shares one cached instance.
        /// </summary>
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => new Android.Device.Preferences();
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Error(string tag, string msg)
        {
            Console.Error.WriteLine($"E/{tag}: {msg}");
            return 0;
        }
    }

    public static class Patterns
    {
        /// <summary>
        /// A looser pattern than Android's own EmailAddress: any non-blank text with exactly one @
        /// and a dot after it matches.
        /// </summary>
        public static readonly Java.Util.Regex.Pattern EmailAddress = new(@"[^@\s]+@[^@\s]+\.[^@\s]+");
    }
}

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object { }
}
