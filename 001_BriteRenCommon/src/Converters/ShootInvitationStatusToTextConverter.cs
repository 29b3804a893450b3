/*
 * Turns a shoot invitation status into display text from StringResources, with one entry for each
 * of the five statuses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Platform.Converters;
using BriteRen.Common.Enum;
using BriteRen.Common.Resources;

namespace BriteRen.Common.Converters
{
    public class ShootInvitationStatusToTextConverter : MvxValueConverter<ShootInvitationStatus, string>
    {
        protected override string Convert(ShootInvitationStatus status, Type targetType, object parameter, CultureInfo culture)
        {
            var dictionary = new Dictionary<ShootInvitationStatus, string>
            {
                {ShootInvitationStatus.Accepted, StringResources.ShootEventAccepted},
                {ShootInvitationStatus.Declined, StringResources.ShootEventDeclined},
                {ShootInvitationStatus.Host, StringResources.ShootEventHost},
                {ShootInvitationStatus.Cancelled, StringResources.ShootEventCancelled},
                {ShootInvitationStatus.Invited, StringResources.ShootEventInvited}
            };
            // The indexer throws KeyNotFoundException for a value outside the table, such as an
            // integer cast to the enum that matches no member. Unlike the gun-status converter,
            // there is no empty-string fallback.
            return dictionary[status];
        }
    }
}
