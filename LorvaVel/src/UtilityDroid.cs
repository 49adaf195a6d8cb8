/*
 * Adds a HideKeyboard extension that closes the soft keyboard for the focused view of an Activity,
 * and does nothing for any other Context.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Views.InputMethods;
using Xamarin.Essentials;
using Android;

namespace LorvaVel
{
    public static class UtilityDroid
    {
        public static void HideKeyboard(this Context context)
        {
            var inputMethodManager = context.GetSystemService(Context.InputMethodService) as InputMethodManager;

            if (inputMethodManager != null && context is Activity activity)
            {
                // Passes a null token when nothing has focus.
                var token = activity.CurrentFocus == null ? null : activity.CurrentFocus.WindowToken;
                inputMethodManager.HideSoftInputFromWindow(token, HideSoftInputFlags.NotAlways);
            }
        }

    }
}
