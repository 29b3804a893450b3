/*
 * Hosts the search dialog over the main screen. It wires the keyboard's Search action to a full
 * reload, and uses a local editing flag so that a tap on the background first dismisses the
 * keyboard and only a later tap cancels the search. It also hides the keyboard whenever the view
 * model raises `HideKeyboard`.
 */
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views
{
    [MvxDialogFragmentPresentation(ActivityHostViewModelType = typeof(MainScreenViewModel))]
    [Register("briteren.droid.views.SearchDialogFragment")]
    public class SearchDialogFragment : BaseDialogFragment<SearchViewModel>
    {
        protected override int LayoutId => Resource.Layout.DialogFragment_Search;

        public override Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);

            var editText = dialog.FindViewById<EditText>(Resource.Id.editTextSearch);
            var linearLayoutSearch = dialog.FindViewById<LinearLayout>(Resource.Id.linearLayoutSearch);
            var backgroundView = dialog.FindViewById(Resource.Id.imageViewSearchBack);

            editText.EditorAction += (sender, e) =>
            {
                // Other IME actions fall through and trigger neither the reload nor the keyboard
                // hiding.
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Search)
                {
                    ViewModel.ReloadAllCommand.Execute();
                    editText.HideKeyboard();
                }
            };

            // Each dialog creation gets its own flag, which the closures below capture. It records
            // whether the keyboard was raised by touching the field.
            bool _editing = false;

            // Touching the field sets the flag, so the next background tap only closes the
            // keyboard.
            editText.Touch += (sender, e) =>
            {
                // Left unhandled so the edit text still takes focus and places its cursor.
                e.Handled = false;
                _editing = true;
                editText.ShowKeyboard();
            };

            // This hides the keyboard but leaves `_editing` set, so the next background tap still
            // only clears the flag.
            linearLayoutSearch.Click += (sender, e) =>
            {
                editText.HideKeyboard();
            };

            // While editing, the first tap hides the keyboard and resets the flag. A second tap
            // then runs `CancelSearchCommand`.
            backgroundView.Click += (sender, e) =>
            {
                if (!_editing)
                {
                    ViewModel.CancelSearchCommand.Execute();
                }
                else
                {
                    _editing = false;
                    editText.HideKeyboard();
                }
            };

            ViewModel.HideKeyboard += (sender, e) =>
            {
                editText.HideKeyboard();
            };

            return dialog;
        }
    }
}
