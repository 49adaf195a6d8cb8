// Stand-in for Mono.Android: the types and members of the Android API that the app calls, run
// by the headless device in Device.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using CP.Dro.ViewAdv;
using Headless;

namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Drawable
        {
            public const int IcDialogAlert = 0x01080027;
            public const int IcDialogInfo = 0x0108009b;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }
}

namespace Android.Net
{
    /// <summary>The device's network switch, which Xamarin.Essentials' Connectivity reads.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public static bool NetworkOn = true;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
}

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";

        public string GetString(int resId) => Device.Current.Strings[resId];

        public Java.Lang.Object GetSystemService(string name) => name == InputMethodService ? new InputMethodManager() : null;
    }
}

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        internal View Content;
        internal Activity Caller;
        internal int RequestCode;
        internal Result ResultCode = Result.Canceled;

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public View CurrentFocus => Device.Current.Focus;
        public void SetContentView(int layoutResID) => Content = LayoutInflater.From(this).Inflate(layoutResID, null, false);
        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);
        public void RunOnUiThread(Action action) => Device.Current.Looper.RunOnUiThread(action);
        public void StartActivityForResult(Type type, int requestCode) => Device.Current.Launch(type, this, requestCode);
        public void SetResult(Result resultCode) => ResultCode = resultCode;
        public void Finish() => Device.Current.Finish(this);
    }
}

namespace Android.Graphics
{
    /// <summary>A colour, known by its name or its "#AARRGGBB" string.</summary>
    public struct Color
    {
        private readonly string name;
        private Color(string name) { this.name = name; }

        public static Color Blue => new Color("Blue");
        public static Color LimeGreen => new Color("LimeGreen");
        public static Color Red => new Color("Red");
        public static Color Orange => new Color("Orange");
        public static Color LightGray => new Color("LightGray");
        /// <summary>
        /// Any string is accepted in this stub, unlike Android, which throws on a colour it cannot
        /// parse.
        /// </summary>
        public static Color ParseColor(string colorString) => new Color(colorString.ToUpperInvariant());
        public override string ToString() => name;
    }
}

namespace Android.Views
{
    public enum SoftInput { StateHidden = 2 }

    public class View : Java.Lang.Object
    {
        internal string IdName;
        internal Color? Background;
        public int Id { get; set; }
        public Context Context { get; internal set; }
        public Java.Lang.Object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public IBinder WindowToken { get; } = new Binder();
        public event EventHandler Click;

        public void SetBackgroundColor(Color color) => Background = color;
        public T FindViewById<T>(int id) where T : View => Device.Views(this).OfType<T>().FirstOrDefault(v => v.Id == id);

        public bool PerformClick()
        {
            // A disabled view fires no Click here, unlike Android, whose PerformClick calls the
            // listener whatever the enabled state and returns whether one was called.
            if (Enabled) Click?.Invoke(this, EventArgs.Empty);
            return Enabled;
        }

        private class Binder : Java.Lang.Object, IBinder
        {
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();
    }

    /// <summary>Builds the views of the app's own layout files, found by their Resource ids.</summary>
    public class LayoutInflater
    {
        private static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        private Context context;

        public static LayoutInflater From(Context context) => new LayoutInflater { context = context };

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = Build(XDocument.Load(Device.Current.Layout(resource)).Root);
            // A null root with attachToRoot set throws here, and the inflated view is returned;
            // Android skips attaching to a null root and returns the root after attaching.
            if (attachToRoot) root.Children.Add(view);
            return view;
        }

        private View Build(XElement e)
        {
            View view = e.Name.LocalName.Split('.').Last() switch
            {
                "TextView" => new TextView(),
                "EditText" => new EditText(),
                "EditTextAdv" => new EditTextAdv(),
                "Button" => new Button(),
                "CheckBox" => new CheckBox(),
                "ListView" => new ListView(),
                "Toolbar" => new Toolbar(),
                _ => new ViewGroup(),
            };
            view.Context = context;
            string id = (string)e.Attribute(A + "id");
            if (id != null)
            {
                view.IdName = id.Substring(id.IndexOf('/') + 1);
                view.Id = Device.Current.Ids[view.IdName];
            }
            if (view is TextView text) text.Text = Device.Current.Text((string)e.Attribute(A + "text")) ?? "";
            foreach (XElement child in e.Elements()) ((ViewGroup)view).Children.Add(Build(child));
            return view;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Done = 6 }

    public enum HideSoftInputFlags { NotAlways = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>Puts the keyboard down; a null token names no window, and nothing is hidden.</summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            if (windowToken == null || !Device.Current.KeyboardUp) return false;
            Device.Current.KeyboardUp = false;
            return true;
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        internal Color? TextColor;
        public string Text { get; set; } = "";
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetTextColor(Color color) => TextColor = color;
        public void OnEditorAction(ImeAction actionCode) => EditorAction?.Invoke(this, new EditorActionEventArgs(actionCode));

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(ImeAction actionId) { ActionId = actionId; }
            public ImeAction ActionId { get; }
            public bool Handled { get; set; } = true;
        }
    }

    public class EditText : TextView
    {
    }

    public class Button : TextView
    {
    }

    public class CheckBox : Button
    {
        public bool Checked { get; set; }
    }

    public class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }

    /// <summary>Draws a row for each item through its adapter, handing back a row's old view.</summary>
    public class ListView : AdapterView
    {
        private BaseAdapter adapter;
        internal readonly List<View> Rows = new List<View>();
        public event EventHandler<ItemClickEventArgs> ItemClick;

        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                // A null adapter throws here, unlike Android's ListView, which accepts null and
                // shows no rows.
                adapter.Changed += Draw;
                Rows.Clear();
                Draw();
            }
        }

        private void Draw()
        {
            var old = new List<View>(Rows);
            Rows.Clear();
            for (int i = 0; i < adapter.Count; i++) Rows.Add(adapter.GetView(i, i < old.Count ? old[i] : null, this));
        }

        internal void PerformItemClick(int position)
        {
            if (position < 0 || position >= Rows.Count) throw new ArgumentOutOfRangeException(nameof(position));
            ItemClick?.Invoke(this, new ItemClickEventArgs(position));
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public enum ToastLength { Long = 1 }

    public class Toast : Java.Lang.Object
    {
        private string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => Device.Current.Toasts.Add(text);
    }
}
