// The device behind the Mono.Android stand-in, a plain stand-in for a phone: one main looper, the
// activity stack, resources read through the app's Resource ids, shared preferences kept in a file,
// the network switch, the WebView's pages run in Jint (no page is fetched), and one printed line
// for each thing the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Android
{
    public static class Device
    {
        static readonly List<(long Due, Action Action)> _queue = new();
        static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();
        static readonly SynchronizationContext _looperContext = new LooperContext();
        static int _operations;
        static Type _resource;

        public static readonly List<Activity> Activities = new();
        public static readonly List<string> Screen = new();
        public static bool NetworkOn = true;
        public static string DataFolder = "data";

        public static Activity Front => Activities.LastOrDefault();

        public static WebView Page => Front?.Views.Values.OfType<WebView>().FirstOrDefault();

        /// <summary>
        /// Runs script in the page in front, as the page's own script would, and gives its value as JSON text.
        /// </summary>
        public static string RunScript(string script) => Page.RunScript(script);

        /// <summary>
        /// Nothing is queued and no async handler of the app is still running.
        /// </summary>
        public static bool Idle
        {
            get { lock (_queue) return _queue.Count == 0 && _operations <= 0; }
        }

        /// <summary>
        /// Starts the app anew: launches the activity of the app marked MainLauncher.
        /// </summary>
        public static void Launch(Assembly app)
        {
            lock (_queue)
                _queue.Clear();
            _operations = 0;
            Activities.Clear();
            Screen.Clear();
            _resource = app.GetTypes().First(t => t.Name == "Resource");
            StartActivity(new Intent(null, app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)));
        }

        public static void Post(Action action, long delayMillis = 0)
        {
            lock (_queue)
            {
                _queue.Add((_clock.ElapsedMilliseconds + delayMillis, action));
                Monitor.PulseAll(_queue);
            }
        }

        /// <summary>
        /// Runs the main looper on this thread until done holds (true) or timeoutMillis pass (false).
        /// </summary>
        public static bool Run(Func<bool> done, int timeoutMillis = 30000)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_looperContext);
            try
            {
                var end = _clock.ElapsedMilliseconds + timeoutMillis;
                while (!done())
                {
                    Action next = null;
                    lock (_queue)
                    {
                        var now = _clock.ElapsedMilliseconds;
                        if (now >= end)
                            return false;
                        var first = -1;
                        for (var i = 0; i < _queue.Count; i++)
                            if (first < 0 || _queue[i].Due < _queue[first].Due)
                                first = i;
                        if (first >= 0 && _queue[first].Due <= now)
                        {
                            next = _queue[first].Action;
                            _queue.RemoveAt(first);
                        }
                        else
                            Monitor.Wait(_queue, (int)(Math.Min(end, first >= 0 ? _queue[first].Due : end) - now));
                    }
                    next?.Invoke();
                }
                return true;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        // The user's actions on the screen in front; each is false when the screen has no such view.
        public static bool Type(string id, string text)
        {
            if (Find(id) is not EditText field)
                return false;
            field.Text = text;
            return true;
        }

        public static bool Tap(string id)
        {
            var view = Find(id);
            if (view != null)
                Post(view.PerformClick);
            return view != null;
        }

        public static void Back() => Post(() => Front?.OnBackPressed());

        static View Find(string id) => Front?.Views.Values.FirstOrDefault(view => view.Name == id);

        internal static void Show(string line)
        {
            Screen.Add(line);
            Console.WriteLine(line);
        }

        static void ShowFront() => Show("screen: " + (Front?.GetType().Name ?? "home"));

        internal static void StartActivity(Intent intent) => Post(() =>
        {
            if (intent.ActivityType == null)
            {
                if (intent.Action == Intent.ActionView)
                    Show("browser: " + intent.Data);
                return;
            }
            if (intent.Flags.HasFlag(ActivityFlags.ClearTask | ActivityFlags.NewTask))
                Activities.Clear();
            var activity = intent.Flags.HasFlag(ActivityFlags.ReorderToFront) ? Activities.FirstOrDefault(a => a.GetType() == intent.ActivityType) : null;
            if (activity != null)
            {
                Activities.Remove(activity);
                Activities.Add(activity);
                ShowFront();
                activity.Resume();
                return;
            }
            activity = (Activity)Activator.CreateInstance(intent.ActivityType);
            activity.Intent = intent;
            Activities.Add(activity);
            ShowFront();
            activity.Create();
        });

        internal static void Finish(Activity activity)
        {
            var wasFront = Front == activity;
            if (!Activities.Remove(activity) || !wasFront)
                return;
            ShowFront();
            Front?.Resume();
        }

        // Resources: an id is found by name in the app's Resource class, as Android finds it in R.
        static string ResourceName(string kind, int id) =>
            _resource.GetNestedType(kind).GetFields().First(field => (int)field.GetValue(null) == id).Name;

        static XElement ReadResource(string path) => XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", path));

        /// <summary>
        /// Only elements with an android:id become views, each an instance of the stub type named
        /// by its tag, kept by id on the activity; Android inflates every element into a view tree.
        /// </summary>
        internal static void Inflate(Activity activity, int layoutResID)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            activity.Views.Clear();
            foreach (var element in ReadResource("layout/" + ResourceName("Layout", layoutResID) + ".axml").DescendantsAndSelf())
            {
                var id = (string)element.Attribute(android + "id");
                if (id == null)
                    continue;
                var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetTypes().First(t => t.Name == element.Name.LocalName));
                view.Name = id.Substring(id.IndexOf('/') + 1);
                view.Context = activity;
                view.State = Enum.Parse<ViewStates>((string)element.Attribute(android + "visibility") ?? "visible", true);
                activity.Views[(int)_resource.GetNestedType("Id").GetField(view.Name).GetValue(null)] = view;
            }
        }

        /// <summary>
        /// Only the default values/strings.xml is read, whereas Android would pick the strings of a
        /// folder matching the phone's locale.
        /// </summary>
        internal static string GetString(int resId) =>
            ReadResource("values/strings.xml").Elements("string").First(e => (string)e.Attribute("name") == ResourceName("String", resId)).Value;

        class LooperContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Device.Post(() => d(state));

            public override void OperationStarted() => Interlocked.Increment(ref _operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref _operations);
        }

        // The default shared preferences, kept in a file of the data folder.
        internal class Preferences : ISharedPreferences, ISharedPreferencesEditor
        {
            static string FilePath => Path.Combine(DataFolder, "preferences.json");

            readonly Dictionary<string, string> _values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new();

            public ISharedPreferencesEditor Edit() => this;

            public string GetString(string key, string defValue) => _values.GetValueOrDefault(key, defValue);

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                _values[key] = value;
                return this;
            }

            public void Apply()
            {
                Directory.CreateDirectory(DataFolder);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
            }
        }
    }
}

