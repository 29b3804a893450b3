/*
 * Keeps members that MvvmCross binding reaches only by reflection from being stripped by the
 * Xamarin linker. Each Include method subscribes to an event and reads or writes a property, so
 * both the getter and setter stay in the build. What the handlers actually do is irrelevant.
 */
using Android.App;
using Android.Widget;
using BriteRen.Droid.Views.CustomComponents;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;

namespace BriteRen.Droid
{
    // The linker/compiler will detect this class and attempt to preserve the methods
    public class LinkerPleaseInclude
    {
        /// <summary>
        /// Keeps Button.Click and both accessors of Text.
        /// </summary>
        public void Include(Button button)
        {
            button.Click += (s, e) => button.Text = button.Text ?? "";
        }

        public void Include(CheckBox checkBox)
        {
            // The toggle touches both the getter and setter of Checked along with the
            // CheckedChange event.
            checkBox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) => {
                    checkBox.Checked = !checkBox.Checked;
                };
        }

        public void Include(Switch @switch)
        {
            @switch.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) => {
                    @switch.Checked = !@switch.Checked;
                };
        }

        public void Include(global::Android.Views.View view)
        {
            view.Click += (s, e) => view.ContentDescription = view.ContentDescription ?? "";
        }

        public void Include(TextView text)
        {
            text.AfterTextChanged += (object sender, global::Android.Text.AfterTextChangedEventArgs args) => {
                    text.Text = text.Text ?? "";
                };
            text.Hint = text.Hint ?? "";
        }

        /// <summary>
        /// Keeps the app's own edit view's inner EditText members used by text bindings.
        /// </summary>
        public void Include(CustomEditTextView editText)
        {
            editText.EditText.AfterTextChanged += (object sender, global::Android.Text.AfterTextChangedEventArgs args) => {
                    editText.EditText.Text = editText.EditText.Text ?? "";
                };
            editText.EditText.Hint = editText.EditText.Hint ?? "";
        }

        public void Include(CheckedTextView text)
        {
            text.AfterTextChanged += (object sender, global::Android.Text.AfterTextChangedEventArgs args) => {
                    text.Text = text.Text ?? "";
                };
            text.Hint = text.Hint ?? "";
        }

        public void Include(CompoundButton cb)
        {
            cb.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) => {
                    cb.Checked = !cb.Checked;
                };
        }

        public void Include(SeekBar sb)
        {
            sb.ProgressChanged += (object sender, SeekBar.ProgressChangedEventArgs args) => {
                    // Reading and writing Progress keeps both accessors alongside ProgressChanged.
                    sb.Progress = sb.Progress + 1;
                };
        }

        public void Include(RadioGroup radioGroup)
        {
            radioGroup.CheckedChange += (object sender, RadioGroup.CheckedChangeEventArgs args) => {
                    radioGroup.Check(args.CheckedId);
                };
        }

        public void Include(RadioButton radioButton)
        {
            radioButton.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) => {
                    radioButton.Checked = args.IsChecked;
                };
        }

        public void Include(RatingBar ratingBar)
        {
            ratingBar.RatingBarChange += (object sender, RatingBar.RatingBarChangeEventArgs args) => {
                    ratingBar.Rating = ratingBar.Rating + 0;
                };
        }

        /// <summary>
        /// Keeps Activity.Title, which binds as a plain property.
        /// </summary>
        public void Include(Activity act) { act.Title = act.Title ?? ""; }

        public void Include(INotifyCollectionChanged changed)
        {
            changed.CollectionChanged += (sender, args) =>
                {
                    // Reads every NotifyCollectionChangedEventArgs member that collection bindings
                    // use.
                    var test = $"{args.Action}{args.NewItems}{args.NewStartingIndex}{args.OldItems}{args.OldStartingIndex}";
                };
        }

        /// <summary>
        /// Keeps CanExecuteChanged, CanExecute and Execute, which command bindings call.
        /// </summary>
        public void Include(ICommand command)
        {
            command.CanExecuteChanged += (sender, args) =>
                {
                    if (command.CanExecute(null))
                        command.Execute(null);
                };
        }

        /// <summary>
        /// Constructing MvxPropertyInjector keeps its default constructor, which the IoC container
        /// builds by reflection.
        /// </summary>
        public void Include(MvxPropertyInjector injector)
        {
            injector = new MvxPropertyInjector();
        }

        public void Include(INotifyPropertyChanged changed)
        {
            changed.PropertyChanged += (sender, e) =>
                {
                    var test = e.PropertyName;
                };
        }

        /// <summary>
        /// Keeps both the constructor and Dispose of MvxTaskBasedBindingContext.
        /// </summary>
        public void Include(MvxTaskBasedBindingContext context)
        {
            context.Dispose();
            var context2 = new MvxTaskBasedBindingContext();
            context2.Dispose();
        }

        /// <summary>
        /// Keeps the MvxNavigationService constructor that the container calls.
        /// </summary>
        public void Include(MvxNavigationService service, IMvxViewModelLoader loader)
        {
            service = new MvxNavigationService(null, loader);
        }

        /// <summary>
        /// Keeps the Console write methods and the ForegroundColor accessors.
        /// </summary>
        public void Include(System.ConsoleColor color)
        {
            Console.Write("");
            Console.WriteLine("");
            color = Console.ForegroundColor;
            Console.ForegroundColor = System.ConsoleColor.Red;
            Console.ForegroundColor = System.ConsoleColor.Yellow;
            Console.ForegroundColor = System.ConsoleColor.Magenta;
            Console.ForegroundColor = System.ConsoleColor.White;
            Console.ForegroundColor = System.ConsoleColor.Gray;
            Console.ForegroundColor = System.ConsoleColor.DarkGray;
        }
    }
}
