// Stand-in for the Android device: a plain headless phone that runs the app's own code. It keeps
// the activities, dialogs, toasts, HUD, keyboard and storage, runs the UI thread's looper, takes
// the launcher's typed commands and prints the screen as text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Net;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Headless
{
    public class Device
    {
        public static Device Current;
        public readonly Looper Looper = new Looper();
        public readonly List<Activity> Activities = new List<Activity>();
        public readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        public readonly List<string> Toasts = new List<string>();
        public readonly Dictionary<string, string> Preferences = new Dictionary<string, string>();
        public readonly Dictionary<string, string> SecureStorage = new Dictionary<string, string>();
        public string Hud;
        public bool KeyboardUp;
        public View Focus;
        internal readonly Dictionary<string, int> Ids;
        internal readonly Dictionary<int, string> Strings;
        private readonly Dictionary<string, int> layouts, stringIds;
        private readonly Type launcher;

        public Device(Assembly app)
        {
            Current = this;
            ConnectivityManager.NetworkOn = true;
            Type resource = app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName);
            Dictionary<string, int> Consts(string kind) =>
                resource.GetNestedType(kind).GetFields().ToDictionary(f => f.Name, f => (int)f.GetValue(null));
            Ids = Consts("Id");
            layouts = Consts("Layout");
            stringIds = Consts("String");
            Strings = XDocument.Load(Resources("values/strings.xml")).Root.Elements("string")
                .ToDictionary(e => stringIds[(string)e.Attribute("name")], e => e.Value);
            launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        }

        public Activity Top => Activities.LastOrDefault();

        internal static string Resources(string file) => Path.Combine(AppContext.BaseDirectory, "Resources", file);

        internal string Layout(int id) => Resources("layout/" + layouts.First(l => l.Value == id).Key + ".xml");

        /// <summary>A literal, or the text of an "@string/name" reference.</summary>
        internal string Text(string value) =>
            value != null && value.StartsWith("@string/") ? Strings[stringIds[value.Substring(8)]] : value;

        internal static IEnumerable<View> Views(View view)
        {
            if (view == null) yield break;
            yield return view;
            if (view is ViewGroup group)
                foreach (View child in group.Children.ToList())
                    foreach (View v in Views(child)) yield return v;
        }

        /// <summary>The view with that id (any, for a null id) on the screen; an open dialog takes the input.</summary>
        public T View<T>(string id) where T : View
        {
            if (Dialogs.Count > 0) throw new InvalidOperationException("a dialog is open");
            return Views(Top?.Content).OfType<T>().FirstOrDefault(v => id == null || v.IdName == id)
                ?? throw new ArgumentException("no " + typeof(T).Name + " " + id + " on the screen");
        }

        public void Start() => Looper.Run(() => Launch(launcher, null, 0));

        internal void Launch(Type type, Activity caller, int requestCode) => Looper.Post(_ =>
        {
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            Activities.Add(activity);
            activity.OnCreate(null);
            activity.OnResume();
        }, null);

        internal void Finish(Activity activity)
        {
            Activities.Remove(activity);
            Focus = null;
            if (activity.Caller != null)
                Looper.Post(_ => activity.Caller.OnActivityResult(activity.RequestCode, activity.ResultCode, null), null);
        }

        /// <summary>Runs one typed command, then the work it starts, until the app waits for input.</summary>
        public void Command(string line)
        {
            string[] w = line.Split(' ', 3);
            string arg = w.Length > 1 ? w[1] : "";
            Looper.Run(() =>
            {
                switch (w[0])
                {
                    case "type":
                        var field = View<TextView>(arg);
                        field.Text = w.Length > 2 ? w[2] : "";
                        Focus = field;
                        KeyboardUp = true;
                        break;
                    case "click": View<View>(arg).PerformClick(); break;
                    case "check": View<CheckBox>(arg).Checked ^= true; break;
                    case "done": View<TextView>(arg).OnEditorAction(ImeAction.Done); break;
                    case "item": View<ListView>(null).PerformItemClick(int.Parse(arg)); break;
                    case "press": Dialogs.Last().Press(arg); break;
                    case "choose": Dialogs.Last().Choose(int.Parse(arg)); break;
                    case "network": ConnectivityManager.NetworkOn = arg == "on"; break;
                    case "back":
                        if (Dialogs.Count > 0)
                        {
                            if (Dialogs.Last().Cancelable) Dialogs.Last().Cancel();
                        }
                        else if (KeyboardUp) KeyboardUp = false;
                        else if (Top != null) Finish(Top);
                        break;
                    case "restart":
                        Activities.Clear();
                        Dialogs.Clear();
                        Looper.Abandon();
                        Hud = null;
                        KeyboardUp = false;
                        Focus = null;
                        Launch(launcher, null, 0);
                        break;
                    default: throw new ArgumentException("unknown command: " + line);
                }
            });
        }

        /// <summary>The screen as text; the toasts shown since the last call are printed once.</summary>
        public string Screen()
        {
            var s = new StringBuilder(Top == null ? "(the app is closed)\n" : "== " + Top.GetType().Name + " ==\n");
            foreach (View v in Views(Top?.Content).Where(v => v.IdName != null))
            {
                s.AppendLine(v.IdName + ": " + Show(v));
                if (v is ListView list)
                    for (int i = 0; i < list.Rows.Count; i++)
                        s.AppendLine("  #" + i + Show(list.Rows[i]) + " " +
                            string.Join(" | ", Views(list.Rows[i]).OfType<TextView>().Select(Show)));
            }
            foreach (AlertDialog d in Dialogs)
            {
                s.AppendLine("[dialog" + (d.Icon == Android.Resource.Drawable.IcDialogAlert ? " (!)" : "") + "] " + d.Title);
                if (d.Message != null) s.AppendLine("  " + d.Message);
                for (int i = 0; d.Items != null && i < d.Items.Length; i++) s.AppendLine("  " + i + ". " + d.Items[i]);
                string buttons = string.Concat(d.Buttons.Where(b => !string.IsNullOrEmpty(b.Text)).Select(b => "[" + b.Text + "] "));
                if (buttons != "") s.AppendLine("  " + buttons);
            }
            Toasts.ForEach(t => s.AppendLine("[toast] " + t));
            Toasts.Clear();
            if (Hud != null) s.AppendLine("[HUD] " + Hud);
            if (KeyboardUp) s.AppendLine("[keyboard up]");
            return s.ToString();
        }

        private static string Show(View v) =>
            (v is CheckBox c ? (c.Checked ? "[x] " : "[ ] ") : "") + ((v as TextView)?.Text ?? (v as Toolbar)?.Title)
            + (v is TextView { TextColor: { } k } ? " {" + k + "}" : "") + (v.Background is { } b ? " {bg " + b + "}" : "")
            + (v.Enabled ? "" : " (disabled)");
    }

    /// <summary>
    /// The UI thread's looper. RunOnUiThread and the continuations of the app's awaits come here;
    /// async void handlers are counted, so the device knows when they are done. Those left waiting
    /// on a dialog by a restart never are, and no longer count.
    /// </summary>
    public class Looper : SynchronizationContext
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private int pending, abandoned;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        public override void OperationStarted() => Interlocked.Increment(ref pending);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref pending);
            abandoned = Math.Min(abandoned, pending);
        }

        /// <summary>Between commands every pending handler waits for the user; some now wait for ever.</summary>
        internal void Abandon() => abandoned = pending;

        internal void RunOnUiThread(Action action)
        {
            if (Current == this) action();
            else queue.Add(action);
        }

        /// <summary>
        /// Runs the action with this thread as the UI thread, then what it posts, until the app's
        /// async handlers are done or wait on an open dialog; after 30 seconds the app hangs.
        /// </summary>
        internal void Run(Action action)
        {
            SynchronizationContext old = Current;
            SetSynchronizationContext(this);
            try
            {
                action();
                for (DateTime end = DateTime.Now.AddSeconds(30); ;)
                {
                    if (queue.TryTake(out Action work, 20)) work();
                    else if (pending <= abandoned || Device.Current.Dialogs.Count > 0) break;
                    else if (DateTime.Now > end) throw new TimeoutException("the app hangs: a handler still waits after 30 seconds");
                }
            }
            finally
            {
                SetSynchronizationContext(old);
            }
        }
    }
}
