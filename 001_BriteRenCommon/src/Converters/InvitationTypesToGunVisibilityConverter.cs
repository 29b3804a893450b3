/*
 * Shows a view for invitation filters that include guns. All and GunsOnly give Visible, and
 * SyndicatesOnly falls to the default and gives Collapsed.
 */
using MvvmCross.Plugins.Visibility;
using BriteRen.Common.Enum;
using System;
using System.Globalization;
using MvvmCross.Platform.UI;

namespace BriteRen.Common.Converters
{
    public class InvitationTypesToGunVisibilityConverter : MvxBaseVisibilityValueConverter<InvitationTypes>
    {
        protected override MvxVisibility Convert(InvitationTypes value, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case InvitationTypes.All:
                case InvitationTypes.GunsOnly:
                    return MvxVisibility.Visible;
                // Any other value, including an integer cast outside the enum, collapses the view.
                default:
                    return MvxVisibility.Collapsed;
            }
        }
    }
}
