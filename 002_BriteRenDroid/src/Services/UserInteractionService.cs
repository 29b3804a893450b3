/*
 * Every public call is routed through RunOnMainThread. Most of them then look up the top activity
 * at run time and are skipped when there is none or it is finishing. The loader and the latest
 * confirmation dialog are kept in fields, so later calls can update, replace or dismiss them.
 * Alerts, text input dialogs and toasts are shown and not tracked. Resolving the activity only
 * when the work runs means a screen change between the call and its execution lands on the newer
 * activity.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using BriteRen.Common.Enum;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Droid.Extensions;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace BriteRen.Droid.Services
{
    /// <summary>
    /// Dialogs, toasts and the loader are shown on the activity in front, on its UI thread, so
    /// view models may call in from any thread.
    /// </summary>
    public class UserInteractionService : IUserInteractionService
    {
        /// <summary>
        /// The loader and its text view are kept so that a repeated ShowLoader can change the
        /// message in place.
        /// </summary>
        private AlertDialog _loader;
        private TextView _loaderText;
        /// <summary>
        /// Only the latest confirmation dialog is tracked; showing another one dismisses this one
        /// first.
        /// </summary>
        private AlertDialog _confirmationDialog;
        /// <summary>
        /// This handler is bound to the main looper, so work posted from any thread runs on the UI
        /// thread.
        /// </summary>
        private readonly Handler _mainThreadHandler = new Handler(Looper.MainLooper);

        private Activity TopActivity => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        /// <summary>
        /// The alert cannot be cancelled by tapping outside it, so its only exit is the button,
        /// which runs onOkAction if one was given.
        /// </summary>
        public void ShowAlert(string title, string message, Action onOkAction = null, string buttonText = null)
        {
            RunOnUiThread(activity =>
            {
                new AlertDialog.Builder(activity)
                    .SetTitle(title)
                    .SetMessage(message)
                    .SetCancelable(false)
                    .SetPositiveButton(buttonText ?? activity.GetString(Android.Resource.String.Ok), (sender, e) => onOkAction?.Invoke())
                    .Show();
            });
        }

        public void ShowAlert(Exception exception, Action onOkAction = null)
        {
            // A null exception or a blank message falls back to the generic server error text.
            var message = string.IsNullOrWhiteSpace(exception?.Message) ? ErrorResources.ServerErrorMessage : exception.Message;
            ShowAlert(ErrorResources.ServerErrorTitle, message, onOkAction);
        }

        public void ShowConfirmationDialog(string message, Action onYesAction, Action onNoAction = null)
        {
            // Null title and button texts lead to no title and the platform's Yes and No labels.
            ShowConfirmationDialog(null, message, null, onYesAction, null, onNoAction);
        }

        public void ShowConfirmationDialog(string title, string message, string yesMessage, Action onYesAction, string noMessage = null, Action onNoAction = null, bool destructiveYes = false, bool destructiveNo = false)
        {
            RunOnUiThread(activity =>
            {
                // Any confirmation dialog still open is closed before the new one replaces it in
                // the field.
                _confirmationDialog?.Dismiss();
                _confirmationDialog = new AlertDialog.Builder(activity)
                    .SetTitle(title)
                    .SetMessage(message)
                    .SetCancelable(false)
                    .SetPositiveButton(yesMessage ?? activity.GetString(Android.Resource.String.Yes), (sender, e) => onYesAction?.Invoke())
                    .SetNegativeButton(noMessage ?? activity.GetString(Android.Resource.String.No), (sender, e) => onNoAction?.Invoke())
                    .Show();

                // Buttons exist only once the dialog is shown.
                if (destructiveYes)
                {
                    // Red text marks the destructive choice.
                    _confirmationDialog.GetButton((int)Android.Content.DialogButtonType.Positive).SetTextColor(Color.Red);
                }
                if (destructiveNo)
                {
                    _confirmationDialog.GetButton((int)Android.Content.DialogButtonType.Negative).SetTextColor(Color.Red);
                }
            });
        }

        public void ShowTextInputDialog(string title, string placeholder, string confirmMessage, Action<string> onConfirm,
            string cancelMessage = null, Action onCancelAction = null, bool textAllCaps = false)
        {
            RunOnUiThread(activity =>
            {
                var editText = new EditText(activity)
                {
                    Hint = placeholder
                };
                editText.SetSingleLine(true);
                // The caps filter uppercases text as it is typed, not afterwards.
                if (textAllCaps)
                {
                    editText.SetFilters(new IInputFilter[] { new InputFilterAllCaps() });
                }

                // 20 dp is converted for the screen density and truncated to whole pixels; at a
                // density of 3.0 this gives 60 px of side padding around the field.
                var padding = (int)activity.ConvertDpToPixels(20);
                var container = new FrameLayout(activity);
                container.SetPadding(padding, 0, padding, 0);
                container.AddView(editText);

                new AlertDialog.Builder(activity)
                    .SetTitle(title)
                    .SetView(container)
                    .SetCancelable(false)
                    .SetPositiveButton(confirmMessage, (sender, e) => onConfirm?.Invoke(editText.Text))
                    .SetNegativeButton(cancelMessage ?? activity.GetString(Android.Resource.String.Cancel), (sender, e) => onCancelAction?.Invoke())
                    .Show();
            });
        }

        public void ShowToast(string message, ToastDuration duration = ToastDuration.Short)
        {
            RunOnUiThread(activity => Toast.MakeText(activity, message, ToToastLength(duration)).Show());
        }

        /// <summary>
        /// A toast with large text on a dark rounded panel.
        /// </summary>
        public void ShowBigToast(string message, ToastDuration duration = ToastDuration.Short)
        {
            RunOnUiThread(activity =>
            {
                var padding = (int)activity.ConvertDpToPixels(16);
                var background = new GradientDrawable();
                // An alpha of 220 out of 255 makes the dark grey panel about 86 percent opaque.
                background.SetColor(Color.Argb(220, 40, 40, 40).ToArgb());
                background.SetCornerRadius(activity.ConvertDpToPixels(8));

                var text = new TextView(activity)
                {
                    Text = message,
                    Gravity = GravityFlags.Center,
                    Background = background
                };
                text.SetTextColor(Color.White);
                text.SetTextSize(ComplexUnitType.Sp, 22);
                text.SetPadding(padding, padding, padding, padding);

                // A toast with a custom view, centred on screen with no offset.
                var toast = new Toast(activity)
                {
                    Duration = ToToastLength(duration),
                    View = text
                };
                toast.SetGravity(GravityFlags.Center, 0, 0);
                toast.Show();
            });
        }

        /// <summary>
        /// One loader at a time: a second call while it shows only changes its message.
        /// </summary>
        public void ShowLoader(string message = null)
        {
            RunOnUiThread(activity =>
            {
                // The loader is reused only if it is showing on this same activity; otherwise the
                // old one is closed and a new one is built on the current activity.
                if (_loader != null && _loader.IsShowing && _loader.OwnerActivity == activity)
                {
                    _loaderText.Text = message;
                    return;
                }

                CloseLoader();

                var padding = (int)activity.ConvertDpToPixels(20);
                var content = new LinearLayout(activity)
                {
                    Orientation = Orientation.Horizontal
                };
                content.SetGravity(GravityFlags.CenterVertical);
                content.SetPadding(padding, padding, padding, padding);
                content.AddView(new ProgressBar(activity) { Indeterminate = true });

                _loaderText = new TextView(activity)
                {
                    Text = message
                };
                _loaderText.SetPadding(padding, 0, 0, 0);
                content.AddView(_loaderText);

                _loader = new AlertDialog.Builder(activity)
                    .SetView(content)
                    .SetCancelable(false)
                    .Create();
                // The owning activity is recorded so that the reuse check above and CloseLoader
                // can compare it or test whether it is destroyed.
                _loader.OwnerActivity = activity;
                _loader.Show();
            });
        }

        public void DismissLoader()
        {
            // This runs without the top activity check, because the loader keeps its own owner.
            RunOnMainThread(CloseLoader);
        }

        public void DismissConfirmationDialog()
        {
            RunOnMainThread(() =>
            {
                _confirmationDialog?.Dismiss();
                // The field is cleared so that a later dismiss or show does not act on a closed
                // dialog.
                _confirmationDialog = null;
            });
        }

        private void CloseLoader()
        {
            // A loader whose activity is already destroyed is no longer attached to a window.
            if (_loader != null && _loader.IsShowing && !(_loader.OwnerActivity?.IsDestroyed ?? true))
            {
                _loader.Dismiss();
            }
            // The field is cleared even when nothing was dismissed, so the next ShowLoader builds
            // a fresh loader.
            _loader = null;
        }

        private void RunOnUiThread(Action<Activity> action)
        {
            RunOnMainThread(() =>
            {
                var activity = TopActivity;
                // When there is no activity, or it is finishing, the action is dropped without
                // notice.
                if (activity != null && !activity.IsFinishing)
                {
                    action(activity);
                }
            });
        }

        /// <summary>
        /// Runs at once on the main thread, otherwise queues there, so calls keep their order
        /// (a loader shown and dismissed from a worker thread is not left open).
        /// </summary>
        private void RunOnMainThread(Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper)
            {
                action();
            }
            else
            {
                // Posted actions run later in the order they were posted.
                _mainThreadHandler.Post(action);
            }
        }

        private static ToastLength ToToastLength(ToastDuration duration)
        {
            // Any value other than Long maps to a short toast.
            return duration == ToastDuration.Long ? ToastLength.Long : ToastLength.Short;
        }
    }
}
