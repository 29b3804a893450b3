/*
 * Shows a view for invitation filters that include syndicates. All and SyndicatesOnly give
 * Visible, and GunsOnly falls to the default and gives Collapsed.
 */
using MvvmCross.Plugins.Visibility;
using BriteRen.Common.Enum;
using System;
using System.Globalization;
using MvvmCross.Platform.UI;

namespace BriteRen.Common.Converters
{
    public class InvitationTypesToSyndicateVisibilityConverter : MvxBaseVisibilityValueConverter<InvitationTypes>
    {
        protected override MvxVisibility Convert(InvitationTypes value, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case InvitationTypes.All:
                case InvitationTypes.SyndicatesOnly:
                    return MvxVisibility.Visible;
                // Any other value, including an integer cast outside the enum, collapses the view.
                default:
                    return MvxVisibility.Collapsed;
            }
        }
    }
}
