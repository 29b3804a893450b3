/*
 * Messenger payload handing a collection of selection items to subscribers; the sender's
 * collection reference itself is passed, so both sides see the same object.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Common;

namespace BriteRen.Common.Messages
{
    public class FilterByMessage : MvxMessage
    {
        public MvxObservableCollection<SelectionItemViewModel> Items { get; }
        
        public FilterByMessage(object sender, MvxObservableCollection<SelectionItemViewModel> items) : base(sender)
        {
            Items = items;
        }
    }
}
