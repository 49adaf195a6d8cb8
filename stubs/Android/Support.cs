// Stand-ins for the Android-only libraries that the app calls: the v7 support library
// (AppCompatActivity, AlertDialog, Toolbar), AndHUD, CP.Dro.ViewAdv's EditTextAdv, and
// Xamarin.Essentials' device APIs, all kept by the headless device in Device.cs.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Support.V7.Widget;
using Headless;

namespace Android.Support.V7.Widget
{
    public class Toolbar : Android.Views.ViewGroup
    {
        public string Title { get; set; }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity
    {
        /// <summary>The toolbar takes the activity's label as its title.</summary>
        public void SetSupportActionBar(Toolbar toolbar) =>
            toolbar.Title = Device.Current.Text(GetType().GetCustomAttribute<ActivityAttribute>()?.Label);
    }

    /// <summary>A dialog: a button whose text is empty is not shown; a click closes it.</summary>
    public class AlertDialog : Java.Lang.Object
    {
        public string Title, Message;
        public string[] Items;
        public int Icon;
        public bool Cancelable = true;
        /// <summary>The neutral, negative and positive buttons, whose Which are -3, -2 and -1.</summary>
        public readonly (string Text, EventHandler<DialogClickEventArgs> Handler)[] Buttons =
            new (string, EventHandler<DialogClickEventArgs>)[3];
        private EventHandler<DialogClickEventArgs> itemsHandler;

        public event EventHandler CancelEvent;

        public void SetCancelable(bool flag) => Cancelable = flag;

        /// <summary>Closes the dialog without an answer, as back or a touch outside does.</summary>
        public void Cancel()
        {
            Device.Current.Dialogs.Remove(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Show() => Device.Current.Dialogs.Add(this);

        public void Press(string label)
        {
            int i = Array.FindIndex(Buttons, b => !string.IsNullOrEmpty(b.Text) && b.Text == label);
            if (i < 0) throw new ArgumentException("no button " + label);
            Click(Buttons[i].Handler, i - 3);
        }

        public void Choose(int which)
        {
            if (Items == null || which < 0 || which >= Items.Length) throw new ArgumentException("no item " + which);
            Click(itemsHandler, which);
        }

        private void Click(EventHandler<DialogClickEventArgs> handler, int which)
        {
            Device.Current.Dialogs.Remove(this);
            handler?.Invoke(this, new DialogClickEventArgs(which));
        }

        public class Builder
        {
            private readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context) { }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetIcon(int iconId) { dialog.Icon = iconId; return this; }
            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons[0] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons[1] = (text, handler); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons[2] = (text, handler); return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { dialog.Items = items; dialog.itemsHandler = handler; return this; }
            public AlertDialog Create() => dialog;

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }
}

namespace AndroidHUD
{
    public enum MaskType { Black = 2 }

    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();

        public void Show(Context context, string status = null, MaskType maskType = MaskType.Black) =>
            Device.Current.Hud = (status ?? "wait") + ", mask " + maskType;

        public void Dismiss(Context context = null) => Device.Current.Hud = null;
    }
}

namespace CP.Dro.ViewAdv
{
    public class EditTextAdv : Android.Widget.EditText
    {
    }
}

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        public static string Get(string key, string defaultValue) =>
            Device.Current.Preferences.TryGetValue(key, out string value) ? value : defaultValue;
        public static void Set(string key, string value) => Device.Current.Preferences[key] = value;
        public static void Remove(string key) => Device.Current.Preferences.Remove(key);
    }

    public static class SecureStorage
    {
        public static Task SetAsync(string key, string value)
        {
            Device.Current.SecureStorage[key] = value;
            return Task.CompletedTask;
        }

        public static Task<string> GetAsync(string key) => Task.FromResult(Device.Current.SecureStorage.GetValueOrDefault(key));
        public static bool Remove(string key) => Device.Current.SecureStorage.Remove(key);
    }

    public enum NetworkAccess { None = 1, Internet = 4 }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => ConnectivityManager.NetworkOn ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class Platform
    {
        /// <summary>The device asks for no permission at run time, so no request waits for this answer.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}
