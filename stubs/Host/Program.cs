// Stands in for the phone (the host console): starts the app's process on the stand-in Android
// host, starts its launcher activity, prints the screen, then reads the user's taps, typing and the
// phone's events (Home, pushes, broadcasts, Bluetooth, steps, the fingerprint, readers in range,
// location, photos) from standard input and prints the screen after each.
// Start: dotnet run --project stubs/Host -- [--data DIR] [--server URL] [--site FILE]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.StandIn;
using Android.Views;
using Firebase.Messaging;

namespace StandIn.Host
{
    /// <summary>
    /// The host console: does the phone's part for the app.
    /// </summary>
    public static class HostProgram
    {
        private const string ServerVariable = "SYSDEV_LOCAL_URL";
        private const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";
        private static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds(10);
        private static int toastsShown;
        private static int crashesShown;
        private static int readerEventsShown;

        /// <summary>
        /// Runs the console: options --data DIR (the app's data folder), --server URL (the service
        /// the app calls, else SYSDEV_LOCAL_URL as set) and --site FILE (the site of the readers).
        /// </summary>
        public static int Main(string[] args)
        {
            string data = null;
            string site = null;
            for (int i = 0; i < args.Length; i += 2)
            {
                switch (i + 1 < args.Length ? args[i] : null)
                {
                    case "--data":
                        data = args[i + 1];
                        break;
                    case "--server":
                        Environment.SetEnvironmentVariable(ServerVariable, args[i + 1]);
                        break;
                    case "--site":
                        site = args[i + 1];
                        break;
                    default:
                        Console.Error.WriteLine("usage: StandIn.Host [--data DIR] [--server URL] [--site FILE]");
                        return 2;
                }
            }
            if (data != null)
            {
                HostState.DataDir = Path.GetFullPath(data);
            }
            // Each run is the phone from boot: what the system keeps in memory (alarms, jobs,
            // geofences) starts empty, and an app that has run before gets BOOT_COMPLETED.
            bool ranBefore = Directory.Exists(HostState.DataDir) && Directory.EnumerateFileSystemEntries(HostState.DataDir).Any();
            Directory.CreateDirectory(HostState.DataDir);
            Console.WriteLine("data: " + HostState.DataDir);
            Console.WriteLine("server: " + (Environment.GetEnvironmentVariable(ServerVariable) ?? "(the app's own)"));
            // Until the views area sets it, options menus are plain stand-in menus.
            HostState.MenuFactory = HostState.MenuFactory ?? (context => new Android.StandIn.Menu());
            try
            {
                Console.WriteLine("readers: " + string.Join(", ", Android.StandIn.Readers.StandInReaders.Load(site).Select(r => r.Name)));
                HostState.StartApplication(Assembly.Load(new AssemblyName(AppResources.AppAssemblyName)));
                if (ranBefore)
                {
                    HostState.SendBroadcast(new Intent(Intent.ActionBootCompleted));
                }
                HostState.StartMainActivity();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                return 1;
            }
            // The launcher may move on by a timer of its own: wait for a longer quiet spell.
            Settle(1500);
            Console.Write(Screen());
            bool echo = Console.IsInputRedirected;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = Split(line);
                if (words.Count == 0)
                {
                    continue;
                }
                if (echo)
                {
                    Console.WriteLine("> " + line);
                }
                if (words[0] == "quit")
                {
                    break;
                }
                try
                {
                    Execute(words);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                }
                Settle(300);
                Console.Write(Screen());
            }
            return 0;
        }

