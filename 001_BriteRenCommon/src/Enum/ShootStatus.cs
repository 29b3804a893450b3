/*
 * Shoot lifecycle state held in ShootDto.Status.
 */
namespace BriteRen.Common.Enum
{
    public enum ShootStatus
    {
        Planned,
        Completed,
        Cancelled
    }
}
