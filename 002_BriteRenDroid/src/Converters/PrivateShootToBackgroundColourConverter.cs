/*
 * Returns a colour resource id, not a resolved colour: private shoots get the private invite
 * colour, others jazz.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class PrivateShootToBackgroundColourConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool isPrivate, Type targetType, object parameter, CultureInfo culture)
        {
            return isPrivate ? Resource.Color.private_invite : Resource.Color.jazz;
        }
    }
}
