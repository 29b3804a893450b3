/*
 * Maps each alert item's view-model type to the layout that draws it, for an MvvmCross recycler
 * view. The layout resource id is used as the view type, so `GetItemLayoutId` returns its input
 * unchanged.
 */
using System;

using System.Collections.Generic;

using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Platform;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Alerts;
using BriteRen.Droid.Views.Shoots;

namespace BriteRen.Droid.Views
{
    /// <summary>
    /// Only the three item types listed below can appear in the list.
    /// </summary>
    public class AlertTemplateSelector : IMvxTemplateSelector
    {
        private readonly Dictionary<Type, int> _typeMapping;

        public AlertTemplateSelector()
        {
            _typeMapping = new Dictionary<Type, int>
            {
                { typeof(SyndicateInviteItemViewModel), Resource.Layout.ShootAlertListItem },
                { typeof(NotificationAlertItemViewModel), Resource.Layout.NotificationAlertItem },
                { typeof(GunInviteItemViewModel), Resource.Layout.GunInviteItem }
            };
        }

        public int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        /// <summary>
        /// The lookup uses the exact runtime type, so a subclass of a mapped view model is not
        /// matched. An unmapped type makes the dictionary indexer throw `KeyNotFoundException`, and
        /// a null item throws before the lookup.
        /// </summary>
        public int GetItemViewType(object forItemObject)
        {
            return _typeMapping[forItemObject.GetType()];
        }
    }
}