        /// <summary>
        /// Runs one command (its first word names it).
        /// </summary>
        public static void Execute(List<string> w)
        {
            switch (w[0])
            {
                case "tap":
                    var view = Find(Word(w, 1, "ID [ROW|HH:MM]"));
                    int? row = w.Count > 2 ? (w[2].Contains(':') ? (int)TimeSpan.Parse(w[2]).TotalMinutes : int.Parse(w[2])) : (int?)null;
                    HostState.Run(() => ScreenDump.Tap(view, row));
                    break;
                case "type":
                    var field = Find(Word(w, 1, "ID TEXT"));
                    string text = string.Join(" ", w.Skip(2));
                    HostState.Run(() => ScreenDump.Type(field, text));
                    break;
                case "check":
                    var box = Find(Word(w, 1, "ID"));
                    HostState.Run(() => ScreenDump.Check(box));
                    break;
                case "scroll":
                    // The user scrolls the view to its end (e.g. reads a licence page through).
                    var scrolled = Find(Word(w, 1, "ID"));
                    HostState.Run(() => scrolled.ScrollTo(0, 100000));
                    break;
                case "back":
                    HostState.PressBack();
                    break;
                case "home":
                    HostState.PressHome();
                    break;
                case "button":
                    if (!HostState.PressDialogButton(Word(w, 1, "positive|negative|neutral")))
                    {
                        throw new InvalidOperationException("no " + w[1] + " button on screen");
                    }
                    break;
                case "menu":
                    string name = string.Join(" ", w.Skip(1));
                    var item = HostState.Invoke(() => ScreenDump.FindMenuItem(HostState.OptionsMenuOf(HostState.CurrentActivity), name))
                        ?? throw new ArgumentException("no menu item " + name);
                    HostState.SelectMenuItem(item);
                    break;
                case "start":
                    HostState.Run(() => HostState.StartActivity(Word(w, 1, "ACTIVITY")));
                    break;
                case "push":
                    Push(w.Skip(1));
                    break;
                case "broadcast":
                    HostState.Run(() => HostState.SendBroadcast(new Intent(Word(w, 1, "ACTION"))));
                    break;
                case "bluetooth":
                    bool on = Word(w, 1, "on|off") == "on";
                    if (!on && w[1] != "off")
                    {
                        throw new ArgumentException("usage: bluetooth on|off");
                    }
                    HostState.Run(() => HostState.SetBluetooth(on));
                    break;
                case "step":
                    int steps = w.Count > 1 ? int.Parse(w[1]) : 1;
                    for (int i = 0; i < steps; i++)
                    {
                        HostState.SendSensorEvent(Android.Hardware.SensorType.StepDetector, 1f);
                    }
                    break;
                case "fingerprint":
                    if (!new[] { "ok", "wrong", "none", "pin" }.Contains(Word(w, 1, "ok|wrong|none|pin")))
                    {
                        throw new ArgumentException("usage: fingerprint ok|wrong|none|pin");
                    }
                    HostState.Fingerprint = w[1];
                    break;
                case "near":
                    int rssi = int.Parse(Word(w, 2, "READER RSSI"));
                    if (!HostState.Invoke(() => Radio.SetNear(w[1], rssi)))
                    {
                        throw new ArgumentException("no reader " + w[1]);
                    }
                    break;
                case "away":
                    HostState.Run(() =>
                    {
                        if (w.Count > 1)
                        {
                            Radio.SetAway(w[1]);
                        }
                        else
                        {
                            Radio.SetAway();
                        }
                    });
                    break;
                case "at":
                    double latitude = double.Parse(Word(w, 1, "LAT LON"), CultureInfo.InvariantCulture);
                    double longitude = double.Parse(Word(w, 2, "LAT LON"), CultureInfo.InvariantCulture);
                    HostState.Run(() => HostState.SetLocation(latitude, longitude));
                    break;
                case "photo":
                    Photo(Word(w, 1, "FILE"));
                    break;
                case "notify":
                    int id = int.Parse(Word(w, 1, "ID"));
                    int action = w.Count > 2 ? int.Parse(w[2]) : -1;
                    if (!HostState.Invoke(() => HostState.TapNotification(id, action)))
                    {
                        throw new ArgumentException("no notification " + id + (action >= 0 ? " action " + action : ""));
                    }
                    break;
                case "wait":
                    Thread.Sleep(int.Parse(Word(w, 1, "MS")));
                    break;
                case "screen":
                    break;
                default:
                    throw new ArgumentException("unknown command " + w[0]
                        + " (tap, type, check, back, home, button, menu, start, push, broadcast, bluetooth, step, fingerprint, near, away, at, photo, notify, wait, screen, quit)");
            }
        }

