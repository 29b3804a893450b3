/*
 * Maps a search result type to an icon drawable id; Gun results get the single-user icon and every
 * other type the user group icon.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using BriteRen.Common.Enum;

namespace BriteRen.Droid.Converters
{
    public class SearchResultToIconConverter : MvxValueConverter<SearchResultType, int>
    {
        protected override int Convert(SearchResultType resultType, Type targetType, object parameter, CultureInfo culture)
        {
            return resultType == SearchResultType.Gun ? Resource.Drawable.user_search : Resource.Drawable.user_group_search;
        }
    }
}
