/*
 * Messenger payload passing a collection of shoots to subscribers through a public field that
 * holds the sender's collection reference.
 */
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Models;
using System.Collections.Generic;

namespace BriteRen.Common.Messages
{
    public class ListOfShootsMessage : MvxMessage
    {
        public ICollection<Shoot> ListOfShoots;

        public ListOfShootsMessage(object sender, ICollection<Shoot> listOfShoots) : base(sender)
        {
            ListOfShoots = listOfShoots;
        }
    }
}
