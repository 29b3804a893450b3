/*
 * Filter read by the visibility converters. All shows both groups.
 */
namespace BriteRen.Common.Enum
{
    public enum InvitationTypes
    {
        All, GunsOnly, SyndicatesOnly
    }
}
