/*
 * Messenger payload carrying the filter choices a sender collected: selection items, a bag size
 * and a distance.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Common;
using System.Collections.Generic;
using System.Linq;

namespace BriteRen.Common.Messages
{
    public class PickedFilterOptionsMessage : MvxMessage
    {
        public MvxObservableCollection<SelectionItemViewModel> Items { get; }

        public int BagSize { get; }

        public int Distance { get; }
        
        public PickedFilterOptionsMessage(object sender, MvxObservableCollection<SelectionItemViewModel> items, int bagSize, int distance) : base(sender)
        {
            Items = items;
            BagSize = bagSize;
            Distance = distance;
        }

        /// <summary>
        /// Collects the ItemId of each selected item in collection order; with none selected it
        /// returns an empty array, and Items must be non-null.
        /// </summary>
        public string[] GetQuarryFilterValues()
        {
            var listOfValues = new List<string>();
            foreach (var item in Items)
            {
                if (item.Selected)
                {
                    listOfValues.Add(item.ItemId);
                }
            }

            return listOfValues?.ToArray();
        }
    }
}
