/*
 * Chooses a row layout for shoot-event and gun-invite items. The caller passes in both layout ids,
 * and each id also serves as the view type.
 */
using System;
using System.Collections.Generic;

using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Platform;
using BriteRen.Common.ViewModels;

namespace BriteRen.Droid.Views
{
    public class InCommonTemplateSelector : IMvxTemplateSelector
    {
        private readonly Dictionary<Type, int> _typeMapping;

        public InCommonTemplateSelector(int shootItemView, int gunItemView)
        {
            _typeMapping = new Dictionary<Type, int>
            {
                { typeof(ShootEventItemViewModel), shootItemView },
                { typeof(GunsInviteGunItemViewModel), gunItemView }
            };
        }

        /// <summary>
        /// Exact-type lookup: a subclass or any other type throws `KeyNotFoundException`.
        /// </summary>
        public int GetItemViewType(object forItemObject)
        {
            return _typeMapping[forItemObject.GetType()];
        }

        /// <summary>
        /// This works because the view type already is the layout id.
        /// </summary>
        public int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }
    }
}
