/*
 * A single invitation kind, distinct from the InvitationTypes filter enum.
 */
namespace BriteRen.Common.Enum
{
    public enum InvitationType
    {
        Recommend,
        Shoot,
        Gun,
        Syndicate
    }
}
