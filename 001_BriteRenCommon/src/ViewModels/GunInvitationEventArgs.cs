/*
 * Event data for a gun invitation: each constructor fills one of the two fields and leaves the
 * other null, so handlers check which is set.
 */
using System;
using BriteRen.Common.ViewModels.Alerts;

namespace BriteRen.Common.ViewModels {
    public class GunInvitationEventArgs : EventArgs {
        public readonly PendingInvitationItemViewModel PendingInvite;

        public readonly GunInviteItemViewModel GunInvite;

        public GunInvitationEventArgs(PendingInvitationItemViewModel pendingInvite) {
            PendingInvite = pendingInvite;
        }

        public GunInvitationEventArgs(GunInviteItemViewModel gunInvite) {
            GunInvite = gunInvite;
        }
    }
}