namespace Android.Webkit
{
    // A page is not fetched: loading one posts its events to the client and runs its scripts in Jint,
    // where window.localStorage, window.history and the added interfaces exist.
    public class WebView : View
    {
        readonly List<string> _history = new();
        readonly Jint.Engine _engine = new();
        WebViewClient _client = new();

        public WebView()
        {
            // localStorage lives only in this WebView's engine, so it is lost with the WebView and
            // nothing reaches the data folder, unlike Android's DOM storage. history.back goes
            // through GoBack.
            _engine.SetValue("goBack", new Action(GoBack)).Execute(@"
                var window = globalThis, history = { back: function () { goBack(); } }, localStorage = {
                    items: {},
                    getItem: function (key) { return key in this.items ? this.items[key] : null; },
                    setItem: function (key, value) { this.items[key] = String(value); },
                    removeItem: function (key) { delete this.items[key]; }
                };");
        }

        /// <summary>
        /// These settings are only kept: scripts run whether or not JavaScriptEnabled is set, and
        /// DomStorageEnabled changes nothing, unlike Android.
        /// </summary>
        public WebSettings Settings { get; } = new();

        public void SetWebViewClient(WebViewClient client) => _client = client;

        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => _engine.SetValue(interfaceName, obj);

        /// <summary>
        /// No page is fetched: a URL only reaches the client's events and one screen line, unlike
        /// Android, which downloads and renders it.
        /// </summary>
        public void LoadUrl(string url)
        {
            if (url.StartsWith("javascript:"))
            {
                Device.Post(() => RunScript(url.Substring("javascript:".Length)));
                return;
            }
            _history.Add(url);
            Open(url);
        }

        public void Reload() => Open(_history[^1]);

        public void EvaluateJavascript(string script, IValueCallback resultCallback) =>
            Device.Post(() => resultCallback?.OnReceiveValue(new Java.Lang.Object(RunScript(script))));

        internal string RunScript(string script) => JsonSerializer.Serialize(_engine.Evaluate(script).ToObject());

        void GoBack()
        {
            if (_history.Count < 2)
                return;
            _history.RemoveAt(_history.Count - 1);
            Open(_history[^1]);
        }

        void Open(string url) => Device.Post(() =>
        {
            if (!Device.Activities.Contains(Context as Activity))
                return;
            // Only the page's own URL goes through ShouldInterceptRequest, and whatever it returns
            // is dropped; Android asks for each resource and serves a returned response.
            _client.ShouldInterceptRequest(this, new Request { Url = Net.Uri.Parse(url) });
            _client.OnPageStarted(this, url, null);
            Device.Show("page: " + url);
            _client.OnPageFinished(this, url);
        });

        class Request : IWebResourceRequest
        {
            public Net.Uri Url { get; init; }
        }
    }
}
