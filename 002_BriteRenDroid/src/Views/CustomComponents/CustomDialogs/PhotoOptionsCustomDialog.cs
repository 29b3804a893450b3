/*
 * Offers three choices in this order. Take and Select each run their command with a null
 * parameter, and Cancel has no action, so it only closes the dialog.
 */
using System.Windows.Input;
using Android.Content;
using BriteRen.Common.Resources;

namespace BriteRen.Droid.Views.CustomComponents.CustomDialogs
{
    /// <summary>
    /// Take a photo, choose one from the device, or cancel.
    /// </summary>
    public class PhotoOptionsCustomDialog : OptionsCustomDialog
    {
        public PhotoOptionsCustomDialog(Context context, ICommand takePhotoCommand, ICommand selectPhotoCommand)
            : base(context)
        {
            AddOption(StringResources.TakePhotoButton, () => takePhotoCommand.Execute(null));
            AddOption(StringResources.SelectPhotoButton, () => selectPhotoCommand.Execute(null));
            AddOption(StringResources.Cancel, null);
        }
    }
}
