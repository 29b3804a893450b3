/*
 * Messenger payload handing a selected Location to subscribers through a public field.
 */
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Models;

namespace BriteRen.Common.Messages
{
    public class ShootLocationMessage : MvxMessage
    {
        public Location SelectedLocation;

        public ShootLocationMessage(object sender, Location selectedLocation) : base(sender)
        {
            SelectedLocation = selectedLocation;
        }
    }
}
