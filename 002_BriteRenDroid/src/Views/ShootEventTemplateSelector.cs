/*
 * Picks a list item layout from the exact runtime type of each item's view model. The layout
 * resource id itself serves as the view type, so GetItemLayoutId simply returns its input.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Views.CustomComponents;

namespace BriteRen.Droid.Views
{
    public class ShootEventTemplateSelector : IMvxTemplateSelector
    {
        private readonly Dictionary<Type, int> _typeMapping;

        public ShootEventTemplateSelector()
        {
            _typeMapping = new Dictionary<Type, int>()
            {
                { typeof(SectionItemViewModel), Resource.Layout.item_section_header_for_full_width },
                { typeof(ShootEventItemViewModel), Resource.Layout.layout_single_shoots_item },
                { typeof(AdvertExploreItemViewModel), Resource.Layout.layout_advertisment_item }
            };
        }

        public int GetItemViewType(object forItemObject)
        {
            if (forItemObject == null)
            {
                // A null item gets view type 0, which GetItemLayoutId then returns as its layout
                // id.
                return 0;
            }

            // The lookup uses the exact type, so subclasses or unmapped types throw
            // KeyNotFoundException.
            return _typeMapping[forItemObject.GetType()];
        }

        public int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }
    }
}
