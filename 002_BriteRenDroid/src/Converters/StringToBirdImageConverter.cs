/*
 * Maps a quarry name to its picture drawable id by lower-casing it and looking it up in a fixed
 * table rebuilt on each call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class StringToBirdImageConverter : MvxValueConverter<string, int>
    {
        protected override int Convert(string quarryName, Type targetType, object parameter, CultureInfo culture)
        {
            // Lower-casing with the invariant culture lets "Pheasant" or "PHEASANT" match the
            // "pheasant" key; a null name throws here.
            quarryName = quarryName.ToLowerInvariant();

            var quarryNameToDrawable = new Dictionary<string, int>
            {
                {"duck", Resource.Drawable.duck},
                {"goose", Resource.Drawable.goose},
                {"grouse", Resource.Drawable.grouse},
                {"partridge", Resource.Drawable.partridge},
                {"pheasant", Resource.Drawable.pheasant},
                {"pigeon", Resource.Drawable.pigeon},
                {"ptarmigan", Resource.Drawable.ptarmigan},
                {"snipe", Resource.Drawable.snipe},
                {"woodcock", Resource.Drawable.woodcock},
                {"hare", Resource.Drawable.hare},
                {"deer", Resource.Drawable.deer}
            };

            // A name outside the eleven keys, including one with extra spaces, throws
            // KeyNotFoundException.
            return quarryNameToDrawable[quarryName];
        }
    }
}
