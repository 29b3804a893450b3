/*
 * Messenger payload passing a collection of editable bag item view models to subscribers, sharing
 * the sender's collection reference.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Common;

namespace BriteRen.Common.Messages
{
    public class QuarryListMessage : MvxMessage
    {
        public MvxObservableCollection<EditBagItemViewModel> ListOfQuarrys { get; }

        public QuarryListMessage(object sender, MvxObservableCollection<EditBagItemViewModel> listOfQuarrys) : base(sender)
        {
            ListOfQuarrys = listOfQuarrys;
        }
    }
}
