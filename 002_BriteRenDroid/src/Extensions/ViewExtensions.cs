using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace BriteRen.Droid.Extensions
{
    public static class ViewExtensions
    {
        /// <summary>
        /// Closes the soft keyboard of the window the view is attached to.
        /// </summary>
        public static void HideKeyboard(this View view)
        {
            var inputManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            inputManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Gives the view focus and opens the soft keyboard for it.
        /// </summary>
        public static void ShowKeyboard(this View view)
        {
            view.RequestFocus();
            var inputManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            inputManager.ShowSoftInput(view, ShowFlags.Implicit);
        }
    }
}