        /// <summary>
        /// Splits a command line into words at spaces; quotes ("…" or '…') keep spaces in a word
        /// and are dropped, so KEY="a b" gives the word KEY=a b.
        /// </summary>
        public static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool inWord = false;
            char quote = '\0';
            foreach (char c in line)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                    else
                    {
                        word.Append(c);
                    }
                }
                else if (c == '"' || c == '\'')
                {
                    quote = c;
                    inWord = true;
                }
                else if (char.IsWhiteSpace(c))
                {
                    if (inWord)
                    {
                        words.Add(word.ToString());
                        word.Clear();
                        inWord = false;
                    }
                }
                else
                {
                    word.Append(c);
                    inWord = true;
                }
            }
            if (inWord)
            {
                words.Add(word.ToString());
            }
            return words;
        }

        /// <summary>
        /// Everything on the screen: the activity, its visible fragments and views, the options
        /// menu, dialogs, balloons, the progress overlay, the toasts since the last print and the
        /// notifications; then what the readers granted or refused and the crashes since the last
        /// print.
        /// </summary>
        public static string Screen()
        {
            return HostState.Invoke(() =>
            {
                var sb = new StringBuilder();
                var activity = HostState.InBackground ? null : HostState.CurrentActivity;
                sb.AppendLine("== " + (activity == null ? "(no activity)" : activity is ExternalActivity ? activity.ToString() : activity.GetType().Name));
                if (activity is AndroidX.Fragment.App.FragmentActivity owner)
                {
                    var fragments = new List<string>();
                    AddFragments(owner.SupportFragmentManager, fragments);
                    if (fragments.Count > 0)
                    {
                        sb.AppendLine("fragments: " + string.Join(", ", fragments));
                    }
                }
                sb.Append(ScreenDump.Describe(HostState.ContentViewOf(activity)));
                string menu = ScreenDump.DescribeMenu(HostState.OptionsMenuOf(activity), "  ");
                if (menu.Length > 0)
                {
                    sb.AppendLine("menu:").Append(menu);
                }
                foreach (var dialog in HostState.ShownDialogs())
                {
                    var shown = HostState.DescribeDialog(dialog);
                    sb.AppendLine("dialog: " + shown.Item2);
                    sb.Append(ScreenDump.Describe(shown.Item1, "  "));
                }
                lock (HostState.Balloons)
                {
                    foreach (var balloon in HostState.Balloons)
                    {
                        sb.AppendLine("balloon at [" + (balloon.Anchor == null ? "-" : ScreenDump.IdName(balloon.Anchor)) + "]: \"" + balloon.Text + "\"");
                    }
                }
                if (HostState.Progress != null)
                {
                    sb.AppendLine("progress: \"" + HostState.Progress + "\"");
                }
                lock (HostState.Toasts)
                {
                    for (; toastsShown < HostState.Toasts.Count; toastsShown++)
                    {
                        sb.AppendLine("toast: \"" + HostState.Toasts[toastsShown] + "\"");
                    }
                }
                lock (HostState.Notifications)
                {
                    foreach (var n in HostState.Notifications.OrderBy(p => p.Key))
                    {
                        sb.AppendLine("notification " + n.Key + ": " + n.Value);
                    }
                }
                var events = Android.StandIn.Readers.StandInReaders.Events;
                for (; readerEventsShown < events.Count; readerEventsShown++)
                {
                    sb.AppendLine("reader: " + events[readerEventsShown]);
                }
                lock (HostState.Crashes)
                {
                    for (; crashesShown < HostState.Crashes.Count; crashesShown++)
                    {
                        var e = HostState.Crashes[crashesShown];
                        sb.AppendLine("crash: " + e.GetType().Name + ": " + e.Message);
                    }
                }
                return sb.ToString();
            });
        }

        private static void AddFragments(AndroidX.Fragment.App.FragmentManager manager, List<string> names)
        {
            foreach (var f in manager.Fragments.Where(f => f.IsVisible))
            {
                names.Add(f.GetType().Name);
                AddFragments(f.ChildFragmentManager, names);
            }
        }

        /// <summary>
        /// Waits until the phone has been quiet for settleMillis (at most IdleTimeout).
        /// </summary>
        private static void Settle(long settleMillis)
        {
            if (!HostState.WaitIdle(IdleTimeout, 200, settleMillis))
            {
                Console.WriteLine("(still busy after " + IdleTimeout.TotalSeconds + " s)");
            }
        }

        /// <summary>
        /// The word at index, or an error naming what the command takes.
        /// </summary>
        private static string Word(List<string> w, int index, string takes)
        {
            if (index >= w.Count)
            {
                throw new ArgumentException("usage: " + w[0] + " " + takes);
            }
            return w[index];
        }

        /// <summary>
        /// The visible view of that Resource.Id name where a touch can go: the top dialog while
        /// one shows, else the balloons and the current activity.
        /// </summary>
        private static View Find(string idName)
        {
            return HostState.Invoke(() =>
            {
                var roots = new List<View>();
                var dialog = HostState.ShownDialogs().LastOrDefault();
                if (dialog != null)
                {
                    roots.Add(HostState.DescribeDialog(dialog).Item1);
                }
                else
                {
                    lock (HostState.Balloons)
                    {
                        roots.AddRange(HostState.Balloons.Select(b => b.ContentView).Reverse());
                    }
                    roots.Add(HostState.ContentViewOf(HostState.CurrentActivity));
                }
                return roots.Where(r => r != null).Select(r => ScreenDump.FindByIdName(r, idName)).FirstOrDefault(v => v != null);
            }) ?? throw new ArgumentException("no view " + idName + " on screen");
        }

        /// <summary>
        /// Delivers a push message with the KEY=VALUE data pairs to the app's messaging service,
        /// on a worker thread as Firebase does.
        /// </summary>
        private static void Push(IEnumerable<string> pairs)
        {
            var builder = new RemoteMessage.Builder("host");
            foreach (string pair in pairs)
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0)
                {
                    throw new ArgumentException("not KEY=VALUE: " + pair);
                }
                builder.AddData(pair.Substring(0, eq), pair.Substring(eq + 1));
            }
            var service = HostState.ServiceFor(MessagingEvent) as FirebaseMessagingService
                ?? throw new InvalidOperationException("the app declares no messaging service");
            var message = builder.Build();
            Task.Run(() => service.OnMessageReceived(message)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Answers the camera or gallery on top with the file: the camera writes it where the app
        /// asked (MediaStore.ExtraOutput); a picker hands back its media store URI.
        /// </summary>
        private static void Photo(string file)
        {
            string path = Path.GetFullPath(file);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("no file " + path);
            }
            var request = HostState.Invoke(() => (HostState.CurrentActivity as ExternalActivity)?.Intent)
                ?? throw new InvalidOperationException("no camera or gallery is open");
            var asked = request.Action == Intent.ActionChooser ? request.Extras?.Get(Intent.ExtraIntent) as Intent ?? request : request;
            var output = asked.Extras?.Get(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
            if (output == null)
            {
                HostState.AnswerExternal(Result.Ok, new Intent().SetData(Android.Net.Uri.Parse(HostState.AddMediaImage(path))));
                return;
            }
            string target = FilePath(output.ToString()) ?? throw new InvalidOperationException("cannot write to " + output);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(path, target, true);
            HostState.AnswerExternal(Result.Ok, null);
        }

        /// <summary>
        /// The file of a file:// or FileProvider (content://AUTHORITY/root/PATH) URI, or null.
        /// </summary>
        private static string FilePath(string uri)
        {
            if (uri.StartsWith("file://", StringComparison.Ordinal))
            {
                return Uri.UnescapeDataString(uri.Substring("file://".Length));
            }
            int root = uri.IndexOf("/root/", StringComparison.Ordinal);
            return uri.StartsWith("content://", StringComparison.Ordinal) && root > 0 ? Uri.UnescapeDataString(uri.Substring(root + "/root".Length)) : null;
        }
    }
}
