/*
 * The explicit values 0 to 4 keep each status's stored number fixed.
 */
namespace BriteRen.Common.Enum
{
    public enum ShootInvitationStatus
    {
        Invited = 0,
        Accepted = 1,
        Declined = 2,
        Cancelled = 3,
        Host = 4
    }
}
