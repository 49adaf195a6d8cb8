/*
 * Shows AlertDialogs for the app in several forms. A chain of ShowDialogAction overloads resolves
 * resource ids to strings and fills in defaults. They all end in one builder method that adds a
 * button only when its label is non-null. ShowDialogAwait wraps a dialog in a
 * TaskCompletionSource, so a caller can await the button the user presses. ShowDialog and
 * ShowDialogConnNotAvailable show a plain message with a single OK button.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using System;
using System.Threading.Tasks;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace LorvaVel
{
    public static class DialogsUtils
    {
        public static AlertDialog ShowDialogAction(Context ctx, int? messageResId, int? titleResId, bool isCancelable, int? positiveButtonTextResId, int? negativeButtonTextResId, Action onPositiveButtonListener)
        {
            void EmptyAction() { }
            // Passes no neutral label, so no neutral button appears. The neutral and negative
            // listeners become no-op actions.
            return ShowDialogAction(ctx, messageResId, titleResId, isCancelable, positiveButtonTextResId, null, negativeButtonTextResId, onPositiveButtonListener, EmptyAction, EmptyAction);
        }

        public static AlertDialog ShowDialogAction(Context ctx, int? messageResId, int? titleResId,bool isCancelable, int? positiveButtonTextResId,int? neutralButtonTextResId, int? negativeButtonTextResId, Action onPositiveButtonListener,Action onNeutralButtonListener,Action onNegativeButtonListener)
        {
            // A null resource id becomes a null string, which makes the final overload leave out
            // that title or button.
            string message = messageResId.HasValue ? ctx.GetString(messageResId.Value) : null;
            string title = titleResId.HasValue ? ctx.GetString(titleResId.Value) : null;
            string positiveButtonText = positiveButtonTextResId.HasValue ? ctx.GetString(positiveButtonTextResId.Value) : null;
            string negativeButtonText = negativeButtonTextResId.HasValue ? ctx.GetString(negativeButtonTextResId.Value) : null;
            string neutralButtonText = neutralButtonTextResId.HasValue ? ctx.GetString(neutralButtonTextResId.Value) : null;

            return ShowDialogAction(ctx,message, title, isCancelable, positiveButtonText, neutralButtonText, negativeButtonText, onPositiveButtonListener, onNeutralButtonListener, onNegativeButtonListener);
        }

        public static AlertDialog ShowDialogAction(Context ctx, string message, string title,bool isCancelable, string positiveButtonText)
        {
            return ShowDialogAction(ctx, message, title, isCancelable, positiveButtonText, null, null, null, null, null);
        }
        public static AlertDialog ShowDialogAction(Context ctx, string message, string title)
        {
            // Gives a non-cancelable dialog with a single "OK" button that does nothing but close.
            return ShowDialogAction(ctx, message, title, false, "OK", null, null, null, null, null);
        }
        public static AlertDialog ShowDialogAction(Context ctx, string message, string title,bool isCancelable, string positiveButtonText, string neutralButtonText, string negativeButtonText, Action onPositiveButtonListener, Action onNeutralButtonListener, Action onNegativeButtonListener)
        {
            AlertDialog.Builder dlg = new AlertDialog.Builder(ctx);
            dlg.SetMessage(message);

            if (title != null)
            {
                dlg.SetTitle(title);
            }

            if (positiveButtonText != null)
            {
                // Listeners are invoked with ?., so a button whose action is null still shows and
                // simply closes the dialog.
                dlg.SetPositiveButton(positiveButtonText, (f, s) =>
                {
                    onPositiveButtonListener?.Invoke();
                });
            }

            if (neutralButtonText != null)
            {
                dlg.SetNeutralButton(neutralButtonText, (f, s) =>
                {
                    onNeutralButtonListener?.Invoke();
                });
            }

            if (negativeButtonText != null)
            {
                dlg.SetNegativeButton(negativeButtonText, (f, s) =>
                {
                    onNegativeButtonListener?.Invoke();
                });
            }

            AlertDialog alertDialog = dlg.Create();
            // Cancelability is set on the created dialog, before Show, so back and outside touches
            // follow isCancelable.
            alertDialog.SetCancelable(isCancelable);
            alertDialog.Show();

            return alertDialog;
        }

        public static Task<MessageResult> ShowDialogAwait(Activity activity, string title, string message, MessageIconType messageIconType = MessageIconType.None, bool isCancelable = true)
        {
            // Offers only an OK button, so the task ends with OK, or with CANCEL when the dialog
            // is cancelled.
            return ShowDialogAwait(activity, title, message, messageIconType, isCancelable, MessageResult.OK);
        }

        /// <summary>
        /// Returns a task that completes with the MessageResult attached to the pressed button.
        /// Labels are the enum names, e.g. "YES". NONE is passed as an empty label to leave that
        /// button out. A dialog cancelled by back or a touch outside gives CANCEL.
        /// </summary>
        public static Task<MessageResult> ShowDialogAwait(Activity activity, string title, string message, MessageIconType messageIconType, bool isCancelable, MessageResult PositiveButton = MessageResult.OK,
                                                                                        MessageResult NegativeButton = MessageResult.NONE, MessageResult NeutralButton = MessageResult.NONE)
        {
            // The returned task completes only when the user acts on the dialog, so awaiting it
            // waits for the user's choice.
            var tcs = new TaskCompletionSource<MessageResult>();
            var builder = new AlertDialog.Builder(activity);

            builder.SetIcon(GetIconFromType(messageIconType));
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetCancelable(isCancelable);

            builder.SetPositiveButton((PositiveButton == MessageResult.NONE) ? string.Empty : PositiveButton.ToString(), delegate (object senderAlert, DialogClickEventArgs args) {
                tcs.SetResult(PositiveButton); });

            builder.SetNegativeButton((NegativeButton == MessageResult.NONE) ? string.Empty : NegativeButton.ToString(), delegate (object a, DialogClickEventArgs c) {
                tcs.SetResult(NegativeButton); });

            builder.SetNeutralButton((NeutralButton == MessageResult.NONE) ? string.Empty : NeutralButton.ToString(), delegate (object a, DialogClickEventArgs c) {
                tcs.SetResult(NeutralButton); });

            // Only Show is posted to the UI thread, so this method can be called from a background
            // thread. The CancelEvent handler is attached to the dialog that Show returns.
            activity.RunOnUiThread(() =>
            {
                builder.Show().CancelEvent += (s, e) => tcs.SetResult(MessageResult.CANCEL);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Maps the icon type to a built-in Android dialog drawable. None falls through to 0, which
        /// AlertDialog treats as no icon.
        /// </summary>
        private static int GetIconFromType(MessageIconType messageIconType)
        {
            // https://android.googlesource.com/platform/frameworks/base/+/master/core/res/res/values/symbols.xml
            var icon = 0;
            switch (messageIconType)
            {
                case MessageIconType.Information:
                    icon = Android.Resource.Drawable.IcDialogInfo;
                    break;
                case MessageIconType.Warning:
                    icon = Android.Resource.Drawable.IcDialogAlert;
                    break;
            }

            return icon;
        }

        public static void ShowDialog(Activity activity, string title, string message, MessageIconType messageIconType = MessageIconType.None, bool isCancelable = true, bool runOnUiThread = false)
        {
            // Show is called directly, so callers must already be on the UI thread.
            var builder = new AlertDialog.Builder(activity);

            builder.SetIcon(GetIconFromType(messageIconType));
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetCancelable(isCancelable);

            // The empty handler is needed to add the button, and a click simply closes the dialog.
            builder.SetPositiveButton("OK", (s, e) => { });


            builder.Show();
        }

        public static void ShowDialogConnNotAvailable(Activity activity)
        {
            ShowDialog(activity, "Connessione", "Nessuna connessione di rete disponibile!", MessageIconType.Warning);
        }

        public enum MessageIconType { None, Information, Warning }
        /// <summary>
        /// Member names are used directly as button labels by ShowDialogAwait.
        /// </summary>
        public enum MessageResult { NONE, OK, CANCEL, ABORT, RETRY, IGNORE, YES, NO }
    }
}
