/*
 * Shows a view only when the bound invitation filter is All. GunsOnly and SyndicatesOnly give
 * Collapsed, which removes the view from layout. The parameter is ignored.
 */
using MvvmCross.Plugins.Visibility;
using BriteRen.Common.Enum;
using System;
using System.Globalization;

namespace BriteRen.Common.Converters
{
    public class InvitationTypesAllVisibilityConverter: MvxBaseVisibilityValueConverter<InvitationTypes>
    {
        protected override MvvmCross.Platform.UI.MvxVisibility Convert(InvitationTypes value, object parameter, CultureInfo culture)
        {
            return value != InvitationTypes.All ? MvvmCross.Platform.UI.MvxVisibility.Collapsed : MvvmCross.Platform.UI.MvxVisibility.Visible;
        }
    }
}
