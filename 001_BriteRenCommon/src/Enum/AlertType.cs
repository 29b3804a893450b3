/*
 * Kinds of notification, numbered from 0 in declaration order.
 */
namespace BriteRen.Common.Enum
{
    public enum AlertType
    {
        GunInvite,
        SyndicateInvite,
        ShootInvite,
        InviteDeclined,
        InviteAccepted,
        ShootCancelled
    }
}
