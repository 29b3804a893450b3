/*
 * Maps each row's view-model type to a layout resource id and uses that id directly as the
 * recycler view type. The layout lookup then just returns the view type it is given.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Guns;

namespace BriteRen.Droid.Views
{ 
    public class ContactsItemSelector : IMvxTemplateSelector
    {
        private readonly Dictionary<Type, int> _typeMapping;

        public ContactsItemSelector()
        {
            _typeMapping = new Dictionary<Type, int>
            {
                { typeof(SectionItemViewModel), Resource.Layout.contacts_title_item_view},
                { typeof(ContactsItemViewModel), Resource.Layout.contacts_item_view }
            };
        }

        public int GetItemViewType(object forItemObject)
        {
            // An item of any type not in the map throws KeyNotFoundException, and a null item
            // throws NullReferenceException.
            return _typeMapping[forItemObject.GetType()];
        }

        public int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }
    }
}
