/*
 * Picks a chat message text colour: unread messages get athens gray, or tuna when the parameter
 * asks for dark inverted text, and read messages always get rising grey.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class UnreadChatMessageToColourConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool unread, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is unboxed directly, so a binding without a boolean parameter throws
            // here.
            bool darkInvertedText = (bool)parameter;

            var unreadColor = Resource.Color.athens_gray;

            if(darkInvertedText)
            {
                unreadColor = Resource.Color.tuna;
            }

            return unread ? 
                new Color(ContextCompat.GetColor(Application.Context, unreadColor)) : 
                new Color(ContextCompat.GetColor(Application.Context, Resource.Color.risingGrey));
        }
    }
}
