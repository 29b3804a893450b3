/*
 * Maps a shoot invitation status to a background drawable id through a lookup table built on each
 * call; Declined and Cancelled share the grey frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Platform.Converters;
using BriteRen.Common.Enum;

namespace BriteRen.Droid.Converters
{
    public class ShootInvitationStatusToBackgroundIdConverter : MvxValueConverter<ShootInvitationStatus, int>
    {
        protected override int Convert(ShootInvitationStatus status, Type targetType, object parameter, CultureInfo culture)
        {
            var statusToBackgroundDictionary = new Dictionary<ShootInvitationStatus, int>
            {
                {ShootInvitationStatus.Host, Resource.Drawable.button_rectangle_orange},
                {ShootInvitationStatus.Accepted, Resource.Drawable.button_rectangle_blue},
                {ShootInvitationStatus.Declined, Resource.Drawable.square_frame_grey},
                {ShootInvitationStatus.Invited, Resource.Drawable.square_frame_pending},
                {ShootInvitationStatus.Cancelled, Resource.Drawable.square_frame_grey}
            };

            // The indexer throws KeyNotFoundException for any status not in the table above, so
            // new enum values need an entry here.
            return statusToBackgroundDictionary[status];
        }
    }
}
