/*
 * Turns the bound flag into a resolved Android Color rather than a resource id: true gives the
 * lemon colour, false rising grey, both looked up through the application context.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class ChatMessageCreatedAtToColourConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool newUser, Type targetType, object parameter, CultureInfo culture)
        {
            return newUser ? 
                new Color(ContextCompat.GetColor(Application.Context, Resource.Color.lemon)) : 
                new Color(ContextCompat.GetColor(Application.Context, Resource.Color.risingGrey));
        }
    }
}
