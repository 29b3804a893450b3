/*
 * Messenger payload handing the latest Shoot to subscribers through a public field.
 */
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Models;

namespace BriteRen.Common.Messages
{
    public class ShootMessage : MvxMessage
    {
        public Shoot LatestShoot;

        public ShootMessage(object sender, Shoot latestShoot) : base(sender)
        {
            LatestShoot = latestShoot;
        }
    }
}
