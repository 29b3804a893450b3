/*
 * Connection state with a gun, held in GunDto.Accepted.
 */
namespace BriteRen.Common.Enum
{
    public enum GunConnected
    {
        Requested,
        Accepted,
        Rejected,
        None
    }
}
