/*
 * Maps a shoot invitation status to a text colour: a table gives the colour resource id, which is
 * then resolved through the application context into an Android Color. Declined and Cancelled
 * share rising grey.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using MvvmCross.Platform.Converters;
using BriteRen.Common.Enum;

namespace BriteRen.Droid.Converters
{
    public class ShootInvitationStatusToTextColourConverter : MvxValueConverter<ShootInvitationStatus>
    {
        protected override object Convert(ShootInvitationStatus status, Type targetType, object parameter, CultureInfo culture)
        {
            var statusToBackgroundDictionary = new Dictionary<ShootInvitationStatus, int>
            {
                {ShootInvitationStatus.Accepted, Resource.Color.white},
                {ShootInvitationStatus.Host, Resource.Color.breakers},
                {ShootInvitationStatus.Declined, Resource.Color.risingGrey},
                {ShootInvitationStatus.Invited, Resource.Color.pending_grey},
                {ShootInvitationStatus.Cancelled, Resource.Color.risingGrey}
            };

            // Lookup and resolution happen together, so a status without an entry throws
            // KeyNotFoundException before any colour is resolved.
            return new Color(ContextCompat.GetColor(Application.Context, statusToBackgroundDictionary[status]));
        }
    }
}
