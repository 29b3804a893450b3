/*
 * Declares the dialogs, toasts and loading indicator shown to the user. Alerts, yes/no
 * confirmations and the text prompt take callbacks instead of returning values, so callers carry
 * on their flow inside the actions they pass in.
 */
using System;

namespace BriteRen.Common.Services
{
    public interface IUserInteractionService
    {
        void ShowAlert(string title, string message, Action onOkAction = null, string buttonText = null);

        void ShowAlert(Exception exception, Action onOkAction = null);

        void ShowConfirmationDialog(string message, Action onYesAction, Action onNoAction = null);

        /// <summary>
        /// The yes and no buttons each have their own destructive flag, so either choice can be
        /// marked, and noMessage and onNoAction default to null.
        /// </summary>
        void ShowConfirmationDialog(string title, string message, string yesMessage, Action onYesAction, string noMessage = null, Action onNoAction = null, bool destructiveYes = false, bool destructiveNo = false);

        void ShowTextInputDialog(string title,  string placeholder,  string confirmMessage, Action<string> onConfirm,
            string cancelMessage = null, Action onCancelAction = null, bool textAllCaps = false);

        void ShowToast(string message, Enum.ToastDuration duration = Enum.ToastDuration.Short);

        void ShowBigToast(string message, Enum.ToastDuration duration = Enum.ToastDuration.Short);

        void ShowLoader(string message = null);

        void DismissLoader();

        void DismissConfirmationDialog();
    }
}
