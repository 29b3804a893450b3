/*
 * Chooses among three caller-supplied layouts for plain, featured and advert explore items. Each
 * layout id doubles as the recycler view type.
 */
using System;
using System.Collections.Generic;

using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Platform;
using BriteRen.Common.ViewModels;

namespace BriteRen.Droid.Views
{
    public class LocationTemplateSelector : IMvxTemplateSelector
    {
        private readonly Dictionary<Type, int> _typeMapping;

        public LocationTemplateSelector(int locationItemView, int featuredLocationItemView, int advertItemView)
        {
            _typeMapping = new Dictionary<Type, int>
            {
                { typeof(ExploreItemViewModel), locationItemView },
                { typeof(FeaturedExploreItemViewModel), featuredLocationItemView },
                { typeof(AdvertExploreItemViewModel), advertItemView }
            };
        }

        /// <summary>
        /// The match is on the exact runtime type, so a featured item is only recognised if it is
        /// not merely a subclass of another mapped type. An unmapped type throws
        /// `KeyNotFoundException`.
        /// </summary>
        public int GetItemViewType(object forItemObject)
        {
            return _typeMapping[forItemObject.GetType()];
        }

        public int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }
    }
}
