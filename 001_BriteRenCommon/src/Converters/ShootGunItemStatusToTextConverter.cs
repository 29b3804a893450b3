/*
 * Turns a gun's invitation status into display text taken from StringResources. The lookup table
 * is rebuilt on every call, and a status without an entry yields an empty string instead of an
 * error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Platform.Converters;
using BriteRen.Common.Enum;
using BriteRen.Common.Resources;

namespace BriteRen.Common.Converters
{
    public class ShootGunItemStatusToTextConverter : MvxValueConverter<ShootInvitationStatus, string>
    {
        protected override string Convert(ShootInvitationStatus status, Type targetType, object parameter, CultureInfo culture)
        {
            var dictionary = new Dictionary<ShootInvitationStatus, string>
            {
                {ShootInvitationStatus.Accepted, StringResources.GunStatusAccepted },
                {ShootInvitationStatus.Declined, StringResources.GunStatusDeclined },
                {ShootInvitationStatus.Invited, StringResources.GunStatusAwaiting},
                {ShootInvitationStatus.Host, StringResources.ShootEventHost}
            };

            // Cancelled has no entry here, so a cancelled gun shows an empty string instead of
            // throwing.
            if (!dictionary.ContainsKey(status))
            {
                return string.Empty;
            }

            return dictionary[status];
        }
    }
}
