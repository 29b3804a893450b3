using System.Windows.Input;
using Android.Content;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;

namespace BriteRen.Droid.Views.CustomComponents.CustomDialogs
{
    /// <summary>
    /// Options for a gun on a shoot's gun list: chat with them (when the user hosts the shoot or
    /// is connected with the gun, as the list allows) and, for the host only, remove them.
    /// </summary>
    public class GunOptionsCustomDialog : OptionsCustomDialog
    {
        public GunOptionsCustomDialog(Context context, Gun selectedGun, ICommand openChatCommand, ICommand removeGunCommand, Gun userInfo)
            : base(context)
        {
            var isHost = userInfo != null && (userInfo.Organiser || userInfo.Status == ShootInvitationStatus.Host);

            // The list offers this dialog only to the host or for a connected gun (ShootListOfGunsViewModel).
            AddOption($"{StringResources.ChatWith}{selectedGun.FirstName}", () => openChatCommand.Execute(selectedGun));
            if (isHost)
            {
                AddOption(StringResources.UnfriendThisGun, () => removeGunCommand.Execute(selectedGun));
            }
            AddOption(StringResources.Cancel, null);
        }
    }
}
