// The phone in a user's hand, on the stand-in device: launches the app's MainLauncher activity,
// prints what the screen shows, and hands each action read from standard input to the main looper.
// Actions: type ID TEXT, tap ID, back, load URL, js SCRIPT, network off, network on.
using System;
using System.IO;
using Android;
using MaxPID.Droid.Activities;

Device.DataFolder = Path.Combine(AppContext.BaseDirectory, "data");
Device.Launch(typeof(SplashActivity).Assembly);
Device.Run(() => Device.Idle);
string line;
while (Device.Front != null && (line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected)
        Console.WriteLine("> " + line);
    var words = line.Trim().Split(' ', 2);
    var rest = words.Length > 1 ? words[1] : "";
    var field = rest.Split(' ', 2);
    var page = Device.Page;
    var known = words[0] switch
    {
        "type" => Device.Type(field[0], field.Length > 1 ? field[1] : ""),
        "tap" => Device.Tap(rest),
        "back" => Act(Device.Back),
        "load" => page != null && Act(() => page.LoadUrl(rest)),
        "js" => page != null && Act(() => Device.Post(() => Script(rest))),
        "network" when rest is "on" or "off" => Act(() => Device.NetworkOn = rest == "on"),
        _ => false
    };
    if (!known)
        Console.WriteLine($"nothing here for: {line}");
    Device.Run(() => Device.Idle);
}

// A page's script error is the page's: it is printed and the app goes on.
static void Script(string script)
{
    try
    {
        Device.RunScript(script);
    }
    catch (Exception e)
    {
        Console.WriteLine("script error: " + e.Message);
    }
}

static bool Act(Action action)
{
    action();
    return true;
}
